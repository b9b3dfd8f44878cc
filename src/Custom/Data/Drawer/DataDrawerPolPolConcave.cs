using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于抽屉离底是否正常打开的计算 - one 是否接装马夹
    public class DataDrawerPolPolConcave : DataBase
    {
        //是否接装马夹
        public bool b_jz = false;
        //用于描述此种类型下请情况下 定位片 的宽度 -- 200 -- 不可修改输入?
        public int A = 200;
        //用于描述此种类型下请情况下 定位片 的高度 -- 200 -- 不可修改输入?
        public int B = 200;
        //用于描述此种类型下请情况下 定位片 和 滑道 的距离 -- 200 -- 不可修改输入?
        public int C = 100;
    }
}
