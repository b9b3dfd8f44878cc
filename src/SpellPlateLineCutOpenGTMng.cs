/*
 * Builds the 3D edge-trim segments for one open cut line, keeping only the parts of the line that
 * lie inside the cut areas using it. SetData must run first so belong is set. GetGTPath then reads
 * the line's 2D path and its areas from belong and clips the path. It transforms the result
 * through the plate manager found among the parents and fills singe_paths with one list per
 * continuous run, plus prve and next with one extended end point per run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpellPlateLineCutOpenGTMng : SpellPlateLineCutGTMng
{
    public SpellPlateLineCutOpenMng belong
    {
        get;
        protected set;
    }


    public void SetData(Data.SpellPlate.CSpellPlateGT data, SpellPlateLineCutOpenMng belong)
    {
        this.data = data;
        this.belong = belong;
        SetBelong(belong);
    }

    /// <summary>
    /// The three output lists are replaced at the start of every call, so any early return leaves
    /// them empty rather than holding an earlier result.
    /// </summary>
    protected override void GetGTPath()
    {
        singe_paths = new List<List<Vector3>>();
        prve = new List<Vector3>();
        next = new List<Vector3>();
        //获取外平面管理器
        SpellPlateMng mng = this.GetMngByParent<SpellPlateMng>();
        if (mng == null) return;

        //获取正面朝向
        forward = mng.GetForward();

        if (belong == null) return;

        //获取属于该切割线的开料区域
        List<SpellPlateAreaOpenMng> use_areas = belong.GetUseLineArea();
        if (use_areas == null) return;

        // Keeps the smallest GetMaxOffset among the non-null areas, so offsets 5 and 3 give 3. If
        // no area is usable, offset_have stays false and the segments are not shifted.
        bool offset_have = false;
        float offset_val = 0;
        for (int i = 0; i < use_areas.Count; i++)
        {
            if (use_areas[i] == null) continue;
            float v = use_areas[i].GetMaxOffset();
            if (!offset_have || offset_val > v)
            {
                offset_have = true;
                offset_val = v;
            }
        }

        List<Vector2> vs = belong.GetPaths();
        if (vs == null) return;

        //求出切割线

        var t1 = PlaneHelper.Cli.OffsetOpenButt(new List<List<Vector2>> { vs }, 2);
        if (t1 == null) return;

        //求出开料线交集
        List<List<Vector2>> t2 = new List<List<Vector2>>();
        for (int i = 0; i < use_areas.Count; i++)
        {
            if (use_areas[i] == null) continue;
            List<List<Vector2>> last_outvs = use_areas[i].last_outvs;
            if (last_outvs == null) continue;
            for (int j = 0; j < last_outvs.Count; j++)
            {
                if (last_outvs[j] == null) continue;
                if (last_outvs[j].Count < 3) continue;

                // Closes each area outline by repeating its first point, so a,b,c becomes a,b,c,a.
                // Outlines under three points enclose nothing and are skipped.
                List<Vector2> temp = new List<Vector2>();
                temp.AddRange(last_outvs[j]);
                temp.Add(last_outvs[j][0]);
                t2.Add(temp);
            }
        }
        if (t2.Count == 0) return;

        var t5 = PlaneHelper.Cli.IntersectionPath(t2, t1);
        if (t5 == null) return;

        List<List<Vector2>> t6 = new List<List<Vector2>>();
        for (int i = 0; i < t5.Count; i++)
        {
            List<Vector2> temp = t5[i];
            if (temp == null)
            {
                t5.RemoveAt(i); i--;
                continue;
            }

            // Splits each clipped path wherever a point is not on the original cut line. The
            // off-line point is removed and a new segment starts, so p0,p1,x,p2 becomes [p0,p1]
            // and [p2]. Segments still shorter than two points are dropped by the final loop.
            List<List<Vector2>> segments = new List<List<Vector2>>();
            segments.Add(new List<Vector2>());
            for (int j = 0; j < temp.Count; j++)
            {
                if (!CheckAt(temp[j], vs, false))
                {
                    segments.Add(new List<Vector2>());
                    temp.RemoveAt(j); j--;
                }
                else
                {
                    segments[segments.Count - 1].Add(temp[j]);
                }
            }
            t6.AddRange(segments);
        }

        t5 = t6;

        t5 = mng.info.DoTransform(t5);
        singe_paths =  mng.Vector2ToVector3(t5);
        if (offset_have)
        {
            GeometryHelper.Move(mng.GetForward() * offset_val, singe_paths);
        }


        for (int i = 0; i < singe_paths.Count; i++)
        {
            List<Vector3> temp = singe_paths[i];
            if (temp == null || temp.Count < 2)
            {
                singe_paths.RemoveAt(i); i--;
                continue;
            }

            // Extends each end by one step of its end segment: with temp[0]=(0,0,0) and
            // temp[1]=(1,0,0) the start point is (-1,0,0). Short segments are removed before
            // anything is added, so prve and next stay index-aligned with singe_paths.
            var start_ext = temp[0] + (temp[0] - temp[1]);
            var end_ext = temp[temp.Count - 1] + (temp[temp.Count - 1] - temp[temp.Count - 2]);

            prve.Add(start_ext);
            next.Add(end_ext);
        }


        
    }
    /// <summary>
    /// Returns true when target matches a vertex or lies on a segment, both tested with a tolerance
    /// argument of 1. With b_pol false the closing segment is skipped: for three points only 0-1
    /// and 1-2 are tested, and with true 2-0 is tested too.
    /// </summary>
    static bool CheckAt(Vector2 target, List<Vector2> list, bool b_pol)
    {
        if (list == null) return false;

        for (int i = 0; i < list.Count; i++)
        {
            if (GeometryHelper.CheckEqual(list[i], target, 1))
            {
                return true;
            }
        }
        int v = 1;
        if (b_pol) v = 0;
        for (int i = 0; i < list.Count - v; i++)
        {
            Vector2 v1 = list[i], v2 = list[(i + 1) % list.Count];

            if (GeometryHelper.CheckAtSegment(v1, v2, target, 1))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True if target lies on any of the polylines, each tested as in the single-list overload.
    /// </summary>
    static bool CheckAt(Vector2 target, List<List<Vector2>> last_outvs, bool b_pol)
    {
        if (last_outvs == null) return false;
        for (int i = 0; i < last_outvs.Count; i++)
        {
            if (CheckAt(target, last_outvs[i], b_pol)) return true;
        }
        return false;
    }
}
