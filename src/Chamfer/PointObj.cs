/*
 * Builds a per-vertex index over a set of open polylines so that corners can be chamfered and
 * their chamfer settings edited. PointObjs keys every line endpoint by its rounded coordinates, so
 * lines that share an endpoint land on the same PointObj. That PointObj records each line, whether
 * the line starts there, and the heading of the line's first segment leaving the point. Once all
 * lines are added, each point sorts its lines by that heading. TakeCham then visits every point,
 * and a point joining exactly two lines gets its chamfer setting through the parent and splices
 * the resulting chamfer points into both lines' paths. The other PointObj methods forward edits
 * and queries to the shared IChamferMngBelong, using the point's coordinate as the lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using Data.Common;

namespace Chamfer
{
    //路径点记录对象
    public class PointObj<T> where T : IPointLine
    {
        //处理对象
        protected IChamferMngBelong data;
        //参数对象的父级，用来查找倒角列表
        protected IPointParent parent;

        //索引值
        protected string key;
        //坐标
        protected Vector2 point;

        //与这个点相交的线
        List<T> lines;
        //是否是线段的起始点
        Dictionary<T, bool> dic_start;
        //线段从这个点开始的角度
        Dictionary<T, float> dic_angle;


        //选择的倒角对象
        Data.Common.CPlaneChamfer cham;
        //选定的倒角
        public ChamferingBase cham_obj { get; private set; }


        /// <summary>
        /// Only stores references and creates empty collections. Lines are attached later through
        /// AddXGLine, and LineOrderAtAddAfter must run after the last one before the lines can be
        /// used in order.
        /// </summary>
        public PointObj(IChamferMngBelong data, IPointParent parent, string key, Vector2 point)
        {
            this.data = data;
            this.parent = parent;
            this.key = key;
            this.point = point;
            lines = new List<T>();
            dic_start = new Dictionary<T, bool>();
            dic_angle = new Dictionary<T, float>();
        }
        

        //添加线段，说明线段和这个路径点相交
        public void AddXGLine(T line, bool b_start)
        {
            if (line == null)
            {
                return;
            }
            // Repeated additions are ignored, and the first b_start recorded for a line wins. A
            // line whose two ends round to the same key therefore keeps only its start flag here.
            if (!lines.Contains(line))
            {
                lines.Add(line);
            }
            if (!dic_start.ContainsKey(line))
            {
                dic_start.Add(line, b_start);
            }
            // The heading is measured on the first segment leaving this point: from the first path
            // point toward the second when the line starts here, otherwise from the last point
            // toward the second-to-last. A line whose path has fewer than two points gets no
            // angle.
            LineOpen open = line.IGetOpenLine();
            if (open != null && !dic_angle.ContainsKey(line))
            {
                List<Vector2> points = open.GetPaths();
                if (points != null && points.Count >= 2)
                {
                    Vector2 p1 = points[0];
                    Vector2 p2 = points[1];
                    if (!b_start)
                    {
                        p1 = points[points.Count - 1];
                        p2 = points[points.Count - 2];
                    }
                    Vector2 dir = p2 - p1;
                    // Every heading is measured from the same reference, Vector2.right, so
                    // headings of different lines can be compared when sorting.
                    float angle = GeometryHelper.AngleFromTo(Vector2.right, dir);
                    dic_angle.Add(line, angle);
                }
            }
        }

        //排列顺序
        public void LineOrderAtAddAfter()
        {
            // Sorts ascending by the heading stored in dic_angle, so lines[0] and lines[1] in
            // TakeCham follow that angular order. Each line needs an entry in dic_angle for this
            // lookup.
            lines = lines.OrderBy(v => dic_angle[v]).ToList();
        }


        /// <summary>
        /// Clears the previous chamfer first, so when any check below fails cham_obj stays null and
        /// SetArcQieJu/SetUnArcQieJu return false. Only points where exactly two lines meet go
        /// further.
        /// </summary>
        public void TakeCham()
        {
            cham = null;
            this.cham_obj = null;
            if (lines == null || lines.Count != 2)
            {
                return;
            }
            T t1 = lines[0];
            T t2 = lines[1];
            if (t1 == null || t2 == null)
            {
                return;
            }
            // The chamfer geometry is read from IGetOpenLine().GetPaths(), while the edits at the
            // end go to the lists returned by IGetLastPaths.
            List<Vector2> points1 = t1.IGetOpenLine().GetPaths();
            List<Vector2> points2 = t2.IGetOpenLine().GetPaths();
            if (points1 == null || points1.Count < 2 || points2 == null || points2.Count < 2)
            {
                return;
            }
            if (!dic_start.ContainsKey(t1) || !dic_start.ContainsKey(t2))
            {
                return;
            }
            bool b_start = dic_start[t1];
            bool b_start_2 = dic_start[t2];
            // o_p is this corner's neighbour on the second line: its second point if the line
            // starts here, else its second-to-last point.
            Vector2 o_p = points2[points2.Count - 2];
            if (b_start_2)
            {
                o_p = points2[1];
            }
            // p1 is the corner as stored on the first line and p2 is its neighbour along that
            // line, mirroring the choice made for o_p.
            Vector2 p1 = points1[0];
            Vector2 p2 = points1[1];
            if (!b_start)
            {
                p1 = points1[points1.Count - 1];
                p2 = points1[points1.Count - 2];
            }


            // The chamfer setting is looked up by this point's coordinate, and cham keeps whatever
            // is found even if a later step returns early.
            cham = parent.IFindCham(point);
            if (cham == null || !cham.CheckHaveCham())
            {
                return;
            }
            Vector2 cham_start_p = Vector2.zero;
            Vector2 cham_end_p = Vector2.zero;
            List<Vector2> cham_points = null;
            ChamferingBase cham_obj = null;
            // cham.TakeCham fills cham_start_p, cham_points and cham_obj by ref. A false result or
            // an empty point list leaves both lines unchanged.
            if (!cham.TakeCham(o_p, p1, p2, ref cham_start_p, ref cham_end_p, ref cham_points, ref cham_obj))
            {
                return;
            }
            if (cham_points == null || cham_points.Count == 0)
            {
                return;
            }
            this.cham_obj = cham_obj;

            List<Vector2> new_points1 = t1.IGetLastPaths();
            List<Vector2> new_points2 = t2.IGetLastPaths();

            if (new_points1 == null || new_points1.Count < 2 || new_points2 == null || new_points2.Count < 2)
            {
                return;
            }
            //修改为倒角的一个顶点
            if (b_start_2)
            {
                // The second line's point at this corner is moved to cham_start_p: its first point
                // when the line starts here, else its last.
                new_points2[0] = cham_start_p;
            }
            else
            {
                new_points2[new_points2.Count - 1] = cham_start_p;
            }
            //铺上倒角的路径点
            if (!b_start)
            {
                // When the first line ends at the corner, the corner is dropped and the chamfer
                // points are appended in reverse. For example, [..., q, corner] with chamfer
                // points [a, b, c] becomes [..., q, c, b, a].
                new_points1.RemoveAt(new_points1.Count - 1);
                for (int i = cham_points.Count - 1; i >= 0; i--)
                {
                    new_points1.Add(cham_points[i]);
                }
            }
            else
            {
                // When the first line starts at the corner, the corner is dropped and the chamfer
                // points are inserted in order at the front. For example, [corner, q, ...] becomes
                // [a, b, c, q, ...].
                new_points1.RemoveAt(0);
                for (int i = 0; i < cham_points.Count; i++)
                {
                    new_points1.Insert(i, cham_points[i]);
                }
            }
        }






        //简单封装属性

        //获得与这个点相交的线
        public List<T> GetLines()
        {
            return lines;
        }

        //获得路径点坐标
        public Vector2 GetPoint()
        {
            return point;
        }

        //修改为新的坐标
        public void UpdatePointCham(Vector2 old_p, Vector2 new_p)
        {
            // This and every forwarding method below return early when data is null, with a
            // neutral result: false for changes and checks, none for the type, null for the
            // string, and true for CheckIsNone.
            if (data == null)
            {
                return;
            }
            data.IUpdatePointCham(old_p, new_p);
        }

        //修改为新的坐标
        public void UpdatePointCham(int oldx, int oldy, int newx, int newy)
        {
            if (data == null)
            {
                return;
            }
            data.IUpdatePointCham(oldx, oldy, newx, newy);
        }

        //设置倒角参数
        public void SetChamParameterString(string s)
        {
            if (data == null)
            {

                return;
            }
            // Parameters are stored in data keyed by this point's coordinate, not by key.
            data.ISetChamParameterString(point, s);
        }

        //修改倒角类型
        public bool ChangeChamferingType(Data.Common.ChamferingType t)
        {
            if (data == null)
            {
                return false;
            }
            return data.IChangeChamferingType(point, t);
        }

        public bool ChangeChamferingArcR(int i)
        {
            if (data == null)
            {
                return false;
            }
            return data.IChangeChamferingArcR(point, i);
        }

        public bool ChangeChamferingArcNum(int i)
        {
            if (data == null)
            {
                return false;
            }
            return data.IChangeChamferingArcNum(point, i);
        }

        public bool ChangeChamferingUnArcR(int i)
        {
            if (data == null)
            {
                return false;
            }
            return data.IChangeChamferingUnArcR(point, i);
        }

        public bool ChangeChamferingUnArcNum(int i)
        {
            if (data == null)
            {
                return false;
            }
            return data.IChangeChamferingUnArcNum(point, i);
        }

        public bool ChangeChamferingCutPL(int i)
        {
            if (data == null)
            {
                return false;
            }
            return data.IChangeChamferingCutPL(point, i);
        }

        public bool ChangeChamferingCutNL(int i)
        {
            if (data == null)
            {
                return false;
            }
            return data.IChangeChamferingCutNL(point, i);
        }

        public bool ChangeChamferingOrthogonalPL(int i)
        {
            if (data == null)
            {
                return false;
            }
            return data.IChangeChamferingOrthogonalPL(point, i);
        }

        public bool ChangeChamferingOrthogonalNL(int i)
        {
            if (data == null)
            {
                return false;
            }
            return data.IChangeChamferingOrthogonalNL(point, i);
        }

        public Data.Common.ChamferingType GetChamType()
        {
            if (data == null)
            {
                return Data.Common.ChamferingType.none;
            }
            return data.IGetChamType(point);
        }

        public string GetChamParameterString()
        {
            if (data == null)
            {
                return null;
            }
            return data.IGetChamParameterString(point);
        }

        public bool CheckIsNone()
        {
            if (data == null)
            {
                return true;
            }
            return data.ICheckIsNone(point);
        }

        public bool CheckIsArc()
        {
            if (data == null)
            {
                return false;
            }
            return data.ICheckIsArc(point);
        }

        public bool CheckIsUnArc()
        {
            if (data == null)
            {
                return false;
            }
            return data.ICheckIsUnArc(point);
        }

        public bool CheckIsCut()
        {
            if (data == null)
            {
                return false;
            }
            return data.ICheckIsCut(point);
        }

        public bool CheckIsOrthogonal()
        {
            if (data == null)
            {
                return false;
            }
            return data.ICheckIsOrthogonal(point);
        }

        public bool CheckHaveCham()
        {
            if (data == null)
            {
                return false;
            }
            return data.ICheckHaveCham(point);
        }

        /// <summary>
        /// Reports the same two-line condition that TakeCham requires before it attempts a chamfer.
        /// </summary>
        public bool CheckCanCham()
        {
            if (lines == null || lines.Count != 2)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Acts only when the stored type is arc and the last TakeCham produced a ChamferingArc. v
        /// is first converted through GetRByQieJu. An invalid parameter string is replaced with the
        /// default, and then the current value and count are parsed. The string is rewritten with
        /// the new value and the old count, and the method returns true only when the value
        /// changed.
        /// </summary>
        public bool SetArcQieJu(int v)
        {
            if (!CheckIsArc())
            {
                return false;
            }
            ChamferingArc arc = cham_obj as ChamferingArc;
            if (arc == null)
            {
                return false;
            }
            v = arc.GetRByQieJu(v);
            if (!ChamferingArc.CheckString(GetChamParameterString()))
            {
                SetChamParameterString(ChamferingArc.DefaultParsingParameter());
            }
            int av = 0;
            int num = 0;
            ChamferingArc.ParsingString(GetChamParameterString(), ref av, ref num);
            if (av == v)
            {
                return false;
            }
            SetChamParameterString(ChamferingArc.ToParameterString(v, num));
            return true;
        }

        /// <summary>
        /// Follows the same sequence as SetArcQieJu, using ChamferingArcUn and its parameter-string
        /// helpers.
        /// </summary>
        public bool SetUnArcQieJu(int v)
        {
            if (!CheckIsUnArc())
            {
                return false;
            }
            ChamferingArcUn arc = cham_obj as ChamferingArcUn;
            if (arc == null)
            {
                return false;
            }
            v = arc.GetRByQieJu(v);
            if (!ChamferingArcUn.CheckString(GetChamParameterString()))
            {
                SetChamParameterString(ChamferingArcUn.DefaultParsingParameter());
            }
            int av = 0;
            int num = 0;
            ChamferingArcUn.ParsingString(GetChamParameterString(), ref av, ref num);
            if (av == v)
            {
                return false;
            }
            SetChamParameterString(ChamferingArcUn.ToParameterString(v, num));
            return true;
        }
    }


    //路径点记录对象的合集
    public class PointObjs<T> where T : IPointLine
    {
        //字典 索引:
        public Dictionary<string, PointObj<T>> dic_points { get; protected set; }

        /// <summary>
        /// The source lines are read only by Init, which runs in the constructor. Later changes to
        /// this list are not reflected in dic_points.
        /// </summary>
        protected List<T> lines;

        protected IPointParent parent;

        protected IChamferMngBelong data;

        public PointObjs(IChamferMngBelong data, IPointParent parent, List<T> lines)
        {
            this.parent = parent;
            this.lines = lines;
            this.data = data;
            // Builds dic_points immediately, so TakeCham and the lookups can be used as soon as
            // the object exists.
            Init();
        }

        //这里构建一个key到底在哪一端的字典，取得线条的较小的x、y值，用这一对值表示key，是为了尽量保持吸附代码编写的统一性

        //k位端点的意思
        private static string PointToKey(Vector2 point)
        {
            // Rounds each coordinate to the nearest integer, so endpoints that round to the same
            // whole numbers share one PointObj. For example, (10.4, -3.6) gives "10_-4".
            int x = Mathf.RoundToInt(point.x);
            int y = Mathf.RoundToInt(point.y);
            return x + "_" + y;
        }

        //初始化dic_points
        private void Init()
        {
            if (dic_points == null)
            {
                dic_points = new Dictionary<string, PointObj<T>>();
            }
            else
            {
                // Clearing keeps a repeated Init from adding lines to stale points.
                dic_points.Clear();
            }
            if (lines == null)
            {
                //没有线
                return;
            }
            for (int i = 0; i < lines.Count; i++)
            {
                T line = lines[i];
                if (line == null)
                {
                    continue;
                }
                LineOpen open = line.IGetOpenLine();
                if (open == null)
                {
                    continue;
                }
                // Registers both endpoints: the start with b_start true and the end with false. A
                // PointObj is created on first sight of a key and stores the unrounded coordinate
                // of the first endpoint seen for it.
                Vector2 start = open.start;
                Vector2 end = open.end;
                string k = PointObjs<T>.PointToKey(start);
                string k2 = PointObjs<T>.PointToKey(end);
                if (!dic_points.ContainsKey(k))
                {
                    //添加数据义到方点的索引
                    dic_points.Add(k, new PointObj<T>(data, parent, k, start));
                }
                dic_points[k].AddXGLine(line, true);
                if (!dic_points.ContainsKey(k2))
                {
                    //添加数据义到方点的索引
                    dic_points.Add(k2, new PointObj<T>(data, parent, k2, end));
                }
                dic_points[k2].AddXGLine(line, false);
            }
            // Sorting waits until every line is added, so each point sorts its complete set of
            // lines.
            foreach (KeyValuePair<string, PointObj<T>> keyValue in dic_points)
            {
                PointObj<T> obj = keyValue.Value;
                if (obj == null)
                {
                    continue;
                }
                obj.LineOrderAtAddAfter();
            }
        }


        //锁定尚未倒角的点，统计并执行可用的倒角
        public void TakeCham()
        {
            if (dic_points == null || dic_points.Count == 0)
            {
                return;
            }
            // Visits each point in dictionary order, and each point edits only the two lines
            // meeting at it.
            foreach (KeyValuePair<string, PointObj<T>> keyValues in dic_points)
            {
                PointObj<T> o = keyValues.Value;
                if (o == null)
                {
                    continue;
                }
                o.TakeCham();
            }
        }


        //取得可用的PointObjs
        public List<PointObj<T>> FindPointObjsByPoints(List<Vector2> points)
        {
            // A null list returns null, and points with no matching key are skipped.
            if (points == null)
            {
                return null;
            }
            List<PointObj<T>> os = new List<PointObj<T>>();
            for (int i = 0; i < points.Count; i++)
            {
                PointObj<T> obj = FindPointObjByPoint(points[i]);
                if (obj != null)
                {
                    os.Add(obj);
                }
            }
            // Points that report a chamfer come first. OrderBy is stable, so input order is kept
            // within each group.
            os = os.OrderBy(v =>
            {
                if (v.CheckHaveCham())
                {
                    return 0;
                }
                return 1;
            }).ToList();
            return os;
        }

        //取得可用的PointObjX
        public PointObj<T> FindPointObjByPoint(Vector2 p)
        {
            if (dic_points == null)
            {
                return null;
            }
            // Uses the same rounding as Init, so any coordinate that rounds to a stored endpoint's
            // key finds it.
            string key = PointObjs<T>.PointToKey(p);
            if (!dic_points.ContainsKey(key))
            {
                return null;
            }
            return dic_points[key];
        }
    }
}
