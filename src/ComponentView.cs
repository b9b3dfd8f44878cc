/*
 * Keeps a template RectTransform hidden from Awake onward, plus a list of spawned RectTransforms
 * that DestroyList destroys in reverse order before emptying the list.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ComponentView : MonoBehaviour
{
    public RectTransform rectParent;
    public RectTransform rectTemp;
    public void Awake()
    {
        rectTemp.gameObject.SetActive(false);
    }
    public void Init()
    {

    }
    private List<RectTransform> listComponent = new List<RectTransform>();
    private void DestroyList()
    {
        // Walks backwards, and Clear runs only after every entry has been passed to Destroy.
        for (int i = listComponent.Count - 1; i >= 0; i--)
        {
            Destroy(listComponent[i].gameObject);
        }
        listComponent.Clear();
    }
}
