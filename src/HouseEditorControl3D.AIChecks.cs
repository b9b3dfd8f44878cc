/*
 * Decides, for the 3D house editor, which top-bar buttons and left and right UI panels are shown,
 * based on the draw state, editor mode, tab and current selection, and answers selection questions
 * for the AI module. The top-bar checks add entries to a dictionary that the caller passes through
 * several checks, and each check skips a key that is already there. The left-panel checks defer to
 * one another: the model-light panel beats the sun-camera panel, and either one hides the
 * chosen-info and other panels. The AI queries read the selection through FindChoose or
 * curent_choose and test labels, mesh types or owning managers. The two camera save hooks must run
 * Before then After, because After restores the pose that Before stored.
 */
using UnityEngine;
using DG.Tweening;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static UnityEngine.UI.Button;

public partial class HouseEditorControl3D : EditorControl3D
{
	/// <summary>
	/// 检查动画开关按钮
	/// </summary>
	/// <param name="last"></param>
	protected override void CheckShowUI_Top_CtrlGroup_Animation(ref Dictionary<EditorActionType, byte> last)
	{
		// In e_liulan mode both full-screen states exit here, and the entry below is only added in
		// fill_screen_ui, so in e_liulan this method never adds the animation button.
		if (this.controlmng.editor_editor_type == EditorEditorType.e_liulan)
		{
			if (drawstate == Scene3DState.fill_screen ||
				drawstate == Scene3DState.fill_screen_ui)
			{
				return;
			}
		}

		EditorActionType action_type = EditorActionType.e_animation_bool;
		// An entry that an earlier check already added is kept, so the first check to write a key
		// wins.
		if (last.ContainsKey(action_type))
		{
			return;
		}
		// Only the UI full-screen state shows the button, and its second flag comes from
		// controlmng.b_gongnengjian_animation.
		if (drawstate == Scene3DState.fill_screen_ui)
		{
			last.Add(action_type, ToTopCtrlState(true, controlmng.b_gongnengjian_animation));
		}
	}
	
	/// <summary>
	/// 检查门窗开关按钮
	/// </summary>
	/// <param name="last"></param>
	protected override void CheckShowUI_Top_CtrlGroup_OpenDoor(ref Dictionary<EditorActionType, byte> last)
	{
		// The rule is the same as in the animation check, so e_liulan never adds the open-door
		// entry here.
		if (this.controlmng.editor_editor_type == EditorEditorType.e_liulan)
		{
			if (drawstate == Scene3DState.fill_screen ||
				drawstate == Scene3DState.fill_screen_ui)
			{
				return;
			}
		}

		EditorActionType action_type = EditorActionType.e_opendoor_bool;
		if (last.ContainsKey(action_type))
		{
			return;
		}
		if (drawstate == Scene3DState.fill_screen_ui)
		{
			// The second flag comes from controlmng.b_opendoor_dzg.
			last.Add(action_type, ToTopCtrlState(true, controlmng.b_opendoor_dzg));
		}
	}
	/// <summary>
	/// 检查显示按钮
	/// </summary>
	/// <param name="last"></param>
	protected override void CheckShowUI_Top_CtrlGroup_Show(ref Dictionary<EditorActionType, byte> last)
	{

	}
	/// <summary>
	/// 检查单户按钮
	/// </summary>
	/// <param name="last"></param>
	protected override void CheckShowUI_Top_CtrlGroup_Alone(ref Dictionary<EditorActionType, byte> last)
	{
		EditorActionType action_type = EditorActionType.e_alone_bool;
		if (last.ContainsKey(action_type))
		{
			return;
		}
		// The button appears only in the free state. When CheckIsAloneRoom already holds, both
		// flags are true. Otherwise the first flag depends on the selection and the second is
		// false.
		if (drawstate == Scene3DState.free)
		{
			if (controlmng.CheckIsAloneRoom())
			{
				last.Add(action_type, ToTopCtrlState(true, true));
			}
			else
			{
				last.Add(action_type, ToTopCtrlState(CheckChooseCanAlone(), false));
			}
		}
	}
	/// <summary>
	/// 检查：是否选中可以做户型的物体
	/// </summary>
	private bool CheckChooseCanAlone()
	{
		//营造
		if (CheckChooseCanAloneMesh())
		{
			// Mesh selections are tried first, and the kit check runs only when this one fails.
			return true;
		}
		//房间
		if (CheckChooseCanAloneKit())
		{
			return true;
		}
		return false;
	}
	private bool CheckChooseCanAloneMesh()
	{
		// Collects the distinct rooms that own the selected meshes by walking up each mesh's
		// parents. It returns true only when at least one room is found and that count is below
		// the house's total room count. Example: with 3 rooms and meshes selected in 2 of them, 2
		// < 3 gives true; with meshes in all 3 it gives false.
		List<GLDraw.GLDrawObj3DHouseMesh> meshs = FindChoose<GLDraw.GLDrawObj3DHouseMesh>();
		if (meshs == null || meshs.Count == 0)
		{
			return false;
		}
		List<NewRoomMng> rooms = new List<NewRoomMng>();
		for (int i = 0; i < meshs.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseMesh mesh_obj3d = meshs[i];
			if (mesh_obj3d == null || mesh_obj3d.mesh == null)
			{
				continue;
			}
			NewRoomMng find = mesh_obj3d.mesh.FindBelongRoomByParents();
			if (find == null)
			{
				continue;
			}
			// Duplicates are skipped so that several meshes in one room count as one room.
			if (rooms.Contains(find))
			{
				continue;
			}
			rooms.Add(find);
		}
		if (rooms.Count == 0)
		{
			return false;
		}
		//小于所有的房间
		if (controlmng.mng.GetRooms().Count > rooms.Count)
		{
			return true;
		}
		return false;
	}
	private bool CheckChooseCanAloneKit()
	{
		// Applies the same rule as CheckChooseCanAloneMesh to the selected kits, reached through
		// their mng.
		List<GLDraw.GLDrawObj3DHouseKit> kits = FindChoose<GLDraw.GLDrawObj3DHouseKit>();
		if (kits == null || kits.Count == 0)
		{
			return false;
		}
		List<NewRoomMng> rooms = new List<NewRoomMng>();
		for (int i = 0; i < kits.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseKit kit_mng3d = kits[i];
			if (kit_mng3d == null || kit_mng3d.mng == null)
			{
				continue;
			}
			NewRoomMng find = kit_mng3d.mng.FindBelongRoomByParents();
			if (find == null)
			{
				continue;
			}
			if (rooms.Contains(find))
			{
				continue;
			}
			rooms.Add(find);
		}
		if (rooms.Count == 0)
		{
			return false;
		}
		//小于所有的房间
		if (controlmng.mng.GetRooms().Count > rooms.Count)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// 检查模型光按钮
	/// </summary>
	/// <param name="last"></param>
	protected override void CheckShowUI_Top_CtrlGroup_ModelLigth(ref Dictionary<EditorActionType, byte> last)
	{
		EditorActionType action_type = EditorActionType.e_model_light_bool;
		if (last.ContainsKey(action_type))
		{
			return;
		}
		if (drawstate == Scene3DState.free)
		{
			// The button appears in the free state. The first flag is whether any model light
			// exists; the second is whether the model-light panel is open.
			last.Add(action_type, ToTopCtrlState(CheckCanModelLight(), b_open_model_light_info));
		}
	}
	private bool CheckCanModelLight()
	{
		if (controlmng == null)
		{
			return false;
		}
		if (controlmng.CheckHaveModelLight())
		{
			return true;
		}
		return false;
	}
	#region//===>检查外部左侧ui组件的显隐

	public override bool CheckShowUI_Left()
	{
		// The whole left side is hidden while recording or during a two-finger touch.
		if (controlmng.CheckIsRecord())
		{
			return false;
		}
		if (CheckTwoTouch())
		{
			return false;
		}
		return true;
	}
	
	public override bool CheckShowUI_Left_Down_LightGroup()
	{
		if (CheckTwoTouch())
		{
			return false;
		}
		// Hidden while the camera is being driven, while a door, window or model is being moved or
		// rotated, and in both full-screen states. The same state list is repeated in the next two
		// methods and in CheckShowUI_Left_Content_ChooseInfoGroup.
		if (drawstate == Scene3DState.ctrl_camera ||
			drawstate == Scene3DState.on_move_dw ||
			drawstate == Scene3DState.on_move_model ||
			drawstate == Scene3DState.on_move_model_x ||
			drawstate == Scene3DState.on_move_model_y ||
			drawstate == Scene3DState.on_move_model_z ||
			drawstate == Scene3DState.on_rotate_model_x ||
			drawstate == Scene3DState.on_rotate_model_y ||
			drawstate == Scene3DState.on_rotate_model_z ||
			drawstate == Scene3DState.fill_screen ||
			drawstate == Scene3DState.fill_screen_ui)
		{
			return false;
		}
		return true;
	}
	public override bool CheckShowUI_Left_Down_TexRotateGroup()
	{
		if (CheckTwoTouch())
		{
			return false;
		}
		if (drawstate == Scene3DState.ctrl_camera ||
			drawstate == Scene3DState.on_move_dw ||
			drawstate == Scene3DState.on_move_model ||
			drawstate == Scene3DState.on_move_model_x ||
			drawstate == Scene3DState.on_move_model_y ||
			drawstate == Scene3DState.on_move_model_z ||
			drawstate == Scene3DState.on_rotate_model_x ||
			drawstate == Scene3DState.on_rotate_model_y ||
			drawstate == Scene3DState.on_rotate_model_z ||
			drawstate == Scene3DState.fill_screen ||
			drawstate == Scene3DState.fill_screen_ui)
		{
			return false;
		}
		return true;
	}
	public override bool CheckShowUI_Left_Down_TexZoomGroup()
	{
		if (CheckTwoTouch())
		{
			return false;
		}
		if (drawstate == Scene3DState.ctrl_camera ||
			drawstate == Scene3DState.on_move_dw ||
			drawstate == Scene3DState.on_move_model ||
			drawstate == Scene3DState.on_move_model_x ||
			drawstate == Scene3DState.on_move_model_y ||
			drawstate == Scene3DState.on_move_model_z ||
			drawstate == Scene3DState.on_rotate_model_x ||
			drawstate == Scene3DState.on_rotate_model_y ||
			drawstate == Scene3DState.on_rotate_model_z ||
			drawstate == Scene3DState.fill_screen ||
			drawstate == Scene3DState.fill_screen_ui)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 选中物体信息面板
	/// 新设门，新设窗，模型
	/// </summary>
	/// <returns></returns>
	public override bool CheckShowUI_Left_Content_ChooseInfoGroup()
	{
		// Gives way to the sun-camera and model-light panels, so only one of them fills the left
		// content area.
		if (this.CheckShowUI_Left_Content_SunCameraGroup())
		{
			return false;
		}
		if (this.CheckShowUI_Left_Content_ModelLightGroup())
		{
			return false;
		}
		if (CheckTwoTouch())
		{
			return false;
		}
		// The panel shows only in e_model mode.
		if (controlmng.m_type != EditorModelType.e_model)
		{
			return false;
		}
		if (drawstate == Scene3DState.ctrl_camera ||
			drawstate == Scene3DState.on_move_dw ||
			drawstate == Scene3DState.on_move_model ||
			drawstate == Scene3DState.on_move_model_x ||
			drawstate == Scene3DState.on_move_model_y ||
			drawstate == Scene3DState.on_move_model_z ||
			drawstate == Scene3DState.on_rotate_model_x ||
			drawstate == Scene3DState.on_rotate_model_y ||
			drawstate == Scene3DState.on_rotate_model_z ||
			drawstate == Scene3DState.fill_screen ||
			drawstate == Scene3DState.fill_screen_ui)
		{
			return false;
		}
		if (curent_choose == null || curent_choose.Count == 0)
		{
			return false;
		}
		// Only the first selected object decides, so a mixed selection shows the panel when its
		// first element is a door, PC, window, model, mesh or kit.
		if (curent_choose[0] is GLDraw.GLDrawObj3DHouseDoor)
		{
			return true;
		}
		if (curent_choose[0] is GLDraw.GLDrawObj3DHousePC)
		{
			return true;
		}
		if (curent_choose[0] is GLDraw.GLDrawObj3DHouseWindow)
		{
			return true;
		}
		if (curent_choose[0] is GLDraw.GLDrawObj3DHouseModel)
		{
			return true;
		}
		if (curent_choose[0] is GLDraw.GLDrawObj3DHouseMesh)
		{
			return true;
		}
		if (curent_choose[0] is GLDraw.GLDrawObj3DHouseKit)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// 其他物体信息面板
	/// 户型盒和场景信息面板
	/// </summary>
	/// <returns></returns>
	public override bool CheckShowUI_Left_Content_OtherGroup()
	{
		if (this.CheckShowUI_Left_Content_SunCameraGroup())
		{
			return false;
		}
		if (this.CheckShowUI_Left_Content_ModelLightGroup())
		{
			return false;
		}
		if (CheckTwoTouch())
		{
			return false;
		}
		if (drawstate != Scene3DState.free)
		{
			return false;
		}

		//显示户型盒
		if (controlmng.m_type == EditorModelType.e_model)
		{
			// In e_model mode the panel shows only on the e_AI tab with nothing selected. In any
			// other model type it shows whenever the state is free.
			if (tab_type == EditorTabType.e_AI)
			{
				if (curent_choose == null || curent_choose.Count == 0)
				{
					return true;
				}
			}
			return false;
		}
		return true;
	}
	/// <summary>
	/// 阳光相机界面是否显示
	/// </summary>
	public override bool CheckShowUI_Left_Content_SunCameraGroup()
	{
		// The model-light panel takes precedence, so the two panels never show at the same time.
		if (this.CheckShowUI_Left_Content_ModelLightGroup())
		{
			return false;
		}
		if (CheckTwoTouch())
		{
			return false;
		}
		if (!b_open_sun_camera_info)
		{
			return false;
		}
		if (drawstate != Scene3DState.free)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// 模型光界面是否显示
	/// </summary>
	public override bool CheckShowUI_Left_Content_ModelLightGroup()
	{
		// A two-finger touch hides every left content panel checked in this region.
		if (CheckTwoTouch())
		{
			return false;
		}
		// Needs the panel flag set and at least one model light present in the house.
		if (!b_open_model_light_info)
		{
			return false;
		}
		if (!controlmng.CheckHaveModelLight())
		{
			return false;
		}
		if (drawstate != Scene3DState.free)
		{
			return false;
		}
		return true;
	}
	#endregion//<===检查外部左侧ui组件的显隐

	#region//===>检查外部右侧ui组件的显隐
	public override bool CheckShowUI_Right()
	{
		if (controlmng.CheckIsRecord())
		{
			return false;
		}
		if (CheckTwoTouch())
		{
			return false;
		}
		// Unlike the left side, the right side is also hidden while the camera is being driven.
		if (drawstate == Scene3DState.fill_screen ||
			drawstate == Scene3DState.fill_screen_ui ||
			drawstate == Scene3DState.ctrl_camera)
		{
			return false;
		}
		return true;
	}
	public override bool CheckShowUI_Right_TabGroup()
	{
		if (controlmng == null)
		{
			return false;
		}
		// The tab group shows only in e_zhengchang mode and the free state.
		if (controlmng.editor_editor_type != EditorEditorType.e_zhengchang)
		{
			return false;
		}
		if (drawstate == Scene3DState.free)
		{
			return true;
		}
		return false;
	}
	public override bool CheckShowUI_Right_CatalogueListGroup()
	{
		if (controlmng == null)
		{
			return false;
		}
		if (controlmng.editor_editor_type != EditorEditorType.e_zhengchang)
		{
			return false;
		}
		// The catalogue list shows for the 3D product tabs, search and the e_AI tab, whatever the
		// draw state is.
		if (tab_type == EditorTabType.e_house_3d_chengpin ||
			tab_type == EditorTabType.e_house_3d_dingzhi ||
			tab_type == EditorTabType.e_house_3d_yingzhuang ||
			tab_type == EditorTabType.e_house_3d_dianqi ||
			tab_type == EditorTabType.e_house_3d_shipin ||
			tab_type == EditorTabType.e_house_3d_wangpan ||
			tab_type == EditorTabType.e_search ||
			tab_type == EditorTabType.e_AI)
		{
			return true;
		}
		return false;
	}
	public override bool CheckShowUI_Right_StateListGroup()
	{
		return false;
	}
	public override void CheckShowUI_Right_DrawSubmitGroup(ref List<EditorSibmitType> show_ts)
	{
		// Shows no submit buttons: the caller's list reference is replaced by null.
		show_ts = null;
	}
	public override bool CheckShowUI_Right_ViewGroup()
	{
		if (controlmng == null)
		{
			return false;
		}
		// The view group is allowed in both e_zhengchang and e_liulan, unlike the tab group.
		if (controlmng.editor_editor_type != EditorEditorType.e_zhengchang &&
			controlmng.editor_editor_type != EditorEditorType.e_liulan)
		{
			return false;
		}
		if (drawstate == Scene3DState.free)
		{
			return true;
		}
		return false;
	}
	public override bool CheckShowUI_Right_Down()
	{
		if (drawstate == Scene3DState.free)
		{
			return true;
		}
		return false;
	}

	public override bool CheckShowUI_Record()
	{
		return true;
	}
	public override bool CheckShowUI_Render()
	{
		return true;
	}
	#endregion//<===检查外部右侧ui组件的显隐
	/// <summary>
	/// 构图相机：打开
	/// </summary>
	public override void TakeCameraOnSaveBefore()
	{
		// The base hook runs first. The current pose is then saved into old_pos and
		// old_eulerAngles so that TakeCameraOnSaveAfter can restore it.
		base.TakeCameraOnSaveBefore();
		//记录当前镜头姿态，按户型中心和默认镜头信息摆放相机
		old_pos = camera23D.transform.position;
		old_eulerAngles = camera23D.transform.eulerAngles;
		// delta is the default camera position relative to the house center, so adding it back to
		// the same center places the camera at the default camera position.
		Vector3 delta = default_camera_info.camera_pos.ToVector3() - controlmng.target_center_m;
		camera23D.transform.position = controlmng.target_center_m + delta;
		// The Euler angles are cleared before forward is set to the default camera direction.
		camera23D.transform.eulerAngles = Vector3.zero;
		camera23D.transform.forward = default_camera_info.camera_dir.ToVector3();
	}
	/// <summary>
	/// 构图相机：关闭
	/// </summary>
	public override void TakeCameraOnSaveAfter()
	{
		// Restores the pose saved by TakeCameraOnSaveBefore. If Before did not run first, old_pos
		// and old_eulerAngles still hold whatever values they had earlier.
		base.TakeCameraOnSaveAfter();
		//恢复镜头姿态
		camera23D.transform.position = old_pos;
		camera23D.transform.eulerAngles = old_eulerAngles;
	}
	/// <summary>
	/// 检查是否绘制coose
	/// </summary>
	/// <returns></returns>
	public override bool CheckCanDrawChoose()
	{
		if (controlmng == null)
		{
			return false;
		}
		// The selection is drawn only by the active control, only in the normal editor state, and
		// never in full screen.
		if (controlmng.curent_control != this)
		{
			return false;
		}
		if (controlmng.state != EditorState.normal)
		{
			return false;
		}
		if (drawstate == Scene3DState.fill_screen_ui ||
			drawstate == Scene3DState.fill_screen)
		{
			return false;
		}
		return true;
	}
	#region//===>AI模块
	/// <summary>
	/// AI模块：检查是否选中特殊模型
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseHQB()
	{
		// Each AI_CheckChoose method reports whether the selection holds at least one object of
		// its kind; a null or empty result from FindChoose gives false.
		List<GLDraw.GLDrawObj3DHouseHQB> ts = this.FindChoose<GLDraw.GLDrawObj3DHouseHQB>();
		if (ts == null || ts.Count == 0)
		{
			return false;
		}
		return true;
	}
	public bool AI_CheckChooseDoor()
	{
		List<GLDraw.GLDrawObj3DHouseDoor> ts = this.FindChoose<GLDraw.GLDrawObj3DHouseDoor>();
		if (ts == null || ts.Count == 0)
		{
			return false;
		}
		return true;
	}
	public bool AI_CheckChooseWindow()
	{
		List<GLDraw.GLDrawObj3DHouseWindow> ts = this.FindChoose<GLDraw.GLDrawObj3DHouseWindow>();
		if (ts == null || ts.Count == 0)
		{
			return false;
		}
		return true;
	}
	public bool AI_CheckChoosePC()
	{
		List<GLDraw.GLDrawObj3DHousePC> ts = this.FindChoose<GLDraw.GLDrawObj3DHousePC>();
		if (ts == null || ts.Count == 0)
		{
			return false;
		}
		return true;
	}
	public bool AI_CheckChooseModel()
	{
		// Unlike the checks based on FindChoose, this one tests only the first selected object.
		if (curent_choose == null || curent_choose.Count == 0)
		{
			return false;
		}
		if (curent_choose[0] is GLDraw.GLDrawObj3DHouseModel)
		{
			return true;
		}
		return false;

	}
	private bool AI_CheckChooseModelHaveLable(string lable)
	{
		List<GLDraw.GLDrawObj3DHouseModel> ts = this.FindChoose<GLDraw.GLDrawObj3DHouseModel>();
		return AI_CheckTargetModelHaveLable(ts, lable);
	}
	private bool AI_CheckTargetModelHaveLable(List<GLDraw.GLDrawObj3DHouseModel> target, string lable)
	{
		// Returns true at the first group whose component carries the label, skipping null
		// objects, lists, groups and components. A null or empty target gives false.
		if (target == null || target.Count == 0)
		{
			return false;
		}
		for (int i = 0; i < target.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseModel obj = target[i];
			if (obj == null || obj.list == null)
			{
				continue;
			}
			for (int j = 0; j < obj.list.Count; j++)
			{
				ModelGroupCtl model = obj.list[j];
				if (model == null)
				{
					continue;
				}
				if (model.component == null)
				{
					continue;
				}
				if (model.component.HaveLabel(lable))
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// 窗帘
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseModelCurtain()
	{
		// The label checks look at every group of every selected model, so a single group carrying
		// the label is enough.
		return AI_CheckChooseModelHaveLable("窗帘");
	}
	/// <summary>
	/// 吸顶灯
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseModelLightXiDing()
	{
		return AI_CheckChooseModelHaveLable("吸顶灯");
	}
	/// <summary>
	/// 壁灯
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseModelLightBi()
	{
		return AI_CheckChooseModelHaveLable("壁灯");
	}
	/// <summary>
	/// 顶装柜
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseModelDZG()
	{
		// Uses the model's own CheckIsDZG test rather than a label; one selected model that passes
		// is enough.
		List<GLDraw.GLDrawObj3DHouseModel> ts = this.FindChoose<GLDraw.GLDrawObj3DHouseModel>();
		if (ts == null || ts.Count == 0)
		{
			return false;
		}
		bool target = false;
		for (int i = 0; i < ts.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseModel obj = ts[i];
			if (obj == null)
			{
				continue;
			}
			if (obj.CheckIsDZG())
			{
				target = true;
				break;
			}
		}
		if (target)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 桌子
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseModelDesk()
	{
		return AI_CheckChooseModelHaveLable("桌子");
	}
	/// <summary>
	/// 椅子
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseModelChair()
	{
		return AI_CheckChooseModelHaveLable("椅子");
	}
	/// <summary>
	///  营造：墙体
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseCustomMeshWall()
	{
		// Returns true as soon as one selected kit has a NewWallPlaneMng among its parents. The
		// ground and ceiling checks below follow the same pattern with their own manager types.
		List<GLDraw.GLDrawObj3DHouseKit> ons = this.FindChoose<GLDraw.GLDrawObj3DHouseKit>();
		if (ons == null || ons.Count == 0)
		{
			return false;
		}
		bool target = false;
		for (int i = 0; i < ons.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseKit on = ons[i];
			if (on == null || on.mng == null)
			{
				continue;
			}
			//墙体
			if (on.mng.FindMngByParents<NewWallPlaneMng>() == null)
			{
				continue;
			}
			return true;
		}
		if (target)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	///  营造：地面
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseCustomMeshGround()
	{
		List<GLDraw.GLDrawObj3DHouseKit> ons = this.FindChoose<GLDraw.GLDrawObj3DHouseKit>();
		if (ons == null || ons.Count == 0)
		{
			return false;
		}
		bool target = false;
		for (int i = 0; i < ons.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseKit on = ons[i];
			if (on == null || on.mng == null)
			{
				continue;
			}
			//地面
			if (on.mng.FindMngByParents<NewGroundPlaneMng>() == null)
			{
				continue;
			}
			return true;
		}
		if (target)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	///  营造：顶面
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseCustomMeshCeiling()
	{
		List<GLDraw.GLDrawObj3DHouseKit> ons = this.FindChoose<GLDraw.GLDrawObj3DHouseKit>();
		if (ons == null || ons.Count == 0)
		{
			return false;
		}
		bool target = false;
		for (int i = 0; i < ons.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseKit on = ons[i];
			if (on == null || on.mng == null)
			{
				continue;
			}
			//顶面
			if (on.mng.FindMngByParents<NewCeilingPlaneMng>() == null)
			{
				continue;
			}
			return true;
		}
		if (target)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	///  营造：角线
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseCustomMeshJX()
	{
		List<GLDraw.GLDrawObj3DHouseMesh> ons = this.FindChoose<GLDraw.GLDrawObj3DHouseMesh>();
		if (ons == null || ons.Count == 0)
		{
			return false;
		}
		bool target = false;
		for (int i = 0; i < ons.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseMesh on = ons[i];
			if (on == null || on.mesh == null)
			{
				continue;
			}
			// Either a NewYJXMesh or a NewHornyLineMesh counts.
			if (on.mesh is NewYJXMesh)
			{
				target = true;
				break;
			}
			if (on.mesh is NewHornyLineMesh)
			{
				target = true;
				break;
			}
		}
		if (target)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	///  营造：踢脚线
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseCustomMeshTJX()
	{
		List<GLDraw.GLDrawObj3DHouseMesh> ons = this.FindChoose<GLDraw.GLDrawObj3DHouseMesh>();
		if (ons == null || ons.Count == 0)
		{
			return false;
		}
		bool target = false;
		for (int i = 0; i < ons.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseMesh on = ons[i];
			if (on == null || on.mesh == null)
			{
				continue;
			}
			if (on.mesh is NewTJXMesh)
			{
				target = true;
				break;
			}
		}
		if (target)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	///  营造：平线
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseCustomMeshPX()
	{
		List<GLDraw.GLDrawObj3DHouseMesh> ons = this.FindChoose<GLDraw.GLDrawObj3DHouseMesh>();
		if (ons == null || ons.Count == 0)
		{
			return false;
		}
		bool target = false;
		for (int i = 0; i < ons.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseMesh on = ons[i];
			if (on == null || on.mesh == null)
			{
				continue;
			}
			if (on.mesh is NewPlaneCustomPXMesh)
			{
				target = true;
				break;
			}
		}
		if (target)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	///  营造：门框石
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseCustomMeshMKS()
	{
		List<GLDraw.GLDrawObj3DHouseMesh> ons = this.FindChoose<GLDraw.GLDrawObj3DHouseMesh>();
		if (ons == null || ons.Count == 0)
		{
			return false;
		}
		bool target = false;
		for (int i = 0; i < ons.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseMesh on = ons[i];
			if (on == null || on.mesh == null)
			{
				continue;
			}
			// A mesh counts when it sits under a door/window manager that CheckIsDoor accepts and
			// its nearest NewDWPlaneUpDownMng ancestor is that manager's down part.
			NewDoorWindowMng mng = on.mesh.FindMngByParents<NewDoorWindowMng>();
			if (mng == null)
			{
				continue;
			}
			if (!mng.CheckIsDoor())
			{
				continue;
			}
			if (on.mesh.FindMngByParents<NewDWPlaneUpDownMng>() != mng.GetDownMng())
			{
				continue;
			}
			target = true;
			break;
		}
		if (target)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	///  营造：窗台石
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckChooseCustomMeshCTS()
	{
		List<GLDraw.GLDrawObj3DHouseMesh> ons = this.FindChoose<GLDraw.GLDrawObj3DHouseMesh>();
		if (ons == null || ons.Count == 0)
		{
			return false;
		}
		bool target = false;
		for (int i = 0; i < ons.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseMesh on = ons[i];
			if (on == null || on.mesh == null)
			{
				continue;
			}
			// There are two routes to true. One is a mesh under a non-door door/window manager
			// whose up/down ancestor is the down part. The other is a mesh that is itself the down
			// part of a NewWindowPCMng ancestor.
			NewDoorWindowMng mng = on.mesh.FindMngByParents<NewDoorWindowMng>();
			if (mng != null)
			{
				if (!mng.CheckIsDoor())
				{
					if (on.mesh.FindMngByParents<NewDWPlaneUpDownMng>() == mng.GetDownMng())
					{
						target = true;
						break;
					}
				}
			}
			NewWindowPCMng pcmng = on.mesh.FindMngByParents<NewWindowPCMng>();
			if (pcmng != null)
			{
				if (on.mesh == pcmng.GetDownMng())
				{
					target = true;
					break;
				}
			}
		}
		if (target)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 检查户型里是否没有沙发
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckHouseIsNoSofa()
	{
		// Searches all house models in gl_models, not the selection, so a null or empty gl_models
		// gives true.
		return !AI_CheckTargetModelHaveLable(gl_models, "沙发");
	}
	/// <summary>
	/// 检查户型里是否没有床
	/// </summary>
	/// <returns></returns>
	public bool AI_CheckHouseIsNoBed()
	{
		return !AI_CheckTargetModelHaveLable(gl_models, "床");
	}
	/// <summary>
	/// 检查 选中的 物体上的材质 集合起来
	/// </summary>
	/// <returns></returns>
	public List<long> AI_FindMaterailCIDs()
	{
		List<long> l = new List<long>();
		List<GameObject> models = new List<GameObject>();
		// Reads GetLastCurentChoose rather than curent_choose. Each selected kind becomes the
		// GameObjects that hold its materials: the single model of a door, PC or window, every
		// group of a model, the mesh object, or every group returned by the HQB's
		// belong.GetModelsDic.
		List<GLDraw.GLDrawObj3D> choose = GetLastCurentChoose();
		if (choose != null && choose.Count > 0)
		{
			for (int i = 0; i < choose.Count; i++)
			{
				GLDraw.GLDrawObj3D o = choose[i];
				if (o is GLDraw.GLDrawObj3DHouseDoor)
				{
					GLDraw.GLDrawObj3DHouseDoor c = o as GLDraw.GLDrawObj3DHouseDoor;
					if (c == null || c.model == null)
					{
						continue;
					}
					models.Add(c.model.gameObject);
				}
				else if (o is GLDraw.GLDrawObj3DHousePC)
				{
					GLDraw.GLDrawObj3DHousePC c = o as GLDraw.GLDrawObj3DHousePC;
					if (c == null || c.model == null)
					{
						continue;
					}
					models.Add(c.model.gameObject);
				}
				else if (o is GLDraw.GLDrawObj3DHouseWindow)
				{
					GLDraw.GLDrawObj3DHouseWindow c = o as GLDraw.GLDrawObj3DHouseWindow;
					if (c == null || c.model == null)
					{
						continue;
					}
					models.Add(c.model.gameObject);
				}
				else if (o is GLDraw.GLDrawObj3DHouseModel)
				{
					GLDraw.GLDrawObj3DHouseModel c = o as GLDraw.GLDrawObj3DHouseModel;
					if (c == null || c.list == null)
					{
						continue;
					}
					for (int j = 0; j < c.list.Count; j++)
					{
						ModelGroupCtl model = c.list[j];
						if (model == null)
						{
							continue;
						}
						models.Add(model.gameObject);
					}
				}
				else if (o is GLDraw.GLDrawObj3DHouseMesh)
				{
					GLDraw.GLDrawObj3DHouseMesh mesh = o as GLDraw.GLDrawObj3DHouseMesh;
					if (mesh != null && mesh.mesh != null)
					{
						models.Add(mesh.mesh.gameObject);
					}
				}
				else if (o is GLDraw.GLDrawObj3DHouseHQB)
				{
					GLDraw.GLDrawObj3DHouseHQB hqb = o as GLDraw.GLDrawObj3DHouseHQB;
					if (hqb != null && hqb.belong != null)
					{
						Dictionary<Data.House.Client.CMeshModel, List<ModelGroupCtl>> mgroups = hqb.belong.GetModelsDic();
						if (mgroups != null)
						{
							foreach (var mgroup in mgroups)
							{
								if (mgroup.Value == null)
								{
									continue;
								}
								for (int j = 0; j < mgroup.Value.Count; j++)
								{
									ModelGroupCtl model = mgroup.Value[j];
									if (model == null)
									{
										continue;
									}
									models.Add(model.gameObject);
								}
							}
						}
					}
				}
			}

		}
		// With no selection the whole house root object is searched instead.
		if (choose == null || choose.Count == 0)
		{
			//没有选中，户型所有模块上的材质
			models.Add(this.controlmng.mng.gameObject);
		}
		// The list can only be empty here when a selection exists but none of its objects produced
		// a GameObject.
		if (models.Count == 0)
		{
			return l;
		}
		for (int i = 0; i < models.Count; i++)
		{
			GameObject model = models[i];
			if (model == null)
			{
				continue;
			}
			// Scans the components on each object and all its children. Each material name is
			// looked up in MaterialManager, and names that don't resolve are skipped.
			ModelAttrModifier[] cs = model.GetComponentsInChildren<ModelAttrModifier>();
			if (cs == null)
			{
				continue;
			}
			for (int j = 0; j < cs.Length; j++)
			{
				ModelAttrModifier c = cs[j];
				if (c == null)
				{
					continue;
				}
				if (string.IsNullOrEmpty(c.MaterName))
				{
					continue;
				}
				BelraDor.BasicComponent bc = MaterialManager.Instance.GetBCForMaterialName(c.MaterName);
				if (bc == null)
				{
					continue;
				}
				// Each cid is kept once, in first-seen order, so overlapping objects add no
				// duplicates.
				if (l.Contains(bc.cid))
				{
					continue;
				}
				l.Add(bc.cid);
			}
		}

		return l;
	}
	/// <summary>
	/// 检查选中是否是布艺类型的数据
	/// </summary>
	/// <param name="target"></param>
	/// <returns></returns>
	public bool AICheckChooseModelIsBlendentData(ref ModelGroupCtl target)
	{
		// Requires exactly one selected object, and it must be a model holding exactly one group.
		// target is written only when the result is true; otherwise it keeps the caller's value.
		if (curent_choose == null || curent_choose.Count != 1)
		{
			return false;
		}
		GLDraw.GLDrawObj3DHouseModel obj = curent_choose[0] as GLDraw.GLDrawObj3DHouseModel;
		if (obj == null)
		{
			return false;
		}
		if (obj.list == null || obj.list.Count != 1)
		{
			return false;
		}
		ModelGroupCtl m = obj.list[0];
		if (m == null)
		{
			return false;
		}
		bool flag = m.IsBlendentData();
		if (!flag)
		{
			return false;
		}
		target = m;
		return flag;
	}
	/// <summary>
	/// 引导：户型设计师模块
	/// </summary>
	/// <param name="model"></param>
	public void GuideHouse_Set_3DChoose_Door(ModelGroupCtl model)
	{
		if (gl_doors == null)
		{
			return;
		}
		for (int i = 0; i < gl_doors.Count; i++)
		{
			// Selects only the first door whose model is the given reference, replacing the
			// current selection through SetCurentChoose. Nothing changes when no door matches.
			if (gl_doors[i] != null && gl_doors[i].model == model)
			{
				List<GLDraw.GLDrawObj3D> click_chooses = new List<GLDraw.GLDrawObj3D>() { gl_doors[i] };
				SetCurentChoose(click_chooses, true);
				break;
			}
		}
	}
	/// <summary>
	/// 引导：户型设计师模块
	/// </summary>
	/// <param name="model"></param>
	/// <param name="OnComplete"></param>
	public void GuideHouse_Ctrl_3DChoose_Door_ChangeOpenDoor(ModelGroupCtl model, Action OnComplete)
	{
		if (gl_doors == null)
		{
			return;
		}
		for (int i = 0; i < gl_doors.Count; i++)
		{
			if (gl_doors[i] != null && gl_doors[i].model == model)
			{
				// OnComplete runs from the door's open/close callback. When gl_doors is null or no
				// door matches, it is never invoked.
				gl_doors[i].ChangeOpenCloseState((b) => {
					OnComplete?.Invoke();
				});
				break;
			}
		}
	}
	#endregion//<===AI模块
	/// <summary>
	/// 录像数据
	/// </summary>
	/// <returns></returns>
	public override VideoRecord.RecordData RecordDataGet()
	{
		// recorddata is rebuilt on every call, and the shared field itself is returned.
		RecordDataCreate();
		return recorddata;
	}
	/// <summary>
	/// 获取当前所有选中的模型
	/// </summary>
	/// <returns></returns>
	public List<ModelGroupCtl> IAIGetChooseModel()
	{
		// Returns null when no model is selected, but returns the possibly empty temp_models when
		// the selected models have no groups.
		List<GLDraw.GLDrawObj3DHouseModel> ts = this.FindChoose<GLDraw.GLDrawObj3DHouseModel>();
		if (ts == null || ts.Count == 0)
		{
			return null;
		}
		// temp_models is a shared field that is cleared here, so the list returned by one call is
		// overwritten by the next.
		temp_models.Clear();
		for (int i = 0; i < ts.Count; i++)
		{
			GLDraw.GLDrawObj3DHouseModel ss = ts[i];
			if (ss == null)
				continue;

			List<ModelGroupCtl> subModels = ss.list;
			if (subModels == null || subModels.Count == 0)
				continue;

			temp_models.AddRange(subModels);
		}

		return temp_models;
	}
}
