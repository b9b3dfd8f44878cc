namespace Data.Common
{
    /// <summary>
    /// 排线闭合线: the closed line a strip pattern runs around, the side the strip sits on
    /// (pos: -1 left, 0 center, 1 right) and its direction.
    /// </summary>
    [System.Serializable]
    public class DPlaneCustomPXCloseLine : DBase
    {
        public DCloseLine l;
        public int pos;
        public bool reverse;

        public DPlaneCustomPXCloseLine() { }

        public static DPlaneCustomPXCloseLine Create(LineClose line)
        {
            if (line == null) return null;
            return new DPlaneCustomPXCloseLine()
            {
                l = DCloseLine.Create(line),
            };
        }

        public bool GetReverse()
        {
            return reverse;
        }
        public int GetPXPos()
        {
            return pos;
        }
        /// <summary>
        /// Returns false when the value is unchanged.
        /// </summary>
        public bool ChangePXReverse(bool b)
        {
            if (reverse == b) return false;
            reverse = b;
            return true;
        }
        public bool SetPXPos(int i)
        {
            if (pos == i) return false;
            pos = i;
            return true;
        }
        public bool ChangeLineType(EnumLineType t)
        {
            if (l == null) return false;
            return l.ChangeLineType(t);
        }
        public bool ChangeParString(string par)
        {
            if (l == null) return false;
            return l.ChangeParString(par);
        }
    }
}
