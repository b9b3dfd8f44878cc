/*
 * Configures the e_ai_kct scorer with twelve weight tables. Win_All_Len, Bed, ShuZhuangTai,
 * ChuangTouGui, ChuGui, ChuDian, WeiYu, ShuZhuo and ShuYi stay null. The weights sum to
 * 20+20+20+5+5+10+5+10+10+10+10+10 = 135, so unity_score = 100 / 135 ≈ 0.741. Get runs InitData
 * before InitUnitScore, so that sum is fixed by the assignments below.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI
{
    namespace House
    {
        public class AIScoreRoomKCT : AIScoreRoom
        {
            public AIScoreRoomKCT()
            {
                InitLable(AIRoomType.e_ai_kct);
            }
            override protected void InitData()
            {
                WEIGHT_Lable_Data = new ScoreDataDic(20, AIRoomType.e_ai_kct); ;//固有标签得分 重要 20
                // Area thresholds start at 10 here, unlike the 0, 3, 10, 20 lists used by CF, WSJ
                // and XG.
                WEIGHT_Area_Data = new ScoreDataDicRang(20, new List<float>() { 10, 20, 100 }, new List<float>() { 0.5f, 1, 1 });//面积得分 重要 20 观赏性，休息性
                WEIGHT_Area_Rank_BL_Data = new ScoreDataDicRang(20, new List<float>() { 0.5f, 1 }, new List<float>() { 0.5f, 1 });//面积排名得分 重要 20  观赏性，休息性
                WEIGHT_Child_Num_Data = new ScoreDataDicRang(5, new List<float>() { 0, 3, int.MaxValue }, new List<float>() { 0.5f, 1, 1 });//子房间数量得分 不重要 5 共享性 不独立性
                // These brother-count thresholds end at 2 with no int.MaxValue entry, unlike the
                // child-count table just above.
                WEIGHT_Brother_Num_Data = new ScoreDataDicRang(5, new List<float>() { 0, 1, 2 }, new List<float>() { 1, 0.5f, 0 });//兄弟房间数量得分 不重要 5 独立性 不共享性
                WEIGHT_Win_All_Len_Data = null;
                // KCT is the only scorer that passes true for Ruhu_Door; CF, WS, WSJ and XG all
                // pass false.
                WEIGHT_Ruhu_Door_Data = new ScoreDataDic(10, true);//有无入户门得分 非常重要 10 安静性
                // PC carries weight 5 here, against 20 in every other scorer that sets it.
                WEIGHT_PC_Data = new ScoreDataDic(5, false);//有无飘窗得分 重要 5 观赏性，休息性
                WEIGHT_Model_Sofa_Data = new ScoreDataDic(10, true);//有无沙发得分 非常重要 10 休息性
                WEIGHT_Model_Chaji_Data = new ScoreDataDic(10, true);//有无茶几得分 非常重要 10 休息性
                WEIGHT_Model_TV_Data = new ScoreDataDic(10, true);//有无电视得分 非常重要 10 观赏性
                WEIGHT_Model_Bed_Data = null;
                WEIGHT_Model_ShuZhuangTai_Data = null;
                WEIGHT_Model_ChuangTouGui_Data = null;
                WEIGHT_Model_ChuGui_Data = null;
                WEIGHT_Model_ChuDian_Data = null;
                WEIGHT_Model_WeiYu_Data = null;
                WEIGHT_Model_CanZhuo_Data = new ScoreDataDic(10, true);//有无餐桌得分 重要 10 就餐
                WEIGHT_Model_CanYi_Data = new ScoreDataDic(10, true);//有无餐椅得分 重要 10 就餐
                WEIGHT_Model_ShuZhuo_Data = null;
                WEIGHT_Model_ShuYi_Data = null;
                child_types = new List<AIRoomType>() { AIRoomType.e_ai_gd, AIRoomType.e_ai_ws, AIRoomType.e_ai_cf, AIRoomType.e_ai_wsj,AIRoomType.e_ai_yt };
                parent_types = new List<AIRoomType>() { AIRoomType.e_ai_xg, AIRoomType.e_ai_gd };
            }
        }
    }
}
