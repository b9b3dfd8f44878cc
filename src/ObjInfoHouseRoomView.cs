/*
 * Edits a selected room's name, its type label, and its yjx and tjx settings, each of which has a
 * gd and an hd input. Show stores the IGLDrawObjChooseInfoRoom, and on each show InitUI rebuilds
 * the name field, the type dropdown and both checkbox groups. b_init_ok is held false during the
 * rebuild so that setting Dropdown.value there is not reported. User edits go out through
 * ActionChangeData with one payload item. The dropdown reports the room type integer looked up
 * from its option index, not the index itself.
 */
using Data.House.Client;
using GLDraw;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjInfoHouseRoomView : ObjInfoBaseView
{
	[SerializeField]
	private UICheckBox checkbox_yjx;
	[SerializeField]
	private UICheckBox checkbox_tjx;

	[SerializeField]
	private InputField input_yjx_gd;
	[SerializeField]
	private InputField input_yjx_hd;

	[SerializeField]
	private InputField input_tjx_gd;
	[SerializeField]
	private InputField input_tjx_hd;


	[SerializeField]
	private Dropdown dropdown_title;

	[SerializeField]
	private InputField input_room_tile;
	[SerializeField]
	private GameObject obj_dropdown_title_text;

	/// <summary>
	/// Maps a dropdown option index to a room type integer; it is rebuilt from room_ts on every
	/// InitDropdown.
	/// </summary>
	private Dictionary<int, int> dic_room_types = new Dictionary<int, int> { };
	/// <summary>
	/// The order of this list fixes the dropdown order: index 0 is custom, index 1 is rh, and so
	/// on. Types not listed here cannot be picked from the dropdown.
	/// </summary>
	private List<RoomLableType> room_ts = new List<RoomLableType> { 
		RoomLableType.custom,
		RoomLableType.rh,
		RoomLableType.kct,
		RoomLableType.cf,
		RoomLableType.zw,
		RoomLableType.cw,
		RoomLableType.lrf,
		RoomLableType.etf,
		RoomLableType.ymj,
		RoomLableType.gnf,
		RoomLableType.yt,
		RoomLableType.wsj
	};

	private IGLDrawObjChooseInfoRoom data;





	protected override void OnAwakeDo()
	{
		base.OnAwakeDo();

		InitEvent();
	}

	protected override void OnShowDo()
	{
		base.OnShowDo();

		InitUI();
	}

	protected override void OnHideDo()
	{
		base.OnHideDo();

		b_init_ok = false;
	}

	public void Show(IGLDrawObjChooseInfoRoom data)
	{
		this.data = data;
		Show();
	}

	private void InitUI()
	{
		b_init_ok = false;
		InitRoomName();
		InitDropdown();
		InitUIYJX();
		InitUITJX();
		InitSize();
		b_init_ok = true;
	}

	private bool CheckIsShowRoomType(RoomLableType t)
    {
		return room_ts.Contains(t);
    }
	/// <summary>
	/// Returns true for custom and for any type not in room_ts; rooms of those types take a
	/// free-typed name instead of a dropdown caption.
	/// </summary>
	private bool CheckCanCustom(RoomLableType t) {
		if (!CheckIsShowRoomType(t) || t == RoomLableType.custom) {
			return true;
		}
		return false;
	}

	private void InitRoomName()
    {
		if (data == null)
        {
			return;
        }
		// The stored integer is cast straight to RoomLableType, so any value not in room_ts fails
		// the Contains check and takes the free-text branch.
		RoomLableType tp = (RoomLableType)data.IGetRoomType();
		if (CheckCanCustom(tp)) {
			input_room_tile.text = data.IGetRoomName();
			input_room_tile.gameObject.SetActive(true);
			obj_dropdown_title_text.gameObject.SetActive(false);
		}
		else {
			input_room_tile.gameObject.SetActive(false);
			obj_dropdown_title_text.gameObject.SetActive(true);
		}
	}

	private void InitDropdown()
	{
		dic_room_types.Clear();
		dropdown_title.ClearOptions();
		List<string> l_op = new List<string>();
		RoomLableType tp;
		string s;
		for (int i = 0; i < room_ts.Count; i++)
		{
			tp = room_ts[i];
			// The key is l_op.Count taken before the Add, which is the index the label will get in
			// the dropdown, so the map and the options stay in step.
			dic_room_types.Add(l_op.Count, (int)tp);
			s = CRoomTitle.GetLableByType(tp);
			l_op.Add(s);
		}
		dropdown_title.AddOptions(l_op);

		int tp_i = data.IGetRoomType();
		// Selects the first option whose type matches the data's type; if none matches, the
		// dropdown keeps whatever value it had after AddOptions.
		foreach (var kp in dic_room_types)
        {
			if (kp.Value == tp_i)
            {
				dropdown_title.value = kp.Key;
				break;
            }
        }

	}

	private void InitUIYJX()
	{
		input_yjx_gd.enabled = false;
		input_yjx_hd.enabled = false;
		input_yjx_gd.text = "0";
		input_yjx_hd.text = "0";
		CheckBoxType tg_type_yjx = CheckBoxType.uncheck;
		if (data == null)
		{
			checkbox_yjx.SetState(CheckBoxType.uncheck);
			return;
		}
		int yjx_hd = 0;
		int yjx_gd = 0;
		// Returns the state and fills hd and gd through the ref arguments. A state of 2 shows
		// partial, 0 shows unchecked, and any other value shows selected.
		int yjx_state = data.IGetRoomYJXState(ref yjx_hd, ref yjx_gd);
		if (yjx_state == 2)
		{
			tg_type_yjx = CheckBoxType.Part_of_the_selected;
		}
		else if (yjx_state == 0)
		{
			tg_type_yjx = CheckBoxType.uncheck;
		}
		else
		{
			tg_type_yjx = CheckBoxType.selected;
		}
		checkbox_yjx.SetState(tg_type_yjx);

		// For state 0 the inputs stay disabled and showing "0"; they are filled and enabled only
		// for other states.
		if (yjx_state != 0)
		{
			input_yjx_gd.enabled = true;
			input_yjx_hd.enabled = true;
			input_yjx_hd.text = yjx_hd.ToString();
			input_yjx_gd.text = yjx_gd.ToString();
		}
	}
	private void InitUITJX()
	{
		input_tjx_gd.enabled = false;
		input_tjx_hd.enabled = false;
		input_tjx_gd.text = "0";
		input_tjx_hd.text = "0";
		CheckBoxType tg_type_tjx = CheckBoxType.uncheck;
		if (data == null)
		{
			checkbox_tjx.SetState(CheckBoxType.uncheck);
			return;
		}

		int tjx_hd = 0;
		int tjx_gd = 0;
		// Same mapping as the yjx group, but using IGetRoomTJXState.
		int tjx_state = data.IGetRoomTJXState(ref tjx_hd, ref tjx_gd);


		if (tjx_state == 2)
		{
			tg_type_tjx = CheckBoxType.Part_of_the_selected;
		}
		else if (tjx_state == 0)
		{
			tg_type_tjx = CheckBoxType.uncheck;
		}
		else
		{
			tg_type_tjx = CheckBoxType.selected;
		}
		checkbox_tjx.SetState(tg_type_tjx);

		if (tjx_state != 0)
		{
			input_tjx_gd.enabled = true;
			input_tjx_hd.enabled = true;
			input_tjx_hd.text = tjx_hd.ToString();
			input_tjx_gd.text = tjx_gd.ToString();
		}
	}

	private void InitEvent()
	{
		checkbox_yjx.btn.onClick.AddListener(OnClcikYJX);
		checkbox_tjx.btn.onClick.AddListener(OnClcikTJX);
		input_yjx_gd.onEndEdit.AddListener(OnInputYJXChangeGD);
		input_yjx_hd.onEndEdit.AddListener(OnInputYJXChangeHD);
		input_tjx_gd.onEndEdit.AddListener(OnInputTJXChangeGD);
		input_tjx_hd.onEndEdit.AddListener(OnInputTJXChangeHD);
		dropdown_title.onValueChanged.AddListener(OnDropdownValueChanged);
		input_room_tile.onEndEdit.AddListener(OnEndEditRoomTitle);
	}
	private void OnEndEditRoomTitle(string s)
    {
		if (!b_init_ok)
        {
			return;
        }
		ActionChangeData?.Invoke(EditorActionType.e_house_room_name_string, new List<object> { s });
	}

	private void OnDropdownValueChanged(int i)
	{
		if (!b_init_ok)
		{
			return;
		}
		// Ignores any index that has no entry in the index-to-type map.
		if (!dic_room_types.ContainsKey(i))
		{
			return;
		}
		int tp = dic_room_types[i];
		ActionChangeData?.Invoke(EditorActionType.e_house_room_type_int, new List<object> { tp });
	}


	private void OnClcikYJX()
	{
		if (!b_init_ok)
		{
			return;
		}
		// Click runs before type is read, and only the selected state sends true.
		checkbox_yjx.Click();
		bool b = (checkbox_yjx.type == CheckBoxType.selected);
		ActionChangeData?.Invoke(EditorActionType.e_common_yjxhave_bool, new List<object> { b });
	}
	private void OnClcikTJX()
	{
		if (!b_init_ok)
		{
			return;
		}
		checkbox_tjx.Click();
		bool b = (checkbox_tjx.type == CheckBoxType.selected);
		ActionChangeData?.Invoke(EditorActionType.e_common_tjxhave_bool, new List<object> { b });
	}
	private void OnInputYJXChangeGD(string s)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_yjx_height_string, new List<object> { s });
	}
	private void OnInputYJXChangeHD(string s)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_yjx_width_string, new List<object> { s });
	}
	private void OnInputTJXChangeGD(string s)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_tjx_height_string, new List<object> { s });
	}
	private void OnInputTJXChangeHD(string s)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_tjx_width_string, new List<object> { s });
	}
}
