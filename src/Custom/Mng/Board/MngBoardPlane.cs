/*
 * Base for flat board faces. Subclasses set offset_pos_mm and forward, then call InitMesh with 2D
 * outline points. Those points are moved to final space and turned into 3D vertices at that depth
 * through the MngBoard ancestor.
 */
using Custom.Helper;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardPlane : MngMeshDataBoard
    {
        /// <summary>
        /// Depth of the face across the board thickness in millimetres, passed to every
        /// Vector2ToVector3 call.
        /// </summary>
        protected float offset_pos_mm;
        /// <summary>
        /// Face normal used to order the triangles; it must be set before InitMesh.
        /// </summary>
        protected Vector3 forward;





        /// <summary>
        /// The last untransformed outline passed to InitMesh.
        /// </summary>
        protected List<Vector2> vector2s_mm;

        public void InitMesh(List<Vector2> vector2s_mm, List<int> triangles, List<Vector2> uvs)
        {
            this.vector2s_mm = vector2s_mm;

            //先计算2d坐标
            List<Vector2> vector2s_mm_2 = DataPoint2ToLastPoint2MM(this.vector2s_mm);

            // Lifts the final-space points to 3D at offset_pos_mm; the result is null when there
            // is no board ancestor.
            List<Vector3> vector3s = Vector2ToVector3(vector2s_mm_2);

            //然后计算三角形像素
            HelperP2T.TakePlaneTrianglesSort(vector3s, forward, ref triangles);


            // TakePlaneTrianglesSort may reorder the triangles through its ref parameter before
            // they reach the base mesh.
            base.InitMesh(vector3s, triangles, uvs);
        }





        /// <summary>
        /// Unlike the conversions in MngMeshDataBoard, these return zero or null rather than the
        /// input when there is no MngBoard ancestor.
        /// </summary>
        public Vector2 Vector3ToVector2(Vector3 target)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return Vector2.zero;
            }

            return mng.Vector3ToVector2(target);
        }

        public List<Vector2> Vector3ToVector2(List<Vector3> target)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return null;
            }

            return mng.Vector3ToVector2(target);
        }

        public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return null;
            }

            return mng.Vector3ToVector2(target);
        }








        public Vector3 Vector2ToVector3(Vector2 target)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return Vector3.zero;
            }

            return mng.Vector2ToVector3(target, offset_pos_mm);
        }

        public List<Vector3> Vector2ToVector3(List<Vector2> target)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return null;
            }

            return mng.Vector2ToVector3(target, offset_pos_mm);
        }

        public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return null;
            }

            return mng.Vector2ToVector3(target, offset_pos_mm);
        }
    }

}
