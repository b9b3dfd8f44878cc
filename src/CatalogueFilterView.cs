/*
 * Shows up to three tiers of catalogue filter buttons and lets the user pick one entry per tier.
 * Init stores the catalogue roots, the selection list and a callback, then InitUI rebuilds
 * everything. The rebuild returns all buttons to a shared pool, draws tier 0 from the roots, and
 * draws tier 1 and tier 2 only while the slot above them holds a selection. Each click writes into
 * the selection list and triggers another rebuild. The OK button passes that same list to the
 * callback and closes the view.
 */
using Config;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CatalogueFilterView : UIBase
{
    /// <summary>
    /// Only the OK listener is wired here; the data for the panel comes from a separate Init call.
    /// </summary>
    public override void OnOpen()
    {
        InitEvent();
    }
    public override void OnClose()
    {
        // With the callback cleared, pressing OK after reopening without a new Init reports to no
        // one.
        ActionCallBack = null;
    }
    public override void OnForceClose()
    {
    }

    //--------------------------------------------------------------------

    private List<UIEventItemCatalogue> pools = new List<UIEventItemCatalogue>();

    /// <summary>
    /// Cloned by GetUIEventItemCatalogue, but only when the pool is empty.
    /// </summary>
    [SerializeField]
    private UIEventItemCatalogue item_prefab;
    [SerializeField]
    private Text text_title;
    [SerializeField]
    private UIEventItem event_tex;
    [SerializeField]
    private Button btn_ok;
    [SerializeField]
    private RectTransform rect_class1;
    [SerializeField]
    private RectTransform rect_class2;
    [SerializeField]
    private RectTransform rect_class3;



    [SerializeField]
    private Text text_class1;
    [SerializeField]
    private Text text_class2;
    [SerializeField]
    private Text text_class3;



    List<Catalogue> all_catas;
    /// <summary>
    /// Holds one slot per tier, indexed by class_index. Clicks write into this same list object
    /// from Init, and FunClickOK passes it back without copying.
    /// </summary>
    List<Catalogue> curent_cata;
    System.Action<List<Catalogue>> ActionCallBack;

    /// <summary>
    /// Holds each tier's buttons in creation order, so they can be sent back to the pool and
    /// re-ordered in the layout.
    /// </summary>
    List<UIEventItemCatalogue> items_class1 = new List<UIEventItemCatalogue>();
    List<UIEventItemCatalogue> items_class2 = new List<UIEventItemCatalogue>();
    List<UIEventItemCatalogue> items_class3 = new List<UIEventItemCatalogue>();

    bool b_init_ok = true;

    public void Init(string tilte, List<Catalogue> all_catas, List<Catalogue> curent_cata, System.Action<List<Catalogue>> ActionCallBack)
    {
        this.all_catas = all_catas;
        this.curent_cata = curent_cata;
        this.ActionCallBack = ActionCallBack;
        this.text_title.text = tilte;


        InitUI();
    }

    /// <summary>
    /// Rebuilds all tiers from scratch. Pooling every current button first means buttons can be
    /// handed out again to any tier.
    /// </summary>
    private void InitUI()
    {
        b_init_ok = false;

        AddPool(items_class1);
        AddPool(items_class2);
        AddPool(items_class3);

        this.rect_class1.gameObject.SetActive(false);
        this.rect_class2.gameObject.SetActive(false);
        this.rect_class3.gameObject.SetActive(false);

        this.text_class1.gameObject.SetActive(false);
        this.text_class2.gameObject.SetActive(false);
        this.text_class3.gameObject.SetActive(false);




        InitUI(0, all_catas, curent_cata, rect_class1, text_class1, "大类");
        rect_class1.gameObject.SetActive(true);
        text_class1.gameObject.SetActive(true);

        // Example: a selection of [A, null, null] shows tier 0 plus tier 1 built from A's
        // children, while tier 2 stays hidden.
        var xx1 = GetChooseByIndex(0, curent_cata);
        if (xx1 != null)
        {
            InitUI(1, xx1.children, curent_cata, rect_class2, text_class2, "子类");
            rect_class2.gameObject.SetActive(true);
            text_class2.gameObject.SetActive(true);
            var xx2 = GetChooseByIndex(1, curent_cata);
            if (xx2 != null)
            {
                InitUI(2, xx2.children, curent_cata, rect_class3, text_class3, "细类");
                rect_class3.gameObject.SetActive(true);
                text_class3.gameObject.SetActive(true);
            }
        }

        //layout 排序
        SetSiblingIndex(items_class1);
        SetSiblingIndex(items_class2);
        SetSiblingIndex(items_class3);

        b_init_ok = true;
    }

    /// <summary>
    /// Pooled buttons keep whatever sibling index they had before. Resetting the index to the list
    /// order keeps the catch-all button first in the layout.
    /// </summary>
    void SetSiblingIndex(List<UIEventItemCatalogue> items)
    {
        if (items == null)
            return;

        for (int i = 0; i < items.Count; ++i)
        {
            var xx = items[i];
            if (xx == null)
                continue;
            xx.transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// A null catas adds no buttons and leaves the label unset. The caller still activates the
    /// tier's rect.
    /// </summary>
    void InitUI(int class_index, List<Catalogue> catas, List<Catalogue> choose, RectTransform rect, Text text, string info)
    {
        if (catas == null)
            return;
        // A null data entry comes first in every tier as the catch-all button.
        InitUIItem(class_index, null, choose, rect);

        for (int i = 0; i < catas.Count; ++i)
        {
            var xx = catas[i];
            if (xx == null)
                return;

            InitUIItem(class_index, xx, choose, rect);

        }

        text.text = info;
    }


    /// <summary>
    /// Takes a button from the pool, places it under rect, and binds it to data and the selection
    /// for its tier.
    /// </summary>
    void InitUIItem(int class_index, Catalogue data, List<Catalogue> choose, RectTransform rect)
    {
        var xx = GetUIEventItemCatalogue();
        xx.transform.SetParent(rect);
        xx.transform.localEulerAngles = Vector3.zero;
        xx.transform.localScale = Vector3.one;
        xx.gameObject.SetActive(true);

        var c = GetChooseByIndex(class_index, choose);

        bool b_choose = false;

        string name = "";
        if (data == null)
        {
            name = "全部";
            // The catch-all button is highlighted when nothing is chosen at this tier.
            b_choose = (c == null);
        }
        else
        {
            name = data.name;
            b_choose = (c != null) && (data.id == c.id);
        }



        xx.Init(b_choose, class_index, data, name);
        // The closure captures class_index and data. A click on the catch-all button stores null,
        // which hides the tiers below it on rebuild.
        xx.OnClickIcon = () =>
        {
            // The write only happens when the list already has a slot for this tier and the value
            // changes. Clearing the deeper slots stops a stale child selection from surviving
            // under a new parent. Either way, the view rebuilds.
            if(curent_cata.Count>class_index && curent_cata[class_index]!=data)
            {
                curent_cata[class_index] = data;
                for (int i = class_index + 1; i < curent_cata.Count; ++i)
                {
                    curent_cata[i] = null;
                }
            }



            InitUI();
        };

        if (class_index == 0)
        {
            items_class1.Add(xx);
        }
        else if (class_index == 1)
        {
            items_class2.Add(xx);
        }
        else
        {
            items_class3.Add(xx);
        }
    }

    /// <summary>
    /// Returns null when choose is null or has no slot at class_index, so the tiers below stay
    /// hidden.
    /// </summary>
    Catalogue GetChooseByIndex(int class_index, List<Catalogue> choose)
    {
        Catalogue c = null;
        if (choose == null || choose.Count <= class_index)
        {
            c = null;
        }
        else
        {
            c = choose[class_index];
        }

        return c;
    }


    /// <summary>
    /// Deactivates the buttons and moves them into the shared pool, then empties the tier list so
    /// nothing is pooled twice.
    /// </summary>
    void AddPool(List<UIEventItemCatalogue> items)
    {
        if (items == null)
            return;

        for (int i = 0; i < items.Count; ++i)
        {
            AddPool(items[i]);
        }

        items.Clear();
    }
    void AddPool(UIEventItemCatalogue item)
    {
        if (item == null)
            return;
        pools.Add(item);
        item.gameObject.SetActive(false);
    }

    UIEventItemCatalogue GetUIEventItemCatalogue()
    {
        // New buttons are created only when the pool is empty; otherwise the first pooled button
        // is reused.
        if (pools.Count == 0)
        {

            var xx = GameObject.Instantiate(item_prefab.gameObject).GetComponent<UIEventItemCatalogue>();
            xx.gameObject.SetActive(true);
            return xx;
        }

        var xxx = pools[0];
        xxx.gameObject.SetActive(true);
        pools.RemoveAt(0);

        return xxx;
    }



    void InitEvent()
    {
        btn_ok.onClick.AddListener(FunClickOK);
    }
    void FunClickOK()
    {
        ActionCallBack?.Invoke(curent_cata);
        UIMgr.Instance.Close(nameof(CatalogueFilterView));
    }


}
/// <summary>
/// Carries a render texture plus optional pointer callbacks for whoever displays it. The callbacks
/// are grouped by press, release and drag for each mouse button and for a single touch, plus click
/// and scroll.
/// </summary>
public class ShowViewData
{

    public RenderTexture view_rt;

    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionMouseLeftDown;
    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionMouseCenterDown;
    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionMouseRightDown;
    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionTouchOneDown;

    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionMouseLeftUp;
    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionMouseCenterUp;
    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionMouseRightUp;
    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionTouchOneUp;

    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionMouseLeftDrag;
    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionMouseCenterDrag;
    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionMouseRightDrag;
    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionTouchOneDrag;

    public System.Action ActionClick;
    public System.Action<UnityEngine.EventSystems.PointerEventData> ActionScroll;
}
