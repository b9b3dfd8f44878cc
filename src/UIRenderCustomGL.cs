/*
 * GL overlay for the render editor that draws a small map showing rooms and map items, the saved
 * render views as camera marks and the live editor camera. Init stores the control manager, the
 * view list, the chosen view and the render settings. DoAdd then adds the map drawing, while
 * OnPostRenderDo draws only when the editor type is e_render. The map's aspect ratio follows the
 * render output, and panoramic render types force it to 2:1.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class UIRenderCustomGL : EditorGLPerspective
{
    /// <summary>
    /// Output aspect type, left at the device screen until Init sets it.
    /// </summary>
    private Render.ResolutionyBLType bl_type = Render.ResolutionyBLType.e_equipment;

    HouseEditorControlMng conmng;
    /// <summary>
    /// Null when the manager's contrlmy isn't a HouseEditorControlMY, in which case DrawSmallMap
    /// draws nothing.
    /// </summary>
    HouseEditorControlMY con;
    List<UIRenderCustom.View> views;
    /// <summary>
    /// Compared by reference to pick the highlighted view.
    /// </summary>
    UIRenderCustom.View choose;
    UIRenderCustom.RenderState state;
    Render.RenderType render_type;

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
    }
    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
        // Nothing is drawn before Init or outside the e_render editor type.
        if (conmng == null)
            return;
        if (conmng.editor_editor_type != EditorEditorType.e_render)
            return;
        Draw();
    }

    protected override string GetMaterialShaderName()
    {
        return "GUI/Text Shader";
    }

    public void Init(HouseEditorControlMng conmng, List<UIRenderCustom.View> views, UIRenderCustom.View choose, UIRenderCustom.RenderState state, Render.ResolutionyBLType bl_type, Render.RenderType render_type)
    {
        this.conmng = conmng;
        this.con = this.conmng == null ? null : this.conmng.contrlmy as HouseEditorControlMY;
        this.views = views;
        this.choose = choose;
        this.state = state;
        this.bl_type = bl_type;
        this.render_type = render_type;

    }

    protected override void DoAdd()
    {
        base.DoAdd();

        if (conmng == null)
            return;
        // The map is left out in the animation, load, chutu and screenshot states and in any
        // render state other than e_default.
        if (conmng.state == EditorState.animation)
        {
            return;
        }
        if (conmng.state == EditorState.load)
        {
            return;
        }
        if (conmng.state == EditorState.chutu)
        {
            return;
        }
        if (conmng.state == EditorState.screenshot)
        {
            return;
        }

        if (state != UIRenderCustom.RenderState.e_default)
        {
            return;
        }

        DrawSmallMap();


    }



    void DrawSmallMap()
    {
        if (con == null)
            return;
        if (con.map == null)
        {
            return;
        }
        // Width-to-height ratio for the map; it stays 1 if no case below matches.
        float target_r = 1;
        Render.ResolutionyBLType target_bl_type = this.bl_type;
        // Panoramic render types override the chosen aspect with 2:1.
        switch (this.render_type)
        {
            case Render.RenderType.全景:
                target_bl_type = Render.ResolutionyBLType.e_2_1;
                break;
            case Render.RenderType.全景截图:
                target_bl_type = Render.ResolutionyBLType.e_2_1;
                break;

            case Render.RenderType.AI全景:
                target_bl_type = Render.ResolutionyBLType.e_2_1;
                break;

        }
        switch (target_bl_type)
        {
            case Render.ResolutionyBLType.e_16_9:
                target_r = 16f / 9f;
                break;
            case Render.ResolutionyBLType.e_9_16:
                target_r = 9F / 16F;
                break;
            case Render.ResolutionyBLType.e_4_3:
                target_r = 4F / 3F;
                break;
            case Render.ResolutionyBLType.e_3_4:
                target_r = 3F / 4F;
                break;
            case Render.ResolutionyBLType.e_1_1:
                target_r = 1F;
                break;
            case Render.ResolutionyBLType.e_2_1:
                target_r = 2F;
                break;
            case Render.ResolutionyBLType.e_equipment:
                // Uses the current screen, so 1920×1080 gives about 1.78.
                target_r = Screen.width * 1f / Screen.height;
                break;
        }
        // The map layout is updated for the ratio, then hover and click are tested before drawing,
        // so the highlight matches this pass.
        con.map.Update(target_r);
        con.map.CheckRayObjHover();
        con.map.CheckRayObjIn();




        List<GLDraw.GLDrawObjMYHouseMapRoom> rooms = con.map.gl_map_rooms;
        List<GLDraw.GLDrawObjMYHouseMapMKS> mkss = con.map.gl_map_mkss;
        GLDraw.GLDrawObj3D gl_curent_map_click = con.map.gl_curent_map_click;
        GLDraw.GLDrawObj3D gl_curent_map_hover = con.map.gl_curent_map_hover;


        // A room or item uses its choose shape when it is the clicked or hovered object, and its
        // default shape otherwise.
        if (rooms != null)
            for (int i = 0; i < rooms.Count; i++)
            {
                GLDraw.GLDrawObjMYHouseMapRoom _h = rooms[i];
                if (_h != null)
                    if (_h == gl_curent_map_click || _h == gl_curent_map_hover)
                    {
                        DrawOrthographicRayObj(_h.rayobj.choose_dic);
                    }
                    else
                    {
                        DrawOrthographicRayObj(_h.rayobj.default_dic);
                    }

            }
        if (mkss != null)
            for (int i = 0; i < mkss.Count; i++)
            {
                GLDraw.GLDrawObjMYHouseMapMKS _h = mkss[i];

                if (_h != null)
                    if (_h == gl_curent_map_click || _h == gl_curent_map_hover)
                    {
                        DrawOrthographicRayObj(_h.rayobj.choose_dic);
                    }
                    else
                    {
                        DrawOrthographicRayObj(_h.rayobj.default_dic);
                    }

            }


        //画小地图
        Color c_yellow_default = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_yellow100);
        Color c_yellow_choose = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_yellow200);
        Color c_green_default = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_green100);
        Color c_green_choose = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_green200);
        // Saved views: the chosen one is drawn in yellow and the others in green.
        for (int i = 0; i < views.Count; i++)
        {
            UIRenderCustom.View v = views[i];
            if (v != null && v.camera_info != null)
            {
                // A view with a null pos or euler ends the whole method, so later views, the live
                // camera and the click reset are skipped for this pass.
                if (v == null || v.camera_info.pos == null || v.camera_info.euler == null)
                    return;

                if (v == choose)
                {
                    con.map.AddDrawCamera(this, v.camera_info.pos.ToUnityEngineVector3(), v.camera_info.euler.ToUnityEngineVector3(), v.camera_info.fov, c_yellow_default, c_yellow_choose, 0.6f, 0.05f, false, true, true);
                }
                else
                {
                    con.map.AddDrawCamera(this, v.camera_info.pos.ToUnityEngineVector3(), v.camera_info.euler.ToUnityEngineVector3(), v.camera_info.fov, c_green_default, c_green_choose, 0.6f, 0.05f, false, true, true);
                }


            }

        }

        //画实时相机视角
        Color c_red_default = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_red100);
        Color c_red_choose = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_red200);
        // The live editor camera is drawn in red from the controller's current transform and field
        // of view, after the saved views.
        con.map.AddDrawCamera(this, con.transform.position, con.transform.eulerAngles, con.GetFOV(), c_red_default, c_red_choose, 0.6f, 0.1f, true, true, true);



        // The map click is cleared after it has been drawn.
        con.map.ClearCurentMapClick();
    }
}
