/*
 * A clickable catalogue entry for a list. It holds the Catalogue it shows, writes that catalogue's
 * name (or a given string) into every bound Text, and raises OnClick with itself when its Button
 * is pressed. Owners switch the add or delete icon on to show which list the entry sits in.
 */
using Config;
using BelraDor;
using ZalreRen;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CalleryCatalogueItem : MonoBehaviour
{
    public Catalogue currCata;
    public RectTransform rectDeleteIcon;

    public RectTransform rectAddIcon;

    public List<Text> listNames;

    private Button btnOnClick;

    /// <summary>
    /// The owning list assigns this after instantiation. The Awake listener reads it at click time,
    /// so an assignment made after Awake still takes effect.
    /// </summary>
    public Action<CalleryCatalogueItem> OnClick;
    public void Awake()
    {
        this.btnOnClick = this.GetComponent<Button>();
        if (this.btnOnClick != null)
        {
            this.btnOnClick.onClick.AddListener(() =>
            {
                this.OnClick?.Invoke(this);
            });
        }
    }

    public void SetDeleteIcon(bool show = false)
    {
        if(this.rectDeleteIcon != null)
        {
            this.rectDeleteIcon.gameObject.SetActive(show);
        }
    }

    public void SetAddIcon(bool show = false)
    {
        if (this.rectAddIcon != null)
        {
            this.rectAddIcon.gameObject.SetActive(show);
        }

    }

    public void Init(Catalogue catalogue)
    {
        currCata = catalogue;

        // The GuideToggleTag is added only while the guide is active, keyed by the catalogue id;
        // for example, id 12 gives the key "C_12".
        if (SingletonMono<GuideManager>.Instance != null && SingletonMono<GuideManager>.Instance.IsGuide)
        {
            GuideToggleTag tag = ZalreRen.UITools.AddMissingComponent<GuideToggleTag>(this.gameObject);
            tag.SetKey("C_" + catalogue.id);
        }

        if(this.listNames != null && this.listNames.Count > 0)
        {
            foreach (var name in listNames)
            {
                name.text = catalogue.GetName();
            }
        }
    }
    public void Init(string strName)
    {
        // Clearing currCata leaves the entry showing only text, with no catalogue behind it.
        currCata = null;

        if (this.listNames != null && this.listNames.Count > 0)
        {
            foreach (var name in listNames)
            {
                name.text = strName;
            }
        }
    }
}
