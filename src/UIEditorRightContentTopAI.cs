/*
 * Shows a row of selectable text items built from a key list, marking the key equal to curent as
 * selected. With no keys, it shows only curent as a title. InitUI(keys, curent, ActionChange)
 * returns every shown item to a pool, then draws one item per key, reusing pooled items before
 * instantiating prefab_item. Clicking an item reports its value through ActionChange and re-marks
 * every item by comparing its data with the new selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightContentTopAI : MonoBehaviour
{
    private System.Action<string> ActionChange;

    [SerializeField] private Text text_title;
    [SerializeField] private UIEventItemText prefab_item;
    [SerializeField] private Transform tra_parent;
    /// <summary>
    /// list holds the items on screen, and pool holds hidden items waiting for reuse.
    /// </summary>
    private List<UIEventItemText> list = new List<UIEventItemText> { };
    private List<UIEventItemText> pool = new List<UIEventItemText> { };
    private List<string> keys;
    private string curent;
    private bool b_init_ok = true;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
        ActionChange = null;
    }

    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void InitUI(List<string> keys, string curent, System.Action<string> ActionChange)
    {
        this.keys = keys;
        this.curent = curent;
        this.ActionChange = ActionChange;
        InitUI();
    }

    private void InitUI()
    {
        // Recycles all shown items first, so a redraw never duplicates entries. The title path
        // returns right after, leaving no items visible.
        AddPool(ref list);

        if (keys == null || keys.Count == 0)
        {
            text_title.text = curent;
            text_title.gameObject.SetActive(true);
            return;
        }
        else
        {
            text_title.gameObject.SetActive(false);
        }

        for (int i = 0; i < keys.Count; i++)
        {
            // Selection is by string equality, so if a key equal to curent appears twice, both
            // items are marked.
            InitUIItem(keys[i], i, keys[i] == curent);
        }
    }

    private void InitUIItem(string value, int index, bool b)
    {
        var item = GetUIEventItem();
        item.transform.SetSiblingIndex(index);
        item.transform.SetParent(tra_parent);
        item.gameObject.SetActive(true);
        item.transform.localScale = Vector3.one;
        item.transform.eulerAngles = Vector3.zero;
        item.SetData(value);
        item.Init(b);
        list.Add(item);
        item.OnClickIcon = () =>
        {
            // The callback runs before curent changes and before the items are re-marked.
            ActionChange?.Invoke(value);
            curent = value;
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Init(list[i].GetData() == curent);
            }
        };
    }

    private UIEventItemText GetUIEventItem()
    {
        if (pool.Count == 0)
        {
            return GameObject.Instantiate(prefab_item.gameObject).GetComponent<UIEventItemText>();
        }
        else
        {
            // Takes the oldest pooled item first.
            var t = pool[0];
            pool.RemoveAt(0);
            return t;
        }
    }

    private void AddPool(ref List<UIEventItemText> target)
    {
        if (target == null)
        {
            return;
        }
        for (int i = 0; i < target.Count; i++)
        {
            AddPool(target[i]);
        }
        target.Clear();
    }

    private void AddPool(UIEventItemText item)
    {
        if (item == null)
        {
            return;
        }
        {
            // Pooled items are only deactivated, not destroyed or unparented.
            item.gameObject.SetActive(false);
            pool.Add(item);
        }
    }
}
