/*
 * Builds one UIVideoRecordTimeLineAniItem row per non-null entry in data.anis, reusing rows cached
 * per data entry. Init stores the data and rebuilds: every shown row is hidden, then each entry
 * gets a cached or newly cloned row that is initialized, wired to FunActionCtrl and ordered by its
 * list index. Row events pass up through ActionCtrl, except while a rebuild is running.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIVideoRecordTimeLineAni : MonoBehaviour
{
    public System.Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;

    [SerializeField] private UIVideoRecordTimeLineAniItem item;
    [SerializeField] private RectTransform rect;
    protected VideoRecord.RecordDataAni data;

    /// <summary>
    /// Rows currently shown, in build order; cleared and refilled on each rebuild.
    /// </summary>
    private List<UIVideoRecordTimeLineAniItem> list = new List<UIVideoRecordTimeLineAniItem>();
    /// <summary>
    /// Cache keyed by the entry object itself; entries are never removed, so rows for entries that
    /// leave data.anis stay hidden but alive.
    /// </summary>
    private Dictionary<VideoRecord.RecordDataAniSinge, UIVideoRecordTimeLineAniItem> creates = new Dictionary<VideoRecord.RecordDataAniSinge, UIVideoRecordTimeLineAniItem>();
    private bool b_init_ok;
    private int num;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionCtrl = null;
    }

    public void Init(VideoRecord.RecordDataAni data)
    {
        this.data = data;
        InitUI();
    }

    private void InitEvent()
    {
       
    }

    private void FunActionCtrl(UIVideoRecordCustom.RecordCtrl t, List<object> pars)
    {
        // Drops row events raised while InitUI is rebuilding, since b_init_ok is false then.
        if (!b_init_ok)
        {
            return;
        }
        ActionCtrl?.Invoke(t, pars);
    }

    protected void InitUI()
	{
        b_init_ok = false;
        InitUIList();
        b_init_ok = true;
    }

    private void InitUIList()
    {
        // Hides every shown row and empties list; the rows stay in creates for reuse.
        AddPools();

        if (data == null)
        {
            return;
        }

        for (int i = 0; i < data.anis.Count; i++)
        {
            VideoRecord.RecordDataAniSinge singe_data = data.anis[i];
            if (singe_data != null)
            {
                UIVideoRecordTimeLineAniItem singe_item = GetItem(data.anis[i]);
                if (singe_item == null)
                {
                    continue;
                }
                singe_item.Init(singe_data);
                singe_item.ActionCtrl = FunActionCtrl;
                list.Add(singe_item);
                // Uses the entry's index, so null entries leave gaps: for [a, null, b], a goes to
                // sibling 0 and b to sibling 2.
                singe_item.transform.SetSiblingIndex(i);
            }
        }
    }


    private void AddPools()
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                list[i].gameObject.SetActive(false);
            }
        }
        list.Clear();
    }

    private UIVideoRecordTimeLineAniItem GetItem(VideoRecord.RecordDataAniSinge index)
    {
        if (creates.ContainsKey(index))
        {
            UIVideoRecordTimeLineAniItem s = creates[index];
            s.gameObject.SetActive(true);
            return s;
        }

        // Clones the template row and places it under the template's parent.
        GameObject obj = Instantiate(this.item.gameObject);
        UIVideoRecordTimeLineAniItem item = obj.GetComponent<UIVideoRecordTimeLineAniItem>();
        item.transform.SetParent(this.item.transform.parent);
        item.transform.localScale = Vector3.one;

        RectTransform rt = item.GetComponent<RectTransform>();
        rt.anchoredPosition = rect.anchoredPosition;
        // Offsets are zeroed first and sizeDelta copied last, so the clone ends with exactly
        // rect's anchors, pivot, position and size.
        rt.offsetMax = Vector2.zero;
        rt.offsetMin = Vector2.zero;
        rt.anchoredPosition3D = rect.anchoredPosition3D;
        rt.anchorMin = rect.anchorMin;
        rt.anchorMax = rect.anchorMax;
        rt.pivot = rect.pivot;
        rt.sizeDelta = rect.sizeDelta;

        item.gameObject.SetActive(true);
        creates.Add(index, item);
        return item;
    }
}
