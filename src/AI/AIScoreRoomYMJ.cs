/*
 * Scorer that Get builds for e_ai_ymj. It sets no weight tables, so unity_score becomes 0 and
 * every score for this type is 0.
 */
using UnityEngine;

namespace AI
{
    namespace House
    {
        public class AIScoreRoomYMJ : AIScoreRoom
        {
            public AIScoreRoomYMJ()
            {
                InitLable(AIRoomType.e_ai_ymj);
            }
            override protected void InitData()
            {
            }
        }
    }
}
