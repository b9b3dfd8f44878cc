using System.Collections.Generic;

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
    }
}
