/*
 * Finds the manager object that wraps a given wall or room info record within one layer's manager,
 * by scanning that layer's list from the start. Each lookup returns null when nothing matches or
 * when the layer or a list it needs is null.
 */
using UnityEngine;

namespace Mng
{
    public class Find
    {
        //Find mng by business data
        /// <summary>
        /// 根据墙体信息，找到内存数据集合管理类
        /// </summary>
        public static WallMng FindWallMngByWallInfo(HouseOneLayerMng mng, WallInfo _info)
        {
            if (mng == null)
            {
                return null;
            }
            if (mng.walls == null)
            {
                return null;
            }
            for (int i = 0; i < mng.walls.Count; i++)
            {
                WallMng mng_t = mng.walls[i];
                // Compares with ==, which is reference equality unless the info type overloads it,
                // so only a manager holding that same instance matches, and the first one found
                // wins.
                if (mng_t.info == _info)
                {
                    return mng_t;
                }
            }
            return null;
        }

        public static RoomMng FindRoomMngByRoomInfo(HouseOneLayerMng mng, RoomInfo _info)
        {
            if (mng == null)
            {
                return null;
            }
            // Room lookup also returns null when the walls list is null, even if the rooms list
            // exists.
            if (mng.walls == null || mng.rooms == null)
            {
                return null;
            }
            for (int i = 0; i < mng.rooms.Count; i++)
            {
                RoomMng mng_t = mng.rooms[i];
                if (mng_t.info == _info)
                {
                    return mng_t;
                }
            }
            return null;
        }
    }
}
