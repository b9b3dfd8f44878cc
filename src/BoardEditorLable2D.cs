/*
 * Builds and lays out the dimension labels of a 2D plate editor: input boxes that let the user
 * type the distance from chosen areas, cut lines or door locks to their nearest neighbour, and
 * read-only size labels, leader labels and product name labels drawn around and inside the plate
 * outline. CheckLabels is the entry point for each check. The Check* methods first decide from the
 * controller state and the current selection whether their label set must be cleared, kept or
 * rebuilt. CheckLines runs last and turns every live label into world segments and dots in
 * lable_lines and ps, which DrawLableLines submits when the base class calls DoAdd. Label objects
 * are not destroyed while editing: the Clear* methods hand them to AddPool, and the GetUILable*
 * methods reuse pooled objects before instantiating prefabs. Typed values flow back through
 * OnChange callbacks that move or stretch geometry and then raise OnActionChangeCustomData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Label layer for the 2D plate view; it relies on the base class for prefabs, drawing helpers, the
/// capture colour, the camera and the outer margin fields it reads and writes.
/// </summary>
public class BoardEditorLable2D : EditorLabel2D {
    /// <summary>
    /// Set in Init from the manager handed to the base class; it stays null when that manager is
    /// not a SpellPlateEditorLabelMng, and then conmng and con stay null too.
    /// </summary>
    private SpellPlateEditorLabelMng lablemng;
    /// <summary>
    /// Control manager reached through lablemng. Its state selects which labels may exist and its
    /// mng is the plate whose geometry is measured; most methods return early while it is null.
    /// </summary>
    private SpellPlateEditorControlMng conmng;
    /// <summary>
    /// 2D controller taken from conmng.contrl2d. It supplies the current selection, the draw state,
    /// the label visibility flag and the millimetre-to-screen conversion used to place every label.
    /// </summary>
    private SpellPlateEditorControl2D con;
    /// <summary>
    /// The prefab fields are assigned again in FindPrefab from the base class, so whatever is set
    /// in the inspector is replaced there.
    /// </summary>
    [SerializeField]
    UILableInputSize2D item_input_size_prefab;
    [SerializeField]
    // 边长
    UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab;
    [SerializeField]
    // 引线
    UILableLead item_lead_lable_prefab;
    [SerializeField]
    UILableText item_text_lable_prefab;
    [SerializeField]
    // 产品引线
    UILableLeadText item_lead_text_prefab;
    /// <summary>
    /// Inactive reusable instances, one list per label type. AddPool appends to them and the
    /// matching GetUILable* method takes from the front.
    /// </summary>
    List<UILableWallTextSizeOut> text_size_pool {
        get;
        set;
    }
    List<UILableInputSize2D> input_size_lables_pool {
        get;
        set;
    }
    List<UILableText> text_pool {
        get;
        set;
    }
    /// <summary>
    /// Pool of dimension leader labels; they come back here through ClearOutSizeLabelsInput.
    /// </summary>
    List<UILableLead> lead_pool {
        get;
        set;
    }
    List<UILableLeadText> lead_text_pool {
        get;
        set;
    }
    /// <summary>
    ///  自定义区域边距标注 key，ui
    /// </summary>
    public Dictionary<string, List<UILableBase>> custom_area_magin_labels_input {
        // Holds at most one entry, because CheckCustomAreaMaginLabelsInput clears the dictionary
        // before every add; the single key tells the next check whether the selection has changed.
        get;
        private set;
    }
    /// <summary>
    ///  自定义线边距标注 key，ui
    /// </summary>
    public Dictionary<string, List<UILableBase>> custom_line_magin_labels_input {
        // Holds at most one entry, for the same reason as the area dictionary; it is rebuilt by
        // CheckCustomLineMaginLabelsInput when its key no longer matches.
        get;
        private set;
    }
    /// <summary>
    /// 门锁孔定位标注 key，ui（与 SpellPlateAreaMng 挂件的 door_lock_anchor_type、door_lock_dpos 一致）
    /// </summary>
    public Dictionary<string, List<UILableBase>> area_door_lock_pos_labels_input {
        // Holds one entry per chosen area. An area that has no lock position is stored with an
        // empty list, so it still counts as handled.
        get;
        private set;
    }
    /// <summary>
    /// Wall size labels created by _AddWallOutSize. While this list or text_product_lead is
    /// non-empty, CheckOnOutSizeLabelsNew treats the outer layout as built and only restacks
    /// product leaders.
    /// </summary>
    public List<UILableBase> text_size_outs {
        get;
        private set;
    }
    /// <summary>
    /// Leader labels created by LabelsList for gaps too narrow to hold their text inline.
    /// </summary>
    public List<UILableLead> text_size_outs_lead {
        get;
        set;
    }
    /// <summary>
    /// Product name leaders created in CheckOnOutSizeLabelsNew; CheckLeadProduct moves them into
    /// stacked columns above the plate.
    /// </summary>
    public List<UILableLeadText> text_product_lead {
        get;
        set;
    }
    /// <summary>
    /// Door area texts from CheckDWText. They are built once and kept until they are cleared.
    /// </summary>
    public List<UILableText> text_dws {
        get;
        set;
    }
    /// <summary>
    /// Two-point world segments collected by CheckLines from every visible label and drawn by
    /// DrawLableLines. The list is emptied at the start of every CheckLines and refilled from the
    /// current labels.
    /// </summary>
    public List<List<Vector2>> lable_lines {
        get;
        private set;
    }
    /// <summary>
    /// Anchor points of product leaders; each one is drawn as a small filled circle.
    /// </summary>
    public List<Vector2> ps {
        get;
        private set;
    }
    /// <summary>
    /// Creates every pool and label collection. Several later methods read these lists without a
    /// null check, so this has to run before Init and before any check.
    /// </summary>
    protected override void OnAwakeDo() {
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
    /// <summary>
    /// Hands each pool and label collection to the base Destroy overload when the component is torn
    /// down.
    /// </summary>
    protected override void OnDestroyDo() {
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
    protected override void OnUpdateDo() {
        base.OnUpdateDo();
    }
    /// <summary>
    /// Resolves the chain from label manager to control manager to 2D controller. Any missing link
    /// leaves the later fields null, and the checks then either clear their labels or return early.
    /// </summary>
    public override void Init(EditorLabelMng mng, Transform label_parent) {
        base.Init(mng, label_parent);
        lablemng = GetLabelMng<SpellPlateEditorLabelMng>();
        if (lablemng != null) {
            conmng = lablemng.GetEditorControlMng<SpellPlateEditorControlMng>();
            if (conmng != null) {
                con = conmng.contrl2d as SpellPlateEditorControl2D;
            }
        }
    }
    /// <summary>
    /// Copies the prefabs provided by the base class into the fields that the GetUILable* factories
    /// instantiate from.
    /// </summary>
    protected override void FindPrefab() {
        base.FindPrefab();
        item_input_size_prefab = prefab_UILableInputSize2D;
        D_2D_item_wall_size_out_text_prefab = prefab_UILableWallTextSizeOut;
        item_lead_lable_prefab = prefab_UILableLead;
        item_text_lable_prefab = prefab_UILableText;
        item_lead_text_prefab = prefab_UILableLeadText;
    }
    /// <summary>
    /// Returns every area margin box to its pool and empties the dictionary. The next area check
    /// then finds no cached key and builds its boxes again.
    /// </summary>
    void ClearCustomAreaMaginLabelsInput() {
        if (custom_area_magin_labels_input == null) {
            return;
        }
        foreach (var item in custom_area_magin_labels_input) {
            if (item.Value != null) {
                for (int i = 0; i < item.Value.Count; i++) {
                    if (item.Value[i] == null) {
                        continue;
                    }
                    AddPool(item.Value[i]);
                }
            }
        }
        custom_area_magin_labels_input.Clear();
    }
    /// <summary>
    /// Returns every door lock slider to its pool and empties the dictionary, which makes the next
    /// door lock check rebuild.
    /// </summary>
    void ClearAreaDoorLockDposLabelsInput() {
        if (area_door_lock_pos_labels_input == null) {
            return;
        }
        foreach (var item in area_door_lock_pos_labels_input) {
            if (item.Value != null) {
                for (int i = 0; i < item.Value.Count; i++) {
                    if (item.Value[i] == null) {
                        continue;
                    }
                    AddPool(item.Value[i]);
                }
            }
        }
        area_door_lock_pos_labels_input.Clear();
    }
    /// <summary>
    /// Returns every line margin box to its pool and empties the dictionary.
    /// </summary>
    void ClearCustomLineMaginLabelsInput() {
        if (custom_line_magin_labels_input == null) {
            return;
        }
        foreach (var item in custom_line_magin_labels_input) {
            if (item.Value != null) {
                for (int i = 0; i < item.Value.Count; i++) {
                    if (item.Value[i] == null) {
                        continue;
                    }
                    AddPool(item.Value[i]);
                }
            }
        }
        custom_line_magin_labels_input.Clear();
    }
    /// <summary>
    /// Returns both the wall size labels and their leader labels to the pools. The next
    /// CheckOnOutSizeLabelsNew then sees empty lists and lays out every outer label again.
    /// </summary>
    void ClearOutSizeLabelsInput() {
        if (text_size_outs == null) {
            return;
        }
        for (int i = 0; i < text_size_outs.Count; i++) {
            if (text_size_outs[i] == null) {
                continue;
            }
            AddPool(text_size_outs[i]);
        }
        text_size_outs.Clear();
        if (text_size_outs_lead != null) {
            for (int i = 0; i < text_size_outs_lead.Count; i++) {
                if (text_size_outs_lead[i] == null) {
                    continue;
                }
                AddPool(text_size_outs_lead[i]);
            }
            text_size_outs_lead.Clear();
        }
    }
    /// <summary>
    /// Returns the product leaders to their pool. Together with ClearOutSizeLabelsInput this is
    /// what lets the outer layout be rebuilt.
    /// </summary>
    void ClearProductLead() {
        if (text_product_lead != null) {
            for (int i = 0; i < text_product_lead.Count; i++) {
                if (text_product_lead[i] == null) {
                    continue;
                }
                AddPool(text_product_lead[i]);
            }
            text_product_lead.Clear();
        }
    }
    /// <summary>
    /// Returns the door texts to their pool so that CheckDWText creates them again.
    /// </summary>
    void ClearDWText() {
        if (text_dws != null) {
            for (int i = 0; i < text_dws.Count; i++) {
                if (text_dws[i] == null) {
                    continue;
                }
                AddPool(text_dws[i]);
            }
            text_dws.Clear();
        }
    }
    /// <summary>
    /// Hides a label and files it in the pool for its runtime type. The type tests run in order and
    /// the first match wins. An object of any other type is neither hidden nor kept.
    /// </summary>
    void AddPool(object obj) {
        if (obj == null) {
            return;
        }
        if (obj is UILableInputSize2D) {
            var ui = obj as UILableInputSize2D;
            ui.gameObject.SetActive(false);
            input_size_lables_pool.Add(ui);
        }
        else if (obj is UILableWallTextSizeOut) {
            var ui = obj as UILableWallTextSizeOut;
            ui.gameObject.SetActive(false);
            text_size_pool.Add(ui);
        }
        else if (obj is UILableText) {
            var ui = obj as UILableText;
            ui.gameObject.SetActive(false);
            text_pool.Add(ui);
        }
        else if (obj is UILableLead) {
            var ui = obj as UILableLead;
            ui.gameObject.SetActive(false);
            lead_pool.Add(ui);
        }
        else if (obj is UILableLeadText) {
            var ui = obj as UILableLeadText;
            ui.gameObject.SetActive(false);
            lead_text_pool.Add(ui);
        }
    }
    /// <summary>
    /// Reuses the oldest pooled box when one exists, otherwise instantiates the prefab under
    /// lable_parent. A pooled object comes back still inactive, so callers fill it with SetData and
    /// then activate it.
    /// </summary>
    private UILableInputSize2D GetUILableInputSize() {
        if (input_size_lables_pool.Count == 0) {
            return GameObject.Instantiate(item_input_size_prefab, lable_parent);
        }
        var last = input_size_lables_pool[0];
        input_size_lables_pool.RemoveAt(0);
        return last;
    }
    private UILableWallTextSizeOut GetUILableWallTextSizeOut() {
        if (text_size_pool.Count == 0) {
            return GameObject.Instantiate(D_2D_item_wall_size_out_text_prefab, lable_parent);
        }
        var last = text_size_pool[0];
        text_size_pool.RemoveAt(0);
        return last;
    }
    private UILableLead GetUILableLead() {
        if (lead_pool.Count == 0) {
            return GameObject.Instantiate(item_lead_lable_prefab, lable_parent);
        }
        var last = lead_pool[0];
        lead_pool.RemoveAt(0);
        return last;
    }
    private UILableLeadText GetUILableLeadText() {
        if (lead_text_pool.Count == 0) {
            return GameObject.Instantiate(item_lead_text_prefab, lable_parent);
        }
        var last = lead_text_pool[0];
        lead_text_pool.RemoveAt(0);
        return last;
    }
    private UILableText GetUILableText() {
        if (text_pool.Count == 0) {
            return GameObject.Instantiate(item_text_lable_prefab, lable_parent);
        }
        var last = text_pool[0];
        text_pool.RemoveAt(0);
        return last;
    }
    /// <summary>
    /// Base work runs first; then the label geometry gathered by the last CheckLines is added for
    /// drawing.
    /// </summary>
    protected override void DoAdd() {
        base.DoAdd();
        DrawLableLines();
    }
    /// <summary>
    /// Prepares the labels for the export capture. Wall size texts, size leaders and product
    /// leaders are recoloured to color_chutu, and their SkinColor component is switched off so it
    /// cannot overwrite that colour; each component's earlier enabled state is saved. Door texts
    /// only have their current colour recorded. This call must be paired with
    /// TakeUIOnCaptureScreenAfterChuTu, which reads both dictionaries back.
    /// </summary>
    public override void TakeUIOnCaptureScreenBeforeChuTu() {
        dic_kin_temp.Clear();
        dic_text_color.Clear();
        if (text_size_outs != null) {
            for (int i = 0; i < text_size_outs.Count; i++) {
                if (text_size_outs[i] == null) {
                    continue;
                }
                var text = text_size_outs[i].GetComponent<Text>();
                if (text == null) {
                    continue;
                }
                text.color = EditorLabel2D.color_chutu;
                var kit = text_size_outs[i].GetComponent<SkinColor>();
                if (kit == null) {
                    continue;
                }
                // A component that is already recorded keeps its first saved state. A shared
                // component is therefore not saved a second time as disabled.
                if (dic_kin_temp.ContainsKey(kit)) {
                    continue;
                }
                dic_kin_temp.Add(kit, kit.enabled);
                kit.enabled = false;
            }
        }
        if (text_size_outs_lead != null) {
            for (int i = 0; i < text_size_outs_lead.Count; i++) {
                if (text_size_outs_lead[i] == null) {
                    continue;
                }
                var text = text_size_outs_lead[i].GetComponent<Text>();
                if (text == null) {
                    continue;
                }
                text.color = EditorLabel2D.color_chutu;
                var kit = text_size_outs_lead[i].GetComponent<SkinColor>();
                if (kit == null) {
                    continue;
                }
                if (dic_kin_temp.ContainsKey(kit)) {
                    continue;
                }
                dic_kin_temp.Add(kit, kit.enabled);
                kit.enabled = false;
            }
        }
        if (text_product_lead != null) {
            for (int i = 0; i < text_product_lead.Count; i++) {
                if (text_product_lead[i] == null) {
                    continue;
                }
                var text = text_product_lead[i].GetComponent<Text>();
                if (text == null) {
                    continue;
                }
                text.color = EditorLabel2D.color_chutu;
                var kit = text_product_lead[i].GetComponent<SkinColor>();
                if (kit == null) {
                    continue;
                }
                if (dic_kin_temp.ContainsKey(kit)) {
                    continue;
                }
                dic_kin_temp.Add(kit, kit.enabled);
                kit.enabled = false;
            }
        }
        // Door texts keep their colour during capture; only the colour is recorded here so it can
        // be put back afterwards.
        for (int i = 0; i < text_dws.Count; i++) {
            if (text_dws[i] == null) {
                continue;
            }
            dic_text_color.Add(text_dws[i], text_dws[i].GetColor());
        }
    }
    /// <summary>
    /// Undoes the capture preparation. Each SkinColor is re-initialised and gets back its saved
    /// enabled state, and each door text gets back its saved colour. A component with no saved
    /// entry stays as Init left it. Both dictionaries are emptied at the end.
    /// </summary>
    public override void TakeUIOnCaptureScreenAfterChuTu() {
        if (text_size_outs != null) {
            for (int i = 0; i < text_size_outs.Count; i++) {
                if (text_size_outs[i] == null) {
                    continue;
                }
                var kit = text_size_outs[i].GetComponent<SkinColor>();
                if (kit == null) {
                    continue;
                }
                kit.Init();
                var kit2 = text_size_outs[i].GetComponent<SkinColor>();
                if (kit2 == null) {
                    continue;
                }
                if (!dic_kin_temp.ContainsKey(kit2)) {
                    continue;
                }
                kit2.enabled = dic_kin_temp[kit2];
            }
        }
        if (text_size_outs_lead != null) {
            for (int i = 0; i < text_size_outs_lead.Count; i++) {
                if (text_size_outs_lead[i] == null) {
                    continue;
                }
                var kit = text_size_outs_lead[i].GetComponent<SkinColor>();
                if (kit == null) {
                    continue;
                }
                kit.Init();
                var kit2 = text_size_outs_lead[i].GetComponent<SkinColor>();
                if (kit2 == null) {
                    continue;
                }
                if (!dic_kin_temp.ContainsKey(kit2)) {
                    continue;
                }
                kit2.enabled = dic_kin_temp[kit2];
            }
        }
        if (text_product_lead != null) {
            for (int i = 0; i < text_product_lead.Count; i++) {
                if (text_product_lead[i] == null) {
                    continue;
                }
                var kit = text_product_lead[i].GetComponent<SkinColor>();
                if (kit == null) {
                    continue;
                }
                kit.Init();
                var kit2 = text_product_lead[i].GetComponent<SkinColor>();
                if (kit2 == null) {
                    continue;
                }
                if (!dic_kin_temp.ContainsKey(kit2)) {
                    continue;
                }
                kit2.enabled = dic_kin_temp[kit2];
            }
        }
        dic_kin_temp.Clear();
        for (int i = 0; i < text_dws.Count; i++) {
            if (text_dws[i] == null) {
                continue;
            }
            if (!dic_text_color.ContainsKey(text_dws[i])) {
                continue;
            }
            text_dws[i].SetColor(dic_text_color[text_dws[i]]);
        }
        dic_text_color.Clear();
    }
    /// <summary>
    /// Submits each segment in lable_lines as a line of width 1 and each point in ps as a filled
    /// circle with 10 segments, all under the same draw id. The circle radius scales with the
    /// plate: a 2000 plate gives round(6.0) = 6, and a plate under about 167 gives 0, which is
    /// raised to 1.
    /// </summary>
    private void DrawLableLines() {
        if (lable_lines == null) {
            return;
        }
        if (conmng == null) {
            return;
        }
        // Line colour comes from skin slot 3, except in export state, where the fixed capture
        // colour is used so lines match the recoloured texts.
        Color linecolor = SkinManage.Instance.GetSkinColor(3).Value;
        if (CheckIsChuTu()) {
            linecolor = EditorLabel2D.color_chutu;
        }
        for (int i = 0; i < lable_lines.Count; i++) {
            if (lable_lines[i] == null) {
                continue;
            }
            AddFillWorldLinePath(50005, lable_lines[i], null, linecolor, 1, false);
        }
        float targetsize = GetTargetBoundsSize();
        int wdith = Mathf.RoundToInt(targetsize * 0.003f);
        if (wdith == 0) {
            wdith = 1;
        }
        for (int i = 0; i < ps.Count; i++) {
            Vector2 point = ps[i];
            List<Vector2> points = null;
            List<int> trignles = null;
            List<Vector2> uvs = null;
            GLDraw.GLDrawObjPolygon.Get2D_PointCircular(point, wdith, 10, ref points, ref trignles, ref uvs);
            AddFillWorld(50005, points, trignles, null, linecolor);
        }
    }
    /// <summary>
    /// Input boxes are checked before the output labels. CheckLines runs last because it rebuilds
    /// the geometry from whatever label lists the earlier checks left.
    /// </summary>
    public override void CheckLabels() {
        CheckCustomAreaMaginLabelsInput();
        CheckCustomLineMaginLabelsInput();
        CheckAreaDoorLockDposLables();
        CheckOnOutSizeLabels();
        CheckDWText();
        CheckLines();
    }
    /// <summary>
    /// Returns every label to its pool and drops the gathered geometry, so the next check starts
    /// from an empty state.
    /// </summary>
    public override void Clear() {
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
    // 获取组件外边框大小
    private float GetTargetBoundsSize() {
        // Returns the larger of the width and height of the outline template_list2, or 1000 when
        // any link to that outline is missing. An outline spanning 2400 by 1200 gives 2400, which
        // callers use to scale margins, ticks and label sizes.
        if (conmng == null) {
            return 1000;
        }
        if (conmng.mng == null) {
            return 1000;
        }
        if (conmng.mng.info == null) {
            return 1000;
        }
        if (conmng.mng.info.template_list2 == null) {
            return 1000;
        }
        List<Vector2> points = new List<Vector2>();
        points.AddRange(conmng.mng.info.template_list2);
        float minx = GeometryHelper.GetMinX(points);
        float maxx = GeometryHelper.GetMaxX(points);
        float miny = GeometryHelper.GetMinY(points);
        float maxy = GeometryHelper.GetMaxY(points);
        return Mathf.Max(maxx - minx, maxy - miny);
    }
    /// <summary>
    /// A product leader draws an elbow from its anchor point to pos1 and on to pos2, plus a dot at
    /// the anchor. Its text sits at the screen position of pos1.
    /// </summary>
    private void AddSingeLines(UILableLeadText ui, float size) {
        if (ui == null) {
            return;
        }
        Vector2 pPleadStart = ui.point;
        Vector2 pPleadStart1 = ui.pos1;
        Vector2 pPleadStart2 = ui.pos2;
        ui.SetScreenPos(con.PlanePoint2MMToScreenPoint2(pPleadStart1));
        TakeUIItemScale(ui.transform, size);
        lable_lines.Add(new List<Vector2>() {
                pPleadStart,
                pPleadStart1
            });
        lable_lines.Add(new List<Vector2>() {
                pPleadStart1,
                pPleadStart2
            });
        ps.Add(pPleadStart);
    }
    /// <summary>
    /// Draws the same dimension geometry as the UILableBase overload. It adds a leader from the
    /// centre of the dimension line to the text point pos1 and along to pos2, with both points
    /// pushed sideways by offset_mm like the line itself.
    /// </summary>
    private void AddSingeLines(UILableLead ui, float size) {
        if (ui == null) {
            return;
        }
        Vector2 p1 = ui.start;
        Vector2 p2 = ui.end;
        Vector2 leaddir = (p2 - p1);
        leaddir.Normalize();
        // 两端转换方向
        Vector2 changedir = GeometryHelper.Rotate(leaddir, -90);
        changedir.Normalize();
        // 转换
        p1 = p1 + changedir.normalized * ui.offset_mm;
        p2 = p2 + changedir.normalized * ui.offset_mm;
        Vector2 pstart = p1;
        Vector2 pend = p2;
        Vector2 leaddir1 = pend - pstart;
        leaddir1.Normalize();
        // 垂直方向
        Vector2 p1up = GeometryHelper.Rotate(leaddir1, -90);
        p1up.Normalize();
        // The 45-degree direction draws the short slash across each end of the dimension line.
        Vector2 p2up = GeometryHelper.Rotate(leaddir1, 45);
        p2up.Normalize();
        Vector2 p3up = GeometryHelper.Rotate(leaddir1, -45);
        p3up.Normalize();
        float p1updis = 0;
        // Tick and slash lengths scale with the plate: a size of 2000 gives 20-unit marks that
        // reach 10 units to each side of a line end.
        float p12size = size / 100;
        float p3size = size / 100;
        var pp1 = pstart + p1up * p1updis;
        var pp2 = pend + p1up * p1updis;
        var ppcenter = (pp1 + pp2) * 0.5f;
        // The text anchor is pos1 pushed along the perpendicular by offset_mm, so the leader ends
        // beside the shifted dimension line.
        var ptext = ui.pos1 + p1up * (p1updis + ui.offset_mm);
        var ptext2 = ui.pos2 + p1up * (p1updis + ui.offset_mm);
        ui.SetScreenPos(con.PlanePoint2MMToScreenPoint2(ptext));
        TakeUIItemScale(ui.transform, size);
        lable_lines.Add(new List<Vector2>() {
                pp1,
                pp2
            });
        lable_lines.Add(new List<Vector2>() {
                pp1 + p1up*p12size*0.5f,
                pp1 - p1up*p12size*0.5f
            });
        lable_lines.Add(new List<Vector2>() {
                pp2 + p1up*p12size*0.5f,
                pp2 - p1up*p12size*0.5f
            });
        lable_lines.Add(new List<Vector2>() {
                pp1 + p2up*p3size*0.5f,
                pp1 - p2up*p3size*0.5f
            });
        lable_lines.Add(new List<Vector2>() {
                pp2 + p2up*p3size*0.5f,
                pp2 - p2up*p3size*0.5f
            });
        lable_lines.Add(new List<Vector2>() {
                ppcenter,
                ptext
            });
        lable_lines.Add(new List<Vector2>() {
                ptext,
                ptext2
            });
    }
    /// <summary>
    /// Plain text labels only get a screen position and a scale; they add no geometry.
    /// </summary>
    private void AddSingeLines(UILableText ui, float size) {
        if (ui == null) {
            return;
        }
        Vector2 pstart = ui.pos;
        ui.SetScreenPos(con.PlanePoint2MMToScreenPoint2(pstart));
        TakeUIItemScale(ui.transform, size);
    }
    /// <summary>
    /// Turns a measured pair start to end into drafting geometry. The segment is pushed sideways by
    /// offset_mm; then the dimension line, a perpendicular tick at each end and a 45-degree slash
    /// at each end are added. The label is placed on screen at the midpoint and scaled to the
    /// plate.
    /// </summary>
    private void AddSingeLines(UILableBase ui, float size) {
        if (ui == null) {
            return;
        }
        Vector2 p1 = ui.start;
        Vector2 p2 = ui.end;
        Vector2 leaddir = (p2 - p1);
        leaddir.Normalize();
        // 两端转换方向
        Vector2 changedir = GeometryHelper.Rotate(leaddir, -90);
        changedir.Normalize();
        // 转换
        p1 = p1 + changedir.normalized * ui.offset_mm;
        p2 = p2 + changedir.normalized * ui.offset_mm;
        Vector2 pstart = p1;
        Vector2 pend = p2;
        Vector2 leaddir1 = pend - pstart;
        leaddir1.Normalize();
        // 垂直方向
        Vector2 p1up = GeometryHelper.Rotate(leaddir1, -90);
        p1up.Normalize();
        Vector2 p2up = GeometryHelper.Rotate(leaddir1, 45);
        p2up.Normalize();
        Vector2 p3up = GeometryHelper.Rotate(leaddir1, -45);
        p3up.Normalize();
        float p1updis = 0;
        float p12size = size / 100;
        float p3size = size / 100;
        var pp1 = pstart + p1up * p1updis;
        var pp2 = pend + p1up * p1updis;
        var ppcenter = (pp1 + pp2) * 0.5f;
        ui.SetScreenPos(con.PlanePoint2MMToScreenPoint2(ppcenter));
        TakeUIItemScale(ui.transform, size);
        lable_lines.Add(new List<Vector2>() {
                pp1,
                pp2
            });
        lable_lines.Add(new List<Vector2>() {
                pp1 + p1up*p12size*0.5f,
                pp1 - p1up*p12size*0.5f
            });
        lable_lines.Add(new List<Vector2>() {
                pp2 + p1up*p12size*0.5f,
                pp2 - p1up*p12size*0.5f
            });
        lable_lines.Add(new List<Vector2>() {
                pp1 + p2up*p3size*0.5f,
                pp1 - p2up*p3size*0.5f
            });
        lable_lines.Add(new List<Vector2>() {
                pp2 + p2up*p3size*0.5f,
                pp2 - p2up*p3size*0.5f
            });
    }
    /// <summary>
    /// True only in export state; false when there is no control manager.
    /// </summary>
    private bool CheckIsChuTu() {
        if (conmng == null) {
            return false;
        }
        return conmng.state == EditorState.chutu;
    }
    /// <summary>
    /// Scales a label so its size follows the plate and the camera zoom: tsize = size / 6500 * 2.3
    /// / orthographicSize. A 6500 plate seen at orthographic size 2.3 gives 1, and a 3250 plate at
    /// size 4.6 gives 0.25. Outside export the scale is capped at 1 so zooming in does not enlarge
    /// labels; in export it may exceed 1. Nothing changes while camera23D is null.
    /// </summary>
    private void TakeUIItemScale(Transform tui, float size) {
        if (tui == null) {
            return;
        }
        if (camera23D == null) {
            return;
        }
        float tsize = (size / 6500) * (2.3f / camera23D.orthographicSize);
        if (!CheckIsChuTu()) {
            if (tsize > 1) {
                tsize = 1;
            }
        }
        tui.localScale = Vector3.one * tsize;
    }
    /// <summary>
    /// Rebuilds lable_lines and ps from the live labels, and gathers nothing during animation, load
    /// or save. Input boxes contribute only outside export state. Output labels contribute only
    /// when labels are shown or in export state, which matches the conditions under which their
    /// checks create them.
    /// </summary>
    private void CheckLines() {
        lable_lines.Clear();
        ps.Clear();
        if (conmng == null) {
            return;
        }
        if (conmng.state == EditorState.animation) {
            return;
        }
        if (conmng.state == EditorState.load) {
            return;
        }
        if (conmng.state == EditorState.save) {
            return;
        }
        float targetsize = GetTargetBoundsSize();
        if (conmng.state != EditorState.chutu) {
            foreach (var item in custom_area_magin_labels_input) {
                for (int i = 0; i < item.Value.Count; i++) {
                    var ui = item.Value[i];
                    if (ui == null) {
                        continue;
                    }
                    AddSingeLines(ui, targetsize);
                }
            }
            foreach (var item in custom_line_magin_labels_input) {
                for (int i = 0; i < item.Value.Count; i++) {
                    var ui = item.Value[i];
                    if (ui == null) {
                        continue;
                    }
                    AddSingeLines(ui, targetsize);
                }
            }
            foreach (var item in area_door_lock_pos_labels_input) {
                for (int i = 0; i < item.Value.Count; i++) {
                    var ui = item.Value[i];
                    if (ui == null) {
                        continue;
                    }
                    AddSingeLines(ui, targetsize);
                }
            }
        }
        if (con.b_show_label || conmng.state == EditorState.chutu) {
            for (int i = 0; i < text_size_outs.Count; i++) {
                var ui = text_size_outs[i];
                if (ui == null) {
                    continue;
                }
                AddSingeLines(ui, targetsize);
            }
            for (int i = 0; i < text_dws.Count; i++) {
                var ui = text_dws[i];
                if (ui == null) {
                    continue;
                }
                AddSingeLines(ui, targetsize);
            }
            for (int i = 0; i < text_size_outs_lead.Count; i++) {
                var ui = text_size_outs_lead[i];
                if (ui == null) {
                    continue;
                }
                AddSingeLines(ui, targetsize);
            }
            for (int i = 0; i < text_product_lead.Count; i++) {
                var ui = text_product_lead[i];
                if (ui == null) {
                    continue;
                }
                AddSingeLines(ui, targetsize);
            }
        }
    }
    /// <summary>
    /// Keeps one set of up to four distance boxes for the chosen plate areas. They are cleared in
    /// busy or export states, while drawing, or when nothing is chosen. Otherwise a key is built
    /// from the chosen areas' hash codes in selection order. The same key keeps the current boxes;
    /// any other selection rebuilds them, including the same areas chosen in another order.
    /// </summary>
    private void CheckCustomAreaMaginLabelsInput() {
        if (conmng == null || conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.screenshot || conmng.state == EditorState.save || conmng.state == EditorState.chutu || con.drawstate != SpellPlate2DState.free) {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        if (con.curent_choose == null || con.curent_choose.Count == 0) {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        // 是否有闭合的区域和非闭合区域
        bool closeandopen = false;
        bool no = false;
        for (int i = 0; i < con.curent_choose.Count; i++) {
            if (con.curent_choose[i] == null) {
                continue;
            }
            if (!(con.curent_choose[i] is GLDraw.GLDrawObj2DSpellPlateAre)) {
                continue;
            }
            var gl = con.curent_choose[i] as GLDraw.GLDrawObj2DSpellPlateAre;
            if (gl == null) {
                continue;
            }
            if (gl.CheckIsCloseAre()) {
                closeandopen = true;
            }
            else {
                no = true;
            }
            if (closeandopen & no) {
                break;
            }
        }
        // Continues only when every chosen area is closed or every one is open, because closed
        // areas are moved and open ones are stretched. A selection with no plate areas at all is
        // cleared here.
        if (closeandopen & no || (!closeandopen & !no)) {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        // 添加
        List<GLDraw.GLDrawObj2DSpellPlateAre> size_magin_ares = new List<GLDraw.GLDrawObj2DSpellPlateAre>();
        string key = "";
        for (int i = 0; i < con.curent_choose.Count; i++) {
            if (con.curent_choose[i] == null) {
                continue;
            }
            if (!(con.curent_choose[i] is GLDraw.GLDrawObj2DSpellPlateAre)) {
                continue;
            }
            var gl = con.curent_choose[i] as GLDraw.GLDrawObj2DSpellPlateAre;
            if (gl == null) {
                continue;
            }
            size_magin_ares.Add(gl);
            key += gl.GetHashCode();
        }
        if (size_magin_ares.Count == 0) {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        if (custom_area_magin_labels_input.Count != 0) {
            if (custom_area_magin_labels_input.ContainsKey(key)) {
                return;
            }
        }
        ClearCustomAreaMaginLabelsInput();
        List<UILableBase> ls = new List<UILableBase>();
        float minx = float.MaxValue;
        float maxx = float.MinValue;
        float miny = float.MaxValue;
        float maxy = float.MinValue;
        // The union bounding box of the chosen areas' templates; the midpoints of its four edges
        // are where the distance rays start.
        for (int i = 0; i < size_magin_ares.Count; i++) {
            if (size_magin_ares[i] == null) {
                continue;
            }
            var area = size_magin_ares[i];
            if (area == null) {
                continue;
            }
            if (area.GetTemplateMinX() < minx) {
                minx = area.GetTemplateMinX();
            }
            if (area.GetTemplateMaxY() > maxy) {
                maxy = area.GetTemplateMaxY();
            }
            if (area.GetTemplateMinY() < miny) {
                miny = area.GetTemplateMinY();
            }
            if (area.GetTemplateMaxX() > maxx) {
                maxx = area.GetTemplateMaxX();
            }
        }
        var pup = new Vector2((minx + maxx) * 0.5f, maxy);
        var pdown = new Vector2((minx + maxx) * 0.5f, miny);
        var pleft = new Vector2(minx, (miny + maxy) * 0.5f);
        var pright = new Vector2(maxx, (miny + maxy) * 0.5f);
        var kit = conmng.mng;
        // 添加上
        AddMaginLable(kit, size_magin_ares, pup, Vector2.up, ls, miny, maxy, 0, closeandopen);
        AddMaginLable(kit, size_magin_ares, pdown, Vector2.down, ls, miny, maxy, 1, closeandopen);
        AddMaginLable(kit, size_magin_ares, pleft, Vector2.left, ls, minx, maxx, 2, closeandopen);
        AddMaginLable(kit, size_magin_ares, pright, Vector2.right, ls, minx, maxx, 3, closeandopen);
        custom_area_magin_labels_input.Add(key, ls);
    }
    /// <summary>
    /// Casts a ray 100000 units long from p along dir and keeps the nearest hit. The candidates are
    /// the plate outline zoom_jgg_list2 (closed), the open cut lines that do not bound the chosen
    /// areas (open polylines), and a rectangle for each closed cut that is not chosen. Skipping the
    /// chosen items stops the ray from hitting the selection itself. No hit, or a hit within 1 unit
    /// of p, adds no box.
    /// </summary>
    private void AddMaginLable(SpellPlateMng kit, List<GLDraw.GLDrawObj2DSpellPlateAre> close, Vector2 p, Vector2 dir, List<UILableBase> ls, float min, float max, int pos, bool b_close) {
        var start = p;
        var end = start + dir.normalized * 100000;
        float mind = float.MaxValue;
        Vector2? inter = null;
        // Shared hit test. Closed paths also test the edge that wraps from the last point to the
        // first; open paths stop one edge earlier. mind and inter keep the nearest hit across all
        // calls of the lambda.
        Action<List<Vector2>, bool> GetPointsInter = (paths, b_close_sw) => {
            if (paths != null) {
                var jj = 1;
                if (b_close_sw) {
                    jj = 0;
                }
                for (int i = 0; i < paths.Count - jj; i++) {
                    var p1 = paths[i];
                    var p2 = paths[(i + 1) % paths.Count];
                    var inter_p = Vector2.zero;
                    if (GeometryHelper.CheckSegmentIntersect(start, end, p1, p2, ref inter_p, 0.01f)) {
                        var dis = Vector2.Distance(start, inter_p);
                        if (dis < mind) {
                            mind = dis;
                            inter = inter_p;
                        }
                    }
                }
            }
        };
        GetPointsInter.Invoke(kit.info.zoom_jgg_list2, true);
        // 切割区域
        for (int i = 0; i < kit.ls_open_cut.Count; i++) {
            if (kit.ls_open_cut[i] == null) {
                continue;
            }
            if (CheckListContainsTarget(close, kit.ls_open_cut[i])) {
                continue;
            }
            if (kit.ls_open_cut[i].info == null) {
                continue;
            }
            LineOpen lineopen = kit.ls_open_cut[i].info.template_line;
            if (lineopen == null) {
                continue;
            }
            var lpaths = lineopen.GetPaths();
            // 检查是否和封阑相交
            GetPointsInter.Invoke(lpaths, false);
        }
        // 切割的封闭区域
        for (int i = 0; i < kit.as_close_cut.Count; i++) {
            if (kit.as_close_cut[i] == null) {
                continue;
            }
            if (CheckListContainsTarget(close, kit.as_close_cut[i])) {
                continue;
            }
            if (kit.as_close_cut[i].info == null) {
                continue;
            }
            if (kit.as_close_cut[i].info.lineinfo == null) {
                continue;
            }
            LineClose line = kit.as_close_cut[i].info.lineinfo.template_line;
            if (line == null) {
                continue;
            }
            // A closed cut is treated as a rectangle around its left-right axis, extended by half
            // the up-down vector on each side. With left (0,0), right (100,0), up (0,10) and down
            // (0,-10), the corners are (0,10), (100,10), (100,-10) and (0,-10).
            Vector2 up = line.up - line.down;
            Vector2 p1 = line.left + (up / 2.00f);
            Vector2 p2 = line.right + (up / 2.00f);
            Vector2 p3 = line.right - (up / 2.00f);
            Vector2 p4 = line.left - (up / 2.00f);
            List<Vector2> points = new List<Vector2>() {
                p1,
                p2,
                p3,
                p4,
            };
            GetPointsInter.Invoke(points, true);
        }
        if (inter.HasValue) {
            if (GeometryHelper.CheckEqual(start, inter.Value, 1)) {
                return;
            }
            UILableInputSize2D ui = GetUILableInputSize();
            ui.SetData(start, inter.Value);
            // The typed value is the new gap wanted. The selection moves along dir by the old
            // distance minus the new one: a gap of 300 typed as 250 moves it 50 toward the
            // obstacle, and typed as 400 moves it 100 away. start and inter are the values
            // captured when the box was built.
            ui.OnChange = (i) => {
                float dis = Vector2.Distance(start, inter.Value);
                float newdis = i;
                Vector2 dpos = dir.normalized * (dis - newdis);
                MoveCloseArea(kit, close, min, max, dpos, pos, b_close);
            };
            ui.gameObject.SetActive(true);
            ls.Add(ui);
        }
    }
    /// <summary>
    /// Applies a typed distance change, ignoring moves larger than 15000. Closed areas are moved as
    /// a whole. Open areas are reshaped by stretching their boundary lines, each gathered once
    /// across all chosen areas, within min to max on side pos. In both cases
    /// OnActionChangeCustomData is raised afterwards.
    /// </summary>
    private void MoveCloseArea(SpellPlateMng kit, List<GLDraw.GLDrawObj2DSpellPlateAre> close, float min, float max, Vector2 dpos, float pos, bool b_close) {
        if (close == null) {
            return;
        }
        if (dpos.magnitude > 15000) {
            return;
        }
        bool MoveSingeArea = false;
        if (b_close) {
            MoveSingeArea = true;
        }
        else {
            MoveSingeArea = false;
        }
        if (MoveSingeArea) {
            // 移动单个区域 
            for (int i = 0; i < close.Count; i++) {
                if (close[i] == null) {
                    continue;
                }
                close[i].Move(dpos);
            }
        }
        else {
            List<SpellPlateLineInfo> lines = new List<SpellPlateLineInfo>();
            for (int i = 0; i < close.Count; i++) {
                if (close[i] == null) {
                    continue;
                }
                var unds = close[i].GetLineInfos();
                if (unds == null) {
                    continue;
                }
                for (int j = 0; j < unds.Count; j++) {
                    if (unds[j] == null) {
                        continue;
                    }
                    if (lines.Contains(unds[j])) {
                        continue;
                    }
                    lines.Add(unds[j]);
                }
            }
            kit.StretchArea(lines, min, max, dpos, (int)pos, b_close);
        }
        OnActionChangeCustomData?.Invoke();
    }
    /// <summary>
    /// True when any chosen area is managed by target. The closed cut is then not used as an
    /// obstacle for its own distance boxes.
    /// </summary>
    private bool CheckListContainsTarget(List<GLDraw.GLDrawObj2DSpellPlateAre> list, SpellPlateAreaCloseMng target) {
        if (list == null) {
            return false;
        }
        if (target == null) {
            return false;
        }
        bool contains = false;
        for (int i = 0; i < list.Count; i++) {
            if (list[i] == null) {
                continue;
            }
            if (list[i].mng == target) {
                contains = true;
                break;
            }
        }
        return contains;
    }
    /// <summary>
    /// True when any chosen open area lists target's line info among its outlines. Such boundary
    /// lines are skipped as obstacles.
    /// </summary>
    private bool CheckListContainsTarget(List<GLDraw.GLDrawObj2DSpellPlateAre> list, SpellPlateLineCutOpenMng target) {
        if (list == null) {
            return false;
        }
        if (target == null) {
            return false;
        }
        if (target.info == null) {
            return false;
        }
        bool contains = false;
        for (int i = 0; i < list.Count; i++) {
            if (list[i] == null) {
                continue;
            }
            if (list[i].mng == null) {
                continue;
            }
            var area = list[i].mng as SpellPlateAreaOpenMng;
            if (area == null) {
                continue;
            }
            if (area.info == null) {
                continue;
            }
            if (area.info.outlines == null) {
                continue;
            }
            if (area.info.outlines.Contains(target.info)) {
                contains = true;
                break;
            }
        }
        return contains;
    }
    /// <summary>
    /// 检查自定义线边距标注
    /// </summary>
    private void CheckCustomLineMaginLabelsInput() {
        // Uses the same keep-or-rebuild rule as the area boxes, applied to chosen cut lines. The
        // key is their hash codes in selection order, and only one entry is kept.
        if (conmng == null || conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.screenshot || conmng.state == EditorState.save || conmng.state == EditorState.chutu || con.drawstate != SpellPlate2DState.free) {
            ClearCustomLineMaginLabelsInput();
            return;
        }
        if (con.curent_choose == null || con.curent_choose.Count == 0) {
            ClearCustomLineMaginLabelsInput();
            return;
        }
        // 添加
        List<GLDraw.GLDrawObj2DSpellPlateLineCut> size_margin_lines = new List<GLDraw.GLDrawObj2DSpellPlateLineCut>();
        string key = "";
        for (int i = 0; i < con.curent_choose.Count; i++) {
            if (con.curent_choose[i] == null) {
                continue;
            }
            if (!(con.curent_choose[i] is GLDraw.GLDrawObj2DSpellPlateLineCut)) {
                continue;
            }
            var gl = con.curent_choose[i] as GLDraw.GLDrawObj2DSpellPlateLineCut;
            if (gl == null) {
                continue;
            }
            size_margin_lines.Add(gl);
            key += gl.GetHashCode();
        }
        if (size_margin_lines.Count == 0) {
            ClearCustomLineMaginLabelsInput();
            return;
        }
        if (custom_line_magin_labels_input.Count != 0) {
            if (custom_line_magin_labels_input.ContainsKey(key)) {
                return;
            }
        }
        ClearCustomLineMaginLabelsInput();
        List<SpellPlateLineInfo> lines = new List<SpellPlateLineInfo>();
        List<UILableBase> ls = new List<UILableBase>();
        List<Vector2> all_point = new List<Vector2>();
        // The bounding box uses only the start and end points of each chosen line's template line.
        // The collected infos are also the lines that are kept out of the ray test and the lines
        // that get stretched.
        for (int i = 0; i < size_margin_lines.Count; i++) {
            if (size_margin_lines[i] == null) {
                continue;
            }
            if (!(size_margin_lines[i] is GLDraw.GLDrawObj2DSpellPlateLineCut)) {
                continue;
            }
            var gl = size_margin_lines[i] as GLDraw.GLDrawObj2DSpellPlateLineCut;
            if (gl == null) {
                continue;
            }
            if (gl.mng == null) {
                continue;
            }
            if (gl.mng.info == null) {
                continue;
            }
            if (gl.mng.info.template_line == null) {
                continue;
            }
            all_point.Add(gl.mng.info.template_line.start);
            all_point.Add(gl.mng.info.template_line.end);
            lines.Add(gl.mng.info);
        }
        var minx = GeometryHelper.GetMinX(all_point);
        var maxx = GeometryHelper.GetMaxX(all_point);
        var miny = GeometryHelper.GetMinY(all_point);
        var maxy = GeometryHelper.GetMaxY(all_point);
        var pup = new Vector2((minx + maxx) * 0.5f, maxy);
        var pdown = new Vector2((minx + maxx) * 0.5f, miny);
        var pleft = new Vector2(minx, (miny + maxy) * 0.5f);
        var pright = new Vector2(maxx, (miny + maxy) * 0.5f);
        var kit = conmng.mng;
        // 添加上
        AddMaginLable(kit, lines, pup, Vector2.up, ls, miny, maxy, 0);
        AddMaginLable(kit, lines, pdown, Vector2.down, ls, miny, maxy, 1);
        AddMaginLable(kit, lines, pleft, Vector2.left, ls, minx, maxx, 2);
        AddMaginLable(kit, lines, pright, Vector2.right, ls, minx, maxx, 3);
        custom_line_magin_labels_input.Add(key, ls);
    }
    /// <summary>
    /// Runs the same ray search as the area overload, but removes the chosen lines themselves from
    /// the open-cut obstacles. Every closed cut stays an obstacle.
    /// </summary>
    private void AddMaginLable(SpellPlateMng kit, List<SpellPlateLineInfo> lines, Vector2 p, Vector2 dir, List<UILableBase> ls, float min, float max, int pos) {
        var start = p;
        var end = start + dir.normalized * 100000;
        float mind = float.MaxValue;
        Vector2? inter = null;
        Action<List<Vector2>, bool> GetPointsInter = (paths, b_close_sw) => {
            if (paths != null) {
                var jj = 1;
                if (b_close_sw) {
                    jj = 0;
                }
                for (int i = 0; i < paths.Count - jj; i++) {
                    var p1 = paths[i];
                    var p2 = paths[(i + 1) % paths.Count];
                    var inter_p = Vector2.zero;
                    if (GeometryHelper.CheckSegmentIntersect(start, end, p1, p2, ref inter_p, 0.01f)) {
                        var dis = Vector2.Distance(start, inter_p);
                        if (dis < mind) {
                            mind = dis;
                            inter = inter_p;
                        }
                    }
                }
            }
        };
        GetPointsInter.Invoke(kit.info.zoom_jgg_list2, true);
        // 切割区域
        for (int i = 0; i < kit.ls_open_cut.Count; i++) {
            if (kit.ls_open_cut[i] == null) {
                continue;
            }
            if (kit.ls_open_cut[i].info == null) {
                continue;
            }
            if (lines.Contains(kit.ls_open_cut[i].info)) {
                continue;
            }
            LineOpen lineopen = kit.ls_open_cut[i].info.template_line;
            if (lineopen == null) {
                continue;
            }
            var lpaths = lineopen.GetPaths();
            GetPointsInter.Invoke(lpaths, false);
        }
        // 切割的封闭区域
        for (int i = 0; i < kit.as_close_cut.Count; i++) {
            if (kit.as_close_cut[i] == null) {
                continue;
            }
            if (kit.as_close_cut[i].info == null) {
                continue;
            }
            if (kit.as_close_cut[i].info.lineinfo == null) {
                continue;
            }
            LineClose line = kit.as_close_cut[i].info.lineinfo.template_line;
            if (line == null) {
                continue;
            }
            Vector2 up = line.up - line.down;
            Vector2 p1 = line.left + (up / 2.00f);
            Vector2 p2 = line.right + (up / 2.00f);
            Vector2 p3 = line.right - (up / 2.00f);
            Vector2 p4 = line.left - (up / 2.00f);
            List<Vector2> points = new List<Vector2>() {
                p1,
                p2,
                p3,
                p4,
            };
            GetPointsInter.Invoke(points, true);
        }
        if (inter.HasValue) {
            if (GeometryHelper.CheckEqual(start, inter.Value, 1)) {
                return;
            }
            UILableInputSize2D ui = GetUILableInputSize();
            ui.SetData(start, inter.Value);
            // The typed value is the gap wanted; the chosen lines are stretched by the old
            // distance minus the new one along dir.
            ui.OnChange = (i) => {
                float dis = Vector2.Distance(start, inter.Value);
                float newdis = i;
                Vector2 dpos = dir.normalized * (dis - newdis);
                StretchLine(kit, lines, min, max, dpos, pos);
            };
            ui.gameObject.SetActive(true);
            ls.Add(ui);
        }
    }
    /// <summary>
    /// Stretches the chosen lines by dpos as open geometry, ignoring jumps larger than 15000, then
    /// raises OnActionChangeCustomData.
    /// </summary>
    private void StretchLine(SpellPlateMng kit, List<SpellPlateLineInfo> lines, float min, float max, Vector2 dpos, float pos) {
        if (lines == null) {
            return;
        }
        if (dpos.magnitude > 15000) {
            return;
        }
        kit.StretchArea(lines, min, max, dpos, (int)pos, false);
        OnActionChangeCustomData?.Invoke();
    }
    /// <summary>
    /// 检查需要添加的标注
    /// </summary>
    private void CheckOnOutSizeLabels() {
        // Outer size labels exist while labels are shown or in export state. They are dropped
        // during animation, load and save.
        if (conmng == null || con == null || (!con.b_show_label && conmng.state != EditorState.chutu) || conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.save) {
            ClearProductLead();
            ClearOutSizeLabelsInput();
            return;
        }
        CheckOnOutSizeLabelsNew();
    }
    private List<Vector2> GetHolesPoints() {
        var points = new List<Vector2>();
        return points;
    }
    /// <summary>
    /// Collects the endpoints of the plate's open cut lines that lie on the outer boundary, so the
    /// outer dimension chains also stop at them. An endpoint is skipped when it lies on one of the
    /// boundary crossings in at_root_path_interline. Those crossing points already enter the chains
    /// through the same list.
    /// </summary>
    private List<Vector2> GetAtRootPoints(List<List<Vector2>> at_root_path_interline) {
        List<Vector2> jggrootpoints = new List<Vector2>();
        if (conmng == null) {
            return jggrootpoints;
        }
        var kit = conmng.mng;
        if (kit == null) {
            return jggrootpoints;
        }
        var info = kit.info;
        if (info == null) {
            return jggrootpoints;
        }
        for (int i = 0; i < info.ls_open_cut.Count; i++) {
            if (info.ls_open_cut[i] == null) {
                continue;
            }
            if (info.ls_open_cut[i].template_line == null) {
                continue;
            }
            var p1 = info.ls_open_cut[i].template_line.start;
            var p2 = info.ls_open_cut[i].template_line.end;
            bool bp1 = true;
            bool bp2 = true;
            if (at_root_path_interline != null) {
                for (int j = 0; j < at_root_path_interline.Count; j++) {
                    if (at_root_path_interline[j] == null) {
                        continue;
                    }
                    if (at_root_path_interline[j].Count != 2) {
                        continue;
                    }
                    var p_1 = at_root_path_interline[j][0];
                    var p_2 = at_root_path_interline[j][1];
                    if (bp1) {
                        if (GeometryHelper.CheckAtSegment(p_1, p_2, p1)) {
                            bp1 = false;
                        }
                    }
                    if (bp2) {
                        if (GeometryHelper.CheckAtSegment(p_1, p_2, p2)) {
                            bp2 = false;
                        }
                    }
                    if (!bp1 && !bp2) {
                        break;
                    }
                }
            }
            if (bp1) {
                if (info.CheckIsAtRootOut(info.ls_open_cut[i].template_line.start)) {
                    jggrootpoints.Add(info.ls_open_cut[i].template_line.start);
                }
            }
            if (bp2) {
                if (info.CheckIsAtRootOut(info.ls_open_cut[i].template_line.end)) {
                    jggrootpoints.Add(info.ls_open_cut[i].template_line.end);
                }
            }
        }
        return jggrootpoints;
    }
    /// <summary>
    /// Splits points into four sides around the centre of their bounding box and snaps each point
    /// onto its side. Left is sorted bottom to top, up left to right, right top to bottom and down
    /// right to left. For corners (0,0), (100,0), (100,50), (0,50) the result is left (0,0),(0,50);
    /// up (0,50),(100,50); right (100,50),(100,0); down (100,0),(0,0). A point can belong to two
    /// sides.
    /// </summary>
    private void GetUpDownLeftRightList(List<Vector2> points, ref List<Vector2> left, ref List<Vector2> right, ref List<Vector2> up, ref List<Vector2> down) {
        left = new List<Vector2>();
        right = new List<Vector2>();
        up = new List<Vector2>();
        down = new List<Vector2>();
        if (points == null || points.Count == 0) {
            return;
        }
        var minx = GeometryHelper.GetMinX(points);
        var maxx = GeometryHelper.GetMaxX(points);
        var miny = GeometryHelper.GetMinY(points);
        var maxy = GeometryHelper.GetMaxY(points);
        var center = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
        for (int i = 0; i < points.Count; i++) {
            var p = points[i];
            if (p.x <= center.x) {
                left.Add(p);
            }
        }
        for (int i = 0; i < points.Count; i++) {
            var p = points[i];
            if (p.x > center.x) {
                right.Add(p);
            }
        }
        for (int i = 0; i < points.Count; i++) {
            var p = points[i];
            if (p.y <= center.y) {
                down.Add(p);
            }
        }
        for (int i = 0; i < points.Count; i++) {
            var p = points[i];
            if (p.y > center.y) {
                up.Add(p);
            }
        }
        left = left.OrderBy(v => v.y).ToList();
        right = right.OrderBy(v => v.y).ToList();
        up = up.OrderBy(v => v.x).ToList();
        down = down.OrderBy(v => v.x).ToList();
        right.Reverse();
        down.Reverse();
        for (int i = 0; i < left.Count; i++) {
            var p = left[i];
            p.x = minx;
            left[i] = p;
        }
        for (int i = 0; i < right.Count; i++) {
            var p = right[i];
            p.x = maxx;
            right[i] = p;
        }
        for (int i = 0; i < up.Count; i++) {
            var p = up[i];
            p.y = maxy;
            up[i] = p;
        }
        for (int i = 0; i < down.Count; i++) {
            var p = down[i];
            p.y = miny;
            down[i] = p;
        }
        QuChong(left, false);
        QuChong(right, false);
        QuChong(up, true);
        QuChong(down, true);
    }
    /// <summary>
    /// Removes near duplicates along a side: when two neighbours round to the same x (top and
    /// bottom) or the same y (left and right), the earlier one is removed. Lists of two or fewer
    /// points are left alone. For x values 0, 100.2, 99.8, 300 the 100.2 is dropped, leaving 0,
    /// 99.8, 300.
    /// </summary>
    private void QuChong(List<Vector2> list, bool b_x) {
        if (list != null) {
            if (list.Count > 2) {
                for (int i = 0; i < list.Count - 1; i++) {
                    var p = list[i];
                    var p1 = list[i + 1];
                    if (b_x) {
                        if (Mathf.RoundToInt(p.x) == Mathf.RoundToInt(p1.x)) {
                            list.RemoveAt(i);
                            i--;
                        }
                    }
                    else {
                        if (Mathf.RoundToInt(p.y) == Mathf.RoundToInt(p1.y)) {
                            list.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Moves open areas from mesh into groups of areas that share an outline object. The first item
    /// seeds a group. Each pass then finds one item sharing an outline with any grouped item, adds
    /// it to that group and recurses; when none is found, the first remaining item starts a new
    /// group. With A sharing a line with B and C sharing nothing, the result is [A, B], [C]. mesh
    /// ends up empty, and the recursion depth grows with its count.
    /// </summary>
    private void TakeGroup(List<SpellPlateAreaOpenMng> mesh, ref List<List<SpellPlateAreaOpenMng>> last) {
        if (last == null) {
            last = new List<List<SpellPlateAreaOpenMng>>();
        }
        if (mesh == null || mesh.Count == 0) {
            return;
        }
        if (last.Count == 0) {
            last.Add(new List<SpellPlateAreaOpenMng>() {
                mesh[0]
            });
            mesh.RemoveAt(0);
            TakeGroup(mesh, ref last);
            return;
        }
        bool manyououtlint = false;
        for (int i = 0; i < mesh.Count; i++) {
            var item = mesh[i];
            if (item == null) {
                continue;
            }
            if (item.info == null) {
                continue;
            }
            if (item.info.outlines == null) {
                continue;
            }
            for (int j = 0; j < last.Count; j++) {
                if (last[j] == null) {
                    continue;
                }
                for (int k = 0; k < last[j].Count; k++) {
                    var lastitem = last[j][k];
                    if (lastitem == null) {
                        continue;
                    }
                    if (lastitem.info == null) {
                        continue;
                    }
                    if (lastitem.info.outlines == null) {
                        continue;
                    }
                    for (int l = 0; l < lastitem.info.outlines.Count; l++) {
                        if (lastitem.info.outlines[l] == null) {
                            continue;
                        }
                        if (item.info.outlines.Contains(lastitem.info.outlines[l])) {
                            manyououtlint = true;  
                            break;
                        }
                    }
                    if (manyououtlint) {
                        last[j].Add(item);
                        break;
                    }
                }
                if (manyououtlint) {
                    break;
                }
            }
            if (manyououtlint) {
                mesh.RemoveAt(i);
                break;
            }
        }
        if (manyououtlint) {
            TakeGroup(mesh, ref last);
            return;
        }
        last.Add(new List<SpellPlateAreaOpenMng>() {
            mesh[0]
        });
        mesh.RemoveAt(0);
        TakeGroup(mesh, ref last);
    }
    /// <summary>
    /// Returns the direct child regions of target as groups. First come the open cut areas whose
    /// belong_area is target, clustered by TakeGroup into touching sets; then one single-item group
    /// for each closed cut area that belongs to target. The result is empty when any link to the
    /// plate data is missing.
    /// </summary>
    private List<List<SpellPlateAreaMng>> GetMeshPlaneChilds(SpellPlateAreaMng target) {
        List<List<SpellPlateAreaMng>> childs = new List<List<SpellPlateAreaMng>>();
        if (target == null) {
            return childs;
        }
        if (target.infobase == null) {
            return childs;
        }
        if (conmng == null) {
            return childs;
        }
        if (conmng.mng == null) {
            return childs;
        }
        if (conmng.mng.info == null) {
            return childs;
        }
        List<SpellPlateAreaOpenMng> datachildren_open = new List<SpellPlateAreaOpenMng>();
        for (int i = 0; i < conmng.mng.as_open_cut.Count; i++) {
            if (conmng.mng.as_open_cut[i] == null) {
                continue;
            }
            if (conmng.mng.as_open_cut[i].info == null) {
                continue;
            }
            if (conmng.mng.as_open_cut[i].info.belong_area == target.infobase) {
                datachildren_open.Add(conmng.mng.as_open_cut[i]);
            }
        }
        var gg = new List<List<SpellPlateAreaOpenMng>>();
        TakeGroup(datachildren_open, ref gg);
        for (int i = 0; i < gg.Count; i++) {
            if (gg[i] == null) {
                continue;
            }
            List<SpellPlateAreaMng> kkkk = new List<SpellPlateAreaMng>();
            for (int j = 0; j < gg[i].Count; j++) {
                if (gg[i][j] == null) {
                    continue;
                }
                kkkk.Add(gg[i][j]);
            }
            childs.Add(kkkk);
        }
        for (int i = 0; i < conmng.mng.as_close_cut.Count; i++) {
            if (conmng.mng.as_close_cut[i] == null) {
                continue;
            }
            if (conmng.mng.as_close_cut[i].info == null) {
                continue;
            }
            if (conmng.mng.as_close_cut[i].info.belong_area == target.infobase) {
                childs.Add(new List<SpellPlateAreaMng>() {
                    conmng.mng.as_close_cut[i]
                });
            }
        }
        return childs;
    }
    /// <summary>
    /// Takes a wall size label, fills it for the span between p1 and p2 (handed to SetData as p2,
    /// p1) with the given offset, resets its scale, shows it and records it in text_size_outs.
    /// </summary>
    private void _AddWallOutSize(Vector2 p1, Vector2 p2, int offset, bool b_diandao_text = false) {
        UILableWallTextSizeOut ui = GetUILableWallTextSizeOut();
        ui.SetData(p2, p1, offset, b_diandao_text);
        ui.transform.localScale = Vector3.one;
        ui.gameObject.SetActive(true);
        text_size_outs.Add(ui);
    }
    /// <summary>
    /// Takes a leader label for the span, passes the side type and the text points, shows it and
    /// records it in text_size_outs_lead.
    /// </summary>
    private void _AddWallOutSizeLead(Vector2 p1, Vector2 p2, int offset, int type, Vector2 pos1, Vector2 pos2) {
        UILableLead ui = GetUILableLead();
        ui.SetData(p2, p1, offset, type, pos1, pos2);
        ui.transform.localScale = Vector3.one;
        ui.gameObject.SetActive(true);
        text_size_outs_lead.Add(ui);
    }
    /// <summary>
    /// Lays out the dimension chain of one side. arr is ordered along the side, and type 0 to 3
    /// means up, down, left or right. When the chain's rounded coordinates were already used on
    /// this side, nothing is added and false is returned, which tells the caller not to widen that
    /// side's margin. Otherwise each gap is handled and true is returned.
    /// </summary>
    private bool LabelsList(List<Vector2> arr, int type, int magin, int addmagin, float lable_w, ref List<string> lables_key_list, ref List<string> lables_key_singe) {
        string key = "";
        // The key uses x along the top and bottom chains and y along the left and right: x values
        // 0, 99.6, 300 give the key 0_100_300_.
        if (type == 0 || type == 1) {
            for (int i = 0; i < arr.Count; i++) {
                key += Mathf.RoundToInt(arr[i].x) + "_";
            }
        }
        else {
            for (int i = 0; i < arr.Count; i++) {
                key += Mathf.RoundToInt(arr[i].y) + "_";
            }
        }
        if (lables_key_list.Contains(key)) {
            return false;
        }
        else {
            if (arr.Count >= 2) {
                List<int> labeloffsetindex = new List<int>();
                // 是否合并上一个
                bool bbinding = false;
                bool fangfalag = false;
                // Every gap is registered in lables_key_singe, so later single labels over the
                // same span are skipped. Gaps under 1 unit get no label. dis1 and dis2 are the
                // neighbouring gaps, 0 at the ends of the chain.
                for (int i = 0; i < arr.Count - 1; i++) {
                    var p1 = arr[i];
                    var p2 = arr[i + 1];
                    AddLabelKey(p1, p2, type, ref lables_key_singe);
                    var dis = Vector2.Distance(p1, p2);
                    if (dis < 1) {
                        continue;
                    }
                    float dis1 = 0;
                    float dis2 = 0;
                    if (i != 0) {
                        dis1 = Vector2.Distance(p1, arr[i - 1]);
                    }
                    if (i < arr.Count - 2) {
                        dis2 = Vector2.Distance(p2, arr[i + 2]);
                    }
                    // A gap at least lable_w wide is labelled inline. After a crowded gap
                    // (bbinding), it must still fit once half of the previous gap's shortfall is
                    // subtracted; if not, labels alternate the flipped-text flag so neighbouring
                    // texts do not overlap. With lable_w 44 and a previous gap of 20, a gap of 50
                    // gives 50 - 12 = 38, which is under 44, so it alternates.
                    if (dis >= lable_w) {
                        if (!bbinding) {
                            _AddWallOutSize(p1, p2, magin);
                            fangfalag = false;
                        }
                        else {
                            if (dis - (lable_w - dis1) * 0.5f >= lable_w) {
                                _AddWallOutSize(p1, p2, magin);
                                fangfalag = false;
                                bbinding = false;
                            }
                            else {
                                if (fangfalag) {
                                    _AddWallOutSize(p1, p2, magin);
                                    fangfalag = false;
                                }
                                else {
                                    _AddWallOutSize(p1, p2, magin, true);
                                    fangfalag = true;
                                }
                                bbinding = false;
                            }
                        }
                    }
                    else {
                        // A narrow gap whose neighbours together are still narrower than lable_w
                        // has no room nearby. The first gap of the chain is labelled inline
                        // anyway, and later ones are deferred to leader labels. A narrow gap with
                        // enough room around it is labelled inline with the flip alternating.
                        if (dis + dis1 + dis2 < lable_w) {
                            if (i == 0) {
                                _AddWallOutSize(p1, p2, magin);
                                bbinding = true;
                            }
                            else {
                                labeloffsetindex.Add(i);
                            }
                        }
                        else {
                            if (fangfalag) {
                                _AddWallOutSize(p1, p2, magin);
                                fangfalag = false;
                            }
                            else {
                                _AddWallOutSize(p1, p2, magin, true);
                                fangfalag = true;
                            }
                            bbinding = true;
                        }
                    }
                }
                // Each deferred gap gets a leader to a text point beside its midpoint, offset by
                // 10% of addmagin along the side and 30% outward (up, down, left or right by
                // type). With addmagin 90, a top gap centred at (500, maxy) points to (509, maxy +
                // 27).
                if (labeloffsetindex.Count != 0) {
                    float mddd1 = addmagin * 0.1f;
                    float mddd2 = addmagin * 0.3f;
                    List<List<Vector2>> mmms = new List<List<Vector2>>();
                    List<Vector2> ppmm = new List<Vector2>();
                    for (int j = 0; j < labeloffsetindex.Count; j++) {
                        Vector2 pp1 = arr[labeloffsetindex[j]];
                        Vector2 pp2 = arr[labeloffsetindex[j] + 1];
                        var ppzz = (pp1 + pp2) * 0.5f;
                        Vector2 ppa = Vector2.zero;
                        if (type == 0) {
                            ppa = ppzz + new Vector2(mddd1, mddd2);
                        }
                        else if (type == 1) {
                            ppa = ppzz + new Vector2(mddd1, -mddd2);
                        }
                        else if (type == 2) {
                            ppa = ppzz + new Vector2(-mddd2, mddd1);
                        }
                        else if (type == 3) {
                            ppa = ppzz + new Vector2(mddd2, mddd1);
                        }
                        ppmm.Add(ppa);
                        mmms.Add(new List<Vector2>() {
                                pp1,
                                pp2,
                                ppa
                            });
                    }
                    // The text points are then pushed apart along the side so consecutive ones are
                    // at least lable_w apart: rightward on top, leftward on the bottom, upward on
                    // the left and downward on the right, the direction each chain runs. On top
                    // with lable_w 44, points at x 509 and 520 become 509 and 553.
                    float? llsst = null;
                    for (int j = 0; j < mmms.Count; j++) {
                        if (mmms[j].Count != 3) {
                            continue;
                        }
                        var pp1 = mmms[j][0];
                        var pp2 = mmms[j][1];
                        var ppzz = mmms[j][2];
                        if (type == 0) {
                            if (!llsst.HasValue) {
                                llsst = ppzz.x;
                            }
                            else {
                                float tt = llsst.Value + lable_w;
                                if (tt > ppzz.x) {
                                    ppzz = new Vector2(tt, ppzz.y);
                                    llsst = tt;
                                }
                                else {
                                    llsst = ppzz.x;
                                }
                            }
                        }
                        else if (type == 1) {
                            if (!llsst.HasValue) {
                                llsst = ppzz.x;
                            }
                            else {
                                var tt = llsst.Value - lable_w;
                                if (tt < ppzz.x) {
                                    ppzz = new Vector2(tt, ppzz.y);
                                    llsst = tt;
                                }
                                else {
                                    llsst = ppzz.x;
                                }
                            }
                        }
                        else if (type == 2) {
                            if (!llsst.HasValue) {
                                llsst = ppzz.y;
                            }
                            else {
                                var tt = llsst.Value + lable_w;
                                if (tt > ppzz.y) {
                                    ppzz = new Vector2(ppzz.x, tt);
                                    llsst = tt;
                                }
                                else {
                                    llsst = ppzz.y;
                                }
                            }
                        }
                        else if (type == 3) {
                            if (!llsst.HasValue) {
                                llsst = ppzz.y;
                            }
                            else {
                                var tt = llsst.Value - lable_w;
                                if (tt < ppzz.y) {
                                    ppzz = new Vector2(ppzz.x, tt);
                                    llsst = tt;
                                }
                                else {
                                    llsst = ppzz.y;
                                }
                            }
                        }
                        _AddWallOutSizeLead(pp1, pp2, magin, type, ppzz, ppzz);
                    }
                }
            }
            lables_key_list.Add(key);
            return true;
        }
    }
    /// <summary>
    /// Registers a span in both directions, for example x_0_100 and x_100_0, so it is found
    /// whichever end comes first. Returns false when either form is already present and true
    /// otherwise; with no key list it always returns true.
    /// </summary>
    private bool AddLabelKey(Vector2 p1, Vector2 p2, int type, ref List<string> lables_key_singe) {
        if (lables_key_singe != null) {
            // 区间
            string key_singe = "";
            if (type == 0 || type == 1) {
                key_singe += "x" + "_" + Mathf.RoundToInt(p1.x) + "_" + Mathf.RoundToInt(p2.x);
            }
            else {
                key_singe += "y" + "_" + Mathf.RoundToInt(p1.y) + "_" + Mathf.RoundToInt(p2.y);
            }
            string key_singe1 = "";
            if (type == 0 || type == 1) {
                key_singe1 += "x" + "_" + Mathf.RoundToInt(p2.x) + "_" + Mathf.RoundToInt(p1.x);
            }
            else {
                key_singe1 += "y" + "_" + Mathf.RoundToInt(p2.y) + "_" + Mathf.RoundToInt(p1.y);
            }
            bool b1 = lables_key_singe.Contains(key_singe);
            bool b2 = lables_key_singe.Contains(key_singe1);
            if (b1 | b2) {
                return false;
            }
            if (!lables_key_singe.Contains(key_singe)) {
                lables_key_singe.Add(key_singe);
            }
            if (!lables_key_singe.Contains(key_singe1)) {
                lables_key_singe.Add(key_singe1);
            }
        }
        return true;
    }
    /// <summary>
    /// Adds one wall size label with margin magin unless the span was already labelled somewhere in
    /// Keys_in.
    /// </summary>
    private bool LableSinge(Vector2 p1, Vector2 p2, int type, int magin, ref List<string> lables_key_singe) {
        if (!AddLabelKey(p1, p2, type, ref lables_key_singe)) {
            return false;
        }
        _AddWallOutSize(p1, p2, magin);
        return true;
    }
    /// <summary>
    /// Splits the points into four sides and lays out one chain per side, each with that side's
    /// margin and key list. The ref flags tell the caller which sides produced a new chain. All
    /// chains register their spans in Keys_in, so later single labels over those spans are skipped.
    /// </summary>
    private void LablesListUpDownLeftRight(List<Vector2> list, int magin_up, int magin_down, int magin_left, int magin_right, int addmagin, float lable_w, List<string> lables_key_up, List<string> lables_key_down, List<string> lables_key_left, List<string> lables_key_right, ref bool bup, ref bool bdown, ref bool bleft, ref bool bright, ref List<string> Keys_in) {
        if (list == null) {
            return;
        }
        List<Vector2> la = new List<Vector2>();
        List<Vector2> ra = new List<Vector2>();
        List<Vector2> ua = new List<Vector2>();
        List<Vector2> da = new List<Vector2>();
        GetUpDownLeftRightList(list, ref la, ref ra, ref ua, ref da);
        bleft = LabelsList(la, 2, magin_left, addmagin, lable_w, ref lables_key_left, ref Keys_in);
        bright = LabelsList(ra, 3, magin_right, addmagin, lable_w, ref lables_key_right, ref Keys_in);
        bup = LabelsList(ua, 0, magin_up, addmagin, lable_w, ref lables_key_up, ref Keys_in);
        bdown = LabelsList(da, 1, magin_down, addmagin, lable_w, ref lables_key_down, ref Keys_in);
    }
    /// <summary>
    /// Returns the nearest point where the ray from p along dir meets any path in dic, reading each
    /// bool as the closed flag. Hits under 1 unit from p are ignored, so a ray that starts on an
    /// edge does not stop there. Returns null when nothing is hit.
    /// </summary>
    private Vector2? GetInter(Vector2 p, Vector2 dir, Dictionary<List<Vector2>, bool> dic) {
        var start = p;
        var end = start + dir.normalized * 100000;
        Vector2? inter = null;
        if (dic == null) {
            return inter;
        }
        float mind = float.MaxValue;
        foreach (var item in dic) {
            var paths = item.Key;
            var b_close = item.Value;
            if (paths != null) {
                var jj = 1;
                if (b_close) {
                    jj = 0;
                }
                for (int i = 0; i < paths.Count - jj; i++) {
                    var p1 = paths[i];
                    var p2 = paths[(i + 1) % paths.Count];
                    var inter_p = Vector2.zero;
                    if (GeometryHelper.CheckStraightIntersect(start, end, p1, p2, ref inter_p, 0.01f)) {
                        if (GeometryHelper.CheckAtSegment(start, end, inter_p)) {
                            var dis = Vector2.Distance(start, inter_p);
                            if (!(dis < 1)) {
                                if (dis < mind) {
                                    mind = dis;
                                    inter = inter_p;
                                }
                            }
                        }
                    }
                }
            }
        }
        return inter;
    }
    /// <summary>
    /// 标注碎片的孔
    /// </summary>
    private void LableIn(List<List<SpellPlateAreaMng>> ms, List<Vector2> point_holes, List<Vector2> point_pxs, SpellPlateMng kit, int magin, float lable_w, ref List<string> Keys_in) {
        // Runs the single-region overload on every region of every group.
        if (ms == null) {
            return;
        }
        // 标注孔
        for (int j = 0; j < ms.Count; j++) {
            if (ms[j] == null) {
                continue;
            }
            for (int k = 0; k < ms[j].Count; k++) {
                LableIn(ms[j][k], point_holes, point_pxs, kit, magin, lable_w, ref Keys_in);
            }
        }
    }
    /// <summary>
    /// 标注碎片的孔
    /// </summary>
    private void LableIn(SpellPlateAreaMng target, List<Vector2> point_holes, List<Vector2> point_pxs, SpellPlateMng kit, int magin, float lable_w, ref List<string> Keys_in) {
        // Labels the gaps inside a region. A leaf region other than the plate root has its own
        // line outlines labelled edge by edge. A region with children gets, for each child group's
        // bounding rectangle, up to four labels from its edge midpoints to the nearest obstacle:
        // another child rectangle, the region's own bounding rectangle, or its line outlines. Each
        // child is then handled the same way, so the walk descends the whole region tree.
        if (target == null) {
            return;
        }
        if (target.infobase == null) {
            return;
        }
        if (target.infobase.template_outs == null) {
            return;
        }
        float tminx = GeometryHelper.GetMinX(target.infobase.template_outs);
        float tmaxx = GeometryHelper.GetMaxX(target.infobase.template_outs);
        float tminy = GeometryHelper.GetMinY(target.infobase.template_outs);
        float tmaxy = GeometryHelper.GetMaxY(target.infobase.template_outs);
        // All four side margins stay 0 here, so these labels sit directly on the spans they
        // measure.
        int magin_up = 0;
        int magin_down = 0;
        int magin_left = 0;
        int magin_right = 0;
        List<List<SpellPlateAreaMng>> childs = GetMeshPlaneChilds(target);
        if (childs.Count == 0) {
            if (target != kit.root) {
                List<List<Vector2>> ms = new List<List<Vector2>>();
                GetLinePathMeshInfo(target, ref ms);
                var dicinter = new Dictionary<List<Vector2>, bool>();
                for (int i = 0; i < ms.Count; i++) {
                    if (ms[i] == null) {
                        continue;
                    }
                    dicinter.Add(ms[i], false);
                }
                LableIn(dicinter, magin, ref Keys_in);
            }
            return;
        }
        Dictionary<List<Vector2>, bool> dickk = new Dictionary<List<Vector2>, bool>();
        for (int i = 0; i < childs.Count; i++) {
            if (childs[i] == null) {
                continue;
            }
            List<Vector2> bnbn = GetBoundsPoint(childs[i], kit);
            float cminx = GeometryHelper.GetMinX(bnbn);
            float cmaxx = GeometryHelper.GetMaxX(bnbn);
            float cminy = GeometryHelper.GetMinY(bnbn);
            float cmaxy = GeometryHelper.GetMaxY(bnbn);
            Vector2 p1 = new Vector2(cminx, cminy);
            Vector2 p2 = new Vector2(cminx, cmaxy);
            Vector2 p3 = new Vector2(cmaxx, cmaxy);
            Vector2 p4 = new Vector2(cmaxx, cminy);
            dickk.Add(new List<Vector2>() {
                p1,
                p2,
                p3,
                p4
            }, true);
        }
        // Taken before the region's own rectangle and outlines are added, so only child rectangles
        // are used as ray sources.
        var uniqueChilds = dickk.Keys.ToList();
        List<Vector2> rrr = new List<Vector2>() {
                    new Vector2(tminx,tminy),
                    new Vector2(tminx,tmaxy),
                    new Vector2(tmaxx,tmaxy),
                    new Vector2(tmaxx,tminy),
                };
        dickk.Add(rrr, true);
        var llls = new List<List<Vector2>>();
        // 切割的封闭区域
        GetLinePathMeshInfo(target, ref llls);
        for (int j = 0; j < llls.Count; j++) {
            if (llls[j] == null) {
                continue;
            }
            dickk.Add(llls[j], false);
        }
        for (int i = 0; i < uniqueChilds.Count; i++) {
            if (uniqueChilds[i] == null) {
                continue;
            }
            if (uniqueChilds[i].Count != 4) {
                continue;
            }
            var p1 = uniqueChilds[i][0];
            var p2 = uniqueChilds[i][1];
            var p3 = uniqueChilds[i][2];
            var p4 = uniqueChilds[i][3];
            // The corners are stored as min-min, min-max, max-max, max-min, so cp1 to cp4 are the
            // left, top, right and bottom edge midpoints, each cast outward on its own side.
            var cp1 = (p1 + p2) * 0.5f;
            var cp2 = (p2 + p3) * 0.5f;
            var cp3 = (p3 + p4) * 0.5f;
            var cp4 = (p4 + p1) * 0.5f;
            var cjl = GetInter(cp1, Vector2.left, dickk);
            var cju = GetInter(cp2, Vector2.up, dickk);
            var cjr = GetInter(cp3, Vector2.right, dickk);
            var cjd = GetInter(cp4, Vector2.down, dickk);
            // Horizontal distances use type 0 keys (x spans) and vertical ones type 3 keys (y
            // spans), so a span already labelled anywhere is not repeated.
            if (cjl != null) {
                LableSinge(cjl.Value, cp1, 0, magin_left, ref Keys_in);
            }
            if (cjr != null) {
                LableSinge(cp3, cjr.Value, 0, magin_right, ref Keys_in);
            }
            if (cju != null) {
                LableSinge(cju.Value, cp2, 3, magin_up, ref Keys_in);
            }
            if (cjd != null) {
                LableSinge(cjd.Value, cp4, 3, magin_down, ref Keys_in);
            }
        }
        LableIn(childs, point_holes, point_pxs, kit, magin, lable_w, ref Keys_in);
    }
    /// <summary>
    /// True when the segment is horizontal or vertical after rounding its coordinates to whole
    /// units.
    /// </summary>
    private static bool CheckHV(Vector2 p1, Vector2 p2) {
        return Mathf.RoundToInt(p1.x) == Mathf.RoundToInt(p2.x) || Mathf.RoundToInt(p1.y) == Mathf.RoundToInt(p2.y);
    }
    // 输入 path， 输出，key 为 垂直或水平 的线段， value 为 true 封闭 ，false 非封闭
    private static void PathsToHVPaths(List<Vector2> path, ref Dictionary<List<Vector2>, bool> dic) {
        // Each axis-aligned edge longer than 1 unit is added as its own open two-point path;
        // slanted edges are left out. Then the rounded bounding box is added. A flat path adds its
        // bottom edge and a vertical one its left edge. A path with both width and height adds its
        // four corners followed by the bottom and left edge points, as one open path. A path whose
        // extent rounds to one point adds nothing.
        if (path != null) {
            if (path.Count >= 2) {
                for (var i = 0; i < path.Count - 1; i++) {
                    var p1 = path[i];
                    var p2 = path[i + 1];
                    if (GeometryHelper.CheckEqual(p1, p2, 1)) {
                        continue;
                    }
                    if (CheckHV(p1, p2)) {
                        dic.Add(new List<Vector2>() {
                            p1,
                            p2,
                        }, false);
                    }
                }
                int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(path));
                int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(path));
                int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(path));
                int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(path));
                var hv_tuyuan = minx == maxx;
                var hv_tuzong = miny == maxy;
                bool b = false;
                List<Vector2> pps = new List<Vector2>();
                if (!hv_tuyuan && !hv_tuzong) {
                    pps.Add(new Vector2(minx, miny));
                    pps.Add(new Vector2(minx, maxy));
                    pps.Add(new Vector2(maxx, maxy));
                    pps.Add(new Vector2(maxx, miny));
                    b = true;
                }
                if (!hv_tuyuan) {
                    pps.Add(new Vector2(minx, miny));
                    pps.Add(new Vector2(maxx, miny));
                    b = false;
                }
                if (!hv_tuzong) {
                    pps.Add(new Vector2(minx, miny));
                    pps.Add(new Vector2(minx, maxy));
                    b = false;
                }
                if (pps.Count >= 2) {
                    dic.Add(pps, b);
                }
            }
        }
    }
    // 标注线
    private void LableIn(Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol, List<Vector2> root_out, int magin, ref List<string> Keys_in) {
        // Gathers axis-aligned segments from every line: from its outline paths when it has them,
        // otherwise from its centre line, and then from the plate outline root_out. The distances
        // between all of them are then labelled.
        var pspaths = new Dictionary<List<Vector2>, bool>();
        if (dic_centerline_outpol != null) {
            // 引线
            foreach (var item in dic_centerline_outpol) {
                if (item.Value == null) {
                    // 如果没有增加顺的轮廓 
                    PathsToHVPaths(item.Key, ref pspaths);
                }
                else if (item.Value != null) {
                    for (int i = 0; i < item.Value.Count; i++) {
                        PathsToHVPaths(item.Value[i], ref pspaths);
                    }
                }
            }
        }
        PathsToHVPaths(root_out, ref pspaths);
        LableIn(pspaths, magin, ref Keys_in);
    }
    /// <summary>
    /// Walks every edge of every path, wrapping closed paths back to their first point, and labels
    /// each edge's clearance to the other paths.
    /// </summary>
    private void LableIn(Dictionary<List<Vector2>, bool> dic, int magin, ref List<string> Keys_in) {
        if (dic == null) {
            return;
        }
        foreach (var item in dic) {
            var key = item.Key;
            var value = item.Value;
            if (key == null) {
                continue;
            }
            if (key.Count < 2) {
                continue;
            }
            var jj = 1;
            if (value) {
                jj = 0;
            }
            for (int i = 0; i < key.Count - jj; i++) {
                var p1 = key[i];
                var p2 = key[(i + 1) % key.Count];
                LableIn(key, p1, p2, dic, magin, ref Keys_in);
            }
        }
    }
    /// <summary>
    /// Casts from the edge midpoint both ways along its perpendicular and labels the distance to
    /// the nearest crossing edge on each side. b_h is true for a vertical edge (equal x); its
    /// clearances are horizontal and keyed as x spans. Otherwise they are vertical and keyed as y
    /// spans. Edges shorter than 1 unit are skipped.
    /// </summary>
    private void LableIn(List<Vector2> belong, Vector2 p1, Vector2 p2, Dictionary<List<Vector2>, bool> dic, int magin, ref List<string> Keys_in) {
        if (GeometryHelper.CheckEqual(p1, p2, 1)) {
            return;
        }
        var cp = (p1 + p2) * 0.5f;
        var dir = GeometryHelper.Rotate(p2 - p1, 90);
        bool b_h = Mathf.RoundToInt(p1.x) == Mathf.RoundToInt(p2.x);
        bool b_inothatbelong_01 = false;
        bool b_inothatbelong_02 = false;
        var inter1 = GetInter1(belong, cp, dir, dic, ref b_inothatbelong_01, b_h);
        var inter2 = GetInter1(belong, cp, -dir, dic, ref b_inothatbelong_02, b_h);
        // After both searches the flags are set to true, so every label below is drawn on a
        // baseline at the edge's lower coordinate plus magin instead of through the midpoint. A
        // vertical edge from y 100 to 400 with magin 40 is measured along y = 140.
        b_inothatbelong_01 = true;
        b_inothatbelong_02 = true;
        if (b_h) {
            float minx = Mathf.Min(p1.y, p2.y);
            if (inter1 != null) {
                var ip1 = cp;
                var ip2 = inter1.Value;
                if (b_inothatbelong_01) {
                    ip1 = new Vector2(cp.x, minx + magin);
                    ip2 = new Vector2(inter1.Value.x, minx + magin);
                }
                LableSinge(ip1, ip2, 0, 0, ref Keys_in);
            }
            if (inter2 != null) {
                var ip1 = cp;
                var ip2 = inter2.Value;
                if (b_inothatbelong_02) {
                    ip1 = new Vector2(cp.x, minx + magin);
                    ip2 = new Vector2(inter2.Value.x, minx + magin);
                }
                LableSinge(ip1, ip2, 0, 0, ref Keys_in);
            }
        }
        else {
            float minx = Mathf.Min(p1.x, p2.x);
            if (inter1 != null) {
                var ip1 = cp;
                var ip2 = inter1.Value;
                if (b_inothatbelong_01) {
                    ip1 = new Vector2(minx + magin, cp.y);
                    ip2 = new Vector2(minx + magin, inter1.Value.y);
                }
                LableSinge(ip1, ip2, 3, 0, ref Keys_in);
            }
            if (inter2 != null) {
                var ip1 = cp;
                var ip2 = inter2.Value;
                if (b_inothatbelong_02) {
                    ip1 = new Vector2(minx + magin, cp.y);
                    ip2 = new Vector2(minx + magin, inter2.Value.y);
                }
                LableSinge(ip1, ip2, 3, 0, ref Keys_in);
            }
        }
    }
    /// <summary>
    /// Works like GetInter, but a hit only counts when the ray crosses strictly inside the hit
    /// edge's span on the other axis. For a horizontal ray at y 50 (bx), an edge from y 0 to 100
    /// counts, while an edge from y 50 to 100, which the ray only touches at its end, does not.
    /// b_atbelong reports whether the nearest accepted hit lies on the source path itself.
    /// </summary>
    private Vector2? GetInter1(List<Vector2> belong, Vector2 p, Vector2 dir, Dictionary<List<Vector2>, bool> dic, ref bool b_atbelong, bool bx) {
        var start = p;
        var end = start + dir.normalized * 100000;
        Vector2? inter = null;
        if (dic == null) {
            return inter;
        }
        float minthatbelong = float.MaxValue;
        float maxthatbelong = float.MinValue;
        float minx = float.MaxValue;
        float maxx = float.MinValue;
        if (bx) {
            minthatbelong = Mathf.Min(start.y, end.y);
            maxthatbelong = Mathf.Max(start.y, end.y);
        }
        else {
            minthatbelong = Mathf.Min(start.x, end.x);
            maxthatbelong = Mathf.Max(start.x, end.x);
        }
        float mind = float.MaxValue;
        foreach (var item in dic) {
            var paths = item.Key;
            var b_close = item.Value;
            if (paths != null) {
                var jj = 1;
                if (b_close) {
                    jj = 0;
                }
                for (int i = 0; i < paths.Count - jj; i++) {
                    var p1 = paths[i];
                    var p2 = paths[(i + 1) % paths.Count];
                    var inter_p = Vector2.zero;
                    if (GeometryHelper.CheckStraightIntersect(start, end, p1, p2, ref inter_p, 0.01f)) {
                        if (GeometryHelper.CheckAtSegment(start, end, inter_p)) {
                            if (bx) {
                                minx = Mathf.Min(p1.y, p2.y);
                                maxx = Mathf.Max(p1.y, p2.y);
                            }
                            else {
                                minx = Mathf.Min(p1.x, p2.x);
                                maxx = Mathf.Max(p1.x, p2.x);
                            }
                            if ((minx > minthatbelong && minx < maxthatbelong) || (maxx > minthatbelong && maxx < maxthatbelong) || (minthatbelong > minx && minthatbelong < maxx) || (maxthatbelong > minx && maxthatbelong < maxx)) {
                                var dis = Vector2.Distance(start, inter_p);
                                if (!(dis < 1)) {
                                    if (dis < mind) {
                                        mind = dis;
                                        inter = inter_p;
                                        b_atbelong = paths == belong;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return inter;
    }
    /// <summary>
    /// 检查产品引线的位置
    /// </summary>
    private void CheckLeadProduct() {
        // Arranges the product leader texts above the plate. In list order, a label joins the
        // current column while its x is not past the column's furthest right edge (x plus width);
        // otherwise it starts a new column. It reads lable_out_up_magin, so the outer size labels
        // must be laid out first. The tallest stack plus 2% of the plate size is stored in
        // lable_lead_up_magin.
        SpellPlateMng pmng = conmng.mng;
        if (pmng == null) {
            return;
        }
        if (pmng.info == null) {
            return;
        }
        float minx1 = GeometryHelper.GetMinX(pmng.info.template_list2);
        float maxx1 = GeometryHelper.GetMaxX(pmng.info.template_list2);
        float miny1 = GeometryHelper.GetMinY(pmng.info.template_list2);
        float maxy1 = GeometryHelper.GetMaxY(pmng.info.template_list2);
        float targetsize = Mathf.Max(maxx1 - minx1, maxy1 - miny1);
        List<List<UILableLeadText>> kkk = new List<List<UILableLeadText>>();
        for (int k = 0; k < text_product_lead.Count; k++) {
            if (text_product_lead[k] == null) {
                continue;
            }
            var pos = text_product_lead[k].GetPoint();
            if (kkk.Count == 0) {
                kkk.Add(new List<UILableLeadText>() {
                    text_product_lead[k]
                });
            }
            else {
                // 遍历找到行
                var keylist = kkk[kkk.Count - 1];
                var minx2 = float.MinValue;
                for (int m = 0; m < keylist.Count; m++) {
                    var pos1 = keylist[m].GetPoint();
                    var size1 = keylist[m].GetSizeDelta(con);
                    var maxx2 = pos1.x + size1.x;
                    if (minx2 < maxx2) {
                        minx2 = maxx2;
                    }
                }
                if (minx2 < pos.x) {
                    kkk.Add(new List<UILableLeadText>() {
                        text_product_lead[k]
                    });
                }
                else {
                    keylist.Add(text_product_lead[k]);
                }
            }
        }
        float mddd = targetsize * 0.02f;
        float miny = maxy1 + lable_out_up_magin;
        float maxloffct = 0;
        for (int i = 0; i < kkk.Count; i++) {
            if (kkk[i] == null) {
                continue;
            }
            if (kkk[i].Count == 0) {
                continue;
            }
            // Each column is stacked from maxy1 + lable_out_up_magin. The offset starts at the
            // height sum of all labels but the first, and each label is placed and then lowered by
            // its own height: three labels 20 high land at offsets 40, 20 and 0.
            float loffyset = 0;
            for (int j = 1; j < kkk[i].Count; j++) {
                if (kkk[i][j] == null) {
                    continue;
                }
                var size1 = kkk[i][j].GetSizeDelta(con);
                loffyset += size1.y;
            }
            if (maxloffct < loffyset) {
                maxloffct = loffyset;
            }
            for (int j = 0; j < kkk[i].Count; j++) {
                if (kkk[i][j] == null) {
                    continue;
                }
                var pos1 = kkk[i][j].GetPoint();
                var size1 = kkk[i][j].GetSizeDelta(con);
                kkk[i][j].SetData(new Vector2(pos1.x, miny + loffyset), new Vector2(pos1.x + size1.x, miny + loffyset));
                loffyset -= size1.y;
            }
        }
        lable_lead_up_magin = maxloffct + mddd;
    }
    /// <summary>
    /// Maps each product description to one anchor point. For line products with a non-zero profile
    /// and non-zero data type, the anchor is the midpoint of the first segment of the first path;
    /// for areas, it is lable_center. The first item with a given description wins, so repeated
    /// products get a single leader.
    /// </summary>
    private Dictionary<string, Vector2> GetProductDic() {
        Dictionary<string, Vector2> dic_product = new Dictionary<string, Vector2>();
        if (conmng == null) {
            return dic_product;
        }
        if (conmng.mng == null) {
            return dic_product;
        }
        var products = conmng.mng.GetComponentsInChildren<SpellPlateLineCutGTMng>();
        var areaproducts = conmng.mng.GetComponentsInChildren<SpellPlateAreaMng>();
        for (int i = 0; i < products.Length; i++) {
            SpellPlateLineCutGTMng p = products[i];
            if (p == null) {
                continue;
            }
            if (p.singe_paths == null) {
                continue;
            }
            if (p.profile == null) {
                continue;
            }
            if (p.profile.GetX() == 0 || p.profile.GetY() == 0) {
                continue;
            }
            if (p.data == null) {
                continue;
            }
            if (p.data.type == 0) {
                continue;
            }
            var key = GetInfo(p);
            if (key == string.Empty) {
                continue;
            }
            if (dic_product.ContainsKey(key)) {
                continue;
            }
            var pspsp = conmng.mng.Vector3ToVector2(p.singe_paths);
            if (pspsp == null) {
                continue;
            }
            if (pspsp.Count == 0) {
                continue;
            }
            if (pspsp[0] == null) {
                continue;
            }
            if (pspsp[0].Count < 2) {
                continue;
            }
            var pcc = pspsp[0];
            dic_product.Add(key, (pcc[0] + pcc[1]) * 0.5f);
        }
        for (int i = 0; i < areaproducts.Length; i++) {
            var p = areaproducts[i];
            if (p == null) {
                continue;
            }
            var key = GetInfo(p);
            if (key == string.Empty) {
                continue;
            }
            if (dic_product.ContainsKey(key)) {
                continue;
            }
            if (p.lable_center.HasValue) {
                dic_product.Add(key, p.lable_center.Value);
            }
        }
        return dic_product;
    }
    /// <summary>
    /// Builds the description of a line product: a fixed custom marker when it has a custom light,
    /// otherwise the basic component name followed by a space, then a size part with profile X and
    /// Y joined by an asterisk, for example ending 20*10.
    /// </summary>
    private string GetInfo(SpellPlateLineCutGTMng target) {
        if (target == null) {
            return "";
        }
        string str = "";
        if (target.CheckHaveCustomLight()) {
            str += "定制";
        }
        else {
            var iid = target.GetProductTextureID();
            if (iid != null) {
                var mng = SceneInterfaceFunHelper.GetBasicComponent(iid.Value);
                if (mng != null) {
                    str += mng.name + " ";
                }
            }
        }
        if (target.profile != null) {
            str += "尺寸:" + target.profile.GetX() + "*" + target.profile.GetY();
        }
        return str;
    }
    /// <summary>
    /// Areas of 0.005 or less give an empty string, which GetProductDic skips. Otherwise the text
    /// is the custom marker or the basic component name, with no size part.
    /// </summary>
    private string GetInfo(SpellPlateAreaMng target) {
        if (target == null) {
            return "";
        }
        string str = "";
        if (target.GetArea() <= 0.005f) {
            return str;
        }
        if (target.CheckHaveCustomLight()) {
            str += "定制";
        }
        else {
            var iid = target.GetProductTextureID();
            if (iid != null) {
                var mng = SceneInterfaceFunHelper.GetBasicComponent(iid.Value);
                if (mng != null) {
                    str += mng.name;
                }
            }
        }
        return str;
    }
    /// <summary>
    /// 获取每个线的中轴线和偏移
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateMng kit, SpellPlateLineOpenMng item, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol) {
        // For an open line: when no child carries a SpellPlateLineCutGTMng, the centre line is
        // stored with a null outline list; otherwise each child's outlines are added through the
        // SpellPlateLineCutGTMng overload.
        if (kit == null) {
            return;
        }
        if (kit.info == null) {
            return;
        }
        if (item == null) {
            return;
        }
        if (item.infobase == null) {
            return;
        }
        if (item.infobase.template_line_base == null) {
            return;
        }
        var centerline = item.infobase.template_line_base.GetPaths();
        if (centerline == null) {
            return;
        }
        if (centerline.Count < 2) {
            return;
        }
        var transform = item.transform;
        if (transform == null) {
            return;
        }
        List<SpellPlateLineCutGTMng> gts = new List<SpellPlateLineCutGTMng>();
        for (int i = 0; i < transform.childCount; i++) {
            var c = transform.GetChild(i);
            if (c == null) {
                continue;
            }
            var gt = c.GetComponent<SpellPlateLineCutGTMng>();
            if (gt == null) {
                continue;
            }
            gts.Add(gt);
        }
        if (gts.Count == 0) {
            dic_centerline_outpol.Add(centerline, null);
            return;
        }
        for (int i = 0; i < gts.Count; i++) {
            var target = gts[i];
            if (target == null) {
                continue;
            }
            GetLinePathMeshInfo(kit, target, ref at_root_path_interline, ref dic_centerline_outpol);
        }
    }
    /// <summary>
    /// Does the same for a closed cut, reading its centre line from info.lineinfo.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateMng kit, SpellPlateAreaCloseMng item, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol) {
        if (kit == null) {
            return;
        }
        if (kit.info == null) {
            return;
        }
        if (item == null) {
            return;
        }
        if (item.infobase == null) {
            return;
        }
        if (item.info.lineinfo == null) {
            return;
        }
        if (item.info.lineinfo.template_line_base == null) {
            return;
        }
        var centerline = item.info.lineinfo.template_line_base.GetPaths();
        if (centerline == null) {
            return;
        }
        if (centerline.Count < 2) {
            return;
        }
        var transform = item.transform;
        if (transform == null) {
            return;
        }
        List<SpellPlateLineCutGTMng> gts = new List<SpellPlateLineCutGTMng>();
        for (int i = 0; i < transform.childCount; i++) {
            var c = transform.GetChild(i);
            if (c == null) {
                continue;
            }
            var gt = c.GetComponent<SpellPlateLineCutGTMng>();
            if (gt == null) {
                continue;
            }
            gts.Add(gt);
        }
        if (gts.Count == 0) {
            dic_centerline_outpol.Add(centerline, null);
            return;
        }
        for (int i = 0; i < gts.Count; i++) {
            var target = gts[i];
            if (target == null) {
                continue;
            }
            GetLinePathMeshInfo(kit, target, ref at_root_path_interline, ref dic_centerline_outpol);
        }
    }
    /// <summary>
    /// Copies each centre line with its outlines. With exactly two outlines (contour and
    /// extension), a centre line end that lies on the plate's outer boundary clips both outlines
    /// there. The boundary segment from CheckIsAtRootOut is intersected, as infinite lines, with
    /// the first or last segment of each outline. When both meet, the outline ends are replaced and
    /// the crossing pair is recorded in at_root_path_interline. Other entries are stored as they
    /// are.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateMng kit, SpellPlateLineCutGTMng item, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol) {
        if (kit == null) {
            return;
        }
        if (item == null) {
            return;
        }
        if (item.dic_centerline_outpol == null) {
            return;
        }
        foreach (var item_del in item.dic_centerline_outpol) {
            if (item_del.Key == null) {
                continue;
            }
            if (item_del.Value == null) {
                continue;
            }
            if (item_del.Key.Count < 2) {
                continue;
            }
            // 判断端点是否越界 并且进行求交
            var start = item_del.Key[0];
            var end = item_del.Key[item_del.Key.Count - 1];
            if (item_del.Value.Count == 2) {
                // 判断端点是否越界
                Vector2 start_in1 = Vector2.zero;
                Vector2 end_in1 = Vector2.zero;
                // 轮廓
                var p1_s = item_del.Value[0];
                // 外延
                var p2_s = item_del.Value[1];
                // The outline points are copied into new lists first, so replacing their ends
                // leaves the product's own paths untouched.
                List<Vector2> pp1 = new List<Vector2>();
                List<Vector2> pp2 = new List<Vector2>();
                pp1.AddRange(p1_s);
                pp2.AddRange(p2_s);
                if (kit.info.CheckIsAtRootOut(start, ref start_in1, ref end_in1)) {
                    Vector2 start_inter = Vector2.zero;
                    Vector2 end_inter = Vector2.zero;
                    var p1_p2 = pp1[0];
                    var p2_p2 = pp1[1];
                    var p3_p2 = pp2[0];
                    var p4_p2 = pp2[1];
                    var check1 = GeometryHelper.CheckStraightIntersect(start_in1, end_in1, p1_p2, p2_p2, ref start_inter, 0.01f);
                    var check2 = GeometryHelper.CheckStraightIntersect(start_in1, end_in1, p3_p2, p4_p2, ref end_inter, 0.01f);
                    if (check1 & check2) {
                        at_root_path_interline.Add(new List<Vector2>() { start_inter, end_inter});
                        pp1[0] = start_inter;
                        pp2[0] = end_inter;
                    }
                }
                if (kit.info.CheckIsAtRootOut(end, ref start_in1, ref end_in1)) {
                    Vector2 start_inter = Vector2.zero;
                    Vector2 end_inter = Vector2.zero;
                    var p1_p2 = pp1[pp1.Count - 1];
                    var p2_p2 = pp1[pp1.Count - 2];
                    var p3_p2 = pp2[pp2.Count - 1];
                    var p4_p2 = pp2[pp2.Count - 2];
                    var check1 = GeometryHelper.CheckStraightIntersect(start_in1, end_in1, p1_p2, p2_p2, ref start_inter, 0.01f);
                    var check2 = GeometryHelper.CheckStraightIntersect(start_in1, end_in1, p3_p2, p4_p2, ref end_inter, 0.01f);
                    if (check1 & check2) {
                        at_root_path_interline.Add(new List<Vector2>() { start_inter, end_inter });
                        pp1[pp1.Count - 1] = start_inter;
                        pp2[pp2.Count - 1] = end_inter;
                    }
                }
                dic_centerline_outpol.Add(item_del.Key, new List<List<Vector2>>() {
                    pp1,
                    pp2
                });
            }
            else {
                dic_centerline_outpol.Add(item_del.Key, item_del.Value);
            }
        }
    }
    /// <summary>
    /// Runs the open-line and closed-cut overloads over every cut of the plate, filling both output
    /// collections.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateMng kit, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol) {
        if (kit == null) {
            return;
        }
        // 开口
        if (kit.ls_open_cut != null) {
            for (int i = 0; i < kit.ls_open_cut.Count; i++) {
                var item = kit.ls_open_cut[i];
                if (item == null) {
                    continue;
                }
                GetLinePathMeshInfo(kit, item, ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }
        if (kit.as_close_cut != null) {
            for (int i = 0; i < kit.as_close_cut.Count; i++) {
                var item = kit.as_close_cut[i];
                if (item == null) {
                    continue;
                }
                GetLinePathMeshInfo(kit, item, ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }
    }
    /// <summary>
    /// Supplies the outline paths of a closed area for clearance labels. Areas flagged gt add
    /// nothing. Without product children the template centre line is used; otherwise every outline
    /// path of every child is added.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateAreaCloseMng target, ref List<List<Vector2>> paths) {
        if (target == null) {
            return;
        }
        if (target.gt) {
            return;
        }
        if (target.info == null) {
            return;
        }
        if (target.info.lineinfo == null) {
            return;
        }
        if (target.info.lineinfo.template_line == null) {
            return;
        }
        var centerline = target.info.lineinfo.template_line.GetPaths();
        if (centerline == null) {
            return;
        }
        var transform = target.transform;
        if (transform == null) {
            return;
        }
        List<SpellPlateLineCutGTMng> gts = new List<SpellPlateLineCutGTMng>();
        for (int i = 0; i < transform.childCount; i++) {
            var c = transform.GetChild(i);
            if (c == null) {
                continue;
            }
            var gt = c.GetComponent<SpellPlateLineCutGTMng>();
            if (gt == null) {
                continue;
            }
            gts.Add(gt);
        }
        if (gts.Count == 0) {
            paths.Add(centerline);
            return;
        }
        for (int j = 0; j < gts.Count; j++) {
            var gt = gts[j];
            if (gt == null) {
                continue;
            }
            if (gt.dic_centerline_outpol == null) {
                continue;
            }
            foreach (var item_del in gt.dic_centerline_outpol) {
                if (item_del.Value != null) {
                    paths.AddRange(item_del.Value);
                }
            }
        }
    }
    /// <summary>
    /// For an open area, collects the product children of the parent plate's open cut lines whose
    /// IDs the area contains. With none, the area's own template_outs is used; otherwise every
    /// outline path of those products is added.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateAreaOpenMng target, ref List<List<Vector2>> paths) {
        if (target == null) {
            return;
        }
        if (target.info == null) {
            return;
        }
        var p = target.belong;
        if (p == null) {
            return;
        }
        List<SpellPlateLineCutGTMng> vkkgg = new List<SpellPlateLineCutGTMng>();
        for (int i = 0; i < p.ls_open_cut.Count; i++) {
            if (p.ls_open_cut[i] == null) {
                continue;
            }
            if (p.ls_open_cut[i].info == null) {
                continue;
            }
            int lineid = p.ls_open_cut[i].info.GetLineID();
            if (!target.CheckContainsLineID(lineid)) {
                continue;
            }
            var tf = p.ls_open_cut[i].transform;
            if (tf == null) {
                continue;
            }
            for (int j = 0; j < tf.childCount; j++) {
                var item_g = tf.GetChild(j);
                if (item_g == null) {
                    continue;
                }
                var item_g_c = item_g.GetComponent<SpellPlateLineCutGTMng>();
                if (item_g_c == null) {
                    continue;
                }
                vkkgg.Add(item_g_c);
            }
        }
        if (vkkgg.Count == 0) {
            paths.Add(target.info.template_outs);
            return;
        }
        for (int j = 0; j < vkkgg.Count; j++) {
            var gt = vkkgg[j];
            if (gt == null) {
                continue;
            }
            if (gt.dic_centerline_outpol == null) {
                continue;
            }
            foreach (var item_del in gt.dic_centerline_outpol) {
                if (item_del.Value != null) {
                    paths.AddRange(item_del.Value);
                }
            }
        }
    }
    /// <summary>
    /// Dispatches to the closed or open overload by the area's runtime type; any other type adds
    /// nothing.
    /// </summary>
    private void GetLinePathMeshInfo(SpellPlateAreaMng target, ref List<List<Vector2>> paths) {
        if (target == null) {
            return;
        }
        if (target is SpellPlateAreaCloseMng) {
            GetLinePathMeshInfo(target as SpellPlateAreaCloseMng, ref paths);
        }
        else if (target is SpellPlateAreaOpenMng) {
            GetLinePathMeshInfo(target as SpellPlateAreaOpenMng, ref paths);
        }
    }
    /// <summary>
    /// Casts a ray straight up 50000 units from p and tracks the highest y at which it crosses an
    /// edge of the plate outline.
    /// </summary>
    private float? GetInterHeight(Vector2 p) {
        SpellPlateMng kit = conmng.mng;
        if (kit == null) {
            return null;
        }
        SpellPlateInfo info = kit.info;
        if (info == null) {
            return null;
        }
        Vector2 start = p;
        Vector2 end = start + new Vector2(0, 50000);
        float? maxY = float.MinValue;
        for (int i = 0; i < info.template_list2.Count; i++) {
            var p1 = info.template_list2[i];
            var p2 = info.template_list2[(i + 1) % info.template_list2.Count];
            Vector2 inter_p = Vector2.zero;
            if (GeometryHelper.CheckSegmentIntersect(start, end, p1, p2, ref inter_p, 0.01f)) {
                if (GeometryHelper.CheckAtSegment(start, end, inter_p)) {
                    if (!maxY.HasValue) {
                        maxY = inter_p.y;
                    }
                    else {
                        if (inter_p.y > maxY) {
                            maxY = inter_p.y;
                        }
                    }
                }
            }
        }
        return maxY;
    }
    /// <summary>
    /// Builds the read-only outer and inner size labels once. While any exist it only restacks the
    /// product leaders, so a rebuild needs Clear or ClearOutSizeLabelsInput first. All spacing
    /// scales with the plate's larger side.
    /// </summary>
    private void CheckOnOutSizeLabelsNew() {
        SpellPlateMng pmng = conmng.mng;
        if (pmng == null) {
            return;
        }
        SpellPlateInfo info = pmng.info;
        if (info == null) {
            return;
        }
        float minx1 = GeometryHelper.GetMinX(info.template_list2);
        float maxx1 = GeometryHelper.GetMaxX(info.template_list2);
        float miny1 = GeometryHelper.GetMinY(info.template_list2);
        float maxy1 = GeometryHelper.GetMaxY(info.template_list2);
        float targetsize = Mathf.Max(maxx1 - minx1, maxy1 - miny1);
        if (text_size_outs.Count != 0 || text_product_lead.Count != 0) {
            CheckLeadProduct();
            return;
        }
        // 添加标注 强制排列
        int magin_up = Mathf.RoundToInt(targetsize * 0.025f);
        // For a 2000 plate: magin_up 50, magin_down 90 and lable_w 44, and every side starts at
        // the 50 margin.
        int magin_down = Mathf.RoundToInt(targetsize * 0.045f);
        float lable_w = targetsize * 0.022f;
        int out_up_magin = magin_up;
        int out_down_magin = magin_up;
        int out_left_magin = magin_up;
        int out_right_magin = magin_up;
        // 孔的轮廓
        List<List<Vector2>> outmesh = new List<List<Vector2>>();
        // 框内的轮廓
        Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol = new Dictionary<List<Vector2>, List<List<Vector2>>>();
        // 获取管线偏移轨迹和管线中轴线
        GetLinePathMeshInfo(pmng, ref outmesh, ref dic_centerline_outpol);
        // 获取碎片
        var childmesh = GetMeshPlaneChilds(pmng.root);
        List<Vector2> ps1 = info.template_list2;
        var holepoints = GetHolesPoints();
        var atroot = GetAtRootPoints(outmesh);
        List<string> Keys_out = new List<string>();
        List<string> Keys_out_up_lables = new List<string>();
        List<string> Keys_out_down_lables = new List<string>();
        List<string> Keys_out_left_lables = new List<string>();
        List<string> Keys_out_right_lables = new List<string>();
        bool bup = false;
        bool bdown = false;
        bool bleft = false;
        bool bright = false;
        // First ring: each side's chain uses every outline vertex, every boundary crossing of a
        // line outline and every boundary cut endpoint, so it dimensions the position of each
        // feature along that edge.
        List<Vector2> allps = new List<Vector2>();
        allps.AddRange(ps1);
        for (int i = 0; i < outmesh.Count; i++) {
            if (outmesh[i] == null) {
                continue;
            }
            allps.AddRange(outmesh[i]);
        }
        allps.AddRange(atroot);
        allps.AddRange(holepoints);
        LablesListUpDownLeftRight(allps, out_up_magin, out_down_magin, out_left_magin, out_right_magin, magin_down, lable_w, Keys_out_up_lables, Keys_out_down_lables, Keys_out_left_lables, Keys_out_right_lables, ref bup, ref bdown, ref bleft, ref bright, ref Keys_out);
        // A side that got a first ring pushes its second ring out by magin_down (90 in the 2000
        // example) so the two rows do not overlap.
        if (bup) {
            out_up_magin += magin_down;
        }
        if (bdown) {
            out_down_magin += magin_down;
        }
        if (bleft) {
            out_left_magin += magin_down;
        }
        if (bright) {
            out_right_magin += magin_down;
        }
        // Second ring: the four corners of the bounding box give one overall length per side. Its
        // key matches the first ring's only when the first ring held just the corners, and in that
        // case the side is skipped.
        allps.Clear();
        allps.Add(new Vector2(minx1, miny1));
        allps.Add(new Vector2(minx1, maxy1));
        allps.Add(new Vector2(maxx1, maxy1));
        allps.Add(new Vector2(maxx1, miny1));
        LablesListUpDownLeftRight(allps, out_up_magin, out_down_magin, out_left_magin, out_right_magin, magin_down, lable_w, Keys_out_up_lables, Keys_out_down_lables, Keys_out_left_lables, Keys_out_right_lables, ref bup, ref bdown, ref bleft, ref bright, ref Keys_out);
        // zoom2 (40 for a 2000 plate) is added to the stored outer margins and used as the
        // baseline offset of the inner clearance labels.
        float zoom2 = targetsize * 0.02f;
        lable_out_left_magin = out_left_magin + zoom2;
        lable_out_right_magin = out_right_magin + zoom2;
        lable_out_up_magin = out_up_magin + zoom2;
        lable_out_down_magin = out_down_magin + zoom2;
        // 判断中间
        LableIn(dic_centerline_outpol, ps1, Mathf.RoundToInt(zoom2), ref Keys_out);
        var pxdic = GetProductDic();
        Dictionary<string, string> pxdic1 = new Dictionary<string, string>();
        // 检查产品引线
        foreach (var item in pxdic) {
            // Product positions are matched back to names through their rounded coordinates. Two
            // products whose centres round to the same millimetre share this key; the last one keeps it.
            string key = Mathf.RoundToInt(item.Value.x).ToString() + "_" + Mathf.RoundToInt(item.Value.y).ToString();
            pxdic1[key] = item.Key;
        }
        List<Vector2> pps = pxdic.Values.ToList();
        // OrderBy is stable, so after the descending y sort the list ends up ordered by x, with
        // points of equal x kept top to bottom.
        pps = pps.OrderByDescending(v => v.y).OrderBy(v => v.x).ToList();
        Dictionary<int, List<Vector2>> dic_all = new Dictionary<int, List<Vector2>>();
        for (int i = 0; i < pps.Count; i++) {
            int key = Mathf.RoundToInt(pps[i].x);
            if (dic_all.ContainsKey(key)) {
                dic_all[key].Add(pps[i]);
            }
            else {
                dic_all.Add(key, new List<Vector2>() {
                    pps[i]
                });
            }
        }
        // Creates one leader for each point whose rounded position matches a description, column
        // by column and top to bottom within a column; CheckLeadProduct then stacks them.
        System.Action<Dictionary<int, List<Vector2>>> FindSelection = (target) => {
            if (target != null) {
                foreach (var item in target) {
                    var temp = item.Value;
                    temp = temp.OrderByDescending(v => v.y).ToList();
                    for (int k = 0; k < temp.Count; k++) {
                        var p = temp[k];
                        string key = Mathf.RoundToInt(p.x).ToString() + "_" + Mathf.RoundToInt(p.y).ToString();
                        if (pxdic1.ContainsKey(key)) {
                            var info_name = pxdic1[key];
                            UILableLeadText ui = GetUILableLeadText();
                            ui.SetData(p, info_name);
                            ui.transform.localScale = Vector3.one;
                            ui.gameObject.SetActive(true);
                            text_product_lead.Add(ui);
                        }
                    }
                }
            }
        };
        FindSelection?.Invoke(dic_all);
        CheckLeadProduct();
    }
    /// <summary>
    /// Gathers the points that bound a region including its products. For an open area these are
    /// the millimetre points of products on the plate's open cut lines it contains; for a closed
    /// area, those of its own product children. In both cases the region's template_outs are added.
    /// </summary>
    private static List<Vector2> GetBoundsPoint(SpellPlateAreaMng mng, SpellPlateMng kit) {
        List<Vector2> vs = new List<Vector2>();
        if (mng == null) {
            return vs;
        }
        if (mng.infobase == null) {
            return vs;
        }
        if (mng is SpellPlateAreaOpenMng) {
            SpellPlateAreaOpenMng mng_open = mng as SpellPlateAreaOpenMng;
            if (mng_open != null) {
                for (int i = 0; i < kit.ls_open_cut.Count; i++) {
                    if (kit.ls_open_cut[i] == null) {
                        continue;
                    }
                    if (kit.ls_open_cut[i].info == null) {
                        continue;
                    }
                    int lineid = kit.ls_open_cut[i].info.GetLineID();
                    if (!mng_open.CheckContainsLineID(lineid)) {
                        continue;
                    }
                    var ggts = kit.ls_open_cut[i].gameObject.GetComponentsInChildren<SpellPlateLineCutGTMng>();
                    for (int j = 0; j < ggts.Length; j++) {
                        if (ggts[j] == null) {
                            continue;
                        }
                        vs.AddRange(kit.Vector3ToVector2(ggts[j].vector3s_mm));
                    }
                }
            }
        }
        else if (mng is SpellPlateAreaCloseMng) {
            var ggts = mng.gameObject.GetComponentsInChildren<SpellPlateLineCutGTMng>();
            for (int i = 0; i < ggts.Length; i++) {
                if (ggts[i] == null) {
                    continue;
                }
                vs.AddRange(kit.Vector3ToVector2(ggts[i].vector3s_mm));
            }
        }
        vs.AddRange(mng.infobase.template_outs);
        return vs;
    }
    /// <summary>
    /// Joins the bounding points of every region in a group.
    /// </summary>
    private static List<Vector2> GetBoundsPoint(List<SpellPlateAreaMng> mng, SpellPlateMng kit) {
        List<Vector2> vs = new List<Vector2>();
        if (mng == null) {
            return vs;
        }
        for (int i = 0; i < mng.Count; i++) {
            vs.AddRange(GetBoundsPoint(mng[i], kit));
        }
        return vs;
    }
    /// <summary>
    /// Returns the corner rectangle of the points in min-min, min-max, max-max, max-min order; a
    /// null list gives four zero points.
    /// </summary>
    private static List<Vector2> GetBounds(List<Vector2> list) {
        float minx = 0, maxx = 0, miny = 0, maxy = 0;
        if (list != null) {
            minx = GeometryHelper.GetMinX(list);
            maxx = GeometryHelper.GetMaxX(list);
            miny = GeometryHelper.GetMinY(list);
            maxy = GeometryHelper.GetMaxY(list);
        }
        var p1 = new Vector2(minx, miny);
        var p2 = new Vector2(minx, maxy);
        var p3 = new Vector2(maxx, maxy);
        var p4 = new Vector2(maxx, miny);
        return new List<Vector2>() {
            p1,
            p2,
            p3,
            p4
        };
    }
    private static List<Vector2> GetBounds(SpellPlateAreaMng mng, SpellPlateMng kit) {
        return GetBounds(GetBoundsPoint(mng, kit));
    }
    private static List<Vector2> GetBounds(List<SpellPlateAreaMng> mng, SpellPlateMng kit) {
        return GetBounds(GetBoundsPoint(mng, kit));
    }
    /// <summary>
    /// Door texts exist only while labels are shown and the editor is not busy, and once built they
    /// are kept until cleared. Each door area among the root, open cut and closed cut areas gets a
    /// fixed text at the label centre of its plane mesh.
    /// </summary>
    private void CheckDWText() {
        if (conmng == null || con == null || !con.b_show_label || conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.save) {
            ClearDWText();
            return;
        }
        if (text_dws.Count != 0) {
            return;
        }
        List<SpellPlateAreaMng> areas = new List<SpellPlateAreaMng>();
        if (conmng.mng.as_open_cut != null) {
            areas.Add(conmng.mng.root);
        }
        if (conmng.mng.as_open_cut != null) {
            areas.AddRange(conmng.mng.as_open_cut);
        }
        if (conmng.mng.as_close_cut != null) {
            areas.AddRange(conmng.mng.as_close_cut);
        }
        for (int i = 0; i < areas.Count; i++) {
            var item = areas[i];
            if (item == null) {
                continue;
            }
            if (item.CheckIsDoorArea()) {
                var center = GeometryHelper.GetLableCenter(item.plane_vs2, item.plane_ts);
                UILableText ui = GetUILableText();
                ui.SetData(center, "出入门位置");
                ui.transform.localScale = Vector3.one;
                ui.gameObject.SetActive(true);
                text_dws.Add(ui);
            }
        }
    }
    /// <summary>
    /// 门锁定位滑块去重键：挂件哈希码 + 定位枚举 + dpos（四舍五入）
    /// </summary>
    static string ToDoorLockKey(GLDraw.GLDrawObj2DSpellPlateAre gl) {
        // Because the key includes the anchor type and the rounded dpos, any change to the lock
        // position, including one typed into a slider, changes the key and makes the next check
        // rebuild. A missing area gives an empty string.
        if (gl == null || gl.mng == null) {
            return "";
        }
        int id = gl.mng.GetHashCode();
        var anc = gl.mng.GetSpellPlateAreaAttributeDoorLockAnchorType();
        var d = gl.mng.GetSpellPlateAreaAttributeDoorLockDpos();
        return id.ToString() + "_" + anc.ToString() + "_" + Mathf.RoundToInt(d.x).ToString() + "_" + Mathf.RoundToInt(d.y).ToString();
    }
    /// <summary>
    /// 已选挂件区域：在门锁最终 X（铰接外侧或模板锚）垂直方向上滑动，调节沿门法向 +Y 的 dpos.y
    /// </summary>
    private void CheckAreaDoorLockDposLables() {
        // The sliders are cleared in busy or export states, while drawing, or when nothing is
        // chosen.
        if (conmng == null || conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.screenshot || conmng.state == EditorState.save || conmng.state == EditorState.chutu || con.drawstate != SpellPlate2DState.free) {
            ClearAreaDoorLockDposLabelsInput();
            return;
        }
        if (con.curent_choose == null || con.curent_choose.Count == 0) {
            ClearAreaDoorLockDposLabelsInput();
            return;
        }
        // Rebuilds when a chosen area has no entry under its current key, or when a stored key no
        // longer matches any chosen area; otherwise the sliders stay as they are. Chosen items
        // that are not plate areas are ignored on both sides of the comparison.
        bool needRebuild = false;
        for (int i = 0; i < con.curent_choose.Count; i++) {
            var gl = con.curent_choose[i] as GLDraw.GLDrawObj2DSpellPlateAre;
            if (gl == null || gl.mng == null) {
                continue;
            }
            string k = ToDoorLockKey(gl);
            if (!area_door_lock_pos_labels_input.ContainsKey(k)) {
                needRebuild = true;
                break;
            }
        }
        foreach (var old in area_door_lock_pos_labels_input) {
            bool stillChosen = false;
            for (int c = 0; c < con.curent_choose.Count; c++) {
                var gl = con.curent_choose[c] as GLDraw.GLDrawObj2DSpellPlateAre;
                if (gl != null && gl.mng != null && ToDoorLockKey(gl) == old.Key) {
                    stillChosen = true;
                    break;
                }
            }
            if (!stillChosen) {
                needRebuild = true;
                break;
            }
        }
        if (!needRebuild) {
            return;
        }
        ClearAreaDoorLockDposLabelsInput();
        for (int j = 0; j < con.curent_choose.Count; j++) {
            var gl = con.curent_choose[j] as GLDraw.GLDrawObj2DSpellPlateAre;
            if (gl == null || gl.mng == null) {
                continue;
            }
            Vector2 doorAnchor = Vector2.zero;
            Vector2 doorFarDir = Vector2.left;
            Vector2 doorNormalDir = Vector2.up;
            // Areas where no door lock position can be found get no sliders, but an empty entry,
            // so the rebuild check above finds them and does not rebuild every check.
            if (!gl.mng.FindDoorLockPos(ref doorAnchor, ref doorFarDir, ref doorNormalDir)) {
                area_door_lock_pos_labels_input.Add(ToDoorLockKey(gl), new List<UILableBase>());
                continue;
            }
            Vector2 dpos = gl.mng.GetSpellPlateAreaAttributeDoorLockDpos();
            List<UILableBase> ls = new List<UILableBase>();
            // The horizontal slider spans from the anchor along doorFarDir by dpos.x; a span
            // shorter than 1 unit gets no slider.
            Vector2 finalPoint = doorAnchor + doorFarDir * dpos.x;
            if (Vector2.Distance(finalPoint, doorAnchor) >= 1f) {
                UILableInputSize2D uiu = GetUILableInputSize();
                uiu.SetData(doorAnchor, finalPoint);
                // The typed length keeps the sign of the stored component: with dpos.x at -120,
                // typing 80 stores -80. The y component keeps the value it had when the slider was
                // built.
                uiu.OnChange = (i) => {
                    gl.mng.SetSpellPlateAreaAttributeDoorLockDpos(new Vector2(dpos.x > 0f ? i : -i, dpos.y));
                    OnActionChangeCustomData?.Invoke();
                };
                uiu.gameObject.SetActive(true);
                ls.Add(uiu);
            }
            // The vertical slider spans from the anchor along doorNormalDir by dpos.y and follows
            // the same 1-unit minimum and sign rule.
            Vector2 finalPointUp = doorAnchor + doorNormalDir * dpos.y;
            if (Vector2.Distance(finalPointUp, doorAnchor) >= 1f) {
                UILableInputSize2D uiv = GetUILableInputSize();
                uiv.SetData(doorAnchor, finalPointUp);
                uiv.OnChange = (i) => {
                    gl.mng.SetSpellPlateAreaAttributeDoorLockDpos(new Vector2(dpos.x, dpos.y > 0f ? i : -i));
                    OnActionChangeCustomData?.Invoke();
                };
                uiv.gameObject.SetActive(true);
                ls.Add(uiv);
            }
            string key = ToDoorLockKey(gl);
            area_door_lock_pos_labels_input.Add(key, ls);
        }
    }
}
