/*
 * Plain data for one exported quote region: its name, whether it holds finished products, and its
 * rows. HouseOfferReginCtrl.GetReginData fills it, and HouseOfferPriceView collects one per region
 * into the saved quote.
 */
using System.Collections.Generic;

namespace OfferQuote.Systematic
{
    /*******************************************************
    *  @desc:报价区域数据类
    *******************************************************/
    public class HouseOfferReginData
    {
        /// <summary>
        /// 区域名字
        /// </summary>
        public string ReginName { get; set; }
        /// <summary>
        /// 是否为成品柜数据
        /// </summary>
        public bool IsProduct { get; set; }
        /// <summary>
        /// 区域数据
        /// </summary>
        public List<HouseOfferLine> ItemsList { get; set; }

        /// <summary>
        /// The empty constructor allows an instance to be created first and its properties set one
        /// by one.
        /// </summary>
        public HouseOfferReginData()
        {

        }

        public HouseOfferReginData(string panelName, bool isProduct, List<HouseOfferLine> itemsList)
        {
            // The panel name becomes ReginName. For product panels the flag is true, which marks
            // the rows as quantities rather than areas.
            ReginName = panelName;
            IsProduct = isProduct;
            ItemsList = itemsList;
        }
    }
}
