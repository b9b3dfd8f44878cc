/*
 * Edits a straight prism's height, start height, length, width and left/right and front/back
 * anchors through input fields and toggles, and offers a cut action. Show binds the data object
 * and callbacks, then Init fills the controls while b_init_ok is false, so the listeners wired
 * once in Awake ignore those writes. Each user edit is parsed, rounded to a non-negative integer
 * and pushed to the data or its manager, after which ActionOnChange fires. A successful cut fires
 * ActionOnChange_cut instead. Hide drops both callbacks and makes the panel invisible and
 * non-interactive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DrawObjs;

/// <summary>
/// 直三棱柱,长方体
/// </summary>
public class UIStraightPrismInfo : UIChooseInfoBase
{
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private InputField input_height;
    [SerializeField]
    private InputField input_ldg;
    [SerializeField]
    private InputField input_cd;
    [SerializeField]
    private InputField input_kd;
    [SerializeField]
    private Toggle tog_left;
    [SerializeField]
    private Toggle tog_right;
    [SerializeField]
    private Toggle tog_forward;
    [SerializeField]
    private Toggle tog_back;
    [SerializeField]
    private Button tog_cut;

    // 施加作用对象
    private StraightPrism2D data;

    // CallBack,ActionOnChange
    System.Action ActionOnChange;

    /// <summary>
    /// Invoked only after a successful cut, separately from ActionOnChange.
    /// </summary>
    System.Action ActionOnChange_cut;

    /// <summary>
    /// False while InitUI writes control values; every handler checks it so those writes do not
    /// come back as user edits.
    /// </summary>
    private bool b_init_ok;

    private void OnDestroy()
    {
        ActionOnChange = null;
    }

    private void Awake()
    {
        InitEvent();
    }

    /// <summary>
    /// 直三棱柱
    /// </summary>
    /// <param name="_data"></param>
    public void Show(StraightPrism2D _data, System.Action ActionOnChange, System.Action ActionOnChange_cut)
    {
        // Callbacks are replaced, so a previous caller's callbacks stop firing for later edits.
        Show();
        data = _data;
        this.ActionOnChange = ActionOnChange;
        this.ActionOnChange_cut = ActionOnChange_cut;
        Init();
    }

    public void Hide()
    {
        ActionOnChange = null;
        ActionOnChange_cut = null;
        // Hides the panel without deactivating the GameObject; Init later calls SetActive(true)
        // anyway.
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }

    private void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    private void Init()
    {
        // The flag must be cleared before InitUI and set only after it, or setting the toggles and
        // texts would trigger the change handlers.
        b_init_ok = false;

        InitUI();

        b_init_ok = true;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Both toggles of a pair share one handler that reads both states, and input fields react on
    /// end of edit rather than per keystroke.
    /// </summary>
    private void InitEvent()
    {
        tog_left.onValueChanged.AddListener(OnValueChangedLeftRight);
        tog_right.onValueChanged.AddListener(OnValueChangedLeftRight);
        tog_forward.onValueChanged.AddListener(OnValueChangedForardBack);
        tog_back.onValueChanged.AddListener(OnValueChangedForardBack);

        input_height.onEndEdit.AddListener(OnInputHightChange);
        input_ldg.onEndEdit.AddListener(OnInputLDGChange);
        input_cd.onEndEdit.AddListener(OnInputCDChange);
        input_kd.onEndEdit.AddListener(OnInputKDChange);

        tog_cut.onClick.AddListener(OnClickCut);
    }

    private void OnClickCut()
    {
        if(data == null ||
            data.mngbase == null ||
            data.mngbase.infobase == null ||
            data.mngbase.infobase.database == null){
            return;
        }
        
        // The cut range spans the info object's start height plus its height, e.g. start 100 and
        // high 300 give 100 to 400.
        int st_h = data.mngbase.infobase.database.start_high;
        int end_h = st_h + data.mngbase.infobase.database.high;
        
        // On success the cut callback runs, which still requires b_init_ok, and alert 123 shows
        // for 2 seconds; on failure alert 124 shows instead.
        FCLComm.CutFootFunScene(data.mngbase.infobase.pol,st_h,end_h,(bool b) =>
        {
            if (b)
            {
               CallBackCut();
            }

            if (b)
            {
                UITool.Alert.AlertText(123, 2f);
            }
            else
            {
                UITool.Alert.AlertText(124, 2f);
            }
        });
    }

    private void InitUI()
    {
        if(data == null)
        {
            return;
        }
        if(data.database == null)
        {
            return;
        }

        input_height.text = data.database.high.ToString();
        input_ldg.text = data.database.start_high.ToString();
        input_cd.text = data.GetLength().ToString();
        input_kd.text = data.GetWidth().ToString();

        // All four toggles are reset first so states from earlier data do not linger; code 1 picks
        // left or forward, 2 picks right or back, any other value leaves both off.
        tog_left.isOn = false;
        tog_right.isOn = false;
        tog_forward.isOn = false;
        tog_back.isOn = false; 
        if(data.anchor_left_right == 1)
        {
            tog_left.isOn = true;
        }
        else if(data.anchor_left_right == 2)
        {
            tog_right.isOn = true;
        }
        if(data.anchor_forward_back == 1)
        {
            tog_forward.isOn = true;
        }
        else if(data.anchor_forward_back == 2)
        {
            tog_back.isOn = true;
        }

        InitSize();
    }

    private void OnInputHightChange(string s)
    {
        StringHelper.SubString(ref s, 5);
        if(! b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        if (data.database == null)
        {
            return;
        }
        float v = 0;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        
        // A negative or fractional entry becomes a positive integer, e.g. "-12.6" gives -13 and
        // then 13; an unchanged value stops here.
        int v1 = Mathf.RoundToInt(v);
        v1= Mathf.Abs(v1);
        if(data.database.high ==v1)
        {
            return;
        }

        // For HengLiang2D whose top lies within 5 of the layer top, the top stays put: the height
        // is capped at the layer top minus 5 and the start moves down. Example: layer 0 to 300,
        // prism start 200 high 98, so top 298; entering 400 caps to 295 and sets start 298 - 295 =
        // 3.
        if(data is HengLiang2D && data.mngbase != null)
        {
            int pre_start = data.mngbase.GetLayerStartHigh();
            int pre_h = data.mngbase.GetLayerHigh();
            int pre_end = pre_start + pre_h;

            int c_end = data.database.start_high + data.database.high;

            if (Mathf.Abs(pre_end - c_end) <= 5)
            {
                if(v1 > pre_end - 5)
                {
                    v1 = pre_end - 5;
                }

                int high_n = c_end - v1;
                data.mngbase.ChangeStraightPrismStartHeight(high_n);
            }
        }
        // Reached for any subclass; without a manager there is nothing to apply the height to.
        if (data.mngbase == null)
        {
            return;
        }
        data.mngbase.ChangeStraightPrismHeight(v1);

        // The info object is re-initialised before the manager, and only then does the change
        // callback fire.
        if(data.mngbase.infobase != null)
        {
            data.mngbase.infobase.Init();
        }
        data.mngbase.Init();

        CallBack();
    }

    private void OnInputLDGChange(string s)
    {

        StringHelper.SubString(ref s, 5);
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        if (data.database == null)
        {
            return;
        }

        float v = 0;
        if (!float.TryParse(s, out v))
        {
            return;
        }

        int v1 = Mathf.RoundToInt(v);
        v1 = Mathf.Abs(v1);
        if(data.database.start_high == v1)
        {
            return;
        }
        // Mirror of the height rule: a new start is capped at the layer top minus 5 and the height
        // becomes the old top minus the start, e.g. top 298 and start 100 give height 198.
        if (data is HengLiang2D && data.mngbase != null)
        {
            int pre_start = data.mngbase.GetLayerStartHigh();
            int pre_h = data.mngbase.GetLayerHigh();
            int pre_end = pre_start + pre_h;

            int c_end = data.database.start_high + data.database.high;

            if (Mathf.Abs(pre_end - c_end) <= 5)
            {
                if (v1 > pre_end - 5)
                {
                    v1 = pre_end - 5;
                }

                int high_n = c_end - v1;
                data.mngbase.ChangeStraightPrismHeight(high_n);
            }
        }
        if (data.mngbase == null)
        {
            return;
        }
        data.mngbase.ChangeStraightPrismStartHeight(v1);

        if (data.mngbase.infobase != null)
        {
            data.mngbase.infobase.Init();
        }
        data.mngbase.Init();

        CallBack();
    }

    private void OnInputCDChange(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        if (data.database == null)
        {
            return;
        }

        float v = 0;
        if (!float.TryParse(s, out v))
        {
            return;
        }

        int v1 = Mathf.RoundToInt(v);
        v1 = Mathf.Abs(v1);

        // Unlike height and start height, there is no unchanged-value check and no manager re-init
        // here; the value goes straight to the data object.
        data.SetLength(v1);

        CallBack();
    }

    private void OnInputKDChange(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        if (data.database == null)
        {
            return;
        }

        float v = 0;
        if (!float.TryParse(s, out v))
        {
            return;
        }

        int v1 = Mathf.RoundToInt(v);
        v1 = Mathf.Abs(v1);
        data.SetWidth(v1);
        CallBack();
    }

    private void OnValueChangedLeftRight(bool b)
    {
        if(!b_init_ok)
        {
            return;
        }
        if(data == null)
        {
            return;
        }

        // Both off means center, left alone means left, and anything else, including both on,
        // means right.
        if(!tog_left.isOn && !tog_right.isOn)
        {
            data.SetAnchorLeftRight(FunLeftRightAnchor.center);
        }else if(tog_left.isOn && !tog_right.isOn)
        {
            data.SetAnchorLeftRight(FunLeftRightAnchor.left);
        }
        else
        {
            data.SetAnchorLeftRight(FunLeftRightAnchor.right);
        }
    }

    private void OnValueChangedForardBack(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        // Same mapping as left/right: both on falls through to back.
        if (!tog_forward.isOn && !tog_back.isOn)
        {
            data.SetAnchorForwardBack(FunFrontBackAnchor.center);
        }
        else if (tog_forward.isOn && !tog_back.isOn)
        {
            data.SetAnchorForwardBack(FunFrontBackAnchor.front);
        }
        else
        {
            data.SetAnchorForwardBack(FunFrontBackAnchor.back);
        }
    }

    private void CallBackCut()
    {
        if (!b_init_ok)
        {
            return;
        }
        if(ActionOnChange_cut != null)
        {
            ActionOnChange_cut();
        }
    }

    private void CallBack()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionOnChange != null)
        {
            ActionOnChange();
        }
    }
}
