/*
 * Builds the single transform track of one RecordDataAniCeiling segment and applies it to the
 * kit's whole GameObject. UpdateAnimation clears anis and, depending on aniType, adds one of two
 * tracks. The first is a Y zoom over the full 0..1 span. The second is a linear Y move from an
 * offset taken from FindPlanesMinMaxOffset back to zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VideoRecord
{
    public class RecordDataAniCeilingSinge : RecordDataAniSingeMesh
    {
        public override AniType aniType { get; protected set; } = AniType.ceiling_缩放弹出;

        /// <summary>
        /// With b_copy set, the track is not built; Copy passes true before calling CopyTo.
        /// </summary>
        public RecordDataAniCeilingSinge(RecordDataAniCeiling belong, bool b_copy = false)
        {
            this.belong = belong;

            if (b_copy == false)
            {
                UpdateAnimation();
            }
        }

        public override RecordDataAniSinge Copy(RecordDataAni belong)
        {
            RecordDataAniCeilingSinge r = new RecordDataAniCeilingSinge(belong as RecordDataAniCeiling, true);

            CopyTo(r);

            return r;
        }

        public override List<AniType> GetAniTypes()
        {
            return new List<AniType>() { AniType.ceiling_缩放弹出, AniType.ceiling_掉落};
        }

        protected override void UpdateAnimation()
        {
            base.UpdateAnimation();

            anis.Clear();

            switch (aniType)
            {
                case AniType.ceiling_缩放弹出:
                    InitAniCeilingZoomTanchu();
                    break;
                case AniType.ceiling_掉落:
                    InitAniCeilingdiaoLuo();
                    break;
            }
        }

        private void InitAniCeilingZoomTanchu()
        {
            RecordDataAniCeiling b = belong as RecordDataAniCeiling;
            if (b == null)
            {
                return;
            }

            if (b.kit == null)
            {
                return;
            }

            AniTranSinge s = new AniTranSinge(b.GetCenter_M());
            // Elastic Y zoom across the whole 0..1 span between 0.1 and 1, with the kit centre
            // given to AniTranSinge.
            s.AddZoomY(CurveType.e_zoom_tanxing, 0f, 1f, .1f, 1);
            anis.Add(b.kit.gameObject, s);
        }

        private void InitAniCeilingdiaoLuo()
        {
            RecordDataAniCeiling b = belong as RecordDataAniCeiling;
            if (b == null)
            {
                return;
            }

            if (b.kit == null)
            {
                return;
            }
            float min_y = 0, max_y = 0;
            b.kit.FindPlanesMinMaxOffset(ref min_y, ref max_y);
            AniTranSinge s = new AniTranSinge(b.GetCenter_M());
            // Only max_y is used. With max_y at 2400, the Y move runs linearly from -2.4 to 0 over
            // 0..1.
            s.AddMoveY(CurveType.e_line, 0, 1, -max_y / 1000f, 0);
            anis.Add(b.kit.gameObject, s);
        }
    }
}
