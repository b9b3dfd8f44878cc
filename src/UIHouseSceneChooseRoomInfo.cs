/*
 * Edits the selected 2D room: its title type or custom name, whether it has YJX and TJX, and their
 * sizes. Show stores the RoomObj2D and a change callback, then Init fills the controls from the
 * room while b_init_ok is false, so handlers fired by those writes change nothing. Each handler
 * that accepts input passes the edit to BLL.House or to data.mng and then calls CallBack. CallBack
 * runs ActionOnChange only once initialisation has finished. Hide and OnDestroy drop the callback,
 * so a hidden panel no longer notifies the owner that last showed it.
 */
using System.Collections.Generic;
using System.Linq;
using DrawObjs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 房间信息界面
/// </summary>
public class UIHouseSceneChooseRoomInfo : UIChooseInfoBase
{
    /// <summary>
    /// Show and Hide switch visibility through this group's alpha and blocksRaycasts; Hide leaves
    /// the GameObject active.
    /// </summary>
    [SerializeField]
    private CanvasGroup canvasGroup;
    /// <summary>
    /// 原矩形复选
    /// </summary>
    [SerializeField]
    private UICheckBox checkbox_yjx;
    /// <summary>
    /// 踢脚线复选
    /// </summary>
    [SerializeField]
    private UICheckBox checkbox_tjx;
    /// <summary>
    /// 原矩形高度输入框
    /// </summary>
    [SerializeField]
    private InputField input_yjx_gd;
    /// <summary>
    /// 原矩形宽度输入框
    /// </summary>
    [SerializeField]
    private InputField input_yjx_hd;

    //踢脚线
    [SerializeField]
    private InputField input_tjx_gd;
    [SerializeField]
    private InputField input_tjx_hd;

    /// <summary>
    /// 标题按钮
    /// </summary>
    [SerializeField]
    private Dropdown dropdown_title;
    /// <summary>
    /// 自定义房间名称
    /// </summary>
    [SerializeField]
    private InputField input_room_tile;
    [SerializeField]
    private GameObject obj_dropdown_title_text;
    /// <summary>
    /// 目标数据
    /// </summary>
    private DrawObjs.RoomObj2D data;
    /// <summary>
    /// 数据变化的回调
    /// </summary>
    public System.Action ActionOnChange;

    /// <summary>
    /// Maps a dropdown option index to the RoomLableType value it stands for. InitDropdown rebuilds
    /// it on every Show, and OnDropdownValueChanged ignores indices that are missing from it.
    /// </summary>
    Dictionary<int, int> room_types = new Dictionary<int, int>();
    /// <summary>
    /// 初始化标识
    /// </summary>
    bool b_init_ok = false;
    //原矩台相关配置
    private const int min_yjx_width = 20;
    /// <summary>
    /// The YJX height and width are both clamped to 20..300 in the edit handlers. Values outside
    /// that range are pulled to the nearest bound rather than rejected.
    /// </summary>
    private const int max_yjx_width = 300;
    private const int min_yjx_hight = 20;
    private const int max_yjx_hight = 300;

    /// <summary>
    /// OnInputTJXChangeHD clamps the TJX width to 5..100, and OnInputTJXChangeGD clamps the TJX
    /// height to 20..300.
    /// </summary>
    private const int min_tjx_width = 5;
    private const int max_tjx_width = 100;
    private const int min_tjx_hight = 20;
    private const int max_tjx_hight = 300;
    private void OnDestroy()
    {
        ActionOnChange = null;
    }
    void Awake()
    {
        InitEvent();

    }

    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="ActionOnChange"></param>
    public void Show(DrawObjs.RoomObj2D _data, System.Action ActionOnChange)
    {

        Show();
        this.data = _data;
        this.ActionOnChange = ActionOnChange;
        // Init has to follow the two assignments, because InitUI reads data for every control.
        Init();
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public void Hide()
    {
        this.ActionOnChange = null;
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    private void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }



    /// <summary>
    /// 初始化界面
    /// </summary>
    private void Init()
    {

        // b_init_ok is cleared while InitUI writes control values. Events those writes raise, such
        // as the dropdown's onValueChanged when its value is assigned, then return early instead
        // of editing the room or firing ActionOnChange.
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

        // Listeners are added once, from Awake. Show only replaces data, so every handler reads
        // the current data field when it runs.
        checkbox_yjx.btn.onClick.AddListener(OnClcikYJX);
        checkbox_tjx.btn.onClick.AddListener(OnClcikTJX);

        input_yjx_gd.onEndEdit.AddListener(OnInputYJXChangeGD);
        input_yjx_hd.onEndEdit.AddListener(OnInputYJXChangeHD);

        input_tjx_gd.onEndEdit.AddListener(OnInputTJXChangeGD);
        input_tjx_hd.onEndEdit.AddListener(OnInputTJXChangeHD);

        dropdown_title.onValueChanged.AddListener(OnDropdownValueChanged);

        input_room_tile.onEndEdit.AddListener(OnEndEditRoomTitle);
    }

    /// <summary>
    /// 当自定义房间名称结束编辑的回调,改变房间名称
    /// </summary>
    /// <param name="s"></param>
    private void OnEndEditRoomTitle(string s)
    {
        // The text goes through StringHelper.SubString with 10 before the null check. This handler
        // does not test b_init_ok, so a name is applied even during initialisation, but CallBack
        // stays silent until b_init_ok is set.
        StringHelper.SubString(ref s, 10);

        if (data == null)
        {
            return;
        }
        data.ChangeRoomTitleName(s);
        CallBack();

    }


    /// <summary>
    /// 当选中某个房间名类型的回调
    /// </summary>
    /// <param name="i"></param>
    private void OnDropdownValueChanged(int i)
    {

        if (!b_init_ok)
        {
            return;
        }

        // An index that InitDropdown did not produce is ignored; otherwise the mapped enum value
        // becomes the room's title type.
        if (!room_types.ContainsKey(i))
        {
            return;
        }
        BLL.House.ChangeRoomTitleType(data.room, room_types[i]);
        CallBack();
    }

    private void OnClcikYJX()
    {

        if (data == null || data.mng == null)
        {
            return;
        }
        // The checkbox toggles its own state first, and the resulting state decides the request.
        // Only selected turns YJX on, so any other state after Click turns it off.
        checkbox_yjx.Click();
        var b = checkbox_yjx.type == CheckBoxType.selected;
        data.mng.CtrlHaveYJX(b);
        CallBack();
    }

    private void OnClcikTJX()
    {
        if (data == null || data.mng == null)
        {
            return;
        }
        // Uses the same toggle-then-read order as OnClcikYJX, applied to TJX through data.mng.
        checkbox_tjx.Click();
        var b = checkbox_tjx.type == CheckBoxType.selected;
        data.mng.CtrlHaveTJX(b);
        CallBack();
    }

    private void OnInputYJXChangeGD(string s)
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



        int res = 0;
        // Text that is not an integer, such as "12.5" or an empty field, leaves the room
        // unchanged. An integer is clamped before it is stored as the YJX height: 10 becomes 20
        // and 450 becomes 300.
        if (!int.TryParse(s, out res))
        {
            return;
        }
        if (res < min_yjx_hight)
        {
            res = min_yjx_hight;
        }
        if (res > max_yjx_hight)
        {
            res = max_yjx_hight;
        }


        BLL.House.ChangeYJXHight(data.room, res);
        CallBack();
    }
    private void OnInputYJXChangeHD(string s)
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



        int res = 0;
        // Same parsing and clamping as the height handler, but the result becomes the YJX width,
        // still within 20..300.
        if (!int.TryParse(s, out res))
        {
            return;
        }
        if (res < min_yjx_width)
        {
            res = min_yjx_width;
        }
        if (res > max_yjx_width)
        {
            res = max_yjx_width;
        }


        BLL.House.ChangeYJXWidth(data.room, res);
        CallBack();
    }

    private void OnInputTJXChangeGD(string s)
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



        int res = 0;
        if (!int.TryParse(s, out res))
        {
            return;
        }
        // TJX height is kept within 20..300, so 15 becomes 20 and 400 becomes 300.
        if (res < min_tjx_hight)
        {
            res = min_tjx_hight;
        }
        if (res > max_tjx_hight)
        {
            res = max_tjx_hight;
        }


        BLL.House.ChangeTJXHight(data.room, res);
        CallBack();
    }
    private void OnInputTJXChangeHD(string s)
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



        int res = 0;
        if (!int.TryParse(s, out res))
        {
            return;
        }
        // The lower bound 5 equals min_tjx_width. A width of 0 becomes 5 and 120 becomes 100.
        if (res < 5)
        {
            res = 5;
        }
        if (res > max_tjx_width)
        {
            res = max_tjx_width;
        }


        BLL.House.ChangeTJXWidth(data.room, res);
        CallBack();
    }
    private void CallBack()
    {
        // Stays silent while b_init_ok is false, so filling the controls never reports a change to
        // the owner.
        if (!b_init_ok)
        {
            return;
        }
        if (ActionOnChange != null)
        {
            ActionOnChange();
        }
    }

    private void InitUI()
    {
        // InitDropdown sets the dropdown value, which raises its event, so it runs while the flag
        // is still false. InitSize runs last, after every row's visibility has been set.
        InitRoomName();
        InitUIYJX();
        InitUITJX();
        InitDropdown();
        InitSize();
    }

    /// <summary>
    /// 初始化房间名称
    /// </summary>
    private void InitRoomName()
    {
        // Each link of data.room.data.tilte is checked. If any link is null, the name widgets keep
        // the visibility they had before.
        if (data == null)
        {
            return;
        }
        if (data.room == null)
        {
            return;
        }
        if (data.room.data == null)
        {
            return;
        }
        if (data.room.data.tilte == null)
        {
            return;
        }
        // A custom title shows the editable name field in place of the dropdown's caption object.
        // Any other type hides the field and shows the caption.
        if (data.room.data.tilte.type == (int)Data.House.Client.RoomLableType.custom)
        {
            input_room_tile.text = data.room.data.tilte.label;
            input_room_tile.gameObject.SetActive(true);
            obj_dropdown_title_text.gameObject.SetActive(false);
        }
        else
        {

            input_room_tile.gameObject.SetActive(false);
            obj_dropdown_title_text.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 初始化下拉菜单
    /// </summary>
    private void InitDropdown()
    {
        // Options are regenerated from every RoomLableType value in declaration order, and
        // room_types records option index to enum value. For example, the third option, index 2,
        // maps to the third declared value.
        room_types.Clear();
        dropdown_title.ClearOptions();
        var options = new List<string>();
        foreach (Data.House.Client.RoomLableType item in System.Enum.GetValues(typeof(Data.House.Client.RoomLableType)))
        {

            room_types.Add(options.Count, (int)item);
            var str = RoomInfo.GetLableByType(item);
            options.Add(str);

        }

        dropdown_title.AddOptions(options);
        // Selects the option whose enum value equals the room's title type. If none matches, the
        // value is not assigned here.
        if (data != null && data.room != null && data.room.data != null && data.room.data.tilte != null)
        {
            foreach (var item in room_types)
            {
                if (item.Value == data.room.data.tilte.type)
                {
                    dropdown_title.value = item.Key;
                    return;
                }
            }
        }

    }


    /// <summary>
    /// 初始化原矩形部分
    /// </summary>
    private void InitUIYJX()
    {


        // Both inputs start disabled and showing "0". That stays on screen when there is no room
        // manager or no YJX.
        input_yjx_gd.enabled = false;
        input_yjx_hd.enabled = false;
        input_yjx_gd.text = "0";
        input_yjx_hd.text = "0";
        var uitype = CheckBoxType.uncheck;
        if (data == null || data.mng == null)
        {
            checkbox_yjx.SetState(CheckBoxType.uncheck);
            return;
        }
        var checkres = data.mng.CheckHaveYJX();

        // CheckHaveYJX is read as 0 for none and 2 for partial; any other result is treated as
        // fully present.
        if (checkres == 2)
        {
            uitype = CheckBoxType.Part_of_the_selected;
        }
        else if (checkres == 0)
        {
            uitype = CheckBoxType.uncheck;
        }
        else
        {
            uitype = CheckBoxType.selected;
        }

        checkbox_yjx.SetState(uitype);

        // For partial or full YJX, both inputs are enabled and filled from the room's stored
        // profile. GetX, rounded, goes into the width field and GetY into the height field, so
        // 45.6 shows as 46.
        if (checkres != 0)
        {
            input_yjx_gd.enabled = true;
            input_yjx_hd.enabled = true;
            var model = YJXProfileBase.Get(data.room.data.yjx.type, data.room.data.yjx.par_string);

            input_yjx_hd.text = Mathf.RoundToInt(model.GetX()).ToString();
            input_yjx_gd.text = Mathf.RoundToInt(model.GetY()).ToString();
        }



    }

    /// <summary>
    /// 初始化踢脚线部分
    /// </summary>
    private void InitUITJX()
    {
        // Mirrors InitUIYJX for TJX, using CheckHaveTJX, TJXProfileBase and data.room.data.tjx.
        input_tjx_gd.enabled = false;
        input_tjx_hd.enabled = false;
        input_tjx_gd.text = "0";
        input_tjx_hd.text = "0";
        var uitype = CheckBoxType.uncheck;
        if (data == null || data.mng == null)
        {
            checkbox_tjx.SetState(CheckBoxType.uncheck);
            return;
        }
        var checkres = data.mng.CheckHaveTJX();

        if (checkres == 2)
        {
            uitype = CheckBoxType.Part_of_the_selected;
        }
        else if (checkres == 0)
        {
            uitype = CheckBoxType.uncheck;
        }
        else
        {
            uitype = CheckBoxType.selected;
        }


        checkbox_tjx.SetState(uitype);

        if (checkres != 0)
        {
            input_tjx_gd.enabled = true;
            input_tjx_hd.enabled = true;

            var mode = TJXProfileBase.Get(data.room.data.tjx.type, data.room.data.tjx.par_string);
            input_tjx_hd.text = Mathf.RoundToInt(mode.GetX()).ToString();
            input_tjx_gd.text = Mathf.RoundToInt(mode.GetY()).ToString();
        }
    }

}
