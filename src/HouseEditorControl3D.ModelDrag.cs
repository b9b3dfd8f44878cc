/*
 * Handles dragging and snapping of house models in the 3D editor, plus the move-axis gizmo. The
 * per-kind drag handlers work in one of three ways. MoveModelDrag_DD slides the model on a
 * horizontal plane at its anchor height. Some handlers delegate to MoveModelDrag_LD.
 * MoveModelDrag_GB attaches the model to a door, window, wall or nearby surface, and
 * MoveModelDrag_GB_ChuangLian does the shared positioning, rotation, sizing and optional bending.
 * The axis moves share state across calls: a Down handler stores mouse_down_ray_pos,
 * mouse_down_target_position, prve_plane and the label points, Drag reuses them, and Up clears the
 * labels and notifies controlmng.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class HouseEditorControl3D : EditorControl3D
{
    /// <summary>
    /// Moves the model so it stays at its own anchor height and follows the cursor in x and z. For
    /// example, a plane hit at (2500, 900, -1200) mm with an anchor y of 0.9 gives a group position
    /// of (2.5, 0.9, -1.2). CheckLast_QHZY runs only after a successful move. ModelAuto runs
    /// whenever controlmng exists, even if the move failed.
    /// </summary>
    private bool MoveModelDrag_DD(GLDraw.GLDrawObj3DHouseModel m, Vector3 mouse_pos)
    {
        if (m == null)
        {
            return false;
        }
        bool ret = false;
        RaycastHit hit;
        // No layer mask is passed, so any collider within 1000 units counts. With no hit, the
        // model is not moved and ret stays false.
        if (Physics.Raycast(camera23D.ScreenPointToRay(mouse_pos), out hit, 1000))
        {
            // The camera position is scaled by 1000 so that start_pos and dir_mouse share the
            // millimetre space returned by ScreenPoint3ToWorldPoint3MM.
            Vector3 start_pos = camera23D.transform.position * 1000f;
            Vector3 dir_mouse = ScreenPoint3ToWorldPoint3MM(new Vector3(mouse_pos.x, mouse_pos.y, 1f)) - start_pos;
            // The plane passes through the anchor height in millimetres and has an up normal, so
            // the intersection keeps the model's height unchanged.
            Vector3 p1 = new Vector3(0.0f, m.anchor_type.y * 1000f, 0.0f);
            Vector3 pos1 = Vector3.zero;
            // pos1 is used only when the helper reports an intersection.
            bool b_mouse_run_to_up_plane = GeometryHelper.CalPlaneLineIntersectPoint(Vector3.up, p1, dir_mouse, start_pos, ref pos1);
            if (b_mouse_run_to_up_plane)
            {
                // The x and z values are divided by 1000 to return to metres, while y is taken
                // directly from anchor_type, which is already in metres.
                Vector3 p3 = new Vector3(pos1.x / 1000f, m.anchor_type.y, pos1.z / 1000f);
                m.SetGroupPosition(p3);
                ret = true;
            }
            else {
                ret = false;
            }
        }
        if(ret == true)
        {
            this.CheckLast_QHZY(m);
        }

        // ModelAuto is called whatever ret is, including when the raycast missed.
        if (controlmng != null)
            controlmng.ModelAuto(m);

        return ret;
    }

    /// <summary>
    /// The release handler returns false for a null model or a missing controlmng. Otherwise it
    /// returns ModelAuto's result.
    /// </summary>
    private bool MoveModelDragUp_DD(GLDraw.GLDrawObj3DHouseModel m)
    {
        if (m == null)
        {
            return false;
        }
        if (controlmng == null)
        {
            return false;
        }
        bool b = controlmng.ModelAuto(m);
        return b;
    }

    /// <summary>
    /// The _KQ drag and release both reuse the _LD handlers unchanged.
    /// </summary>
    private bool MoveModelDrag_KQ(GLDraw.GLDrawObj3DHouseModel m, Vector3 mouse_pos)
    {
        return this.MoveModelDrag_LD(m, mouse_pos);
    }

    private bool MoveModelDragUp_KQ(GLDraw.GLDrawObj3DHouseModel m)
    {
        return this.MoveModelDragUp_LD(m);
    }

    /// <summary>
    /// Builds a one-bit raycast mask from the index of the "House" layer.
    /// </summary>
    private int GetLayerOnRayCustomMesh()
    {
        return 1 << LayerMask.NameToLayer("House");
    }

    /// <summary>
    /// Returns the same "House" mask, used by the surface-snapping raycasts in
    /// MoveModelDrag_GB_Other.
    /// </summary>
    private int GetLayerOnMoveModel()
    {
        return 1 << LayerMask.NameToLayer("House");
    }

    private void SetModelCurveBendPaths(GLDraw.GLDrawObj3DHouseModel m,GLDraw.GLDrawObj3DHousePC cl_and_ray_pc)
    {

    }

    /// <summary>
    /// Chooses an attach strategy. Only a model with exactly one child whose component name
    /// contains the curtain text looks at the object under the ray. The branches are tried in
    /// order: a PC with a model, then a window with a model and belong, then a kit with mng. Every
    /// other case clears stale bend paths and snaps to a surface. All heights are in millimetres.
    /// </summary>
    private bool MoveModelDrag_GB(GLDraw.GLDrawObj3DHouseModel m, Vector3 mouse_pos)
    {
        if (m == null)
        {
            return false;
        }
        // controlmng and its mng are dereferenced here without checks, so this handler needs both
        // even for non-curtain models.
        int layer_start = this.controlmng.mng.GetLayerStartHeight();
        int layer = this.controlmng.mng.GetLayerHeight();

        if (m.list != null && m.list.Count == 1 && m.list[0] != null
            && m.list[0].component != null
            && m.list[0].component.name.Contains("窗帘") == true)
        {
            //处理窗帘(找到窗帘的安装位置，从而进行自动安装比对)
            GLDraw.GLDrawObj3D obj = this.CheckRayObj();
            GLDraw.GLDrawObj3DHousePC pc = obj as GLDraw.GLDrawObj3DHousePC;
            GLDraw.GLDrawObj3DHouseWindow window = obj as GLDraw.GLDrawObj3DHouseWindow;
            GLDraw.GLDrawObj3DHouseKit hs_kit = obj as GLDraw.GLDrawObj3DHouseKit;
            if (pc != null && pc.model!=null)
            {
                // pc.belong is used without a null check.
                int pc_start = pc.belong.GetPCStartHeight();
                int pc_height = pc.belong.GetPCHeight();
                // In this branch max_h holds the lower bound and min_h the upper bound, and they
                // are passed in that order as min_y_mm and max_y_mm. For example, layer_start 0,
                // pc_start 800, pc_height 1500 and layer 2800 give a range of 800 to 2300.
                int max_h = layer_start + pc_start;
                int min_h = layer_start + pc_start + pc_height;
                // Clamps the upper bound to the top of the layer.
                if (min_h >= layer_start + layer)
                {
                    min_h = layer_start + layer;
                }
                //处理窗帘超低
                if (max_h >= (min_h - 50))
                {
                    max_h = (min_h - 50);
                }
                // The width is the PC model's zoomWidth rounded to whole millimetres. Passing
                // false keeps the PC's own facing regardless of the view.
                return this.MoveModelDrag_GB_DWPC(m, pc.model, 
                    Mathf.RoundToInt(pc.model.zoomWidth), max_h, min_h,false, 
                    pc.FindCurvedData());
            }
            else if (window != null && window.model!=null && window.belong!=null)
            {
                // For a window, the range runs from the layer start to 200 mm above the window
                // top, clamped to the layer top. For example, start 900 and height 1500 in a 2800
                // layer give 0 to 2600. The width is zoomWidth plus 200, and the facing follows
                // the camera side.
                int dw_height = window.belong.GetDWHeight();
                int start = window.belong.GetDWStartHeight();
                int height = dw_height;
                int min_h = layer_start ;
                int max_h = layer_start + start + height + 200;
                if (max_h >= layer_start + layer)
                {
                    max_h = layer_start + layer;
                }
                //处理窗帘超低
                if (min_h >= (max_h - 50))
                {
                    min_h = (max_h - 50);
                }
                return this.MoveModelDrag_GB_DWPC(m, window.model, Mathf.RoundToInt(window.model.zoomWidth + 200), min_h, max_h,true, window.FindCurvedData());
            }
            //处理橱柜墙贴
            else if(hs_kit != null && hs_kit.mng != null)
            {
                // If a wall manager is found among the kit's parents, the wall path is used.
                // Otherwise the model is treated as a free-standing model and snaps to a surface.
                NewWallPlaneMng wall = hs_kit.mng.FindMngByParents<NewWallPlaneMng>();
                //1.如果是房间里的墙体,按墙体的方式摆放贴附
                if(wall != null)
                {
                    return this.MoveModelDrag_GB_Wall(m, wall);
                }
                else
                {
                    //2.非房间单体模型
                    ClearBendPaths(m);
                    return this.MoveModelDrag_GB_Other(m, mouse_pos);
                }
            }
            else
            {
                ClearBendPaths(m);
                return this.MoveModelDrag_GB_Other(m, mouse_pos);
            }
        }
        else
        {
            ClearBendPaths(m);
            return this.MoveModelDrag_GB_Other(m, mouse_pos);
        }
    }

    /// <summary>
    /// Runs the same placement steps as MoveModelDrag_GB_ChuangLian, taking forward, right, centre
    /// and thickness from model, but passes 0.02 as the last SetBendPaths argument instead of 0.2.
    /// A null model clears bend paths and returns false.
    /// </summary>
    private bool MoveModelDrag_GB_DWPC_(GLDraw.GLDrawObj3DHouseModel m, ModelGroupCtl model, int width_mm, int min_y_mm, int max_y_mm, bool b_forward_by_view, HelperClass.Curved.CurvedData curvedData)
    {
        if(model != null)
        {
            Vector3 forward = model.transform.forward; // 门窗面向方向
            bool b_view_inverse = false;//是否处于背面
            if (b_forward_by_view == true)
            {
                if (GeometryHelper.Angle(forward, camera23D.transform.forward) > 90.0f)
                {
                    b_view_inverse = true;
                }
            }
            if (b_view_inverse == true)
            {
                forward = -forward;
            }

            // Pushes the centre back along the facing by half the target's thickness plus half of
            // m's thickness, converted from millimetres to metres.
            Vector3 pos = model.GetCenterPositon() - forward * (model.zoomThick + m.zoomThick) / 2f / 1000;
            int width = width_mm;
            int high = max_y_mm - min_y_mm;

            m.SetGroupPosition(new Vector3(pos.x, (min_y_mm + high / 2) / 1000f, pos.z));
            Quaternion qr = Quaternion.FromToRotation(m.forward, forward);
            m.Adsorption(pos, Vector3.zero,qr);
            m.ISetZoomWidth(width, false);
            m.ISetZoomHigh(high, false);
            if (curvedData != null)
            {
                Vector3 center = model.GetCenterPositon() - forward * model.zoomThick * 0.5f / 1000f
                    - forward * m.zoomThick * 0.5f / 1000f;
                Vector3 right_dir = model.transform.right;
                if (b_view_inverse == true) {
                    right_dir = -right_dir;
                }
                Vector3 left = center - right_dir * width_mm / 1000f * 0.5f;
                Vector3 right_pos = center + right_dir * width_mm/ 1000f * 0.5f;
                List<Vector3> bone_pos_list = new List<Vector3>() { left, center, right_pos };

                // CurvedLine rewrites the three bone points in place through ref, so start and end
                // are read after this call.
                curvedData.CurvedLine(ref bone_pos_list);
                Vector3 anchor = left;

                Vector3 start = bone_pos_list[0];
                Vector3 end = bone_pos_list[bone_pos_list.Count - 1];
                Vector3 path_dir = GeometryHelper.RotateAngleAxis((end - start).normalized, -90, Vector3.up);
                Vector3 offset = start - anchor;
                Quaternion qr2 = Quaternion.FromToRotation(m.forward, path_dir.normalized);
                m.Adsorption(start, offset, Quaternion.identity);
                m.Adsorption(start, Vector3.zero,  qr2);

                List<Vector2> path = V32Helper.Vector3ToVector2UpDown(bone_pos_list);
                path = GeometryHelper.Zoom(path, 1000f);
                Vector2 p1, p2, forward_dir, right;
                p1 = path[0];
                p2 = path[path.Count - 1];
                forward_dir = (p2 - p1).normalized;
                right = GeometryHelper.Rotate(forward_dir, -90);
                List<Vector2> new_path = new List<Vector2>();
                for (int j = 0; j < path.Count; j++)
                {
                    Vector2 point = path[j];
                    float forward_distance = GeometryHelper.GetDistance(p1, p2, point);
                    if (GeometryHelper.AngleFromTo(forward_dir, (point - p1).normalized) > 180)
                    {
                        forward_distance = -forward_distance;
                    }
                    float right_distance = GeometryHelper.GetDistance(p1, p1 + right * 1000, point);
                    if (GeometryHelper.AngleFromTo(right, (point - p1).normalized) > 180)
                    {
                        right_distance = -right_distance;
                    }
                    new_path.Add(new Vector2(forward_distance, right_distance));
                }

                List<Vector2> series = new_path;
                var x = Vector3Int.right;
                var y = Vector3Int.up;
                var z = Vector3Int.forward;

                for (int series_index = 0; series_index < m.list.Count; series_index++)
                {
                    ModelGroupCtl one_model = m.list[series_index] as ModelGroupCtl;
                    if (one_model != null)
                    {
                        one_model.SetBendPaths(series, x, y, z, 0.02f);
                    }
                }
            }
            else
            {
                ClearBendPaths(m);
            }
            return true;
        }
        ClearBendPaths(m);
        return false;

    }

    /// <summary>
    /// 橱柜贴墙处理额和推拉门窗一样
    /// </summary>
    /// <param name="m"></param>
    /// <param name="wall"></param>
    /// <returns></returns>
    private bool MoveModelDrag_GB_Wall(GLDraw.GLDrawObj3DHouseModel m,NewWallPlaneMng wall)
    {
        // Builds the attach frame from the wall's last path, in millimetres. The width is the path
        // length and the height spans the layer minus 50 mm at each end; for example, layer_start
        // 0 and layer 2800 give 50 to 2750. A thickness of 0 puts the model on the path line
        // itself. A null wall clears bend paths and returns false.
        if(wall != null)
        {
            int layer_start = this.controlmng.mng.GetLayerStartHeight();
            int layer = this.controlmng.mng.GetLayerHeight();
            List<Vector2> mm_path = wall.GetLastPath();
            // The path points are lifted to 3D with 0 as the added coordinate and stay in
            // millimetres.
            List<Vector3> series = V32Helper.Vector2ToVector3UpDown(mm_path,0.0f);
            HelperClass.Curved.CurvedData curvedData = wall.GetCurvedData();
            // A non-null curve from the wall is replaced by one built from the path scaled to
            // metres at height layer_start/1000 with 0.2. A null curve stays null, so the wall
            // takes the unbent branch.
            if(curvedData!=null)
            {
                curvedData = new HelperClass.Curved.CurvedData(GeometryHelper.Zoom(mm_path,0.001f), layer_start / 1000f, 0.2f);
            }
            // An empty path would throw here, because series[0] is read without checking the
            // count.
            Vector3 p0 = series[0];
            // This is the chord direction from the first point to the last, not the tangent at any
            // point on the path.
            Vector3 last_forward = (series[series.Count - 1] - p0).normalized;
            Vector3 target_right = GeometryHelper.RotateAngleAxis(last_forward, -90, Vector3.up).normalized;
            int mm_path_length = Mathf.RoundToInt(GeometryHelper.GetPathLength(mm_path));
            int width_mm = mm_path_length;
            int min_y = layer_start + 50;
            int max_y = layer_start + layer - 50;
            //初始化绘制设备的位置和大小(窗帘窗帽依附与之的绘制模型）
            Vector3 target_center = ((p0 + (p0 + last_forward * mm_path_length)) * 0.5f) / 1000f ;
            // target_right is passed as the facing direction and last_forward as the right
            // direction. The facing does not depend on the view.
            return this.MoveModelDrag_GB_ChuangLian(m, target_right, last_forward, target_center,
                0, width_mm, min_y, max_y,false, curvedData);
        }
        ClearBendPaths(m);
        return false;
    }

    /// <summary>
    /// Passes the target model's transform forward and right, its centre and its thickness rounded
    /// to whole millimetres. A null model clears bend paths and returns false.
    /// </summary>
    private bool MoveModelDrag_GB_DWPC(GLDraw.GLDrawObj3DHouseModel m, ModelGroupCtl model, int width_mm, int min_y_mm, int max_y_mm, bool b_forward_by_view, HelperClass.Curved.CurvedData curvedData)
    {
        if (model != null)
        {
            return this.MoveModelDrag_GB_ChuangLian(m, model.transform.forward, model.transform.right, model.GetCenterPositon(),
                Mathf.RoundToInt(model.zoomThick), width_mm, min_y_mm,
                max_y_mm, b_forward_by_view, curvedData);
        }
        ClearBendPaths(m);
        return false;

    }

    /// <summary>
    /// 窗帘窗帽的处理函数,墙可以也是这样处理
    /// </summary>
    /// <param name="m"></param>
    /// <param name="target_forward">依附的门窗的forward方向</param>
    /// <param name="target_right">依附的门窗的right方向</param>
    /// <param name="target_center_m">依附的门窗的中心点</param>
    /// <param name="target_thick_mm">依附的门窗的厚度</param>
    /// <param name="width_mm">依附的门窗的宽度</param>
    /// <param name="min_y_mm">窗帘最小的纵坐标</param>
    /// <param name="max_y_mm">窗帘最大的纵坐标</param>
    /// <param name="b_forward_by_view">是否通过视角来确定forward的投影方向</param>
    /// <param name="curvedData">结构弧形和方正带来的绘制方式不同,当结构是方正的curvedData为null</param>
    /// <returns></returns>
    private bool MoveModelDrag_GB_ChuangLian(GLDraw.GLDrawObj3DHouseModel m, Vector3 target_forward, Vector3 target_right, Vector3 target_center_m,float target_thick_mm, int width_mm, int min_y_mm, int max_y_mm, bool b_forward_by_view, HelperClass.Curved.CurvedData curvedData)
    {
        // Places m flush in front of a target and returns true for any non-null m. The facing is
        // target_forward, flipped when b_forward_by_view is set and the camera looks more than 90
        // degrees away from it. The group is centred vertically between the bounds, offset from
        // the target by the two half thicknesses, rotated to the facing and resized. With
        // curvedData, the width line is bent and every child group gets the bend path. Without it,
        // old bends are cleared.
        if (m == null)
        {
            return false;
        }
        Vector3 forward = target_forward.normalized; // 门窗面向方向
        bool b_view_inverse = false;//是否处于背面
        if (b_forward_by_view == true)
        {
            if (GeometryHelper.Angle(forward, camera23D.transform.forward) > 90.0f)
            {
                b_view_inverse = true;
            }
        }
        if (b_view_inverse == true)
        {
            forward = -forward;
        }

        //target_thick_mm为依附的模型的厚度,主要是墙的厚度
        Vector3 pos = target_center_m - forward * (target_thick_mm + m.zoomThick) / 2f / 1000;
        int width = width_mm;
        // The height is the bound span; the window case above gives 2600.
        int high = max_y_mm - min_y_mm;

        // The vertical centre is min_y plus half the height. For example, 800 and 1500 give (800 +
        // 750) / 1000 = 1.55 m. Integer division drops the half millimetre for odd heights.
        m.SetGroupPosition(new Vector3(pos.x, (min_y_mm + high / 2) / 1000f, pos.z));
        Quaternion qr = Quaternion.FromToRotation(m.forward, forward);
        m.Adsorption(pos, Vector3.zero, qr);
        m.ISetZoomWidth(width, false);
        m.ISetZoomHigh(high, false);
        if (curvedData != null)
        {
            // This is the same offset point as pos, but it is rebuilt without the group's new y.
            Vector3 center = target_center_m - forward * target_thick_mm * 0.5f / 1000f
                - forward * m.zoomThick * 0.5f / 1000f;
            Vector3 right_dir = target_right;
            if (b_view_inverse == true)
            {
                right_dir = -right_dir;
            }
            // Three bone points span the width across the centre. A width of 2000 mm puts left and
            // right 1 m either side of the centre along right_dir.
            Vector3 left = center - right_dir * width_mm / 1000f * 0.5f;
            Vector3 right_pos = center + right_dir * width_mm / 1000f * 0.5f;
            List<Vector3> bone_pos_list = new List<Vector3>() { left, center, right_pos };

            curvedData.CurvedLine(ref bone_pos_list);
            Vector3 anchor = left;

            Vector3 start = bone_pos_list[0];
            Vector3 end = bone_pos_list[bone_pos_list.Count - 1];
            // The chord from the first bent point to the last is turned -90 degrees about up, and
            // m is turned to face that direction.
            Vector3 path_dir = GeometryHelper.RotateAngleAxis((end - start).normalized, -90, Vector3.up);
            Vector3 offset = start - anchor;
            Quaternion qr2 = Quaternion.FromToRotation(m.forward, path_dir.normalized);
            // The first call applies the offset from the unbent left point to the bent start
            // without rotation. The second call then rotates about start, so this order is kept.
            m.Adsorption(start, offset, Quaternion.identity);
            m.Adsorption(start, Vector3.zero, qr2);

            //初始化绘制设备的位置和大小(窗帘窗帽依附与之的绘制模型）
            List<Vector2> path = V32Helper.Vector3ToVector2UpDown(bone_pos_list);
            // The bent points are projected to 2D and scaled by 1000 to millimetres before the
            // bend path is built.
            path = GeometryHelper.Zoom(path, 1000f);
            Vector2 p1, p2, forward_dir, right;
            p1 = path[0];
            p2 = path[path.Count - 1];
            forward_dir = (p2 - p1).normalized;
            right = GeometryHelper.Rotate(forward_dir, -90);
            List<Vector2> new_path = new List<Vector2>();
            // Each point becomes a pair of signed GetDistance values relative to p1. The first is
            // measured against the chord p1–p2, and the second against the line from p1 to p1 +
            // right * 1000. Each sign flips when AngleFromTo reports more than 180 degrees.
            for (int j = 0; j < path.Count; j++)
            {
                Vector2 point = path[j];
                float forward_distance = GeometryHelper.GetDistance(p1, p2, point);
                if (GeometryHelper.AngleFromTo(forward_dir, (point - p1).normalized) > 180)
                {
                    forward_distance = -forward_distance;
                }
                float right_distance = GeometryHelper.GetDistance(p1, p1 + right * 1000, point);
                if (GeometryHelper.AngleFromTo(right, (point - p1).normalized) > 180)
                {
                    right_distance = -right_distance;
                }
                new_path.Add(new Vector2(forward_distance, right_distance));
            }

            List<Vector2> series = new_path;
            var x = Vector3Int.right;
            var y = Vector3Int.up;
            var z = Vector3Int.forward;

            // Every child that is a ModelGroupCtl gets the same series and axes. Other children
            // are skipped.
            for (int series_index = 0; series_index < m.list.Count; series_index++)
            {
                ModelGroupCtl one_model = m.list[series_index] as ModelGroupCtl;
                if (one_model != null)
                {
                    one_model.SetBendPaths(series, x, y, z, 0.2f);
                }
            }
        }
        else
        {
            // For straight targets, this removes bends left by an earlier curved placement.
            ClearBendPaths(m);
        }
        return true;
    }

    /// <summary>
    /// Resets bending by passing a null series to SetBendPaths on every ModelGroupCtl child. A null
    /// model or list does nothing.
    /// </summary>
    private void ClearBendPaths(GLDraw.GLDrawObj3DHouseModel m)
    {
        if(m ==null || m.list == null)
        { return; }
        List<Vector2> series = null;
        var x = Vector3Int.right;
        var y = Vector3Int.up;
        var z = Vector3Int.forward;

        for (int series_index = 0; series_index < m.list.Count; series_index++)
        {
            ModelGroupCtl one_model = m.list[series_index] as ModelGroupCtl;
            if (one_model != null)
            {
                one_model.SetBendPaths(series, x, y, z, 0.02f);
            }
        }
    }

    /// <summary>
    /// Snaps m to the nearest surface near the cursor. The mouse ray is cast against the House
    /// mask, and the start point is moved 0.01 units off the hit along its normal. Rays are then
    /// cast along m's forward, back, right and left, and the closest hit is kept. The group moves
    /// to that point and turns so its forward faces into the surface. CheckLast_QHZYSX runs only
    /// after a snap.
    /// </summary>
    private bool MoveModelDrag_GB_Other(GLDraw.GLDrawObj3DHouseModel m, Vector3 mouse_pos)
    {
        bool ret = false;

        /*******************
         * 鼠标位置起始射线到检查到的面上
         * *****************/
        Ray ray_mouse = camera23D.ScreenPointToRay(mouse_pos);
        RaycastHit hit;
        LayerMask mask = this.GetLayerOnMoveModel();
        if (Physics.Raycast(ray_mouse, out hit, 1000, mask))
        {
            Vector3 hit_start = hit.point + hit.normal * 0.01f;
            //最近射线碰撞检测
            RaycastHit hitForward;
            RaycastHit hitBack;
            RaycastHit hitRight;
            RaycastHit hitLeft;
            // Starting from MaxValue means the first side hit is always accepted. ret stays false
            // when all four side rays miss, even if the mouse ray hit.
            float min_distance = float.MaxValue;
            Vector3 min_hit_point = Vector3.zero;
            Vector3 min_hit_normal = Vector3.zero;
            if (Physics.Raycast(hit_start, m.forward, out hitForward, 1000, mask))
            {
                // The strict comparison keeps the earlier direction on a tie, in the order
                // forward, back, right, left.
                if(min_distance > hitForward.distance)
                {
                    min_distance = hitForward.distance;
                    min_hit_point = hitForward.point;
                    min_hit_normal = hitForward.normal;
                    ret = true;
                }
            }

            if (Physics.Raycast(hit_start, -m.forward, out hitBack, 1000, mask))
            {
                if (min_distance > hitBack.distance)
                {
                    min_distance = hitBack.distance;
                    min_hit_point = hitBack.point;
                    min_hit_normal = hitBack.normal;
                    ret = true;
                }
            }

            if (Physics.Raycast(hit_start, m.right, out hitRight, 1000, mask))
            {
                if (min_distance > hitRight.distance)
                {
                    
                    min_distance = hitRight.distance;
                    min_hit_point = hitRight.point;
                    min_hit_normal = hitRight.normal;
                    ret = true;
                }
            }

            if (Physics.Raycast(hit_start, -m.right, out hitLeft, 1000, mask))
            {
                if (min_distance > hitLeft.distance)
                {
                    min_distance = hitLeft.distance;
                    min_hit_point = hitLeft.point;
                    min_hit_normal = hitLeft.normal;
                    ret = true;
                }
            }

            if (ret == true)
            {
                /*******************
                 * 射线碰撞检测到自动吸附
                 * *****************/
                m.SetGroupPosition(min_hit_point);
                // Rotates m's forward onto the reversed surface normal, so the model's front
                // points into the surface.
                Quaternion qr = Quaternion.FromToRotation(m.forward, -min_hit_normal);
                Vector3 rotate_center = min_hit_point;
                Vector3 offset = rotate_center - m.anchor_type;
                m.Adsorption(rotate_center, offset, qr);
            }
        }

        if(ret == true)
        {
            this.CheckLast_QHZYSX(m);
        }
        return ret;
    }

    /// <summary>
    /// The release handler returns true for any non-null model and does no further work.
    /// </summary>
    private bool MoveModelDragUp_GB(GLDraw.GLDrawObj3DHouseModel m)
    {
        if(m == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The _WK drag reuses the _LD handler. Its release handler below only checks for null.
    /// </summary>
    private bool MoveModelDrag_WK(GLDraw.GLDrawObj3DHouseModel m, Vector3 mouse_pos)
    {
        return this.MoveModelDrag_LD(m, mouse_pos);
    }

    private bool MoveModelDragUp_WK(GLDraw.GLDrawObj3DHouseModel m)
    {
        if(m == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 得到移动轴的移动距离
    /// </summary>
    /// <param name="axis_start">移动轴出发的点,需要转世界坐标</param>
    /// <param name="move_axis">需要移动的轴</param>
    /// <param name="other_axis1">其余轴1</param>
    /// <param name="other_axis2">其余轴2</param>
    /// <param name="last_d">返回的值</param>
    /// <returns>返回的值</returns>
    private bool GetMoveAxisPoint( Vector3 axis_start, Vector3 move_axis,Vector3 other_axis1,Vector3 other_axis2,int prve_plane,ref float last_d)
    {
        // Finds the signed distance of the cursor along move_axis from axis_start, in millimetres.
        // The mouse ray is intersected with a plane through axis_start whose normal is one of the
        // other axes, and the hit's signed distance is taken from the plane with normal move_axis.
        // The chosen plane is stored in this.prve_plane so later drags reuse the choice made at
        // Down. If there is no intersection, it returns false and leaves last_d unchanged.
        Vector3 mouse_pos = Input.mousePosition;
        Vector3 start_pos = camera23D.transform.position * 1000f;
        Vector3 dir_mouse = ScreenPoint3ToWorldPoint3MM(new Vector3(mouse_pos.x, mouse_pos.y, 1f)) - start_pos;

        if(prve_plane == -1)
        {
            // Picks the plane whose normal, of either sign, is closest in angle to the reversed
            // view ray. For example, 10 degrees to other_axis1 against 60 degrees to other_axis2
            // picks plane 1. A tie picks plane 2.
            float min_1_angle = Mathf.Min(GeometryHelper.Angle(-dir_mouse, other_axis1), GeometryHelper.Angle(-dir_mouse, -other_axis1));
            float min_2_angle = Mathf.Min(GeometryHelper.Angle(-dir_mouse, other_axis2), GeometryHelper.Angle(-dir_mouse, -other_axis2));
            if(min_1_angle < min_2_angle)
            {
                prve_plane = 1;
            }
            else
            {
                prve_plane = 2;
            }
        }
        this.prve_plane = prve_plane;

        //选择平面轴1
        if (this.prve_plane == 1)
        {
            Vector3 pos1 = Vector3.zero;
            if (GeometryHelper.CalPlaneLineIntersectPoint(other_axis1, axis_start, dir_mouse, start_pos, ref pos1))
            {
                last_d = GeometryHelper.GetPlaneToPointDestance(move_axis, axis_start, pos1);
                Vector3 dir_pos = pos1 - axis_start;
                // The distance is negated when the hit lies more than 90 degrees from move_axis,
                // that is, behind axis_start along the axis.
                if((GeometryHelper.Angle(dir_pos.normalized, move_axis) > 90))
                {
                    last_d  =last_d  *-1;
                }
            }
            else
            {
                return false;
            }
        }
        //选择平面轴2
        else if (this.prve_plane == 2)
        {
            Vector3 pos1 = Vector3.zero;
            if (GeometryHelper.CalPlaneLineIntersectPoint(other_axis2, axis_start, dir_mouse, start_pos, ref pos1))
            {
                last_d = GeometryHelper.GetPlaneToPointDestance(move_axis, axis_start, pos1);
                if ((GeometryHelper.Angle((pos1-axis_start).normalized, move_axis) > 90))
                {
                    last_d = last_d * -1;
                }
            }
            else
            {
                return false;
            }
        }
        // A stored prve_plane other than 1 or 2 also returns true, without setting last_d.
        return true;
    }

    //移动Label信息，以关闭时不显示距离为准
    public Vector3? move_lable1 { get; private set; } = null;
    /// <summary>
    /// This is the label end point in millimetres, set on each drag to a start label shifted by the
    /// drag offset.
    /// </summary>
    public Vector3? move_lable2 { get; private set; } = null;
    /// <summary>
    /// The label start point on the opposite face, used when the drag runs against the axis.
    /// </summary>
    public Vector3? move_lable1_r { get; private set; } = null;

    //箭头是否反向
    //当拖动方向与箭头方向之前的夹角未超过90度时，为反向，反之
    //为正向
    public bool b_move_reverse { get; private set; } = false;

    private void OnMoveModelXYZDown(Vector3 pos, Vector3 dir1, Vector3 dir2, Vector3 dir3)
    {
        // Passing -1 forces a new plane choice. The anchor in metres is scaled to millimetres.
        GLDraw.GLDrawObj3DHouseModel m = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
        if (m == null) { return; }
        float last_d = 0;
        if (GetMoveAxisPoint(pos * 1000, dir1, dir2, dir3, -1, ref last_d))
        {
            //碰到点实际上为移动的点跟移动轴方向的最近点
            mouse_down_ray_pos = pos*1000 + dir1 * last_d;
        }
        //刚开始为射线交点位置
        mouse_down_target_position = m.anchor_type;
    }

    private void OnMoveModelXYZDrag(Vector3 pos, Vector3 dir1, Vector3 dir2, Vector3 dir3)
    {
        // Moves the model along dir1 by the cursor's offset from the Down point, starting from the
        // anchor stored at Down, so repeated drags do not accumulate.
        GLDraw.GLDrawObj3DHouseModel m = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
        if (m == null) { return; }
        float last_d = 0;
        if (!GetMoveAxisPoint(pos*1000, dir1, dir2, dir3, this.prve_plane, ref last_d))
        { return; }
        // The axis distance is snapped to 10 mm. For example, 1234.6 rounds to 1235 and then
        // becomes 1230 through integer division.
        int ild = Mathf.RoundToInt(last_d);
        ild = ild / 10 * 10;
        Vector3 to = pos * 1000 + dir1 * ild - mouse_down_ray_pos;
        int magnitude = Mathf.RoundToInt(to.magnitude);
        // The total offset is floored to 10 mm steps and capped at 100000 mm, then converted to
        // metres below.
        magnitude = magnitude / 10 * 10;
        if(magnitude > 100000)
        {
            magnitude = 100000;
        }
        // A zero offset normalizes to zero, so the model stays at its Down position.
        to = to.normalized * magnitude;
        to /= 1000;
        float angle = GeometryHelper.Angle(dir1.normalized, to.normalized);
        // Reverse means the offset points more than 90 degrees from the axis, so the label is
        // measured from the opposite face.
        this.b_move_reverse = angle > 90f;
        m.SetGroupPosition(mouse_down_target_position + to);

        if (this.b_move_reverse == true)
        {
            // to is scaled back to millimetres to match the label points.
            this.move_lable2 = this.move_lable1_r + to * 1000;
        }
        else
        {
            this.move_lable2 = this.move_lable1 + to * 1000;
        }
    }

    //移动X
    private void OnMoveModelXDownOne()
    {
        GLDraw.GLDrawObj3DHouseModel m = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
        if (m == null) { return; }
        // The labels start on the two faces of the bounds along right, half the width either side
        // of the centre in millimetres. The planes used for picking are the forward and up planes.
        this.move_lable1 = m.bounds.CenterMM() - m.right * m.zoomWidth * 0.5f;
        this.move_lable1_r = m.bounds.CenterMM() + m.right * m.zoomWidth * 0.5f;
        this.OnMoveModelXYZDown(m.anchor_type, m.right, m.forward, m.up);
    }
    private void OnMoveModelXDragOne()
    {
        GLDraw.GLDrawObj3DHouseModel m = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
        if (m == null) { return; }
        this.OnMoveModelXYZDrag(m.anchor_type, m.right, m.forward, m.up);
    }
    private void OnMoveModelXUpOne()
    {
        // Ends the move by returning to the free state and running the release logic. It clears
        // the labels so no distance is shown, then reports the change through OnChangeData.
        this.SetState(Scene3DState.free);
        GLDraw.GLDrawObj3DHouseModel m = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
        if (m != null)
        {
            this.MoveModelDragUp(m);
        }
        this.move_lable1 = null;
        this.move_lable2 = null;
        this.move_lable1_r = null;
        controlmng.OnChangeData(false, false, true);
    }

    //移动Y
    private void OnMoveModelYDownOne()
    {
        GLDraw.GLDrawObj3DHouseModel m = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
        if (m == null) { return; }
        // Same as X, but along up with half the height. The picking planes are right and forward.
        this.move_lable1 = m.bounds.CenterMM() - m.up * m.zoomHigh * 0.5f;
        this.move_lable1_r = m.bounds.CenterMM() + m.up * m.zoomHigh * 0.5f;
        this.OnMoveModelXYZDown(m.anchor_type, m.up, m.right, m.forward);
    }
    private void OnMoveModelYDragOne()
    {
        GLDraw.GLDrawObj3DHouseModel m = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
        if (m == null) { return; }
        this.OnMoveModelXYZDrag(m.anchor_type, m.up, m.right, m.forward);
    }
    private void OnMoveModelYUpOne()
    {
        this.SetState(Scene3DState.free);
        GLDraw.GLDrawObj3DHouseModel m = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
        if (m != null)
        {
            this.MoveModelDragUp(m);
        }
        this.move_lable1 = null;
        this.move_lable2 = null;
        this.move_lable1_r = null;
        controlmng.OnChangeData(false, false, true);
    }

    //移动Z
    private void OnMoveModelZDownOne()
    {
        GLDraw.GLDrawObj3DHouseModel m = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
        if (m == null) { return; }
        // Same as X, but along forward with half the thickness. The picking planes are up and
        // right.
        this.move_lable1 = m.bounds.CenterMM() - m.forward * m.zoomThick * 0.5f;
        this.move_lable1_r = m.bounds.CenterMM() + m.forward * m.zoomThick * 0.5f;
        this.OnMoveModelXYZDown(m.anchor_type, m.forward, m.up, m.right);
    }
    private void OnMoveModelZDragOne()
    {
        GLDraw.GLDrawObj3DHouseModel m = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
        if (m == null) { return; }
        this.OnMoveModelXYZDrag(m.anchor_type, m.forward, m.up, m.right);
    }
    private void OnMoveModelZUpOne()
    {
        this.SetState(Scene3DState.free);
        GLDraw.GLDrawObj3DHouseModel m = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
        // Unlike the X and Y handlers, a null target returns here, before the labels are cleared
        // and OnChangeData is called.
        if (m == null) { return; }
        this.MoveModelDragUp(m);
        this.move_lable1 = null;
        this.move_lable2 = null;
        this.move_lable1_r = null;
        controlmng.OnChangeData(false, false, true);
    }

    //缩放X
    private void OnZoomModelXDownOne()
    {

    }
    private void OnZoomModelXDragOne()
    {

    }
    private void OnZoomModelXUpOne()
    {

    }

    //缩放Y
    private void OnZoomModelYDownOne()
    {

    }
    private void OnZoomModelYDragOne()
    {

    }
    private void OnZoomModelYUpOne()
    {

    }

    //缩放Z
    private void OnZoomModelZDownOne()
    {

    }
    private void OnZoomModelZDragOne()
    {

    }
    private void OnZoomModelZUpOne()
    {

    }

    //旋转
    private void RotateXYZModelDown(Vector3 anchor, Vector3 axis)
    {
        // Records where the mouse ray crosses the plane through anchor with normal axis as
        // mouse_down_ray_pos. start_pos and dir_mouse are in millimetres, and anchor is used as
        // given. Without an intersection, the previous value is kept.
        if (!(ctrl_target is GLDraw.GLDrawObj3DHouseModel)) { return; }
        Vector2 mousepos = Input.mousePosition;
        Vector3 start_pos = camera23D.transform.position * 1000f;
        Vector3 dir_mouse = ScreenPoint3ToWorldPoint3MM(new Vector3(mousepos.x, mousepos.y, 1f)) - start_pos;
        Vector3 pos1 = Vector3.zero;
        if (GeometryHelper.CalPlaneLineIntersectPoint(axis, anchor, dir_mouse, start_pos, ref pos1))
        {
            mouse_down_ray_pos = pos1;
        }
    }
}
