/*
 * Edits the selected 2D wall: the thickness of each side, the half-wall height and the wall type.
 * Show stores the WallLine2D, its LayerInfo and a change callback. Init then fills the controls
 * with b_init_ok false, so writes made while filling do not reach BLL.House. Thickness fields show
 * half of the stored value, and each edit is doubled before it is compared and stored. Every
 * accepted edit ends in CallBack, which runs ActionOnChange only after initialisation; Hide and
 * OnDestroy drop the callback.
 */
using System.Collections.Generic;
using System.Linq;
using DrawObjs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 墙体信息界面
/// </summary>
public class UIHouseSceneChooseWallInfo : UIChooseInfoBase
{
    /// <summary>
    /// 变化的回调
    /// </summary>
    private System.Action ActionOnChange;
    /// <summary>
    /// Show and Hide switch visibility through this group's alpha and blocksRaycasts; Hide leaves
    /// the object active.
    /// </summary>
    [SerializeField]
    private CanvasGroup canvasGroup;
    /// <summary>
    /// 墙体厚度输入框-内层
    /// </summary>
    [SerializeField]
    private InputField input_wall_hd_up;
    /// <summary>
    /// 墙体厚度输入框-外层
    /// </summary>
    [SerializeField]
    private InputField input_wall_hd_down;
    /// <summary>
    /// 半墙高度
    /// </summary>
    [SerializeField]
    private InputField input_wall_bq_height;
    /// <summary>
    /// 半墙高度父物体
    /// </summary>
    [SerializeField]
    private GameObject input_wall_bq_height_parent;

    /// <summary>
    /// 选择墙体类型下拉菜单
    /// </summary>
    [SerializeField]
    private Dropdown dropdown_title;

    /// <summary>
    /// 当前界面选中墙体数据缓存
    /// </summary>
    private DrawObjs.WallLine2D target;

    /// <summary>
    /// 当前界面信息面板缓存
    /// </summary>
    private LayerInfo info;

    /// <summary>
    /// Maps a dropdown option index to a WallType value. InitDropdown fills it with just ordinary
    /// and weighing.
    /// </summary>
    Dictionary<int, int> wall_types = new Dictionary<int, int>();
    /// <summary>
    /// 初始化标识
    /// </summary>
    bool b_init_ok = false;
    //参数配置
    private const int min_hd = 50;
    /// <summary>
    /// These bounds apply to the shown half value before doubling, so thicknesses stored by the
    /// handlers lie in 100..1000.
    /// </summary>
    private const int max_hd = 500;
    private void OnDestroy()
    {
        ActionOnChange = null;
    }
    void Awake()
    {
        InitEvent();
    }

    public void Show(DrawObjs.WallLine2D target, LayerInfo info, System.Action ActionOnChange)
    {

        Show();
        this.target = target;
        this.info = info;
        this.ActionOnChange = ActionOnChange;
        // Init has to follow the three assignments, because InitUI reads target and, through the
        // handlers, info.
        Init();
    }
    public void Hide()
    {
        this.ActionOnChange = null;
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
        // While the flag is false, the value assignment in InitDropdown cannot push a wall type
        // change or raise the callback.
        b_init_ok = false;
        InitUI();
        b_init_ok = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 初始化事件绑定
    /// </summary>
    private void InitEvent()
    {

        // Bound once, from Awake. Each handler reads the target and info of the latest Show.
        input_wall_hd_up.onEndEdit.AddListener(OnInputWallHDChangeUp);
        input_wall_hd_down.onEndEdit.AddListener(OnInputWallHDChangeDown);
        input_wall_bq_height.onEndEdit.AddListener(OnInputWallHeight_BQChange);

        dropdown_title.onValueChanged.AddListener(OnDropdownValueChanged);
    }

    private void InitUI()
    {

        InitWallThickness();
        InitDropdown();
        InitUIYJX();
        InitSize();
    }

    /// <summary>
    /// 当改变墙体单侧厚度，内层
    /// </summary>
    /// <param name="s"></param>
    private void OnInputWallHDChangeUp(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok)
        {
            return;
        }
        if (target == null)
        {
            return;
        }

        if (target.wall == null)
        {
            return;
        }
        if (target.wall.data == null)
        {
            return;
        }

        float good_s = 0;
        // Decimals are accepted. The value is rounded, made positive, clamped to 50..500 and
        // doubled, so "75.6" gives 152, "-30" gives 100 and "800" gives 1000.
        if (!float.TryParse(s, out good_s))
        {
            return;
        }

        var res = Mathf.RoundToInt(good_s);
        res = Mathf.Abs(res);

        if (res < min_hd)
        {
            res = min_hd;
        }
        else if (res > max_hd)
        {
            res = max_hd;
        }
        res = res * 2;
        if (info == null)
        {
            return;
        }
        // When the doubled value equals the stored thickness, BLL.House is not called and no
        // callback is raised.
        if (target.wall.data.thickness == res)
        {
            return;
        }
        BLL.House.ChangeThicknessUp(info, target.wall, res);

        CallBack();
    }

    /// <summary>
    /// 当改变墙体单侧厚度，外层
    /// </summary>
    /// <param name="s"></param>
    private void OnInputWallHDChangeDown(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok)
        {
            return;
        }
        if (target == null)
        {
            return;
        }

        if (target.wall == null)
        {
            return;
        }
        if (target.wall.data == null)
        {
            return;
        }

        float good_s = 0;
        if (!float.TryParse(s, out good_s))
        {
            return;
        }

        var res = Mathf.RoundToInt(good_s);
        res = Mathf.Abs(res);

        if (res < min_hd)
        {
            res = min_hd;
        }
        else if (res > max_hd)
        {
            res = max_hd;
        }
        res = res * 2;

        if (info == null)
        {
            return;
        }
        // Compared against thickness_down, the outer side, so each side is checked against its own
        // stored value.
        if (target.wall.data.thickness_down == res)
        {
            return;
        }
        BLL.House.ChangeThicknessDown(info, target.wall, res);

        CallBack();
    }

    /// <summary>
    /// 当半墙高度变化时
    /// </summary>
    /// <param name="s"></param>
    private void OnInputWallHeight_BQChange(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok)
        {
            return;
        }
        if (target == null)
        {
            return;
        }
        if (target.wall == null)
        {
            return;
        }
        if (target.wall.data == null)
        {
            return;
        }
        if (info == null)
        {
            return;
        }
        if (info.data == null)
        {
            return;
        }
        // The height is capped at the layer's height, so 300 becomes 280 on a 280 layer. Apart
        // from taking the absolute value there is no lower bound, so 0 is accepted.
        var max = info.data.height;
        float good_s = 0;
        if (!float.TryParse(s, out good_s))
        {
            return;
        }

        var res = Mathf.RoundToInt(good_s);
        res = Mathf.Abs(res);
        if (res > max)
        {
            res = max;
        }

        BLL.House.ChangeHalfWallHeight(info, target.wall, res);
        CallBack();
    }
    /// <summary>
    /// 当切换墙体类型的时候
    /// </summary>
    /// <param name="i"></param>
    private void OnDropdownValueChanged(int i)
    {

        if (!b_init_ok)
        {
            return;
        }
        // Only indices created by InitDropdown pass, so only ordinary or weighing can be chosen
        // here.
        if (!wall_types.ContainsKey(i))
        {
            return;
        }
        if (target == null)
        {
            return;
        }

        if (target.wall == null)
        {
            return;
        }

        BLL.House.ChangeWallType(info, target.wall, wall_types[i]);
        CallBack();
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

    /// <summary>
    /// 初始化墙体厚度显示
    /// </summary>
    private void InitWallThickness()
    {
        if (target == null)
        {
            return;
        }

        if (target.wall == null)
        {
            return;
        }
        if (target.wall.data == null)
        {
            return;
        }
        // Stored thicknesses are shown halved, matching the doubling in the edit handlers; 240
        // shows as 120.
        input_wall_hd_up.text = (target.wall.data.thickness / 2).ToString();
        input_wall_hd_down.text = (target.wall.data.thickness_down / 2).ToString();
    }

    /// <summary>
    /// 初始化下拉菜单
    /// </summary>
    private void InitDropdown()
    {
        wall_types.Clear();
        dropdown_title.ClearOptions();
        var options = new List<string>();

        //普通墙体
        wall_types.Add(options.Count, (int)Data.House.Client.WallType.ordinary);
        var init = WallInfo.GetLableByType(Data.House.Client.WallType.ordinary);
        options.Add(init);

        // 承重墙体
        wall_types.Add(options.Count, (int)Data.House.Client.WallType.weighing);
        var init2 = WallInfo.GetLableByType(Data.House.Client.WallType.weighing);
        options.Add(init2);


        dropdown_title.AddOptions(options);
        // A wall whose type is neither ordinary nor weighing, such as half, matches no option, and
        // the dropdown value is not assigned here.
        if (target != null && target.wall != null && target.wall.data != null)
        {
            foreach (var item in wall_types)
            {
                if (item.Value == target.wall.data.type)
                {
                    dropdown_title.value = item.Key;
                    return;
                }
            }
        }

    }


    /// <summary>
    /// 初始化半墙高度
    /// </summary>
    private void InitUIYJX()
    {

        if (target == null)
        {
            return;
        }

        if (target.wall == null)
        {
            return;
        }
        if (target.wall.data == null)
        {
            return;
        }
        // The half-wall height row is shown only for half walls, filled with the stored half_h;
        // other types hide it.
        if (target.wall.data.type == (int)Data.House.Client.WallType.half)
        {
            input_wall_bq_height_parent.gameObject.SetActive(true);
            input_wall_bq_height.text = target.wall.data.half_h.ToString();
        }
        else
        {
            input_wall_bq_height_parent.gameObject.SetActive(false);
        }

    }
}
