/*
 * One selectable row in a list of quote data. Init shows the project name, replaces the button
 * listeners so a click reports this item through OnItemClick, and resets the row to unselected.
 * Selected and UnSelected switch the highlight image and the name colour between orange and white.
 */
using System;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaoJiaItem : MonoBehaviour
{
    public Button btnSelect;
    public Image imageSelect;
    public Text textName;

    public Action<BaoJiaItem> OnItemClick;

    public BaoJiaData data;
    public void Init(BaoJiaData data)
    {
        this.data = data;
        this.textName.text = data.projectName;

        btnSelect.onClick.RemoveAllListeners();
        btnSelect.onClick.AddListener(() => {  OnItemClick?.Invoke(this); });

        UnSelected();
    }

    public void Selected()
    {
        imageSelect.gameObject.SetActive(true);
        textName.color = new Color(1f, 0.450980407f, 0f, 1f);
    }
    public void UnSelected()
    {
        imageSelect.gameObject.SetActive(false);
        textName.color = Color.white;
    }
}
