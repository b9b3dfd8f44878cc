using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于底版板型中 - 全局板型砂面 - 轮廓开槽 的相关描述
    public class DataDrawerDiBanLatticeHuaCao : DataBase
    {
        //是否使用模式 自动
        public bool jh_hc_b_hand_dbhc = false;
        //比例
        public int jh_hc_sd = 5;
    }
}
