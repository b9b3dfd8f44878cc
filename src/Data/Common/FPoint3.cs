/*
 * A serializable float 3D point that copies to and from Unity's Vector3 field by field.
 */
using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 浮点三维点
    /// </summary>
    [System.Serializable]
    public class FPoint3
    {
        public float x;
        public float y;
        public float z;

        public FPoint3() { }
        public FPoint3(Vector3 v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }

        public Vector3 ToVector3()
        {
            return new Vector3(x, y, z);
        }
    }
}
