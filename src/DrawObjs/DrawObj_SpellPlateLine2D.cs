/*
 * A 2D draw object for an open template line held by a SpellPlateLineOpenMng. InitInfo rebuilds
 * everything from the manager's current line: draggable node controls that depend on the line kind
 * (arc, Bezier or sine), and the line path itself. The node-change methods pass a point to the
 * manager and redraw, so the controls follow the edited line.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using DrawObjs;
using Data.SpellPlate;
using Manager;
using Data.Common;

namespace DrawObjs
{
    public class DrawObj_SpellPlateLine2D : DrawObj2Dnew
    {
        public SpellPlateLineOpenMng mng { get; protected set; }

        public CSpellPlateLineOpen data { get; protected set; }

        public DrawObj_SpellPlateLine2D(SpellPlateLineOpenMng mng) : base()
        {
            this.mng = mng;
            if (this.mng != null && this.mng.infoopen != null)
            {
                data = this.mng.infoopen.dataopen;
            }
            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            return new List<object> { data };
        }

        /// <summary>
        /// Also empties rayobj and ctrl_objs, so hit areas and controls from the previous line do
        /// not survive a rebuild.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        public override void InitInfo()
        {
            Clear();
            if (this.mng == null || this.mng.infoopen == null)
            {
                return;
            }
            int num = 10000;
            var line = this.mng.infoopen.template_line;
            if (line == null)
            {
                return;
            }
            List<Vector2> path = line.GetPaths();
            // Fewer than two path points leaves nothing drawn, since Clear has already run.
            if (path.Count < 2)
            {
                return;
            }
            if (ctrl_objs == null)
            {
                ctrl_objs = new List<OrthographicCtrlObj>();
            }
            ctrl_objs.Clear();
            //显示一个控制点
            int R = 60;
            int RR = Mathf.RoundToInt(Vector2.Distance(line.start, line.end) / 4);
            if (RR < R)
            {
                R = RR;
            }
            if (R < 5)
            {
                R = 5;
            }

            if (line is LineOpenArc)
            {
                LineOpenArc larc = line as LineOpenArc;
                if (larc != null)
                {
                    AddPointCtrl(null, larc.node, ControlPointType.on_move_arc_node, DrawColorType.color_green222, R, num);
                }
            }
            else if (line is LineBezier)
            {
                LineBezier lbezier = line as LineBezier;
                if (lbezier != null)
                {
                    // Draws the control polygon start, node1, node2, end, so both Bezier handles
                    // are shown joined to the curve ends.
                    AddPathLine(new List<Vector2> { lbezier.start, lbezier.node1, lbezier.node2, lbezier.end }, DrawColorType.color_green222, null, null, 4, 0, null);
                    AddPointCtrl(null, lbezier.node1, ControlPointType.on_move_bse_node1, DrawColorType.color_green222, R, num);
                    AddPointCtrl(null, lbezier.node2, ControlPointType.on_move_bse_node2, DrawColorType.color_green222, R, num);
                }
            }
            else if (line is LineOpenSin)
            {
                LineOpenSin lsin = line as LineOpenSin;
                if (lsin != null)
                {
                    AddPointCtrl(null, lsin.node, ControlPointType.on_move_sin_node, DrawColorType.color_green222, R, num);
                    Debug.Log(lsin.node);
                }
            }

            AddPathLine(path, DrawColorType.color_blue222, DrawColorType.color_black222, 15, 4, 50, null);
        }

        /// <summary>
        /// Unlike the node setters below, this does not call InitInfo, so the shapes keep showing
        /// the old line until InitInfo runs again.
        /// </summary>
        public void ChangeLineType(EnumLineType i)
        {
            if (mng == null)
            {
                return;
            }
            mng.ChangeLineType(i);
        }

        /// <summary>
        /// Each node setter ignores a missing manager, lets the manager move the node, then
        /// rebuilds all shapes and controls.
        /// </summary>
        public void ChangeArcLineNode(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            mng.ChangeArcLineNode(w_point_mm);
            InitInfo();
        }
        public void ChangeBezierLineNode1(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            mng.ChangeBezierLineNode1(w_point_mm);
            InitInfo();
        }
        public void ChangeBezierLineNode2(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            mng.ChangeBezierLineNode2(w_point_mm);
            InitInfo();
        }
        public void ChangeSinLineNode(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            mng.ChangeSinLineNode(w_point_mm);
            InitInfo();
        }

    }
}
