using BelraDor;

namespace DAL
{
    public class Config
    {
        /// <summary>
        /// The put-in size of a local component: its width, height and depth. Null when the
        /// component is not loaded.
        /// </summary>
        public static global::Config.ComponentPromotionOption FindComponentPromotion(long id)
        {
            BasicComponent bc = ConfigDataManger.Instance.GetLocalComponentDicForID(id);
            if (bc == null)
            {
                return null;
            }
            return new global::Config.ComponentPromotionOption() { ptWidth = bc.width, ptHeight = bc.height, ptDepth = bc.depth };
        }
    }
}
