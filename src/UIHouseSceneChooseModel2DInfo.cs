/*
 * Edits a selected 2D model group through a title, a label-visibility toggle, and two mutually
 * exclusive toggles that open a light editing window or a model array window. Show stores the
 * target and the change callback, then calls Init, which fills the controls while b_init_ok is
 * false so the label handler ignores the values it writes. Array editing takes a snapshot of the
 * models' transforms and previews layouts as the window changes. It then either commits a layout
 * and reports the change, or restores the snapshot on cancel. Hide closes both windows and the
 * color panel and drops the callback.
 */
#define RGB_RAW
using DrawObjs;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIHouseSceneChooseModel2DInfo : UIChooseInfoBase
{
	[SerializeField]
	private CanvasGroup canvasGroup;
	/// <summary>
	/// CallBack invokes this after a light edit or a committed array. Hide sets it to null, so
	/// after Hide, CallBack does nothing.
	/// </summary>
	private Action ActionOnChange;
	[SerializeField]
	private Text text_title;
    [SerializeField]
	private Toggle tog_show_lable;
    [SerializeField]
	private Toggle togLightEdit;
	[SerializeField]
	private LightEditWindow lightEditWindow;
    [SerializeField]
	private Toggle togArrayEdit;
	[SerializeField]
	private ModelArrayWindow modelArrayWindow;

	private DrawObjs.ModelObj2D target;
	/// <summary>
	/// Stays false while InitUI writes toggle states, so OnValueChangedShowLable does not push
	/// those writes back to the target.
	/// </summary>
	private bool b_init_ok = false;
	// Start is called before the first frame update
	void Start()
    {
        // Start runs once, so each toggle listener is added only once.
        tog_show_lable.onValueChanged.AddListener(OnValueChangedShowLable);
		togLightEdit?.onValueChanged.AddListener(SetLightEdit);
		togArrayEdit?.onValueChanged.AddListener(SetModelArrayEdit);
		InitEvent();
    }

	private void OnDestroy()
	{
		ActionOnChange = null;
	}

	public void Show(DrawObjs.ModelObj2D target, System.Action ActionOnChange)
    {
		Show();
        this.target = target;
		this.ActionOnChange = ActionOnChange;
		Init();
    }

	public void Hide()
    {
		lightEditWindow.gameObject.SetActive(false);
		modelArrayWindow.gameObject.SetActive(false);
		UIMgr.Instance.Close("ColorPanelNewView");
		ActionOnChange = null;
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
        b_init_ok = false;
        InitUI();
        this.gameObject.SetActive(true);
        b_init_ok = true;
    }

    private void ClearEvent()
    {
    }

    private void InitEvent()
    {
    }

    private void InitUI()
    {
		// A null target, an empty list or a null first entry returns before any control is
		// touched. In those cases the panel keeps the values it showed for the previous target.
		if(target == null)
        {
            return;
        }

        if(target.list.Count == 0)
        {
            return;
        }

        if (null == target.list[0])
        {
            return;
        }

        // A single model shows its own ComponentName. A group of two or more models shows a fixed
        // generic title.
        if(target.list.Count == 1 && null != target.list[0])
        {
            text_title.text = target.list[0].ComponentName;
        }
        else
        {
            text_title.text = "当前信息";
        }

        tog_show_lable.isOn = target.b_show_lable;
		InitSize();

		var btn_enable = target.CheckCanLightEdit();
		togLightEdit.transform.gameObject.SetActive(btn_enable);
		// Setting isOn to false fires SetLightEdit only if the toggle was on, and that call closes
		// the window. The next line deactivates the window in either case.
		togLightEdit.isOn = false;
		lightEditWindow.gameObject.SetActive(false);

		var btn_enable1 = target.CheckCanZhenLie();
		togArrayEdit.transform.gameObject.SetActive(btn_enable1);
		togArrayEdit.isOn = false;
		modelArrayWindow.gameObject.SetActive(false);
	}

    private void OnValueChangedShowLable(bool b)
    {
        if(!b_init_ok)
        {
            return;
        }

        if(target == null)
        {
            return;
        }

        target.SetIsShowLable(b);
    }

    private void SetLightEdit(bool isOn)
    {
        if (target == null)
        {
            return;
        }

        if(target.list == null)
        {
            return;
        }

        // Turning light editing on switches the array toggle off. That runs
        // SetModelArrayEdit(false) and hides the array window, so only one of the two windows is
        // open.
        if (isOn)
        {
            togArrayEdit.isOn = false;
            lightEditWindow.Open(target.list, () =>
            {
                CallBack();
            },true);
        }
        else
        {
            lightEditWindow.Close();
        }
    }

	private void SetModelArrayEdit(bool isOn)
	{
		if (target == null)
		{
			return;
		}

		if (target.list == null)
		{
			return;
		}

		if (isOn)
		{
			// GetCurentTransformInfo fills these three lists, and ActionCancel uses them to put
			// the models back as they were before the window opened.
			List<Vector3> ps = null;
			List<Vector3> es = null;
			List<Vector3> ss = null;
			target.GetCurentTransformInfo(ref ps, ref es, ref ss);

			togLightEdit.isOn = false;
			// The commit handlers apply the layout and, on completion, clear the window's actions
			// and report the change. They then switch the array toggle off, which hides the window
			// through this same method.
			modelArrayWindow.ActionRectArray = (cur_mirror,rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur) =>
			{
				target.ZhenLieRect(cur_mirror,rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur, () =>
				{
					modelArrayWindow.ClearAction();
					CallBack();
				});
				togArrayEdit.isOn = false;
			};
			
			modelArrayWindow.ActionRingArray = (cur_mirror,ring_r_cur, ring_num_cur) =>
			{
				target.ZhenLieRing(cur_mirror,ring_r_cur, ring_num_cur, () =>
				{
					modelArrayWindow.ClearAction();
					CallBack();
				});
				togArrayEdit.isOn = false;
			};

			// The Change handlers run the same layout with an empty completion, so previews move
			// the models without calling ActionOnChange.
			modelArrayWindow.ActionRectArrayChange = (cur_mirror, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur) =>
			{
				target.ZhenLieRect(cur_mirror, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur, () =>
				{
				});
			};

			modelArrayWindow.ActionRingArrayChange = (cur_mirror, ring_r_cur, ring_num_cur) =>
			{
				target.ZhenLieRing(cur_mirror, ring_r_cur, ring_num_cur, () =>
				{
				});
			};

			// Cancel restores the transforms captured above, which undoes any preview, and reports
			// no change.
			modelArrayWindow.ActionCancel = (_ps, _es, _ss) =>
			{
				target.ApplyTransformInfo(_ps, _es, _ss, () =>
				{
				});

				togArrayEdit.isOn = false;
			};

			modelArrayWindow.Show(target.zoomThick, target.zoomWidth, target.list.Count, ps, es, ss);
		}
		else
		{
			modelArrayWindow.Hide();
		}
	}

	private void CallBack()
    {
        if (ActionOnChange != null)
        {
            ActionOnChange();
        }
    }
}
