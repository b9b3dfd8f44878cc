/*
 * Places a chamfer on one of the four corners of the plate's length-by-width rectangle. The
 * constructor maps the corner type to a position and binds cham to the plate's matching record. A
 * missing record is first created on the plate, so the Cham setters write straight into the plate
 * data.
 */
using UnityEngine;

namespace Plate
{
    /// <summary>
    /// Plate根节点处倒角
    /// </summary>
    public class PlateRootCham : Cham
    {
        public enum PlateRootPointType
        {
            /// <summary>
            /// 左下
            /// </summary>
            leftdown = 0,
            /// <summary>
            /// 左上
            /// </summary>
            leftup = 1,
            /// <summary>
            /// 右下
            /// </summary>
            rightdown = 2,
            /// <summary>
            /// 右上
            /// </summary>
            rightup = 3
        }
        /// <summary>
        /// 位置
        /// </summary>
        public PlateRootPointType type { get; protected set; }

        /// <summary>
        /// 数据
        /// </summary>
        public Data.Plate.CPlate plate { get; protected set; }

        /// <summary>
        /// Init runs here, so point, cham and chamtype are ready before GetChamfering or any setter
        /// is called.
        /// </summary>
        public PlateRootCham(Data.Plate.CPlate plate, PlateRootPointType type)
        {
            this.plate = plate;
            this.type = type;
            Init();
        }
        /// <summary>
        /// Returns the plate's record for this corner and sets v to its position; with a plate of
        /// length 1200 and width 600, rightup gives (1200,600). A null plate returns null and
        /// leaves v unchanged.
        /// </summary>
        private Data.Common.DChamfering GetCChamfering(ref Vector2 v)
        {
            if (plate == null)
            {
                return null;
            }
            long l = plate.length;
            long w = plate.width;
            switch (type)
            {
                case PlateRootPointType.leftdown:
                    v = new Vector2(0, 0);
                    if (plate.cham_ld == null)
                    {
                        plate.cham_ld = new Data.Common.DChamfering();
                    }
                    return plate.cham_ld;
                case PlateRootPointType.leftup:
                    v = new Vector2(0, w);
                    if (plate.cham_lu == null)
                    {
                        plate.cham_lu = new Data.Common.DChamfering();
                    }
                    return plate.cham_lu;
                case PlateRootPointType.rightdown:
                    v = new Vector2(l, 0);
                    if (plate.cham_rd == null)
                    {
                        plate.cham_rd = new Data.Common.DChamfering();
                    }
                    return plate.cham_rd;
                case PlateRootPointType.rightup:
                    v = new Vector2(l, w);
                    if (plate.cham_ru == null)
                    {
                        plate.cham_ru = new Data.Common.DChamfering();
                    }
                    return plate.cham_ru;
                default:
                    break;
            }
            return null;
        }
        private void Init()
        {
            Vector2 point = Vector2.zero;
            // point starts at zero and stays there when there is no plate.
            cham = GetCChamfering(ref point);
            if (cham == null)
            {
                // With no record, chamtype is none and cham is null, so every setter returns
                // false.
                chamtype = Data.Common.ChamferingType.none;
            }
            else
            {
                chamtype = (Data.Common.ChamferingType)cham.t;
            }
            this.point = point;
        }
    }
}
