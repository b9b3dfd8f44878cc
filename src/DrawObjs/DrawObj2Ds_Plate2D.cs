/*
 * Draws the editable outline of a plate: vertex markers, chamfer control points, and outline
 * segments with their curve handles. Chamfer2D holds the chamfer data, and its AddChamferCtrl adds
 * one or two control rectangles depending on the attached chamfer type. PlatePoint2D and
 * PlateRootPointCham2D draw a ring-shaped vertex marker and then call AddChamferCtrl with twice
 * the marker radius. PlateLine2D draws a line's path as wide segments and adds handles for arc,
 * Bezier or sine nodes. Each InitInfo clears first and rebuilds from the data, while the edit
 * methods only forward to the data objects and return false or do nothing when data is null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    // 倒角的基类
    public class Chamfer2D : DrawObj2Dnew   // 顶点的控制点
    {
        // 理论上刚创建 是可以切换 倒角数据的
        // 但是 只能 倒角 切割 垂直 或者 不倒角
        // 倒圆角 或者 s型 是不可以切换的
        public Plate.Cham database { get; protected set; }
        
        /// <summary>
        /// The corner position, copied from the subclass's data once at construction; InitInfo does
        /// not refresh it.
        /// </summary>
        public Vector2 point { get; protected set; }

        /// <summary>
        /// Adds chamfer handles of size lw. Arc and concave-arc chamfers get one handle at jq_prve.
        /// Cut and orthogonal chamfers get a green handle at point_p and a blue one at point_n.
        /// Nothing is added when ch is null or of any other type, or when cham, old_prve or
        /// old_next is missing.
        /// </summary>
        protected void AddChamferCtrl(int lw)
        {   
            // 先确认有没有倒角 如果完全的锐角 就没必要进行添加了
            if(database == null || database.cham == null || database.old_prve == null || database.old_next == null)
            {
                return;
            }

            // point 是确认的 角点， database.old_prve  和 database.old_next  都是线段的端点   database.ch 里的两个点是 idle 别列与这两个点上的点需要连线
            if(database.ch != null)
            {
                // 需要分情况讨论
                if(database.ch is ChamferingArc)
                {
                    var chamferingArc = database.ch as ChamferingArc;

                    if(chamferingArc == null)
                    {
                        return;
                    }

                    //                     圆弧 型的倒圆角
                    //
                    //                             2
                    //                             \ --- 
                    //            r                \∠＠  r
                    //         <------------------▶\-◀-----------> 
                    //                             o半径＆弧度＆中心位置
                    //
                    //
                    DrawColorType lineChooseColor = DrawColorType.color_icon_choose;
                    DrawColorType ptColor = DrawColorType.color_green90;
                    
                    List<ControlPointType> cstcPots = new List<ControlPointType>();
                    AddCtrlRect(cstcPots, chamferingArc.jq_prve, lw, ControlPointType.on_ctrl_cham_arc_r, lineChooseColor, ptColor);

                    return;

                } else if(database.ch is ChamferingArcUn)
                {
                    var chamferingArcUn = database.ch as ChamferingArcUn;

                    if (chamferingArcUn == null)
                    {
                        return;
                    }


                    //                    圆弧 型的倒凹角      
                    //
                    //                             ._2
                    //                             | 
                    //            r                ∠＠  r
                    //         <------------------▶o◀-----------> 
                    //      
                    //   半径＆弧度＆中心位置
                    //
                    //
                    DrawColorType lineChooseColor = DrawColorType.color_icon_choose;
                    DrawColorType ptColor = DrawColorType.color_green90;

                    List<ControlPointType> cstcPots = new List<ControlPointType>();
                    AddCtrlRect(cstcPots, chamferingArcUn.jq_prve, lw, ControlPointType.on_ctrl_cham_un_arc_r, lineChooseColor, ptColor);

                    return;
                }else if (database.ch is ChamferingCut)
                {
                    var chamferingCut = database.ch as ChamferingCut;

                    if (chamferingCut == null)
                    {
                        return;
                    }

                    //                     切割 型的倒角
                    //
                    //            nl                     pl
                    //          |-------> \            /  <---------|
                    //                           +
                    //    
                    //
                    //   半径＆弧度＆中心位置
                    //

                    DrawColorType lineChooseColor = DrawColorType.color_icon_choose;
                    DrawColorType ptColor = DrawColorType.color_green90;
                    DrawColorType ptColor_lock = DrawColorType.color_blue90;

                    List<ControlPointType> cstcPots = new List<ControlPointType>();
                    
                    AddCtrlRect(cstcPots, chamferingCut.point_p, lw, ControlPointType.on_ctrl_cham_cut_pl, lineChooseColor, ptColor);
                    // point_n is drawn in the blue ptColor_lock colour, which sets it apart from
                    // the green point_p handle.
                    AddCtrlRect(cstcPots, chamferingCut.point_n, lw, ControlPointType.on_ctrl_cham_cut_nl, lineChooseColor, ptColor_lock);

                    return;
                } else if (database.ch is ChamferingOrthogonal)
                {
                    var chamferingOrthogonal = database.ch as ChamferingOrthogonal;

                    if (chamferingOrthogonal == null)
                    {
                        return;
                    }

                    //                     切割 型的倒角
                    //
                    //       n  g                    p   q
                    //          |    ．----- ⌝---------|
                    //            nl  |
                    //                |
                    //                +
                    //   半径＆弧度＆中心位置
                    //
                    //
                    //
                    DrawColorType lineChooseColor = DrawColorType.color_icon_choose;
                    DrawColorType ptColor = DrawColorType.color_green90;
                    DrawColorType ptColor_lock = DrawColorType.color_blue90;

                    List<ControlPointType> cstcPots = new List<ControlPointType>();

                    AddCtrlRect(cstcPots, chamferingOrthogonal.point_p, lw, ControlPointType.on_ctrl_cham_orthogonal_pl, lineChooseColor, ptColor);
                    AddCtrlRect(cstcPots, chamferingOrthogonal.point_n, lw, ControlPointType.on_ctrl_cham_orthogonal_nl, lineChooseColor, ptColor_lock);
                    
                    return;
                }
            }
        }
    }

    // 钣材外结构的一个顶点 Plate.Point
    // 需要绘制顶点的 圆点
    public class PlatePoint2D : Chamfer2D  
    {   
        // 数据
        public Plate.Point data { get; protected set; }
        /// <summary>
        /// database and data refer to the same object, so the chamfer handles follow this vertex's
        /// own chamfer state; point is copied once from point_last.
        /// </summary>
        public PlatePoint2D(Plate.Point data) 
        {   
            database = data;

            this.data = data;
            if (this.data != null)
            {
                point = this.data.point_last;
            }
            InitInfo();
        }


        //   测试
        public override List<object> GetPrtObjs()
        {
            // Exposes the wrapped data.data rather than the vertex itself, or null without data.
            if (data == null)
            {
                return null;
            }

            return new List<object>() { data.data };
        }


        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        public override void InitInfo()
        {
            Clear();

            if (data == null)
            {
                return;
            }

            // 绘制点

            // 实际绘制半径还会被顶点被连接的直线长度限制
            int R = 10;
            // rr is the marker radius. It starts at 45, is capped by a quarter of the shortest
            // non-null line of the owning outline, and is floored at 5. For example, a shortest
            // line of 120 gives rr=30 and r=18, so the chamfer handles are 60; a 12-unit line
            // gives 3, which is raised to 5.
            int rr = 45;

            if (data != null && data.belong != null) 
            {
                // If every line is null, or there are none, minDis stays int.MaxValue and rr keeps
                // 45.
                int minDis = int.MaxValue;
                for (int i = 0; i < data.belong.lines.Count; ++i)
                {
                    if (data.belong.lines[i] != null)
                    {
                        int dis = Mathf.RoundToInt(Vector2.Distance(data.belong.lines[i].start.point_last, data.belong.lines[i].end.point_last) / 4);
                        if (dis < minDis)
                        {
                            minDis = dis;
                        }
                    }
                }

                rr = minDis < rr ? minDis : rr;
                if (rr < 5) 
                {
                    rr = 5;
                }
            }

            // r, 60% of rr, is the inner radius that splits the marker into an outer ring and an
            // inner disc.
            int r = Mathf.RoundToInt(rr * 0.6f);
            
            // The full disc of radius rr is the hit-test area. Only the ring and inner disc are
            // visible: yellow when chosen, blue otherwise.
            OrthographicFill fillBig = CreateCircularFill(data.point_last, rr, R, 10000);
            rayobj.AddRay(fillBig);

            OrthographicFill fillBigChoose = CreateCircularFill(data.point_last, rr, r, R, 10000);
            OrthographicFill fillSmallChoose = CreateCircularFill(data.point_last, r, R, 10000);
            rayobj.AddChoose(DrawColorType.color_yellow222, fillBigChoose);
            rayobj.AddChoose(DrawColorType.color_yellow90, fillSmallChoose);

            rayobj.AddDefault(DrawColorType.color_blue222, fillBigChoose);
            rayobj.AddDefault(DrawColorType.color_blue90, fillSmallChoose);

            // 创建 倒角的控制点
            AddChamferCtrl(rr*2);
        }

        // 移动顶点
        // 可能改变其子线的属性
        public bool MovePlatePoint(Vector2 v)
        {
            // Returns the data's own result; this object is not rebuilt here, so a redraw needs a
            // separate InitInfo call.
            if(data == null)
            {
                return false;
            }

            return data.MovePlatePoint(v);
        }

        // 删除这个点
        public bool CtrlDelete()
        {
            if(data == null)
            {
                return false;
            }

            return data.CtrlDelete();
        }
    }


    // 钣材外结构的一个顶点 Plate.Point
    // 需要绘制顶点的 圆点
    public class PlateRootPointCham2D : Chamfer2D
    {
        // 数据
        public Plate.PlateRootCham data { get; protected set; }

        public int shiCount { get; protected set; }
        /// <summary>
        /// Same pattern as PlatePoint2D, but point is copied from data.point.
        /// </summary>
        public PlateRootPointCham2D(Plate.PlateRootCham data)
        {
            database = data;

            this.data = data;
            if (this.data != null)
            {
                point = this.data.point;
            }
            InitInfo();
        }


        //   测试
        public override List<object> GetPrtObjs()
        {
            if (data == null)
            {
                return null;
            }

            // Exposes the wrapped cham rather than the root data.
            return new List<object> { data.cham };
        }


        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        public override void InitInfo()
        {
            Clear();

            if (data == null)
            {
                return;
            }


            // Without b_At_AngularPoint nothing is drawn and no chamfer handle is added; the
            // object stays empty until InitInfo runs again.
            if (!data.b_At_AngularPoint)
            {
                // 一般是计算问题 若出现 稍微等下就好了
                // 内部判断有缺失
                return;
            }

            // 绘制点

            int R = 10;
            // The size is fixed here: rr=50 gives r=30 and chamfer handles of size 100, whatever
            // the line lengths. The unchosen colours are black rather than blue.
            int rr = 50;

            int r = Mathf.RoundToInt(rr * 0.6f);

            OrthographicFill fillBig = CreateCircularFill(data.point, rr, R, 10000);
            rayobj.AddRay(fillBig);

            OrthographicFill fillBigChoose = CreateCircularFill(data.point, rr, r, R, 10000);
            OrthographicFill fillSmallChoose = CreateCircularFill(data.point, r, R, 10000);

            rayobj.AddChoose(DrawColorType.color_yellow222, fillBigChoose);
            rayobj.AddChoose(DrawColorType.color_yellow90, fillSmallChoose);
            rayobj.AddDefault(DrawColorType.color_black222, fillBigChoose);
            rayobj.AddDefault(DrawColorType.color_black100, fillSmallChoose);

            // 创建 倒角的控制点
            AddChamferCtrl(rr * 2);
        }
    }

    // 钣材外结构的一条外线  Plate.Line
    // 需绘制 曲线 的编辑点
    public class PlateLine2D : DrawObj2Dnew
    {
        /// <summary>
        /// The wrapped outline line; its line_last supplies both the drawn path and the curve type
        /// that decides which handles appear.
        /// </summary>
        public Plate.Line data { get; protected set; }

        public PlateLine2D(Plate.Line data) 
        {
            this.data = data;
            InitInfo();
        }

        //   测试
        public override List<object> GetPrtObjs()
        {
            if (data == null)
            {
                return null;
            }

            return new List<object> { data.data };
        }

        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        public override void InitInfo()
        {
            Clear();

            if (data == null || data.line_last == null)
            {
                return;
            }

            // Each consecutive pair of path points becomes one segment of width 15. The segment is
            // a hit-test ray and is shown yellow when chosen. A path with fewer than two points
            // draws no segment.
            List<Vector2> path = data.line_last.GetPaths();

            int sP = 10000;
            int stepWidth = 15;

            if (path.Count >= 2)
            {
                rayobj.Clear();
                for (int i = 0; i < path.Count - 1; i++)
                {
                    Vector2 p1 = path[i];
                    Vector2 p2 = path[i + 1];

                    var p_line = new OrthographicLine_SP(p1, p2, stepWidth, sP);
                    rayobj.AddRay(p_line);
                    rayobj.AddChoose(DrawColorType.color_yellow222, p_line);
                }
            }


            if (ctrl_objs == null)
            {
                ctrl_objs = new List<OrthographicCtrlObj>();
            }
            ctrl_objs.Clear();

            // diametre is sized like the vertex marker: 45, capped by a quarter of the shortest
            // non-null line and floored at 5. For example, a shortest line of 100 gives 25.
            int diametre = 45;
            // 计算一下绘制区域
            if (data != null && data.belong != null) 
            {
                int minDiameter = int.MaxValue;
                for (int i = 0; i < data.belong.lines.Count; ++i)
                {
                    if (data.belong.lines[i] != null)
                    {
                        int diameter = Mathf.RoundToInt(Vector2.Distance(data.belong.lines[i].start.point_last, data.belong.lines[i].end.point_last) / 4);
                        if (diameter < minDiameter) 
                        {
                            minDiameter = diameter;
                        }
                    }
                }

                diametre = minDiameter <  diametre ? minDiameter : diametre;
                if (diametre < 5) 
                {
                    diametre = 5;
                }
            }

            // Handles depend on the curve type: arc and sine lines get one node handle, Bezier
            // lines get two, and other types get only the segments.
            if (data.line_last is LineOpenArc)
            {
                LineOpenArc arc = data.line_last as LineOpenArc;
                if (arc != null)
                {
                    AddPointCtrl(null, arc.node, ControlPointType.on_ctrl_plate_line_arc_node, DrawColorType.color_green222, diametre, sP);
                }
            }
            else if (data.line_last is LineBezier) 
            {
                LineBezier bse = data.line_last as LineBezier;
                if (bse != null)
                {
                    // The Bezier control polygon start–node1–node2–end is shown only when chosen
                    // and is not added as a ray, so it takes no hits.
                    rayobj.AddChoose(DrawColorType.color_yellow222, new OrthographicLine_SP(bse.start, bse.node1, stepWidth, sP));
                    rayobj.AddChoose(DrawColorType.color_yellow222, new OrthographicLine_SP(bse.node1, bse.node2, stepWidth, sP));
                    rayobj.AddChoose(DrawColorType.color_yellow222, new OrthographicLine_SP(bse.node2, bse.end, stepWidth, sP));

                    AddPointCtrl(null, bse.node1, ControlPointType.on_ctrl_plate_line_bse_node1, DrawColorType.color_green222, diametre, sP);
                    AddPointCtrl(null, bse.node2, ControlPointType.on_ctrl_plate_line_bse_node2, DrawColorType.color_green222, diametre, sP);
                }
                
            }
            else if (data.line_last is LineOpenSin)
            {
                LineOpenSin sin = data.line_last as LineOpenSin;
                if (sin != null) 
                {
                    AddPointCtrl(null, sin.node, ControlPointType.on_ctrl_plate_line_sin_node, DrawColorType.color_green222, diametre, sP);
                }
            }
        }

        // 改变线段的类型
        public void ChangeLineType(Data.Common.EnumLineType i)
        {
            // Only the data changes; this object is not rebuilt here, so the new type shows after
            // the next InitInfo.
            if(data == null)
            {
                return;
            }

            data.ChangeLineType(i);
        }


        // 移动弧 曲线节点
        public bool MoveArcNode(Vector2 w_point_mm)
        {
            if(data == null)
            {
                return false;
            }

            return data.MoveArcNode(w_point_mm);   
        }

        public bool MoveBSENode1(Vector2 w_point_mm)
        {
            if(data == null)
            {
                return false;
            }

            return data.MoveBSENode1(w_point_mm);
        }

        public bool MoveBSENode2(Vector2 w_point_mm)
        {
            if (data == null)
            {
                return false;
            }

            return data.MoveBSENode2(w_point_mm);
        }

        public bool MoveSinNode(Vector2 w_point_mm)
        {
            if(data == null)
            {
                return false;
            }

            return data.MoveSinNode(w_point_mm);
        }

        // 断开这条线 在线段 中间增加一个点
        public bool CtrlDaDuan()
        {
            if(data == null)
            {
                return false;
            }

            return data.CtrlDaDuan();
        }
    }
}
