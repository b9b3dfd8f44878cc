/*
 * Hosts a list of material components and forwards its click and drag callbacks to the public
 * delegates. InitUI fills the list once from ConfigDataManger's dicMaterialInfo, and callbacks
 * that arrive before that setup finishes are dropped by the b_init_ok check.
 */
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CustomWallViewRightMaterail : MonoBehaviour
{
    [SerializeField] private ComponentListView self_listview;
    public Action<BelraDor.BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> ActionDragProductEnd;
    public Action<BasicComponent, ModelClass.ClassifyType,Vector3?> ActionClickProduct;
    private bool b_init_ok = false;

    private void OnDestroy()
    {
        ActionDragProductEnd = null;
        ActionClickProduct = null;
    }

    private bool b_first = true;
    public void InitUI()
    {
        // If ConfigDataManger.Instance is null, this returns with b_first still true, so a later
        // call retries the setup.
        if (b_first)
        {
            if (ConfigDataManger.Instance == null)
            {
                return;
            }
            b_init_ok = false;
            // Clicks are routed to AddComponent and drags to DragComponent; the third callback
            // slot is left null.
            self_listview.Init(ConfigDataManger.Instance.dicMaterialInfo, AddComponent,null, DragComponent);
            LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
            b_init_ok = true;
            b_first = false;
        }
    }
    private void DragComponent(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3,Vector3? size)
    {
        if (!b_init_ok) return;
        ActionDragProductEnd?.Invoke(arg1,arg2,arg3,size);
    }
    private void AddComponent(BelraDor.BasicComponent compontentConfig, ModelClass.ClassifyType classifyType,Vector3? size)
    {
        if (!b_init_ok) return;
        ActionClickProduct?.Invoke(compontentConfig, classifyType, size);
    }
}
