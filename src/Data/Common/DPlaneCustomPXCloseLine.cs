/*
 * Holds the data for a strip pattern laid around one closed line: the line itself, which side of
 * it the strip sits on, and whether it runs reversed. Line edits, shifts, stretches and template
 * changes go to the wrapped DCloseLine, and each of them does nothing when no line is set.
 */
using UnityEngine;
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
            // pos stays 0 (center) and reverse stays false until they are set.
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
        /// <summary>
        /// As with ChangePXReverse, false means pos already held i, so callers can skip a refresh.
        /// </summary>
        public bool SetPXPos(int i)
        {
            if (pos == i) return false;
            pos = i;
            return true;
        }
        public bool ChangeLineType(EnumLineType t)
        {
            // With no line there is nothing to change, and that is reported as false rather than
            // thrown.
            if (l == null) return false;
            return l.ChangeLineType(t);
        }
        public bool ChangeParString(string par)
        {
            if (l == null) return false;
            return l.ChangeParString(par);
        }

        //整体平移
        public void Move(Vector2 dpos)
        {
            l?.Move(dpos);
        }
        //对图案拉伸
        public void AdaptZoom(float old_minx, float old_miny, float new_minx, float new_miny, float blx, float bly)
        {
            l?.AdaptZoom(old_minx, old_miny, new_minx, new_miny, blx, bly);
        }
        //改变数据 方便模板切换
        public void DoTransformData(DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
            float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            l?.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
        }
    }
}
