using UnityEngine;


namespace Custom.Data.Drawer
{
    // 当前如果是骑驾抽屉 0=50 1=35
    public class DataDrawerMianBanHorseRidingType : DataBase
    {

    }

    /// <summary>
    /// Adds no fields. It is a separate type so the two panel kinds differ by type.
    /// </summary>
    public class DataDrawerMianBanHorseRidingTypePuTong : DataDrawerMianBanHorseRidingType
    {

    }

    /// <summary>
    /// Only this subtype carries the 直接开料 flag. pu_tong and xi_su both start null.
    /// </summary>
    public class DataDrawerMianBanHorseRidingTypeXiSu : DataDrawerMianBanHorseRidingType
    {
        //西苏板 是否直接开料
        public bool b_xs_mb_need_xljg = false;
    }

    //用于柜体内下抽屉形式 描述层隔板和面板的关系 
    public class DataDrawerMianBanHorseRiding : DataDrawerMianBan
    {
        //面板类别
        public int lb_t;
        /// <summary>
        /// Same flag name as the Bottom panel's 下顶高度自适应面板 option. Defaults to false.
        /// </summary>
        public bool b_height_auto = false;
        //面板厚度 1、2 时使用
        public int thick = 18;
        //当前不明确是指 抽屉面板到盒子顶部的高度，还是抽屉面板到地板的高度
        public int height = 183;
        //面板 - 从左到右依次创建
        public DataDrawerMianBanHorseRidingTypePuTong pu_tong;
        //面板 - 从左到右依次创建
        public DataDrawerMianBanHorseRidingTypeXiSu xi_su;
        //面板 - 覆盖层隔板的扣除方式 - 上
        public DataDrawerMianBanZheYanOneSide top;
        //面板 - 覆盖层隔板的扣除方式 - 下
        public DataDrawerMianBanZheYanOneSide bottom;
        //面板 - 覆盖层隔板的扣除方式 - 左
        public DataDrawerMianBanZheYanOneSide left;
        //面板 - 覆盖层隔板的扣除方式 - 右
        public DataDrawerMianBanZheYanOneSide right;
    }
}
