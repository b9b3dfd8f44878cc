using System.Collections.Generic;
using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 排线开口线: the groups of open lines a strip pattern runs along.
    /// </summary>
    [System.Serializable]
    public class DPlaneCustomPXOpenLine : DBase
    {
        public List<DPlaneCustomPXGroupOpenLine> ls;

        public DPlaneCustomPXOpenLine() { }

        /// <summary>
        /// Each inner list becomes one group; null lists are left out.
        /// </summary>
        public static DPlaneCustomPXOpenLine Create(List<List<LineOpen>> ls)
        {
            if (ls == null) return null;
            var a = new DPlaneCustomPXOpenLine() { ls = new List<DPlaneCustomPXGroupOpenLine>() };
            for (int i = 0; i < ls.Count; i++)
            {
                var g = DPlaneCustomPXGroupOpenLine.Create(ls[i]);
                if (g != null) a.ls.Add(g);
            }
            return a;
        }

        public bool CtrlDelete(DPlaneCustomPXGroupOpenLine target)
        {
            return Delete(target, ref ls);
        }

        /// <summary>
        /// 整体平移: every line of every group, and the chamfers keyed by their joins, by dpos
        /// rounded to whole millimetres.
        /// </summary>
        public void Move(Vector2 dpos)
        {
            int dx = Mathf.RoundToInt(dpos.x), dy = Mathf.RoundToInt(dpos.y);
            ForEachLine(l => l.Move(dx, dy));
            ForEachCham(c => c.SetPointChamCut(c.x + dx, c.y + dy));
        }
        /// <summary>
        /// 对图案拉伸: the lines, and the chamfers at their joins by the same rule as the line ends.
        /// </summary>
        public void AdaptZoom(float old_minx, float old_miny, float new_minx, float new_miny, float blx, float bly)
        {
            ForEachLine(l => l.AdaptZoom(old_minx, old_miny, new_minx, new_miny, blx, bly));
            ForEachCham(c => c.SetPointChamCut(Mathf.RoundToInt(old_minx + (c.x - new_minx) * blx),
                Mathf.RoundToInt(old_miny + (c.y - new_miny) * bly)));
        }
        /// <summary>
        /// 改变数据 方便模板切换: the lines and, as CPlane does, the chamfers at their joins.
        /// </summary>
        public void DoTransformData(DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
            float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            ForEachLine(l => l.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy));
            ForEachCham(c => c.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy));
        }

        private void ForEachCham(System.Action<CPlaneChamfer> action)
        {
            if (ls == null) return;
            foreach (var g in ls)
            {
                if (g?.chams_cut == null) continue;
                foreach (var c in g.chams_cut)
                    if (c != null) action(c);
            }
        }

        private void ForEachLine(System.Action<DOpenLine> action)
        {
            if (ls == null) return;
            foreach (var g in ls)
            {
                if (g?.ls == null) continue;
                foreach (var a in g.ls)
                    if (a?.l != null) action(a.l);
            }
        }
    }
}
