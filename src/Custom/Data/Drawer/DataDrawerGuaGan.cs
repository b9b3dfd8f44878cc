/*
 * Holds three float settings defaulting to 11, 6 and 90.
 */
using Data.Common;
using Newtonsoft.Json;
using UnityEngine;

namespace Custom.Data.Drawer
{
    public class DataDrawerGuaGan : DataBase
    {
        public float d_kj = 11;
        public float h_ks = 6;
        public float a_jj = 90;
    }
}
