/*
 * Lays out a list of strings as chips that flow left to right and wrap to new rows within
 * max_width, with a toggle chip after them when needed. InitUI(strs) returns all chips to a pool
 * and places up to 3 strings, or up to 15 while the event_xiala toggle is on. It tracks the next
 * chip position in pos_x and pos_y, and rows go downward as pos_y becomes more negative. The
 * toggle appears only with more than 3 strings. Clicking it flips b_is_xiala and raises
 * ActionChangeXiaLa for the owner to rebuild. Clicking a chip raises ActionClickItem with its
 * original string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightSearchCentent : MonoBehaviour
{
    public System.Action<string> ActionClickItem;
    public System.Action ActionChangeXiaLa;
    [SerializeField] private UIEventItem event_xiala;
    [SerializeField] private RectTransform rect_content;
    [SerializeField] private UIEditorRightSearchCententItem prefab_item;
    /// <summary>
    /// Cursor for the next chip's anchored position, reset to (0,0) by each InitUI. pos_y only
    /// decreases as rows are added.
    /// </summary>
    private float pos_x = 0;
    private float pos_y = 0;
    [SerializeField] private int max_width = 304;
    [SerializeField] private int height = 40;
    [SerializeField] private int magin_x = 8;
    [SerializeField] private int magin_y = 8;
    private List<UIEditorRightSearchCententItem> list = new List<UIEditorRightSearchCententItem> { };
    private List<UIEditorRightSearchCententItem> pool = new List<UIEditorRightSearchCententItem> { };
    /// <summary>
    /// Item cap while b_is_xiala is on. While it is off, InitUI shows at most 3.
    /// </summary>
    private const int Max_item_num = 15;
    private const int Default_item_num = 3;
    private bool b_is_xiala = false;

    private List<string> strs;

    private void Awake()
    {
        if (event_xiala != null)
        {
            event_xiala.OnClickIcon = () =>
            {
                b_is_xiala = !b_is_xiala;
                ActionChangeXiaLa?.Invoke();
            };
        }
    }

    public void InitUI(List<string> strs)
    {
        this.strs = strs;
        InitUI();
    }

    private void InitUI()
    {
        pos_x = 0;
        pos_y = 0;
        AddPool(ref list);

        bool b = false;
        int num = 0;
        if (strs != null)
        {
            // For example, 4 strings with the toggle off show 3 chips plus the toggle.
            if (strs.Count > Default_item_num)
            {
                b = true;
            }

            if (b_is_xiala)
            {
                num = Max_item_num;
            }
            else
            {
                num = 3;
            }
            // Indices past the end are skipped, so fewer strings than num just give fewer chips,
            // and strings beyond num are not shown.
            for (int i = 0; i < num; i++)
            {
                if (i < strs.Count)
                {
                    InitUIItem(strs[i], i);
                }
            }
        }


        if (event_xiala != null)
        {
            event_xiala.gameObject.SetActive(b);
            event_xiala.Init(b_is_xiala);
            if (b)
            {
                var t = event_xiala.GetComponent<RectTransform>();
                if (t != null)
                {
                    // The toggle moves to a new row if the cursor is already past max_width or the
                    // toggle would not fit in the rest of the row. It moves down by its own height
                    // plus magin_y.
                    if (pos_x > max_width)
                    {
                        pos_x = 0;
                        pos_y = pos_y - t.rect.height;
                        pos_y = pos_y - magin_y;
                    }
                    else if (pos_x + t.rect.width > max_width)
                    {
                        pos_x = 0;
                        pos_y = pos_y - t.rect.height;
                        pos_y = pos_y - magin_y;
                    }
                }
                t.anchoredPosition = new Vector2(pos_x, pos_y);
                event_xiala.transform.SetSiblingIndex(num);
            }
        }
        // Height is the distance moved down plus one row. For example, two rows with height 40 and
        // magin_y 8 end at pos_y -48, giving 48 + 40 = 88. With null or empty strs the height is
        // 0.
        rect_content.sizeDelta = new Vector2(max_width, -pos_y + ((strs != null && strs.Count > 0) ? height : 0));
    }

    private void InitUIItem(string value, int index)
    {
        // Keeps the string as passed, because TryText receives value by ref, and the click
        // callback reports this copy.
        var olds = value;
        var item = GetUIEditorRightSearchCententItem();
        item.transform.SetSiblingIndex(index);
        item.Init(false);
        item.transform.SetParent(rect_content);
        item.gameObject.SetActive(true);
        item.transform.localScale = Vector3.one;
        item.transform.eulerAngles = Vector3.zero;
        list.Add(item);

        float texrw = 0;
        item.TryText(max_width * 2, ref value, ref texrw, false);

        // Chip width is half of texrw plus 32, so texrw 100 gives 50 + 32 = 82.
        float wi = texrw * 0.5f + 16 + 16;
        float he = height;

        // A chip wraps when the cursor is already past max_width, or when it would overflow and
        // the row already holds a chip. For example, with max_width 304, pos_x 250 and width 82,
        // 332 > 304, so it wraps to pos_y -48. A chip wider than max_width at the start of a row
        // stays on that row.
        if (pos_x > max_width)
        {
            pos_x = 0;
            pos_y = pos_y - height;
            pos_y = pos_y - magin_y;
        }
        else if (pos_x + wi > max_width && pos_x != 0)
        {
            pos_x = 0;
            pos_y = pos_y - height;
            pos_y = pos_y - magin_y;
        }
        item.Init(value, new Vector2(pos_x, pos_y), wi, he);
        // For example, a chip of width 82 with magin_x 8 moves pos_x from 0 to 90.
        pos_x = pos_x + wi;
        pos_x = pos_x + magin_x;
        item.OnClickIcon = () =>
        {
            ActionClickItem?.Invoke(olds);
        };
    }

    private UIEditorRightSearchCententItem GetUIEditorRightSearchCententItem()
    {
        if (pool.Count == 0)
        {
            return GameObject.Instantiate(prefab_item.gameObject).GetComponent<UIEditorRightSearchCententItem>();
        }
        else
        {
            // Reuses the oldest pooled chip first.
            var t = pool[0];
            pool.RemoveAt(0);
            return t;
        }
    }

    private void AddPool(ref List<UIEditorRightSearchCententItem> target)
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

    private void AddPool(UIEditorRightSearchCententItem item)
    {
        if (item == null)
        {
            return;
        }
        {
            // Pooled chips are deactivated but keep their parent.
            item.gameObject.SetActive(false);
            pool.Add(item);
        }
    }
}
