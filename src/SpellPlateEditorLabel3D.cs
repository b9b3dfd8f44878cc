/*
 * Keeps editable size labels for the door-lock offset of each selected spell plate area in the 3D
 * editor view, along with the world-space lines drawn under them. CheckLabels first rebuilds the
 * per-area label lists whenever the stored keys no longer match the selection. CheckLines then
 * places the visible labels on screen and collects their endpoints into lable_lines, which DoAdd
 * draws in the skin colour. Labels are recycled through a pool: cleared labels are hidden and
 * queued, and new ones are instantiated only when the pool is empty. Init resolves the label
 * manager, control manager and 3D control that the checks rely on.
 */
using System.Collections.Generic;
using Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpellPlateEditorLabel3D : EditorLabel3D
{
    SpellPlateEditorLabelMng lablemng;
    SpellPlateEditorControlMng conmng;
    /// <summary>
    /// Taken in Init from the control manager's contrl3d; it supplies the selection, the draw state
    /// and the world-to-screen conversion.
    /// </summary>
    SpellPlateEditorControl3D con;
    [SerializeField] private UILableInputSize3D item_input_size_prefab;
    /// <summary>
    /// Hidden labels waiting for reuse; GetUILableInputSize3D takes them from the front.
    /// </summary>
    private List<UILableInputSize3D> input_size_lables_pool { get; set; }
    //键：区域对象的引用hash
    public Dictionary<string,List<UILableInputSize3D>> area_door_lock_pos_labels_input { get; private set; }
    //标签连线
    public List<List<Vector3>> lable_lines { get; private set; }
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        input_size_lables_pool = new List<UILableInputSize3D>();
        area_door_lock_pos_labels_input = new Dictionary<string, List<UILableInputSize3D>>();
        lable_lines=new List<List<Vector3>>();
    }

    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        // Both pooled labels and labels still held in the map are destroyed.
        EditorLabel.Destroy<UILableInputSize3D>(input_size_lables_pool);
        EditorLabel.Destroy(area_door_lock_pos_labels_input);
    }

    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }

    public override void Init(EditorLabelMng mng,Transform label_parent)
    {
        base.Init(mng, label_parent);
        lablemng=GetLabelMng<SpellPlateEditorLabelMng>();
        if(lablemng!=null)
        {
            conmng=lablemng.GetEditorControlMng<SpellPlateEditorControlMng>();
            if(conmng!=null)
            {
                con=conmng.contrl3d as SpellPlateEditorControl3D;
            }
        }
        FindPrefab();
    }

    protected override void FindPrefab()
    {
        base.FindPrefab();
        item_input_size_prefab = prefab_UILableInputSize3D;
    }

    /// <summary>
    /// Every label in the map is hidden and returned to the pool, then the map is emptied; null
    /// lists and null entries are skipped.
    /// </summary>
    void ClearAreaDoorLockDposLabelsInput()
    {
        if (area_door_lock_pos_labels_input == null) return;
        foreach (var kv in area_door_lock_pos_labels_input)
        {
            if (kv.Value == null) continue;
            for (int i = 0; i < kv.Value.Count; i++)
            {
                if (kv.Value[i] == null) continue;
                AddPool(kv.Value[i]);
            }
        }
        area_door_lock_pos_labels_input.Clear();
    }

    /// <summary>
    /// Only UILableInputSize3D instances are pooled; any other object is ignored. Deactivating
    /// hides a pooled label until it is reused.
    /// </summary>
    void AddPool(object obj)
    {
        if (obj == null) return;
        if (obj is UILableInputSize3D)
        {
            var temp = obj as UILableInputSize3D;
            temp.gameObject.SetActive(false);
            input_size_lables_pool.Add(temp);
        }
    }

    /// <summary>
    /// A reused label comes back still inactive, so callers must activate it, as the rebuild does;
    /// new instances are parented under lable_parent.
    /// </summary>
    UILableInputSize3D GetUILableInputSize3D()
    {
        if (input_size_lables_pool.Count == 0)
        {
            return (UILableInputSize3D)GameObject.Instantiate(item_input_size_prefab, lable_parent);
        }
        else
        {
            var temp = input_size_lables_pool[0];
            input_size_lables_pool.RemoveAt(0);
            return temp;
        }
    }

    protected override void DoAdd()
    {
        // The lines drawn afterwards are the ones collected by the latest CheckLines.
        base.DoAdd();
        //----------------绘制标签连线
        DrawLableLines();
    }

    void DrawLableLines()
    {
        if (lable_lines == null) return;
        // Lines take the skin's label colour (3, 标注) at draw time, so a skin change applies on the next add pass.
        var color = SkinManage.Instance.GetSkinColor(3).Value;
        for (int i = 0; i < lable_lines.Count; i++)
        {
            if (lable_lines[i] == null) continue;
            AddFillWorldLinePath(lable_lines[i], Vector3.zero, color, 2,false);
        }
    }

  
    public override void CheckLabels()
    {
        // The order matters: the label set is rebuilt first, so CheckLines positions the current
        // labels.
        CheckAreaDoorLockDposLables();//更新区域的门禁点的输入标签数据
        CheckLines();//更新标签连线
    }

    public override void Clear()
    {
        base.Clear();
        ClearAreaDoorLockDposLabelsInput();
        lable_lines.Clear();
    }

    void CheckLines()
    {
        // The list is rebuilt on every check; in animation, load or save state, or in either
        // fill-screen draw state, it stays empty and no lines are drawn.
        lable_lines.Clear();
        if (conmng == null) return;
        if (conmng.state == EditorState.animation) return;
        if (conmng.state == EditorState.load) return;
        if (conmng.state == EditorState.save) return;
        if (con.drawstate == SpellPlate3DState.fill_screen ||
            con.drawstate == SpellPlate3DState.fill_screen_ui) return;
        foreach (var kv in area_door_lock_pos_labels_input)
        {
            var list = kv.Value;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    var ui = list[i];
                    if (ui == null) continue;
                    //判断从世界坐标转屏幕坐标后，偏向屏幕的方向>(45度)，超过则屏蔽页面上的这条标签的连线display:none
                    var vec = ui.end - ui.start;
                    var cam_forward = camera23D.transform.forward;
                    var angle_plus = GeometryHelper.Angle(vec.normalized, cam_forward);//正方向的角度
                    var angle_reduce = GeometryHelper.Angle(-vec.normalized, cam_forward);//反方向角度
                    // A segment 30° from the camera's forward points mostly into the screen and is
                    // hidden; one at 150° gives a reverse angle of 30° and is hidden too; a
                    // segment parallel to the screen (90° both ways) is shown.
                    if (angle_plus < 45 || angle_reduce < 45)
                    {
                        ui.gameObject.SetActive(false);
                    }
                    else
                    {
                        ui.gameObject.SetActive(true);
                        AddSingeLines(ui);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The label sits at the screen projection of the world midpoint and is rotated along the
    /// projected segment; for ends (0,0,0) and (1000,0,0) it is centred on the projection of
    /// (500,0,0).
    /// </summary>
    void AddSingeLines(UILableBase3D ui)
    {
        if (ui == null) return;
        var sw = ui.start;
        var ew = ui.end;
        var mw = (sw + ew) * 0.5f;
        var sp = con.WorldPoint3MMToScreenPoint3(sw);
        var ep = con.WorldPoint3MMToScreenPoint3(ew);
        var center = con.WorldPoint3MMToScreenPoint3(mw);
        Vector2 start_pos = new Vector2(sp.x, sp.y);
        Vector2 end_pos = new Vector2(ep.x, ep.y);
        Vector2 center_pos = new Vector2(center.x, center.y);
        ui.SetScreenPos(center_pos);
        ui.SetAngle(start_pos, end_pos);
        lable_lines.Add(new List<Vector3>() { sw, ew });
    }

    /// <summary>
    /// 门禁输入标签 字典键：区域 hash + 门点类型 + 门点 X/Y（与 gl.mng 一一对应，避免共享 mng 时 key 误判）
    /// </summary>
    static string ToDoorLockKey(GLDraw.GLDrawObj3DSpellPlateAre gl)
    {
        // Changing the offset from (120.4, 0) to (150, 0) turns key "h_anchor_120_0" into
        // "h_anchor_150_0", which forces a rebuild; offsets that round to the same integers share
        // a key.
        if (gl == null || gl.mng == null) return "";
        int h = gl.mng.GetHashCode();
        var anchor = gl.mng.GetSpellPlateAreaAttributeDoorLockAnchorType();
        var d = gl.mng.GetSpellPlateAreaAttributeDoorLockDpos();
        return h + "_" + anchor + "_" + Mathf.RoundToInt(d.x) + "_" + Mathf.RoundToInt(d.y);
    }

    /// <summary>
    /// 检测到相应的参数有变时候，再做初始化。
    /// 比如对角线点位，门禁点的dpos参数值有变，便会更新输入标签数据。
    /// 仅标准：对 curent_choose 每项使用其自身的 gl.mng（勿假设 curent_choose[0].mng，
    /// 否则共享 mng 时 (0,0) 会沿用首个区域的输入，其余区域漏显示）。
    /// 额外：门禁已变化但不在当前选区时也会重建，与仅自身安全区可编辑一致。
    /// </summary>
    void CheckAreaDoorLockDposLables()
    {
        // Outside select_none, or in any non-editing state, all labels go back to the pool.
        if (conmng == null || conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.screenshot || conmng.state == EditorState.save || conmng.state == EditorState.chutu || con.drawstate != SpellPlate3DState.select_none)
        {
            ClearAreaDoorLockDposLabelsInput();
            return;
        }
        if (con.curent_choose == null || con.curent_choose.Count == 0)
        {
            ClearAreaDoorLockDposLabelsInput();
            return;
        }
        //----------------是否需关键词重新构建数据
        var rebuild = false;
        // First pass: any selected area whose key is not stored forces a rebuild.
        for (int i = 0; i < con.curent_choose.Count; i++)
        {
            var gl = con.curent_choose[i] as GLDraw.GLDrawObj3DSpellPlateAre;
            if (gl == null || gl.mng == null) continue;
            string key = ToDoorLockKey(gl);
            if (!area_door_lock_pos_labels_input.ContainsKey(key))
            {
                rebuild = true;
                break;
            }
        }
        //选中项里没有某 key 时，仍可能是门禁已改但不在当前选区，需重建（保持原有可编辑性）
        foreach (var kv in area_door_lock_pos_labels_input)
        {
            var key = kv.Key;
            bool inSel = false;
            for (int i = 0; i < con.curent_choose.Count; i++)
            {
                var gl0 = con.curent_choose[i] as GLDraw.GLDrawObj3DSpellPlateAre;
                if (gl0 == null || gl0.mng == null) continue;
                if (ToDoorLockKey(gl0) == key)
                {
                    inSel = true;
                    break;
                }
            }
            // For example, after one of two areas is deselected, its key is still stored, and the
            // rebuild drops its labels.
            if (!inSel)
            {
                rebuild = true;
                break;
            }
        }
        // When both passes agree, the existing labels and their entered values stay untouched.
        if (!rebuild)
        {
            return;
        }
        //----------------清空旧数据，重新建立
        ClearAreaDoorLockDposLabelsInput();
        for (int i = 0; i < con.curent_choose.Count; i++)
        {
            var gl = con.curent_choose[i] as GLDraw.GLDrawObj3DSpellPlateAre;
            if (gl == null || gl.mng == null) continue;
            string key = ToDoorLockKey(gl);
            // Selected areas that produce the same key share a single label set.
            if (area_door_lock_pos_labels_input.ContainsKey(key)) continue;
            // The two axes pass by ref; areas without a door-lock position get no labels and an
            // empty map entry.
            Vector2 pos = Vector2.zero, right = Vector2.left, up = Vector2.up;
            if (!gl.mng.FindDoorLockPos(ref pos, ref right, ref up))
            {
                area_door_lock_pos_labels_input.Add(key, new List<UILableInputSize3D>());
                continue;
            }
            // dpos.x and dpos.y are offsets along the right and up axes returned above.
            var dpos = gl.mng.GetSpellPlateAreaAttributeDoorLockDpos();
            var list = new List<UILableInputSize3D>();
            //----------------横向的标签
            if (Vector2.Distance(pos + right * dpos.x, pos) >= 1)
            {
                // This is reached only when the right-axis offset spans at least 1 unit, so dpos.x
                // = 0 yields no horizontal label.
                var ui = GetUILableInputSize3D();
                var start = gl.mng.Vector2ToVector3(pos);
                var end = gl.mng.Vector2ToVector3(pos + right * dpos.x);
                // The text shows the rounded world length. The callback treats the typed value as
                // a magnitude and keeps the sign of dpos.x: with dpos.x = -200, an input of 300
                // stores (-300, dpos.y). dpos is captured at rebuild time, so the other component
                // written back is the value from that rebuild.
                ui.SetData(start, end, Mathf.RoundToInt(Vector3.Distance(start, end)).ToString(), (x) =>
                {
                    gl.mng.SetSpellPlateAreaAttributeDoorLockDpos(new Vector2(dpos.x > 0 ? x : -x, dpos.y));
                    OnActionChangeCustomData?.Invoke();
                }, true);
                ui.gameObject.SetActive(true);
                list.Add(ui);
            }
            //----------------纵向的标签
            if (Vector2.Distance(pos + up * dpos.y, pos) >= 1)
            {
                var ui = GetUILableInputSize3D();
                var start = gl.mng.Vector2ToVector3(pos);
                var end = gl.mng.Vector2ToVector3(pos + up * dpos.y);
                // This mirrors the horizontal label: the typed magnitude takes the sign of dpos.y,
                // and dpos.x is written back unchanged.
                ui.SetData(start, end, Mathf.RoundToInt(Vector3.Distance(start, end)).ToString(), (x) =>
                {
                    gl.mng.SetSpellPlateAreaAttributeDoorLockDpos(new Vector2(dpos.x, dpos.y > 0 ? x : -x));
                    OnActionChangeCustomData?.Invoke();
                }, true);
                ui.gameObject.SetActive(true);
                list.Add(ui);
            }
            // Areas yielding an already present key were skipped above, so this key is new.
            area_door_lock_pos_labels_input.Add(key, list);
        }
    }
}
