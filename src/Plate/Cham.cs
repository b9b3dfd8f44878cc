/*
 * Builds a chamfer at a corner of a plate contour and edits the chamfer's stored parameter string.
 * GetChamfering finds the incoming and outgoing segments that meet at point. It searches the outer
 * contours first and the holes second, then passes the previous point, the corner and the next
 * point to ChamferingBase.Get. It trims both segments to the ends of the chamfer path and appends
 * the chamfer segments to the contour and to all_chamfer, which later lookups use to skip
 * generated segments. The setter methods parse cham.str by the current type, change one value and
 * write it back, returning true only when the string changed. Subclasses must set cham, chamtype
 * and point before GetChamfering runs.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Plate
{
    /// <summary>
    /// 倒角基类
    /// </summary>
    public class Cham
    {
        /// <summary>
        /// 倒角
        /// </summary>
        public DChamfering cham { get; protected set; }
        /// <summary>
        /// 倒角类型
        /// </summary>
        public ChamferingType chamtype { get; protected set; }
        /// <summary>
        /// 坐标
        /// </summary>
        public Vector2 point { get; protected set; }
        /// <summary>
        /// 倒角
        /// </summary>
        public ChamferingBase ch { get; protected set; }
        /// <summary>
        /// 倒角路径
        /// </summary>
        public List<Vector2> paths { get; protected set; }
        /// <summary>
        /// 倒角路径线段化
        /// </summary>
        public List<LineOpen> paths_ls { get; protected set; }
        /// <summary>
        /// 上一个点
        /// </summary>
        public Vector2? old_prve { get; protected set; }
        /// <summary>
        /// 下一个点
        /// </summary>
        public Vector2? old_next { get; protected set; }

        /// <summary>
        /// 其所在为角点
        /// </summary>
        public bool b_At_AngularPoint { get; protected set; }

        /// <summary>
        /// 获取路径
        /// </summary>
        /// <param name="ls_out"></param>
        /// <param name="ls_hole"></param>
        /// <param name="all_chamfer"></param>
        public void GetChamfering(List<List<LineOpen>> ls_out, List<List<LineOpen>> ls_hole, ref List<LineOpen> all_chamfer)
        {
            // Reset the results of any earlier call, so old_prve and old_next stay null and
            // b_At_AngularPoint stays false whenever no chamfer is built this time.
            this.old_prve = null;
            this.old_next = null;
            b_At_AngularPoint = false;
            //获取最邻近点的路径以及邻近线段
            List<LineOpen> from_list = null;
            LineOpen from_prve = null;
            LineOpen from_next = null;
            // GetRecentlyPoint assigns its ref outputs only on a match, so a corner found only
            // half in the outer contours leaves partial results behind.
            GetRecentlyPoint(point, ls_out, ref from_list, ref from_prve, ref from_next, ref all_chamfer);
            if (from_list == null || from_prve == null || from_next == null)
            {
                // Clear partial matches from the outer search so that a lone incoming or outgoing
                // segment there cannot pair with a match from a hole.
                from_list = null;
                from_prve = null;
                from_next = null;
                GetRecentlyPoint(point, ls_hole, ref from_list, ref from_prve, ref from_next, ref all_chamfer);
            }
            if (from_list == null || from_prve == null || from_next == null)
            {
                return;
            }

            // The corner lies on a contour vertex; this is recorded even when no chamfer type is
            // set, so callers can tell a vertex point from a stray one.
            b_At_AngularPoint = true;
            if (cham == null)
            {
                return;
            }
            // A stored type value of 0 builds no chamfer, and the segments are left untouched.
            if (cham.t == 0)
            {
                return;
            }
            // from_prve ends at the corner and from_next starts there, so the three points are the
            // far end of the incoming segment, the corner and the far end of the outgoing segment,
            // for example (0,100), (0,0) and (100,0).
            this.old_prve = from_prve.start;
            Vector2 o_point = from_prve.end;
            this.old_next = from_next.end;
            // Get receives the raw int type cast to the enum; a null result leaves paths and the
            // segments unchanged.
            this.ch = ChamferingBase.Get((ChamferingType)cham.t, cham.str, old_prve.Value, o_point, old_next.Value);
            if (this.ch == null)
            {
                return;//参数错误或类型错误
            }
            //设置倒角实际参数
            this.cham.str = ch.GetActualParameter();
            //获取到倒角后的路径
            this.paths = ch.GetPaths();
            //线段化
            if (this.paths.Count < 2)
            {
                // At least two path points are needed, because the first and the last both serve
                // as new segment ends below.
                return;
            }
            // The corner is cut out: for a cut from (0,20) to (20,0) at corner (0,0), the incoming
            // segment now ends at (0,20) and the outgoing one starts at (20,0), and the chamfer
            // path bridges the gap.
            Vector2 prve_path_end = paths[0];
            Vector2 next_path_start = paths[paths.Count - 1];
            // SetEnd and SetStart change the LineOpen objects held in the caller's contour lists,
            // so the trim is seen by every holder of those segments.
            from_prve.SetEnd(prve_path_end);
            from_next.SetStart(next_path_start);
            this.paths_ls = Fun.ToLines(paths);
            //删除最后一个线段
            if (paths_ls.Count > 0)
            {
                paths_ls.RemoveAt(paths_ls.Count - 1);
            }
            //添加倒角线段
            from_list.AddRange(paths_ls);
            // Registering the new segments in all_chamfer makes later GetRecentlyPoint calls skip
            // them, so a chamfer's own endpoints are never taken as another corner.
            all_chamfer.AddRange(paths_ls);
        }

        /// <summary>
        /// Scans every contour for a segment whose end matches v (incoming) and one whose start
        /// matches v (outgoing), returning as soon as both are set. target_list is the contour of
        /// the most recent match. If only one side is found the outputs stay partial and the caller
        /// rejects them. Null contours and null segments are skipped.
        /// </summary>
        private void GetRecentlyPoint(Vector2 v, List<List<LineOpen>> last, ref List<LineOpen> target_list, ref LineOpen prvel, ref LineOpen nextl, ref List<LineOpen> all_chamfer)
        {
            if (last == null)
            {
                return;
            }
            for (int i = 0; i < last.Count; i++)
            {
                if (last[i] != null)
                {
                    for (int j = 0; j < last[i].Count; j++)
                    {
                        LineOpen lineOpen = last[i][j];
                        //是之前是由倒角生成的，跳过
                        if (lineOpen != null && !all_chamfer.Contains(lineOpen))
                        {
                            // Ends are compared with a tolerance argument of 1, so a corner stored
                            // at (0,0) still matches a segment ending at (0.4,0).
                            if (GeometryHelper.CheckEqual(lineOpen.end, v, 1f))
                            {
                                prvel = lineOpen;
                                target_list = last[i];
                                if (nextl != null)
                                {
                                    //找到了
                                    return;
                                }
                            }
                            if (GeometryHelper.CheckEqual(lineOpen.start, v, 1f))
                            {
                                nextl = lineOpen;
                                target_list = last[i];
                                if (prvel != null)
                                {
                                    //找到了
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        //------------------------------以下是对参数相关操作---------------------------------

        public bool SetChamType(ChamferingType t, int prve_num)
        {
            // Clamps prve_num to 1..30, so 0 becomes 1 and 45 becomes 30; this value is used only
            // when the previous type is not arc or arc_un.
            if (prve_num < 1)
            {
                prve_num = 1;
            }
            if (prve_num > 30)
            {
                prve_num = 30;
            }
            // Returns false without a change when there is no chamfer record or when the requested
            // type equals the current one.
            if (this.cham == null || this.chamtype == t)
            {
                return false;
            }

            // The old type is read from cham.t and its string is parsed so that its values carry
            // into the new type; both values default to 30 for none or an unknown type.
            ChamferingType last = (ChamferingType)cham.t;
            int last_r_num = 30;
            int last_qie_ju = 30;
            int target_r_num = prve_num;
            switch (last)
            {
                case ChamferingType.none:
                    break;
                // For the arc types, the parsed second value replaces prve_num as target_r_num,
                // and the first value supplies last_r_num.
                case ChamferingType.arc:
                    {
                        int r = 0;
                        int qie_ju = 0;
                        ChamferingArc.ParsingString(cham.str, ref r, ref qie_ju);
                        last_r_num = r;
                        last_qie_ju = r;
                        target_r_num = qie_ju;
                    }
                    break;
                case ChamferingType.arc_un:
                    {
                        int r = 0;
                        int qie_ju = 0;
                        ChamferingArcUn.ParsingString(cham.str, ref r, ref qie_ju);
                        last_r_num = r;
                        last_qie_ju = r;
                        target_r_num = qie_ju;
                    }
                    break;
                // For cut and orthogonal, both parsed values are kept. For example, old values 10
                // and 20 with prve_num 8, switched to arc, give ToParameterString(10, 8).
                case ChamferingType.cut:
                    {
                        int pl = 0;
                        int nl = 0;
                        ChamferingCut.ParsingString(cham.str, ref pl, ref nl);
                        last_r_num = pl;
                        last_qie_ju = nl;
                    }
                    break;
                case ChamferingType.orthogonal:
                    {
                        int pl = 0;
                        int nl = 0;
                        ChamferingOrthogonal.ParsingString(cham.str, ref pl, ref nl);
                        last_r_num = pl;
                        last_qie_ju = nl;
                    }
                    break;
                default:
                    break;
            }

            //记录下当前类型
            this.chamtype = t;
            // chamtype and the stored cham.t are updated together, so the next call compares and
            // parses against the new type.
            this.cham.t = (int)this.chamtype;
            switch (this.chamtype)
            {
                // Switching to none keeps the old parameter string; it is only reinterpreted if
                // another type is chosen later.
                case ChamferingType.none:
                    break;
                case ChamferingType.arc:
                    this.cham.str = ChamferingArc.ToParameterString(last_r_num, target_r_num);
                    break;
                case ChamferingType.arc_un:
                    this.cham.str = ChamferingArcUn.ToParameterString(last_r_num, target_r_num);
                    break;
                case ChamferingType.cut:
                    this.cham.str = ChamferingCut.ToParameterString(last_r_num, last_qie_ju);
                    break;
                case ChamferingType.orthogonal:
                    this.cham.str = ChamferingOrthogonal.ToParameterString(last_r_num, last_qie_ju);
                    break;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Needs a ChamferingArc already built by GetChamfering, because the value is converted
        /// into the first parameter by that instance's GetRByQieJu. An invalid string is replaced
        /// by the default before parsing, and the method returns false when the converted value
        /// equals the stored one.
        /// </summary>
        public bool SetArcQieJu(int v)
        {
            if (this.cham == null)
            {
                return false;
            }
            if (this.chamtype != ChamferingType.arc)
            {
                return false;
            }
            ChamferingArc ch = this.ch as ChamferingArc;
            if (ch == null)
            {
                return false;
            }
            v = ch.GetRByQieJu(v);
            if (!ChamferingArc.CheckString(this.cham.str))
            {
                this.cham.str = ChamferingArc.DefaultParsingParameter();
            }
            int o = 0;
            int n = 0;
            ChamferingArc.ParsingString(this.cham.str, ref o, ref n);
            if (o == v)
            {
                return false;
            }
            this.cham.str = ChamferingArc.ToParameterString(v, n);
            return true;
        }
        /// <summary>
        /// Same steps as SetArcQieJu for arc_un; it likewise needs a built ChamferingArcUn, so it
        /// returns false until GetChamfering has produced one.
        /// </summary>
        public bool SetUnArcQieJu(int v)
        {
            if (this.cham == null)
            {
                return false;
            }
            if (this.chamtype != ChamferingType.arc_un)
            {
                return false;
            }
            ChamferingArcUn ch = this.ch as ChamferingArcUn;
            if (ch == null)
            {
                return false;
            }
            v = ch.GetRByQieJu(v);
            if (!ChamferingArcUn.CheckString(this.cham.str))
            {
                this.cham.str = ChamferingArcUn.DefaultParsingParameter();
            }
            int o = 0;
            int n = 0;
            ChamferingArcUn.ParsingString(this.cham.str, ref o, ref n);
            if (o == v)
            {
                return false;
            }
            this.cham.str = ChamferingArcUn.ToParameterString(v, n);
            return true;
        }

        /// <summary>
        /// Writes v straight into the first arc parameter without needing a built chamfer; the
        /// second value is kept, and v is not range-checked.
        /// </summary>
        public bool SetArcR(int v)
        {
            if (this.cham == null)
            {
                return false;
            }
            if (this.chamtype != ChamferingType.arc)
            {
                return false;
            }
            if (!ChamferingArc.CheckString(this.cham.str))
            {
                this.cham.str = ChamferingArc.DefaultParsingParameter();
            }
            int o = 0;
            int n = 0;
            ChamferingArc.ParsingString(this.cham.str, ref o, ref n);
            if (o == v)
            {
                return false;
            }
            this.cham.str = ChamferingArc.ToParameterString(v, n);
            return true;
        }

        /// <summary>
        /// Takes the absolute value and clamps it to 1..30 before writing the second arc parameter,
        /// so -5 becomes 5 and 40 becomes 30.
        /// </summary>
        public bool SetArcNum(int v)
        {
            v = Mathf.Abs(v);
            if (v < 1)
            {
                v = 1;
            }
            if (v > 30)
            {
                v = 30;
            }
            if (this.cham == null)
            {
                return false;
            }
            if (this.chamtype != ChamferingType.arc)
            {
                return false;
            }
            if (!ChamferingArc.CheckString(this.cham.str))
            {
                this.cham.str = ChamferingArc.DefaultParsingParameter();
            }
            int o = 0;
            int n = 0;
            ChamferingArc.ParsingString(this.cham.str, ref o, ref n);
            if (n == v)
            {
                return false;
            }
            this.cham.str = ChamferingArc.ToParameterString(o, v);
            return true;
        }

        /// <summary>
        /// The arc_un counterpart of SetArcR: it writes the first value as given and keeps the
        /// second.
        /// </summary>
        public bool SetUnArcR(int v)
        {
            if (this.cham == null)
            {
                return false;
            }
            if (this.chamtype != ChamferingType.arc_un)
            {
                return false;
            }
            if (!ChamferingArcUn.CheckString(this.cham.str))
            {
                this.cham.str = ChamferingArcUn.DefaultParsingParameter();
            }
            int o = 0;
            int n = 0;
            ChamferingArcUn.ParsingString(this.cham.str, ref o, ref n);
            if (o == v)
            {
                return false;
            }
            this.cham.str = ChamferingArcUn.ToParameterString(v, n);
            return true;
        }

        /// <summary>
        /// The arc_un counterpart of SetArcNum, with the same clamp of the absolute value to 1..30.
        /// </summary>
        public bool SetUnArcNum(int v)
        {
            v = Mathf.Abs(v);
            if (v < 1)
            {
                v = 1;
            }
            if (v > 30)
            {
                v = 30;
            }
            if (this.cham == null)
            {
                return false;
            }
            if (this.chamtype != ChamferingType.arc_un)
            {
                return false;
            }
            if (!ChamferingArcUn.CheckString(this.cham.str))
            {
                this.cham.str = ChamferingArcUn.DefaultParsingParameter();
            }
            int o = 0;
            int n = 0;
            ChamferingArcUn.ParsingString(this.cham.str, ref o, ref n);
            if (n == v)
            {
                return false;
            }
            this.cham.str = ChamferingArcUn.ToParameterString(o, v);
            return true;
        }

        /// <summary>
        /// Sets the first cut value and keeps the second; an unparsable string is reset to the
        /// default before the comparison.
        /// </summary>
        public bool SetCutPL(int v)
        {
            if (this.cham == null)
            {
                return false;
            }
            if (this.chamtype != ChamferingType.cut)
            {
                return false;
            }
            if (!ChamferingCut.CheckString(this.cham.str))
            {
                this.cham.str = ChamferingCut.DefaultParsingParameter();
            }
            int o = 0;
            int n = 0;
            ChamferingCut.ParsingString(this.cham.str, ref o, ref n);
            if (o == v)
            {
                return false;
            }
            this.cham.str = ChamferingCut.ToParameterString(v, n);
            return true;
        }

        /// <summary>
        /// Sets the second cut value and keeps the first.
        /// </summary>
        public bool SetCutNL(int v)
        {
            if (this.cham == null)
            {
                return false;
            }
            if (this.chamtype != ChamferingType.cut)
            {
                return false;
            }
            if (!ChamferingCut.CheckString(this.cham.str))
            {
                this.cham.str = ChamferingCut.DefaultParsingParameter();
            }
            int o = 0;
            int n = 0;
            ChamferingCut.ParsingString(this.cham.str, ref o, ref n);
            if (n == v)
            {
                return false;
            }
            this.cham.str = ChamferingCut.ToParameterString(o, v);
            return true;
        }

        /// <summary>
        /// Sets the first orthogonal value and keeps the second.
        /// </summary>
        public bool SetOrthogonalPL(int v)
        {
            if (this.cham == null)
            {
                return false;
            }
            if (this.chamtype != ChamferingType.orthogonal)
            {
                return false;
            }
            if (!ChamferingOrthogonal.CheckString(this.cham.str))
            {
                this.cham.str = ChamferingOrthogonal.DefaultParsingParameter();
            }
            int o = 0;
            int n = 0;
            ChamferingOrthogonal.ParsingString(this.cham.str, ref o, ref n);
            if (o == v)
            {
                return false;
            }
            this.cham.str = ChamferingOrthogonal.ToParameterString(v, n);
            return true;
        }

        /// <summary>
        /// Sets the second orthogonal value and keeps the first.
        /// </summary>
        public bool SetOrthogonalNL(int v)
        {
            if (this.cham == null)
            {
                return false;
            }
            if (this.chamtype != ChamferingType.orthogonal)
            {
                return false;
            }
            if (!ChamferingOrthogonal.CheckString(this.cham.str))
            {
                this.cham.str = ChamferingOrthogonal.DefaultParsingParameter();
            }
            int o = 0;
            int n = 0;
            ChamferingOrthogonal.ParsingString(this.cham.str, ref o, ref n);
            if (n == v)
            {
                return false;
            }
            this.cham.str = ChamferingOrthogonal.ToParameterString(o, v);
            return true;
        }

        /// <summary>
        /// 沿 X轴镜像
        /// </summary>
        public void MirrorX()
        {
            // Swaps the two parsed values for cut and orthogonal chamfers; none, arc and arc_un
            // strings are left as they are.
            switch (this.chamtype)
            {
                case ChamferingType.none:
                    break;
                case ChamferingType.cut:
                    {
                        int pl = 0;
                        int nl = 0;
                        ChamferingCut.ParsingString(cham.str, ref pl, ref nl);
                        cham.str = ChamferingCut.ToParameterString(nl, pl);
                    }
                    break;
                case ChamferingType.orthogonal:
                    {
                        int pl = 0;
                        int nl = 0;
                        ChamferingCut.ParsingString(cham.str, ref pl, ref nl);
                        cham.str = ChamferingCut.ToParameterString(nl, pl);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 沿 Y轴镜像
        /// </summary>
        public void MirrorY()
        {
            // The swap does not depend on the axis, so mirroring along Y does the same as
            // mirroring along X.
            MirrorX();
        }
    }
}
