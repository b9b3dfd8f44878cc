/*
 * Connects a ModelArrayWindow to a selection that can be arrayed. Show stores the target, takes
 * its current transform lists and wires the window's confirm, live-change and cancel callbacks,
 * then shows the window with the target's zoom sizes and model count. b_is_ok lets only one array
 * request run at a time: requests that arrive while one is running are dropped until its
 * completion callback sets the flag back.
 */
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

//阵列
public class ObjInfo_ZhenLieWindowModel : UISubViewBase, IPointerClickHandler
{
    public System.Action ActionOnChangeModelZhenLie;

    #region
    [SerializeField]
    private ModelArrayWindow modelArrayWindow;
    #endregion

    private bool b_is_ok = true;

    private GLDraw.IGLDrawObjChooseInfoModel data;


    public void Show(GLDraw.IGLDrawObjChooseInfoModel data)
    {
        this.data = data;
        InitUI();
        Show();
    }









    public override void Hide()
    {
        // Hide deactivates the inner window and clears the change callback, so the callback has to
        // be set again for each Show.
        modelArrayWindow.gameObject.SetActive(false);
        base.Hide();
        this.ActionOnChangeModelZhenLie = null;
    }

    private void InitUI()
    {
        if (data == null)
        {
            return;
        }
        // The current position, rotation and scale lists are filled by reference and passed to the
        // window's Show. The cancel callback later applies whatever lists the window hands back.
        List<Vector3> list_p = null, list_e = null, list_s = null;
        data.GetCurentTransformInfo(ref list_p, ref list_e, ref list_s);

        modelArrayWindow.ActionRectArray = (cur_mirror, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur) =>
        {
            if (b_is_ok)
            {
                b_is_ok = false;
                // The callback is copied before Hide, because Hide nulls the field. The completion
                // can still notify the caller after the window is gone.
                var onChange = ActionOnChangeModelZhenLie;
                this.Hide();
                data.ZhenLieRect(cur_mirror, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur, () =>
                {
                    b_is_ok = true;
                    modelArrayWindow.ClearAction();
                    onChange?.Invoke();
                });
            }
        };
        modelArrayWindow.ActionRingArray = (cur_mirror, ring_r_cur, ring_num_cur) =>
        {
            if (b_is_ok)
            {
                b_is_ok = false;
                var onChange = ActionOnChangeModelZhenLie;
                this.Hide();
                data.ZhenLieRing(cur_mirror, ring_r_cur, ring_num_cur, () =>
                {
                    b_is_ok = true;
                    modelArrayWindow.ClearAction();
                    onChange?.Invoke();
                });
            }
        };
        // Live changes apply the array without hiding, clearing actions or notifying, but they
        // still wait on b_is_ok.
        modelArrayWindow.ActionRectArrayChange = (cur_mirror, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur) =>
        {
            if (b_is_ok)
            {
                b_is_ok = false;
                data.ZhenLieRect(cur_mirror, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur, () =>
                {
                    b_is_ok = true;
                });
            }
        };
        modelArrayWindow.ActionRingArrayChange = (cur_mirror, ring_r_cur, ring_num_cur) =>
        {
            if (b_is_ok)
            {
                b_is_ok = false;
                data.ZhenLieRing(cur_mirror, ring_r_cur, ring_num_cur, () =>
                {
                    b_is_ok = true;
                });
            }
        };

        // Cancel ignores b_is_ok. It hides the window and reapplies the transform lists supplied
        // by the window.
        modelArrayWindow.ActionCancel = (p, e, s) =>
        {
            this.Hide();
            data.ApplyTransformInfo(p, e, s, () =>
            {
            });
        };

        modelArrayWindow.Show(data.IGetZoomThick(), data.IGetZoomWidth(), data.IGetModelList().Count, list_p, list_e, list_s);
    }


    #region 继承
    //点击
    public void OnPointerClick(PointerEventData eventData)
    {
        Hide();
    }
    #endregion
}
