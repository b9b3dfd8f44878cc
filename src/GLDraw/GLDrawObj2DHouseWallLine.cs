/*
 * Represents one wall segment in the 2D house editor. It draws the wall's top mesh, its dotted
 * centre line and its drag handles, and it turns handle drags into changes on the wrapped
 * NewWallMng and its CCenterLine data. InitInfo rebuilds the drawing and, through DrawCtrlWidth,
 * stores the middle centre-line segment that FunDragChangeWallWidthUp/Down later read, so a width
 * drag does nothing until InitInfo has run. A sideways move of the whole wall goes Move →
 * GetMoveInfo → GetXFPoint once per end; this walks chains of connected walls through start_walls
 * and end_walls and writes near and far ends onto those neighbours as move_line_path_start/end.
 * The results (walls to delete, connector lines, moved neighbour endpoints) are checked by
 * CheckPoint and then passed, with the related walls, to NewHouseOneLayerMng.ChangeComprehensive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// Each instance wraps one NewWallMng and its CCenterLine data and keeps the neighbour lists
    /// handed to the constructor. The move routines below read those neighbours' own lists and wall
    /// geometry while walking chains of walls.
    /// </summary>
    public class GLDrawObj2DHouseWallLine : GLDrawObj2D
        , IGLDrawObjChooseInfoWall
        , IGLDrawObjChooseInfoLine
    {
        /// <summary>
        /// Null whenever the wall is null. The thickness and type getters then return a default and
        /// the setters return false, so the interface calls do nothing for a detached wall.
        /// </summary>
        public Data.House.Client.CCenterLine data { get; protected set; }
        public NewWallMng wall { get; private set; }
        /// <summary>与此段墙线起点连接的其他墙线</summary>
        public List<GLDrawObj2DHouseWallLine> start_walls { get; private set; }
        /// <summary>与此段墙线终点连接的其他墙线</summary>
        public List<GLDrawObj2DHouseWallLine> end_walls { get; private set; }

        /// <summary>
        /// Written on neighbour walls by GetInterWalls and GetYanShenWall during a move. Start
        /// holds the endpoint touching the chain link point and end holds the far endpoint,
        /// whichever of the wall's real start and end those are. GetXFPoint compares against both
        /// to tell the near end from the far end.
        /// </summary>
        public Vector2 move_line_path_start { get; private set; }
        public Vector2 move_line_path_end { get; private set; }


        private int width { get; set; }//墙宽度

        /// <summary>
        /// Limits for a dragged half thickness. The drag handlers clamp to this range and then
        /// double the value, so the stored thickness ends up between 100 and 1000.
        /// </summary>
        private const int min_wall_thickness = 50;
        private const int max_wall_thickness = 500;
        /// <summary>
        /// The two middle points of the centre-line path, captured by DrawCtrlWidth on each
        /// complete InitInfo. While either is null, the width drag handlers return without doing
        /// anything.
        /// </summary>
        private Vector2? width_center_line_p1;
        private Vector2? width_center_line_p2;


        /// <summary>
        /// The neighbour lists are stored as given, not copied. InitInfo runs last so the fill,
        /// handles and width points exist as soon as the object is built. With a null wall, data
        /// stays null and InitInfo stops right after the base step.
        /// </summary>
        public GLDrawObj2DHouseWallLine(EditorControl2D cam
            , NewWallMng wall
            , List<GLDrawObj2DHouseWallLine> start_walls
            , List<GLDrawObj2DHouseWallLine> end_walls)
        {
            this.cam = cam;
            this.wall = wall;
            this.start_walls = start_walls;
            this.end_walls = end_walls;
            this.width = 200;
            if (this.wall != null)
            {
                this.data = this.wall.GetDataRef<Data.House.Client.CCenterLine>();
            }
            InitInfo();
        }

        /// <summary>
        /// Uses only the passed list, not this instance. Every entry that is a wall line with a
        /// wall and a non-empty centre-line path contributes all its path points. The result is
        /// GeometryHelper.GetCenter of the combined set divided by 1000. Returns null for a null or
        /// empty list, or when no entry contributes a point, for example when every item is another
        /// kind of GLDraw object.
        /// </summary>
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
                return null;
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                var unit = list[i] as GLDrawObj2DHouseWallLine;
                if (unit == null)
                    continue;
                if (unit.wall == null)
                    continue;
                var line = unit.wall.GetCenterLine();
                if (line == null)
                    continue;
                var paths = line.GetPaths();
                if (paths == null || paths.Count == 0)
                    continue;
                points.AddRange(paths);
            }
            if (points.Count == 0)
                return null;
            Vector2 v = GeometryHelper.GetCenter(points) / 1000f;
            points.Clear();
            points = null;
            return v;
        }
        /// <summary>
        /// Gathers points the same way as GetObjCenterM2 but returns GeometryHelper.GetBoundsSize
        /// of them divided by 1000, so a size of (4000, 3000) is reported as (4, 3). Returns null
        /// under the same conditions.
        /// </summary>
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
                return null;
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                var unit = list[i] as GLDrawObj2DHouseWallLine;
                if (unit == null)
                    continue;
                if (unit.wall == null)
                    continue;
                var line = unit.wall.GetCenterLine();
                if (line == null)
                    continue;
                var paths = line.GetPaths();
                if (paths == null || paths.Count == 0)
                    continue;
                points.AddRange(paths);
            }
            if (points.Count == 0)
                return null;
            Vector2 v = GeometryHelper.GetBoundsSize(points) / 1000f;
            points.Clear();
            points = null;
            return v;
        }

        #region 可以修改的信息
        /// <summary>
        /// The getters in this region return 0 when there is no data, except IGetWallLineType.
        /// </summary>
        public int IGetWallThicknessUp()
        {
            if (data == null)
                return 0;
            return (data.GetThicknessUp());
        }

        public int IGetWallThicknessDown()
        {
            if (data == null)
                return 0;
            return (data.GetThicknessDown());
        }

        public int IGetWallType()
        {
            if (data == null)
                return 0;
            return (int)(data.GetWallType());
        }

        /// <summary>
        /// Unlike the other getters, this falls back to 1 rather than 0 when there is no data, and
        /// IGetLineType casts that fallback straight to EnumLineType.
        /// </summary>
        public int IGetWallLineType()
        {
            if (data == null)
                return 1;
            return (int)(data.GetWallLineType());
        }

        #endregion
        #region 墙线类型相关
        /// <summary>
        /// The setters return false when there is no data and otherwise return the data's own
        /// result. The width drag handlers rebuild the wall only when that result is true.
        /// </summary>
        public bool ISetWallThicknessUp(int v)
        {
            if (data == null)
                return false;
            return data.SetWallThicknessUp(v);
        }
        public bool ISetWallThicknessDown(int v)
        {
            if (data == null)
                return false;
            return data.SetWallThicknessDown(v);
        }
        public bool ISetWallType(int v)
        {
            if (data == null)
                return false;
            return data.SetWallType(v);
        }
        public bool ISetWallLineType(Data.Common.EnumLineType v)
        {
            if (data == null)
                return false;
            return (data.SetWallLineType(v));
        }
        #endregion
        #region 线的方向信息
        /// <summary>
        /// Reads and writes the same line-type value as IGetWallLineType/ISetWallLineType, so both
        /// choose-info interfaces stay in step.
        /// </summary>
        public Data.Common.EnumLineType IGetLineType()
        {
            return (Data.Common.EnumLineType)IGetWallLineType();
        }
        public bool ISetLineType(Data.Common.EnumLineType t)
        {
            return ISetWallLineType(t);
        }
        #endregion
        #region 关联对象操作
        /// <summary>
        /// Re-initialises the layer manager that owns the wall, found through GetBelong. Does
        /// nothing when the wall or its owner is missing.
        /// </summary>
        private void InitMng()
        {
            if (wall == null)
                return;
            NewHouseOneLayerMng ly = wall.GetBelong<NewHouseOneLayerMng>();
            if (ly == null)
                return;
            ly.Init();
        }
        /// <summary>
        /// The wall moves the node itself and reports whether anything changed. The layer is
        /// re-initialised only when something changed and the caller asked for it, while InitInfo
        /// always runs so the handles are redrawn at the new position.
        /// </summary>
        public void MoveArcNode(Vector2 v_mm, bool b_update_mng)
        {
            if (wall == null)
                return;
            bool b = wall.MoveArcNode(v_mm);
            if (b && b_update_mng)
                InitMng();

            InitInfo();
        }
        /// <summary>
        /// Moves the first Bezier control node, with the same update pattern as MoveArcNode;
        /// MoveBSENode2 and MoveSinNode below do the same for their nodes.
        /// </summary>
        public void MoveBSENode1(Vector2 v_mm, bool b_update_mng)
        {
            if (wall == null)
                return;
            bool b = wall.MoveBSENode1(v_mm);
            if (b && b_update_mng)
                InitMng();

            InitInfo();
        }
        public void MoveBSENode2(Vector2 v_mm, bool b_update_mng)
        {
            if (wall == null)
                return;
            bool b = wall.MoveBSENode2(v_mm);
            if (b && b_update_mng)
                InitMng();

            InitInfo();
        }
        public void MoveSinNode(Vector2 v_mm, bool b_update_mng)
        {
            if (wall == null)
                return;
            bool b = wall.MoveSinNode(v_mm);
            if (b && b_update_mng)
                InitMng();

            InitInfo();
        }
        #endregion
        #region 控件拖动
        /// <summary>
        /// Sets the lower thickness from the pointer, using the middle segment stored by
        /// DrawCtrlWidth, which is also where the blue handle sits. The segment direction rotated
        /// by 90 degrees gives the normal. The pointer counts only when it lies within 90 degrees
        /// of the negated normal, the side where the blue handle is drawn; otherwise t stays at the
        /// minimum.
        /// </summary>
        public void FunDragChangeWallWidthDown(Vector2 v_mm)
        {
            if (width_center_line_p1 == null || width_center_line_p2 == null)
                return;

            int t = min_wall_thickness;

            Vector2 width_center_line_start = width_center_line_p1.Value;
            Vector2 width_center_line_end = width_center_line_p2.Value;

            Vector2 v = width_center_line_end - width_center_line_start;
            v = GeometryHelper.Rotate(v.normalized, 90);

            Vector2 v_normal = v.normalized;

            Vector2 v_select_dir_center = (width_center_line_start + width_center_line_end) * 0.5f;

            // d is the pointer's distance from the middle segment as measured by
            // GeometryHelper.GetDistance, and it becomes the new half thickness.
            int d = Mathf.RoundToInt(GeometryHelper.GetDistance(width_center_line_start, width_center_line_end, v_mm));

            v = v_mm - v_select_dir_center;
            float f = Vector2.Angle(v.normalized, -v_normal);

            // For example, a pointer 120 away on the lower side gives t = 120, stored as 240. A
            // pointer 800 away is clamped to 500 and stored as 1000. A pointer on the upper side
            // leaves t at 50, stored as 100.
            if (f < 90)
                t = d;
            if (t < min_wall_thickness)
                t = min_wall_thickness;
            if (t > max_wall_thickness)
                t = max_wall_thickness;
            // Doubling matches DrawCtrlWidth, which places the handle half the stored thickness
            // plus half the handle size from the centre line, so the handle follows the pointer.
            t *= 2;
            // Only a thickness the data accepts triggers the wall rebuild. InitInfo runs either
            // way, so the handles are redrawn from the current values.
            if (ISetWallThicknessDown(t))
                OnDragUpdate();
            InitInfo();
        }
        /// <summary>
        /// Mirror of FunDragChangeWallWidthDown for the upper thickness. The pointer side is tested
        /// against the normal itself, where DrawCtrlWidth draws the red handle, with the same
        /// clamp, doubling and rebuild.
        /// </summary>
        public void FunDragChangeWallWidthUp(Vector2 v_mm)
        {
            if (width_center_line_p1 == null || width_center_line_p2 == null)
                return;

            int t = min_wall_thickness;

            Vector2 width_center_line_start = width_center_line_p1.Value;
            Vector2 width_center_line_end = width_center_line_p2.Value;

            Vector2 v = width_center_line_end - width_center_line_start;
            v = GeometryHelper.Rotate(v.normalized, 90);

            Vector2 v_normal = v.normalized;

            Vector2 v_select_dir_center = (width_center_line_start + width_center_line_end) * 0.5f;

            int d = Mathf.RoundToInt(GeometryHelper.GetDistance(width_center_line_start, width_center_line_end, v_mm));

            v = v_mm - v_select_dir_center;
            float f = Vector2.Angle(v.normalized, v_normal);

            if (f < 90)
                t = d;
            if (t < min_wall_thickness)
                t = min_wall_thickness;
            if (t > max_wall_thickness)
                t = max_wall_thickness;
            t *= 2;
            if (ISetWallThicknessUp(t))
                OnDragUpdate();
            InitInfo();
        }

        /// <summary>
        /// 墙线状态改变 强制刷新关联对象
        /// </summary>
        private void OnDragUpdate()
        {
            // Rebuilds the wall after its thickness changed, in this order: the centre line, the
            // repaired start and end, the sub-line intersections (first with this wall passed in,
            // then with no argument), the polygon, and last the top mesh if there is one.
            // InitInfo, which the callers run afterwards, reads that mesh to draw the fill.
            if (wall == null)
                return;
            wall.InitLine();
            wall.InitRepairLineStartEnd();///改变墙线前线段把的端点会变
            wall.InitWallSbuLinesIntersecting(wall);
            wall.InitWallSbuLinesIntersecting();
            ///根据整个空间多边形开始就是被剪切覆盖的墙线顶部的plane多边形
            ///修改整个空间多边形之后则需要对墙线顶部的plane多边形重建
            wall.InitPolygon();
            /// 更新完成之后顶部还有一个mesh
            var mesh = wall.GetTopMesh();
            if (mesh != null)
                mesh.Init();
        }

        #endregion
        #region 绘制相关
        /// <summary>
        /// After base.InitInfo, rebuilds the drawing: the filled top mesh, the dotted centre line,
        /// the start and end handles, node handles for an arc, Bezier or sine centre line, and the
        /// two width handles. It stops without drawing when the wall, data, top mesh, mesh vertices
        /// or triangles, or centre line is missing. That early return also skips DrawCtrlWidth, so
        /// width_center_line_p1/p2 keep the values from the last complete run.
        /// </summary>
        public override void InitInfo()
        {
            base.InitInfo();
            if (wall == null)
                return;
            if (data == null)
                return;
            var mesh = wall.GetTopMesh();
            if (mesh == null)
                return;
            if (mesh.vector3s_mm == null)
                return;
            if (mesh.triangles == null)
                return;
            var line = wall.GetCenterLine();
            if (line == null)
                return;
            // Turns the mesh's 3D vertices into 2D plan points so they can be filled using the
            // mesh's own triangle indices.
            List<Vector2> vector2s_mm = V32Helper.Vector3ToVector2UpDown(mesh.vector3s_mm);
            // A data type of 3 gets the black200 fill and every other type gets black100; the
            // second colour is the same for both.
            if (data.type == 3)
                AddFill2D(vector2s_mm, mesh.triangles, GLDrawObjColorType.e_color_black200, GLDrawObjColorType.e_color_255_128_64_200);
            else
                AddFill2D(vector2s_mm, mesh.triangles, GLDrawObjColorType.e_color_black100, GLDrawObjColorType.e_color_255_128_64_200);

            // Dash and gap values shared by every dotted path drawn below.
            float x_d = 80;
            float x_n = 80;
            AddPathLine2DDotted(line.GetPaths(), x_d, x_n, GLDrawObjColorType.e_color_black255, GLDrawObjColorType.e_color_black100);

            // The endpoint handles receive width / 2 = 100 as their size argument, and the node
            // handles receive the full 200 through temp_ctrl_point_size. size (20) is passed
            // alongside to each call.
            int size = 20;
            int width = 200;

            AddlCtrlFillPoint2D(GLDrawObjCtrlType.wall_start,
                    (wall.GetWallLineStart()),
                    width / 2, size,
                    GLDrawObjColorType.e_color_255_128_64_255,
                    GLDrawObjColorType.e_color_255_128_64_255);

            AddlCtrlFillPoint2D(GLDrawObjCtrlType.wall_end,
                    (wall.GetWallLineEnd()),
                    width / 2, size,
                    GLDrawObjColorType.e_color_255_128_64_255,
                    GLDrawObjColorType.e_color_255_128_64_255);

            int temp_ctrl_point_size = width;
            // Only one curve kind is handled, tested in this order. A centre line of any other
            // type gets only the endpoint and width handles. Each curve also registers its path as
            // a dotted control path under the node's control type, with 6 as the last argument.
            if (line is LineOpenArc)
            {
                LineOpenArc arc = line as LineOpenArc;
                if (arc != null)
                {
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_arc_node,
                            arc.node,
                            temp_ctrl_point_size, size,
                            GLDrawObjColorType.e_color_green200,
                            GLDrawObjColorType.e_color_255_128_64_255);

                    AddCtrlPathLine2DDotted(GLDrawObjCtrlType.ctrl_openline_arc_node,
                        line.GetPaths(),
                        x_d, x_n, null,
                        GLDrawObjColorType.e_color_255_128_64_200, null, 6);
                }
            }
            else if (line is LineBezier)
            {
                LineBezier lb = line as LineBezier;
                if (lb != null)
                {
                    // For a Bezier, the control polygon start, node1, node2, end is drawn as a
                    // plain green control line of type e_none. The path is registered twice, once
                    // for each node's control type.
                    AddCtrlPathLine2D(GLDrawObjCtrlType.e_none, new List<Vector2>() { lb.start, lb.node1, lb.node2, lb.end }, GLDrawObjColorType.e_color_green200);

                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_bse_node1,
                            lb.node1,
                            temp_ctrl_point_size, size,
                            GLDrawObjColorType.e_color_green200,
                            GLDrawObjColorType.e_color_255_128_64_255);
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_bse_node2,
                            lb.node2,
                            temp_ctrl_point_size, size,
                            GLDrawObjColorType.e_color_green200,
                            GLDrawObjColorType.e_color_255_128_64_255);

                    AddCtrlPathLine2DDotted(GLDrawObjCtrlType.ctrl_openline_bse_node1,
                        line.GetPaths(),
                        x_d, x_n, null,
                        GLDrawObjColorType.e_color_255_128_64_200, null, 6);

                    AddCtrlPathLine2DDotted(GLDrawObjCtrlType.ctrl_openline_bse_node2,
                        line.GetPaths(),
                        x_d, x_n, null,
                        GLDrawObjColorType.e_color_255_128_64_200, null, 6);
                }
            }
            else if (line is LineOpenSin)
            {
                LineOpenSin o = line as LineOpenSin;
                if (o != null)
                {
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_sin_node,
                            o.node,
                            temp_ctrl_point_size, size,
                            GLDrawObjColorType.e_color_green200,
                            GLDrawObjColorType.e_color_255_128_64_255);

                    AddCtrlPathLine2DDotted(GLDrawObjCtrlType.ctrl_openline_sin_node,
                        line.GetPaths(),
                        x_d, x_n, null,
                        GLDrawObjColorType.e_color_255_128_64_200, null, 6);
                }
            }

            DrawCtrlWidth();
        }
        /// <summary>
        /// Clears the stored middle segment first, so a missing wall or a path of fewer than two
        /// points leaves the width drag handlers disabled.
        /// </summary>
        private void DrawCtrlWidth()
        {
            this.width_center_line_p1 = null;
            this.width_center_line_p2 = null;

            if (wall == null)
                return;
            LineOpen line = wall.GetCenterLine();
            if (line == null)
                return;
            List<Vector2> points = line.GetPaths();
            if (points == null || points.Count < 2)
                return;

            // Picks the two points around the middle of the path: 2 points give indices 0 and 1, 5
            // points give 1 and 2, and 6 points give 2 and 3. The count check above keeps idx_v1
            // from going negative.
            int idx_v1 = points.Count / 2 - 1;
            int idx_v2 = idx_v1 + 1;

            Vector2 width_center_line_start = points[idx_v1];
            Vector2 width_center_line_end = points[idx_v2];

            this.width_center_line_p1 = width_center_line_start;
            this.width_center_line_p2 = width_center_line_end;

            Vector2 v_normal_d = width_center_line_end - width_center_line_start;
            v_normal_d = v_normal_d.normalized;
            Vector2 v_normal_other = GeometryHelper.Rotate(v_normal_d, 90).normalized;

            Vector2 v_select_dir_center = (width_center_line_start + width_center_line_end) * 0.5f;

            // Each handle is a rectangle spanning 200 either side of the segment midpoint, pushed
            // out along the normal by half the thickness plus half the handle size. For example,
            // an upper thickness of 240 puts the red handle 120 + 100 = 220 from the centre line.
            int size = 200;

            int up = wall.GetWallThicknessUp();
            int down = wall.GetWallThicknessDown();

            int offset_up = up / 2 + size / 2;
            int offset_down = down / 2 + size / 2;
            AddCtrlFill2DRect(GLDrawObjCtrlType.on_dragchange_wall_width_up,
                    v_select_dir_center - v_normal_d * size + v_normal_other * offset_up,
                    v_select_dir_center + v_normal_d * size + v_normal_other * offset_up,
                    size,
                    GLDrawObjColorType.e_color_red255,
                    GLDrawObjColorType.e_color_red200);

            AddCtrlFill2DRect(GLDrawObjCtrlType.on_dragchange_wall_width_down,
                    v_select_dir_center - v_normal_d * size - v_normal_other * offset_down,
                    v_select_dir_center + v_normal_d * size - v_normal_other * offset_down,
                    size,
                    GLDrawObjColorType.e_color_blue255,
                    GLDrawObjColorType.e_color_blue200);
        }
        #endregion


        /// <summary>
        /// Returns just the wall's data object, or an empty list when there is none.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            List<object> objs = new List<object>();
            if (data == null)
                return objs;

            objs.Add(data);

            return objs;
        }

        #region 墙线移动相关函数
        /// <summary>锁定start的逻辑是从第一个点开始修改 否则默认是从最后一个点开始修改  </summary>
        public bool b_lock_start { get; private set; }
        /// <summary>
        /// SetMoveLinePathStart and SetMoveLinePathEnd are the only writers of the move path
        /// points. The chain walkers call them on neighbour walls.
        /// </summary>
        public void SetMoveLinePathStart(Vector2 v)
        {
            this.move_line_path_start = v;
        }
        public void SetMoveLinePathEnd(Vector2 v)
        {
            this.move_line_path_end = v;
        }
        /// <summary>
        /// Flips b_lock_start. GetCenterLineLenth reads it to decide which end is anchored and
        /// which neighbour list to check.
        /// </summary>
        public void ChangeLockStart()
        {
            b_lock_start = !b_lock_start;
        }
        /// <summary>
        /// Adjusts len for a wall-side path (line) so that it meets the walls connected at its free
        /// end. b_lock_start decides which path end counts as the fixed start. Whether line is the
        /// very same list instance as the lower or upper plane path also decides which centre-line
        /// end corresponds; a list matching neither keeps the default order. Returns len unchanged
        /// when the wall or data is missing, or line has fewer than two points.
        /// </summary>
        public int GetCenterLineLenth(List<Vector2> line, int len)
        {
            if (wall == null)
                return len;

            if (data == null)
                return len;
            if (line == null || line.Count < 2)
                return len;
            Vector2 pre_start_pos, pre_end_pos, wall_start_pos, wall_end_pos;
            pre_start_pos = line[0];
            pre_end_pos = line[line.Count - 1];
            wall_start_pos = wall.GetWallLineStart();
            wall_end_pos = wall.GetWallLineEnd();
            List<GLDrawObj2DHouseWallLine> check_moving_walls = null;
            // With the start locked, the lower path runs in line order and the upper path is
            // reversed, both compared with the centre line start→end, and end_walls is checked.
            // With it unlocked, the lower path is reversed and the upper path keeps line order,
            // both compared with the centre line end→start, and start_walls is checked.
            if (b_lock_start)
            {
                if (wall.GetPlaneDown() != null && line == wall.GetPlaneDown().GetSelfPath())
                {
                    pre_start_pos = line[0];
                    pre_end_pos = line[line.Count - 1];
                    wall_start_pos = wall.GetWallLineStart();
                    wall_end_pos = wall.GetWallLineEnd();
                }
                else if (wall.GetPlaneUp() != null && line == wall.GetPlaneUp().GetSelfPath())
                {
                    pre_start_pos = line[line.Count - 1];
                    pre_end_pos = line[0];
                    wall_start_pos = wall.GetWallLineStart();
                    wall_end_pos = wall.GetWallLineEnd();
                }

                check_moving_walls = end_walls;
            }
            else
            {
                if (wall.GetPlaneDown() != null && line == wall.GetPlaneDown().GetSelfPath())
                {
                    pre_start_pos = line[line.Count - 1];
                    pre_end_pos = line[0];
                    wall_start_pos = wall.GetWallLineEnd();
                    wall_end_pos = wall.GetWallLineStart();
                }
                else if (wall.GetPlaneUp() != null && line == wall.GetPlaneUp().GetSelfPath())
                {
                    pre_start_pos = line[0];
                    pre_end_pos = line[line.Count - 1];
                    wall_start_pos = wall.GetWallLineEnd();
                    wall_end_pos = wall.GetWallLineStart();
                }
                check_moving_walls = start_walls;
            }

            // With no neighbours on the checked side, len grows by how much longer the centre line
            // is than the path: a 3000 centre line and a 2900 path add 100. With neighbours, each
            // one's lower path (first to last) and upper path (last to first) is tried through
            // CheckLength. The first that applies decides len; if none applies, len comes back
            // unchanged.
            if (check_moving_walls.Count > 0)
            {
                for (int i = 0; i < check_moving_walls.Count; i++)
                {
                    GLDrawObj2DHouseWallLine sw = check_moving_walls[i];
                    if (sw == null || sw.wall == null)
                        continue;
                    #region 墙的道路
                    var wp1 = sw.wall.GetPlaneDown();
                    if (wp1 != null)
                    {
                        List<Vector2> wp_line = wp1.GetSelfPath();
                        if (wp_line != null && wp_line.Count >= 2)
                        {
                            if (CheckLength(pre_start_pos, pre_end_pos
                                , wall_start_pos, wall_end_pos
                                , wp_line[0], wp_line[wp_line.Count - 1]
                                , sw.wall.GetWallLineStart(), sw.wall.GetWallLineEnd()
                                , sw.wall.GetWallThicknessUp()
                                , ref len))
                            {
                                return len;
                            }
                        }

                    }
                    #endregion
                    #region 相连的墙的道路
                    var wp2 = sw.wall.GetPlaneUp();
                    if (wp2 != null)
                    {
                        List<Vector2> wp_line = wp2.GetSelfPath();
                        if (wp_line != null && wp_line.Count >= 2)
                        {
                            if (CheckLength(pre_start_pos, pre_end_pos
                                , wall_start_pos, wall_end_pos
                                , wp_line[wp_line.Count - 1], wp_line[0]
                                , sw.wall.GetWallLineStart(), sw.wall.GetWallLineEnd()
                                , sw.wall.GetWallThicknessUp()
                                , ref len))
                            {
                                return len;
                            }
                        }
                    }
                    #endregion
                }
            }
            else
            {
                len += Mathf.RoundToInt(Vector2.Distance(wall_end_pos, wall_start_pos) - Vector2.Distance(pre_end_pos, pre_start_pos));
            }
            return len;
        }

        /// <summary>
        /// bd_p→dp is the path being measured and c_bd_p→c_dp its matching centre line; d_v1/d_v2
        /// are a neighbour's path ends and c_v1/c_v2 its centre-line ends. The neighbour applies
        /// only when dp lies within 1 of one of its path ends; otherwise the method returns false
        /// and len is untouched.
        /// </summary>
        private bool CheckLength(Vector2 bd_p, Vector2 dp, Vector2 c_bd_p, Vector2 c_dp, Vector2 d_v1, Vector2 d_v2, Vector2 c_v1, Vector2 c_v2, int thickness, ref int len)
        {
            bool b_eq1 = GeometryHelper.CheckEqual(dp, d_v1, 1);
            bool b_eq2 = GeometryHelper.CheckEqual(dp, d_v2, 1);
            if (!b_eq1 && !b_eq2)
                return false;
            bool b1, b2;
            Vector2 ins_d = default, ins_c = default;

            // Both the neighbour's path line and its centre line are intersected with the line
            // through the measured path. If either intersection fails, len takes the same
            // centre-line-minus-path difference used in GetCenterLineLenth, and the neighbour
            // still counts as applied.
            b1 = GeometryHelper.CheckStraightIntersect(bd_p, dp, d_v1, d_v2, ref ins_d);
            b2 = GeometryHelper.CheckStraightIntersect(bd_p, dp, c_v1, c_v2, ref ins_c);

            if (!b1 || !b2)
            {
                len += Mathf.RoundToInt(Vector2.Distance(c_dp, c_bd_p) - Vector2.Distance(dp, bd_p));
                return true;
            }

            #region 超出长度
            Vector2 fx = ins_c - ins_d;
            fx.Normalize();
            Vector2 sxcz = dp - bd_p;
            sxcz.Normalize();
            // ins_c2 is the point len along the measured path from bd_p. dins_d is the neighbour's
            // centre-line end opposite the path end matched by dp: matching d_v1 picks c_v2, and
            // matching d_v2 picks c_v1.
            Vector2 ins_c2 = bd_p + (sxcz * len);

            Vector2 dins_d;
            if (b_eq1)
                dins_d = c_v2;
            else
            {
                if (b_eq2)
                    dins_d = c_v1;
                else
                    dins_d = new Vector2();
            }
            float d1 = Vector2.Distance(dins_d, ins_c2);
            // v is half the thickness over the distance from dins_d to ins_c2, clamped to [-1, 1]
            // before Acos. A thickness of 200 at distance 200 gives v = 0.5 and a = 60 degrees. A
            // zero distance with a positive thickness gives infinity, which is clamped to 1, so a
            // = 0.
            float v = (thickness * 0.5f) / d1;

            if (v > 1)
                v = 1;
            if (v < -1)
                v = -1;
            float a = Mathf.Acos(v) * 180 / Mathf.PI;
            Vector2 fx2 = dins_d - ins_c2;
            fx2.Normalize();
            Vector2 right = GeometryHelper.Rotate(fx2, a);
            Vector2 left = GeometryHelper.Rotate(fx2, -a);

            // Of the two directions rotated ±a from ins_c2→dins_d, the one at the smaller angle to
            // fx (from the path intersection towards the centre-line intersection) is kept. p lies
            // half a thickness from ins_c2 along it.
            Vector2 rr = right;
            if (Vector2.Angle(right, fx) > Vector2.Angle(left, fx))
                rr = left;
            rr.Normalize();

            #endregion

            Vector2 p = ins_c2 + rr * thickness * 0.5f;

            Vector2 ins_ex = default;
            // len becomes the distance from c_bd_p to where the line dins_d→p crosses the centre
            // line. When those lines do not intersect, the method returns false and len keeps its
            // value.
            if (GeometryHelper.CheckStraightIntersect(dins_d, p, c_bd_p, c_dp, ref ins_ex))
            {
                len = Mathf.RoundToInt(Vector2.Distance(c_bd_p, ins_ex));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Among the candidates touching prve_e at their start or end, returns the one whose
        /// direction away from prve_e gives the smallest GeometryHelper.AngleFromTo(v, vv), where v
        /// points from prve_e back to prve_s. Candidates that are null, have no wall or do not
        /// touch prve_e are skipped, and null is returned when none remain. Starting s_a at 360
        /// lets any smaller angle win.
        /// </summary>
        private static GLDrawObj2DHouseWallLine GetNi(Vector2 prve_s, Vector2 prve_e, Vector2 movedir, List<GLDrawObj2DHouseWallLine> ws)
        {
            GLDrawObj2DHouseWallLine w = null;

            Vector2 v = prve_s - prve_e;
            v.Normalize();
            float s_a = 360;
            for (int i = 0; i < ws.Count; i++)
            {
                var w2 = ws[i];
                if (w2 == null)
                    continue;
                if (w2.wall == null)
                    continue;

                Vector2 vv = Vector2.zero;

                if (GeometryHelper.CheckEqual(prve_e, w2.wall.GetWallLineStart()))
                {
                    vv = w2.wall.GetWallLineEnd() - prve_e;
                }
                else if (GeometryHelper.CheckEqual(prve_e, w2.wall.GetWallLineEnd()))
                {
                    vv = w2.wall.GetWallLineStart() - prve_e;
                }
                else
                {
                    continue;
                }
                vv.Normalize();

                float a = GeometryHelper.AngleFromTo(v, vv);
                if (a < s_a)
                {
                    s_a = a;
                    w = w2;
                }
            }

            return w;
        }
        /// <summary>
        /// Follows the chain one wall at a time: the chosen wall is appended, then the walk
        /// continues from its far end using that end's neighbour list. It stops when no wall
        /// touches the current end, or when the chosen wall is already collected, which ends a walk
        /// around a closed loop of walls. walls must be non-null.
        /// </summary>
        private static void GetNis(Vector2 prve_s, Vector2 prve_e, Vector2 movedir, List<GLDrawObj2DHouseWallLine> ws, ref List<GLDrawObj2DHouseWallLine> walls)
        {
            GLDrawObj2DHouseWallLine w = GetNi(prve_s, prve_e, movedir, ws);
            if (w == null)
                return;
            if (walls.Contains(w))
                return;
            walls.Add(w);

            if (GeometryHelper.CheckEqual(prve_e, w.wall.GetWallLineStart()))
                GetNis(w.wall.GetWallLineStart(), w.wall.GetWallLineEnd(), movedir, w.end_walls, ref walls);
            else if (GeometryHelper.CheckEqual(prve_e, w.wall.GetWallLineEnd()))
                GetNis(w.wall.GetWallLineEnd(), w.wall.GetWallLineStart(), movedir, w.start_walls, ref walls);
        }

        /// <summary>
        /// Same selection as GetNi with the AngleFromTo arguments swapped, so the angle is measured
        /// from the candidate to v instead of from v to the candidate.
        /// </summary>
        private static GLDrawObj2DHouseWallLine GetShun(Vector2 prve_s, Vector2 prve_e, Vector2 movedir, List<GLDrawObj2DHouseWallLine> ws)
        {
            GLDrawObj2DHouseWallLine w = null;
            Vector2 v = prve_s - prve_e;
            v.Normalize();
            float s_a = 360;
            for (int i = 0; i < ws.Count; i++)
            {
                var w2 = ws[i];
                if (w2 == null)
                    continue;
                if (w2.wall == null)
                    continue;

                Vector2 vv = Vector2.zero;

                if (GeometryHelper.CheckEqual(prve_e, w2.wall.GetWallLineStart()))
                {
                    vv = w2.wall.GetWallLineEnd() - prve_e;
                }
                else if (GeometryHelper.CheckEqual(prve_e, w2.wall.GetWallLineEnd()))
                {
                    vv = w2.wall.GetWallLineStart() - prve_e;
                }
                else
                {
                    continue;
                }
                vv.Normalize();

                float a = GeometryHelper.AngleFromTo(vv, v);
                if (a < s_a)
                {
                    s_a = a;
                    w = w2;
                }
            }
            return w;
        }
        /// <summary>
        /// Chain walk identical to GetNis, but each step is chosen with GetShun.
        /// </summary>
        private static void GetShuns(Vector2 prve_s, Vector2 prve_e, Vector2 movedir, List<GLDrawObj2DHouseWallLine> ws, ref List<GLDrawObj2DHouseWallLine> walls)
        {
            GLDrawObj2DHouseWallLine w = GetShun(prve_s, prve_e, movedir, ws);
            if (w == null)
                return;
            if (walls.Contains(w))
                return;
            walls.Add(w);

            if (GeometryHelper.CheckEqual(prve_e, w.wall.GetWallLineStart()))
                GetShuns(w.wall.GetWallLineStart(), w.wall.GetWallLineEnd(), movedir, w.end_walls, ref walls);
            else if (GeometryHelper.CheckEqual(prve_e, w.wall.GetWallLineEnd()))
                GetShuns(w.wall.GetWallLineEnd(), w.wall.GetWallLineStart(), movedir, w.start_walls, ref walls);
        }

        /// <summary>
        /// Works out where both endpoints go when the wall is dragged sideways, filling the ref
        /// outputs: walls to delete, connector lines to add, and neighbour endpoints to move in
        /// change_start/change_end. The side of the wall the pointer is on, measured from the
        /// wall's midpoint, sets the offset direction to v_n or -v_n.
        /// </summary>
        public void GetMoveInfo(Vector2 cur_pos_mm, Vector2 dragdown_mm, ref Vector2 cur_start, ref Vector2 cur_end, ref List<GLDrawObj2DHouseWallLine> deletes, ref List<List<Vector2>> newlines, ref Dictionary<GLDrawObj2DHouseWallLine, Vector2> change_start, ref Dictionary<GLDrawObj2DHouseWallLine, Vector2> change_end)
        {
            if (wall == null)
                return;
            ///计算平移方向
            Vector2 v = wall.GetWallLineEnd() - wall.GetWallLineStart();
            v.Normalize();
            Vector2 v_n = GeometryHelper.Rotate(v, 90f);
            v_n.Normalize();
            ///从墙线的中间点到鼠标点的方向
            Vector2 v_center = (wall.GetWallLineEnd() + wall.GetWallLineStart()) * 0.5f;
            Vector2 v_wtf = cur_pos_mm - v_center;
            v_wtf.Normalize();
            float f = Vector2.Angle(v_wtf, v_n);
            Vector2 v_dir = v_n;
            if (f > 90f)
            {
                v_dir = -v_n;
            }
            else if (f == 90) {
                if (this.start_walls.Count == 0 && this.end_walls.Count == 0)
                {
                    Vector2 offset1 = cur_pos_mm - dragdown_mm;
                    cur_start = this.wall.GetWallLineStart() + offset1;
                    cur_end = this.wall.GetWallLineEnd() + offset1;
                }
                else {
                    cur_start = this.wall.GetWallLineStart();
                    cur_end = this.wall.GetWallLineEnd();
                }
                v_dir = Vector2.zero;
                return;
            }
            // The side also decides which walker runs at each end, swapping GetNis and GetShuns,
            // so the angle order used at each end flips with the side of the drag.
            List<GLDrawObj2DHouseWallLine> temp_1 = new List<GLDrawObj2DHouseWallLine>();
            List<GLDrawObj2DHouseWallLine> temp_2 = new List<GLDrawObj2DHouseWallLine>();
            if (f > 90f)
            {
                GetShuns(wall.GetWallLineEnd(), wall.GetWallLineStart(), v_dir, start_walls, ref temp_1);
                GetNis(wall.GetWallLineStart(), wall.GetWallLineEnd(), v_dir, end_walls, ref temp_2);
            }
            else
            {
                GetNis(wall.GetWallLineEnd(), wall.GetWallLineStart(), v_dir, start_walls, ref temp_1);
                GetShuns(wall.GetWallLineStart(), wall.GetWallLineEnd(), v_dir, end_walls, ref temp_2);
            }

            // The offset length is the pointer's distance from the wall line, applied along the
            // chosen normal. A pointer 300 from the line on the v_n side gives new_pos = v_n ×
            // 300, wherever it sits along the wall.
            float len = GeometryHelper.GetDistance(this.wall.GetWallLineStart(), this.wall.GetWallLineEnd(), cur_pos_mm);
            Vector2 new_pos = v_dir * len;
            // Each end is resolved separately with its own direct neighbours and chain, but both
            // ends write into the same ref outputs.
            cur_start = GetXFPoint(wall.GetWallLineStart(), wall.GetWallLineEnd(), new_pos, len, cur_pos_mm, dragdown_mm,
               start_walls, temp_1, ref deletes, ref newlines, ref change_start, ref change_end);
            cur_end = GetXFPoint(wall.GetWallLineEnd(), wall.GetWallLineStart(), new_pos, len, cur_pos_mm, dragdown_mm,
                end_walls, temp_2, ref deletes, ref newlines, ref change_start, ref change_end);

        }

        /// <summary>
        /// Walks the chain from targetpoint while CheckCanInter accepts each wall, records every
        /// accepted wall's near and far ends, and returns the last accepted wall. If the walk
        /// accepts nothing, walls[0] is returned only when its line intersects the line through
        /// targetpoint and other (tolerance 0.01), after recording its ends; otherwise the method
        /// returns null.
        /// </summary>
        private static GLDrawObj2DHouseWallLine GetYanShenWall(List<GLDrawObj2DHouseWallLine> walls, Vector2 targetpoint, Vector2 other, Vector2 dpos_mm)
        {
            GLDrawObj2DHouseWallLine mov_wall = null;
            Vector2 p_lj = targetpoint;
            for (int i = 0; i < walls.Count; i++)
            {
                var _w = walls[i];
                if (_w == null || _w.wall == null)
                    continue;
                bool b_enable = CheckCanInter(_w, p_lj, targetpoint, other, dpos_mm);
                var w_start = _w.wall.GetWallLineStart();
                var w_end = _w.wall.GetWallLineEnd();

                // Orients the wall so that w_start is the end at the current link point; the link
                // then moves to its far end for the next wall.
                if (GeometryHelper.CheckEqual(p_lj, _w.wall.GetWallLineEnd()))
                {
                    w_start = _w.wall.GetWallLineEnd();
                    w_end = _w.wall.GetWallLineStart();
                }
                if (!b_enable)
                    break;
                _w.SetMoveLinePathStart(w_start);
                _w.SetMoveLinePathEnd(w_end);
                mov_wall = _w;

                p_lj = w_end;
            }
            if (mov_wall == null)
            {
                if (walls.Count > 0)
                {
                    GLDrawObj2DHouseWallLine _w = walls[0];
                    if (_w != null && _w.wall != null)
                    {
                        var w_start = _w.wall.GetWallLineStart();
                        var w_end = _w.wall.GetWallLineEnd();
                        Vector2 xxj = default;
                        if (GeometryHelper.CheckEqual(p_lj, _w.wall.GetWallLineEnd()))
                        {
                            w_start = _w.wall.GetWallLineEnd();
                            w_end = _w.wall.GetWallLineStart();
                        }
                        if (GeometryHelper.CheckStraightIntersect(w_start, w_end, targetpoint, other, ref xxj, 0.01f))
                        {
                            _w.SetMoveLinePathStart(w_start);
                            _w.SetMoveLinePathEnd(w_end);
                            mov_wall = _w;
                        }
                    }

                }
            }
            return mov_wall;
        }



        /// <summary>
        /// Tests whether the chain wall leaves the link point on the same side of the moved wall as
        /// the drag. The moved wall's direction (other minus targetpoint, since the added dpos
        /// cancels), the drag direction and the chain wall's direction are lifted into the XZ
        /// plane, so each cross product is vertical and only its sign survives normalising. For
        /// example, a wall along +x dragged along +z gives (0,-1,0); a chain wall heading +z gives
        /// the same and passes, while one heading -z gives (0,1,0) and fails.
        /// </summary>
        private static bool CheckCanInter(GLDrawObj2DHouseWallLine w, Vector2 p_lj, Vector2 targetpoint, Vector2 other, Vector2 dpos_mm)
        {
            Vector2 temp = targetpoint + dpos_mm;
            Vector2 t = (other + dpos_mm) - temp;
            Vector3 t_1 = new Vector3(t.x, 0f, t.y);
            t_1.Normalize();
            Vector3 d_d = new Vector3(dpos_mm.x, 0f, dpos_mm.y);
            d_d.Normalize();
            if (w != null && w.wall != null)
            {
                var w_start = w.wall.GetWallLineStart();
                var w_end = w.wall.GetWallLineEnd();
                if (GeometryHelper.CheckEqual(p_lj, w.wall.GetWallLineEnd()))
                {
                    w_start = w.wall.GetWallLineEnd();
                    w_end = w.wall.GetWallLineStart();
                }
                Vector2 v = w_end - w_start;

                Vector3 v_1 = new Vector3(v.x, 0f, v.y);
                v_1.Normalize();
                Vector3 v_2 = Vector3.Cross(t_1, d_d);
                Vector3 v_3 = Vector3.Cross(t_1, v_1);

                v_2.Normalize();
                v_3.Normalize();
                // Only the side matters, not the angle: any chain wall pointing into the drag side
                // passes. A chain wall parallel to the moved wall gives a zero cross product,
                // which matches only when the drag is parallel too.
                if (GeometryHelper.CheckEqual(v_2, v_3))
                    return true;
                else
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Works like the loop in GetYanShenWall but returns every accepted wall, in chain order,
        /// up to the first rejected one. Null entries are skipped without ending the walk, and each
        /// accepted wall gets its near and far ends recorded.
        /// </summary>
        private static List<GLDrawObj2DHouseWallLine> GetInterWalls(List<GLDrawObj2DHouseWallLine> walls, Vector2 targetpoint,Vector2 other, Vector2 dpos_mm)
        {
            List<GLDrawObj2DHouseWallLine> reswall = new List<GLDrawObj2DHouseWallLine>();
            Vector2 p_lj = targetpoint;
            for (int i = 0; i < walls.Count; i++)
            {
                var _w = walls[i];
                if (_w == null || _w.wall == null)
                    continue;
    
                bool b_enable = CheckCanInter(_w, p_lj, targetpoint, other, dpos_mm);
                var w_start = _w.wall.GetWallLineStart();
                var w_end = _w.wall.GetWallLineEnd();

                if (GeometryHelper.CheckEqual(p_lj, _w.wall.GetWallLineEnd()))
                {
                    w_start = _w.wall.GetWallLineEnd();
                    w_end = _w.wall.GetWallLineStart();
                }
                if (!b_enable)
                    break;
                _w.SetMoveLinePathStart(w_start);
                _w.SetMoveLinePathEnd(w_end);
                reswall.Add(_w);
                p_lj = w_end;
            }
           
            return reswall;
        }
     

        /// <summary>
        /// Returns false for a missing wall, or for one within 5 degrees of parallel, in either
        /// direction, to the line targetpoint–other; otherwise true. A chain wall at 3 degrees is
        /// rejected and one at 90 degrees is accepted.
        /// </summary>
        private bool CheckYSXJ(Vector2 targetpoint, Vector2 other, GLDrawObj2DHouseWallLine w)
        {
            if (w == null || w.wall == null)
                return false;
            var w_start = w.wall.GetWallLineEnd();
            var w_end = w.wall.GetWallLineStart();
            Vector2 v1 = targetpoint - other;
            Vector2 v2 = w_start - w_end;
            float a1 = Vector2.Angle(v1.normalized, v2.normalized);
            float a2 = Vector2.Angle(-v1.normalized, v2.normalized);
            if (a1 < 5 || a2 < 5)
                return false;
            return true;
        }

        /// <summary>
        /// Returns the new position of targetpoint and records the changes its move causes. With no
        /// direct neighbours, the endpoint follows the raw drag. With neighbours but no chain, it
        /// moves by the perpendicular offset and a connector from the new point back to the old one
        /// is queued.
        /// </summary>
        private Vector2 GetXFPoint(Vector2 targetpoint, Vector2 other, Vector2 dpos_mm, float d, Vector2 cur_pos_mm, Vector2 dragdown_mm, List<GLDrawObj2DHouseWallLine> xls, List<GLDrawObj2DHouseWallLine> walls_sn, ref List<GLDrawObj2DHouseWallLine> deletes, ref List<List<Vector2>> newlines, ref Dictionary<GLDrawObj2DHouseWallLine, Vector2> change_start, ref Dictionary<GLDrawObj2DHouseWallLine, Vector2> change_end)
        {
            Vector2 p = targetpoint;


            if (xls.Count == 0)
            {
                Vector2 offset1 = cur_pos_mm - dragdown_mm;
                p = targetpoint + offset1;
            }
            else
            {
                if (walls_sn.Count == 0)
                {
                    p = targetpoint + dpos_mm;
                    newlines.Add(new List<Vector2>() { p, targetpoint });
                }
                else
                {
                    // Otherwise the new position comes from the first accepted chain wall, in
                    // order, that is not near-parallel and whose segment the shifted line crosses
                    // at a point other than its far end.
                    List<GLDrawObj2DHouseWallLine> t = GetInterWalls(walls_sn, targetpoint,other,dpos_mm);
                    bool b = false;
                    int index = -1;
                    ///存在相交的墙线
                    for (int i = 0; i < t.Count; i++)
                    {
                        var w = t[i];
                        if (CheckYSXJ(targetpoint, other, w))
                        {
                            Vector2 start = w.wall.GetWallLineStart();
                            Vector2 end = w.wall.GetWallLineEnd();
                            Vector2 jiodian = default;
                            //start,end是这条墙线的起点与终点
                            if (GeometryHelper.CheckStraightIntersect(targetpoint + dpos_mm, other + dpos_mm, start, end, ref jiodian)
                                && GeometryHelper.CheckAtSegment(start, end, jiodian)
                                && (!GeometryHelper.CheckEqual(jiodian, w.move_line_path_end)))
                            {
                                p = jiodian;
                                b = true;
                                index = i;
                                break;
                            }
                        }
                    }
                    // The walls from the chain start up to the hit are then resolved. Walls before
                    // the hit are deleted until one whose near end has more than one neighbour is
                    // met; from then on nothing further is deleted. The hit wall is trimmed (its
                    // near end set to p) only while deletion is still allowed. A wall whose near
                    // end already equals p is left alone.
                    if (b)
                    {
                        bool b_need_del = true;
                        for (int i = 0; i <= index; i++)
                        {
                            GLDrawObj2DHouseWallLine w = walls_sn[i];
                            if (w == null || w.wall == null)
                                continue;
                            if (GeometryHelper.CheckEqual(p, w.move_line_path_start))
                            {
                                continue;
                            }
                            bool b_start = GeometryHelper.CheckEqual(w.wall.GetWallLineStart(), w.move_line_path_start);
                            List<GLDrawObj2DHouseWallLine> ls = null;
                            if (b_start)
                                ls = w.start_walls;
                            else
                                ls = w.end_walls;
                            if (i == index)
                            {
                                ///边界处理
                                if (i == 0)
                                {
                                    // When the hit is the first chain wall and exactly two direct
                                    // neighbours lie collinear through the moved endpoint, each of
                                    // them gets p instead: its start if that start sits at
                                    // targetpoint, otherwise its end.
                                    if (xls.Count == 2 && CheckCollinear(xls[0], xls[1]))
                                    {
                                        for (int j = 0; j < xls.Count; j++)
                                        {
                                            if (GeometryHelper.CheckEqual(xls[j].wall.GetWallLineStart(), targetpoint))
                                                change_start.Add(xls[j], p);
                                            else
                                                change_end.Add(xls[j], p);
                                        }
                                    }
                                    else
                                    {
                                        // When the hit is the first wall in the chain, this wall
                                        // itself is one of the walls at that junction. More than
                                        // one wall there means the junction is shared and the wall
                                        // is kept as it is. Further along the chain, the
                                        // previous chain wall is there too, so the same holds.
                                        if (ls.Count > 1)
                                        {
                                            b_need_del = false;
                                        }
                                        else
                                        {
                                            if (b_need_del)
                                            {
                                                if (b_start)
                                                    change_start.Add(w, p);
                                                else
                                                    change_end.Add(w, p);
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    if (ls.Count > 1)
                                    {
                                        b_need_del = false;
                                    }
                                    else
                                    {
                                        if (b_need_del)
                                        {
                                            if (b_start)
                                                change_start.Add(w, p);
                                            else
                                                change_end.Add(w, p);
                                        }
                                    }
                                }
                                continue;
                            }
                            if (b_need_del)
                            {
                                if (ls.Count > 1)
                                {
                                    b_need_del = false;
                                    continue;
                                }
                                deletes.Add(w);

                            }
                        }
                    }
                    else
                    {
                        // Without a segment hit, the chosen wall is the last chain wall reaching
                        // into the drag side, or the first wall if it crosses the original line.
                        // That wall is extended or trimmed to where the shifted line meets its
                        // infinite line.
                        GLDrawObj2DHouseWallLine w;


                        w = GetYanShenWall(walls_sn, targetpoint, other,dpos_mm);

                        if (CheckYSXJ(targetpoint, other, w))
                        {
                            var wq1 = w.wall.GetWallLineStart();
                            var wq2 = w.wall.GetWallLineEnd();
                            Vector2 jiodian = default;
                            if (GeometryHelper.CheckStraightIntersect(targetpoint + dpos_mm, other + dpos_mm, wq1, wq2, ref jiodian))
                            {
                                p = jiodian;
                                // cc tells whether the wall's real start is its near end, and jjk
                                // whether the offset points within 90 degrees of near→far. The far
                                // end is set to the intersection when jjk holds and the near end
                                // otherwise, mapped to start or end through cc.
                                bool cc = GeometryHelper.CheckEqual(w.wall.GetWallLineStart(), w.move_line_path_start);
                                Vector2 tt1 = w.move_line_path_end - w.move_line_path_start;
                                tt1.Normalize();
                                bool jjk = Vector2.Angle(dpos_mm.normalized, tt1) < 90;
                                if (cc)
                                {
                                    if (jjk)
                                        change_end.Add(w, jiodian);
                                    else
                                        change_start.Add(w, jiodian);
                                }
                                else
                                {

                                    if (jjk)
                                        change_start.Add(w, jiodian);
                                    else
                                        change_end.Add(w, jiodian);
                                }

                            }
                            else
                            {
                                // When the shifted line does not meet that wall's line, the end
                                // falls back to the same result as an unchained end: the offset
                                // point plus a connector.
                                p = targetpoint + dpos_mm;
                                newlines.Add(new List<Vector2>() { p, targetpoint });
                            }
                        }
                        else
                        {
                            // A missing or near-parallel wall falls back the same way.
                            p = targetpoint + dpos_mm;
                            newlines.Add(new List<Vector2>() { p, targetpoint });
                        }

                    }

                }

            }
            return p;
        }
        /// <summary>
        /// Returns true when the two centre lines share an endpoint and that shared point lies on
        /// the segment joining their other two ends, as for (0,0)–(1000,0) and (1000,0)–(3000,0);
        /// two walls meeting at a right-angle corner give false. Also returns false for a missing
        /// wall or centre line.
        /// </summary>
        private bool CheckCollinear(GLDrawObj2DHouseWallLine w1, GLDrawObj2DHouseWallLine w2)
        {
            if (w1 == null || w1.wall == null)
                return false;
            if (w2 == null || w2.wall == null)
                return false;
            var line1 = w1.wall.GetCenterLine();
            var line2 = w2.wall.GetCenterLine();
            if (w1.wall.GetCenterLine() == null)
                return false;
            if (w2.wall.GetCenterLine() == null)
                return false;
            if (GeometryHelper.CheckEqual(line1.start, line2.start))
            {
                return GeometryHelper.CheckAtSegment(line1.end, line2.end, line1.start);
            }
            else if (GeometryHelper.CheckEqual(line1.start, line2.end))
            {
                return GeometryHelper.CheckAtSegment(line1.end, line2.start, line1.start);

            }
            else if (GeometryHelper.CheckEqual(line1.end, line2.start))
            {
                return GeometryHelper.CheckAtSegment(line1.start, line2.end, line1.end);
            }
            else if (GeometryHelper.CheckEqual(line1.end, line2.end))
            {
                return GeometryHelper.CheckAtSegment(line1.start, line2.start, line1.end);
            }
            return false;
        }


        /// <summary> 墙的移动 是根据  墙的中心线来移动的 </summary>
        public bool Move(EditorControl2D con, NewHouseOneLayerMng info, Vector2 cur_pos_mm, Vector2 dragdown_mm,int thickness)
        {
            // Applies a sideways drag of this wall. GetMoveInfo computes the new endpoints and
            // side effects, CheckPoint validates the queued points with the editor control, and
            // only then are centre lines changed and everything handed to
            // info.ChangeComprehensive. A false return means nothing was changed. thickness is the
            // key under which all new connector lines are passed.
            Vector2 cur_start, cur_end;
            cur_start = default(Vector2);
            cur_end = default(Vector2);
            int th_up = wall.GetWallThicknessUp();
            int th_down = wall.GetWallThicknessUp();
            List<GLDrawObj2DHouseWallLine> deletes;
            List<List<Vector2>> newlines;
            Dictionary<GLDrawObj2DHouseWallLine, Vector2> change_start;
            Dictionary<GLDrawObj2DHouseWallLine, Vector2> change_end;
            deletes = new List<GLDrawObj2DHouseWallLine>();
            newlines = new List<List<Vector2>>();
            change_start = new Dictionary<GLDrawObj2DHouseWallLine, Vector2>();
            change_end = new Dictionary<GLDrawObj2DHouseWallLine, Vector2>();

            GetMoveInfo(cur_pos_mm, dragdown_mm, ref cur_start, ref cur_end, ref deletes, ref newlines, ref change_start, ref change_end);
            /// 判断线是否合法
            if (!CheckPoint(con, newlines, change_start, change_end))
                return false;

            // Related walls are collected from the neighbours of every deleted, changed or moved
            // wall; AddXiangGuanWall keeps duplicates out.
            List<NewWallMng> xiangguan_wall = new List<NewWallMng>();///相关的墙

            List<Data.House.Client.CCenterLine> wall_cl = new List<Data.House.Client.CCenterLine>();              ///本身的墙线

            ///被删除的墙线
            for (int i = 0; i < deletes.Count; i++)
            {
                // Deleted walls contribute their data to wall_cl; entries without a wall or data
                // are skipped.
                var del_wall = deletes[i];
                if (del_wall == null || del_wall.wall == null||del_wall.wall.GetDataRef<Data.House.Client.CCenterLine>()==null)
                    continue;
                wall_cl.Add(deletes[i].wall.GetDataRef<Data.House.Client.CCenterLine>());
                AddXiangGuanWall(del_wall.start_walls, ref xiangguan_wall);
                AddXiangGuanWall(del_wall.end_walls, ref xiangguan_wall);
            }
           
            List<LineOpen> list = new List<LineOpen>();
            for (int i = 0; i < newlines.Count; i++)
            {
                // Only two-point entries become straight centre lines, and GetXFPoint always
                // queues two points.
                if (newlines[i].Count == 2) {
                    LineOpen l = LineOpen.Get(Data.Common.EnumLineType.straight, newlines[i][0], newlines[i][1]);
                    list.Add(l);
                }
            }
            Dictionary<int, List<LineOpen>> new_center_line = new Dictionary<int, List<LineOpen>>();
            new_center_line.Add(thickness, list);

            Dictionary<LineOpen, Data.House.Client.CCenterLine> cp_center_line = new Dictionary<LineOpen, Data.House.Client.CCenterLine>();
            // Neighbour centre lines are edited in place and re-initialised before
            // ChangeComprehensive runs, and each is mapped to its data in cp_center_line.
            // Dictionary.Add throws on a repeated key, so a wall must not appear in both
            // change_start and change_end, or be the same as this wall.
            foreach (var v in change_start)
            {
                if (v.Key == null || v.Key.wall == null)
                    continue;
                var line = v.Key.wall.GetCenterLine();
                if (line == null)
                    continue;
                line.start = v.Value;
                line.Init();
                cp_center_line.Add(line, v.Key.wall.GetDataRef<Data.House.Client.CCenterLine>());
                AddXiangGuanWall(v.Key.start_walls, ref xiangguan_wall);
                AddXiangGuanWall(v.Key.end_walls, ref xiangguan_wall);
            }

            foreach (var v in change_end)
            {
                if (v.Key == null || v.Key.wall == null)
                    continue;
                var line = v.Key.wall.GetCenterLine();
                if (line == null)
                    continue;
                line.end = v.Value;
                line.Init();
                cp_center_line.Add(line, v.Key.wall.GetDataRef<Data.House.Client.CCenterLine>());
                AddXiangGuanWall(v.Key.start_walls, ref xiangguan_wall);
                AddXiangGuanWall(v.Key.end_walls, ref xiangguan_wall);
            }
            // This wall's own centre line takes cur_start and cur_end and is added to the changed
            // set last.
            if (wall != null && wall.GetCenterLine() != null)
            {
                wall.GetCenterLine().start = cur_start;
                wall.GetCenterLine().end = cur_end;
                wall.GetCenterLine().Init();
                
                cp_center_line.Add(wall.GetCenterLine(), wall.GetDataRef<Data.House.Client.CCenterLine>());
                AddXiangGuanWall(this.start_walls, ref xiangguan_wall);
                AddXiangGuanWall(this.end_walls, ref xiangguan_wall);
            }
            // Related walls that are already being deleted or changed are dropped, so each data
            // object reaches ChangeComprehensive in one role only.
            List<Data.House.Client.CCenterLine> xiangguan_c = new List<Data.House.Client.CCenterLine>();
            for (int i = 0; i < xiangguan_wall.Count; i++)
            {
                var w = xiangguan_wall[i];
                if (w == null)
                    continue;
                if (w.GetDataRef<Data.House.Client.CCenterLine>() == null)
                    continue;
                if (w.GetCenterLine() == null)
                    continue;
                if (wall_cl.Contains(w.GetDataRef<Data.House.Client.CCenterLine>()) || cp_center_line.ContainsValue(w.GetDataRef<Data.House.Client.CCenterLine>()))
                    continue;
                xiangguan_c.Add(w.GetDataRef<Data.House.Client.CCenterLine>());
            }
            info.ChangeComprehensive(wall_cl, new_center_line, cp_center_line, xiangguan_c);
            return true;
        }
        /// <summary>
        /// Appends each non-null wall manager not yet in xgwall, keeping first-seen order.
        /// </summary>
        private void AddXiangGuanWall(List<GLDrawObj2DHouseWallLine> ws, ref List<NewWallMng> xgwall)
        {

            for (int i = 0; i < ws.Count; i++)
            {
                if (ws[i] == null)
                    continue;
                if (ws[i].wall == null)
                    continue;
                if (xgwall.Contains(ws[i].wall))
                    continue;
                xgwall.Add(ws[i].wall);
            }
        }

        /// <summary>
        /// Returns false when there is no control. Otherwise every connector point and every new
        /// neighbour endpoint must pass con.CheckPoint, and the check stops at the first failure.
        /// Empty inputs pass.
        /// </summary>
        public bool CheckPoint(EditorControl2D con, List<List<Vector2>> newlines, Dictionary<GLDrawObj2DHouseWallLine, Vector2> change_start, Dictionary<GLDrawObj2DHouseWallLine, Vector2> change_end)
        {
            if (con == null)
                return false;
            for (int i = 0; i < newlines.Count; i++)
            {
                for (int j = 0; j < newlines[i].Count; j++)
                {
                    if (!(con.CheckPoint(newlines[i][j])))
                    {
                        return false;
                    }
                }
            }
            foreach (var v in change_start)
            {
                if (!con.CheckPoint(v.Value))
                {
                    return false;
                }
            }
            foreach (var v in change_end)
            {
                if (!con.CheckPoint(v.Value))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
