/*
 * Extension methods on Transform that collect the first Renderer, or the first MonoBehaviour of a
 * given type, from the transform and its active descendants, keeping only those whose enabled flag
 * matches the requested value.
 */
using UnityEngine;
using System.Collections.Generic;



/// <summary>
///  组件拓展方法
/// </summary>
public static class ComponentExtend {
    /// <summary>
    ///  获取当前Transform下所有指定为状态的Render组件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="enabled">是否为激活状态</param>
    /// <returns></returns>
    public static Renderer[] GetComponentsInChildrenByRenderer( this Transform  go ,bool enabled = true ) {
        // Passing false skips transforms on inactive GameObjects, and the root itself is included.
        // Only the first Renderer on each transform is checked, and an empty array comes back when
        // nothing matches.
        Transform[] allChildren = go.GetComponentsInChildren<Transform>(false);
        List<Renderer> renderers = new List<Renderer>();
        foreach(Transform child in allChildren) {
            Renderer renderer = child.GetComponent<Renderer>();
            if( renderer != null && renderer.enabled == enabled) {
                renderers.Add(renderer);
            }
        }
        return renderers.ToArray();
    }
    /// <summary>
    /// 获取当前Transform下所有指定为状态的组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <param name="enabled"></param>
    public static T[] GetComponentsInChildrenByBehaviour<T>( this Transform go , bool enabled = true ) where T : MonoBehaviour {
        // Same walk as above. Passing enabled = false returns only disabled components, not all of
        // them.
        Transform[] allChildren = go.GetComponentsInChildren<Transform>(false);
        List<T> ts = new List<T>();
        foreach( Transform child in allChildren ) {
            T t =child.GetComponent<T>();
            if( t != null && t.enabled == enabled ) {
                ts.Add( t );
            }
        }
        return ts.ToArray();
    }
}
