/*
 * Top button bar that turns Unity button and toggle events into public Action callbacks assigned
 * by its owner. Each private handler invokes its callback only when one is set. Awake wires the
 * listeners and OnDestroy clears the callbacks. OnView2D and OnView3D first hide every control and
 * then re-show their own set. UpdateUndoRedu sets whether the CX and HY buttons can be clicked,
 * based on a history manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UICustomWallTopGroup_ : MonoBehaviour
{
    //顶部通用按钮区域
    [SerializeField] private Button btn_fuwei;
    [SerializeField] private Button btn_chexiao;
    [SerializeField] private Button btn_huanyuan;
    [SerializeField] private Button btn_clear;
    [SerializeField] private Toggle tog_biaochi;
    [SerializeField] private Toggle tog_show_point;
    [SerializeField] private Button btn_mirror;
    [SerializeField] private Button btn_fanzhuan;
    [SerializeField] private Button btn_jietu;

    /// <summary>
    /// Public fields so the owner can assign them directly. A callback left null makes its control
    /// do nothing.
    /// </summary>
    public Action OnClick_FW;
    public Action OnClick_CX;
    public Action OnClick_HY;
    public Action OnClick_Clear;
    public Action<bool> OnChange_BC;
    public Action<bool> OnChangeShowPoint;
    public Action OnClick_Mirror;
    public Action OnClick_FanZhuan;
    public Action OnClick_JieTu;


    private void OnDestroy()
    {
        // Dropping the callbacks releases the owner's methods once this bar is destroyed.
        OnClick_FW = null;
        OnClick_CX = null;
        OnClick_HY = null;
        OnClick_Clear = null;
        OnChange_BC = null;
        OnChangeShowPoint = null;
        OnClick_Mirror = null;
        OnClick_FanZhuan = null;
        OnClick_JieTu = null;
    }
    private void Awake()
    {
        // Awake runs once per instance, so each listener is added only once.
        InitEvent();
    }

    private void InitEvent()
    {
        btn_fuwei.onClick.AddListener(FunOnClickFW);
        btn_chexiao.onClick.AddListener(FunOnClick_CX);
        btn_huanyuan.onClick.AddListener(FunOnClick_HY);
        // The clear button is routed through FunOnClick_Click, which invokes OnClick_Clear.
        btn_clear.onClick.AddListener(FunOnClick_Click);
        tog_biaochi.onValueChanged.AddListener(FunOnChange_BC);
        tog_show_point.onValueChanged.AddListener(FunOnChangeShowPoint);
        btn_mirror.onClick.AddListener(FunOnClickMirror);
        btn_fanzhuan.onClick.AddListener(FunOnClickFanZhuan);
        btn_jietu.onClick.AddListener(FunOnClickJieTu);
    }

    private void FunOnClickJieTu()
    {
        // An unset callback is skipped, so a click with no handler is ignored without an
        // exception.
        if (OnClick_JieTu != null)
        {
            OnClick_JieTu();
        }
    }

    private void FunOnClickFanZhuan()
    {
        if (OnClick_FanZhuan != null)
        {
            OnClick_FanZhuan.Invoke();
        }
    }

    private void FunOnClickMirror()
    {
        if (OnClick_Mirror != null)
        {
            OnClick_Mirror.Invoke();
        }
    }

    private void FunOnClickFW()
    {
        if (OnClick_FW != null)
        {
            OnClick_FW();
        }
    }

    private void FunOnClick_CX()
    {
        if (OnClick_CX != null)
        {
            OnClick_CX();
        }
    }
    private void FunOnClick_HY()
    {
        if (OnClick_HY!=null)
        {
            OnClick_HY();
        }
    }
    private void FunOnClick_Click()
    {
        if (OnClick_Clear!=null)
        {
            OnClick_Clear();
        }
    }

    /// <summary>
    /// Toggle handlers forward the new on/off value unchanged.
    /// </summary>
    private void FunOnChange_BC(bool b)
    {
        if (OnChange_BC!=null)
        {
            OnChange_BC(b);
        }
    }

    private void FunOnChangeShowPoint(bool b)
    {
        if (OnChangeShowPoint!=null)
        {
            OnChangeShowPoint(b);
        }
    }

    public void UpdateUndoRedu(CustomWallHistoryManager historyManager)
    {
        // A null history manager leaves both buttons' interactable state as it was.
        UpdateChexiaoState(historyManager);
        UpdateHuanyuanState(historyManager);

    }
    private void UpdateChexiaoState(CustomWallHistoryManager historyManager)
    {
        if (historyManager==null)
        {
            return;
        }
        // The button only reflects the history when this runs; later history changes are not
        // picked up until it is called again.
        bool b =historyManager.CheckCanChexiao();
        btn_chexiao.interactable = b;
    }
    private void UpdateHuanyuanState(CustomWallHistoryManager historyManager)
    {
        if (historyManager==null)
        {
            return;
        }
        bool b = historyManager.CheckCanHuanyuan();
        btn_huanyuan.interactable = b;
    }


    private void HideAll()
    {
        // Deactivates all nine controls, giving each view layout a blank bar to re-enable from.
        btn_fuwei.gameObject.SetActive(false);
        btn_chexiao.gameObject.SetActive(false);
        btn_huanyuan.gameObject.SetActive(false);
        btn_clear.gameObject.SetActive(false);
        tog_biaochi.gameObject.SetActive(false);
        tog_show_point.gameObject.SetActive(false);
        btn_mirror.gameObject.SetActive(false);
        btn_fanzhuan.gameObject.SetActive(false);
        btn_jietu.gameObject.SetActive(false);
    }
    
    public void OnView2D()
    {
        // The bar itself is activated first, so the layout shows even if the bar object was
        // hidden.
        gameObject.SetActive(true);
        HideAll();
        btn_fuwei.gameObject.SetActive(true);
        tog_biaochi.gameObject.SetActive(true);
        btn_jietu.gameObject.SetActive(true);
    }
    public void OnView3D()
    {
        gameObject.SetActive(true);
        HideAll();
        // The 3D layout keeps only the screenshot button.
        btn_jietu.gameObject.SetActive(true);
    }
}
