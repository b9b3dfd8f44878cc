/*
 * Settings holding an int t, counts ceng_num and lie_num defaulting to 2, width 100, offset 11,
 * and two flags defaulting to true.
 */
using Data.Common;
using Newtonsoft.Json;
using UnityEngine;

namespace Custom.Data.Trellis
{
    public class DataTrellis : DataBase
    {
        public int t = 0;
        public bool b_by_width = true;
        public int ceng_num = 2;
        public int lie_num = 2;
        public float offset = 11;
        public float width = 100;
        public bool b_auto_fill_space = true;
    }
}
