/*
 * Shows and edits a selected object's lock up/down state, height and ldg value. Show stores the
 * IGLDrawObjChooseInfoPC and triggers the base show, whose OnShowDo copies the data into the
 * toggles and inputs. User edits are then sent out through ActionChangeData as an EditorActionType
 * plus a one-item payload list. Listeners are wired once in OnAwakeDo, and b_init_ok gates them so
 * changes made while filling the UI, or after hiding, are not reported.
 */
using GLDraw;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ObjInfoHousePCView : ObjInfoBaseView
{
	[SerializeField]
	private Toggle tog_up;
	[SerializeField]
	private Toggle tog_down;
	[SerializeField]
	private InputField input_height;
	[SerializeField]
	private InputField input_ldg;

	private IGLDrawObjChooseInfoPC data;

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

	public void Show(IGLDrawObjChooseInfoPC data)
	{
		this.data = data;
		Show();
	}

	private void InitUI()
	{
		// Cleared first because setting Toggle.isOn fires onValueChanged; without this, filling
		// the UI would echo the current values back as edits.
		b_init_ok = false;
		InitUITogUpDown();
		InitUIHeight();
		InitSize();
		b_init_ok = true;
	}
	private void InitUITogUpDown()
	{
		if (data == null)
		{
			return;
		}
		// 0 clears both toggles, 1 checks only up, and 2 checks only down; any other value leaves
		// the toggles as they were.
		int up_dowm = data.IGetLockUpDown();

		if (up_dowm == 0)
		{
			tog_up.isOn = false;
			tog_down.isOn = false;
			return;
		}
		if (up_dowm == 1)
		{
			tog_up.isOn = true;
			tog_down.isOn = false;
			return;
		}
		if (up_dowm == 2)
		{
			tog_up.isOn = false;
			tog_down.isOn = true;
			return;
		}
	}
	private void InitUIHeight()
	{
		if (data == null)
		{
			return;
		}

		input_height.text = data.IGetHeight().ToString();
		input_ldg.text = data.IGetLDG().ToString();
	}

	private void InitEvent()
	{
		tog_up.onValueChanged.AddListener(OnTogUpChange);
		tog_down.onValueChanged.AddListener(OnTogDownChange);
		input_height.onEndEdit.AddListener(OnInputHightChange);
		input_ldg.onEndEdit.AddListener(OnInputLDGChange);
	}

	private void OnTogUpChange(bool b)
	{
		if (!b_init_ok)
		{
			return;
		}
		if (data == null)
		{
			return;
		}
		// Both toggles fold into one code with up taking priority, so up and down both on sends 1,
		// down alone sends 2, and neither sends 0.
		if (tog_up.isOn)
		{
			ActionChangeData?.Invoke(EditorActionType.e_house_pc_lockupdown_int, new List<object> { 1 });
		}
		else
		{
			if (tog_down.isOn)
			{
				ActionChangeData?.Invoke(EditorActionType.e_house_pc_lockupdown_int, new List<object> { 2 });
			}
			else
			{
				ActionChangeData?.Invoke(EditorActionType.e_house_pc_lockupdown_int, new List<object> { 0 });
			}
		}
	}
	private void OnTogDownChange(bool b)
	{
		if (!b_init_ok)
		{
			return;
		}
		if (tog_up.isOn)
		{
			ActionChangeData?.Invoke(EditorActionType.e_house_pc_lockupdown_int, new List<object> { 1 });
		}
		else
		{
			if (tog_down.isOn)
			{
				ActionChangeData?.Invoke(EditorActionType.e_house_pc_lockupdown_int, new List<object> { 2 });
			}
			else
			{
				ActionChangeData?.Invoke(EditorActionType.e_house_pc_lockupdown_int, new List<object> { 0 });
			}
		}
	}

	private void OnInputHightChange(string s)
	{
		if (!b_init_ok)
		{
			return;
		}

		ActionChangeData?.Invoke(EditorActionType.e_house_pc_height_string, new List<object> { s });
	}
	private void OnInputLDGChange(string s)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_house_pc_startheight_string, new List<object> { s });
	}
}
