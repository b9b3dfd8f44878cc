/*
 * Draw override for the 3D view; it reads drawController's 2D-control active flag and returns.
 */
using ClipperLib;
using UnityEngine;

public class CustomWallLable3D : CustomWallLableBase
{
    [SerializeField]
    private CustomWallController drawController;
    public override void Draw()
    {
        if (drawController.control2d.b_active == false) return;
    }
}
