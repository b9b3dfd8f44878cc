/*
 * A property panel for 2D array items. Show stores the selected items. When shown, the single item
 * group is filled with the first item's hide flag, X and Y offsets, angle and zoom, or it stays
 * hidden when there is no usable item. Edits from the group go out through ActionChangeData,
 * except while b_init_ok is false during initialization.
 */
using GLDraw;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjInfoPlaneZhenLieItemView : ObjInfoBaseView
{
    [SerializeField] private UIEditorZhenLieItemGroup zhenlieitem_group;
    private List<IGLDrawObj2DZhenLieItem> data = null;

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        InitEvent();
    }

    protected override void OnShowDo()
    {
        base.OnShowDo();
        InitUI();
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();
        b_init_ok = false;
    }

    public void Show(List<IGLDrawObj2DZhenLieItem> data)
    {
        this.data = data;
        Show();
    }

    private void InitUI()
    {
        // b_init_ok is cleared so FunActionChangeData drops edits raised while the group is
        // re-filled, and it is set again afterwards.
        b_init_ok = false;
        InitUIZhengLieItemGroup();
        InitSize();
        b_init_ok = true;
    }

    private void InitUIZhengLieItemGroup()
    {
        // The group is hidden first, so an empty list or a null first item leaves it hidden.
        zhenlieitem_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0)
        {
            return;
        }

        // Only the first item's values are shown, even when several are selected.
        IGLDrawObj2DZhenLieItem type = data[0];
        if (type == null)
        {
            return;
        }

        zhenlieitem_group.gameObject.SetActive(true);
        zhenlieitem_group.Init(type.GetHide(), type.GetDposX(), type.GetDposY(), type.GetAngel(), type.GetZoom());
    }

    private void InitEvent()
    {
        zhenlieitem_group.ActionChangeData = FunActionChangeData;
    }


    private void FunActionChangeData(EditorActionType a, List<object> b)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(a, b);
    }
}
