using UnityEngine;


namespace Custom.Data.Drawer
{
    //抽屉底板数据描述的基类
    public class DataDrawerDiBan : DataBase
    {
    }
}
