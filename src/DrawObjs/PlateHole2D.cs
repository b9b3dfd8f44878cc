/*
 * Builds the 2D drawing and control handles for one plate hole held in a Plate.Hole, and forwards
 * edit commands to that hole. The constructor calls InitInfo, and so do the corner, pivot,
 * start/end and anchor-change setters after they write to the data. InitInfo clears the shared
 * rayobj and ctrl_objs lists and refills them from the current data: hole polygons, a closed
 * corner outline, one pivot handle and four corner anchor handles. The two permission flags only
 * change handle colours and whether a handle gets a ray shape, so setting either one also calls
 * InitInfo. The position, size, move, edge and command methods write to the data without calling
 * InitInfo.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class PlateHole2D : PlateHoleBase
    {
        public Plate.Hole data { get; protected set; }

        /// <summary>
        /// When false, the anchor handles are drawn in grey and get no ray shape. Both flags start
        /// false in the constructor.
        /// </summary>
        public bool b_can_ctrl_anchor { get; protected set; }
        public bool b_can_ctrl_pivot { get; protected set; }

        /// <summary>
        /// A null data is accepted: SetInfo is skipped, and InitInfo returns before drawing
        /// anything, so the lists stay empty.
        /// </summary>
        public PlateHole2D(Plate.Hole data)
        {
            this.data = data;

            b_can_ctrl_anchor = false;
            b_can_ctrl_pivot = false;

            if (this.data != null)
            {
                SetInfo(this.data.area);
            }

            InitInfo();
        }

        /// <summary>
        /// Rebuilds at once so handle colours and ray shapes follow the new flag value.
        /// </summary>
        public void SetCanCtrlAnchor(bool b)
        {
            b_can_ctrl_anchor = b;
            InitInfo();
        }

        public void SetCanCtrlPivot(bool b)
        {
            b_can_ctrl_pivot = b;
            InitInfo();
        }

        /// <summary>
        /// Returns null when there is no data, otherwise a one-item list holding data.data.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            if (data == null)
            {
                return null;
            }

            return new List<object>()
            {
                data.data
            };
        }

        /// <summary>
        /// Also empties the ray and control lists, so a rebuild from InitInfo starts from nothing
        /// instead of stacking handles from an earlier pass.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();

            rayobj.Clear();
            ctrl_objs.Clear();
        }

        /// <summary>
        /// Creates one corner handle. GetAnchorDrawInfo fills the arrow mesh (vs, vi) and its
        /// outline lines (vline) for size 100 at the given angle, and both are placed at layer y.
        /// </summary>
        private void AddAnchor(List<ControlPointType> hide_types, Vector2 anchor, int angel, ControlPointType t, int y)
        {
            DrawColorType dc_ctrl_anchor_default = DrawColorType.color_icon_choose;
            DrawColorType dc_ctrl_anchor_choose = DrawColorType.color_green90;

            DrawColorType dc_ctrl_arrow_default = DrawColorType.color_icon_choose;
            DrawColorType dc_ctrl_arrow_choose = DrawColorType.color_green90;

            // Without anchor permission the default and choose states use the same grey colours,
            // so selecting the handle gives no visual change.
            if (!b_can_ctrl_anchor)
            {
                dc_ctrl_anchor_default = DrawColorType.color_black20;
                dc_ctrl_anchor_choose = DrawColorType.color_black20;

                dc_ctrl_arrow_default = DrawColorType.color_black222;
                dc_ctrl_arrow_choose = DrawColorType.color_black222;
            }

            List<Vector2> vs = null;
            List<int> vi = null;
            List<List<Vector2>> vline = null;
            GetAnchorDrawInfo(anchor, 100, angel, ref vs, ref vi, ref vline);

            OrthographicFill f = new OrthographicFill(vs, vi, y);
            OrthographicFillLine fl = new OrthographicFillLine(vline, y);

            OrthographicCtrlObj ctrl = new OrthographicCtrlObj(t, true, true, hide_types);
            ctrl.Clear();

            // Only an enabled handle gets its fill as a ray shape; a disabled handle is still
            // drawn.
            if (b_can_ctrl_anchor)
            {
                ctrl.AddRay(f);
            }

            // AddDefault receives the green colour and AddChoose receives the icon colour, the
            // reverse of what the variable names suggest.
            ctrl.AddDefault(dc_ctrl_anchor_choose, f);
            ctrl.AddChoose(dc_ctrl_anchor_default, f);
            ctrl.AddDefault(dc_ctrl_arrow_choose, fl);
            ctrl.AddChoose(dc_ctrl_arrow_default, fl);

            ctrl_objs.Add(ctrl);
        }

        /// <summary>
        /// Pivot handle built from 12-segment circles around the pivot. A full disc of radius 50
        /// serves as the ray shape, the shape from radii 50 and 40 plus a disc of radius 30 are the
        /// visible parts, and four tick lines are added.
        /// </summary>
        private void AddPivot(List<ControlPointType> hide_types, Vector2 pivot, ControlPointType t, int y)
        {
            DrawColorType dc_ctrl_anchor_default = DrawColorType.color_icon_choose;
            DrawColorType dc_ctrl_anchor_choose = DrawColorType.color_green90;

            DrawColorType dc_ctrl_arrow_default = DrawColorType.color_icon_choose;
            DrawColorType dc_ctrl_arrow_choose = DrawColorType.color_green90;

            if (!b_can_ctrl_pivot)
            {
                dc_ctrl_anchor_default = DrawColorType.color_black20;
                dc_ctrl_anchor_choose = DrawColorType.color_black20;

                dc_ctrl_arrow_default = DrawColorType.color_black222;
                dc_ctrl_arrow_choose = DrawColorType.color_black222;
            }

            int circornum = 12;
            int radius_max = 50;
            int radius_min = 40;
            int radius_min2 = 30;

            OrthographicFill f = DrawObj2Dnew.CreateCircularFill(pivot, radius_max, circornum, y);
            OrthographicFill f2 = DrawObj2Dnew.CreateCircularFill(pivot, radius_max, radius_min, circornum, y);
            OrthographicFill f3 = DrawObj2Dnew.CreateCircularFill(pivot, radius_min2, circornum, y);
            // Each tick runs from the outer radius 25 units further out along +x, -x, +y and -y.
            // For a pivot at (0,0), the +x tick goes from (50,0) to (75,0).
            OrthographicFillLine fl = new OrthographicFillLine(new List<List<Vector2>>()
            {
                new List<Vector2>()
                {
                    pivot + new Vector2(radius_max,0),
                    pivot + new Vector2(radius_max + 25,0)
                },
                new List<Vector2>()
                {
                    pivot - new Vector2(radius_max,0),
                    pivot - new Vector2(radius_max + 25,0)
                },
                new List<Vector2>()
                {
                    pivot + new Vector2(0,radius_max),
                    pivot + new Vector2(0,radius_max + 25)
                },
                new List<Vector2>()
                {
                    pivot - new Vector2(0,radius_max),
                    pivot - new Vector2(0,radius_max + 25)
                }
            }, y);

            OrthographicCtrlObj ctrl = new OrthographicCtrlObj(t, true, true, hide_types);
            ctrl.Clear();

            // Only the full disc f becomes the ray shape, and only when pivot control is allowed;
            // f2 and f3 are the parts that are drawn.
            if (b_can_ctrl_pivot)
            {
                ctrl.AddRay(f);
            }

            ctrl.AddDefault(dc_ctrl_anchor_choose, f2);
            ctrl.AddDefault(dc_ctrl_anchor_choose, f3);
            ctrl.AddChoose(dc_ctrl_anchor_default, f2);
            ctrl.AddChoose(dc_ctrl_anchor_default, f3);
            ctrl.AddDefault(dc_ctrl_arrow_choose, fl);
            ctrl.AddChoose(dc_ctrl_arrow_default, fl);

            ctrl_objs.Add(ctrl);
        }

        /// <summary>
        /// Rebuilds everything from data. The early return leaves only the cleared state when the
        /// hole, its plateinfo or old_pol is missing.
        /// </summary>
        public override void InitInfo()
        {
            Clear();

            Clear();

            if (data == null || data.plateinfo == null || data.plateinfo.old_pol == null)
            {
                return;
            }
            // Every polygon of the hole is drawn first, before the outline and the handles.
            for (int i = 0; i < data.polygon.Count; i++)
            {
                DrawPolygon(data.polygon[i], false);
            }

            // ht stays empty and is shared by all five handles as their hide list.
            List<ControlPointType> ht = new List<ControlPointType>();
            var anchor_leftdown = data.leftdown_anchor;
            var anchor_leftup = data.leftup_anchor;
            var anchor_rightup = data.rightup_anchor;
            var anchor_rightdown = data.rightdown_anchor;

            // The path repeats the left-down corner at the end so the outline closes on itself. It
            // goes into rayobj in the choose state only, at layer 10000 like the handles.
            rayobj.AddChoose(DrawColorType.color_white255, new OrthographicFillLine(new List<List<Vector2>>()
            {
                new List<Vector2>()
                {
                    anchor_leftdown,
                    anchor_leftup,
                    anchor_rightup,
                    anchor_rightdown,
                    anchor_leftdown
                }
            }, 10000));

            //创建holepivot
            AddPivot(ht, data.pivot, ControlPointType.on_ctrl_hole_pivot, 10000);

            //创建holeanchor左下角点
            AddAnchor(ht, anchor_leftdown, 225, ControlPointType.on_ctrl_hole_anchor_leftdown, 10000);

            //创建holeanchor左上角点
            AddAnchor(ht, anchor_leftup, 135, ControlPointType.on_ctrl_hole_anchor_leftup, 10000);

            //创建holeanchor右上角点
            AddAnchor(ht, anchor_rightup, 45, ControlPointType.on_ctrl_hole_anchor_rightup, 10000);

            //创建holeanchor右下角点
            AddAnchor(ht, anchor_rightdown, 315, ControlPointType.on_ctrl_hole_anchor_rightdown, 10000);
        }

        /// <summary>
        /// Each corner and pivot setter writes through to data and then rebuilds, so the outline
        /// and handles follow the new position. With no data, nothing happens.
        /// </summary>
        public void SetAnchorLeftDown(Vector2 v)
        {
            if (data == null) 
            {
                return; 
            }

            data.SetAnchorLeftDown(v);

            InitInfo();
        }

        public void SetAnchorLeftUp(Vector2 v)
        {
            if (data == null)
            {
                return;
            }

            data.SetAnchorLeftUp(v);

            InitInfo();
        }

        public void SetAnchorRightUp(Vector2 v)
        {
            if (data == null)
            {
                return;
            }

            data.SetAnchorRightUp(v);

            InitInfo();
        }

        public void SetAnchorRightDown(Vector2 v)
        {
            if (data == null)
            {
                return;
            }

            data.SetAnchorRightDown(v);

            InitInfo();
        }

        public void SetPivot(Vector2 v)
        {
            if (data == null)
            {
                return;
            }

            data.SetPivot(v);

            InitInfo();
        }

        /// <summary>
        /// Returns whatever data reports, but rebuilds the drawing even when data returns false.
        /// </summary>
        public bool SetPlateHoleStartX(float f)
        {
            if (data == null)
            {
                return false;
            }

            bool b = data.SetPlateHoleStartX(f);

            InitInfo();

            return b;
        }

        public bool SetPlateHoleEndX(float f)
        {
            if (data == null)
            {
                return false;
            }

            bool b = data.SetPlateHoleEndX(f);

            InitInfo();

            return b;
        }

        public bool SetPlateHoleStartY(float f)
        {
            if (data == null)
            {
                return false;
            }

            bool b = data.SetPlateHoleStartY(f);

            InitInfo();

            return b;
        }

        public bool SetPlateHoleEndY(float f)
        {
            if (data == null)
            {
                return false;
            }

            bool b = data.SetPlateHoleEndY(f);

            InitInfo();

            return b;
        }

        /// <summary>
        /// This setter and the position, size, move and edge setters below forward to data and
        /// return its result without calling InitInfo, unlike the start, end, pivot and anchor
        /// setters.
        /// </summary>
        public bool SetPlateHolePosX(float f)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHolePosX(f);
        }

        public bool SetPlateHolePosY(float f)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHolePosY(f);
        }

        public bool SetPlateHoleLength(float f)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleLength(f);
        }

        public bool SetPlateHoleWidth(float f)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleWidth(f);
        }

        public bool MovePlateHole(Vector2 v)
        {
            if (data == null)
            {
                return false;
            }

            return data.MovePlateHole(v);
        }

        public bool SetPlateHolePivotX(float f)
        {
            if (data == null)
            {
                return false;
            }

            bool b = data.SetPlateHolePivotX(f);

            InitInfo();

            return b;
        }

        public bool SetPlateHolePivotY(float f)
        {
            if (data == null)
            {
                return false;
            }

            bool b = data.SetPlateHolePivotY(f);

            InitInfo();

            return b;
        }

        /// <summary>
        /// Passes all four bounds to data in one call and rebuilds once afterwards, whatever the
        /// result.
        /// </summary>
        public bool ChangeAnchor(float minx, float maxx, float miny, float maxy)
        {
            if (data == null)
            {
                return false;
            }

            bool b = data.ChangeAnchor(minx, maxx, miny, maxy);
            InitInfo();
            return b;
        }

        /// <summary>
        /// Forwards a single point to data, then rebuilds the drawing even if data returns false.
        /// </summary>
        public bool ChangePointAnchor(float x, float y)
        {
            if (data == null)
            {
                return false;
            }

            bool b = data.ChangePointAnchor(x, y);
            InitInfo();
            return b;
        }

        public bool SetPlateHoleTop(float f)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleTop(f);
        }

        public bool SetPlateHoleBottom(float f)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleBottom(f);
        }

        public bool SetPlateHoleLeft(float f)
        {
            if(data == null)
            {
                return false;
            }

            return data.SetPlateHoleLeft(f);
        }

        public bool SetPlateHoleRight(float f)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleRight(f);
        }

        /// <summary>
        /// Delete and the array, rotate and mirror commands below forward to data only, with no
        /// rebuild. With no data they do nothing, and CtrlDelete then returns false.
        /// </summary>
        public bool CtrlDelete()
        {
            if (data == null)
            {
                return false;
            }
            return data.CtrlDelete();
        }

        public void CtrlZhenLieDaSan()
        {
            if (data == null)
            {
                return;
            }
            data.BreakUpZhenLie();
        }

        public void CtrlRotate()
        {
            if (data == null)
            {
                return;
            }
            data.CtrlRotate();
        }

        public void CtrlDeleteZhenLie()
        {
            if (data == null)
            {
                return;
            }
            data.CtrlDeleteZhenLie();
        }

        /// <summary>
        /// Calls MirrorXSelf on the data; CtrlFanZhuanSelf below calls MirrorYSelf instead.
        /// </summary>
        public void CtrlMirrorSelf()
        {
            if (data == null)
            {
                return;
            }
            data.MirrorXSelf();
        }

        public void CtrlFanZhuanSelf()
        {
            if (data == null)
            {
                return;
            }
            data.MirrorYSelf();
        }
    }
}
