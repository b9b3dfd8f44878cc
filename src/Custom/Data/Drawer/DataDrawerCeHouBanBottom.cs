using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于处理 后隔板位置的数据描述    
    public class DataDrawerCeHouBanBottom : DataDrawerCeHouBan
    {
        //是否使用抽屉外高
        public bool b_shykznc = false;
        //厚度
        public int thick = 16;
        //高度 - 当前不明确是指抽屉 外高 还是 内高
        public int height = 150;
        //x坐标偏移
        public int xy_jl = 12;
        //是否 前后板一次成形
        public bool b_qhbycbdg = true;
        //限制厚度最大值
        public int thick_max = 16;
    }
}
