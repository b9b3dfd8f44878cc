using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于底版板型中 - 全局板型砂面 - 外盖 的相关描述
    public class DataDrawerDiBanConcaveWaiGai : DataBase
    {
    }
}
