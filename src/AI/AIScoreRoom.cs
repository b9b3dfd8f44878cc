/*
 * Scores how well a Room fits a given AIRoomType as a weighted sum of per-criterion scores. The
 * static GetScore entry point asks Get for a cached scorer for the type. Get builds the matching
 * subclass, lets its InitData fill the weight tables, and then derives unity_score from their
 * summed weights. The instance GetScore then adds up twenty-one criterion methods. Each one asks
 * its table for a value for one Room field, multiplies that value by unity_score and appends a
 * labelled entry to the caller's str_log. A criterion whose table is left null adds nothing to the
 * weight sum or to the score.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI
{
    namespace House
    {
        public class AIScoreRoom
        {
            /// <summary>
            /// Total that one scorer's summed weights are rescaled to, through unity_score. For
            /// example, weights summing to 110 give a factor of 100 / 110 ≈ 0.909.
            /// </summary>
            const float default_max_score = 100;
            /// <summary>
            /// Cache holding one scorer per room type, created on the first call to Get. Entries
            /// are added only by Get and are never removed in this class, so a cached subclass is
            /// constructed and initialised once and then reused.
            /// </summary>
            static Dictionary<AIRoomType, AIScoreRoom> dic_ai = null;
            /// <summary>
            /// Weight tables, one per criterion, filled by a subclass's InitData. The ScoreDataDic
            /// tables take a weight and a single key, either a room type or a flag. The
            /// ScoreDataDicRang tables take a weight plus a threshold list and a factor list. A
            /// table left null switches its criterion off: it adds 0 to the weight sum in
            /// InitUnitScore and 0 to the score, but its label is still written to str_log with a
            /// score of 0.
            /// </summary>
            protected ScoreDataDic WEIGHT_Lable_Data { get; set; } = null;
            protected ScoreDataDicRang WEIGHT_Area_Data { get; set; } = null;
            protected ScoreDataDicRang WEIGHT_Area_Rank_BL_Data { get; set; } = null;
            protected ScoreDataDicRang WEIGHT_Child_Num_Data { get; set; } = null;
            protected ScoreDataDicRang WEIGHT_Brother_Num_Data { get; set; } = null;
            protected ScoreDataDicRang WEIGHT_Win_All_Len_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Ruhu_Door_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_PC_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_Sofa_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_Chaji_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_TV_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_Bed_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_ShuZhuangTai_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_ChuangTouGui_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_ChuGui_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_ChuDian_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_WeiYu_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_CanZhuo_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_CanYi_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_ShuZhuo_Data { get; set; } = null;
            protected ScoreDataDic WEIGHT_Model_ShuYi_Data { get; set; } = null;
            AIRoomType ai_room_type { get; set; } = AIRoomType.e_ai_other;
            protected List<AIRoomType> child_types { get; set; } = null;
            protected List<AIRoomType> parent_types { get; set; } = null;

            /// <summary>
            /// Returns the cached scorer for t and builds it on the first request. Building runs
            /// the subclass constructor, which records the label through InitLable, then InitData,
            /// then InitUnitScore. The order matters: InitUnitScore reads the tables that InitData
            /// sets. Run first, it would see only nulls and set unity_score to 0, so every score
            /// for that type would be 0.
            /// </summary>
            static AIScoreRoom Get(AIRoomType t)
            {
                if (dic_ai == null)
                {
                    dic_ai = new Dictionary<AIRoomType, AIScoreRoom>();
                }
                // A type that is already cached skips construction entirely, so InitData and
                // InitUnitScore run only once per cached type.
                if (dic_ai.ContainsKey(t))
                {
                    return dic_ai[t];
                }
                AIScoreRoom ai = null;
                switch (t)
                {
                    case AIRoomType.e_ai_xg:
                        ai = new AIScoreRoomXG();
                        break;
                    case AIRoomType.e_ai_kct:
                        ai = new AIScoreRoomKCT();
                        break;
                    case AIRoomType.e_ai_kt:
                        ai = new AIScoreRoomKT();
                        break;
                    case AIRoomType.e_ai_ct:
                        ai = new AIScoreRoomCT();
                        break;
                    case AIRoomType.e_ai_ws:
                        ai = new AIScoreRoomWS();
                        break;
                    case AIRoomType.e_ai_cf:
                        ai = new AIScoreRoomCF();
                        break;
                    case AIRoomType.e_ai_wsj:
                        ai = new AIScoreRoomWSJ();
                        break;
                    case AIRoomType.e_ai_yt:
                        ai = new AIScoreRoomYT();
                        break;
                    case AIRoomType.e_ai_ymj:
                        ai = new AIScoreRoomYMJ();
                        break;
                    case AIRoomType.e_ai_sf:
                        ai = new AIScoreRoomSF();
                        break;
                    case AIRoomType.e_ai_gd:
                        ai = new AIScoreRoomGD();
                        break;
                    // Types with no subclass here, such as e_ai_other, leave ai null. Nothing is
                    // cached for them, so every later call runs the switch again and returns null,
                    // which the static GetScore turns into 0.
                    default:
                        break;
                }
                if (ai != null)
                {
                    ai.InitData();
                    ai.InitUnitScore();
                    // The scorer is cached only after both initialisation steps have finished, so
                    // no cached entry is ever half-initialised.
                    dic_ai.Add(t, ai);
                }
                return ai;
            }
            public AIScoreRoom() { }

            protected void InitLable(AIRoomType room_lable_type)
            {
                ai_room_type = room_lable_type;
            }
            protected virtual void InitData() { }
            /// <summary>
            /// Factor applied to every criterion score so that a scorer's weights together count as
            /// default_max_score. The initial value 1 is never used for scoring, because Get always
            /// calls InitUnitScore before it returns a new scorer.
            /// </summary>
            float unity_score= 1;//统一缩放到default_max_score
            /// <summary>
            /// Adds up the weight of every non-null table, checking all twenty-one in turn, and
            /// derives unity_score from the sum. Null tables count as 0.
            /// </summary>
            void InitUnitScore()
            {
                float all_weight = 0;
                all_weight += WEIGHT_Lable_Data == null ? 0 : WEIGHT_Lable_Data.weight;
                all_weight += WEIGHT_Area_Data == null ? 0 : WEIGHT_Area_Data.weight;
                all_weight += WEIGHT_Area_Rank_BL_Data == null ? 0 : WEIGHT_Area_Rank_BL_Data.weight;
                all_weight += WEIGHT_Child_Num_Data == null ? 0 : WEIGHT_Child_Num_Data.weight;
                all_weight += WEIGHT_Brother_Num_Data == null ? 0 : WEIGHT_Brother_Num_Data.weight;
                all_weight += WEIGHT_Win_All_Len_Data == null ? 0 : WEIGHT_Win_All_Len_Data.weight;
                all_weight += WEIGHT_Ruhu_Door_Data == null ? 0 : WEIGHT_Ruhu_Door_Data.weight;
                all_weight += WEIGHT_PC_Data == null ? 0 : WEIGHT_PC_Data.weight;
                all_weight += WEIGHT_Model_Sofa_Data == null ? 0 : WEIGHT_Model_Sofa_Data.weight;
                all_weight += WEIGHT_Model_Chaji_Data == null ? 0 : WEIGHT_Model_Chaji_Data.weight;
                all_weight += WEIGHT_Model_TV_Data == null ? 0 : WEIGHT_Model_TV_Data.weight;
                all_weight += WEIGHT_Model_Bed_Data == null ? 0 : WEIGHT_Model_Bed_Data.weight;
                all_weight += WEIGHT_Model_ShuZhuangTai_Data == null ? 0 : WEIGHT_Model_ShuZhuangTai_Data.weight;
                all_weight += WEIGHT_Model_ChuangTouGui_Data == null ? 0 : WEIGHT_Model_ChuangTouGui_Data.weight;
                all_weight += WEIGHT_Model_ChuGui_Data == null ? 0 : WEIGHT_Model_ChuGui_Data.weight;
                all_weight += WEIGHT_Model_ChuDian_Data == null ? 0 : WEIGHT_Model_ChuDian_Data.weight;
                all_weight += WEIGHT_Model_WeiYu_Data == null ? 0 : WEIGHT_Model_WeiYu_Data.weight;
                all_weight += WEIGHT_Model_CanZhuo_Data == null ? 0 : WEIGHT_Model_CanZhuo_Data.weight;
                all_weight += WEIGHT_Model_CanYi_Data == null ? 0 : WEIGHT_Model_CanYi_Data.weight;
                all_weight += WEIGHT_Model_ShuZhuo_Data == null ? 0 : WEIGHT_Model_ShuZhuo_Data.weight;
                all_weight += WEIGHT_Model_ShuYi_Data == null ? 0 : WEIGHT_Model_ShuYi_Data.weight;
                // Scorers whose InitData sets no table (CT, GD, KT, SF and YMJ) reach this branch.
                // Setting 0 here also avoids dividing by zero in the else branch.
                if (all_weight == 0)//无权重赋值分数都是0
                {
                    unity_score = 0;
                }
                else
                {
                    // Example for XG: 20+20+20+5+5+10+10+20 = 110, so unity_score = 100 / 110 ≈
                    // 0.909.
                    unity_score = default_max_score / all_weight;
                }
            }

            /// <summary>
            /// Public entry point. When t has no scorer, it returns 0 and leaves str_log untouched.
            /// Otherwise it delegates to the cached scorer. str_log is passed by ref so that the
            /// caller's own string gains the per-criterion entries.
            /// </summary>
            public static float GetScore(AIRoomType t, Room target, ref string str_log)
            {
                AIScoreRoom ai = Get(t);
                if (ai == null)
                {
                    return 0;
                }
                return ai.GetScore(target, ref str_log);
            }

            /// <summary>
            /// Sums all twenty-one criterion scores for target in a fixed order, and that order is
            /// also the order of the entries appended to str_log. Every entry is appended,
            /// including those for criteria whose table is null.
            /// </summary>
            protected float GetScore(Room target, ref string str_log)
            {
                float score = 0;
                // A null target returns 0 before any criterion runs, so str_log gets no entries at
                // all.
                if (target == null)
                {
                    return score;
                }

                score += GetScore_Lable(target, ref str_log);
                score += GetScore_Area(target, ref str_log);
                score += GetScore_Area_Rank_BL(target, ref str_log);
                score += GetScore_Child_Num(target, ref str_log);
                score += GetScore_Brother_Num(target, ref str_log);
                score += GetScore_WinAllLen(target, ref str_log);
                score += GetScore_CheckHaveRuHuDoor(target, ref str_log);
                score += GetScore_CheckHavePC(target, ref str_log);
                score += GetScore_CheckHaveModelSofa(target, ref str_log);
                score += GetScore_CheckHaveModelChaji(target, ref str_log);
                score += GetScore_CheckHaveModelTV(target, ref str_log);
                score += GetScore_CheckHaveModelBed(target, ref str_log);
                score += GetScore_CheckHaveModelShuZhuangTai(target, ref str_log);
                score += GetScore_CheckHaveModelChuangTouGui(target, ref str_log);
                score += GetScore_CheckHaveModelChuGui(target, ref str_log);
                score += GetScore_CheckHaveModelChuDian(target, ref str_log);
                score += GetScore_CheckHaveModelWeiYu(target, ref str_log);
                score += GetScore_CheckHaveModelCanZhuo(target, ref str_log);
                score += GetScore_CheckHaveModelCanYi(target, ref str_log);
                score += GetScore_CheckHaveModelShuZhuo(target, ref str_log);
                score += GetScore_CheckHaveModelShuYi(target, ref str_log);
                return score;
            }

            /// <summary>
            /// Every criterion method follows the same pattern. It asks its table for the value
            /// matching one Room field, or uses 0 when the table or the target is null. It
            /// multiplies that value by unity_score, appends the label, the scaled score and a
            /// space to str_log, and returns the scaled score. Here the key is the room's own
            /// ai_room_type, looked up in the table that InitData built with the scorer's type.
            /// </summary>
            float GetScore_Lable(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Lable_Data != null ? WEIGHT_Lable_Data.GetScore(target.ai_room_type) : 0;
                score *= unity_score;
                str_log += "固有标签得分:" + score + " ";
                return score;
            }
            float GetScore_Area(Room target, ref string str_log)
            {
                // Keys the range table with the room's area_m. The threshold lists that subclasses
                // pass for this table, such as 0, 3, 10, 20 in CF, are compared against this
                // value.
                float score = target != null && WEIGHT_Area_Data != null ? WEIGHT_Area_Data.GetScore(target.area_m) : 0;
                score *= unity_score;
                str_log += "面积得分:" + score + " ";
                return score;
            }
            float GetScore_Area_Rank_BL(Room target, ref string str_log)
            {
                // Keys the range table with area_rank_bl. The subclasses pass thresholds between
                // 0.2 and 1 for it, for example 0.2, 0.4, 0.6 in CF.
                float score = target != null && WEIGHT_Area_Rank_BL_Data != null ? WEIGHT_Area_Rank_BL_Data.GetScore(target.area_rank_bl) : 0;
                score *= unity_score;
                str_log += "面积排名得分:" + score + " ";
                return score;
            }
            float GetScore_Child_Num(Room target, ref string str_log)
            {
                // child_num and brother_num below are keyed into range tables. In CF, WS, WSJ and
                // XG the last threshold of both tables is int.MaxValue.
                float score = target != null && WEIGHT_Child_Num_Data != null ? WEIGHT_Child_Num_Data.GetScore(target.child_num) : 0;
                score *= unity_score;
                str_log += "子房间数量得分:" + score + " ";
                return score;
            }
            float GetScore_Brother_Num(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Brother_Num_Data != null ? WEIGHT_Brother_Num_Data.GetScore(target.brother_num) : 0;
                score *= unity_score;
                str_log += "兄弟房间数量得分:" + score + " ";
                return score;
            }
            float GetScore_WinAllLen(Room target, ref string str_log)
            {
                // win_all_len_m is scored only by CF, WSJ and XG, because KCT and WS leave
                // WEIGHT_Win_All_Len_Data null.
                float score = target != null && WEIGHT_Win_All_Len_Data != null ? WEIGHT_Win_All_Len_Data.GetScore(target.win_all_len_m) : 0;
                score *= unity_score;
                str_log += "窗户总长度得分:" + score + " ";
                return score;
            }
            float GetScore_CheckHaveRuHuDoor(Room target, ref string str_log)
            {
                // From here on, every criterion keys a ScoreDataDic with one of the room's boolean
                // fields. The boolean that each subclass passes to that table's constructor
                // differs by room type.
                float score = target != null && WEIGHT_Ruhu_Door_Data != null ? WEIGHT_Ruhu_Door_Data.GetScore(target.b_have_ruhu) : 0;
                score *= unity_score;
                str_log += "有无入户门得分:" + score + " ";
                return score;
            }
            float GetScore_CheckHavePC(Room target, ref string str_log)
            {
                // WS passes true for this table, while CF, KCT, WSJ and XG pass false.
                float score = target != null && WEIGHT_PC_Data != null ? WEIGHT_PC_Data.GetScore(target.b_have_pc) : 0;
                score *= unity_score;
                str_log += "有无飘窗得分:" + score + " ";
                return score;
            }
            /// <summary>
            /// The model checks from here on score furniture flags on Room. Each one contributes
            /// only in the subclasses that create its table: Sofa, Chaji and TV appear only in KCT.
            /// </summary>
            float GetScore_CheckHaveModelSofa(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_Sofa_Data != null ? WEIGHT_Model_Sofa_Data.GetScore(target.b_have_model_sofa) : 0;
                score *= unity_score;
                str_log += "有无沙发得分:" + score + " ";
                return score;
            }
            float GetScore_CheckHaveModelChaji(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_Chaji_Data != null ? WEIGHT_Model_Chaji_Data.GetScore(target.b_have_model_chaji) : 0;
                score *= unity_score;
                str_log += "有无茶几得分:" + score + " ";
                return score;
            }
            float GetScore_CheckHaveModelTV(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_TV_Data != null ? WEIGHT_Model_TV_Data.GetScore(target.b_have_model_TV) : 0;
                score *= unity_score;
                str_log += "有无电视得分:" + score + " ";
                return score;
            }
            /// <summary>
            /// Bed, ShuZhuangTai and ChuangTouGui tables are created only by WS.
            /// </summary>
            float GetScore_CheckHaveModelBed(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_Bed_Data != null ? WEIGHT_Model_Bed_Data.GetScore(target.b_have_model_bed) : 0;
                score *= unity_score;
                str_log += "有无床得分:" + score + " ";
                return score;
            }
            float GetScore_CheckHaveModelShuZhuangTai(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_ShuZhuangTai_Data != null ? WEIGHT_Model_ShuZhuangTai_Data.GetScore(target.b_have_model_shuzhuangtai) : 0;
                score *= unity_score;
                str_log += "有无梳妆台得分:" + score + " ";
                return score;
            }
            float GetScore_CheckHaveModelChuangTouGui(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_ChuangTouGui_Data != null ? WEIGHT_Model_ChuangTouGui_Data.GetScore(target.b_have_model_chuangtougui) : 0;
                score *= unity_score;
                str_log += "有无床头柜得分:" + score + " ";
                return score;
            }
            /// <summary>
            /// ChuGui and ChuDian tables are created only by CF.
            /// </summary>
            float GetScore_CheckHaveModelChuGui(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_ChuGui_Data != null ? WEIGHT_Model_ChuGui_Data.GetScore(target.b_have_model_chugui) : 0;
                score *= unity_score;
                str_log += "有无橱柜得分:" + score + " ";
                return score;
            }
            float GetScore_CheckHaveModelChuDian(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_ChuDian_Data != null ? WEIGHT_Model_ChuDian_Data.GetScore(target.b_have_model_chudian) : 0;
                score *= unity_score;
                str_log += "有无厨电得分:" + score + " ";
                return score;
            }
            /// <summary>
            /// The WeiYu table is created only by WSJ, with weight 20.
            /// </summary>
            float GetScore_CheckHaveModelWeiYu(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_WeiYu_Data != null ? WEIGHT_Model_WeiYu_Data.GetScore(target.b_have_model_weiyu) : 0;
                score *= unity_score;
                str_log += "有无卫浴得分:" + score + " ";
                return score;
            }
            /// <summary>
            /// CanZhuo and CanYi tables are created only by KCT.
            /// </summary>
            float GetScore_CheckHaveModelCanZhuo(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_CanZhuo_Data != null ? WEIGHT_Model_CanZhuo_Data.GetScore(target.b_have_model_canzhuo) : 0;
                score *= unity_score;
                str_log += "有无餐桌得分:" + score + " ";
                return score;
            }
            float GetScore_CheckHaveModelCanYi(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_CanYi_Data != null ? WEIGHT_Model_CanYi_Data.GetScore(target.b_have_model_canyi) : 0;
                score *= unity_score;
                str_log += "有无餐椅得分:" + score + " ";
                return score;
            }
            float GetScore_CheckHaveModelShuZhuo(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_ShuZhuo_Data != null ? WEIGHT_Model_ShuZhuo_Data.GetScore(target.b_have_model_shuzhuo) : 0;
                score *= unity_score;
                str_log += "有无书桌得分:" + score + " ";
                return score;
            }
            float GetScore_CheckHaveModelShuYi(Room target, ref string str_log)
            {
                float score = target != null && WEIGHT_Model_ShuYi_Data != null ? WEIGHT_Model_ShuYi_Data.GetScore(target.b_have_model_shuzyi) : 0;
                score *= unity_score;
                str_log += "有无书椅得分:" + score + " ";
                return score;
            }
        }
    }
}
