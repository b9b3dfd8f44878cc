/*
 * Bundles nine NPOI ICellStyle references into one object so they can be handed around together.
 * The parameterless constructor leaves every style null, and the other constructor sets all nine
 * at once.
 */
using NPOI.SS.UserModel;
using UnityEngine;

namespace OfferQuote
{
    class Styles
    {
        public ICellStyle areaStyle { get; set; }//面积显示样式
        public ICellStyle unitPriceStyle { get; set; }//单价样式
        public ICellStyle totalPriceStyle { get; set; }//总价样式
        public ICellStyle catalogueStyle { get; set; }//编号样式

        public ICellStyle standerdlStyle { get; set; }//规格样式
        public ICellStyle lengthStyle { get; set; }//长度样式
        public ICellStyle cabNameStyle { get; set; }//名称样式
        public ICellStyle titleStyle { get; set; }//标题样式
        public ICellStyle sizeStyle { get; set; }//众多样式类型

        public Styles()
        {

        }
        /// <summary>
        /// Arguments are stored one-to-one in declared order, except nameStyle, which is stored in
        /// cabNameStyle.
        /// </summary>
        public Styles(ICellStyle areaStyle, ICellStyle unitPriceStyle, ICellStyle totalPriceStyle, ICellStyle catalogueStyle,
            ICellStyle standerdlStyle, ICellStyle lengthStyle, ICellStyle nameStyle, ICellStyle titleStyle, ICellStyle sizeStyle)
        {
            this.areaStyle = areaStyle;
            this.unitPriceStyle = unitPriceStyle;
            this.totalPriceStyle = totalPriceStyle;
            this.catalogueStyle = catalogueStyle;
            this.standerdlStyle = standerdlStyle;
            this.lengthStyle = lengthStyle;
            this.cabNameStyle = nameStyle;
            this.titleStyle = titleStyle;
            this.sizeStyle = sizeStyle;
        }
    }
}
