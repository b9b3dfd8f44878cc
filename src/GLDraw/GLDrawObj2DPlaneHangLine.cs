/*
 * Draws the marker of one horizontal guide line: a filled circle of radius 50 at (left_x, y) with
 * a red cross of the same half-length over it. The cut points it carries are not drawn; GetPrtObjs
 * only flattens their ids into the identity list. Move redraws at another height without storing
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    // 标线的 被加点  点是可以去被删除的
    public class GLDrawObj2DPlaneHangLine : GLDrawObj2D
    {
        public int y { get; protected set; }
        public int left_x { get; protected set; }
        
        // 点 有自己的 层级关系  地址是可用的 (获取到所有下级点的 id 然后去查找点 并进行绑定)
        public List<GLDrawObj2DPlanePointCut> points { get; protected set; }

        public GLDrawObj2DPlaneHangLine(EditorControl2D cam, int y, int left_x, List<GLDrawObj2DPlanePointCut> points)
        {
            this.cam = cam;
            this.y = y;
            this.left_x = left_x;
            this.points = points;
            
            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            List<object> objs = new List<object>();
            if (points != null)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    GLDrawObj2DPlanePointCut p = points[i];
                    // Points with no ids are skipped, and the ids of all points are joined in list
                    // order with no removal of duplicates.
                    if (p == null || p.ids == null) continue;
                    for (int j = 0; j < p.ids.Count; j++)
                    {
                        objs.Add(p.ids[j]);
                    }
                }
            }
            return objs;
        }

        // 判断是否可以移动绘制标记
        public override bool CheckCanMove()
        {
            return true;
        }

        /// <summary>
        /// 初始化信息
        /// </summary>
        public override void InitInfo()
        {
            InitInfo(y);
        }

        /// <summary>
        /// yy stands in for y only in this drawing, while left_x stays fixed.
        /// </summary>
        private void InitInfo(int yy)
        {
            Clear();
            
            // 控制点
            Vector2 point = new Vector2(left_x, yy);
            int rr_fill = 10;
            int rr = 50;
            AddlFill2DPointCircular(point, rr, rr_fill,
                GLDrawObjColorType.e_color_black100, GLDrawObjColorType.e_color_yellow200, true);

            // 交叉线
            List<Vector2> line_01 = new List<Vector2>()
            {
                point + new Vector2(-rr, 0),
                point + new Vector2(rr, 0),
            };
            List<Vector2> line_02 = new List<Vector2>()
            {
                point + new Vector2(0, -rr),
                point + new Vector2(0, rr),
            };
            
            // Each arm reaches rr on both sides of the point, so with rr at 50 the cross is 100
            // wide and 100 tall.
            AddPathLine2D(line_01, GLDrawObjColorType.e_color_red255, GLDrawObjColorType.e_color_red255, null, 2);
            AddPathLine2D(line_02, GLDrawObjColorType.e_color_red255, GLDrawObjColorType.e_color_red255, null, 2);
        }

        public void Move(int x)
        {
            // The argument named x is used as the vertical position; the y property is not
            // updated, so a later InitInfo() draws back at y.
            InitInfo(x);
        }
    }
}
