/*
 * Material browser. Open rebuilds one toggle per entry of
 * MaterialManager.Instance.materialTemplate, labelled with the entry key, inside a shared toggle
 * group. Turning a toggle on fills uiScroller with that entry's materials; each row shows the
 * material name, plus a thumbnail when dicMaterComponent has one. Clicking a row passes the
 * material to Act_MaterialCall. Clear and Close empty the scroller and destroy the toggles.
 */
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MaterialsViewCtl : MonoBehaviour
{
    public RectTransform rectCatalogueTemp;
    List<Toggle> listTogMaterials = new List<Toggle>();
    List<Toggle> listTogCatalogue = new List<Toggle>();

    ToggleGroup togGroupCatalogue;

    public System.Action<Material> Act_MaterialCall;

    public UIScroller uiScroller;

    public void Awake()
    {
        // The toggle group is taken from a parent of the template, so all created toggles are
        // mutually exclusive.
        togGroupCatalogue = rectCatalogueTemp.GetComponentInParent<ToggleGroup>();
    }

    public void Open()
    {
        gameObject.SetActive(true);
        Init();
    }

    public void Init()
    {
        // Clearing first keeps repeated Open calls from stacking duplicate toggles.
        Clear();
        InitCatalogue();
    }

    /// <summary>
    /// 初始化目录
    /// </summary>
    private void InitCatalogue()
    {
        rectCatalogueTemp.gameObject.SetActive(false);
        //创建目录
        foreach (var item in MaterialManager.Instance.materialTemplate)
        {
            // Copied per iteration so that each toggle's listener keeps its own entry.
            var temp = item;
            var rect = Instantiate(rectCatalogueTemp, rectCatalogueTemp.parent);
            rect.gameObject.SetActive(true);
            rect.Find("False/Value").GetComponent<Text>().text = item.Key.ToString();
            rect.Find("True/Value").GetComponent<Text>().text = item.Key.ToString();
            var tog = rect.GetComponent<Toggle>();
            tog.group = togGroupCatalogue;
            listTogCatalogue.Add(tog);
            tog.onValueChanged.AddListener((isOn) => 
            {
                if (isOn)
                {
                    InitMaterialsList(temp.Value);
                }
            });
        }
        if (listTogCatalogue.Count > 0)
        {
            // Turning on the first toggle fires its listener and loads that entry's materials as
            // the initial list.
            listTogCatalogue[0].isOn = true;
        }
    }

    /// <summary>
    /// 初始化物料
    /// </summary>
    /// <param name="materials"></param>
    public void InitMaterialsList(List<Material> materials)
    {
        // ACT_Add receives a row object and its index in materials. The closure reads the
        // materials list from the call that set it.
        uiScroller.ACT_Add = (obj, num) => {
            var temp = materials[num];
            var img = GetComponent<ImageLoadVisible>();
            if (img == null)
                img = UITools.AddMissingComponent<ImageLoadVisible>(obj.gameObject);
            if (MaterialManager.Instance.dicMaterComponent.ContainsKey(temp.name))
            {
                var comp = MaterialManager.Instance.dicMaterComponent[temp.name];
                img.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(comp, true)),CommFun.CommFuns.GetUrlForFileName(comp.thumbnail), null, true);
            }
            //显示名称
            obj.transform.Find("bg/Text").GetComponent<Text>().text = temp.name;
            var btn = obj.transform.GetComponent<Button>();
            // Removing old listeners first means a row object that is filled again keeps a single
            // click handler, for its current material.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => {
                if (Act_MaterialCall != null)
                {
                    Act_MaterialCall(temp);
                }
            });
        };
        uiScroller.Init(materials.Count);
    }

    public void Close()
    {
        Clear();
        gameObject.SetActive(false);
    }

    public void Clear()
    {
        uiScroller.Clear();
        DestroyCatalogueList();
    }

    /// <summary>
    /// 清理目录列表
    /// </summary>
    private void DestroyCatalogueList()
    {
        for (int i = listTogCatalogue.Count - 1; i >= 0; i--)
        {
            Destroy(listTogCatalogue[i].gameObject);
        }
        listTogCatalogue.Clear();
    }
}
