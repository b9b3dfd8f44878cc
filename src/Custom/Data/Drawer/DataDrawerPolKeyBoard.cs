/*
 * Keyboard drawer settings: face and bottom panel only, with no side/back panel part.
 */
using UnityEngine;


namespace Custom.Data.Drawer
{
    //键盘抽屉
    public class DataDrawerPolKeyBoard : DataDrawerPol
    {
        public DataDrawerMianBanKeyBoard mb;
        //键盘抽屉 无 后隔板
        public DataDrawerDiBanKeyBoard db;
    }
}
