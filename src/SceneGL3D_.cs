/*
 * Draws the perspective 3D view's overlay: while the controller is active only the chosen object
 * is drawn, since OnDrawAway adds nothing and the state switch has only a default case.
 * ModelDWObj3D and ModelPCObj3D selections are drawn through their subs list, other selections
 * directly. In normal states the highlight and 3D controls are drawn once CheckDraw allows it; in
 * screenshots and the two fill-screen states only the default style is drawn, without CheckDraw.
 * SetComponents must supply the camera, controller and doctrl first.
 */
using UnityEngine;
using DrawObjs;

public class SceneGL3D_ : SceneGL3DBase
{

	private SceneController3D_ drawController = null;

	private DrawObjCtrl_ doctrl = null;

	public void SetComponents(Camera cam, SceneController3D_ controller, DrawObjCtrl_ doctrl)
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

		OnDrawAway();

		switch (drawController.state)
		{
			default:
				break;
		}

		DrawChooseObj();

	}

	private void OnDrawAway()
	{
	}
	private void DrawPlaneMeshLines()
	{
		if (doctrl == null)
		{
			return;
		}

		if (doctrl.walllines2D == null)
		{
			return;
		}

		// Iterates the meshobjs3d dictionary, drawing each non-null value in default style unless
		// it is the selection.
		foreach (var kv in doctrl.meshobjs3d)
		{
			MeshObj3D icon = kv.Value;

			if (icon == null)
			{
				continue;
			}

			DrawDrawObjDefault(icon);
		}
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

		if (!drawController.b_screenshots_ing && drawController.state != Scene3DState.fill_screen && drawController.state != Scene3DState.fill_screen_ui)
		{
			if (drawController.curent_choose is DrawObjs.ModelDWObj3D)
			{
				ModelDWObj3D icon = drawController.curent_choose as DrawObjs.ModelDWObj3D;

				// A false CheckDraw ends the whole call, so none of the subs is drawn.
				if (!icon.CheckDraw())
				{
					return;
				}

				if (icon != null && icon.subs != null && icon.subs.Count > 0)
				{
					for (int i = 0; i < icon.subs.Count; i++)
					{
						DrawDrawObjChoose(icon.subs[i]);
					}
				}
			}
			else if (drawController.curent_choose is DrawObjs.ModelPCObj3D)
			{
				ModelPCObj3D icon = drawController.curent_choose as DrawObjs.ModelPCObj3D;

				if (!icon.CheckDraw())
				{
					return;
				}

				if (icon != null && icon.subs != null && icon.subs.Count > 0)
				{
					for (int i = 0; i < icon.subs.Count; i++)
					{
						DrawDrawObjChoose(icon.subs[i]);
					}
				}
			}
			else
			{
				// CheckDraw applies only when the selection is a ModelObj3D; any other selection
				// type is drawn without it.
				ModelObj3D icon = drawController.curent_choose as DrawObjs.ModelObj3D;

				if (icon != null)
				{
					if (!icon.CheckDraw())
					{
						return;
					}
				}

				DrawDrawObjChoose(drawController.curent_choose);
			}
		}
		else
		{
			if (drawController.curent_choose is DrawObjs.ModelDWObj3D)
			{
				ModelDWObj3D icon = drawController.curent_choose as DrawObjs.ModelDWObj3D;

				if (icon != null && icon.subs != null && icon.subs.Count > 0)
				{
					for (int i = 0; i < icon.subs.Count; i++)
					{
						if (icon.subs[i] != null)
						{
							DrawDrawObj_Perspective(icon.subs[i].draw_default);
						}
					}
				}
			}
			else if (drawController.curent_choose is DrawObjs.ModelPCObj3D)
			{
				ModelPCObj3D icon = drawController.curent_choose as DrawObjs.ModelPCObj3D;

				if (icon != null && icon.subs != null && icon.subs.Count > 0)
				{
					for (int i = 0; i < icon.subs.Count; i++)
					{
						if (icon.subs[i] != null)
						{
							DrawDrawObj_Perspective(icon.subs[i].draw_default);
						}
					}
				}
			}
			else
			{

				DrawDrawObj_Perspective(drawController.curent_choose.draw_default);
			}
		}
	}
	private void DrawCustomMesh()
	{
		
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

		// Controls are refreshed before drawing, and the highlight is drawn without comparing icon
		// to curent_choose, so every sub of a composite selection is highlighted too.
		DrawObjControl3DUpdate(icon);

		{
			DrawDrawObj_Perspective(icon.draw_choose);

			DrawDrawObjControl3D(icon.ray_control_3D, drawController.curent_choose_ctlsub);
		}
		
	}

	
}
