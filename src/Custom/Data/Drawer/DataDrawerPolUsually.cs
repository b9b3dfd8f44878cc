/*
 * Groups the face, side/back and bottom panel settings of the usual drawer type.
 */
using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于开放层间尺寸计算的数据结构
    public class DataDrawerPolUsually : DataDrawerPol
    {
        public DataDrawerMianBanUsually mb;
        public DataDrawerCeHouBanUsually chb;
        public DataDrawerDiBanUsually db;
    }
}
