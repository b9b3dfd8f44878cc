/*
 * Wraps the plane data held by a NewPlaneMeshKit and edits its four JGG margins inside the kit's
 * template bounds, which the constructor rounds to whole units and caches. Top and right margins
 * are measured inward from maxy and maxx, bottom and left outward from miny and minx.
 * MoveTop/MoveBottom/MoveLeft/MoveRight take a dragged coordinate and turn it into a margin, while
 * SetJGG* take the margin itself; both clamp so opposite margins stay at least magin apart, write
 * to data, then call InitInfo.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj2DPlaneJGG : GLDrawObj2DJGG
    {
        private const int magin = 2;//吊顶间隙
        public NewPlaneMeshKit mng { get; protected set; }
        public Data.House.Client.CPlane data { get; protected set; }
        /// <summary>
        /// Without a kit, data stays null and the bounds keep their defaults, so the Get* methods
        /// report 0 and SetJGG* return false; InitInfo runs last so it sees the bounds and the
        /// y-reverse flag.
        /// </summary>
        public GLDrawObj2DPlaneJGG(EditorControl2D cam, NewPlaneMeshKit mng, bool b_y_reverse)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                data = this.mng.GetDataRef<Data.House.Client.CPlane>();
                this.minx = Mathf.RoundToInt(this.mng.GetTemplateMinX());
                this.maxx = Mathf.RoundToInt(this.mng.GetTemplateMaxX());
                this.miny = Mathf.RoundToInt(this.mng.GetTemplateMinY());
                this.maxy = Mathf.RoundToInt(this.mng.GetTemplateMaxY());
            }
            this.b_y_reverse = b_y_reverse;
            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }

        public override int GetJGGTop()
        {
            // A missing data object reads as a zero margin, and the clamps in the move and set
            // methods then use that zero.
            if (data == null) return 0;
            return data.GetJGGTop();
        }
        public override int GetJGGBottom()
        {
            if (data == null) return 0;
            return data.GetJGGBottom();
        }
        public override int GetJGGLeft()
        {
            if (data == null) return 0;
            return data.GetJGGLeft();
        }
        public override int GetJGGRight()
        {
            if (data == null) return 0;
            return data.GetJGGRight();
        }

        /// <summary>
        /// The lowest allowed y sits magin above the bottom margin line. Example: miny 0, maxy
        /// 3000, bottom 500 gives min 502, so y 100 is raised to 502 and the stored top margin
        /// becomes 3000 - 502 = 2498.
        /// </summary>
        public void MoveTop(float y)
        {
            float min = Mathf.Max(miny + magin, miny + GetJGGBottom() + magin);
            float max = maxy;
            if (y < min) y = min;
            if (y > max) y = max;
            data.SetJGGTop(Mathf.RoundToInt(maxy - y));
            InitInfo();
        }
        /// <summary>
        /// Bottom margin is y - miny, with y kept magin below the top margin line. Example: maxy
        /// 3000, top 400 gives max 2598, so y 2800 is lowered to 2598.
        /// </summary>
        public void MoveBottom(float y)
        {
            float min = miny;
            float max = Mathf.Min(maxy - magin, maxy - GetJGGTop() - magin);
            if (y < min) y = min;
            if (y > max) y = max;
            data.SetJGGBottom(Mathf.RoundToInt(y - miny));
            InitInfo();
        }
        public void MoveLeft(float x)
        {
            float min = minx;
            float max = Mathf.Min(maxx - magin, maxx - GetJGGRight() - magin);
            if (x < min) x = min;
            if (x > max) x = max;
            data.SetJGGLeft(Mathf.RoundToInt(x - minx));
            InitInfo();
        }
        public void MoveRight(float x)
        {
            float min = Mathf.Max(minx + magin, minx + GetJGGLeft() + magin);
            float max = maxx;
            if (x < min) x = min;
            if (x > max) x = max;
            data.SetJGGRight(Mathf.RoundToInt(maxx - x));
            InitInfo();
        }
        /// <summary>
        /// Clamps v to 0..(height - bottom - magin). Example: height 3000, bottom 500 gives max
        /// 2498, so 2600 is stored as 2498. The result is what data.SetJGGTop reports, and InitInfo
        /// runs even when that is false.
        /// </summary>
        public bool SetJGGTop(int v)
        {
            if (data == null) return false;
            int tw = maxy - miny;
            int min = 0;
            int max = tw - GetJGGBottom() - magin;
            if (v < min) v = min;
            if (v > max) v = max;
            bool b = data.SetJGGTop(v);
            InitInfo();
            return b;
        }
        public bool SetJGGBottom(int v)
        {
            if (data == null) return false;
            int tw = maxy - miny;
            int min = 0;
            int max = tw - GetJGGTop() - magin;
            if (v < min) v = min;
            if (v > max) v = max;
            bool b = data.SetJGGBottom(v);
            InitInfo();
            return b;
        }
        public bool SetJGGLeft(int v)
        {
            if (data == null) return false;
            int tw = maxx - minx;
            int min = 0;
            int max = tw - GetJGGRight() - magin;
            if (v < min) v = min;
            if (v > max) v = max;
            bool b = data.SetJGGLeft(v);
            InitInfo();
            return b;
        }
        public bool SetJGGRight(int v)
        {
            if (data == null) return false;
            int tw = maxx - minx;
            int min = 0;
            int max = tw - GetJGGLeft() - magin;
            if (v < min) v = min;
            if (v > max) v = max;
            bool b = data.SetJGGRight(v);
            InitInfo();
            return b;
        }
    }
}
