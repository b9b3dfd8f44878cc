using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于处理 前后板尺寸 的数据描述    
    public class DataDrawerCeHouBanUsually : DataDrawerCeHouBan
    {
        //是否使用抽屉外高
        public bool b_shykznc = false;
        //是否和后隔板一次成型
        public bool b_hbgzycb = false;
        //厚度
        public int thick = 18;
        //高度 - 当前不明确是指抽屉 外高 还是 内高
        public int height = 150;
        //x坐标偏移
        public int xy_jl = 10;
        //抽屉板宽
        public int cb_length = 430;
    }
}
