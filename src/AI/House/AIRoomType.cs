/*
 * Numbers the room kinds that AI rules tell apart; the values agree with RoomLableType only up to
 * 4.
 */
using AI.Config;

namespace AI.House
{
    public enum AIRoomType
    {
        e_ai_other = 0,
        e_ai_xg = 1,
        e_ai_kct = 2,
        e_ai_kt = 3,
        e_ai_ct = 4,
        e_ai_ws = 5,
        e_ai_cf = 6,
        e_ai_wsj = 7,
        e_ai_yt = 8,
        e_ai_ymj = 9,
        e_ai_sf = 10,
        e_ai_gd = 11,

    }

}
