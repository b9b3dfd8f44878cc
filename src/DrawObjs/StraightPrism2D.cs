/*
 * Builds and edits the 2D drawing of a straight prism object that belongs to a manager
 * (`mngbase`). `InitInfo` places the stored outline by adding the manager's transform x/z position
 * times 1000, then builds the bounds and their axes. Move, rotate and zoom each have a preview
 * step that rebuilds the bounds and an end step that writes the result into the manager's data.
 * `MoveTransformBegin` and `RotateBegin` record the state that the later drag and end calls read.
 * For beam (`HengLiang`) and half-wall managers, a move or rotation replaces the outline with a
 * long strip clipped to the room outline. The small subclasses each wrap one manager type and
 * expose its info data through `GetPrtObjs`.
 */
using Data.Common;
using DG.Tweening;
using DrawObjs;
using ClipperLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DrawObjs
{
    /// <summary>
    /// Shared 2D logic for every manager derived from `StraightPrismMng`. The fields it reads (`c`,
    /// `max_w`, `max_h`, `dpos`, `dangel`, `r_c`, the bound axes and anchors) are inherited from
    /// `DrawObj2DBoundDraw`.
    /// </summary>
    public class StraightPrism2D : DrawObj2DBoundDraw
    {
        public StraightPrismMng mngbase { get; protected set; }
        public StraightPrismInfo infobase { get; protected set; }

        public Data.House.Client.CStraightPrism database { get; protected set; }

        /// <summary>
        /// Subclass constructors call this before `InitInfo`. `infobase` and `database` are taken
        /// from the manager and stay null when the manager or its info is missing.
        /// </summary>
        protected void InitBase(StraightPrismMng mng)
        {
            SetIsChange(false);
            this.mngbase = mng;
            if (mngbase)
            {
                infobase = mngbase.infobase;
                if (mngbase.infobase != null)
                {
                    database = mngbase.infobase.database;
                }
            }
        }

        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }
        /// <summary>
        /// `Clear` runs before the guards, so a missing manager or info leaves an empty drawing
        /// rather than stale bounds.
        /// </summary>
        public override void InitInfo()
        {
            Clear();
            if (mngbase == null || mngbase.transform == null)
            {
                return;
            }
            if (infobase == null)
            {
                return;
            }
            Vector3 p = mngbase.transform.position;

            // Example: a transform at (1.2, 0, 3) gives an offset of (1200, 3000), which is added
            // to every outline point.
            Vector2 dpos = new Vector2(p.x, p.z) * 1000;
            pol = infobase.pol;
            InitInfoBounds(dpos, pol, infobase.database.f_angle);
        }

        /// <summary>
        /// Shifts the outline by `dpos`, then sets `right2` to the x axis turned by `f_angle` and
        /// `forward2` 90 degrees further. `SetLength`, `SetWidth` and the bound drawing use these
        /// two axes.
        /// </summary>
        void InitInfoBounds(Vector2 dpos, List<Vector2> pol, float f_angle, bool b_rotate = false)
        {
            if (pol == null)
            {
                return;
            }
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < pol.Count; i++)
            {
                points.Add(pol[i] + dpos);
            }
            right2 = GeometryHelper.Rotate(Vector2.right, f_angle);
            forward2 = GeometryHelper.Rotate(right2, 90);
            InitInfoBounds(points, b_rotate);
        }

        /// <summary>
        /// Sets all nine flags to true, so every handle and marker of the bound is drawn for this
        /// shape.
        /// </summary>
        protected override void CheckShowDraw(ref bool zs, ref bool zx, ref bool ys, ref bool yx, ref bool zz, ref bool yz, ref bool sz, ref bool xz, ref bool r)
        {
            zs = true;
            zx = true;
            ys = true;
            yx = true;
            zz = true;
            yz = true;
            sz = true;
            xz = true;
            r = true;
        }

        //横梁半墙更换过长的移动算法
        bool CheckStraightPrism2DAdaptPolygon()
        {
            // A null manager counts as not adapting, so such objects use the ordinary move path.
            if (mngbase != null)
            {
                if (mngbase is HengLiangMng)
                {
                    return true;
                }
                if (mngbase is HalfWallMng)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The shorter side of the shape, recorded when a move or rotation begins. The clipping
        /// strip reaches this far on each side of its centre line.
        /// </summary>
        float old_maxw;
        /// <summary>
        /// The clipped piece chosen by the last adapted drag, kept to rebuild the data outline from
        /// its edges.
        /// </summary>
        List<Vector2> last_inter_liang_wall;
        /// <summary>
        /// Set by every drag. `MoveTransformEnd` only commits through the base path when the last
        /// drag took the ordinary route.
        /// </summary>
        bool last_b_not_adapt_polygon;
        /// <summary>
        /// Must run before `MoveTransformDrag`, which reads the recorded centre, angle and
        /// `old_maxw`.
        /// </summary>
        public override void MoveTransformBegin()
        {
            if (mngbase == null || mngbase.transform == null)
            {
                return;
            }
            if (infobase == null)
            {
                return;
            }
            old_center = c;
            old_pol = new List<Vector2>();
            // `Vector2` is a struct, so this snapshot keeps the point values even if
            // `infobase.pol` changes later.
            old_pol.AddRange(infobase.pol);
            old_angel = infobase.database.f_angle;

            b_adapt_polygon = CheckStraightPrism2DAdaptPolygon();
            old_maxw = max_w;
            // For adapted types, the angle turns a further 90 degrees when `max_w > max_h`, which
            // changes the direction the drag strip runs. Example: `max_w` 3000 and `max_h` 240
            // give `old_maxw` 240 and the angle plus 90.
            if (b_adapt_polygon == true)
            {
                old_maxw = Mathf.Min(max_w, max_h);
                if (max_w > max_h)
                {
                    old_angel += 90;
                }
            }
        }

        /// <summary>
        /// The new centre is the recorded centre plus the pointer's offset from where the press
        /// started.
        /// </summary>
        public override void MoveTransformDrag(List<Vector2> room_pol, List<List<Vector2>> ps, Vector2 w_point_mm, Vector2 move_down_pos_mm)
        {
            Vector2 _offset = w_point_mm - move_down_pos_mm;
            Vector2 _nc = old_center + _offset;
            bool b2 = false;
            // Without a room, a 4000 by 4000 square is used instead, centred on the new centre and
            // aligned with the recorded angle. The inside test below then runs against that
            // square.
            if (room_pol == null)
            {
                Vector2 right = GeometryHelper.Rotate(Vector2.right, old_angel);
                Vector2 forward = GeometryHelper.Rotate(right, 90);
                Vector2 center = _nc + (forward.normalized * 2000);
                Vector2 down = _nc - (forward.normalized * 2000);
                room_pol = new List<Vector2>() {
                    center - right.normalized * 2000,
                    center + right.normalized * 2000,
                    down + right.normalized * 2000,    
                    down - right.normalized * 2000,
                    };
            }
            if (room_pol != null)
            {
                b2 = GeometryHelper.CheckInPolygon(room_pol, w_point_mm, 1);
            }
            // The ordinary path is used when the shape is not a beam or half wall, or when the
            // pointer is outside the room.
            last_b_not_adapt_polygon = !b_adapt_polygon || room_pol == null || b2 == false;
            if (last_b_not_adapt_polygon)
            {
                base.MoveTransformDrag(room_pol, ps, w_point_mm, move_down_pos_mm);
                if (mngbase == null)
                {
                    return;
                }
                // This path only moves the transform, using the base class `dpos` and `dangel`.
                // The data is committed later in `MoveTransformEnd`.
                MoveObj(mngbase.transform, old_center, dpos, dangel);
            }
            else
            {
                //以下目前只支持横梁和半墙
                Vector2 right = GeometryHelper.Rotate(Vector2.right, old_angel);
                Vector2 forward = GeometryHelper.Rotate(right, 90);
                if (mngbase != null && mngbase.infobase != null && mngbase.infobase.database != null)
                {
                    // The strip is 40000 long along `right` and `2 * old_maxw` wide across it,
                    // centred on the new centre. Intersecting it with the room trims its length to
                    // the room's walls.
                    Vector2 top = _nc + (forward.normalized * old_maxw);
                    Vector2 down = _nc - (forward.normalized * old_maxw);
                    List<Vector2> zone = new List<Vector2>() {
                        top - right.normalized * 20000,
                        top + right.normalized * 20000,
                        down + right.normalized * 20000,
                        down - right.normalized * 20000,
                        };
                    // The room outline is offset by 2 before the intersection.
                    List<List<Vector2>> pols = ClipperHelper.Offset(new List<List<Vector2>>() { room_pol }, 2, 1);
                    List<List<Vector2>> ints = ClipperHelper.Intersection(pols, new List<List<Vector2>>() { zone }, 1, PolyFillType.pftEvenOdd);
                    if (ints == null || ints.Count == 0)
                    {
                        // If nothing overlaps, the method returns before `Clear`, so the previous
                        // preview stays on screen.
                        return;
                    }
                    List<Vector2> pol = ints[0];
                    float max_distance = float.MaxValue;
                    // The room may split the strip into several pieces. The one whose centre is
                    // nearest the pointer wins. Example: piece centres 500 and 1500 away pick the
                    // first piece.
                    for (int i = 0; i < ints.Count; i++)
                    {
                        float d = Vector2.Distance(GeometryHelper.GetCenter(ints[i]), w_point_mm);
                        if (d < max_distance)
                        {
                            pol = ints[i];
                            max_distance = d;
                        }
                    }
                    Clear();
                    InitInfoBounds(pol);
                    last_inter_liang_wall = pol;
                    List<DOpenLine> lines = new List<DOpenLine>();
                    // Turns the piece into a closed ring of edges, with the last edge wrapping to
                    // index 0. Four corners give four lines, the last from 3 to 0.
                    for (int i = 0; i < last_inter_liang_wall.Count; i++)
                    {
                        Vector2 v21 = last_inter_liang_wall[i];
                        Vector2 v22 = last_inter_liang_wall[(i + 1) % last_inter_liang_wall.Count];
                        lines.Add(new DOpenLine(1, v21, v22, ""));
                    }
                    // Unlike the ordinary path, this writes the data during the drag. It keeps
                    // `start_high` and `high` and replaces only the outline.
                    mngbase.infobase.database.InitDefault(mngbase.infobase.database.start_high, mngbase.infobase.database.high, lines);
                    mngbase.infobase.NotiInitTrue();
                    mngbase.infobase.Init();
                    mngbase.Init();
                }
            }
        }

        /// <summary>
        /// Only a drag that ended on the ordinary path commits the rotation and move here, because
        /// the adapted path already wrote its data while dragging.
        /// </summary>
        public override void MoveTransformEnd()
        {
            if (mngbase == null || mngbase.infobase == null || mngbase.infobase.database == null)
            {
                return;
            }
            if (last_b_not_adapt_polygon)
            {
                mngbase.SetRotateData(old_angel + dangel, old_center, null);
                mngbase.MoveDataOnly(new Vector3(dpos.x, 0, dpos.y));
                mngbase.infobase.Init();
                base.MoveTransformEnd();
            }
            // In both cases the transform is reset to zero, so `InitInfo` adds no offset from it
            // afterwards.
            mngbase.transform.position = Vector3.zero;
            mngbase.transform.eulerAngles = Vector3.zero;
        }

        public virtual void Delete()
        {
            if (mngbase == null)
            {
                return;
            }
            mngbase.Delete();
        }

        /// <summary>
        /// Lengths below 20 are raised to 20. The scale is the target length divided by the current
        /// length, with width kept at 1. Example: length 1000 and `i` = 1500 give 1.5, scaled about
        /// `anchor2d` along `right2`/`forward2`.
        /// </summary>
        public void SetLength(int i)
        {
            if (mngbase == null)
            {
                return;
            }
            if (i < 20)
            {
                i = 20;
            }
            float len = GetLength();
            float bl_len = i * 1.0f / len;
            float bl_wid = 1;
            mngbase.ZoomPolygon(bl_len, bl_wid, anchor2d, right2.normalized, forward2.normalized);
            mngbase.infobase.Init();
            mngbase.Init();
        }

        /// <summary>
        /// Same as `SetLength`, but only the width is scaled. Example: width 200 and `i` = 100 give
        /// 0.5.
        /// </summary>
        public void SetWidth(int i)
        {
            if (mngbase == null)
            {
                return;
            }
            if (i < 20)
            {
                i = 20;
            }
            float bl_len = 1;
            float wid = GetWidth();
            float bl_wid = i * 1.0f / wid;
            mngbase.ZoomPolygon(bl_len, bl_wid, anchor2d, right2.normalized, forward2.normalized);
            mngbase.infobase.Init();
            mngbase.Init();
        }
        /// <summary>
        /// Preview only: it draws a scaled outline without changing the manager. When an axis flag
        /// is false, the factor from `GetBL` for that axis is reset to 1, so that axis keeps its
        /// size.
        /// </summary>
        public void InitInfoOnZoomPolygonDrag(Vector2 cur_mm, bool b_x, bool by)
        {
            Clear();
            float bl_x = 1;
            float bl_y = 1;
            GetBL(cur_mm, ref bl_x, ref bl_y);
            if (b_x == false)
            {
                bl_x = 1;
            }
            if (by == false)
            {
                bl_y = 1;
            }
            if (mngbase == null || mngbase.transform == null)
            {
                return;
            }
            if (infobase == null)
            {
                return;
            }
            Vector3 p = mngbase.transform.position;

            Vector2 dpos = new Vector2(p.x, p.z) * 1000;
            List<Vector2> pts = Tool.Math.ZoomPoint(infobase.pol, bl_x, bl_y, bound_point_target_dm, bound_dir_x.normalized, bound_dir_y.normalized);
            InitInfoBounds(dpos, pts, infobase.database.f_angle);
        }

        /// <summary>
        /// Commits the same scale that the preview showed, about the same anchor and axes.
        /// `old_dx`/`old_dy` are then reset for the next drag.
        /// </summary>
        public void DragBoundLeftDownEnd(Vector2 cur_mm, bool b_x, bool by)
        {
            float bl_x = 1;
            float bl_y = 1;
            GetBL(cur_mm, ref bl_x, ref bl_y);
            if (b_x == false)
            {
                bl_x = 1;
            }
            if (by == false)
            {
                bl_y = 1;
            }
            mngbase.ZoomPolygon(bl_x, bl_y, bound_point_target_dm, bound_dir_x.normalized, bound_dir_y.normalized);
            old_dx = 0;
            old_dy = 0;
        }

        /// <summary>
        /// Records the shorter side for the strip built in `RotateDrag` and `RotateEnd`.
        /// </summary>
        public override void RotateBegin()
        {
            base.RotateBegin();
            old_maxw = Mathf.Min(max_w, max_h);
        }

        /// <summary>
        /// Preview of a rotation about `r_c`, drawn from the stored outline turned by the new angle
        /// minus the stored `f_angle`.
        /// </summary>
        public void RotateDrag(Vector2 cur_mm, List<Vector2> room_pol)
        {
            Clear();
            Vector2 center = r_c;
            if (mngbase == null || mngbase.transform == null)
            {
                return;
            }
            if (infobase == null)
            {
                return;
            }
            Vector3 p = mngbase.transform.position;
            Vector2 dpos = new Vector2(p.x, p.z) * 1000;
            Vector2 dir = cur_mm - center;
            int angle = Mathf.RoundToInt(GeometryHelper.TakeAngle(GeometryHelper.AngleFromTo(Vector2.right, dir.normalized)));
            // Snaps the angle to a multiple of 45 within 10 degrees. 52 gives 45 (remainder 7), 82
            // gives 90 (remainder 37), and 60 stays 60.
            int v = (angle) % 45;
            int a = angle / 45;
            if (v < 10)
            {
                angle = a * 45;
            }
            else if (v >= 35)
            {
                angle = (a + 1) * 45;
            }
            int x = Mathf.RoundToInt(center.x);
            int y = Mathf.RoundToInt(center.y);
            List<Vector2> pol = Tool.Math.RotatePoint(infobase.pol, angle - infobase.database.f_angle, x, y);
            List<Vector2> npol = pol;
            // Beams and half walls replace the turned outline with a strip along the new angle,
            // then clip it to the room. If the data is missing, the turned outline itself is
            // clipped.
            if (this is HengLiang2D || this is HalfWall2D)//横梁半墙加入吸附算法
            {
                Vector2 right = GeometryHelper.Rotate(Vector2.right, angle);
                Vector2 forward = GeometryHelper.Rotate(right, 90);
                if (mngbase != null && mngbase.infobase != null && mngbase.infobase.database != null)
                {
                    Vector2 top = center + (forward.normalized * old_maxw);
                    Vector2 down = center - (forward.normalized * old_maxw);
                    pol = new List<Vector2>() {
                        top - right.normalized * 20000,
                        top + right.normalized * 20000,
                        down + right.normalized * 20000,
                        down - right.normalized * 20000,
                        };
                }
                npol = GetAdsorptionRoom(pol, room_pol);
            }
            // `b_rotate` = true is passed here, which the non-preview `InitInfo` path does not do.
            InitInfoBounds(dpos, npol, angle, true);
        }

        /// <summary>
        /// Repeats the angle snap and strip clipping from `RotateDrag`, so the committed shape
        /// matches the last preview.
        /// </summary>
        public void RotateEnd(Vector2 cur_mm, List<Vector2> room_pol)
        {
            Vector2 center = r_c;
            Vector2 dir = cur_mm - center;
            int angle = Mathf.RoundToInt(GeometryHelper.TakeAngle(GeometryHelper.AngleFromTo(Vector2.right, dir.normalized)));
            int v = (angle) % 45;
            int a = angle / 45;
            if (v < 10)
            {
                angle = a * 45;
            }
            else if (v >= 35)
            {
                angle = (a + 1) * 45;
            }
            if (mngbase == null)
            {
                return;
            }
            int x = Mathf.RoundToInt(center.x);
            int y = Mathf.RoundToInt(center.y);
            List<Vector2> pol = Tool.Math.RotatePoint(infobase.pol, angle - infobase.database.f_angle, x, y);
            List<Vector2> npol = pol;
            if (this is HengLiang2D || this is HalfWall2D)//横梁半墙加入吸附算法
            {
                Vector2 right = GeometryHelper.Rotate(Vector2.right, angle);
                Vector2 forward = GeometryHelper.Rotate(right, 90);
                if (mngbase != null && mngbase.infobase != null && mngbase.infobase.database != null)
                {
                    Vector2 top = center + (forward.normalized * old_maxw);
                    Vector2 down = center - (forward.normalized * old_maxw);
                    pol = new List<Vector2>() {
                        top - right.normalized * 20000,
                        top + right.normalized * 20000,
                        down + right.normalized * 20000,
                        down - right.normalized * 20000,
                        };
                }
                npol = GetAdsorptionRoom(pol, room_pol);
            }
            // Writes the outline and angle to the data first, then refreshes info and manager in
            // this order, and finally rebuilds the drawing from the updated data.
            database.InitDefault(npol, angle);
            mngbase.infobase.NotiInitTrue();
            mngbase.infobase.Init();
            mngbase.NotiUpdateTrue();
            mngbase.Init();
            InitInfo();
        }
        /// <summary>
        /// Returns `target` unchanged when the target or room is null or nothing overlaps.
        /// Otherwise it returns the clipped piece whose centre is nearest the current bound centre
        /// `c`, not the pointer.
        /// </summary>
        List<Vector2> GetAdsorptionRoom(List<Vector2> target, List<Vector2> room_pol)
        {
            if (target == null)
            {
                return target;
            }
            if (room_pol == null)
            {
                return target;
            }
            List<List<Vector2>> pols = ClipperHelper.Offset(new List<List<Vector2>>() { room_pol }, 2, 1);
            List<List<Vector2>> ints = ClipperHelper.Intersection(pols, new List<List<Vector2>>() { target }, 1, PolyFillType.pftEvenOdd);
            if (ints == null || ints.Count == 0)
            {
                return target;
            }
            List<Vector2> pol = ints[0];
            float max_distance = float.MaxValue;
            for (int i = 0; i < ints.Count; i++)
            {
                float d = Vector2.Distance(GeometryHelper.GetCenter(ints[i]), c);
                if (d < max_distance)
                {
                    pol = ints[i];
                    max_distance = d;
                }
            }
            return pol;
        }

        /// <summary>
        /// Non-finite coordinates are rejected with false before anything moves. Example: `pos` (2,
        /// 3) with `c` at (1500, 3000) moves the data by (500, 0).
        /// </summary>
        public override bool SetGroupPosition(Vector2 pos)
        {
            if (float.IsNaN(pos.x) || float.IsInfinity(pos.x))
            {
                return false;
            }
            if (float.IsNaN(pos.y) || float.IsInfinity(pos.y))
            {
                return false;
            }

            Vector2 dt = (pos * 1000) - this.c;//两个中心的偏移
            mngbase.MoveDataOnly(new Vector3(dt.x, 0, dt.y));
            mngbase.infobase.Init();
            InitInfo();
            return true;
        }
    }
    /// <summary>
    /// Takes its data from `mng.info` when present. `InitBase` and `InitInfo` run at the end of the
    /// constructor, so the drawing is ready once it is built.
    /// </summary>
    public class Zhuzi2D : StraightPrism2D
    {
        public ZhuziMng mng { get; protected set; }
        public Data.House.Client.CZhuZi data { get; protected set; }
        public Zhuzi2D(ZhuziMng mng)
        {
            this.mng = mng;
            if (this.mng != null)
            {
                if (this.mng.info != null)
                {
                    data = this.mng.info.data;
                }
            }
            InitBase(mng);
            InitInfo();
        }


        /// <summary>
        /// The list holds the captured data, which may be null if the manager had no info.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }

        public override void InitInfo()
        {
            base.InitInfo();
        }
    }

    /// <summary>
    /// Same construction as `Zhuzi2D`, wrapping a `BaoGuanMng` and its data.
    /// </summary>
    public class BaoGuan2D : StraightPrism2D
    {
        public BaoGuanMng mng { get; protected set; }
        public Data.House.Client.CBaoGuan data { get; protected set; }
        public BaoGuan2D(BaoGuanMng mng)
        {
            this.mng = mng;
            if (this.mng != null)
            {
                if (this.mng.info != null)
                {
                    data = this.mng.info.data;
                }
            }
            InitBase(mng);
            InitInfo();
        }


        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }

        public override void InitInfo()
        {
            base.InitInfo();
        }
    }


    /// <summary>
    /// Same construction as `Zhuzi2D`, wrapping a `YanDaoMng` and its data.
    /// </summary>
    public class YanDao2D : StraightPrism2D
    {
        public YanDaoMng mng { get; protected set; }
        public Data.House.Client.CYanDao data { get; protected set; }
        public YanDao2D(YanDaoMng mng)
        {
            this.mng = mng;
            if (this.mng != null)
            {
                if (this.mng.info != null)
                {
                    data = this.mng.info.data;
                }
            }
            InitBase(mng);
            InitInfo();
        }


        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }

        public override void InitInfo()
        {
            base.InitInfo();
        }
    }


    /// <summary>
    /// Same construction as `Zhuzi2D`, wrapping a `DiTaiMng` and its data.
    /// </summary>
    public class DiTai2D : StraightPrism2D
    {
        public DiTaiMng mng { get; protected set; }
        public Data.House.Client.CDiTai data { get; protected set; }
        public DiTai2D(DiTaiMng mng)
        {
            this.mng = mng;
            if (this.mng != null)
            {
                if (this.mng.info != null)
                {
                    data = this.mng.info.data;
                }
            }
            InitBase(mng);
            InitInfo();
        }


        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }

        public override void InitInfo()
        {
            base.InitInfo();
        }


    }
    /// <summary>
    /// Its type is checked in `RotateDrag`/`RotateEnd`, and its manager type in
    /// `CheckStraightPrism2DAdaptPolygon`. That gives it the room-clipping behaviour on move and
    /// rotate.
    /// </summary>
    public class HengLiang2D : StraightPrism2D
    {
        public HengLiangMng mng { get; protected set; }
        public Data.House.Client.CHengLiang data { get; protected set; }
        public HengLiang2D(HengLiangMng mng)
        {
            this.mng = mng;
            if (this.mng != null)
            {
                if (this.mng.info != null)
                {
                    data = this.mng.info.data;
                }
            }
            InitBase(mng);
            InitInfo();
        }


        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }

        public override void InitInfo()
        {
            base.InitInfo();
        }
    }

    /// <summary>
    /// Like `HengLiang2D`, checked by type to enable room clipping on move and rotate.
    /// </summary>
    public class HalfWall2D : StraightPrism2D
    {
        public HalfWallMng mng { get; protected set; }
        public Data.House.Client.CHalfWall data { get; protected set; }
        public HalfWall2D(HalfWallMng mng)
        {
            this.mng = mng;
            if (this.mng != null)
            {
                if (this.mng.info != null)
                {
                    data = this.mng.info.data;
                }
            }
            InitBase(mng);
            InitInfo();
        }


        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }

        public override void InitInfo()
        {
            base.InitInfo();
        }
    }
}
