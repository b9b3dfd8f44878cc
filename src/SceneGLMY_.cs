/*
 * Draws only the current selection: highlight style plus its 3D controls normally, default style
 * while a screenshot is taken. Unlike SceneGL3D_, the controls get null instead of a selected
 * sub-control, and the highlight is drawn only when icon equals curent_choose. The fields are
 * serialized, so they can come from the Inspector as well as from SetComponents.
 */
using UnityEngine;
using DrawObjs;

public class SceneGLMY_ : SceneGL3DBase
{

	[SerializeField]
	private SceneControllerMY_ drawController = null;

	[SerializeField]
	private DrawObjCtrl_ doctrl = null;
	

	public void SetComponents(Camera cam,SceneControllerMY_ controller,DrawObjCtrl_ doctrl)
	{
		this.camera23D = cam;

		this.drawController = controller;

		this.doctrl = doctrl;
	}

	public override void Draw()
	{
		if (!drawController.b_active)
		{
			return;
		}

		DrawChooseObj();
	}

	private void DrawChooseObj()
	{
		if (drawController == null)
		{
			return;
		}

		if (drawController.curent_choose == null)
		{
			return;
		}
		if (!drawController.b_screenshots_ing)
		{
			DrawDrawObjChoose(drawController.curent_choose);
		}
		else
		{
			DrawDrawObj_Perspective(drawController.curent_choose.draw_default);
		}
	}

	private void DrawDrawObjDefault(DrawObjPerspective icon)
	{
		if (icon == null)
		{
			return;
		}

		if (drawController == null)
		{
			return;
		}

		if (icon != drawController.curent_choose)
		{
			DrawDrawObj_Perspective(icon.draw_default);
		}
	}
	private void DrawDrawObjChoose(DrawObjPerspective icon)
	{
		if (icon == null)
		{
			return;
		}

		if (drawController == null)
		{
			return;
		}

        DrawObjControl3DUpdate(icon);

        if (icon == drawController.curent_choose)
		{
			DrawDrawObj_Perspective(icon.draw_choose);

            DrawDrawObjControl3D(icon.ray_control_3D, null);
		}
	}


}
