/*
 * Wraps a closed line (DCloseLine) together with inherited round data, and forwards edits to that
 * line: type, parameter string, move, zoom and template refit. Create builds both parts at once,
 * so a plane made there has neither of them null. A plane made with the empty constructor has both
 * null, and the line-forwarding methods then do nothing. ID collection and replacement combine the
 * base results with those of the round.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Data.House.Client
{
    public class CPlaneCustomCloseLine : CPlaneCustomRound
    {
        public DCloseLine line;

        public CPlaneCustomCloseLine() { }

        public static CPlaneCustomCloseLine Create(int type, string par_string)
        {
            var pp = new CPlaneCustomCloseLine()
            {
                line = DCloseLine.Create(type, par_string),
                round = CRoundData.Create(),
            };

            return pp;
        }

        public DCloseLine GetLine()
        {
            return line;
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

        /// <summary>
        /// Accepts only closed-line types in 1001..2000. For example, 1500 is passed on to the
        /// line, while 1000 or 2001 is ignored, as is any call made while line is null.
        /// </summary>
        public override void ChangeLineType(EnumLineType t)
        {
            if (line == null) return;
            int lt = (int)t;
            if (lt <= 1000 || lt > 2000) return;

            line.ChangeLineType(t);
        }

        public void ChangeParString(string par)
        {
            if (line == null) return;
            line.ChangeParString(par);

        }

        public void Move(Vector2 dpos)
        {
            if (line == null) return;
            line.Move(dpos);
        }

        /// <summary>
        /// Passes all six values to the line unchanged, and does nothing when there is no line.
        /// </summary>
        public void AdaptZoom(float old_minx, float old_miny, float new_minx, float new_miny, float blx, float bly)
        {
            if (line != null)
                line.AdaptZoom(old_minx, old_miny, new_minx, new_miny, blx, bly);
        }

        public void DoTransformData(DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
                                        float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            if (line != null)
                line.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy,
                                                 new_minx, new_maxx, new_miny, new_maxy);

        }


    }
}
