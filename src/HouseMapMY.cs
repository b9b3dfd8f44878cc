/*
 * Builds and draws a circular minimap of the house near the top-left of the editor camera's view.
 * RefreshDrawObjs rebuilds one draw object per room and per door/window on each wall, and
 * re-points the stored click and hover selections at the matching new objects. Each Update first
 * lays out the minimap square on a plane small_map_dis ahead of the camera and measures the
 * house's 2D bounds. It then hands every draw object ToSmallMapRectPoints, which maps plan
 * coordinates into that square. Ray checks against room objects drive hover, click (which tweens
 * the camera over the room) and the camera-inside-room selection.
 */
using DG.Tweening;
using GLDraw;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HouseMapMY
{
    private HouseEditorControlMng controlmng;
    private HouseEditorControlMY con;

    /// <summary>
    /// Scale applied to the minimap's horizontal half extent; Update stores it and InitSmallMapRect
    /// reads it, where size_hw is size_h times this.
    /// </summary>
    private float bl_screen = 1f;
    /// <summary>
    /// Minimap layout in the _mm space, recomputed on every Update by InitSmallMapRect; the axes
    /// copy the camera's, so the map always faces it.
    /// </summary>
    private Vector3 small_map_center_mm = Vector3.zero;
    private Vector3 small_map_leftup_mm = Vector3.zero;
    private Vector3 small_map_forward = Vector3.forward;
    private Vector3 small_map_right = Vector3.right;
    private Vector3 small_map_up = Vector3.up;


    /// <summary>
    /// Serves both as the factor that scales transform positions into the _mm space (positions are
    /// multiplied by it and results divided by it) and as the distance of the minimap plane in
    /// front of the camera.
    /// </summary>
    private const float small_map_dis = 1000f;
    /// <summary>
    /// Fraction of the smaller full view extent used as the side of the minimap square.
    /// </summary>
    private const float small_map_size_bl = 0.4f;

    /// <summary>
    /// Radii derived from the square side e: background 0.95e (drawn at half, so 0.475e), house
    /// extent 0.7e, camera marker 0.25e.
    /// </summary>
    private float small_map_r_bg_mm = 0f;
    private float small_map_r_house_mm = 0f;
    private float small_map_r_camera_mm = 0f;

    /// <summary>
    /// Aspect factors for the house drawing: the longer side of the bounding box gets 1 and the
    /// shorter gets its ratio, so the plan keeps its proportions.
    /// </summary>
    private float bl_width = 1f;
    private float bl_height = 1f;
    /// <summary>
    /// House bounding box in plan coordinates, with old_x and old_y its width and height;
    /// InitHouseBounds caches it and every projection reuses it until the next Update.
    /// </summary>
    private float old_minx = 0f;
    private float old_maxx = 0f;
    private float old_miny = 0f;
    private float old_maxy = 0f;
    private float old_x = 0f;
    private float old_y = 0f;

    /// <summary>
    /// Scratch lists shared by the draw methods; each method clears them first, so their contents
    /// last only until the next draw call.
    /// </summary>
    private List<Vector2> small_map_temp_mm;
    private List<Vector3> small_map_temp_vs_mm;
    private List<int> small_map_temp_ts;

    public List<GLDrawObjMYHouseMapRoom> gl_map_rooms { get; protected set; }
    public List<GLDrawObjMYHouseMapMKS> gl_map_mkss { get; protected set; }

    /// <summary>
    /// Current selections; they survive a rebuild because RefreshDrawObjs swaps in the matching new
    /// object.
    /// </summary>
    public GLDrawObj3D gl_curent_map_click { get; protected set; }
    public GLDrawObj3D gl_curent_map_hover { get; protected set; }


    public HouseMapMY(HouseEditorControlMng controlmng, HouseEditorControlMY con)
    {
        this.controlmng = controlmng;
        this.con = con;
    }

    /// <summary>
    /// Rebuilds rooms, then doors/windows; both passes try to re-point the stored click and hover
    /// selections.
    /// </summary>
    public void RefreshDrawObjs()
    {
        RefreshDrawTopMapRooms();
        RefreshDrawTopMapMKSs();
    }

    private void RefreshDrawTopMapRooms()
    {
        // The list is cleared and reused rather than replaced, so callers holding it through the
        // getter see the rebuilt contents.
        if (gl_map_rooms == null)
        {
            gl_map_rooms = new List<GLDrawObjMYHouseMapRoom>();
        }
        else { gl_map_rooms.Clear(); }

        // The list stays empty when there is no manager or room list.
        if (controlmng == null || controlmng.mng == null) { return; }
        List<NewRoomMng> rooms = controlmng.mng.GetRooms();
        if (rooms == null) { return; }

        for (int i = 0; i < rooms.Count; i++)
        {
            NewRoomMng target = rooms[i];
            if (target == null) { continue; }

            GLDrawObjMYHouseMapRoom newdraw = new GLDrawObjMYHouseMapRoom(con, target);
            gl_map_rooms.Add(newdraw);

            // At this point gl_curent_map_click still references the object from before the
            // rebuild, so matching by primitives moves the selection to its replacement.
            FindCurentClickObj(newdraw);
            FindCurentHoverObj(newdraw);
        }
    }

    private void RefreshDrawTopMapMKSs()
    {
        if (gl_map_mkss == null)
        {
            gl_map_mkss = new List<GLDrawObjMYHouseMapMKS>();
        }
        else { gl_map_mkss.Clear(); }

        if (controlmng == null || controlmng.mng == null) { return; }
        List<NewWallMng> walls = controlmng.mng.GetWalls();
        if (walls == null) { return; }

        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng wall = walls[i];
            if (wall == null) { continue; }
            // Each wall contributes one draw object per non-null door/window it owns.
            List<NewDoorWindowMng> dwmngs = wall.GetDWMngs();
            if (dwmngs != null)
            {
                for (int j = 0; j < dwmngs.Count; j++)
                {
                    NewDoorWindowMng target = dwmngs[j];
                    if (target == null) { continue; }

                    GLDrawObjMYHouseMapMKS newdraw = new GLDrawObjMYHouseMapMKS(con, target);
                    gl_map_mkss.Add(newdraw);

                    FindCurentClickObj(newdraw);
                    FindCurentHoverObj(newdraw);
                }
            }
        }
    }

    private void FindCurentClickObj(GLDrawObj3D target)
    {
        // With no previous selection nothing is restored; a target whose GetPrtObjs passes
        // GeometryHelper.CheckContains against the selected object's primitives becomes the new
        // selection.
        if (target == null || gl_curent_map_click == null) { return; }
        if (GeometryHelper.CheckContains(target.GetPrtObjs(), gl_curent_map_click.GetPrtObjs(), true, true))
        {
            gl_curent_map_click = target;
        }
    }

    private void FindCurentHoverObj(GLDrawObj3D target)
    {
        if (target == null || gl_curent_map_hover == null) { return; }
        if (GeometryHelper.CheckContains(target.GetPrtObjs(), gl_curent_map_hover.GetPrtObjs(), true, true))
        {
            gl_curent_map_hover = target;
        }
    }

    public void ClearCurentMapClick()
    {
        gl_curent_map_click = null;
    }

    /// <summary>
    /// Tests rooms in list order and acts on the first one the mouse ray hits. If that room's label
    /// position resolves, action(true) fires and the camera tweens there over 0.5 s. On completion
    /// the move is recorded with the rotation captured before the tween, then action(false) fires.
    /// The hit room is returned even when no move happens; the method returns null when nothing is
    /// hit.
    /// </summary>
    public GLDrawObj3D CheckRayObjClick(System.Action<bool> action)
    {
        if (gl_map_rooms != null)
        {
            for (int i = 0; i < gl_map_rooms.Count; i++)
            {
                GLDrawObjMYHouseMapRoom newdraw = gl_map_rooms[i];
                if (newdraw == null || newdraw.mng == null) { continue; }
                if (CheckRayObj(newdraw))
                {
                    Vector3? pos = GetRayGLWorldPos(newdraw.mng);
                    if (pos != null)
                    {
                        // Captured before the tween starts, so the recorded update pairs the new
                        // position with the pre-move rotation.
                        Quaternion old_rotation = this.con.transform.rotation;
                        action?.Invoke(true);
                        con.transform.DOMove(pos.Value, 0.5f)
                            .OnComplete(() =>
                            {
                                con.FunActionCmd_House_RecordUpdateCameraTran(pos.Value, old_rotation);

                                action?.Invoke(false);
                            });
                    }
                    return newdraw;
                }
            }
        }
        return null;
    }

    public void CheckRayObjHover()
    {
        // Cleared first, so the hover is null whenever no room is under the mouse; only rooms are
        // tested, so doors/windows never become hovered.
        gl_curent_map_hover = null;
        if (gl_map_rooms != null)
        {
            for (int i = 0; i < gl_map_rooms.Count; i++)
            {
                GLDrawObjMYHouseMapRoom newdraw = gl_map_rooms[i];
                if (newdraw == null) { continue; }
                if (CheckRayObj(newdraw))
                {
                    gl_curent_map_hover = newdraw;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Selects the room whose polygon contains the camera's plan position, scaled by small_map_dis
    /// into the units of GetRoomPolygon. The first containing room wins, and the selection is null
    /// if no room contains it.
    /// </summary>
    public void CheckRayObjIn()
    {
        gl_curent_map_click = null;
        if (gl_map_rooms != null)
        {
            Vector2 camera_position =
                V32Helper.Vector3ToVector2UpDown(con.transform.position * small_map_dis);
            for (int i = 0; i < gl_map_rooms.Count; i++)
            {
                GLDrawObjMYHouseMapRoom newdraw = gl_map_rooms[i];
                if (newdraw == null || newdraw.mng == null) { continue; }

                List<Vector2> polygon = newdraw.mng.GetRoomPolygon();
                if (polygon != null)
                {
                    if (GeometryHelper.CheckInPolygon(polygon, camera_position, 1f))
                    {
                        gl_curent_map_click = newdraw;
                        return;
                    }
                }
            }
        }
    }

    private bool CheckRayObj(GLDrawObj3D newdraw)
    {
        if (newdraw == null) { return false; }
        if (newdraw.rayobj == null) { return false; }

        // CheckRay3D takes the distance by ref; only the hit flag is used here.
        float dis = float.MaxValue;
        return newdraw.rayobj.CheckRay3D(con, Input.mousePosition, ref dis);
    }

    private Vector3? GetRayGLWorldPos(NewRoomMng mng)
    {
        if (mng == null) { return null; }

        // Fallback height of 1200 in the _mm space when there is no camera controller.
        float y = 1200;
        if (con != null)
        {
            y = con.transform.position.y * small_map_dis;
        }
        // Places the target on the room's label point at the camera's current height, then divides
        // by small_map_dis back to transform units. Example: camera y 1.6 gives 1600 here and y
        // 1.6 in the result, so the camera only moves horizontally.
        return V32Helper.Vector2ToVector3UpDown(mng.GetLablePosMM(), y) / small_map_dis;
    }

    /// <summary>
    /// Layout and bounds must be recomputed before the draw objects update, because
    /// ToSmallMapRectPoints reads the fields they set.
    /// </summary>
    public void Update(float bl_screen)
    {
        this.bl_screen = bl_screen;
        InitSmallMapRect();
        InitHouseBounds();

        if (gl_map_rooms != null)
        {
            for (int i = 0; i < gl_map_rooms.Count; i++)
            {
                GLDrawObjMYHouseMapRoom newdraw = gl_map_rooms[i];
                newdraw?.Update(ToSmallMapRectPoints);
            }
        }

        if (gl_map_mkss != null)
        {
            for (int i = 0; i < gl_map_mkss.Count; i++)
            {
                GLDrawObjMYHouseMapMKS newdraw = gl_map_mkss[i];
                newdraw?.Update(ToSmallMapRectPoints);
            }
        }
    }

    private void InitSmallMapRect()
    {
        if (con == null) { return; }

        // Half the view height at distance small_map_dis, from GetFOV in degrees; size_w is twice
        // that.
        float size_h = Mathf.Tan(con.GetFOV() * 0.5f * Mathf.PI / 180) * small_map_dis;
        float size_w = size_h * 2;

        // size_h scaled by bl_screen; used below as the leftward offset to the view edge, and
        // doubled for the full width.
        float size_hw = size_h * bl_screen;
        float size_ww = size_hw * 2;

        small_map_forward = con.transform.forward;
        small_map_up = con.transform.up;
        small_map_right = con.transform.right;

        Vector3 camera_pos_mm = con.transform.position * small_map_dis;
        // Side of the square minimap: 0.4 of the smaller of the two full extents. Example: FOV 60
        // gives size_h about 577; with bl_screen 1.78, size_ww is about 2054 and size_w 1154, so e
        // is about 462.
        float e = Mathf.Min(size_ww, size_w) * small_map_size_bl;

        // Starts at the point small_map_dis ahead of the camera, moves left by size_hw and up by
        // size_h to the view plane's top-left corner, then down by e, giving the square's
        // bottom-left corner.
        Vector3 left_down = camera_pos_mm + (small_map_forward * small_map_dis - small_map_right * size_hw + small_map_up * size_h) - small_map_up * e;

        Vector3 left_up = left_down + small_map_up * e;
        Vector3 right_up = left_up + small_map_right * e;
        Vector3 right_down = right_up - small_map_up * e;

        small_map_r_bg_mm = e * 0.95f;
        small_map_r_house_mm = e * 0.7f;
        small_map_center_mm = (left_down + right_up) * 0.5f;

        small_map_r_camera_mm = e * 0.25f;
        // Anchor 90% of the way from the bottom-right corner to the top-left one, i.e. 0.05e in
        // from the left and top edges; house projections grow right and down from here.
        small_map_leftup_mm = right_down + (left_up - right_down) * 0.9f;
    }

    private void InitHouseBounds()
    {
        if (controlmng == null || controlmng.mng == null) { return; }

        if (small_map_temp_mm == null)
        {
            small_map_temp_mm = new List<Vector2>();
        }
        else
        {
            small_map_temp_mm.Clear();
        }

        List<NewRoomMng> rooms = controlmng.mng.GetRooms();
        if (rooms != null)
        {
            for (int i = 0; i < rooms.Count; i++)
            {
                NewRoomMng room = rooms[i];
                if (room == null) { continue; }
                List<Vector2> room_ps = room.GetRoomPolygon();
                if (room_ps != null)
                {
                    small_map_temp_mm.AddRange(room_ps);
                }
            }
        }

        List<NewWallMng> walls = controlmng.mng.GetWalls();
        if (walls != null)
        {
            for (int i = 0; i < walls.Count; i++)
            {
                NewWallMng wall = walls[i];
                if (wall == null) { continue; }
                Dictionary<List<Vector2>, List<List<Vector2>>> wall_dic = wall.FindPolygonsDic();
                if (wall_dic != null)
                {
                    foreach (var item in wall_dic)
                    {
                        if (item.Key == null) { continue; }
                        small_map_temp_mm.AddRange(item.Key);
                    }
                }
            }
        }

        // With fewer than three points, the previous bounds and aspect factors stay untouched.
        if (small_map_temp_mm.Count < 3) { return; }

        old_minx = small_map_temp_mm.Min(v => v.x);
        old_maxx = small_map_temp_mm.Max(v => v.x);

        old_miny = small_map_temp_mm.Min(v => v.y);
        old_maxy = small_map_temp_mm.Max(v => v.y);

        old_x = old_maxx - old_minx;
        old_y = old_maxy - old_miny;

        // Example: width 8000 and height 4000 give bl_width 1 and bl_height 0.5. When width equals
        // height neither branch runs, and the factors keep their previous values.
        if (old_x < old_y)
        {
            bl_height = 1;
            bl_width = old_x / old_y;
        }
        else if (old_x > old_y)
        {
            bl_width = 1;
            bl_height = old_y / old_x;
        }

        // The points are only needed for the bounds, so the scratch list is emptied.
        small_map_temp_mm.Clear();
    }

    /// <summary>
    /// Passed as the projection callback to each draw object's Update and bound to the bounds
    /// cached in this Update.
    /// </summary>
    private List<Vector3> ToSmallMapRectPoints(List<Vector2> target_vs_mm)
    {
        return ToSmallMapRectPoints(target_vs_mm, old_minx, old_maxx, old_miny, old_maxy, old_x, old_y);
    }

    private List<Vector3> ToSmallMapRectPoints(List<Vector2> target_vs_mm,
        float old_minx, float old_maxx, float old_miny, float old_maxy, float old_x, float old_y)
    {
        // Returns null, not an empty list, for null or empty input.
        if (target_vs_mm == null || target_vs_mm.Count == 0) { return null; }
        List<Vector3> result = new List<Vector3>();
        for (int i = 0; i < target_vs_mm.Count; i++)
        {
            Vector2 v2 = target_vs_mm[i];
            Vector3 v3 = ToSmallMapRectPoints(v2, old_minx, old_maxx, old_miny, old_maxy, old_x, old_y);
            result.Add(v3);
        }
        return result;
    }

    private Vector3 ToSmallMapRectPoints(Vector2 target_vs_mm,
        float old_minx, float old_maxx, float old_miny, float old_maxy, float old_x, float old_y)
    {

        // x_p runs from 0 to 1 across the bounds from left to right; y_p runs from 0 at the top
        // (maxy) to -1 at the bottom, so points step down from the anchor.
        float x_p = (target_vs_mm.x - old_minx) / old_x;//0~1
        float y_p = (target_vs_mm.y - old_maxy) / old_y;

        // Example: with e 100, bl_width 1 and bl_height 0.5, the far corner of the bounds (x_p 1,
        // y_p -1) lands 70 right and 35 down from the anchor.
        Vector3 result = small_map_leftup_mm +
            small_map_right * (small_map_r_house_mm * bl_width * x_p) +
            small_map_up * (small_map_r_house_mm * bl_height * y_p);

        return result;
    }

    /// <summary>
    /// Draws the background disc: 30 vertices on a circle of radius small_map_r_bg_mm * 0.5 around
    /// the square's centre, in the plane facing the camera.
    /// </summary>
    public void AddDrawSmallMapBG(EditorGL gl)
    {
        if (gl == null) { return; }

        if (small_map_temp_vs_mm == null)
        {
            small_map_temp_vs_mm = new List<Vector3>();
        }
        else
        {
            small_map_temp_vs_mm.Clear();
        }

        if (small_map_temp_ts == null)
        {
            small_map_temp_ts = new List<int>();
        }
        else
        {
            small_map_temp_ts.Clear();
        }

        int count = 30;
        float a = 360f / count;
        for (int i = 0; i < count; i++)
        {
            Vector3 current_v = small_map_center_mm + GeometryHelper.RotateAngleAxis(small_map_right,
                i * a, small_map_forward).normalized * small_map_r_bg_mm * 0.5f;
            small_map_temp_vs_mm.Add(current_v);
        }
        // Fan triangulation from vertex 0: triangles (0, i, i+1) for i from 1 to 28, 28 triangles
        // covering the convex circle.
        for (int i = 1; i < count - 1; i++)
        {
            small_map_temp_ts.Add(0);
            small_map_temp_ts.Add(i);
            small_map_temp_ts.Add(i + 1);
        }
        var small_color_fill = GLDrawObjColors.GetColorByType(GLDrawObjColorType.e_color_black100);
        var small_color_line = GLDrawObjColors.GetColorByType(GLDrawObjColorType.e_color_black200);

        gl.AddFillWorld(small_map_temp_vs_mm, small_map_temp_ts, Vector3.zero, small_color_fill, false);
        gl.AddFillWorldLinePolygon(small_map_temp_vs_mm, Vector3.zero, small_color_line, 2, false);
    }

    /// <summary>
    /// Draws a camera marker on the minimap: a viewing wedge, then a dot, both at the same
    /// projected position; each reuses the scratch lists and clears them first.
    /// </summary>
    public void AddDrawCamera(EditorGL gl, Vector3 pos_m, Vector3 euler, float fov,
        Color small_color_fill, Color small_color_line,
        float size_bl_fan, float size_bl_point, bool change_a, bool b_fill = true, bool b_line = true)
    {
        if (gl == null) { return; }
        AddDrawCameraFan(gl, pos_m, euler, fov, small_color_fill, small_color_line, size_bl_fan, change_a, b_fill, b_line);
        AddDrawPoint(gl, pos_m, size_bl_point, small_color_fill, small_color_line, change_a, b_fill, b_line);
    }

    private void AddDrawPoint(EditorGL gl, Vector3 pos_m, float size_bl_point,
        Color small_color_fill, Color small_color_line,
        bool change_a, bool b_fill = true, bool b_line = true)
    {
        if (gl == null) { return; }

        if (small_map_temp_vs_mm == null)
        {
            small_map_temp_vs_mm = new List<Vector3>();
        }
        else
        {
            small_map_temp_vs_mm.Clear();
        }

        if (small_map_temp_ts == null)
        {
            small_map_temp_ts = new List<int>();
        }
        else
        {
            small_map_temp_ts.Clear();
        }

        // The position is scaled into the _mm space and projected with the cached bounds, so the
        // dot lines up with the house drawing.
        Vector3 current_camera_position = pos_m * small_map_dis;
        Vector3 current_camera_position_small = ToSmallMapRectPoints(V32Helper.Vector3ToVector2UpDown(current_camera_position),
            old_minx, old_maxx, old_miny, old_maxy, old_x, old_y);

        int count = 30;
        float a = 360f / count;
        for (int i = 0; i < count; i++)
        {
            Vector3 current_v = current_camera_position_small + GeometryHelper.RotateAngleAxis(small_map_right,
                i * a, small_map_forward).normalized * small_map_r_camera_mm * size_bl_point;
            small_map_temp_vs_mm.Add(current_v);
        }
        for (int i = 1; i < count - 1; i++)
        {
            small_map_temp_ts.Add(0);
            small_map_temp_ts.Add(i);
            small_map_temp_ts.Add(i + 1);
        }
        if (b_fill)
        {
            gl.AddFillWorld(small_map_temp_vs_mm, small_map_temp_ts, Vector3.zero, small_color_fill, false);
        }
        if (b_line)
        {
            gl.AddFillWorldLinePolygon(small_map_temp_vs_mm, Vector3.zero, small_color_line, 2, change_a);

        }
    }

    private void AddDrawCameraFan(EditorGL gl, Vector3 pos_m, Vector3 euler, float fov,
        Color small_color_fill, Color small_color_line,
        float size_bl_fan, bool change_a, bool b_fill = true, bool b_line = true)
    {
        if (gl == null) { return; }

        if (small_map_temp_vs_mm == null)
        {
            small_map_temp_vs_mm = new List<Vector3>();
        }
        else
        {
            small_map_temp_vs_mm.Clear();
        }

        if (small_map_temp_ts == null)
        {
            small_map_temp_ts = new List<int>();
        }
        else
        {
            small_map_temp_ts.Clear();
        }

        Vector3 current_camera_forward = Quaternion.Euler(euler) * Vector3.forward;
        Vector3 current_camera_position = pos_m * small_map_dis;
        Vector3 current_camera_position_small = ToSmallMapRectPoints(V32Helper.Vector3ToVector2UpDown(current_camera_position),
            old_minx, old_maxx, old_miny, old_maxy, old_x, old_y);

        // The heading comes from projecting a second point small_map_dis ahead along the camera's
        // forward into the minimap and taking the direction between the two projected points, so
        // the wedge follows the map's bl_width/bl_height scaling.
        Vector3 current_camera_target1 = current_camera_position + current_camera_forward.normalized * small_map_dis;
        Vector3 current_camera_target_small1 = ToSmallMapRectPoints(V32Helper.Vector3ToVector2UpDown(current_camera_target1),
           old_minx, old_maxx, old_miny, old_maxy, old_x, old_y);
        Vector3 target_forward = (current_camera_target_small1 - current_camera_position_small).normalized;

        small_map_temp_vs_mm.Add(current_camera_position_small);

        // Vertex 0 is the apex; the loop adds count+1 = 11 arc points spanning fov degrees centred
        // on the heading. Example: fov 60 gives a 6-degree step, from -30 to +30.
        int count = 10;
        float a = fov / count;
        for (int i = 0; i <= count; i++)
        {
            Vector3 current_v = current_camera_position_small + GeometryHelper.RotateAngleAxis(target_forward,
                i * a - fov * 0.5f, small_map_forward).normalized * small_map_r_camera_mm * size_bl_fan * 0.5f;
            small_map_temp_vs_mm.Add(current_v);
        }

        if (b_fill)
        {
            // Ten triangles fan from the apex across the 12 vertices; with b_fill false no indices
            // are built and only the outline is drawn.
            for (int i = 1; i < small_map_temp_vs_mm.Count - 1; i++)
            {
                small_map_temp_ts.Add(0);
                small_map_temp_ts.Add(i);
                small_map_temp_ts.Add(i + 1);
            }
        }
        if (b_fill)
        {
            gl.AddFillWorld(small_map_temp_vs_mm, small_map_temp_ts, Vector3.zero, small_color_fill, false);
        }
        if (b_line)
        {
            gl.AddFillWorldLinePolygon(small_map_temp_vs_mm, Vector3.zero, small_color_line, 2, change_a);
        }
    }
}
