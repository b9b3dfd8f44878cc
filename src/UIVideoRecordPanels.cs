/*
 * These are the panels of a video-record editor. Each one turns user input into a RecordCtrl code
 * plus a list of arguments and hands them up through its ActionCtrl delegate. A click on a row
 * passes from UIVideoRecordAniListItem to its group and then to UIVideoRecordLeft. Going the other
 * way, NotifiChoose runs from the left panel down to each row to mark the chosen animation and
 * open the title that holds it. Every panel clears its b_init_ok flag while it refreshes widgets
 * from data and sets it again afterwards. This way, callbacks fired by that refresh are dropped
 * instead of being sent back as edits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A collapsible title over a list of rows, one row per RecordDataAni. The rows are made through
/// the base list's InitUIList, whose callback receives each row's index and RectTransform.
/// </summary>
public class UIVideoRecordAniListGroup : UIList
{
	public System.Action ActionOpenCloseTitle;

	/// <summary>
	/// Set by the owner. Every row's ActionCtrl is routed here through FunActionCtrl.
	/// </summary>
	public System.Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;

	/// <summary>
	/// The sibling titles passed on to box_title.Init. Init replaces whatever the Inspector set.
	/// </summary>
	[SerializeField]
	private List<UICheckBoxTitle> borthers;

	[SerializeField]
	private UICheckBoxTitle box_title;
	[SerializeField]
	private ScrollRect mScrollRect;

	private List<VideoRecord.RecordDataAni> anis;

	/// <summary>
	/// Holds the rows made by the last InitUIList so that NotifiChoose can reach them. It is
	/// cleared at the start of each rebuild.
	/// </summary>
	private List<UIVideoRecordAniListItem> templist = new List<UIVideoRecordAniListItem>();

	private VideoRecord.RecordData data;
	private EditorControlMng con;

	private string title_info = "";
	/// <summary>
	/// False while InitUI runs. FunActionCtrl and FunOpenCloseTitle drop events until it is true
	/// again.
	/// </summary>
	private bool b_init_ok = false;

	private void Awake()
	{
		InitEvent();
	}

	private void OnDestroy()
	{
		ActionOpenCloseTitle = null;
		ActionCtrl = null;
		
	}

	/// <summary>
	/// Sets only the title's open state. The full title setup happens later in Init.
	/// </summary>
	public void InitFirst(bool b_open_title)
	{
		box_title.Init(b_open_title);
	}

	/// <summary>
	/// Stores the context and rebuilds at once. The list passed as anis is emptied once the rows
	/// are built (see InitUIList), so the caller cannot read it again afterwards.
	/// </summary>
	public void Init(string title_info, VideoRecord.RecordData data, EditorControlMng con, List<VideoRecord.RecordDataAni> anis, List<UICheckBoxTitle> borthers)
	{
		this.data = data;
		this.con = con;
		this.title_info = title_info;
		this.anis = anis;
		this.borthers = borthers;
		InitUI();
	}
	private void InitUI()
	{
		b_init_ok = false;
		box_title.Init(title_info, true, mScrollRect, borthers);
		// The row list is shown only while the title is open.
		rect_list.gameObject.SetActive(box_title.GetIsOpen());

		// A null list skips the rebuild and keeps the rows and templist from the earlier build.
		if (anis != null)
		{
			InitUIList(anis);
		}
		b_init_ok = true;
	}
	private void InitUIList(List<VideoRecord.RecordDataAni> list)
	{
		templist.Clear();
		// Rows without a UIVideoRecordAniListItem are skipped and never reach templist. A row
		// whose data entry is null is still added to templist, but it is neither initialised nor
		// wired to FunActionCtrl.
		InitUIList(list.Count, (index, rt)=> {
			if (rt != null)
			{
				UIVideoRecordAniListItem uIVideoRecordAniListItem = rt.GetComponent<UIVideoRecordAniListItem>();
				if (uIVideoRecordAniListItem != null)
				{
					templist.Add(uIVideoRecordAniListItem);
					VideoRecord.RecordDataAni recordDataAni = list[index];
					if (recordDataAni != null)
					{
						uIVideoRecordAniListItem.Init(recordDataAni);
						uIVideoRecordAniListItem.ActionCtrl = new System.Action<UIVideoRecordCustom.RecordCtrl, List<object>>(FunActionCtrl);
					}
				}
			}
		}, 0);
		// This empties the caller's list, which is the same object held in anis. Setting the
		// parameter to null only clears the local variable.
		list.Clear();
		list = null;
		// Forces the group's layout to take in the new rows right away instead of at the next
		// layout pass.
		LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
	}

	private void InitEvent()
	{
		// Runs from Awake, so box_title must already be assigned in the Inspector.
		box_title.OnChangeOpenClose = new System.Action(FunOpenCloseTitle);
	}

	private void FunActionCtrl(UIVideoRecordCustom.RecordCtrl t, List<object> pars)
	{
		// Drops control events raised while InitUI is still running.
		if(!b_init_ok)
        {
			return; 
        }
		ActionCtrl?.Invoke(t, pars);
	}

	/// <summary>
	/// Forwards a title open/close to the owner, which rebuilds the whole left panel on it.
	/// </summary>
	private void FunOpenCloseTitle()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionOpenCloseTitle?.Invoke();
	}


	public UICheckBoxTitle GetBoxTitle()
	{
		return box_title;
	}

	/// <summary>
	/// Asks every row whether it holds data, comparing by reference, and returns true if any does.
	/// Example: rows hold A and B and data is B. Row A turns unchosen, row B chosen, the result is
	/// true and the title opens. With data C, every row is unchosen, the result is false and the
	/// title closes.
	/// </summary>
	public bool NotifiChoose(VideoRecord.RecordDataAni data)
	{
		if (templist == null)
		{
			return false;
		}
		bool b = false;
		for (int i = 0; i < templist.Count; i++)
		{
			if (templist[i] != null)
			{
				if (templist[i].NotifiChoose(data))
				{
					b = true;
					
				}
			}
		}
		// A null data clears every row but leaves the title's open state alone.
		if(data != null)
		{
			box_title.SetOpen(b);
		}
		return b;
	}
}


/// <summary>
/// One row in an animation list. It shows a target name and a choose box, and it reports single and
/// double clicks.
/// </summary>
public class UIVideoRecordAniListItem : MonoBehaviour
{
	public System.Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;

	[SerializeField]
	private UICheckBox box;

	[SerializeField]
	private GameObject obj_ani;


	[SerializeField]
	private List<Text> texts = new List<Text>();

	private VideoRecord.RecordDataAni data;
	private bool b_init_ok = false;

	private void Awake()
	{
		InitEvent();
	}

	private void OnDestroy()
	{
		
		ActionCtrl = null;
	}

	public void Init(VideoRecord.RecordDataAni data)
	{
		this.data = data;
		InitUI();
	}

	private void InitUI()
	{
		b_init_ok = false;
		if (data != null)
		{
			// The box starts from the data's own choose state. Later changes come through
			// NotifiChoose.
			box.Init(data.CheckIsChoose() ? CheckBoxType.choose : CheckBoxType.unchoose);
			string s = data.GetAniTargetName();
			// Every Text in texts shows the same target name.
			for (int i = 0; i < texts.Count; i++)
			{
				texts[i].text = s;
			}

			// obj_ani is shown only when the data has an animation.
			obj_ani.gameObject.SetActive(data.CheckHaveAni());
		}
		b_init_ok = true;
	}

	private void InitEvent()
	{
		box.ActionClick = new System.Action(FunOnClick);
	}

	/// <summary>
	/// Time.time of the last click that counted as a single click.
	/// </summary>
	float prve_click_time = 0;

	private void FunOnClick()
	{
		if (!b_init_ok)
		{
			return;
		}
		float now = Time.time;
		// A second click within 0.4 s of the last single click counts as a double click. Example:
		// a click at 10.0 chooses the row. A click at 10.3 gives 0.3 < 0.4, so it is a double
		// click. prve_click_time is not reset by it, so a third click at 10.45 gives 0.45 and
		// counts as a single click again.
		if(now - prve_click_time < 0.4f)
        {
			ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.click_gameobject_ui_double, new List<object> { data });
			return; 
        }
		prve_click_time = now;


		// Clicking a chosen row sends null to clear the choice. Clicking an unchosen row sends its
		// data to choose it.
		if (box.type == CheckBoxType.choose)
		{
			ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.choose_gameobject, new List<object> { null });
		}
		else
		{
			ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.choose_gameobject, new List<object> { data });
		}
	}

	/// <summary>
	/// Reference comparison: only the row holding this very object turns chosen.
	/// </summary>
	public bool NotifiChoose(VideoRecord.RecordDataAni data)
	{
		bool b =  this.data == data;
		box.Init(b ? CheckBoxType.choose : CheckBoxType.unchoose);
		return b;
	}
}

/// <summary>
/// The left panel holds three animation groups, for models, bricks and others, each under a title.
/// It passes their control events upward and re-lays itself out whenever any title or group opens
/// or closes.
/// </summary>
public class UIVideoRecordLeft : MonoBehaviour
{
	public System.Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;

	[SerializeField]
	private CanvasGroup canvasGroup;

	[SerializeField]
	protected RectTransform rect_list;

	[SerializeField]
	private List<UICheckBoxTitle> borthers;

	[SerializeField]
	private UICheckBoxTitle box_title_model;
	[SerializeField]
	private UICheckBoxTitle box_title_brick;
	[SerializeField]
	private UICheckBoxTitle box_title_other;
	private ScrollRect box_mScrollRect;

	[SerializeField]
	private UIVideoRecordAniGroupModel ani_group_model;
	[SerializeField]
	private UIVideoRecordAniGroupBrick ani_group_brick;
	[SerializeField]
	private UIVideoRecordAniGroupOther ani_group_other;

	private VideoRecord.RecordData data;
	private EditorControlMng con;
	private bool b_init_ok = false;
	private UIVideoRecordCustom.RecordType state;

	private void Awake()
	{
		// At start the model title is open and the brick and other titles are closed.
		box_title_model.Init(true);
		box_title_brick.Init(false);
		box_title_other.Init(false);
		InitEvent();
	}

	private void OnDestroy()
	{
		
		ActionCtrl = null;
	}

	public void Init(VideoRecord.RecordData data, EditorControlMng con, UIVideoRecordCustom.RecordType state)
	{
		this.data = data;
		this.con = con;
		this.state = state;
		InitUI();
	}
	/// <summary>
	/// Rebuilds all three groups from data. It does nothing unless both data and con are set.
	/// </summary>
	private void InitUI()
	{
		b_init_ok = false;
		if (data != null && con != null)
		{
			// Input reaches the panel only in the free state. It stays visible but cannot be
			// clicked in the other states, and it is hidden while exporting.
			canvasGroup.blocksRaycasts = state == UIVideoRecordCustom.RecordType.free;
			if (state == UIVideoRecordCustom.RecordType.exporting)
			{
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(true);
				
				// The groups are built in order: models, then bricks, then others, then the layout
				// rebuild. Each step runs from the previous group's callback, so a group that
				// never calls back stops the ones after it.
				InitUIModels(() => {
					InitUIBricks(() =>
					{
						InitUIOthers(() =>
						{
							LayoutRebuilder.ForceRebuildLayoutImmediate(rect_list);
						});
					});
				});
			}
		}
		b_init_ok = true;
	}
	private void InitUIModels(System.Action action)
	{
		ani_group_model.gameObject.SetActive(true);
		ani_group_model.Init(data, con, (b) =>
		{
			// When the model group reports false while its title is open, the brick title is
			// opened so that the open section moves down one. Example: with no models and the
			// model title open, the bricks are shown open instead.
			if(!b)
            {
				if(box_title_model.GetIsOpen())
                {
					box_title_brick.Init(true);
                }
            }
			box_title_model.Init("模型", b, box_mScrollRect, borthers);
			// A group is shown only if it reported true and its title is both open and shown.
			ani_group_model.gameObject.SetActive(b && box_title_model.GetIsOpen() && box_title_model.GetShow());
			action?.Invoke();
		});
	}
	private void InitUIBricks(System.Action action)
	{
		ani_group_brick.gameObject.SetActive(true);
		ani_group_brick.Init(data, con, (b) =>
		{
			if (!b)
			{
				// Same hand-down as for models: an open but empty brick section opens the other
				// title.
				if (box_title_brick.GetIsOpen())
				{
					box_title_other.Init(true);
				}
			}
			box_title_brick.Init("拼砖", b, box_mScrollRect, borthers);
			ani_group_brick.gameObject.SetActive(b && box_title_brick.GetIsOpen() && box_title_brick.GetShow());
			action?.Invoke();
		});
	}
	private void InitUIOthers(System.Action action)
	{		
		ani_group_other.gameObject.SetActive(true);
		ani_group_other.Init(data, con, (b) =>
		{
			box_title_other.Init("其他", b, box_mScrollRect, borthers);
			ani_group_other.gameObject.SetActive(b && box_title_other.GetIsOpen() && box_title_other.GetShow());
			action?.Invoke();
		});
	}

	private void InitEvent()
	{
		// Any title toggle, whether from these titles or from a group, reruns the whole InitUI.
		box_title_model.OnChangeOpenClose = new System.Action(InitUI);
		box_title_brick.OnChangeOpenClose = new System.Action(InitUI);
		box_title_other.OnChangeOpenClose = new System.Action(InitUI);
		ani_group_model.ActionCtrl = new System.Action<UIVideoRecordCustom.RecordCtrl, List<object>>(FunActionCtrl);
		ani_group_brick.ActionCtrl = new System.Action<UIVideoRecordCustom.RecordCtrl, List<object>>(FunActionCtrl);
		ani_group_other.ActionCtrl = new System.Action<UIVideoRecordCustom.RecordCtrl, List<object>>(FunActionCtrl);

		ani_group_model.ActionOpenCloseTitle = new System.Action(InitUI);
		ani_group_brick.ActionOpenCloseTitle = new System.Action(InitUI);
		ani_group_other.ActionOpenCloseTitle = new System.Action(InitUI);
	}
	private void FunActionCtrl(UIVideoRecordCustom.RecordCtrl t, List<object> pars)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionCtrl?.Invoke(t, pars);
	}

	/// <summary>
	/// Each group marks its rows, and each title opens exactly when its group holds data. With null
	/// data, every group is cleared and the titles keep their state.
	/// </summary>
	public void NotifiChoose(VideoRecord.RecordDataAni data)
	{
		bool b = ani_group_model.NotifiChoose(data);
		if(data != null)
        {
			box_title_model.SetOpen(b);
        }
		b =ani_group_brick.NotifiChoose(data);
		if (data != null)
		{
			box_title_brick.SetOpen(b);
		}
		b = ani_group_other.NotifiChoose(data);
		if (data != null)
		{
			box_title_other.SetOpen(b);
		}
	}
}

/// <summary>
/// Edits one mesh animation: its start and end frame, also entered as seconds, its animation type
/// from a dropdown, and a reverse toggle. It also has preview and delete buttons.
/// </summary>
public class UIVideoRecordParsCurentAniFramerate : MonoBehaviour
{
	public System.Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;

	[SerializeField]
	private Dropdown dropdown_title;

	[SerializeField]
	private Button btn_yulan;
	[SerializeField]
	private Button btn_delete;

	[SerializeField]
	private UIEventInputNumItem inputevent_start;
	[SerializeField]
	private UIEventInputNumItem inputevent_end;

	[SerializeField]
	private UIEventInputFloatItem inputevent_start_time;
	[SerializeField]
	private UIEventInputFloatItem inputevent_end_time;

	[SerializeField]
	private Toggle tog_reverse;

	/// <summary>
	/// Maps a dropdown index (0..n-1, in option order) to an AniType value as an int.
	/// </summary>
	private Dictionary<int, int> ani_types = new Dictionary<int, int>();

	private VideoRecord.RecordDataAniSingeMesh data;
	private bool b_init_ok = false;

	private void Awake()
	{
		InitEvent();
	}

	private void OnDestroy()
	{
		
		ActionCtrl = null;
	}

	private void InitEvent()
	{
		btn_yulan.onClick.AddListener(FunOnClickYunLan);
		btn_delete.onClick.AddListener(FunOnClickDelete);
		// The drag callbacks send the *_drag codes while a value is being dragged. The end
		// callbacks below send the *_end codes when the value is committed.
		inputevent_start.ActionChangeDragNum = new System.Action<int>(FunChangeStartFramerateDrag);
		inputevent_end.ActionChangeDragNum = new System.Action<int>(FunChangeEndFramerateDrag);
		inputevent_start_time.ActionChangeDragFloat = new System.Action<float>(FunChangeStartTimeDrag);
		inputevent_end_time.ActionChangeDragFloat = new System.Action<float>(FunChangeEndTimeDrag);

		inputevent_start.ActionChangeEndNum = new System.Action<int>(FunChangeStartFramerateEnd);
		inputevent_end.ActionChangeEndNum = new System.Action<int>(FunChangeEndFramerateEnd);
		inputevent_start_time.ActionChangeEndFloat = new System.Action<float>(FunChangeStartTimeEnd);
		inputevent_end_time.ActionChangeEndFloat = new System.Action<float>(FunChangeEndTimeEnd);
		
		dropdown_title.onValueChanged.AddListener(OnDropdownValueChanged);

		tog_reverse.onValueChanged.AddListener(FunOnChangeReverseTog);
	}

	private void FunOnChangeReverseTog(bool b)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_node_reverse, new List<object> { data, b});
	}

	private void FunOnClickYunLan()
	{
		if(!b_init_ok)
        {
			return; 
        }
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.yulan_ani, new List<object> { data });
	}

	private void FunOnClickDelete()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.delete_ani, new List<object> { data });
	}

	private void FunChangeStartFramerateDrag(int i)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_start_framerate_drag, new List<object> { data, i });
	}
	private void FunChangeEndFramerateDrag(int i)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_end_framerate_drag, new List<object> { data, i });
	}

    /// <summary>
    /// Time inputs reuse the frame codes, so the receiver always gets a frame index. A null data is
    /// ignored because the frame rate comes from it.
    /// </summary>
    private void FunChangeStartTimeDrag(float i)
    {
        if (!b_init_ok)
        {
            return;
        }
        if(data == null)
        {
            return; 
        }
        // Seconds times frame rate, rounded. Example: 1.2 s at 30 fps gives 36.
        int index = Mathf.RoundToInt(data.GetVideoFramerate() * i);
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_start_framerate_drag, new List<object> { data, index });
    }
    private void FunChangeEndTimeDrag(float i)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        int index = Mathf.RoundToInt(data.GetVideoFramerate() * i);
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_end_framerate_drag, new List<object> { data, index });
    }


    private void FunChangeStartFramerateEnd(int i)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_start_framerate_end, new List<object> { data, i });
	}
	private void FunChangeEndFramerateEnd(int i)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_end_framerate_end, new List<object> { data, i });
	}
	private void FunChangeStartTimeEnd(float i)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        int index = Mathf.RoundToInt(data.GetVideoFramerate() * i);
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_start_framerate_end, new List<object> { data, index });
    }
    private void FunChangeEndTimeEnd(float i)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        int index = Mathf.RoundToInt(data.GetVideoFramerate() * i);
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_end_framerate_end, new List<object> { data, index });
    }
    private void OnDropdownValueChanged(int i)
	{
		if (!b_init_ok)
		{
			return;
		}
		// An index with no mapped type is ignored.
		if (!ani_types.ContainsKey(i))
		{
			return;
		}
		int aniType = ani_types[i];
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_type, new List<object> { data, aniType });
	}

	public void Init(VideoRecord.RecordDataAniSingeMesh data)
	{
		this.data = data;
		InitUI();
	}

	/// <summary>
	/// The order matters only for reading data. b_init_ok stays false so that setting the dropdown
	/// value and the toggle, which fire their onValueChanged, sends nothing back.
	/// </summary>
	private void InitUI()
	{
		b_init_ok = false;
		InitUIStartFramerate();
		InitUIEndFramerate();
		InitUIStartTime();
		InitUIEndTime();
		InitDropdown();
		InitUIReverseTog();
		b_init_ok = true;
	}
	private void InitUIStartFramerate()
	{
		if (data == null)
		{
			return;
		}
		// The start frame may range from 0 to the video's total frame count.
		inputevent_start.InitUI("开始帧", data.start_framerate_index, 0, data.GetVideoAllFramerate());
	}

	private void InitUIEndFramerate()
	{
		if (data == null)
		{
			return;
		}
		// The end frame may not go below the current start frame.
		inputevent_end.InitUI("结束帧", data.end_framerate_index, data.start_framerate_index, data.GetVideoAllFramerate());
	}
	private void InitUIStartTime()
	{
		if (data == null)
		{
			return;
		}
		// Frame indices are converted to seconds. Example: start 30 and end 90 at 30 fps give a
		// start of 1 s with a range of 0..3 s.
		float f_start = data.start_framerate_index * 1.0f / data.GetVideoFramerate();
		float f_0 = 0;
		float f_end = data.end_framerate_index * 1.0f / data.GetVideoFramerate();
		inputevent_start_time.InitUI("开始时间", f_start, f_0, f_end);
	}

	private void InitUIEndTime()
	{
		if (data == null)
		{
			return;
		}
		float f_end = data.end_framerate_index * 1.0f / data.GetVideoFramerate();
		float f_0 = data.start_framerate_index * 1.0f / data.GetVideoFramerate();
		// The end time ranges from the start time up to the whole video's length.
		float f_all_time = data.GetVideoAllTime();
		inputevent_end_time.InitUI("结束时间", f_end, f_0, f_all_time);
	}

	private void InitDropdown()
	{
		ani_types.Clear();
		List<VideoRecord.AniType> list = data.GetAniTypes();
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				// Keys are assigned as the count grows, so they match the option order given to
				// AddOptions.
				ani_types.Add(ani_types.Count, (int)list[i]);
			}
		}

		List<string> titles = new List<string>();
		for (int i = 0; i < ani_types.Count; i++)
		{
			titles.Add(VideoRecord.RecordDataAniSingeMesh.GetAniTypyName((VideoRecord.AniType)ani_types[i]));
		}

		dropdown_title.ClearOptions();
		dropdown_title.AddOptions(titles);

		int tartype = (int)data.aniType;
		// Selects the option whose type matches data.aniType. If none matches, the dropdown value
		// is left unchanged.
		foreach (KeyValuePair<int, int> kvp in ani_types)
		{
			if (kvp.Value == tartype)
			{
				dropdown_title.value = kvp.Key;
				break;
			}
		}
	}
	private void InitUIReverseTog()
	{
		if (data == null)
		{
			return;
		}
		// Setting isOn fires onValueChanged, which the b_init_ok check drops.
		tog_reverse.isOn = data.b_reverse;
	}
}

/// <summary>
/// Edits the total time of one camera segment in whole seconds and can delete it.
/// </summary>
public class UIVideoRecordParsCurentSinge : MonoBehaviour
{
	public System.Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;

	[SerializeField]
	private UIInputField input_singe_time;

	[SerializeField]
	private Button btn_delete;

	private VideoRecord.RecordDataCameraSinge data;
	private bool b_init_ok = false;

	private void Awake()
	{
		
		InitEvent();
	}

	private void OnDestroy()
	{
		
		ActionCtrl = null;
	}

	private void InitEvent()
	{
		input_singe_time.ActionEndChangeInt = new System.Action<int>(FunActionEndChangeInt);
		btn_delete.onClick.AddListener(FunOnClickDelete);
	}

	private void FunActionEndChangeInt(int i)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_singe_all_time, new List<object> { data, i });
	}

	private void FunOnClickDelete()
	{
		if (!b_init_ok)
		{
			return;
		}
		// Delete is sent only when a segment is loaded.
		if (data == null)
		{
			return;
		}
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.delete_singe, new List<object> { data});
	}

	public void Init(VideoRecord.RecordDataCameraSinge data)
	{
		this.data = data;
		InitUI();
	}

	private void InitUI()
	{
		b_init_ok = false;
		if (data != null)
		{
			// all_time is shown rounded, so 2.6 s appears as 3.
			input_singe_time.Init("时间(s)", Mathf.RoundToInt(data.all_time).ToString());
		}
		b_init_ok = true;
	}
}

/// <summary>
/// Edits a view node's out and in transition sliders and can delete the node. Both dragging and
/// pressing a slider send the same code.
/// </summary>
public class UIVideoRecordParsCurentViewNode : MonoBehaviour
{
	public System.Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;

	[SerializeField]
	private UISliderTwoText slider_view_time_out_qz;

	[SerializeField]
	private UISliderTwoText slider_view_time_in_qz;

	[SerializeField]
	private Button btn_delete;

	private VideoRecord.ViewNode data;
	private bool b_init_ok = false;

	private void Awake()
	{
		InitEvent();
	}

	private void OnDestroy()
	{
		
		ActionCtrl = null;
	}

	private void InitEvent()
	{
		slider_view_time_out_qz.ActionDrag = new System.Action<float>(FunOnChangeTimeQZOut);
		slider_view_time_out_qz.ActionPointDown = new System.Action<float>(FunOnChangeTimeQZOut);

		slider_view_time_in_qz.ActionDrag = new System.Action<float>(FunOnChangeTimeQZIn);
		slider_view_time_in_qz.ActionPointDown = new System.Action<float>(FunOnChangeTimeQZIn);

		btn_delete.onClick.AddListener(FunOnClickDelete);
	}

	private void FunOnChangeTimeQZOut(float f)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_view_time_out_qz, new List<object> { data, f });
	}

	private void FunOnChangeTimeQZIn(float f)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_view_time_in_qz, new List<object> { data, f });
	}

	private void FunOnClickDelete()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.delete_view, new List<object> { data });
	}

	public void Init(VideoRecord.ViewNode data)
	{
		this.data = data;
		InitUI();
	}

	private void InitUI()
	{
		b_init_ok = false;
		InitUITimeQZ();
		b_init_ok = true;
	}

	/// <summary>
	/// Hides the sliders that have no neighbour. The first node has no in transition, the last has
	/// no out transition, and a lone node shows neither. A null data leaves visibility unchanged.
	/// </summary>
	private void InitUITimeQZ()
	{
		if (data == null)
		{
			return;
		}
		if (data.CheckIsFirst())
		{
			slider_view_time_in_qz.gameObject.SetActive(false);
		}
		else
		{
			slider_view_time_in_qz.gameObject.SetActive(true);
		}
		if (data.CheckIsLast())
		{
			slider_view_time_out_qz.gameObject.SetActive(false);
		}
		else
		{
			slider_view_time_out_qz.gameObject.SetActive(true);
		}
	}
}
