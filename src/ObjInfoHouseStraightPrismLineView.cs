/*
 * Shows and edits the line type of a selected straight-prism line through a UILineGroup. Each show
 * passes the data's line type to the group, and the group's type changes are reported through
 * ActionChangeData as an int, ignored while b_init_ok is false.
 */
using Data.Common;
using GLDraw;
using System.Collections.Generic;
using UnityEngine;

public class ObjInfoHouseStraightPrismLineView : ObjInfoBaseView
{
	[SerializeField]
	UILineGroup linegroup;

	IGLDrawObjChooseInfoLine data;
   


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

	public void Show(IGLDrawObjChooseInfoLine data)
    {
		this.data = data;
		Show();
    }

	private void InitUI()
    {
		b_init_ok = false;
		InitLineType();
		InitSize();
		b_init_ok = true;
	}

	private void InitLineType()
    {
		if (data == null)
        {
			return;
        }

		EnumLineType tp = (EnumLineType)data.IGetLineType();
		linegroup.Init(tp);
    }


	private void InitEvent()
	{
		// This is a plain assignment, so it replaces any handler the group already held.
		linegroup.ActionOnChangeType = FunActionOnChangeLineType;
	}



	private void FunActionOnChangeLineType(EnumLineType t)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_change_line_type_int, new List<object> { (int)t });
	}

}
