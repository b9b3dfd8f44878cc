/*
 * A 2D draw object for one plate area handled by a SpellPlateAreaMng. Each InitInfo rebuilds all
 * shapes from the manager: the template outline and the area fill. For a SpellPlateAreaCloseMng
 * with a closed line it also draws that line's path, a rotate control, and circular controls for
 * width, length and, on LineCloseWJX, its po point. The Set, Rotate and Delete methods hand a
 * point to the close manager and then redraw, while MoveDraw redraws with an offset without
 * touching the manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data;
using DrawObjs;
using Data.SpellPlate;
using Manager;
using Data.Common;

namespace DrawObjs
{
    public class DrawObj_SpellPlateArea2D : DrawObj2Dnew
    {
        //模板面积 平方毫米
        public float area { get; protected set; } = 0;
        public SpellPlateAreaMng mng { get; protected set; }

        public CSpellPlateArea data { get; protected set; }

        public DrawObj_SpellPlateArea2D(SpellPlateAreaMng mng) : base()
        {
            this.mng = mng;
            if (this.mng != null && this.mng.infobase != null)
            {
                this.area = GeometryHelper.GetArea(this.mng.infobase.template_outs);
                data = this.mng.infobase.database;
            }
            InitInfo();
        }

        /// <summary>
        /// Returns a one-item list holding data, which is null when the manager or infobase was
        /// missing at construction.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            return new List<object> { data };
        }

        public override void InitInfo()
        {
            InitInfo(Vector2.zero, Vector2.zero);
        }
        /// <summary>
        /// Outline, fill and closed path are offset by dpos + dpos_xf, but the controls only by
        /// dpos_xf. A dpos shift therefore moves the drawn shapes while the control points stay
        /// put.
        /// </summary>
        void InitInfo(Vector2 dpos, Vector2 dpos_xf)
        {
            Clear();
            if (this.mng == null || this.mng.infobase == null)
            {
                return;
            }
            if (this.mng.infobase.template_outs != null)
            {
                AddPolygonLine(this.mng.infobase.template_outs, DrawColorType.color_blue222, DrawColorType.color_black222, null, 4, 0, dpos + dpos_xf);
            }
            AddFill(this.mng.plane_vs2, this.mng.plane_ts, DrawColorType.color_white_change_a, null, true, 0, dpos + dpos_xf);
            List<ControlPointType> arr = new List<ControlPointType>();
            var oc_ctr_color = DrawColorType.color_icon_choose;
            if (this.mng is SpellPlateAreaCloseMng)
            {
                SpellPlateAreaCloseMng mngc = this.mng as SpellPlateAreaCloseMng;
                if (mngc != null && mngc.info != null && mngc.info.lineinfo != null)
                {
                    var line = mngc.info.lineinfo.template_line;
                    if (line != null)
                    {
                        List<Vector2> path = line.GetPaths();
                        if (path != null)
                        {
                            AddPolygonLine(path, DrawColorType.color_choose_change, DrawColorType.color_black100, null, 4, 0, dpos + dpos_xf);
                        }
                        int length = line.length;
                        int width = line.width;
                        // Integer halving: length 300 and width 120 give tmp1 = 150, and 30 for
                        // the last argument.
                        int tmp1 = Mathf.Max(length, width) / 2;
                        AddRotateCtrl(true, arr, line.center + dpos_xf, -(line.left - line.right).normalized, 50, line.angle, tmp1, tmp1 / 5);
                        int drawR = 10;
                        // The control radius is a fifth of the larger side, clamped to 5..60. A
                        // larger side of 400 gives 80, clamped to 60; a larger side of 20 gives 4,
                        // raised to 5. The division is integer, so the rounding changes nothing.
                        int caR = Mathf.RoundToInt(Mathf.Max(length, width) / 5);
                        if (caR < 5)
                        {
                            caR = 5;
                        }
                        if (caR > 60)
                        {
                            caR = 60;
                        }
                        AddCtrlCircular(arr, line.up + dpos_xf, caR, drawR, ControlPointType.on_ctrl_close_width, oc_ctr_color, DrawColorType.color_green90);
                        AddCtrlCircular(arr, line.left + dpos_xf, caR, drawR, ControlPointType.on_ctrl_close_length, oc_ctr_color, DrawColorType.color_red_a);
                        if (line is LineCloseWJX)
                        {
                            LineCloseWJX linewjx = line as LineCloseWJX;
                            if (linewjx != null)
                            {
                                AddCtrlCircular(arr, linewjx.po + dpos_xf, caR, drawR, ControlPointType.on_ctrl_close_jx_o, oc_ctr_color, DrawColorType.color_blue90);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignored unless the manager is a SpellPlateAreaCloseMng. After the manager moves the
        /// length, the shapes are rebuilt with zero offsets, which drops any MoveDraw offset.
        /// </summary>
        public void SetPlateHoleWholeLength(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }

            if (mng is SpellPlateAreaCloseMng == false)
            {
                return;
            }
            SpellPlateAreaCloseMng mngc = mng as SpellPlateAreaCloseMng;
            if (mngc == null)
            {
                return;
            }
            mngc.MoveCloseLineLength(w_point_mm);
            InitInfo();
        }

        public void SetPlateHoleWholeWidth(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            if (mng is SpellPlateAreaCloseMng == false)
            {
                return;
            }
            SpellPlateAreaCloseMng mngc = mng as SpellPlateAreaCloseMng;
            if (mngc == null)
            {
                return;
            }
            mngc.MoveCloseLineWidth(w_point_mm);
            InitInfo();
        }
        public void SetPlateHoleWholeJX_O(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            if (mng is SpellPlateAreaCloseMng == false)
            {
                return;
            }
            SpellPlateAreaCloseMng mngc = mng as SpellPlateAreaCloseMng;
            if (mngc == null)
            {
                return;
            }
            mngc.MoveCloseLineJX_O(w_point_mm);
            InitInfo();
        }

        /// <summary>
        /// Only redraws with the given offsets and leaves the manager's geometry unchanged, so a
        /// later InitInfo without offsets puts the shapes back.
        /// </summary>
        public void MoveDraw(Vector2 dpos, Vector2 dpos_xf)
        {
            if (mng as SpellPlateAreaCloseMng == null)
            {
                return;
            }
            InitInfo(dpos, dpos_xf);
        }

        public void RotateByCtrlPoint(Vector2 w_point_mm)
        {
            SpellPlateAreaCloseMng mngc = mng as SpellPlateAreaCloseMng;
            if (mngc == null)
            {
                return;
            }
            mngc.RotateByCtrlPoint(w_point_mm);
            InitInfo();
        }

        /// <summary>
        /// Returns the manager's delete result without redrawing; returns false when there is no
        /// close manager.
        /// </summary>
        public bool CtlDelete()
        {
            if (mng == null)
            {
                return false;
            }
            SpellPlateAreaCloseMng mngc = mng as SpellPlateAreaCloseMng;
            if (mngc == null)
            {
                return false;
            }
            return mngc.Delete();
        }
    }
}
