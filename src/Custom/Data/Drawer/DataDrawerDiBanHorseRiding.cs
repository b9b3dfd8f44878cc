using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于底封板板型的相关描述 - 孔位、定位片
    public class DataDrawerDiBanHorseRiding : DataDrawerDiBan
    {
        //槽孔宽
        public int hbj;
        //厚度 - 请 注意
        public int thick = 16;
    }
}
