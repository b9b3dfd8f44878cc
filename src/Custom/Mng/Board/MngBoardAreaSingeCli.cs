/*
 * Applies one clipping shape to a board area's polygons. The manager builds up to two child
 * managers from its data record: cli_close from the cp field and cli_open from the op field. It
 * passes each creation and initialisation stage on to them right after its own base stage.
 * InitCliPol then takes the chamfered outline and hole polygons of one child and combines them
 * with the caller's polygons. The data's type chooses union, intersection or difference, all with
 * even-odd filling.
 */
using Custom.Data.Board;
using Custom.Helper;
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardAreaSingeCli : MngDataBase
    {
        private MngBoardAreaSingleClose cli_close;
        private MngBoardAreaSingleOpen cli_open;

        protected override void RecursionCreateMng()
        {
            base.RecursionCreateMng();

            DataBoardAreaSingeCli data_this = GetDataRef< DataBoardAreaSingeCli>();
            // With no data record the children are neither created nor removed, so the fields keep
            // whatever they held before.
            if (data_this == null)
            {
                return;
            }

            InitCreateDeleteDataMngByData(this, ref cli_close, data_this.cp);
            InitCreateDeleteDataMngByData(this, ref cli_open, data_this.op);

            // Both children are created or removed first, and only then is creation recursed into
            // each of them.
            RecursionCreateMng(cli_close);
            RecursionCreateMng(cli_open);
        }

        public override void InitDataSelf()
        {
            base.InitDataSelf();

            InitDataSelf(cli_close);
            InitDataSelf(cli_open);
        }

        public override void InitDataLast()
        {
            base.InitDataLast();
            InitDataLast(cli_close);
            InitDataLast(cli_open);
        }

        /// <summary>
        /// Replaces curent_pol with the combined result; for any other type, including none, the
        /// list is left unchanged. When both children exist only cli_open contributes polygons, and
        /// when neither exists the operation runs with an empty clip list.
        /// </summary>
        public void InitCliPol(ref List<List<Vector2>> curent_pol)
        {
            CustomBoradAreaPolCliType t = GetCustomBoradAreaPolCliType();
            if (t == CustomBoradAreaPolCliType.e_Union || t == CustomBoradAreaPolCliType.e_Intersection || t == CustomBoradAreaPolCliType.e_Difference)
            {
                List<List<Vector2>> cli_margin_cut_mm = new List<List<Vector2>>();

                if (cli_open != null)
                {
                    cli_margin_cut_mm.AddRange(cli_open.GetPolygonChamferLastCliOutsMM());
                    cli_margin_cut_mm.AddRange(cli_open.GetPolygonChamferLastCliHolesMM());
                }
                else if (cli_close != null)
                {
                    cli_margin_cut_mm.AddRange(cli_close.GetPolygonChamferLastCliOutsMM());
                    cli_margin_cut_mm.AddRange(cli_close.GetPolygonChamferLastCliHolesMM());
                }

                switch (t)
                {
                    case CustomBoradAreaPolCliType.e_Union:
                        curent_pol = HelperCli.UnionEvenOdd(cli_margin_cut_mm, curent_pol);
                        break;
                    case CustomBoradAreaPolCliType.e_Intersection:
                        curent_pol = HelperCli.IntersectionEvenOdd(cli_margin_cut_mm, curent_pol);
                        break;
                    case CustomBoradAreaPolCliType.e_Difference:
                        curent_pol = HelperCli.DifferenceEvenOdd(cli_margin_cut_mm, curent_pol);
                        break;
                }
            }
        }

        //------------------------- ControllerInterface ------------
        public CustomBoradAreaPolCliType GetCustomBoradAreaPolCliType()
        {
            DataBoardAreaSingeCli data = GetDataRef< DataBoardAreaSingeCli>();

            // Returning none here makes InitCliPol leave the caller's polygons untouched.
            if (data == null)
            {
                return CustomBoradAreaPolCliType.none;
            }

            return data.GetCustomBoradAreaPolCliType();
        }
    }
}
