using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于处理 格板 的数据描述    
    public class DataDrawerGeBanLattice : DataBase
    {
        //属性 - 主要厚度
        public int thick = 5;
        //属性 - 高度
        public int height = 5;
        //属性 - 横向数量
        public int h_num = 2;
        //属性 - 纵向数量
        public int v_num = 2;
    }
}
