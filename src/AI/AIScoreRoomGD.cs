/*
 * Scorer that Get builds for e_ai_gd. It sets no weight tables, so unity_score becomes 0 and every
 * score for this type is 0.
 */
using UnityEngine;

namespace AI
{
    namespace House
    {
        public class AIScoreRoomGD : AIScoreRoom
        {
            public AIScoreRoomGD()
            {
                InitLable(AIRoomType.e_ai_gd);
            }
            override protected void InitData()
            {
            }
        }
    }
}
