/*
 * Places dimension, marker and product labels of a 2D plane editor on a canvas, and reuses
 * inactive UI objects from per-type pools. CheckLabels runs a series of Check steps. Each step
 * clears its labels back to the pools when the editor state hides them; otherwise it builds them
 * from the kits, holes and custom areas reachable through conmng. CheckLines runs last and turns
 * the live labels into screen positions, scales and segments in lable_lines and ps, which
 * DrawLableLines renders. Clear returns everything to the pools so that the next CheckLabels
 * rebuilds. The margin input labels carry callbacks that move or stretch the current selection.
 */
using Data.House.Client;
using BelraDor;
using GLDraw;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 只做 文字放在画布上 UI界面的元素
/// 不要做其他 界面的显示 
/// 不要在这里 调用 EditorControl2D
/// </summary>
public class PlaneEditorLabel2D : EditorLabel2D
{
    /// <summary>
    /// Init resolves lablemng, conmng and con in a chain. Any of them stays null when the label
    /// manager or its control manager is not the plane type, and most Check methods return early or
    /// clear their labels when conmng or con is null.
    /// </summary>
    private PlaneEditorLabelMng lablemng;
    private PlaneEditorControlMng conmng;
    private PlaneEditorControl2D con;

    /// <summary>
    /// Init runs FindPrefab after base.FindPrefab, which copies the base class prefab_* references
    /// into these fields. Any value assigned in the inspector is replaced whenever Init runs.
    /// </summary>
    [SerializeField] private TextMesh item_scale_number_prefab;
    [SerializeField] private Text item_custom_text_prefab;
    [SerializeField] private UILableText item_text_lable_prefab;
    [SerializeField] private UILableInputSize2D item_input_size_prefab;
    [SerializeField] private UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab;
    [SerializeField] private UILableLead item_lead_lable_prefab;
    [SerializeField] private UILableLeadText item_lead_text_prefab;

    /// <summary>
    /// Metre-cell counts of the plate from the last scale ruler build. CheckScaleNumber rebuilds
    /// the ruler only when these differ from the current counts, and resets both to 0 when all
    /// three scale lists are empty.
    /// </summary>
    public int prve_width;
    public int prve_height;


    #region 池
    /// <summary>
    /// Pools of deactivated label objects. AddPool appends to the end of the matching pool, and the
    /// Get* methods take from index 0, so objects are reused in the order they were returned.
    /// </summary>
    private List<UILableWallTextSizeOut> text_size_pool { get; set; }
    private List<Text> room_info_texts_pool { get; set; }
    private List<TextMesh> scale_number_texts_pool { get; set; }
    private List<UILableInputSize2D> input_size_lables_pool { get; set; }
    private List<UILableText> text_pool { get; set; }

    private List<UILableLead> lead_pool { get; set; }
    private List<UILableLeadText> lead_text_pool { get; set; }
    #endregion

    #region 正式使用
    /// <summary>
    /// Filled by _AddWallOutSize with UILableWallTextSizeOut objects. The list is typed
    /// UILableBase, so CheckLines resolves AddSingeLines to the UILableBase overload for these
    /// entries, because C# picks the overload from the declared element type.
    /// </summary>
    public List<UILableBase> text_size_outs { get; set; }//外部的尺寸
    /// <summary>
    /// Leader-style size labels that _AddWallOutSizeLead creates for segments that LabelsList
    /// judged too short to label inline.
    /// </summary>
    public List<UILableLead> text_size_outs_lead { get; set; }//外部的尺寸 引线标注
    /// <summary>
    /// Product name leaders built in CheckOnOutSizeLabelsNew. CheckLeadProduct restacks them into
    /// aligned columns above the plate.
    /// </summary>
    public List<UILableLeadText> text_product_lead { get; set; }//产品放置

    /// <summary>
    /// One hole marker per hole outline. CheckDWText builds them only while this list is empty, so
    /// they stay unchanged until ClearDWText empties it.
    /// </summary>
    public List<UILableText> text_dws { get; set; }//洞口标记
    #endregion

    #region 改动了 需要在创建新的 入口前 Clear 的
    /// <summary>
    /// ClearCustomLineSize returns these entries to the pools, and CheckLines draws them through
    /// the UILableBase overload of AddSingeLines.
    /// </summary>
    public List<UILableBase> text_size_roots { get; set; }//顶面 外轮廓尺寸
    /// <summary>
    /// Size labels grouped by custom area. ClearCustomLineSize pools all values and empties the
    /// whole dictionary in one pass.
    /// </summary>
    public Dictionary<GLDrawObj2DPlaneAre, List<UILableBase>> text_size_customs { get; private set; }//自定义区域 的尺寸
    /// <summary>
    /// At most one offset label per custom area. CheckCustomOffset removes entries whose area is
    /// gone or too small, and adds entries for new areas with a non-zero offset.
    /// </summary>
    public Dictionary<GLDrawObj2DPlaneAre, UILableText> offset_customs { get; private set; }//自定义区域 的偏移量
    /// <summary>
    /// 自定义区域 的边距 标注
    /// </summary>
    public Dictionary<string, List<UILableBase>> custom_magin_labels_input { get; private set; }

    /// <summary>
    /// Works like custom_magin_labels_input, but for selected PX lines. The key is the concatenated
    /// hash codes of the selection. The dictionary is cleared before every Add, so it holds at most
    /// one key, and a matching key means the selection has not changed since the last build.
    /// </summary>
    public Dictionary<string, List<UILableBase>> px_magin_labels_input { get; private set; }

    /// <summary>
    /// Ruler numbers at 1000, 100 and 10 unit steps respectively, as placed by CheckScaleNumber.
    /// ClearScaleNumber pools all three lists together.
    /// </summary>
    public List<TextMesh> scale_number_texts_m { get; private set; }
    public List<TextMesh> scale_number_texts_dm { get; private set; }
    public List<TextMesh> scale_number_texts_cm { get; private set; }
    #endregion



    /// <summary>
    /// Segments in plane millimetre coordinates. CheckLines refills them on each pass and
    /// DrawLableLines renders them; ps holds the points that get a small filled dot.
    /// </summary>
    public List<List<UnityEngine.Vector2>> lable_lines { get; private set; }//文字部分的线
    public List<UnityEngine.Vector2> ps { get; private set; }//中心点部分




    /// <summary>
    /// Creates every pool and live container. The Get* methods, Clear and CheckLines index these
    /// without null checks, so no label work may run before this has been called.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        text_size_pool = new List<UILableWallTextSizeOut>();
        room_info_texts_pool = new List<Text>();
        scale_number_texts_pool = new List<TextMesh>();
        input_size_lables_pool = new List<UILableInputSize2D>();
        text_pool = new List<UILableText>();

        lead_pool = new List<UILableLead>();
        lead_text_pool = new List<UILableLeadText>();

        text_size_roots = new List<UILableBase>();
        text_size_outs_lead = new List<UILableLead>();
        text_dws = new List<UILableText>();
        text_product_lead = new List<UILableLeadText>();
        text_size_outs = new List<UILableBase>();
        text_size_customs = new Dictionary<GLDrawObj2DPlaneAre, List<UILableBase>>();
        offset_customs = new Dictionary<GLDrawObj2DPlaneAre, UILableText>();
        custom_magin_labels_input = new Dictionary<string, List<UILableBase>>();

        px_magin_labels_input = new Dictionary<string, List<UILableBase>>();
        scale_number_texts_m = new List<TextMesh>();
        scale_number_texts_dm = new List<TextMesh>();
        scale_number_texts_cm = new List<TextMesh>();
        lable_lines = new List<List<UnityEngine.Vector2>>();
        ps = new List<UnityEngine.Vector2>();
    }

    /// <summary>
    /// Hands both the pools and the live label collections to EditorLabel.Destroy after the base
    /// cleanup.
    /// </summary>
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();

        EditorLabel.Destroy(text_size_pool);
        EditorLabel.Destroy(room_info_texts_pool);
        EditorLabel.Destroy(scale_number_texts_pool);
        EditorLabel.Destroy(input_size_lables_pool);
        EditorLabel.Destroy(text_pool);

        EditorLabel.Destroy(lead_pool);
        EditorLabel.Destroy(lead_text_pool);

        EditorLabel.Destroy(text_size_roots);
        EditorLabel.Destroy(text_size_outs_lead);
        EditorLabel.Destroy(text_dws);
        EditorLabel.Destroy(text_product_lead);
        EditorLabel.Destroy(text_size_outs);
        EditorLabel.Destroy(text_size_customs);
        EditorLabel.Destroy(offset_customs);
        EditorLabel.Destroy(custom_magin_labels_input);
        EditorLabel.Destroy(px_magin_labels_input);
        EditorLabel.Destroy(scale_number_texts_m);
        EditorLabel.Destroy(scale_number_texts_dm);
        EditorLabel.Destroy(scale_number_texts_cm);
    }

    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();


    }

    /// <summary>
    /// Resolves the manager chain first and calls FindPrefab last, so the prefab fields are set
    /// only after base.Init has had its chance to prepare the base prefab references.
    /// </summary>
    public override void Init(EditorLabelMng mng, Transform label_parent)
    {
        base.Init(mng, label_parent);
        lablemng = GetLabelMng<PlaneEditorLabelMng>();
        if (lablemng != null)
        {
            conmng = lablemng.GetEditorControlMng<PlaneEditorControlMng>();
            if (conmng != null)
            {
                con = conmng.contrl2d as PlaneEditorControl2D;
            }
        }
        FindPrefab();
    }

    /// <summary>
    /// Runs base.FindPrefab before the copies below, so that the prefab_* values it sets are the
    /// ones copied into this class's fields.
    /// </summary>
    protected override void FindPrefab()
    {
        base.FindPrefab();
        item_scale_number_prefab = prefab_TextMesh;
        item_custom_text_prefab = prefab_Text;
        item_text_lable_prefab = prefab_UILableText;
        item_input_size_prefab = prefab_UILableInputSize2D;
        D_2D_item_wall_size_out_text_prefab = prefab_UILableWallTextSizeOut;

        item_lead_lable_prefab = prefab_UILableLead;
        item_lead_text_prefab = prefab_UILableLeadText;
    }



    #region 清除
    /// <summary>
    /// Returns the hole markers to the text pool and empties the list, which lets the next
    /// CheckDWText rebuild them from the current holes.
    /// </summary>
    private void ClearDWText()
    {
        if (text_dws != null)
        {
            for (int i = 0; i < text_dws.Count; i++)
            {
                if (text_dws[i] != null)
                {
                    AddPool(text_dws[i]);
                }
            }
            text_dws.Clear();
        }
    }

    /// <summary>
    /// Pools the root, custom, outside size and outside leader labels. Emptying text_size_outs here
    /// is one of the two conditions that CheckOnOutSizeLabelsNew needs before it rebuilds the
    /// outside dimensions.
    /// </summary>
    private void ClearCustomLineSize()
    {
        if (text_size_roots != null)
        {
            for (int i = 0; i < text_size_roots.Count; i++)
            {
                if (text_size_roots[i] != null)
                {
                    AddPool(text_size_roots[i]);
                }
            }
            text_size_roots.Clear();
        }

        if (text_size_customs != null)
        {
            foreach (var item in text_size_customs)
            {
                List<UILableBase> list = item.Value;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        AddPool(list[i]);
                    }
                }
            }
            text_size_customs.Clear();
        }

        if (text_size_outs != null)
        {
            for (int i = 0; i < text_size_outs.Count; i++)
            {
                if (text_size_outs[i] != null)
                {
                    AddPool(text_size_outs[i]);
                }
            }
            text_size_outs.Clear();
        }

        if (text_size_outs_lead != null)
        {
            for (int i = 0; i < text_size_outs_lead.Count; i++)
            {
                if (text_size_outs_lead[i] != null)
                {
                    AddPool(text_size_outs_lead[i]);
                }
            }
            text_size_outs_lead.Clear();
        }
    }

    /// <summary>
    /// Pools the product leaders. CheckOnOutSizeLabelsNew rebuilds only when both this list and
    /// text_size_outs are empty, which is why CheckCustomLines clears the two together.
    /// </summary>
    private void ClearProductLead()
    {
        if (text_product_lead != null)
        {
            for (int i = 0; i < text_product_lead.Count; i++)
            {
                if (text_product_lead[i] != null)
                {
                    AddPool(text_product_lead[i]);
                }
            }
            text_product_lead.Clear();
        }
    }

    /// <summary>
    /// Null values are passed straight to AddPool, which ignores them, so the dictionary can be
    /// emptied without any per-entry check.
    /// </summary>
    private void ClearCustomOffsets()
    {
        foreach (var item in offset_customs)//回收自定义的偏移量标注
        {
            UILableText lab = item.Value;
            AddPool(lab);
        }
        offset_customs.Clear();
    }

    /// <summary>
    /// Recreates any list that is null before the loops below, so callers can clear even if a list
    /// was replaced with null. This does not reset prve_width or prve_height; CheckScaleNumber does
    /// that when it finds all three lists empty.
    /// </summary>
    private void ClearScaleNumber()
    {
        if (scale_number_texts_m == null)
        {
            scale_number_texts_m = new List<TextMesh>();
        }

        if (scale_number_texts_dm == null)
        {
            scale_number_texts_dm = new List<TextMesh>();
        }
        if (scale_number_texts_cm == null)
        {
            scale_number_texts_cm = new List<TextMesh>();
        }

        for (int i = 0; i < scale_number_texts_m.Count; i++)
        {
            TextMesh item = scale_number_texts_m[i];
            AddPool(item);
        }
        scale_number_texts_m.Clear();

        for (int i = 0; i < scale_number_texts_dm.Count; i++)
        {
            TextMesh item = scale_number_texts_dm[i];
            AddPool(item);
        }
        scale_number_texts_dm.Clear();

        for (int i = 0; i < scale_number_texts_cm.Count; i++)
        {
            TextMesh item = scale_number_texts_cm[i];
            AddPool(item);
        }
        scale_number_texts_cm.Clear();
    }

    /// <summary>
    /// After this the dictionary is empty, so the next CheckCustomAreaMaginLabelsInput finds no
    /// matching key and builds fresh input labels.
    /// </summary>
    private void ClearCustomAreaMaginLabelsInput()
    {
        if (custom_magin_labels_input == null)
        {
            return;
        }
        foreach (var item in custom_magin_labels_input)
        {
            if (item.Value != null)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (item.Value[i] == null)
                    {
                        continue;
                    }
                    AddPool(item.Value[i]);
                }
            }
        }
        custom_magin_labels_input.Clear();
    }

    /// <summary>
    /// Same as ClearCustomAreaMaginLabelsInput, but for the PX margin labels, and it has the same
    /// effect on the next key check.
    /// </summary>
    private void ClearCustomPXMaginLabelsInput()
    {
        if (px_magin_labels_input == null)
        {
            return;
        }
        foreach (var item in px_magin_labels_input)
        {
            if (item.Value != null)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (item.Value[i] == null)
                    {
                        continue;
                    }
                    AddPool(item.Value[i]);
                }
            }
        }
        px_magin_labels_input.Clear();
    }
    #endregion


    /// <summary>
    /// Deactivates an object and files it in the pool for its type. The type tests run in the order
    /// written, so an object that matches several of these types goes to the first one that
    /// matches. An object of none of these types is neither pooled nor deactivated.
    /// </summary>
    private void AddPool(object obj)
    {
        if (obj == null)
        {
            return;
        }
        // The three specialised label types are tested before UILableText, so they end up in their
        // own pools rather than the shared text pool.
        if (obj is UILableWallTextSizeOut)
        {
            UILableWallTextSizeOut ui = obj as UILableWallTextSizeOut;
            ui.gameObject.SetActive(false);
            text_size_pool.Add(ui);
        }
        else if (obj is UILableLead)
        {
            UILableLead ui = obj as UILableLead;
            ui.gameObject.SetActive(false);
            lead_pool.Add(ui);
        }
        else if (obj is UILableLeadText)
        {
            UILableLeadText ui = obj as UILableLeadText;
            ui.gameObject.SetActive(false);
            lead_text_pool.Add(ui);
        }
        else if (obj is UILableText)
        {
            UILableText ui = obj as UILableText;
            ui.gameObject.SetActive(false);
            text_pool.Add(ui);
        }
        else if (obj is Text)
        {
            Text ui = obj as Text;
            ui.gameObject.SetActive(false);
            room_info_texts_pool.Add(ui);
        }
        else if (obj is TextMesh)
        {
            TextMesh ui = obj as TextMesh;
            ui.gameObject.SetActive(false);
            scale_number_texts_pool.Add(ui);
        }
        else if (obj is UILableInputSize2D)
        {
            UILableInputSize2D ui = obj as UILableInputSize2D;
            ui.gameObject.SetActive(false);
            input_size_lables_pool.Add(ui);
        }
    }

    /// <summary>
    /// Takes the oldest pooled label, or instantiates a new one under lable_parent when the pool is
    /// empty. Pooled objects come back inactive, so every caller calls SetActive(true) after
    /// SetData.
    /// </summary>
    private UILableWallTextSizeOut GetUILableWallTextSizeOut()
    {
        if (text_size_pool.Count == 0)
        {
            return Instantiate(D_2D_item_wall_size_out_text_prefab, lable_parent);
        }
        UILableWallTextSizeOut ret = text_size_pool[0];
        text_size_pool.RemoveAt(0);
        return ret;
    }

    /// <summary>
    /// Same pool pattern as GetUILableWallTextSizeOut, for outside leader labels.
    /// </summary>
    private UILableLead GetUILableLead()
    {
        if (lead_pool.Count == 0)
        {
            return Instantiate(item_lead_lable_prefab, lable_parent);
        }
        UILableLead ret = lead_pool[0];
        lead_pool.RemoveAt(0);
        return ret;
    }

    /// <summary>
    /// Same pool pattern, for product leader labels.
    /// </summary>
    private UILableLeadText GetUILableLeadText()
    {
        if (lead_text_pool.Count == 0)
        {
            return Instantiate(item_lead_text_prefab, lable_parent);
        }
        UILableLeadText ret = lead_text_pool[0];
        lead_text_pool.RemoveAt(0);
        return ret;
    }

    /// <summary>
    /// Same pool pattern, for plain text labels used as hole markers and offset labels.
    /// </summary>
    private UILableText GetUILableText()
    {
        if (text_pool.Count == 0)
        {
            return Instantiate(item_text_lable_prefab, lable_parent);
        }
        UILableText ret = text_pool[0];
        text_pool.RemoveAt(0);
        return ret;
    }

    /// <summary>
    /// Same pool pattern, for room info Text objects.
    /// </summary>
    private Text GetRoomInfoUIText()
    {
        if (room_info_texts_pool.Count == 0)
        {
            return Instantiate(item_custom_text_prefab, lable_parent);
        }
        Text ret = room_info_texts_pool[0];
        room_info_texts_pool.RemoveAt(0);
        return ret;
    }

    /// <summary>
    /// This getter alone also accepts a null pool and then falls back to instantiating.
    /// </summary>
    private TextMesh GetScaleNumberUIText()
    {
        if (scale_number_texts_pool == null || scale_number_texts_pool.Count == 0)
        {
            return Instantiate(item_scale_number_prefab, lable_parent);
        }
        TextMesh ret = scale_number_texts_pool[0];
        scale_number_texts_pool.RemoveAt(0);
        return ret;
    }

    /// <summary>
    /// Same pool pattern, for the editable margin input labels.
    /// </summary>
    private UILableInputSize2D GetUILableInputSize()
    {
        if (input_size_lables_pool.Count == 0)
        {
            return Instantiate(item_input_size_prefab, lable_parent);
        }
        UILableInputSize2D ret = input_size_lables_pool[0];
        input_size_lables_pool.RemoveAt(0);
        return ret;
    }

    /// <summary>
    /// Adds the label lines and dots from the most recent CheckLines pass after the base drawing.
    /// If Clear ran after that pass, the lists are empty and nothing is added.
    /// </summary>
    protected override void DoAdd()
    {
        base.DoAdd();
        DrawLableLines();
    }

    /// <summary>
    /// Prepares labels for a capture: it recolours outside size and leader texts to color_chutu and
    /// disables their SkinColor so it cannot reapply the skin colour. It also stores the current
    /// colours of the offset and hole labels. TakeUIOnCaptureScreenAfterChuTu reads both
    /// dictionaries, so the two calls must be paired.
    /// </summary>
    public override void TakeUIOnCaptureScreenBeforeChuTu()
    {
        // Clearing first keeps Dictionary.Add from throwing on a key left over from an earlier
        // capture that was not followed by the After call.
        dic_kin_temp.Clear();
        dic_text_color.Clear();
        if (text_size_outs != null)
        {
            for (int i = 0; i < text_size_outs.Count; i++)
            {
                if (text_size_outs[i] == null)
                {
                    continue;
                }
                // Labels without a Text component on the same object are skipped entirely, so
                // their SkinColor is not disabled and is not recorded either.
                Text item_text = text_size_outs[i].GetComponent<Text>();
                if (item_text == null)
                {
                    continue;
                }
                item_text.color = color_chutu;
                SkinColor sk = text_size_outs[i].GetComponent<SkinColor>();
                if (sk != null)
                {
                    // Only the first seen enabled state of a SkinColor is stored. This also
                    // prevents Add from throwing if two labels share one component.
                    if (!dic_kin_temp.ContainsKey(sk))
                    {
                        dic_kin_temp.Add(sk, sk.enabled);
                        sk.enabled = false;
                    }
                }
            }
        }
        if (text_size_outs_lead != null)
        {
            for (int i = 0; i < text_size_outs_lead.Count; i++)
            {
                if (text_size_outs_lead[i] == null)
                {
                    continue;
                }
                Text item_text = text_size_outs_lead[i].GetComponent<Text>();
                if (item_text == null)
                {
                    continue;
                }
                item_text.color = color_chutu;
                SkinColor sk = text_size_outs_lead[i].GetComponent<SkinColor>();
                if (sk != null)
                {
                    if (!dic_kin_temp.ContainsKey(sk))
                    {
                        dic_kin_temp.Add(sk, sk.enabled);
                        sk.enabled = false;
                    }
                }
            }
        }
        if (text_product_lead != null)
        {
            for (int i = 0; i < text_product_lead.Count; i++)
            {
                if (text_product_lead[i] == null)
                {
                    continue;
                }
                Text item_text = text_product_lead[i].GetComponent<Text>();
                if (item_text == null)
                {
                    continue;
                }
                item_text.color = color_chutu;
                SkinColor sk = text_product_lead[i].GetComponent<SkinColor>();
                if (sk != null)
                {
                    if (!dic_kin_temp.ContainsKey(sk))
                    {
                        dic_kin_temp.Add(sk, sk.enabled);
                        sk.enabled = false;
                    }
                }
            }
        }
        // For offset and hole labels only the current colour is stored here. Their colour is not
        // changed in this method.
        foreach (var item in offset_customs)
        {
            if (item.Value == null)
            {
                continue;
            }
            dic_text_color.Add(item.Value, item.Value.GetColor());
        }

        for (int i = 0; i < text_dws.Count; i++)
        {
            if (text_dws[i] == null)
            {
                continue;
            }
            dic_text_color.Add(text_dws[i], text_dws[i].GetColor());
        }
    }

    /// <summary>
    /// Undoes TakeUIOnCaptureScreenBeforeChuTu. Every SkinColor found is re-initialised, including
    /// ones that were never recorded, and those that were recorded get their saved enabled flag
    /// back. The offset and hole label colours are restored from dic_text_color, and both
    /// dictionaries end up empty.
    /// </summary>
    public override void TakeUIOnCaptureScreenAfterChuTu()
    {
        if (text_size_outs != null)
        {
            for (int i = 0; i < text_size_outs.Count; i++)
            {
                if (text_size_outs[i] == null)
                {
                    continue;
                }
                SkinColor sk = text_size_outs[i].GetComponent<SkinColor>();
                if (sk == null)
                {
                    continue;
                }
                // Init runs before the enabled flag is restored, so a SkinColor that was disabled
                // for the capture is reset while still disabled.
                sk.Init();
                SkinColor skin = text_size_outs[i].GetComponent<SkinColor>();
                if (skin != null && dic_kin_temp.ContainsKey(skin))
                {
                    skin.enabled = dic_kin_temp[skin];
                }
            }
        }
        if (text_size_outs_lead != null)
        {
            for (int i = 0; i < text_size_outs_lead.Count; i++)
            {
                if (text_size_outs_lead[i] == null)
                {
                    continue;
                }
                SkinColor sk = text_size_outs_lead[i].GetComponent<SkinColor>();
                if (sk == null)
                {
                    continue;
                }
                sk.Init();
                SkinColor skin = text_size_outs_lead[i].GetComponent<SkinColor>();
                if (skin != null && dic_kin_temp.ContainsKey(skin))
                {
                    skin.enabled = dic_kin_temp[skin];
                }
            }
        }
        if (text_product_lead != null)
        {
            for (int i = 0; i < text_product_lead.Count; i++)
            {
                if (text_product_lead[i] == null)
                {
                    continue;
                }
                SkinColor sk = text_product_lead[i].GetComponent<SkinColor>();
                if (sk == null)
                {
                    continue;
                }
                sk.Init();
                SkinColor skin = text_product_lead[i].GetComponent<SkinColor>();
                if (skin != null && dic_kin_temp.ContainsKey(skin))
                {
                    skin.enabled = dic_kin_temp[skin];
                }
            }
        }
        // Emptied after the three loops, so a component missing from the current lists keeps
        // whatever state the capture left it in.
        dic_kin_temp.Clear();

        foreach (var item in offset_customs)
        {
            if (item.Value == null)
            {
                continue;
            }
            if (dic_text_color.ContainsKey(item.Value))
            {
                item.Value.SetColor(dic_text_color[item.Value]);
            }
        }
        for (int i = 0; i < text_dws.Count; i++)
        {
            if (text_dws[i] == null)
            {
                continue;
            }
            if (dic_text_color.ContainsKey(text_dws[i]))
            {
                text_dws[i].SetColor(dic_text_color[text_dws[i]]);
            }
        }
        dic_text_color.Clear();
    }


    /// <summary>
    /// Renders the segments and dots collected by CheckLines in the skin colour, or in color_chutu
    /// during the chutu state. It returns without drawing when lable_lines or conmng is null.
    /// </summary>
    private void DrawLableLines()
    {
        if (lable_lines == null)
        {
            return;
        }
        if (conmng == null)
        {
            return;
        }
        UnityEngine.Color color = SkinManage.Instance.GetSkinColor(3).Value;
        if (CheckIsChuTu())//出图时的颜色
        {
            color = color_chutu;
        }
        for (int i = 0; i < lable_lines.Count; i++)
        {
            if (lable_lines[i] == null)
            {
                continue;
            }
            // 文字部分
            AddFillWorldLinePath(50005, lable_lines[i], null, color);
        }

        // The dot radius scales with the plate: GetTargetBoundsSize is at least 1000, which gives
        // round(3) = 3, and a 5000 span gives 15. A radius of 0 is raised to 1.
        int radius = Mathf.RoundToInt(GetTargetBoundsSize() * 0.003f);
        if (radius == 0)
        {
            radius = 1;
        }
        for (int i = 0; i < ps.Count; i++)
        {
            UnityEngine.Vector2 p = ps[i];
            List<UnityEngine.Vector2> v = null;
            List<int> tris = null;
            List<UnityEngine.Vector2> uvs = null;
            GLDrawObjPolygon.Get2D_PointCircular(p,
                radius, 10
                , ref v, ref tris, ref uvs);
            // 中心点部分
            AddFillWorld(50005, v,
                tris, null, color);
        }
    }

    /// <summary>
    /// The individual checks fill the label collections, and CheckLines runs last because it reads
    /// those collections to lay out positions, scales and line segments.
    /// </summary>
    public override void CheckLabels()
    {
        CheckCustomLines();                     // 自定义区域内部   尺寸检查
        CheckCustomOffset();                    // 自定义区域内部   偏差量
        CheckDWText();                          // 洞口部分
        CheckScaleNumber();                     // 刻度数字
        CheckCustomAreaMaginLabelsInput();
        CheckCustomPXMaginLabelsInput();
        CheckLines();
    }

    /// <summary>
    /// 不销毁数据  方便重复利用
    /// </summary>
    public override void Clear()
    {
        // Objects go back to the pools rather than being destroyed. lable_lines and ps are emptied
        // so that DoAdd draws no stale lines until the next CheckLines.
        base.Clear();

        ClearDWText();                          // 洞口部分
        ClearCustomLineSize();                  // 线长 部分
        ClearProductLead();                     // 线长 部分
        ClearCustomOffsets();                   // 偏移量 部分
        ClearScaleNumber();                     // 刻度数字 部分
        ClearCustomAreaMaginLabelsInput();
        ClearCustomPXMaginLabelsInput();
        lable_lines.Clear();
        ps.Clear();
    }




    #region 外部尺寸 部分 (2021-01-08 为新的 外部尺寸 标注方案使用  )
    /// <summary>
    /// Returns the larger of the plate's width and height, with a floor of 1000. For example, 4000
    /// by 3000 gives 4000 and 600 by 400 gives 1000. With no kits or no outline points, the bounds
    /// stay 0 and the result is 1000.
    /// </summary>
    private float GetTargetBoundsSize()
    {
        float minx = 0;
        float maxx = 0;
        float miny = 0;
        float maxy = 0;
        GetTargetBoundsSize(ref minx, ref maxx, ref miny, ref maxy);
        float newsize = Mathf.Max((maxx - minx), (maxy - miny));
        if (newsize < 1000)
        {
            newsize = 1000;
        }
        return newsize;
    }

    /// <summary>
    /// Unions the template outline points of every kit in conmng.mngs. The ref values are left as
    /// the caller passed them when conmng or mngs is null or no points exist, so callers start them
    /// at 0.
    /// </summary>
    private void GetTargetBoundsSize(ref float minx, ref float maxx, ref float miny, ref float maxy)
    {
        if (conmng == null)
        {
            return;
        }
        if (conmng.mngs == null)
        {
            return;
        }
        List<Vector2> points = new List<Vector2>();
        for (int i = 0; i < conmng.mngs.Count; i++)
        {
            NewPlaneMeshKit kit = conmng.mngs[i];
            if (kit == null)
            {
                continue;
            }
            List<Vector2> pot = kit.GetTemplateOuts2();
            if (pot != null)
            {
                points.AddRange(pot);
            }
        }
        // With no outline point from any kit, the bounds stay as passed in.
        if (points.Count == 0)
        {
            return;
        }
        minx = points.Min(v => v.x);
        maxx = points.Max(v => v.x);
        miny = points.Min(v => v.y);
        maxy = points.Max(v => v.y);
    }

    #region 添加标注部分 最后都会调用到这里
    /// <summary>
    /// Positions a product leader label at pos1 and records two segments: point to pos1, and pos1
    /// to pos2. Only one dot is added, at point, because both segments form one leader.
    /// </summary>
    private void AddSingeLines(UILableLeadText ui, float size)
    {
        if (ui == null)
        {
            return;
        }
        Vector2 pout = ui.point;
        Vector2 start = ui.pos1;
        Vector2 end = ui.pos2;
        ui.SetScreenPos(con.PlanePoint2MMToScreenPoint2(start));
        TakeUIItemScale(ui.transform, size);

        lable_lines.Add(new List<Vector2>() { pout, start });
        lable_lines.Add(new List<Vector2>() { start, end });
        ps.Add(pout);// 这里 ps 只需要添加一个就够了  因为他们是同一条线
    }

    /// <summary>
    /// Draws an outside leader dimension. The measured segment start to end is shifted sideways by
    /// offset_mm, and a dimension line with end ticks and 45-degree slashes is recorded along with
    /// a leader from the line's midpoint to the label position pos1. The tick half-length is size /
    /// 200: a 4000 plate gives ticks 40 long, 20 on each side of the line.
    /// </summary>
    private void AddSingeLines(UILableLead ui, float size)
    {
        if (ui == null)
        {
            return;
        }
        Vector2 start = ui.start;
        Vector2 end = ui.end;

        Vector2 dir = (end - start);
        dir.Normalize();
        Vector2 ndir = GeometryHelper.Rotate(dir, -90);
        ndir.Normalize();
        // Both ends move by offset_mm along the same perpendicular, so the dimension line stays
        // parallel to the measured segment.
        start = start + ndir.normalized * ui.offset_mm;
        end = end + ndir.normalized * ui.offset_mm;

        Vector2 p1 = start;
        Vector2 p2 = end;
        Vector2 dir2 = (p2 - p1);
        dir2.Normalize();
        Vector2 ndir2 = GeometryHelper.Rotate(dir2, -90);
        ndir2.Normalize();
        Vector2 ndir3 = GeometryHelper.Rotate(dir2, 45);
        ndir3.Normalize();
        Vector2 ndir4 = GeometryHelper.Rotate(dir2, -45);
        ndir4.Normalize();

        // With offset at 0, s1 and e1 equal the shifted p1 and p2; changing offset would push the
        // whole dimension further along ndir2.
        float offset = 0;
        float kd_d = size / 100f;
        float xk_d = size / 100f;
        Vector2 s1 = p1 + ndir2 * offset;
        Vector2 e1 = p2 + ndir2 * offset;
        Vector2 ps1 = (s1 + e1) * 0.5f;
        // The label anchor gets the same sideways shift as the line, so the leader from ps1 to
        // pos1 starts on the drawn dimension line.
        Vector2 pos1 = (ui.pos1 + ndir2 * (offset + ui.offset_mm));
        Vector2 pos2 = (ui.pos2 + ndir2 * (offset + ui.offset_mm));
        ui.SetScreenPos(con.PlanePoint2MMToScreenPoint2(pos1));
        TakeUIItemScale(ui.transform, size);

        // Seven segments in this order: the dimension line, two perpendicular end ticks, two
        // 45-degree slashes, the leader from midpoint to pos1, and the segment from pos1 to pos2.
        lable_lines.Add(new List<Vector2>() { s1, e1 });
        lable_lines.Add(new List<Vector2>() { s1 + ndir2 * kd_d * 0.5f, s1 - ndir2 * kd_d * 0.5f });
        lable_lines.Add(new List<Vector2>() { e1 + ndir2 * kd_d * 0.5f, e1 - ndir2 * kd_d * 0.5f });
        lable_lines.Add(new List<Vector2>() { s1 + ndir3 * xk_d * 0.5f, s1 - ndir3 * xk_d * 0.5f });
        lable_lines.Add(new List<Vector2>() { e1 + ndir3 * xk_d * 0.5f, e1 - ndir3 * xk_d * 0.5f });
        lable_lines.Add(new List<Vector2>() { ps1, pos1 });
        lable_lines.Add(new List<Vector2>() { pos1, pos2 });
    }

    /// <summary>
    /// Plain text labels are only positioned and scaled; no lines or dots are added for them.
    /// </summary>
    private void AddSingeLines(UILableText ui, float size)
    {
        if (ui == null)
        {
            return;
        }
        ui.SetScreenPos(con.PlanePoint2MMToScreenPoint2(ui.pos));
        TakeUIItemScale(ui.transform, size);
    }

    /// <summary>
    /// Draws a standard size label: the segment is shifted sideways by offset_mm, the label is
    /// centred on the shifted segment, and the same line, end ticks and slashes as the leader
    /// version are recorded without a leader.
    /// </summary>
    private void AddSingeLines(UILableBase ui, float size)
    {
        if (ui == null)
        {
            return;
        }
        Vector2 start = ui.start;
        Vector2 end = ui.end;

        Vector2 dir = (end - start);
        dir.Normalize();
        Vector2 ndir = GeometryHelper.Rotate(dir, -90);
        ndir.Normalize();
        start = start + ndir.normalized * ui.offset_mm;
        end = end + ndir.normalized * ui.offset_mm;

        Vector2 p1 = start;
        Vector2 p2 = end;
        Vector2 dir2 = (p2 - p1);
        dir2.Normalize();
        Vector2 ndir2 = GeometryHelper.Rotate(dir2, -90);
        ndir2.Normalize();
        Vector2 ndir3 = GeometryHelper.Rotate(dir2, 45);
        ndir3.Normalize();
        Vector2 ndir4 = GeometryHelper.Rotate(dir2, -45);
        ndir4.Normalize();

        float offset = 0;//把线往一端移动
        float kd_d = size / 100f;
        float xk_d = size / 100f;
        Vector2 s1 = p1 + ndir2 * offset;
        Vector2 e1 = p2 + ndir2 * offset;

        // The label anchor is the midpoint of the shifted segment, converted from plane
        // millimetres to a screen point by con.
        ui.SetScreenPos(con.PlanePoint2MMToScreenPoint2((s1 + e1) * 0.5f));
        TakeUIItemScale(ui.transform, size);

        lable_lines.Add(new List<Vector2>() { s1, e1 });
        lable_lines.Add(new List<Vector2>() { s1 + ndir2 * kd_d * 0.5f, s1 - ndir2 * kd_d * 0.5f });
        lable_lines.Add(new List<Vector2>() { e1 + ndir2 * kd_d * 0.5f, e1 - ndir2 * kd_d * 0.5f });
        lable_lines.Add(new List<Vector2>() { s1 + ndir3 * xk_d * 0.5f, s1 - ndir3 * xk_d * 0.5f });
        lable_lines.Add(new List<Vector2>() { e1 + ndir3 * xk_d * 0.5f, e1 - ndir3 * xk_d * 0.5f });
    }
    #endregion

    /// <summary>
    /// False whenever conmng is missing, so the non-chutu colours and scale caps apply by default.
    /// </summary>
    private bool CheckIsChuTu()
    {
        if (conmng == null)
        {
            return false;
        }
        return conmng.state == EditorState.chutu;
    }

    /// <summary>
    /// Scales a label with the plate size and the camera zoom: sc = (size / 6500) * (2.3 /
    /// orthographicSize). A size of 6500 at orthographicSize 2.3 gives 1, and 4000 at 4.6 gives
    /// about 0.31. Outside chutu the scale is capped at 1, so zooming in never enlarges labels
    /// beyond their prefab size. Nothing happens without camera23D.
    /// </summary>
    private void TakeUIItemScale(Transform tui, float size)
    {
        if (tui == null)
        {
            return;
        }
        if (camera23D == null)
        {
            return;
        }
        float sc = (size / 6500f) * (2.3f / camera23D.orthographicSize);
        if (!CheckIsChuTu() && sc > 1)
        {
            sc = 1;
        }
        tui.localScale = Vector3.one * sc;
    }

    private void CheckLines()
    {
        // The lists are emptied before the state checks, so in the animation, load and save states
        // no lines or dots remain to be drawn.
        lable_lines.Clear();
        ps.Clear();

        if (conmng == null)
        {
            return;
        }
        if (conmng.state == EditorState.animation)
        {
            return;
        }
        if (conmng.state == EditorState.load)
        {
            return;
        }
        if (conmng.state == EditorState.save)
        {
            return;
        }
        // Every label is laid out with the same clamped plate size, so ticks and label scales are
        // consistent across all label kinds.
        float maxsize = GetTargetBoundsSize();
        for (int i = 0; i < text_size_roots.Count; i++)
        {
            UILableBase m = text_size_roots[i];
            if (m == null)
            {
                continue;
            }
            AddSingeLines(m, maxsize);
        }
        foreach (var item in text_size_customs)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                UILableBase m = item.Value[i];
                if (m == null)
                {
                    continue;
                }
                AddSingeLines(m, maxsize);
            }
        }
        foreach (var item in custom_magin_labels_input)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                UILableBase m = item.Value[i];
                if (m == null)
                {
                    continue;
                }
                AddSingeLines(m, maxsize);
            }
        }
        foreach (var item in px_magin_labels_input)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                UILableBase m = item.Value[i];
                if (m == null)
                {
                    continue;
                }
                AddSingeLines(m, maxsize);
            }
        }
        // text_size_outs is typed UILableBase, so these calls use the UILableBase overload
        // whatever the runtime type of the entries.
        for (int i = 0; i < text_size_outs.Count; i++)
        {
            UILableBase m = text_size_outs[i];
            if (m == null)
            {
                continue;
            }
            AddSingeLines(m, maxsize);
        }

        for (int i = 0; i < text_dws.Count; i++)
        {
            UILableText m = text_dws[i];
            if (m == null)
            {
                continue;
            }
            AddSingeLines(m, maxsize);
        }

        foreach (var item in offset_customs)
        {
            UILableText m = item.Value;
            if (m == null)
            {
                continue;
            }
            AddSingeLines(m, maxsize);
        }

        // The remaining loops use the UILableLead and UILableLeadText overloads, which add leaders
        // and pos1 anchoring on top of the plain dimension layout.
        for (int i = 0; i < text_size_outs_lead.Count; i++)
        {
            UILableLead m = text_size_outs_lead[i];
            if (m == null)
            {
                continue;
            }
            AddSingeLines(m, maxsize);
        }

        for (int i = 0; i < text_product_lead.Count; i++)
        {
            UILableLeadText m = text_product_lead[i];
            if (m == null)
            {
                continue;
            }
            AddSingeLines(m, maxsize);
        }
    }


    #endregion

    #region 自定义区域 内部偏差量 标注
    /// <summary>
    /// Offset labels are hidden during animation, load and save, and when con.b_show_label is off,
    /// unless the editor is in the chutu state, which shows them regardless.
    /// </summary>
    private bool CheckShowOffsetLable()
    {
        if (conmng == null || con == null)
        {
            return false;
        }
        if (conmng.state == EditorState.animation ||
            conmng.state == EditorState.load ||
            conmng.state == EditorState.save)
        {
            return false;
        }
        if (!con.b_show_label && conmng.state != EditorState.chutu)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs in two phases: it first pools labels whose area has left con.zdy_areas, lost its mng,
    /// or shrunk below 0.005 in area. It then creates labels for qualifying areas that have none
    /// yet.
    /// </summary>
    private void CheckCustomOffset()
    {
        if (!CheckShowOffsetLable())
        {
            ClearCustomOffsets();
            return;
        }
        if (con == null)
        {
            return;
        }
        List<GLDrawObj2DPlaneAre> zdy_areas = con.zdy_areas;

        // Keys are collected first and removed afterwards, because a Dictionary cannot be modified
        // while it is being enumerated.
        List<GLDrawObj2DPlaneAre> remove_key = new List<GLDrawObj2DPlaneAre>();
        foreach (var item in offset_customs)
        {
            GLDrawObj2DPlaneAre kit = item.Key;
            if (kit != null)
            {
                if (!zdy_areas.Contains(kit) ||
                    kit.mng == null ||
                    kit.mng.GetArea() < 0.005f
                    )
                {
                    remove_key.Add(kit);
                }
            }
        }
        for (int i = 0; i < remove_key.Count; i++)
        {
            UILableText lab = offset_customs[remove_key[i]];
            AddPool(lab);
            offset_customs.Remove(remove_key[i]);
        }

        for (int i = 0; i < zdy_areas.Count; i++)
        {
            GLDrawObj2DPlaneAre area = zdy_areas[i];
            if (area == null)
            {
                continue;
            }
            if (area.data == null)
            {
                continue;
            }

            if (area.mng.GetArea() < 0.005f)
            {
                continue;
            }


            // An area that already has a label is skipped, so its text keeps the offset it was
            // built with until the label is pooled by a Clear or by the pruning above.
            if (!offset_customs.ContainsKey(area))
            {
                NewCustomPlaneMesh target = area.mng;
                int offset = target.GetOffset();
                if (target == null)
                {
                    continue;
                }
                if (target.lable_center.HasValue && offset != 0)
                {
                    UILableText w_size_text = GetUILableText();
                    // The sign selects the prefix and the magnitude is printed with an mm suffix.
                    // For example, 15 gives the first prefix with 15mm and -15 gives the second
                    // with 15mm, while an offset of 0 gets no label. The Replace turns a literal
                    // backslash-n pair into a real line break.
                    string info = ((offset >= 0) ? ("凸:") : "凹") + Mathf.Abs(offset) + "mm";
                    w_size_text.SetData(target.lable_center.Value, info.Replace("\\n", "\n"));
                    w_size_text.transform.localScale = Vector3.one;
                    w_size_text.gameObject.SetActive(true);
                    // Passing the parent's child count moves the label to the last sibling slot,
                    // which uGUI draws on top of the earlier siblings.
                    w_size_text.transform.SetSiblingIndex(w_size_text.transform.parent.childCount);
                    offset_customs.Add(area, w_size_text);
                }
            }
        }
    }
    #endregion


    #region 洞口标记
    /// <summary>
    /// Hole labels follow the same visibility rule as the offset labels: hidden in animation, load
    /// and save, and shown with b_show_label off only during chutu.
    /// </summary>
    private bool CheckShowHoleLable()
    {
        if (conmng == null || con == null)
        {
            return false;
        }
        if (conmng.state == EditorState.animation ||
            conmng.state == EditorState.load ||
            conmng.state == EditorState.save)
        {
            return false;
        }
        if (!con.b_show_label && conmng.state != EditorState.chutu)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds one marker per hole outline in conmng.reference_holes, placed at the outline's
    /// centre. Markers are built only while text_dws is empty, so edits to holes appear only after
    /// ClearDWText has run.
    /// </summary>
    private void CheckDWText()
    {
        if (!CheckShowHoleLable())
        {
            ClearDWText();
            return;
        }
        if (conmng == null || con == null || conmng.reference_holes == null)
        {
            ClearDWText();
            return;
        }

        // 说明洞口标记已经存在
        if (text_dws.Count != 0)
        {
            return;
        }

        // Each key is the object that produced the holes, and each value holds one or more
        // outlines; an entry with a null key or no outlines produces no markers.
        foreach (var item in conmng.reference_holes)
        {
            object obj = item.Key;
            List<List<UnityEngine.Vector2>> lists = item.Value;
            if (obj == null || lists == null || lists.Count == 0)
            {
                continue;
            }

            for (int i = 0; i < lists.Count; i++)
            {
                List<UnityEngine.Vector2> j = lists[i];

                if (j == null)
                {
                    continue;
                }

                UnityEngine.Vector2 center = GeometryHelper.GetCenter(j);

                UILableText w_size_text = GetUILableText();

                // The text is chosen from the runtime type of the key; a door/window object
                // further splits by CheckIsDoor. A string key is used as the label text itself,
                // and any other type gets the generic fallback text.
                if (obj is CDoorWindow)
                {
                    CDoorWindow doorwindow = obj as CDoorWindow;
                    if (doorwindow == null)
                    {
                        w_size_text.SetData(center, "门窗洞");
                    }
                    else
                    {
                        if (doorwindow.CheckIsDoor())
                        {
                            w_size_text.SetData(center, "门洞");
                        }
                        else
                        {
                            w_size_text.SetData(center, "窗洞");
                        }
                    }
                }
                else if (obj is CWindowPC)
                {
                    w_size_text.SetData(center, "飘窗洞");
                }
                else if (obj is CZhuZi)
                {
                    w_size_text.SetData(center, "柱子");
                }
                else if (obj is CYanDao)
                {
                    w_size_text.SetData(center, "烟道");
                }
                else if (obj is CBaoGuan)
                {
                    w_size_text.SetData(center, "包管");
                }
                else if (obj is CDiTai)
                {
                    w_size_text.SetData(center, "地台");
                }
                else if (obj is CHengLiang)
                {
                    w_size_text.SetData(center, "横梁");
                }
                else if (obj is CHalfWall)
                {
                    w_size_text.SetData(center, "半墙");
                }
                else if (obj is String)
                {
                    w_size_text.SetData(center, obj as String);
                }
                else
                {
                    w_size_text.SetData(center, "洞");
                }
                w_size_text.transform.localScale = Vector3.one;
                w_size_text.gameObject.SetActive(true);

                text_dws.Add(w_size_text);
            }
        }
    }
    #endregion


    #region 自定义区域内部 尺寸标注
    /// <summary>
    /// Same visibility rule as the offset and hole labels, used for the outside and inner size
    /// labels and the product leaders.
    /// </summary>
    private bool CheckShowCustomLines()
    {
        if (conmng == null || con == null)
        {
            return false;
        }
        if (conmng.state == EditorState.animation ||
            conmng.state == EditorState.load ||
            conmng.state == EditorState.save)
        {
            return false;
        }
        if (!con.b_show_label && conmng.state != EditorState.chutu)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// When hidden, both the size labels and the product leaders are pooled. Emptying both is what
    /// allows CheckOnOutSizeLabelsNew to rebuild them once they are shown again.
    /// </summary>
    private void CheckCustomLines()
    {
        if (!CheckShowCustomLines())
        {
            ClearCustomLineSize();
            ClearProductLead();
            return;
        }
        CheckOnOutSizeLabelsNew();
    }
    #endregion


    #region 路径 找所有路径  / 硬路径 / 自定义裁切槽 /边碳
    /// <summary>
    /// 一直向上获取直到压根没有belong  那么 就是自己的最上层
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    private static NewPlaneMeshKit GetLastKit(NewPlaneMeshKit target)
    {
        // Follows GetBelong links upward until a kit has no owning kit, and returns that top kit.
        // For example, A belonging to B, with B belonging to nothing, returns B for both A and B.
        if (target == null)
        {
            return null;
        }
        NewPlaneMeshKit newkit = target.GetBelong<NewPlaneMeshKit>();
        if (newkit == null)
        {
            return target;
        }
        else
        {
            return GetLastKit(newkit);
        }
    }

    /// <summary>
    /// Converts a point from the frame of the kit that owns target into the 2D frame of the
    /// outermost kit, by going through 3D. The input is returned unchanged when there is no target
    /// or owning kit, when that kit is a NewPlaneMeshKitUpDown, or when no top kit is found.
    /// </summary>
    private static Vector2 GetLastList(NewMngBase target, Vector2 list)
    {
        if (target == null)
        {
            return list;
        }
        //找到一个板子进行转化
        NewPlaneMeshKit kit = target.FindMngByParents<NewPlaneMeshKit>();
        if (kit == null)
        {
            return list;
        }
        //如果是向下的板子 外扣的
        if (kit is NewPlaneMeshKitUpDown)
        {
            return list;
        }
        //得到最外面的板子
        NewPlaneMeshKit lastkit = GetLastKit(kit);
        if (lastkit == null)
        {
            return list;
        }

        UnityEngine.Vector3 vector3 = kit.Vector2ToVector3(list);
        return lastkit.Vector3ToVector2(vector3);
    }

    /// <summary>
    /// List form of the same conversion, with the same cases that return the input unchanged.
    /// </summary>
    private static List<Vector2> GetLastList(NewMngBase target, List<Vector2> list)
    {
        if (target == null)
        {
            return list;
        }
        //找到一个板子进行转化
        NewPlaneMeshKit kit = target.FindMngByParents<NewPlaneMeshKit>();
        if (kit == null)
        {
            return list;
        }
        //如果是向下的板子 外扣的
        if (kit is NewPlaneMeshKitUpDown)
        {
            return list;
        }
        //得到最外面的板子
        NewPlaneMeshKit lastkit = GetLastKit(kit);
        if (lastkit == null)
        {
            return list;
        }

        List<UnityEngine.Vector3> vector3 = kit.Vector2ToVector3(list);
        return lastkit.Vector3ToVector2(vector3);
    }

    /// <summary>
    /// Nested-list form of the conversion. Unlike the single-point and single-list forms, it does
    /// not test for NewPlaneMeshKitUpDown before converting.
    /// </summary>
    private static List<List<Vector2>> GetLastList(NewMngBase target, List<List<Vector2>> list)
    {
        if (target == null)
        {
            return list;
        }

        NewPlaneMeshKit kit = target.FindMngByParents<NewPlaneMeshKit>();
        //得到最外面的板子
        NewPlaneMeshKit lastkit = GetLastKit(kit);
        if (lastkit == null)
        {
            return list;
        }

        List<List<UnityEngine.Vector3>> vector3 = kit.Vector2ToVector3(list);
        return lastkit.Vector3ToVector2(vector3);
    }

    /// <summary>
    /// For points that are already 3D, only the projection into the outermost kit is needed. Where
    /// the Vector2 forms return their input, this form returns null, so callers must handle null.
    /// </summary>
    private static Vector2? GetLastList(NewMngBase target, UnityEngine.Vector3 list)
    {
        if (target == null)
        {
            return null;
        }
        //找到一个板子进行转化
        NewPlaneMeshKit kit = target.FindMngByParents<NewPlaneMeshKit>();
        if (kit == null)
        {
            return null;
        }
        //如果是向下的板子 外扣的
        if (kit is NewPlaneMeshKitUpDown)
        {
            return null;
        }
        //得到最外面的板子
        NewPlaneMeshKit lastkit = GetLastKit(kit);
        if (lastkit == null)
        {
            return null;
        }
        return lastkit.Vector3ToVector2(list);
    }

    /// <summary>
    /// 3D list form of the projection, with null results in the same cases as the single 3D point
    /// form.
    /// </summary>
    private static List<Vector2> GetLastList(NewMngBase target, List<Vector3> list)
    {
        if (target == null)
        {
            return null;
        }
        //找到一个板子进行转化
        NewPlaneMeshKit kit = target.FindMngByParents<NewPlaneMeshKit>();
        if (kit == null)
        {
            return null;
        }
        //如果是向下的板子 外扣的
        if (kit is NewPlaneMeshKitUpDown)
        {
            return null;
        }
        //得到最外面的板子
        NewPlaneMeshKit lastkit = GetLastKit(kit);
        if (lastkit == null)
        {
            return null;
        }

        return lastkit.Vector3ToVector2(list);
    }

    /// <summary>
    /// Nested 3D list form. It projects directly into the top kit of target's owning kit, with no
    /// NewPlaneMeshKitUpDown test, and returns null when no kit is found.
    /// </summary>
    private static List<List<Vector2>> GetLastList(NewMngBase target, List<List<Vector3>> list)
    {
        if (target == null)
        {
            return null;
        }
        NewPlaneMeshKit kit = GetLastKit(target.FindMngByParents<NewPlaneMeshKit>());
        if (kit == null)
        {
            return null;
        }
        return kit.Vector3ToVector2(list);
    }

    /// <summary>
    /// 这里得到的 reference_holes 就是 中心线外轮廓 并且包含 在缩放到根的板子上
    /// </summary>
    /// <returns></returns>
    private List<Vector2> GetHolesPoints()
    {
        // Flattens every hole outline in conmng.reference_holes into one point list, and returns
        // an empty list when conmng or the holes are missing.
        List<Vector2> points = new List<Vector2>();
        if (conmng == null)
        {
            return points;
        }
        if (conmng.reference_holes == null)
        {
            return points;
        }
        foreach (var item in conmng.reference_holes)
        {
            if (item.Value != null)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (item.Value[i] != null)
                    {
                        points.AddRange(item.Value[i]);
                    }
                }
            }
        }
        return points;
    }

    /// <summary>
    /// Walks kit and all its sub-kits, and collects the start and end points of every cut line that
    /// lie on the outer outline of the top kit. An end within 1 unit of a segment already in
    /// at_root_path_interline is skipped, because that crossing was already recorded when the path
    /// outlines were trimmed to the root edge.
    /// </summary>
    private void GetAtRootPoints(NewPlaneMeshKit kit, NewPlaneMeshKit cur, List<List<Vector2>> at_root_path_interline, ref List<Vector2> points)
    {
        if (kit == null || cur == null)
        {
            return;
        }
        List<NewCustomCutLineMng> cutline = cur.GetCutLines();

        if (cutline == null)
        {
            return;
        }
        for (int i = 0; i < cutline.Count; i++)
        {
            NewCustomCutLineMng j = cutline[i];

            if (j == null)
            {
                continue;
            }
            LineOpen lineopen = j.GetTemplateLineOpen();

            if (lineopen != null)
            {
                Vector2 start = lineopen.start;
                Vector2 end = lineopen.end;
                bool b_start = true;
                bool b_end = true;
                if (at_root_path_interline != null)
                {
                    for (int m = 0; m < at_root_path_interline.Count; m++)
                    {
                        if (at_root_path_interline[m] == null)
                        {
                            continue;
                        }
                        if (at_root_path_interline[m].Count != 2)
                        {
                            continue;
                        }
                        Vector2 p1 = at_root_path_interline[m][0];
                        Vector2 p2 = at_root_path_interline[m][1];
                        if (b_start && GeometryHelper.CheckAtSegment(p1, p2, start, 1))
                        {
                            b_start = false;
                        }
                        if (b_end && GeometryHelper.CheckAtSegment(p1, p2, end, 1))
                        {
                            b_end = false;
                        }
                        if ((!b_start) && (!b_end))
                        {
                            break;
                        }
                    }
                }
                // The test is made against kit, the top of the walk, not cur, so points on a
                // sub-kit's own edge count only if they also lie on the root outline.
                if (b_start && kit.CheckIsAtRootOut(lineopen.start))
                {
                    points.Add(lineopen.start);
                }
                if (b_end && kit.CheckIsAtRootOut(lineopen.end))
                {
                    points.Add(lineopen.end);
                }
            }
        }

        List<NewPlaneMeshKit> subkits = cur.GetSubKit();
        if (subkits != null)
        {
            for (int i = 0; i < subkits.Count; i++)
            {
                GetAtRootPoints(kit, subkits[i], at_root_path_interline, ref points);
            }
        }
    }

    /// <summary>
    /// 获取在边上的点
    /// </summary>
    /// <returns></returns>
    private List<Vector2> GetAtRootPoints(List<List<Vector2>> at_root_path_interline)
    {
        // Runs the recursive collection once per top-level kit and merges the results into one
        // list; a missing conmng or mngs gives an empty list.
        List<Vector2> points = new List<Vector2>();
        if (conmng == null || conmng.mngs == null)
        {
            return points;
        }
        for (int i = 0; i < conmng.mngs.Count; i++)
        {
            NewPlaneMeshKit kit = conmng.mngs[i];
            GetAtRootPoints(kit, kit, at_root_path_interline, ref points);
        }
        return points;
    }
    #endregion


    #region 计算上下左右过滤点
    /// <summary>
    /// Splits points into the halves left/right and below/above of the bounding-box centre, and
    /// snaps each half onto the matching box edge. Each side is then ordered for one clockwise
    /// sweep and thinned. Points exactly on the centre go left or down, because those tests use
    /// &lt;=.
    /// </summary>
    private void GetUpDownLeftRightList(List<UnityEngine.Vector2> points, ref List<UnityEngine.Vector2> left, ref List<UnityEngine.Vector2> right, ref List<UnityEngine.Vector2> up, ref List<UnityEngine.Vector2> down)
    {
        left = new List<UnityEngine.Vector2>();
        right = new List<UnityEngine.Vector2>();
        up = new List<UnityEngine.Vector2>();
        down = new List<UnityEngine.Vector2>();
        if (points == null || points.Count == 0)
        {
            return;
        }
        float minx = GeometryHelper.GetMinX(points);
        float maxx = GeometryHelper.GetMaxX(points);
        float miny = GeometryHelper.GetMinY(points);
        float maxy = GeometryHelper.GetMaxY(points);

        // For example, the corners of a 4000 by 3000 box plus (1500,0) give the centre
        // (2000,1500). The left side gets (0,0), (1500,0) and (0,3000), and the down side gets
        // (0,0), (1500,0) and (4000,0).
        UnityEngine.Vector2 center = new UnityEngine.Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);

        for (int i = 0; i < points.Count; i++)
        {
            Vector2 item = points[i];
            if (item.x <= center.x)
            {
                left.Add(item);
            }
        }

        for (int i = 0; i < points.Count; i++)
        {
            Vector2 item = points[i];
            if (item.x > center.x)
            {
                right.Add(item);
            }
        }

        for (int i = 0; i < points.Count; i++)
        {
            Vector2 item = points[i];
            if (item.y <= center.y)
            {
                down.Add(item);
            }
        }

        for (int i = 0; i < points.Count; i++)
        {
            Vector2 item = points[i];
            if (item.y > center.y)
            {
                up.Add(item);
            }
        }

        left = left.OrderBy(v => v.y).ToList();
        right = right.OrderBy(v => v.y).ToList();
        up = up.OrderBy(v => v.x).ToList();
        down = down.OrderBy(v => v.x).ToList();
        // After these reversals, left runs bottom to top, up runs left to right, right runs top to
        // bottom and down runs right to left.
        right.Reverse();
        down.Reverse();

        // Snapping moves every point onto its side of the bounding box. In the example above,
        // (1500,0) on the left side becomes (0,0), and QuChong then removes the repeat.
        for (int i = 0; i < left.Count; i++)
        {
            Vector2 item = left[i];
            item.x = minx;
            left[i] = item;
        }

        for (int i = 0; i < right.Count; i++)
        {
            Vector2 item = right[i];
            item.x = maxx;
            right[i] = item;
        }

        for (int i = 0; i < up.Count; i++)
        {
            Vector2 item = up[i];
            item.y = maxy;
            up[i] = item;
        }

        for (int i = 0; i < down.Count; i++)
        {
            Vector2 item = down[i];
            item.y = miny;
            down[i] = item;
        }

        QuChong(left, false);
        QuChong(right, false);
        QuChong(up, true);
        QuChong(down, true);
    }

    /// <summary>
    /// Removes the earlier of two neighbours whose rounded coordinate on the measured axis is
    /// equal, so the last point of each run survives. For example, y values 0, 0, 3000 become 0,
    /// 3000. Lists of two or fewer points are left as they are, even when both points coincide.
    /// </summary>
    private void QuChong(List<Vector2> list, bool b_x)
    {
        if (list != null && list.Count > 2)
        {
            for (int i = 0; i < list.Count - 1; i++)
            {
                Vector2 v1 = list[i];
                Vector2 v2 = list[i + 1];
                if (b_x)
                {
                    if (Mathf.RoundToInt(v1.x) == Mathf.RoundToInt(v2.x))
                    {
                        list.RemoveAt(i);
                        i--;
                    }
                }
                else
                {
                    if (Mathf.RoundToInt(v1.y) == Mathf.RoundToInt(v2.y))
                    {
                        list.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }

    #endregion


    #region 获取自定义区域的子集  并且排序  
    /// <summary>
    /// Splits the cut areas in mesh into groups of areas that share at least one outline line
    /// manager. It consumes mesh (the caller's list ends up empty) and recurses once per moved
    /// item. An area joins the first existing group containing a neighbour, and groups are not
    /// merged later, so the result depends on the input order.
    /// </summary>
    private void TakeGroup(List<NewCustomCutLinePlaneMesh> mesh, ref List<List<NewCustomCutLinePlaneMesh>> last)
    {
        if (last == null)
        {
            last = new List<List<NewCustomCutLinePlaneMesh>>();
        }
        if (mesh == null || mesh.Count == 0)
        {
            return;
        }
        if (last.Count == 0)
        {
            last.Add(new List<NewCustomCutLinePlaneMesh>() { mesh[0] });
            mesh.RemoveAt(0);
            TakeGroup(mesh, ref last);
        }
        else
        {
            bool b = false;

            for (int i = 0; i < mesh.Count; i++)
            {
                NewCustomCutLinePlaneMesh a = mesh[i];
                if (a == null)
                {
                    continue;
                }
                List<NewCustomCutLineMng> a_outlines = a.GetOutLines();
                if (a_outlines == null)
                {
                    continue;
                }
                for (int j = 0; j < last.Count; j++)
                {
                    if (last[j] == null)
                    {
                        continue;
                    }
                    for (int m = 0; m < last[j].Count; m++)
                    {
                        NewCustomCutLinePlaneMesh l = last[j][m];
                        if (l == null)
                        {
                            continue;
                        }
                        List<NewCustomCutLineMng> l_outlines = l.GetOutLines();

                        if (l_outlines == null)
                        {
                            continue;
                        }
                        for (int n = 0; n < l_outlines.Count; n++)
                        {
                            if (l_outlines[n] == null)
                            {
                                continue;
                            }
                            if (a_outlines.Contains(l_outlines[n]))
                            {
                                b = true;
                                break;
                            }
                        }
                        if (b)
                        {
                            last[j].Add(a);
                            break;
                        }
                    }
                    if (b)
                    {
                        break;
                    }
                }

                if (b)
                {
                    mesh.RemoveAt(i);
                    break;
                }
            }

            // When no remaining area touches an existing group, the first remaining one starts a
            // new group and the recursion continues with the rest.
            if (b)
            {
                TakeGroup(mesh, ref last);
            }
            else
            {
                last.Add(new List<NewCustomCutLinePlaneMesh>() { mesh[0] });
                mesh.RemoveAt(0);
                TakeGroup(mesh, ref last);
            }
        }
    }

    /// <summary>
    /// 获取自定义区域的子集 并且进行排序
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    private List<List<NewCustomPlaneMesh>> GetMeshPlaneChilds(NewCustomPlaneMesh target)
    {
        // Returns the child areas of target as groups. Cut areas that share outlines form one
        // group each through TakeGroup, and every closed area belonging to target is appended
        // afterwards as a group of its own. An empty result means target has no children, which
        // LableIn treats as a leaf.
        List<List<NewCustomPlaneMesh>> dic = new List<List<NewCustomPlaneMesh>>();

        if (target == null)
        {
            return dic;
        }

        NewPlaneMeshKit kit = target.FindMngByParents<NewPlaneMeshKit>();
        if (kit == null)
        {
            return dic;
        }

        List<NewCustomCutLinePlaneMesh> curent = new List<NewCustomCutLinePlaneMesh>();

        List<NewCustomCutLinePlaneMesh> cutlines = kit.GetZdyCut();
        for (int i = 0; i < cutlines.Count; i++)
        {
            NewCustomCutLinePlaneMesh cutitem = cutlines[i];
            if (cutitem == null)
            {
                continue;
            }
            if (cutitem.GetBelongArea() == target)
            {
                curent.Add(cutitem);
            }
        }

        List<List<NewCustomCutLinePlaneMesh>> last = new List<List<NewCustomCutLinePlaneMesh>>();

        TakeGroup(curent, ref last);
        for (int j = 0; j < last.Count; j++)
        {
            if (last[j] == null)
            {
                continue;
            }
            List<NewCustomPlaneMesh> sonlist = new List<NewCustomPlaneMesh>();
            for (int k = 0; k < last[j].Count; k++)
            {
                if (last[j][k] == null)
                {
                    continue;
                }
                sonlist.Add(last[j][k] as NewCustomPlaneMesh);
            }
            dic.Add(sonlist);
        }

        List<NewCustomCloseLineAreaMesh> closeAreas = kit.GetZdyClose();

        for (int i = 0; i < closeAreas.Count; i++)
        {
            NewCustomCloseLineAreaMesh cutitem = closeAreas[i];
            if (cutitem == null)
            {
                continue;
            }
            if (cutitem.GetBelongArea() == target)
            {
                dic.Add(new List<NewCustomPlaneMesh>() { cutitem });
            }
        }
        return dic;
    }

    #endregion



    #region 普通 尺寸 标注
    /// <summary>
    /// Note that SetData receives p2 before p1. The flag is forwarded unchanged; LabelsList sets it
    /// on alternate crowded segments.
    /// </summary>
    private void _AddWallOutSize(UnityEngine.Vector2 p1, UnityEngine.Vector2 p2, int offset, bool b_diandao_text = false)
    {
        UILableWallTextSizeOut w_size_text = GetUILableWallTextSizeOut();
        w_size_text.SetData(p2, p1, offset, b_diandao_text);
        w_size_text.transform.localScale = Vector3.one;
        w_size_text.gameObject.SetActive(true);
        text_size_outs.Add(w_size_text);
    }

    /// <summary>
    /// Leader form of the outside size label. pos1 and pos2 are where AddSingeLines later anchors
    /// the text and ends the leader, and type is the side code used by LabelsList.
    /// </summary>
    private void _AddWallOutSizeLead(UnityEngine.Vector2 p1, UnityEngine.Vector2 p2, int offset,
        int type, Vector2 pos1, Vector2 pos2)
    {
        UILableLead w_size_text = GetUILableLead();
        w_size_text.SetData(p2, p1, offset, type, pos1, pos2);
        w_size_text.transform.localScale = Vector3.one;
        w_size_text.gameObject.SetActive(true);
        text_size_outs_lead.Add(w_size_text);
    }

    /// <summary>
    /// 布局标注
    /// </summary>
    /// <param name="arr"></param>
    /// <param name="type">0:上 1:下 2:左 3:右</param>
    private bool LabelsList(List<Vector2> arr, int type, int magin, int addmagin, float lable_w,
        ref List<string> lables_key_list, ref List<string> lables_key_singe)
    {
        // Labels consecutive segments along one side of the plate. The side's key is built from
        // its rounded positions, for example x values 0, 1000 and 1050 give "0_1000_1050_". A side
        // whose key was already processed returns false with no labels, which keeps the caller
        // from pushing that margin out. An empty or single-point list still records its key and
        // returns true.
        string key = "";
        if (type == 0 || type == 1)//x不变
        {
            for (int i = 0; i < arr.Count; i++)
            {
                int itemkey = Mathf.RoundToInt(arr[i].x);
                key += itemkey.ToString() + "_";
            }
        }
        else//y不变
        {
            for (int i = 0; i < arr.Count; i++)
            {
                int itemkey = Mathf.RoundToInt(arr[i].y);
                key += itemkey.ToString() + "_";
            }
        }

        if (lables_key_list.Contains(key))
        {
            return false;
        }

        if (arr.Count >= 2)
        {
            List<int> remove_index = new List<int>();

            bool b_last_split = false;//上一个分割掉了
            bool b_split_dw_word = false;//分割后的文字 交替了 

            for (int i = 0; i < arr.Count - 1; i++)
            {
                Vector2 p1 = arr[i];
                Vector2 p2 = arr[i + 1];
                // The return value is ignored here. The call only records each segment in
                // lables_key_singe, so that LableIn later skips measurements already shown on the
                // outside.
                AddLabelKey(p1, p2, type, ref lables_key_singe);
                float dis = Vector2.Distance(p1, p2);
                if (dis < 1)
                {
                    //成一个点了
                    continue;
                }

                float dis1 = 0;
                float dis2 = 0;
                if (i != 0)
                {
                    dis1 = Vector2.Distance(p1, arr[i - 1]);
                }

                if (i < arr.Count - 2)
                {
                    dis2 = Vector2.Distance(p2, arr[i + 2]);
                }

                // Worked case with lable_w 88 and x values 0, 1000, 1050 and 3000. Segment 0 to
                // 1000 is long, so it gets a plain label. Segment 1000 to 1050 is short, but
                // together with its neighbours (1000 + 50 + 1950) it exceeds 88, so it is labelled
                // with the flag set and b_last_split set. For 1050 to 3000, 1950 - (88 - 50) / 2
                // is still at least 88, so it gets a plain label and both flags reset.
                if (dis >= lable_w)
                {
                    if (!b_last_split)
                    {
                        _AddWallOutSize(p1, p2, magin);
                        b_split_dw_word = false;
                    }
                    else
                    {
                        bool b1 = dis - ((lable_w - dis1) * 0.5f) >= lable_w;
                        if (b1)//大到换行可以直接添加前面的值 因为上一个点不能使用 因为 上一个点会被换行
                        {
                            _AddWallOutSize(p1, p2, magin);
                            b_split_dw_word = false;
                            b_last_split = false;
                        }
                        else
                        {
                            if (b_split_dw_word)
                            {
                                _AddWallOutSize(p1, p2, magin);
                                b_split_dw_word = false;
                            }
                            else
                            {
                                _AddWallOutSize(p1, p2, magin, true);
                                b_split_dw_word = true;
                            }
                            b_last_split = false;
                        }
                    }
                }
                else
                {
                    // A short segment whose total with both neighbours is still under lable_w has
                    // no room inline. The first segment is labelled anyway, and later ones are
                    // deferred to the leader pass below.
                    float min_size = dis + dis1 + dis2;
                    if (min_size < lable_w)
                    {
                        if (i == 0)
                        {
                            _AddWallOutSize(p1, p2, magin);
                            b_last_split = true;
                        }
                        else
                        {
                            remove_index.Add(i);
                        }
                    }
                    else
                    {
                        if (b_split_dw_word)
                        {
                            _AddWallOutSize(p1, p2, magin);
                            b_split_dw_word = false;
                        }
                        else
                        {
                            _AddWallOutSize(p1, p2, magin, true);
                            b_split_dw_word = true;
                        }
                        b_last_split = true;
                    }
                }

            }

            // Leader labels for deferred segments. With addmagin 180, a leader sits 18 along the
            // side and 54 outward from the segment midpoint; for example, on the top side ps1 =
            // midpoint + (18, 54).
            if (remove_index.Count != 0)
            {
                //添加引线标注
                float add_d = addmagin * 0.1f;
                float add_x = addmagin * 0.3f;
                List<List<Vector2>> pss = new List<List<Vector2>>();
                List<Vector2> pses = new List<Vector2>();
                for (int i = 0; i < remove_index.Count; i++)
                {
                    Vector2 p1 = arr[remove_index[i]];
                    Vector2 p2 = arr[remove_index[i] + 1];
                    Vector2 pm = (p1 + p2) * 0.5f;
                    Vector2 ps1 = Vector2.zero;
                    if (type == 0)
                    {
                        ps1 = pm + new Vector2(add_d, add_x);
                    }
                    else if (type == 1)
                    {
                        ps1 = pm + new Vector2(add_d, -add_x);
                    }
                    else if (type == 2)
                    {
                        ps1 = pm + new Vector2(-add_x, add_d);
                    }
                    else
                    {
                        ps1 = pm + new Vector2(add_x, add_d);
                    }
                    pses.Add(ps1);
                    pss.Add(new List<Vector2>() { p1, p2, ps1 });
                }

                // Successive leaders are pushed at least lable_w apart along the side. With
                // lable_w 88 on the top side, midpoints at x 1030 and 1050 give ps1.x values 1048
                // and 1068, and the second is moved to 1048 + 88 = 1136. The bottom and right
                // sides step in the negative direction.
                float? tempps = null;
                for (int i = 0; i < pss.Count; i++)
                {
                    if (pss[i].Count == 3)
                    {
                        Vector2 p1 = pss[i][0];
                        Vector2 p2 = pss[i][1];
                        Vector2 ps1 = pss[i][2];

                        if (type == 0)
                        {
                            if (tempps == null)
                            {
                                tempps = ps1.x;
                            }
                            else
                            {
                                float gx = tempps.Value + lable_w;
                                if (gx > ps1.x)
                                {
                                    ps1 = new Vector2(gx, ps1.y);
                                    tempps = gx;
                                }
                                else
                                {
                                    tempps = ps1.x;
                                }
                            }
                        }
                        else if (type == 1)
                        {
                            if (tempps == null)
                            {
                                tempps = ps1.x;
                            }
                            else
                            {
                                float gx = tempps.Value - lable_w;
                                if (gx < ps1.x)
                                {
                                    ps1 = new Vector2(gx, ps1.y);
                                    tempps = gx;
                                }
                                else
                                {
                                    tempps = ps1.x;
                                }
                            }
                        }
                        else if (type == 2)
                        {
                            if (tempps == null)
                            {
                                tempps = ps1.y;
                            }
                            else
                            {
                                float gx = tempps.Value + lable_w;
                                if (gx > ps1.y)
                                {
                                    ps1 = new Vector2(ps1.x, gx);
                                    tempps = gx;
                                }
                                else
                                {
                                    tempps = ps1.y;
                                }
                            }
                        }
                        else
                        {
                            if (tempps == null)
                            {
                                tempps = ps1.y;
                            }
                            else
                            {
                                float gx = tempps.Value - lable_w;
                                if (gx < ps1.y)
                                {
                                    ps1 = new Vector2(ps1.x, gx);
                                    tempps = gx;
                                }
                                else
                                {
                                    tempps = ps1.y;
                                }
                            }
                        }
                        _AddWallOutSizeLead(p1, p2, magin, type, ps1, ps1);
                    }
                }
            }
        }

        // The key is recorded only after labelling, so a repeat of the same point set on this side
        // is rejected by the check above.
        lables_key_list.Add(key);

        return true;
    }

    /// <summary>
    /// Records a segment under both endpoint orders. For example, a horizontal segment from 100 to
    /// 250 adds "x_100_250" and "x_250_100", and the vertical form uses a "y_" prefix. It returns
    /// false without adding anything when either order is already present. A null list skips the
    /// bookkeeping and returns true.
    /// </summary>
    private bool AddLabelKey(Vector2 p1, Vector2 p2, int type, ref List<string> lables_key_singe)
    {
        if (lables_key_singe != null)
        {
            string key = "";
            if (type == 0 || type == 1)
            {
                key += "x_" + Mathf.RoundToInt(p1.x).ToString() + "_" + Mathf.RoundToInt(p2.x).ToString();
            }
            else
            {
                key += "y_" + Mathf.RoundToInt(p1.y).ToString() + "_" + Mathf.RoundToInt(p2.y).ToString();
            }
            string key2 = "";
            if (type == 0 || type == 1)
            {
                key2 += "x_" + Mathf.RoundToInt(p2.x).ToString() + "_" + Mathf.RoundToInt(p1.x).ToString();
            }
            else
            {
                key2 += "y_" + Mathf.RoundToInt(p2.y).ToString() + "_" + Mathf.RoundToInt(p1.y).ToString();
            }

            bool b = lables_key_singe.Contains(key);
            bool b1 = lables_key_singe.Contains(key2);

            if (b || b1)
            {
                return false;
            }
            if (!lables_key_singe.Contains(key))
            {
                lables_key_singe.Add(key);
            }
            if (!lables_key_singe.Contains(key2))
            {
                lables_key_singe.Add(key2);
            }
        }
        return true;
    }

    /// <summary>
    /// Adds one size label unless the same rounded segment was already labelled in either
    /// direction, and reports whether it was added.
    /// </summary>
    private bool LableSinge(Vector2 p1, Vector2 p2, int type, int magin, ref List<string> lables_key_singe)
    {
        if (!AddLabelKey(p1, p2, type, ref lables_key_singe))
        {
            return false;
        }
        _AddWallOutSize(p1, p2, magin);

        return true;
    }
    #endregion


    // 将点分为上下左右  然后上下左右排序  
    //过滤重复点  将所有点设置为最小值
    #region 外部 尺寸 标注
    private void LablesListUpDownLeftRight(List<UnityEngine.Vector2> list, int magin_up, int magin_down, int magin_left, int magin_right
         , int addmagin
         , float lable_w
        , List<string> lables_key_up, List<string> lables_key_down, List<string> lables_key_left, List<string> lables_key_right
        , ref bool bup, ref bool bdown, ref bool bleft, ref bool bright
        , ref List<string> Keys_in
        )
    {
        // Splits the points into the four sides and labels each one. Side codes are 2 for left, 3
        // for right, 0 for up and 1 for down. All four share Keys_in, so a segment labelled on one
        // side is known to the later inner measurements. The out flags report which sides produced
        // a new key.
        if (list == null)
        {
            return;
        }

        List<UnityEngine.Vector2> left = new List<UnityEngine.Vector2>();
        List<UnityEngine.Vector2> right = new List<UnityEngine.Vector2>();
        List<UnityEngine.Vector2> up = new List<UnityEngine.Vector2>();
        List<UnityEngine.Vector2> down = new List<UnityEngine.Vector2>();

        GetUpDownLeftRightList(list, ref left, ref right, ref up, ref down);

        bleft = LabelsList(left, 2, magin_left, addmagin, lable_w, ref lables_key_left, ref Keys_in);
        bright = LabelsList(right, 3, magin_right, addmagin, lable_w, ref lables_key_right, ref Keys_in);
        bup = LabelsList(up, 0, magin_up, addmagin, lable_w, ref lables_key_up, ref Keys_in);
        bdown = LabelsList(down, 1, magin_down, addmagin, lable_w, ref lables_key_down, ref Keys_in);
    }

    /// <summary>
    /// 射线计算点到区域 的距离
    /// </summary>
    /// <param name="p"></param>
    /// <param name="dir"></param>
    /// <param name="dic"></param>
    /// <returns></returns>
    private Vector2? GetInter(UnityEngine.Vector2 p, UnityEngine.Vector2 dir, Dictionary<List<UnityEngine.Vector2>, bool> dic)
    {
        // Casts a ray 100000 units long from p along dir through every path in dic and returns the
        // nearest crossing at least 1 unit away, so a path passing through p itself is ignored. A
        // true value marks a closed path whose last point links back to the first.
        UnityEngine.Vector2 a = p;
        UnityEngine.Vector2 b = a + (dir.normalized * 100000);
        Vector2? min = null;
        if (dic == null)
        {
            return min;
        }
        float mind = Single.MaxValue;
        foreach (var item in dic)
        {
            List<UnityEngine.Vector2> pd = item.Key;
            bool b_bc = item.Value;
            if (pd != null)
            {
                int r = 1;
                if (b_bc)//首尾相连 最后一点就不用计算了
                {
                    r = 0;
                }
                for (int i = 0; i < pd.Count - r; i++)
                {
                    var p1 = pd[i];
                    var p2 = pd[(i + 1) % pd.Count];

                    Vector2 p3 = Vector2.zero;
                    if (GeometryHelper.CheckStraightIntersect(a, b, p1, p2, ref p3))
                    {
                        if (GeometryHelper.CheckAtSegment(a, b, p3, 1))
                        {
                            float newdis = Vector2.Distance(a, p3);
                            if (newdis < 1)
                            {
                                continue;
                            }
                            if (newdis < mind)
                            {
                                mind = newdis;
                                min = p3;
                            }
                        }
                    }
                }
            }
        }
        return min;
    }

    /// <summary>
    /// Runs the single-area LableIn for every area in every group.
    /// </summary>
    private void LableIn(List<List<NewCustomPlaneMesh>> ms, List<Vector2> point_holes, List<Vector2> point_pxs, NewPlaneMeshKit kit, int magin, float lable_w
        , ref List<string> Keys_in)
    {
        if (ms == null)
        {
            return;
        }
        for (int i = 0; i < ms.Count; i++)
        {
            if (ms[i] != null)
            {
                for (int j = 0; j < ms[i].Count; j++)
                {
                    LableIn(ms[i][j], point_holes, point_pxs, kit, magin, lable_w
                        , ref Keys_in);
                }
            }
        }
    }

    /// <summary>
    /// Measures from each child group of target to its nearest surrounding edge, then recurses into
    /// the children. A leaf that is not the kit's root area instead measures its own outline
    /// segments.
    /// </summary>
    private void LableIn(NewCustomPlaneMesh target, List<Vector2> point_holes, List<Vector2> point_pxs, NewPlaneMeshKit kit, int magin, float lable_w
        , ref List<string> Keys_in)
    {
        if (target == null)
        {
            return;
        }
        float minx = target.GetTemplateMinX();
        float maxx = target.GetTemplateMaxX();
        float miny = target.GetTemplateMinY();
        float maxy = target.GetTemplateMaxY();

        int magin_h = 0;
        int magin_v = 0;

        List<List<NewCustomPlaneMesh>> dic = GetMeshPlaneChilds(target);

        if (dic.Count == 0)
        {
            NewCustomRootPlaneMesh root = kit.GetZdyRoot();
            if (target != root)
            {
                List<List<Vector2>> lists_self = new List<List<Vector2>>();
                GetLinePathMeshInfo(target, ref lists_self);
                Dictionary<List<UnityEngine.Vector2>, bool> lines = new Dictionary<List<UnityEngine.Vector2>, bool>();
                for (int i = 0; i < lists_self.Count; i++)
                {
                    if (lists_self[i] != null)
                    {
                        lines.Add(lists_self[i], false);
                    }
                }
                LableIn(lines, magin, ref Keys_in);
            }
            return;
        }

        // Each child group is reduced to its bounding rectangle, stored as a closed path, and
        // later used both as a ray source and as an obstacle.
        Dictionary<List<UnityEngine.Vector2>, bool> areas = new Dictionary<List<UnityEngine.Vector2>, bool>();

        for (int i = 0; i < dic.Count; i++)
        {
            if (dic[i] != null)
            {
                List<UnityEngine.Vector2> points = GetBoundsPoint(dic[i], kit);
                float minx1 = GeometryHelper.GetMinX(points);
                float maxx1 = GeometryHelper.GetMaxX(points);
                float miny1 = GeometryHelper.GetMinY(points);
                float maxy1 = GeometryHelper.GetMaxY(points);
                UnityEngine.Vector2 p1 = new Vector2(minx1, miny1);
                UnityEngine.Vector2 p2 = new Vector2(minx1, maxy1);
                UnityEngine.Vector2 p3 = new Vector2(maxx1, maxy1);
                UnityEngine.Vector2 p4 = new Vector2(maxx1, miny1);
                areas.Add(new List<Vector2>() { p1, p2, p3, p4 }, true);
            }
        }
        List<List<UnityEngine.Vector2>> close = areas.Keys.ToList();

        Vector2 p1_t = new Vector2(minx, miny);
        Vector2 p2_t = new Vector2(minx, maxy);
        Vector2 p3_t = new Vector2(maxx, maxy);
        Vector2 p4_t = new Vector2(maxx, miny);

        List<Vector2> bounds = new List<Vector2>() { p1_t, p2_t, p3_t, p4_t };

        // target's own bounds are converted into the outermost kit frame, which is the frame the
        // child rectangles came from through GetBoundsPoint.
        bounds = GetLastList(target, bounds);

        areas.Add(bounds, true);

        List<List<Vector2>> lists_target = new List<List<Vector2>>();

        GetLinePathMeshInfo(target, ref lists_target);

        for (int i = 0; i < lists_target.Count; i++)
        {
            if (lists_target[i] != null)
            {
                areas.Add(lists_target[i], false);
            }
        }

        // Rays go out from the midpoint of each rectangle edge: left and right measurements are
        // keyed on x (type 0), and up and down measurements on y (type 3), all with zero margin.
        // Because the rectangle itself is in areas, a hit on its own edge is skipped by GetInter's
        // 1-unit minimum distance.
        for (int i = 0; i < close.Count; i++)
        {
            List<UnityEngine.Vector2> area = close[i];
            if (area != null && area.Count == 4)
            {
                UnityEngine.Vector2 p1_ = area[0];
                UnityEngine.Vector2 p2_ = area[1];
                UnityEngine.Vector2 p3_ = area[2];
                UnityEngine.Vector2 p4_ = area[3];

                UnityEngine.Vector2 halfp1_ = (p1_ + p2_) * 0.5f;
                UnityEngine.Vector2 halfp2_ = (p2_ + p3_) * 0.5f;
                UnityEngine.Vector2 halfp3_ = (p3_ + p4_) * 0.5f;
                UnityEngine.Vector2 halfp4_ = (p4_ + p1_) * 0.5f;

                Vector2? left_hit = GetInter(halfp1_, Vector2.left, areas);
                Vector2? up_hit = GetInter(halfp2_, Vector2.up, areas);
                Vector2? right_hit = GetInter(halfp3_, Vector2.right, areas);
                Vector2? down_hit = GetInter(halfp4_, Vector2.down, areas);
                if (left_hit.HasValue)
                {
                    LableSinge(left_hit.Value, halfp1_, 0, magin_v, ref Keys_in);
                }
                if (right_hit.HasValue)
                {
                    LableSinge(halfp3_, right_hit.Value, 0, magin_v, ref Keys_in);
                }
                if (up_hit.HasValue)
                {
                    LableSinge(up_hit.Value, halfp2_, 3, magin_h, ref Keys_in);
                }
                if (down_hit.HasValue)
                {
                    LableSinge(down_hit.Value, halfp4_, 3, magin_h, ref Keys_in);
                }
            }
        }
        //点到子集的距离
        LableIn(dic, point_holes, point_pxs, kit, magin, lable_w
            , ref Keys_in);
    }
    /// <summary>
    /// Two points form a horizontal or vertical segment when their x or y values match after
    /// rounding. For example, (0,0) and (0.4,500) count as vertical.
    /// </summary>
    private static bool CheckHV(UnityEngine.Vector2 p1, UnityEngine.Vector2 p2)
    {
        return Mathf.RoundToInt(p1.x) == Mathf.RoundToInt(p2.x) || Mathf.RoundToInt(p1.y) == Mathf.RoundToInt(p2.y);
    }

    /// <summary>
    /// Adds every horizontal or vertical segment of path as an open two-point entry, skipping
    /// points within 1 unit of each other. It then adds one bounding entry. When both spans are
    /// non-zero, all three blocks below run, so that entry holds the four corners followed by the
    /// bottom and left edge points, and bc ends false. A path flat in one axis adds only its single
    /// edge.
    /// </summary>
    private static void PathsToHVPaths(List<Vector2> path, ref Dictionary<List<UnityEngine.Vector2>, bool> dic)
    {
        if (path != null && path.Count >= 2)
        {
            //冗余点的情况 请务必将冗余点移除
            for (int i = 0; i < path.Count - 1; i++)
            {
                Vector2 p1 = path[i];
                Vector2 p2 = path[i + 1];
                if (GeometryHelper.CheckEqual(p1, p2, 1))
                {
                    continue;
                }
                if (CheckHV(p1, p2))//水平竖直
                {
                    dic.Add(new List<Vector2>() { p1, p2 }, false);
                }
            }

            int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(path));
            int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(path));
            int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(path));
            int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(path));

            bool bx = minx == maxx;
            bool by = miny == maxy;
            bool bc = false;
            List<Vector2> line = new List<Vector2>();
            if (!bx && !by)//x y 都不等的情况下按照矩形添加
            {
                line.Add(new Vector2(minx, miny));//左下
                line.Add(new Vector2(minx, maxy));//左上
                line.Add(new Vector2(maxx, maxy));//右上
                line.Add(new Vector2(maxx, miny));//右下
                bc = true;
            }
            if (!bx)
            {
                line.Add(new Vector2(minx, miny));//左下
                line.Add(new Vector2(maxx, miny));//右下
                bc = false;
            }
            if (!by)
            {
                line.Add(new Vector2(minx, miny));//左下
                line.Add(new Vector2(minx, maxy));//左上
                bc = false;
            }
            if (line.Count >= 2)
            {
                dic.Add(line, bc);
            }
        }
    }

    /// <summary>
    /// Collects obstacles for inner measurements. A path without outline polygons contributes its
    /// centre line, and one with outlines contributes each outline; root_out adds the plate bounds.
    /// Every segment is then measured against all of them.
    /// </summary>
    private void LableIn(Dictionary<List<UnityEngine.Vector2>, List<List<UnityEngine.Vector2>>> dic_centerline_outpol, List<UnityEngine.Vector2> root_out, int magin
        , ref List<string> Keys_in)
    {
        Dictionary<List<UnityEngine.Vector2>, bool> areas = new Dictionary<List<UnityEngine.Vector2>, bool>();

        //规则化 计算 dic  这里肯定是 不规则的
        if (dic_centerline_outpol != null)
        {
            foreach (var item in dic_centerline_outpol)
            {
                if (item.Value == null)//传进来的板路是不规则的 
                {
                    PathsToHVPaths(item.Key, ref areas);
                }
                else if (item.Value != null)//规则化板路才会使用
                {
                    for (int i = 0; i < item.Value.Count; i++)
                    {
                        PathsToHVPaths(item.Value[i], ref areas);
                    }
                }
            }
        }

        PathsToHVPaths(root_out, ref areas);

        LableIn(areas, magin, ref Keys_in);
    }

    /// <summary>
    /// Measures every segment of every path. Closed paths also measure the wrap-around segment from
    /// the last point to the first.
    /// </summary>
    private void LableIn(Dictionary<List<UnityEngine.Vector2>, bool> dic, int magin
        , ref List<string> Keys_in)
    {
        if (dic == null)
        {
            return;
        }
        foreach (var item in dic)
        {
            var pd = item.Key;
            bool b_bc = item.Value;
            if (pd != null && pd.Count >= 2)
            {
                int r = 1;
                if (b_bc)//首尾相连 最后一点就不用计算了
                {
                    r = 0;
                }
                for (int i = 0; i < pd.Count - r; i++)
                {
                    var p1 = pd[i];
                    var p2 = pd[(i + 1) % pd.Count];

                    LableIn(pd, p1, p2, dic, magin, ref Keys_in);
                }
            }
        }
    }

    /// <summary>
    /// Measures from the middle of segment p1 to p2 to the nearest obstacle on both sides. For a
    /// vertical edge the rays are horizontal and each label is drawn at height minp + magin. For
    /// example, an edge from (1000,0) to (1000,3000) with magin 80 gives measurements along y = 80.
    /// Segments shorter than 1 unit are ignored.
    /// </summary>
    private void LableIn(List<Vector2> belong, Vector2 p1, Vector2 p2, Dictionary<List<UnityEngine.Vector2>, bool> dic, int magin
        , ref List<string> Keys_in)
    {
        if (GeometryHelper.CheckEqual(p1, p2, 1))
        {
            return;
        }
        Vector2 mp = (p1 + p2) * 0.5f;
        Vector2 dir = GeometryHelper.Rotate(p2 - p1, 90);
        bool bx = Mathf.RoundToInt(p1.x) == Mathf.RoundToInt(p2.x);

        bool b_1 = false;
        bool b_2 = false;

        Vector2? inter1 = GetInter1(belong, mp, dir, dic, ref b_1, bx);
        Vector2? inter2 = GetInter1(belong, mp, -dir, dic, ref b_2, bx);
        // Both flags are set true after the casts, so each measurement below uses the offset
        // placement rather than the raw midpoint-to-hit segment.
        b_1 = true;
        b_2 = true;
        if (bx)
        {
            float minp = Mathf.Min(p1.y, p2.y);
            if (inter1.HasValue)
            {
                Vector2 path1 = mp;
                Vector2 path2 = inter1.Value;
                if (b_1)
                {
                    path1 = new Vector2(mp.x, minp + magin);
                    path2 = new Vector2(inter1.Value.x, minp + magin);
                }
                LableSinge(path1, path2, 0, 0, ref Keys_in);
            }
            if (inter2.HasValue)
            {
                Vector2 path1 = mp;
                Vector2 path2 = inter2.Value;
                if (b_1)
                {
                    path1 = new Vector2(mp.x, minp + magin);
                    path2 = new Vector2(inter2.Value.x, minp + magin);
                }
                LableSinge(path1, path2, 0, 0, ref Keys_in);
            }
        }
        else
        {
            float minp = Mathf.Min(p1.x, p2.x);
            if (inter1.HasValue)
            {
                Vector2 path1 = mp;
                Vector2 path2 = inter1.Value;
                if (b_1)
                {
                    path1 = new Vector2(minp + magin, mp.y);
                    path2 = new Vector2(minp + magin, inter1.Value.y);
                }
                LableSinge(path1, path2, 3, 0, ref Keys_in);
            }
            if (inter2.HasValue)
            {
                Vector2 path1 = mp;
                Vector2 path2 = inter2.Value;
                if (b_1)
                {
                    path1 = new Vector2(minp + magin, mp.y);
                    path2 = new Vector2(minp + magin, inter2.Value.y);
                }
                LableSinge(path1, path2, 3, 0, ref Keys_in);
            }
        }
    }

    /// <summary>
    /// Like GetInter, but a hit also needs the crossed segment's span on the tested axis to overlap
    /// the ray's span on that axis. The comparisons are strict, so when the ray's span is a single
    /// value, a segment qualifies only if its span strictly contains that value. b_atbelong reports
    /// whether the nearest accepted hit lies on belong.
    /// </summary>
    private Vector2? GetInter1(List<UnityEngine.Vector2> belong, UnityEngine.Vector2 p, UnityEngine.Vector2 dir, Dictionary<List<UnityEngine.Vector2>, bool> dic, ref bool b_atbelong, bool bx)
    {
        UnityEngine.Vector2 a = p;
        UnityEngine.Vector2 b = a + (dir.normalized * 100000);
        Vector2? min = null;
        if (dic == null)
        {
            return min;
        }
        float mind = Single.MaxValue;


        float mind1 = Single.MinValue;
        float maxd1 = Single.MaxValue;

        float mind2 = Single.MinValue;
        float maxd2 = Single.MaxValue;
        if (bx)//射线 x不变
        {
            mind1 = Mathf.Min(a.y, b.y);
            maxd1 = Mathf.Max(a.y, b.y);
        }
        else//射线 y不变
        {
            mind1 = Mathf.Min(a.x, b.x);
            maxd1 = Mathf.Max(a.x, b.x);
        }
        foreach (var item in dic)
        {
            List<UnityEngine.Vector2> pd = item.Key;
            bool b_bc = item.Value;
            if (pd != null)
            {
                int r = 1;
                if (b_bc)//首尾相连 最后一点就不用计算了
                {
                    r = 0;
                }
                for (int i = 0; i < pd.Count - r; i++)
                {
                    var p1 = pd[i];
                    var p2 = pd[(i + 1) % pd.Count];

                    Vector2 p3 = Vector2.zero;
                    if (GeometryHelper.CheckStraightIntersect(a, b, p1, p2, ref p3))
                    {
                        if (GeometryHelper.CheckAtSegment(a, b, p3, 1))
                        {
                            if (bx)//线 x不变
                            {
                                mind2 = Mathf.Min(p1.y, p2.y);
                                maxd2 = Mathf.Max(p1.y, p2.y);
                            }
                            else//线 y不变
                            {
                                mind2 = Mathf.Min(p1.x, p2.x);
                                maxd2 = Mathf.Max(p1.x, p2.x);
                            }
                            if (mind2 > mind1 && mind2 < maxd1 ||
                                maxd2 > mind1 && maxd2 < maxd1 ||
                                mind1 > mind2 && mind1 < maxd2 ||
                                maxd1 > mind2 && maxd1 < maxd2
                                )
                            {
                                float newdis = Vector2.Distance(a, p3);
                                if (newdis < 1)
                                {
                                    continue;
                                }
                                if (newdis < mind)
                                {
                                    mind = newdis;
                                    min = p3;
                                    b_atbelong = item.Key == belong;
                                }
                            }
                        }
                    }
                }
            }
        }
        return min;
    }
    #endregion



    #region 外部简洁标注 位置调整
    /// <summary>
    /// 以最下面为起点 调整到统一的y 让他们对齐 
    /// 产品部分
    /// </summary>
    private void CheckLeadProduct()
    {
        // Groups product leaders into columns: a label starts a new column when its point lies
        // right of every right edge (x plus width) in the previous column, and otherwise joins
        // that column. Each column is then stacked upward from maxy + lable_out_up_magin, so
        // CheckOnOutSizeLabelsNew must set that margin first. The tallest stack plus 2% of the
        // plate size becomes lable_lead_up_magin.
        float minx = 0;
        float maxx = 0;
        float miny = 0;
        float maxy = 0;
        GetTargetBoundsSize(ref minx, ref maxx, ref miny, ref maxy);
        float newsize = Mathf.Max((maxx - minx), (maxy - miny));
        List<List<UILableLeadText>> list = new List<List<UILableLeadText>>();

        for (int i = 0; i < text_product_lead.Count; i++)
        {
            UILableLeadText ui = text_product_lead[i];
            if (ui == null)
            {
                continue;
            }
            Vector2 uipos = ui.GetPoint();
            if (list.Count == 0)
            {
                list.Add(new List<UILableLeadText>() { ui });
            }
            else
            {
                //判断在行内是否存在
                float maxi = System.Single.MinValue;
                List<UILableLeadText> last = list[list.Count - 1];
                for (int j = 0; j < last.Count; j++)
                {
                    Vector2 pj = last[j].GetPoint();
                    Vector2 tx = last[j].GetSizeDelta(con);
                    float xx = pj.x + tx.x;
                    if (maxi < xx)
                    {
                        maxi = xx;
                    }
                }

                if (maxi < uipos.x)
                {
                    list.Add(new List<UILableLeadText>() { ui });
                }
                else
                {
                    last.Add(ui);
                }
            }
        }

        // Unlike GetTargetBoundsSize(), newsize here has no 1000 floor, so the gap can be 0 when
        // no outline points exist.
        float gap = newsize * 0.02f;
        float tempy = maxy + lable_out_up_magin;
        float maxyi = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Count != 0)
            {

                //开始偏移去
                float max = 0;
                // The starting height is the sum of the heights of items 1 to n-1, and each placed
                // item then lowers it by its own height. For example, three labels of height h are
                // placed at 2h, h and 0 above tempy, with the first label on top.
                for (int j = 1; j < list[i].Count; j++)
                {
                    if (list[i][j] == null)
                    {
                        continue;
                    }
                    Vector2 tx = list[i][j].GetSizeDelta(con);
                    max += tx.y;
                }
                if (maxyi < max)
                {
                    maxyi = max;
                }
                for (int j = 0; j < list[i].Count; j++)
                {
                    if (list[i][j] == null)
                    {
                        continue;
                    }
                    Vector2 pj = list[i][j].GetPoint();

                    Vector2 tx = list[i][j].GetSizeDelta(con);
                    list[i][j].SetData(new Vector2(pj.x, tempy + max), new Vector2(pj.x + tx.x, tempy + max));
                    max -= tx.y;
                }
            }
        }
        lable_lead_up_magin = maxyi + gap;
    }

    /// <summary>
    /// Maps each distinct product description to one anchor point in the outermost kit frame, taken
    /// from edge bars, PX lines, raised lines and custom areas of every kit. Descriptions act as
    /// keys, so the first object with a given text wins, and the loops run in that kind order.
    /// Objects with an empty description are skipped.
    /// </summary>
    private Dictionary<string, Vector2> GetProductDic()
    {
        Dictionary<string, Vector2> dic = new Dictionary<string, Vector2>();

        if (conmng == null)
        {
            return dic;
        }

        if (conmng.mngs == null)
        {
            return dic;
        }

        List<NewEdgeBarMesh> ybs = new List<NewEdgeBarMesh>();
        List<NewPlaneCustomPXMesh> pxs = new List<NewPlaneCustomPXMesh>();
        List<NewHornyLineMesh> hornys = new List<NewHornyLineMesh>();
        List<NewCustomPlaneMesh> customareas = new List<NewCustomPlaneMesh>();
        for (int i = 0; i < conmng.mngs.Count; i++)
        {
            NewPlaneMeshKit kit = conmng.mngs[i];
            if (kit == null)
            {
                continue;
            }
            // GetComponentsInChildren without arguments searches the whole child hierarchy and
            // returns only active components.
            NewEdgeBarMesh[] bars = kit.gameObject.GetComponentsInChildren<NewEdgeBarMesh>();
            if (bars != null)
            {
                ybs.AddRange(bars);
            }

            NewPlaneCustomPXMesh[] pxlines = kit.gameObject.GetComponentsInChildren<NewPlaneCustomPXMesh>();
            if (pxlines != null)
            {
                pxs.AddRange(pxlines);
            }

            NewHornyLineMesh[] hornylines = kit.gameObject.GetComponentsInChildren<NewHornyLineMesh>();
            if (hornylines != null)
            {
                hornys.AddRange(hornylines);
            }

            NewCustomPlaneMesh[] areas = kit.gameObject.GetComponentsInChildren<NewCustomPlaneMesh>();
            if (areas != null)
            {
                customareas.AddRange(areas);
            }
        }
        for (int i = 0; i < ybs.Count; i++)
        {
            NewEdgeBarMesh item = ybs[i];
            if (item == null)
            {
                continue;
            }
            if (item.profile == null)
            {
                continue;
            }
            // Edge bars with a zero profile dimension or a data type of 0 get no product label.
            if (item.profile.GetX() == 0 || item.profile.GetY() == 0)
            {
                continue;
            }
            CEdgeBar bar = item.GetDataRef<CEdgeBar>();
            if (bar == null || bar.type == 0)
            {
                continue;
            }
            string info = GetInfo(item);
            if (info == string.Empty)
            {
                continue;
            }
            if (dic.ContainsKey(info))
            {
                continue;
            }
            NewCustomCloseLineMng customclose = item.GetBelong<NewCustomCloseLineMng>();
            NewCustomCutLineMng customopen = item.GetBelong<NewCustomCutLineMng>();
            Vector2 halfp = Vector2.zero;

            if (customclose != null)
            {
                LineClose line = customclose.GetLine();
                if (line != null)
                {
                    var paths = line.GetPaths();
                    if (paths != null && paths.Count >= 2)
                    {
                        var p1 = paths[0];
                        var p2 = paths[1];
                        // The anchor is the midpoint of the first path segment, converted by
                        // GetLastList from the owning kit's frame to the outermost kit's frame.
                        halfp = (p1 + p2) * 0.5f;
                        halfp = GetLastList(item, halfp);
                        dic.Add(info, halfp);
                    }
                }
            }
            else if (customopen != null)
            {
                LineOpen line = customopen.GetTemplateLineOpen();
                if (line != null)
                {
                    var paths = line.GetPaths();
                    if (paths != null && paths.Count > 0)
                    {
                        var p1 = paths[0];
                        var p2 = paths[1];
                        halfp = (p1 + p2) * 0.5f;
                        halfp = GetLastList(item, halfp);
                        dic.Add(info, halfp);
                    }
                }
            }
        }
        for (int i = 0; i < pxs.Count; i++)
        {
            NewPlaneCustomPXMesh item = pxs[i];
            if (item == null)
            {
                continue;
            }
            string info = GetInfo(item);
            if (info == string.Empty)
            {
                continue;
            }
            if (dic.ContainsKey(info))
            {
                continue;
            }

            NewPlaneCustomPXLineMng line = item.GetLineMng();
            if (line == null)
            {
                continue;
            }

            if (line.template_paths2 == null || line.template_paths2 == null)
            {
                continue;
            }
            if (line.template_paths2.Count == 0)
            {
                continue;
            }
            if (line.template_paths2[0] == null)
            {
                continue;
            }
            if (line.template_paths2[0].Count < 2)
            {
                continue;
            }
            var p1 = line.template_paths2[0][0];
            var p2 = line.template_paths2[0][1];
            // PX lines anchor on the midpoint of the first segment of their first template path;
            // lines with fewer than two points there are skipped.
            Vector2 halfp = (p1 + p2) * 0.5f;
            halfp = GetLastList(item, halfp);
            dic.Add(info, halfp);
        }
        for (int i = 0; i < hornys.Count; i++)
        {
            NewHornyLineMesh item = hornys[i];
            if (item == null)
            {
                continue;
            }
            string info = GetInfo(item);
            if (info == string.Empty)
            {
                continue;
            }
            if (dic.ContainsKey(info))
            {
                continue;
            }

            NewCustomCloseLineMng customclose = item.GetBelong<NewCustomCloseLineMng>();
            NewCustomCutLineMng customopen = item.GetBelong<NewCustomCutLineMng>();
            Vector2 halfp = Vector2.zero;

            if (customclose != null)
            {
                LineClose line = customclose.GetLine();
                if (line != null)
                {
                    var paths = line.GetPaths();
                    if (paths != null && paths.Count >= 2)
                    {
                        var p1 = paths[0];
                        var p2 = paths[1];
                        halfp = (p1 + p2) * 0.5f;
                        halfp = GetLastList(item, halfp);
                        dic.Add(info, halfp);
                    }
                }
            }
            else if (customopen != null)
            {
                LineOpen line = customopen.GetTemplateLineOpen();
                if (line != null)
                {
                    var paths = line.GetPaths();
                    if (paths != null && paths.Count > 0)
                    {
                        var p1 = paths[0];
                        var p2 = paths[1];
                        halfp = (p1 + p2) * 0.5f;
                        halfp = GetLastList(item, halfp);
                        dic.Add(info, halfp);
                    }
                }
            }
        }
        for (int i = 0; i < customareas.Count; i++)
        {
            NewCustomPlaneMesh item = customareas[i];
            if (item == null)
            {
                continue;
            }
            string info = GetInfo(item);
            if (info == string.Empty)
            {
                continue;
            }
            if (dic.ContainsKey(info))
            {
                continue;
            }


            // Custom areas anchor on their lable_center; an area without one gets no product entry
            // even when it has a description.
            if (item.lable_center.HasValue)
            {
                Vector2 halfp = item.lable_center.Value;
                halfp = GetLastList(item, halfp);
                dic.Add(info, halfp);
            }



        }
        return dic;
    }

    /// <summary>
    /// Builds an edge bar description: the fixed light text if the bar has a custom light,
    /// otherwise the product name looked up from texture slot 0. Either is followed by the profile
    /// size as X*Y when a profile exists.
    /// </summary>
    private string GetInfo(NewEdgeBarMesh target)
    {
        if (target == null)
        {
            return "";
        }
        string name_info = "";

        if (target.CheckHaveCustomLight())
        {
            name_info += "发光";
        }
        else
        {
            var gameobjectID = target.GetProductTextureID(0);
            if (gameobjectID != null)
            {
                BasicComponent info = SceneInterfaceFunHelper.GetBasicComponent(gameobjectID.Value);
                if (info != null)
                {
                    name_info += info.name + " ";
                }
            }
        }

        if (target.profile != null)
        {
            name_info +=
              "尺寸:" + (target.profile.GetX()) + "*" + (target.profile.GetY());
        }
        return name_info;
    }

    /// <summary>
    /// Raised line description: the product name from texture slot 0, followed by the profile size
    /// when present; it is empty when neither is available.
    /// </summary>
    private string GetInfo(NewHornyLineMesh target)
    {
        if (target == null)
        {
            return "";
        }

        var gameobjectID = target.GetProductTextureID(0);

        string name_info = "";


        if (gameobjectID != null)
        {
            BasicComponent info = SceneInterfaceFunHelper.GetBasicComponent(gameobjectID.Value);
            if (info != null)
            {
                name_info += info.name + " ";
            }
        }

        if (target.profile != null)
        {
            name_info += "尺寸:" + target.profile.GetX() + "*" + target.profile.GetY();
        }

        return name_info;
    }

    /// <summary>
    /// PX line description, assembled the same way as the raised line description.
    /// </summary>
    private string GetInfo(NewPlaneCustomPXMesh target)
    {
        if (target == null)
        {
            return "";
        }
        var gameobjectID = target.GetProductTextureID(0);
        string name_info = "";
        if (gameobjectID != null)
        {
            BasicComponent info = SceneInterfaceFunHelper.GetBasicComponent(gameobjectID.Value);
            if (info != null)
            {
                name_info += info.name + " ";
            }
        }
        if (target.profile != null)
        {
            name_info += "尺寸:" + (target.profile.GetX()) + "*" + (target.profile.GetY());
        }

        return name_info;

    }

    /// <summary>
    /// Custom area description, with the cases checked in this priority: business model name, fixed
    /// light text, jigsaw name with its product list, then the plain product from slot 0. Areas of
    /// 0.005 or less return an empty string, which GetProductDic treats as no product.
    /// </summary>
    private string GetInfo(NewCustomPlaneMesh target)
    {
        if (target == null)
        {
            return "";
        }
        string name_info = "";
        if (target.GetArea() <= 0.005f)
        {
            return name_info;
        }



        //自定义 组合款 模型信息
        if (target.CheckHaveBusinessModel())
        {
            CSingeMesh singe = target.GetDataRef<CSingeMesh>();
            if (singe != null)
            {
                CMeshBusiness business = singe.GetCMeshBusiness();
                if (business != null && business.coms != null && business.coms.Count > 0)
                {
                    CMeshModel com = business.coms[0];
                    if (com != null && com.com != null)
                    {
                        long id = -1;
                        if (long.TryParse(com.com.componentID, out id))
                        {
                            var basic = SceneInterfaceFunHelper.GetBasicComponent(id);
                            if (basic != null)
                            {
                                name_info += basic.name;
                            }
                        }
                    }
                }
            }
        }
        //发光线
        else if (target.CheckHaveCustomLight())
        {
            name_info += "发光";
        }
        //检查拼花
        else if (target.CheckIsJigsaw())
        {
            JigsawBase jigsaw = target.GetJigsaw();
            if (jigsaw != null)
            {
                // Jigsaw form: for two slots named A and B the result is the jigsaw name followed
                // by (A,B). A slot whose product is not found adds neither name nor comma.
                name_info += jigsaw.GetJigsawName() + "(";
                byte n = jigsaw.GetNeedProductNum();
                for (byte j = 0; j < n; j++)
                {
                    var gameobjectID = target.GetProductTextureID(j);
                    if (gameobjectID != null)
                    {
                        BasicComponent info = SceneInterfaceFunHelper.GetBasicComponent(gameobjectID.Value);
                        if (info != null)
                        {
                            name_info += info.name;
                            if (j != n - 1)
                            {
                                name_info += ",";
                            }
                        }
                    }
                }
                name_info += ")";
            }
        }
        else
        {
            var gameobjectID = target.GetProductTextureID(0);
            if (gameobjectID != null)
            {
                BasicComponent info = SceneInterfaceFunHelper.GetBasicComponent(gameobjectID.Value);
                if (info != null)
                {
                    name_info += info.name;
                }
            }
        }
        return name_info;
    }

    /// <summary>
    /// 只处理该 kit 相关的线路和自定义区域的 一个点的坐标
    /// </summary>
    /// <param name="kit"></param>
    /// <param name="item"></param>
    /// <param name="at_root_path_interline"></param>
    /// <param name="dic_centerline_outpol"></param>
    private void GetLinePathMeshInfo(NewPlaneMeshKit kit, NewCustomLineMng item, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<UnityEngine.Vector2>, List<List<UnityEngine.Vector2>>> dic_centerline_outpol)
    {
        // Records the centre-line to outline mapping for one line manager. A closed line keeps its
        // own paths, and a cut line is converted into the outermost kit frame first. With no
        // non-round path mesh children, the centre line is stored with a null value; otherwise
        // each child's pairs are added, trimmed at the root outline.
        if (kit == null || item == null)
        {
            return;
        }
        List<Vector2> list = null;
        if (item is NewCustomCloseLineMng)
        {
            NewCustomCloseLineMng line = (item as NewCustomCloseLineMng);
            if (line != null && line.GetLine() != null)
            {
                list = line.GetLine().GetPaths();
            }
        }
        else if (item is NewCustomCutLineMng)
        {
            NewCustomCutLineMng line = (item as NewCustomCutLineMng);
            if (line != null && line.GetTemplateLineOpen() != null)
            {
                list = line.GetTemplateLineOpen().GetPaths();
                list = GetLastList(item, list);
            }
        }
        if (list == null || list.Count < 2)
        {
            return;
        }

        Transform trans = item.transform;
        if (trans == null)
        {
            return;
        }

        List<NewPlanePathMesh> date = new List<NewPlanePathMesh>();
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform tran = trans.GetChild(i);
            if (tran == null)
            {
                continue;
            }
            NewPlanePathMesh target = tran.GetComponent<NewPlanePathMesh>();
            if (target == null)
            {
                continue;
            }
            if (target is NewRoundMesh)
            {
                continue;
            }
            date.Add(target);
        }

        if (date.Count == 0)
        {
            dic_centerline_outpol.Add(list, null);
            return;
        }

        //截取线段
        for (int i = 0; i < date.Count; i++)
        {
            NewPlanePathMesh target = date[i];
            if (target == null)
            {
                continue;
            }
            GetLinePathMeshInfo(kit, target, ref at_root_path_interline, ref dic_centerline_outpol);
        }
    }

    /// <summary>
    /// Copies a path mesh's centre-line to outline pairs into dic_centerline_outpol, skipping round
    /// meshes and keys already present. When a centre line has exactly two outline sides and an end
    /// lies on the root outline, both sides are cut to that outline edge's line. The two new
    /// endpoints are recorded in at_root_path_interline, which GetAtRootPoints later uses to skip
    /// ends already handled.
    /// </summary>
    private void GetLinePathMeshInfo(NewPlaneMeshKit kit, NewPlanePathMesh item, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<UnityEngine.Vector2>, List<List<UnityEngine.Vector2>>> dic_centerline_outpol)
    {
        if (item is NewRoundMesh)
        {
            return;
        }

        if (kit == null || item == null || item.dic_centerline_outpol == null)
        {
            return;
        }

        foreach (var item2 in item.dic_centerline_outpol)
        {
            if (item2.Key != null && item2.Value != null)
            {
                if (item2.Key.Count < 2)
                {
                    continue;
                }
                Vector2 start = item2.Key[0];
                Vector2 end = item2.Key[item2.Key.Count - 1];
                if (item2.Value.Count == 2)
                {
                    Vector2 at_intersect1 = Vector2.zero;
                    Vector2 at_seg1 = Vector2.zero;
                    List<Vector2> itemlist1 = item2.Value[0];
                    List<Vector2> itemlist2 = item2.Value[1];
                    // The sides are converted from copies, so the endpoint writes below never
                    // alter the lists held in item.dic_centerline_outpol.
                    List<Vector2> itemlist1old = new List<Vector2>();
                    List<Vector2> itemlist2old = new List<Vector2>();
                    itemlist1old.AddRange(itemlist1);
                    itemlist2old.AddRange(itemlist2);
                    itemlist1 = GetLastList(item, itemlist1old);
                    itemlist2 = GetLastList(item, itemlist2old);

                    if (kit.CheckIsAtRootOut(start, ref at_intersect1, ref at_seg1))
                    {
                        Vector2 one_t = Vector2.zero;
                        Vector2 two_t = Vector2.zero;
                        Vector2 onedir_p = itemlist1[0];
                        Vector2 onedir_p1 = itemlist1[1];
                        Vector2 twodir_p = itemlist2[0];
                        Vector2 twodir_p1 = itemlist2[1];
                        // Both sides must meet the outline edge's line before any endpoint is
                        // replaced, so the two sides stay matched at their ends.
                        bool b1 = GeometryHelper.CheckStraightIntersect(at_intersect1, at_seg1, onedir_p, onedir_p1, ref one_t);
                        bool b2 = GeometryHelper.CheckStraightIntersect(at_intersect1, at_seg1, twodir_p, twodir_p1, ref two_t);
                        if (b1 && b2)
                        {
                            at_root_path_interline.Add(new List<Vector2>() { one_t, two_t });
                            itemlist1[0] = one_t;
                            itemlist2[0] = two_t;
                        }
                    }
                    if (kit.CheckIsAtRootOut(end, ref at_intersect1, ref at_seg1))
                    {
                        Vector2 one_t = Vector2.zero;
                        Vector2 two_t = Vector2.zero;
                        // At the end of the path, the last two points of each side define the line
                        // that is extended to the outline edge.
                        Vector2 onedir_p = itemlist1[itemlist1.Count - 1];
                        Vector2 onedir_p1 = itemlist1[itemlist1.Count - 2];
                        Vector2 twodir_p = itemlist2[itemlist2.Count - 1];
                        Vector2 twodir_p1 = itemlist2[itemlist2.Count - 2];
                        bool b1 = GeometryHelper.CheckStraightIntersect(at_intersect1, at_seg1, onedir_p, onedir_p1, ref one_t);
                        bool b2 = GeometryHelper.CheckStraightIntersect(at_intersect1, at_seg1, twodir_p, twodir_p1, ref two_t);
                        if (b1 && b2)
                        {
                            at_root_path_interline.Add(new List<Vector2>() { one_t, two_t });
                            itemlist1[itemlist1.Count - 1] = one_t;
                            itemlist2[itemlist2.Count - 1] = two_t;
                        }
                    }
                    if (!dic_centerline_outpol.ContainsKey(item2.Key))
                    {
                        dic_centerline_outpol.Add(item2.Key, new List<List<Vector2>>() { itemlist1, itemlist2 });
                    }
                }
                else
                {
                    if (!dic_centerline_outpol.ContainsKey(item2.Key))
                    {
                        dic_centerline_outpol.Add(item2.Key, item2.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the line collection for every cut line of cur and of each of its sub-kits, passing the
    /// top kit along so that root-outline tests use it.
    /// </summary>
    private void GetLinePathMeshInfo_CutLines(NewPlaneMeshKit kit, NewPlaneMeshKit cur, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<UnityEngine.Vector2>, List<List<UnityEngine.Vector2>>> dic_centerline_outpol)
    {
        if (kit == null || cur == null)
        {
            return;
        }
        List<NewCustomCutLineMng> cutline = cur.GetCutLines();

        if (cutline != null)
        {
            for (int i = 0; i < cutline.Count; i++)
            {
                NewCustomCutLineMng j = cutline[i];
                if (j == null)
                {
                    continue;
                }
                GetLinePathMeshInfo(kit, j, ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }

        List<NewPlaneMeshKit> subkits = cur.GetSubKit();
        if (subkits != null)
        {
            for (int i = 0; i < subkits.Count; i++)
            {
                GetLinePathMeshInfo_CutLines(kit, subkits[i], ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }
    }

    /// <summary>
    /// Walks cur and its sub-kits, but reads the closed areas from kit on every step.
    /// </summary>
    private void GetLinePathMeshInfo_ZdyClose(NewPlaneMeshKit kit, NewPlaneMeshKit cur, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<UnityEngine.Vector2>, List<List<UnityEngine.Vector2>>> dic_centerline_outpol)
    {
        if (kit == null || cur == null)
        {
            return;
        }
        List<NewCustomCloseLineAreaMesh> closelines = kit.GetZdyClose();

        if (closelines != null)
        {
            for (int i = 0; i < closelines.Count; i++)
            {
                NewCustomCloseLineAreaMesh j = closelines[i];
                if (j == null || j.GetLineMng() == null)
                {
                    continue;
                }
                GetLinePathMeshInfo(kit, j.GetLineMng(), ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }

        List<NewPlaneMeshKit> subkits = cur.GetSubKit();
        if (subkits != null)
        {
            for (int i = 0; i < subkits.Count; i++)
            {
                GetLinePathMeshInfo_ZdyClose(kit, subkits[i], ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }
    }

    /// <summary>
    /// Walks cur and its sub-kits, but reads the PX meshes from kit on every step.
    /// </summary>
    private void GetLinePathMeshInfo_PXs(NewPlaneMeshKit kit, NewPlaneMeshKit cur, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<UnityEngine.Vector2>, List<List<UnityEngine.Vector2>>> dic_centerline_outpol)
    {
        if (kit == null || cur == null)
        {
            return;
        }
        List<NewPlaneCustomPXMesh> pxs = kit.GetPXs();

        if (pxs != null)
        {
            for (int i = 0; i < pxs.Count; i++)
            {
                NewPlaneCustomPXMesh j = pxs[i];
                if (j == null)
                {
                    continue;
                }
                GetLinePathMeshInfo(kit, j, ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }

        List<NewPlaneMeshKit> subkits = cur.GetSubKit();
        if (subkits != null)
        {
            for (int i = 0; i < subkits.Count; i++)
            {
                GetLinePathMeshInfo_PXs(kit, subkits[i], ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }
    }

    /// <summary>
    /// Fills both outputs for one kit from its cut lines, closed areas and PX lines, in that order.
    /// </summary>
    private void GetLinePathMeshInfo(NewPlaneMeshKit kit, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<UnityEngine.Vector2>, List<List<UnityEngine.Vector2>>> dic_centerline_outpol)
    {
        GetLinePathMeshInfo_CutLines(kit, kit, ref at_root_path_interline, ref dic_centerline_outpol);
        GetLinePathMeshInfo_ZdyClose(kit, kit, ref at_root_path_interline, ref dic_centerline_outpol);
        GetLinePathMeshInfo_PXs(kit, kit, ref at_root_path_interline, ref dic_centerline_outpol);
    }

    /// <summary>
    /// Outline paths of a closed area in the outermost kit frame: the outline polygons of its
    /// non-round path meshes, or the line itself when it has no path meshes. A null conversion
    /// result adds nothing.
    /// </summary>
    private void GetLinePathMeshInfo(NewCustomCloseLineAreaMesh target, ref List<List<Vector2>> paths)
    {
        if (target == null)
        {
            return;
        }
        NewCustomCloseLineMng line_mng = target.GetLineMng();
        if (line_mng == null)
        {
            return;
        }
        var temp_line = line_mng.GetLine();
        if (temp_line == null)
        {
            return;
        }
        List<Vector2> paths_two = temp_line.GetPaths();
        paths_two = GetLastList(target, paths_two);
        if (paths_two == null)
        {
            return;
        }

        Transform trans = line_mng.transform;
        if (trans == null)
        {
            return;
        }

        List<NewPlanePathMesh> date = new List<NewPlanePathMesh>();
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform tran = trans.GetChild(i);
            if (tran == null)
            {
                continue;
            }
            NewPlanePathMesh target_son = tran.GetComponent<NewPlanePathMesh>();
            if (target_son == null)
            {
                continue;
            }
            if (target_son is NewRoundMesh)
            {
                continue;
            }
            date.Add(target_son);
        }

        if (date.Count == 0)
        {
            paths.Add(paths_two);
            return;
        }

        //截取线段
        for (int i = 0; i < date.Count; i++)
        {
            NewPlanePathMesh temp_item = date[i];
            if (temp_item == null)
            {
                continue;
            }
            if (temp_item.dic_centerline_outpol == null)
            {
                continue;
            }

            foreach (var item2 in temp_item.dic_centerline_outpol)
            {
                List<List<Vector2>> itemlist = item2.Value;
                if (itemlist != null)
                {
                    List<List<Vector2>> itemlists = GetLastList(temp_item, itemlist);

                    paths.AddRange(itemlists);
                }
            }
        }
    }

    //自定义区域内部  裁剪线
    private void GetLinePathMeshInfo(NewCustomCutLinePlaneMesh target, ref List<List<Vector2>> paths)
    {
        // Outline paths of a cut area: the path meshes under every cut line whose ID the area
        // contains. When there are none, the area's template outline is used instead; if that
        // outline converts to null, the loop below has nothing to add.
        if (target == null)
        {
            return;
        }
        NewPlaneMeshKit kit = target.FindMngByParents<NewPlaneMeshKit>();
        if (kit == null)
        {
            return;
        }




        List<NewPlanePathMesh> date = new List<NewPlanePathMesh>();//取到里面的路径

        List<NewCustomCutLineMng> cutlines = kit.GetCutLines();
        for (int i = 0; i < cutlines.Count; i++)
        {
            NewCustomCutLineMng item = cutlines[i];
            if (item == null)
            {
                continue;
            }
            int inf = item.GetCutLineID();
            if (target.CheckContainsLineID(inf))
            {
                Transform trans = item.transform;
                if (trans == null)
                {
                    continue;
                }
                for (int j = 0; j < trans.childCount; j++)
                {
                    Transform tran = trans.GetChild(j);
                    if (tran == null)
                    {
                        continue;
                    }
                    NewPlanePathMesh target_son = tran.GetComponent<NewPlanePathMesh>();
                    if (target_son == null)
                    {
                        continue;
                    }
                    if (target_son is NewRoundMesh)
                    {
                        continue;
                    }
                    date.Add(target_son);
                }
            }
        }
        if (date.Count == 0)
        {
            List<UnityEngine.Vector2> paths_two = target.GetTemplateOuts2();
            paths_two = GetLastList(target, paths_two);
            if (paths_two != null)
            {
                paths.Add(paths_two);
                return;
            }
        }
        //截取线段
        for (int i = 0; i < date.Count; i++)
        {
            NewPlanePathMesh temp_item = date[i];
            if (temp_item == null)
            {
                continue;
            }
            if (temp_item.dic_centerline_outpol == null)
            {
                continue;
            }

            foreach (var item2 in temp_item.dic_centerline_outpol)
            {
                List<List<Vector2>> itemlist = item2.Value;
                if (itemlist != null)
                {
                    var itemlist1 = GetLastList(temp_item, itemlist);

                    paths.AddRange(itemlist1);
                }
            }
        }
    }

    /// <summary>
    /// Dispatches on the runtime type; other NewCustomPlaneMesh types add nothing.
    /// </summary>
    private void GetLinePathMeshInfo(NewCustomPlaneMesh target, ref List<List<Vector2>> paths)
    {
        if (target == null)
        {
            return;
        }
        if (target is NewCustomCloseLineAreaMesh)
        {
            GetLinePathMeshInfo(target as NewCustomCloseLineAreaMesh, ref paths);
        }
        else if (target is NewCustomCutLinePlaneMesh)
        {
            GetLinePathMeshInfo(target as NewCustomCutLinePlaneMesh, ref paths);
        }
    }

    /// <summary>
    /// Builds the outside dimension rows, the inner measurements and the product leaders, then
    /// restacks the leaders. The whole build runs only while text_size_outs and text_product_lead
    /// are both empty, so it happens once after each clear. CheckLeadProduct runs on every call.
    /// </summary>
    private void CheckOnOutSizeLabelsNew()
    {
        if (conmng == null || conmng.mngs == null)
        {
            CheckLeadProduct();
            return;
        }
        float minx = 0;
        float maxx = 0;
        float miny = 0;
        float maxy = 0;
        GetTargetBoundsSize(ref minx, ref maxx, ref miny, ref maxy);
        float newsize = Mathf.Max((maxx - minx), (maxy - miny));

        if (text_size_outs.Count == 0 && text_product_lead.Count == 0)
        {
            // All spacing scales with the plate. For newsize 4000: magin 100, addmagin 180,
            // lable_w 88, and later mapg 80.
            int magin = Mathf.RoundToInt(newsize * 0.025f);
            int addmagin = Mathf.RoundToInt(newsize * 0.045f);
            float lable_w = newsize * 0.022f;
            int magin_up = magin;
            int magin_down = magin;
            int magin_left = magin;
            int magin_right = magin;

            Dictionary<List<UnityEngine.Vector2>, List<List<UnityEngine.Vector2>>> dic_centerline_outpol = new Dictionary<List<UnityEngine.Vector2>, List<List<UnityEngine.Vector2>>>();
            List<List<UnityEngine.Vector2>> at_root_path_interline = new List<List<UnityEngine.Vector2>>();
            for (int i = 0; i < conmng.mngs.Count; i++)
            {
                GetLinePathMeshInfo(conmng.mngs[i], ref at_root_path_interline, ref dic_centerline_outpol);
            }

            List<List<NewCustomPlaneMesh>> dic = new List<List<NewCustomPlaneMesh>>();

            for (int i = 0; i < conmng.mngs.Count; i++)
            {
                NewPlaneMeshKit kit = conmng.mngs[i];
                if (kit == null)
                {
                    continue;
                }
                NewCustomRootPlaneMesh root = kit.GetZdyRoot();
                if (root == null)
                {
                    continue;
                }
                List<List<NewCustomPlaneMesh>> targetdic = GetMeshPlaneChilds(root);

                if (targetdic != null)
                {
                    dic.AddRange(targetdic);
                }
            }


            List<UnityEngine.Vector2> bounds = new List<Vector2>() { new Vector2(minx, miny), new Vector2(minx, maxy), new Vector2(maxx, maxy), new Vector2(maxx, miny) };//按根板的尺寸标注外部尺寸
            List<UnityEngine.Vector2> point_holes = GetHolesPoints();//计算最终中心点风格的内部洞口点
            List<UnityEngine.Vector2> point_pxs = GetAtRootPoints(at_root_path_interline);//贴着墙的端点


            List<string> lables_key_up = new List<string>();
            List<string> lables_key_down = new List<string>();
            List<string> lables_key_left = new List<string>();
            List<string> lables_key_right = new List<string>();
            List<string> lables_key_in = new List<string>();

            bool b_down = false;
            bool b_up = false;
            bool b_left = false;
            bool b_right = false;

            //检查 内部文字 
            {
                List<UnityEngine.Vector2> Checkpoints = new List<Vector2>();

                for (int i = 0; i < conmng.mngs.Count; i++)
                {
                    NewPlaneMeshKit kit = conmng.mngs[i];
                    if (kit == null)
                    {
                        continue;
                    }
                    var pot = kit.GetTemplateOuts2();
                    if (pot != null)
                    {
                        Checkpoints.AddRange(pot);
                    }
                }
                for (int i = 0; i < at_root_path_interline.Count; i++)
                {
                    if (at_root_path_interline[i] != null)
                    {
                        Checkpoints.AddRange(at_root_path_interline[i]);
                    }
                }


                Checkpoints.AddRange(point_pxs);
                Checkpoints.AddRange(point_holes);


                // First pass: plate outline points, root crossings of paths, wall-touching ends
                // and hole points, split into the four sides, give the detailed dimension rows.
                LablesListUpDownLeftRight(Checkpoints, magin_up, magin_down, magin_left, magin_right, addmagin, lable_w
                   , lables_key_up, lables_key_down, lables_key_left, lables_key_right
                   , ref b_up, ref b_down, ref b_left, ref b_right
                   , ref lables_key_in);

                // A side that produced a new row moves its next row outward by addmagin, so the
                // overall row does not overlap it: 100 becomes 280 for a 4000 plate.
                if (b_up)
                {
                    magin_up += addmagin;
                }
                if (b_down)
                {
                    magin_down += addmagin;
                }
                if (b_left)
                {
                    magin_left += addmagin;
                }
                if (b_right)
                {
                    magin_right += addmagin;
                }

                Checkpoints.Clear();

                // Second pass with only the bounding corners gives the overall width and height
                // row. If the first pass already covered a side with exactly these points, the
                // side key repeats and no second row is made.
                Checkpoints.Add(new Vector2(minx, miny));
                Checkpoints.Add(new Vector2(minx, maxy));
                Checkpoints.Add(new Vector2(maxx, maxy));
                Checkpoints.Add(new Vector2(maxx, miny));
                LablesListUpDownLeftRight(Checkpoints, magin_up, magin_down, magin_left, magin_right, addmagin, lable_w
                   , lables_key_up, lables_key_down, lables_key_left, lables_key_right
                   , ref b_up, ref b_down, ref b_left, ref b_right
                   , ref lables_key_in);

            }

            // The outer margins include a 2% gap and are read later, for example by
            // CheckLeadProduct through lable_out_up_magin.
            float mapg = newsize * 0.02f;
            lable_out_left_magin = magin_left + mapg;
            lable_out_right_magin = magin_right + mapg;
            lable_out_up_magin = magin_up + mapg;
            lable_out_down_magin = magin_down + mapg;

            // Inner measurements are made after both outside passes, so the segments recorded in
            // lables_key_in stop inner measurements from repeating outside dimensions.
            LableIn(dic_centerline_outpol
                , bounds
                , Mathf.RoundToInt(mapg)
                , ref lables_key_in);



            #region 产品标注说明
            Dictionary<string, Vector2> dics = GetProductDic();
            Dictionary<string, string> dic_info = new Dictionary<string, string>();
            foreach (var item in dics)
            {
                // Products are matched back by their position rounded to whole mm. Only the first
                // product rounding to a given point is kept.
                string aa = Mathf.RoundToInt(item.Value.x).ToString() + "_" + Mathf.RoundToInt(item.Value.y).ToString();
                if (!dic_info.ContainsKey(aa))
                {
                    dic_info.Add(aa, item.Key);
                }
            }

            //小的在上面
            List<Vector2> dict = dics.Values.ToList();
            // LINQ OrderBy is a stable sort, so ordering by x after ordering by descending y
            // leaves points with equal x in descending y order.
            dict = dict.OrderByDescending(v => v.y).OrderBy(v => v.x).ToList();

            Dictionary<int, List<Vector2>> last_dics = new Dictionary<int, List<Vector2>>();

            for (int i = 0; i < dict.Count; i++)
            {
                // Points are bucketed by rounded x, so products stacked in one column share a
                // bucket.
                int mi = Mathf.RoundToInt(dict[i].x);
                if (last_dics.ContainsKey(mi))
                {
                    last_dics[mi].Add(dict[i]);
                }
                else
                {
                    last_dics.Add(mi, new List<Vector2>() { dict[i] });
                }
            }

            // The lambda is invoked immediately. Within each bucket the points are re-sorted by
            // descending y, and a leader is created for each point whose rounded key has a name in
            // dic_info.
            new System.Action<Dictionary<int, List<Vector2>>>((target) =>
            {
                if (target != null)
                {
                    foreach (var item2 in target)
                    {
                        List<Vector2> target2 = item2.Value;
                        target2=
                        target2.OrderByDescending(v => v.y).ToList();
                        for (int k = 0; k < target2.Count; k++)
                        {
                            Vector2 p = target2[k];

                            string pstring = Mathf.RoundToInt(p.x).ToString()
                               + "_" +
                               Mathf.RoundToInt(p.y).ToString();
                            if (dic_info.ContainsKey(pstring))
                            {
                                string name_info1 = dic_info[pstring];
                                UILableLeadText w_size_text = GetUILableLeadText();
                                w_size_text.SetData(p, name_info1);
                                w_size_text.transform.localScale = UnityEngine.Vector3.one;
                                w_size_text.gameObject.SetActive(true);

                                text_product_lead.Add(w_size_text);
                            }
                        }
                    }
                }
            }).Invoke(last_dics);

            #endregion
        }
        CheckLeadProduct();
    }
    #endregion



    #region 尺寸刻度标注
    /// <summary>
    /// Ruler numbers are hidden in animation, load, save, screenshot and chutu states, in both
    /// fill-screen draw states, and whenever editor_editor_type is not No.
    /// </summary>
    private bool CheckShowScaleNumbers()
    {
        if (conmng == null || con == null)
        {
            return false;
        }
        if (conmng.state == EditorState.animation ||
           conmng.state == EditorState.load ||
           conmng.state == EditorState.save ||
           conmng.state == EditorState.screenshot ||
           conmng.state == EditorState.chutu ||
           conmng.state == EditorState.save ||
           con.drawstate == Custom2DState.fill_screen_ui ||
           con.drawstate == Custom2DState.fill_screen)
        {
            return false;
        }
        if (conmng.editor_editor_type != EditorEditorType.No)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds ruler numbers along the bottom and left of the plate, for a single rectangular plate
    /// only (CheckIsSingeRect, using mngs[0]). Nothing is rebuilt while the metre-cell counts match
    /// the previous build.
    /// </summary>
    private void CheckScaleNumber()
    {
        if (!CheckShowScaleNumbers())
        {
            ClearScaleNumber();
            return;
        }
        if ((scale_number_texts_m.Count == 0) && (scale_number_texts_dm.Count == 0) && (scale_number_texts_cm.Count == 0))
        {
            prve_width = 0;
            prve_height = 0;
        }
        if (conmng == null)
        {
            return;
        }

        if (!conmng.CheckIsSingeRect())
        {
            return;
        }

        NewPlaneMeshKit kit = conmng.mngs[0];
        if (kit == null)
        {
            return;
        }

        int minx = Mathf.RoundToInt(kit.GetTemplateMinX());
        int maxx = Mathf.RoundToInt(kit.GetTemplateMaxX());
        int miny = Mathf.RoundToInt(kit.GetTemplateMinY());
        int maxy = Mathf.RoundToInt(kit.GetTemplateMaxY());

        int x = minx;
        int y = miny;
        //找到合适的位置

        int cw = (maxx - minx) / 1000 + 1;
        // cw and ch count whole metres plus one. For example, a 3600 wide plate gives 3600 / 1000
        // + 1 = 4, so j runs 0 to 4 and the range check keeps metre labels at 0, 1000, 2000 and
        // 3000.
        int ch = (maxy - miny) / 1000 + 1;

        // Only a change in cell counts triggers a rebuild. A width change within the same metre
        // count keeps the old numbers.
        if (prve_width == cw && prve_height == ch)
        {
            return;
        }
        else
        {
            ClearScaleNumber();
            prve_width = cw;
            prve_height = ch;
        }

        #region 上部刻度
        // The rows sit at fixed distances outside the plate: metre numbers 500 units out (m00 +
        // m03), 100-step numbers 350 out (m00 + m01) and 10-step numbers 300 out (m00 + m02). The
        // z offsets in dpos differ per row.
        int m00 = 200;
        int m02 = 100;
        int m01 = 150;
        int m03 = 300;
        UnityEngine.Vector3 dpos = new Vector3(0, 0, -0.04f);
        UnityEngine.Vector3 dpos2 = new Vector3(0, 0, -0.03f);
        UnityEngine.Vector3 dpos3 = new Vector3(0, 0, -0.006f);
        for (var j = 0; j <= cw; j++)
        {
            int curx = x + (j * 1000);
            if (curx <= maxx && curx >= minx)
            {
                UnityEngine.Vector2 p11 = new Vector2(curx, (y - m00 - m03));

                AddScaleNumber(kit, j + "m", 25, p11, dpos, scale_number_texts_m);

                if (j != cw)
                {
                    for (var k = 0; k <= 10; k++)
                    {
                        // k of 0 and 10 fall on metre marks, which already have a metre number, so
                        // only k 1 to 9 get a 100-step number. The inner loop over s still runs
                        // for every k.
                        if (k == 0) { }
                        else if (k == 10) { }
                        else
                        {
                            curx = x + (j * 1000) + (k * 100);
                            if (curx > maxx || curx < minx)
                            {
                                continue;
                            }
                            UnityEngine.Vector2 p22 = new Vector2(curx, (y - m00 - m01));
                            AddScaleNumber(kit, k + "", 15, p22, dpos2, scale_number_texts_dm);
                        }
                        //判断那些 0~10的位置是不是超过了 
                        for (var s = 1; s < 10; s++)
                        {
                            curx = x + (j * 1000) + (k * 100) + (s * 10);
                            if (curx <= maxx && curx >= minx)
                            {
                                UnityEngine.Vector2 p33 = new Vector2(curx, (y - m00 - m02));
                                AddScaleNumber(kit, s + "", 3, p33, dpos3, scale_number_texts_cm);
                            }
                        }
                    }
                }
            }
        }
        #endregion


        #region 左部刻度
        // The left ruler uses the same spacing along y, with the rows offset in negative x and the
        // depth offsets moved onto the x axis.
        UnityEngine.Vector3 dpos12 = new Vector3(-0.04f, 0, 0);
        UnityEngine.Vector3 dpos22 = new Vector3(-0.03f, 0, 0);
        UnityEngine.Vector3 dpos32 = new Vector3(-0.006f, 0, 0);

        for (var j = 0; j <= ch; j++)
        {
            int cury = y + (j * 1000);
            if (cury <= maxy && cury >= miny)
            {
                UnityEngine.Vector2 p11 = new Vector2((x - m00 - m03), cury);

                AddScaleNumber(kit, j + "m", 25, p11, dpos12, scale_number_texts_m);
                if (j != ch)
                {
                    for (var k = 0; k <= 10; k++)
                    {
                        if (k == 0) { }
                        else if (k == 10) { }
                        else
                        {
                            cury = y + (j * 1000) + (k * 100);
                            if (cury > maxy || cury < miny)
                            {
                                continue;
                            }
                            UnityEngine.Vector2 p22 = new Vector2((x - m00 - m01), cury);

                            AddScaleNumber(kit, k + "", 15, p22, dpos22, scale_number_texts_dm);
                        }
                        //判断那些 0~10的位置是不是超过了 
                        for (var s = 1; s < 10; s++)
                        {
                            cury = y + (j * 1000) + (k * 100) + (s * 10);
                            if (cury <= maxy && cury >= miny)
                            {
                                UnityEngine.Vector2 p33 = new Vector2((x - m00 - m02), cury);
                                AddScaleNumber(kit, s + "", 3, p33, dpos32, scale_number_texts_cm);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Places one ruler number in world space. Font size is size times 10 and scale is 0.005, and
    /// the millimetre point is converted to 3D by the kit and divided by 1000 before dpos is added.
    /// The text faces the kit's reverse forward direction with the kit's up vector.
    /// </summary>
    private void AddScaleNumber(NewPlaneMeshKit kit, string info, int size, UnityEngine.Vector2 p, UnityEngine.Vector3 dpos, List<TextMesh> scale_number_texts)
    {
        if (kit == null)
        {
            return;
        }
        TextMesh text = GetScaleNumberUIText();
        text.text = info;
        text.fontSize = size * 10;
        // Detaching first means the rotation, scale and position below are world values. Assigning
        // parent afterwards keeps the world pose, because Transform.parent preserves world
        // position.
        text.transform.parent = null;
        text.transform.eulerAngles = UnityEngine.Quaternion.LookRotation(-kit.GetForward(), kit.GetUp()).eulerAngles;
        text.transform.localScale = UnityEngine.Vector3.one * 0.005f;
        text.transform.position = kit.Vector2ToVector3(p) / 1000f + dpos;
        text.gameObject.SetActive(true);
        text.transform.parent = lable_parent;
        text.color = SkinManage.Instance.GetSkinColor(3).Value;
        scale_number_texts.Add(text);
    }

    #endregion

    #region 自定义区域 角落边距标注

    /// <summary>
    /// Gathers the points that define a custom area's extent in the outermost kit frame. A cut area
    /// uses the raised lines and edge bars under each cut line it contains, and a closed area uses
    /// those under itself; both add their current inner polygons. The result can be empty.
    /// </summary>
    private static List<UnityEngine.Vector2> GetBoundsPoint(NewCustomPlaneMesh mng, NewPlaneMeshKit kit)
    {
        List<UnityEngine.Vector2> points = new List<Vector2>();
        if (mng == null)
        {
            return points;
        }

        if (mng is NewCustomCutLinePlaneMesh)//获取宽高
        {
            NewCustomCutLinePlaneMesh target = mng as NewCustomCutLinePlaneMesh;
            if (target == null)
            {
                return points;
            }
            List<NewCustomCutLineMng> cutlines = kit.GetCutLines();
            for (int i = 0; i < cutlines.Count; i++)
            {
                NewCustomCutLineMng item = cutlines[i];
                if (item == null)
                {
                    continue;
                }
                if (item == null)
                {
                    continue;
                }
                int inf = item.GetCutLineID();
                if (target.CheckContainsLineID(inf))
                {
                    //开口线上的虚线
                    NewHornyLineMesh[] raws = item.gameObject.GetComponentsInChildren<NewHornyLineMesh>();
                    for (int j = 0; j < raws.Length; j++)
                    {
                        if (raws[j] == null)
                        {
                            continue;
                        }
                        List<UnityEngine.Vector3> lists = raws[j].vector3s_mm;
                        List<UnityEngine.Vector2> lists2 = GetLastList(raws[j], lists);
                        if (lists2 != null)
                        {
                            points.AddRange(lists2);
                        }
                    }

                    //开口线上的边碳
                    NewEdgeBarMesh[] bars = item.gameObject.GetComponentsInChildren<NewEdgeBarMesh>();
                    for (int j = 0; j < bars.Length; j++)
                    {
                        if (bars[j] == null)
                        {
                            continue;
                        }
                        List<UnityEngine.Vector3> lists = bars[j].vector3s_mm;
                        List<UnityEngine.Vector2> lists2 = GetLastList(bars[j], lists);
                        if (lists2 != null)
                        {
                            points.AddRange(lists2);
                        }
                    }
                }
            }
        }
        else if (mng is NewCustomCloseLineAreaMesh)
        {
            //开口线上的虚线
            NewHornyLineMesh[] raws = mng.gameObject.GetComponentsInChildren<NewHornyLineMesh>();
            for (int j = 0; j < raws.Length; j++)
            {
                if (raws[j] == null)
                {
                    continue;
                }
                List<UnityEngine.Vector3> lists = raws[j].vector3s_mm;
                List<UnityEngine.Vector2> lists2 = GetLastList(raws[j], lists);
                if (lists2 != null)
                {
                    points.AddRange(lists2);
                }
            }
            //开口线上的边碳
            NewEdgeBarMesh[] bars = mng.gameObject.GetComponentsInChildren<NewEdgeBarMesh>();
            for (int j = 0; j < bars.Length; j++)
            {
                if (bars[j] == null)
                {
                    continue;
                }
                List<UnityEngine.Vector3> lists = bars[j].vector3s_mm;
                List<UnityEngine.Vector2> lists2 = GetLastList(bars[j], lists);
                if (lists2 != null)
                {
                    points.AddRange(lists2);
                }
            }
        }
        //获取自定义区域的内部
        List<NewCustomPlaneMesh.NewAreaZLSinge> singes = mng.GetSinges();
        for (int i = 0; i < singes.Count; i++)
        {
            NewCustomPlaneMesh.NewAreaZLSinge item = singes[i];
            if (item == null || item.curent_pol == null)
            {
                continue;
            }

            List<UnityEngine.Vector2> list = GetLastList(mng, item.curent_pol);
            if (list != null)
            {
                points.AddRange(list);
            }
        }
        return points;
    }

    private static List<UnityEngine.Vector2> GetBoundsPoint(List<NewCustomPlaneMesh> mng, NewPlaneMeshKit kit)
    {
        List<UnityEngine.Vector2> points = new List<Vector2>();
        if (mng == null)
        {
            return points;
        }
        for (int i = 0; i < mng.Count; i++)
        {
            points.AddRange(GetBoundsPoint(mng[i], kit));
        }
        return points;
    }

    /// <summary>
    /// Returns the bounding rectangle as four corners in the order bottom-left, top-left,
    /// top-right, bottom-right. A null list gives four points at the origin.
    /// </summary>
    private static List<UnityEngine.Vector2> GetBounds(List<UnityEngine.Vector2> list)
    {
        float minx = 0;
        float maxx = 0;
        float miny = 0;
        float maxy = 0;
        if (list != null)
        {
            minx = GeometryHelper.GetMinX(list);
            maxx = GeometryHelper.GetMaxX(list);
            miny = GeometryHelper.GetMinY(list);
            maxy = GeometryHelper.GetMaxY(list);
        }
        UnityEngine.Vector2 p1 = new UnityEngine.Vector2(minx, miny);
        UnityEngine.Vector2 p2 = new UnityEngine.Vector2(minx, maxy);
        UnityEngine.Vector2 p3 = new UnityEngine.Vector2(maxx, maxy);
        UnityEngine.Vector2 p4 = new UnityEngine.Vector2(maxx, miny);
        return new List<UnityEngine.Vector2>() { p1, p2, p3, p4 };
    }

    private static List<UnityEngine.Vector2> GetBounds(NewCustomPlaneMesh mng, NewPlaneMeshKit kit)
    {
        return GetBounds(GetBoundsPoint(mng, kit));
    }

    private static List<UnityEngine.Vector2> GetBounds(List<NewCustomPlaneMesh> mng, NewPlaneMeshKit kit)
    {
        return GetBounds(GetBoundsPoint(mng, kit));
    }

    /// <summary>
    /// Area margin inputs appear only in the normal draw state, and not during animation, load,
    /// save, screenshot or chutu.
    /// </summary>
    private bool CheckShowCustomAreaMaginLabels()
    {
        if (conmng == null || con == null)
        {
            return false;
        }
        if (conmng.state == EditorState.animation ||
            conmng.state == EditorState.load ||
            conmng.state == EditorState.save ||
            conmng.state == EditorState.screenshot ||
            conmng.state == EditorState.chutu ||
            conmng.state == EditorState.save ||
            con.drawstate != Custom2DState.normal
            )
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Shows editable distance labels from the selected custom areas to the nearest obstacle on
    /// each of the four sides. The selection must start with an area, lie in one kit, and be all
    /// closed areas or all line areas. An unchanged selection is detected by its key and not
    /// rebuilt.
    /// </summary>
    private void CheckCustomAreaMaginLabelsInput()
    {
        if (con == null || !CheckShowCustomAreaMaginLabels())
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        //4个方位
        List<GLDraw.GLDrawObj2D> curent_choose = con.curent_choose;
        if (curent_choose == null || curent_choose.Count == 0)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        //只处理自定义区域里面的
        if (!(curent_choose[0] is GLDraw.GLDrawObj2DPlaneAre))
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        bool b_close = false;
        bool b_lines = false;
        NewPlaneMeshKit temp_kit = null;
        for (int i = 0; i < curent_choose.Count; i++)
        {
            GLDrawObj2DPlaneAre item = curent_choose[i] as GLDraw.GLDrawObj2DPlaneAre;
            if (item == null)
            {
                continue;
            }
            //判断内部
            NewPlaneMeshKit kit = item.IGetKit();
            if (kit == null)
            {
                continue;
            }
            if (temp_kit == null)
            {
                temp_kit = kit;
            }
            else if (temp_kit != kit)
            {
                ClearCustomAreaMaginLabelsInput();
                return;
            }
            if (item.CheckIsCloseArea())
            {
                b_close = true;
            }
            else
            {
                b_lines = true;
            }

            if (b_close && b_lines)
            {
                break;
            }
        }
        // A selection that mixes closed and line areas, or in which no item resolved to a kit,
        // clears the labels instead.
        if (temp_kit == null || (b_close && b_lines) || !b_close && !b_lines)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }

        //检查是否更改 Key不同就不改变
        List<GLDraw.GLDrawObj2DPlaneAre> curent = new List<GLDraw.GLDrawObj2DPlaneAre>();
        // The key concatenates the hash codes of the selected items in selection order, so the
        // same items picked in another order count as a change.
        string key = "";
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] == null)
            {
                continue;
            }
            GLDrawObj2DPlaneAre temp = curent_choose[i] as GLDrawObj2DPlaneAre;
            if (temp != null)
            {
                curent.Add(temp);
                key += temp.GetHashCode();
            }
        }

        if (curent.Count == 0)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        if (custom_magin_labels_input.Count != 0 && custom_magin_labels_input.ContainsKey(key))
        {
            //说明key一样 就没必要检查因为他何没有改变过
            return;
        }
        ClearCustomAreaMaginLabelsInput();

        List<UILableBase> labels = new List<UILableBase>();

        // Starts from the extreme float values, so that the first item's bounds replace them.
        float minx = Single.MaxValue;
        float maxx = Single.MinValue;
        float miny = Single.MaxValue;
        float maxy = Single.MinValue;
        for (int i = 0; i < curent.Count; i++)
        {
            if (curent[i] == null)
            {
                continue;
            }
            GLDrawObj2DPlaneAre item = curent[i];
            if (item != null)
            {
                float minx1 = item.GetCurentMinXZL();
                if (minx1 < minx)
                {
                    minx = minx1;
                }

                float maxy1 = item.GetCurentMaxYZL();
                if (maxy1 > maxy)
                {
                    maxy = maxy1;
                }

                float miny1 = item.GetCurentMinYZL();
                if (miny1 < miny)
                {
                    miny = miny1;
                }

                float maxx1 = item.GetCurentMaxXZL();
                if (maxx1 > maxx)
                {
                    maxx = maxx1;
                }
            }
        }

        // Rays start at the midpoint of each side of the selection's combined bounds.
        UnityEngine.Vector2 p1_t = new UnityEngine.Vector2((minx + maxx) * 0.5f, maxy);//上
        UnityEngine.Vector2 p2_t = new UnityEngine.Vector2((minx + maxx) * 0.5f, miny);//下
        UnityEngine.Vector2 p3_t = new UnityEngine.Vector2(minx, (miny + maxy) * 0.5f);//左
        UnityEngine.Vector2 p4_t = new UnityEngine.Vector2(maxx, (miny + maxy) * 0.5f);//右

        AddMaginLable(kit: temp_kit, close: curent, p: p1_t, dir: Vector2.up, ls: labels, min: miny, max: maxy, pos: 0, b_close: b_close);
        AddMaginLable(kit: temp_kit, close: curent, p: p2_t, dir: Vector2.down, ls: labels, min: miny, max: maxy, pos: 1, b_close: b_close);
        AddMaginLable(kit: temp_kit, close: curent, p: p3_t, dir: Vector2.left, ls: labels, min: minx, max: maxx, pos: 2, b_close: b_close);
        AddMaginLable(kit: temp_kit, close: curent, p: p4_t, dir: Vector2.right, ls: labels, min: minx, max: maxx, pos: 3, b_close: b_close);

        custom_magin_labels_input.Add(key, labels);
    }

    /// <summary>
    /// Casts a ray from p along dir and finds the nearest horizontal or vertical edge it crosses at
    /// least 1 unit away. Edges come from the root outline, the bounds of unselected cut and closed
    /// areas, hole outlines, and PX outlines with their bounds. It then adds an input label from p
    /// to the hit, whose edits move or stretch the selection.
    /// </summary>
    private void AddMaginLable(
        NewPlaneMeshKit kit
        , List<GLDraw.GLDrawObj2DPlaneAre> close
        , UnityEngine.Vector2 p
        , UnityEngine.Vector2 dir
        , List<UILableBase> ls
        , float min
        , float max
        , int pos
        , bool b_close)
    {
        UnityEngine.Vector2 p1 = p;
        UnityEngine.Vector2 p2 = p1 + (dir.normalized * 100000);

        float mind = Single.MaxValue;
        Vector2? inter = null;
        //通过距离算出 交点
        Action<List<UnityEngine.Vector2>, bool> action = (paths, b_close_sw) =>
        {
            if (paths != null)
            {
                int limit = 1;
                if (b_close_sw)//首尾相连 最后一点就不用计算了
                {
                    limit = 0;
                }
                for (int j = 0; j < paths.Count - limit; j++)
                {
                    UnityEngine.Vector2 pstart = paths[j];
                    UnityEngine.Vector2 pend = paths[(j + 1) % paths.Count];
                    // Diagonal edges are dropped because the rays are axis-aligned and the labels
                    // measure straight horizontal or vertical gaps.
                    if (Mathf.RoundToInt(pstart.x) != Mathf.RoundToInt(pend.x) && Mathf.RoundToInt(pstart.y) != Mathf.RoundToInt(pend.y))
                    {
                        //过滤非横线 竖线的情况
                        continue;
                    }
                    UnityEngine.Vector2 p3 = Vector2.zero;
                    if (GeometryHelper.CheckSegmentIntersect(p1, p2, pstart, pend, ref p3))
                    {
                        float newdis = Vector2.Distance(p1, p3);
                        if (newdis < 1)
                        {
                            continue;
                        }
                        if (newdis < mind)
                        {
                            mind = newdis;
                            inter = p3;
                        }
                    }
                }
            }
        };

        //计算根板的交点
        action(kit.GetTemplateOuts2(), true);
        //计算裁切槽部分
        List<NewCustomCutLinePlaneMesh> zdycut = kit.GetZdyCut();
        for (int i = 0; i < zdycut.Count; i++)
        {
            if (zdycut[i] == null)
            {
                continue;
            }
            // Selected areas are skipped so the ray does not stop on the selection's own edges.
            if (CheckListContainsTarget(close, zdycut[i]))
            {
            }
            else
            {
                List<Vector2> vector2s = GetBounds(zdycut[i], kit);
                action(vector2s, true);
            }
        }
        //计算闭合部分
        List<NewCustomCloseLineAreaMesh> zdyclose = kit.GetZdyClose();
        for (int i = 0; i < zdyclose.Count; i++)
        {
            if (zdyclose[i] == null)
            {
                continue;
            }
            if (CheckListContainsTarget(close, zdyclose[i]))
            {
            }
            else
            {
                List<Vector2> vector2s = GetBounds(zdyclose[i], kit);
                action(vector2s, true);
            }
        }


        //洞口得到
        if (conmng.reference_holes != null)
        {
            foreach (var item in conmng.reference_holes)
            {
                if (item.Value != null)
                {
                    for (int m = 0; m < item.Value.Count; m++)
                    {
                        if (item.Value[m] != null)
                        {
                            action(item.Value[m], true);
                        }
                    }
                }
            }
        }

        //计算PX边缘
        List<NewPlaneCustomPXMesh> pxs = kit.GetPXs();
        for (int i = 0; i < pxs.Count; i++)
        {
            NewPlaneCustomPXMesh item = pxs[i];
            if (item == null)
            {
                continue;
            }

            if (item.template_dic_paths2_zl_offsetpol == null)
            {
                continue;
            }
            foreach (var module in item.template_dic_paths2_zl_offsetpol)
            {
                List<List<List<UnityEngine.Vector2>>> normal = module.Value;
                if (normal != null)
                {
                    for (int j = 0; j < normal.Count; j++)
                    {
                        if (normal[j] != null)
                        {
                            for (int k = 0; k < normal[j].Count; k++)
                            {
                                if (normal[j][k] != null)
                                {
                                    action(normal[j][k], item.GetLineMng() is NewPlaneCustomPXCloseLineMng);
                                }
                            }
                        }
                    }

                    float minx1 = GeometryHelper.GetMinX(normal);
                    float maxx1 = GeometryHelper.GetMaxX(normal);
                    float miny1 = GeometryHelper.GetMinY(normal);
                    float maxy1 = GeometryHelper.GetMaxY(normal);
                    UnityEngine.Vector2 p1_1 = new Vector2(minx1, miny1);
                    UnityEngine.Vector2 p2_1 = new Vector2(minx1, maxy1);
                    UnityEngine.Vector2 p3_1 = new Vector2(maxx1, maxy1);
                    UnityEngine.Vector2 p4_1 = new Vector2(maxx1, miny1);
                    List<Vector2> bounds1 = new List<Vector2>() { p1_1, p2_1, p3_1, p4_1 };
                    action(bounds1, true);
                }
            }

        }

        if (inter.HasValue)
        {
            // A hit within 1 unit of the start means there is no gap to measure, so no label is
            // created.
            if (GeometryHelper.CheckEqual(p1, inter.Value, 1))
            {
                return;
            }

            UILableInputSize2D a_size_text = GetUILableInputSize();
            a_size_text.SetData(p1, inter.Value);
            // On edit, the selection moves by the measured distance minus the typed value, along
            // dir. For example, with a measured 500 and an input of 300, dpos is dir * 200, so the
            // gap to the hit becomes 300; an input larger than the distance gives a move away from
            // the hit.
            a_size_text.OnChange = (i) =>
            {
                float distance = Vector2.Distance(p1, inter.Value);
                float imargin = i;
                UnityEngine.Vector2 dpos = dir.normalized * (distance - imargin);
                MoveCloseArea(kit, close, min, max, dpos, pos, b_close);
            };
            a_size_text.gameObject.SetActive(true);
            ls.Add(a_size_text);
        }
    }

    /// <summary>
    /// Applies a margin edit. A closed selection moves as a whole, and a line selection stretches
    /// the outline lines of its areas through NewPlaneMeshKit.StretchArea on the side given by pos.
    /// Offsets longer than 15000 are ignored. OnActionChangeCustomData fires after an applied
    /// change so that listeners can refresh.
    /// </summary>
    private void MoveCloseArea(NewPlaneMeshKit kit, List<GLDraw.GLDrawObj2DPlaneAre> close, float min, float max, UnityEngine.Vector2 dpos, int pos, bool b_close)
    {
        if (close == null)
        {
            return;
        }
        if (dpos.magnitude > 15000)//大于15m的数距离不给移动 防止输入 内存8g 以上移动报错错误
        {
            return;
        }
        bool b_open_line = false;
        if (b_close)
        {
            b_open_line = true;
        }
        else
        {
            b_open_line = false;
        }

        //选中的格子直接移动走
        if (b_open_line)
        {
            for (int i = 0; i < close.Count; i++)
            {
                if (close[i] != null)
                {
                    close[i].Move(dpos, true);
                }
            }
        }
        //伸展走
        else
        {
            // Each line manager is added once, even when several selected areas share it, so it is
            // stretched a single time.
            List<NewCustomLineMng> zlines = new List<NewCustomLineMng>();
            for (int i = 0; i < close.Count; i++)
            {
                if (close[i] == null || close[i].mng == null)
                {
                    continue;
                }
                if (close[i].mng is NewCustomCutLinePlaneMesh)
                {
                    NewCustomCutLinePlaneMesh zdycut = (close[i].mng as NewCustomCutLinePlaneMesh);
                    if (zdycut == null)
                    {
                        continue;
                    }
                    List<NewCustomCutLineMng> cutlines = zdycut.GetOutLines();
                    if (cutlines != null)
                    {
                        for (int j = 0; j < cutlines.Count; j++)
                        {
                            if (cutlines[j] == null)
                            {
                                continue;
                            }
                            if (!zlines.Contains(cutlines[j]))
                            {
                                zlines.Add(cutlines[j]);
                            }
                        }
                    }
                }
                else if (close[i].mng is NewCustomCloseLineAreaMesh)
                {
                    NewCustomCloseLineAreaMesh zdyclose = (close[i].mng as NewCustomCloseLineAreaMesh);
                    if (zdyclose == null)
                    {
                        continue;
                    }
                    var close_line = zdyclose.GetLineMng();
                    if (close_line != null)
                    {
                        if (!zlines.Contains(close_line))
                        {
                            zlines.Add(close_line);
                        }
                    }
                }
            }
            NewPlaneMeshKit.StretchArea(kit, zlines, min, max, dpos, pos, b_close);

        }

        //修改数据后 要重置改数据
        OnActionChangeCustomData?.Invoke();
    }

    /// <summary>
    /// True when any entry's mng is the given closed area, compared by reference.
    /// </summary>
    private bool CheckListContainsTarget(List<GLDraw.GLDrawObj2DPlaneAre> list, NewCustomCloseLineAreaMesh target)
    {
        if (list == null || target == null)
        {
            return false;
        }
        bool b1 = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].mng == target)
            {
                b1 = true;
                break;
            }
        }
        return b1;
    }

    /// <summary>
    /// True when any entry's mng is the given cut area, compared by reference.
    /// </summary>
    private bool CheckListContainsTarget(List<GLDraw.GLDrawObj2DPlaneAre> list, NewCustomCutLinePlaneMesh target)
    {
        if (list == null || target == null)
        {
            return false;
        }
        bool b1 = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].mng == target)
            {
                b1 = true;
                break;
            }
        }
        return b1;
    }

    /// <summary>
    /// True when the given cut line is one of the outlines of any selected cut area.
    /// </summary>
    private bool CheckListContainsTarget(List<GLDraw.GLDrawObj2DPlaneAre> list, NewCustomCutLineMng target)
    {
        if (list == null || target == null)
        {
            return false;
        }
        bool b1 = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            if (list[i].mng == null)
            {
                continue;
            }
            NewCustomCutLinePlaneMesh item = list[i].mng as NewCustomCutLinePlaneMesh;
            if (item == null)
            {
                continue;
            }
            List<NewCustomCutLineMng> cuts = item.GetOutLines();
            if (cuts != null && cuts.Contains(target))
            {
                b1 = true;
                break;
            }
        }
        return b1;
    }
    #endregion


    #region PX部分 角落边距标注
    /// <summary>
    /// PX margin inputs follow the same rule as area margin inputs: normal draw state only, and not
    /// in animation, load, save, screenshot or chutu.
    /// </summary>
    private bool CheckShowCustomPXMaginLabels()
    {
        if (conmng == null || con == null)
        {
            return false;
        }
        if (conmng.state == EditorState.animation ||
            conmng.state == EditorState.load ||
            conmng.state == EditorState.save ||
            conmng.state == EditorState.screenshot ||
            conmng.state == EditorState.chutu ||
            conmng.state == EditorState.save ||
            con.drawstate != Custom2DState.normal
            )
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 只对一个 开口线 闭合线有效
    /// </summary>
    private void CheckCustomPXMaginLabelsInput()
    {
        // Shows editable distance labels for a selection of PX lines that is all closed or all
        // open and lies in one kit. Ray starts come from the midpoints of the selection's offset
        // outlines, and the stretch limits come from the line managers' template bounds.
        if (con == null || !CheckShowCustomPXMaginLabels())
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }
        //4个方位
        List<GLDraw.GLDrawObj2D> curent_choose = con.curent_choose;
        if (curent_choose == null || curent_choose.Count == 0)
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }

        NewPlaneMeshKit kit = null;

        //只处理自定义区域里面的 闭合线条
        List<NewPlaneCustomPXMesh> cutlines = new List<NewPlaneCustomPXMesh>();//选中的闭合线
        List<NewPlaneCustomPXMesh> openlines = new List<NewPlaneCustomPXMesh>();//选中的开口线
        List<NewPlaneCustomPXMesh> mnglines = new List<NewPlaneCustomPXMesh>();//选中的所有线 主要用来获取key
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] is GLDrawObj2DPlaneCloseLinePX)
            {
                GLDrawObj2DPlaneCloseLinePX item = curent_choose[i] as GLDrawObj2DPlaneCloseLinePX;
                if (item == null)
                {
                    continue;
                }
                if (item.mng == null)
                {
                    continue;
                }

                //才生成标尺
                if (item != null && item.mng != null)
                {
                    mnglines.Add(item.mng);
                }
                if (!cutlines.Contains(item.mng))
                {
                    cutlines.Add(item.mng);
                }
                //判断内部
                NewPlaneMeshKit temp_kit = item.IGetKit();
                if (temp_kit == null)
                {
                    continue;
                }
                if (kit == null)
                {
                    kit = temp_kit;
                }
                else if (kit != temp_kit)
                {
                    ClearCustomPXMaginLabelsInput();
                    return;
                }
            }
            else if (curent_choose[i] is GLDrawObj2DPlaneOpenLinePX)
            {
                GLDrawObj2DPlaneOpenLinePX item = curent_choose[i] as GLDrawObj2DPlaneOpenLinePX;
                if (item == null)
                {
                    continue;
                }
                NewPlaneCustomPXMesh item1 = item.GetPXMesh();
                if (item1 == null)
                {
                    continue;
                }
                mnglines.Add(item1);
                if (!openlines.Contains(item1))
                {
                    openlines.Add(item1);
                }

                //判断内部
                NewPlaneMeshKit temp_kit = item.IGetKit();
                if (temp_kit == null)
                {
                    continue;
                }
                if (kit == null)
                {
                    kit = temp_kit;
                }
                else if (kit != temp_kit)
                {
                    ClearCustomPXMaginLabelsInput();
                    return;
                }
            }
        }

        // A mixed selection, or one with no PX lines, clears the labels.
        if ((cutlines.Count > 0 && openlines.Count > 0) ||
            (cutlines.Count == 0 && openlines.Count == 0))
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }

        List<NewPlaneCustomPXMesh> curent = null;
        bool b_close = false;
        if (cutlines.Count > 0)
        {
            curent = cutlines;
            b_close = true;
        }
        else if (openlines.Count > 0)
        {
            curent = openlines;
            b_close = false;
        }

        if (curent == null || curent.Count == 0)
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }

        string key = "";
        for (int i = 0; i < curent.Count; i++)
        {
            if (curent[i] == null)
            {
                continue;
            }
            // The key concatenates the hash codes of the selected PX meshes in selection order.
            key += curent[i].GetHashCode();
        }

        if (px_magin_labels_input.Count != 0 && px_magin_labels_input.ContainsKey(key))
        {
            //说明key一样 就没必要检查因为他何没有改变过 
            return;
        }
        ClearCustomPXMaginLabelsInput();

        List<UILableBase> labels = new List<UILableBase>();

        List<UnityEngine.Vector2> vector2s = new List<UnityEngine.Vector2>();
        for (int i = 0; i < mnglines.Count; i++)
        {
            if (mnglines[i] == null)
            {
                continue;
            }
            NewPlaneCustomPXMesh item = mnglines[i];

            if (item == null)
            {
                continue;
            }
            if (item.template_dic_paths2_zl_offsetpol == null)
            {
                continue;
            }
            foreach (var p in item.template_dic_paths2_zl_offsetpol)
            {
                List<List<List<UnityEngine.Vector2>>> paths22 = p.Value;
                if (paths22 != null)
                {
                    for (int j = 0; j < paths22.Count; j++)
                    {
                        if (paths22[j] != null)
                        {
                            for (int k = 0; k < paths22[j].Count; k++)
                            {
                                if (paths22[j][k] != null)
                                {
                                    vector2s.AddRange(paths22[j][k]);
                                }
                            }
                        }
                    }
                }
            }
        }

        // The ray starts come from the offset outlines of the lines, which can extend past the
        // template bounds used as min and max below.
        float minx = GeometryHelper.GetMinX(vector2s);
        float maxx = GeometryHelper.GetMaxX(vector2s);
        float miny = GeometryHelper.GetMinY(vector2s);
        float maxy = GeometryHelper.GetMaxY(vector2s);
        UnityEngine.Vector2 p1 = new UnityEngine.Vector2((minx + maxx) * 0.5f, maxy);//上
        UnityEngine.Vector2 p2 = new UnityEngine.Vector2((minx + maxx) * 0.5f, miny);//下
        UnityEngine.Vector2 p3 = new UnityEngine.Vector2(minx, (miny + maxy) * 0.5f);//左
        UnityEngine.Vector2 p4 = new UnityEngine.Vector2(maxx, (miny + maxy) * 0.5f);//右

        minx = Single.MaxValue;
        maxx = Single.MinValue;
        miny = Single.MaxValue;
        maxy = Single.MinValue;
        for (int i = 0; i < curent.Count; i++)
        {
            if (curent[i] == null)
            {
                continue;
            }
            NewPlaneCustomPXMesh lines = curent[i];
            if (lines != null)
            {
                NewPlaneCustomPXLineMng line = lines.GetLineMng();
                if (line == null)
                {
                    continue;
                }
                if (line.template_minx_zl < minx)
                {
                    minx = line.template_minx_zl;
                }

                if (line.template_maxy_zl > maxy)
                {
                    maxy = line.template_maxy_zl;
                }

                if (line.template_miny_zl < miny)
                {
                    miny = line.template_miny_zl;
                }

                if (line.template_maxx_zl > maxx)
                {
                    maxx = line.template_maxx_zl;
                }
            }
        }

        AddMaginLablePX(kit: kit, target: curent, p: p1, dir: Vector2.up, ls: labels, min: miny, max: maxy, pos: 0, b_close: b_close);
        AddMaginLablePX(kit: kit, target: curent, p: p2, dir: Vector2.down, ls: labels, min: miny, max: maxy, pos: 1, b_close: b_close);
        AddMaginLablePX(kit: kit, target: curent, p: p3, dir: Vector2.left, ls: labels, min: minx, max: maxx, pos: 2, b_close: b_close);
        AddMaginLablePX(kit: kit, target: curent, p: p4, dir: Vector2.right, ls: labels, min: minx, max: maxx, pos: 3, b_close: b_close);

        px_magin_labels_input.Add(key, labels);
    }
    /// <summary>
    /// PX version of AddMaginLable. It uses the same ray search, but tests every cut and closed
    /// area, and skips the selected PX meshes themselves, so a line is not measured against its own
    /// outline while it is moved or stretched.
    /// </summary>
    private void AddMaginLablePX(
        NewPlaneMeshKit kit
        , List<NewPlaneCustomPXMesh> target
        , UnityEngine.Vector2 p
        , UnityEngine.Vector2 dir
        , List<UILableBase> ls
        , float min
        , float max
        , int pos
        , bool b_close)

    {
        // Every hit closer than 1 unit is ignored, so an obstacle touching the start point does
        // not hide the next one.
        UnityEngine.Vector2 p1 = p;
        UnityEngine.Vector2 p2 = p1 + (dir.normalized * 100000);

        float mind = Single.MaxValue;
        Vector2? inter = null;
        //通过距离算出 交点
        Action<List<UnityEngine.Vector2>, bool> action = (paths, b_close_sw) =>
        {
            if (paths != null)
            {
                int limit = 1;
                if (b_close_sw)//首尾相连 最后一点就不用计算了
                {
                    limit = 0;
                }
                for (int j = 0; j < paths.Count - limit; j++)
                {
                    UnityEngine.Vector2 pstart = paths[j];
                    UnityEngine.Vector2 pend = paths[(j + 1) % paths.Count];

                    if (Mathf.RoundToInt(pstart.x) != Mathf.RoundToInt(pend.x) && Mathf.RoundToInt(pstart.y) != Mathf.RoundToInt(pend.y))
                    {
                        //过滤非横线 竖线的情况
                        continue;
                    }
                    UnityEngine.Vector2 p3 = Vector2.zero;
                    if (GeometryHelper.CheckSegmentIntersect(p1, p2, pstart, pend, ref p3))
                    {
                        float newdis = Vector2.Distance(p1, p3);
                        if (newdis < 1)
                        {
                            continue;
                        }
                        if (newdis < mind)
                        {
                            mind = newdis;
                            inter = p3;
                        }
                    }
                }
            }
        };

        //计算根板的交点
        action(kit.GetTemplateOuts2(), true);
        //计算裁切槽部分
        List<NewCustomCutLinePlaneMesh> zdycut = kit.GetZdyCut();
        for (int i = 0; i < zdycut.Count; i++)
        {
            if (zdycut[i] == null)
            {
                continue;
            }
            List<Vector2> vector2s = GetBounds(zdycut[i], kit);
            action(vector2s, true);
        }
        //计算闭合部分
        List<NewCustomCloseLineAreaMesh> zdyclose = kit.GetZdyClose();
        for (int i = 0; i < zdyclose.Count; i++)
        {
            if (zdyclose[i] == null)
            {
                continue;
            }
            List<Vector2> vector2s = GetBounds(zdyclose[i], kit);
            action(vector2s, true);
        }
        //计算PX边缘
        List<NewPlaneCustomPXMesh> pxs = kit.GetPXs();
        for (int i = 0; i < pxs.Count; i++)
        {
            NewPlaneCustomPXMesh item = pxs[i];
            if (item == null)
            {
                continue;
            }
            //target里面有的 就不进行检查 这样初始线 拉长短 移动就不会计算错误
            if (target.Contains(item))
            {
                continue;
            }
            if (item.template_dic_paths2_zl_offsetpol == null)
            {
                continue;
            }
            foreach (var module in item.template_dic_paths2_zl_offsetpol)
            {
                List<List<List<UnityEngine.Vector2>>> normal = module.Value;
                if (normal != null)
                {
                    for (int j = 0; j < normal.Count; j++)
                    {
                        if (normal[j] != null)
                        {
                            for (int k = 0; k < normal[j].Count; k++)
                            {
                                if (normal[j][k] != null)
                                {
                                    action(normal[j][k], item.GetLineMng() is NewPlaneCustomPXCloseLineMng);
                                }
                            }
                        }
                    }

                    float minx1 = GeometryHelper.GetMinX(normal);
                    float maxx1 = GeometryHelper.GetMaxX(normal);
                    float miny1 = GeometryHelper.GetMinY(normal);
                    float maxy1 = GeometryHelper.GetMaxY(normal);
                    UnityEngine.Vector2 p1_1 = new Vector2(minx1, miny1);
                    UnityEngine.Vector2 p2_1 = new Vector2(minx1, maxy1);
                    UnityEngine.Vector2 p3_1 = new Vector2(maxx1, maxy1);
                    UnityEngine.Vector2 p4_1 = new Vector2(maxx1, miny1);
                    List<Vector2> bounds1 = new List<Vector2>() { p1_1, p2_1, p3_1, p4_1 };
                    action(bounds1, true);
                }
            }
        }
        if (conmng != null && conmng.reference_holes != null)
        {
            foreach (var item in conmng.reference_holes)
            {
                if (item.Value != null)
                {
                    for (int m = 0; m < item.Value.Count; m++)
                    {
                        if (item.Value[m] != null)
                        {
                            action(item.Value[m], true);
                        }
                    }
                }
            }
        }

        if (inter.HasValue)
        {
            if (GeometryHelper.CheckEqual(p1, inter.Value, 1))
            {
                return;
            }

            UILableInputSize2D a_size_text = GetUILableInputSize();
            a_size_text.SetData(p1, inter.Value);
            // Same rule as the area input: the selection moves by the measured distance minus the
            // typed value along dir.
            a_size_text.OnChange = (i) =>
            {
                float distance = Vector2.Distance(p1, inter.Value);
                float imargin = i;
                UnityEngine.Vector2 dpos = dir.normalized * (distance - imargin);
                MoveClosePX(kit, target, min, max, dpos, pos, b_close);
            };
            a_size_text.gameObject.SetActive(true);
            ls.Add(a_size_text);
        }
    }

    /// <summary>
    /// Applies a PX margin edit. Closed lines move whole. Open lines stretch the side named by pos
    /// (0 top, 1 bottom, 2 left, 3 right), but a line with zero length on that axis is moved
    /// instead. Offsets longer than 15000 are ignored.
    /// </summary>
    private void MoveClosePX(NewPlaneMeshKit kit, List<NewPlaneCustomPXMesh> target, float min, float max, UnityEngine.Vector2 dpos, int pos, bool b_close)
    {
        if (target == null)
        {
            return;
        }
        if (dpos.magnitude > 15000)//大于15m的数距离不给移动 防止输入 内存8g 以上移动报错错误
        {
            return;
        }

        bool b_open_line = false;
        if (b_close)
        {
            b_open_line = true;
        }
        else
        {
            b_open_line = false;
        }

        //选中的格子直接移动走
        if (b_open_line)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                target[i].Move(dpos);
            }
        }
        else
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                if (pos == 0)
                {
                    if (target[i].CheckLineYLengthZero())
                    {
                        target[i].Move(dpos);
                    }
                    else
                    {
                        target[i].StretchMaxY(min, max, dpos.y);
                    }
                }
                else if (pos == 1)
                {
                    if (target[i].CheckLineYLengthZero())
                    {
                        target[i].Move(dpos);
                    }
                    else
                    {
                        target[i].StretchMinY(min, max, dpos.y);
                    }
                }
                else if (pos == 2)
                {
                    if (target[i].CheckLineXLengthZero())
                    {
                        target[i].Move(dpos);
                    }
                    else
                    {
                        target[i].StretchMinX(min, max, dpos.x);
                    }
                }
                else if (pos == 3)
                {
                    if (target[i].CheckLineXLengthZero())
                    {
                        target[i].Move(dpos);
                    }
                    else
                    {
                        target[i].StretchMaxX(min, max, dpos.x);
                    }
                }
            }
        }

        //修改数据后 要重置改数据
        OnActionChangeCustomData?.Invoke();
    }
    #endregion
}
