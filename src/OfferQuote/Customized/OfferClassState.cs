/*
 * Holds the saved show/hide flags per quote-line type, as two dictionaries: one for the project
 * quote and one for the original-order quote. New fills both with default types, all set to shown.
 * OfferClassState is a small mutable type-and-flag pair that a toggle can edit in place.
 */
using System.Collections.Generic;

namespace OfferQuote.Customized
{
    //显示设置保存类
    public class OfferToggleSetting
    {
        /// <summary>
        /// Both dictionaries start empty rather than null, so code that enumerates them works
        /// before New or a load.
        /// </summary>
        public Dictionary<OfferShowType, bool> projectSettings { get; set; } = new Dictionary<OfferShowType, bool>();
        public Dictionary<OfferShowType, bool> unbendSettings { get; set; } = new Dictionary<OfferShowType, bool>();

        /// <summary>
        /// New only adds entries: 13 project types and 20 original-order types, each set to true.
        /// Calling it on a setting that already holds any of these keys makes Add throw.
        /// </summary>
        public void New()
        {
            //项目报价
            List<OfferShowType> pts = new List<OfferShowType>() { OfferShowType.外框, OfferShowType.平开门, OfferShowType.见光板, OfferShowType.铰链, OfferShowType.拉手, OfferShowType.灯带, OfferShowType.移门, OfferShowType.酒格, OfferShowType.杯架, OfferShowType.抽屉, OfferShowType.功能件, OfferShowType.弧形工艺, OfferShowType.其他 };
            pts.ForEach((pt) => { projectSettings.Add(pt, true); });
            //原单报价
            
            List<OfferShowType> uts = new List<OfferShowType>() { OfferShowType.外框, OfferShowType.叉框, OfferShowType.横板, OfferShowType.竖板, OfferShowType.平竖, OfferShowType.楣板, OfferShowType.平开门, OfferShowType.见光板, OfferShowType.铰链, OfferShowType.拉手, OfferShowType.灯带, OfferShowType.移门, OfferShowType.酒格, OfferShowType.杯架, OfferShowType.抽屉, OfferShowType.功能件, OfferShowType.衣通, OfferShowType.免拉挡条, OfferShowType.弧形工艺, OfferShowType.其他 };
            uts.ForEach((ut) => { unbendSettings.Add(ut, true); });
        }
    }

    //标签状态数据类
    public class OfferClassState
    {
        public OfferShowType type { get; set; }
        public bool isShow { get; set; }

        public OfferClassState(OfferShowType type, bool isShow)
        {
            this.type = type;
            this.isShow = isShow;
        }
    }
}
