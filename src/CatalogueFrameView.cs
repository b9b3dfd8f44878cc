/*
 * Lets the user pick a catalogue from two linked dropdowns: the top level, plus the children of
 * the chosen entry when it has any. Init copies and masks the list, fills the first dropdown and
 * preselects the entry that matches a default catalogue. SetOneLevel refills the second level, and
 * SetTwoLevel sets curCatalogue. Confirm passes curCatalogue to the callback before closing.
 */
using Config;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


/// <summary>
/// 图册选择页面
/// </summary>
public class CatalogueFrameView : UIBase
{
    /// <summary>
    /// 一级权限下拉菜单
    /// </summary>
    public Dropdown oneDropdown;
    /// <summary>
    /// 二级权限下拉菜单
    /// </summary>
    public Dropdown twoDropdown;
    public Button btnClose;
    public Button btnConfirm;

    /// <summary>
    /// 当前请求的图册信息
    /// </summary>
    public Catalogue curCatalogue;

    Catalogue defaultCatalogue;
    /// <summary>
    /// 回调函数
    /// </summary>
    public Action<Catalogue> callBack;
    public override void OnOpen()
    {
        btnClose.onClick.AddListener(() =>
        {
            UIMgr.Instance.Close("CatalogueFrameView");
        });
        btnConfirm.onClick.AddListener(() =>
        {
            if(callBack != null && curCatalogue != null)
            {
                callBack(curCatalogue);
            }
            UIMgr.Instance.Close("CatalogueFrameView");
        });
        oneDropdown.onValueChanged.AddListener(SetOneLevel);
        twoDropdown.onValueChanged.AddListener(SetTwoLevel);
    }

    private void SetTwoLevel(int arg0)
    {
        // The parent is read from oneDropdown.value, so that value must already point at the
        // matching top entry.
        curCatalogue = selectCatalogues[oneDropdown.value].children[arg0];
    }

    private void SetOneLevel(int arg0)
    {
        Debug.Log("设置一级菜单=" + arg0);
        twoDropdown.ClearOptions();
        // Clearing the options and setting value to -1 resets the selection before the new options
        // arrive.
        twoDropdown.value = -1;
        if(selectCatalogues[arg0].children != null && selectCatalogues[arg0].children.Count > 0)
        {
            twoDropdown.gameObject.SetActive(true);
            List<string> catalogueNames = new List<string>();
            int i = 0;
            int index = 0;
            foreach (Catalogue _catalogue in selectCatalogues[arg0].children)
            {
                // The default is matched by id among the children; if none matches, the first
                // child stays selected.
                if (defaultCatalogue != null)
                {
                    if (defaultCatalogue.id == _catalogue.id)
                    {
                        index = i;
                    }
                }
                catalogueNames.Add(_catalogue.GetName());
                i++;
            }
            twoDropdown.AddOptions(catalogueNames);
            // Called directly because assigning an unchanged value raises no onValueChanged, which
            // would leave curCatalogue stale.
            SetTwoLevel(index);
            twoDropdown.value = index;
        }
        else
        {
            // An entry without children is selectable itself, so the second dropdown is hidden.
            curCatalogue = selectCatalogues[arg0];
            twoDropdown.gameObject.SetActive(false);
        }
      
    }
    List<Catalogue> selectCatalogues = new List<Catalogue>();


    public void Init(List<Catalogue> _selectCatalogues, Catalogue _defaultCatalogue = null, Action<Catalogue> _callBack = null)
    {
        // The JSON deep copy lets SetCatalogueMask change the list through ref without touching
        // the caller's catalogues.
        selectCatalogues = CommFun.CommFuns.DeepCopyJson<List<Catalogue>>(_selectCatalogues);
        ConfigDataManger.Instance.SetCatalogueMask(ref selectCatalogues);
        defaultCatalogue = _defaultCatalogue;
        oneDropdown.value = -1;
        this.callBack = _callBack;
        List<string> catalogueNames = new List<string>();

        int i = 0;
        int index = 0;
        //寻找选中的默认图册
        foreach (Catalogue _catalogue in selectCatalogues)
        {
            // A top-level leaf matches the default by its own id, a branch by the default's parent
            // id. Example: default id 7 with pid 3, and a branch with id 3 at position 2, gives
            // index 2, and SetOneLevel then selects child 7 inside it. A later match overwrites an
            // earlier one.
            if (defaultCatalogue != null)
            {
                if (_catalogue.IsLeaf()) //叶子节点
                {
                    if (defaultCatalogue.id == _catalogue.id)
                    {
                        index = i;
                    }
                }
                else
                {
                    if (defaultCatalogue.pid == _catalogue.id)
                    {
                        index = i;
                    }
                }
            }
            catalogueNames.Add(_catalogue.GetName());
            i++;
        }
        oneDropdown.AddOptions(catalogueNames);
        // Called directly for the same reason as in SetOneLevel, so that the second level and
        // curCatalogue are filled even when the index stays 0. The value is set first, as
        // SetTwoLevel reads the parent from it.
        oneDropdown.value = index;
        SetOneLevel(index);
    }

    public override void OnClose()
    {

    }
}
