/*
 * Data form of a closed figure: an int type and a parameter string, built from ModelClass
 * LineClose objects. Edits either hand the string to a type-specific static helper, or rebuild a
 * LineClose through LineClose.Get, transform it, and copy its par_str back. The string is the only
 * state these edits change, and they never change the type.
 */
using ModelClass;
using UnityEngine;

namespace Data.Common
{
    [System.Serializable]
    public class DCloseLine : DLineBase
    {
        public DCloseLine() { }
        /// <summary>
        /// Returns null for a null line; otherwise it copies the line's type and parameter string.
        /// </summary>
        public static DCloseLine Create(LineClose line)
        {
            if (line == null) return null;
            return Create((int)line.type, line.par_str);
        }
        public DCloseLine(int type, string par_string)
        {
            this.type = type;
            this.par_string = par_string;
        }
        public static DCloseLine Create(int type, string par_string)
        {
            return new DCloseLine()
            {
                type = type,
                par_string = par_string,
            };
        }
        public override bool ChangeLineType(EnumLineType t)
        {
            // Accepts only types above 1000 and up to 2000; DOpenLine accepts 1 to 1000.
            int tt = (int)t;
            if (tt <= 1000
                || tt > 2000) return false;
            // The string below is rewritten even when the base reports that the type was already
            // t.
            bool b = base.ChangeLineType(t);
            Vector2 c = Vector2.zero;int angle=0;int zoom_x=0;int zoom_y=0; byte b_complete=0;
            // Reads the fields shared by closed types, so the rebuilt string keeps position,
            // angle, zoom and completion flag.
            LineClose.Resolver(par_string, ref c, ref angle, ref zoom_x,ref zoom_y, ref b_complete);
            switch (t)
            {
                case EnumLineType.lineclose_rect:
                    // Preset before the resolver reads the current string.
                    int rect_angle_num = 4;
                    LineCloseRect.Resolver(par_string, ref c, ref angle, ref zoom_x, ref zoom_y, ref b_complete, ref rect_angle_num);
                    string rect_par_string = LineCloseRect.CconversionParameterString(c, angle, zoom_x, zoom_y, b_complete, rect_angle_num);
                    ChangeParString(rect_par_string);
                    break;
                case EnumLineType.lineclose_wjx:
                    // Derives a starting range from the vertical zoom. Example: zoom_y 1000 gives
                    // rep_r = 1000 / (1 + cos 36°) ≈ 552.8. Dividing by 2.61803 then rounds to
                    // 211, with a count of 5.
                    float rep_r = zoom_y / (1 + Mathf.Cos(Mathf.PI * 0.2f));
                    float max_sin = 2.61803f;
                    int wjx_freq = 5; int wjx_range = Mathf.RoundToInt(rep_r / max_sin);
                    LineCloseWJX.Resolver(par_string, ref c, ref angle, ref zoom_x, ref zoom_y, ref b_complete, ref wjx_freq,ref wjx_range);
                    string wjx_par_string = LineCloseWJX.CconversionParameterString(c, angle, zoom_x, zoom_y, b_complete, wjx_freq,wjx_range);
                    ChangeParString(wjx_par_string);
                    break;
                // Switching to ellipse keeps the current string unchanged.
                case EnumLineType.lineclose_ellipse:
                    break;
                default:
                    break;
            }
            return b;
        }
        /// <summary>
        /// 整体平移图案
        /// </summary>
        public void Move(Vector2 dpos)
        {
            // Only ellipse, rectangle and wjx types are moved; any other type keeps its string.
            switch ((EnumLineType)type)
            {
                case EnumLineType.lineclose_ellipse:
                    par_string = LineCloseEllipse.Move(par_string, dpos);
                    break;
                case EnumLineType.lineclose_rect:
                    par_string = LineCloseRect.Move(par_string, dpos);
                    break;
                case EnumLineType.lineclose_wjx:
                    par_string = LineCloseWJX.Move(par_string, dpos);
                    break;
            }
        }
        /// <summary>
        /// 对图案拉伸
        /// </summary>
        public void AdaptZoom(float old_minx, float old_miny,
            float new_minx, float new_miny, float blx, float bly)
        {
            EnumLineType tp = (EnumLineType)type;
            par_string = LineBase.AdaptSizeString(tp, par_string,
                old_minx, old_miny,
                new_minx,new_miny,
                blx,bly);

        }

        /// <summary>
        /// Rebuilds a LineClose from the type and string, mirrors it about center, and keeps only
        /// its new parameter string.
        /// </summary>
        public override void MirrorX(int center)
        {
            LineClose l = LineClose.Get((EnumLineType)this.type, this.par_string);
            l.MirrorX(center);
            par_string = l.par_str;
        }
        public override void MirrorY(int center)
        {
            LineClose l = LineClose.Get((EnumLineType)this.type, this.par_string);
            l.MirrorY(center);
            par_string = l.par_str;
        }
        public override void Rotate(Vector2 c, int angle)
        {
            LineClose l = LineClose.Get((EnumLineType)this.type, this.par_string);
            l.Rotate(c,angle);
            par_string = l.par_str;
        }
        /// <summary>
        /// 改变数据 方便模板切换
        /// </summary>
        public void DoTransformData(DJGG jgg
            ,float template_minx, float template_maxx
            , float template_miny, float template_maxy
            , float new_minx, float new_maxx
            , float new_miny, float new_maxy)
        {
            // Spans of the template box and the target box; a zero template span returns with no
            // change.
            float old_x = template_maxx - template_minx;
            float old_y = template_maxy - template_miny;

            float new_x = new_maxx - new_minx;
            float new_y = new_maxy - new_miny;

            if (old_x == 0F || old_y == 0) return;

            // Scale factors from template to target, e.g. template 0..100 to target 200..400 gives
            // blx 2. The call below passes the target minimum first and the template minimum
            // second. That is the same argument order DOpenLine.AdaptZoom uses, where a point maps
            // to first + (x - second) * scale.
            float blx = new_x / old_x;
            float bly = new_y / old_y;
            //对当前图案进行整体平移放缩
            AdaptZoom(new_minx, new_miny, template_minx, template_miny, blx, bly);
            

        }
    }

}
