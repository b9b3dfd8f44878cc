/*
 * Creates, caches and shows sub-view GameObjects keyed by SubUIName, keeping one instance per key.
 * Show hides every other cached view and the children of the requested one, then creates or reuses
 * that view's instance from Resources, parents it and hands its component of type T to the caller.
 * CloseAll runs the same hiding pass with the none key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace uisub
{
    public class UISubMng
    {
        /// <summary>
        /// One instance per key; an entry may hold a destroyed object, which CheckCreate replaces.
        /// </summary>
        private Dictionary<SubUIName, GameObject> dics;

        private UISubMng()
        {
            dics = new Dictionary<SubUIName, GameObject>();

        }
        /// <summary>
        /// The constructor is private, so instances come only from this method.
        /// </summary>
        public static UISubMng Create()
        {
            return new UISubMng();
        }

        private GameObject LoadUI(string path)
        {
            GameObject g = Resources.Load(path) as GameObject;
            return GameObject.Instantiate(g, Vector3.zero, Quaternion.Euler(Vector3.zero));
        }

        /// <summary>
        /// 检查创建子UI
        /// </summary>
        /// <param name="folder">"Tab"或者"Subs"</param>
        private GameObject CheckCreate(string folder, SubUIName name_key)
        {
            if (dics == null)
            {
                return null;
            }
            GameObject t_gameObject = null;
            // For example, folder "Subs" and a key named X load "Prefab/Subs/X".
            string path = string.Format("Prefab/{0}/{1}", folder, name_key.ToString());
            bool isExit = dics.ContainsKey(name_key);
            if (isExit)
            {
                t_gameObject = dics[name_key];
            }
            // Also true for a destroyed instance, because Unity objects compare equal to null once
            // destroyed; a fresh instance is loaded and overwrites the entry.
            if (t_gameObject == null)
            {
                t_gameObject = LoadUI(path);
                if (isExit)
                {
                    dics[name_key] = t_gameObject;
                }
                else
                {
                    dics.Add(name_key, t_gameObject);
                }
            }

            return t_gameObject;
        }
        private GameObject Find(SubUIName name_key)
        {
            if (dics == null)
            {
                return null;
            }
            if (!dics.ContainsKey(name_key))
            {
                return null;
            }
            return dics[name_key];
        }
        /// <summary>
        /// 关闭其他UI
        /// </summary>
        private void HideOther(SubUIName cur_name)
        {
            if (dics == null)
            {
                return;
            }
            foreach (var item in dics)
            {
                if (item.Value == null)
                {
                    continue;
                }

                UISubViewBase script_ts = null;
                // Other keys get Hide on their first UISubViewBase; the current key stays shown
                // and gets HideChilds on each of its UISubViewBase components.
                if (item.Key != cur_name)
                {
                    script_ts = item.Value.GetComponent<UISubViewBase>();
                    if (script_ts != null)
                    {
                        script_ts.Hide();  //隐藏其他的
                    }
                }
                else
                {
                    UISubViewBase[] script_arr_ts = item.Value.GetComponents<UISubViewBase>();
                    if (script_arr_ts != null)
                    {
                        for (int i = 0; i < script_arr_ts.Length; i++)
                        {
                            if (script_arr_ts[i] == null)
                            {
                                continue;
                            }
                            if (script_arr_ts[i] != null)
                            {
                                script_arr_ts[i].HideChilds();  //不隐藏自己，只是隐藏子
                            }
                        }
                    }
                }
            }
        }
        #region  操作自己的接口，对Show()里面做封装
        public void Show<T>(Transform parent, SubUIName name, Action<T> callback) where T : UISubViewBase
        {
            // Hiding runs before CheckCreate, so a newly created view is not part of the hiding
            // pass.
            HideOther(name);  //先隐藏其他的
            var go = CheckCreate("Subs", name);
            T t;
            t = default(T);
            if(go != null)
            {
                // Passing false keeps local coordinates under the parent, and the scale and
                // position are then reset.
                go.transform.SetParent(parent, false);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector2.zero;
                t = go.GetComponent<T>();
            }
            
            // callback receives null when no instance exists or when the instance has no T
            // component.
            if (callback != null)
            {
                callback(t);
            }
        }
        public void CloseAll()
        {
            // Every cached view whose key is not none gets Hide.
            HideOther(SubUIName.none);
        }
        #endregion
    }

}
