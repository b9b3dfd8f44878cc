/*
 * Binds the inset frame to a spell plate record: the bounds come from the manager's template
 * extents, and the four insets are read from and written to the CSpellPlate data. Two kinds of
 * edit feed the same record. Move* take the absolute coordinate where a control line was dropped
 * and turn it into an inset, while SetJGG* take an inset value directly. Both clamp so that
 * opposite lines stay at least magin apart, write through data, and call InitInfo so the drawing
 * matches the new insets.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.SpellPlate;

namespace GLDraw
{
    public class GLDrawObj2DSpellPlateJGG : GLDrawObj2DJGG
    {
        /// <summary>
        /// Smallest gap kept between opposite control lines, in the same units as the bounds.
        /// </summary>
        private const int magin = 2;

        public SpellPlateMng mng { get; protected set; }

        public CSpellPlate data { get; protected set; }

        /// <summary>
        /// If mng or its info is missing, data stays null and the bounds stay 0. InitInfo then
        /// draws around a zero-size frame, and every inset getter returns 0.
        /// </summary>
        public GLDrawObj2DSpellPlateJGG(EditorControl2D cam, SpellPlateMng mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null && this.mng.info != null)
            {
                this.data = this.mng.info.data;
                minx = Mathf.RoundToInt(this.mng.info.template_minx);
                maxx = Mathf.RoundToInt(this.mng.info.template_maxx);
                miny = Mathf.RoundToInt(this.mng.info.template_miny);
                maxy = Mathf.RoundToInt(this.mng.info.template_maxy);
            }
            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            return new List<object> { data };
        }

        public override int GetJGGTop()
        {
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
        /// y is where the top line was dropped. It is clamped between magin above the bottom line
        /// and maxy, then stored as a distance down from maxy. The Max also keeps the floor at
        /// least magin above miny. With miny 0, maxy 1000 and a bottom inset of 100, y = 50 is
        /// raised to 102 and the top inset becomes 898.
        /// </summary>
        public void MoveTop(float y)
        {
            float min_y = Mathf.Max(miny + magin, miny + GetJGGBottom() + magin);
            float max_y = maxy;
            if (y < min_y) y = min_y;
            if (y > max_y) y = max_y;
            data.SetJGGTop(Mathf.RoundToInt(maxy - y));
            InitInfo();
        }

        /// <summary>
        /// Mirror of MoveTop: y may range from miny up to magin below the top line, and it is
        /// stored as a distance up from miny.
        /// </summary>
        public void MoveBottom(float y)
        {
            float min_y = miny;
            float max_y = Mathf.Min(maxy - magin, maxy - GetJGGTop() - magin);
            if (y < min_y) y = min_y;
            if (y > max_y) y = max_y;
            data.SetJGGBottom(Mathf.RoundToInt(y - miny));
            InitInfo();
        }

        /// <summary>
        /// x may range from minx up to magin left of the right line, and it is stored as a distance
        /// from minx. MoveRight mirrors this from maxx.
        /// </summary>
        public void MoveLeft(float x)
        {
            float min_x = minx;
            float max_x = Mathf.Min(maxx - magin, maxx - GetJGGRight() - magin);
            if (x < min_x) x = min_x;
            if (x > max_x) x = max_x;
            data.SetJGGLeft(Mathf.RoundToInt(x - minx));
            InitInfo();
        }

        public void MoveRight(float x)
        {
            float min_x = Mathf.Max(minx + magin, minx + GetJGGLeft() + magin);
            float max_x = maxx;
            if (x < min_x) x = min_x;
            if (x > max_x) x = max_x;
            data.SetJGGRight(Mathf.RoundToInt(maxx - x));
            InitInfo();
        }

        /// <summary>
        /// Clamps v to 0..height minus the bottom inset minus magin. With a height of 1000 and a
        /// bottom inset of 100, the top inset is capped at 898. The result is whatever
        /// data.SetJGGTop reports.
        /// </summary>
        public bool SetJGGTop(int v)
        {
            if (data == null) return false;

            int height = maxy - miny;
            int min_v = 0;
            int max_v = height - GetJGGBottom() - magin;
            if (v < min_v) v = min_v;
            if (v > max_v) v = max_v;
            bool ret = data.SetJGGTop(v);
            InitInfo();
            return ret;
        }

        /// <summary>
        /// Same clamp as SetJGGTop with top and bottom swapped. The horizontal pair below uses the
        /// width in the same way.
        /// </summary>
        public bool SetJGGBottom(int v)
        {
            if (data == null) return false;

            int height = maxy - miny;
            int min_v = 0;
            int max_v = height - GetJGGTop() - magin;
            if (v < min_v) v = min_v;
            if (v > max_v) v = max_v;
            bool ret = data.SetJGGBottom(v);
            InitInfo();
            return ret;
        }

        public bool SetJGGLeft(int v)
        {
            if (data == null) return false;

            int width = maxx - minx;
            int min_v = 0;
            int max_v = width - GetJGGRight() - magin;
            if (v < min_v) v = min_v;
            if (v > max_v) v = max_v;
            bool ret = data.SetJGGLeft(v);
            InitInfo();
            return ret;
        }

        public bool SetJGGRight(int v)
        {
            if (data == null) return false;

            int width = maxx - minx;
            int min_v = 0;
            int max_v = width - GetJGGLeft() - magin;
            if (v < min_v) v = min_v;
            if (v > max_v) v = max_v;
            bool ret = data.SetJGGRight(v);
            InitInfo();
            return ret;
        }
    }
}
