/*
 * Shows the model light settings view inside tran_parent, creating its UISubMng on first use and
 * reusing it on every later Init. Inside the Show callback, the view's changes are re-raised
 * through ActionChangeData. Closing the view sends e_model_light_bool with a single false element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEditorLeftModelLightInfo : MonoBehaviour
{
    public Action<EditorActionType, List<object>> ActionChangeData;

    [SerializeField] Transform tran_parent;
    EditorControlMng con;
    uisub.UISubMng uimng;
    private void Awake()
    {
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    public void Init(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    void InitUI()
    {
        InitUIModelLight();
    }

    void InitUIModelLight()
    {
        if (uimng == null)
        {
            uimng = uisub.UISubMng.Create();
        }
        uimng.Show<UILightSetView>(tran_parent, uisub.SubUIName.UILightSetView, (UILightSetView t) =>
        {
            var ui = t;
            if (ui != null)
            {
                ui.ActionChangeData = (EditorActionType a, List<object> b) =>
                {
                    ActionChangeData?.Invoke(a, b);
                };
                ui.ActionClose = () =>
                {
                    ActionChangeData?.Invoke(EditorActionType.e_model_light_bool, new List<object>() { false });
                };
                // Four empty lists are passed by ref for con.FindModelLights to fill, and the view
                // receives whatever the variables hold afterwards. With con null, the view still
                // initializes, with four empty lists.
                List<LightData> ld = new List<LightData>();
                List<LightData> lds = new List<LightData>();
                List<LightData> ruyero = new List<LightData>();
                List<LightEffectBase> effect_list = new List<LightEffectBase>();
                con?.FindModelLights(ref ld, ref lds, ref ruyero, ref effect_list);
                ui.Init(ld, lds, ruyero, effect_list);
            }
        });
    }
}
