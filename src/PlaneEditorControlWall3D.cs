/*
 * 3D control for the wall manager; after base Init, it stores the manager cast with as.
 */
using DG.Tweening;
using UnityEngine;

public class PlaneEditorControlWall3D : PlaneEditorControl3D
{
    private PlaneEditorControlWallMng controlmng { get; set; }

    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        this.controlmng = p as PlaneEditorControlWallMng;
    }
}
