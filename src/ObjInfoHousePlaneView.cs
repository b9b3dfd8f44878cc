/*
 * Shows two tri-state checkboxes, yjx and tjx, that summarise a list of selected planes, and
 * reports each click as a single bool for the whole selection. Show stores both lists and the base
 * show calls OnShowDo, which rebuilds each checkbox from its list. b_init_ok keeps clicks ignored
 * until that rebuild is done, and again after hiding. A null or empty list hides that checkbox's
 * parent row instead.
 */
using Data.Common;
using GLDraw;
using System.Collections.Generic;
using UnityEngine;

public class ObjInfoHousePlaneView : ObjInfoBaseView
{
	[SerializeField]
	private UICheckBox checkbox_yjx;
	[SerializeField]
	private UICheckBox checkbox_tjx;

	private List<IGLDrawObjChooseInfoPlane> data_yjx;
	private List<IGLDrawObjChooseInfoPlane> data_tjx;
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

	public void Show(List<IGLDrawObjChooseInfoPlane> data_yjx, List<IGLDrawObjChooseInfoPlane> data_tjx)
	{
		this.data_yjx = data_yjx;
		this.data_tjx = data_tjx;
		Show();
	}

	private void InitUI()
	{
		b_init_ok = false;
		InitUICheckBoxYJX();
		InitUICheckBoxTJX();
		InitSize();
		b_init_ok = true;
	}
	private void InitUICheckBoxYJX()
    {
		// Hides the parent object rather than just the checkbox, so the whole row disappears when
		// there are no planes to summarise.
		if (data_yjx == null || data_yjx.Count == 0)
        {
			checkbox_yjx.transform.parent.gameObject.SetActive(false);
			return;
        }
        checkbox_yjx.transform.parent.gameObject.SetActive(true);
        bool b_find_0 = false;
        bool b_find_1 = false;
        // Per-plane state: null is skipped, 0 marks off, 1 marks on, and 2 marks both; any other
        // value counts as nothing. The loop stops once both flags are set, since the result can no
        // longer change.
        for (int i = 0; i < data_yjx.Count; i++) {
            int? state_all = data_yjx[i].GetHaveYJX();
            if (state_all == null)
            {
                continue;
            }
	        if (state_all.Value == 0) {
		        b_find_0 = true;
	        }
	        else if (state_all.Value == 1) {
		        b_find_1 = true;
	        }
	        else if (state_all.Value == 2) {
		        b_find_0 = true;
		        b_find_1 = true;
	        }
	        if (b_find_0 && b_find_1) {
		        break;
	        }
        }
	    CheckBoxType tg_type_yjx = CheckBoxType.uncheck;
	    // Example: states [1, null, 0] set both flags, giving partial; [1, 1] gives selected; all
	    // null or all 0 leave find_1 false, giving uncheck.
	    if (b_find_0 && b_find_1) {
		    tg_type_yjx = CheckBoxType.Part_of_the_selected;
	    }
	    else if (!b_find_1) {
		    tg_type_yjx = CheckBoxType.uncheck;
	    }
	    else {
		    tg_type_yjx = CheckBoxType.selected;
	    }
        checkbox_yjx.SetState(tg_type_yjx);
    }
    /// <summary>
    /// Same aggregation as the yjx box, but reading GetHaveTJX from data_tjx.
    /// </summary>
    private void InitUICheckBoxTJX() {
        if (data_tjx == null || data_tjx.Count == 0)
        {
            checkbox_tjx.transform.parent.gameObject.SetActive(false);
            return;
        }
        checkbox_tjx.transform.parent.gameObject.SetActive(true);
        bool b_find_0 = false;
        bool b_find_1 = false;
        for (int i = 0; i < data_tjx.Count; i++) {
            int? state_all = data_tjx[i].GetHaveTJX();

            if (state_all == null)
            {
                continue;
            }
            if (state_all.Value == 0) {
                b_find_0 = true;
            }
            else if (state_all.Value == 1) {
                b_find_1 = true;
            }
            else if (state_all.Value == 2) {
                b_find_0 = true;
                b_find_1 = true;
            }
            if (b_find_0 && b_find_1) {
                break;
            }
        }
	    CheckBoxType tg_type_tjx = CheckBoxType.uncheck;
	    if (b_find_0 && b_find_1) {
		    tg_type_tjx = CheckBoxType.Part_of_the_selected;
	    }
	    else if (!b_find_1) {
		    tg_type_tjx = CheckBoxType.uncheck;
	    }
	    else {
		    tg_type_tjx = CheckBoxType.selected;
	    }
	    checkbox_tjx.SetState(tg_type_tjx);
    }

	private void InitEvent()
	{
		checkbox_yjx.btn.onClick.AddListener(OnClcikYJX);
		checkbox_tjx.btn.onClick.AddListener(OnClcikTJX);
	}

	private void OnClcikYJX()
	{
		if (!b_init_ok)
		{
			return;
		}
		// Click runs before the state is read, so the reported bool reflects the state after the
		// click; only selected counts as true, and any other resulting state sends false.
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
}
