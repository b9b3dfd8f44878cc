/*
 * 3D control for the straight manager; Init runs the base setup, then stores the manager as
 * PlaneEditorControlStraightMng.
 */
using DG.Tweening;
using UnityEngine;

public class PlaneEditorControlStraight3D : PlaneEditorControl3D
{
    private PlaneEditorControlStraightMng controlmng { get; set; }

    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        this.controlmng = p as PlaneEditorControlStraightMng;
    }
}
