/*
 * Static Unity helpers for five jobs: getting or adding components, delaying a callback inside a
 * coroutine, creating child objects under a parent, destroying objects or children, and converting
 * between decimal degrees and degree-minute-second text. The destroy helpers use deferred Destroy
 * while the application is playing and DestroyImmediate otherwise, because deferred destruction
 * does not run in the editor outside play mode. Before a deferred destroy, the object is detached
 * from its parent, so it leaves the hierarchy at once instead of at the end of the frame.
 */
using System.Collections;
using UnityEngine;

namespace ZalreRen
{
    public static class CommonToolkit
    {
        /// <summary>
        /// Get missing component
        /// </summary>
        /// <typeparam name="T"> Component name </typeparam>
        /// <param name="go"> obj </param>
        /// <returns></returns>
        public static T GetMissingComponent<T>(this GameObject go) where T : Component
        {
            // A component is added only when none of type T exists, so calling this again never
            // stacks duplicates.
            T comp = go.GetComponent<T>();
            if (comp == null)
            {
                comp = go.AddComponent<T>();
            }
            return comp;
        }

        /// <summary>
        /// Same as GetMissingComponent, also called on a component for its object.
        /// </summary>
        public static T AddMissingComponent<T>(this GameObject go) where T : Component => go.GetMissingComponent<T>();
        /// <summary>
        /// This overload works on the GameObject that owns the component, not on the component
        /// itself.
        /// </summary>
        public static T AddMissingComponent<T>(this Component c) where T : Component => c.gameObject.GetMissingComponent<T>();


        /// <summary>
        /// 延时执行  委托和函数
        /// </summary>
        /// <param name="delay"> 延时秒数  </param>
        /// <param name="callback"> 执行的委托 </param>
        /// <returns></returns>
        public static IEnumerator DelayCallback(float delay, System.Action callback)
        {
            // This must run through StartCoroutine. WaitForSeconds uses scaled time, so the
            // callback never fires while Time.timeScale is 0.
            yield return new WaitForSeconds(delay);
            // A null callback throws only here, after the whole delay has passed.
            callback();
        }

        /// <summary>
        /// 创建一个节点
        /// </summary>
        /// <param name="parent"> 父节点 </param>
        /// <returns></returns>
        public static GameObject AddChild(GameObject parent)
        {
            // With no parent, the new object stays at the scene root and keeps the default layer.
            GameObject go = new GameObject();
            if (parent != null)
            {
                Transform t = go.transform;
                // Setting parent keeps the world position. Local position, rotation and scale are
                // then reset so the child sits at the parent's origin, and the child copies the
                // parent's layer.
                t.parent = parent.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }
            return go;
        }
        /// <summary>
        /// 添加子节点
        /// </summary>
        /// <param name="parent">父节点</param>
        /// <param name="prefab"> 添加的预制体 </param>
        /// <returns></returns>
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            // The clone's own transform values are overwritten by the reset below whenever a
            // parent is given.
            GameObject go = GameObject.Instantiate(prefab);
            if (go != null && parent != null)
            {
                Transform t = go.transform;
                t.parent = parent.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }
            return go;
        }

        /// <summary>
        /// 摧毁对象及其子对象
        /// </summary>
        /// <param name="obj"> 摧毁对象  Object</param>
        public static void Destroy(Object obj)
        {
            // Unity's bool test is false both for null and for objects that are already destroyed,
            // so both cases are skipped.
            if (obj)
            {
                // A Transform cannot be destroyed by itself, so its whole GameObject is destroyed
                // instead.
                if (obj is Transform)
                {
                    var t = obj as Transform;
                    var go = t.gameObject;
                    if (Application.isPlaying)
                    {
                        t.parent = null;
                        Object.Destroy(go);
                    }
                    else
                    {
                        Object.DestroyImmediate(go);
                    }
                }
                else if (obj is GameObject)
                {
                    var go = obj as GameObject;
                    var t = go.transform;
                    if (Application.isPlaying)
                    {
                        t.parent = null;
                        Object.Destroy(go);
                    }
                    else
                    {
                        Object.DestroyImmediate(go);
                    }
                }
                else
                {
                    // Components and other objects that are not GameObjects are destroyed
                    // directly, without any detaching.
                    if (Application.isPlaying)
                    {
                        Object.Destroy(obj);
                    }
                    else
                    {
                        Object.DestroyImmediate(obj);
                    }
                }
            }
        }

        /// <summary>
        /// 销毁对象的子对象
        /// </summary>
        /// <param name="t"> 对象 </param>
        public static void DestroyChildren(this Transform t)
        {
            var isPlaying = Application.isPlaying;
            // Each pass takes child 0. DestroyImmediate removes that child at once, and in play
            // mode setting parent to null removes it from this transform. Either way childCount
            // drops every pass, so the loop ends.
            while (t.childCount != 0)
            {
                var child = t.GetChild(0);
                if (isPlaying)
                {
                    child.parent = null;
                    Object.Destroy(child.gameObject);
                }
                else
                {
                    Object.DestroyImmediate(child.gameObject);
                }
            }
        }

        /// <summary>
        /// 将十进制度数转换为度分秒格式
        /// </summary>
        public static string ConvertDigitalToDegrees(double digitalDegree)
        {
            // Each part is truncated, not rounded. For example, 12.75 gives du 12, fen 45.0, fen1
            // 45 and miao 0, which becomes "12°45′0″".
            var du = (int)digitalDegree;
            var fen = (digitalDegree - du) * 60;
            var fen1 = (int)fen;
            var miao = (int)((fen - fen1) * 60);
            return du.ToString() + "°" + fen1.ToString() + "′" + miao.ToString() + "″";
        }

        /// <summary>
        /// 将度分秒格式的度数转换为十进制度数
        /// </summary>
        public static double ConvertDegreesToDigital(string degrees)
        {
            double pos = 0;
            // Parsing stops at the first marker that is missing and returns the sum so far. Text
            // without ° returns 0. "12°45′30″" gives 12 + 45/60 + 30/3600 ≈ 12.7583.
            int i = degrees.IndexOf('°');
            if (i < 0)
            {
                return pos;
            }

            string s = degrees.Substring(0, i);
            pos += System.Convert.ToDouble(s);
            int j = degrees.IndexOf('′');
            if (j < 0)
            {
                return pos;
            }

            string m = degrees.Substring(i + 1, j - i - 1);
            pos += System.Convert.ToDouble(m) / 60;
            int k = degrees.IndexOf('″');
            if (k < 0)
            {
                return pos;
            }

            string s1 = degrees.Substring(j + 1, k - j - 1);
            pos += System.Convert.ToDouble(s1) / 3600;
            return pos;
        }
    }
}
