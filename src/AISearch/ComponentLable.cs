/*
 * Holds the Chinese component labels used in search: curtain, ceiling light, wall lamp, desk,
 * chair, sofa, bed and marble.
 */
namespace AISearch
{
    public static class ComponentLable
    {
        public const string Curtain = "窗帘";
        public const string Light_XiDingDeng = "吸顶灯";
        public const string Light_BiDeng = "壁灯";
        public const string Desk = "桌子";
        public const string Chair = "椅子";
        public const string Sofa = "沙发";
        public const string Bed = "床";
        public const string DaLiShi = "大理石";
    }


}
