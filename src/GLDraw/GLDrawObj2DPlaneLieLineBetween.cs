/*
 * Shades the band between two LieLine markers: a quadrilateral from each marker's point to 200
 * units below it in y, filled as triangles 0-1-2 and 0-2-3. The same four points form its
 * box-select polygon, and its related objects are the two lines' ids concatenated, line1 first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj2DPlaneLieLineBetween : GLDrawObj2D
    {
        public GLDrawObj2DPlaneLieLine line1 { get; protected set; }
        public GLDrawObj2DPlaneLieLine line2 { get; protected set; }
        public GLDrawObj2DPlaneLieLineBetween(EditorControl2D cam, GLDrawObj2DPlaneLieLine line1, GLDrawObj2DPlaneLieLine line2)
        {
            this.cam = cam;
            this.line1 = line1;
            this.line2 = line2;
            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            List<object> list = new List<object>();
            var l1 = line1?.GetPrtObjs();
            var l2 = line2?.GetPrtObjs();
            if (l1 != null)
            {
                list.AddRange(l1);
            }
            if (l2 != null)
            {
                list.AddRange(l2);
            }
            return list;
        }

        public override List<Vector2> GetKuangXuanBoundPolygon()
        {
            // Null when either line is missing; in that case InitInfo draws nothing and GetWidth
            // returns 0.
            if (line1 == null || line2 == null) return null;
            Vector2 v1 = new Vector2(line1.x, line1.down_y);
            Vector2 v2 = new Vector2(line2.x, line2.down_y);
            return new List<Vector2>() { v1, v1 + new Vector2(0, -200), v2 + new Vector2(0, -200), v2 };
        }
        public override void InitInfo()
        {
            this.Clear();
            if (line1 == null || line2 == null) return;
            Vector2 v1 = new Vector2(line1.x, line1.down_y);
            Vector2 v2 = new Vector2(line2.x, line2.down_y);
            List<Vector2> s = new List<Vector2>() { v1, v1 + new Vector2(0, -200), v2 + new Vector2(0, -200), v2 };
            List<int> idx = new List<int>() { 0,1,2,0,2,3 };
            AddFill2D(s, idx, null, GLDrawObjColorType.e_color_white_change);
        }

        /// <summary>
        /// Horizontal distance only, ignoring down_y; x values 1200 and 800 give 400 in either
        /// order.
        /// </summary>
        public int GetWidth()
        {
            if (line1 == null || line2 == null) return 0;
            return Mathf.Abs(line2.x - line1.x);
        }

    }

}
