/*
 * Holds one extra animation entry: its AniOtherType, its start and end times as floats, and the
 * list of GameObjects it acts on, all filled by the constructor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VideoRecord
{
    /// <summary>
    /// 记录其他动画信息
    /// </summary>
    public class AniOther
    {
        public AniOtherType type;

        public float start_time;
        public float end_time;
        
        //标记参与的单体模型
        public List<GameObject> target;

        public AniOther(AniOtherType type, float start_time, float end_time, List<GameObject> target)
        {
            this.type = type;
            this.start_time = start_time;
            this.end_time = end_time;
            this.target = target;
        }
    }
}
