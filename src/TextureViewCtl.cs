/*
 * Texture picker. It builds one top-level toggle per catalogue, a sub-catalogue row when the
 * selected catalogue has children, and a scrolling list of that catalogue's components. Selecting
 * a catalogue or sub-catalogue loads components from ConfigDataManger and hands them to
 * uiScroller, which fills each item through ACT_Add. Clicking an item asks MaterialManager for its
 * textures and passes the first texture and the component to Act_TextureCall. Open shows the view
 * and rebuilds it; Close and Clear empty the scroller and destroy the top-level toggles.
 */
using CommFun;
using ZalreRen;
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextureViewCtl : MonoBehaviour
{
    List<Toggle> listTogTextures=new List<Toggle>();

    public RectTransform rectCatalogueParent;
    public RectTransform rectCatalogueTemp;
    public RectTransform rectCatalogueGroup;
    public RectTransform rectCatalogueGroupTemp;
    /// <summary>
    /// Top-level toggles, each named after its catalogue's display name; SetSelectCatalogue
    /// searches them by that name.
    /// </summary>
    List<Toggle> listTogCatalogue = new List<Toggle>();
    /// <summary>
    /// Sub-catalogue toggles, destroyed and rebuilt on each top-level selection.
    /// </summary>
    List<Toggle> catalogueToggleOne = new List<Toggle>();

    private ToggleGroup togGroupTexture, togGroupCatalogue;
    public Action<ZalrerenTexture2D, BelraDor.BasicComponent> Act_TextureCall;

    public UIScroller uiScroller;
    public void Awake()
    {
        // The group is taken from the template's parents, and each clone is assigned to it in
        // InitCatalogue, so only one top-level catalogue is on at a time.
        togGroupCatalogue = rectCatalogueTemp.GetComponentInParent<ToggleGroup>();  
    }
    public void Open(List<Config.Catalogue> catalogues)
    {
        gameObject.SetActive(true);
        Init(catalogues);
    }

    void Init(List<Config.Catalogue> catalogues)
    {
        rectCatalogueTemp.gameObject.SetActive(false);
        rectCatalogueGroupTemp.gameObject.SetActive(false);
        // The sub-catalogue row stays hidden until a selected catalogue has children.
        rectCatalogueGroup.gameObject.SetActive(false);
        Clear();
        InitCatalogue(catalogues);
    }
  
    /// <summary>
    /// Turns on the first toggle whose name matches, which runs its listener and reloads the list.
    /// If nothing matches, nothing happens. If the matching toggle is already on, Unity raises no
    /// change event.
    /// </summary>
    public void SetSelectCatalogue(string catalogueName)
    {
        foreach (var temp in listTogCatalogue)
        {
            if (temp.name == catalogueName)
            {
                temp.isOn = true;
                return;
            }
        }
    }
    #region 关闭
    public void Close()
    {
        Clear();
        gameObject.SetActive(false);
    }
    #endregion
    #region 提供
    void InitCatalogue(List<Config.Catalogue> catalogues)
    {
        // One-based position of each catalogue. temINT copies it so each listener captures its own
        // value rather than the final count.
        int num = 1;
        foreach (var temp in catalogues)
        {
            var obj = Instantiate(rectCatalogueTemp, rectCatalogueTemp.parent);
            obj.Find("False/Value").GetComponent<Text>().text = temp.GetName();
            obj.Find("True/Value").GetComponent<Text>().text = temp.GetName();
            obj.gameObject.SetActive(true);
            var toggle = obj.GetComponent<Toggle>();
            toggle.group = togGroupCatalogue;
            toggle.name = temp.GetName();
            var temINT = num;
            toggle.onValueChanged.AddListener((bool isOn) =>
           {
               if (isOn)
               {
                   if (temp.children != null && temp.children.Count > 0)
                   {
                       rectCatalogueGroup.gameObject.SetActive(true);
                       InitCatalogueOne(temp.children);
                       DG.Tweening.DOVirtual.DelayedCall(0.01f, () =>
                       {
                           // After a 0.01 second delay, the sub-catalogue row is moved to sibling
                           // index temINT + 1; for the second catalogue that is index 3.
                           rectCatalogueGroup.SetSiblingIndex(temINT + 1);
                       });
                   }
                   else
                   {
                       // A catalogue with no children removes the previous sub-catalogue toggles
                       // and hides their row.
                       UITools.DestroyList(ref catalogueToggleOne);
                       rectCatalogueGroup.gameObject.SetActive(false);
                   }
                   // The selected catalogue's own components are loaded whether or not it has
                   // children.
                   InitTextureList(ConfigDataManger.Instance
                     .GetLocalComponentForCID(temp.id));
                   // Layout is rebuilt right away so the row being shown or hidden changes the
                   // sizes in the same frame.
                   LayoutRebuilder.ForceRebuildLayoutImmediate(rectCatalogueGroup);
                   LayoutRebuilder.ForceRebuildLayoutImmediate(rectCatalogueParent);
               }
           });
            listTogCatalogue.Add(toggle);
            num++;
        }
        if (listTogCatalogue.Count > 0)
        {
            // The listeners are already attached, so turning on the first catalogue loads its
            // sub-catalogues and component list.
            listTogCatalogue[0].isOn = true;
        }
    }
    void InitCatalogueOne(List<Config.Catalogue> _compontentCatalogue = null)
    {
        uiScroller.Clear();
        UITools.DestroyList(ref catalogueToggleOne);
        foreach (var temp in _compontentCatalogue)
        {
            if (temp != null)
            {
                var obj = Instantiate(rectCatalogueGroupTemp, rectCatalogueGroupTemp.parent);
                obj.gameObject.SetActive(true);
                obj.Find("False/Value").GetComponent<Text>().text = temp.GetName();
                obj.Find("True/Value").GetComponent<Text>().text = temp.GetName();
                obj.name = temp.id.ToString();
                var toggle = obj.GetComponent<Toggle>();
                // isOn is cleared before the listener is attached, so no list loads until the user
                // picks a sub-catalogue. These toggles are given no ToggleGroup here.
                toggle.isOn = false;
                toggle.name = temp.id.ToString();
                toggle.onValueChanged.AddListener((bool isOpen) =>
                {
                    if (isOpen)
                    {
                        InitTextureList(ConfigDataManger.Instance.GetLocalComponentForCID(temp.id));
                    }
                });
                catalogueToggleOne.Add(toggle);
            }
        }
    }

    void InitTextureList(List<BasicComponent> list)
    {
        // The scroller calls this with an item object and its index into list. The lambda captures
        // this list, so each new selection replaces the source data.
        uiScroller.ACT_Add = (GameObject obj, int num) =>
        {
            var temp = list[num];
            ImageLoadVisible ilv;
            if ((ilv = GetComponent<ImageLoadVisible>()) == null)
            {
                ilv = UITools.AddMissingComponent<ImageLoadVisible>(obj.gameObject);
            }
            // A thumbnail load is queued only for components that have a thumbnail name.
            if (!string.IsNullOrEmpty(temp.thumbnail))
            {
                ilv.Add(CommFuns.GetFileLoadOutPath(
                                                        CommFuns.GetComponentThumbnailPath(temp, true)),
                                                        CommFuns.GetUrlForFileName(temp.thumbnail));
            }
            obj.transform.Find("bg/Text").GetComponent<Text>().text = temp.name;
            var btn = obj.transform.GetComponent<Button>();
            // Old listeners are removed so an object filled more than once keeps a single click
            // handler.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                MaterialManager.Instance.GetTexture2D(temp.id, (tex) =>
                {
                    // Nothing is reported unless a handler is set and at least one texture came
                    // back; only the first texture is passed on.
                    if (Act_TextureCall != null && tex != null && tex.Count > 0)
                    {
                        Act_TextureCall(tex[0],temp);
                    }
                }, true,true);
            });
        };
        // The scroller is sized to the component count and requests item fills through ACT_Add.
        uiScroller.Init(list.Count);
    }
    #endregion

    #region clear
    public void Clear()
    {
        uiScroller.Clear();
        DestroyCatalogueList();
    }
    void DestroyCatalogueList()
    {
        // Top-level toggle objects are destroyed from last to first and the list is then emptied;
        // sub-catalogue toggles are not touched here.
        for (int i = listTogCatalogue.Count - 1; i >= 0; i--)
        {
            Destroy(listTogCatalogue[i].gameObject);
        }
        listTogCatalogue.Clear();
    }
    #endregion
}
