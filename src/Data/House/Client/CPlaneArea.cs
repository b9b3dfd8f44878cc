/*
 * Adds an integer offset to the single-mesh data, with a setter that reports whether the offset
 * changed. Also passes UV remapping between a template range and a new range on to the mesh
 * business object.
 */
using UnityEngine;
using Data.Common;
using Tool;

namespace Data.House.Client
{
    /// <summary>
    /// 区域类 有世界空间坐标关系的
    /// </summary>
    public class CPlaneArea : CSingeMesh
    {
        public int offset;// yv 向上/下的偏移量
        public CPlaneArea()
        {
        }
        public int GetOffset()
        {
            return this.offset;
        }
        /// <summary>
        /// Returns false and stores nothing when the value is already v.
        /// </summary>
        public bool SetOffset(int v)
        {
            if(this.offset == v)
            {
                return false;
            }
            this.offset = v;
            return true;
        }
        /// <summary>
        /// Does nothing when mb is null.
        /// </summary>
        public void DoTransformDataUV(DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            if(mb != null)
            {
                mb.DoTransformDataUV(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }
    }
}
