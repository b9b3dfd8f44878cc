using UnityEngine;


namespace Custom.Data.Drawer
{
    // 用于处理 后隔板位置 - 前挤型 - 点样机 的数据描述
    public class DataDrawerCeHouBanLatticeQJXZ_DYJ : DataBase
    {
        /// <summary>
        /// Default radius for the 点样机 option. dyj starts null, so this value only applies once an
        /// instance is assigned.
        /// </summary>
        public int r = 60;
    }

    // 用于处理 后隔板位置 - 前挤型 - 曲线机 的数据描述
    public class DataDrawerCeHouBanLatticeQJXZ_QXJ : DataBase
    {
        /// <summary>
        /// Default angle for the 曲线机 option held in qxj, which also starts null.
        /// </summary>
        public int angle = 112;
    }

    //用于处理 后隔板位置 的数据描述   
    public class DataDrawerCeHouBanLattice : DataDrawerCeHouBan
    {
        //qjxz
        public int t_qjxz;
        //qjxz - 点样机
        public DataDrawerCeHouBanLatticeQJXZ_DYJ dyj;
        //qjxz - 曲线机
        public DataDrawerCeHouBanLatticeQJXZ_QXJ qxj;
        //是否使用抽屉外高
        public bool b_shykznc = false;
        //是否和后隔板一次成型
        public bool b_hbgzycb = false;
        //厚度
        public int thick = 18;
        //高度 - 当前不明确是指抽屉 外高 还是 内高
        public int height = 150;
        //抽屉板宽
        public int cb_length = 430;
    }
}
