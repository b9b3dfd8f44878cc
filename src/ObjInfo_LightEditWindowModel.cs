/*
 * Thin wrapper that opens a LightEditWindow for a list of model groups and forwards its change
 * callback through ActionOnChangeModelLight. Hide closes the inner window and clears the callback,
 * and a backdrop click hides the wrapper.
 */
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ObjInfo_LightEditWindowModel : UISubViewBase,IPointerClickHandler
{
    public System.Action ActionOnChangeModelLight;


    #region

    [SerializeField]
    private LightEditWindow lightEditWindow;

    #endregion



    public void Show(List<ModelGroupCtl> mgc)
    {
        lightEditWindow.Open(mgc, () =>
        {
            ActionOnChangeModelLight?.Invoke();
        },false);
        Show();
    }






    #region 继承

    public override void Hide()
    {
        lightEditWindow.Close();
        base.Hide();
        ActionOnChangeModelLight = null;
    }

    //点击
    public void OnPointerClick(PointerEventData eventData)
    {
        Hide();
    }
    #endregion
}
