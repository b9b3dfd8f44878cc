/*
 * Data form of an open figure: a type, start and end points as DPoint2, and a parameter string,
 * built from a ModelClass LineOpen. Mirror, rotate and template transforms rebuild a LineOpen from
 * these fields, let it compute the result, and copy points and string back. Move, zoom and the
 * angle-based Rotate go through CLineTool instead.
 */
using ModelClass;
using UnityEngine;

namespace Data.Common
{
    [System.Serializable]
    public class DOpenLine : DLineBase
    {
        public DPoint2 start;
        public DPoint2 end;

        /// <summary>
        /// A missing point reads as the origin instead of failing.
        /// </summary>
        public Vector2 GetStart()
        {
            if (start == null) return Vector2.zero;
            return start.ToVector2();
        }
        public Vector2 GetEnd()
        {
            if (end == null) return Vector2.zero;
            return end.ToVector2();
        }       

        public DOpenLine() { }
        public DOpenLine(int type, Vector2 start, Vector2 end,string par_string = "")
        {
            this.type = type;
            this.start = new DPoint2(start);
            this.end = new DPoint2(end);
            this.par_string = par_string;
        }
        public static DOpenLine Create(LineOpen l)
        {
            if (l == null) return null;
            return Create((int)l.type,l.start,l.end,l.par_str);
        }
        public static DOpenLine Create(int type, Vector2 start, Vector2 end, string par_string)
        {
            return Create(type,new DPoint2(start),new DPoint2(end), par_string);
        }
        public static DOpenLine Create(int type, DPoint2 start, DPoint2 end, string par_string)
        {
            return new DOpenLine()
            {
                type = type,
                start = start,
                end = end,
                par_string = par_string,
            };
        }
        public override bool ChangeLineType(EnumLineType t)
        {
            int tt = (int)t;
            // Accepts only types 1 to 1000. On a real change the parameter string is cleared, so
            // no parameters from the old type remain.
            if (tt <= 0
                || tt > 1000) return false;
            bool b= base.ChangeLineType(t);

            if (b) ChangeParString("");
            return b;
        }

        /// <summary>
        /// Replaces the point object, whereas SetStart edits the existing one and returns false
        /// when it is null.
        /// </summary>
        public void ChangeStart(Vector2 v)
        {
            start = new DPoint2(v);
        }
        public void ChangeEnd(Vector2 v)
        {
            end = new DPoint2(v);
        }
        public bool SetStart(int x, int y)
        {
            if (start == null)
                return false;
            return start.Set(x, y);
        }
        public bool SetEnd(int x, int y)
        {
            if (end == null)
                return false;
            return end.Set(x, y);
        }

        public void AdaptZoom(float old_minx,float old_miny,float new_minx,float new_miny,float blx,float bly)
        {
            // Original endpoints are captured before rescaling, so the string is adapted from the
            // old positions; a missing endpoint counts as the origin.
            Vector2 os = Vector2.zero;
            Vector2 oe = Vector2.zero;
            if (start!=null)
            {
                os = start.ToVector2();

                // Maps each coordinate as old_min + (v - new_min) * scale, rounded. Example:
                // old_minx 0, new_minx 100, blx 2 and start.x 150 give 100.
                start.x = Mathf.RoundToInt(old_minx + (start.x - new_minx)*blx);
                start.y = Mathf.RoundToInt(old_miny + (start.y - new_miny)*bly);
            }
            if(end!=null)
            {
                oe = end.ToVector2();

                end.x = Mathf.RoundToInt(old_minx + (end.x - new_minx)*blx);
                end.y = Mathf.RoundToInt(old_miny + (end.y - new_miny)*bly);
            }

            par_string = LineBase.AdaptSizeString((EnumLineType)type, par_string,
                os, oe,
                old_minx, old_miny,
                new_minx,new_miny,
                blx,bly);
        }

        //移动图案
        public void Move(int dx, int dy)
        {
            CLineTool.Move(this, dx, dy);
        }

        public void ZoomPolygon(float blx, float bly,Vector2 anchor, Vector2 dirx, Vector2 diry)
        {
            CLineTool.ZoomPolygon(this, blx, bly, anchor, dirx, diry);
        }

        //旋转角度 (角度)
        public void Rotate(float d_a, int cx, int cy)
        {
            CLineTool.Rotate(this, d_a, cx, cy);
        }

        public override void MirrorX(int center)
        {
            // Needs both start and end to be set, since they are read directly. Both point objects
            // and the string are replaced, and the type stays the same.
            LineOpen l = LineOpen.Get((EnumLineType)this.type, start.ToVector2(), end.ToVector2(), this.par_string);
            l.MirrorX(center);
            this.start = new DPoint2(l.start);
            this.end = new DPoint2(l.end);
            this.par_string = l.par_str;
        }
        public override void MirrorY(int center)
        {
            LineOpen l = LineOpen.Get((EnumLineType)this.type, start.ToVector2(), end.ToVector2(), this.par_string);
            l.MirrorY(center);
            this.start = new DPoint2(l.start);
            this.end = new DPoint2(l.end);
            this.par_string = l.par_str;
        }
        public override void Rotate(Vector2 c, int angle)
        {
            LineOpen l = LineOpen.Get((EnumLineType)this.type, start.ToVector2(), end.ToVector2(), this.par_string);
            l.Rotate(c, angle);
            this.start = new DPoint2(l.start);
            this.end = new DPoint2(l.end);
            this.par_string = l.par_str;
        }


        /// <summary>
        /// 改变数据 方便模板切换
        /// </summary>
        public void DoTransformData( DJGG jgg
            ,float template_minx, float template_maxx
            ,float template_miny,float template_maxy
            ,float new_minx,float new_maxx
            ,float new_miny,float new_maxy)
        {

            // LineOpen does the template-to-target mapping, and jgg is passed straight through to
            // it.
            LineOpen l = LineOpen.Get((EnumLineType)this.type, start.ToVector2(), end.ToVector2(), this.par_string);
            l.DoTransformData(jgg
                , template_minx, template_maxx
                , template_miny,template_maxy
                , new_minx,new_maxx
                ,new_miny,new_maxy);
            // Rounded results are written into the existing point objects, so any other holder of
            // these DPoint2 instances sees the change.
            this.start.Set(Mathf.RoundToInt(l.start.x), Mathf.RoundToInt(l.start.y));
            this.end.Set(Mathf.RoundToInt(l.end.x), Mathf.RoundToInt(l.end.y));
            this.par_string = l.par_str;
        }
    }
}
