using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于底封板板型的相关描述 - 键盘抽屉 - 无铣型、外盖等等
    public class DataDrawerDiBanKeyBoard : DataDrawerDiBan
    {
        //厚度 - 请 注意 - 究竟 是否 已经解决了 同侧板 厚度的问题
        public int thick = 5;
        //板型宽
        public int dbbj = 13;
        //深度
        public int dbsd = 430;
    }
}
