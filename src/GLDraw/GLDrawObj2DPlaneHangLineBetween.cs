/*
 * Fills the band between two guide line markers with a quadrilateral that runs from each marker
 * point to 200 units left of it, split into two triangles. The same four points form the
 * box-select shape, and GetHeight reports the vertical gap between the two lines.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    // 标线与标线之间的距离面
    public class GLDrawObj2DPlaneHangLineBetween : GLDrawObj2D
    {
        public GLDrawObj2DPlaneHangLine line1 { get; protected set; }
        public GLDrawObj2DPlaneHangLine line2 { get; protected set; }

        public GLDrawObj2DPlaneHangLineBetween(EditorControl2D cam, GLDrawObj2DPlaneHangLine line1, GLDrawObj2DPlaneHangLine line2)
        {
            this.cam = cam;
            this.line1 = line1;
            this.line2 = line2;
            
            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            List<object> objs = new List<object>();

            // A null line adds nothing, and the identity list is line1's ids followed by line2's,
            // with duplicates kept.
            List<object> objs1 = line1?.GetPrtObjs();
            List<object> objs2 = line2?.GetPrtObjs();
            if (objs1 != null) objs.AddRange(objs1);
            if (objs2 != null) objs.AddRange(objs2);

            return objs;
        }
        
        public override List<Vector2> GetKuangXuanBoundPolygon()
        {
            if (line1 == null || line2 == null) return null;
            Vector2 p1 = new Vector2(line1.left_x, line1.y);
            Vector2 p2 = new Vector2(line2.left_x, line2.y);
            
            return new List<Vector2>()
            {
                p1,
                p1 + new Vector2(-200, 0f),//修改框选宽度
                p2 + new Vector2(-200, 0f),
                p2,
            };
        }

        /// <summary>
        /// 初始化信息
        /// </summary>
        public override void InitInfo()
        {
            Clear();
            
            if (line1 == null || line2 == null) return;
            
            Vector2 point_1 = new Vector2(line1.left_x, line1.y);
            Vector2 point_2 = new Vector2(line2.left_x, line2.y);
            
            List<Vector2> points = new List<Vector2>()
            {
                point_1,
                point_1 + new Vector2(-200, 0f),
                point_2 + new Vector2(-200, 0f),
                point_2,
            };
            
            // The points run p1, left of p1, left of p2, p2, so triangles (0,1,2) and (0,2,3)
            // cover the quad: with lines at y 0 and 500 and left_x 1000 the band spans x 800 to
            // 1000 and y 0 to 500.
            List<int> triangle_index = new List<int>()
            {
                0,1,2,
                0,2,3
            };
            
            AddFill2D(points, triangle_index, null, GLDrawObjColorType.e_color_white_change);
        }

        public int GetHeight()
        {
            if (line1 == null || line2 == null) return 0;
            // The difference is absolute, so the order of the lines does not matter: y values of
            // 1200 and 400 give 800.
            return Mathf.Abs(line2.y - line1.y);
        }
    }
}
