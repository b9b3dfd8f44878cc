using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于开放层间尺寸计算的数据结构 - 裤架
    public class DataDrawerPolPantsRack : DataDrawerPol
    {
        //面板
        public DataDrawerMianBanPantsRack mb;
        //后隔板
        public DataDrawerCeHouBanPantsRack chb;
    }
}
