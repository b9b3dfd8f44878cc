/*
 * Holds one DataBase reference for a manager, and GetDataRef casts it with as, giving null when
 * the type differs.
 */
using UnityEngine;
using Custom.Data;

namespace Custom.Mng
{
    //有data的单个物体的管理基类
    public class MngDataBase : MngBase
    {
        private DataBase data;
        public void SetDataRef(DataBase data)
        {
            this.data = data;
        }
        public T GetDataRef<T>()where T:DataBase
        {
            return data as T;
        }
    }
}
