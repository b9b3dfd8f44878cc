using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于处理 后隔板位置的数据描述    
    public class DataDrawerCeHouBanHorseRiding : DataDrawerCeHouBan
    {
        //厚度
        public int thick = 16;
        //高度 - 当前不明确是指抽屉 外高 还是 内高
        public int height = 150;
    }
}
