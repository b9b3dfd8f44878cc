/*
 * Routes the selected drawing object to one of six detail sub-panels and passes that sub-panel the
 * edit callbacks it needs. Each public Show overload first makes this panel visible and hides
 * every sub-panel through HideAll. It then copies its own public Action fields into the chosen
 * sub-panel and hands the data over last. This panel never invokes any of the actions itself; it
 * only passes them on. The owner must assign the action fields before calling Show, because each
 * sub-panel receives whatever delegate the field holds at that moment.
 */
using System;
using System.Collections.Generic;
using DrawObjs;
using UnityEngine;

public class PlateObjInfo : MonoBehaviour
{
    /// <summary>
    /// Visibility of the whole panel is switched through alpha and raycast blocking, not SetActive,
    /// so the GameObject and its children stay active while hidden but cannot take clicks.
    /// </summary>
    [SerializeField]
    private CanvasGroup canvasGroup;

    /// <summary>
    /// The six sub-panel references are set in the inspector; HideAll and the Show overloads call
    /// into them without null checks, so every one must be assigned before any object is shown.
    /// </summary>
    [SerializeField]
    private PlateHoleInfo holeinfo;
    [SerializeField]
    private PlatePointInfo pointinfo;
    [SerializeField]
    private PlatePlateInfo plateinfo;
    [SerializeField]
    private PlateHoleWholeInfo platewholeinfo;
    [SerializeField]
    private PlateHoleZhenLieItemInfo plateholezhenlieiteminfo;
    [SerializeField]
    private PlateLineInfo lineinfo;
    
    #region  on change data

    /// <summary>
    /// The chamfering callbacks are shared by the hole, corner-point and plate sub-panels; they
    /// carry only the edited value, so a subscriber cannot tell from the call which panel raised
    /// it.
    /// </summary>
    public System.Action<Data.Common.ChamferingType> ActionOnChangeChamferingType;
    public System.Action<int> ActionOnChangeChamferingArcR;
    public System.Action<int> ActionOnChangeChamferingArcNum;
    public System.Action<int> ActionOnChangeChamferingUnArcR;
    public System.Action<int> ActionOnChangeChamferingUnArcNum;
    public System.Action<int> ActionOnChangeChamferingCutPL;
    public System.Action<int> ActionOnChangeChamferingCutNL;
    public System.Action<int> ActionOnChangeChamferingOrthogonalPL;
    public System.Action<int> ActionOnChangeChamferingOrthogonalNL;

    /// <summary>
    /// Plate size callbacks go only to plateinfo.
    /// </summary>
    public System.Action<int> ActionOnChangePlateLength;
    public System.Action<int> ActionOnChangePlateWidth;
    public System.Action<int> ActionOnChangePlateThickness;

    /// <summary>
    /// Hole callbacks, including both anchor actions, go only to holeinfo.
    /// </summary>
    public Action<float> ActionOnChangeHoleStartX;
    public Action<float> ActionOnChangeHoleEndX;
    public Action<float> ActionOnChangeHoleStartY;
    public Action<float> ActionOnChangeHoleEndY;
    public Action<float> ActionOnChangeHolePosX;
    public Action<float> ActionOnChangeHolePosY;
    public Action<float> ActionOnChangeHoleLength;
    public Action<float> ActionOnChangeHoleWidth;
    public Action<float> ActionOnChangeHoleTop;
    public Action<float> ActionOnChangeHoleBottom;
    public Action<float> ActionOnChangeHoleLeft;
    public Action<float> ActionOnChangeHoleRight;
    public Action<float> ActionOnChangeHolePivotX;
    public Action<float> ActionOnChangeHolePivotY;
    public Action<float,float,float,float> ActionOnChangeAnchor;
    public Action<float,float> ActionOnChangePointAnchor;

    /// <summary>
    /// Callbacks for the whole-hole panel go only to platewholeinfo.
    /// </summary>
    public Action<float> ActionOnChangeHoleWholeBLX;
    public Action<float> ActionOnChangeHoleWholeBLY;
    public Action<float> ActionOnChangeHoleWholePosX;
    public Action<float> ActionOnChangeHoleWholePosY;
    public Action<int> ActionOnChangeHoleWholeLength;
    public Action<int> ActionOnChangeHoleWholeWidth;
    public Action<int> ActionOnChangeHoleWholeAngel; 
    public Action<int> ActionOnChangeHoleWholeJX_O; 
    public Action<int> ActionOnChangeHoleWholeJX_ZDBX_Num;
    public Action<Data.Common.EnumLineType> ActionOnChangeHoleWholeLineType;
    public Action<float,float> ActionOnChangeHoleWholeAnchor;

    /// <summary>
    /// The array and close callbacks go to both holeinfo and platewholeinfo.
    /// </summary>
    public Action<int,int,int,int,int> ActionRectArray;
    public Action<int,int,int> ActionRingArray;
    public Action ActionClose;
    public Action<int,int,int,int,int> ActionRectArrayChange;
    public Action<int,int,int> ActionRingArrayChange;

    /// <summary>
    /// Array-item callbacks go to plateholezhenlieiteminfo, and the line-type callback goes to
    /// lineinfo.
    /// </summary>
    public Action<bool> ActionOnChangeHoleZhenLieItemHide;
    public Action<int> ActionOnChangeHoleZhenLieItemPosX;
    public Action<int> ActionOnChangeHoleZhenLieItemPosY;
    public Action<int> ActionOnChangeHoleZhenLieItemAngle;
    public Action<int> ActionOnChangeHoleZhenLieItemZoom;
    public Action<Data.Common.EnumLineType> ActionOnChangeLineType;
    
    #endregion

    /// <summary>
    /// Hides only this panel and leaves the sub-panels as they were, which is why every Show
    /// overload runs HideAll before showing one of them.
    /// </summary>
    public void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
    private void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }
    
    /// <summary>
    /// Leaves every sub-panel hidden, so that after a Show overload only the panel for the current
    /// object type is visible.
    /// </summary>
    private void HideAll()
    {
        holeinfo.Hide();
        pointinfo.Hide();
        plateinfo.Hide();
        platewholeinfo.Hide();
        plateholezhenlieiteminfo.Hide();
        lineinfo.Hide();
    }

    #region  hide holeinfo

    /// <summary>
    /// Forwards to the sub-panel's own empty-selection handling without changing this panel's
    /// visibility.
    /// </summary>
    public void HideOnChooseNullHole()
    {
        holeinfo.HideOnChooseNull();
    }

    public void HideOnChooseNullHoleWhole()
    {
        platewholeinfo.HideOnChooseNull();
    }

    #endregion
    
    #region show obj info

    /// <summary>
    /// The order is: make this panel visible, hide all sub-panels, wire the callbacks, then show
    /// holeinfo with the data.
    /// </summary>
    public void Show(PlateHole2D _data)
    {
        Show();
        HideAll();
        // Delegates are immutable, so each assignment hands over the current invocation list; if
        // the owner later reassigns or adds to a field here, holeinfo keeps the old delegate until
        // the next Show call.
        holeinfo.ActionOnChangeHoleStartX = ActionOnChangeHoleStartX;
        holeinfo.ActionOnChangeHoleEndX = ActionOnChangeHoleEndX;
        holeinfo.ActionOnChangeHoleStartY = ActionOnChangeHoleStartY;
        holeinfo.ActionOnChangeHoleEndY = ActionOnChangeHoleEndY;
        holeinfo.ActionOnChangeHolePosX = ActionOnChangeHolePosX;
        holeinfo.ActionOnChangeHolePosY = ActionOnChangeHolePosY;
        holeinfo.ActionOnChangeHoleLength = ActionOnChangeHoleLength;
        holeinfo.ActionOnChangeHoleWidth = ActionOnChangeHoleWidth;
        holeinfo.ActionOnChangeHoleTop = ActionOnChangeHoleTop;
        holeinfo.ActionOnChangeHoleBottom = ActionOnChangeHoleBottom;
        holeinfo.ActionOnChangeHoleLeft = ActionOnChangeHoleLeft;
        holeinfo.ActionOnChangeHoleRight = ActionOnChangeHoleRight;
        holeinfo.ActionOnChangeHolePivotX = ActionOnChangeHolePivotX;
        holeinfo.ActionOnChangeHolePivotY = ActionOnChangeHolePivotY;
        // The sub-panel's fields carry a Hole prefix, but they receive the same shared chamfering
        // callbacks that pointinfo and plateinfo get.
        holeinfo.ActionOnChangeHoleChamferingType = ActionOnChangeChamferingType;
        holeinfo.ActionOnChangeHoleChamferingArcR = ActionOnChangeChamferingArcR;
        holeinfo.ActionOnChangeHoleChamferingArcNum = ActionOnChangeChamferingArcNum;
        holeinfo.ActionOnChangeHoleChamferingUnArcR = ActionOnChangeChamferingUnArcR;
        holeinfo.ActionOnChangeHoleChamferingUnArcNum = ActionOnChangeChamferingUnArcNum;
        holeinfo.ActionOnChangeHoleChamferingCutPL = ActionOnChangeChamferingCutPL;
        holeinfo.ActionOnChangeHoleChamferingCutNL = ActionOnChangeChamferingCutNL;
        holeinfo.ActionOnChangeHoleChamferingOrthogonalPL = ActionOnChangeChamferingOrthogonalPL;
        holeinfo.ActionOnChangeHoleChamferingOrthogonalNL = ActionOnChangeChamferingOrthogonalNL;
        holeinfo.ActionOnChangeAnchor = ActionOnChangeAnchor;
        holeinfo.ActionOnChangePointAnchor = ActionOnChangePointAnchor;
        holeinfo.ActionRectArray = ActionRectArray;
        holeinfo.ActionRingArray = ActionRingArray;
        holeinfo.ActionClose = ActionClose;
        holeinfo.ActionRectArrayChange = ActionRectArrayChange;
        holeinfo.ActionRingArrayChange = ActionRingArrayChange;

        // The data is passed last so that the sub-panel already holds every callback when it
        // builds its UI.
        holeinfo.Show(_data);
    }
    /// <summary>
    /// Works like the hole overload, but with the whole-hole callbacks plus the shared array and
    /// close callbacks.
    /// </summary>
    public void Show(PlateHoleWhole2D _data)
    {
        Show();
        HideAll();
        platewholeinfo.ActionOnChangeHoleWholeBLX = ActionOnChangeHoleWholeBLX;
        platewholeinfo.ActionOnChangeHoleWholeBLY = ActionOnChangeHoleWholeBLY;
        platewholeinfo.ActionOnChangeHoleWholePosX = ActionOnChangeHoleWholePosX;
        platewholeinfo.ActionOnChangeHoleWholePosY = ActionOnChangeHoleWholePosY;
        platewholeinfo.ActionOnChangeHoleWholeLength = ActionOnChangeHoleWholeLength;
        platewholeinfo.ActionOnChangeHoleWholeWidth = ActionOnChangeHoleWholeWidth;
        platewholeinfo.ActionOnChangeHoleWholeAngel = ActionOnChangeHoleWholeAngel;
        platewholeinfo.ActionOnChangeHoleWholeJX_O = ActionOnChangeHoleWholeJX_O;
        platewholeinfo.ActionOnChangeHoleWholeJX_ZDBX_Num = ActionOnChangeHoleWholeJX_ZDBX_Num;
        platewholeinfo.ActionOnChangeHoleWholeLineType = ActionOnChangeHoleWholeLineType;
        platewholeinfo.ActionOnChangeHoleWholeAnchor = ActionOnChangeHoleWholeAnchor;
        platewholeinfo.ActionRectArray = ActionRectArray;
        platewholeinfo.ActionRingArray = ActionRingArray;
        platewholeinfo.ActionClose = ActionClose;
        platewholeinfo.ActionRectArrayChange = ActionRectArrayChange;
        platewholeinfo.ActionRingArrayChange = ActionRingArrayChange;

        platewholeinfo.Show(_data);
    }

    /// <summary>
    /// Unlike the other overloads, HideAll runs before this panel is shown, so a null corner or
    /// b_At_AngularPoint false leaves this panel and every sub-panel hidden. For example,
    /// Show(cham, false) hides everything even when cham is set.
    /// </summary>
    public void Show(Plate.Cham _data,bool b_At_AngularPoint)
    {
        HideAll();
        if (_data == null || !b_At_AngularPoint)
        {
            Hide();
            return;
        }
        Show();
        // The corner-point panel gets only the nine chamfering callbacks.
        pointinfo.ActionOnChangeChamferingType = ActionOnChangeChamferingType;
        pointinfo.ActionOnChangeChamferingArcR = ActionOnChangeChamferingArcR;
        pointinfo.ActionOnChangeChamferingArcNum = ActionOnChangeChamferingArcNum;
        pointinfo.ActionOnChangeChamferingUnArcR = ActionOnChangeChamferingUnArcR;
        pointinfo.ActionOnChangeChamferingUnArcNum = ActionOnChangeChamferingUnArcNum;
        pointinfo.ActionOnChangeChamferingCutPL = ActionOnChangeChamferingCutPL;
        pointinfo.ActionOnChangeChamferingCutNL = ActionOnChangeChamferingCutNL;
        pointinfo.ActionOnChangeChamferingOrthogonalPL = ActionOnChangeChamferingOrthogonalPL;
        pointinfo.ActionOnChangeChamferingOrthogonalNL = ActionOnChangeChamferingOrthogonalNL;
        pointinfo.Show(_data);
    }
    /// <summary>
    /// The plate panel gets the three size callbacks plus the shared chamfering callbacks.
    /// </summary>
    public void Show(Plate2D _data)
    {
        Show();
        HideAll();
        plateinfo.ActionOnChangePlateLength = ActionOnChangePlateLength;
        plateinfo.ActionOnChangePlateWidth = ActionOnChangePlateWidth;
        plateinfo.ActionOnChangePlateThickness = ActionOnChangePlateThickness;
        plateinfo.ActionOnChangeHoleChamferingType = ActionOnChangeChamferingType;
        plateinfo.ActionOnChangeHoleChamferingArcR = ActionOnChangeChamferingArcR;
        plateinfo.ActionOnChangeHoleChamferingArcNum = ActionOnChangeChamferingArcNum;
        plateinfo.ActionOnChangeHoleChamferingUnArcR = ActionOnChangeChamferingUnArcR;
        plateinfo.ActionOnChangeHoleChamferingUnArcNum = ActionOnChangeChamferingUnArcNum;
        plateinfo.ActionOnChangeHoleChamferingCutPL = ActionOnChangeChamferingCutPL;
        plateinfo.ActionOnChangeHoleChamferingCutNL = ActionOnChangeChamferingCutNL;
        plateinfo.ActionOnChangeHoleChamferingOrthogonalPL = ActionOnChangeChamferingOrthogonalPL;
        plateinfo.ActionOnChangeHoleChamferingOrthogonalNL = ActionOnChangeChamferingOrthogonalNL;
        plateinfo.Show(_data);
    }
    /// <summary>
    /// The list is passed through to the array-item panel as it is.
    /// </summary>
    public void Show(List<PlateHoleZhenLieItem2D> _data)
    {
        Show();
        HideAll();
        plateholezhenlieiteminfo.ActionOnChangeHoleZhenLieItemHide = ActionOnChangeHoleZhenLieItemHide;
        plateholezhenlieiteminfo.ActionOnChangeHoleZhenLieItemPosX = ActionOnChangeHoleZhenLieItemPosX;
        plateholezhenlieiteminfo.ActionOnChangeHoleZhenLieItemPosY = ActionOnChangeHoleZhenLieItemPosY;
        plateholezhenlieiteminfo.ActionOnChangeHoleZhenLieItemAngle = ActionOnChangeHoleZhenLieItemAngle;
        plateholezhenlieiteminfo.ActionOnChangeHoleZhenLieItemZoom = ActionOnChangeHoleZhenLieItemZoom;
        plateholezhenlieiteminfo.Show(_data);
    }
    /// <summary>
    /// The line panel needs only the line-type callback.
    /// </summary>
    public void Show(PlateLine2D _data)
    {
        Show();
        HideAll();
        lineinfo.ActionOnChangeLineType = ActionOnChangeLineType;
        lineinfo.Show(_data);
    }
    #endregion

}
