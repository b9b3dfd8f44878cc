/*
 * Adds the 2D and 3D spell plate label components to this object, initialises both with the shared
 * label parent, and forwards their custom-data and model change events to this manager's own
 * events.
 */
using UnityEngine;


public class SpellPlateEditorLabelMng: EditorLabelMng
{
    protected override void InitControls(Transform label_parent)
    {
        lable2d = gameObject.AddComponent<SpellPlateEditorLabel2D>();
        lable3d = gameObject.AddComponent<SpellPlateEditorLabel3D>();
        lable2d.Init(this,label_parent);
        lable3d.Init(this,label_parent);

        //----------------添加动作
        lable2d.OnActionChangeCustomData = () => { OnActionChangeCustomData?.Invoke(); };
        lable2d.OnActionChangeModel = () => { OnActionChangeModel?.Invoke(); };

        lable3d.OnActionChangeCustomData = () => { OnActionChangeCustomData?.Invoke(); };
        lable3d.OnActionChangeModel = () => { OnActionChangeModel?.Invoke(); };
    }
    
}
