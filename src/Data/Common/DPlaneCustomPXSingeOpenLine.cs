/*
 * Wraps one DOpenLine as a segment of a strip's open-line group. It gives the segment's ends
 * through IOpenLineObj and forwards edits; when no line is set, the getters return null, the
 * changes return false and the moves do nothing.
 */
using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 排线开口线组中的一段线
    /// </summary>
    [System.Serializable]
    public class DPlaneCustomPXSingeOpenLine : DBase, IOpenLineObj
    {
        public DOpenLine l;

        public DPlaneCustomPXSingeOpenLine() { }

        /// <summary>
        /// A null line gives null, which DPlaneCustomPXGroupOpenLine.Create drops.
        /// </summary>
        public static DPlaneCustomPXSingeOpenLine Create(LineOpen line)
        {
            if (line == null) return null;
            return new DPlaneCustomPXSingeOpenLine()
            {
                l = DOpenLine.Create(line),
            };
        }

        public DPoint2 GetStart()
        {
            if (l == null) return null;
            return l.start;
        }
        public DPoint2 GetEnd()
        {
            if (l == null) return null;
            return l.end;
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
        public void ChangeStart(Vector2 v)
        {
            if (l == null) return;
            l.ChangeStart(v);
        }
        public void ChangeEnd(Vector2 v)
        {
            if (l == null) return;
            l.ChangeEnd(v);
        }
        /// <summary>
        /// The offsets are whole numbers, unlike the Vector2 used by ChangeStart and ChangeEnd.
        /// </summary>
        public void Move(int dx, int dy)
        {
            if (l == null) return;
            l.Move(dx, dy);
        }
    }
}
