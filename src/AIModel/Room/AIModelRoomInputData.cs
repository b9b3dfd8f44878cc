/*
 * Plain record of one room's features for a sample table: a room type, float measures, two integer
 * counts and a run of yes/no flags, each a public auto-property. AIModelRoomSampleExtraction fills
 * one instance per room and writes the properties as one comma-separated row in declaration order.
 * Adding, removing or reordering a property therefore means changing both the header and the row
 * writer there to match.
 */
using AI.House;


using UnityEngine;

using UnityEngine.Rendering;

namespace AIModel.Room
{
    /// <summary>
    /// Has no constructor logic or checks, so any property left unset keeps its type's default,
    /// such as 0 for the numbers and false for the flags.
    /// </summary>
    public class AIModelRoomInputData
    {
        public AIRoomType type
        {
            get;
            set;
        }
        /// <summary>
        /// Float values are written with the invariant culture, so 12.5 appears as 12.5 in the row
        /// whatever the machine's locale.
        /// </summary>
        public float area_m
        {
            get;
            set;
        }
        public float area_rank_bl
        {
            get;
            set;
        }
        public int child_num
        {
            get;
            set;
        }
        public int brother_num
        {
            get;
            set;
        }
        public float win_all_len_m
        {
            get;
            set;
        }
        public float ruhu_door_dis_m
        {
            get;
            set;
        }
        public float width_length_bl
        {
            get;
            set;
        }
        public bool b_have_ruhu
        {
            get;
            set;
        }
        public bool b_have_pc
        {
            get;
            set;
        }
        public bool b_have_model_sofa
        {
            get;
            set;
        }
        public bool b_have_model_chaji
        {
            get;
            set;
        }
        public bool b_have_model_TV
        {
            get;
            set;
        }
        public bool b_have_model_bed
        {
            get;
            set;
        }
        public bool b_have_model_shuzhuangtai
        {
            get;
            set;
        }
        public bool b_have_model_chuangtougui
        {
            get;
            set;
        }
        public bool b_have_model_chugui
        {
            get;
            set;
        }
        public bool b_have_model_chudian
        {
            get;
            set;
        }
        public bool b_have_model_weiyu
        {
            get;
            set;
        }
        public bool b_have_model_canzhuo
        {
            get;
            set;
        }
        public bool b_have_model_canyi
        {
            get;
            set;
        }
        public bool b_have_model_shuzhuo
        {
            get;
            set;
        }
        public bool b_have_model_shuzyi
        {
            get;
            set;
        }
    }
}
