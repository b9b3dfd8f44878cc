/*
 * Lattice drawer settings: face, side/back and bottom panels plus the divider grid in gb.
 */
using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于开放层间尺寸计算的数据结构
    public class DataDrawerPolLattice : DataDrawerPol
    {
        public DataDrawerMianBanLattice mb;
        public DataDrawerCeHouBanLattice chb;
        public DataDrawerDiBanLattice db;
        public DataDrawerGeBanLattice gb;
    }
}
