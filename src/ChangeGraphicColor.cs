/*
 * Makes a group of Graphics react to pointer input together. Start gives each listed Graphic a
 * Selectable that uses the shared colorBlock. Each pointer handler on this object then forwards
 * its event to all of those Selectables, so they change state at once. When skinColorBlockID is
 * set, each Graphic also gets a SkinColorBlock so the active skin can replace the block.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// //等比例修改多个标签 可用于物体的颜色统一
/// </summary>
public class ChangeGraphicColor : MonoBehaviour,IPointerDownHandler,IPointerEnterHandler,IPointerExitHandler,IPointerUpHandler
{
    public ColorBlock colorBlock = ColorBlock.defaultColorBlock;
    /// <summary>
    /// -1 turns skinning off; any other value becomes the SkinID of each SkinColorBlock added in
    /// Start.
    /// </summary>
    public int skinColorBlockID= -1;

    public List<Graphic> listGraphic = new List<Graphic>();
    private List<Selectable> listSelectable = new List<Selectable>();
    
    // Start is called before the first frame update
    void Start()
    {
        listSelectable.Clear();
        foreach (var item in listGraphic)
        {
            Selectable selectable = item.GetComponent<Selectable>();
            // With raycastTarget off, the listed Graphics do not take pointer events away from
            // this component's handlers, which fan them out instead.
            item.color = Color.white;
            item.raycastTarget = false;
            if (selectable == null)
            {
                selectable = item.gameObject.AddComponent<Selectable>();
            }
            selectable.colors = colorBlock;
            selectable.navigation = Navigation.defaultNavigation;
            listSelectable.Add(selectable);

            if(skinColorBlockID != -1&& item.GetComponent<SkinColorBlock>() == null)
            {
                // SkinID is set right after AddComponent, before the new component's Start runs
                // and registers with SkinManage, so the skin lookup uses this ID.
                item.gameObject.AddComponent<SkinColorBlock>().SkinID = skinColorBlockID;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        foreach (var item in listSelectable)
        {
            item.OnPointerDown(eventData);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        foreach (var item in listSelectable)
        {
            item.OnPointerEnter(eventData);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        foreach (var item in listSelectable)
        {
            item.OnPointerExit(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        foreach (var item in listSelectable)
        {
            item.OnPointerUp(eventData);
        }
    }
}
