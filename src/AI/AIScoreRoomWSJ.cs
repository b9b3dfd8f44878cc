/*
 * Configures the e_ai_wsj scorer with nine weight tables. Its area, rank, child, brother, window,
 * Ruhu_Door and PC tables match CF's exactly. It differs from CF only in setting a single WeiYu
 * table of weight 20 in place of CF's ChuGui and ChuDian tables of 10 each. Get runs InitData
 * once, before InitUnitScore, so the weight sum is fixed by the assignments below.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI
{
    namespace House
    {
        /// <summary>
        /// The weights total 20+20+20+5+5+10+10+20+20 = 130, so unity_score ≈ 0.769.
        /// </summary>
        public class AIScoreRoomWSJ : AIScoreRoom
        {
            public AIScoreRoomWSJ()
            {
                InitLable(AIRoomType.e_ai_wsj);
            }
            override protected void InitData()
            {
                WEIGHT_Lable_Data = new ScoreDataDic(20, AIRoomType.e_ai_wsj);//固有标签得分 重要 20
                WEIGHT_Area_Data = new ScoreDataDicRang(20, new List<float>() { 0, 3, 10, 20 }, new List<float>()
                { 0, 0.5f, 1, 0.5f });//面积得分 重要 20 观赏性，休息性
                WEIGHT_Area_Rank_BL_Data = new ScoreDataDicRang(20, new List<float>() { 0.2f, 0.4f, 0.6f }, new List<float>()
                { 0.5f , 1 , 0.5f});//面积排名得分 重要 20
                WEIGHT_Child_Num_Data = new ScoreDataDicRang(5, new List<float>() { 0, 1, 2, int.MaxValue }, new List<float>()
                { 1, 1, 0, 0 });//子房间数量得分 不重要 5 共享性 不独立性
                WEIGHT_Brother_Num_Data = new ScoreDataDicRang(5, new List<float>() { 0, 1, 2, int.MaxValue }, new List<float>()
                { 0, 0.5f, 1, 1 });//兄弟房间数量得分 不重要 5 独立性 不共享性
                WEIGHT_Win_All_Len_Data = new ScoreDataDicRang(10, new List<float>() { 0, 0.8f, 1.4f, int.MaxValue }, new List<float>() { 0.5f, 1, 1, 0 });//窗户总长度得分 重要 10 通风，采光，观景
                WEIGHT_Ruhu_Door_Data = new ScoreDataDic(10, false);//有无入户门得分 重要 10 安静性
                WEIGHT_PC_Data = new ScoreDataDic(20, false);//有无飘窗得分 重要 20 观赏性，休息性
                WEIGHT_Model_Sofa_Data = null;
                WEIGHT_Model_Chaji_Data = null;
                WEIGHT_Model_TV_Data = null;
                WEIGHT_Model_Bed_Data = null;
                WEIGHT_Model_ShuZhuangTai_Data = null;
                WEIGHT_Model_ChuangTouGui_Data = null;
                WEIGHT_Model_ChuGui_Data = null;
                WEIGHT_Model_ChuDian_Data = null;
                // WeiYu is set by no other scorer. Its weight of 20 matches the combined 20 of
                // CF's two kitchen-model tables.
                WEIGHT_Model_WeiYu_Data = new ScoreDataDic(20, true);//有无卫浴得分 重要 20
                WEIGHT_Model_CanZhuo_Data = null;
                WEIGHT_Model_CanYi_Data = null;
                WEIGHT_Model_ShuZhuo_Data = null;
                WEIGHT_Model_ShuYi_Data = null;
                // Same child and parent lists as CF and XG.
                child_types = new List<AIRoomType>() { AIRoomType.e_ai_yt };
                parent_types = new List<AIRoomType>() { AIRoomType.e_ai_kct };
            }
        }
    }
}
