/*
 * Configures the e_ai_ws scorer with ten weight tables. These are the label, area, rank, child and
 * brother tables, Ruhu_Door, PC, and the Bed, ShuZhuangTai and ChuangTouGui tables. Window length
 * and the remaining model tables stay null. The weights sum to 20+20+20+5+5+10+20+10+10+10 = 130,
 * giving unity_score = 100 / 130 ≈ 0.769. Get runs this InitData once, before InitUnitScore.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI
{
    namespace House
    {
        public class AIScoreRoomWS : AIScoreRoom
        {
            public AIScoreRoomWS()
            {
                InitLable(AIRoomType.e_ai_ws);
            }
            override protected void InitData()
            {
                WEIGHT_Lable_Data = new ScoreDataDic(20, AIRoomType.e_ai_ws);//固有标签得分 重要 20
                WEIGHT_Area_Data = new ScoreDataDicRang(20, new List<float>() { 5, 10, 20 }, new List<float>() { 0.5f, 1, 1 });//面积得分 重要 20 观赏性，休息性
                // The rank thresholds have only two entries, 0.3 and 0.8, paired with two factors.
                WEIGHT_Area_Rank_BL_Data = new ScoreDataDicRang(20, new List<float>() { 0.3f, 0.8f }, new List<float>() { 0.5f, 1 });//面积排名得分 重要 20  观赏性，休息性
                // The child-count factors step down from 1 to 0.7 at two children and to 0 at the
                // int.MaxValue threshold, where CF and WSJ use 1, 1, 0, 0.
                WEIGHT_Child_Num_Data = new ScoreDataDicRang(5, new List<float>() { 0, 1, 2, int.MaxValue }, new List<float>() { 1, 1, 0.7f, 0 });//子房间数量得分 不重要 5 共享性 不独立性
                WEIGHT_Brother_Num_Data = new ScoreDataDicRang(5, new List<float>() { 0, 1, 2, int.MaxValue }, new List<float>() { 0, 0.5f, 1, 1 });//兄弟房间数量得分 不重要 5 独立性 不共享性
                WEIGHT_Win_All_Len_Data = null;
                WEIGHT_Ruhu_Door_Data = new ScoreDataDic(10, false);//有无入户门得分 非常重要 10 安静性
                // WS is the only scorer that passes true for PC.
                WEIGHT_PC_Data = new ScoreDataDic(20, true);//有无飘窗得分 重要 20 观赏性，休息性
                WEIGHT_Model_Sofa_Data = null;
                WEIGHT_Model_Chaji_Data = null;
                WEIGHT_Model_TV_Data = null;
                // These three model tables are created by no other scorer.
                WEIGHT_Model_Bed_Data = new ScoreDataDic(10, true);//有无床得分 非常重要 10 休息性
                WEIGHT_Model_ShuZhuangTai_Data = new ScoreDataDic(10, true);//有无书桌梳妆台 非常重要 10 观赏性
                WEIGHT_Model_ChuangTouGui_Data = new ScoreDataDic(10, true);//有无床头柜 非常重要 10 观赏性
                WEIGHT_Model_ChuGui_Data = null;
                WEIGHT_Model_ChuDian_Data = null;
                WEIGHT_Model_WeiYu_Data = null;
                WEIGHT_Model_CanZhuo_Data = null;
                WEIGHT_Model_CanYi_Data = null;
                WEIGHT_Model_ShuZhuo_Data = null;
                WEIGHT_Model_ShuYi_Data = null;
                child_types = new List<AIRoomType>() { AIRoomType.e_ai_wsj, AIRoomType.e_ai_yt };
                parent_types = new List<AIRoomType>() { AIRoomType.e_ai_kct, AIRoomType.e_ai_gd };
            }
        }
    }
}
