using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于开放层间尺寸计算的数据结构
    public class DataDrawerPolHorseRiding : DataDrawerPol
    {
        //面板
        public DataDrawerMianBanHorseRiding mb;
        //后隔板
        public DataDrawerCeHouBanHorseRiding chb;
        //底板
        public DataDrawerDiBanHorseRiding db;
    }
}
