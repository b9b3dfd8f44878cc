using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于底封板板型的相关描述 - 孔位、定位片
    public class DataDrawerDiBanConcave : DataDrawerDiBan
    {
        //厚度 - 请 注意
        public int thick = 5;
        //选择使用 - 板型 - 话草 - 内嵌 - 外盖
        public int jh_t;
        /// <summary>
        /// All three option objects start null, whichever one jh_t selects.
        /// </summary>
        public DataDrawerDiBanConcaveHuaCao jh_hc;
        public DataDrawerDiBanConcaveNeiQian jh_nq;
        public DataDrawerDiBanConcaveWaiGai jh_wg;
    }
}
