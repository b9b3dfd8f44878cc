using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于柜体内下抽屉形式 描述层隔板和面板的关系 
    public class DataDrawerMianBanKeyBoard : DataDrawerMianBan
    {
        //面板厚度 1、2 时使用
        public int thick = 18;
        //当前不明确是指 抽屉面板到盒子顶部的高度，还是抽屉面板到地板的高度
        public int height = 183;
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
