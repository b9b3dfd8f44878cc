/*
 * Single DataMeshBase slot for a mesh manager, where GetDataRef returns null when the cast type
 * does not match.
 */
using UnityEngine;
using Custom.Data;

namespace Custom.Mng
{
    //有data的单个物体的管理基类
    public class MngMeshData : MngMeshBase
    {
        private DataMeshBase data;
        public void SetDataRef(DataMeshBase data)
        {
            this.data = data;
        }
        public T GetDataRef<T>() where T : DataMeshBase
        {
            return data as T;
        }
    }
}
