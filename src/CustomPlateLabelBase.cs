/*
 * Virtual Draw, Check and Clear hooks, all empty here, that the manager calls on whichever view is
 * active.
 */
using OpenCVForUnity;
using UnityEngine;
using UnityEngine.UI;

/// <summary> Plateの番号入力処理ベース </summary>
public class CustomPlateLabelBase : GLBase
{
    public virtual void Draw()
    {

    }
    public virtual void Check()
    {
    }
    public virtual void Clear()
    {
    }
}
