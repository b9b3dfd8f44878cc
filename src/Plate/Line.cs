/*
 * Base model for one edge of a hole. It wraps a CPolygonLine whose key/value parameters hold the
 * type (t), start and end point ids (s, e), polygon id (i) and the LSin values (so, ss, se), plus
 * optional nodes in ns. Get picks the subclass from t, and construction runs InitLineOld to record
 * the edge between its points' old positions. A later InitLastLine call in the subclass sets
 * start, end, node_points and line_last from the final positions. The editing methods write back
 * into the same data and into the owning hole's data, and the node-based ones depend on
 * InitLastLine having set start and end first.
 */
using Plate;
using System.Collections.Generic;
using Data.Common;
using UnityEngine;
using Data.Plate;
using System;
using System.Linq;
namespace Plate
{

    /// <summary>
    /// 线形
    /// </summary>
    public class Line
    {


        /// <summary>
        /// 所属孔形
        /// </summary>
        public Hole belong { get; protected set; }

        /// <summary>
        /// 数据
        /// </summary>
        public CPolygonLine data { get; protected set; }

        /// <summary>
        /// 线形 旧点
        /// </summary>
        public LineOpen line_old { get; protected set; }

        /// <summary>
        /// 线形 新点
        /// </summary>
        public LineOpen line_last { get; protected set; }

        /// <summary>
        /// 孔形列表
        /// </summary>
        public List<Point> xg_points { get; protected set; }

        /// <summary>
        /// 线型类型
        /// </summary>
        public EnumLineType linetype { get; protected set; }

        /// <summary>
        /// 线形的起始点
        /// </summary>
        public Point start { get; protected set; }

        /// <summary>
        /// 线形的结束点
        /// </summary>
        public Point end { get; protected set; }

        /// <summary>
        /// 多边形ID
        /// </summary>
        public int polygon_id { get; protected set; }

        /// <summary>
        /// 中间点
        /// </summary>
        public List<NPoint> node_points { get; protected set; }

        /// <summary>
        /// 获取线形
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Line Get(Hole belong, CPolygonLine data)
        {
            // A null data gives no line.
            if(data == null)
            {
                return null;
            }

            // The type defaults to straight when no t entry exists. The loop does not break, so
            // the last t entry wins.
            EnumLineType lt = EnumLineType.straight;
            for (int i = 0; i < data.pars.Count; i++)
            {
                DParameterInt pm = data.pars[i];
                if (pm == null)
                {
                    continue;
                }
                if (pm.k == "t")
                {
                    lt = (EnumLineType)pm.v;
                }
            }

            // Only the four handled types produce a Line, and any other t value returns null.
            // Callers must therefore handle null even for non-null data.
            switch (lt)
            {
                case EnumLineType.straight:
                    {
                        return new LStraight(belong, data);
                    }
                case EnumLineType.lineopen_arc:
                    {
                        return new LArc(belong, data);
                    }
                case EnumLineType.lineopen_bezier:
                    {
                        return new LBSE(belong, data);
                    }
                case EnumLineType.lineopen_sin:
                    {
                        return new LSin(belong, data);
                    }
                default:
                    {
                        break;
                    }
            }

            return null;
        }



        public Line()
        {
        }

        /// <summary>
        /// Unlike the subclass constructors, this one does not assign linetype.
        /// </summary>
        public Line(Hole belong, CPolygonLine data)
        {
            this.belong = belong;
            this.data = data;
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            InitLineOld();
        }


        /// <summary>
        /// 初始化
        /// </summary>
        protected void InitLineOld()
        {
            // xg_points is reset even when data is null, so it is never null after Init.
            xg_points = new List<Point>();

            if (data == null)
            {
                return;
            }

            // polygon_id comes from the first i entry, and is 0 when none exists.
            polygon_id = 0;
            for (int i = 0; i < data.pars.Count; i++)
            {
                DParameterInt pm = data.pars[i];
                if (pm == null)
                {
                    continue;
                }
                if (pm.k == "i")
                {
                    polygon_id = pm.v;
                    break;
                }
            }

            line_old = null;


            int start_point_xx = -1;
            int end_point_xx = -1;

            // The same scan rule as the subclasses: exit once both ids are found, a repeated key
            // overwrites the earlier value, and -1 means absent.
            for (int i = 0; i < data.pars.Count; i++)
            {
                DParameterInt pm = data.pars[i];
                if (pm == null)
                {
                    continue;
                }
                if (pm.k == "s")
                {
                    start_point_xx = pm.v;
                    if (start_point_xx == -1 || end_point_xx == -1)
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                else if (pm.k == "e")
                {
                    end_point_xx = pm.v;
                    if (start_point_xx != -1 && end_point_xx != -1)
                    {
                        break;
                    }
                }
            }


            // line_old is always a straight segment between the two points' old positions,
            // whatever type the edge actually is. The same two points are kept in xg_points in
            // start, end order.
            if (start_point_xx != -1 && end_point_xx != -1)
            {
                Point pnt1 = FindCPoint(start_point_xx);
                Point pnt2 = FindCPoint(end_point_xx);

                xg_points.Add(pnt1);
                xg_points.Add(pnt2);

                line_old = LineOpen.Get(EnumLineType.straight, pnt1.point_old, pnt2.point_old,"");
            }
        }



        /// <summary>
        /// 初始化最终定位置
        /// </summary>
        /// <param name="belong_minx"></param>
        /// <param name="belong_maxx"></param>
        /// <param name="belong_miny"></param>
        /// <param name="belong_maxy"></param>
        /// <param name="old_minx"></param>
        /// <param name="old_maxx"></param>
        /// <param name="old_miny"></param>
        /// <param name="old_maxy"></param>
        public virtual void InitLastLine(float belong_minx
            , float belong_maxx
            , float belong_miny
            , float belong_maxy
            , float old_minx
            , float old_maxx
            , float old_miny
            , float old_maxy)
        {
        }

        /// <summary>
        /// 初始化点
        /// </summary>
        protected void InitPointsNode()
        {
            // Each call replaces node_points with fresh NPoint wrappers built from data.ns, and
            // wrappers from an earlier call are dropped. A null ns gives an empty list, and null
            // entries are skipped, so a node_points index can differ from its data.ns index.
            node_points = new List<NPoint>();

            if (data == null || data.ns == null)
            {
                return;
            }

            for (int i = 0; i < data.ns.Count; i++)
            {
                CPlatePoint2Node cn = data.ns[i];
                if (cn == null)
                {
                    continue;
                }

                NPoint np = new NPoint(
                    this,
                    cn);
                node_points.Add(np);
            }
        }

        /// <summary>
        /// 查找对应ID的点
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected Point FindCPoint(int id)
        {
            // A linear search that returns the first point whose data id matches. It returns null
            // when the hole, its point list or a match is missing.
            if (belong == null)
            {
                return null;
            }
            if (belong.points == null)
            {
                return null;
            }
            for (int i = 0; i < belong.points.Count; i++)
            {
                if (belong.points[i] != null && belong.points[i].data != null && belong.points[i].data.id == id)
                {
                    return belong.points[i];
                }
            }
            return null;
        }


        /// <summary>
        /// 增加参数
        /// </summary>
        /// <param name="k"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        protected bool AddParameter(string k, int v)
        {
            // Only the first entry with key k is updated. The return value reports whether data
            // changed: setting the same value, or having no data, gives false, and a missing key
            // is appended as a new entry.
            if (data == null)
            {
                return false;
            }
            for (int i = 0; i < data.pars.Count; i++)
            {
                DParameterInt pm = data.pars[i];
                if (pm == null)
                {
                    continue;
                }
                if (pm.k == k)
                {
                    if (pm.v == v)
                    {
                        return false;
                    }
                    pm.v = v;
                    return true;
                }
            }
            data.pars.Add(new DParameterInt(k, v));
            return true;
        }

        /// <summary>
        /// 改变线形
        /// </summary>
        /// <param name="t"></param>
        public void ChangeLineType(EnumLineType t)
        {
            if (data == null)
            {
                return;
            }
            if (data.pars == null)
            {
                return;
            }
            // Every existing t entry is overwritten, so the AddParameter call that follows appends
            // only when no t entry existed, and otherwise returns false.
            for (int i = 0; i < data.pars.Count; i++)
            {
                DParameterInt pm = data.pars[i];
                if (pm == null)
                {
                    continue;
                }

                if (pm.k == "t")
                {
                    pm.v = (int)t;
                }
            }
            AddParameter("t", (int)t);

            // The type parameter is already written by the time these checks can return, so a
            // missing hole or hole data skips only the node adjustment.
            if (belong == null)
            {
                return;
            }

            if (belong.data == null)
            {
                return;
            }
            // The branch follows the type this object was built with; the method changes neither
            // linetype nor the object's class. Get called on the same data afterwards returns the
            // subclass for the new type.
            switch (linetype)
            {
                case EnumLineType.straight:
                    {
                        switch (t)
                        {
                            case EnumLineType.straight:
                                {
                                    break;
                                }
                            case EnumLineType.lineopen_arc:
                                {
                                    // Switching to an arc ensures that one node exists, then
                                    // rebuilds node_points so it includes that node.
                                    CheckArcNode();
                                    InitPointsNode();
                                    break;
                                }
                            case EnumLineType.lineopen_bezier:
                                {
                                    CheckBSENode();
                                    InitPointsNode();
                                    break;
                                }
                            default:
                                {
                                    // Targets without a case here, such as the sine type, return
                                    // without touching nodes. Edges that are already sine do the
                                    // same through the outer default.
                                    return;
                                }

                        }
                        break;
                    }
                case EnumLineType.lineopen_arc:
                    {
                        switch (t)
                        {
                            case EnumLineType.lineopen_arc:
                                {
                                    break;
                                }
                            case EnumLineType.straight:
                                {
                                    // Becoming straight drops the stored nodes from data, but
                                    // node_points keeps its old wrappers until InitPointsNode runs
                                    // again.
                                    data.ns = null;
                                    break;
                                }
                            case EnumLineType.lineopen_bezier:
                                {
                                    // Going from arc to Bezier keeps the arc's node as the first
                                    // control node and adds a midpoint node as the second.
                                    CheckBSENode();
                                    InitPointsNode();
                                    break;
                                }
                            default:
                                {
                                    return;
                                }
                        }
                        break;
                    }
                case EnumLineType.lineopen_bezier:
                    {
                        switch (t)
                        {
                            case EnumLineType.lineopen_bezier:
                                {
                                    break;
                                }
                            case EnumLineType.straight:
                                {
                                    data.ns = null;
                                    break;
                                }
                            case EnumLineType.lineopen_arc:
                                {
                                    // Going from Bezier to arc keeps both stored nodes, and LArc
                                    // reads only the first.
                                    CheckArcNode();
                                    InitPointsNode();
                                    break;
                                }
                            default:
                                {
                                    return;
                                }
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }


        /// <summary>
        /// 检测并创建点
        /// </summary>
        /// <returns></returns>
        private bool CheckNodes()
        {
            // Ensures data.ns exists so that callers can add nodes to it; it returns false only
            // when there is no data.
            if (data == null)
            {
                return false;
            }
            if (data.ns == null)
            {
                data.ns = new List<CPlatePoint2Node>();
            }
            return true;
        }

        /// <summary>
        /// 检测圆弧的点
        /// </summary>
        /// <returns></returns>
        private bool CheckArcNode()
        {
            if (!CheckNodes())
            {
                return false;
            }
            // start and end are set only by InitLastLine, so these node checks fail until that
            // method has run.
            if (start == null || start.data == null)
            {
                return false;
            }
            if (end == null || end.data == null)
            {
                return false;
            }

            // A node is added only when none exists, placed at the rounded midpoint of the final
            // endpoints. Existing nodes are left where they are.
            if (data.ns.Count < 1)
            {
                Vector2 center = (start.point_last + end.point_last) / 2;
                int xx = Mathf.RoundToInt(center.x);
                int yy = Mathf.RoundToInt(center.y);
                CPlatePoint2Node cp = new CPlatePoint2Node(xx, yy);
                data.ns.Add(cp);
            }

            return true;
        }

        /// <summary>
        /// 检测贝塞尔的点
        /// </summary>
        /// <returns></returns>
        private bool CheckBSENode()
        {
            if (!CheckNodes())
            {
                return false;
            }
            if (start == null || start.data == null)
            {
                return false;
            }
            if (end == null || end.data == null)
            {
                return false;
            }

            // Midpoint rounding works as in CheckArcNode. For example, endpoints (1,1) and (4,2)
            // give (2.5,1.5), which rounds to (2,2) because .5 rounds to even.
            Vector2 center = (start.point_last + end.point_last) / 2;
            int xx = Mathf.RoundToInt(center.x);
            int yy = Mathf.RoundToInt(center.y);

            // Together these two checks top the list up to two nodes. Zero nodes get two midpoint
            // nodes, one node gets one more, and two or more are left untouched.
            if (data.ns.Count < 1)
            {
                CPlatePoint2Node cp = new CPlatePoint2Node(xx, yy);
                data.ns.Add(cp);
            }
            if (data.ns.Count < 2)
            {
                CPlatePoint2Node cp = new CPlatePoint2Node(xx, yy);
                data.ns.Add(cp);
            }
            return true;
        }



        /// <summary>
        /// Ensures a node exists, rebuilds the wrappers so a node just added has one, then moves
        /// the first node. The result is NPoint.Move's result, or false when the node cannot be
        /// created or wrapped.
        /// </summary>
        public bool MoveArcNode(Vector2 w_point_mm)
        {
            if (!CheckArcNode())
            {
                return false;
            }

            InitPointsNode();

            if (node_points == null || node_points.Count < 1)
            {
                return false;
            }
            NPoint npoint = node_points[0];
            if (npoint == null)
            {
                return false;
            }
            return npoint.Move(w_point_mm);
        }
        /// <summary>
        /// Follows the same sequence as MoveArcNode, but first tops the nodes up to two and then
        /// moves the first control node.
        /// </summary>
        public bool MoveBSENode1(Vector2 w_point_mm)
        {
            if (!CheckBSENode())
            {
                return false;
            }

            InitPointsNode();

            if (node_points == null || node_points.Count < 1)
            {
                return false;
            }
            NPoint npoint = node_points[0];
            if (npoint == null)
            {
                return false;
            }
            return npoint.Move(w_point_mm);
        }
        /// <summary>
        /// Moves the second control node. This needs at least two wrappers, and there can be fewer
        /// than two if data.ns holds null entries.
        /// </summary>
        public bool MoveBSENode2(Vector2 w_point_mm)
        {
            if (!CheckBSENode())
            {
                return false;
            }

            InitPointsNode();

            if (node_points == null || node_points.Count < 2)
            {
                return false;
            }
            NPoint npoint = node_points[1];
            if (npoint == null)
            {
                return false;
            }
            return npoint.Move(w_point_mm);
        }
        /// <summary>
        /// Works from the final sine geometry rather than from nodes. It needs line_last to be a
        /// LineOpenSin, so it only succeeds after InitLastLine has run on a sine edge.
        /// </summary>
        public bool MoveSinNode(Vector2 w_point_mm)
        {
            if (data == null)
            {
                return false;
            }
            if (line_last == null)
            {
                return false;
            }
            if (!(line_last is LineOpenSin))
            {
                return false;
            }

            LineOpenSin ls = line_last as LineOpenSin;
            if (ls == null)
            {
                return false;
            }
            // The dragged point is handed to the LineOpenSin, and its offset, start_cycle and
            // end_cycle are read back right after.
            ls.SetNode(w_point_mm);


            // The values are stored in data so that the next LSin.InitLastLine rebuilds the same
            // shape from the parameters.
            AddParameter("so", ls.offset);
            AddParameter("ss", ls.start_cycle);
            AddParameter("se", ls.end_cycle);

            // The owning hole is asked to refresh only after the parameters are written, so its
            // refresh sees the new values.
            belong.MoveLineDo();

            return true;
        }


        /// <summary>
        /// 镜像X轴
        /// </summary>
        public void MirrorX()
        {
            // Mirrors every node, then rewrites the sine parameters from line_last with both cycle
            // values lowered by one; for example, start_cycle 3 and end_cycle 5 are stored as 2
            // and 4. line_last itself is not changed here, so the new values show only after the
            // next InitLastLine.
            if (node_points != null)
            {
                for (int i = 0; i < node_points.Count; i++)
                {
                    NPoint npoint = node_points[i];
                    if (npoint == null)
                    {
                        continue;
                    }
                    npoint.MirrorX();
                }
            }

            // Edges whose line_last is not a LineOpenSin have only their nodes mirrored.
            if (line_last != null)
            {
                LineOpenSin ls = line_last as LineOpenSin;
                if (ls != null)
                {
                    AddParameter("so", ls.offset);
                    AddParameter("ss", ls.start_cycle-1);
                    AddParameter("se", ls.end_cycle-1);
                }
            }
        }
        /// <summary>
        /// 镜像Y轴
        /// </summary>
        public void MirrorY()
        {
            // The same steps as MirrorX, using NPoint.MirrorY, with the sine cycles lowered by one
            // in the same way.
            if (node_points != null)
            {
                for (int i = 0; i < node_points.Count; i++)
                {
                    NPoint npoint = node_points[i];
                    if (npoint == null)
                    {
                        continue;
                    }
                    npoint.MirrorY();
                }
            }

            if (line_last != null)
            {
                LineOpenSin ls = line_last as LineOpenSin;
                if (ls != null)
                {
                    AddParameter("so", ls.offset);
                    AddParameter("ss", ls.start_cycle - 1);
                    AddParameter("se", ls.end_cycle - 1);
                }
            }
        }


        /// <summary>
        /// 分割点
        /// </summary>
        /// <returns></returns>
        public bool CtrlDaDuan()
        {
            // Splits this edge in two at a new point. It needs resolved start and end points and a
            // hole whose data holds a line list.
            if (start == null || start.data == null)
            {
                return false;
            }
            if (end == null || end.data == null)
            {
                return false;
            }
            if (data == null)
            {
                return false;
            }
            if (belong == null)
            {
                return false;
            }
            if (belong.data == null)
            {
                return false;
            }
            if (belong.data.ls == null)
            {
                return false;
            }

            // The new point id is one above the largest id GetMaxPointID reports for the hole.
            int nid = belong.GetMaxPointID() + 1;

            // Only an edge stored in the hole's line list is split; otherwise nothing changes and
            // the method returns false.
            if (belong.data.ls.Contains(data))
            {
                // This edge's parameters are replaced rather than edited: nodes and any other keys
                // such as so, ss and se are dropped, t becomes 1, and the edge now runs from start
                // to the new point. A new edge from the new point to end is appended with the same
                // polygon id.
                data.ns = null;
                data.pars = new List<DParameterInt>() { new DParameterInt("t", 1), new DParameterInt("s", start.data.id), new DParameterInt("e", nid), new DParameterInt("i", polygon_id) };
                belong.data.ls.Add(new CPolygonLine(new List<DParameterInt>() { new DParameterInt("t", 1), new DParameterInt("s", nid), new DParameterInt("e", end.data.id), new DParameterInt("i", polygon_id) }));
                
                // The position is the integer midpoint of the stored coordinates, truncated toward
                // zero by integer division: x values 1 and 4 give 2, and -3 and 0 give -1. start,
                // end and line_last on this object are not recomputed here.
                int xx = (start.data.x + end.data.x) / 2;
                int yy = (start.data.y + end.data.y) / 2;

                CPlatePoint2 cpl = new CPlatePoint2(nid, xx, yy, null);
                belong.data.ps.Add(cpl);

                return true;
            }
            return false;
        }

    }
}
