/*
 * Places a light object according to its light type and records it in a list shared by every
 * RenderLightCtl. Init resets the local position, then zeroes the rotation for the 灯片 type or
 * points the 射灯 type along a direction; other types keep their rotation.
 */
using ZalreRen;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 渲染中灯光控制
/// </summary>
public class RenderLightCtl : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; Init adds each active light only once.
    /// </summary>
    public static List<RenderLightCtl> allRenderLight = new List<RenderLightCtl>();
    private LightData data;

    public void Init(LightData _data)
    {
        // An inactive object returns before it is registered or its data is stored.
        if (!transform.gameObject.activeSelf) return;
        if (!allRenderLight.Contains(this))
        {
            allRenderLight.Add(this);
        }
        data = _data;
        transform.localPosition = Vector3.zero;
        switch (data.type)
        {
            case ModelClass.LightZALRERENType.灯片:
                transform.localEulerAngles = Vector3.zero;
                break;
            case ModelClass.LightZALRERENType.射灯:
                // A 射灯 light aims along dirTran's forward axis, or straight down when dirTran is
                // missing.
                if (data.dirTran != null)
                {
                    transform.forward = data.dirTran.forward;
                }
                else
                {
                    transform.forward = Vector3.down;
                }
                break;
            case ModelClass.LightZALRERENType.环境灯:
                break;
            case ModelClass.LightZALRERENType.线性灯带:
                break;
            case ModelClass.LightZALRERENType.天光:
                break;
            default:
                break;
        }
    }
}
