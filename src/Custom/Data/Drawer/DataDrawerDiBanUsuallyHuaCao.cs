using UnityEngine;


namespace Custom.Data.Drawer
{
    //用于底版板型中 - 全局板型砂面 - 轮廓开槽 的相关描述
    public class DataDrawerDiBanUsuallyHuaCao : DataBase
    {
        //是否使用模式 自动
        public bool jh_hc_b_hand_dbhc = false;
        //比例
        public int jh_hc_sd = 5;
        //薄厚度 - 88
        public int jg_lt_thick = 18;
        //薄槽槽宽 - 88
        public int jg_lt_width = 80;
        //薄条下数
        public int jg_lt_num = 1;
        //走钉方式 - I 字型还是口型
        public int jg_lt_lay_type;
    }
}
