/*
 * Builds the 2D drawing and handles for a Plate.HoleWhole and forwards edit commands to it.
 * InitInfo clears the shared rayobj and ctrl_objs lists. It then draws the hole polygons, a pivot
 * marker at the draw center, four anchor handles placed at the single data.anchor point, and
 * circular handles on the line's up and left points. A LineCloseWJX line also gets a handle on its
 * po point. Only the constructor and SetCanCtrlAnchor call InitInfo; every data setter forwards
 * without a rebuild, so the drawing follows a change only when InitInfo runs again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class PlateHoleWhole2D : PlateHoleBase
    {
        public Plate.HoleWhole data { get; protected set; }

        /// <summary>
        /// Sets the anchor colours, passed in as b_enable, and decides whether anchor handles get a
        /// ray shape.
        /// </summary>
        public bool b_can_ctrl_anchor { get; protected set; }

        /// <summary>
        /// With null data, SetInfo is skipped and InitInfo returns before adding anything.
        /// </summary>
        public PlateHoleWhole2D(Plate.HoleWhole data)
        {
            this.data = data;

            b_can_ctrl_anchor = false;

            if (this.data != null)
            {
                SetInfo(this.data.area);
            }

            InitInfo();
        }

        public void SetCanCtrlAnchor(bool b)
        {
            b_can_ctrl_anchor = b;
            InitInfo();
        }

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
        /// Also empties the ray and control lists so each InitInfo starts from an empty set of
        /// handles.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();

            rayobj.Clear();
            ctrl_objs.Clear();
        }

        /// <summary>
        /// Same corner handle as in the single-hole drawing, except that the colours follow
        /// b_enable while the ray shape still depends on the b_can_ctrl_anchor field. InitInfo
        /// passes that field itself as b_enable, so the two agree there.
        /// </summary>
        private void AddAnchor(List<ControlPointType> hide_types, Vector2 anchor, int angel, ControlPointType t, bool b_enable, int y)
        {
            DrawColorType dc_ctrl_anchor_default = DrawColorType.color_icon_choose;
            DrawColorType dc_ctrl_anchor_choose = DrawColorType.color_green90;

            DrawColorType dc_ctrl_arrow_default = DrawColorType.color_icon_choose;
            DrawColorType dc_ctrl_arrow_choose = DrawColorType.color_green90;

            if (!b_enable)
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

            if (b_can_ctrl_anchor)
            {
                ctrl.AddRay(f);
            }

            ctrl.AddDefault(dc_ctrl_anchor_choose, f);
            ctrl.AddChoose(dc_ctrl_anchor_default, f);
            ctrl.AddDefault(dc_ctrl_arrow_choose, fl);
            ctrl.AddChoose(dc_ctrl_arrow_default, fl);

            ctrl_objs.Add(ctrl);
        }

        /// <summary>
        /// Pivot marker with no AddRay call, unlike the anchors. A ring from radii 50 and 40 and a
        /// disc of radius 30 appear in both states, and four ticks run 25 units past radius 50.
        /// </summary>
        private void AddPivot(List<ControlPointType> hide_types, Vector2 pivot, ControlPointType t, bool b_enable, int y)
        {
            DrawColorType dc_ctrl_anchor_default = DrawColorType.color_icon_choose;
            DrawColorType dc_ctrl_anchor_choose = DrawColorType.color_green90;

            DrawColorType dc_ctrl_arrow_default = DrawColorType.color_icon_choose;
            DrawColorType dc_ctrl_arrow_choose = DrawColorType.color_green90;

            if (!b_enable)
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
            int radius_0 = 2; //原点大小

            DrawObj2Dnew.CreateCircularFill(pivot, radius_max, circornum, y);
            OrthographicFill f2 = DrawObj2Dnew.CreateCircularFill(pivot, radius_max, radius_min, circornum, y);
            OrthographicFill f3 = DrawObj2Dnew.CreateCircularFill(pivot, radius_min2, circornum, y);

            // A 6-segment dot of radius 2 marks the exact center and is added to the choose state
            // only.
            OrthographicFill f0 = DrawObj2Dnew.CreateCircularFill(pivot, radius_0, 6, y);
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

            ctrl.AddDefault(dc_ctrl_anchor_choose, f2);
            ctrl.AddDefault(dc_ctrl_anchor_choose, f3);
            ctrl.AddChoose(dc_ctrl_anchor_default, f2);
            ctrl.AddChoose(dc_ctrl_anchor_default, f3);
            ctrl.AddChoose(dc_ctrl_arrow_choose, f0);
            ctrl.AddDefault(dc_ctrl_arrow_choose, fl);
            ctrl.AddChoose(dc_ctrl_arrow_default, fl);

            ctrl_objs.Add(ctrl);
        }

        /// <summary>
        /// Guards more fields than the single hole does, because data.data and data.line are read
        /// further down for the diameter and the line handles.
        /// </summary>
        public override void InitInfo()
        {
            Clear();

            Clear();

            if (data == null || data.data == null || data.line == null || data.plateinfo == null || data.plateinfo.old_pol == null)
            {
                return;
            }
            for (int i = 0; i < data.polygon.Count; i++)
            {
                DrawPolygon(data.polygon[i], false);
            }

            List<ControlPointType> ht = new List<ControlPointType>();

            //创建holepivot
            AddPivot(ht, data.GetDrawCenter(), ControlPointType.none, false, 10000);

            // All four anchor handles share one position and one control type and differ only in
            // angle: 225, 135, 45 and 315.
            AddAnchor(ht, data.anchor, 225, ControlPointType.on_ctrl_close_anchor, b_can_ctrl_anchor, 10000);
            AddAnchor(ht, data.anchor, 135, ControlPointType.on_ctrl_close_anchor, b_can_ctrl_anchor, 10000);
            AddAnchor(ht, data.anchor, 45, ControlPointType.on_ctrl_close_anchor, b_can_ctrl_anchor, 10000);
            AddAnchor(ht, data.anchor, 315, ControlPointType.on_ctrl_close_anchor, b_can_ctrl_anchor, 10000);

            DrawColorType x;
            // drawdiameter_default is passed alongside as a fixed size of 10 next to the
            // size-dependent one.
            int drawdiameter_default = 10;
            // The diameter is the larger of l and w divided by 5, clamped to 5..40. For example, l
            // = 150 and w = 80 give 30, l = 300 gives 60 and is cut to 40, and l = 20 gives 4 and
            // is raised to 5.
            int drawdiameter = Mathf.RoundToInt(Mathf.Max(data.data.l, data.data.w) / 5);
            if(drawdiameter < 5)
            {
                drawdiameter = 5;
            }
            if(drawdiameter > 40)
            {
                drawdiameter = 40;
            }

            x = DrawColorType.color_icon_choose;
            // The up point of the line drives width and the left point drives length; green and
            // red are their second colours.
            AddCtrlCircular(ht, data.line.up, drawdiameter, drawdiameter_default, ControlPointType.on_ctrl_hole_whole_width, x, DrawColorType.color_green90, true, 10000);

            x = DrawColorType.color_icon_choose;
            AddCtrlCircular(ht, data.line.left, drawdiameter, drawdiameter_default, ControlPointType.on_ctrl_hole_whole_length, x, DrawColorType.color_red_a, true, 10000);

            // A third, blue handle on po is added only when the line is a LineCloseWJX.
            if(data.line is LineCloseWJX)
            {
                LineCloseWJX l = data.line as LineCloseWJX;
                if (l != null)
                {
                    x = DrawColorType.color_icon_choose;

                    AddCtrlCircular(ht, l.po, drawdiameter, drawdiameter_default, ControlPointType.on_ctrl_hole_whole_jx_o, x, DrawColorType.color_blue90, true, 10000);
                }
            }
        }

        /// <summary>
        /// The anchor, move and position setters forward to data and return its result without
        /// calling InitInfo.
        /// </summary>
        public bool SetPlateWholeHoleAnchor(Vector2 v)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateWholeHoleAnchor(v);
        }

        public bool SetPlateWholeHoleAnchorBL(float x, float y)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateWholeHoleAnchorBL(x, y);
        }

        public bool SetPlateWholeHoleAnchorX(float v)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateWholeHoleAnchorX(v);
        }

        public bool SetPlateWholeHoleAnchorY(float v)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateWholeHoleAnchorY(v);
        }

        public bool MovePlateWholeHole(Vector2 v)
        {
            if (data == null)
            {
                return false;
            }

            return data.MovePlateWholeHole(v);
        }

        public bool SetPlateHoleWholePosX(float f)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleWholePosX(f);
        }

        public bool SetPlateHoleWholePosY(float f)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleWholePosY(f);
        }

        /// <summary>
        /// The line type, size, angle and WJX setters likewise only forward their arguments to data
        /// unchanged.
        /// </summary>
        public bool SetPlateHoleWholeLineType(Data.Common.EnumLineType t)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleWholeLineType(t);
        }

        public bool SetPlateHoleWholeLength(int i)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleWholeLength(i);
        }

        public bool SetPlateHoleWholeWidth(int i)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleWholeWidth(i);
        }

        public bool SetPlateHoleWholeAngel(int i)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleWholeAngel(i);
        }

        public bool SetPlateHoleWholeJX_O(int i)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleWholeJX_O(i);
        }

        public bool SetPlateHoleWholeJX_ZDBX_Num(int i)
        {
            if (data == null)
            {
                return false;
            }

            return data.SetPlateHoleWhole_JX_ZDBX_Num(i);
        }

        /// <summary>
        /// The delete, array, rotate and mirror commands forward to data. With no data they do
        /// nothing, and CtrlDelete returns false.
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
        /// Calls MirrorXSelf on the data, while CtrlFanZhuanSelf below calls MirrorYSelf.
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
