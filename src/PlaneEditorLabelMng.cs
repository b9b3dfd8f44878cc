/*
 * Adds or reuses the plane 2D and 3D label components on this object, initializes both under one
 * parent, and forwards their change callbacks to this manager's own callbacks.
 */
using ZalreRen;
using UnityEngine;

public class PlaneEditorLabelMng : EditorLabelMng
{
    protected override void InitControls(Transform label_parent)
    {
        lable2d = UITools.AddMissingComponent<PlaneEditorLabel2D>(gameObject);
        lable3d = UITools.AddMissingComponent<PlaneEditorLabel3D>(gameObject);

        lable2d.Init(this, label_parent);
        lable3d.Init(this, label_parent);

        // The null-conditional invoke skips forwarding while the manager's callback is unset.
        lable2d.OnActionChangeCustomData = () => { OnActionChangeCustomData?.Invoke(); };
        lable2d.OnActionChangeModel = () => { OnActionChangeModel?.Invoke(); };

        lable3d.OnActionChangeCustomData = () => { OnActionChangeCustomData?.Invoke(); };
        lable3d.OnActionChangeModel = () => { OnActionChangeModel?.Invoke(); };
    }

}
