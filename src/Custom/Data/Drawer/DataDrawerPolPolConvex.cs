using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于抽屉离底是否正常打开的计算 - two - 兼容马夹和滑道
    public class DataDrawerPolPolConvex : DataBase
    {
        //是否是直角插 - 描述 是否加托底翻转 性
        public bool b_zydc = false;
        //是否接滑道板 - 配合定位片来进行使用的，主要用于凸字型的 双排扣 情况之下
        public bool b_cbjhb = false;
        //用于描述此种类型下请情况下 定位片 的宽度
        public int A1 = 150;
        //用于描述此种类型下请情况下 定位片 的高度
        public int B1 = 100;
        //用于描述此种类型下请情况下 定位片 的宽度
        public int A2 = 150;
        //用于描述此种类型下请情况下 定位片 的高度
        public int B2 = 100;
    }
}
