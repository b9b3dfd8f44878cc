/*
 * Mesh data for an area with no offset, deriving directly from CSingeMesh. Its one method passes a
 * UV remap between a template range and a new range to mb and does nothing when mb is null.
 */
using UnityEngine;
using Tool;
using Data.Common;
namespace Data.House.Client
{
    /// <summary>
    /// 区域类 没有空间坐标关系的
    /// </summary>
    public class CPlaneCustomRootArea : CSingeMesh
    {
        public CPlaneCustomRootArea()
        {
        }
        public void DoTransformDataUV(DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            if (mb != null)
            {
                mb.DoTransformDataUV(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }
    }
}
