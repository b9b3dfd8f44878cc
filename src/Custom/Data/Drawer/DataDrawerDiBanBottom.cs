using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于底封板板型的相关描述 - 孔位、定位片
    public class DataDrawerDiBanBottom : DataDrawerDiBan
    {
        //厚度 - 请 注意
        public int thick = 5;
        //板型宽
        public int dbbj = 25;
        //是否统一孔边
        public bool b_dbthb = false;
        //是否统一铣边
        public bool b_dbtqb = false;
        //选择使用 - 板型 - 话草 - 内嵌
        public int jh_t;
        /// <summary>
        /// Both option objects start null. Check the one jh_t selects before reading it.
        /// </summary>
        public DataDrawerDiBanBottomHuaCao jh_hc;
        public DataDrawerDiBanBottomNeiQian jh_nq;
    }
}
