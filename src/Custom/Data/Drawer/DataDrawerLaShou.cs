/*
 * Declares lashou data: DataDrawerLaShou holds an int t_lashou defaulting to 0 and three nested
 * objects, pu_tong, qianrushi and pos, each null until assigned. Both type classes inherit the six
 * size defaults of DataDrawerLaShouType; PuTong adds one flag and QianRuShi adds nothing.
 */
using Data.Common;
using Newtonsoft.Json;
using UnityEngine;

namespace Custom.Data.Drawer
{
    public class DataDrawerLaShouType : DataBase
    {
        public float a_kj = 192;
        public float d_kj = 5;
        public float t_ks = 18;
        public float L = 202;
        public float W = 25;
        public float H = 10;
    }

    public class DataDrawerLaShouTypePuTong : DataDrawerLaShouType
    {
        public bool b_hand_dlsk = true;
    }

    public class DataDrawerLaShouTypeQianRuShi : DataDrawerLaShouType
    {
    }

    public class DataDrawerLaShouPos : DataBase
    {
        public bool b_jz_sz = false;
        public bool b_jz_sp = true;
        public float y_ysy_jl = 350;
    }

    public class DataDrawerLaShou : DataBase
    {
        public int t_lashou = 0;
        public DataDrawerLaShouTypePuTong pu_tong;
        public DataDrawerLaShouTypeQianRuShi qianrushi;
        public DataDrawerLaShouPos pos;
    }
}
