/*
 * Draws edit-mode overlays after rendering: every camera path as a yellow line, every camera node
 * as a translucent green disc, and an outline around the chosen animation. Init supplies the
 * record type and data, and drawing happens only while the type is edit. OnAwakeDo picks a world
 * and a screen material for the active rendering pipeline, and OnPostRenderDo swaps the base mat
 * between them for its two Draw passes. Positions are in millimeters, with meter values scaled by
 * 1000.
 */
using System.Collections.Generic;
using UnityEngine;

public class VideoRecordGL : EditorGLPerspective
{    
    /// <summary>
    /// Both stay null for a pipeline value not listed, because the default case assigns nothing.
    /// </summary>
    Material mat_world;
    Material mat_screen;

    VideoRecord.RecordData data;

    UIVideoRecordCustom.RecordType state;

    public void Init(UIVideoRecordCustom.RecordType state ,VideoRecord.RecordData data)
    {
        this.state = state;
        this.data = data;
    }

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();

        // mat is read here before OnPostRenderDo first overwrites it, so the base material stays
        // reachable through one field. BRP and URP keep it for world drawing and add a GUI/Text
        // Shader material for the selection; HDRP uses a UI/Default material for world drawing and
        // keeps the base one for the selection.
        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                {
                    mat_world = mat;
                    mat_screen = new UnityEngine.Material(UnityEngine.Shader.Find("GUI/Text Shader"));

                }
                break;
            case ZalrerenRenderingPipeline.URP:
                {
                    mat_world = mat;       
                    mat_screen = new UnityEngine.Material(UnityEngine.Shader.Find("GUI/Text Shader"));
                }
                break;
            case ZalrerenRenderingPipeline.HDRP:
                {
                    mat_world = new UnityEngine.Material(Shader.Find("UI/Default"));
                    mat_screen = mat;
                }
                break;
            default:
                break;
        }
    }

    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();

        // Any state other than edit draws nothing beyond the base pass.
        if(state != UIVideoRecordCustom.RecordType.edit)
        {
            return;
        }

        {
            Draw(() =>
            {
                // Each pass sets mat for its drawing, and the assignment persists, so mat holds
                // mat_screen between frames.
                mat = mat_world;

                DrawPath();
                DrawNodes();
            });
        }

        {
            Draw(() =>
            {
                mat = mat_screen;

                DrawChoose();
            });
        }
        
    }


    /// <summary>
    /// One buffer refilled by GetPossMM for each path in turn, shared by every DrawPath call.
    /// </summary>
    List<Vector3> poss_mm = new List<Vector3>();
    void DrawPath()
    {
        if(data == null)
        {
            return;
        }

        VideoRecord.RecordDataCamera views = data.views;
        if (views == null)
        {
            return;
        }

        if (views.nodes == null)
        {
            return;
        }

        for (int i = 0; i < views.nodes.Count; i++)
        {
            DrawPath(views.nodes[i]);
        }
    }

    void DrawPath(VideoRecord.RecordDataCameraSinge target)
    {
        if(target == null)
        {
            return;
        }

        target.GetPossMM(ref poss_mm, Vector3.zero);

        // Lines are two wide and shifted by draw_dpos_mm, like the node discs.
        AddFillWorldLinePath(poss_mm, draw_dpos_mm, Color.yellow, 2);
    }

    void DrawNodes()
    {
        if (data == null)
        {
            return;
        }

        VideoRecord.RecordDataCamera views = data.views;
        if (views == null)
        {
            return;
        }

        if (views.nodes == null)
        {
            return;
        }

        for (int i = 0; i < views.nodes.Count; i++)
        {
            VideoRecord.RecordDataCameraSinge nodes = views.nodes[i];
            if(nodes != null)
            {
                for (int j = 0; j < nodes.nodes.Count; j++)
                {
                    if(nodes.nodes[j] != null)
                    {
                        // Nodes within 0.5 of the camera position, compared in pos_m units, are
                        // skipped so no disc is drawn around the viewpoint.
                        if (Vector3.Distance(nodes.nodes[j].pos_m, camera23D.transform.position) < 0.5f)
                        {
                            continue;
                        }

                        // pos_m (1, 1.5, 2) becomes (1000, 1490, 2000) after scaling and the
                        // downward offset.
                        Vector3 p_mm = nodes.nodes[j].pos_m * 1000 + draw_dpos_mm;

                        List<Vector3> worldPointList = null;
                        List<int> triList = null;
                        List<Vector3> uvPointList = null;
                        // The disc is built from the camera's forward and right axes and filled
                        // half-transparent green.
                        GLDraw.GLDrawObjPolygon.Get3D_PointCircular(
                            p_mm, 100, 100
                            , camera23D.transform.forward, camera23D.transform.right
                            , ref worldPointList, ref triList, ref uvPointList);

                        AddFillWorld(worldPointList, triList, Vector3.zero, new Color(0,1,0,0.5f));
                    }                    
                }
            }
        }

    }

    void DrawChoose()
    {
        if (data == null)
        {
            return;
        }

        // Only model, brick and ceiling animations get an outline; any other type, or none chosen,
        // draws nothing.
        VideoRecord.RecordDataAni dataAni = data.GetChooseAni();
        if(dataAni is VideoRecord.RecordDataAniModel)
        {
            VideoRecord.RecordDataAniModel dataModel = dataAni as VideoRecord.RecordDataAniModel;
            if (dataModel == null)
            {
                return;
            }

            if (dataModel.bounds == null)
            {
                return;
            }

            // Twelve box edges: the p1 to p4 loop, the p1_ to p4_ loop, and four lines joining
            // matching corners of the two loops.
            int width = 1;
            AddFillWorldLine(dataModel.bounds.p1_mm, dataModel.bounds.p2_mm, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            AddFillWorldLine(dataModel.bounds.p2_mm, dataModel.bounds.p3_mm, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            AddFillWorldLine(dataModel.bounds.p3_mm, dataModel.bounds.p4_mm, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            AddFillWorldLine(dataModel.bounds.p4_mm, dataModel.bounds.p1_mm, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            AddFillWorldLine(dataModel.bounds.p1_mm_, dataModel.bounds.p2_mm_, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            AddFillWorldLine(dataModel.bounds.p2_mm_, dataModel.bounds.p3_mm_, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            AddFillWorldLine(dataModel.bounds.p3_mm_, dataModel.bounds.p4_mm_, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            AddFillWorldLine(dataModel.bounds.p4_mm_, dataModel.bounds.p1_mm_, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            AddFillWorldLine(dataModel.bounds.p1_mm, dataModel.bounds.p1_mm_, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            AddFillWorldLine(dataModel.bounds.p2_mm, dataModel.bounds.p2_mm_, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            AddFillWorldLine(dataModel.bounds.p3_mm, dataModel.bounds.p3_mm_, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            AddFillWorldLine(dataModel.bounds.p4_mm, dataModel.bounds.p4_mm_, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
        }
        else if (dataAni is VideoRecord.RecordDataAniBrick)
        {
            VideoRecord.RecordDataAniBrick dataBrick = dataAni as VideoRecord.RecordDataAniBrick;
            if (dataBrick == null)
            {
                return;
            }

            if (dataBrick.plane == null)
            {
                return;
            }

            // The 2D template outline is lifted into 3D through the kit owning the plane and
            // pushed along the kit's forward by the plane's offset before drawing as a closed
            // polygon.
            List<Vector2> outs2 = dataBrick.plane.GetTemplateOuts2();
            if(outs2 == null)
            {
                return;
            }

            NewPlaneMeshKit kit = dataBrick.plane.GetBelong<NewPlaneMeshKit>();
            if (kit == null)
            {
                return;
            }

            List<Vector3> outs = kit.Vector2ToVector3(outs2);
            GeometryHelper.Move(kit.GetForward() * dataBrick.plane.GetOffset(), ref outs);

            int width = 1;
            AddFillWorldLinePolygon(outs, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
        }
        else if (dataAni is VideoRecord.RecordDataAniCeiling)
        {
            VideoRecord.RecordDataAniCeiling dataAniCeiling = dataAni as VideoRecord.RecordDataAniCeiling;
            if (dataAniCeiling == null)
            {
                return;
            }

            if (dataAniCeiling.kit == null)
            {
                return;
            }

            float offset_min = 0;
            float offset_max = 0;
            // The ceiling is outlined as a prism spanning the smallest and largest plane offsets
            // along the kit's forward.
            dataAniCeiling.kit.FindPlanesMinMaxOffset(ref offset_min, ref offset_max);

            List<Vector2> outs2 = dataAniCeiling.kit.GetTemplateOuts2();
            if (outs2 == null)
            {
                return;
            }


            int width = 1;
            List<Vector3> outs = dataAniCeiling.kit.Vector2ToVector3(outs2);
            // One edge per outline vertex joins its min-offset and max-offset positions.
            for (int i = 0; i < outs.Count; i++)
            {
                AddFillWorldLine(outs[i] + dataAniCeiling.kit.GetForward() * offset_min, outs[i] + dataAniCeiling.kit.GetForward() * offset_max, Vector3.zero,
                    GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            }

            GeometryHelper.Move(dataAniCeiling.kit.GetForward() * offset_min, ref outs);
            AddFillWorldLinePolygon(outs, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
            
            // outs already sits at offset_min, so it moves only by the difference; with min 20 and
            // max 120 the polygons sit at 20 and 120.
            GeometryHelper.Move(dataAniCeiling.kit.GetForward() * (offset_max - offset_min), ref outs);
            AddFillWorldLinePolygon(outs, Vector3.zero
                , GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255), width);
        }
    }


    /// <summary>
    /// Equals (0, -10, 0) and applies to path lines and node discs only; selection outlines pass
    /// Vector3.zero.
    /// </summary>
    Vector3 draw_dpos_mm = Vector3.down * 10;
}
