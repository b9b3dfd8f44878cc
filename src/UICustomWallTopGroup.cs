/*
 * Top toolbar that relays its buttons and toggles to public Action fields. Awake wires each of the
 * eight buttons and two toggles to a Fun* handler that null-checks its action before calling it,
 * and the toggles pass their new bool on. UpdateUndoRedu enables btn_chexiao and btn_huanyuan from
 * a CustomWallHistoryManager's CheckCanChexiao and CheckCanHuanyuan results. OnView2D, OnView3D
 * and OnFill each hide everything first and then show a view-specific set. OnDestroy clears all
 * ten actions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UICustomWallTopGroup : MonoBehaviour
{
    [SerializeField]
    private Button btn_new;
    [SerializeField]
    private Button btn_fuwei;
    [SerializeField]
    private Button btn_chexiao;
    [SerializeField]
    private Button btn_huanyuan;
    [SerializeField]
    private Button btn_clear;
    [SerializeField]
    private Toggle tog_biaochi;
    [SerializeField]
    private Toggle tog_show_point;
    [SerializeField]
    private Button btn_mirror;
    [SerializeField]
    private Button btn_fanzhuan;
    [SerializeField]
    private Button btn_jietu;
    /// <summary>
    /// These are public delegates, so any caller can assign or combine handlers. OnDestroy resets
    /// all of them to null.
    /// </summary>
    public System.Action OnClick_New;
    public System.Action OnClick_FW;
    public System.Action OnClick_CX;
    public System.Action OnClick_HY;
    public System.Action OnClick_Clear;

    public System.Action<bool> OnChange_BC;
    public System.Action<bool> OnChangeShowPoint;
    public System.Action OnClick_Mirror;
    public System.Action OnClick_FanZhuan;
    public System.Action OnClick_JieTu;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        OnClick_New = null;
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


    /// <summary>
    /// Nothing here checks for null, so every serialized button and toggle must be assigned before
    /// Awake, or this throws and the later listeners are never added.
    /// </summary>
    private void InitEvent()
    {
        btn_fuwei.onClick.AddListener(FunOnClickFW);
        btn_new.onClick.AddListener(FunOnClickNew);
        btn_chexiao.onClick.AddListener(FunOnClick_CX);
        btn_huanyuan.onClick.AddListener(FunOnClick_HY);
        btn_clear.onClick.AddListener(FunOnClick_Click);
        tog_biaochi.onValueChanged.AddListener(FunOnChange_BC);
        tog_show_point.onValueChanged.AddListener(FunOnChangeShowPoint);
        btn_mirror.onClick.AddListener(FunOnClickMirror);
        btn_fanzhuan.onClick.AddListener(FunOnClickFanZhuan);
        btn_jietu.onClick.AddListener(FunOnClickJieTu);
    }

    private void FunOnClickJieTu()
    {
        if (OnClick_JieTu != null)
        {
            OnClick_JieTu();
        }
    }

    private void FunOnClickNew()
    {
        if (OnClick_New != null)
        {
            OnClick_New();
        }    
    }
    
    private void FunOnClickFanZhuan()
    {
        if (OnClick_FanZhuan != null)
        {
            OnClick_FanZhuan();
        }
    }

    private void FunOnClickMirror()
    {
        if (OnClick_Mirror != null)
        {
            OnClick_Mirror();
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
        if (OnClick_HY != null)
        {
            OnClick_HY();
        }
    }

    /// <summary>
    /// Bound to btn_clear; it raises OnClick_Clear.
    /// </summary>
    private void FunOnClick_Click()
    {
        if (OnClick_Clear != null)
        {
            OnClick_Clear();
        }
    }

    private void FunOnChange_BC(bool b)
    {
        if (OnChange_BC != null)
        {
            OnChange_BC(b);
        }
    }

    private void FunOnChangeShowPoint(bool b)
    {
        if (OnChangeShowPoint != null)
        {
            OnChangeShowPoint(b);
        }
    }

    

    /// <summary>
    /// Refreshes both history buttons from the manager. Each helper returns without touching its
    /// button when historyManager is null, so a null manager leaves the previous interactable state
    /// in place.
    /// </summary>
    public void UpdateUndoRedu(CustomWallHistoryManager historyManager)
    {
        UpdateChexiaoState(historyManager);
        UpdateHuanyuanState(historyManager);
    }

    private void UpdateChexiaoState(CustomWallHistoryManager historyManager)
    {
        if (historyManager == null) return;
        bool b = historyManager.CheckCanChexiao();
        btn_chexiao.interactable = b;
    }

    private void UpdateHuanyuanState(CustomWallHistoryManager historyManager)
    {
        if (historyManager == null) return;
        bool b = historyManager.CheckCanHuanyuan();
        btn_huanyuan.interactable = b;
    }

    /// <summary>
    /// Setting isOn through the property raises tog_show_point.onValueChanged when the value
    /// actually changes, so this also fires OnChangeShowPoint. Setting the value it already has
    /// raises nothing.
    /// </summary>
    public void FunOnActionChangeShowPoint2D(bool b)
    {
        tog_show_point.isOn = b;
    }


    /// <summary>
    /// Calls SetActive on every control directly, so all ten serialized fields must be assigned.
    /// </summary>
    private void HideAll()
    {
        btn_new.gameObject.SetActive(false);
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

    /// <summary>
    /// Shows all ten controls, with btn_new the only one that depends on an argument (b_can_new).
    /// </summary>
    public void OnView2D(bool b_can_new, bool b_can_jgg)
    {
        HideAll();
        btn_new.gameObject.SetActive(b_can_new);
        btn_fuwei.gameObject.SetActive(true);
        btn_chexiao.gameObject.SetActive(true);
        btn_huanyuan.gameObject.SetActive(true);
        btn_clear.gameObject.SetActive(true);
        tog_biaochi.gameObject.SetActive(true);
        tog_show_point.gameObject.SetActive(true);
        btn_mirror.gameObject.SetActive(true);
        btn_fanzhuan.gameObject.SetActive(true);
        btn_jietu.gameObject.SetActive(true);
    }

    /// <summary>
    /// Leaves btn_new, btn_fuwei and both toggles hidden and shows the other six buttons regardless
    /// of the argument.
    /// </summary>
    public void OnView3D(bool b_can_new)
    {
        HideAll();
        btn_chexiao.gameObject.SetActive(true);
        btn_huanyuan.gameObject.SetActive(true);
        btn_clear.gameObject.SetActive(true);
        btn_mirror.gameObject.SetActive(true);
        btn_fanzhuan.gameObject.SetActive(true);
        btn_jietu.gameObject.SetActive(true);
    }

    /// <summary>
    /// Leaves only btn_jietu visible.
    /// </summary>
    public void OnFill()
    {
        HideAll();
        btn_jietu.gameObject.SetActive(true);
    }
}
