/*
 * Top toolbar that turns button presses and the biaochi toggle into calls on public Action fields,
 * skipping any that have no subscriber. InitView2D and InitView3D show the panel, hide every
 * control, then enable a set chosen by view and by b_full. UpdateUndoRedu enables or disables the
 * chexiao and huanyuan buttons without hiding them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPlateTopCtrlGroup : MonoBehaviour
{
	[SerializeField]
	CanvasGroup canvasGroup;
	[SerializeField]
	Button btn_fuwei;
	[SerializeField]
	Button btn_chexiao;
	[SerializeField]
	Button btn_huanyuan;
	[SerializeField]
	Toggle tog_biaochi;
	[SerializeField]
	Button btn_mirror;
	[SerializeField]
	Button btn_fanzhuan;

	[SerializeField]
	Button btn_jietu;
	[SerializeField]
	Button btn_clear;

	public Action OnClick_FW;
	public Action OnClick_CX;
	public Action OnClick_HY;
	public Action<bool> OnChange_BC;	
	public Action OnClick_Mirror;
	public Action OnClick_FanZhuan;
	public Action OnClick_JieTu;
	public Action OnClick_Clear;

	/// <summary>
	/// Listeners are attached in Awake; every button and the toggle must be assigned, because
	/// InitEvent and HideAll use them directly.
	/// </summary>
	private void Awake()
	{
		InitEvent();
	}

	/// <summary>
	/// Clears all subscribers so no callback runs after this object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		OnClick_FW = null;
		OnClick_CX = null;
		OnClick_HY = null;
		OnChange_BC = null;
		OnClick_Mirror = null;
		OnClick_FanZhuan = null;
		OnClick_JieTu = null;
		OnClick_Clear = null;
	}

	void InitEvent()
	{
		btn_fuwei.onClick.AddListener(FunOnClickFW);
		btn_chexiao.onClick.AddListener(FunOnClick_CX);
		btn_huanyuan.onClick.AddListener(FunOnClick_HY);
		// The toggle's new state is passed on through OnChange_BC.
		tog_biaochi.onValueChanged.AddListener(FunOnChange_BC);
		btn_mirror.onClick.AddListener(FunOnClickMirror);
		btn_fanzhuan.onClick.AddListener(FunOnClickFanZhuan);
		btn_jietu.onClick.AddListener(FunOnClickJieTu);
		btn_clear.onClick.AddListener(FunOnClickClear);
	}

	void FunOnClickClear()
    {
		if (OnClick_Clear != null)
		{
			OnClick_Clear();
		}
	}
	void FunOnClickJieTu()
	{
		if (OnClick_JieTu != null)
		{
			OnClick_JieTu();
		}
	}
	void FunOnClickFanZhuan()
	{
		if (OnClick_FanZhuan!=null)
		{
			OnClick_FanZhuan();
		}
	}
	void FunOnClickMirror()
	{
		if (OnClick_Mirror!=null)
		{
			OnClick_Mirror();
		}
	}

	void FunOnClickFW()
    {
		if (OnClick_FW != null)
		{
			OnClick_FW();
		}
	}
	void FunOnClick_CX()
	{
		if (OnClick_CX!=null)
		{
			OnClick_CX();
		}
	}
	void FunOnClick_HY()
	{
		if (OnClick_HY!=null)
		{
			OnClick_HY();
		}
	}

	void FunOnChange_BC(bool b)
	{
		if (OnChange_BC!=null)
		{
			OnChange_BC(b);
		}
	}


	/// <summary>
	/// 隐藏
	/// </summary>
	public void Hide()
	{
		// Alpha 0 with no raycast blocking hides the bar without deactivating it, so a later Init
		// call can show it again.
		canvasGroup.alpha = 0;
		canvasGroup.blocksRaycasts = false;
	}

	/// <summary>
	/// 显示
	/// </summary>
	void Show()
	{
		canvasGroup.alpha = 1;
		canvasGroup.blocksRaycasts = true;
	}

	void HideSinge(GameObject g, bool b)
	{
		if (g==null)
			return;

		g.SetActive(b);
	}

	void HideAll()
	{
		HideSinge(btn_fuwei.gameObject, false);
		HideSinge(btn_chexiao.gameObject, false);
		HideSinge(btn_huanyuan.gameObject, false);
		HideSinge(tog_biaochi.gameObject, false);
		HideSinge(btn_mirror.gameObject, false);
		HideSinge(btn_fanzhuan.gameObject,false);
		HideSinge(btn_jietu.gameObject, false);
		HideSinge(btn_clear.gameObject, false);
	}

	public void InitView2D(bool b_full)
	{
		Show();
		// HideAll runs first so only the controls enabled below remain visible.
		HideAll();

		// With b_full, only fuwei and jietu are shown; otherwise every control is shown, including
		// the biaochi toggle.
		if (b_full)
		{
			HideSinge(btn_fuwei.gameObject, true);
			HideSinge(btn_jietu.gameObject, true);
		}
		else
		{
			HideSinge(btn_fuwei.gameObject, true);
			HideSinge(btn_chexiao.gameObject, true);
			HideSinge(btn_huanyuan.gameObject, true);
			HideSinge(tog_biaochi.gameObject, true);
			HideSinge(btn_mirror.gameObject, true);
			HideSinge(btn_fanzhuan.gameObject, true);
			HideSinge(btn_jietu.gameObject, true);
			HideSinge(btn_clear.gameObject, true);
		}
		

	}

	public void InitView3D(bool b_full)
	{
		Show();
		HideAll();

		// Same split as InitView2D, except the 3D layout never shows the biaochi toggle.
		if (b_full)
		{
			HideSinge(btn_fuwei.gameObject, true);
			HideSinge(btn_jietu.gameObject, true);
		}
        else
        {
			HideSinge(btn_fuwei.gameObject, true);
			HideSinge(btn_chexiao.gameObject, true);
			HideSinge(btn_huanyuan.gameObject, true);
			HideSinge(btn_mirror.gameObject, true);
			HideSinge(btn_fanzhuan.gameObject, true);
			HideSinge(btn_jietu.gameObject, true);
			HideSinge(btn_clear.gameObject, true);
		}
		
	}



	/// <summary>
	/// Only sets whether the two buttons respond; their visibility stays as the last Init call left
	/// it.
	/// </summary>
	public void UpdateUndoRedu(bool b_cx,bool b_hy)
	{
		btn_chexiao.interactable = b_cx;
		btn_huanyuan.interactable = b_hy;
	}
}
