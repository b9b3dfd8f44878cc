/*
 * Builds, positions and recycles the dimension labels, input boxes and captions drawn over the 2D
 * plate editor, and draws their dimension lines, ticks and dots. CheckLabels runs each checker in
 * turn. A checker either sends its label set back to the per-type pools or builds it once and
 * keeps it until a selection key, or an emptied list, calls for a rebuild. CheckLines then places
 * and scales each live label on screen and turns it into plate-millimetre segments and dots, which
 * DrawLableLines submits when DoAdd runs. Input labels let the user type a distance that moves or
 * stretches the selected geometry and raises OnActionChangeCustomData. The capture hooks recolour
 * the labels before a chutu capture and restore them after it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data.SpellPlate;
/// <summary>
/// Geometry is handled in plate millimetres and converted to screen positions only when a label is
/// placed. Every collection below is created in OnAwakeDo, and most loops read them without a null
/// check, so OnAwakeDo must have run before Init, Clear or CheckLabels.
/// </summary>
public class SpellPlateEditorLabel2D : EditorLabel2D
{
    /// <summary>
    /// Label manager cast to the plate type in Init. It is null when the base manager is another
    /// type, and then conmng and con stay null as well.
    /// </summary>
    private SpellPlateEditorLabelMng lablemng;
    /// <summary>
    /// Control manager reached through lablemng. Its state (animation, load, save, screenshot,
    /// chutu and others) gates every checker, and its mng holds the plate geometry read throughout.
    /// </summary>
    private SpellPlateEditorControlMng conmng;
    /// <summary>
    /// 2D control taken from conmng.contrl2d. It supplies the current selection, the draw state,
    /// the b_show_label switch and the plane-to-screen conversion used to place labels.
    /// </summary>
    private SpellPlateEditorControl2D con;
    /// <summary>
    /// These five serialized references are replaced with the base-class prefabs whenever
    /// FindPrefab runs, so a value set in the inspector is kept only until then.
    /// </summary>
    [SerializeField] private UILableInputSize2D item_input_size_prefab;
    [SerializeField] private UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab;
    [SerializeField] private UILableLead item_lead_lable_prefab;
    [SerializeField] private UILableText item_text_lable_prefab;
    [SerializeField] private UILableLeadText item_lead_text_prefab;
    /// <summary>
    /// Each pool holds deactivated labels of one concrete type. AddPool fills it, and the matching
    /// Get method takes from the front or instantiates a new label under lable_parent when the pool
    /// is empty.
    /// </summary>
    private List<UILableWallTextSizeOut> text_size_pool { get; set; }
    private List<UILableInputSize2D> input_size_lables_pool { get; set; }
    private List<UILableText> text_pool { get; set; }
    private List<UILableLead> lead_pool { get; set; }
    private List<UILableLeadText> lead_text_pool { get; set; }
    /// <summary>
    /// Margin inputs for the selected areas, keyed by the selection's concatenated hash codes. The
    /// checker clears the dictionary before it adds, so it never holds more than one entry.
    /// </summary>
    public Dictionary<string, List<UILableBase>> custom_area_magin_labels_input { get; private set; }
    /// <summary>
    /// Margin inputs for the selected line cuts, built the same way: at most one entry, keyed by
    /// the selection's hash codes.
    /// </summary>
    public Dictionary<string, List<UILableBase>> custom_line_magin_labels_input { get; private set; }
    public Dictionary<string, List<UILableBase>> area_door_lock_pos_labels_input { get; private set; }
    /// <summary>
    /// Outside dimension labels from _AddWallOutSize. While this list or text_product_lead is
    /// non-empty, CheckOnOutSizeLabelsNew only re-stacks the product callouts and does not rebuild.
    /// </summary>
    public List<UILableBase> text_size_outs { get; private set; }
    /// <summary>
    /// Callout dimensions for segments too short to hold their own text, created in LabelsList
    /// through _AddWallOutSizeLead.
    /// </summary>
    public List<UILableLead> text_size_outs_lead { get; set; }
    /// <summary>
    /// Product callouts, one per distinct product text, arranged into stacked columns by
    /// CheckLeadProduct.
    /// </summary>
    public List<UILableLeadText> text_product_lead { get; set; }
    /// <summary>
    /// Captions placed on door areas by CheckDWText. They are built once while the list is
    /// non-empty.
    /// </summary>
    public List<UILableText> text_dws { get; set; }
    /// <summary>
    /// Two-point segments in plate millimetres. CheckLines rebuilds them on each call and
    /// DrawLableLines submits them.
    /// </summary>
    public List<List<Vector2>> lable_lines { get; private set; }
    /// <summary>
    /// Centres of the filled dots, one per product callout anchor, drawn by DrawLableLines.
    /// </summary>
    public List<Vector2> ps { get; private set; }
    /// <summary>
    /// Allocates every pool and label collection after the base awake step. Clear, the checkers and
    /// the drawing code assume these are non-null.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        input_size_lables_pool = new List<UILableInputSize2D>();
        text_size_pool = new List<UILableWallTextSizeOut>();
        text_pool = new List<UILableText>();
        lead_pool = new List<UILableLead>();
        lead_text_pool = new List<UILableLeadText>();
        custom_area_magin_labels_input = new Dictionary<string, List<UILableBase>>();
        custom_line_magin_labels_input = new Dictionary<string, List<UILableBase>>();
        area_door_lock_pos_labels_input = new Dictionary<string, List<UILableBase>>();
        text_size_outs = new List<UILableBase>();
        text_size_outs_lead = new List<UILableLead>();
        text_product_lead = new List<UILableLeadText>();
        text_dws = new List<UILableText>();
        lable_lines = new List<List<Vector2>>();
        ps = new List<Vector2>();
    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        Destroy(input_size_lables_pool);
        Destroy(text_size_pool);
        Destroy(text_pool);
        Destroy(lead_pool);
        Destroy(lead_text_pool);
        Destroy(custom_area_magin_labels_input);
        Destroy(custom_line_magin_labels_input);
        Destroy(area_door_lock_pos_labels_input);
        Destroy(text_size_outs);
        Destroy(text_dws);
        Destroy(text_size_outs_lead);
        Destroy(text_product_lead);
    }
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }
    /// <summary>
    /// Resolves the three collaborators in order, and each step needs the one before it. If there
    /// is no plate label manager, all three stay null, and the checkers that test conmng then clear
    /// their labels instead of building them.
    /// </summary>
    public override void Init(EditorLabelMng mng, Transform label_parent)
    {
        base.Init(mng, label_parent);
        lablemng = GetLabelMng<SpellPlateEditorLabelMng>();
        if (lablemng != null)
        {
            conmng = lablemng.GetEditorControlMng<SpellPlateEditorControlMng>();
            if (conmng != null)
            {
                con = conmng.contrl2d as SpellPlateEditorControl2D;
            }
        }
    }
    /// <summary>
    /// Runs after base.FindPrefab so the base prefab fields are already set when they are copied
    /// into this class's references.
    /// </summary>
    protected override void FindPrefab()
    {
        base.FindPrefab();
        item_input_size_prefab = prefab_UILableInputSize2D;
        D_2D_item_wall_size_out_text_prefab = prefab_UILableWallTextSizeOut;
        item_lead_lable_prefab = prefab_UILableLead;
        item_text_lable_prefab = prefab_UILableText;
        item_lead_text_prefab = prefab_UILableLeadText;
    }

    /// <summary>
    /// Returns every margin input of the current area selection to its pool and empties the
    /// dictionary. Null slots are skipped. The two methods below follow the same pattern for
    /// door-lock and line-cut inputs.
    /// </summary>
    private void ClearCustomAreaMaginLabelsInput()
    {
        if (custom_area_magin_labels_input == null)
        {
            return;
        }
        foreach (var kp in custom_area_magin_labels_input)
        {
            if (kp.Value != null)
            {
                for (int i = 0; i < kp.Value.Count; i++)
                {
                    if (kp.Value[i] == null)
                    {
                        continue;
                    }
                    AddPool(kp.Value[i]);
                }
            }
        }
        custom_area_magin_labels_input.Clear();
    }

    /// <summary>
    /// Door-lock counterpart. Emptying the dictionary makes CheckAreaDoorLockDposLables rebuild for
    /// any selection it sees next.
    /// </summary>
    private void ClearAreaDoorLockDposLabelsInput()
    {
        if (area_door_lock_pos_labels_input == null)
        {
            return;
        }
        foreach (var kp in area_door_lock_pos_labels_input)
        {
            if (kp.Value != null)
            {
                for (int i = 0; i < kp.Value.Count; i++)
                {
                    if (kp.Value[i] == null)
                    {
                        continue;
                    }
                    AddPool(kp.Value[i]);
                }
            }
        }

        area_door_lock_pos_labels_input.Clear();
    }

    /// <summary>
    /// Line-cut counterpart of ClearCustomAreaMaginLabelsInput.
    /// </summary>
    private void ClearCustomLineMaginLabelsInput()
    {
        if (custom_line_magin_labels_input == null)
        {
            return;
        }
        foreach (var kp in custom_line_magin_labels_input)
        {
            if (kp.Value != null)
            {
                for (int i = 0; i < kp.Value.Count; i++)
                {
                    if (kp.Value[i] == null)
                    {
                        continue;
                    }
                    AddPool(kp.Value[i]);
                }
            }
        }
        custom_line_magin_labels_input.Clear();
    }
    /// <summary>
    /// Pools the outside dimension labels and their callouts. Callers pair this with
    /// ClearProductLead, because CheckOnOutSizeLabelsNew rebuilds only when both text_size_outs and
    /// text_product_lead are empty.
    /// </summary>
    private void ClearOutSizeLabelsInput()
    {
        if (text_size_outs == null)
        {
            return;
        }
        for (int i = 0; i < text_size_outs.Count; i++)
        {
            if (text_size_outs[i] == null)
            {
                continue;
            }
            AddPool(text_size_outs[i]);
        }
        text_size_outs.Clear();
        if (text_size_outs_lead != null)
        {
            for (int i = 0; i < text_size_outs_lead.Count; i++)
            {
                if (text_size_outs_lead[i] == null)
                {
                    continue;
                }
                AddPool(text_size_outs_lead[i]);
            }
            text_size_outs_lead.Clear();
        }
    }

    /// <summary>
    /// Pools the product callouts. Their dots in ps are dropped separately, by CheckLines or Clear.
    /// </summary>
    private void ClearProductLead()
    {
        if (text_product_lead != null)
        {
            for (int i = 0; i < text_product_lead.Count; i++)
            {
                if (text_product_lead[i] == null)
                {
                    continue;
                }
                AddPool(text_product_lead[i]);
            }
            text_product_lead.Clear();
        }
    }
    /// <summary>
    /// Emptying text_dws lets CheckDWText create the door captions again on its next call.
    /// </summary>
    private void ClearDWText()
    {
        if (text_dws != null)
        {
            for (int i = 0; i < text_dws.Count; i++)
            {
                if (text_dws[i] == null)
                {
                    continue;
                }
                AddPool(text_dws[i]);
            }
            text_dws.Clear();
        }
    }
    /// <summary>
    /// Deactivates a label and files it by its runtime type, tested in the order shown. An object
    /// that matches none of the five types is left active and goes into no pool.
    /// </summary>
    private void AddPool(object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (obj is UILableInputSize2D)
        {
            var item = obj as UILableInputSize2D;
            item.gameObject.SetActive(false);
            input_size_lables_pool.Add(item);
        }
        else if (obj is UILableWallTextSizeOut)
        {
            var item = obj as UILableWallTextSizeOut;
            item.gameObject.SetActive(false);
            text_size_pool.Add(item);
        }
        else if (obj is UILableText)
        {
            var item = obj as UILableText;
            item.gameObject.SetActive(false);
            text_pool.Add(item);
        }
        else if (obj is UILableLead)
        {
            var item = obj as UILableLead;
            item.gameObject.SetActive(false);
            lead_pool.Add(item);
        }
        else if (obj is UILableLeadText)
        {
            var item = obj as UILableLeadText;
            item.gameObject.SetActive(false);
            lead_text_pool.Add(item);
        }
    }
    /// <summary>
    /// Takes from index 0 when the pool has items. A pooled label comes back still inactive and
    /// still holding its old data, so callers always call SetData and SetActive(true) themselves.
    /// </summary>
    private UILableInputSize2D GetUILableInputSize()
    {
        if (input_size_lables_pool.Count == 0)
        {
            return Instantiate(item_input_size_prefab, lable_parent);
        }
        else
        {
            var item = input_size_lables_pool[0];
            input_size_lables_pool.RemoveAt(0);
            return item;
        }
    }
    /// <summary>
    /// Same pattern for the outside dimension text labels used by _AddWallOutSize.
    /// </summary>
    private UILableWallTextSizeOut GetUILableWallTextSizeOut()
    {
        if (text_size_pool.Count == 0)
        {
            return Instantiate(D_2D_item_wall_size_out_text_prefab, lable_parent);
        }
        else
        {
            var item = text_size_pool[0];
            text_size_pool.RemoveAt(0);
            return item;
        }
    }

    /// <summary>
    /// Same pattern for the callout dimension labels used by _AddWallOutSizeLead.
    /// </summary>
    private UILableLead GetUILableLead()
    {
        if (lead_pool.Count == 0)
        {
            return Instantiate(item_lead_lable_prefab, lable_parent);
        }
        else
        {
            var item = lead_pool[0];
            lead_pool.RemoveAt(0);
            return item;
        }
    }
    /// <summary>
    /// Same pattern for product callouts. An empty pool returns early instead of using an else
    /// branch.
    /// </summary>
    private UILableLeadText GetUILableLeadText()
    {
        if (lead_text_pool.Count == 0)
        {
            return Instantiate(item_lead_text_prefab, lable_parent);
        }

        var item = lead_text_pool[0];
        lead_text_pool.RemoveAt(0);
        return item;
    }

    /// <summary>
    /// Same pattern for the plain text labels used for door captions.
    /// </summary>
    private UILableText GetUILableText()
    {
        if (text_pool.Count == 0)
        {
            return Instantiate(item_text_lable_prefab, lable_parent);
        }
        else
        {
            var item = text_pool[0];
            text_pool.RemoveAt(0);
            return item;
        }
    }
    /// <summary>
    /// Submits the segments after the base add step. lable_lines and ps are expected to hold the
    /// output of the latest CheckLines, which CheckLabels runs last.
    /// </summary>
    protected override void DoAdd()
    {
        base.DoAdd();
        DrawLableLines();
    }
    /// <summary>
    /// Before a chutu capture, each outside label, callout and product label gets color_chutu. Its
    /// SkinColor is switched off so it cannot repaint the text, and its earlier enabled flag is
    /// saved in dic_kin_temp. Door captions only have their current colour saved. Both dictionaries
    /// are cleared first, so entries left by an earlier capture are dropped.
    /// </summary>
    public override void TakeUIOnCaptureScreenBeforeChuTu()
    {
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
                Text text = text_size_outs[i].GetComponent<Text>();
                if (text == null)
                {
                    continue;
                }
                text.color = color_chutu;
                SkinColor skinkolor = text_size_outs[i].GetComponent<SkinColor>();
                if (skinkolor == null)
                {
                    continue;
                }
                // The guard keeps the first saved flag when one SkinColor is met twice, so an
                // already-disabled state is never recorded as the original.
                if (!dic_kin_temp.ContainsKey(skinkolor))
                {
                    dic_kin_temp.Add(skinkolor, skinkolor.enabled);
                    skinkolor.enabled = false;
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
                Text text = text_size_outs_lead[i].GetComponent<Text>();
                if (text == null)
                {
                    continue;
                }
                text.color = color_chutu;
                SkinColor skinkolor = text_size_outs_lead[i].GetComponent<SkinColor>();
                if (skinkolor == null)
                {
                    continue;
                }
                if (!dic_kin_temp.ContainsKey(skinkolor))
                {
                    dic_kin_temp.Add(skinkolor, skinkolor.enabled);
                    skinkolor.enabled = false;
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
                Text text = text_product_lead[i].GetComponent<Text>();
                if (text == null)
                {
                    continue;
                }
                text.color = color_chutu;
                SkinColor skinkolor = text_product_lead[i].GetComponent<SkinColor>();
                if (skinkolor == null)
                {
                    continue;
                }
                if (!dic_kin_temp.ContainsKey(skinkolor))
                {
                    dic_kin_temp.Add(skinkolor, skinkolor.enabled);
                    skinkolor.enabled = false;
                }
            }
        }

        // Door caption colours are recorded here but left unchanged. The after-hook writes them
        // back with SetColor.
        for (int k = 0; k < text_dws.Count; k++)
        {
            if (text_dws[k] == null)
            {
                continue;
            }
            dic_text_color.Add(text_dws[k], text_dws[k].GetColor());
        }
    }
    /// <summary>
    /// Reverses the before-hook. SkinColor.Init reapplies the skin colour to the text, then the
    /// saved enabled flag is restored. A component missing from dic_kin_temp keeps whatever flag it
    /// has now.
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
                SkinColor skinkolor = text_size_outs[i].GetComponent<SkinColor>();
                if (skinkolor == null)
                {
                    continue;
                }
                skinkolor.Init();
                SkinColor skinkolor2 = text_size_outs[i].GetComponent<SkinColor>();
                if (skinkolor2 == null)
                {
                    continue;
                }
                if (dic_kin_temp.ContainsKey(skinkolor2))
                {
                    skinkolor2.enabled = dic_kin_temp[skinkolor2];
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
                SkinColor skinkolor = text_size_outs_lead[i].GetComponent<SkinColor>();
                if (skinkolor == null)
                {
                    continue;
                }
                skinkolor.Init();
                SkinColor skinkolor2 = text_size_outs_lead[i].GetComponent<SkinColor>();
                if (skinkolor2 == null)
                {
                    continue;
                }
                if (dic_kin_temp.ContainsKey(skinkolor2))
                {
                    skinkolor2.enabled = dic_kin_temp[skinkolor2];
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
                SkinColor skinkolor = text_product_lead[i].GetComponent<SkinColor>();
                if (skinkolor == null)
                {
                    continue;
                }
                skinkolor.Init();
                SkinColor skinkolor2 = text_product_lead[i].GetComponent<SkinColor>();
                if (skinkolor2 == null)
                {
                    continue;
                }
                if (dic_kin_temp.ContainsKey(skinkolor2))
                {
                    skinkolor2.enabled = dic_kin_temp[skinkolor2];
                }
            }
        }

        // Emptied so the next before-hook starts with no leftover flags.
        dic_kin_temp.Clear();

        // Only captions that have a recorded colour are restored. A caption created between the
        // two hooks is skipped.
        for (int k = 0; k < text_dws.Count; k++)
        {
            if (text_dws[k] == null || !dic_text_color.ContainsKey(text_dws[k]))
            {
                continue;
            }
            text_dws[k].SetColor(dic_text_color[text_dws[k]]);
        }
        dic_text_color.Clear();
    }
    /// <summary>
    /// Sends every segment and every dot to the base fill drawing under id 50005. Skin colour 3 is
    /// used while editing and color_chutu in the chutu state. It does nothing while conmng is
    /// missing.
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
        Color col_target = SkinManage.Instance.GetSkinColor(3).Value;
        if (CheckIsChuTu())
        {
            col_target = color_chutu;
        }
        for (int i = 0; i < lable_lines.Count; i++)
        {
            if (lable_lines[i] == null)
            {
                continue;
            }
            AddFillWorldLinePath(50005, lable_lines[i], null, col_target, 1);
        }
        // The dot radius scales with the plate. Bounds 10000 give round(30) = 30, and bounds 100
        // give round(0.3) = 0, which the check below lifts to 1.
        int raduis = Mathf.RoundToInt(GetTargetBoundsSize() * 0.003f);
        if (raduis == 0)
        {
            raduis = 1;
        }
        for (int i = 0; i < ps.Count; i++)
        {
            Vector2 item = ps[i];
            List<Vector2> vs = null;
            List<int> ts = null;
            List<Vector2> suv = null;
            // The helper fills the three lists passed by ref, and the first two go on to
            // AddFillWorld. Each dot is built fresh from its centre and radius with the count 10
            // passed through.
            GLDraw.GLDrawObjPolygon.Get2D_PointCircular(item, raduis, 10, ref vs, ref ts, ref suv);
            AddFillWorld(50005, vs, ts, null, col_target);
        }
    }
    /// <summary>
    /// The order matters. The input and output checkers first create or pool labels, and CheckLines
    /// runs last, so the segments and screen positions it computes belong to the labels that exist
    /// now.
    /// </summary>
    public override void CheckLabels()
    {
        CheckCustomAreaMaginLabelsInput();
        CheckCustomLineMaginLabelsInput();
        CheckAreaDoorLockDposLables();
        CheckOnOutSizeLabels();
        CheckDWText();
        CheckLines();
    }
    /// <summary>
    /// Pools every label and drops the drawn geometry. Afterwards each checker finds empty
    /// collections and builds again on its next call.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        ClearCustomAreaMaginLabelsInput();
        ClearCustomLineMaginLabelsInput();
        ClearAreaDoorLockDposLabelsInput();
        ClearOutSizeLabelsInput();
        ClearProductLead();
        ClearDWText();
        lable_lines.Clear();
        ps.Clear();
    }
    /// <summary>
    /// Largest side of the plate outline's bounding box, used as the scale for label size, tick
    /// length and dot radius. An outline spanning 2400 by 1200 gives 2400. Any missing link in the
    /// chain gives 1000.
    /// </summary>
    private float GetTargetBoundsSize()
    {
        if (conmng == null)
        {
            return 1000;
        }
        if (conmng.mng == null)
        {
            return 1000;
        }
        if (conmng.mng.info == null)
        {
            return 1000;
        }
        if (conmng.mng.info.template_list2 == null)
        {
            return 1000;
        }
        var points = new List<Vector2>();
        points.AddRange(conmng.mng.info.template_list2);
        float minx = GeometryHelper.GetMinX(points);
        float maxx = GeometryHelper.GetMaxX(points);
        float miny = GeometryHelper.GetMinY(points);
        float maxy = GeometryHelper.GetMaxY(points);
        return Mathf.Max(maxx - minx, maxy - miny);
    }
    /// <summary>
    /// Product callout: the label goes at pos1 on screen, the leader runs from the anchor point to
    /// pos1 and then along to pos2, and the anchor is recorded as a dot.
    /// </summary>
    private void AddSingeLines(UILableLeadText ui, float size)
    {
        if (ui == null)
        {
            return;
        }
        Vector2 start = ui.point;
        Vector2 end1 = ui.pos1;
        Vector2 end2 = ui.pos2;
        ui.SetScreenPos(con.PlanePoint2MMToScreenPoint2(end1));
        TakeUIItemScale(ui.transform, size);
        lable_lines.Add(new List<Vector2> { start, end1 });
        lable_lines.Add(new List<Vector2> { end1, end2 });
        ps.Add(start);
    }
    /// <summary>
    /// Dimension with a callout. The measured start-end line is shifted sideways by offset_mm, and
    /// ticks are added at both ends. A leader runs from the line's centre to s, then the text line
    /// runs from s to e, where s and e are pos1 and pos2 shifted the same way. The label is placed
    /// at s.
    /// </summary>
    private void AddSingeLines(UILableLead ui, float size)
    {
        if (ui == null)
        {
            return;
        }
        Vector2 start = ui.start;
        Vector2 end = ui.end;
        Vector2 dir = end - start;
        dir.Normalize();
        Vector2 dir90 = GeometryHelper.Rotate(dir, -90);
        dir90.Normalize();

        start = start + dir90.normalized * ui.offset_mm;
        end = end + dir90.normalized * ui.offset_mm;

        Vector2 p = start;
        Vector2 dirp = end - p;
        dirp.Normalize();
        Vector2 dirp90 = GeometryHelper.Rotate(dirp, -90);
        dirp90.Normalize();
        Vector2 dirp45 = GeometryHelper.Rotate(dirp, 45);
        dirp45.Normalize();
        Vector2 dirp45_2 = GeometryHelper.Rotate(dirp, -45);
        dirp45_2.Normalize();
        float magin = 0f;
        // Each tick runs half of size * 0.01 each way from its end point, so size 10000 gives
        // ticks 100 long in total.
        float magin_size = size * 0.01f;
        float magin_size2 = size * 0.01f;

        // Because magin is 0, p1 and p2 are simply the shifted start and end points.
        Vector2 p1 = ((p + dirp90 * magin));
        Vector2 p2 = ((end + dirp90 * magin));
        Vector2 center = (p1 + p2) * 0.5f;
        Vector2 s = ui.pos1 + dirp90 * (magin + ui.offset_mm);
        Vector2 e = ui.pos2 + dirp90 * (magin + ui.offset_mm);
        ui.SetScreenPos(con.PlanePoint2MMToScreenPoint2(s));
        TakeUIItemScale(ui.transform, size);

        lable_lines.Add(new List<Vector2> { p1, p2 });
        // Each end gets two ticks: one across the line and one at 45 degrees to it.
        lable_lines.Add(new List<Vector2> { p1 + dirp90*magin_size*0.5f, p1 - dirp90 * magin_size*0.5f });
        lable_lines.Add(new List<Vector2> { p2 + dirp90 * magin_size * 0.5f, p2 - dirp90 * magin_size * 0.5f });
        lable_lines.Add(new List<Vector2> { p1 + dirp45 * magin_size2 * 0.5f, p1 - dirp45 * magin_size2 * 0.5f });
        lable_lines.Add(new List<Vector2> { p2 + dirp45 * magin_size2 * 0.5f, p2 - dirp45 * magin_size2 * 0.5f });

        lable_lines.Add(new List<Vector2> { center, s });
        lable_lines.Add(new List<Vector2> { s, e });
    }
    /// <summary>
    /// Plain text is only positioned and scaled; it adds no segments.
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
    /// Dimension without a callout: the same shifted line and ticks, with the label at the
    /// midpoint. The input labels also use this overload in CheckLines, because those loops hold
    /// them as UILableBase and C# picks the overload by static type.
    /// </summary>
    private void AddSingeLines(UILableBase ui, float size)
    {
        if (ui == null)
        {
            return;
        }
        Vector2 start = ui.start;
        Vector2 end = ui.end;
        Vector2 dir = end - start;
        dir.Normalize();
        Vector2 dir90 = GeometryHelper.Rotate(dir, -90);
        dir90.Normalize();

        start = start + dir90.normalized * ui.offset_mm;
        end = end + dir90.normalized * ui.offset_mm;

        Vector2 p = start;
        Vector2 dirp = end - p;
        dirp.Normalize();
        Vector2 dirp90 = GeometryHelper.Rotate(dirp, -90);
        dirp90.Normalize();
        Vector2 dirp45 = GeometryHelper.Rotate(dirp, 45);
        dirp45.Normalize();
        Vector2 dirp45_2 = GeometryHelper.Rotate(dirp, -45);
        dirp45_2.Normalize();
        float magin = 0f;
        float magin_size = size * 0.01f;
        float magin_size2 = size * 0.01f;

        Vector2 p1 = ((p + dirp90 * magin));
        Vector2 p2 = ((end + dirp90 * magin));
        Vector2 center = (p1 + p2) * 0.5f;
        ui.SetScreenPos(con.PlanePoint2MMToScreenPoint2(center));
        TakeUIItemScale(ui.transform, size);

        lable_lines.Add(new List<Vector2> { p1, p2 });
        lable_lines.Add(new List<Vector2> { p1 + dirp90 * magin_size * 0.5f, p1 - dirp90 * magin_size * 0.5f });
        lable_lines.Add(new List<Vector2> { p2 + dirp90 * magin_size * 0.5f, p2 - dirp90 * magin_size * 0.5f });
        lable_lines.Add(new List<Vector2> { p1 + dirp45 * magin_size2 * 0.5f, p1 - dirp45 * magin_size2 * 0.5f });
        lable_lines.Add(new List<Vector2> { p2 + dirp45 * magin_size2 * 0.5f, p2 - dirp45 * magin_size2 * 0.5f });
    }
    /// <summary>
    /// False when there is no control manager, so labels then use the editing colour and the
    /// clamped scale.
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
    /// Scale is (size / 6500) * (2.3 / orthographicSize). Size 6500 at size 2.3 gives 1, and at 4.6
    /// gives 0.5. Size 13000 at 2.3 gives 2, which is clamped to 1 outside chutu, so labels never
    /// grow past their prefab size while editing.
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
        float scale = (size / 6500) * (2.3f / camera23D.orthographicSize);
        if (!CheckIsChuTu() && scale > 1)
        {
            scale = 1;
        }
        tui.localScale = Vector3.one * scale;
    }
    /// <summary>
    /// Rebuilds lable_lines and ps from nothing on every call. In the animation, load and save
    /// states the lists stay empty and nothing is drawn. Input labels contribute lines only outside
    /// chutu. Output labels contribute when b_show_label is on or in chutu.
    /// </summary>
    private void CheckLines()
    {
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
        // ESize is the plate size passed to every AddSingeLines for tick length and label scale.
        float ESize = GetTargetBoundsSize();
        if (conmng.state != EditorState.chutu)
        {
            foreach (var kp in custom_area_magin_labels_input)
            {
                for (int i = 0; i < kp.Value.Count; i++)
                {
                    UILableBase ui = kp.Value[i];
                    if (ui == null)
                    {
                        continue;
                    }
                    AddSingeLines(ui, ESize);
                }
            }
            foreach (var kp in custom_line_magin_labels_input)
            {
                for (int i = 0; i < kp.Value.Count; i++)
                {
                    UILableBase ui = kp.Value[i];
                    if (ui == null)
                    {
                        continue;
                    }
                    AddSingeLines(ui, ESize);
                }
            }

            foreach (var kp in area_door_lock_pos_labels_input)
            {
                for (int i = 0; i < kp.Value.Count; i++)
                {
                    UILableBase ui = kp.Value[i];
                    if (ui == null)
                    {
                        continue;
                    }
                    AddSingeLines(ui, ESize);
                }
            }
        }
        // Each list is looped with its own element type, so the matching AddSingeLines overload
        // handles each kind of label.
        if (con.b_show_label || conmng.state == EditorState.chutu)
        {
            for (int i = 0; i < text_size_outs.Count; i++)
            {
                var ui = text_size_outs[i];
                if (ui == null)
                {
                    continue;
                }
                AddSingeLines(ui, ESize);
            }
            for (int i = 0; i < text_dws.Count; i++)
            {
                var ui = text_dws[i];
                if (ui == null)
                {
                    continue;
                }
                AddSingeLines(ui, ESize);
            }
            for (int i = 0; i < text_size_outs_lead.Count; i++)
            {
                var ui = text_size_outs_lead[i];
                if (ui == null)
                {
                    continue;
                }
                AddSingeLines(ui, ESize);
            }
            for (int i = 0; i < text_product_lead.Count; i++)
            {
                var ui = text_product_lead[i];
                if (ui == null)
                {
                    continue;
                }
                AddSingeLines(ui, ESize);
            }
        }
    }
    /// <summary>
    /// Margin inputs exist only while editing freely. Any of the listed states, or a draw state
    /// other than free, pools the labels. An empty selection does the same.
    /// </summary>
    private void CheckCustomAreaMaginLabelsInput()
    {
        if (conmng == null || conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.screenshot || conmng.state == EditorState.save || conmng.state == EditorState.chutu || (int)con.drawstate != (int)SpellPlate2DState.free)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        if (con.curent_choose == null || con.curent_choose.Count == 0)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        // The first pass sorts selected areas into closed and open and stops once both kinds are
        // seen. A mixed selection, or one with no areas, gets no inputs.
        bool b_have_close = false;
        bool b_have_open = false;
        {
            for (int i = 0; i < con.curent_choose.Count; i++)
            {
                if (con.curent_choose[i] == null)
                {
                    continue;
                }
                GLDraw.GLDrawObj2DSpellPlateAre obj = con.curent_choose[i] as GLDraw.GLDrawObj2DSpellPlateAre;
                if (obj == null)
                {
                    continue;
                }
                if (obj.CheckIsCloseAre())
                {
                    b_have_close = true;
                }
                else
                {
                    b_have_open = true;
                }
                if (b_have_close && b_have_open)
                {
                    break;
                }

            }
            if (b_have_close && b_have_open)
            {
                ClearCustomAreaMaginLabelsInput();
                return;
            }
            if (!b_have_close && !b_have_open)
            {
                ClearCustomAreaMaginLabelsInput();
                return;
            }
        }

        List<GLDraw.GLDrawObj2DSpellPlateAre> items = new List<GLDraw.GLDrawObj2DSpellPlateAre>();
        // The key is the hash codes concatenated in selection order, so 123 then 456 gives
        // "123456". Selecting the same areas in another order gives another key and so a rebuild.
        string key = "";
        for (int i = 0; i < con.curent_choose.Count; i++)
        {
            if (con.curent_choose[i] == null)
            {
                continue;
            }
            GLDraw.GLDrawObj2DSpellPlateAre obj = con.curent_choose[i] as GLDraw.GLDrawObj2DSpellPlateAre;
            if (obj == null)
            {
                continue;
            }
            items.Add(obj);
            key += obj.GetHashCode();
        }
        if (items.Count == 0)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        // An existing entry with this key is kept, so the inputs are not recreated on every check
        // while the selection stays the same.
        if (custom_area_magin_labels_input.Count != 0 && custom_area_magin_labels_input.ContainsKey(key))
        {
            return;
        }
        ClearCustomAreaMaginLabelsInput();
        List<UILableBase> lables = new List<UILableBase>();


        // Union bounding box of the selected areas' template extents, starting from inverted
        // extremes so the first area sets all four values.
        float minx = float.MaxValue;
        float maxx = float.MinValue;
        float miny = float.MaxValue;
        float maxy = float.MinValue;
        for (int k = 0; k < items.Count; k++)
        {
            if (items[k] == null)
            {
                continue;
            }
            GLDraw.GLDrawObj2DSpellPlateAre are = items[k];
            if (are == null)
            {
                continue;
            }
            if (are.GetTemplateMinX() < minx)
            {
                minx = are.GetTemplateMinX();
            }
            if (are.GetTemplateMaxY() > maxy)
            {
                maxy = are.GetTemplateMaxY();
            }
            if (are.GetTemplateMinY() < miny)
            {
                miny = are.GetTemplateMinY();
            }
            if (are.GetTemplateMaxX() > maxx)
            {
                maxx = are.GetTemplateMaxX();
            }
        }
        // Midpoints of the four box edges. Each one casts a ray outward in AddMaginLable. The pos
        // argument 0 to 3 stands for up, down, left and right, and min/max pass the box span on
        // the moving axis.
        Vector2 up = new Vector2((minx + maxx) * 0.5f, maxy);
        Vector2 down = new Vector2((minx + maxx) * 0.5f, miny);
        Vector2 left = new Vector2(minx, (miny + maxy) * 0.5f);
        Vector2 right = new Vector2(maxx, (miny + maxy) * 0.5f);
        SpellPlateMng kit = conmng.mng;
        AddMaginLable(kit, items, up, Vector2.up, lables, miny, maxy, 0, b_have_close);
        AddMaginLable(kit, items, down, Vector2.down, lables, miny, maxy, 1, b_have_close);
        AddMaginLable(kit, items, left, Vector2.left, lables, minx, maxx, 2, b_have_close);
        AddMaginLable(kit, items, right, Vector2.right, lables, minx, maxx, 3, b_have_close);
        custom_area_magin_labels_input.Add(key, lables);
    }
    /// <summary>
    /// Casts a ray 100000 long from p along dir and finds the nearest obstacle it crosses. When the
    /// gap is at least 1, it adds one input label for that gap to ls.
    /// </summary>
    private void AddMaginLable(SpellPlateMng kit, List<GLDraw.GLDrawObj2DSpellPlateAre> close, Vector2 p, Vector2 dir, List<UILableBase> ls, float min, float max, int pos, bool b_close)
    {
        Vector2 start = p;
        Vector2 end = start + dir.normalized * 100000;
        float mind = float.MaxValue;
        Vector2? inter = null;
        // Shared hit test. An open path tests Count-1 segments, and a closed one tests Count by
        // wrapping (i+1)%Count. Four points give 3 edges open and 4 closed. Only a hit nearer than
        // the best so far replaces inter.
        Action<List<Vector2>, bool> action = (paths, b_close_sw) =>
        {
            if (paths != null)
            {
                int last = 1;
                if (b_close_sw)
                {
                    last = 0;
                }
                for (int i = 0; i < paths.Count - last; i++)
                {
                    Vector2 p1 = (paths[i]);
                    Vector2 p2 = (paths[(i + 1) % paths.Count]);
                    Vector2 ip = Vector2.zero;
                    if (GeometryHelper.CheckSegmentIntersect(start, end, p1, p2, ref ip))
                    {
                        float d = Vector2.Distance(start, ip);
                        if (d < mind)
                        {
                            mind = d;
                            inter = ip;
                        }
                    }
                }
            }
        };
        // Obstacles are the plate's zoom outline (closed), every open line cut not lying on a
        // selected area's outline, and every closed area that is not selected, so the selection
        // never blocks its own ray.
        action(kit.info.zoom_jgg_list2, true);
        for (int i = 0; i < kit.ls_open_cut.Count; i++)
        {
            if (kit.ls_open_cut[i] == null || CheckListContainsTarget(close, kit.ls_open_cut[i]) || kit.ls_open_cut[i].info == null)
            {
                continue;
            }
            var info = kit.ls_open_cut[i].info.template_line;
            if (info != null)
            {
                var paths = info.GetPaths();
                action(paths, false);
            }
        }
        for (int i = 0; i < kit.as_close_cut.Count; i++)
        {
            if (kit.as_close_cut[i] == null || CheckListContainsTarget(close, kit.as_close_cut[i]) || kit.as_close_cut[i].info == null || kit.as_close_cut[i].info.lineinfo == null)
            {
                continue;
            }
            var info = kit.as_close_cut[i].info.lineinfo.template_line;
            if (info != null)
            {
                // A closed area becomes a rectangle: its left and right points are shifted by half
                // the up-minus-down vector each way, and the four corners are listed in order
                // around the shape.
                Vector2 dy = info.up - info.down;

                Vector2 tl = info.left + dy / 2;
                Vector2 tr = info.right + dy / 2;
                Vector2 tdl = info.right - dy / 2;
                Vector2 tdr = info.left - dy / 2;
                var paths = new List<Vector2> { tl, tr, tdl, tdr };
                action(paths, true);
            }
        }

        if (inter != null)
        {
            //处理浮点数精度问题，如果slast和start比较接近，那么slast依然等于start
            if (GeometryHelper.CheckEqual(start, inter.Value, 1))
            {
                return;
            }
            var nc_s = GetUILableInputSize();
            nc_s.SetData(start, inter.Value);
            // Callback example: the gap is 300 and the user types 200, giving dir * (300 - 200).
            // The selection moves 100 toward the obstacle, leaving a gap of 200. start, inter and
            // dir are captured as they were when the label was built.
            nc_s.OnChange = (v) =>
            {
                float dinput = Vector2.Distance(start, inter.Value);
                float mins = v;
                Vector2 ddinput = dir.normalized * (dinput - mins);
                MoveCloseArea(kit, close, min, max, ddinput, pos, b_close);
            };
            nc_s.gameObject.SetActive(true);
            ls.Add(nc_s);
        }
    }

    /// <summary>
    /// Applies a typed margin. Offsets longer than 15000 are ignored. A closed-area selection is
    /// moved as a whole. An open one has the lines of its areas stretched through kit.StretchArea
    /// on the side given by pos. Either way listeners are then told the data changed.
    /// </summary>
    private void MoveCloseArea(SpellPlateMng kit, List<GLDraw.GLDrawObj2DSpellPlateAre> close, float min, float max, Vector2 dpos, float pos, bool b_close)
    {
        if (close == null)
        {
            return;
        }
        if (dpos.magnitude > 15000)
        {
            return;
        }
        bool close_close = false;
        if (b_close)
        {
            close_close = true;
        }
        else
        {
            close_close = false;
        }
        if (close_close)
        {
            for (int i = 0; i < close.Count; i++)
            {
                if (close[i] == null)
                {
                    continue;
                }
                close[i].Move(dpos);
            }
        }
        else
        {
            // Adjacent open areas can share lines, so each line info is added once and stretched
            // only once.
            List<SpellPlateLineInfo> liens = new List<SpellPlateLineInfo>();
            for (int i = 0; i < close.Count; i++)
            {
                if (close[i] == null)
                {
                    continue;
                }
                List<SpellPlateLineInfo> ls_temp = close[i].GetLineInfos();
                if (ls_temp == null)
                {
                    continue;
                }
                for (int j = 0; j < ls_temp.Count; j++)
                {
                    if (ls_temp[j] == null)
                    {
                        continue;
                    }
                    if (!liens.Contains(ls_temp[j]))
                    {
                        liens.Add(ls_temp[j]);
                    }
                }
            }
            kit.StretchArea(liens, min, max, dpos, pos, b_close);
        }
        if (OnActionChangeCustomData != null)
        {
            OnActionChangeCustomData();
        }
    }
    /// <summary>
    /// True when any selected area's mng is this same closed area, compared by reference.
    /// </summary>
    private bool CheckListContainsTarget(List<GLDraw.GLDrawObj2DSpellPlateAre> list, SpellPlateAreaCloseMng target)
    {
        if (list == null || target == null)
        {
            return false;
        }
        bool b = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            if (list[i].mng == target)
            {
                b = true;
                break;
            }
        }
        return b;
    }
    /// <summary>
    /// An open line cut counts as selected when its info appears in the outlines of any selected
    /// open area.
    /// </summary>
    private bool CheckListContainsTarget(List<GLDraw.GLDrawObj2DSpellPlateAre> list, SpellPlateLineCutOpenMng target)
    {
        if (list == null || target == null || target.info == null)
        {
            return false;
        }
        bool b = false;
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
            SpellPlateAreaOpenMng open_kit = list[i].mng as SpellPlateAreaOpenMng;
            if (open_kit == null)
            {
                continue;
            }
            if (open_kit.info == null)
            {
                continue;
            }
            if (open_kit.info.outlines == null)
            {
                continue;
            }
            if (open_kit.info.outlines.Contains(target.info))
            {
                b = true;
                break;
            }
        }
        return b;
    }
    /// <summary>
    /// Line-cut version of the area margin inputs. It uses the same state gate and the same
    /// hash-code key, with the bounds taken from the selected lines' end points.
    /// </summary>
    private void CheckCustomLineMaginLabelsInput()
    {
        if (conmng == null || conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.screenshot || conmng.state == EditorState.save || conmng.state == EditorState.chutu || (int)con.drawstate != (int)SpellPlate2DState.free)
        {
            ClearCustomLineMaginLabelsInput();
            return;
        }
        if (con.curent_choose == null || con.curent_choose.Count == 0)
        {
            ClearCustomLineMaginLabelsInput();
            return;
        }
        List<GLDraw.GLDrawObj2DSpellPlateLineCut> items = new List<GLDraw.GLDrawObj2DSpellPlateLineCut>();
        string key = "";
        for (int i = 0; i < con.curent_choose.Count; i++)
        {
            if (con.curent_choose[i] == null)
            {
                continue;
            }
            GLDraw.GLDrawObj2DSpellPlateLineCut obj = con.curent_choose[i] as GLDraw.GLDrawObj2DSpellPlateLineCut;
            if (obj == null)
            {
                continue;
            }
            items.Add(obj);
            key += obj.GetHashCode().ToString();
        }
        if (items.Count == 0)
        {
            ClearCustomLineMaginLabelsInput();
            return;
        }
        if (custom_line_magin_labels_input.Count != 0 && custom_line_magin_labels_input.ContainsKey(key))
        {
            return;
        }
        ClearCustomLineMaginLabelsInput();
        List<SpellPlateLineInfo> lines = new List<SpellPlateLineInfo>();
        List<UILableBase> lables = new List<UILableBase>();
        // This local list shadows the field ps, so building these bounds leaves the drawn dots
        // alone.
        List<Vector2> ps = new List<Vector2>();
        for (int k = 0; k < items.Count; k++)
        {
            if (items[k] == null)
            {
                continue;
            }
            var gl = items[k];
            if (gl == null || gl.mng == null || gl.mng.info == null || gl.mng.info.template_line == null)
            {
                continue;
            }
            ps.Add(gl.mng.info.template_line.start);
            ps.Add(gl.mng.info.template_line.end);
            lines.Add(gl.mng.info);
        }
        float minx = GeometryHelper.GetMinX(ps);
        float maxx = GeometryHelper.GetMaxX(ps);
        float miny = GeometryHelper.GetMinY(ps);
        float maxy = GeometryHelper.GetMaxY(ps);
        Vector2 up = new Vector2((minx + maxx) * 0.5f, maxy);
        Vector2 down = new Vector2((minx + maxx) * 0.5f, miny);
        Vector2 left = new Vector2(minx, (miny + maxy) * 0.5f);
        Vector2 right = new Vector2(maxx, (miny + maxy) * 0.5f);
        SpellPlateMng kit = conmng.mng;
        AddMaginLable(kit, lines, up, Vector2.up, lables, miny, maxy, 0);
        AddMaginLable(kit, lines, down, Vector2.down, lables, miny, maxy, 1);
        AddMaginLable(kit, lines, left, Vector2.left, lables, minx, maxx, 2);
        AddMaginLable(kit, lines, right, Vector2.right, lables, minx, maxx, 3);
        custom_line_magin_labels_input.Add(key, lables);
    }
    /// <summary>
    /// Line version of the ray search. Only the selected line infos are excluded. Every closed area
    /// is an obstacle, and the callback stretches the selected lines instead of moving areas.
    /// </summary>
    private void AddMaginLable(SpellPlateMng kit, List<SpellPlateLineInfo> lines, Vector2 p, Vector2 dir, List<UILableBase> ls, float min, float max, int pos)
    {
        Vector2 start = p;
        Vector2 end = start + dir.normalized * 100000;
        float mind = float.MaxValue;
        Vector2? inter = null;
        Action<List<Vector2>, bool> action = (paths, b_close_sw) =>
        {
            if (paths != null)
            {
                int last = 1;
                if (b_close_sw)
                {
                    last = 0;
                }
                for (int i = 0; i < paths.Count - last; i++)
                {
                    Vector2 p1 = (paths[i]);
                    Vector2 p2 = (paths[(i + 1) % paths.Count]);
                    Vector2 ip = Vector2.zero;
                    if (GeometryHelper.CheckSegmentIntersect(start, end, p1, p2, ref ip))
                    {
                        float d = Vector2.Distance(start, ip);
                        if (d < mind)
                        {
                            mind = d;
                            inter = ip;
                        }
                    }
                }
            }
        };
        action(kit.info.zoom_jgg_list2, true);
        for (int i = 0; i < kit.ls_open_cut.Count; i++)
        {
            if (kit.ls_open_cut[i] == null || kit.ls_open_cut[i].info == null || lines.Contains(kit.ls_open_cut[i].info))
            {
                continue;
            }
            var info = kit.ls_open_cut[i].info.template_line;
            if (info != null)
            {
                var paths = info.GetPaths();
                action(paths, false);
            }
        }
        for (int i = 0; i < kit.as_close_cut.Count; i++)
        {
            if (kit.as_close_cut[i] == null || kit.as_close_cut[i].info == null || kit.as_close_cut[i].info.lineinfo == null)
            {
                continue;
            }
            var info = kit.as_close_cut[i].info.lineinfo.template_line;
            if (info != null)
            {
                Vector2 dy = info.up - info.down;

                Vector2 tl = info.left + dy / 2;
                Vector2 tr = info.right + dy / 2;
                Vector2 tdl = info.right - dy / 2;
                Vector2 tdr = info.left - dy / 2;
                var paths = new List<Vector2> { tl, tr, tdl, tdr };
                action(paths, true);
            }
        }

        if (inter != null)
        {
            //处理浮点数精度问题，如果slast和start比较接近，那么slast依然等于start
            if (GeometryHelper.CheckEqual(start, inter.Value, 1))
            {
                return;
            }
            var nc_s = GetUILableInputSize();
            nc_s.SetData(start, inter.Value);
            nc_s.OnChange = (v) =>
            {
                float dinput = Vector2.Distance(start, inter.Value);
                float mins = v;
                Vector2 ddinput = dir.normalized * (dinput - mins);
                StretchLine(kit, lines, min, max, ddinput, pos);
            };
            nc_s.gameObject.SetActive(true);
            ls.Add(nc_s);
        }
    }

    /// <summary>
    /// Applies a typed line margin. It uses the same 15000 limit as MoveCloseArea, always passes
    /// false for the closed flag, and notifies listeners afterwards.
    /// </summary>
    private void StretchLine(SpellPlateMng kit, List<SpellPlateLineInfo> lines, float min, float max, Vector2 dpos, float pos)
    {
        if (lines == null)
        {
            return;
        }
        if (dpos.magnitude > 15000)
        {
            return;
        }
        kit.StretchArea(lines, min, max, dpos, pos, false);
        if (OnActionChangeCustomData != null)
        {
            OnActionChangeCustomData();
        }
    }
    /// <summary>
    /// Outside labels are pooled when the managers are missing, when labels are hidden outside
    /// chutu, or during animation, load or save. Otherwise CheckOnOutSizeLabelsNew decides whether
    /// to build.
    /// </summary>
    private void CheckOnOutSizeLabels()
    {
        if (conmng == null || con == null)
        {
            ClearProductLead();
            ClearOutSizeLabelsInput();
            return;
        }
        if (!con.b_show_label && conmng.state != EditorState.chutu)
        {
            ClearProductLead();
            ClearOutSizeLabelsInput();
            return;
        }
        if (conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.save)
        {
            ClearProductLead();
            ClearOutSizeLabelsInput();
            return;
        }
        CheckOnOutSizeLabelsNew();
    }
    private List<Vector2> GetHolesPoints()
    {
        var holes = new List<Vector2>();
        return holes;
    }
    /// <summary>
    /// Collects the end points of open line cuts that lie on the plate's outer outline. An end
    /// point is skipped when it falls within 1 of a segment recorded in at_root_path_interline,
    /// since those crossing points are added separately.
    /// </summary>
    private List<Vector2> GetAtRootPoints(List<List<Vector2>> at_root_path_interline)
    {
        List<Vector2> at_root_path = new List<Vector2>();
        if (conmng == null)
        {
            return at_root_path;
        }
        SpellPlateMng kit = conmng.mng;
        if (kit == null)
        {
            return at_root_path;
        }
        SpellPlateInfo info = kit.info;
        if (info == null)
        {
            return at_root_path;
        }
        for (int i = 0; i < info.ls_open_cut.Count; i++)
        {
            if (info.ls_open_cut[i] == null || info.ls_open_cut[i].template_line == null)
            {
                continue;
            }
            Vector2 ps = info.ls_open_cut[i].template_line.start;
            Vector2 pe = info.ls_open_cut[i].template_line.end;
            bool b_s = true;
            bool b_e = true;
            if (at_root_path_interline != null)
            {
                for (int j = 0; j < at_root_path_interline.Count; j++)
                {
                    if (at_root_path_interline[j] == null || at_root_path_interline[j].Count != 2)
                    {
                        continue;
                    }
                    Vector2 pt = at_root_path_interline[j][0];
                    Vector2 ptn = at_root_path_interline[j][1];
                    if (b_s && GeometryHelper.CheckAtSegment(pt, ptn, ps, 1))
                    {
                        b_s = false;
                    }
                    if (b_e && GeometryHelper.CheckAtSegment(pt, ptn, pe, 1))
                    {
                        b_e = false;
                    }
                    if (!b_s && !b_e)
                    {
                        break;
                    }
                }
            }
            if (b_s && info.CheckIsAtRootOut(info.ls_open_cut[i].template_line.start))
            {
                at_root_path.Add(info.ls_open_cut[i].template_line.start);
            }
            if (b_e && info.CheckIsAtRootOut(info.ls_open_cut[i].template_line.end))
            {
                at_root_path.Add(info.ls_open_cut[i].template_line.end);
            }
        }
        return at_root_path;
    }
    /// <summary>
    /// Splits points at the bounding-box centre into sides, orders each side and projects it onto
    /// its edge. Example: corners (0,0),(0,100),(200,100),(200,0) give centre (100,50), left
    /// [(0,0),(0,100)], up [(0,100),(200,100)], right [(200,100),(200,0)] and down [(200,0),(0,0)].
    /// </summary>
    private void GetUpDownLeftRightList(List<Vector2> points, out List<Vector2> left, out List<Vector2> right, out List<Vector2> up, out List<Vector2> down)
    {
        left = new List<Vector2>();
        right = new List<Vector2>();
        up = new List<Vector2>();
        down = new List<Vector2>();
        if (points == null || points.Count == 0)
        {
            return;
        }
        float minx = GeometryHelper.GetMinX(points);
        float maxx = GeometryHelper.GetMaxX(points);
        float miny = GeometryHelper.GetMinY(points);
        float maxy = GeometryHelper.GetMaxY(points);

        // A point exactly on a centre line goes to left or down, because those tests use <=.
        Vector2 c = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 item = points[i];
            if (item.x <= c.x)
            {
                left.Add(item);
            }
        }
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 item = points[i];
            if (item.x > c.x)
            {
                right.Add(item);
            }
        }
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 item = points[i];
            if (item.y <= c.y)
            {
                down.Add(item);
            }
        }
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 item = points[i];
            if (item.y > c.y)
            {
                up.Add(item);
            }
        }
        left = left.OrderBy(v => v.y).ToList();
        right = right.OrderBy(v => v.y).ToList();
        up = up.OrderBy(v => v.x).ToList();
        down = down.OrderBy(v => v.x).ToList();

        // After reversal, left runs bottom to top, up runs left to right, right runs top to bottom
        // and down runs right to left, which is clockwise around the box.
        right.Reverse();
        down.Reverse();

        // Each point is snapped onto its side's edge so that all dimensions on a side share one
        // baseline.
        for (int i = 0; i < left.Count; i++)
        {
            var item = left[i];
            item.x = minx;
            left[i] = item;
        }
        for (int i = 0; i < right.Count; i++)
        {
            var item = right[i];
            item.x = maxx;
            right[i] = item;
        }
        for (int i = 0; i < up.Count; i++)
        {
            var item = up[i];
            item.y = maxy;
            up[i] = item;
        }
        for (int i = 0; i < down.Count; i++)
        {
            var item = down[i];
            item.y = miny;
            down[i] = item;
        }
        //QuChong
        QuChong(left, false);
        QuChong(right, false);
        QuChong(up, true);
        QuChong(down, true);
    }
    /// <summary>
    /// Walks neighbouring pairs and drops the earlier point of any pair with equal rounded
    /// coordinates. x values [0, 0.3, 500, 1000] become [0.3, 500, 1000]. Lists of two or fewer
    /// points are left as they are.
    /// </summary>
    private void QuChong(List<Vector2> list, bool b_x)
    {
        if (list != null && list.Count > 2)
        {
            for (int i = 0; i < list.Count - 1; i++)
            {
                var item = list[i];
                var item2 = list[i + 1];
                if (b_x)
                {
                    if (Mathf.RoundToInt(item.x) == Mathf.RoundToInt(item2.x))
                    {
                        list.RemoveAt(i);
                        i--;
                    }
                }
                else
                {
                    if (Mathf.RoundToInt(item.y) == Mathf.RoundToInt(item2.y))
                    {
                        list.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Groups open areas into connected sets. Two areas connect when they share an outline line
    /// info. The first call seeds a group with mesh[0]. Each later step moves the first remaining
    /// area that touches any grouped area into that group, or seeds a new group when none touches.
    /// It empties the caller's list and recurses once per area.
    /// </summary>
    private void TakeGroup(List<SpellPlateAreaOpenMng> mesh, ref List<List<SpellPlateAreaOpenMng>> last)
    {
        if (last == null)
        {
            last = new List<List<SpellPlateAreaOpenMng>>();
        }
        if (mesh == null || mesh.Count == 0)
        {
            return;
        }
        if (last.Count == 0)
        {
            last.Add(new List<SpellPlateAreaOpenMng> { mesh[0] });
            mesh.RemoveAt(0);
            TakeGroup(mesh, ref last);
            return;
        }
        bool b = false;
        for (int i = 0; i < mesh.Count; i++)
        {
            var m = mesh[i];
            if (m == null || m.info == null || m.info.outlines == null)
            {
                continue;
            }
            for (int j = 0; j < last.Count; j++)
            {
                if (last[j] == null)
                {
                    continue;
                }
                for (int k = 0; k < last[j].Count; k++)
                {
                    var l = last[j][k];
                    if (l == null || l.info == null || l.info.outlines == null)
                    {
                        continue;
                    }
                    for (int s = 0; s < l.info.outlines.Count; s++)
                    {
                        if (l.info.outlines[s] == null)
                        {
                            continue;
                        }
                        if (m.info.outlines.Contains(l.info.outlines[s]))
                        {
                            b = true;
                            break;
                        }
                    }
                    if (b)
                    {
                        last[j].Add(m);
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
        if (b)
        {
            TakeGroup(mesh, ref last);
            return;
        }
        last.Add(new List<SpellPlateAreaOpenMng> { mesh[0] });
        mesh.RemoveAt(0);
        TakeGroup(mesh, ref last);
    }
    /// <summary>
    /// Returns the direct child groups of an area. Open areas belonging to it are grouped by shared
    /// lines, and each closed area belonging to it becomes a group of its own. The result is empty
    /// when any link to the plate is missing.
    /// </summary>
    private List<List<SpellPlateAreaMng>> GetMeshPlaneChilds(SpellPlateAreaMng target)
    {
        List<List<SpellPlateAreaMng>> re = new List<List<SpellPlateAreaMng>>();
        if (target == null || target.infobase == null)
        {
            return re;
        }
        if (conmng == null)
        {
            return re;
        }
        if (conmng.mng == null)
        {
            return re;
        }
        if (conmng.mng.info == null)
        {
            return re;
        }
        List<SpellPlateAreaOpenMng> ls = new List<SpellPlateAreaOpenMng>();
        for (int i = 0; i < conmng.mng.as_open_cut.Count; i++)
        {
            SpellPlateAreaOpenMng mng = conmng.mng.as_open_cut[i];
            if (mng == null || mng.info == null)
            {
                continue;
            }
            if (mng.info.belong_area == target.infobase)
            {
                ls.Add(mng);
            }
        }
        List<List<SpellPlateAreaOpenMng>> tolist = new List<List<SpellPlateAreaOpenMng>>();
        TakeGroup(ls, ref tolist);
        for (int i = 0; i < tolist.Count; i++)
        {
            if (tolist[i] == null)
            {
                continue;
            }
            List<SpellPlateAreaMng> item = new List<SpellPlateAreaMng>();
            for (int j = 0; j < tolist[i].Count; j++)
            {
                if (tolist[i][j] == null)
                {
                    continue;
                }
                item.Add(tolist[i][j]);
            }
            re.Add(item);
        }
        for (int i = 0; i < conmng.mng.as_close_cut.Count; i++)
        {
            SpellPlateAreaCloseMng mng = conmng.mng.as_close_cut[i];
            if (mng == null || mng.info == null)
            {
                continue;
            }
            if (mng.info.belong_area == target.infobase)
            {
                re.Add(new List<SpellPlateAreaMng> { mng });
            }
        }
        return re;
    }
    /// <summary>
    /// Takes an outside dimension label, hands it the end points in the order (p2, p1) with the
    /// offset and flip flag, resets its scale to 1 for TakeUIItemScale to adjust later, and
    /// registers it.
    /// </summary>
    private void _AddWallOutSize(Vector2 p1, Vector2 p2, int offset, bool b_diandao_text = false)
    {
        UILableWallTextSizeOut lable = GetUILableWallTextSizeOut();
        lable.SetData(p2, p1, offset, b_diandao_text);
        lable.transform.localScale = Vector3.one;
        lable.gameObject.SetActive(true);
        text_size_outs.Add(lable);
    }
    /// <summary>
    /// Same for a callout dimension, which also gets the side type and the two callout positions.
    /// </summary>
    private void _AddWallOutSizeLead(Vector2 p1, Vector2 p2, int offset, int type, Vector2 pos1, Vector2 pos2)
    {
        UILableLead lable = GetUILableLead();
        lable.SetData(p2, p1, offset, type, pos1, pos2);
        lable.transform.localScale = Vector3.one;
        lable.gameObject.SetActive(true);
        text_size_outs_lead.Add(lable);
    }
    /// <summary>
    /// Labels consecutive points on one side: type 0 for up, 1 for down, 2 for left and 3 for
    /// right. It returns false and adds nothing when this exact sequence was already labelled on
    /// that side. Segments wide enough get plain labels, with flipped text alternating where they
    /// crowd. Runs of short segments are deferred to staggered callouts.
    /// </summary>
    private bool LabelsList(List<Vector2> arr, int type, int magin, int addmagin, float lable_w, ref List<string> lables_key_list, ref List<string> lables_key_singe)
    {
        // The side key is made from the rounded x values for up and down, or the rounded y values
        // for left and right. Points at x 0, 1200 and 2400 give "0_1200_2400_".
        string lttt1 = "";
        if (type == 0 || type == 1)
        {
            for (int i = 0; i < arr.Count; i++)
            {
                int xx = Mathf.RoundToInt(arr[i].x);
                lttt1 += xx.ToString() + "_";
            }
        }
        else
        {
            for (int i = 0; i < arr.Count; i++)
            {
                int xx = Mathf.RoundToInt(arr[i].y);
                lttt1 += xx.ToString() + "_";
            }
        }
        if (lables_key_list.Contains(lttt1))
        {
            return false;
        }
        if (arr.Count >= 2)
        {
            List<int> ttt = new List<int>();
            bool b_static1 = false;
            bool b_type1 = false;
            for (int i = 0; i < arr.Count - 1; i++)
            {
                var p1 = arr[i];
                var p2 = arr[i + 1];
                // Each segment is registered in the shared key list even though its result is
                // ignored here. The span is still labelled on this side, but later inner labels
                // over the same span are suppressed.
                AddLabelKey(p1, p2, type, ref lables_key_singe);
                var d = Vector2.Distance(p1, p2);
                // Segments shorter than 1 get no label.
                if (d < 1)
                {
                    continue;
                }
                // d1 and d2 are the previous and next segment lengths, or 0 at the ends of the
                // run.
                float d1 = 0;
                float d2 = 0;
                if (i != 0)
                {
                    d1 = Vector2.Distance(p1, arr[i - 1]);
                }
                if (i < arr.Count - 2)
                {
                    d2 = Vector2.Distance(p2, arr[i + 2]);
                }
                if (d >= lable_w)
                {
                    // b_static1 marks that the previous segment was short and labelled directly,
                    // so its text may spill into this one.
                    if (!b_static1)
                    {
                        _AddWallOutSize(p1, p2, magin);
                        b_type1 = false;
                    }
                    else
                    {
                        // Here the segment must still fit after giving up half of the previous
                        // label's overflow. With lable_w 220, d1 100 and d 300: 300 - 120 * 0.5 =
                        // 240, which is at least 220, so it gets a plain label.
                        if ((d - (lable_w - d1) * 0.5f) >= lable_w)
                        {
                            _AddWallOutSize(p1, p2, magin);
                            b_type1 = false;
                            b_static1 = false;
                        }
                        else
                        {
                            // b_type1 toggles between plain and flipped text, so two crowded
                            // labels next to each other never use the same form.
                            if (b_type1)
                            {
                                _AddWallOutSize(p1, p2, magin);
                                b_type1 = false;
                            }
                            else
                            {
                                _AddWallOutSize(p1, p2, magin, true);
                                b_type1 = true;
                            }
                            b_static1 = false;
                        }
                    }
                }
                else
                {
                    // When this segment and both its neighbours together are narrower than one
                    // label, the first segment still gets a plain label. Any later one is queued
                    // for a callout.
                    if (d + d1 + d2 < lable_w)
                    {
                        if (i == 0)
                        {
                            _AddWallOutSize(p1, p2, magin);
                            b_static1 = true;
                        }
                        else
                        {
                            ttt.Add(i);
                        }
                    }
                    else
                    {
                        // A short segment beside long enough neighbours is labelled in place,
                        // alternating flipped text, and marks itself static for the next segment.
                        if (b_type1)
                        {
                            _AddWallOutSize(p1, p2, magin);
                            b_type1 = false;
                        }
                        else
                        {
                            _AddWallOutSize(p1, p2, magin, true);
                            b_type1 = true;
                        }
                        b_static1 = true;
                    }
                }
            }
            // Queued short segments get a callout beside their midpoint, offset by 0.1 and 0.3 of
            // addmagin. The offset points outward: +y for up, -y for down, -x for left and +x for
            // right.
            if (ttt.Count != 0)
            {
                float mmm = addmagin * 0.1f;
                float mmm2 = addmagin*0.3f;
                List<List<Vector2>> lineslabels = new List<List<Vector2>>();
                List<Vector2> labels = new List<Vector2>();
                for (int i = 0; i < ttt.Count; i++)
                {
                    var p1 = arr[ttt[i]];
                    var p2 = arr[ttt[i] + 1];
                    var p = (p1 + p2) * 0.5f;
                    Vector2 sss = Vector2.zero;
                    if (type == 0)
                    {
                        sss = p + new Vector2(mmm, mmm2);
                    }
                    else if (type == 1)
                    {
                        sss = p + new Vector2(mmm, -mmm2);
                    }
                    else if (type == 2)
                    {
                        sss = p + new Vector2(-mmm2, mmm);
                    }
                    else
                    {
                        sss = p + new Vector2(mmm2, mmm);
                    }
                    labels.Add(sss);
                    lineslabels.Add(new List<Vector2> { p1, p2, sss});
                }
                // Callouts on one side are staggered so that each sits at least lable_w past the
                // one before in the side's walk direction.
                float? up = null;
                float? down = null;
                float? left = null;
                float? right = null;
                for (int i = 0; i < lineslabels.Count; i++)
                {
                    if (lineslabels[i].Count == 3)
                    {
                        var sp = lineslabels[i][0];
                        var ep = lineslabels[i][1];
                        var pl = lineslabels[i][2];
                        if (type == 0)
                        {
                            if (!up.HasValue)
                            {
                                up = pl.x;
                            }
                            else
                            {
                                // Example with lable_w 220: the first callout is at x 1000 and the
                                // next wants 1100, so it is pushed to 1220, and the one after that
                                // must then be at least 1440.
                                float min = up.Value + lable_w;
                                if (min > pl.x)
                                {
                                    pl = new Vector2(min, pl.y);
                                    up = min;
                                }
                                else
                                {
                                    up = pl.x;
                                }
                            }
                        }
                        else if (type == 1)
                        {
                            if (!down.HasValue)
                            {
                                down = pl.x;
                            }
                            else
                            {
                                // The down side runs right to left, so here the minimum moves to
                                // smaller x. The right side below does the same in y.
                                float min = down.Value - lable_w;
                                if (min < pl.x)
                                {
                                    pl = new Vector2(min, pl.y);
                                    down = min;
                                }
                                else
                                {
                                    down = pl.x;
                                }
                            }
                        }
                        else if (type == 2)
                        {
                            if (!left.HasValue)
                            {
                                left = pl.y;
                            }
                            else
                            {
                                float min = left.Value + lable_w;
                                if (min > pl.y)
                                {
                                    pl = new Vector2(pl.x, min);
                                    left = min;
                                }
                                else
                                {
                                    left = pl.y;
                                }
                            }
                        }
                        else
                        {
                            if (!right.HasValue)
                            {
                                right = pl.y;
                            }
                            else
                            {
                                float min = right.Value - lable_w;
                                if (min < pl.y)
                                {
                                    pl = new Vector2(pl.x, min);
                                    right = min;
                                }
                                else
                                {
                                    right = pl.y;
                                }
                            }
                        }
                        // The staggered point is passed as both callout positions.
                        _AddWallOutSizeLead(sp, ep, magin, type, pl, pl);
                    }
                }
            }
        }
        // The key is recorded only once the side is done. A true result tells the caller that this
        // side got new labels and its margin must grow.
        lables_key_list.Add(lttt1);
        return true;
    }
    /// <summary>
    /// Records a segment under both directions, for example "x_0_1201" and "x_1201_0" for x values
    /// 0.4 and 1200.6. It returns false when either form is already present, so a span is labelled
    /// only once whichever way it is walked. With a null list it always returns true.
    /// </summary>
    private bool AddLabelKey(Vector2 p1, Vector2 p2, int type, ref List<string> lables_key_singe)
    {
        if (lables_key_singe != null)
        {
            string lttt = "";
            if (type == 0 || type == 1)
            {
                lttt += "x_" + Mathf.RoundToInt(p1.x).ToString() + "_" + Mathf.RoundToInt(p2.x).ToString();
            }
            else
            {
                lttt += "y_" + Mathf.RoundToInt(p1.y).ToString() + "_" + Mathf.RoundToInt(p2.y).ToString();
            }
            string lttt2 = "";
            if (type == 0 || type == 1)
            {
                lttt2 += "x_" + Mathf.RoundToInt(p2.x).ToString() + "_" + Mathf.RoundToInt(p1.x).ToString();
            }
            else
            {
                lttt2 += "y_" + Mathf.RoundToInt(p2.y).ToString() + "_" + Mathf.RoundToInt(p1.y).ToString();
            }
            bool b_at = lables_key_singe.Contains(lttt);
            bool b_at2 = lables_key_singe.Contains(lttt2);
            if (b_at || b_at2)
            {
                return false;
            }
            else
            {
                if (!lables_key_singe.Contains(lttt))
                {
                    lables_key_singe.Add(lttt);
                }
                if (!lables_key_singe.Contains(lttt2))
                {
                    lables_key_singe.Add(lttt2);
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Adds one plain outside label unless the same rounded span was labelled already.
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
    /// <summary>
    /// Splits the points into four sides and labels each with its own margin and side key list. All
    /// four share Keys_in for per-segment checks. The flags report which sides got new labels.
    /// </summary>
    private void LablesListUpDownLeftRight(List<Vector2> list, int magin_up, int magin_down, int magin_left, int magin_right, int addmagin, float lable_w, List<string> lables_key_up, List<string> lables_key_down, List<string> lables_key_left, List<string> lables_key_right, ref bool bup, ref bool bdown, ref bool bleft, ref bool bright, ref List<string> Keys_in)
    {
        if (list == null)
        {
            return;
        }
        List<Vector2> left = new List<Vector2>();
        List<Vector2> right = new List<Vector2>();
        List<Vector2> up = new List<Vector2>();
        List<Vector2> down = new List<Vector2>();
        GetUpDownLeftRightList(list, out left, out right, out up, out down);
        bleft = LabelsList(left, 2, magin_left, addmagin, lable_w, ref lables_key_left, ref Keys_in);
        bright = LabelsList(right, 3, magin_right, addmagin, lable_w, ref lables_key_right, ref Keys_in);
        bup = LabelsList(up, 0, magin_up, addmagin, lable_w, ref lables_key_up, ref Keys_in);
        bdown = LabelsList(down, 1, magin_down, addmagin, lable_w, ref lables_key_down, ref Keys_in);
    }
    /// <summary>
    /// Nearest crossing along a ray 100000 long from p. Open paths test Count-1 edges and closed
    /// ones wrap. Hits closer than 1 are skipped, so the edge the ray starts on is never returned.
    /// </summary>
    private Vector2? GetInter(Vector2 p, Vector2 dir, Dictionary<List<Vector2>, bool> dic)
    {
        Vector2 start = p;
        Vector2 end = start + dir.normalized * 100000;
        Vector2? re = null;
        if (dic == null)
        {
            return re;
        }
        float mindis = float.MaxValue;
        foreach (var kp in dic)
        {
            var paths = kp.Key;
            var b_close = kp.Value;
            if (paths != null)
            {
                int last = 1;
                if (b_close)
                {
                    last = 0;
                }
                for (int i = 0; i < paths.Count - last; i++)
                {
                    Vector2 p1 = (paths[i]);
                    Vector2 p2 = (paths[(i + 1) % paths.Count]);
                    Vector2 ip = Vector2.zero;
                    if (GeometryHelper.CheckStraightIntersect(start, end, p1, p2, ref ip))
                    {
                        // The straight-line intersection counts only when it lies on the ray
                        // segment itself, within a tolerance of 1.
                        if (!GeometryHelper.CheckAtSegment(start, end, ip, 1))
                        {
                            continue;
                        }
                        float d = Vector2.Distance(start, ip);
                        if (d < 1)
                        {
                            continue;
                        }
                        if (d < mindis)
                        {
                            mindis = d;
                            re = ip;
                        }
                    }
                }
            }
        }
        return re;
    }
    /// <summary>
    /// Runs the per-area labelling for every area in every child group.
    /// </summary>
    private void LableIn(List<List<SpellPlateAreaMng>> ms, List<Vector2> point_holes, List<Vector2> point_pxs, SpellPlateMng kit, int magin, float lable_w, ref List<string> Keys_in)
    {
        if (ms == null)
        {
            return;
        }
        for (int i = 0; i < ms.Count; i++)
        {
            if (ms[i] == null)
            {
                continue;
            }
            for (int j = 0; j < ms[i].Count; j++)
            {
                LableIn(ms[i][j], point_holes, point_pxs, kit, magin, lable_w, ref Keys_in);
            }
        }
    }
    /// <summary>
    /// Labels distances inside one area, then recurses into its child groups. A leaf area other
    /// than the plate root has the spacing between its own line paths labelled. Otherwise each
    /// child group's bounding rectangle is measured outward to the nearest rectangle, area boundary
    /// or line path.
    /// </summary>
    private void LableIn(SpellPlateAreaMng target, List<Vector2> point_holes, List<Vector2> point_pxs, SpellPlateMng kit, int magin, float lable_w, ref List<string> Keys_in)
    {
        if (target == null || target.infobase == null || target.infobase.template_outs == null)
        {
            return;
        }
        var target_olist = target.infobase.template_outs;
        var bounds = target_olist;
        float minx = GeometryHelper.GetMinX(bounds);
        float maxx = GeometryHelper.GetMaxX(bounds);
        float miny = GeometryHelper.GetMinY(bounds);
        float maxy = GeometryHelper.GetMaxY(bounds);
        int offsetmagin4 = 0;
        int offsetmagin = 0;
        List<List<SpellPlateAreaMng>> list4 = GetMeshPlaneChilds(target);
        // Leaf areas stop the recursion here. The root with no children gets no inner labels.
        if (list4.Count == 0)
        {
            if (target != kit.root)
            {
                List<List<Vector2>> paths = new List<List<Vector2>>();
                GetLinePathMeshInfo(target, ref paths);
                var ind = new Dictionary<List<Vector2>, bool>();
                for (int i = 0; i < paths.Count; i++)
                {
                    if (paths[i] == null)
                    {
                        continue;
                    }
                    ind.Add(paths[i], false);
                }
                LableIn(ind, magin, ref Keys_in);
            }
            return;
        }
        var paths2 = new Dictionary<List<Vector2>, bool>();


        // Each child group becomes a closed rectangle bounding the outline points of its line cuts
        // and its template outlines.
        for (int i = 0; i < list4.Count; i++)
        {
            if (list4[i] == null)
            {
                continue;
            }
            var list3 = GetBoundsPoint(list4[i], kit);
            float aminx = GeometryHelper.GetMinX(list3);
            float amaxx = GeometryHelper.GetMaxX(list3);
            float aminy = GeometryHelper.GetMinY(list3);
            float amaxy = GeometryHelper.GetMaxY(list3);
            Vector2 p1 = new Vector2(aminx, aminy);
            Vector2 p2 = new Vector2(aminx, amaxy);
            Vector2 p3 = new Vector2(amaxx, amaxy);
            Vector2 p4 = new Vector2(amaxx, aminy);
            paths2.Add(new List<Vector2> { p1, p2, p3, p4 }, true);
        }
        // mms is taken before the area bounds and line paths are added, so rays start only from
        // child rectangles but can hit any of the paths.
        var mms = paths2.Keys.ToList();
        Vector2 s1 = new Vector2(minx, miny);
        Vector2 s2 = new Vector2(minx, maxy);
        Vector2 s3 = new Vector2(maxx, maxy);
        Vector2 s4 = new Vector2(maxx, miny);
        paths2.Add(new List<Vector2> { s1, s2, s3, s4 }, true);
        var list5 = new List<List<Vector2>>();
        GetLinePathMeshInfo(target, ref list5);
        for (int i = 0; i < list5.Count; i++)
        {
            if (list5[i] == null)
            {
                continue;
            }
            paths2.Add(list5[i], false);
        }
        // Rectangles come as (minx,miny), (minx,maxy), (maxx,maxy), (maxx,miny). cd is the left
        // edge midpoint and casts left, de is the top and casts up, ef is the right and casts
        // right, and fc is the bottom and casts down.
        for (int i = 0; i < mms.Count; i++)
        {
            if (mms[i] == null || mms[i].Count != 4)
            {
                continue;
            }
            var c = mms[i][0];
            var d = mms[i][1];
            var e = mms[i][2];
            var f = mms[i][3];
            var cd = (c + d) * 0.5f;
            var de = (d + e) * 0.5f;
            var ef = (e + f) * 0.5f;
            var fc = (f + c) * 0.5f;
            var tt = GetInter(cd, Vector2.left, paths2);
            var tt2 = GetInter(de, Vector2.up, paths2);
            var tt3 = GetInter(ef, Vector2.right, paths2);
            var tt4 = GetInter(fc, Vector2.down, paths2);
            // Horizontal gaps use type 0, keyed on x, and vertical gaps use type 3, keyed on y.
            // Both are deduplicated through Keys_in.
            if (tt != null)
            {
                LableSinge(tt.Value, cd, 0, offsetmagin, ref Keys_in);
            }
            if (tt3 != null)
            {
                LableSinge(ef, tt3.Value, 0, offsetmagin, ref Keys_in);
            }
            if (tt2 != null)
            {
                LableSinge(tt2.Value, de, 3, offsetmagin4, ref Keys_in);
            }
            if (tt4 != null)
            {
                LableSinge(tt4.Value, fc, 3, offsetmagin4, ref Keys_in);
            }
        }
        LableIn(list4, point_holes, point_pxs, kit, magin, lable_w, ref Keys_in);

    }
    /// <summary>
    /// True when the rounded end points share an x or a y, meaning the segment is horizontal or
    /// vertical to the nearest unit.
    /// </summary>
    private static bool CheckHV(Vector2 p1, Vector2 p2)
    {
        return Mathf.RoundToInt(p1.x) == Mathf.RoundToInt(p2.x) || Mathf.RoundToInt(p1.y) == Mathf.RoundToInt(p2.y);
    }
    /// <summary>
    /// Adds each horizontal or vertical edge of a path, at least 1 long, as an open two-point path.
    /// A further path built from the path's rounded bounding box is then added. Diagonal edges are
    /// not added.
    /// </summary>
    private static void PathsToHVPaths(List<Vector2> path, ref Dictionary<List<Vector2>, bool> dic)
    {
        if (path != null && path.Count >= 2)
        {
            for (int i = 0; i < path.Count - 1; i++)
            {
                var p1 = path[i];
                var p2 = path[i + 1];
                if (GeometryHelper.CheckEqual(p1, p2, 1))
                {
                    continue;
                }
                if (!CheckHV(p1, p2))
                {
                    continue;
                }
                dic.Add(new List<Vector2> { p1, p2 }, false);
            }
            {
                var minx = Mathf.RoundToInt(GeometryHelper.GetMinX(path));
                var maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(path));
                var miny = Mathf.RoundToInt(GeometryHelper.GetMinY(path));
                var maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(path));
                bool b_same_x = minx == maxx;
                bool b_same_y = miny == maxy;
                bool b_hv = false;
                var t = new List<Vector2>();
                if (!b_same_x && !b_same_y)
                {
                    t.Add(new Vector2(minx, miny));
                    t.Add(new Vector2(minx, maxy));
                    t.Add(new Vector2(maxx, maxy));
                    t.Add(new Vector2(maxx, miny));
                    b_hv = true;
                }
                if (!b_same_x)
                {
                    t.Add(new Vector2(minx, miny));
                    t.Add(new Vector2(maxx, miny));
                    b_hv = false;
                }
                if (!b_same_y)
                {
                    t.Add(new Vector2(minx, miny));
                    t.Add(new Vector2(minx, maxy));
                    b_hv = false;
                }
                if (t.Count >= 2)
                {
                    dic.Add(t, b_hv);
                }
            }
        }
    }
    /// <summary>
    /// Gathers axis-aligned pieces of every line: the centre line itself when it has no outlines (a
    /// null value), otherwise each of its outlines. The plate's outer outline is added too, and
    /// then every piece is measured against all the others.
    /// </summary>
    private void LableIn(Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol, List<Vector2> root_out, int magin, ref List<string> Keys_in)
    {
        Dictionary<List<Vector2>, bool> paths = new Dictionary<List<Vector2>, bool>();
        if (dic_centerline_outpol != null)
        {
            foreach (var kp in dic_centerline_outpol)
            {
                if (kp.Value == null)
                {
                    PathsToHVPaths(kp.Key, ref paths);
                }
                else if (kp.Value != null)
                {
                    for (int i = 0; i < kp.Value.Count; i++)
                    {
                        PathsToHVPaths(kp.Value[i], ref paths);
                    }
                }
            }
        }
        PathsToHVPaths(root_out, ref paths);
        LableIn(paths, magin, ref Keys_in);
    }
    /// <summary>
    /// Measures from each edge of each path. Open paths use Count-1 edges and closed ones wrap to
    /// the first point.
    /// </summary>
    private void LableIn(Dictionary<List<Vector2>, bool> dic, int magin, ref List<string> Keys_in)
    {
        if (dic == null)
        {
            return;
        }
        foreach (var kp in dic)
        {
            var paths = kp.Key;
            var b_close = kp.Value;
            if (paths != null && paths.Count >= 2)
            {
                int last = 1;
                if (b_close)
                {
                    last = 0;
                }
                for (int i = 0; i < paths.Count - last; i++)
                {
                    Vector2 p1 = (paths[i]);
                    Vector2 p2 = (paths[(i + 1) % paths.Count]);
                    LableIn(paths, p1, p2, dic, magin, ref Keys_in);
                }
            }
        }
    }
    /// <summary>
    /// Measures perpendicular from an edge's midpoint in both directions to the nearest crossing
    /// edge and adds one label per side found. The dimension is placed magin in from the edge's
    /// lower or left end instead of at the midpoint.
    /// </summary>
    private void LableIn(List<Vector2> belong, Vector2 p1, Vector2 p2, Dictionary<List<Vector2>, bool> dic, int magin, ref List<string> Keys_in)
    {
        if (GeometryHelper.CheckEqual(p1, p2, 1))
        {
            return;
        }
        Vector2 middle = (p1 + p2) * 0.5f;
        Vector2 dir = GeometryHelper.Rotate(p2 - p1, 90);
        // b is true for a vertical edge, which gives horizontal distances of type 0 placed at y =
        // miny + magin. A horizontal edge gives vertical distances of type 3 at x = minx + magin.
        bool b = Mathf.RoundToInt(p1.x) == Mathf.RoundToInt(p2.x);
        bool b_at_belon1 = false;
        bool b_at_belon2 = false;
        var inter_up = GetInter1(belong, middle, dir, dic, out b_at_belon1, b);
        var inter_down = GetInter1(belong, middle, -dir, dic, out b_at_belon2, b);
        b_at_belon1 = true;
        b_at_belon2 = true;
        if (b)
        {
            float miny = Mathf.Min(p1.y, p2.y);
            if (inter_up != null)
            {
                var mm1 = middle;
                var mm2 = inter_up.Value;
                if (b_at_belon1)
                {
                    mm1 = new Vector2(middle.x, miny + magin);
                    mm2 = new Vector2(inter_up.Value.x, miny + magin);
                }
                LableSinge(mm1, mm2, 0, 0, ref Keys_in);
            }
            if (inter_down != null)
            {
                var mm1 = middle;
                var mm2 = inter_down.Value;
                if (b_at_belon1)
                {
                    mm1 = new Vector2(middle.x, miny + magin);
                    mm2 = new Vector2(inter_down.Value.x, miny + magin);
                }
                LableSinge(mm1, mm2, 0, 0, ref Keys_in);
            }
        }
        else
        {
            float minx = Mathf.Min(p1.x, p2.x);
            if (inter_up != null)
            {
                var mm1 = middle;
                var mm2 = inter_up.Value;
                if (b_at_belon1)
                {
                    mm1 = new Vector2(minx + magin, middle.y);
                    mm2 = new Vector2(minx + magin, inter_up.Value.y);
                }
                LableSinge(mm1, mm2, 3, 0, ref Keys_in);
            }
            if (inter_down != null)
            {
                var mm1 = middle;
                var mm2 = inter_down.Value;
                if (b_at_belon1)
                {
                    mm1 = new Vector2(minx + magin, middle.y);
                    mm2 = new Vector2(minx + magin, inter_down.Value.y);
                }
                LableSinge(mm1, mm2, 3, 0, ref Keys_in);
            }
        }
    }
    /// <summary>
    /// Nearest crossing along the ray, with one extra filter on the crossed edge. b_atbelong
    /// reports whether the winning edge belongs to the same path as the source edge.
    /// </summary>
    private Vector2? GetInter1(List<Vector2> belong, Vector2 p, Vector2 dir, Dictionary<List<Vector2>, bool> dic, out bool b_atbelong, bool bx)
    {
        Vector2 start = p;
        Vector2 end = start + dir.normalized * 100000;
        Vector2? re = null;
        b_atbelong = false;
        if (dic == null)
        {
            return re;
        }
        float mindis = float.MaxValue;
        float mind1 = float.MinValue;
        float mind2 = float.MaxValue;
        float mind3 = float.MinValue;
        if (bx)
        {
            mindis = Mathf.Min(start.y, end.y);
            mind1 = Mathf.Max(start.y, end.y);
        }
        else
        {
            mindis = Mathf.Min(start.x, end.x);
            mind1 = Mathf.Max(start.x, end.x);
        }
        float tettt = float.MaxValue;
        foreach (var kp in dic)
        {
            var paths = kp.Key;
            var b_close = kp.Value;
            if (paths != null)
            {
                int last = 1;
                if (b_close)
                {
                    last = 0;
                }
                for (int i = 0; i < paths.Count - last; i++)
                {
                    Vector2 p1 = (paths[i]);
                    Vector2 p2 = (paths[(i + 1) % paths.Count]);
                    Vector2 ip = Vector2.zero;
                    if (GeometryHelper.CheckStraightIntersect(start, end, p1, p2, ref ip))
                    {
                        if (!GeometryHelper.CheckAtSegment(start, end, ip, 1))
                        {
                            continue;
                        }
                        if (bx)
                        {
                            mind2 = Mathf.Min(p1.y, p2.y);
                            mind3 = Mathf.Max(p1.y, p2.y);
                        }
                        else
                        {
                            mind2 = Mathf.Min(p1.x, p2.x);
                            mind3 = Mathf.Max(p1.x, p2.x);
                        }
                        // Keeps a hit only when the crossed edge's extent overlaps the ray's
                        // extent on the source edge's axis (y for a vertical source edge, x
                        // otherwise), tested with strict comparisons. An edge that only meets the
                        // ray's extent at an end value is dropped.
                        if (!(mind2 > mindis && mind2 < mind1 || mind3 > mindis && mind3 < mind1 || mindis > mind2 && mindis < mind3 || mind1 > mind2 && mind1 < mind3))
                        {
                            continue;
                        }
                        float d = Vector2.Distance(start, ip);
                        if (d < 1)
                        {
                            continue;
                        }
                        if (d < tettt)
                        {
                            tettt = d;
                            re = ip;
                            b_atbelong = kp.Key == belong;
                        }
                    }
                }
            }
        }
        return re;
    }
    /// <summary>
    /// Arranges the product callouts above the plate. They are grouped into columns, and each
    /// column is stacked upward from the top margin. lable_lead_up_magin is then set to the tallest
    /// stack plus 2% of the plate size.
    /// </summary>
    private void CheckLeadProduct()
    {
        SpellPlateMng kit = conmng.mng;
        if (kit == null)
        {
            return;
        }
        SpellPlateInfo info = kit.info;
        if (info == null)
        {
            return;
        }
        float bound_minx = GeometryHelper.GetMinX(info.template_list2);
        float bound_maxx = GeometryHelper.GetMaxX(info.template_list2);
        float bound_miny = GeometryHelper.GetMinY(info.template_list2);
        float bound_maxy = GeometryHelper.GetMaxY(info.template_list2);
        float maxv = Mathf.Max(bound_maxx - bound_minx, bound_maxy - bound_miny);
        //排列
        List<List<UILableLeadText>> lines = new List<List<UILableLeadText>>();
        for (int i = 0; i < text_product_lead.Count; i++)
        {
            var ui = text_product_lead[i];
            if (ui == null)
            {
                continue;
            }
            // A label joins the last column unless its point lies right of that column's furthest
            // right edge (point x plus width), in which case it starts a new column. The result
            // depends on the order of text_product_lead.
            var p = ui.GetPoint();
            if (lines.Count == 0)
            {
                lines.Add(new List<UILableLeadText> { ui });
                continue;
            }
            else
            {
                float v = float.MinValue;
                var ll = lines[lines.Count - 1];
                for (int j = 0; j < ll.Count; j++)
                {
                    var pp = ll[j].GetPoint();
                    var pp11 = ll[j].GetSizeDelta(con);
                    float v1 = pp.x + pp11.x;
                    if (v < v1)
                    {
                        v = v1;
                    }
                }
                if (v < p.x)
                {
                    lines.Add(new List<UILableLeadText> { ui });
                }
                else
                {
                    ll.Add(ui);
                }
            }
        }
        // The stacks start at the top of the plate plus lable_out_up_magin, the margin left by the
        // outside dimensions.
        float magin_lead = maxv * 0.02f;
        float ppp_temp = bound_maxy + lable_out_up_magin;
        float magintop = 0;
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null || lines[i].Count == 0)
            {
                continue;
            }
            float ppp1 = 0;
            // Stacking example with heights 30, 40 and 50: ppp1 starts at 90, the sum from the
            // second label on. The labels land at base+90, base+60 and base+20, each one lowered
            // by its own height.
            for (int j = 1; j < lines[i].Count; j++)
            {
                if (lines[i][j] == null)
                {
                    continue;
                }
                var sp = lines[i][j].GetSizeDelta(con);
                ppp1 += sp.y;
            }
            if (magintop < ppp1)
            {
                magintop = ppp1;
            }
            for (int j = 0; j < lines[i].Count; j++)
            {
                if (lines[i][j] == null)
                {
                    continue;
                }
                var pd = lines[i][j].GetPoint();
                var ss = lines[i][j].GetSizeDelta(con);
                lines[i][j].SetData(new Vector2(pd.x, ppp_temp + ppp1), new Vector2(pd.x + ss.x, ppp_temp + ppp1));
                ppp1 -= ss.y;
            }
        }
        lable_lead_up_magin = magintop + magin_lead;
    }
    /// <summary>
    /// Maps each distinct product description to one anchor point. The first component with a given
    /// text keeps the key, so identical products share one callout.
    /// </summary>
    private Dictionary<string, Vector2> GetProductDic()
    {
        Dictionary<string, Vector2> dic = new Dictionary<string, Vector2>();
        if (conmng == null)
        {
            return dic;
        }
        if (conmng.mng == null)
        {
            return dic;
        }
        SpellPlateLineCutGTMng[] lines = conmng.mng.gameObject.GetComponentsInChildren<SpellPlateLineCutGTMng>();
        SpellPlateAreaMng[] ares = conmng.mng.gameObject.GetComponentsInChildren<SpellPlateAreaMng>();
        for (int i = 0; i < lines.Length; i++)
        {
            var item = lines[i];
            if (item == null)
            {
                continue;
            }
            // Line cuts are skipped when they have no paths, a zero profile size or data type 0.
            if (item.singe_paths == null || item.profile == null || item.profile.GetX() == 0 || item.profile.GetY() == 0 || item.data == null || item.data.type == 0)
            {
                continue;
            }
            string key = GetInfo(item);
            if (key == string.Empty)
            {
                continue;
            }
            if (dic.ContainsKey(key))
            {
                continue;
            }
            // The anchor is the midpoint of the first two points of the first converted path.
            var paths = conmng.mng.Vector3ToVector2(item.singe_paths);
            if (paths == null || paths.Count == 0 || paths[0] == null || paths[0].Count < 2)
            {
                continue;
            }
            var path = paths[0];
            Vector2 sp = path[0];
            Vector2 ep = path[1];
            dic.Add(key, (sp + ep) * 0.5f);
        }
        for (int i = 0; i < ares.Length; i++)
        {
            var item = ares[i];
            if (item == null)
            {
                continue;
            }
            string key = GetInfo(item);
            if (key == string.Empty)
            {
                continue;
            }
            if (dic.ContainsKey(key))
            {
                continue;
            }
            // Areas without a label centre get no callout.
            if (!item.lable_center.HasValue)
            {
                continue;
            }
            dic.Add(key, item.lable_center.Value);
        }
        return dic;
    }
    /// <summary>
    /// Text for a line cut: a fixed marker text when it has custom light, otherwise the product
    /// name followed by a space. The profile size X*Y is then appended after a fixed prefix.
    /// </summary>
    private string GetInfo(SpellPlateLineCutGTMng target)
    {
        if (target == null)
        {
            return "";
        }
        string str = "";
        if (target.CheckHaveCustomLight())
        {
            str += "发光";
        }
        else
        {
            var productid = target.GetProductTextureID();
            if (productid.HasValue)
            {
                BelraDor.BasicComponent comp = SceneInterfaceFunHelper.GetBasicComponent(productid.Value);
                if (comp != null)
                {
                    str = str + comp.name + " ";
                }
            }
        }
        if (target.profile != null)
        {
            str = str + "尺寸:" + target.profile.GetX() + "*" + target.profile.GetY();
        }
        return str;
    }
    /// <summary>
    /// Text for an area: empty for areas of 0.005 or less, which drops them from GetProductDic.
    /// Otherwise it is the light marker or the product name, with no size.
    /// </summary>
    private string GetInfo(SpellPlateAreaMng target)
    {
        if (target == null)
        {
            return "";
        }
        string str = "";
        if (target.GetArea() <= 0.005f)
        {
            return str;
        }
        if (target.CheckHaveCustomLight())
        {
            str += "发光";
        }
        else
        {
            var productid = target.GetProductTextureID();
            if (productid.HasValue)
            {
                BelraDor.BasicComponent comp = SceneInterfaceFunHelper.GetBasicComponent(productid.Value);
                if (comp != null)
                {
                    str += comp.name;
                }
            }
        }
        return str;
    }
    /// <summary>
    /// For an open line cut: with no line-cut child components, the centre path is stored with a
    /// null value, meaning no outlines. Otherwise each child's outlines are gathered by the GT
    /// overload.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateMng kit, SpellPlateLineOpenMng item, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol)
    {
        if (kit == null || kit.info == null || item == null || item.infobase == null || item.infobase.template_line_base == null)
        {
            return;
        }
        List<Vector2> paths = item.infobase.template_line_base.GetPaths();
        if (paths == null || paths.Count < 2)
        {
            return;
        }
        Transform tt = item.transform;
        if (tt == null)
        {
            return;
        }
        List<SpellPlateLineCutGTMng> list = new List<SpellPlateLineCutGTMng>();
        for (int i = 0; i < tt.childCount; i++)
        {
            Transform item_child = tt.GetChild(i);
            if (item_child == null)
            {
                continue;
            }
            SpellPlateLineCutGTMng mng = item_child.GetComponent<SpellPlateLineCutGTMng>();
            if (mng == null)
            {
                continue;
            }
            list.Add(mng);
        }
        if (list.Count == 0)
        {
            // The same list instance must be added only once, since Dictionary.Add throws on a
            // repeated key.
            dic_centerline_outpol.Add(paths, null);
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            SpellPlateLineCutGTMng item_target = list[i];
            if (item_target == null)
            {
                continue;
            }
            GetLinePathMeshInfo(kit, item_target, ref at_root_path_interline, ref dic_centerline_outpol);
        }
    }
    /// <summary>
    /// Closed-area version of the same gathering, using the template line base of the area's line
    /// info.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateMng kit, SpellPlateAreaCloseMng item, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol)
    {
        if (kit == null || kit.info == null || item == null || item.infobase == null || item.info.lineinfo == null || item.info.lineinfo.template_line_base == null)
        {
            return;
        }
        List<Vector2> paths = item.info.lineinfo.template_line_base.GetPaths();
        if (paths == null || paths.Count < 2)
        {
            return;
        }
        Transform tt = item.transform;
        if (tt == null)
        {
            return;
        }
        List<SpellPlateLineCutGTMng> list = new List<SpellPlateLineCutGTMng>();
        for (int i = 0; i < tt.childCount; i++)
        {
            Transform item_child = tt.GetChild(i);
            if (item_child == null)
            {
                continue;
            }
            SpellPlateLineCutGTMng mng = item_child.GetComponent<SpellPlateLineCutGTMng>();
            if (mng == null)
            {
                continue;
            }
            list.Add(mng);
        }
        if (list.Count == 0)
        {
            dic_centerline_outpol.Add(paths, null);
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            SpellPlateLineCutGTMng item_target = list[i];
            if (item_target == null)
            {
                continue;
            }
            GetLinePathMeshInfo(kit, item_target, ref at_root_path_interline, ref dic_centerline_outpol);
        }
    }
    /// <summary>
    /// Copies each centre line's outlines into the result. When there are exactly two outlines,
    /// each end of the centre line that sits on the plate's outer outline has both outline ends
    /// moved to where they cross that outer edge, and the crossing pair is recorded in
    /// at_root_path_interline.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateMng kit, SpellPlateLineCutGTMng item, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol)
    {
        if (kit == null || item == null || item.dic_centerline_outpol == null)
        {
            return;
        }
        foreach (var kk in item.dic_centerline_outpol)
        {
            if (kk.Key == null || kk.Value == null || kk.Key.Count < 2)
            {
                continue;
            }
            Vector2 p_s = kk.Key[0];
            Vector2 p_e = kk.Key[kk.Key.Count - 1];
            if (kk.Value.Count == 2)
            {
                Vector2 stp1 = Vector2.zero;
                Vector2 endp1 = Vector2.zero;
                var itempppp1 = kk.Value[0];
                var itempppp2 = kk.Value[1];
                var listout1 = new List<Vector2>();
                var listout2 = new List<Vector2>();
                listout1.AddRange(itempppp1);
                listout2.AddRange(itempppp2);
                // When the start point is on the outer outline, the call fills stp1 and endp1, and
                // both outlines are intersected with the straight line through them.
                if (kit.info.CheckIsAtRootOut(p_s, ref stp1, ref endp1))
                {
                    Vector2 pds1 = Vector2.zero;
                    Vector2 pds2 = Vector2.zero;
                    var ppp1 = listout1[0];
                    var ppp1n = listout1[1];
                    var pppn2 = listout2[0];
                    var pppn2n2 = listout2[1];
                    bool b1 = GeometryHelper.CheckStraightIntersect(stp1, endp1, ppp1, ppp1n, ref pds1);
                    bool b2 = GeometryHelper.CheckStraightIntersect(stp1, endp1, pppn2, pppn2n2, ref pds2);
                    if (b1 && b2)
                    {
                        at_root_path_interline.Add(new List<Vector2> { pds1, pds2 });
                        listout1[0] = pds1;
                        listout2[0] = pds2;
                    }
                }
                // The same adjustment at the far end uses the last two points of each outline.
                if (kit.info.CheckIsAtRootOut(p_e, ref stp1, ref endp1))
                {
                    Vector2 pds1 = Vector2.zero;
                    Vector2 pds2 = Vector2.zero;
                    var ppp1 = listout1[listout1.Count - 1];
                    var ppp1n = listout1[listout1.Count - 2];
                    var pppn2 = listout2[listout2.Count - 1];
                    var pppn2n2 = listout2[listout2.Count - 2];
                    bool b1 = GeometryHelper.CheckStraightIntersect(stp1, endp1, ppp1, ppp1n, ref pds1);
                    bool b2 = GeometryHelper.CheckStraightIntersect(stp1, endp1, pppn2, pppn2n2, ref pds2);
                    if (b1 && b2)
                    {
                        at_root_path_interline.Add(new List<Vector2> { pds1, pds2 });
                        listout1[listout1.Count - 1] = pds1;
                        listout2[listout2.Count - 1] = pds2;
                    }
                }
                dic_centerline_outpol.Add(kk.Key, new List<List<Vector2>> { listout1, listout2 });
            }
            else
            {
                dic_centerline_outpol.Add(kk.Key, kk.Value);
            }
        }
    }
    /// <summary>
    /// Walks every open line cut and every closed area of the plate, filling the centre-line map
    /// and the crossing pairs used for the outside dimensions.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateMng kit, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol)
    {
        if (kit == null)
        {
            return;
        }
        if (kit.ls_open_cut != null)
        {
            for (int i = 0; i < kit.ls_open_cut.Count; i++)
            {
                SpellPlateLineCutOpenMng item = kit.ls_open_cut[i];
                if (item == null)
                {
                    continue;
                }
                GetLinePathMeshInfo(kit, item, ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }
        if (kit.as_close_cut != null)
        {
            for (int i = 0; i < kit.as_close_cut.Count; i++)
            {
                SpellPlateAreaCloseMng item = kit.as_close_cut[i];
                if (item == null)
                {
                    continue;
                }
                GetLinePathMeshInfo(kit, item, ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }
    }

    /// <summary>
    /// Paths of a closed area for inner measuring: its template line when it has no line-cut
    /// children, otherwise all of their outlines. Areas flagged gt are skipped.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateAreaCloseMng target, ref List<List<Vector2>> paths)
    {
        if (target == null || target.gt || target.info == null || target.info.lineinfo == null || target.info.lineinfo.template_line == null)
        {
            return;
        }
        var paths1 = target.info.lineinfo.template_line.GetPaths();
        if (paths1 == null)
        {
            return;
        }
        Transform t = target.transform;
        if (t == null)
        {
            return;
        }
        var liens = new List<SpellPlateLineCutGTMng>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child == null)
            {
                continue;
            }
            SpellPlateLineCutGTMng item = child.GetComponent<SpellPlateLineCutGTMng>();
            if (item == null)
            {
                continue;
            }
            liens.Add(item);
        }
        if (liens.Count == 0)
        {
            paths.Add(paths1);
            return;
        }
        for (int i = 0; i < liens.Count; i++)
        {
            var item = liens[i];
            if (item == null || item.dic_centerline_outpol == null)
            {
                continue;
            }
            foreach (var kp in item.dic_centerline_outpol)
            {
                if (kp.Value == null)
                {
                    continue;
                }
                paths.AddRange(kp.Value);
            }
        }
    }
    /// <summary>
    /// Paths of an open area: the outlines of line-cut children under each open line cut whose ID
    /// the area contains. When no such children are found, it uses the area's own template outline.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateAreaOpenMng target, ref List<List<Vector2>> paths)
    {
        if (target == null || target.info == null)
        {
            return;
        }
        SpellPlateMng kit = target.belong;
        if (kit == null)
        {
            return;
        }
        var liens = new List<SpellPlateLineCutGTMng>();
        for (int i = 0; i < kit.ls_open_cut.Count; i++)
        {
            if (kit.ls_open_cut[i] == null || kit.ls_open_cut[i].info == null)
            {
                continue;
            }
            int line_id = kit.ls_open_cut[i].info.GetLineID();
            if (!target.CheckContainsLineID(line_id))
            {
                continue;
            }
            Transform t = kit.ls_open_cut[i].transform;
            if (t == null)
            {
                continue;
            }
            for (int j = 0; j < t.childCount; j++)
            {
                Transform child = t.GetChild(j);
                if (child == null)
                {
                    continue;
                }
                SpellPlateLineCutGTMng item = child.GetComponent<SpellPlateLineCutGTMng>();
                if (item == null)
                {
                    continue;
                }
                liens.Add(item);
            }
        }
        if (liens.Count == 0)
        {
            paths.Add(target.info.template_outs);
            return;
        }
        for (int i = 0; i < liens.Count; i++)
        {
            var item = liens[i];
            if (item == null || item.dic_centerline_outpol == null)
            {
                continue;
            }
            foreach (var kp in item.dic_centerline_outpol)
            {
                if (kp.Value == null)
                {
                    continue;
                }
                paths.AddRange(kp.Value);
            }
        }
    }
    /// <summary>
    /// Dispatches by runtime type. Other area types add nothing.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateAreaMng target, ref List<List<Vector2>> paths)
    {
        if (target == null)
        {
            return;
        }
        if (target is SpellPlateAreaCloseMng)
        {
            GetLinePathMeshInfo(target as SpellPlateAreaCloseMng, ref paths);
        }
        else if (target is SpellPlateAreaOpenMng)
        {
            GetLinePathMeshInfo(target as SpellPlateAreaOpenMng, ref paths);
        }
    }
    /// <summary>
    /// Casts a vertical ray 50000 long up from p and keeps the highest y among its crossings with
    /// the plate's outer outline.
    /// </summary>
    private float? GetInterHeight(Vector2 p)
    {
        SpellPlateMng kit = conmng.mng;
        if (kit == null)
        {
            return null;
        }
        SpellPlateInfo info = kit.info;
        if (info == null)
        {
            return null;
        }
        Vector2 start = p;
        Vector2 end = start + new Vector2(0, 50000);
        float? re = float.MinValue;

        for (int i = 0; i < info.template_list2.Count; i++)
        {
            Vector2 p1 = (info.template_list2[i]);
            Vector2 p2 = (info.template_list2[(i + 1) % info.template_list2.Count]);
            Vector2 ip = Vector2.zero;
            if (GeometryHelper.CheckSegmentIntersect(start, end, p1, p2, ref ip))
            {
                if (!GeometryHelper.CheckAtSegment(start, end, ip, 1))
                {
                    continue;
                }
                if (re == null)
                {
                    re = ip.y;
                }
                else
                {
                    if (ip.y > re.Value)
                    {
                        re = ip.y;
                    }
                }
            }
        }
        return re;
    }
    /// <summary>
    /// Builds the outside and inner dimensions and the product callouts once. If any outside label
    /// or callout already exists, it only re-stacks the callouts. Outline points are labelled
    /// first, the overall sizes next, further out, then inner distances, and last the product
    /// callouts.
    /// </summary>
    private void CheckOnOutSizeLabelsNew()
    {
        SpellPlateMng kit = conmng.mng;
        if (kit == null)
        {
            return;
        }
        SpellPlateInfo info = kit.info;
        if (info == null)
        {
            return;
        }
        float bound_minx = GeometryHelper.GetMinX(info.template_list2);
        float bound_maxx = GeometryHelper.GetMaxX(info.template_list2);
        float bound_miny = GeometryHelper.GetMinY(info.template_list2);
        float bound_maxy = GeometryHelper.GetMaxY(info.template_list2);
        float maxv = Mathf.Max(bound_maxx - bound_minx, bound_maxy - bound_miny);
        if (text_size_outs.Count != 0 || text_product_lead.Count != 0)
        {
            CheckLeadProduct();
            return;
        }
        // Example for a plate size of 10000: the first ring is offset 250, each extra ring adds
        // 450, and the label width is 220.
        int lable_out_offset4 = Mathf.RoundToInt(maxv * 0.025f);
        int lable_out_offset = Mathf.RoundToInt(maxv * 0.045f);
        float lable_width = maxv * 0.022f;
        int up = lable_out_offset4;
        int down = lable_out_offset4;
        int left = lable_out_offset4;
        int right = lable_out_offset4;
        List<List<Vector2>> at_root_path_interline = new List<List<Vector2>>();
        Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol = new Dictionary<List<Vector2>, List<List<Vector2>>>();
        // Fills the centre-line map and the crossing pairs that the outside and inner labels below
        // depend on.
        GetLinePathMeshInfo(kit, ref at_root_path_interline, ref dic_centerline_outpol);
        GetMeshPlaneChilds(kit.root);
        var root_out = info.template_list2;
        var holes = GetHolesPoints();
        var at_root_path = GetAtRootPoints(at_root_path_interline);
        List<string> Keys_up = new List<string>();
        List<string> Keys_down = new List<string>();
        List<string> Keys_left = new List<string>();
        List<string> Keys_right = new List<string>();
        List<string> Keys_in = new List<string>();
        bool bup = false;
        bool bdown = false;
        bool bleft = false;
        bool bright = false;
        // The first pass labels the outer outline points plus the crossing pairs and the line-cut
        // end points on the outline, so every break along the edge gets a dimension.
        var points = new List<Vector2>();
        points.AddRange(root_out);
        for (int i = 0; i < at_root_path_interline.Count; i++)
        {
            if (at_root_path_interline[i] == null)
            {
                continue;
            }
            points.AddRange(at_root_path_interline[i]);
        }
        points.AddRange(at_root_path);
        points.AddRange(holes);
        LablesListUpDownLeftRight(points, up, down, left, right, lable_out_offset, lable_width, Keys_up, Keys_down, Keys_left, Keys_right, ref bup, ref bdown, ref bleft, ref bright, ref Keys_in);
        // A side that received labels pushes its next ring out. For a plate size of 10000, up goes
        // from 250 to 700.
        if (bup)
        {
            up += lable_out_offset;
        }
        if (bdown)
        {
            down += lable_out_offset;
        }
        if (bleft)
        {
            left += lable_out_offset;
        }
        if (bright)
        {
            right += lable_out_offset;
        }
        // The second pass labels the overall width and height from the bounding box corners. A
        // side whose rounded key matches the first pass is skipped.
        points.Clear();
        points.Add(new Vector2(bound_minx, bound_miny));
        points.Add(new Vector2(bound_minx, bound_maxy));
        points.Add(new Vector2(bound_maxx, bound_maxy));
        points.Add(new Vector2(bound_maxx, bound_miny));
        LablesListUpDownLeftRight(points, up, down, left, right, lable_out_offset, lable_width, Keys_up, Keys_down, Keys_left, Keys_right, ref bup, ref bdown, ref bleft, ref bright, ref Keys_in);
        // The final margins tell the base class how far labels extend beyond the plate: each
        // side's ring plus 2% of the plate size.
        float lable_temp = maxv * 0.02f;
        lable_out_left_magin = left + lable_temp;
        lable_out_right_magin = right + lable_temp;
        lable_out_up_magin = up + lable_temp;
        lable_out_down_magin = down + lable_temp;
        LableIn(dic_centerline_outpol, root_out, Mathf.RoundToInt(lable_temp), ref Keys_in);
        var products = GetProductDic();
        Dictionary<string, string> dic_info = new Dictionary<string, string>();
        foreach (var item in products)
        {
            // Callouts are matched back to their text by rounded position. Two products whose
            // centres round to the same point share one key, and the first one keeps it.
            string key = Mathf.RoundToInt(item.Value.x).ToString() + "_" + Mathf.RoundToInt(item.Value.y).ToString();
            if (!dic_info.ContainsKey(key))
            {
                dic_info.Add(key, item.Key);
            }
        }
        // The second OrderBy sorts by x, and because LINQ ordering is stable, ties in x keep the
        // descending y order from the first sort.
        List<Vector2> pp = products.Values.ToList();
        pp = pp.OrderByDescending(v => v.y).OrderBy(v => v.x).ToList();
        // Anchors are grouped by rounded x, and each group gets callouts from top to bottom.
        Dictionary<int, List<Vector2>> allpoints = new Dictionary<int, List<Vector2>>();
        for (int i = 0; i < pp.Count; i++)
        {
            int xx = Mathf.RoundToInt(pp[i].x);
            if (allpoints.ContainsKey(xx))
            {
                allpoints[xx].Add(pp[i]);
            }
            else
            {
                allpoints.Add(xx, new List<Vector2> { pp[i] });
            }
        }

        Action<Dictionary<int, List<Vector2>>> add_leads = (target) =>
        {
            if (target != null)
            {
                foreach (var item in target)
                {
                    List<Vector2> item2 = item.Value;
                    item2 = item2.OrderByDescending(v => v.y).ToList();
                    for (int j = 0; j < item2.Count; j++)
                    {
                        Vector2 item3 = item2[j];
                        string key = Mathf.RoundToInt(item3.x).ToString() + "_" + Mathf.RoundToInt(item3.y).ToString();
                        // A callout is made only when the rounded position maps back to a product
                        // text.
                        if (dic_info.ContainsKey(key))
                        {
                            string v = dic_info[key];
                            var uis = GetUILableLeadText();
                            uis.SetData(item3, v);
                            uis.transform.localScale = Vector3.one;
                            uis.gameObject.SetActive(true);
                            text_product_lead.Add(uis);
                        }
                    }
                }
            }
        };
        add_leads?.Invoke(allpoints);
        // Stacks the new callouts straight away so they take their final positions on the build
        // pass.
        CheckLeadProduct();
    }
    /// <summary>
    /// Points bounding an area: the millimetre outline points of its line-cut children plus its own
    /// template outline. For an open area, the children are found under the kit's open line cuts
    /// whose ID the area contains.
    /// </summary>
    private static List<Vector2> GetBoundsPoint(SpellPlateAreaMng mng, SpellPlateMng kit)
    {
        var points = new List<Vector2>();
        if (mng == null || mng.infobase == null)
        {
            return points;
        }
        if (mng is SpellPlateAreaOpenMng)
        {
            SpellPlateAreaOpenMng opens = mng as SpellPlateAreaOpenMng;
            if (opens != null)
            {
                for (int i = 0; i < kit.ls_open_cut.Count; i++)
                {
                    if (kit.ls_open_cut[i] == null)
                    {
                        continue;
                    }
                    if (kit.ls_open_cut[i].info == null)
                    {
                        continue;
                    }
                    var line_id = kit.ls_open_cut[i].info.GetLineID();
                    if (!opens.CheckContainsLineID(line_id))
                    {
                        continue;
                    }
                    var msinlist = kit.ls_open_cut[i].gameObject.GetComponentsInChildren<SpellPlateLineCutGTMng>();
                    for (int k = 0; k < msinlist.Length; k++)
                    {
                        if (msinlist[k] == null)
                        {
                            continue;
                        }
                        points.AddRange(kit.Vector3ToVector2(msinlist[k].vector3s_mm));
                    }
                }
            }
        }
        else if (mng is SpellPlateAreaCloseMng)
        {
            var msinlist = mng.gameObject.GetComponentsInChildren<SpellPlateLineCutGTMng>();
            for (int k = 0; k < msinlist.Length; k++)
            {
                if (msinlist[k] == null)
                {
                    continue;
                }
                points.AddRange(kit.Vector3ToVector2(msinlist[k].vector3s_mm));
            }
        }
        points.AddRange(mng.infobase.template_outs);
        return points;
    }
    /// <summary>
    /// Concatenates the bounding points of every area in the group.
    /// </summary>
    private static List<Vector2> GetBoundsPoint(List<SpellPlateAreaMng> mng, SpellPlateMng kit)
    {
        var points = new List<Vector2>();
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
    /// Rectangle corners in the order (minx,miny), (minx,maxy), (maxx,maxy), (maxx,miny). A null
    /// list gives a rectangle with every corner at the origin.
    /// </summary>
    private static List<Vector2> GetBounds(List<Vector2> list)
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
        Vector2 p1 = new Vector2(minx, miny);
        Vector2 p2 = new Vector2(minx, maxy);
        Vector2 p3 = new Vector2(maxx, maxy);
        Vector2 p4 = new Vector2(maxx, miny);
        return new List<Vector2> { p1, p2, p3, p4 };
    }
    private static List<Vector2> GetBounds(SpellPlateAreaMng mng, SpellPlateMng kit)
    {
        return GetBounds(GetBoundsPoint(mng, kit));
    }
    private static List<Vector2> GetBounds(List<SpellPlateAreaMng> mng, SpellPlateMng kit)
    {
        return GetBounds(GetBoundsPoint(mng, kit));
    }
    /// <summary>
    /// Places a fixed caption at the label centre of each door area. It builds once while text_dws
    /// is non-empty, and it pools the captions when labels are hidden or during animation, load or
    /// save.
    /// </summary>
    private void CheckDWText()
    {
        if (conmng == null || con == null)
        {
            ClearDWText();
            return;
        }
        if (!con.b_show_label || conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.save)
        {
            ClearDWText();
            return;
        }
        if (text_dws.Count != 0)
        {
            return;
        }
        List<SpellPlateAreaMng> mngs = new List<SpellPlateAreaMng>();
        if (conmng.mng.as_open_cut != null)
        {
            mngs.Add(conmng.mng.root);
        }
        if (conmng.mng.as_open_cut != null)
        {
            mngs.AddRange(conmng.mng.as_open_cut);
        }
        if (conmng.mng.as_close_cut != null)
        {
            mngs.AddRange(conmng.mng.as_close_cut);
        }
        for (int i = 0; i < mngs.Count; i++)
        {
            var target = mngs[i];
            if (target == null)
            {
                continue;
            }
            if (!target.CheckIsDoorArea())
            {
                continue;
            }
            // The label centre is computed from the area's plane vertices and triangles.
            Vector2 center = GeometryHelper.GetLableCenter(target.plane_vs2, target.plane_ts);
            var uitext = GetUILableText();
            uitext.SetData(center, "隐形门");
            uitext.transform.localScale = Vector3.one;
            uitext.gameObject.SetActive(true);
            text_dws.Add(uitext);
        }
    }
    /// <summary>
    /// The key joins the area's hash code, door-lock anchor type and rounded offset. When the
    /// offset changes, the key changes too, so the inputs are rebuilt with the new values.
    /// </summary>
    static string ToDoorLockKey(GLDraw.GLDrawObj2DSpellPlateAre gl)
    {
        if (gl == null || gl.mng == null) return "";
        int id = gl.mng.GetHashCode();
        var anchor = gl.mng.GetSpellPlateAreaAttributeDoorLockAnchorType();
        var d = gl.mng.GetSpellPlateAreaAttributeDoorLockDpos();
        return id + "_" + anchor.ToString() + "_" + Mathf.RoundToInt(d.x) + "_" + Mathf.RoundToInt(d.y);
    }
    /// <summary>
    /// Offers inputs for the door-lock offset of each selected area. It uses the same state gate as
    /// the margin inputs.
    /// </summary>
    private void CheckAreaDoorLockDposLables()
    {
        if (conmng == null || conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.screenshot || conmng.state == EditorState.save || conmng.state == EditorState.chutu || (int)con.drawstate != (int)SpellPlate2DState.free)
        {
            ClearAreaDoorLockDposLabelsInput();
            return;
        }
        if (con.curent_choose == null || con.curent_choose.Count == 0)
        {
            ClearAreaDoorLockDposLabelsInput();
            return;
        }
        // A rebuild is needed when any selected area's key is missing, or when any stored key no
        // longer matches a selected area. Otherwise the existing inputs are kept.
        bool rebuild = false;
        for (int i = 0; i < con.curent_choose.Count; i++)
        {
            if (!(con.curent_choose[i] is GLDraw.GLDrawObj2DSpellPlateAre obj) || obj.mng == null) continue;
            string key = ToDoorLockKey(obj);
            if (!area_door_lock_pos_labels_input.ContainsKey(key))
            {
                rebuild = true;
                break;
            }
        }
        foreach (var kv in area_door_lock_pos_labels_input)
        {
            bool exists = false;
            for (int i = 0; i < con.curent_choose.Count; i++)
            {
                if (!(con.curent_choose[i] is GLDraw.GLDrawObj2DSpellPlateAre obj) || obj.mng == null) continue;
                if (ToDoorLockKey(obj) == kv.Key)
                {
                    exists = true;
                    break;
                }
            }
            if (!exists)
            {
                rebuild = true;
                break;
            }
        }
        if (!rebuild) return;
        ClearAreaDoorLockDposLabelsInput();
        for (int i = 0; i < con.curent_choose.Count; i++)
        {
            if (!(con.curent_choose[i] is GLDraw.GLDrawObj2DSpellPlateAre gl) || gl.mng == null) continue;
            string key = ToDoorLockKey(gl);
            // Areas sharing a key get one entry, and one without a door-lock position an empty
            // one.
            if (area_door_lock_pos_labels_input.ContainsKey(key)) continue;
            // The defaults here are overwritten by FindDoorLockPos when it finds a position.
            Vector2 start = Vector2.zero;
            Vector2 dirX = Vector2.left;
            Vector2 dirY = Vector2.up;
            if (!gl.mng.FindDoorLockPos(ref start, ref dirX, ref dirY))
            {
                area_door_lock_pos_labels_input.Add(key, new List<UILableBase>());
                continue;
            }
            Vector2 dpos = gl.mng.GetSpellPlateAreaAttributeDoorLockDpos();
            List<UILableBase> list = new List<UILableBase>();
            // Each axis gets an input only when its offset moves the end at least 1 from the
            // start, so a zero component gets no input.
            Vector2 endX = start + dirX * dpos.x;
            if (Vector2.Distance(endX, start) >= 1f)
            {
                var ui = GetUILableInputSize();
                ui.SetData(start, endX);
                ui.OnChange = (v) => {
                    // The typed value is a length, and the current sign is kept: an x offset of
                    // -300 with 250 typed becomes -250.
                    gl.mng.SetSpellPlateAreaAttributeDoorLockDpos(new Vector2(dpos.x > 0 ? v : -v, dpos.y));
                    if (OnActionChangeCustomData != null) OnActionChangeCustomData();
                };
                ui.gameObject.SetActive(true);
                list.Add(ui);
            }
            Vector2 endY = start + dirY * dpos.y;
            if (Vector2.Distance(endY, start) >= 1f)
            {
                var ui = GetUILableInputSize();
                ui.SetData(start, endY);
                ui.OnChange = (v) => {
                    // The y input works the same way: the typed length replaces dpos.y with its
                    // sign kept, x stays as it was, and listeners are notified.
                    gl.mng.SetSpellPlateAreaAttributeDoorLockDpos(new Vector2(dpos.x, dpos.y > 0 ? v : -v));
                    if (OnActionChangeCustomData != null) OnActionChangeCustomData();
                };
                ui.gameObject.SetActive(true);
                list.Add(ui);
            }
            area_door_lock_pos_labels_input.Add(key, list);
        }
    }
}
