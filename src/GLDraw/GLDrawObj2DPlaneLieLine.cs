/*
 * Draws a marker at (x, down_y), a filled circular point crossed by two red 2-wide lines reaching
 * 50 units each way, and reports the ids of its attached cut points as its related objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj2DPlaneLieLine:GLDrawObj2D
    {
        public int x { get; protected set; }
        public int down_y { get; protected set; }
        public List<GLDrawObj2DPlanePointCut> points { get; protected set; }
        public GLDrawObj2DPlaneLieLine(EditorControl2D cam, int x,int down_y, List<GLDrawObj2DPlanePointCut> points)
        {
            this.cam = cam;
            this.x = x;
            this.down_y = down_y;
            this.points = points;
            InitInfo();
        }
        /// <summary>
        /// Flattens the ids of every point in order, skipping null points and points whose ids list
        /// is null; duplicate ids are kept.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            List<object> list = new List<object>();
            if(points!=null)
            {
                for(int i=0;i< points.Count;i++)
                {
                    var m = points[i];
                    if (m == null || m.ids == null) continue;
                    for (int j = 0; j < m.ids.Count; j++)
                    {
                        list.Add(m.ids[j]);
                    }
                }
            }
            return list;
        }
        public override bool CheckCanMove()
        {
            return true;
        }
        public override void InitInfo()
        {
            InitInfo(x);
        }
        private void InitInfo(int x)
        {
            this.Clear();
            Vector2 v = new Vector2(x, down_y);
            int radius = 10;
            int ed = 50;
            AddlFill2DPointCircular(v, ed, radius, GLDrawObjColorType.e_color_black100, GLDrawObjColorType.e_color_yellow200);
            List<Vector2> s0 = new List<Vector2> { v + new Vector2(-ed, 0), v + new Vector2(ed, 0) };
            List<Vector2> s1 = new List<Vector2> { v + new Vector2(0, -ed), v + new Vector2(0, ed) };
            AddPathLine2D(s0, GLDrawObjColorType.e_color_red255, GLDrawObjColorType.e_color_red255, null, 2);
            AddPathLine2D(s1, GLDrawObjColorType.e_color_red255, GLDrawObjColorType.e_color_red255, null, 2);
        }
        /// <summary>
        /// Redraws the marker at the given x but leaves the stored x as it was, so a later
        /// InitInfo() or a GLDrawObj2DPlaneLieLineBetween built on this line still uses the stored
        /// x.
        /// </summary>
        public void Move(int x)
        {
            InitInfo(x);
        }
    }
}
