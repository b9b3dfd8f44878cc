/*
 * Closed variant of the catalogue title: it stores the editor controller given by its parent and
 * drops its ActionChangeTitle subscribers when destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightCatalogueTitleClose : MonoBehaviour
{
    public System.Action ActionChangeTitle;

    [SerializeField]
    UIEventItemCatalogue item_prefab;

    [SerializeField]
    RectTransform rect;

    EditorControlMng con;

    List<UIEventItemCatalogue> pools = new List<UIEventItemCatalogue>();
    List<UIEventItemCatalogue> list = new List<UIEventItemCatalogue>();


    private void OnDestroy() {
        ActionChangeTitle = null;
    }

    public void InitUI(EditorControlMng con) {
        this.con = con;

    }
}
