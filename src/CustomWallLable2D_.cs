/*
 * Keeps the dimension labels, offset texts and ruler numbers shown over a wall layout in the 2D
 * view, and gathers the line segments drawn with them. Check rebuilds this state in a fixed order:
 * edge labels for the outer boundary and for each custom area, one offset text per area, ruler
 * visibility, and then line segments, which read the labels just rebuilt. Draw sends those
 * segments to GL after the camera renders. Ruler numbers are rebuilt only when the controller's
 * bound-size callback fires. Retired objects are deactivated into per-type pools and reused before
 * new ones are instantiated under lable_parent.
 */
using DrawObjs;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CustomWallLable2D_ : CustomWallLableBase_
{
    /// <summary>
    /// Template for ruler numbers; AddScaleNumber places each instance in world space.
    /// </summary>
    [SerializeField]
    private TextMesh item_scale_number_prefab;

    [SerializeField]
    private Text item_custom_text_prefab;

    /// <summary>
    /// Template for edge dimension labels, used both for the outer boundary and for custom areas.
    /// </summary>
    [SerializeField]
    private UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab;

    [SerializeField]
    private CustomWallController_ drawController;

    [SerializeField]
    private Transform lable_parent;

    /// <summary>
    /// Invoked only through OnChangeData and cleared in OnDestroy.
    /// </summary>
    public Action OnActionChangeHouseData;

    /// <summary>
    /// Inactive edge labels waiting for reuse; GetUILableWallTextSizeOut takes from the front.
    /// </summary>
    private List<UILableWallTextSizeOut> text_size_pool
    {
        get;
        set;
    }

    private List<Text> room_info_texts_pool
    {
        get;
        set;
    }

    private List<TextMesh> scale_number_texts_pool
    {
        get;
        set;
    }

    /// <summary>
    /// Labels for the outer boundary edges, one per edge of kit.zoom_jgg_list2, fully rebuilt on
    /// every CheckCustomLines call.
    /// </summary>
    public List<UILableBase> text_size_roots
    {
        get;
        set;
    }

    /// <summary>
    /// Edge labels per custom area, created once when the area first appears and returned to the
    /// pool when it leaves zdy_areas.
    /// </summary>
    public Dictionary<CustomArea2D, List<UILableBase>> text_size_customs
    {
        get;
        private set;
    }

    /// <summary>
    /// One offset text per custom area that has a label centre, repositioned on every check.
    /// </summary>
    public Dictionary<CustomArea2D, Text> offset_customs
    {
        get;
        private set;
    }

    /// <summary>
    /// Ruler numbers come in three tiers: whole steps here, tenth steps in dm and hundredth steps
    /// in cm. CheckScaleNumber shows each tier under its own zoom threshold.
    /// </summary>
    public List<TextMesh> scale_number_texts_m
    {
        get;
        private set;
    }

    public List<TextMesh> scale_number_texts_dm
    {
        get;
        private set;
    }

    public List<TextMesh> scale_number_texts_cm
    {
        get;
        private set;
    }

    /// <summary>
    /// Two-point segments that CheckLines clears and refills and DrawLableLines consumes.
    /// </summary>
    public List<List<Vector2>> lable_lines
    {
        get;
        private set;
    }

    protected override void Init()
    {
        // Every collection must exist before Check or the bound-size callback runs, because most
        // of those methods iterate these collections without null checks.
        text_size_pool = new List<UILableWallTextSizeOut>();
        room_info_texts_pool = new List<Text>();
        scale_number_texts_pool = new List<TextMesh>();
        text_size_roots = new List<UILableBase>();
        text_size_customs = new Dictionary<CustomArea2D, List<UILableBase>>();
        offset_customs = new Dictionary<CustomArea2D, Text>();
        scale_number_texts_m = new List<TextMesh>();
        scale_number_texts_dm = new List<TextMesh>();
        scale_number_texts_cm = new List<TextMesh>();
        lable_lines = new List<List<Vector2>>();
        InitEvent();
    }

    private void OnDestroy()
    {
        OnActionChangeHouseData = null;
    }

    private void InitEvent()
    {
        // Plain assignment replaces any handler already set on the controller, so this component
        // becomes its only listener for bound changes.
        drawController.OnChangeBoundSize = FunOnChangeBoundSize;
    }

    public override void Draw()
    {
        if (!drawController.control2d.b_active)
        {
            return;
        }
        DrawLableLines();
    }

    public override void Check()
    {
        // Order matters here. CheckLines reads text_size_roots and text_size_customs, so it must
        // follow CheckCustomLines or it would position labels from the previous state.
        CheckCustomLines();
        CheckCustomOffset();
        CheckScaleNumber();
        CheckLines();
    }

    private void ClearCustomLineSize()
    {
        // Returns every boundary and custom-area label to the pool and empties both collections;
        // used when labels are switched off or the view is inactive.
        for (int i = 0; i < text_size_roots.Count; i++)
        {
            if (!(text_size_roots[i] == null))
            {
                AddPool(text_size_roots[i]);
            }
        }
        text_size_roots.Clear();
        foreach (KeyValuePair<CustomArea2D, List<UILableBase>> text_size_custom in text_size_customs)
        {
            List<UILableBase> value = text_size_custom.Value;
            for (int j = 0; j < value.Count; j++)
            {
                if (value[j] != null)
                {
                    AddPool(value[j]);
                }
            }
        }
        text_size_customs.Clear();
    }

    private void ClearCustomOffsets()
    {
        foreach (KeyValuePair<CustomArea2D, Text> offset_custom in offset_customs)
        {
            Text value = offset_custom.Value;
            AddPool(value);
        }
        offset_customs.Clear();
    }

    private void ClearScaleNumber()
    {
        // Lists are recreated if null so the clearing loops below can always run.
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
            TextMesh obj = scale_number_texts_m[i];
            AddPool(obj);
        }
        scale_number_texts_m.Clear();
        for (int j = 0; j < scale_number_texts_dm.Count; j++)
        {
            TextMesh obj2 = scale_number_texts_dm[j];
            AddPool(obj2);
        }
        scale_number_texts_dm.Clear();
        for (int k = 0; k < scale_number_texts_cm.Count; k++)
        {
            TextMesh obj3 = scale_number_texts_cm[k];
            AddPool(obj3);
        }
        scale_number_texts_cm.Clear();
    }

    /// <summary>
    /// Sorts an object into the pool that matches its runtime type and deactivates it. Null and any
    /// other type are left untouched, so a UILableBase that is not a UILableWallTextSizeOut is
    /// neither deactivated nor pooled.
    /// </summary>
    private void AddPool(object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (obj is UILableWallTextSizeOut)
        {
            UILableWallTextSizeOut uILableWallTextSizeOut = obj as UILableWallTextSizeOut;
            uILableWallTextSizeOut.gameObject.SetActive(value: false);
            text_size_pool.Add(uILableWallTextSizeOut);
        }
        else if (obj is Text)
        {
            Text text = obj as Text;
            text.gameObject.SetActive(value: false);
            room_info_texts_pool.Add(text);
        }
        else if (obj is TextMesh)
        {
            TextMesh textMesh = obj as TextMesh;
            textMesh.gameObject.SetActive(value: false);
            scale_number_texts_pool.Add(textMesh);
        }
    }

    private UILableWallTextSizeOut GetUILableWallTextSizeOut()
    {
        // Objects taken from the pool come back inactive; callers activate them after setting
        // their data.
        if (text_size_pool.Count == 0)
        {
            return UnityEngine.Object.Instantiate(D_2D_item_wall_size_out_text_prefab, lable_parent);
        }
        UILableWallTextSizeOut result = text_size_pool[0];
        text_size_pool.RemoveAt(0);
        return result;
    }

    private Text GetRoomInfoUIText()
    {
        if (room_info_texts_pool.Count == 0)
        {
            return UnityEngine.Object.Instantiate(item_custom_text_prefab, lable_parent);
        }
        Text result = room_info_texts_pool[0];
        room_info_texts_pool.RemoveAt(0);
        return result;
    }

    private TextMesh GetScaleNumberUIText()
    {
        if (scale_number_texts_pool == null || scale_number_texts_pool.Count == 0)
        {
            return UnityEngine.Object.Instantiate(item_scale_number_prefab, lable_parent);
        }
        TextMesh result = scale_number_texts_pool[0];
        scale_number_texts_pool.RemoveAt(0);
        return result;
    }

    private void OnChangeData()
    {
        if (OnActionChangeHouseData != null)
        {
            OnActionChangeHouseData();
        }
    }

    private void FunOnChangeBoundSize()
    {
        CreateScaleNuimber();
    }

    /// <summary>
    /// Shifts both edge endpoints by ui.offset_mm along the edge direction rotated by -90 degrees.
    /// It places the label at the midpoint of the shifted edge, converted to screen space, and
    /// scales it by zoom. Example: edge (0,0) to (1000,0) with offset 50 puts the label at (500,0)
    /// moved 50 along that normal.
    /// </summary>
    private void AddSingeLines(UILableBase ui, bool addline = true)
    {
        if (ui == null)
        {
            return;
        }
        Vector2 vector = ui.start;
        Vector2 next_p = ui.end;
        Vector2 normalized = (next_p - vector).normalized;
        Vector2 normalized2 = GeometryHelper.Rotate(normalized, -90f).normalized;
        vector += normalized2.normalized * (float)ui.offset_mm;
        Vector2 vector2 = next_p + normalized2.normalized * (float)ui.offset_mm;
        Vector2 vector3 = vector;
        Vector2 normalized3 = (vector2 - vector3).normalized;
        Vector2 normalized4 = GeometryHelper.Rotate(normalized3, -90f).normalized;
        Vector2 normalized5 = GeometryHelper.Rotate(normalized3, 45f).normalized;
        Vector2 normalized6 = GeometryHelper.Rotate(normalized3, -45f).normalized;
        Vector2 vector4 = vector3 + normalized4 * 0f;
        Vector2 vector5 = vector2 + normalized4 * 0f;
        Vector2 pos = (vector4 + vector5) * 0.5f;
        ui.SetScreenPos(WorldToScreenPoint_Orthographic(pos));
        TakeUIItemScale(ui.transform);
        // When addline is true, seven segments are stored: the shifted edge itself plus six more
        // anchored at its two ends, built from the perpendicular and the ±45 degree directions
        // scaled by the factors shown.
        if (addline)
        {
            lable_lines.Add(new List<Vector2>
            {
                vector4,
                vector5
            });
            lable_lines.Add(new List<Vector2>
            {
                vector4 + normalized4 * 0f * 0.5f,
                vector4 - normalized4 * 0f * 0.5f
            });
            lable_lines.Add(new List<Vector2>
            {
                vector5 + normalized4 * 0f * 0.5f,
                vector5 - normalized4 * 0f * 0.5f
            });
            lable_lines.Add(new List<Vector2>
            {
                vector4,
                vector4 + normalized6 * 0f * 0.5f
            });
            lable_lines.Add(new List<Vector2>
            {
                vector4,
                vector4 + normalized5 * 0f * 0.5f
            });
            lable_lines.Add(new List<Vector2>
            {
                vector5,
                vector5 - normalized5 * 0f * 0.5f
            });
            lable_lines.Add(new List<Vector2>
            {
                vector5,
                vector5 - normalized6 * 0f * 0.5f
            });
        }
    }

    private void TakeUIItemScale(Transform tui)
    {
        if (!(tui == null) && !(camera23D == null))
        {
            // Shrinks labels as the camera zooms out: 2.3 divided by the orthographic size, capped
            // at 1. Example: size 4.6 gives 0.5, while size 2 gives 1.15, which is capped to 1.
            float num = 2.3f / camera23D.orthographicSize;
            if (num > 1f)
            {
                num = 1f;
            }
            tui.localScale = Vector3.one * num;
        }
    }

    private void CheckLines()
    {
        // Cleared first so that an inactive 2D view leaves nothing for DrawLableLines to emit.
        lable_lines.Clear();
        if (!drawController.control2d.b_active)
        {
            return;
        }
        // Boundary labels get both placement and segments; custom-area labels are only positioned,
        // with no segments added.
        for (int i = 0; i < text_size_roots.Count; i++)
        {
            UILableBase uILableBase = text_size_roots[i];
            if (!(uILableBase == null))
            {
                AddSingeLines(uILableBase);
            }
        }
        foreach (KeyValuePair<CustomArea2D, List<UILableBase>> text_size_custom in text_size_customs)
        {
            for (int j = 0; j < text_size_custom.Value.Count; j++)
            {
                UILableBase uILableBase2 = text_size_custom.Value[j];
                if (!(uILableBase2 == null))
                {
                    AddSingeLines(uILableBase2, addline: false);
                }
            }
        }
    }

    private void DrawLableLines()
    {
        GL.PushMatrix();
        mat.SetPass(0);
        // Mode 1 is GL.LINES, so each pair of vertices forms a separate segment.
        GL.Begin(1);
        GL.Color(SkinManage.Instance.GetSkinColor(COLOR_TYPE.CUSTOM_LINE_SIZE).Value);
        for (int i = 0; i < lable_lines.Count; i++)
        {
            // Each stored pair passes through ScreenToWorldPoint_Orthographic before being added
            // as an open line.
            DrawLine_Add_Orthographic(ScreenToWorldPoint_Orthographic(lable_lines[i]), closed: false, 11000f);
        }
        GL.End();
        GL.PopMatrix();
    }

    private void CheckCustomOffset()
    {
        // A missing controller or kit, labels switched off, or an inactive view releases all
        // offset texts.
        if (drawController == null || !drawController.control2d.b_label || drawController.kit == null || !drawController.control2d.b_active)
        {
            ClearCustomOffsets();
            return;
        }
        List<CustomArea2D> zdy_areas = drawController.control2d.zdy_areas;
        List<CustomArea2D> list = new List<CustomArea2D>();
        // Stale keys are collected first because a Dictionary cannot be modified while it is
        // enumerated. An entry is stale when its area has left zdy_areas, has no mng, or has lost
        // its label centre.
        foreach (KeyValuePair<CustomArea2D, Text> offset_custom in offset_customs)
        {
            CustomArea2D key = offset_custom.Key;
            if (zdy_areas.Contains(key) && !(key.mng == null) && key.mng.lable_center.HasValue)
            {
                continue;
            }
            list.Add(key);
        }
        for (int i = 0; i < list.Count; i++)
        {
            Text text = offset_customs[list[i]];
            AddPool(text);
            offset_customs.Remove(list[i]);
        }
        // New entries need area data and a CustomCutLinePlaneMesh with a label centre; areas
        // skipped here are retried on the next check.
        for (int j = 0; j < zdy_areas.Count; j++)
        {
            CustomArea2D customArea2D = zdy_areas[j];
            if (customArea2D == null || customArea2D.data == null || offset_customs.ContainsKey(customArea2D))
            {
                continue;
            }
            CustomCutLinePlaneMesh customCutLinePlaneMesh = customArea2D.mng as CustomCutLinePlaneMesh;
            if (customCutLinePlaneMesh == null || !customCutLinePlaneMesh.lable_center.HasValue)
            {
                continue;
            }
            Text roomInfoUIText = GetRoomInfoUIText();
            // The prefix is chosen by the sign of offset, followed by the absolute value and "mm".
            // For example, offset -12 gives the second prefix then 12mm. The text is set only when
            // the entry is created.
            roomInfoUIText.text = ((customCutLinePlaneMesh.offset >= 0) ? "凸:" : "凹") + Mathf.Abs(customCutLinePlaneMesh.offset) + "mm";
            // Turns a literal backslash-n sequence into a real line break.
            roomInfoUIText.text = roomInfoUIText.text.Replace("\\n", "\n");
            roomInfoUIText.transform.localScale = Vector3.one;
            roomInfoUIText.gameObject.SetActive(value: true);
            // Index childCount moves the text last among its siblings, so it renders over the
            // earlier UI siblings.
            roomInfoUIText.transform.SetSiblingIndex(roomInfoUIText.transform.parent.childCount);
            offset_customs.Add(customArea2D, roomInfoUIText);
        }
        // Every remaining entry is repositioned from its area's label centre on each check, so the
        // texts follow camera movement and zoom.
        foreach (KeyValuePair<CustomArea2D, Text> offset_custom2 in offset_customs)
        {
            Text value = offset_custom2.Value;
            if (value == null || offset_custom2.Key == null)
            {
                continue;
            }
            CustomCutLinePlaneMesh customCutLinePlaneMesh2 = offset_custom2.Key.mng as CustomCutLinePlaneMesh;
            if (customCutLinePlaneMesh2 != null && customCutLinePlaneMesh2.lable_center.HasValue)
            {
                Vector2 value2 = customCutLinePlaneMesh2.lable_center.Value;
                Vector2 pos = WorldToScreenPoint_Orthographic(value2);
                value.GetComponent<RectTransform>().anchoredPosition = UILableBase.CoverScreenPos(pos);
                TakeUIItemScale(value.transform);
            }
        }
    }

    private UILableWallTextSizeOut AddLineSize(Vector2 p1, Vector2 p2, int offset)
    {
        UILableWallTextSizeOut uILableWallTextSizeOut = GetUILableWallTextSizeOut();
        // The points are swapped: SetData receives p2 first, then p1, with false as its last
        // argument.
        uILableWallTextSizeOut.SetData(p2, p1, offset, false);
        uILableWallTextSizeOut.transform.localScale = Vector3.one;
        uILableWallTextSizeOut.gameObject.SetActive(value: true);
        return uILableWallTextSizeOut;
    }

    private void CheckCustomLines()
    {
        if (drawController == null || !drawController.control2d.b_label || drawController.kit == null || !drawController.control2d.b_active)
        {
            ClearCustomLineSize();
            return;
        }
        List<CustomArea2D> zdy_areas = drawController.control2d.zdy_areas;
        List<CustomArea2D> list = new List<CustomArea2D>();
        // Areas no longer in zdy_areas have their labels pooled and their entries removed. Keys
        // are collected first to avoid changing the dictionary during enumeration.
        foreach (KeyValuePair<CustomArea2D, List<UILableBase>> text_size_custom in text_size_customs)
        {
            CustomArea2D key = text_size_custom.Key;
            if (!zdy_areas.Contains(key))
            {
                list.Add(key);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            List<UILableBase> list2 = text_size_customs[list[i]];
            for (int j = 0; j < list2.Count; j++)
            {
                if (list2[j] != null)
                {
                    AddPool(list2[j]);
                }
            }
            text_size_customs.Remove(list[i]);
        }
        // Each area is built once and an existing entry is kept as is. An area whose info or lists
        // are null gets no entry, so it is tried again on the next check.
        for (int k = 0; k < zdy_areas.Count; k++)
        {
            CustomArea2D customArea2D = zdy_areas[k];
            if (customArea2D == null || text_size_customs.ContainsKey(customArea2D))
            {
                continue;
            }
            CustomCutLinePlaneMesh customCutLinePlaneMesh = customArea2D.mng as CustomCutLinePlaneMesh;
            if (customCutLinePlaneMesh == null)
            {
                continue;
            }
            CustomCutLineAreaInfo info = customCutLinePlaneMesh.info;
            if (info != null && info.ls_sort != null && info.ls_wise != null)
            {
                List<UILableBase> list3 = new List<UILableBase>();
                // One label per edge in ls_sort that has a ls_wise flag. Combined with
                // AddLineSize's swap, true hands SetData (start, end) and false hands it (end,
                // start).
                for (int l = 0; l < info.ls_sort.Count; l++)
                {
                    LineOpen lineOpen = info.ls_sort[l];
                    if (lineOpen != null && info.ls_wise.ContainsKey(lineOpen))
                    {
                        if (info.ls_wise[lineOpen])
                        {
                            UILableWallTextSizeOut item = AddLineSize(lineOpen.end, lineOpen.start, 0);
                            list3.Add(item);
                        }
                        else
                        {
                            UILableWallTextSizeOut item2 = AddLineSize(lineOpen.start, lineOpen.end, 0);
                            list3.Add(item2);
                        }
                    }
                }
                text_size_customs.Add(customArea2D, list3);
            }
        }
        // Boundary labels are always rebuilt from scratch.
        for (int m = 0; m < text_size_roots.Count; m++)
        {
            UILableBase uILableBase = text_size_roots[m];
            AddPool(uILableBase);
        }
        text_size_roots.Clear();
        // Treats zoom_jgg_list2 as a closed polygon: the modulo links the last point back to the
        // first. Four points give four labels, the last running from point 3 to point 0, and
        // SetData receives (current, next).
        for (int n = 0; n < drawController.kit.zoom_jgg_list2.Count; n++)
        {
            Vector2 vector = drawController.kit.zoom_jgg_list2[n];
            Vector2 vector2 = drawController.kit.zoom_jgg_list2[(n + 1) % drawController.kit.zoom_jgg_list2.Count];
            UILableWallTextSizeOut item3 = AddLineSize(vector2, vector, 0);
            text_size_roots.Add(item3);
        }
    }

    private void CheckScaleNumber()
    {
        // Unlike the other checks, this one does not test drawController for null.
        if (!drawController.control2d.b_active)
        {
            return;
        }
        // Tenth-step numbers appear at orthographic size 4.8 or below, hundredth-step numbers at
        // 0.8 or below, and whole-step numbers at any zoom. All three tiers are hidden while
        // b_screenshots_ing is set.
        if (camera23D.orthographicSize <= 4.8f && !drawController.control2d.b_screenshots_ing)
        {
            for (int i = 0; i < scale_number_texts_dm.Count; i++)
            {
                scale_number_texts_dm[i].gameObject.SetActive(value: true);
            }
        }
        else
        {
            for (int j = 0; j < scale_number_texts_dm.Count; j++)
            {
                scale_number_texts_dm[j].gameObject.SetActive(value: false);
            }
        }
        if (camera23D.orthographicSize <= 0.8f && !drawController.control2d.b_screenshots_ing)
        {
            for (int k = 0; k < scale_number_texts_cm.Count; k++)
            {
                scale_number_texts_cm[k].gameObject.SetActive(value: true);
            }
        }
        else
        {
            for (int l = 0; l < scale_number_texts_cm.Count; l++)
            {
                scale_number_texts_cm[l].gameObject.SetActive(value: false);
            }
        }
        if (!drawController.control2d.b_screenshots_ing)
        {
            for (int m = 0; m < scale_number_texts_m.Count; m++)
            {
                scale_number_texts_m[m].gameObject.SetActive(value: true);
            }
        }
        else
        {
            for (int n = 0; n < scale_number_texts_m.Count; n++)
            {
                scale_number_texts_m[n].gameObject.SetActive(value: false);
            }
        }
    }

    private void CreateScaleNuimber()
    {
        // Existing numbers are pooled first, so each call fully replaces the ruler. The ruler
        // stays empty when the controller is not b_isbelong_wall or has no kit.
        ClearScaleNumber();
        if (drawController == null || !drawController.b_isbelong_wall)
        {
            return;
        }
        PlaneMeshKit kit = drawController.kit;
        if (kit == null)
        {
            return;
        }
        int start_x = drawController.start_x;
        int start_y = drawController.start_y;
        // Step count along each axis is the bound divided by 1000 with integer truncation, plus
        // one. Example: bound.x 2500 gives 3, so labels 0m to 3m sit at start_x, +1000, +2000 and
        // +3000.
        int num = (int)drawController.bound.x / 1000 + 1;
        int num2 = (int)drawController.bound.y / 1000 + 1;
        // Every label is pushed back from the start line by 200, then by a further 300, 150 or 100
        // for whole, tenth and hundredth steps. For example, whole-step labels on the X ruler sit
        // at start_y - 500.
        int num3 = 200;
        int num4 = 100;
        int num5 = 150;
        int num6 = 300;
        // Small depth offsets, one per tier, added after conversion to world space; the Y ruler
        // below uses the same values on the x axis.
        Vector3 dpos = new Vector3(0f, 0f, -0.04f);
        Vector3 dpos2 = new Vector3(0f, 0f, -0.03f);
        Vector3 dpos3 = new Vector3(0f, 0f, -0.006f);
        for (int i = 0; i <= num; i++)
        {
            int num7 = start_x + i * 1000;
            // At every tier, positions outside the kit's zoom_jgg min/max range are skipped.
            if (num7 > kit.zoom_jgg_maxx || num7 < kit.zoom_jgg_minx)
            {
                continue;
            }
            Vector2 p = new Vector2(num7, start_y - num3 - num6);
            AddScaleNumber(i + "m", 25, p, dpos, scale_number_texts_m);
            // The last whole step gets no subdivisions.
            if (i == num)
            {
                continue;
            }
            // j = 0 and j = 10 get no tenth label but still run the hundredth loop. In the default
            // branch, an out-of-range tenth position continues the j loop, which also skips its
            // hundredth labels.
            for (int j = 0; j <= 10; j++)
            {
                switch (j)
                {
                case 0:
                    break;
                case 10:
                    break;
                default:
                    num7 = start_x + i * 1000 + j * 100;
                    if (num7 > kit.zoom_jgg_maxx || num7 < kit.zoom_jgg_minx)
                    {
                        continue;
                    }
                    p = new Vector2(num7, start_y - num3 - num5);
                    AddScaleNumber(j.ToString(), 15, p, dpos2, scale_number_texts_dm);
                    break;
                }
                for (int k = 1; k < 10; k++)
                {
                    num7 = start_x + i * 1000 + j * 100 + k * 10;
                    if (num7 > kit.zoom_jgg_maxx || num7 < kit.zoom_jgg_minx)
                    {
                        continue;
                    }
                    p = new Vector2(num7, start_y - num3 - num4);
                    AddScaleNumber(k.ToString(), 3, p, dpos3, scale_number_texts_cm);
                }
            }
        }
        Vector3 dpos4 = new Vector3(-0.04f, 0f, 0f);
        Vector3 dpos5 = new Vector3(-0.03f, 0f, 0f);
        Vector3 dpos6 = new Vector3(-0.006f, 0f, 0f);
        // The Y ruler mirrors the X ruler, placing labels left of start_x and stepping along y.
        for (int l = 0; l <= num2; l++)
        {
            int num8 = start_y + l * 1000;
            if (num8 > kit.zoom_jgg_maxy || num8 < kit.zoom_jgg_miny)
            {
                continue;
            }
            Vector2 p2 = new Vector2(start_x - num3 - num6, num8);
            AddScaleNumber(l + "m", 25, p2, dpos4, scale_number_texts_m);
            if (l == num2)
            {
                continue;
            }
            for (int m = 0; m <= 10; m++)
            {
                switch (m)
                {
                case 0:
                    break;
                case 10:
                    break;
                default:
                    num8 = start_y + l * 1000 + m * 100;
                    if (num8 > kit.zoom_jgg_maxy || num8 < kit.zoom_jgg_miny)
                    {
                        continue;
                    }
                    p2 = new Vector2(start_x - num3 - num5, num8);
                    AddScaleNumber(m.ToString(), 15, p2, dpos5, scale_number_texts_dm);
                    break;
                }
                for (int n = 1; n < 10; n++)
                {
                    num8 = start_y + l * 1000 + m * 100 + n * 10;
                    if (num8 > kit.zoom_jgg_maxy || num8 < kit.zoom_jgg_miny)
                    {
                        continue;
                    }
                    p2 = new Vector2(start_x - num3 - num4, num8);
                    AddScaleNumber(n.ToString(), 3, p2, dpos6, scale_number_texts_cm);
                }
            }
        }
    }

    private void AddScaleNumber(string info, int size, Vector2 p, Vector3 dpos, List<TextMesh> scale_number_texts)
    {
        TextMesh scaleNumberUIText = GetScaleNumberUIText();
        scaleNumberUIText.text = info;
        // Font size is the given size times 10: 250, 150 and 30 for the three tiers.
        scaleNumberUIText.fontSize = size * 10;
        // Detached first so that rotation, scale and position are set in world space; re-parenting
        // afterwards keeps the world position.
        scaleNumberUIText.transform.parent = null;
        // A 90 degree turn about x lays the text in the horizontal plane.
        scaleNumberUIText.transform.eulerAngles = new Vector3(90f, 0f, 0f);
        scaleNumberUIText.transform.localScale = Vector3.one * 0.005f;
        // Layout (x, y) maps to world (x/1000, 0, y/1000) plus the tier offset. For example,
        // (1500, -500) with the whole-step offset becomes (1.5, 0, -0.54).
        scaleNumberUIText.transform.position = new Vector3(p.x / 1000f, 0f, p.y / 1000f) + dpos;
        scaleNumberUIText.gameObject.SetActive(value: true);
        scaleNumberUIText.transform.parent = lable_parent;
        scale_number_texts.Add(scaleNumberUIText);
    }
}
