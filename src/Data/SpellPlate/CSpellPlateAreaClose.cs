/*
 * Adds a CSpellPlateLineCutClose outline to the fill settings inherited from CSpellPlateArea.
 * Areas built from a LineClose go through Create, which takes its fill from a template area via
 * Tool.Copy.CopyData or starts a new fill. Move, mirror, rotate and transform calls forward to the
 * outline and do nothing when it is null.
 */
using UnityEngine;

namespace Data.SpellPlate
{
    public class CSpellPlateAreaClose:CSpellPlateArea
    {
        public CSpellPlateLineCutClose line;

        public CSpellPlateAreaClose():base()
        {
        }
        
        /// <summary>
        /// The whole template is passed to CopyData, and only the fill of the result is kept.
        /// </summary>
        CSpellPlateAreaClose(CSpellPlateArea m,LineClose line):base()
        {
            this.line = CSpellPlateLineCutClose.Create(line);
            if (m != null)
            {
                CSpellPlateArea src = Tool.Copy.CopyData<CSpellPlateArea>(m);
                this.fill = src.fill;
            }
            else
            {
                this.fill = new CSpellPlateAreaFill();
            }
        }

        public static CSpellPlateAreaClose Create(CSpellPlateArea m, LineClose line)
        {
            return new CSpellPlateAreaClose(m, line);
        }

        public void Move(Vector2 dpos)
        {
            if (line == null) return;
            line.Move(dpos);
        }

        /// <summary>
        /// The fill is taken from any area, but the outline settings only when m is also a
        /// CSpellPlateAreaClose and both outlines exist.
        /// </summary>
        public override void TongKuan(CSpellPlateArea m)
        {
            base.TongKuan(m);
            CSpellPlateAreaClose src = m as CSpellPlateAreaClose;
            if (src != null)
            {
                if (this.line == null || src.line == null) return;
                line.TongKuan(src.line);
            }
        }

        public void MirrorX(int center)
        {
            if (line == null) return;
            line.MirrorX(center);
        }

        public void MirrorY(int center)
        {
            if (line == null) return;
            line.MirrorY(center);
        }

        public void Rotate(Vector2 c, int angle)
        {
            if (line == null) return;
            line.Rotate(c, angle);
        }

        public void DoTransformData(Data.Common.DJGG jgg,float template_minx,float template_maxx,float template_miny,float template_maxy,float new_minx,float new_maxx,float new_miny,float new_maxy)
        {
            if (line != null)
            {
                line.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx,
                    new_maxx, new_miny, new_maxy);
            }
        }
    }
}
