/*
 * Shows one details panel for the selected drawing object and hides the rest. Each public Show
 * overload makes the shared CanvasGroup visible and clickable. It then calls HideAll so each of
 * the fourteen sub-panels hides itself, and passes the data and change callbacks to the one
 * sub-panel that matches the argument's type. The compiler picks the overload from the argument's
 * static type. Hide reverses all of this and also drops the two mesh callbacks, so a caller must
 * assign ActionOnChangeYJX and ActionOnChangeTJX again before any Show for a MeshObj3D that
 * follows a Hide.
 */
#define RGB_RAW
using DG.Tweening;
using DrawObjs;
using System;
using UnityEngine;
using UnityEngine.UI;
public class UIHouseSceneChooseInfo : MonoBehaviour
{
    /// <summary>
    /// Hiding sets this group's alpha to zero and turns off raycast blocking, so the GameObject
    /// stays active while it is hidden.
    /// </summary>
    [SerializeField]
    private CanvasGroup canvasGroup;

    /// <summary>
    /// All fourteen sub-panel fields from here on must be assigned in the Inspector, since HideAll
    /// calls Hide on each of them.
    /// </summary>
    [SerializeField]
    private UIHouseSceneChooseDWInfo choose_dw_info;

    [SerializeField]
    private UIHouseSceneChoosePCInfo choose_pc_info;

    [SerializeField]
    private UIHouseSceneChooseModel2DInfo choose_model2d_info;

    [SerializeField]
    private UIHouseSceneChooseRoomInfo choose_room_info;

    [SerializeField]
    private UIHouseSceneChooseWallInfo choose_wall_info;

	[SerializeField]
	private UIHouseSceneChooseModelInfo choose_model_info;

	[SerializeField]
	private UIHouseSceneChooseWallPlaneInfo3D choose_wallplane_info;

	[SerializeField]
	private UIStraightPrismLineInfo choose_StraightPrismLine_info;

	[SerializeField]
	private UIZhuZiInfo choose_zhuzi_info;

	[SerializeField]
	private UIBaoGuanInfo choose_baoguan_info;

	[SerializeField]
	private UIYanDaoInfo choose_yandao_info;

	[SerializeField]
	private UIDiTaiInfo choose_ditai_info;

	[SerializeField]
	private UIHengLiangInfo choose_hengliang_info;

	[SerializeField]
	private UIHalfWallInfo choose_halfwall_info;

	/// <summary>
	/// Outside code assigns these two callbacks, and only the wall-plane panel receives them, when
	/// a MeshObj3D is shown. Hide and OnDestroy reset both to null.
	/// </summary>
	public System.Action ActionOnChangeYJX;
	public System.Action ActionOnChangeTJX;

	private void OnDestroy()
	{
		ActionOnChangeYJX = null;
		ActionOnChangeTJX = null;
	}

	/// <summary>
	/// Cuts visibility and input first, then hides each sub-panel. For the sub-panels whose code is
	/// shown, their Hide also drops their change callback.
	/// </summary>
	public void Hide()
	{
		canvasGroup.alpha = 0;
		canvasGroup.blocksRaycasts = false;
		HideAll();
		ActionOnChangeYJX = null;
		ActionOnChangeTJX = null;
	}

	private void Show()
	{
		canvasGroup.alpha = 1;
		canvasGroup.blocksRaycasts = true;
	}

	private void HideAll()
    {
		choose_dw_info.Hide();
		choose_pc_info.Hide();
		choose_model2d_info.Hide();
		choose_room_info.Hide();
		choose_wall_info.Hide();
		choose_model_info.Hide();
		choose_wallplane_info.Hide();
		choose_StraightPrismLine_info.Hide();
		choose_zhuzi_info.Hide();
		choose_baoguan_info.Hide();
		choose_yandao_info.Hide();
		choose_ditai_info.Hide();
		choose_hengliang_info.Hide();
		choose_halfwall_info.Hide();
}

    /// <summary>
    /// Each overload shows the container, hides all sub-panels, then shows one. Because of this
    /// order, a new selection replaces the panel of the previous one instead of stacking on top of
    /// it.
    /// </summary>
    public void Show(DrawObjs.IconDW2D _data, LayerInfo info, System.Action ActionOnChange)
    {
        Show();
        HideAll();
        choose_dw_info.Show(_data, info, ActionOnChange);
    }

    public void Show(DrawObjs.IconPC2D _data, LayerInfo info, System.Action ActionOnChange)
    {
        Show();
        HideAll();
        choose_pc_info.Show(_data, info, ActionOnChange);
    }

    public void Show(DrawObjs.ModelObj2D _data, System.Action ActionOnChange)
    {
        Show();
        HideAll();
        choose_model2d_info.Show(_data, ActionOnChange);
    }

    public void Show(DrawObjs.RoomObj2D _data, System.Action ActionOnChange)
    {
        Show();
        HideAll();
        choose_room_info.Show(_data, ActionOnChange);
    }

    public void Show(DrawObjs.WallLine2D _data, LayerInfo info,System.Action ActionOnChange)
    {
        Show();
        HideAll();
        choose_wall_info.Show(_data, info, ActionOnChange);
    }

    public void Show(DrawObjs.StraightPrismLine2D _data, System.Action ActionOnChange)
    {
        Show();
        HideAll();
        choose_StraightPrismLine_info.Show(_data, ActionOnChange);
    }

    /// <summary>
    /// The overloads from here on pass a second callback unchanged to the matching sub-panel, which
    /// decides when to call it.
    /// </summary>
    public void Show(DrawObjs.Zhuzi2D _data, System.Action ActionOnChange, System.Action ActionOnChange_cut)
    {
        Show();
        HideAll();
        choose_zhuzi_info.Show(_data, ActionOnChange, ActionOnChange_cut);
    }

    public void Show(DrawObjs.BaoGuan2D _data, System.Action ActionOnChange, System.Action ActionOnChange_cut)
    {
        Show();
        HideAll();
        choose_baoguan_info.Show(_data, ActionOnChange, ActionOnChange_cut);
    }

    public void Show(DrawObjs.YanDao2D _data, System.Action ActionOnChange, System.Action ActionOnChange_cut)
    {
        Show();
        HideAll();
        choose_yandao_info.Show(_data, ActionOnChange, ActionOnChange_cut);
    }

    public void Show(DrawObjs.DiTai2D _data, System.Action ActionOnChange, System.Action ActionOnChange_cut)
    {
        Show();
        HideAll();
        choose_ditai_info.Show(_data, ActionOnChange, ActionOnChange_cut);
    }

    public void Show(DrawObjs.HengLiang2D _data, System.Action ActionOnChange, System.Action ActionOnChange_cut)
    {
        Show();
        HideAll();
        choose_hengliang_info.Show(_data, ActionOnChange, ActionOnChange_cut);
    }

    public void Show(DrawObjs.HalfWall2D _data, System.Action ActionOnChange, System.Action ActionOnChange_cut)
    {
        Show();
        HideAll();
        choose_halfwall_info.Show(_data, ActionOnChange, ActionOnChange_cut);
    }

    /// <summary>
    /// The third argument becomes the 3D model panel's anchor callback, which that panel fires
    /// after each anchor toggle change.
    /// </summary>
    public void Show(DrawObjs.ModelObj3D _data, System.Action ActionOnChange, System.Action ActionOnChangeAnchor)
    {
		Show();
        HideAll();
		choose_model_info.Show(_data, ActionOnChange, ActionOnChangeAnchor);
    }

	public void Show(DrawObjs.MeshObj3D _data)
	{
		Show();
		HideAll();
		// The current delegate values are copied into the sub-panel at this point, so assigning
		// these fields after the call does not reach the panel. The panel also receives this
		// component itself.
		choose_wallplane_info.ActionOnChangeYJX = ActionOnChangeYJX;
		choose_wallplane_info.ActionOnChangeTJX = ActionOnChangeTJX;
		choose_wallplane_info.Show(_data, this);
	}
}
