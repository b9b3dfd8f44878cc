/*
 * Draws the scene controller's current choice each time Draw is called. SetComponents must run
 * first to supply the camera, controller and draw-object store. In interactive states the choice
 * gets its selection look and 3D control handles; while screenshotting or in the full-screen
 * states it gets only its default look. Container models are drawn through their subs rather than
 * as a whole.
 */
using DrawObjs;
using UnityEngine;
using UnityEngine.Rendering;

public class SceneGL3D : SceneGL3DBase
{
    private SceneController3D drawController;
    private DrawObjCtrl doctrl;
    public void SetComponents(Camera cam, SceneController3D controller, DrawObjCtrl doctrl)
    {
        camera23D = cam;
        drawController = controller;
        this.doctrl = doctrl;
    }
    public override void Draw()
    {
        // Nothing is drawn while the base class's in-render flag is set or while the controller is
        // inactive.
        if (b_in_render)
            return;

        if (!drawController.b_active)
            return;

        OnDrawAway();


        var state = drawController.state;
        {
            DrawChooseObj();
        }
    }
    private void OnDrawAway() {

    }
    // 绘制地面、平面
    private void DrawPlaneMeshLines()
    {
        if (doctrl == null) return;
        if (doctrl.walllines2D == null) return;
        // Every non-null entry of meshobjs3d is drawn with its default look. walllines2D is only
        // checked above and never read here.
        foreach (var item in doctrl.meshobjs3d)
        {
            var plane = item.Value;
            if (plane != null)
            {
                DrawDrawObjDefault(plane);
            }
        }
    }
    private void DrawChooseObj()
    {
        if (drawController == null)
            return;
        if (drawController.curent_choose == null)
            return;


        // Interactive branch: no screenshot in progress and neither full-screen state. Every case
        // returns, so the code after this block runs only for screenshots and full-screen states.
        if (!drawController.b_screenshots_ing
            && drawController.state != Scene3DState.fill_screen
            && drawController.state != Scene3DState.fill_screen_ui
            )
        {
            // A ModelDWObj3D is highlighted sub by sub rather than as one object. A false
            // CheckDraw on the container suppresses all of its subs, and DrawDrawObjChoose skips
            // null subs.
            if (drawController.curent_choose is ModelDWObj3D)
            {
                var item = drawController.curent_choose as ModelDWObj3D;
                if (item != null)
                {
                    if (!item.CheckDraw())
                        return;
                }

                if (item != null && item.subs != null && item.subs.Count > 0)
                    for (var i = 0; i < item.subs.Count; i++)
                    {
                        DrawDrawObjChoose(item.subs[i]);
                    }
                return;
            }
            else if (drawController.curent_choose is ModelPCObj3D)
            {
                var item = drawController.curent_choose as ModelPCObj3D;
                if (item != null)
                {
                    if (!item.CheckDraw())
                        return;
                }

                if (item != null && item.subs != null && item.subs.Count > 0)
                    for (var i = 0; i < item.subs.Count; i++)
                    {
                        DrawDrawObjChoose(item.subs[i]);
                    }
                return;
            }
            else
            {
                // If the choice is a ModelObj3D, its CheckDraw decides whether it is drawn; if the
                // cast yields null, the check is skipped and the choice is drawn anyway.
                var item = drawController.curent_choose as ModelObj3D;
                if (item != null)
                {
                    if (!item.CheckDraw())
                        return;
                }
                DrawDrawObjChoose(drawController.curent_choose);
                return;
            }
        }
        // Screenshot and full-screen path: only the default look is drawn, without handles and
        // without CheckDraw. Subs are null-checked here because draw_default is read directly.
        if (drawController.curent_choose is ModelDWObj3D)
        {
            var item = drawController.curent_choose as ModelDWObj3D;
            if (item != null && item.subs != null && item.subs.Count > 0)
                for (var i = 0; i < item.subs.Count; i++)
                {
                    if (item.subs[i] != null)
                        DrawDrawObj_Perspective(item.subs[i].draw_default);
                }
            return;
        }
        else if (drawController.curent_choose is ModelPCObj3D)
        {
            var item = drawController.curent_choose as ModelPCObj3D;
            if (item != null && item.subs != null && item.subs.Count > 0)
                for (var i = 0; i < item.subs.Count; i++)
                {
                    if (item.subs[i] != null)
                        DrawDrawObj_Perspective(item.subs[i].draw_default);
                }
            return;
        }

        DrawDrawObj_Perspective(drawController.curent_choose.draw_default);
    }

    private void DrawCustomMesh() {
    }

    private void DrawDrawObjDefault(DrawObjPerspective icon)
    {
        if (icon == null) return;
        if (drawController == null)
            return;
        // The current choice is skipped here because DrawChooseObj draws it separately with its
        // selection look.
        if (icon != drawController.curent_choose)
        {
            DrawDrawObj_Perspective(icon.draw_default);
        }
    }

    private void DrawDrawObjChoose(DrawObjPerspective icon)
    {
        if (icon == null) return;
        if (drawController == null)
            return;
        // The control update runs before both draw calls, and the handles use the controller's
        // curent_choose_ctlsub.
        DrawObjControl3DUpdate(icon);
        DrawDrawObj_Perspective(icon.draw_choose);
        DrawDrawObjControl3D(icon.ray_control_3D, drawController.curent_choose_ctlsub);
    }
}
