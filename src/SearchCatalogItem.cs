/*
 * One search result row: it shows the first component's parent catalogue, catalogue and match
 * count, and returns its key/value pair when clicked.
 */
using System;
using System.Collections.Generic;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class SearchCatalogItem : MonoBehaviour
{
    public Button button;
    public Text textSearch;
    private KeyValuePair<long, List<BasicComponent>> currData;
    
    private Action<KeyValuePair<long, List<BasicComponent>>> CallBack;

    public void Awake()
    {
        button.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
      CallBack?.Invoke(currData);
    }

    public void Init(KeyValuePair<long, List<BasicComponent>> data, Action<KeyValuePair<long, List<BasicComponent>>> _CallBack = null)
    {
        CallBack = _CallBack;
        currData = data;
        if (textSearch != null)
        {
            // An empty or null list leaves the label unchanged. With three matches the text reads
            // "parent->catalogue:3".
            if (data.Value != null&&data.Value.Count>0)
            {
                var catalogue = data.Value[0].GetCatalogue();
                textSearch.text =$"{catalogue.GetParentCatalogue().name}->{data.Value[0].GetCatalogue().name}:{data.Value.Count}";
            }
        }
    }
}
