/*
 * Runs a dialog that edits a width and a height and, optionally, which of three catalogues (wall,
 * ground or ceiling) a custom combination belongs to. Init stores the callback and the starting
 * size, then calls InitUI, which rewrites both input fields and, when the type may be chosen,
 * syncs the toggles and `type` from ConfigDataManger's shared current catalogue. OnOpen attaches
 * the listeners. Every edit path clamps the value and then calls InitUI again. Confirm and close
 * both go through FunCallBack, which differs only in the bool it passes along with the current
 * width, height and type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 自定义组合 大小
/// </summary>
public class CustomSizeView : UIBase
{
    /// <summary>
    /// Receives (confirmed, width, height, belong type). It is set by Init, cleared in OnDestroy
    /// and invoked only from FunCallBack.
    /// </summary>
    private Action<bool, int, int, CustomCombination.CustomCombinationBelongType> CallBack;

    public Button  btnConfirm;//确认按钮


    public Button btnClose;//关闭按钮


    public InputField inputFieldWidth;//墙高 宽
    public InputField inputFieldHeight;//墙高 高


    public Button btnAddSizeWidth;//增加宽
    public Button btnSubSizeWidth;//减少宽

    public Button btnAddSizeHeight;//添加高
    public Button btnSubSizeHeight;//减少高

    [SerializeField]
    private Toggle tog_wall;
    [SerializeField]
    private Toggle tog_ground;
    [SerializeField]
    private Toggle tog_ceiling;

    /// <summary>
    /// Bounds used by CheckWidth. SetWidth also substitutes minw for empty text before parsing.
    /// </summary>
    private const int minw = 100;//宽 最小值
    private const int maxw = 10000;//宽 最大值

    private const int minh = 100;//高最小值
    private const int maxh = 10000;//高 最大值

    /// <summary>
    /// Step for the +/- buttons: width 4000 becomes 4010 on add, while 10000 stays 10000 because
    /// CheckWidth clamps it.
    /// </summary>
    private const int item_wh = 10;//每次 + - 长度

    /// <summary>
    /// Starting values only. Init overwrites both with w and h without clamping, so out-of-range
    /// values are shown until the next edit.
    /// </summary>
    private int width = 4000;//墙宽
    private int height = 2800;//墙高

    /// <summary>
    /// False while InitUI runs, so the toggle handlers fired by assigning isOn return at once.
    /// FunCallBack does nothing until the first InitUI has finished.
    /// </summary>
    private bool b_init_ok;

    /// <summary>
    /// 默认的墙目录
    /// </summary>
    private const long Wall_Catalogue = 499L;
    /// <summary>
    /// Catalogue ids that InitUI compares with curCustomCatalogue.id to pick a belong type. An id
    /// matching none of the three leaves `type` and the toggles as they were.
    /// </summary>
    private const long Ground_Catalogue = 744L;
    private const long Ceiling_Catalogue = 665L;
    /// <summary>
    /// Starts as wall. It is updated by InitUI and by the toggle handlers, and it is what the
    /// callback receives.
    /// </summary>
    private CustomCombination.CustomCombinationBelongType type = CustomCombination.CustomCombinationBelongType.wall;
    /// <summary>
    /// Listeners are not attached here; InitEvent runs from OnOpen.
    /// </summary>
    public void Init(Action<bool, int, int, CustomCombination.CustomCombinationBelongType> _CallBack, int w, int h,bool b_can_choose_type = true)
    {
        width = w;
        height = h;
        
        CallBack = _CallBack;
        this.b_can_choose_type = b_can_choose_type;
        InitUI();
    }
    /// <summary>
    /// When false, InitUI hides the toggles' parent objects and never touches `type`, so the
    /// callback gets the value `type` already held.
    /// </summary>
    private bool b_can_choose_type;

    private void OnDestroy()
    {
        CallBack = null;
    }

    public override void OnOpen()
    {

        InitEvent();
    }

    void InitUI()
    {
        b_init_ok = false;
        inputFieldWidth.text = width.ToString();
        inputFieldHeight.text = height.ToString();
        if(b_can_choose_type)
        {
            tog_wall.transform.parent.gameObject.SetActive(true);
            tog_ground.transform.parent.gameObject.SetActive(true);
            tog_ceiling.transform.parent.gameObject.SetActive(true);

            // Defaults the shared catalogue to wall when none is chosen yet, so the id comparisons
            // below have something to read. This changes ConfigDataManger state seen by other
            // code.
            if (ConfigDataManger.Instance.curCustomCatalogue == null)
            {
                ConfigDataManger.Instance.curCustomCatalogue = ConfigDataManger.Instance.GetCatalogueForID(Wall_Catalogue);
            }

            // Setting isOn here fires FunTogWall/Ground/Ceiling, but they return immediately
            // because b_init_ok is still false.
            if (ConfigDataManger.Instance.curCustomCatalogue.id == Wall_Catalogue)
            {
                type = CustomCombination.CustomCombinationBelongType.wall;
                tog_wall.isOn = true;
            }
            else if (ConfigDataManger.Instance.curCustomCatalogue.id == Ground_Catalogue)
            {
                type = CustomCombination.CustomCombinationBelongType.ground;
                tog_ground.isOn = true;
            }
            else if (ConfigDataManger.Instance.curCustomCatalogue.id == Ceiling_Catalogue)
            {
                type = CustomCombination.CustomCombinationBelongType.ceiling;
                tog_ceiling.isOn = true;
            }
        }
        else
        {
            tog_wall.transform.parent.gameObject.SetActive(false);
            tog_ground.transform.parent.gameObject.SetActive(false);
            tog_ceiling.transform.parent.gameObject.SetActive(false);
        }

        b_init_ok = true;
    }




    private void InitEvent()
    {
        btnConfirm.onClick.AddListener(OnClickOK);
        btnClose.onClick.AddListener(OnClickClose);
        inputFieldWidth.onEndEdit.AddListener(SetWidth);
        inputFieldHeight.onEndEdit.AddListener(SetHeight);
        btnAddSizeWidth.onClick.AddListener(OnClickAddWidth);
        btnSubSizeWidth.onClick.AddListener(OnClickSubWidth);
        btnAddSizeHeight.onClick.AddListener(OnClickAddHeight);
        btnSubSizeHeight.onClick.AddListener(OnClickSubHeight);

        tog_wall.onValueChanged.AddListener(FunTogWall);
        tog_ground.onValueChanged.AddListener(FunTogGround);
        tog_ceiling.onValueChanged.AddListener(FunTogCeiling);
    }

    /// <summary>
    /// Acts only after init and only when this toggle turns on; a toggle turning off is ignored. It
    /// replaces the shared catalogue only when the id differs, so re-selecting wall does not fetch
    /// it again.
    /// </summary>
    private void FunTogWall(bool b)
    {
        if(!b_init_ok)
        {
            return;
        }

        if(!b)
        {
            return;
        }

        if (ConfigDataManger.Instance.curCustomCatalogue.id == Wall_Catalogue)
        {
            return;
        }
        ConfigDataManger.Instance.curCustomCatalogue = ConfigDataManger.Instance.GetCatalogueForID(Wall_Catalogue);
        type = CustomCombination.CustomCombinationBelongType.wall;
    }

    /// <summary>
    /// Same guards as FunTogWall, but for the ground catalogue and belong type.
    /// </summary>
    private void FunTogGround(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }

        if (!b)
        {
            return;
        }

        if (ConfigDataManger.Instance.curCustomCatalogue.id == Ground_Catalogue)
        {
            return;
        }
        ConfigDataManger.Instance.curCustomCatalogue = ConfigDataManger.Instance.GetCatalogueForID(Ground_Catalogue);
        type = CustomCombination.CustomCombinationBelongType.ground;
    }

    /// <summary>
    /// Same guards as FunTogWall, but for the ceiling catalogue and belong type.
    /// </summary>
    private void FunTogCeiling(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }

        if (!b)
        {
            return;
        }

        if (ConfigDataManger.Instance.curCustomCatalogue.id == Ceiling_Catalogue)
        {
            return;
        }
        ConfigDataManger.Instance.curCustomCatalogue = ConfigDataManger.Instance.GetCatalogueForID(Ceiling_Catalogue);
        type = CustomCombination.CustomCombinationBelongType.ceiling;
    }

    /// <summary>
    /// Step, clamp, then redraw through InitUI. For example, width 100 minus 10 gives 90, which
    /// CheckWidth raises back to 100, so the field still shows 100.
    /// </summary>
    void OnClickAddWidth()
    {
        width += item_wh;
        width = CheckWidth(width);
        InitUI();
    }

    void OnClickSubWidth()
    {
        width -= item_wh;
        width = CheckWidth(width);
        InitUI();
    }

    void OnClickAddHeight()
    {
        height += item_wh;
        height = CheckHeight(height);
        InitUI();
    }

    void OnClickSubHeight()
    {
        height -= item_wh;
        height = CheckHeight(height);
        InitUI();
    }


    void OnClickOK()
    {
        FunCallBack(true);
    }

    void OnClickClose()
    {
        FunCallBack(false);
    }

    /// <summary>
    /// Empty text falls back to the minimum. The text is parsed as a float and rounded up, so
    /// "12.3" becomes 13 and CheckWidth then raises it to 100. float.Parse throws on text that is
    /// not a number.
    /// </summary>
    void SetWidth(string arg0)
    {
        if (string.IsNullOrEmpty(arg0))
        {
            arg0 = CustomSizeView.minw.ToString();
        }


        int number = Mathf.CeilToInt(float.Parse(arg0));
        width = CheckWidth(number);
        InitUI();

    }

    /// <summary>
    /// Same path as SetWidth, using minh and CheckHeight.
    /// </summary>
    void SetHeight(string arg0)
    {
        if (string.IsNullOrEmpty(arg0))
        {
            arg0 = minh.ToString();
        }

        int number = Mathf.CeilToInt(float.Parse(arg0));
        height = CheckHeight(number);
        InitUI();
    }



    /// <summary>
    /// Ignored until InitUI has completed once. CallBack may be null after OnDestroy, hence the
    /// null-conditional call.
    /// </summary>
    void FunCallBack(bool b)
    {
        if(!b_init_ok)
        {
            return;
        }
        CallBack?.Invoke(b,width,height,type);
    }


    /// <summary>
    /// Clamps to [100, 10000]: 12000 becomes 10000, 50 becomes 100 and 4000 is unchanged.
    /// </summary>
    private int CheckWidth(int number)
    {
        if (number < CustomSizeView.minw)
        {
            number = CustomSizeView.minw;
        }
        else if (number > CustomSizeView.maxw)
        {
            number = CustomSizeView.maxw;
        }
        return number;
    }

    /// <summary>
    /// Clamps to [100, 10000] in the same way as CheckWidth.
    /// </summary>
    private int CheckHeight(int number)
    {
        if (number < CustomSizeView.minh)
        {
            number = CustomSizeView.minh;
        }
        else if (number > CustomSizeView.maxh)
        {
            number = CustomSizeView.maxh;
        }
        return number;
    }



}
