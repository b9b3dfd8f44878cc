/*
 * Scorer that Get builds for e_ai_ct. It sets no weight tables, so unity_score becomes 0 and every
 * score for this type is 0.
 */
using UnityEngine;

namespace AI
{
    namespace House
    {
        public class AIScoreRoomCT : AIScoreRoom
        {
            public AIScoreRoomCT()
            {
                InitLable(AIRoomType.e_ai_ct);
            }
            override protected void InitData()
            {
            }
        }
    }
}
