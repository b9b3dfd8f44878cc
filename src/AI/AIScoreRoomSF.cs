/*
 * Scorer that Get builds for e_ai_sf. It sets no weight tables, so unity_score becomes 0 and every
 * score for this type is 0.
 */
using UnityEngine;

namespace AI
{
    namespace House
    {
        public class AIScoreRoomSF : AIScoreRoom
        {
            public AIScoreRoomSF()
            {
                InitLable(AIRoomType.e_ai_sf);
            }
            override protected void InitData()
            {
            }
        }
    }
}
