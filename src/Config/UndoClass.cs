/*
 * Holds one undo snapshot: the components, catalogues, room scheme and scene data involved, plus a
 * DZGInfo for placement. DZGInfo stores size and position as rounded integers and rotation as
 * floats. Its Vector3 getters are excluded from JSON, so only the raw fields are saved.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Config
{
    public class UndoClass
    {

        public BelraDor.BasicComponent basic;
        public BelraDor.BasicComponent houseBasic;
        public Catalogue curCatalogue;
        public Catalogue curHouseCatalogue;
        public Scheme.RoomScheme roomScheme;
        public ModelClass.SceneData sceneData;
        public DZGInfo comData;

    }

    public class DZGInfo
    {
        public int zoomWidth;
        public int zoomHigh;
        public int zoomThick;

        public int localP_x;
        public int localP_y;
        public int localP_z;
        public float localR_x;
        public float localR_y;
        public float localR_z;

        /// <summary>
        /// Rounds each axis with Mathf.RoundToInt, so a size of (600.4, 2000, 18.6) is stored as
        /// 600, 2000 and 19, and the fractions are lost.
        /// </summary>
        public void SetSize(Vector3 size)
        {
            zoomWidth = Mathf.RoundToInt(size.x);
            zoomHigh = Mathf.RoundToInt(size.y);
            zoomThick = Mathf.RoundToInt(size.z);
        }
        public void SetPos(Vector3 pos)
        {
            localP_x = Mathf.RoundToInt(pos.x);
            localP_y = Mathf.RoundToInt(pos.y);
            localP_z = Mathf.RoundToInt(pos.z);
        }
        /// <summary>
        /// Keeps full float precision for rotation, unlike size and position.
        /// </summary>
        public void SetRot(Vector3 rot)
        {
            localR_x = rot.x;
            localR_y = rot.y;
            localR_z = rot.z;
        }
        [JsonIgnore]
        public Vector3 GetSize { get { return new Vector3(zoomWidth, zoomHigh, zoomThick); } }
        [JsonIgnore]
        public Vector3 GetPos { get { return new Vector3(localP_x, localP_y, localP_z); } }
        [JsonIgnore]
        public Vector3 GetRot { get { return new Vector3(localR_x, localR_y, localR_z); } }
    }
}
