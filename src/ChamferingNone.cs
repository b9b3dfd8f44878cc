/*
 * Leaves the corner sharp: its path is only the corner point, and it reads no parameters.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 折线铺贴中的普通直角拐角
/// </summary>
public class ChamferingNone : ChamferingBase
{
    protected override void TakePaths()
    {
        paths = new List<Vector2>() { point };
    }
}
