/*
 * Base for meshes built along paths. Each InitMesh overload gets vertices, triangles and UVs from
 * HelperPathMesh.GetMeshData, using forward, the tiling length and width, and GetRoatate(), and
 * then passes them to the base mesh. Subclasses must set forward before building.
 */
using Custom.Helper;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Mng.Board
{
    /// <summary>
    /// 沿线段偏移的数据
    /// </summary>
    public class MngMeshDataBoardPath : MngMeshDataBoard
    {
        /// <summary>
        /// Separate from MngBoardPlane.forward; every InitMesh overload here reads it.
        /// </summary>
        protected Vector3 forward;



        public Vector3 GetForward()
        {
            return forward;
        }



        protected void InitMesh(List<List<Vector3>> _paths, List<List<Vector2>> _jiemians, List<List<Vector2>> fk_jiemians)
        {

            List<Vector3> vector3s = new List<Vector3>();
            List<int> triangles = new List<int>();
            List<Vector2> uvs = new List<Vector2>();
            HelperPathMesh.GetMeshData(_paths, _jiemians, fk_jiemians, forward, ref vector3s, ref triangles, ref uvs, length, width, GetRoatate());

            base.InitMesh(vector3s, triangles, uvs);
        }




        /// <summary>
        /// Single-path overload taking one prve vector and one next vector; the overload below
        /// takes a list of each for several paths.
        /// </summary>
        protected void InitMesh(List<Vector3> _paths, List<List<Vector2>> _jiemians, List<List<Vector2>> fk_jiemians, Vector3 prve, Vector3 next)
        {

            List<Vector3> vector3s = new List<Vector3>();
            List<int> triangles = new List<int>();
            List<Vector2> uvs = new List<Vector2>();
            HelperPathMesh.GetMeshData(_paths, _jiemians, fk_jiemians, forward, prve, next, ref vector3s, ref triangles, ref uvs, length, width, GetRoatate());


            base.InitMesh(vector3s, triangles, uvs);
        }



        protected void InitMesh(List<List<Vector3>> _paths, List<List<Vector2>> _jiemians, List<List<Vector2>> fk_jiemians, List<Vector3> prve, List<Vector3> next)
        {

            List<Vector3> vector3s = new List<Vector3>();
            List<int> triangles = new List<int>();
            List<Vector2> uvs = new List<Vector2>();
            HelperPathMesh.GetMeshData(_paths, _jiemians, fk_jiemians, forward, prve, next, ref vector3s, ref triangles, ref uvs, length, width, GetRoatate());


            base.InitMesh(vector3s, triangles, uvs);
        }
    }
}
