/*
 * Pairs an open line segment (DOpenLine with start and end points) with a cut-line ID and
 * inherited round data. It forwards edits to the line: move, zoom, rotate, endpoint, type and
 * template refit. The first Create draws a fresh ID from DAL.ID for the owning plane, while the
 * second stores an ID that the caller supplies. Every line-forwarding method returns quietly when
 * line is null, and the point getters then return null.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Data.House.Client
{
    public class CPlaneCustomCutLine : CPlaneCustomRound, IOpenLineObj
    {
        //开放线
        public DOpenLine line;
        //切线编号
        public int cut_line_id = -1;

        public CPlaneCustomCutLine() { }

        public static CPlaneCustomCutLine Create(CPlane belong, int type,
            DPoint2 start, DPoint2 end, string par_string)
        {
            // Without an owning plane no ID can be allocated, so no object is made and the caller
            // gets null.
            if(belong == null)  return null;
            var pp = new CPlaneCustomCutLine()
            {
                cut_line_id = DAL.ID.CreateCutLineID(belong),
                line = DOpenLine.Create(type, start, end, par_string),
                round = CRoundData.Create()
            };

            return pp;
        }


        /// <summary>
        /// Takes Vector2 endpoints rather than DPoint2 and stores cut_id unchanged, so keeping the
        /// ID unique is up to the caller.
        /// </summary>
        public static CPlaneCustomCutLine Create(int type,
            Vector2 start, Vector2 end, string par_string,int cut_id)
        {
            var pp = new CPlaneCustomCutLine()
            {
                cut_line_id = cut_id,
                line = DOpenLine.Create(type, start, end, par_string),
                round = CRoundData.Create()
            };

            return pp;
        }

        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            if (round != null) round.GetTextureIDs(ref ids);
        }

        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (round != null) round.GetComponentIDs(ref ids);
        }

        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);

            if (round != null) round.ReplaceID(oldid, newid);
        }

        //移动
        public void Move(int dx, int dy)
        {
            if (line == null) return;
            line.Move(dx, dy);
        }

        //缩放 
        public void ZoomPolygon(float blx, float bly,
            Vector2 anchor, Vector2 dirx, Vector2 diry)
        {
            if (line == null) return;
            line.ZoomPolygon(blx, bly, anchor, dirx, diry);
        }

        //旋转
        public void Rotate(float d_a, int cx, int cy)
        {
            if (line == null) return;
            line.Rotate(d_a, cx, cy);

        }

        /// <summary>
        /// Returns -1 when the empty constructor was used and no ID was assigned afterwards.
        /// </summary>
        public int GetCutLineID()
        {
            return cut_line_id;
        }

        public DOpenLine GetLine()
        {
            return line;
        }

        /// <summary>
        /// Accepts only open-line types in 1..1000, which sits below the 1001..2000 range of
        /// CPlaneCustomCloseLine. For example, 500 is applied, while 0 or 1001 is ignored.
        /// </summary>
        public override void ChangeLineType(EnumLineType t)
        {
            if (line == null) return;
            int lt = (int)t;
            if (lt <= 0 || lt > 1000) return;

            line.ChangeLineType(t);
        }

        public void ChangeParString(string par)
        {
            if (line == null) return;
            line.ChangeParString(par);
        }

        public void ChangeStart(Vector2 v)
        {
            if (line == null) return;
            line.ChangeStart(v);
        }

        public void ChangeEnd(Vector2 v)
        {
            if (line == null) return;
            line.ChangeEnd(v);
        }

        public void DoTransformData(DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
                                        float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            if (line != null)
                line.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy,
                                                 new_minx, new_maxx, new_miny, new_maxy);

        }


        /// <summary>
        /// Returns the point object held by the line rather than a copy, so changing it changes the
        /// line.
        /// </summary>
        public DPoint2 GetStart()
        {
            if(line == null)    return null;
            return line.start;
        }

        public DPoint2 GetEnd()
        {
            if (line == null) return null;
            return line.end;
        }
    }
}
