/*
 * Represents one directed segment between two WallSubPoint ends, with a cached direction,
 * perpendicular and length that Init recomputes after every change to an end. Offsetting, joining
 * and reversing produce or update instances. The static helpers read lists of them:
 * FindWallSubLineFirstLast finds the outermost lines the house does not flag, FindPathAndHole
 * turns a list into a path plus rectangular hole outlines along its length, and FindPos maps a 2D
 * point to a pos value along the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HelperClass
{
    /// <summary>
    /// 布线线段
    /// </summary>
    public class WallSubLine
    {
        /// <summary>
        /// Unit direction from start to end; zero when both ends coincide, because Unity's
        /// normalized returns zero for a zero vector.
        /// </summary>
        private Vector2 dir = Vector2.zero;//方向
        private Vector2 dir_90 = Vector2.zero;//顺时针旋转90度的方向
        public NewWallPlaneMng belong { get; private set; }
        public WallSubPoint start { get; private set; }
        public WallSubPoint end { get; private set; }
        /// <summary>
        /// Straight length between the ends, cached with dir and dir_90 by Init.
        /// </summary>
        private float distance;

        public override string ToString()
        {
            return start.ToString() + "&" + end.ToString();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public WallSubLine(NewWallPlaneMng belong, WallSubPoint start, WallSubPoint end)
        {
            this.belong = belong;
            this.start = start;
            this.end = end;
            Init();
        }

        private void Init()
        {
            // SetStart, SetEnd and Reverse all rerun Init, so these cached values never lag behind
            // the ends.
            dir = (end.v - start.v).normalized;
            dir_90 = GeometryHelper.Rotate(dir, 90).normalized;
            distance = Vector2.Distance(end.v, start.v);
        }

        /// <summary>
        /// 复制
        /// </summary>
        public WallSubLine Copy()
        {
            // Builds a new line over the same belong, start and end values.
            return new WallSubLine(belong, start, end);
        }

        /// <summary>
        /// 设置起点
        /// </summary>
        public void SetStart(WallSubPoint v)
        {
            start = v;
            Init();
        }

        public void SetStart(Vector2 v)
        {
            // The pos of the new point is computed from the current endpoints before start is
            // replaced, so the old start still takes part in the calculation.
            int pos = WallSubPoint.GetPos(start.v, end.v, start.pos, end.pos, v);
            start = new WallSubPoint(v, pos);
            Init();
        }
        public void SetEnd(Vector2 v)
        {
            // As in SetStart, the pos comes from the line as it is before end changes.
            int pos = WallSubPoint.GetPos(start.v, end.v, start.pos, end.pos, v);
            end = new WallSubPoint(v, pos);
            Init();
        }

        /// <summary>
        /// 获取当前线段方向
        /// </summary>
        public Vector2 GetDir()
        {
            return dir;
        }

        /// <summary>
        /// 获取当前顺时针90度方向
        /// </summary>
        public Vector2 GetDir90()
        {
            return dir_90;
        }

        public string GetKey()
        {
            int n1 = Mathf.RoundToInt(start.v.x);
            int n2 = Mathf.RoundToInt(start.v.y);
            int n3 = Mathf.RoundToInt(end.v.x);
            int n4 = Mathf.RoundToInt(end.v.y);
            // Key independent of direction: endpoints are ordered by rounded x, then rounded y,
            // larger first. Example: (3,5) to (1,9) gives n1 = 3 > n3 = 1, so the start key leads;
            // for the reversed line the else branch puts the same (3,5) point first.
            if (n1 > n3 ||
                (n1 == n3 && n2 > n4))
            {
                return start.GetKey() + "_" + end.GetKey();
            }
            else
            {
                return end.GetKey() + "_" + start.GetKey();
            }
        }

        public float GetDistance()
        {
            return distance;
        }

        public static List<Vector2> ToPolygon(List<WallSubLine> ls)
        {
            if (ls == null)
            {
                return null;
            }
            // Collects only each line's start, so in a closed ring the last line's end is not
            // repeated; null lines are skipped.
            List<Vector2> kls = new List<Vector2>();
            for (int i = 0; i < ls.Count; i++)
            {
                WallSubLine wsl = ls[i];
                if (wsl != null)
                {
                    kls.Add(wsl.start.v);
                }
            }
            return kls;
        }

        /// <summary>
        /// 获取偏移后的线段
        /// </summary>
        public WallSubLine Offset(float o, NewWallPlaneMng belong)
        {
            // Both ends move by o along the cached dir_90, so the copy stays parallel; belong
            // comes from the argument, not from this line.
            WallSubPoint ns = start.Offset(dir_90, o);
            WallSubPoint ne = end.Offset(dir_90, o);
            return new WallSubLine(belong, ns, ne);
        }

        /// <summary>
        /// 反转
        /// </summary>
        public void Reverse()
        {
            // Swapping the ends and rerunning Init flips dir and dir_90.
            WallSubPoint buf = start;
            start = end;
            end = buf;
            Init();
        }
        /// <summary>
        /// 查找第一个和最后一个无洞的布线线段
        /// </summary>
        public static void FindWallSubLineFirstLast(NewHouseOneLayerMng house, List<WallSubLine> ls, ref WallSubLine first, ref int first_index, ref WallSubLine last, ref int last_index)
        {
            if (ls == null || house == null)
            {
                return;
            }
            // Scans from the front for the first non-null line the house does not flag for
            // removal, then from the back for the last. If no such line exists, the ref values
            // keep what was passed in, so callers start them at null and -1. Flagged lines between
            // the two are not excluded.
            for (int i = 0, len = ls.Count; i < len; i++)
            {
                WallSubLine m = ls[i];
                if (m != null)
                {
                    if (house.CheckIsRemvoeWallSubLine(m))
                    {
                        continue;
                    }
                    first = m;
                    first_index = i;
                    break;
                }
            }
            for (int i = ls.Count - 1; i >= 0; i--)
            {
                WallSubLine m = ls[i];
                if (m != null)
                {
                    if (house.CheckIsRemvoeWallSubLine(m))
                    {
                        continue;
                    }
                    last = m;
                    last_index = i;
                    break;
                }
            }
        }

        /// <summary>
        /// 寻找路径和洞
        /// </summary>
        public static void FindPathAndHole(NewHouseOneLayerMng house, List<WallSubLine> ls, ref List<Vector2> list, ref List<List<Vector2>> hs, ref Dictionary<NewWallPlaneMng, float> dic_offsetdis)
        {
            if (ls == null || house == null)
            {
                return;
            }
            WallSubLine first = null;
            int first_index = -1;
            WallSubLine last = null;
            int last_index = -1;
            FindWallSubLineFirstLast(house, ls, ref first, ref first_index, ref last, ref last_index);
            if (first == null ||
                first_index == -1 ||
                last == null ||
                last_index == -1)
            {
                return;
            }
            if (list == null)
            {
                list = new List<Vector2>();
            }
            // Path vertices are each line's start plus the last line's end; after each add, the
            // helper is run on the tail of the growing list.
            for (int i = first_index; i <= last_index; i++)
            {
                WallSubLine w = ls[i];
                if (w != null)
                {
                    list.Add(w.start.v);
                    GeometryHelper.CheckLastThreePointAtOneLineRemove(ref list);
                    if (i == last_index)
                    {
                        list.Add(w.end.v);
                        GeometryHelper.CheckLastThreePointAtOneLineRemove(ref list);
                    }
                }
            }
            //添加洞路径
            int h = house.GetLayerHeight();
            if (hs == null)
            {
                hs = new List<List<Vector2>>();
            }
            // dis_now is the distance along the path to the current line's start. Consecutive
            // flagged lines merge into one x interval, closed by the next unflagged line into a
            // rectangle from height 0 to the layer height. Example: lengths 100 kept, 50 and 30
            // flagged, 80 kept give one hole from x 100 to 180. No run stays open, because the
            // line at last_index is unflagged.
            double dis_now = 0;
            double start_x = 0;
            double end_x = 0;
            bool b = false;
            for (int i = first_index; i <= last_index; i++)
            {
                WallSubLine w = ls[i];
                if (w != null)
                {
                    float dis = w.GetDistance();
                    if (house.CheckIsRemvoeWallSubLine(w))
                    {
                        if (b == false)
                        {
                            start_x = dis_now;
                            end_x = start_x + dis;
                            b = true;
                        }
                        else
                        {
                            end_x = dis_now + dis;
                        }
                    }
                    else
                    {
                        if (b)
                        {
                            hs.Add(GeometryHelper.ToRectPolygon((float)start_x, (float)end_x, 0, h));
                            b = false;
                        }
                    }

                    // Records, for each plane, the path distance at the start of its first line;
                    // later lines of the same plane do not overwrite it.
                    if (w.belong != null && dic_offsetdis != null && dic_offsetdis.ContainsKey(w.belong) == false)
                    {
                        dic_offsetdis.Add(w.belong, (float)dis_now);
                    }

                    dis_now += dis;
                }
            }
        }

        /// <summary>
        /// 查找目标点在当前线段上的布置位置
        /// </summary>
        private bool FindPos(Vector2 target, ref float pos, ref float min_d)
        {
            // Three cases. A target behind start (angle to dir over 90 degrees) snaps to
            // start.pos, a target beyond end snaps to end.pos, and anything else is interpolated.
            // A case wins only when its distance is not greater than min_d, and it then lowers
            // min_d, so repeated calls keep the nearest line; ties go to the later line.
            Vector2 as_dir = (target - start.v).normalized;
            Vector2 bs_dir = (target - end.v).normalized;
            if (Vector2.Angle(dir, as_dir) > 90)
            {
                float d = Vector2.Distance(start.v, target);
                if (d > min_d)
                {
                    return false;
                }
                pos = start.pos;
                min_d = d;
                return true;
            }
            else if (Vector2.Angle(-dir, bs_dir) > 90)
            {
                float d = Vector2.Distance(end.v, target);
                if (d > min_d)
                {
                    return false;
                }
                pos = end.pos;
                min_d = d;
                return true;
            }
            else
            {
                float d = GeometryHelper.GetDistance(start.v, end.v, target);
                if (d > min_d)
                {
                    return false;
                }
                min_d = d;
                // n1 and n2 measure the target against the perpendiculars through start and end,
                // giving its fraction along the line. Example, taking GetDistance as point-to-line
                // distance: start (0,0) pos 0, end (10,0) pos 100 and target (3,2) give n1 = 3, n2
                // = 7, pos = 30.
                float n1 = GeometryHelper.GetDistance(start.v, start.v + dir_90, target);
                float n2 = GeometryHelper.GetDistance(end.v, end.v + dir_90, target);
                pos = start.pos + (n1 / (n1 + n2)) * (end.pos - start.pos);
                return true;
            }
        }

        /// <summary>
        /// 查找参考位置
        /// </summary>
        public static float FindPos(List<WallSubLine> ls, Vector2 target)
        {
            if (ls == null || ls.Count == 0)
            {
                return 0;
            }
            // npos and nd carry across all lines, so the result comes from the line nearest to
            // target.
            float npos = 0;
            float nd = float.MaxValue;
            bool b1 = false;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] != null)
                {
                    if (ls[i].FindPos(target, ref npos, ref nd))
                    {
                        b1 = true;
                    }
                }
            }
            if (b1)
            {
                return npos;
            }
            // Reached only when no line reported a position; returns the pos of whichever chain
            // end, the first start or the last end, is nearer.
            WallSubLine fs = ls[0];
            WallSubLine ds = ls[ls.Count - 1];
            float sd = Vector2.Distance(target, fs.start.v);
            float sd2 = Vector2.Distance(target, ds.end.v);
            if (sd < sd2)
            {
                return fs.start.pos;
            }
            else
            {
                return ds.end.pos;
            }
        }
    }
}
