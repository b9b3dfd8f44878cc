using UnityEngine;


namespace Custom.Data.Drawer
{
    // 当前如果是底封面板 0=50 1=35
    public class DataDrawerMianBanBottomType : DataBase
    {

    }

    /// <summary>
    /// Adds no fields. It is a separate type so that pu_tong and xi_su differ by type.
    /// </summary>
    public class DataDrawerMianBanBottomTypePuTong : DataDrawerMianBanBottomType
    {

    }

    /// <summary>
    /// Only this subtype has the 直接开料 flag. pu_tong and xi_su both start null on the panel.
    /// </summary>
    public class DataDrawerMianBanBottomTypeXiSu : DataDrawerMianBanBottomType
    {
        //西苏板 是否直接开料
        public bool b_xs_mb_need_xljg = false;
    }

    //用于柜体内下抽屉形式 描述层隔板和面板的关系 
    public class DataDrawerMianBanBottom : DataDrawerMianBan
    {
        //是否下顶高度自适应面板
        public bool b_height_auto = false;
        //面板厚度 1、2 时使用
        public int thick = 18;
        //当前不明确是指 抽屉面板到盒子顶部的高度，还是抽屉面板到地板的高度
        public int height = 183;
        //当前 面板类别 0表示底封下翻门 1表示柜体内下抽屉
        public int lb_t;
        //面板 - 从左到右依次创建
        public DataDrawerMianBanBottomTypePuTong pu_tong;
        //面板 - 从左到右依次创建
        public DataDrawerMianBanBottomTypeXiSu xi_su;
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
