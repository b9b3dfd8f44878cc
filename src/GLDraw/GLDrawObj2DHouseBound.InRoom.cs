using UnityEngine;

namespace GLDraw
{
    public partial class GLDrawObj2DHouseBound
    {
        /// <summary>
        /// 所在房间: the room holding the box centre on the floor plan.
        /// </summary>
        public NewRoomMng GetInRoomInfo(NewHouseOneLayerMng mng, bool b_holes = true)
        {
            if (mng == null) return null;
            return mng.FindInRoomByPoint(c_mm, b_holes);
        }
    }
}
