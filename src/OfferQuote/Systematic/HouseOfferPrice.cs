/*
 * Holds a whole-house offer as project information plus a list of region data. The object
 * constructor casts its argument, throwing InvalidCastException for any other type, and copies
 * both references, so the new object shares them with the source.
 */
using System.Collections.Generic;

namespace OfferQuote.Systematic
{
    public class HouseOfferPrice
    {
        public ProjectInformation ProjectInfo { get; set; }
        public List<HouseOfferReginData> ReginDataList { get; set; }

        public HouseOfferPrice() { }
        public HouseOfferPrice(object data)
        {
            HouseOfferPrice houseOfferPrice = (HouseOfferPrice)data;
            this.ProjectInfo = houseOfferPrice.ProjectInfo;
            this.ReginDataList = houseOfferPrice.ReginDataList;
        }
        public HouseOfferPrice(ProjectInformation projectInfo, List<HouseOfferReginData> reginDataList)
        {
            this.ProjectInfo = projectInfo;
            this.ReginDataList = reginDataList;
        }
    }
}
