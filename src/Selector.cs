/*
 * Base component that forwards select, unselect and clear requests for ModelAttrModifier items to
 * a SelectManager. Subclasses call the protected Init to swap in a shared manager and set the
 * event camera. Without that call, requests go to this instance's own manager and eventCamera
 * stays null.
 */
using SelectControl;
using System.Collections.Generic;
using UnityEngine;
public class Selector : MonoBehaviour
{
    protected SelectManager<ModelAttrModifier> selectorManager = new SelectManager<ModelAttrModifier>();
    protected Camera eventCamera;
    protected void Init(SelectControl.SelectManager<ModelAttrModifier> _selector, Camera _eventCamera)
    {
        selectorManager = _selector;
        eventCamera = _eventCamera;
    }

    public void Select(ModelAttrModifier modelAttrModifier)
    {
        selectorManager.Select(modelAttrModifier);
    }

    public void Select(List<ModelAttrModifier> modelAttrModifiers)
    {
        selectorManager.Select(modelAttrModifiers);
    }

    public void UnSelect(ModelAttrModifier modelAttrModifier)
    {
        selectorManager.UnSelect(modelAttrModifier);
    }
    public void UnSelect(List<ModelAttrModifier> modelAttrModifiers)
    {
        selectorManager.UnSelect(modelAttrModifiers);
    }
    public void ClearSelect()
    {
        selectorManager.ClearSelected();
    }
}
