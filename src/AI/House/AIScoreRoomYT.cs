/*
 * Sets the scoring tables for one AIScoreRoom subtype. The constructor passes AIRoomType.e_ai_yt
 * to InitLable. InitData assigns weights and curves to the inherited fields, sets some of them to
 * null, and names e_ai_yt as the child type and e_ai_kct as the parent type.
 */
using AI.House;
using System.Collections.Generic;
using UnityEngine;

namespace AI.House
{
    public class AIScoreRoomYT:AIScoreRoom
    {
        public AIScoreRoomYT() {
            InitLable(AIRoomType.e_ai_yt);
        }
        protected override void InitData()
        {
            WEIGHT_Lable_Data = new ScoreDataDic(20f, AIRoomType.e_ai_yt);
            // The curve peaks at 10 with 20 points; 3 gives 10, 20 gives 10, and values above 20
            // give 0.
            WEIGHT_Area_Data = new ScoreDataDicRang(20f
                 , new List<float>() { 0f, 3f, 10f, 20f }
                 , new List<float>() { 0f, 0.5f, 1f, 0.5f });
            WEIGHT_Area_Rank_BL_Data = new ScoreDataDicRang(20f
                 , new List<float>() { 0.2f, 0.4f, 0.6f }
                 , new List<float>() { 0.5f, 1f, 0.5f });
            // Counts of 0 or 1 give the full 5 points, 1.5 gives 2.5, and 2 or more give 0;
            // int.MaxValue serves as the open upper end.
            WEIGHT_Child_Num_Data = new ScoreDataDicRang(5f
                , new List<float>() { 0f, 1f, 2f, int.MaxValue }
                , new List<float>() { 1f, 1f, 0, 0 });
            WEIGHT_Brother_Num_Data = new ScoreDataDicRang(5f
                , new List<float>() { 0, 1f, 2f, int.MaxValue }
                , new List<float>() { 0, 0.5f, 1f, 1f });
            // 0 gives 5 points, 0.4 gives 7.5, and anything from 0.8 to 1.4 gives the full 10.
            // Above 1.4 the ratio reaches 0 only at int.MaxValue, so realistic values stay near
            // 10.
            WEIGHT_Win_All_Len_Data = new ScoreDataDicRang(10f
                 , new List<float>() { 0f, 0.8f, 1.4f, int.MaxValue }
                 , new List<float>() { 0.5f, 1, 1, 0 });
            WEIGHT_Ruhu_Door_Data = new ScoreDataDic(10f, false);
            WEIGHT_PC_Data = new ScoreDataDic(20f, false);

            WEIGHT_Model_Sofa_Data = null;
            WEIGHT_Model_Chaji_Data = null;
            WEIGHT_Model_TV_Data = null;
            WEIGHT_Model_Bed_Data = null;
            WEIGHT_Model_ShuZhuangTai_Data = null;
            WEIGHT_Model_ChuangTouGui_Data = null;

            WEIGHT_Model_ChuGui_Data = new ScoreDataDic(10f, true);
            WEIGHT_Model_ChuDian_Data = new ScoreDataDic(10f, true);
            WEIGHT_Model_WeiYu_Data = null;
            WEIGHT_Model_CanZhuo_Data = null;
            WEIGHT_Model_CanYi_Data = null;
            WEIGHT_Model_ShuZhuo_Data = null;
            WEIGHT_Model_ShuYi_Data = null;

            child_types = new List<AIRoomType> { AIRoomType.e_ai_yt };
            parent_types = new List<AIRoomType> { AIRoomType.e_ai_kct };
        }
    }
}
