using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于底封板板型的相关描述 - 孔位、定位片
    public class DataDrawerDiBanLattice : DataDrawerDiBan
    {
        //厚度 - 请 注意
        public int thick = 5;
        //板型宽
        public int dbbj = 13;
        //选择使用 - 板型 - 话草 - 内嵌 - 外盖
        public int jh_t;
        /// <summary>
        /// Option objects start null. Unlike the Concave variant, dbbj lives on this class.
        /// </summary>
        public DataDrawerDiBanLatticeHuaCao jh_hc;
        public DataDrawerDiBanLatticeNeiQian jh_nq;
        public DataDrawerDiBanLatticeWaiGai jh_wg;
    }
}
