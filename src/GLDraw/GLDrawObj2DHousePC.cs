/*
 * Base editing and drawing logic for the window objects of types e_win_pc_yz, e_win_pc_L and
 * e_win_pc_U. The Create factories pick the subclass from the type, wire in the camera and
 * manager, and snapshot lens, forward_type and b_s_to_e so that BackOld can restore them. A
 * subclass keeps its CWindowPC in data and rebuilds the geometry object info in its InitInfo. It
 * then calls AddPCBaseDraw, AddPCPoint and AddRayControlChangeWidth to emit fills, outlines and
 * drag handles. Handle drags come back through ChangeStart, ChangeEnd and ChangeWidth, which write
 * into data.lens or data.ws and call InitInfo to redraw. The I-prefixed members implement
 * IGLDrawObjChooseInfoPC by reading or writing height, start height and the up/down lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;
using Data.House;
using Data.House.Client;
using UnityEngine.UI;
using GLDraw;
using UnityEngine.Events;
using static EditorControl3D;
using static GeometryHelper;

namespace GLDraw
{
    /// <summary>
    /// 飘窗绘制
    /// </summary>
    public class GLDrawObj2DHousePC : GLDrawObj2DHouseDWPC, IGLDrawObjChooseInfoPC
    {
        /// <summary>
        /// The L subclass's CheckData uses ys_high and ys_start_high for newly created data, and
        /// the YZ subclass uses ys_high.
        /// </summary>
        protected const int ys_high = 1800;//pc高度默认值
        protected const int ys_start_high = 600;
        /// <summary>
        /// SetWidthS clamps every depth into [min_width, max_width], so a requested 0 becomes 1 and
        /// a requested 1500 becomes 1000.
        /// </summary>
        protected const int min_width = 1;//pc最小深度
        protected const int max_width = 1000;

        #region 数据
        public CWindowPC data { get; protected set; }//data
        /// <summary>
        /// Geometry helper rebuilt by each subclass InitInfo; the drawing and width-drag code read
        /// centers, normals and paths from it and do nothing while it is null.
        /// </summary>
        public HelperClass.IPCPolygon info { get; protected set; }
        /// <summary>
        /// Set only by the first Create overload; while it is null, the center and size queries
        /// skip this object and the L subclass ignores start and end drags.
        /// </summary>
        public NewWindowPCMng mng { get; protected set; }//具体的飘窗管理

        #region IPCPolygon infos
        public DWGJType type { get; protected set; }
        /// <summary>
        /// Cursor position used to place the shape through PCPolygonNotBelong when there is no wall
        /// (cur_belong null); it is set via SetMouseWorldPos.
        /// </summary>
        public Vector2 mouse_wpos { get; protected set; }
        /// <summary>
        /// Snapshot taken in Create and restored by BackOld, together with old_forward_type and
        /// old_b_s_to_e.
        /// </summary>
        public List<int> old_lens { get; protected set; }
        public byte old_forward_type { get; protected set; }
        public bool old_b_s_to_e { get; protected set; }
        #endregion
        #endregion

      
        /// <summary>
        /// Returns null for null data or for a type other than the three handled window types. The
        /// snapshot copies lens into a new list, so later edits to data.lens leave old_lens
        /// unchanged.
        /// </summary>
        public static GLDrawObj2DHousePC Create(EditorControl2D cam, NewWindowPCMng mng, CWindowPC data, NewWallMng belong)
        {
            if (data == null)
            {
                return null;
            }

            GLDrawObj2DHousePC info2d = null;
            switch ((DWGJType)data.type)
            {
                case DWGJType.e_win_pc_yz:
                    {
                        info2d = new GLDrawObj2DHousePC_YZ(data, belong);
                    }
                    break;
                case DWGJType.e_win_pc_L:
                    {
                        info2d = new GLDrawObj2DHousePC_L(data, belong);
                    }
                    break;
                case DWGJType.e_win_pc_U:
                    {
                        info2d = new GLDrawObj2DHousePC_U(data, belong);
                    }
                    break;
            }
            

            if (info2d != null && info2d.data != null)
            {
                info2d.cam = cam;
                info2d.mng = mng;

                info2d.old_lens = new List<int>();
                info2d.old_lens.AddRange(info2d.data.lens);
                info2d.old_forward_type = info2d.data.forward_type;
                info2d.old_b_s_to_e = info2d.data.b_s_to_e;


                // Initial lock values; b_lock_up_down is what ISetHeight hands to data.SetHeight
                // unless ISetLockUpDown changes it.
                info2d.b_lock_start_end = 0;
                info2d.b_lock_up_down = 2;
            }

            return info2d;
        }
        /// <summary>
        /// Builds an object with no data and no wall. The YZ and L constructors fill in default
        /// data through CheckData, so the snapshot below still runs for them. mng stays null, so
        /// GetObjCenterM2 and GetObjSizeM2 leave this object out.
        /// </summary>
        public static GLDrawObj2DHousePC Create(EditorControl2D cam,DWGJType type)
        {
            GLDrawObj2DHousePC info2d = null;
            switch (type)
            {
                case DWGJType.e_win_pc_yz:
                    {
                        info2d = new GLDrawObj2DHousePC_YZ(null, null);
                    }
                    break;
                case DWGJType.e_win_pc_L:
                    {
                        info2d = new GLDrawObj2DHousePC_L(null, null);
                    }
                    break;
                case DWGJType.e_win_pc_U:
                    {
                        info2d = new GLDrawObj2DHousePC_U(null, null);
                    }
                    break;
            }
            if (info2d != null && info2d.data != null)
            {
                info2d.cam = cam;
                info2d.mng = null;

                info2d.old_lens = new List<int>();
                info2d.old_lens.AddRange(info2d.data.lens);
                info2d.old_forward_type = info2d.data.forward_type;
                info2d.old_b_s_to_e = info2d.data.b_s_to_e;


                info2d.b_lock_start_end = 0;
                info2d.b_lock_up_down = 2;
            }
            return info2d;
        }

        /// <summary>
        /// 获取obj的中心点 m2
        /// </summary>
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            // Returns null for an empty input, and also when no entry yields a path (wrong type,
            // no manager, no polygon or an empty down path).
            if (list == null || list.Count == 0)
            {
                return null;
            }

            List<Vector2> pts = new List<Vector2>();

            for (int x = 0; x < list.Count; x++)
            {
                GLDrawObj2DHousePC info2d = list[x] as GLDrawObj2DHousePC;
                if (info2d == null)
                {
                    continue;
                }

                if (info2d.mng == null)
                {
                    continue;
                }

                // Points come from the manager's polygon, not from info, so only objects with a
                // manager contribute.
                HelperClass.PCPolygon polygon = info2d.mng.GetPCPolygon();
                if (polygon == null)
                {
                    continue;
                }

                List<Vector2> path = polygon.FindPCPlateDown();
                if (path == null || path.Count == 0)
                {
                    continue;
                }

                pts.AddRange(path);
            }

            if (pts.Count == 0)
            {
                return null;
            }

            // Center of the points collected from all the listed windows together, scaled by
            // 1/1000: a center at (3000, 1500) becomes (3, 1.5).
            Vector2 result = GeometryHelper.GetCenter(pts) / 1000.0f;

            pts.Clear();
            pts = null;

            return result;
        }
        /// <summary>
        /// 获取bound大小
        /// </summary>
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
            {
                return null;
            }

            List<Vector2> pts = new List<Vector2>();

            for (int x = 0; x < list.Count; x++)
            {
                GLDrawObj2DHousePC info2d = list[x] as GLDrawObj2DHousePC;
                if (info2d == null)
                {
                    continue;
                }

                if (info2d.mng == null)
                {
                    continue;
                }

                HelperClass.PCPolygon polygon = info2d.mng.GetPCPolygon();
                if (polygon == null)
                {
                    continue;
                }

                List<Vector2> path = polygon.FindPCPlateDown();
                if (path == null || path.Count == 0)
                {
                    continue;
                }

                pts.AddRange(path);
            }

            if (pts.Count == 0)
            {
                return null;
            }

            // Bounds size of all the collected points, scaled the same way: a size of (2400, 600)
            // becomes (2.4, 0.6).
            Vector2 result = GeometryHelper.GetBoundsSize(pts) / 1000.0f ;

            pts.Clear();
            pts = null;

            return result;
        }

        public int IGetLockUpDown()
        {
            return b_lock_up_down;
        }
        /// <summary>
        /// Returns 0 when no data is attached; IGetLDG does the same.
        /// </summary>
        public int IGetHeight()
        {
            if (data == null)
            {
                return 0;
            }
            return data.GetHight();
        }
        public int IGetLDG()
        {
            if (data == null)
            {
                return 0;
            }
            return data.GetStartHight();
        }

        public bool ISetLockUpDown(int i)
        {
            ChangeLockUpDown(i);
            return true;
        }
        /// <summary>
        /// Returns false without calling SetHeight when there is no data or the height is
        /// unchanged. Otherwise it returns the result of data.SetHeight, which also receives the
        /// current up/down lock.
        /// </summary>
        public bool ISetHeight(int l)
        {
            if (data == null)
            {
                return false;
            }

            if (data.high == l)
            {
                return false;
            }

            return data.SetHeight(l, b_lock_up_down);
        }
        /// <summary>
        /// Writes start_high directly with no range check and returns true only if the value
        /// changed.
        /// </summary>
        public bool IetLDG(int l)
        {
            if (data == null)
            {
                return false;
            }

            if (data.start_high == l)
            {
                return false;
            }

            data.start_high = l;

            return true;
        }

        /// <summary>
        /// 回退
        /// </summary>
        public void BackOld()
        {
            if (data == null)
            {
                return;
            }

            // Assigns a copy of the snapshot list, so later length edits do not alter the
            // snapshot. Depths (ws) are not
            // reverted.
            data.lens = old_lens == null ? null : new List<int>(old_lens);
            // InitInfo is not called here, so the caller must redraw before the shapes show the
            // restored values.
            data.forward_type = old_forward_type;
            data.b_s_to_e = old_b_s_to_e;
        }
        public void SetMouseWorldPos(Vector2 mouse_wpos)
        {
            this.mouse_wpos = mouse_wpos;
        }
        public CWindowPC GetApplyData()
        {
            return data;
        }
        public void SetApplyData(CWindowPC data)
        {
            this.data = data;
        }

        /// <summary>
        /// Returns an empty list when there is no data, otherwise a one-element list holding data
        /// itself.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            List<object> objs = new List<object>();
            if (data == null)
            {
                return objs;
            }
            objs.Add(data);
            return objs;
        }

        public void ChangeForward()
        {
            if (data == null)
            {
                return;
            }
            data.ChangeForward();
        }
        public virtual void ChangeStart(Vector2 cur_wp, ref bool b_change)
        {

        }
        /// <summary>
        /// Moves the start using the first wall group of downs. FindPos gives the cursor's position
        /// along the wall center sublines, and the result is stored in lens[0]. When the group's
        /// plane is the wall's down plane, the length is measured from the far end: with a maximum
        /// position of 3000 and the cursor at 800, lens[0] becomes 2200; in the other case it
        /// becomes 800. b_change is left as passed.
        /// </summary>
        protected void ChangeStart(Vector2 cur_wp, ref bool b_change, List<HelperClass.WallSubLineGroupDWPC> downs)
        {
            if (data == null)
            {
                return;
            }

            if (downs == null || downs.Count == 0)
            {
                return;
            }

            HelperClass.WallSubLineGroupDWPC g = downs[0];
            if (g == null || g.wall == null || g.plane == null)
            {
                return;
            }

            List<HelperClass.WallSubLine> lines = g.wall.GetWallCenterSubLine();
            if (lines == null || lines.Count == 0)
            {
                return;
            }

            float len1 = HelperClass.WallSubLine.FindPos(lines, cur_wp);
            if (g.wall.GetPlaneDown() == g.plane)
            {//plane平面的上墙

                float max = lines.Max(p => Mathf.Max(p.start.pos, p.end.pos));

                data.lens[0] = Mathf.RoundToInt(max - len1);
                InitInfo();
            }
            else
            {
                data.lens[0] = Mathf.RoundToInt(len1);
                InitInfo();
            }
        }
        public virtual void ChangeEnd(Vector2 cur_wp, ref bool b_change)
        {

        }
        /// <summary>
        /// Mirror of ChangeStart that uses the last group of downs and writes lens[1]. Here the
        /// far-end measurement applies when the plane is not the wall's down plane, so with max
        /// 3000 and the cursor at 800 that case gives 2200 and the other case gives 800.
        /// </summary>
        protected void ChangeEnd(Vector2 cur_wp, ref bool b_change, List<HelperClass.WallSubLineGroupDWPC> downs)
        {
            if (data == null)
            {
                return;
            }

            if (downs == null || downs.Count == 0)
            {
                return;
            }

            HelperClass.WallSubLineGroupDWPC g = downs[downs.Count - 1];
            if (g == null || g.wall == null || g.plane == null)
            {
                return;
            }

            List<HelperClass.WallSubLine> lines = g.wall.GetWallCenterSubLine();
            if (lines == null || lines.Count == 0)
            {
                return;
            }

            float len1 = HelperClass.WallSubLine.FindPos(lines, cur_wp);
            if (g.wall.GetPlaneDown() == g.plane)
            {//plane平面的上墙
                data.lens[1] = Mathf.RoundToInt(len1);
                InitInfo();
            }
            else
            {
                float max = lines.Max(p => Mathf.Max(p.start.pos, p.end.pos));

                data.lens[1] = Mathf.RoundToInt(max - len1);
                InitInfo();
            }
        }
        /// <summary>
        /// Drag handler for the depth handle at index. The old center and normal of that offset
        /// segment come from info, and the reference direction old_p2 is -normal*width passed
        /// through Rotate by -90 degrees.
        /// </summary>
        public void ChangeWidth(int index, Vector2 cur_wp)
        {
            if (info == null)
            {
                return;
            }

            Vector2 center = Vector2.zero;
            Vector2 normal = Vector2.zero;
            if (!info.FindOffset1OldCenterAndNormal(index, ref center, ref normal))
            {
                return;
            }

            float width = GetWidths(index);
            Vector2 old_p2 = Rotate(center - normal * width - center, -90.0f);



            Vector2 v2 = cur_wp - center;


            // A cursor on the far side of the reference direction (angle over 180) collapses the
            // depth; SetWidthS then clamps that 0 up to min_width, giving 1.
            if (AngleFromTo(old_p2, v2) > 180.0f)
            {//反方向的都设置为0
                SetWidthS(0, index);
                return;
            }

            // Otherwise the new depth is GetDistance of the cursor against the line through center
            // and center + old_p2, rounded (482.6 becomes 483) and then clamped to at most 1000.
            float dis = GetDistance(center, center + old_p2, cur_wp);
            SetWidthS(Mathf.RoundToInt(dis), index);
        }
        protected virtual void CheckData()
        {

        }
        public virtual void SetBelong(NewWallMng belong, bool b_initinfo = true, bool b_auto_change_forward = true)
        {

        }
        public virtual void SetLens(int length, int index, bool b_initinfo = true, bool b_checklegal = true)
        {

        }
        /// <summary>
        /// Returns 0 when data or ws is missing or the index is past the end, for example index 1
        /// on the single-entry YZ list.
        /// </summary>
        public int GetWidths(int index)
        {
            if (data == null || data.ws == null)
            {
                return 0;
            }

            if (data.ws.Count > index)
            {
                return data.ws[index];
            }
            return 0;
        }
        /// <summary>
        /// Clamps w to [1, 1000] before writing. An index past the end of ws is ignored, but
        /// InitInfo still redraws when b_initinfo is set.
        /// </summary>
        public void SetWidthS(int w, int index, bool b_initinfo = true)
        {
            if (data == null || data.ws == null)
            {
                return;
            }

            if (w < min_width)
            {
                w = min_width;
            }

            if (w > max_width)
            {
                w = max_width;
            }

            if (data.ws.Count > index)
            {
                data.ws[index] = Mathf.RoundToInt(w);
            }

            if(b_initinfo)
                InitInfo();
        }

        public virtual void SetBoolS2E(bool b, bool b_initinfo = true)
        {

        }

        /// <summary>
        /// 检测向内向外飘窗的可能性
        /// </summary>
        protected bool CheckForwardPC()
        {
            // Returns true when any room on the wall's floor contains the wall's down plane, and
            // false when there is no wall, floor or room list. The subclasses' SetBelong maps true
            // to forward_type 1 and false to 2.
            if (cur_belong == null)
            {
                return false;
            }

            NewHouseOneLayerMng floor = cur_belong.FindMngByParents<NewHouseOneLayerMng>();
            if (floor == null)
            {
                return false;
            }

            List<NewRoomMng> rooms = floor.GetRooms();
            if (rooms == null)
            {
                return false;
            }

            for (int x = 0; x < rooms.Count; x++)
            {
                NewRoomMng room = rooms[x];
                if (room == null)
                {
                    continue;
                }

                if (room.CheckContainsNewWallPlaneMng(cur_belong.GetPlaneDown()))
                {
                    return true;
                }
            }
            return false;
        }

        #region 实例化

        /// <summary>
        /// Builds fresh data from the given values; the lens and ws lists are stored by reference,
        /// so the caller's lists become data.lens and data.ws.
        /// </summary>
        protected void CreateData(int t, byte forward_type, bool b_s_to_e, List<int> lens, List<int> ws, int high, int start_high)
        {
            data = new CWindowPC();
            data.type = t;
            data.forward_type = forward_type;
            data.b_s_to_e = b_s_to_e;
            data.lens = lens;
            data.ws = ws;
            data.high = high;
            data.start_high = start_high;
        }
        /// <summary>
        /// Draws the base shape from info. The filled outline joins offset path 1, the upper end
        /// cut point, offset path 2 reversed and the upper start cut point into one closed ring for
        /// triangulation.
        /// </summary>
        protected void AddPCBaseDraw()
        {
            if (info == null)
            {
                return;
            }

            List<Vector2> p1 = info.FindOffsetPath1();
            List<Vector2> p2 = info.FindOffsetPath2();
            if (p1 != null && p2 != null && p1.Count >= 2 && p2.Count >= 2)
            {
                List<Vector2> path_tri = new List<Vector2>();
                path_tri.AddRange(p1);

                //增加一个切面点
                HelperClass.WallSubPoint? up_end = info.FindUpEnd();
                if (up_end != null)
                {
                    path_tri.Add(up_end.Value.v);
                }

                // Reverse works in place, so the p2 outline drawn below follows the reversed
                // order.
                p2.Reverse();
                path_tri.AddRange(p2);
                //增加一个切面点
                HelperClass.WallSubPoint? up_start = info.FindUpStart();
                if (up_start != null)
                {
                    path_tri.Add(up_start.Value.v);
                }

                // Triangulates with no holes; the fill is added only if at least three points and
                // three triangle entries come back.
                TriangleInfo tri = P2tHelper.GetTriangles(path_tri, new List<List<Vector2>>(), 1.0f);
                if (tri != null && tri.points != null && tri.triangles != null && tri.points.Count >= 3 && tri.triangles.Count >= 3)
                {
                    AddFill2D(tri.points, tri.triangles, GLDrawObjColorType.e_color_white150, GLDrawObjColorType.e_color_white150);
                }

                List<Vector2> a2 = info.FindOldPath2();
                if (a2 != null)
                {
                    AddPathLine2D(a2, GLDrawObjColorType.e_color_153_153_153_255, GLDrawObjColorType.e_color_255_128_64_255, null, 2);
                }
                AddPathLine2D(p2, GLDrawObjColorType.e_color_153_153_153_255, GLDrawObjColorType.e_color_255_128_64_255, null, 2);
            }

            // The outer polygon gets its own lighter fill and a closed outline, and it is drawn
            // even when the offset paths are missing.
            List<Vector2> big_polygon = info.FindPCMaxPolygon();
            if (big_polygon != null && big_polygon.Count >= 3)
            {
                TriangleInfo tri = P2tHelper.GetTriangles(big_polygon, new List<List<Vector2>>(), 1.0f);
                if (tri != null && tri.points != null && tri.triangles != null && tri.points.Count >= 3 && tri.triangles.Count >= 3)
                {
                    AddFill2D(tri.points, tri.triangles, GLDrawObjColorType.e_color_white200, GLDrawObjColorType.e_color_white200);
                }
                AddPolygonLine2D(big_polygon, GLDrawObjColorType.e_color_153_153_153_255, GLDrawObjColorType.e_color_255_128_64_255, null, 2);
            }
        }
        /// <summary>
        /// Adds one width handle for each of the indices 0, 1 and 2, mapped to pc_change_width1, 2
        /// and 3. Each handle sits at the old segment center moved by -normal times the current
        /// depth, with radius size/2 = 120 and mun 20. An index for which info finds no center and
        /// normal gets no handle.
        /// </summary>
        protected void AddRayControlChangeWidth(int ray_width)
        {
            int mun = 20;
            int size = 240;

            if (info == null)
            {
                return;
            }

            Action<int> _ = index =>
            {
                Vector2 c = Vector2.zero;
                Vector2 n = Vector2.zero;
                if (info.FindOffset1OldCenterAndNormal(index, ref c, ref n))
                {
                    float width = GetWidths(index);
                    c -= n * width;

                    GLDrawObjCtrlType e_type = GLDrawObjCtrlType.pc_change_width1;
                    if (index == 0)
                    {
                        e_type = GLDrawObjCtrlType.pc_change_width1;
                    }
                    else if (index == 1)
                    {
                        e_type = GLDrawObjCtrlType.pc_change_width2;
                    }
                    else if (index == 2)
                    {
                        e_type = GLDrawObjCtrlType.pc_change_width3;
                    }



                    Vector2 ww_p = c;
                    AddlCtrlFillPoint2D(e_type, ww_p, size / 2, mun, GLDrawObjColorType.e_color_255_128_64_100, GLDrawObjColorType.e_color_255_128_64_100);

                }
            };

            _(0);
            _(1);
            _(2);
        }
        /// <summary>
        /// Adds the start and end move handles only when info finds both points.
        /// </summary>
        protected void AddPCPoint()
        {
            if (info == null)
            {
                return;
            }
            Vector2? start = info.FindPCStartPoint();
            Vector2? end = info.FindPCEndPoint();
            if (start == null || end == null)
            {
                return;
            }
            AddDWPCPoint(GLDrawObjCtrlType.pc_start_move, GLDrawObjCtrlType.pc_end_move, start.Value, end.Value);
        }
        #endregion
    }
}
