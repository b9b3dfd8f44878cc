/*
 * A dialog for choosing a two-level save catalogue, entering a name, optionally setting a
 * fixed-colour flag and collecting tags, then handing them to a callback. Init fills the first
 * dropdown, selecting the entry whose id matches the default catalogue's pid, and calls
 * SetOneLevel. SetOneLevel fills the second dropdown from that entry's children and selects the
 * child whose id matches the default; an entry without children becomes the current catalogue
 * itself. Each selection ends in ChangeCatalogue, which sets currCatalogue and refreshes the tag
 * control. Confirm requires a non-empty name, calls the callback only when both it and a current
 * catalogue are set, and then closes the dialog.
 */
using Config;
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SaveColumnArkView : UIBase
{
    public Dropdown oneDropdown;
    public Dropdown twoDropdown;
    public InputField nameInput;

    public Button btnClose;
    public Button btnConfirm;
    public Toggle togFixedColor;
    public TagShowCtl tagShowCtl;
    List<Catalogue> selectCatalogues = new List<Catalogue>();
    List<ModelGroupCtl> arks;
    Catalogue defaultCatalogue;
    BasicComponent currBC;
    public Catalogue currCatalogue;

    public Action<Catalogue, string, bool?, List<string>> callBack;

    public void Start()
    {
        btnClose.onClick.AddListener(delegate
        {
            UIMgr.Instance.Close(nameof(SaveColumnArkView));
        });
        btnConfirm.onClick.AddListener(delegate
        {
            // An empty name shows a hint and returns, so the dialog stays open.
            if (string.IsNullOrEmpty(nameInput.text))
            {
                UIMgr.Instance.Open(nameof(HintInfoView), false, (obj) =>
                {
                    HintInfoView hint = obj.GetComponent<HintInfoView>();
                    hint.SetInit(MultilingualManage.Instance.GetLanguageValueForID("21"),3);
                });
                return;
            }
            if (callBack != null && currCatalogue != null)
            {
                // isFixed stays null when the toggle's parent is hidden, which is the case after
                // Init with CanFixedColor false, so the callback can tell an unoffered option from
                // one that is switched off.
                bool? isFixed = null;
                if (togFixedColor.transform.parent.gameObject.activeSelf)
                {
                    isFixed = togFixedColor.isOn;
                }
                callBack(currCatalogue, nameInput.text, isFixed, tagShowCtl.GetTags());
            }
            UIMgr.Instance.Close(nameof(SaveColumnArkView));
        });

        //在点击二级菜单
        oneDropdown.onValueChanged.AddListener(SetOneLevel);
        twoDropdown.onValueChanged.AddListener(SetTwoLevel);
    }




    public override void OnOpen()
    {
        // Only the name is reset, so the dropdowns and tags keep whatever the last Init set.
        nameInput.text = string.Empty;
    }

    public void ChangeCatalogue(Catalogue _currCatalogue)
    {
        currCatalogue = _currCatalogue;
        if (arks != null)
        {
            // With arks, the shown tags come from GetArkTags over the arks and the catalogue's
            // tags; without arks, the tag control gets null.
            List<string> tags = FCLComm.GetArkTags(arks, currCatalogue.GetTags());
            tagShowCtl?.Init(tags, currCatalogue);
        }
        else
        {
            tagShowCtl?.Init(null, currCatalogue);
        }
    }

    private void SetTwoLevel(int arg0)
    {
        // The first-level index is read from oneDropdown.value, so that dropdown must already be
        // on the parent entry; Init sets its value before calling SetOneLevel.
        ChangeCatalogue(selectCatalogues[oneDropdown.value].children[arg0]);
    }

    void SetOneLevel(int arg0)
    {
        Debug.Log("设置一级菜单=" + arg0);
        twoDropdown.ClearOptions();
        twoDropdown.value = -1;
        List<string> stringList = new List<string>();
        int num = 0;
        int defaultNum = 0;
        // When the entry has no children, the second dropdown is hidden and the entry itself is
        // chosen.
        if (selectCatalogues[arg0].children != null && selectCatalogues[arg0].children.Count > 0)
        {
            twoDropdown.gameObject.SetActive(true);
            foreach (var item in selectCatalogues[arg0].children)
            {
                // The second level matches the default by its own id, while the first level
                // matches by pid; a default with id 7 and pid 3 selects entry 3, then its child 7.
                // Without a match, index 0 is used.
                if (defaultCatalogue != null && defaultCatalogue.id == item.id)
                {
                    defaultNum = num;
                }
                stringList.Add(item.GetName());
                num++;
            }
            twoDropdown.AddOptions(stringList);
            // SetTwoLevel is called directly because setting the value may not fire onValueChanged
            // when the index is unchanged.
            SetTwoLevel(defaultNum);
            twoDropdown.value = defaultNum;
        }
        else
        {
            twoDropdown.gameObject.SetActive(false);
            ChangeCatalogue(selectCatalogues[arg0]);
        }

    }

    public void Init(List<Catalogue> _selectCatalogues, Catalogue _defaultCatalogue = null, Action<Catalogue, string, bool?, List<string>> _callBack = null, bool CanFixedColor = false, List<ModelGroupCtl> _arks = null)
    {
        // Nothing is changed on this return, so the previous catalogues and callback remain in
        // place.
        if (_selectCatalogues == null || _selectCatalogues.Count == 0)
        {
            Debug.Log("无保存目录，可能是目录已发生改变");
            return;
        }
        arks = _arks;

        togFixedColor.transform.parent.gameObject.SetActive(CanFixedColor);

        selectCatalogues = _selectCatalogues;
        defaultCatalogue = _defaultCatalogue;
        oneDropdown.ClearOptions();
        oneDropdown.value = -1;
        callBack = _callBack;
        List<string> stringList = new List<string>();
        int num = 0;
        int defaultNum = 0;
        foreach (var item in selectCatalogues)
        {
            if (defaultCatalogue != null && defaultCatalogue.pid == item.id)
            {
                defaultNum = num;
            }
            stringList.Add(item.GetName());
            num++;
        }
        // AddOptions appends without clearing, so the old options are cleared above first.
        oneDropdown.AddOptions(stringList);
        // If the value changes, this setter can already fire SetOneLevel through the listener; the
        // explicit call below covers an unchanged value.
        oneDropdown.value = defaultNum;
        SetOneLevel(defaultNum);
    }



    public override void OnClose()
    {
    }
}
