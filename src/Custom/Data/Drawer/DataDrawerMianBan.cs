using UnityEngine;


namespace Custom.Data.Drawer
{
    //定义面板覆盖一般状况子面板的扣除方式
    public class DataDrawerMianBanZheYanOneSide : DataBase
    {
        //覆盖面板厚度
        public int t;
        //覆盖面板偏移
        public int offset;
        //自定义输入偏移 - 当且仅当 offset 为 custom 时可用
        public int custom_v = -200;
    }

    //用于处理 前后板尺寸 的数据描述    
    public class DataDrawerMianBan : DataBase
    {
    }
}
