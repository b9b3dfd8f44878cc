/*
 * Wraps a Unity Camera to convert between the program's world units and screen pixels. Every call
 * divides world values by 1000 before handing them to Unity and multiplies results by 1000, so
 * callers work in units a thousand times smaller than Unity's. The orthographic group maps a 2D
 * point (x, y) to Unity's (x, 0, y), with the 2D y on Unity's z axis, and drops screen depth. The
 * perspective group keeps all three components. The list overloads apply the single-point
 * conversion element by element in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraBase : MonoBehaviour
{
    /// <summary>
    /// Must be assigned in the inspector or through SetCamera before any conversion, because every
    /// method dereferences it without a null check.
    /// </summary>
    [SerializeField] protected Camera camera23D = null;

    /// <summary>
    /// 赋值 摄像机
    /// </summary>
    /// <param name="c"></param>
    public void SetCamera(Camera c)
    {
        camera23D = c;
    }

    //Perspective 主要用作3D视角
    //Orthographic 主要用作2D视角
    /// <summary>
    /// Y 坐标 代表高度
    /// 世界坐标转投影坐标 代表2D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public Vector2 WorldToScreenPoint_Orthographic(Vector2 vs)
    {
        // The 2D y becomes Unity's z with height 0, so for example (1500, 2000) projects the Unity
        // point (1.5, 0, 2.0).
        Vector3 vs3 = new Vector3(vs.x, 0, vs.y);
        return WorldToScreenPoint_Orthographic(vs3);
    }

    /// <summary>
    /// Y 坐标 代表高度
    /// 世界坐标转投影坐标 代表2D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public List<Vector2> WorldToScreenPoint_Orthographic(List<Vector2> vs)
    {
        List<Vector2> list = new List<Vector2>();
        // There is no null check on the list, or on inner lists in the nested overloads, so a null
        // input throws instead of returning null.
        for (int i = 0; i < vs.Count; i++)
        {
            Vector2 v = WorldToScreenPoint_Orthographic(vs[i]);
            list.Add(v);
        }
        return list;
    }

    /// <summary>
    /// Y 坐标 代表高度
    /// 世界坐标转投影坐标 代表2D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public List<List<Vector2>> WorldToScreenPoint_Orthographic(List<List<Vector2>> vs)
    {
        List<List<Vector2>> list = new List<List<Vector2>>();
        for (int i = 0; i < vs.Count; i++)
        {
            List<Vector2> l = WorldToScreenPoint_Orthographic(vs[i]);
            list.Add(l);
        }
        return list;
    }

    /// <summary>
    /// Y 坐标 代表高度
    /// 世界坐标转投影坐标 代表2D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public Vector2 WorldToScreenPoint_Orthographic(Vector3 vs)
    {
        Vector3 v = camera23D.WorldToScreenPoint(vs / 1000);
        // The screen z (depth) is discarded, leaving only the pixel position.
        return new Vector2(v.x, v.y);
    }

    /// <summary>
    /// Y 坐标 代表高度
    /// 世界坐标转投影坐标 代表2D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public List<Vector2> WorldToScreenPoint_Orthographic(List<Vector3> vs)
    {
        List<Vector2> list = new List<Vector2>();
        for (int i = 0; i < vs.Count; i++)
        {
            Vector2 v = WorldToScreenPoint_Orthographic(vs[i]);
            list.Add(v);
        }
        return list;
    }

    /// <summary>
    /// Y 坐标 代表高度
    /// 世界坐标转投影坐标 代表2D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public List<List<Vector2>> WorldToScreenPoint_Orthographic(List<List<Vector3>> vs)
    {
        List<List<Vector2>> list = new List<List<Vector2>>();
        for (int i = 0; i < vs.Count; i++)
        {
            List<Vector2> l = WorldToScreenPoint_Orthographic(vs[i]);
            list.Add(l);
        }
        return list;
    }

    //Perspective 主要用作3D视角
    //Orthographic 主要用作2D视角
    /// <summary>
    /// Y 坐标 代表高度
    /// 投影坐标转世界坐标 代表2D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public Vector2 ScreenToWorldPoint_Orthographic(Vector2 sp, float d = 0)
    {
        // d is Unity's distance from the camera, so the default 0 takes the point in the camera's
        // own plane. The Unity y is dropped and x and z are scaled and rounded to whole units, so
        // a Unity x of 1.2346 returns 1235.
        Vector3 v = camera23D.ScreenToWorldPoint(new Vector3(sp.x, sp.y, d));
        Vector2 v2 = new Vector2(v.x * 1000, v.z * 1000);
        v2 = new Vector2(Mathf.RoundToInt(v2.x), Mathf.RoundToInt(v2.y));
        return v2;
    }

    /// <summary>
    /// Y 坐标 代表高度
    /// 投影坐标转世界坐标 代表2D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public List<Vector2> ScreenToWorldPoint_Orthographic(List<Vector2> vs, float d = 0)
    {
        List<Vector2> list = new List<Vector2>();
        for (int i = 0; i < vs.Count; i++)
        {
            Vector2 v = ScreenToWorldPoint_Orthographic(vs[i], d);
            list.Add(v);
        }
        return list;
    }

    //Perspective 主要用作3D视角
    //Orthographic 主要用作2D视角
    /// <summary>
    /// Y代表宽度
    /// 投影坐标转世界坐标 代表3D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public Vector3 ScreenToWorldPoint_Perspective(Vector3 sp)
    {
        // sp.z is passed to Unity unscaled as a distance from the camera in Unity units, while the
        // returned point is scaled by 1000 and not rounded.
        return camera23D.ScreenToWorldPoint(sp) * 1000;
    }

    /// <summary>
    /// Y代表宽度
    /// 投影坐标转世界坐标 代表3D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public List<Vector3> ScreenToWorldPoint_Perspective(List<Vector3> vs)
    {
        List<Vector3> list = new List<Vector3>();
        for (int i = 0; i < vs.Count; i++)
        {
            Vector3 v = ScreenToWorldPoint_Perspective(vs[i]);
            list.Add(v);
        }
        return list;
    }

    //Perspective 主要用作3D视角
    //Orthographic 主要用作2D视角
    /// <summary>
    /// Y坐标 代表宽度
    /// 世界坐标转投影坐标 代表3D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    protected Vector3 WorldToScreenPoint_Perspective(Vector3 vs)
    {
        return camera23D.WorldToScreenPoint(vs / 1000);
    }

    /// <summary>
    /// Y坐标 代表宽度
    /// 世界坐标转投影坐标 代表3D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    protected List<Vector3> WorldToScreenPoint_Perspective(List<Vector3> vs)
    {
        List<Vector3> list = new List<Vector3>();
        for (int i = 0; i < vs.Count; i++)
        {
            Vector3 v = WorldToScreenPoint_Perspective(vs[i]);
            list.Add(v);
        }
        return list;
    }

    /// <summary>
    /// Y坐标 代表宽度
    /// 世界坐标转投影坐标 代表3D
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    protected List<List<Vector3>> WorldToScreenPoint_Perspective(List<List<Vector3>> vs)
    {
        List<List<Vector3>> list = new List<List<Vector3>>();
        for (int i = 0; i < vs.Count; i++)
        {
            List<Vector3> l = WorldToScreenPoint_Perspective(vs[i]);
            list.Add(l);
        }
        return list;
    }

    /// <summary>
    /// Y 坐标 代表高度
    /// 世界坐标(毫米)转投影坐标 代表相机空间(米)
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public Vector3 WorldMMToScreenPoint(Vector3 target_mm)
    {
        Vector3 screenPoint = camera23D.WorldToScreenPoint(target_mm / 1000f);
        // Depth is zeroed so only the pixel position is returned.
        screenPoint.z = 0;
        return screenPoint;
    }

    /// <summary>
    /// Y代表宽度
    /// 投影坐标转世界坐标 代表相机空间
    /// </summary>
    /// <param name="vs"></param>
    /// <returns></returns>
    public Vector3 ScreenToWorldPointMM(Vector3 target_sp)
    {
        // The incoming z is overwritten with 0, so any depth the caller passes is ignored.
        target_sp.z = 0;
        return camera23D.ScreenToWorldPoint(target_sp) * 1000f;
    }
}
