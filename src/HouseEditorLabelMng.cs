/*
 * Adds the house-specific 2D, 3D and MY label components to this object, initialises each one with
 * the same label parent, and routes their data-change and model-change callbacks into this
 * manager's own events.
 */
using BelraDor;
using GLDraw;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using CustomCombination;


public class HouseEditorLabelMng : EditorLabelMng
{
    protected override void InitControls(Transform label_parent)
    {
        lable2d = gameObject.AddComponent<HouseEditorLabel2D>();
        lable3d = gameObject.AddComponent<HouseEditorLabel3D>();
        lablemy = gameObject.AddComponent<HouseEditorLabelMY>();

        lable2d.Init(this, label_parent);
        lable3d.Init(this, label_parent);
        lablemy.Init(this, label_parent);

        // Each lambda reads the manager's event when it is called, so handlers subscribed after
        // InitControls still receive the forwarded calls.
        lable2d.OnActionChangeCustomData = () => { OnActionChangeCustomData?.Invoke(); };
        lable2d.OnActionChangeModel = () => { OnActionChangeModel?.Invoke(); };
        lable3d.OnActionChangeCustomData = () => { OnActionChangeCustomData?.Invoke(); };
        lable3d.OnActionChangeModel = () => { OnActionChangeModel?.Invoke(); };
        lablemy.OnActionChangeCustomData = () => { OnActionChangeCustomData?.Invoke(); };
        lablemy.OnActionChangeModel = () => { OnActionChangeModel?.Invoke(); };
    }
}
