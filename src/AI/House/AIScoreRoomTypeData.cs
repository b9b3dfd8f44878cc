/*
 * Scoring rules that turn one measured value into points scaled by a weight. ScoreDataDic awards
 * its whole weight on an exact match with a stored value. ScoreDataDicRang maps a number through a
 * piecewise-linear curve given as break points and score ratios.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI.House
{
    public class ScoreDataBase
    {
        /// <summary>
        /// 权重
        /// </summary>
        public float weight { get; protected set; }
    }
    /// <summary>
    /// 简单的相同就加分的
    /// </summary>
    public class ScoreDataDic:ScoreDataBase
    {
        public object value;
        public ScoreDataDic(float weight, object v)
        {
            this.weight = weight;
            value = v;
        }
        /// <summary>
        /// Uses object.Equals, so boxed values compare by value: a stored false matches a passed
        /// false, but an int 1 does not match a float 1.
        /// </summary>
        public float GetScore(object v)
        {
            if (value == null) {
                return 0f;
            }
            if (object.Equals(v, value)) {
                return weight;
            }
            else {
                return 0f;
            }
        }
    }
    /// <summary>
    /// 范围的区间加分数，超出所有区间时为0分
    /// </summary>
    public class ScoreDataDicRang:ScoreDataBase
    {
        public List<float> values;
        public List<float> score_bls;
        public ScoreDataDicRang(float weight, List<float> v,List<float> score_bl)
        {
            this.weight = weight;
            values = v;
            score_bls = score_bl;
        }
        ~ScoreDataDicRang()
        {
            if (values != null) {
                values.Clear();
                values = null;
            }
            if (score_bls != null) {
                score_bls.Clear();
                score_bls = null;
            }
        }
        /// <summary>
        /// Returns 0 when either list is empty or their lengths differ, and reads the break points
        /// as ascending. With values {0,3,10,20}, ratios {0,0.5,1,0.5} and weight 20, v=6.5 lies in
        /// 3..10 at position 0.5, which gives a ratio of 0.5+0.5*0.5=0.75 and a score of 15. With
        /// the same lists, v=20 gives 10, and anything below 0 or above 20 gives 0. A single break
        /// point always gives 0.
        /// </summary>
        public float GetScore(float v)
        {
            if (values == null || values.Count == 0) {
                return 0f;
            }
            if (score_bls == null || score_bls.Count == 0) {
                return 0f;
            }
            if (values.Count != score_bls.Count) {
                return 0f;
            }
            // Exact hits on break points are tested first, except the last point, which is reached
            // through the interpolation loop instead.
            for (int i = 0; i < values.Count-1; i++) {
                float v_min = values[i];
                if (v == v_min) {
                    return this.weight * score_bls[i];
                }
            }
            if(values.Count >= 2) {
                for (int i = 0; i < values.Count - 1; i++) {
                    float v_min = values[i];
                    float v_max = values[i+1];
                    if (v >= v_min && v<=v_max) {
                        // 获取对应的分数比例
                        float bl_min = score_bls[i];
                        float bl_max = score_bls[i+1];
                        // 计算区间长度
                        float deltaBl = v_max - v_min;
                        if (deltaBl == 0f) {
                            return this.weight * bl_min;
                        }
                        // 计算对应值在区间上的百分比位置
                        float ratio = (v - v_min) / deltaBl;
                        float deltaRatio = bl_max - bl_min;
                        // 计算插值后的分数比例
                        float scoreRatio = bl_min + ratio * deltaRatio;
                        return this.weight * scoreRatio;
                    }
                }
            }
            return 0f;
        }
    }
}
