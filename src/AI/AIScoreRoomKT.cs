/*
 * Scorer that Get builds for e_ai_kt. It records a label via InitLable but sets no weight tables,
 * so unity_score becomes 0 and every score for this type is 0.
 */
using UnityEngine;

namespace AI
{
    namespace House
    {
        public class AIScoreRoomKT : AIScoreRoom
        {
            public AIScoreRoomKT()
            {
                InitLable(AIRoomType.e_ai_ct);
            }
            override protected void InitData()
            {
            }
        }
    }
}
