using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于底封板板型的相关描述 - 孔位、定位片
    public class DataDrawerDiBanUsually : DataDrawerDiBan
    {
        //厚度 - 请 注意
        public int thick = 5;
        //板型宽
        public int dbbj = 13;
        //选择使用 - 板型 - 话草 - 内嵌 - 外盖
        public int jh_t;
        /// <summary>
        /// Option objects start null. Only the 话草 option carries the 薄条 settings.
        /// </summary>
        public DataDrawerDiBanUsuallyHuaCao jh_hc;
        public DataDrawerDiBanUsuallyNeiQian jh_nq;
        public DataDrawerDiBanUsuallyWaiGai jh_wg;
    }
}
