/*
 * Groups the face, side/back and bottom panel settings of a bottom-sealed drawer.
 */
using UnityEngine;


namespace Custom.Data.Drawer
{
    //底封层隔板 - 下方是一个抽屉
    public class DataDrawerPolBottom : DataDrawerPol
    {
        public DataDrawerMianBanBottom mb;
        public DataDrawerCeHouBanBottom chb;
        public DataDrawerDiBanBottom db;
    }
}
