/*
 * 3D control for the up/down manager; after base Init, it stores the manager cast with as.
 */
using DG.Tweening;
using UnityEngine;

public class PlaneEditorControlUpDown3D : PlaneEditorControl3D
{
    private PlaneEditorControlUpDownMng controlmng { get; set; }

    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        this.controlmng = p as PlaneEditorControlUpDownMng;
    }
}
