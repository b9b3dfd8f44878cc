/*
 * Builds the 2D plan drawing and drag handles for one custom plane area held by a CustomPlaneMesh,
 * and passes edits from those handles back to the mesh. The constructor caches the area and data
 * record, then calls InitInfo, which clears and redraws everything from the mesh's current state.
 * Each editing method (start point, close-line length, width and JX_O, move, rotate) changes the
 * mesh first and then calls InitInfo again, so the drawing always follows the mesh. MoveDraw only
 * redraws at an offset and leaves the mesh as it is. Most members treat a null mng as "nothing to
 * do" and return a neutral value.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;
using Data.Common;

namespace DrawObjs
{
    /// <summary>
    /// 2D draw object for a CustomPlaneMesh area; the mesh stays the single source of geometry, and
    /// this class only draws it and forwards edits to it.
    /// </summary>
    public class CustomArea2D : DrawObj2Dnew
    {
        /// <summary>
        /// Computed once in the constructor from template_outs and not refreshed by later edits;
        /// stays 0 when mng is null.
        /// </summary>
        public float area { get; protected set; }
        public CustomPlaneMesh mng { get; protected set; }
        /// <summary>
        /// Taken from mng.infobase.database in the constructor; the CheckIs*Area methods classify
        /// the area by the runtime type of this record.
        /// </summary>
        public CSingeMesh data { get; protected set; }

        public CustomArea2D(CustomPlaneMesh mng)
        {
            this.mng = mng;
            if (this.mng != null)
            {
                // area is only set when a mesh is present, so a null mng leaves area at 0 and data
                // at null.
                area = GeometryHelper.GetArea(this.mng.template_outs);
                data = this.mng.infobase.database;
            }

            // Called even with a null mng, so the cleared base lists exist before any caller uses
            // them.
            InitInfo();
        }

        /// <summary>
        /// Every InitInfo starts here, so without clearing rayobj and ctrl_objs each redraw would
        /// stack new shapes and handles on the old ones.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        public override List<object> GetPrtObjs()
        {
            // Always returns a one-item list, even when data is null.
            return new List<object>() { data };
        }

        /// <summary>
        /// Returns 0 when there is no mesh, so callers cannot tell "no mesh" from a real offset of
        /// 0.
        /// </summary>
        public int GetOffset()
        {
            if (mng == null)
            {
                return 0;
            }

            return mng.offset;
        }

        /// <summary>
        /// Returns null, not an empty list, when there is no mesh.
        /// </summary>
        public List<CustomLineInfo> GetLineInfos()
        {
            if (mng == null)
            {
                return null;
            }

            return mng.GetLineInfos();
        }

        /// <summary>
        /// Only forwards the value; the drawing is not rebuilt here.
        /// </summary>
        public void SetOffset(int o)
        {
            if (mng == null)
            {
                return;
            }

            mng.SetOffset(o);
        }

        /// <summary>
        /// True only when data is a CPlaneCustomRootArea; false for null data.
        /// </summary>
        public bool CheckIsRootArea()
        {
            if (data == null)
            {
                return false;
            }

            if (!(data is CPlaneCustomRootArea))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only when data is a CPlaneCustomCutArea; false for null data.
        /// </summary>
        public bool CheckIsCutArea()
        {
            if (data == null)
            {
                return false;
            }

            if (!(data is CPlaneCustomCutArea))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only when data is a CPlaneCustomCloseLineArea; Move and MoveDraw do nothing unless
        /// this holds.
        /// </summary>
        public bool CheckIsCloseArea()
        {
            if (data == null)
            {
                return false;
            }

            if (!(data is CPlaneCustomCloseLineArea))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Returns false on a null group, a null transform or a null mesh; otherwise the base
        /// two-transform overload compares the group's transform with the mesh's transform.
        /// </summary>
        public override bool CheckSelfOrChild(ModelGroupCtl m)
        {
            if (m == null)
            {
                return false;
            }

            if (m.transform == null)
            {
                return false;
            }

            if (mng == null)
            {
                return false;
            }

            if (CheckSelfOrChild(m.transform, mng.transform))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ownership is decided by the mesh's CheckHQBIsBelong; false when there is no mesh.
        /// </summary>
        public bool CheckIsMyModel(ModelGroupCtl m)
        {
            if (mng == null)
            {
                return false;
            }

            return mng.CheckHQBIsBelong(m);
        }

        /// <summary>
        /// Normal redraw with no offsets.
        /// </summary>
        public override void InitInfo()
        {
            InitInfo(Vector2.zero, Vector2.zero);
        }

        /// <summary>
        /// dpos + dpos_xf shifts the outlines and fill, while the handles are shifted only by
        /// dpos_xf; with dpos=(100,0) and dpos_xf=(0,0) the shape moves 100 to the right and the
        /// handles stay where they are.
        /// </summary>
        private void InitInfo(Vector2 dpos, Vector2 dpos_xf)
        {
            Clear();

            if (mng == null)
            {
                return;
            }

            // Both infobase and belong_ must be present before anything is drawn; after an early
            // return the object is left cleared.
            if (mng.infobase == null || mng.belong_ == null)
            {
                return;
            }

            // Each non-null polygon in outs_zl gets an outline at width 4; null entries are
            // skipped.
            var outs = mng.outs_zl;
            if (outs != null)
            {
                for (int i = 0; i < outs.Count; i++)
                {
                    if(outs[i] != null)
                    {
                        AddPolygonLine(outs[i], DrawColorType.color_blue222, DrawColorType.color_black222, null, 4, 0, dpos + dpos_xf);
                    }
                }
            }

            // The fill uses the mesh's own point and triangle-index lists rather than the outlines
            // drawn above.
            AddFill(mng.area_singe_points, mng.area_singe_ts, DrawColorType.color_white_change_a, null, true, 0, dpos + dpos_xf);

            // One empty list is shared by every handle created below and passed as their
            // hide_types.
            List<ControlPointType> hide_rotate = new List<ControlPointType>();
            var color_choose = DrawColorType.color_icon_choose;

            //main area
            int ratio = Mathf.RoundToInt(Mathf.Max(mng.template_maxx - mng.template_minx, mng.template_maxx - mng.template_minx) / 8);
            // The handle size is clamped to 50..400: a template 1000 wide gives 1000/8 = 125, one
            // 200 wide gives 25 and is raised to 50, and one 4000 wide gives 500 and is cut to
            // 400.
            if (ratio < 50)
            {
                ratio = 50;
            }
            if (ratio > 400)
            {
                ratio = 400;
            }

            // Two crossing segments through the start point, each arm 2*ratio long; with ratio 125
            // they run from -250 to +250 on each axis.
            List<List<Vector2>> points_line1 = new List<List<Vector2>>()
            {
                new List<Vector2>() {mng.GetStartUV() + dpos_xf + new Vector2(-ratio * 2, 0), mng.GetStartUV() + dpos_xf + new Vector2(ratio * 2, 0)},
                new List<Vector2>() {mng.GetStartUV() + dpos_xf + new Vector2(0, -ratio * 2), mng.GetStartUV() + dpos_xf + new Vector2(0, ratio * 2)}
            };

            // Square handle at the start point; dragging it is reported as on_move_plane_start_uv,
            // which SetStartUV then applies.
            AddCtrlRect(hide_rotate, mng.GetStartUV() + dpos_xf, ratio, ControlPointType.on_move_plane_start_uv, color_choose, DrawColorType.color_green90, true, 50);

            OrthographicFillLine p = new OrthographicFillLine(points_line1, 50);

            // The cross is added only as a "choose" shape on rayobj, so it is drawn in red when
            // the area is chosen.
            rayobj.AddChoose(DrawColorType.color_red222, p);

            // The remaining handles exist only for close-line area meshes, and each level of info
            // down to template_line must be non-null.
            CustomCloseLineAreaMesh m = mng as CustomCloseLineAreaMesh;
            if (m != null)
            {
                var info = m.info;
                if (info != null)
                {
                    var info2 = info.lineinfo;
                    if (info2 != null)
                    {
                        var line = info2.template_line;
                        if (line != null)
                        {
                            List<Vector2> points_path = line.GetPaths();
                            if (points_path != null)
                            {
                                // Outline of the close line's own path, drawn on top of the area
                                // outline.
                                AddPolygonLine(points_path, DrawColorType.color_choose_change, DrawColorType.color_black100, null, 4, 0, dpos + dpos_xf);
                            }

                            int a = line.length;
                            int b = line.width;
                            // Rotate handle radius is half the larger of length and width: length
                            // 300 and width 100 give r_size 150 and a second size of 30.
                            int r_size = Mathf.Max(a, b) / 2;
                            // The handle's direction is the unit vector from left to right.
                            AddRotateCtrl(true, hide_rotate, line.center + dpos_xf, -((line.left - line.right)).normalized, 50, line.angle, r_size, r_size / 5);

                            int ratio_c = 10;
                            // Max(a, b) / 5 is integer division before rounding; the result is
                            // clamped to 5..60, so 300 gives 60, 1000 gives 200 and is cut to 60,
                            // and 20 gives 4 and is raised to 5.
                            int size = Mathf.RoundToInt(Mathf.Max(a, b) / 5);
                            if (size < 5)
                            {
                                size = 5;
                            }

                            if(size > 60)
                            {
                                size = 60;
                            }
                            // The handle placed at line.up reports on_ctrl_close_width, and the
                            // one at line.left reports on_ctrl_close_length.
                            AddCtrlCircular(hide_rotate, line.up + dpos_xf, size, ratio_c, ControlPointType.on_ctrl_close_width, color_choose, DrawColorType.color_green90, true, 50);
                            AddCtrlCircular(hide_rotate, line.left + dpos_xf, size, ratio_c, ControlPointType.on_ctrl_close_length, color_choose, DrawColorType.color_red_a, true, 50);

                            // The extra JX_O handle at po appears only when the template line is a
                            // LineCloseWJX.
                            var closeline_jx = line as LineCloseWJX;
                            if (line != null && closeline_jx != null)
                            {
                                AddCtrlCircular(hide_rotate, closeline_jx.po + dpos_xf, size, ratio_c, ControlPointType.on_ctrl_close_jx_o, color_choose, DrawColorType.color_blue90, true, 50);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one anchor handle from GetAnchorDrawInfo's fill, triangles and lines and appends
        /// it to ctrl_objs; with b_enable false all four colours switch to the black variants.
        /// </summary>
        private void AddAnchor(List<ControlPointType> hide_types, Vector2 anchor, int     angel,
            ControlPointType t, bool b_enable, int anchor_size, int y)
        {
            DrawColorType color_choose = DrawColorType.color_icon_choose;
            DrawColorType color = DrawColorType.color_green90;
            DrawColorType color_choose_fill = DrawColorType.color_icon_choose;
            DrawColorType color_fill = DrawColorType.color_green90;
            if (!b_enable)
            {
                color_choose = DrawColorType.color_black20;
                color = DrawColorType.color_black20;
                color_choose_fill = DrawColorType.color_black222;
                color_fill = DrawColorType.color_black222;
            }

            List<Vector2> rf = null;
            List<int> rt = null;
            List<List<Vector2>> lines = null;
            GetAnchorDrawInfo(anchor, anchor_size, angel, ref rf, ref rt, ref lines);

            OrthographicFill p = new OrthographicFill(rf, rt, y);
            OrthographicFillLine pp = new OrthographicFillLine(lines, y);
            // The fill is also the ray target, so picking uses the solid shape and not the line
            // set.
            OrthographicCtrlObj po = new OrthographicCtrlObj(t, true, true, hide_types);
            po.Clear();
            po.AddRay(p);
            po.AddDefault(color, p);
            po.AddChoose(color_choose, p);
            po.AddDefault(color_fill, pp);
            po.AddChoose(color_choose_fill, pp);
            ctrl_objs.Add(po);
        }

        /// <summary>
        /// Builds a pivot handle: an outer ring from radius 50 to 40, an inner disk of 30, a small
        /// centre dot shown only when chosen, and four tick lines, each 25 long, starting at radius
        /// 50.
        /// </summary>
        private void AddPivot(List<ControlPointType> hide_types, Vector2 pivot, ControlPointType t, bool b_enable, int y)
        {
            DrawColorType color_choose = DrawColorType.color_icon_choose;
            DrawColorType color = DrawColorType.color_green90;
            DrawColorType color_choose_fill = DrawColorType.color_icon_choose;
            DrawColorType color_fill = DrawColorType.color_green90;
            if (!b_enable)
            {
                color_choose = DrawColorType.color_black20;
                color = DrawColorType.color_black20;
                color_choose_fill = DrawColorType.color_black222;
                color_fill = DrawColorType.color_black222;
            }

            // Radii are fixed drawing units and do not scale with the area.
            int ratio = 12;
            int r_size = 50;
            int r_size2 = 40;
            int r_size3 = 30;
            int r_line_size = 2;

            CreateCircularFill(pivot, r_size, ratio, y);
            OrthographicFill po1 = CreateCircularFill(pivot, r_size, r_size2, ratio, y);
            OrthographicFill po2 = CreateCircularFill(pivot, r_size3, ratio, y);
            OrthographicFill po3 = CreateCircularFill(pivot, r_line_size, 6, y);
            OrthographicFillLine pp2 = new OrthographicFillLine(new List<List<Vector2>>()
            {
                    new List<Vector2>(){ pivot + new Vector2(r_size, 0), pivot + new Vector2(r_size + 25, 0) },
                    new List<Vector2>(){ pivot - new Vector2(r_size, 0), pivot - new Vector2(r_size + 25, 0) },
                    new List<Vector2>(){ pivot + new Vector2(0, r_size), pivot + new Vector2(0, r_size + 25) },
                    new List<Vector2>(){ pivot - new Vector2(0, r_size), pivot - new Vector2(0, r_size + 25) }
            }, y);
            OrthographicCtrlObj peo = new OrthographicCtrlObj(t, true, true, hide_types);
            peo.Clear();
            peo.AddDefault(color, po1);
            peo.AddDefault(color, po2);
            peo.AddChoose(color_choose, po1);
            peo.AddChoose(color_choose, po2);
            peo.AddChoose(color_fill, po3);
            peo.AddDefault(color_fill, pp2);
            peo.AddChoose(color_choose_fill, pp2);
            ctrl_objs.Add(peo);
        }

        /// <summary>
        /// Moves the mesh's start point to the given point, then redraws so the cross and square
        /// follow.
        /// </summary>
        public void SetStartUV(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }

            mng.SetStartUV(w_point_mm);

            InitInfo();
        }

        /// <summary>
        /// The length is set from the value GeometryHelper.GetDistance gives for line.up, line.down
        /// and the point, doubled and rounded; a value of 123.4 becomes 246.8 and then 247.
        /// </summary>
        public void SetPlateHoleWholeLength(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }

            CustomCloseLineAreaMesh m = mng as CustomCloseLineAreaMesh;
            if (m == null)
            {
                return;
            }

            // Every level down to template_line must exist, otherwise nothing changes and nothing
            // is redrawn.
            if (m.info == null)
            {
                return;
            }

            if (m.info.lineinfo == null)
            {
                return;
            }

            if (m.info.lineinfo.template_line == null)
            {
                return;
            }

            var up = m.info.lineinfo.template_line.up;
            var down = m.info.lineinfo.template_line.down;
            var d = GeometryHelper.GetDistance(up, down, w_point_mm);
            var d2 = d * 2f;
            int v = Mathf.RoundToInt(d2);

            m.ChangeCloseLineLength(v);


            InitInfo();
        }

        /// <summary>
        /// Same as the length setter but measured against line.left and line.right and applied with
        /// ChangeCloseLineWidth; 60.2 becomes 120.4 and then 120.
        /// </summary>
        public void SetPlateHoleWholeWidth(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }

            CustomCloseLineAreaMesh m = mng as CustomCloseLineAreaMesh;
            if (m == null)
            {
                return;
            }

            if (m.info == null)
            {
                return;
            }

            if (m.info.lineinfo == null)
            {
                return;
            }

            if (m.info.lineinfo.template_line == null)
            {
                return;
            }

            var left = m.info.lineinfo.template_line.left;
            var right = m.info.lineinfo.template_line.right;
            var d = GeometryHelper.GetDistance(left, right, w_point_mm);
            var d2 = d * 2f;
            int v = Mathf.RoundToInt(d2);

            m.ChangeCloseLineWidth(v);

            InitInfo();
        }

        /// <summary>
        /// Unlike length and width, the value is the straight distance from the line centre to the
        /// point, rounded and not doubled: a distance of 75.6 gives 76.
        /// </summary>
        public void SetPlateHoleWholeJX_O(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }

            CustomCloseLineAreaMesh m = mng as CustomCloseLineAreaMesh;
            if (m == null)
            {
                return;
            }

            if (m.info == null)
            {
                return;
            }

            if (m.info.lineinfo == null)
            {
                return;
            }

            if (m.info.lineinfo.template_line == null)
            {
                return;
            }

            var d = Vector2.Distance(m.info.lineinfo.template_line.center, w_point_mm);
            int v = Mathf.RoundToInt(d);

            m.ChangeCloseLineJX_O(v);
            InitInfo();
        }

        /// <summary>
        /// Only close-line areas can be moved; the mesh applies the move, using the optional anchor
        /// arguments as it chooses, and the drawing is then rebuilt.
        /// </summary>
        public void Move(Vector2 dpos, List<Vector2> anchor_rect = null, Vector2? anchor_mm = null)
        {
            if (!CheckIsCloseArea())
            {
                return;
            }

            if (mng == null)
            {
                return;
            }

            mng.Move(dpos, anchor_rect, anchor_mm);
            InitInfo();
        }

        /// <summary>
        /// Redraws at an offset without changing the mesh, so the next plain InitInfo draws the
        /// shape back at the mesh's stored position.
        /// </summary>
        public void MoveDraw(Vector2 dpos, Vector2 dpos_xf)
        {
            if (!CheckIsCloseArea())
            {
                return;
            }

            InitInfo(dpos, dpos_xf);
        }

        /// <summary>
        /// The mesh rotates itself from the control point; this method only redraws afterwards.
        /// </summary>
        public void RotateByCtrlPoint(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }

            mng.RotateByCtrlPoint(w_point_mm);
            InitInfo();
        }

        /// <summary>
        /// Close-line meshes first try DeleteBusinessModel and fall back to Delete if that returns
        /// false; all other meshes only try DeleteBusinessModel. Returns false with no mesh.
        /// </summary>
        public bool CtlDelete()
        {
            if (mng == null)
            {
                return false;
            }

            if (mng is CustomCloseLineAreaMesh)
            {
                if (mng.DeleteBusinessModel())
                {
                    return true;
                }
                return mng.Delete();
            }
            else
            {
                return mng.DeleteBusinessModel();
            }
        }

        /// <summary>
        /// Returns the mesh's own list, the same one InitInfo outlines; null when there is no mesh.
        /// </summary>
        public List<List<Vector2>> GetOutPolygonsZhenLie()
        {
            if (mng == null)
            {
                return null;
            }

            return mng.outs_zl;
        }

        /// <summary>
        /// The four bounds getters return the mesh's stored extents, or 0 when there is no mesh,
        /// which cannot be told apart from a real bound at 0.
        /// </summary>
        public float GetBoundsMinXZhenLie()
        {
            if (mng == null)
            {
                return 0.0f;
            }

            return mng.minx_zl;
        }

        public float GetBoundsMaxXZhenLie()
        {
            if (mng == null)
            {
                return 0.0f;
            }

            return mng.maxx_zl;
        }

        public float GetBoundsMinYZhenLie()
        {
            if (mng == null)
            {
                return 0.0f;
            }

            return mng.miny_zl;
        }

        public float GetBoundsMaxYZhenLie()
        {
            if (mng == null)
            {
                return 0.0f;
            }

            return mng.maxy_zl;
        }
    }
}
