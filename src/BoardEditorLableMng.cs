/*
 * Builds the 2D label on this game object and relays its change events outward.
 */
using UnityEngine;

public class BoardEditorLableMng : EditorLabelMng
{
    protected override void InitControls(Transform label_parent)
    {
        lable2d = gameObject.AddComponent<BoardEditorLable2D>();
        lable2d.Init(this, label_parent);
        // The lambdas look up the manager's handlers when invoked, so subscribers added later are
        // still reached.
        lable2d.OnActionChangeCustomData = () => { OnActionChangeCustomData?.Invoke(); };
        lable2d.OnActionChangeModel = () => { OnActionChangeModel?.Invoke(); };
    }
}
