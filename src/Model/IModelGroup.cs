/*
 * Geometry of a model group: direction vectors, centre and eight corner points, extents along
 * three axes, a top polygon, and 3D points. Also type checks, membership of a GameObject, collider
 * toggling and a distance range.
 */
using ModelClass;
using System.Collections.Generic;
using UnityEngine;

namespace Model
{
    public interface IModelGroup
    {
        Vector3 GetForward();
        Vector3 GetUp();
        Vector3 GetRight();
        Vector3 GetCenterM();
        Vector3 GetLeftBackDownM();
        Vector3 GetLeftForwardDownM();
        Vector3 GetRightForwardDownM();
        Vector3 GetRightBackDownM();
        Vector3 GetLeftBackUpM();
        Vector3 GetLeftForwardUpM();
        Vector3 GetRightForwardUpM();
        Vector3 GetRightBackUpM() ;
        float GetLeftRightDisM() ;
        float GetUpDownDisM() ;
        float GetForwardBackDisM() ;
        void SetColliderEnable(bool b);
        /// <summary>
        /// The suffixes differ: this returns MM-suffixed 2D points, while GetPoints3M returns
        /// M-suffixed 3D points, matching the other M getters.
        /// </summary>
        List<Vector2> GetTopPolygon2MM();
        List<Vector3> GetPoints3M();
        bool CheckIsDZG();
        bool CheckIsLuoDi();
        bool CheckIsChuangLian();
        bool CheckIsShiPin();
        bool CheckBelong(GameObject g);
        /// <summary>
        /// Writes the result into the caller's min and max through ref, not through a return value.
        /// </summary>
        void GetMinMaxDisM(Vector3 point_m, ref float min, ref float max);
        ModelGroup GetModelGroup();
        long GetFirstModelID();
    }
}
