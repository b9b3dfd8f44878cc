/*
 * Wraps a StructureEditWindow for one model group. ActionOnChangeModelStruct fires only when the
 * inner window reports an amendment. Hide clears that callback, and a backdrop click hides the
 * wrapper.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.EventSystems;

public class ObjInfo_StructureEditWindow : UISubViewBase,IPointerClickHandler
{
    public System.Action ActionOnChangeModelStruct;


    #region

    [SerializeField]
    private StructureEditWindow jgxg_window;

    #endregion
    public void Show(ModelGroupCtl mgc)
    {
        jgxg_window.Open(mgc, (isAmend) =>
        {
            if (isAmend)
            {
                ActionOnChangeModelStruct?.Invoke();
            }
        });
        Show();
    }










    #region 继承

    public override void Hide()
    {
        base.Hide();
        ActionOnChangeModelStruct = null;
    }

    //点击
    public void OnPointerClick(PointerEventData eventData)
    {
        Hide();
    }
    #endregion
}
