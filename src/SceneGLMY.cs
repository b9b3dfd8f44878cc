/*
 * Draws the MY scene controller's current choice: normally with its selection look and 3D control
 * handles, and during a screenshot with only its default look. Unlike SceneGL3D it checks no scene
 * state and does not split containers into subs. The controller and draw-object store can come
 * from the inspector or from SetComponents.
 */
using DrawObjs;
using UnityEngine;
using UnityEngine.Rendering;

public class SceneGLMY : SceneGL3DBase
{
    [SerializeField]
    private SceneControllerMY drawController;
    [SerializeField]
    private DrawObjCtrl doctrl;
    public void SetComponents(Camera cam, SceneControllerMY controller, DrawObjCtrl doctrl)
    {
        camera23D = cam;
        drawController = controller;
        this.doctrl = doctrl;
    }
    public override void Draw()
    {
        if (b_in_render)
            return;

        if (!drawController.b_active)
            return;

        DrawChooseObj();

    }

    private void DrawChooseObj()
    {
        if (drawController == null)
            return;
        if (drawController.curent_choose == null)
            return;


        if (!drawController.b_screenshots_ing)
        {
            DrawDrawObjChoose(drawController.curent_choose);
            return;
        }
        DrawDrawObj_Perspective(drawController.curent_choose.draw_default);
    }

    private void DrawDrawObjDefault(DrawObjPerspective icon)
    {
        if (icon == null) return;
        if (drawController == null)
            return;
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
        DrawObjControl3DUpdate(icon);
        // Only the current choice gets the selection look, and its handles are drawn with no
        // sub-control.
        if (icon == drawController.curent_choose)
        {
            DrawDrawObj_Perspective(icon.draw_choose);
            DrawDrawObjControl3D(icon.ray_control_3D, null);
        }
    }
}
