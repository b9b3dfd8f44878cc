/*
 * Builds and refreshes the labels of a 2D house plan editor. These are input boxes for a selected
 * wall line, wall point, DW or PC item; outer and room dimension texts; live sizes while drawing;
 * and distance boxes from a selected bound to the nearest obstacle on each side. When CheckLabels
 * runs, each Check method compares the current selection and editor state with its own dictionary
 * or list. It sends labels that no longer apply to a per-type pool and fetches fresh ones for new
 * keys. CheckLines then turns every active label into dimension lines and fills, which DoAdd
 * draws. Editing a box runs a closure that moves a wall, point, opening or model and then raises
 * OnActionChangeCustomData or OnActionChangeModel. Init must run before the checks, because it
 * resolves the managers and the 2D control they read.
 */
using UnityEngine;
using ZalreRen;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;




/// <summary>
/// Each label lives in exactly one place: an active collection keyed by the item it measures, or
/// the inactive pool for its type. The Clear* helpers and AddPool move labels between the two.
/// OnDestroyDo destroys both kinds.
/// </summary>
public class HouseEditorLabel2D : EditorLabel2D
{

    /// <summary>
    /// Chooses the decoration AddLableLineFill adds to a dimension line. Every type draws the base
    /// line and a perpendicular tick at each end. line_45 adds a short diagonal stroke at each end,
    /// and arrow adds a filled triangle at each end instead.
    /// </summary>
    private enum EnumLableLineFillType
    {
        none = 0,//没有箭头
        line_45 = 1,//45度直线填充
        arrow = 2,//箭头
    }



    /// <summary>
    /// Resolved in Init through the label manager; stays null if the base manager is not a
    /// HouseEditorLabelMng, and the control lookups are then skipped.
    /// </summary>
    private HouseEditorLabelMng lablemng;
    /// <summary>
    /// Control manager whose state, target size, layer data and alone-wall queries drive all
    /// checks; null makes the show-checks return false.
    /// </summary>
    private HouseEditorControlMng conmng;
    /// <summary>
    /// 2D control read for the selection, draw state, temporary draw points, rooms and screen
    /// conversions; only set when conmng.contrl2d is a HouseEditorControl2D.
    /// </summary>
    private HouseEditorControl2D con;

    /// <summary>
    /// Serialized prefab slots; FindPrefab overwrites every one of them with the matching prefab
    /// held by the base class.
    /// </summary>
    [SerializeField] private Text item_room_info_text_prefab;//房间信息
    [SerializeField] private UILableInputSize2D item_input2d_prefab;//平面信息 输入框
    [SerializeField] private UILableInputSize item_input_prefab;//线框信息 输入框
    [SerializeField] private UILableWallTextSize item_draw_wall_text_prefab;//绘制墙体信息
    [SerializeField] private UILableWallTextSizeOut item_wall_size_out_text_prefab;//绘制墙体外轮廓
    [SerializeField] private UILableInputSize3D choose_model_dis_prefab;//状态动态设置选择物体到另外一个物体的距离
    /// <summary>
    /// Last bound for which distance labels were built; together with its b_change flag it lets
    /// CheckLablesChooseModelDis keep the existing labels instead of rebuilding them.
    /// </summary>
    private GLDraw.GLDrawObj2DHouseBound prve_bound;
    /// <summary>
    /// Inactive labels kept for reuse, one pool per concrete label type; the Get* methods take from
    /// the front and AddPool appends at the back.
    /// </summary>
    private List<UILableInputSize2D> input_2d_lables_pool { get; set; }
    private List<UILableInputSize> input_lables_pool { get; set; }
    private List<UILableWallTextSize> text_lables_pool { get; set; }
    private List<UILableWallTextSizeOut> text_out_lables_pool { get; set; }
    private List<Text> texts_pool { get; set; }
    private List<UILableInputSize3D> lables_choose_model_dis_pool { get; set; }

    /// <summary>
    /// 平面标记集合
    /// </summary>
    public Dictionary<GLDraw.GLDrawObj2DHouseWallLine, List<UILableBase>> labels_choose_walls { get; private set; }
    /// <summary>
    /// 平面点标记集合
    /// </summary>
    public Dictionary<GLDraw.GLDrawObj2DHouseWallPoint, List<UILableBase>> labels_choose_wallpoints { get; private set; }
    /// <summary>
    /// 平面门窗标记集合
    /// </summary>
    public Dictionary<GLDraw.GLDrawObj2DHouseDW, List<UILableBase>> labels_choose_dws { get; private set; }
    /// <summary>
    /// ==polygon特殊门窗
    /// </summary>
    public Dictionary<GLDraw.GLDrawObj2DHousePC, List<UILableBase>> labels_choose_pcs { get; private set; }
    /// <summary>
    /// 外部水平面尺寸
    /// </summary>
    public List<UILableBase> house_out_lines { get; private set; }
    /// <summary>
    /// 平面建筑区域标题
    /// </summary>
    public Dictionary<GLDraw.GLDrawObj2DHouseRoom, List<Text>> labels_area_titles { get; private set; }
    /// <summary>
    /// 绘制过程中
    /// </summary>
    public List<UILableBase> labels_draw_size { get; private set; }
    /// <summary>
    /// 2d中状态动态
    /// </summary>
    public List<UILableInputSize3D> labels_choose_model_dis { get; private set; }
    /// <summary>
    /// 线组
    /// </summary>
    public List<List<Vector2>> lable_lines { get; private set; }
    /// <summary>
    /// 填充
    /// </summary>
    public List<List<Vector2>> lable_fills { get; private set; }


    /// <summary>
    /// OnAwakeDo
    /// </summary>
    protected override void OnAwakeDo()
    {
        // Every collection is created here, so Init, the Check methods and the Clear helpers rely
        // on this having run first; the pools start empty, so the first labels of each kind are
        // instantiated.
        base.OnAwakeDo();

        //内部模块
        labels_choose_walls = new Dictionary<GLDraw.GLDrawObj2DHouseWallLine, List<UILableBase>>();
        labels_choose_wallpoints = new Dictionary<GLDraw.GLDrawObj2DHouseWallPoint, List<UILableBase>>();
        labels_choose_dws = new Dictionary<GLDraw.GLDrawObj2DHouseDW, List<UILableBase>>();
        labels_area_titles = new Dictionary<GLDraw.GLDrawObj2DHouseRoom, List<Text>>();
        labels_draw_size = new List<UILableBase>();
        lable_lines = new List<List<Vector2>>();
        lable_fills = new List<List<Vector2>>();
        house_out_lines = new List<UILableBase>();
        labels_choose_pcs = new Dictionary<GLDraw.GLDrawObj2DHousePC, List<UILableBase>>();
        labels_choose_model_dis = new List<UILableInputSize3D>();

        //池
        input_2d_lables_pool = new List<UILableInputSize2D>();
        text_lables_pool = new List<UILableWallTextSize>();
        texts_pool = new List<Text>();
        text_out_lables_pool = new List<UILableWallTextSizeOut>();
        input_lables_pool = new List<UILableInputSize>();
        lables_choose_model_dis_pool = new List<UILableInputSize3D>();
    }

    /// <summary>
    /// OnDestroyDo
    /// </summary>
    protected override void OnDestroyDo()
    {
        // Destroys the pooled (inactive) labels and the active ones held in the dictionaries and
        // lists, so no label object outlives this component.
        base.OnDestroyDo();

        EditorLabel.Destroy<UILableInputSize2D>(input_2d_lables_pool);
        EditorLabel.Destroy<UILableInputSize>(input_lables_pool);
        EditorLabel.Destroy<UILableWallTextSize>(text_lables_pool);
        EditorLabel.Destroy<UILableWallTextSizeOut>(text_out_lables_pool);
        EditorLabel.Destroy<Text>(texts_pool);
        EditorLabel.Destroy<UILableInputSize3D>(lables_choose_model_dis_pool);


        EditorLabel.Destroy<GLDraw.GLDrawObj2DHouseWallLine, UILableBase>(labels_choose_walls);
        EditorLabel.Destroy<GLDraw.GLDrawObj2DHouseWallPoint, UILableBase>(labels_choose_wallpoints);
        EditorLabel.Destroy<GLDraw.GLDrawObj2DHouseDW, UILableBase>(labels_choose_dws);
        EditorLabel.Destroy<GLDraw.GLDrawObj2DHousePC, UILableBase>(labels_choose_pcs);
        EditorLabel.Destroy<UILableBase>(house_out_lines);
        EditorLabel.Destroy<GLDraw.GLDrawObj2DHouseRoom, Text>(labels_area_titles);
        EditorLabel.Destroy<UILableBase>(labels_draw_size);
        EditorLabel.Destroy<UILableInputSize3D>(labels_choose_model_dis);

    }

    /// <summary>
    /// OnUpdateDo
    /// </summary>
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }

    /// <summary>
    /// 初始化生成器
    /// </summary>
    public override void Init(EditorLabelMng mng, Transform label_parent)
    {
        // The base call must come first, since GetLabelMng reads the manager it stores.
        base.Init(mng, label_parent);

        // Follows label manager → control manager → 2D control; a missing link leaves the later
        // fields null, and the checks then hide or skip their labels.
        lablemng = this.GetLabelMng<HouseEditorLabelMng>();
        if (lablemng != null)
        {
            conmng = lablemng.GetEditorControlMng<HouseEditorControlMng>();
            if (conmng != null)
            {
                con = conmng.contrl2d as HouseEditorControl2D;

            }
        }
    }


    /// <summary>
    /// After the base lookup, the serialized slots are replaced by the base prefabs, so GetUI*
    /// instantiates those.
    /// </summary>
    protected override void FindPrefab()
    {
        base.FindPrefab();

        item_room_info_text_prefab = prefab_Text;
        item_input2d_prefab = prefab_UILableInputSize2D;
        item_input_prefab = prefab_UILableInputSize;
        item_draw_wall_text_prefab = prefab_UILableWallTextSize;
        item_wall_size_out_text_prefab = prefab_UILableWallTextSizeOut;
        choose_model_dis_prefab = prefab_UILableInputSize3D;
    }

    /// <summary>
    /// Drops the geometry CheckLines built; the shapes that DrawLableLines reads are not pooled
    /// objects, so no labels return to a pool here.
    /// </summary>
    private void ClearLines()
    {

        lable_lines.Clear();
        lable_fills.Clear();
    }


    /// <summary>
    /// 清理墙体标记
    /// </summary>
    private void ClearWallLabels()
    {
        // Null entries are skipped; every other label goes back to its pool before the dictionary
        // is emptied, so no label stays active without an owner key.
        foreach (var kv in labels_choose_walls)
        {
            var ls = kv.Value;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] != null)
                {
                    AddPool(ls[i]);
                }
            }
        }

        labels_choose_walls.Clear();
    }

    /// <summary>
    /// 清理墙体点标记
    /// </summary>
    private void ClearWallPointLabels()
    {
        // Same pooling pass as ClearWallLabels, for the labels of the selected wall point.
        foreach (var kv in labels_choose_wallpoints)
        {
            var ls = kv.Value;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] != null)
                {
                    AddPool(ls[i]);
                }
            }
        }

        labels_choose_wallpoints.Clear();
    }

    /// <summary>
    /// 清理墙体门窗标记
    /// </summary>
    private void ClearDWLabels()
    {
        // Same pooling pass, for the labels of the selected DW item.
        foreach (var kv in labels_choose_dws)
        {
            var ls = kv.Value;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] != null)
                {
                    AddPool(ls[i]);
                }
            }
        }

        labels_choose_dws.Clear();
    }

    /// <summary>
    /// 清理墙体PC标记
    /// </summary>
    private void ClearPCLabels()
    {
        // Same pooling pass, for the labels of the selected PC item.
        foreach (var kv in labels_choose_pcs)
        {
            var ls = kv.Value;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] != null)
                {
                    AddPool(ls[i]);
                }
            }
        }

        labels_choose_pcs.Clear();
    }

    private void ClearRoomAreaTitleLabels()
    {
        // Room titles are plain Text objects, so AddPool files them into texts_pool.
        foreach (var kv in labels_area_titles)
        {
            var ls = kv.Value;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] != null)
                {
                    AddPool(ls[i]);
                }
            }
        }

        labels_area_titles.Clear();
    }

    /// <summary>
    /// 清理绘制标记
    /// </summary>
    private void ClearOnDrawLabels()
    {
        // The draw-time labels are rebuilt from scratch each time CheckOnDrawLabels runs, and this
        // call empties the list first.
        for (int i = 0; i < labels_draw_size.Count; i++)
        {
            var ls = labels_draw_size[i];
            if (ls == null)
            {
                continue;
            }

            AddPool(ls);
        }

        labels_draw_size.Clear();
    }

    private void ClearOnOutSizeLabels()
    {
        // Pools the outer and room dimension texts; CheckOnOutSizeLabels rebuilds them only when
        // this list is empty.
        for (int i = 0; i < house_out_lines.Count; i++)
        {
            var ls = house_out_lines[i];
            if (ls == null)
            {
                continue;
            }

            AddPool(ls);
        }

        house_out_lines.Clear();
    }

    private void ClearOnDrawLabelsChooseModelDis()
    {
        // Pools the distance boxes around the selected bound; the next CheckLablesChooseModelDis
        // builds a fresh set.
        for (int i = 0; i < labels_choose_model_dis.Count; i++)
        {
            var ls = labels_choose_model_dis[i];
            if (ls == null)
            {
                continue;
            }

            AddPool(ls);
        }

        labels_choose_model_dis.Clear();
    }

    /// <summary>
    /// Hides the label and appends it to the pool of its runtime type; an object of any other type
    /// is neither hidden nor kept.
    /// </summary>
    private void AddPool(object obj)
    {
        if (obj == null)
        {
            return;
        }

        // The types are tested in this order, and the first match in the else-if chain picks the
        // pool.
        if (obj is UILableInputSize2D)
        {
            UILableInputSize2D ui2d = obj as UILableInputSize2D;
            ui2d.gameObject.SetActive(false);
            input_2d_lables_pool.Add(ui2d);
        }
        else if (obj is UILableInputSize)
        {
            UILableInputSize uiinput = obj as UILableInputSize;
            uiinput.gameObject.SetActive(false);
            input_lables_pool.Add(uiinput);
        }
        else if (obj is UILableWallTextSize)
        {
            UILableWallTextSize uitext = obj as UILableWallTextSize;
            uitext.gameObject.SetActive(false);
            text_lables_pool.Add(uitext);
        }
        else if (obj is UILableWallTextSizeOut)
        {
            UILableWallTextSizeOut uitext = obj as UILableWallTextSizeOut;
            uitext.gameObject.SetActive(false);
            text_out_lables_pool.Add(uitext);
        }
        else if (obj is Text)
        {
            Text txt = obj as Text;
            txt.gameObject.SetActive(false);
            texts_pool.Add(txt);
        }

        // This test is a separate if, so it runs even when one of the branches above has already
        // matched.
        if (obj is UILableInputSize3D)
        {
            UILableInputSize3D uitext = obj as UILableInputSize3D;
            uitext.gameObject.SetActive(false);
            lables_choose_model_dis_pool.Add(uitext);
        }
    }

    /// <summary>
    /// Reuses the oldest pooled box, or instantiates the prefab under lable_parent when the pool is
    /// empty. A pooled object comes back inactive, so callers set its data, scale and
    /// SetActive(true) themselves.
    /// </summary>
    private UILableInputSize2D GetUILableInputSize2D()
    {
        if (input_2d_lables_pool.Count == 0)
        {
            return GameObject.Instantiate(item_input2d_prefab, lable_parent);
        }
        else
        {
            var ls = input_2d_lables_pool[0];
            input_2d_lables_pool.RemoveAt(0);
            return ls;
        }
    }

    /// <summary>
    /// Same take-or-instantiate rule, for the input boxes the PC labels use.
    /// </summary>
    private UILableInputSize GetUILableInputSize()
    {
        if (input_lables_pool.Count == 0)
        {
            return GameObject.Instantiate(item_input_prefab, lable_parent);
        }
        else
        {
            var ls = input_lables_pool[0];
            input_lables_pool.RemoveAt(0);
            return ls;
        }
    }

    /// <summary>
    /// Same rule, for the plain size texts shown while drawing.
    /// </summary>
    private UILableWallTextSize GetUILableWallTextSize()
    {
        if (text_lables_pool.Count == 0)
        {
            return GameObject.Instantiate(item_draw_wall_text_prefab, lable_parent);
        }
        else
        {
            var ls = text_lables_pool[0];
            text_lables_pool.RemoveAt(0);
            return ls;
        }
    }

    /// <summary>
    /// Same rule, for the outer and room dimension texts.
    /// </summary>
    private UILableWallTextSizeOut GetUILableWallTextOutSize()
    {
        if (text_out_lables_pool.Count == 0)
        {
            return GameObject.Instantiate(item_wall_size_out_text_prefab, lable_parent);
        }
        else
        {
            var ls = text_out_lables_pool[0];
            text_out_lables_pool.RemoveAt(0);
            return ls;
        }
    }

    /// <summary>
    /// Same rule, for room title texts.
    /// </summary>
    private Text GetUIText()
    {
        if (texts_pool.Count == 0)
        {
            return GameObject.Instantiate(item_room_info_text_prefab, lable_parent);
        }
        else
        {
            var ls = texts_pool[0];
            texts_pool.RemoveAt(0);
            return ls;
        }
    }

    /// <summary>
    /// Same rule, for the distance boxes around a selected bound.
    /// </summary>
    private UILableInputSize3D GetUILableInputSize3D()
    {
        if (lables_choose_model_dis_pool.Count == 0)
        {
            return GameObject.Instantiate(choose_model_dis_prefab, lable_parent);
        }
        else
        {
            var ls = lables_choose_model_dis_pool[0];
            lables_choose_model_dis_pool.RemoveAt(0);
            return ls;
        }
    }


    /// <summary>
    /// Raised after an input box has changed wall, point, opening or prism data; listeners are
    /// optional.
    /// </summary>
    private void OnChangeData()
    {
        if (OnActionChangeCustomData != null)
        {
            OnActionChangeCustomData();
        }
    }

    /// <summary>
    /// Raised instead of OnChangeData when a distance box moved a model that is not a straight
    /// prism.
    /// </summary>
    private void OnChangeModel()
    {
        if (OnActionChangeModel != null)
        {
            OnActionChangeModel();
        }
    }
    #region override
    /// <summary>
    /// Draws the label geometry after the base content, so the dimension lines reflect the last
    /// CheckLines pass.
    /// </summary>
    protected override void DoAdd()
    {
        base.DoAdd();

        DrawLableLines();
    }

    private void DrawLableLines()
    {
        // Lines and fills share the current marking colour, so all dimension graphics change
        // colour together.
        var col = MarkingSceneManage.Instance.CurrColor;
        if (lable_lines != null)
        {
            for (int i = 0; i < lable_lines.Count; i++)
            {
                if (lable_lines[i] != null)
                {
                    // Each list is drawn as an open world path of width 1 with the 50005 value as
                    // its first argument; null entries are skipped.
                    AddFillWorldLinePath(50005, lable_lines[i], null, col, 1, false);
                }
            }
        }

        if (lable_fills != null)
        {
            for (int i = 0; i < lable_fills.Count; i++)
            {
                if (lable_fills[i] != null)
                {
                    // Fill polygons are lifted to 3D with the same 50005 value the line paths use,
                    // then drawn as filled shapes.
                    var ls = Vector2ToVector3(lable_fills[i], 50005);
                    AddFillWorld(ls, Vector3.zero, col, false);
                }
            }
        }
    }

    /// <summary>
    /// 检测用户的选中情况
    /// </summary>
    public override void CheckLabels()
    {
        // CheckLines runs last, because it builds geometry from the labels the earlier checks have
        // just added or kept.
        CheckWallLables();
        CheckWallPointLables();
        CheckDWLabels();
        CheckPCLabels();
        CheckRoomAreaTitleLabels();
        CheckOnDrawLabels();
        CheckOnOutSizeLabels();
        CheckLablesChooseModelDis();
        CheckLines();
    }

    /// <summary>
    /// Returns every active label to its pool and drops all line geometry; the dictionaries end
    /// empty, so the next CheckLabels rebuilds from the current selection.
    /// </summary>
    public override void Clear()
    {
        base.Clear();

        ClearWallLabels();
        ClearWallPointLabels();
        ClearDWLabels();
        ClearRoomAreaTitleLabels();
        ClearOnDrawLabels();
        ClearOnOutSizeLabels();
        ClearPCLabels();
        ClearOnDrawLabelsChooseModelDis();
        ClearLines();
    }
    #endregion override

    /// <summary>
    /// Gives the scale for tick, arrow and font sizes: the larger target dimension times 1000, but
    /// never below 1000. For a target of 8.4 × 6 the result is 8400; 0.5 × 0.3 would give 500 and
    /// is raised to 1000; with no control manager it is 1000.
    /// </summary>
    private float GetTargetBoundsSize()
    {
        if (conmng == null)
        {
            return 1000;
        }
        float size = Mathf.Max(conmng.target_size_m.x, conmng.target_size_m.y) * 1000;
        if (size < 1000)
        {
            size = 1000;
        }
        return size;
    }

    /// <summary>
    /// Geometry is cleared first, so in animation, load or save states, or without a control
    /// manager, nothing is drawn even though labels may remain.
    /// </summary>
    private void CheckLines()
    {
        lable_lines.Clear();
        lable_fills.Clear();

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

        // One size for the whole pass keeps ticks and arrows proportional to the house rather than
        // to each label.
        float size = GetTargetBoundsSize();

        foreach (var kv in labels_choose_walls)
        {
            for (int i = 0; i < kv.Value.Count; i++)
            {
                var ui = kv.Value[i];
                if (ui == null)
                {
                    continue;
                }
                AddSingeLines(ui, size);
            }
        }

        foreach (var kv in labels_choose_wallpoints)
        {
            for (int i = 0; i < kv.Value.Count; i++)
            {
                var ui = kv.Value[i];
                if (ui == null)
                {
                    continue;
                }
                AddSingeLines(ui, size);
            }
        }

        foreach (var kv in labels_choose_dws)
        {
            for (int i = 0; i < kv.Value.Count; i++)
            {
                var ui = kv.Value[i];
                if (ui == null)
                {
                    continue;
                }
                AddSingeLines(ui, size);
            }
        }

        foreach (var kv in labels_choose_pcs)
        {
            for (int i = 0; i < kv.Value.Count; i++)
            {
                var ui = kv.Value[i];
                if (ui == null)
                {
                    continue;
                }
                AddSingeLines(ui, size);
            }
        }


        // Draw-time sizes get the same 45-degree ticks as the selection labels.
        for (int i = 0; i < labels_draw_size.Count; i++)
        {
            var p = labels_draw_size[i];
            if (p == null)
            {
                continue;
            }
            AddSingeLines(p, size);
        }


        // Outer and room dimension texts use the Size variant, which also sets the text colour and
        // font size.
        for (int i = 0; i < house_out_lines.Count; i++)
        {
            var p = house_out_lines[i];
            if (p == null)
            {
                continue;
            }
            AddSingeLinesSize(p, size);
        }

        // Distance boxes go through AddSingeLines as well and get lines and fills from whichever
        // overload matches their type.
        for (int i = 0; i < labels_choose_model_dis.Count; i++)
        {
            var p = labels_choose_model_dis[i];
            if (p == null)
            {
                continue;
            }
            AddSingeLines(p, size);
        }
    }

    /// <summary>
    /// Appends the base line plus two end ticks perpendicular to it to lable_lines, then the extras
    /// for the given type. dir and nor are unit vectors, so the tick and arrow lengths are exact
    /// millimetre offsets.
    /// </summary>
    private void AddLableLineFill(Vector2 s_offset, Vector2 e_offset, float size, EnumLableLineFillType t)
    {
        // Tick length is 2.5% of the scale size; with size 10000 each tick is 250 long, reaching
        // 125 on either side of the line.
        float ww = size * 0.025f;
        var dir = e_offset - s_offset;
        dir.Normalize();
        var nor = GeometryHelper.Rotate(dir, -90);
        nor.Normalize();
        lable_lines.Add(new List<Vector2>() { s_offset, e_offset });
        lable_lines.Add(new List<Vector2>() { s_offset + nor * ww * 0.5f, s_offset - nor * ww * 0.5f });
        lable_lines.Add(new List<Vector2>() { e_offset + nor * ww * 0.5f, e_offset - nor * ww * 0.5f });

        switch (t)
        {
            case EnumLableLineFillType.none:
                return;
            // Adds one diagonal stroke at each end, rotated 45 degrees from the line; with size
            // 10000 it is 150 long, centred on the end point.
            case EnumLableLineFillType.line_45:
                {
                    float w = size * 0.015f;
                    var fill_dir_1 = GeometryHelper.Rotate(dir, 45);
                    fill_dir_1.Normalize();
                    var fill_dir_2 = GeometryHelper.Rotate(dir, -45);
                    fill_dir_2.Normalize();
                    lable_lines.Add(new List<Vector2>() { s_offset - fill_dir_1 * w * 0.5f, s_offset + fill_dir_1 * w * 0.5f });
                    lable_lines.Add(new List<Vector2>() { e_offset - fill_dir_1 * w * 0.5f, e_offset + fill_dir_1 * w * 0.5f });
                }
                break;
            case EnumLableLineFillType.arrow:
                {
                    // Arrow legs are 1% of the scale size, 100 for size 10000; lines shorter than
                    // twice that (200) get no arrows, so the two heads never overlap.
                    float d = Vector2.Distance(s_offset, e_offset);
                    float a = size * 0.01f;
                    if (d >= a * 2)
                    {
                        // The head half-angle is 13 degrees. The start head's legs point along the
                        // line and the end head's legs point back, so both triangles sit inside
                        // the line.
                        float rr = 13;
                        var r_dir0 = GeometryHelper.Rotate(dir, rr);//右边方向
                        r_dir0.Normalize();
                        var l_dir0 = GeometryHelper.Rotate(dir, -rr);//左边方向
                        l_dir0.Normalize();
                        var p0 = s_offset + l_dir0 * a;
                        var p1 = s_offset + r_dir0 * a;
                        var p2 = e_offset - r_dir0 * a;
                        var p3 = e_offset - l_dir0 * a;

                        // Each triangle is the end point plus its two leg tips; DrawLableLines
                        // fills them.
                        lable_fills.Add(new List<Vector2>() { s_offset, p0, p1 });
                        lable_fills.Add(new List<Vector2>() { e_offset, p2, p3 });
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Shifts the label's start and end sideways by offset_mm along the line's right-hand normal
    /// (the direction turned by -90 degrees), draws the dimension line there, and moves the box to
    /// the screen position of the shifted midpoint. With no 2D control only the geometry is added.
    /// </summary>
    private void AddSingeLines(UILableBase ui, float size)
    {
        if (ui == null)
        {
            return;
        }
        var s = ui.start;
        var e = ui.end;
        

        var dir = e - s;
        dir.Normalize();
        // A zero-length label would give a zero direction here, so the shift and the ticks
        // collapse onto the points.
        var nor = GeometryHelper.Rotate(dir, -90);
        nor.Normalize();
        s += nor.normalized * ui.offset_mm;
        e += nor.normalized * ui.offset_mm;
        var ss = s;
        var se = e;

        AddLableLineFill(ss, se, size, EnumLableLineFillType.line_45);

        if (con != null)
        {
            // The box is centred on the midpoint of the shifted line, not of the measured points,
            // so it stays on the drawn dimension.
            var center = (ss + se) * 0.5f;
            var screen_center = con.PlanePoint2MMToScreenPoint2(center);
            ui.SetScreenPos(screen_center);
            TakeUIItemScale(ui.transform, size);
        }
    }

    /// <summary>
    /// Overload for UILableBase3D: the plan geometry uses the x and z coordinates, the ends get
    /// arrow triangles, and the box is placed at the screen midpoint and rotated to the screen
    /// direction from start to end.
    /// </summary>
    private void AddSingeLines(UILableBase3D ui, float size)
    {
        if(ui==null)
        {
            return;
        }

        var s = ui.start;
        var e = ui.end;
        var c = (s + e) * 0.5f;
        AddLableLineFill(new Vector2(s.x, s.z), new Vector2(e.x, e.z), size, EnumLableLineFillType.arrow);

        if (con != null)
        {
            var screen_s = con.WorldPoint3MMToScreenPoint3(s);
            var screen_e = con.WorldPoint3MMToScreenPoint3(e);
            var screen_c = con.WorldPoint3MMToScreenPoint3(c);
            var screen_s2 = new Vector2(screen_s.x, screen_s.y);
            var screen_e2 = new Vector2(screen_e.x, screen_e.y);
            var screen_c2 = new Vector2(screen_c.x, screen_c.y);

            ui.SetScreenPos(screen_c2);
            ui.SetAngle(screen_s2, screen_e2);
            TakeUIItemScale(ui.transform, size);
        }
    }


    /// <summary>
    /// Scales a label as 3.3 divided by the camera's orthographic size, capped at 1. An
    /// orthographic size of 6.6 gives 0.5; a size of 2 would give 1.65 and is capped at 1, so
    /// labels shrink when zoomed out but never grow past their prefab size.
    /// </summary>
    private void TakeUIItemScale(Transform tui,float size)
    {
        if (tui == null)
        {
            return;
        }

        if (camera23D == null)
        {
            return;
        }

        float ds = 3.3f;
        float ws = ds / camera23D.orthographicSize;
        if (ws > 1)
        {
            ws = 1;
        }
        tui.localScale = Vector3.one * ws;
    }

    /// <summary>
    /// Same placement as AddSingeLines, but it sizes the label through its Text component, which
    /// outer and room dimension texts carry.
    /// </summary>
    private void AddSingeLinesSize(UILableBase ui, float size)
    {
        if (ui == null)
        {
            return;
        }

        var s = ui.start;
        var e = ui.end;

        var dir = e - s;
        dir.Normalize();
        var nor = GeometryHelper.Rotate(dir, -90);
        nor.Normalize();
        s += nor.normalized * ui.offset_mm;
        e += nor.normalized * ui.offset_mm;
        var ss = s;
        var se = e;

        AddLableLineFill(ss, se, size, EnumLableLineFillType.line_45);

        if (con != null)
        {
            var center = (ss + se) * 0.5f;
            var screen_center = con.PlanePoint2MMToScreenPoint2(center);
            ui.SetScreenPos(screen_center);
            TakeUIItemScaleSize(ui.transform, size);
        }
    }

    /// <summary>
    /// Sets colour and font size of a label Text from the marking settings. It returns without
    /// change when the control, the transform, the Text component or the camera is missing.
    /// </summary>
    private void TakeUIItemScaleSize(Transform tui, float size)
    {
        if (con == null)
        {
            return;
        }

        if (tui == null)
        {
            return;
        }
        var txt = tui.GetComponent<Text>();
        if(txt == null)
        {
            return;
        }

        if (camera23D == null)
        {
            return;
        }



        // The font setting is clamped to 1..10 and mapped piecewise onto 30..80: 1 → 30, 4 → 50
        // and 10 → 80, with straight lines in between.
        int ms = 1;
        int mx = 10;
        int m = 4;
        int lf = 30;
        int rf = 80;
        int df = 50;

        // Font scale grows with the scale size and shrinks with zoom-out. With size 10000 and
        // orthographic size 5 it is about 0.571.
        float ds = size / 1000f / 3.5f;
        float ws = ds / camera23D.orthographicSize;
        

        int nz = MarkingSceneManage.Instance.CurrFontSize;
        if (nz < ms)
        {
            nz = ms;
        }
        if (nz > mx)
        {
            nz = mx;
        }

        // Worked value: setting 7 gives 50 + 3/6 × 30 = 65; with scale 0.571 the font size rounds
        // to 37. Setting 2 gives 30 + 1/3 × 20 ≈ 36.7.
        float myf = 0;
        if (nz < m)
        {
            myf = (lf + (nz - ms) * 1.0f / (m - ms) * (df - lf));
        }
        else if (nz == m)
        {
            myf = df;
        }
        else
        {
            myf = (df + (nz - m) * 1.0f / (mx - m) * (rf - df));
        }
        
        // The colour is reapplied each time, so changing the marking colour updates existing texts
        // on the next pass.
        txt.color = MarkingSceneManage.Instance.CurrColor;
        txt.fontSize =Mathf.RoundToInt(myf * ws);
    }


    /// <summary>
    /// True only in drawline_2d and the add_move_* states it lists, and only outside animation,
    /// load and save. When the state is allowed but the draw state is not one of these, it also
    /// empties the draw-time labels before returning false.
    /// </summary>
    private bool CheckShowDrawLable()
    {
        if (conmng == null)
        {
            return false;
        }
        if (conmng.state == EditorState.animation)
        {
            return false;
        }
        if (conmng.state == EditorState.load)
        {
            return false;
        }
        if (conmng.state == EditorState.save)
        {
            return false;
        }
        if (con == null)
        {
            return false;
        }
        if (con.drawstate == Scene2DState.drawline_2d)
        {
            return true;
        }
        if (con.drawstate == Scene2DState.add_move_zhuzi)
        {
            return true;
        }
        if (con.drawstate == Scene2DState.add_move_baoguan)
        {
            return true;
        }
        if (con.drawstate == Scene2DState.add_move_yandao)
        {
            return true;
        }
        if (con.drawstate == Scene2DState.add_move_ditai)
        {
            return true;
        }
        if (con.drawstate == Scene2DState.add_move_hengliang )
        {
            return true;
        }
        ClearOnDrawLabels();
        return false;
    }


    /// <summary>
    /// Outer labels are hidden only in animation, load and save, or without a control manager;
    /// screenshot and the draw state do not matter.
    /// </summary>
    private bool CheckShowWallOutLable()
    {
        if (conmng == null)
        {
            return false;
        }
        if (conmng.state == EditorState.animation)
        {
            return false;
        }
        if (conmng.state == EditorState.load)
        {
            return false;
        }
        if (conmng.state == EditorState.save)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same rule as the outer-label check, used for room titles.
    /// </summary>
    private bool CheckShowRoomLable()
    {
        if (conmng == null)
        {
            return false;
        }
        if (conmng.state == EditorState.animation)
        {
            return false;
        }
        if (conmng.state == EditorState.load)
        {
            return false;
        }
        if (conmng.state == EditorState.save)
        {
            return false;
        }
        return true;
    }



    /// <summary>
    /// Input boxes are hidden in more states than the outer and room labels, including screenshot,
    /// and they also require the free draw state.
    /// </summary>
    private bool CheckShowInputLable()
    {
        if (conmng == null)
        {
            return false;
        }
        if (conmng.state == EditorState.animation)
        {
            return false;
        }
        if (conmng.state == EditorState.load)
        {
            return false;
        }
        if (conmng.state == EditorState.screenshot)
        {
            return false;
        }
        if (conmng.state == EditorState.save)
        {
            return false;
        }
        // Input labels appear only in the free state; this dereferences con without a null
        // check, so Init must have found the 2D control first.
        if (con.drawstate != Scene2DState.free)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Lists the draw states in which distance boxes still appear even though CheckShowInputLable
    /// is false; CheckLablesChooseModelDis then shows them non-interactive.
    /// </summary>
    private bool CheckMoveHaveInputLableTarget()
    {
        if (con == null)
        {
            return false;
        }
        if (con.drawstate == Scene2DState.move_model)
        {
            return true;
        }
        if (con.drawstate == Scene2DState.add_move_zhuzi)
        {
            return true;
        }
        if (con.drawstate == Scene2DState.add_move_yandao)
        {
            return true;
        }
        if (con.drawstate == Scene2DState.add_move_baoguan)
        {
            return true;
        }
        if (con.drawstate == Scene2DState.add_move_ditai)
        {
            return true;
        }
        if (con.drawstate == Scene2DState.add_move_hengliang)
        {
            return true;
        }
        if (con.drawstate == Scene2DState.add_move_halfwall)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查平面墙体的大小标记
    /// </summary>
    private void CheckWallLables()
    {
        // Keeps one entry per selected wall line. If the show rule fails or nothing is selected,
        // every wall label is pooled.
        if (!this.CheckShowInputLable())
        {
            ClearWallLabels();
            return;
        }
        if (con.curent_choose == null || con.curent_choose.Count == 0)
        {
            ClearWallLabels();
            return;
        }

        // Only the selected items that are wall lines are used, so a mixed selection labels just
        // its walls.
        List<GLDraw.GLDrawObj2DHouseWallLine> ws = new List<GLDraw.GLDrawObj2DHouseWallLine>();
        if (con.curent_choose != null)
        {
            for (int i = 0; i < con.curent_choose.Count; i++)
            {
                if (con.curent_choose[i] is GLDraw.GLDrawObj2DHouseWallLine)
                {
                    ws.Add(con.curent_choose[i] as GLDraw.GLDrawObj2DHouseWallLine);
                }
            }
        }



        for (int i = 0; i < ws.Count; i++)
        {
            var w = ws[i];
            if (w == null)
            {
                continue;
            }

            if (w.wall == null)
            {
                continue;
            }

            // One curved wall, in the selection or touching a selected wall at either end, removes
            // all wall labels at once and stops the pass.
            if (!w.wall.CheckLineIsStraight())
            {
                ClearWallLabels();
                return;
            }

            if (w.start_walls != null)
            {
                foreach (var s in w.start_walls)
                {
                    if (s == null)
                    {
                        continue;
                    }
                    if (s.wall == null)
                    {
                        continue;
                    }
                    if (!s.wall.CheckLineIsStraight())
                    {
                        ClearWallLabels();
                        return;
                    }
                }
            }

            if (w.end_walls != null)
            {
                foreach (var e in w.end_walls)
                {
                    if (e == null)
                    {
                        continue;
                    }
                    if (e.wall == null)
                    {
                        continue;
                    }
                    if (!e.wall.CheckLineIsStraight())
                    {
                        ClearWallLabels();
                        return;
                    }
                }
            }
        }

        //检测删除容器
        List<GLDraw.GLDrawObj2DHouseWallLine> removes = new List<GLDraw.GLDrawObj2DHouseWallLine>();
        // Entries whose wall is no longer selected lose their labels; still-selected walls keep
        // theirs unchanged.
        foreach (var k in labels_choose_walls)
        {
            var kk = k.Key;
            if (!ws.Contains(kk))
            {
                removes.Add(kk);
            }
        }
        for (int i = 0; i < removes.Count; i++)
        {
            var uis = labels_choose_walls[removes[i]];
            for (int j = 0; j < uis.Count; j++)
            {
                if (uis[j] != null)
                {
                    AddPool(uis[j]);
                }
            }
            labels_choose_walls.Remove(removes[i]);
        }

        //检查添加容器
        for (int i = 0; i < ws.Count; i++)
        {
            // Labels are built only for walls not yet in the dictionary, so a kept wall's boxes
            // are not recreated while it stays selected.
            var ws_wi = ws[i];
            if (ws_wi == null)
            {
                continue;
            }
            if (ws_wi.wall == null)
            {
                continue;
            }
            if (!labels_choose_walls.ContainsKey(ws_wi))
            {
                List<UILableBase> ls = new List<UILableBase>();

                //查找下面那面尺寸
                NewWallPlaneMng w_arr1 = ws_wi.wall.GetPlaneDown();
                if (w_arr1 != null)
                {
                    // For each end of this wall's lower face, the face of a neighbouring wall that
                    // touches that end becomes the line whose length the box shows.
                    List<Vector2> v1 = w_arr1.GetSelfPath();
                    if (v1 != null && v1.Count >= 2)
                    {
                        var xg1= GetLineXGByWall(ws_wi, v1[0]); 
                        DrawWallLabel(ws_wi, xg1, v1, ref ls);

                        var xg2 = GetLineXGByWall(ws_wi, v1[v1.Count - 1]);
                        DrawWallLabel(ws_wi, xg2, v1, ref ls);
                    }
                }

                //查找上面那面尺寸
                NewWallPlaneMng w_arr2 = ws_wi.wall.GetPlaneUp();
                if (w_arr2 != null)
                {
                    List<Vector2> v2 = w_arr2.GetSelfPath();
                    if (v2 != null && v2.Count >= 2)
                    {
                        // The upper face is handled the same way, so a wall can carry up to four
                        // boxes, one per face end.
                        var xg1 = GetLineXGByWall(ws_wi, v2[0]);
                        DrawWallLabel(ws_wi, xg1, v2, ref ls);

                        var xg2 = GetLineXGByWall(ws_wi, v2[v2.Count - 1]);
                        DrawWallLabel(ws_wi, xg2, v2, ref ls);
                    }
                }
                // The entry is added even when the list is empty, so the wall is not reprocessed
                // until it is deselected.
                labels_choose_walls.Add(ws_wi, ls);
            }
        }
        removes.Clear();
    }

    /// <summary>
    /// 绘制墙体尺寸标记
    /// </summary>
    private void DrawWallLabel(GLDraw.GLDrawObj2DHouseWallLine w, List<Vector2> draw_l,List<Vector2> target_start_line, ref List<UILableBase> la)
    {
        // Adds one box for a neighbouring face line draw_l that meets the selected face
        // target_start_line. Entering a value moves the selected wall so that the neighbour's
        // length along the wall normal becomes the entered value. A null or empty line adds
        // nothing.
        if (w == null)
        {
            return;
        }
        if (draw_l == null || draw_l.Count == 0)
        {
            return;
        }

        if (target_start_line == null || target_start_line.Count == 0)
        {
            return;
        }

        // The four branches find which ends the two lines share. If, seen from that shared end,
        // they point almost opposite ways (angle above 170 degrees), the neighbour just continues
        // the selected face in a straight line, and no box is added.
        if (GeometryHelper.CheckEqual(draw_l[0], target_start_line[0]))
        {
            Vector2 va = draw_l[draw_l.Count - 1] - draw_l[0];
            Vector2 vb = target_start_line[target_start_line.Count - 1] - target_start_line[0];
            float angle = Vector2.Angle(va.normalized, vb.normalized);
            if (angle > 170 && angle < 190)
            {
                return;
            }
        }
        else if (GeometryHelper.CheckEqual(draw_l[0], target_start_line[target_start_line.Count - 1]))
        {
            Vector2 va = draw_l[draw_l.Count - 1] - draw_l[0];
            Vector2 vb = target_start_line[0] - target_start_line[target_start_line.Count - 1];
            float angle = Vector2.Angle(va.normalized, vb.normalized);
            if (angle > 170 && angle < 190)
            {
                return;
            }
        }
        else if (GeometryHelper.CheckEqual(draw_l[draw_l.Count - 1], target_start_line[0]))
        {
            Vector2 va = draw_l[0] - draw_l[draw_l.Count - 1];
            Vector2 vb = target_start_line[target_start_line.Count - 1] - target_start_line[0];
            float angle = Vector2.Angle(va.normalized, vb.normalized);
            if (angle > 170 && angle < 190)
            {
                return;
            }
        }
        else if (GeometryHelper.CheckEqual(draw_l[draw_l.Count - 1], target_start_line[target_start_line.Count - 1]))
        {
            Vector2 va = draw_l[0] - draw_l[draw_l.Count - 1];
            Vector2 vb = target_start_line[0] - target_start_line[target_start_line.Count - 1];
            float angle = Vector2.Angle(va.normalized, vb.normalized);
            if (angle > 170 && angle < 190)
            {
                return;
            }
        }

        // The box shows the straight distance between the neighbour line's ends.
        var ui = GetUILableInputSize2D();
        ui.SetData(draw_l[0], draw_l[draw_l.Count - 1]);
        ui.OnChange = (l) => {

            // Captured lines are read when the value changes, so the new offset is computed from
            // geometry as it stands then.
            int dis = Mathf.RoundToInt(Vector2.Distance(draw_l[0], draw_l[draw_l.Count - 1]));
            var set_line = target_start_line;

            var ss = target_start_line[0];
            var se = target_start_line[target_start_line.Count-1];
            var lz_l = se - ss;
            var yz_dir = GeometryHelper.Rotate(lz_l.normalized, 90f);
            //find chazhi

            float c_dis0 = GeometryHelper.GetDistance(ss, se, draw_l[0]);
            float c_dis1 = GeometryHelper.GetDistance(ss, se, draw_l[draw_l.Count - 1]);
            float c_dis = Mathf.Max(c_dis0, c_dis1);
            // The entered length is scaled by the share of the line that is perpendicular. For a
            // neighbour 3000 long lying fully along the normal (c_dis 3000), entering 3500 gives
            // t_dis 3500.
            float t_dis = c_dis / dis * l;

            
            // The normal is turned to point the way the neighbour runs away from the face, and
            // index records whether it was flipped.
            var index = 1;
            var ds = (draw_l[draw_l.Count - 1] - draw_l[0]).normalized;
            if(GeometryHelper.CheckEqual(draw_l[0], se))
            {
                ds = - ds;
            }

            if (Vector2.Angle(yz_dir, ds) > 90)
            {
                yz_dir = -yz_dir;
                index = -1;
            }

            // If the selected face is the wall's upper or lower face path, half that side's
            // thickness is added in the chosen direction; integer division rounds the half toward
            // zero.
            int thickness = 0;
            if (w.wall.GetPlaneUp().GetSelfPath() == set_line)
            {
                thickness = w.IGetWallThicknessUp();
            }
            else if (w.wall.GetPlaneDown().GetSelfPath() == set_line)
            {
                thickness = w.IGetWallThicknessDown();
            }

            t_dis += ((thickness * index)/2);
            // The move distance is the new perpendicular length minus the current one. In the 3500
            // example with zero thickness, the wall centre moves 500 along the normal.
            t_dis = Mathf.RoundToInt(t_dis - c_dis);
            var center = (ss + se)*0.5f;
            var tp = center + yz_dir* t_dis;
            // Listeners are told only when Move reports a change.
            if (w.Move(con,w.wall.GetBelong<NewHouseOneLayerMng>(), tp, center, 200))
            {
                OnChangeData();
            }
        };
        ui.transform.localScale = Vector3.one;
        ui.gameObject.SetActive(true);
        la.Add(ui);
    }

    /// <summary>
    /// Searches start_walls first, then end_walls, and returns the first face path found; null when
    /// the wall is null or nothing matches.
    /// </summary>
    private List<Vector2> GetLineXGByWall(GLDraw.GLDrawObj2DHouseWallLine w,Vector2 point)
    {
        if(w==null)
        {
            return null;
        }

        var sw = GetLineXG(w.start_walls, point);
        if (sw != null)
        {
            return sw;
        }
        var ew = GetLineXG(w.end_walls, point);
        return ew;
    }

    /// <summary>
    /// Returns the first wall in the list that has a matching face, or null for a null list.
    /// </summary>
    private List<Vector2> GetLineXG(List<GLDraw.GLDrawObj2DHouseWallLine> walls, Vector2 point)
    {
        if (walls == null)
        {
            return null;
        }

        for(int i=0;i<walls.Count;i++)
        {
            var wi = walls[i];
            var fw = GetLineXG(wi, point);
            if (fw != null)
            {
                return fw;
            }
        }
        return null;
    }

    /// <summary>
    /// Checks the lower face, then the upper one, and returns a path with at least two points whose
    /// first or last point equals point under GeometryHelper.CheckEqual.
    /// </summary>
    private List<Vector2> GetLineXG(GLDraw.GLDrawObj2DHouseWallLine w, Vector2 point)
    {
        if (w == null)
        {
            return null;
        }
        if (w.wall == null)
        {
            return null;
        }
        var pd = w.wall.GetPlaneDown();
        if (pd != null)
        {
            var p = pd.GetSelfPath();
            if (p != null && p.Count >= 2)
            {
                if (GeometryHelper.CheckEqual(p[0], point))
                {
                    return p;
                }

                if (GeometryHelper.CheckEqual(p[p.Count - 1], point))
                {
                    return p;
                }
            }
        }

        var pu = w.wall.GetPlaneUp();
        if (pu != null)
        {
            var p = pu.GetSelfPath();
            if (p != null && p.Count >= 2)
            {
                if (GeometryHelper.CheckEqual(p[0], point))
                {
                    return p;
                }

                if (GeometryHelper.CheckEqual(p[p.Count - 1], point))
                {
                    return p;
                }
            }
        }

        return null;
    }


    /// <summary>
    /// 检查平面墙点的大小标记
    /// </summary>
    private void CheckWallPointLables()
    {
        // Labels only the first selected item, and only when it is a wall point; any other first
        // item clears the point labels.
        if (!this.CheckShowInputLable())
        {
            ClearWallPointLabels();
            return;
        }
        if (con.curent_choose == null || con.curent_choose.Count == 0)
        {
            ClearWallPointLabels();
            return;
        }

        if ((con.curent_choose[0] is GLDraw.GLDrawObj2DHouseWallPoint) == false)
        {
            ClearWallPointLabels();
            return;
        }

        var p = con.curent_choose[0] as GLDraw.GLDrawObj2DHouseWallPoint;
        if (p == null || p.walls == null)
        {
            ClearWallPointLabels();
            return;
        }
        // A point that already has labels keeps them until it is no longer the first selection.
        if (labels_choose_wallpoints.ContainsKey(p))
        {
            //不执行操作
            return;
        }

        ClearWallPointLabels();

        // If any wall at the point is curved, the pass stops with the labels cleared and no entry
        // stored, so the check repeats on the next call.
        foreach(var kv in p.walls)
        {
            var w = kv.Key;
            if(w==null)
            {
                continue;
            }
            if(!w.CheckLineIsStraight())
            {
                return;
            }
        }

        List<UILableBase> la = new List<UILableBase>();
        foreach (var kv in p.walls)
        {
            var w = kv.Key;
            if (w == null)
            {
                continue;
            }
            //检查方向

            bool br = false;
            // The bool stored per wall decides which face measures with the reversed direction:
            // the lower face gets its negation and the upper face gets it as is.
            if (kv.Value)
            {
                br = true;
            }

            // The 2D line object for this wall is looked up in walllines2D so the box can use its
            // lock and centre-line length; it stays null if none wraps the wall.
            GLDraw.GLDrawObj2DHouseWallLine wbg2d = null;
            for(int i=0;i< con.walllines2D.Count;i++)
            {
                if (con.walllines2D[i] != null && con.walllines2D[i].wall == w)
                {
                    wbg2d = con.walllines2D[i];
                    break;
                }
            }

            {
                NewWallPlaneMng pd = w.GetPlaneDown();
                if (pd != null)
                {
                    List<Vector2> v1 = pd.GetSelfPath();
                    if (v1 != null && v1.Count >= 2)
                    {
                        // Both faces of every straight wall at the point get a box, so a point
                        // joining two walls carries up to four.
                        DrawWallPointLabel(p, p.point, v1, conmng.mng, !br,wbg2d, ref la);
                    }
                }
            }
            

            {
                NewWallPlaneMng pu = w.GetPlaneUp();
                if (pu != null)
                {
                    List<Vector2> v2 = pu.GetSelfPath();
                    if (v2 != null && v2.Count >= 2)
                    {
                        DrawWallPointLabel(p, p.point, v2, conmng.mng, br, wbg2d, ref la);
                    }
                }
            }
            
        }
        labels_choose_wallpoints.Add(p, la);
    }

    /// <summary>
    /// Adds a box for one face line of a wall at the selected point. Entering a length moves the
    /// point along that line by the difference. Nothing is added for a null point or an empty line.
    /// </summary>
    private void DrawWallPointLabel(GLDraw.GLDrawObj2DHouseWallPoint w, Vector2 point, List<Vector2> line, NewHouseOneLayerMng info, bool b_reverse, GLDraw.GLDrawObj2DHouseWallLine w_belong, ref List<UILableBase> la)
    {
        if (w == null)
        {
            return;
        }
        if (line == null || line.Count == 0)
        {
            return;
        }



        var s = line[0];
        var e = line[line.Count - 1];
        var ui = GetUILableInputSize2D();
        ui.SetData(s, e);
        ui.OnChange = (l) => {
            // Without a 2D line object, the shift is the entered value minus the face length: a
            // 3000 face set to 3200 moves the point 200.
            int dis = Mathf.RoundToInt(Vector2.Distance(s, e));
            int lx = l - dis;


            if (w_belong != null && w_belong.wall != null)
            {

                // The lock-start flag is toggled, when needed, so its setting matches whether the
                // selected point is the wall's start before the centre-line length is computed.
                // The flag is toggled back afterwards, so the lock is unchanged once the value is
                // applied.
                bool old = !w_belong.b_lock_start;
                bool next = false;
                if (GeometryHelper.CheckEqual(w.point, w_belong.wall.GetWallLineStart()) != old)
                {
                    w_belong.ChangeLockStart();
                    next = true;
                }

                int dis_line = Mathf.RoundToInt(Vector2.Distance(w_belong.wall.GetWallLineStart(), w_belong.wall.GetWallLineEnd()));
                // With a 2D line object, the shift is measured on the wall centre line instead:
                // the centre-line length for the entered face length minus the current centre-line
                // length.
                lx = w_belong.GetCenterLineLenth(line, l) - dis_line;

                if (next)
                {
                    w_belong.ChangeLockStart();
                }
            }

            

            var dir = e - s;


            // The move direction runs from the face's last point to its first unless b_reverse is
            // set, so the face grows or shrinks from the selected end.
            if (!b_reverse)
            {
                dir = -dir;
            }
            var tp = w.point + dir.normalized * lx;
            if (w.Move(info, tp))
            {
                OnChangeData();
            }
        };
        ui.transform.localScale = Vector3.one;
        ui.gameObject.SetActive(true);
        la.Add(ui);
    }

    /// <summary>
    /// 检查门窗的大小标记
    /// </summary>
    private void CheckDWLabels()
    {
        // Labels a DW item only when it is the sole selection, has data and has a straight wall it
        // belongs to; otherwise DW labels are pooled.
        if (!this.CheckShowInputLable())
        {
            ClearDWLabels();
            return;
        }
        if (con.curent_choose == null || con.curent_choose.Count != 1)
        {
            ClearDWLabels();
            return;
        }

        if ((con.curent_choose[0] is GLDraw.GLDrawObj2DHouseDW) == false)
        {
            ClearDWLabels();
            return;
        }

        var dw = con.curent_choose[0] as GLDraw.GLDrawObj2DHouseDW;

        if (dw == null || dw.data==null || dw.cur_belong==null)
        {
            ClearDWLabels();
            return;
        }


        var w = dw.cur_belong;
        if (w == null)
        {
            ClearDWLabels();
            return;
        }

        if(!w.CheckLineIsStraight())
        {
            ClearDWLabels();
            return;
        }

        // An already labelled item keeps its boxes, so editing one value does not rebuild the
        // others while it stays selected.
        if(labels_choose_dws.ContainsKey(dw))
        {
            //不执行操作
            return;
        }

        ClearDWLabels();
        List<UILableBase> la = new List<UILableBase>();
        // Each face of the wall gets its own pair of boxes.
        if (w.GetPlaneDown() != null)
        {
            DrawDWLabel(w, dw, w.GetPlaneDown().GetSelfPath(), ref la);
        }
        if (w.GetPlaneUp() != null)
        {
            DrawDWLabel(w, dw, w.GetPlaneUp().GetSelfPath(), ref la);
        }
        labels_choose_dws.Add(dw,la);
    }

    /// <summary>
    /// Projects the wall start and the item's two edges onto one face line, then adds two boxes:
    /// from the face's first point to the near edge, and from the far edge to the face's last
    /// point. Faces with fewer than two points are skipped.
    /// </summary>
    private void DrawDWLabel(NewWallMng w, GLDraw.GLDrawObj2DHouseDW dw, List<Vector2> l, ref List<UILableBase> la)
    {
        if (w == null)
        {
            return;
        }

        if (dw == null)
        {
            return;
        }

        if (l == null || l.Count < 2)
        {
            return;
        }

        Vector2 vp0 = Vector2.zero;
        Vector2 vp1 = Vector2.zero;
        Vector2 vp2 = Vector2.zero;


        Vector2 fs = l[0];
        Vector2 se = l[l.Count - 1];

        {
            Vector2 s_wp = w.GetWallLineStart();
            Vector2 e_wp = w.GetWallLineEnd();

            Vector2 dir = e_wp - s_wp;
            Vector2 nor = GeometryHelper.Rotate(dir.normalized, 90);
            // The item's edges lie dis ± length/2 along the wall centre line; with dis 1500 and
            // length 800 they sit 1100 and 1900 from the wall start.
            Vector2 ds = s_wp + dir.normalized * (dw.data.dis - dw.data.length / 2);//方向量*数量=位置偏移量
            Vector2 de = s_wp + dir.normalized * (dw.data.dis + dw.data.length / 2);//方向量*数量=位置偏移量

            // Each point is projected by intersecting the face line with a normal through it; the
            // 1000 only sets a second point on that normal, since the intersection is of infinite
            // lines.
            GeometryHelper.CheckStraightIntersect(fs, se, s_wp, s_wp + nor.normalized * 1000f, ref vp2);
            GeometryHelper.CheckStraightIntersect(fs, se, ds, ds + nor.normalized * 1000f, ref vp0);

            GeometryHelper.CheckStraightIntersect(fs, se, de, de + nor.normalized * 1000f, ref vp1);

        }


        float dis0 = Vector2.Distance(fs, vp0);
        float dis1 = Vector2.Distance(fs, vp1);

        // The edge projections are swapped if needed, so vp0 is the one nearer the face's first
        // point.
        if (dis0 > dis1)
        {
            var t = vp0;
            vp0 = vp1;
            vp1 = t;
        }

        // The first box measures from fs toward the item and the second from se toward it; each
        // knows the opposite edge and the projected wall start for the recompute.
        DrawDWLabel(fs, vp0, fs, vp0, vp1, vp2, dw, ref la);
        DrawDWLabel(vp1, se, se, vp1, vp0, vp2, dw, ref la);
    }

    /// <summary>
    /// Adds one box between an outer face point and the item's near edge. Entering a value moves
    /// the item along the face so that the gap from the outer point equals the entered value, and
    /// stores the new centre offset in the item's apply data.
    /// </summary>
    private void DrawDWLabel(Vector2 start, Vector2 end, Vector2 label_other_point, Vector2 label_dw_point, Vector2 other_dw_point, Vector2 wall_start_point, GLDraw.GLDrawObj2DHouseDW taget, ref List<UILableBase> la)
    {
        var ui = GetUILableInputSize2D();
        ui.SetData(start, end);
        ui.OnChange = (l) => {
            // Entering the shown distance again changes nothing.
            float now_distance = Vector2.Distance(label_other_point, label_dw_point);
            if (l == now_distance)
            {
                return;
            }

            var data = taget.GetApplyData();
            if (data == null)
            {
                return;
            }
            // The gap is clamped to the range 0 to (distance to the item's far edge − 500). For a
            // far edge 1900 away, values above 1400 are cut to 1400.
            int other_max_l = Mathf.RoundToInt(Vector2.Distance(label_other_point, other_dw_point))-500;
            if(l>other_max_l)
            {
                l = other_max_l;
            }

            if(l<0)
            {
                l = 0;
            }


            // The new item runs from the outer point toward the item, starting at the entered gap
            // and extending by its length.
            Vector2 dir = (other_dw_point - label_other_point).normalized;

            Vector2 t_dw_start = label_other_point + dir * l;
            Vector2 t_dw_end = t_dw_start + dir * data.length;
            // The stored offset is the distance from the new item centre to the projected wall
            // start. With gap 1000, length 800 and the outer point on the wall start, it becomes
            // 1400.
            int dis = Mathf.RoundToInt(Vector2.Distance((t_dw_start + t_dw_end) * 0.5f, wall_start_point));
            data.dis = Mathf.RoundToInt(dis);
            OnChangeData();
        };
        ui.transform.localScale = Vector3.one;
        ui.gameObject.SetActive(true);
        la.Add(ui);
    }


    /// <summary>
    /// Builds the boxes for a PC item of type e_win_pc_yz whose info is a PCPolygon; it returns
    /// null for other items and a possibly empty list for a matching one.
    /// </summary>
    private List<UILableBase> CheckChoosePC_YZ(GLDraw.GLDrawObj2DHousePC dw)
    {
        if (dw == null)
        {
            return null;
        }

        if (dw.cur_belong == null)
        {
            return null;
        }

        var ww = dw.info as HelperClass.PCPolygon;
        if (ww == null)
        {
            return null;
        }

        if (dw.type != Data.House.Client.DWGJType.e_win_pc_yz)
        {
            return null;
        }


        List<UILableBase> la = new List<UILableBase>();
        // Creates one input box between two points and forwards its (new, old) values to the given
        // handler; missing points create nothing.
        Action<Vector2?, Vector2?, Action<int, int>> action_create = (p1, p2, action) =>
        {
            if (p1.HasValue && p2.HasValue)
            {
                var ui = GetUILableInputSize();
                ui.SetData(p1.Value, p2.Value);
                ui.transform.localScale = Vector3.one;
                ui.gameObject.SetActive(true);
                ui.OnChange = (l, oldl) =>
                {
                    action?.Invoke(l, oldl);
                };
                la.Add(ui);
            }
        };

        // Creates a width box from centre old to old − normal × width. Its handler writes the
        // entered value into width slot 0.
        Action<Vector2?, Vector2?, int> action_create1 = (old, normal, width) =>
        {
            if (old.HasValue && normal.HasValue)
            {
                var a = old.Value - (normal.Value * width);
                action_create?.Invoke(old.Value, a, (l, oldl) =>
                {

                    {
                        dw.SetWidthS(l, 0);
                        OnChangeDataPC(dw);
                    }
                });
            }
        };


        // Moves length between the two segments: with lens [1000, 2000], changing 1000 to 1200
        // gives r 200 and [1200, 1800], so the total stays the same.
        Action<int, int> action_1 = (l, oldl) =>
        {

            int r = l - oldl;

            dw.SetLens(dw.data.lens[0] + r, 0, false, false);
            dw.SetLens(dw.data.lens[1] - r, 1, false, true);


            OnChangeDataPC(dw);
        };


        // Takes half the change from segment 0 and adds the full change to segment 1 (integer
        // halving). r 200 gives lens[0] − 100 and lens[1] + 200.
        Action<int, int> action_1_l = (l, oldl) =>
        {

            int r = l - oldl;

            dw.SetLens(dw.data.lens[0] - r/2, 0, false, false);
            dw.SetLens(dw.data.lens[1] + r, 1, false, true);


            OnChangeDataPC(dw);
        };



        // Changes only segment 1, by the negated difference. Only the last SetLens call in each
        // handler passes true as its final argument.
        Action<int, int> action_2 = (l, oldl) =>
        {

            int ol = l - oldl;
            dw.SetLens(dw.data.lens[1] - ol, 1, false, true);

            OnChangeDataPC(dw);
        };




        // The overall box spans the polygon's start and end points and uses the half-share
        // handler.
        Vector2? s0 = ww.FindPCStartPoint();
        Vector2? e0 = ww.FindPCEndPoint();

        action_create(s0, e0, action_1_l);





        // old_forward_type decides which segment handler each end box of a side drives.
        var dir = dw.old_forward_type;

        var info1_up = ww.FindUpLineGroup();
        var info1_down = ww.FindDownLineGroup();

        // A side is labelled only when it has exactly one line group; its end boxes need a
        // straight wall, and its width box does not.
        if (info1_up != null && info1_up.Count == 1)
        {
            var ifo1 = info1_up[0];
            if (ifo1 != null)
            {
                if (ifo1.wall != null && ifo1.wall.CheckLineIsStraight())
                {
                    s0 = ifo1.GetPlaneLastPoint();
                    e0 = ifo1.GetPlaneUseLastPoint();
                    action_create(s0, e0, dir == 1 ? action_1 : action_2);

                    s0 = ifo1.GetPlaneUseFirstPoint();
                    e0 = ifo1.GetPlaneFirstPoint();
                    action_create(s0, e0, dir == 1 ? action_2 : action_1);
                }


                Vector2 c0 = Vector2.zero;
                Vector2 n0 = Vector2.zero;
                // The width box is added only from the up side, for offset slot 0.
                if (ww.FindOffset1OldCenterAndNormal(0, ref c0, ref n0))
                {
                    action_create1?.Invoke(c0, n0, dw.data.ws[0]);
                }

            }
        }

        // The down side mirrors the up side with the end boxes in the opposite order and has no
        // width box.
        if (info1_down != null && info1_down.Count == 1)
        {
            var ifo1 = info1_down[0];
            if (ifo1 != null)
            {
                if (ifo1.wall != null && ifo1.wall.CheckLineIsStraight())
                {
                    s0 = ifo1.GetPlaneFirstPoint();
                    e0 = ifo1.GetPlaneUseFirstPoint();
                    action_create(s0, e0, dir == 1 ? action_1 : action_2);

                    s0 = ifo1.GetPlaneUseLastPoint();
                    e0 = ifo1.GetPlaneLastPoint();
                    action_create(s0, e0, dir == 1 ? action_2 : action_1);
                }

            }
        }
        return la;
    }


    /// <summary>
    /// Builds the boxes for a PC item of type e_win_pc_L; same null rules as the yz builder, with
    /// each side needing exactly two line groups.
    /// </summary>
    private List<UILableBase> CheckChoosePC_L(GLDraw.GLDrawObj2DHousePC dw)
    {
        if (dw == null)
        {
            return null;
        }

        if (dw.cur_belong == null)
        {
            return null;
        }

        var ww = dw.info as HelperClass.PCPolygon;
        if (ww == null)
        {
            return null;
        }

        if (dw.type != Data.House.Client.DWGJType.e_win_pc_L)
        {
            return null;
        }

        List<UILableBase> la = new List<UILableBase>();
        Action<Vector2?, Vector2?, Action<int, int>> action_create = (p1, p2, action) =>
        {
            if (p1.HasValue && p2.HasValue)
            {
                var ui = GetUILableInputSize();
                ui.SetData(p1.Value, p2.Value);
                ui.transform.localScale = Vector3.one;
                ui.gameObject.SetActive(true);
                ui.OnChange = (l, oldl) =>
                {
                    action?.Invoke(l, oldl);
                };
                la.Add(ui);
            }
        };
        // Unlike the yz builder, the width is read from ws[index] and written back to slot index,
        // so each leg has its own width box.
        Action<Vector2?, Vector2?, int> action_create1 = (old, normal, index) =>
        {
            if (old.HasValue && normal.HasValue)
            {
                var a = old.Value - (normal.Value * dw.data.ws[index]);
                action_create?.Invoke(old.Value, a, (l, oldl) =>
                {

                    {
                        dw.SetWidthS(l, index);
                        OnChangeDataPC(dw);
                    }
                });
            }
        };



        // Handlers 1 and 2 shrink or grow segment 0 by the change; 3 and 4 do the same for segment
        // 1.
        Action<int, int> action_1 = (l, oldl) =>
        {

            int r = l - oldl;

            dw.SetLens(dw.data.lens[0] - r, 0, false, true);


            OnChangeDataPC(dw);
        };
        Action<int, int> action_2 = (l, oldl) =>
        {

            int r = l - oldl;
            dw.SetLens(dw.data.lens[0] + r, 0, false, true);

            OnChangeDataPC(dw);
        };




        Action<int, int> action_3 = (l, oldl) =>
        {
            int r = l - oldl;
            dw.SetLens(dw.data.lens[1] - r, 1, false, true);

            OnChangeDataPC(dw);
        };
        Action<int, int> action_4 = (l, oldl) =>
        {
            int r = l - oldl;
            dw.SetLens(dw.data.lens[1] + r, 1, false, true);

            OnChangeDataPC(dw);
        };






        Vector2? s0 = null;
        Vector2? e0 = null;
        var dir = dw.old_forward_type;
        // b_s_to_e decides whether a group's boxes drive segment 0 or segment 1.
        var b_s_to_e = dw.data.b_s_to_e;

        var info1_up = ww.FindUpLineGroup();
        var info1_down = ww.FindDownLineGroup();

        // When old_forward_type is not 1 the up and down groups swap, so the width boxes below
        // always land on the side that matches the direction.
        if (dir != 1)
        {
            //方向反转
            List<HelperClass.WallSubLineGroupDWPC> t = info1_up;
            info1_up = info1_down;
            info1_down = t;
        }
        // On the up side, group 1 pairs with offset slot 0 and group 0 with slot 1; the down side
        // uses group 0 with slot 0 and group 1 with slot 1.
        if (info1_up != null && info1_up.Count == 2)
        {
            var ifo1 = info1_up[1];
            if (ifo1 != null)
            {
                if (ifo1.wall != null && ifo1.wall.CheckLineIsStraight())
                {//ok
                    s0 = ifo1.GetPlaneUseLastPoint();
                    e0 = ifo1.GetPlaneLastPoint();
                    action_create(s0, e0, b_s_to_e?action_1:action_3);

                    s0 = ifo1.GetPlaneUseFirstPoint();
                    e0 = ifo1.GetPlaneUseLastPoint();
                    action_create(s0, e0, b_s_to_e ? action_2 : action_4);

                }


                Vector2 c0 = Vector2.zero;
                Vector2 n0 = Vector2.zero;
                if (ww.FindOffset1OldCenterAndNormal(0, ref c0, ref n0))
                {
                    // Width boxes are added on the up side only for direction 1, and on the down
                    // side only otherwise, so each width appears once.
                    if(dir==1)
                    {
                        action_create1?.Invoke(c0, n0, 0);
                    }
                }
            }

            ifo1 = info1_up[0];
            if (ifo1 != null)
            {
                if (ifo1.wall != null && ifo1.wall.CheckLineIsStraight())
                {//ok
                    s0 = ifo1.GetPlaneFirstPoint();
                    e0 = ifo1.GetPlaneUseFirstPoint();
                    action_create(s0, e0, b_s_to_e ? action_3 : action_1);

                    s0 = ifo1.GetPlaneUseFirstPoint();
                    e0 = ifo1.GetPlaneUseLastPoint();
                    action_create(s0, e0, b_s_to_e ? action_4 : action_2);

                }
                Vector2 c0 = Vector2.zero;
                Vector2 n0 = Vector2.zero;
                if (ww.FindOffset1OldCenterAndNormal(1, ref c0, ref n0))
                {
                    if (dir == 1)
                    {
                        action_create1?.Invoke(c0, n0, 1);
                    }
                }
            }
        }

        if (info1_down != null && info1_down.Count == 2)
        {
            var ifo1 = info1_down[0];
            if (ifo1 != null)
            {
                if (ifo1.wall != null && ifo1.wall.CheckLineIsStraight())
                {//ok
                    s0 = ifo1.GetPlaneFirstPoint();
                    e0 = ifo1.GetPlaneUseFirstPoint();
                    action_create(s0, e0, b_s_to_e ? action_1 : action_3);

                    s0 = ifo1.GetPlaneUseFirstPoint();
                    e0 = ifo1.GetPlaneUseLastPoint();
                    action_create(s0, e0, b_s_to_e ? action_2 : action_4);
                }

                Vector2 c0 = Vector2.zero;
                Vector2 n0 = Vector2.zero;
                if (ww.FindOffset1OldCenterAndNormal(0, ref c0, ref n0))
                {
                    if (dir != 1)
                    {
                        action_create1?.Invoke(c0, n0, 0);
                    }
                }
            }

            ifo1 = info1_down[1];
            if (ifo1 != null)
            {
                if (ifo1.wall != null && ifo1.wall.CheckLineIsStraight())
                {//ok
                    s0 = ifo1.GetPlaneUseLastPoint();
                    e0 = ifo1.GetPlaneLastPoint();
                    action_create(s0, e0, b_s_to_e ? action_3 : action_1);

                    s0 = ifo1.GetPlaneUseFirstPoint();
                    e0 = ifo1.GetPlaneUseLastPoint();
                    action_create(s0, e0, b_s_to_e ? action_4 : action_2);

                }

                Vector2 c0 = Vector2.zero;
                Vector2 n0 = Vector2.zero;
                if (ww.FindOffset1OldCenterAndNormal(1, ref c0, ref n0))
                {
                    if (dir != 1)
                    {
                        action_create1?.Invoke(c0, n0, 1);
                    }
                }
            }
        }

        return la;
    }

    /// <summary>
    /// Builds the boxes for a PC item of type e_win_pc_U, with each side needing exactly three line
    /// groups; same null rules as the other builders.
    /// </summary>
    private List<UILableBase> CheckChoosePC_U(GLDraw.GLDrawObj2DHousePC dw)
    {
        if (dw == null)
        {
            return null;
        }

        if (dw.cur_belong == null)
        {
            return null;
        }

        var ww = dw.info as HelperClass.PCPolygon;
        if (ww == null)
        {
            return null;
        }

        if (dw.type != Data.House.Client.DWGJType.e_win_pc_U)
        {
            return null;
        }

        List<UILableBase> la = new List<UILableBase>();
        Action<Vector2?, Vector2?, Action<int, int>> action_create = (p1, p2, action) =>
        {
            if (p1.HasValue && p2.HasValue)
            {
                var ui = GetUILableInputSize();
                ui.SetData(p1.Value, p2.Value);
                ui.transform.localScale = Vector3.one;
                ui.gameObject.SetActive(true);
                ui.OnChange = (l, oldl) =>
                {
                    action?.Invoke(l, oldl);
                };
                la.Add(ui);
                
            }
        };

        Action<Vector2?, Vector2?, int> action_create1 = (old, normal, index) =>
        {
            if (old.HasValue && normal.HasValue)
            {
                var a = old.Value - (normal.Value * dw.data.ws[index]);
                action_create?.Invoke(old.Value, a, (l, oldl) =>
                {
                    {
                        dw.SetWidthS(l,index);
                        OnChangeDataPC(dw);
                    }
                });
            }
        };

        Action<int, int> action_1 = (l, oldl) =>
        {
            int r = l - oldl;
            dw.SetLens(dw.data.lens[0] - r, 0, false, true);
            OnChangeDataPC(dw);
        };
        Action<int, int> action_2 = (l, oldl) =>
        {
            int r = l - oldl;
            dw.SetLens(dw.data.lens[0] + r, 0, false, true);
            OnChangeDataPC(dw);
        };
        Action<int, int> action_3 = (l, oldl) =>
        {
            int r = l - oldl;
            dw.SetLens(dw.data.lens[1] - r, 1, false, true);
            OnChangeDataPC(dw);
        };
        Action<int, int> action_4 = (l, oldl) =>
        {
            int r = l - oldl;
            dw.SetLens(dw.data.lens[1] + r, 1, false, true);
            OnChangeDataPC(dw);
        };

        Vector2? s0 = null;
        Vector2? e0 = null;
        var dir = dw.old_forward_type;

        var info1_up = ww.FindUpLineGroup();
        var info1_down = ww.FindDownLineGroup();

        if (dir != 1)
        {
            //方向反转
            List<HelperClass.WallSubLineGroupDWPC> t = info1_up;
            info1_up = info1_down;
            info1_down = t;
        }
        // The outer groups get end boxes for segments 0 and 1; the middle group carries only a
        // width box.
        if (info1_up != null && info1_up.Count == 3)
        {
            var ifo1 = info1_up[2];
            if (ifo1 != null)
            {
                if (ifo1.wall != null && ifo1.wall.CheckLineIsStraight())
                {
                    s0 = ifo1.GetPlaneUseLastPoint();
                    e0 = ifo1.GetPlaneLastPoint();
                    action_create(s0, e0, action_1);

                    s0 = ifo1.GetPlaneUseFirstPoint();
                    e0 = ifo1.GetPlaneUseLastPoint();
                    action_create(s0, e0, action_2);

                }

                Vector2 c0 = Vector2.zero;
                Vector2 n0 = Vector2.zero;
                if (ww.FindOffset1OldCenterAndNormal(0, ref c0, ref n0))
                {
                    if (dir == 1)
                    {
                        action_create1?.Invoke(c0, n0,0);
                    }
                }
            }

            // The middle group has no length boxes, only the width box for offset slot 1.
            ifo1 = info1_up[1];

            if (ifo1 != null)
            {

                Vector2 c0 = Vector2.zero;
                Vector2 n0 = Vector2.zero;
                if (ww.FindOffset1OldCenterAndNormal(1, ref c0, ref n0))
                {
                    if (dir == 1)
                    {
                        action_create1?.Invoke(c0, n0, 1);
                    }
                }
            }



            ifo1 = info1_up[0];
            if (ifo1 != null)
            {
                if (ifo1.wall != null && ifo1.wall.CheckLineIsStraight())
                {
                    s0 = ifo1.GetPlaneFirstPoint();
                    e0 = ifo1.GetPlaneUseFirstPoint();
                    action_create(s0, e0, action_3);

                    s0 = ifo1.GetPlaneUseFirstPoint();
                    e0 = ifo1.GetPlaneUseLastPoint();
                    action_create(s0, e0, action_4);

                }


                Vector2 c0 = Vector2.zero;
                Vector2 n0 = Vector2.zero;
                if (ww.FindOffset1OldCenterAndNormal(2, ref c0, ref n0))
                {
                    if (dir == 1)
                    {
                        action_create1?.Invoke(c0, n0, 2);
                    }
                }
            }

        }

        if (info1_down != null && info1_down.Count == 3)
        {
            var ifo1 = info1_down[0];
            if (ifo1 != null)
            {
                if (ifo1.wall != null && ifo1.wall.CheckLineIsStraight())
                {
                    s0 = ifo1.GetPlaneFirstPoint();
                    e0 = ifo1.GetPlaneUseFirstPoint();
                    action_create(s0, e0, action_1);

                    s0 = ifo1.GetPlaneUseFirstPoint();
                    e0 = ifo1.GetPlaneUseLastPoint();
                    action_create(s0, e0, action_2);

                }

                Vector2 c0 = Vector2.zero;
                Vector2 n0 = Vector2.zero;
                if (ww.FindOffset1OldCenterAndNormal(0, ref c0, ref n0))
                {
                    if (dir != 1)
                    {
                        action_create1?.Invoke(c0, n0, 0);
                    }
                }
            }

            ifo1 = info1_down[1];
            if (ifo1 != null)
            {
                Vector2 c0 = Vector2.zero;
                Vector2 n0 = Vector2.zero;
                if (ww.FindOffset1OldCenterAndNormal(1, ref c0, ref n0))
                {
                    if (dir != 1)
                    {
                        action_create1?.Invoke(c0, n0, 1);
                    }
                }
            }

            ifo1 = info1_down[2];
            if (ifo1 != null)
            {
                if (ifo1.wall != null && ifo1.wall.CheckLineIsStraight())
                {
                    s0 = ifo1.GetPlaneUseLastPoint();
                    e0 = ifo1.GetPlaneLastPoint();
                    action_create(s0, e0, action_3);

                    s0 = ifo1.GetPlaneUseFirstPoint();
                    e0 = ifo1.GetPlaneUseLastPoint();
                    action_create(s0, e0, action_4);

                }

                Vector2 c0 = Vector2.zero;
                Vector2 n0 = Vector2.zero;
                if (ww.FindOffset1OldCenterAndNormal(2, ref c0, ref n0))
                {
                    if (dir != 1)
                    {
                        action_create1?.Invoke(c0, n0, 2);
                    }
                }
            }


        }

        
        return la;
    }


    /// <summary>
    /// Labels a PC item only when it is the sole selection and has data and a wall it belongs to;
    /// each builder returns null unless the item is its own type.
    /// </summary>
    private void CheckPCLabels()
    {
        if (!this.CheckShowInputLable())
        {
            ClearPCLabels();
            return;
        }
        if (con.curent_choose == null || con.curent_choose.Count != 1)
        {
            ClearPCLabels();
            return;
        }

        if ((con.curent_choose[0] is GLDraw.GLDrawObj2DHousePC) == false)
        {
            ClearPCLabels();
            return;
        }

        var dw = con.curent_choose[0] as GLDraw.GLDrawObj2DHousePC;

        if (dw == null || dw.data == null || dw.cur_belong == null)
        {
            ClearPCLabels();
            return;
        }

        // An already labelled item is left as is; an item whose builder returned an empty list has
        // no entry and is retried on the next call.
        if (labels_choose_pcs.ContainsKey(dw))
        {
            //不执行操作
            return;
        }

        ClearPCLabels();


        List<UILableBase> la = CheckChoosePC_YZ(dw);
        if (la != null && la.Count != 0)
        {
            labels_choose_pcs.Add(dw,la);
        }


         la = CheckChoosePC_L(dw);
        if (la != null && la.Count != 0)
        {
            labels_choose_pcs.Add(dw, la);
        }

         la = CheckChoosePC_U(dw);
        if (la != null && la.Count != 0)
        {
            labels_choose_pcs.Add(dw, la);
        }

    }


    /// <summary>
    /// Wraps OnChangeData for the PC handlers and raises nothing for a null item.
    /// </summary>
    private void OnChangeDataPC(GLDraw.GLDrawObj2DHousePC dw)
    {
        if (dw == null)
        {
            return;
        }
        OnChangeData();
    }

    /// <summary>
    /// Keeps one title per room in con.rooms2D. It pools titles of rooms that are gone, adds titles
    /// for new rooms, and repositions all titles on every call.
    /// </summary>
    private void CheckRoomAreaTitleLabels()
    {
        if (!this.CheckShowRoomLable())
        {
            ClearRoomAreaTitleLabels();
            return;
        }

        if(con==null)
        {
            return;
        }

        // Rooms are copied to a local list before comparing.
        List<GLDraw.GLDrawObj2DHouseRoom> rooms = new List<GLDraw.GLDrawObj2DHouseRoom>();
        rooms.AddRange(con.rooms2D);
        List<GLDraw.GLDrawObj2DHouseRoom> removes = new List<GLDraw.GLDrawObj2DHouseRoom>();
        foreach (var k in labels_area_titles)
        {
            var kk = k.Key;
            if(kk==null)
            {
                continue;
            }

            if (!rooms.Contains(kk))
            {
                removes.Add(kk);
                continue;
            }

            // A title is also dropped when no current room shares the key's data object.
            bool has = false;
            for(int i=0;i< rooms.Count;i++)
            {
                var roomi = rooms[i];
                if(roomi==null)
                {
                    continue;
                }
                if(roomi.data==kk.data)
                {
                    has = true;
                    break;
                }
            }

            if(!has)
            {
                removes.Add(kk);
            }
        }

        for (int i = 0; i < removes.Count; i++)
        {
            List<Text> uis = labels_area_titles[removes[i]];
            for (int j = 0; j < uis.Count; j++)
            {
                if (uis[j] != null)
                {
                    AddPool(uis[j]);
                }
            }
            labels_area_titles.Remove(removes[i]);
        }

        // Rooms with no manager get no title, so every key used in the position loop below has
        // one.
        for (int i = 0; i < rooms.Count; i++)
        {
            var r_i = rooms[i];
            if(r_i==null)
            {
                continue;
            }
            if(r_i.mng==null)
            {
                continue;
            }

            if (!labels_area_titles.ContainsKey(r_i))
            {
                var listTxt = new List<Text>();
                var txt = GetUIText();
                // The area is shown truncated to two decimals: 12345678 gives 12.345678 → 1234 →
                // 12.34.
                txt.text = r_i.mng.GetRoomName() + "\n"  + (((int)(r_i.mng.GetArea() / 1000000f * 100)) / 100f) + "㎡";
                // Turns literal backslash-n pairs in the room name into real line breaks.
                txt.text = txt.text.Replace(@"\n", "\n");
                txt.transform.localScale = Vector3.one;
                txt.gameObject.SetActive(true);
                listTxt.Add(txt);
                labels_area_titles.Add(r_i, listTxt);
            }
        }

        removes.Clear();


        // Titles follow the room's label point through the current view every call, and their font
        // follows the same size rule as the dimension texts.
        foreach (var kv in labels_area_titles)
        {
            foreach (var min in kv.Value)
            {
                if (min == null)
                {
                    continue;
                }
                var center = kv.Key.mng.GetLablePosMM();
                var t_center = con.WorldPoint3MMToScreenPoint3(con.Vector2ToVector3(center));
                var tt_center = new Vector2(t_center.x, t_center.y);
                min.GetComponent<RectTransform>().anchoredPosition = UILableBase.CoverScreenPos(tt_center);
                TakeUIItemScaleSize(min.transform, GetTargetBoundsSize());
            }
        }
    }

    /// <summary>
    /// 检查绘制时候的临时大小标记
    /// </summary>
    private void CheckOnDrawLabels()
    {
        // Rebuilt from scratch on every call, from the two points currently being drawn; any other
        // point count shows nothing.
        ClearOnDrawLabels();

        if (!this.CheckShowDrawLable())
        {
            return;
        }

        List<Vector2> cur_list = con.cur_temp_draw_list_mm;
        if (cur_list == null)
        {
            return;
        }
        if (cur_list.Count != 2)
        {
            return;
        }

        Vector2 p1 = cur_list[0];
        Vector2 p2 = cur_list[1];


        if (con.drawstate == Scene2DState.drawline_2d)
        {
            // Line drawing shows one size text along the segment.
            AddOnDrawSize(p1, p2);
            return;
        }

        if (con.drawstate == Scene2DState.add_move_zhuzi
            || con.drawstate == Scene2DState.add_move_baoguan
            || con.drawstate == Scene2DState.add_move_yandao
            || con.drawstate == Scene2DState.add_move_ditai
            || con.drawstate == Scene2DState.add_move_hengliang
            )
        {
            // The add_move states treat the two points as opposite rectangle corners. Corners
            // (0,0) and (400,300) give a label on the left edge from (0,0) to (0,300) and one on
            // the top edge from (0,300) to (400,300).
            float x_min = Mathf.Min(p1.x, p2.x);
            float x_max = Mathf.Max(p1.x, p2.x);
            float y_min = Mathf.Min(p1.y, p2.y);
            float y_max = Mathf.Max(p1.y, p2.y);

            AddOnDrawSize(new Vector2(x_min, y_min), new Vector2(x_min, y_max));
            AddOnDrawSize(new Vector2(x_min, y_max), new Vector2(x_max, y_max));
            return;
        }

        ClearOnDrawLabels();
    }

    /// <summary>
    /// Hands the points to SetData in reverse order (end first).
    /// </summary>
    private void AddOnDrawSize(Vector2 p1,Vector2 p2)
    {
        var ui = GetUILableWallTextSize();
        ui.SetData(p2, p1);
        ui.transform.localScale = Vector3.one;
        ui.gameObject.SetActive(true);
        labels_draw_size.Add(ui);
    }

    /// <summary>
    /// Labels one side of the house outline from its ordered, edge-snapped points. Each inner piece
    /// longer than 100 gets a label at the base offset. The whole side then gets a label one offset
    /// further out, so it clears the pieces.
    /// </summary>
    private void DrawWallOutPoint(List<Vector2> arr,float size)
    {
        if (arr.Count >= 2)
        {
            var s = arr[0];
            var e = arr[arr.Count - 1];
            float d = Vector2.Distance(s, e);

            // The offset is 7% of the scale size; for 10000 the pieces sit at 700 and the total at
            // 1400.
            int offset = Mathf.RoundToInt(size * 0.07f);
            int dd = offset;
            bool offadd = false;
            if (arr.Count != 2)
            {
                for (int i = 0; i < arr.Count - 1; i++)
                {
                    var cs = arr[i];
                    var ce = arr[i + 1];
                    float cd = Vector2.Distance(cs, ce);
                    // Pieces within 10 of the whole side's length are skipped, since they would
                    // repeat the total.
                    if (Mathf.Abs(cd - d) < 10)
                    {

                    }
                    else if (cd > 100)
                    {
                        AddWallOutSize(cs, ce, offset);
                        offadd = true;
                    }
                }
            }
            
            if(offadd)
            {
                offset += dd;
            }

            if (d > 100)
            {
                AddWallOutSize(s, e, offset);
            }
        }
        
    }

    /// <summary>
    /// Keeps only face ends whose rounded endpoints share an x or a y, so sloped faces add no
    /// points.
    /// </summary>
    private void AddWallOutPoints(Vector2 start,Vector2 end, ref List<Vector2> points)
    {
        int s_x = Mathf.RoundToInt(start.x);
        int s_y = Mathf.RoundToInt(start.y);
        int e_x = Mathf.RoundToInt(end.x);
        int e_y = Mathf.RoundToInt(end.y);
        if(s_x == e_x)
        {
            points.Add(start);
            points.Add(end);
        }
        else if(s_y == e_y)
        {
            points.Add(start);
            points.Add(end);
        }
        else
        {
            //不符合条件 放弃
        }
    }

    /// <summary>
    /// Creates an outer dimension text at the given offset and stores it in house_out_lines, which
    /// CheckLines draws with the Size variant.
    /// </summary>
    private void AddWallOutSize(Vector2 p1, Vector2 p2,int offset)
    {
        var ui = GetUILableWallTextOutSize();
        ui.SetData(p2, p1, offset);
        ui.transform.localScale = Vector3.one;
        ui.gameObject.SetActive(true);
        house_out_lines.Add(ui);
    }

    /// <summary>
    /// Label level the outer texts were built for; it starts at −1, so the first call counts as a
    /// change.
    /// </summary>
    private int house_lable_out_level = -1;

    /// <summary>
    /// Builds outer and room dimension texts once and keeps them. It rebuilds only after they were
    /// cleared, either by hiding or by a change of label level.
    /// </summary>
    private void CheckOnOutSizeLabels()
    {
        if (!CheckShowWallOutLable() || !con.b_show_label)
        {
            ClearOnOutSizeLabels();
            return;
        }


        if (con == null)
        {
            return;
        }

        if (conmng == null || conmng.mng == null)
        {
            return;
        }



        int lable_lv = con.lable_level;
        // A new label level pools the existing texts so they are rebuilt for the new level.
        if (house_lable_out_level != lable_lv)
        {
            house_lable_out_level = lable_lv;
            ClearOnOutSizeLabels();
        }



        // Existing texts are kept, so changes in the walls show only after the texts are cleared.
        if (house_out_lines.Count != 0)
        {
            return;
        }


        float size = GetTargetBoundsSize();



        // Only data managers of the wanted type are kept from the alone walls and rooms.
        var walls = Cast<NewWallMng>(conmng.FindAloneWalls());
        var rooms = Cast<NewRoomMng>(conmng.FindAloneRooms());
        // Level 0 labels the outline, level 1 adds per-face room sizes, and level 2 also calls
        // DrawHouseRoomsInModel. Any other level draws nothing.
        if (lable_lv == 0)
        {//保存到0 外部墙体的标注


            DrawHouseOut(walls, size);
            return;
        }
        
        if(lable_lv == 1)
        {//保存到1 内部 房间里面的组件尺寸

            DrawHouseOut(walls, size);

            //备注房间内部
            DrawHouseRoomsIn(rooms, size);
            return;
        }


        if (lable_lv == 2)
        {//保存到2 带有模型的
            DrawHouseOut(walls, size);
            DrawHouseRoomsIn(rooms, size);
            DrawHouseRoomsInModel(rooms);
            return;
        }
        
        
        
        
    }

    /// <summary>
    /// Returns the items of type T in order, skipping others; a null input gives an empty list,
    /// never null.
    /// </summary>
    private List<T> Cast<T>(List<NewDataMng> target) where T:NewDataMng
    {
        List<T> list = new List<T>();
        if(target==null)
        {
            return list;
        }
        for(int i=0;i< target.Count;i++)
        {
            T ti = target[i] as T;
            if(ti==null)
            {
                continue;
            }
            list.Add(ti);
        }
        return list;
    }

    /// <summary>
    /// Collects the axis-aligned face ends of all given walls and splits them into four sides
    /// around the centre of their bounding box. Each side's points are projected onto that side of
    /// the box, and each side is labelled as a chain.
    /// </summary>
    private void DrawHouseOut(List<NewWallMng> walls, float size)
    {
        if(walls==null || walls.Count==0)
        {
            return;
        }

        List<Vector2> vs = new List<Vector2>();
        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng w = walls[i] as NewWallMng;
            if (w == null)
            {
                continue;
            }

            {
                NewWallPlaneMng wplane = w.GetPlaneDown();
                if (wplane != null)
                {

                    List<Vector2> arr = wplane.GetSelfPath();
                    if (arr != null && arr.Count >= 2)
                    {
                        Vector2 s = arr[0];
                        Vector2 e = arr[arr.Count - 1];
                        AddWallOutPoints(s, e, ref vs);
                    }
                }
            }


            {
                NewWallPlaneMng wplane = w.GetPlaneUp();
                if (wplane != null)
                {

                    List<Vector2> arr = wplane.GetSelfPath();
                    if (arr != null && arr.Count >= 2)
                    {
                        Vector2 s = arr[0];
                        Vector2 e = arr[arr.Count - 1];
                        AddWallOutPoints(s, e, ref vs);
                    }
                }
            }


        }


        float minx = GeometryHelper.GetMinX(vs);
        float maxx = GeometryHelper.GetMaxX(vs);
        float miny = GeometryHelper.GetMinY(vs);
        float maxy = GeometryHelper.GetMaxY(vs);
        // Points on the centre line go to the left and bottom sides.
        Vector2 c = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
        List<Vector2> c1 = new List<Vector2>();
        List<Vector2> c2 = new List<Vector2>();
        List<Vector2> c3 = new List<Vector2>();
        List<Vector2> c4 = new List<Vector2>();
        for (int i = 0; i < vs.Count; i++)
        {
            var vsi = vs[i];
            if (vsi.x <= c.x)
            {
                c1.Add(vsi);
            }
        }

        for (int i = 0; i < vs.Count; i++)
        {
            var vsi = vs[i];
            if (vsi.x > c.x)
            {
                c2.Add(vsi);
            }
        }

        for (int i = 0; i < vs.Count; i++)
        {
            var vsi = vs[i];
            if (vsi.y <= c.y)
            {
                c4.Add(vsi);
            }
        }

        for (int i = 0; i < vs.Count; i++)
        {
            var vsi = vs[i];
            if (vsi.y > c.y)
            {
                c3.Add(vsi);
            }
        }

        // Left and top run in ascending order and right and bottom in descending order, so each
        // side's chain has a fixed order.
        c1 = c1.OrderBy((v) => { return v.y; }).ToList();
        c2 = c2.OrderBy((v) => { return v.y; }).ToList();
        c3 = c3.OrderBy((v) => { return v.x; }).ToList();
        c4 = c4.OrderBy((v) => { return v.x; }).ToList();
        c2.Reverse();
        c4.Reverse();

        // Each side's points are moved onto the bounding-box edge, so pieces and totals measure
        // along a straight side.
        for (int i = 0; i < c1.Count; i++)
        {
            var v = c1[i];
            v.x = minx;
            c1[i] = v;
        }


        for (int i = 0; i < c2.Count; i++)
        {
            var v = c2[i];
            v.x = maxx;
            c2[i] = v;
        }

        for (int i = 0; i < c3.Count; i++)
        {
            var v = c3[i];
            v.y = maxy;
            c3[i] = v;
        }

        for (int i = 0; i < c4.Count; i++)
        {
            var v = c4[i];
            v.y = miny;
            c4[i] = v;
        }

        DrawWallOutPoint(c1, size);
        DrawWallOutPoint(c2, size);
        DrawWallOutPoint(c3, size);
        DrawWallOutPoint(c4, size);
    }


    #region 平面标记-房间尺寸
    /// <summary>
    /// Passes the faces related to each non-null room to the face overload.
    /// </summary>
    private void DrawHouseRoomsIn(List<NewRoomMng> target, float size)
    {
        if(target==null)
        {
            return;
        }

        if(target.Count==0)
        {
            return;
        }

        for (int i = 0; i < target.Count; i++)
        {
            var room_i = target[i];
            if(room_i==null)
            {
                continue;
            }

            var pls = room_i.GetRelateWallPlanes();
            DrawHouseRoomsIn(pls, size);
        }
    }

    /// <summary>
    /// Labels each two-point face, split at its openings: the break points are 0, the face length
    /// and the rounded min and max x of each DW hole outline, without duplicates.
    /// </summary>
    private void DrawHouseRoomsIn(List<NewWallPlaneMng> target, float size)
    {
        if (target == null)
        {
            return;
        }

        if (target.Count == 0)
        {
            return;
        }
        // The offset is 1% of the scale size, 100 for size 10000.
        int os = Mathf.RoundToInt(size * 0.01f);
        for (int i = 0; i < target.Count; i++)
        {
            var pi = target[i];
            if(pi==null)
            {
                continue;
            }
            var l = pi.GetLastPath();
            if (l == null)
            {
                continue;
            }
            if (l.Count != 2)
            {
                continue;
            }

            Vector2 s = l[0];
            Vector2 e = l[1];
            Vector2 d = (e - s).normalized;
            var arr = new List<int>() { 0 ,Mathf.RoundToInt(Vector2.Distance(s,e)) };

            var kit = pi.GetKit();
            if (kit != null)
            {
                var dic = kit.GetDWHole2Dic();
                if (dic != null)
                {
                    foreach (var od in dic)
                    {
                        var list = od.Value;
                        if (list != null)
                        {
                            for (int k = 0; k < list.Count; k++)
                            {
                                var l_k = list[k];
                                if (l_k != null)
                                {
                                    // A hole's x values are used as distances from the face's
                                    // first point.
                                    int min = Mathf.RoundToInt(l_k.Min(v => v.x));
                                    int max = Mathf.RoundToInt(l_k.Max(v => v.x));

                                    if(!arr.Contains(min))
                                    {
                                        arr.Add(min);
                                    }
                                    if (!arr.Contains(max))
                                    {
                                        arr.Add(max);
                                    }

                                }
                            }
                        }
                    }
                }
            }

            // Consecutive break points in descending order become pieces: for length 4000 and a
            // hole from 1000 to 1800, the pieces are 4000→1800, 1800→1000 and 1000→0.
            arr = arr.OrderByDescending(x => x).ToList();
            for(int j=0;j<arr.Count-1;j++)
            {
                int minf = arr[j];
                int maxf = arr[j + 1];
                Vector2 ms = s + d * minf;
                Vector2 me = s + d * maxf;
                AddWallOutSize(ms, me, os);
            }
        }
    }


    #endregion 平面标记-房间尺寸

    #region 平面标记-模型尺寸

    private void DrawHouseRoomsInModel(List<NewRoomMng> target)
    {
        if (target == null)
        {
            return;
        }

        if (target.Count == 0)
        {
            return;
        }
    }
    #endregion 平面标记-模型尺寸


    /// <summary>
    /// Shows four distance boxes from the first selected bound to the nearest obstacle in each of
    /// its directions within its room. They are rebuilt only when the bound changed, when none
    /// exist, or when a different bound is selected.
    /// </summary>
    private void CheckLablesChooseModelDis()
    {
        bool ckOther = CheckMoveHaveInputLableTarget();
        // In the move and add states the boxes are shown, but are not interactive.
        bool b_Interactable = !ckOther;
        if ((!this.CheckShowInputLable() &&  !ckOther)|| conmng == null || con == null || con.curent_choose == null || con.curent_choose.Count==0)
        {
            ClearOnDrawLabelsChooseModelDis();
            return;
        }


        if ((con.curent_choose[0] is GLDraw.GLDrawObj2DHouseBound) == false)
        {
            ClearOnDrawLabelsChooseModelDis();
            return;
        }




        var targetModel = con.curent_choose[0] as GLDraw.GLDrawObj2DHouseBound;
        if(targetModel==null)
        {
            ClearOnDrawLabelsChooseModelDis();
            return;
        }

         // A bound that exposes the choose-info interface can hide these boxes.
         var bChange = targetModel as GLDraw.IGLDrawObjChooseInfoModel;
        if(bChange!=null && !bChange.GetShowChooseLable())
        {
            ClearOnDrawLabelsChooseModelDis();
            return;
        }

        if (!targetModel.b_change && labels_choose_model_dis.Count != 0 && prve_bound == targetModel)
        {
            return;
        }

        ClearOnDrawLabelsChooseModelDis();
        // The change flag is reset here, so the next call reuses these boxes until the bound
        // changes again.
        targetModel.SetIsChange(false);
        prve_bound = targetModel;
        var forward = new Vector3(targetModel.forward2.x, 0, targetModel.forward2.y);
        var right = new Vector3(targetModel.right2.x, 0, targetModel.right2.y);
        var c = new Vector3(targetModel.c_mm.x, 0, targetModel.c_mm.y);
        int width = Mathf.RoundToInt(Vector2.Distance(targetModel.leftcenter_mm, targetModel.rightcenter_mm));
        int heigh = Mathf.RoundToInt(Vector2.Distance(targetModel.upcenter_mm, targetModel.downcenter_mm));
        // With no containing room, no boxes are shown.
        var inroom = targetModel.GetInRoomInfo(conmng.mng);
        if (inroom != null)
        {
            // Obstacles are the room outline, every straight prism except the selected one, and
            // every model polygon except the selected one.
            List<List<Vector2>> pol_in_vs = new List<List<Vector2>>();
            pol_in_vs.Add(inroom.GetRoomPolygon());
            GetStraightPrismPol(conmng.mng.GetZhuzis(), ref pol_in_vs, targetModel);
            GetStraightPrismPol(conmng.mng.GetYanDaos(), ref pol_in_vs, targetModel);
            GetStraightPrismPol(conmng.mng.GetBaoGuans(), ref pol_in_vs, targetModel);
            GetStraightPrismPol(conmng.mng.GetDiTais(), ref pol_in_vs, targetModel);
            GetStraightPrismPol(conmng.mng.GetHengLiangs(), ref pol_in_vs, targetModel);
            GetStraightPrismPol(conmng.mng.GetHalfWalls(), ref pol_in_vs, targetModel);
            GetModelPol(con.modelobjs2d, ref pol_in_vs, targetModel);

            // Front and back boxes start half the height from the centre, and left and right boxes
            // start half the width from it, so each measures from a face of the bound.
            AddChooseDis(targetModel, c, forward, heigh * 0.5f, pol_in_vs, b_Interactable);
            AddChooseDis(targetModel, c, -forward, heigh * 0.5f, pol_in_vs, b_Interactable);
            AddChooseDis(targetModel, c, right, width * 0.5f, pol_in_vs, b_Interactable);
            AddChooseDis(targetModel, c, -right, width * 0.5f, pol_in_vs, b_Interactable);
        }
        else
        {
            ClearOnDrawLabelsChooseModelDis();
        }
    }

    /// <summary>
    /// Adds the polygons of the given prisms, skipping the one whose data is the selected prism's
    /// database.
    /// </summary>
    private static void GetStraightPrismPol<T>(List<T> list, ref List<List<Vector2>> pol_in_vs, object cur) where T : NewStraightPrismMng
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            T zhu = list[i];
            if (zhu == null)
            {
                continue;
            }

            if (cur is GLDraw.GLDrawObj2DHouseStraightPrism)
            {
                GLDraw.GLDrawObj2DHouseStraightPrism rcur = cur as GLDraw.GLDrawObj2DHouseStraightPrism;
                if (rcur != null && rcur.database == zhu.GetDataRef<Data.House.Client.CStraightPrism>())
                {
                    continue;
                }
            }


            pol_in_vs.Add(zhu.GetPolygon());

        }
    }

    /// <summary>
    /// Adds each model's polygon, skipping the selected object and models without one.
    /// </summary>
    private static void GetModelPol(List<GLDraw.GLDrawObj2DHouseModel> list, ref List<List<Vector2>> pol_in_vs, object cur)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            var z = list[i];
            if (z == null)
            {
                continue;
            }
            if (z.pol == null)
            {
                continue;
            }

            if (cur == z)
            {
                continue;
            }


            pol_in_vs.Add(z.pol);
        }
    }


    /// <summary>
    /// Casts a 100000-long ray from the centre along dir and tests it against every closed polygon
    /// edge (the last point wraps to the first). It keeps the hit nearest the bound's face point
    /// and adds a box from that face point to the hit; nothing is added when the ray hits nothing.
    /// </summary>
    private void AddChooseDis(GLDraw.GLDrawObj2DHouseBound m, Vector3 c3, Vector3 dir3, float d, List<List<Vector2>> pol_in_vs, bool b_interactable)
    {
        if (pol_in_vs == null)
        {
            return;
        }
        Vector2 dir = new Vector2(dir3.x, dir3.z).normalized;
        Vector2 c = new Vector2(c3.x, c3.z);
        Vector2 virtualD = c + dir * 100000;
        float f_min_dis = float.MaxValue;
        Vector2? cd = null;
        for (int i = 0; i < pol_in_vs.Count; i++)
        {
            for (int j = 0; j < pol_in_vs[i].Count; j++)
            {
                var p1 = pol_in_vs[i][j];
                var p2 = pol_in_vs[i][(j + 1) % (pol_in_vs[i].Count)];
                Vector2 z = Vector2.zero;
                if (!GeometryHelper.CheckSegmentIntersect(c, virtualD, p1, p2, ref z))
                {
                    continue;
                }
                // Distance is measured from the face point, not the centre.
                var _currdis = Vector2.Distance(c + dir * d, z);
                if (_currdis < f_min_dis)
                {
                    f_min_dis = _currdis;
                    cd = z;
                }
            }
        }

        if (cd != null)
        {
            var p = new Vector3(cd.Value.x, c3.y, cd.Value.y);
            AddChooseDis(m, c3 + dir3 * d, p, dir3, d, b_interactable);
        }
    }

    /// <summary>
    /// Adds a box between the face point and the hit; nothing is added when the two are equal
    /// within a tolerance of 1.
    /// </summary>
    private void AddChooseDis(GLDraw.GLDrawObj2DHouseBound m, Vector3 p1, Vector3 p2, Vector3 forward, float dd, bool b_interactable)
    {
        if (GeometryHelper.CheckEqual(p1, p2, 1))
        {
            return;
        }
        var ui = GetUILableInputSize3D();
        // The box shows the rounded distance, and its callback repositions the bound.
        ui.SetData(p1, p2, Mathf.RoundToInt(Vector3.Distance(p1, p2)).ToString(), GetAction(m, forward, p2, dd), b_interactable);
        ui.gameObject.SetActive(true);
        labels_choose_model_dis.Add(ui);
    }



    /// <summary>
    /// Returns the callback that places the bound so that its face is at the entered gap from the
    /// obstacle.
    /// </summary>
    private System.Action<int> GetAction(GLDraw.GLDrawObj2DHouseBound m, Vector3 dir, Vector3 target, float dd)
    {
        return (d) => {
            if (m != null)
            {
                var room = m.GetInRoomInfo(conmng.mng);

                var an = Vector3.zero;
                // The new centre is the hit point minus dir × (gap + half extent), divided by
                // 1000. With the hit at x 5000, a half width of 400 and a gap of 600, the centre
                // becomes x 4 and the face sits at 4400.
                var at = (target - dir.normalized * (d + dd)) / 1000 + an;
                m.LableSetGroupPosition(new Vector2(at.x, at.z));
                // Straight prisms report a data change, and other bounds report a model change.
                if (m is GLDraw.GLDrawObj2DHouseStraightPrism)
                {
                    OnChangeData();
                }
                else
                {
                    OnChangeModel();
                }

            }
        };
    }
}
