/*
 * Keeps a template RectTransform hidden from Awake on, plus a private list of spawned rows that
 * DestroyList destroys last to first before clearing.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FCLComponentView : MonoBehaviour
{
    public RectTransform rectParent;
    public RectTransform rectTemp;
    private List<RectTransform> listComponent = new List<RectTransform>();

    public void Awake()
    {
        rectTemp.gameObject.SetActive(false);
    }

    public void Init()
    {
    }

    private void DestroyList()
    {
        for (int i = listComponent.Count - 1; i >= 0; i--)
        {
            Destroy(listComponent[i].gameObject);
        }

        listComponent.Clear();
    }
}
