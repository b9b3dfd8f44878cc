/*
 * Editor for array parameters of type rect (lie and hang counts and margins) or ring (radius and
 * count), plus a mirror mode. Show takes the type and a parameter string, parses the string into
 * the current fields, fills the inputs and reports once at once. Every input, toggle or mirror
 * click updates a field, rebuilds the parameter string and reports it through ActionChangeArray
 * with a third argument of false. OK reports with true. Both OK and cancel then hide the window,
 * which fires ActionOnClose.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//阵列
public class ObjInfo_ZhenLieWindow : UISubViewBase,IPointerClickHandler
{
    public System.Action<int, string, bool> ActionChangeArray;
    public System.Action ActionOnClose;

    #region
    [SerializeField]
    private GameObject obj_rect;
    [SerializeField]
    private GameObject obj_ring;

    [SerializeField]
    private Button btnConfirm;
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnChangeMirror;

    [SerializeField]
    private Toggle tog_rect;
    [SerializeField]
    private Toggle tog_ring;




    [SerializeField]
    private UIInputItem input_rect_lie;
    [SerializeField]
    private UIInputItem input_rect_hang;
    [SerializeField]
    private UIInputItem input_rect_lie_magin;
    [SerializeField]
    private UIInputItem input_rect_hang_magin;

    [SerializeField]
    private UIInputItem input_ring_r;
    [SerializeField]
    private UIInputItem input_ring_num;
    [SerializeField]
    private Text text_ring_singe_angel;

    #endregion

    //固定的最大最小值
    private const int rect_lie_min = 1;
    /// <summary>
    /// These limits, together with the last argument of 1 or 10, are passed to each UIInputItem's
    /// Init in InitUIZhenLie.
    /// </summary>
    private const int rect_lie_max = 20;

    private const int rect_hang_min = 1;
    private const int rect_hang_max = 20;

    private const int rect_lie_magin_min = 0;
    private const int rect_lie_magin_max = 20000;

    private const int rect_hang_magin_min = 0;
    private const int rect_hang_magin_max = 20000;


    private const int ring_r_min = 0;
    private const int ring_r_max = 20000;

    private const int ring_num_min = 1;
    private const int ring_num_max = 30;


    //当前数据

    private int cur_mirror = 0;
    /// <summary>
    /// These are starting values only. Parsing writes just the fields of the current type, so after
    /// a toggle switch the other type starts from these defaults or its earlier values.
    /// </summary>
    private int rect_lie_cur = 4;
    private int rect_hang_cur = 4;
    private int rect_lie_magin_cur = 10;
    private int rect_hang_magin_cur = 10;
    private int ring_r_cur = 400;
    private int ring_num_cur = 3;

    private Data.Common.ZhenLieType type;
    /// <summary>
    /// 参数字符串
    /// </summary>
    private string par;


    private GLDraw.IGLDrawObjZhenLie data;


    protected bool b_init_ok;


    #region 窗口控制


    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeArray = null;
        ActionOnClose = null;
    }

    public void Show(Data.Common.ZhenLieType type,string par)
    {
        this.type = type;
        this.par = par;
        InitUI();
        // Show reports the parsed state once, with false, before the window appears.
        CallBack(false);
        Show();
    }



    public override void Hide()
    {
        base.Hide();
        // Fires after both OK and cancel. Callbacks are not cleared on hide, only in OnDestroy.
        ActionOnClose?.Invoke();
    }

    #endregion

    private void InitUI()
    {
        b_init_ok = false;
        //解析字符串
        Parsing();
        InitUIZhenLie();
        b_init_ok = true;
    }

    private void Parsing()
    {
        // Any type other than rect is parsed as a ring string.
        if (type == Data.Common.ZhenLieType.rect)
        {
            ShareObj.ZhenLie.ZhenLieRect.ParsingString(par,out cur_mirror,out rect_lie_cur,out rect_hang_cur,out rect_lie_magin_cur,out rect_hang_magin_cur);
        }
        else
        {
            ShareObj.ZhenLie.ZhenLieRing.ParsingString(par, out cur_mirror, out ring_r_cur, out ring_num_cur);
        }
    }
    private void InitUIZhenLie()
    {
        bool is_rect = type == Data.Common.ZhenLieType.rect;
        tog_rect.isOn = is_rect;
        tog_ring.isOn = !is_rect;
        obj_rect.gameObject.SetActive(is_rect);
        obj_ring.gameObject.SetActive(!is_rect);
        if (is_rect)
        {
            input_rect_lie.Init(rect_lie_cur, rect_lie_min, rect_lie_max,1);
            input_rect_hang.Init(rect_hang_cur, rect_hang_min, rect_hang_max,1);
            input_rect_lie_magin.Init(rect_lie_magin_cur, rect_lie_magin_min, rect_lie_magin_max,10);
            input_rect_hang_magin.Init(rect_hang_magin_cur, rect_hang_magin_min, rect_hang_magin_max,10);

        }
        else
        {
            input_ring_r.Init(ring_r_cur, ring_r_min, ring_r_max,10);
            input_ring_num.Init(ring_num_cur, ring_num_min, ring_num_max, 1);
            // The per-item angle is 360 divided by the count. Example: 3 gives "120" and 8 gives
            // "45".
            text_ring_singe_angel.text = (360f / ring_num_cur).ToString();
        }
    }

    //添加各按钮事件
    private void InitEvent()
    {
        btnConfirm.onClick.AddListener(this.OnClickOK);
        btnClose.onClick.AddListener(this.OnClickClose);
        btnChangeMirror.onClick.AddListener(this.OnClickChangeMirror);


        input_rect_lie.ActionChange = (i) =>
        {
            rect_lie_cur = i;
            CallTempChange();
        };
        input_rect_hang.ActionChange = (i) =>
        {
            rect_hang_cur = i;
            CallTempChange();
        };
        input_rect_lie_magin.ActionChange = (i) =>
        {
            rect_lie_magin_cur = i;
            CallTempChange();
        };
        input_rect_hang_magin.ActionChange = (i) =>
        {
            rect_hang_magin_cur = i;
            CallTempChange();
        };

        input_ring_r.ActionChange = (i) =>
        {
            ring_r_cur = i;
            CallTempChange();
        };
        input_ring_num.ActionChange = (i) =>
        {
            ring_num_cur = i;
            CallTempChange();
        };

        // Each toggle reacts only when it turns on. Switching type reports the new type's string
        // and redraws with that type's stored fields.
        tog_rect.onValueChanged.AddListener((b) =>
        {
            if (b)
            {
                type = Data.Common.ZhenLieType.rect;
                CallTempChange();
            }
        });
        tog_ring.onValueChanged.AddListener((b) =>
        {
            if (b)
            {
                type = Data.Common.ZhenLieType.ring;
                CallTempChange();
            }
        });
    }

    //点击ok
    private void OnClickOK()
    {
        // The confirm report is sent with true before hiding.
        CallBack(true);
        Hide();
    }
    //点击取消
    private void OnClickClose()
    {
        Hide();
    }

    private void OnClickChangeMirror()
    {
        cur_mirror++;
        // The mirror mode cycles 0, 1, 2, 3 and then back to 0.
        cur_mirror = cur_mirror % 4;
        CallTempChange();
    }

    private void CallTempChange()
    {
        // The string is rebuilt and reported from the fields first, then InitUIZhenLie
        // re-initialises the inputs with the same fields.
        CallBack(false);
        InitUIZhenLie();
    }
    private void CallBack(bool b_temp)
    {
        //根据类型拿到参数字符串
        if (type == Data.Common.ZhenLieType.rect)
        {
            // The rebuilt string is also stored in par, so later calls start from the latest
            // parameters.
            par = ShareObj.ZhenLie.ZhenLieRect.ToParameterString(cur_mirror,rect_lie_cur,rect_hang_cur,rect_lie_magin_cur,rect_hang_magin_cur);
        }
        else
        {
            par = ShareObj.ZhenLie.ZhenLieRing.ToParameterString(cur_mirror,ring_r_cur, ring_num_cur);
        }
        // The type goes out as its int value, with the string and the flag.
        ActionChangeArray?.Invoke((int)type, par, b_temp);
    }



    #region 继承
    //点击
    public void OnPointerClick(PointerEventData eventData)
    {
        Hide();
    }
    #endregion
}
