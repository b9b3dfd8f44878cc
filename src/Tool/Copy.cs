/*
 * Deep-copies an object, or each element of a list, by round-tripping it through
 * ZalreRen.JsonHelper's ConvertJson and ConvertClass.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tool
{
    public class Copy
    {
        public static T CopyData<T>(T t)
        {
            if (t == null)
                return default(T);
            return ZalreRen.JsonHelper.ConvertClass<T>(ZalreRen.JsonHelper.ConvertJson<T>(t));
        }

        public static List<T> CopyData<T>(List<T> t)
        {
            List<T> list = new List<T>();
            // A null list gives an empty list, while a null single object gives default(T).
            if (t == null)
                return list;
            for (int i = 0; i < t.Count; i++)
            {
                T t2 = Copy.CopyData<T>(t[i]);
                list.Add(t2);
            }
            return list;
        }
    }
}
