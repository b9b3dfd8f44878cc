using System.Collections.Generic;
using UnityEngine;

namespace ZalreRen
{
    /// <summary>
    /// UI 工具: 销毁列表/字典里生成的子项, 补齐组件, 向上查找组件。
    /// </summary>
    public class UITools
    {
        /// <summary>
        /// Adds T to the object unless it already has one.
        /// </summary>
        public static T AddMissingComponent<T>(GameObject go) where T : Component
        {
            return go.GetMissingComponent<T>();
        }
        public static T AddMissingComponent<T>(Component c) where T : Component => c.gameObject.GetMissingComponent<T>();

        /// <summary>
        /// 销毁列表中的所有对象并清空列表; a null list comes back empty, ready for new items.
        /// </summary>
        public static void DestroyList<T>(ref List<T> list) where T : Object
        {
            if (list == null)
            {
                list = new List<T>();
                return;
            }
            foreach (var item in list)
            {
                DestroyItem(item);
            }
            list.Clear();
        }

        /// <summary>
        /// 销毁字典中的所有对象并清空字典。
        /// </summary>
        public static void DestroyDic<T>(ref Dictionary<int, T> dic) where T : Object
        {
            if (dic == null)
            {
                dic = new Dictionary<int, T>();
                return;
            }
            foreach (var item in dic.Values)
            {
                DestroyItem(item);
            }
            dic.Clear();
        }

        public static void DestroyDic<T>(ref Dictionary<string, T> dic) where T : Object
        {
            if (dic == null)
            {
                dic = new Dictionary<string, T>();
                return;
            }
            foreach (var item in dic.Values)
            {
                DestroyItem(item);
            }
            dic.Clear();
        }

        /// <summary>
        /// 销毁对象的所有子对象。
        /// </summary>
        public static void DestroyChildren(Transform t)
        {
            if (t != null)
            {
                t.DestroyChildren();
            }
        }

        /// <summary>
        /// 从自身开始向上查找组件。
        /// </summary>
        public static T GetComponentForParent<T>(Transform t) where T : Component
        {
            while (t != null)
            {
                T comp = t.GetComponent<T>();
                if (comp != null)
                {
                    return comp;
                }
                t = t.parent;
            }
            return null;
        }

        /// <summary>
        /// A component goes with its whole object, as items made for a list are objects of their own.
        /// </summary>
        static void DestroyItem(Object obj)
        {
            if (obj is Component comp)
            {
                if (comp != null)
                {
                    CommonToolkit.Destroy(comp.gameObject);
                }
            }
            else
            {
                CommonToolkit.Destroy(obj);
            }
        }
    }
}

/// <summary>
/// The same tools under the global name that files outside ZalreRen use.
/// </summary>
public class UITools : ZalreRen.UITools
{
}
