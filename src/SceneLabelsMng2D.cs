/*
 * Keeps the on-screen measurement and caption labels of a 2D floor-plan view in step with the
 * scene controller's current selection and drawing state. Each Check call runs a series of
 * per-kind update methods. Each one either hands its labels back to per-type pools of inactive
 * objects or builds new ones from the selected wall, wall point, opening, bound object, the rooms
 * or the outline. CheckLines runs last: it places every live label on screen and rebuilds the list
 * of leader-line segments that Draw later renders with GL. Edits typed into a label run callbacks
 * that change the house data and then raise OnActionChangeHouseData or OnActionChangeModel for
 * outside listeners.
 */
using Data.House.Client;
using DrawObjs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.Image;
/// <summary>
/// Holds one reuse pool per label type plus live collections keyed by the scene object each group
/// annotates. A label always sits either in a live collection (active) or in its pool (inactive),
/// and AddPool is the only way back into a pool.
/// </summary>
public class SceneLabelsMng2D : SceneLabelsMngBase {
    /// <summary>
    /// Prefab fields are serialized, but SetComponents assigns every one of them, so a later call
    /// replaces inspector values. The Get* methods instantiate from these only when the matching
    /// pool is empty.
    /// </summary>
    [SerializeField]
    private Text item_room_info_text_prefab;
    [SerializeField]
    private UILableWallInputSize item_wall_size_input_prefab;
    [SerializeField]
    private UILableDWInputSize item_dw_size_input_prefab;
    [SerializeField]
    private UILableInputSize item_size_input_prefab;
    [SerializeField]
    private UILableWallTextSize item_wall_size_text_prefab;
    [SerializeField]
    private UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab;
    [SerializeField]
    private UILableWallPointInputSize D_2D_item_wall_point_size_input_prefab;

    [SerializeField]
    private UILableInputSize3D choose_model_dis_prefab;
    /// <summary>
    /// Every instantiated label is parented here, so pooled labels keep this parent while inactive.
    /// </summary>
    private Transform lable_parent;
    private SceneController2D drawController;

    /// <summary>
    /// Pools are used first-in first-out: AddPool appends to the end and the Get* methods take
    /// index 0.
    /// </summary>
    private List<UILableWallInputSize> input_wall_lables_pool { get; set; }
    private List<UILableWallPointInputSize> input_wall_point_lables_pool { get; set; }
    private List<UILableDWInputSize> input_dw_lables_pool { get; set; }
    private List<UILableInputSize> input_lables_pool { get; set; }
    private List<UILableWallTextSize> text_lables_pool { get; set; }
    private List<UILableWallTextSizeOut> text_out_lables_pool { get; set; }
    private List<Text> texts_pool { get; set; }
    private List<UILableInputSize3D> lables_choose_model_dis_pool { get; set; }
    /// <summary>
    /// Holds at most the labels of the walls in the current selection list. CheckWallLables drops
    /// any key that is no longer selected.
    /// </summary>
    public Dictionary<WallLine2D, List<UILableBase>> labels_choose_walls { get; private set; }
    public Dictionary<WallSegmentPoint2D, List<UILableBase>> labels_choose_wallpoints { get; private set; }
    public Dictionary<IconDW2D, List<UILableBase>> labels_choose_dws { get; private set; }
    public Dictionary<IconPC2D, List<UILableBase>> labels_choose_pcs { get; private set; }
    /// <summary>
    /// Outline size labels are built once while b_label_out is set and the list is empty. They are
    /// not rebuilt until Clear or a cleared flag empties the list.
    /// </summary>
    public List<UILableBase> house_out_lines { get; private set; }
    /// <summary>
    /// One caption Text per room. The entries are removed when a room leaves doctrl.rooms2D or its
    /// title no longer matches any current room.
    /// </summary>
    public Dictionary<RoomObj2D, List<Text>> labels_area_titles { get; private set; }
    /// <summary>
    /// Rubber-band size labels for the shape being drawn. CheckOnDrawLabels empties and refills
    /// this list on every call.
    /// </summary>
    public List<UILableBase> labels_draw_size { get; private set; }
    public List<UILableInputSize3D> labels_choose_model_dis { get; private set; }

    /// <summary>
    /// The bound object that the current distance labels were built for. A different selection
    /// forces a rebuild even if its change flag is clear.
    /// </summary>
    private DrawObj2DBoundDraw prve_bound;
    /// <summary>
    /// Each entry is a two-point segment in plan coordinates. CheckLines refills the list and
    /// DrawLableLines draws it, so Draw shows whatever the last Check produced.
    /// </summary>
    public List<List<Vector2>> lable_lines {
        get;
        private set;
    }
    /// <summary>
    /// Raised after edits made through labels change wall, opening or prism data.
    /// OnActionChangeModel is raised instead when a non-prism bound object is moved.
    /// </summary>
    public Action OnActionChangeHouseData;
    public Action OnActionChangeModel;
    /// <summary>
    /// Injects the camera, label parent, controller and every prefab. The Get* methods and the
    /// placement code read these, so the call must come before labels are built.
    /// </summary>
    public void SetComponents(UnityEngine.Camera cam, Transform lable_parent,
        SceneController2D drawController,
        UILableWallInputSize item_wall_size_input_prefab,
        UILableDWInputSize item_dw_size_input_prefab,
        Text item_room_info_text_prefab,
        UILableWallTextSize item_wall_size_text_prefab,
        UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab,
        UILableWallPointInputSize D_2D_item_wall_point_size_input_prefab,
        UILableInputSize item_size_input_prefab,
        UILableInputSize3D choose_model_dis_prefab
        ) {
        this.camera23D = cam;
        this.lable_parent = lable_parent;
        this.drawController = drawController;
        this.item_wall_size_input_prefab = item_wall_size_input_prefab;
        this.item_dw_size_input_prefab = item_dw_size_input_prefab;
        this.item_room_info_text_prefab = item_room_info_text_prefab;
        this.item_wall_size_text_prefab = item_wall_size_text_prefab;
        this.D_2D_item_wall_size_out_text_prefab = D_2D_item_wall_size_out_text_prefab;
        this.D_2D_item_wall_point_size_input_prefab = D_2D_item_wall_point_size_input_prefab;
        this.item_size_input_prefab = item_size_input_prefab;
        this.choose_model_dis_prefab = choose_model_dis_prefab;
    }
    /// <summary>
    /// Creates every live collection and pool. Check, Clear, Draw and AddPool all dereference these
    /// lists, so none of them can run before this does.
    /// </summary>
    protected override void Init() {
        labels_choose_walls = new Dictionary<WallLine2D, List<UILableBase>>();
        labels_choose_wallpoints = new Dictionary<WallSegmentPoint2D, List<UILableBase>>();
        labels_choose_dws = new Dictionary<IconDW2D, List<UILableBase>>();
        labels_area_titles = new Dictionary<RoomObj2D, List<Text>>();
        labels_draw_size = new List<UILableBase>();
        lable_lines = new List<List<Vector2>>();
        house_out_lines = new List<UILableBase>();
        labels_choose_pcs = new Dictionary<IconPC2D, List<UILableBase>>();
        labels_choose_model_dis = new List<UILableInputSize3D>();
        input_wall_lables_pool = new List<UILableWallInputSize>();
        input_wall_point_lables_pool = new List<UILableWallPointInputSize>();
        input_dw_lables_pool = new List<UILableDWInputSize>();
        text_lables_pool = new List<UILableWallTextSize>();
        texts_pool = new List<Text>();
        text_out_lables_pool = new List<UILableWallTextSizeOut>();
        input_lables_pool = new List<UILableInputSize>();
        lables_choose_model_dis_pool = new List<UILableInputSize3D>();
    }


    /// <summary>
    /// Drops the subscriber lists so nothing is called on a destroyed object.
    /// </summary>
    private void OnDestroy() {
        OnActionChangeHouseData = null;
        OnActionChangeModel = null;
    }


    /// <summary>
    /// Only renders segments that the last Check stored; it computes nothing itself. It is skipped
    /// while b_in_render is set or while the controller is inactive.
    /// </summary>
    public override void Draw() {
        if (b_in_render)
            return;
        if (!this.drawController.b_active)
            return;
        DrawLableLines();
    }

    /// <summary>
    /// The order matters: each Check* method first adds or removes its labels, then CheckLines
    /// walks all live labels to place them and rebuild the segments. Moving CheckLines earlier
    /// would leave labels unplaced and lines out of date for one frame.
    /// </summary>
    public override void Check() {
        if (b_in_render) {
            return;
        }

        if (!this.drawController.b_active)
            return;
        // Each of these methods either rebuilds its labels or returns them to the pools when the
        // current state should not show them.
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
    /// Sends every live label back to its pool and empties the segment list. The pools keep their
    /// objects for later reuse.
    /// </summary>
    public override void Clear() {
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

    //连接线
    private void ClearLines() {
        // Segments are plain point lists, so clearing is enough; there is nothing to pool.
        lable_lines.Clear();
    }



    /// <summary>
    /// Pools every non-null label before clearing the dictionary. Clearing inside the foreach would
    /// invalidate the enumerator.
    /// </summary>
    private void ClearWallLabels() {
        foreach (var item in labels_choose_walls) {
            List<UILableBase> list = item.Value;
            for (int i = 0; i < list.Count; i++) {
                if (list[i] != null) {
                    AddPool(list[i]);
                }
            }
        }

        labels_choose_walls.Clear();
    }

    private void ClearWallPointLabels() {
        foreach (var item in labels_choose_wallpoints) {
            List<UILableBase> list = item.Value;
            for (int i = 0; i < list.Count; i++) {
                if (list[i] != null) {
                    AddPool(list[i]);
                }
            }
        }

        labels_choose_wallpoints.Clear();
    }

    private void ClearDWLabels() {
        foreach (var item in labels_choose_dws) {
            List<UILableBase> list = item.Value;
            for (int i = 0; i < list.Count; i++) {
                if (list[i] != null) {
                    AddPool(list[i]);
                }
            }
        }

        labels_choose_dws.Clear();
    }

    private void ClearPCLabels() {
        foreach (var item in labels_choose_pcs) {
            List<UILableBase> list = item.Value;
            for (int i = 0; i < list.Count; i++) {
                if (list[i] != null) {
                    AddPool(list[i]);
                }
            }
        }

        labels_choose_pcs.Clear();
    }

    /// <summary>
    /// Room captions are plain Text objects, and AddPool routes them to texts_pool.
    /// </summary>
    private void ClearRoomAreaTitleLabels() {
        foreach (var item in labels_area_titles) {
            List<Text> list = item.Value;
            for (int i = 0; i < list.Count; i++) {
                if (list[i] != null) {
                    AddPool(list[i]);
                }
            }
        }

        labels_area_titles.Clear();
    }
    /// <summary>
    /// A null slot is skipped, and the list is emptied after the loop whether or not it had
    /// entries.
    /// </summary>
    private void ClearOnDrawLabels() {
        for (int i = 0; i < labels_draw_size.Count; i++) {
            UILableBase ui = labels_draw_size[i];
            if (ui == null) {
                continue;
            }
            AddPool(ui);
        }
        labels_draw_size.Clear();
    }
    private void ClearOnOutSizeLabels() {
        for (int i = 0; i < house_out_lines.Count; i++) {
            UILableBase ui = house_out_lines[i];
            if (ui == null) {
                continue;
            }
            AddPool(ui);
        }
        house_out_lines.Clear();
    }
    /// <summary>
    /// Items are read through the UILableBase3D base type. AddPool's runtime type test still sends
    /// them to the UILableInputSize3D pool.
    /// </summary>
    private void ClearOnDrawLabelsChooseModelDis() {
        for (int i = 0; i < labels_choose_model_dis.Count; i++) {
            UILableBase3D ui = labels_choose_model_dis[i];
            if (ui == null) {
                continue;
            }
            AddPool(ui);
        }
        labels_choose_model_dis.Clear();
    }



    /// <summary>
    /// Sorts a returned label into its pool by runtime type and deactivates it. The first matching
    /// test in the else-if chain wins. The UILableInputSize3D test stands apart from the chain. An
    /// object of none of the listed types is neither deactivated nor pooled.
    /// </summary>
    private void AddPool(object obj) {
        if (obj == null) {
            return;
        }

        if (obj is UILableWallInputSize) {
            UILableWallInputSize item = obj as UILableWallInputSize;
            item.gameObject.SetActive(false);
            this.input_wall_lables_pool.Add(item);
        }
        else if (obj is UILableWallPointInputSize) {
            UILableWallPointInputSize item = obj as UILableWallPointInputSize;
            item.gameObject.SetActive(false);
            this.input_wall_point_lables_pool.Add(item);
        }
        else if (obj is UILableDWInputSize) {
            UILableDWInputSize item = obj as UILableDWInputSize;
            item.gameObject.SetActive(false);
            this.input_dw_lables_pool.Add(item);
        }
        else if (obj is UILableInputSize) {
            UILableInputSize item = obj as UILableInputSize;
            item.gameObject.SetActive(false);
            this.input_lables_pool.Add(item);
        }
        else if (obj is UILableWallTextSize) {
            UILableWallTextSize item = obj as UILableWallTextSize;
            item.gameObject.SetActive(false);
            this.text_lables_pool.Add(item);
        }
        else if (obj is UILableWallTextSizeOut) {
            UILableWallTextSizeOut item = obj as UILableWallTextSizeOut;
            item.gameObject.SetActive(false);
            this.text_out_lables_pool.Add(item);
        }
        else if (obj is Text) {
            Text item = obj as Text;
            item.gameObject.SetActive(false);
            this.texts_pool.Add(item);
        }

        if (obj is UILableInputSize3D) {
            UILableInputSize3D item = obj as UILableInputSize3D;
            item.gameObject.SetActive(false);
            this.lables_choose_model_dis_pool.Add(item);
        }
    }

    /// <summary>
    /// Takes the oldest pooled label, or instantiates a new one under lable_parent when the pool is
    /// empty. Pooled items come back inactive, so every caller calls SetActive(true) itself.
    /// </summary>
    private UILableWallInputSize GetUILableWallInputSize() {
        if (this.input_wall_lables_pool.Count == 0) {
            return UnityEngine.Object.Instantiate(this.item_wall_size_input_prefab, this.lable_parent);
        }
        else {
            var item = this.input_wall_lables_pool[0];
            this.input_wall_lables_pool.RemoveAt(0);
            return item;
        }
    }


    /// <summary>
    /// Same reuse rule as GetUILableWallInputSize, for the wall-point input labels.
    /// </summary>
    private UILableWallPointInputSize GetUILableWallPointInputSize() {
        if (this.input_wall_point_lables_pool.Count == 0) {
            return UnityEngine.Object.Instantiate(this.D_2D_item_wall_point_size_input_prefab, this.lable_parent);
        }
        else {
            var item = this.input_wall_point_lables_pool[0];
            this.input_wall_point_lables_pool.RemoveAt(0);
            return item;
        }
    }
    private UILableDWInputSize GetUILableDWInputSize() {
        if (this.input_dw_lables_pool.Count == 0) {
            return UnityEngine.Object.Instantiate(this.item_dw_size_input_prefab, this.lable_parent);
        }
        else {
            var item = this.input_dw_lables_pool[0];
            this.input_dw_lables_pool.RemoveAt(0);
            return item;
        }
    }

    private UILableInputSize GetUILableInputSize() {
        if (this.input_lables_pool.Count == 0) {
            return UnityEngine.Object.Instantiate(this.item_size_input_prefab, this.lable_parent);
        }
        else {
            var item = this.input_lables_pool[0];
            this.input_lables_pool.RemoveAt(0);
            return item;
        }
    }


    /// <summary>
    /// Same reuse rule, for the plain size-text labels used while drawing.
    /// </summary>
    private UILableWallTextSize GetUILableWallTextSize() {
        if (this.text_lables_pool.Count == 0) {
            return UnityEngine.Object.Instantiate(this.item_wall_size_text_prefab, this.lable_parent);
        }
        else {
            var item = this.text_lables_pool[0];
            this.text_lables_pool.RemoveAt(0);
            return item;
        }
    }

    private UILableWallTextSizeOut GetUILableWallTextOutSize() {
        if (this.text_out_lables_pool.Count == 0) {
            return UnityEngine.Object.Instantiate(this.D_2D_item_wall_size_out_text_prefab, this.lable_parent);
        }
        else {
            var item = this.text_out_lables_pool[0];
            this.text_out_lables_pool.RemoveAt(0);
            return item;
        }
    }

    /// <summary>
    /// Same reuse rule, for room caption Texts built from item_room_info_text_prefab.
    /// </summary>
    private Text GetUIText() {
        if (this.texts_pool.Count == 0) {
            return UnityEngine.Object.Instantiate(this.item_room_info_text_prefab, this.lable_parent);
        }
        else {
            var item = this.texts_pool[0];
            this.texts_pool.RemoveAt(0);
            return item;
        }
    }

    /// <summary>
    /// Same reuse rule, for the 3D distance labels of a selected bound object.
    /// </summary>
    private UILableInputSize3D GetUILableInputSize3D() {
        if (this.lables_choose_model_dis_pool.Count == 0) {
            return UnityEngine.Object.Instantiate(this.choose_model_dis_prefab, this.lable_parent);
        }
        else {
            var item = this.lables_choose_model_dis_pool[0];
            this.lables_choose_model_dis_pool.RemoveAt(0);
            return item;
        }
    }



    /// <summary>
    /// Assigned as OnChange on wall, wall-point and opening labels, and called after opening, prism
    /// and bound-object edits. With no subscriber it does nothing.
    /// </summary>
    private void OnChangeData() {
        if (this.OnActionChangeHouseData != null) {
            this.OnActionChangeHouseData();
        }
    }
    private void OnChangeModel() {
        if (this.OnActionChangeModel != null) {
            this.OnActionChangeModel();
        }
    }


    private void AddSingeLines(UILableBase ui) {
        if (ui == null) {
            return;
        }
        Vector2 uia = ui.start;
        Vector2 uib = ui.end;

        Vector2 uid = uib - uia;
        uid.Normalize();
        Vector2 dir = GeometryHelper.Rotate(uid, -90);
        dir.Normalize();
        uia = uia + dir.normalized * ui.offset_mm;
        Vector2 uie = uib + dir.normalized * ui.offset_mm;

        // p1 and p2 are the offset endpoints, so uid2 has the same direction as uid. The second
        // offset therefore lands on the same side as the first.
        Vector2 p1 = uia;
        Vector2 p2 = uie;
        Vector2 uid2 = p2 - p1;
        uid2.Normalize();
        Vector2 uidir = GeometryHelper.Rotate(uid2, -90);
        uidir.Normalize();
        Vector2 uidira = GeometryHelper.Rotate(uid2, 45);
        uidira.Normalize();
        Vector2 uidirb = GeometryHelper.Rotate(uid2, -45);
        uidirb.Normalize();
        Vector2 lp1 = p1 + uidir * 100;
        Vector2 lp2 = p2 + uidir * 100;
        Vector2 center = (lp1 + lp2) / 2;
        // The label goes to the screen projection of the main line's midpoint, and its size
        // follows the current zoom.
        ui.SetScreenPos(WorldToScreenPoint_Orthographic(center));
        TakeUIItemScale(ui.transform);
        // Seven segments per label: the main line, two end cross strokes and four angled strokes.
        // The strokes are 0.5 × 100 = 50 long.
        lable_lines.Add(new List<Vector2>() { lp1, lp2 });
        lable_lines.Add(new List<Vector2>() { lp1 + uidir * 100 * 0.5f, lp1 - uidir * 100 * 0.5f });
        lable_lines.Add(new List<Vector2>() { lp2 + uidir * 100 * 0.5f, lp2 - uidir * 100 * 0.5f });
        lable_lines.Add(new List<Vector2>() { lp1, lp1 + uidirb * 100 * 0.5f });
        lable_lines.Add(new List<Vector2>() { lp1, lp1 + uidira * 100 * 0.5f });
        lable_lines.Add(new List<Vector2>() { lp2, lp2 - uidira * 100 * 0.5f });
        lable_lines.Add(new List<Vector2>() { lp2, lp2 - uidirb * 100 * 0.5f });
    }
    /// <summary>
    /// For 3D labels the endpoints and midpoint are projected through the perspective camera, which
    /// sets the label position and its on-screen angle. The stored segment keeps only each point's
    /// x and z, so it joins the other plan-space segments.
    /// </summary>
    private void AddSingeLines(UILableBase3D ui) {
        if (ui == null) {
            return;
        }
        Vector3 p1 = ui.start;
        Vector3 p2 = ui.end;
        Vector3 center = (p1 + p2) / 2;

        Vector2 screen_p1 = WorldToScreenPoint_Perspective(p1);
        Vector2 screen_p2 = WorldToScreenPoint_Perspective(p2);
        Vector2 screen_center = WorldToScreenPoint_Perspective(center);
        ui.SetScreenPos(screen_center);
        ui.SetAngle(screen_p1, screen_p2);
        lable_lines.Add(new List<Vector2>() { new Vector2(p1.x, p1.z), new Vector2(p2.x, p2.z) });
    }
    /// <summary>
    /// Scale is 5 divided by the orthographic size, clamped to 0.3–1. Example: size 10 gives 0.5,
    /// size 2 gives 2.5 and is capped to 1, and size 25 gives 0.2 and is raised to 0.3. A size of 0
    /// gives positive infinity under float division, which is clamped to 1.
    /// </summary>
    private void TakeUIItemScale(Transform tui) {
        if (tui == null)
            return;
        if (this.camera23D == null)
            return;
        float scale = 5 / (this.camera23D.orthographicSize);
        if (scale > 1) {
            scale = 1;
        }
        if (scale < 0.3f) {
            scale = 0.3f;
        }
        tui.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// Clears the segment list first, then adds segments for every non-null live label of every
    /// kind except room captions and plain Texts. Running this on each Check keeps label positions
    /// in step with camera pans and zooms.
    /// </summary>
    private void CheckLines() {
        this.lable_lines.Clear();
        foreach (var item in labels_choose_walls) {
            for (int i = 0; i < item.Value.Count; i++) {
                UILableBase ui = item.Value[i];
                if (ui == null) {
                    continue;
                }
                AddSingeLines(ui);
            }
        }
        foreach (var item in labels_choose_wallpoints) {
            for (int i = 0; i < item.Value.Count; i++) {
                UILableBase ui = item.Value[i];
                if (ui == null) {
                    continue;
                }
                AddSingeLines(ui);
            }
        }
        foreach (var item in labels_choose_dws) {
            for (int i = 0; i < item.Value.Count; i++) {
                UILableBase ui = item.Value[i];
                if (ui == null) {
                    continue;
                }
                AddSingeLines(ui);
            }
        }
        foreach (var item in labels_choose_pcs) {
            for (int i = 0; i < item.Value.Count; i++) {
                UILableBase ui = item.Value[i];
                if (ui == null) {
                    continue;
                }
                AddSingeLines(ui);
            }
        }
        for (int i = 0; i < labels_draw_size.Count; i++) {
            UILableBase ui = labels_draw_size[i];
            if (ui == null) {
                continue;
            }
            AddSingeLines(ui);
        }
        for (int i = 0; i < house_out_lines.Count; i++) {
            UILableBase ui = house_out_lines[i];
            if (ui == null) {
                continue;
            }
            AddSingeLines(ui);
        }
        for (int i = 0; i < labels_choose_model_dis.Count; i++) {
            UILableInputSize3D ui = labels_choose_model_dis[i];
            if (ui == null) {
                continue;
            }
            AddSingeLines(ui);
        }
    }

    /// <summary>
    /// Draws all stored segments as one GL.LINES batch, using the base material's first pass and
    /// skin colour 3. PushMatrix and PopMatrix bracket the work so the caller's GL matrix is
    /// restored.
    /// </summary>
    private void DrawLableLines() {
        GL.PushMatrix();
        this.mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(SkinManage.Instance.GetSkinColor(3).Value);
        for (int i = 0; i < this.lable_lines.Count; i++) {
            DrawLine_Add_Orthographic(this.lable_lines[i], false, 11000);
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// True only for the two fill-screen states; with no controller it returns false.
    /// </summary>
    private bool CheckFillScrren() {
        if (this.drawController == null) {
            return false;
        }
        if (this.drawController.drawstate == Scene2DState.fill_screen
            || this.drawController.drawstate == Scene2DState.fill_screen_ui
            ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows dimension labels only for a selected WallLine2D. They are hidden while nothing is
    /// selected, during screenshots or fill-screen, and while moving a wall line or controlling the
    /// camera. Labels are built once, when a wall first becomes selected. After that CheckLines
    /// only repositions them until the selection changes.
    /// </summary>
    private void CheckWallLables() {

        if (this.drawController == null) {
            ClearWallLabels();
            return;
        }
        if (this.drawController.curent_choose == null) {
            ClearWallLabels();
            return;
        }
        if (drawController.b_screenshots_ing || CheckFillScrren()) {
            ClearWallLabels();
            return;
        }
        if (this.drawController.drawstate == Scene2DState.movewall_line || this.drawController.drawstate == Scene2DState.ctrl_camera) {
            ClearWallLabels();
            return;
        }

        //普通的只需要显示当前选中
        List<WallLine2D> curent_wall_list = new List<WallLine2D>();
        // The list holds at most one wall: the current choice if it is a WallLine2D, otherwise
        // nothing, which leads to removal of every wall entry below.
        if (this.drawController.curent_choose != null) {
            if (this.drawController.curent_choose is WallLine2D == true) {
                curent_wall_list.Add(this.drawController.curent_choose as WallLine2D);
            }
        }



        // Keys are collected first and removed afterwards, because removing from a dictionary
        // while enumerating it throws.
        List<WallLine2D> remove_list = new List<WallLine2D>();
        foreach (var item in labels_choose_walls) {
            WallLine2D wall2D = item.Key;
            if (!curent_wall_list.Contains(wall2D)) {
                remove_list.Add(wall2D);
            }
        }

        for (int i = 0; i < remove_list.Count; i++) {
            List<UILableBase> list = labels_choose_walls[remove_list[i]];
            for (int j = 0; j < list.Count; j++) {
                if (list[j] != null) {
                    AddPool(list[j]);
                }
            }
            labels_choose_walls.Remove(remove_list[i]);
        }

        for (int i = 0; i < curent_wall_list.Count; i++) {
            WallLine2D wall = curent_wall_list[i];
            // New labels are only built for a wall not already in the dictionary, so a
            // still-selected wall keeps its existing labels.
            if (wall != null && wall.wall != null && wall.wall.data != null && wall.wall.data.line != null && !labels_choose_walls.ContainsKey(wall)) {
                List<UILableBase> list = new List<UILableBase>();
                // For each of the wall's two side lines, each endpoint is matched to a
                // neighbouring wall's side line that touches it, and that neighbour line gets a
                // label. That makes at most four labels per wall.
                if (wall.wall.GetShowLineDown() != null) {
                    LineOpen l11 = GetLineXGByWall(wall, wall.wall.GetShowLineDown().start);
                    DrawWallLabel(wall, l11, wall.wall.GetShowLineDown(), ref list);
                    LineOpen l12 = GetLineXGByWall(wall, wall.wall.GetShowLineDown().end);
                    DrawWallLabel(wall, l12, wall.wall.GetShowLineDown(), ref list);
                }

                if (wall.wall.GetShowLineUp() != null) {
                    LineOpen l21 = GetLineXGByWall(wall, wall.wall.GetShowLineUp().start);
                    DrawWallLabel(wall, l21, wall.wall.GetShowLineUp(), ref list);
                    LineOpen l22 = GetLineXGByWall(wall, wall.wall.GetShowLineUp().end);
                    DrawWallLabel(wall, l22, wall.wall.GetShowLineUp(), ref list);
                }

                labels_choose_walls.Add(wall, list);
            }
        }
        remove_list.Clear();
    }


    /// <summary>
    /// Adds an input label along draw_l unless draw_l shares an endpoint (within 1) with
    /// target_start_line and the two run on as one straight line. Both direction vectors are taken
    /// pointing away from the shared point, so an angle over 170 means almost collinear. Example:
    /// target (0,0)-(1000,0) and draw_l (0,0)-(-500,0) give 180, so no label. draw_l (0,0)-(0,800)
    /// gives 90 and is labelled. Only the first matching endpoint pair is tested, and with no
    /// shared endpoint the label is always made.
    /// </summary>
    private void DrawWallLabel(WallLine2D w, LineOpen draw_l, LineOpen target_start_line, ref List<UILableBase> la) {
        if (w == null) {
            return;
        }
        if (draw_l == null) {
            return;
        }
        if (target_start_line == null) {
            return;
        }


        if (GeometryHelper.CheckEqual(draw_l.start, target_start_line.start, 1f)) {
            Vector2 dir1 = draw_l.end - draw_l.start;
            Vector2 dir2 = target_start_line.end - target_start_line.start;
            float angel1 = Vector2.Angle(dir1.normalized, dir2.normalized);
            if (angel1 > 170 && angel1 < 190) {
                return;
            }
        }
        else if (GeometryHelper.CheckEqual(draw_l.start, target_start_line.end, 1f)) {
            Vector2 dir1 = draw_l.end - draw_l.start;
            Vector2 dir2 = target_start_line.start - target_start_line.end;
            float angel1 = Vector2.Angle(dir1.normalized, dir2.normalized);
            if (angel1 > 170 && angel1 < 190) {
                return;
            }
        }
        else if (GeometryHelper.CheckEqual(draw_l.end, target_start_line.start, 1f)) {
            Vector2 dir1 = draw_l.start - draw_l.end;
            Vector2 dir2 = target_start_line.end - target_start_line.start;
            float angel1 = Vector2.Angle(dir1.normalized, dir2.normalized);
            if (angel1 > 170 && angel1 < 190) {
                return;
            }
        }
        else if (GeometryHelper.CheckEqual(draw_l.end, target_start_line.end, 1f)) {
            Vector2 dir1 = draw_l.start - draw_l.end;
            Vector2 dir2 = target_start_line.start - target_start_line.end;
            float angel1 = Vector2.Angle(dir1.normalized, dir2.normalized);
            if (angel1 > 170 && angel1 < 190) {
                return;
            }
        }

        // The wall, the target side line and the controller go to the label, and edits in it raise
        // OnActionChangeHouseData through OnChangeData.
        UILableWallInputSize ouit = GetUILableWallInputSize();
        ouit.OnChange = this.OnChangeData;
        ouit.SetData(draw_l.start, draw_l.end, w, target_start_line, this.drawController);
        ouit.transform.localScale = Vector3.one;
        ouit.gameObject.SetActive(true);
        la.Add(ouit);
    }

    /// <summary>
    /// Searches the walls joined at the start before those joined at the end, and returns the first
    /// side line with an endpoint at the point. It returns null when neither group has one.
    /// </summary>
    private LineOpen GetLineXGByWall(WallLine2D w, Vector2 point) {
        if (w == null) {
            return null;
        }
        LineOpen l1 = GetLineXG(w.start_walls, point);
        if (l1 != null) {
            return l1;
        }
        LineOpen l2 = GetLineXG(w.end_walls, point);
        return l2;
    }

    /// <summary>
    /// The first wall in list order with a matching side line wins; a null list gives null.
    /// </summary>
    private LineOpen GetLineXG(List<WallLine2D> walls, Vector2 point) {
        if (walls == null)
            return null;

        for (int i = 0; i < walls.Count; i++) {
            WallLine2D w = walls[i];
            LineOpen l = GetLineXG(w, point);
            if (l != null) {
                return l;
            }
        }
        return null;
    }
    /// <summary>
    /// Checks the down side line before the up one, start before end, with a tolerance of 1. The
    /// same line object is returned whichever of its ends matched.
    /// </summary>
    private LineOpen GetLineXG(WallLine2D w, Vector2 point) {
        if (w == null) {
            return null;
        }
        if (w.wall == null) {
            return null;
        }
        if (w.wall.GetShowLineDown() != null) {
            if (GeometryHelper.CheckEqual(w.wall.GetShowLineDown().start, point, 1)) {
                return w.wall.GetShowLineDown();
            }
            if (GeometryHelper.CheckEqual(w.wall.GetShowLineDown().end, point, 1)) {
                return w.wall.GetShowLineDown();
            }
        }
        if (w.wall.GetShowLineUp() != null) {
            if (GeometryHelper.CheckEqual(w.wall.GetShowLineUp().start, point, 1)) {
                return w.wall.GetShowLineUp();
            }
            if (GeometryHelper.CheckEqual(w.wall.GetShowLineUp().end, point, 1)) {
                return w.wall.GetShowLineUp();
            }
        }

        return null;
    }


    /// <summary>
    /// Shows labels for every wall meeting at a selected WallSegmentPoint2D, two per wall, one on
    /// each side line. The same hiding states as for walls apply, and the layer info must exist.
    /// Only one point is tracked: a new point clears the old labels before building, while the same
    /// point returns early and keeps them.
    /// </summary>
    private void CheckWallPointLables() {
        if (this.drawController == null) {
            ClearWallPointLabels();
            return;
        }
        if (this.drawController.doctrl == null) {
            ClearWallPointLabels();
            return;
        }
        if (this.drawController.curent_choose == null) {
            ClearWallPointLabels();
            return;
        }
        if (drawController.b_screenshots_ing || CheckFillScrren()) {
            ClearWallPointLabels();
            return;
        }
        if (this.drawController.drawstate == Scene2DState.movewall_line || this.drawController.drawstate == Scene2DState.ctrl_camera) {
            ClearWallPointLabels();
            return;
        }
        LayerInfo layer_info = this.drawController.doctrl.GetLayerInfo();
        if (layer_info == null) {
            ClearWallPointLabels();
            return;
        }

        WallSegmentPoint2D w = this.drawController.curent_choose as WallSegmentPoint2D;
        if (w == null || w.walls == null) {
            ClearWallPointLabels();
            return;
        }
        if (labels_choose_wallpoints.ContainsKey(w)) {
            return;
        }
        ClearWallPointLabels();

        List<UILableBase> list = new List<UILableBase>();
        for (int i = 0; i < w.walls.Count; i++) {
            WallInfo wi = w.walls[i];
            if (wi != null) {
                // b_reverse is true when the selected point is the start of the wall's centre
                // line. The down label receives the negated value and the up label the value
                // itself, so the two sides always get opposite flags.
                bool b_reverse = false;
                if (GeometryHelper.CheckEqual(w.point, wi.l_center.start, 1)) {
                    b_reverse = true;
                }
                // The owning WallLine2D is looked up through doctrl and passed on to the label
                // along with the wall's side line.
                WallLine2D belong = this.drawController.doctrl.FindWallLine2D(wi);
                DrawWallPointLabel(w, w.point, wi.GetShowLineDown(), layer_info, !b_reverse, belong, ref list);
                DrawWallPointLabel(w, w.point, wi.GetShowLineUp(), layer_info, b_reverse, belong, ref list);
            }
        }
        labels_choose_wallpoints.Add(w, list);
    }


    /// <summary>
    /// Labels the whole side line target, from its start to its end. A null target, such as a wall
    /// lacking that side, adds nothing.
    /// </summary>
    private void DrawWallPointLabel(WallSegmentPoint2D w, Vector2 point, LineOpen target, LayerInfo info, bool b_reverse, WallLine2D w_belong, ref List<UILableBase> la) {
        if (w == null) {
            return;
        }
        if (target == null) {
            return;
        }
        Vector2 start = target.start;
        Vector2 end = target.end;

        UILableWallPointInputSize ouit = GetUILableWallPointInputSize();
        ouit.OnChange = this.OnChangeData;
        ouit.SetData(start, end, w, info, target, this.drawController, b_reverse, w_belong);
        ouit.transform.localScale = Vector3.one;
        ouit.gameObject.SetActive(true);
        la.Add(ouit);
    }


    /// <summary>
    /// Unlike the wall checks, a missing controller or doctrl leaves the existing opening labels
    /// untouched. Labels are hidden while an opening is moved or dragged, and are rebuilt only when
    /// a different IconDW2D becomes selected.
    /// </summary>
    private void CheckDWLabels() {
        if (this.drawController == null) {
            return;
        }
        if (this.drawController.doctrl == null) {
            return;
        }

        if (this.drawController.curent_choose == null) {
            ClearDWLabels();
            return;
        }
        if (drawController.b_screenshots_ing || CheckFillScrren()) {
            ClearDWLabels();
            return;
        }
        if (this.drawController.drawstate == Scene2DState.move_dw ||
            this.drawController.drawstate == Scene2DState.on_drag_dw_end ||
            this.drawController.drawstate == Scene2DState.on_drag_dw_start) {
            ClearDWLabels();
            return;
        }

        IconDW2D dw = this.drawController.curent_choose as IconDW2D;
        if (dw == null || dw.data == null || dw.cur_belong == null) {
            ClearDWLabels();
            return;
        }
        // The opening's wall must have a centre line in its data. Otherwise nothing can be
        // projected and the labels are cleared.
        WallInfo w = dw.cur_belong;
        if (w == null || w.data == null || w.data.line == null) {
            ClearDWLabels();
            return;
        }
        if (labels_choose_dws.ContainsKey(dw)) {
            return;
        }
        ClearDWLabels();
        List<UILableBase> list = new List<UILableBase>();
        if (w.GetShowLineDown() != null) {
            DrawDWLabel(w, dw, w.GetShowLineDown(), ref list);
        }
        if (w.GetShowLineUp() != null) {
            DrawDWLabel(w, dw, w.GetShowLineUp(), ref list);
        }
        this.labels_choose_dws.Add(dw, list);
    }

    /// <summary>
    /// Splits side line l into the parts before and after the opening. The opening's two ends lie
    /// on the centre line at dis ∓ length/2 from its start. They and the centre-line start are
    /// projected onto l along the centre line's +90 turn. Example: centre (0,0)-(4000,0), dis 1500,
    /// length 1000, l from (0,120) to (4000,120): the feet are (1000,120) and (2000,120), and the
    /// labels measure 1000 and 2000.
    /// </summary>
    private void DrawDWLabel(WallInfo w, IconDW2D dw, LineOpen l, ref List<UILableBase> la) {
        if (w == null) {
            return;
        }
        if (dw == null) {
            return;
        }
        if (l == null) {
            return;
        }


        Vector2 p0 = Vector2.zero;
        Vector2 p1 = Vector2.zero;
        Vector2 p2 = Vector2.zero;

        Vector2 s1 = l.start;
        Vector2 e1 = l.end;

        Vector2 s2 = w.l_center.start;
        Vector2 e2 = w.l_center.end;
        Vector2 e2s = e2 - s2;
        Vector2 r = GeometryHelper.Rotate(e2s.normalized, 90);

        Vector2 s3 = s2 + e2s.normalized * (dw.data.dis - dw.data.length / 2);
        Vector2 e3 = s2 + e2s.normalized * (dw.data.dis + dw.data.length / 2);


        // Infinite-line intersections are used; the 1000 length only supplies a second point on
        // each projection line.
        GeometryHelper.CheckStraightIntersect(s1, e1, s2, s2 + r.normalized * 1000, ref p2);
        GeometryHelper.CheckStraightIntersect(s1, e1, s3, s3 + r.normalized * 1000, ref p0);
        GeometryHelper.CheckStraightIntersect(s1, e1, e3, e3 + r.normalized * 1000, ref p1);

        float dis2 = Vector2.Distance(s1, p0);
        float dis1 = Vector2.Distance(s1, p1);
        // p0 is made the foot closer to l.start. Example: if l runs from (4000,120) to (0,120),
        // the feet at 3000 and 2000 from s1 are swapped, so p0 becomes (2000,120) and the first
        // label reads 2000.
        if (dis2 > dis1) {
            Vector2 temp = p0;
            p0 = p1;
            p1 = temp;
        }

        // The first label spans s1 to p0 and the second p1 to e1. Each also gets the other foot
        // and p2, so both labels receive the full set of projected points.
        UILableDWInputSize ouit = GetUILableDWInputSize();
        ouit.OnChange = this.OnChangeData;
        ouit.SetData(s1, p0, s1, p0, p1, p2, dw, this.drawController.doctrl.GetLayerInfo(), this.drawController);
        ouit.transform.localScale = Vector3.one;
        ouit.gameObject.SetActive(true);
        la.Add(ouit);

        UILableDWInputSize ouit2 = GetUILableDWInputSize();
        ouit2.OnChange = this.OnChangeData;
        ouit2.SetData(p1, e1, e1, p1, p0, p2, dw, this.drawController.doctrl.GetLayerInfo(), this.drawController);
        ouit2.transform.localScale = Vector3.one;
        ouit2.gameObject.SetActive(true);
        la.Add(ouit2);
    }

    /// <summary>
    /// Builds labels for a selected IconPC2D: up to three width labels, plus length labels whose
    /// set depends on the type and on forward_type. They are hidden during screenshots,
    /// fill-screen, and any PC move, add, drag or width-drag state, and are built once per
    /// selection.
    /// </summary>
    private void CheckPCLabels() {
        if (this.drawController == null) {
            return;
        }
        if (this.drawController.doctrl == null) {
            return;
        }

        if (this.drawController.curent_choose == null) {
            ClearPCLabels();
            return;
        }
        if (drawController.b_screenshots_ing || CheckFillScrren()) {
            ClearPCLabels();
            return;
        }
        if (this.drawController.drawstate == Scene2DState.move_pc ||
            this.drawController.drawstate == Scene2DState.add_pc ||
            this.drawController.drawstate == Scene2DState.on_drag_pc_end ||
            this.drawController.drawstate == Scene2DState.on_drag_pc_start ||
            this.drawController.drawstate == Scene2DState.on_drag_pc_change_width1 ||
            this.drawController.drawstate == Scene2DState.on_drag_pc_change_width2 ||
            this.drawController.drawstate == Scene2DState.on_drag_pc_change_width3
            ) {
            ClearPCLabels();
            return;
        }


        IconPC2D dw = this.drawController.curent_choose as IconPC2D;
        if (dw == null || dw.data == null || dw.cur_belong == null) {
            ClearPCLabels();
            return;
        }
        WallInfo w = dw.cur_belong;
        if (w == null || w.data == null || w.data.line == null) {
            ClearPCLabels();
            return;
        }
        if (labels_choose_pcs.ContainsKey(dw)) {
            return;
        }
        this.ClearPCLabels();
        if (dw.info == null || dw.info == null) {
            return;
        }

        // The first three entries of dw.data.ws become width1 to width3. They are read in reverse
        // unless forward_type is 1. Missing entries stay 0, which gives a zero-length width label.
        int width1 = 0;
        int width2 = 0;
        int width3 = 0;
        if (dw.data.ws != null) {
            List<int> temp_ws = new List<int>();
            temp_ws.AddRange(dw.data.ws);
            if (dw.data.forward_type != 1) {
                temp_ws.Reverse();
            }
            if (temp_ws.Count > 0) {
                width1 = temp_ws[0];
            }
            if (temp_ws.Count > 1) {
                width2 = temp_ws[1];
            }
            if (temp_ws.Count > 2) {
                width3 = temp_ws[2];
            }
        }
        List<UILableBase> list = new List<UILableBase>();
        // The list is registered before it is filled. The early returns below still leave every
        // label made so far tracked, so a later clear pools them.
        this.labels_choose_pcs.Add(dw, list);
        // A width label starts at the first point of the left polyline at index 0. It runs width1
        // along the +90 turn of that polyline's first-to-last vector, and an edit sets width index
        // 0 through SetWidthS.
        if (dw.info.left != null && dw.info.left.Count > 0) {
            List<Vector2> points = dw.info.left[0];
            if (points != null && points.Count >= 2) {
            Vector2 a = points[0];
            Vector2 row = GeometryHelper.Rotate(points[points.Count - 1] - a, 90);
            UILableInputSize ss = this.GetUILableInputSize();
            Vector2 s = a;
            ss.SetData(s, s + row.normalized * width1);
            ss.transform.localScale = Vector3.one;
            ss.gameObject.SetActive(true);
            ss.OnChange = (x, oldx) => {
                dw.SetWidthS(x, 0, false);
                OnChangeDataPC(dw);
            };
            list.Add(ss);
        }
        }


        // Same as above for left polyline 1 and width index 1.
        if (dw.info.left != null && dw.info.left.Count > 1) {
        List<Vector2> points = dw.info.left[1];
            if (points != null && points.Count >= 2) {
            Vector2 a = points[0];
            Vector2 row = GeometryHelper.Rotate(points[points.Count - 1] - a, 90);
            UILableInputSize ss = this.GetUILableInputSize();
            Vector2 s = a;
            ss.SetData(s, s + row.normalized * width2);
            ss.transform.localScale = Vector3.one;
            ss.gameObject.SetActive(true);
            ss.OnChange = (x, oldx) => {
                dw.SetWidthS(x, 1, false);
                OnChangeDataPC(dw);
            };
            list.Add(ss);
        }
        }

        // Same as above for left polyline 2 and width index 2.
        if (dw.info.left != null && dw.info.left.Count > 2) {
        List<Vector2> points = dw.info.left[2];
            if (points != null && points.Count >= 2) {
            Vector2 a = points[0];
            Vector2 row = GeometryHelper.Rotate(points[points.Count - 1] - a, 90);
            UILableInputSize ss = this.GetUILableInputSize();
            Vector2 s = a;
            ss.SetData(s, s + row.normalized * width3);
            ss.transform.localScale = Vector3.one;
            ss.gameObject.SetActive(true);
            ss.OnChange = (x, oldx) => {
                dw.SetWidthS(x, 2, false);
                OnChangeDataPC(dw);
            };
            list.Add(ss);
        }
        }
        // The wall's centre, up and down lines and their paths must all have at least two points.
        // Otherwise the method ends after the width labels.
        if (dw.cur_belong != null && dw.info.right != null && dw.info.left != null) {
            LineOpen l_center = dw.cur_belong.l_center;
            LineOpen l_up = dw.cur_belong.GetShowLineUp();
            LineOpen l_down = dw.cur_belong.GetShowLineDown();
            if (l_center == null) {
                return;
            }
            if (l_up == null) {
                return;
            }
            if (l_down == null) {
                return;
            }

            List<Vector2> l_center_path = l_center.GetPaths();
            List<Vector2> l_up_path = l_up.GetPaths();
            List<Vector2> l_down_path = l_down.GetPaths();

            if (l_center_path == null || l_center_path.Count < 2) {
                return;
            }
            if (l_up_path == null || l_up_path.Count < 2) {
                return;
            }
            if (l_down_path == null || l_down_path.Count < 2) {
                return;
            }



            // Only the yz, L and U types get length labels; every other type keeps just its width
            // labels.
            switch (dw.type) {
                // Uses the first right and left polylines. With forward_type 1, the labels pair
                // the up path's ends with the left polyline and the down path's ends with the
                // right one, and the width label uses Width1. With forward_type 2 the roles of up
                // and down swap, Start and End swap, and Width2 is used. Any other forward_type
                // adds no length labels.
                case DWGJType.e_win_pc_yz:
                    {
                        if (dw.info.right.Count <= 0 || dw.info.left.Count <= 0)
                            return;
                        List<Vector2> thr = dw.info.right[0];
                        List<Vector2> thl = dw.info.left[0];
                        if (thr == null || thr.Count < 2) {
                            return;
                        }
                        if (thl == null || thl.Count < 2) {
                            return;
                        }
                        if (dw.data.forward_type == 1) {
                            Vector2 p1_2 = l_up_path[l_up_path.Count - 1];
                            Vector2 p1_3 = thl[0];
                            CreateUILableInputSizePCYZStart(p1_2, p1_3, ref list);

                            Vector2 p2_3 = thl[thl.Count - 1];
                            Vector2 p2_2 = l_up_path[0];
                            CreateUILableInputSizePCYZEnd(p2_3, p2_2, ref list);

                            Vector2 p3_0 = l_down_path[0];
                            Vector2 p3_1 = thr[0];
                            CreateUILableInputSizePCYZStart(p3_1, p3_0, ref list);

                            Vector2 p4_1 = thr[thr.Count - 1];
                            Vector2 p4_0 = l_down_path[l_down_path.Count - 1];
                            CreateUILableInputSizePCYZEnd(p4_0, p4_1, ref list);

                            CreateUILableInputSizePCYZWidth1(dw.info.dw_start_point, dw.info.dw_end_point, ref list);
                        } else if (dw.data.forward_type == 2) {
                            Vector2 p1_0 = l_down_path[l_down_path.Count - 1];
                            Vector2 p1_3 = thl[0];
                            CreateUILableInputSizePCYZEnd(p1_0, p1_3, ref list);

                            Vector2 p2_3 = thl[thl.Count - 1];
                            Vector2 p2_0 = l_down_path[0];
                            CreateUILableInputSizePCYZStart(p2_3, p2_0, ref list);

                            Vector2 p3_2 = l_up_path[0];
                            Vector2 p3_1 = thr[0];
                            CreateUILableInputSizePCYZEnd(p3_1, p3_2, ref list);

                            Vector2 p4_1 = thr[thr.Count - 1];
                            Vector2 p4_2 = l_up_path[l_up_path.Count - 1];
                            CreateUILableInputSizePCYZStart(p4_2, p4_1, ref list);

                            CreateUILableInputSizePCYZWidth2(dw.info.dw_start_point, dw.info.dw_end_point, ref list);
                        }
                    }
                    break;
                // Works on copies of the left and right polylines, so the icon's info is not
                // reordered. When forward_type is not 1, each polyline and the list order are
                // reversed and left and right are swapped. That way index 0 is always the start
                // segment for the labels below.
                case DWGJType.e_win_pc_L:
                case DWGJType.e_win_pc_U:
                    {
                        if (dw.info.right.Count != dw.info.left.Count) {
                            return;
                        }
                        List<List<Vector2>> rights = new List<List<Vector2>>();
                        List<List<Vector2>> lefts = new List<List<Vector2>>();
                        for (int i = 0; i < dw.info.right.Count; i++) {
                            List<Vector2> temp = new List<Vector2>();
                            temp.AddRange(dw.info.right[i]);
                            rights.Add(temp);
                        }
                        for (int i = 0; i < dw.info.left.Count; i++) {
                            List<Vector2> temp = new List<Vector2>();
                            temp.AddRange(dw.info.left[i]);
                            lefts.Add(temp);
                        }
                        if (dw.data.forward_type != 1) {
                            for (int i = 0; i < rights.Count; i++) {
                                rights[i].Reverse();
                            }
                            rights.Reverse();
                            for (int i = 0; i < lefts.Count; i++) {
                                lefts[i].Reverse();
                            }
                            lefts.Reverse();
                            List<List<Vector2>> temp_list = lefts;
                            lefts = rights;
                            rights = temp_list;
                        }

                        List<List<Vector2>> ps_ups = new List<List<Vector2>>();
                        List<List<Vector2>> ps_centers = new List<List<Vector2>>();
                        List<List<Vector2>> ps_downs = new List<List<Vector2>>();
                        // GetUpsDowns returns one path per wall: two for L, three for U, or none
                        // on failure. The count must match the polyline count, or no length labels
                        // are made.
                        GetUpsDowns(dw, ref ps_ups, ref ps_downs, ref ps_centers);

                        if (ps_ups.Count != ps_downs.Count) {
                            return;
                        }
                        if (dw.info.right.Count != ps_ups.Count) {
                            return;
                        }
                        // Start-side labels: from the first up path start to the left polyline,
                        // along the left polyline, from the first down path start to the right
                        // polyline, and along the right polyline. Start labels change lens[0].
                        List<Vector2> ll_up_path_0 = ps_ups[0];
                        List<Vector2> ll_down_path_0 = ps_downs[0];
                        List<Vector2> l_right_0 = rights[0];
                        List<Vector2> l_left_0 = lefts[0];
                        if (ll_up_path_0 == null || ll_up_path_0.Count < 2) {
                            return;
                        }
                        if (ll_down_path_0 == null || ll_down_path_0.Count < 2) {
                            return;
                        }
                        if (l_right_0 == null || l_right_0.Count < 2) {
                            return;
                        }
                        if (l_left_0 == null || l_left_0.Count < 2) {
                            return;
                        }

                        Vector2 p1_1 = ll_up_path_0[0];
                        Vector2 p1_2 = l_left_0[0];
                        CreateUILableInputSizePCStartStartLU(p1_1, p1_2, ref list);

                        Vector2 p2_1 = l_left_0[0];
                        Vector2 p2_2 = l_left_0[l_left_0.Count - 1];
                        CreateUILableInputSizePCStartEndLU(p2_1, p2_2, ref list);

                        Vector2 p3_1 = ll_down_path_0[0];
                        Vector2 p3_2 = l_right_0[0];
                        CreateUILableInputSizePCStartStartLU(p3_2, p3_1, ref list);

                        Vector2 p4_1 = l_right_0[0];
                        Vector2 p4_2 = l_right_0[l_right_0.Count - 1];
                        CreateUILableInputSizePCStartEndLU(p4_2, p4_1, ref list);

                        // End-side labels use the last wall's paths and the last polylines the
                        // same way, and change lens[1].
                        ll_up_path_0 = ps_ups[ps_ups.Count - 1];
                        ll_down_path_0 = ps_downs[ps_downs.Count - 1];
                        l_right_0 = rights[rights.Count - 1];
                        l_left_0 = lefts[lefts.Count - 1];

                        if (ll_up_path_0 == null || ll_up_path_0.Count < 2) {
                            return;
                        }
                        if (ll_down_path_0 == null || ll_down_path_0.Count < 2) {
                            return;
                        }
                        if (l_right_0 == null || l_right_0.Count < 2) {
                            return;
                        }
                        if (l_left_0 == null || l_left_0.Count < 2) {
                            return;
                        }

                        Vector2 p5_1 = l_left_0[0];
                        Vector2 p5_2 = l_left_0[l_left_0.Count - 1];
                        CreateUILableInputSizePCEndStartLU(p5_1, p5_2, ref list);

                        Vector2 p6_1 = l_left_0[l_left_0.Count - 1];
                        Vector2 p6_2 = ll_up_path_0[ll_up_path_0.Count - 1];
                        CreateUILableInputSizePCEndEndLU(p6_1, p6_2, ref list);

                        Vector2 p7_1 = l_right_0[0];
                        Vector2 p7_2 = l_right_0[l_right_0.Count - 1];
                        CreateUILableInputSizePCEndStartLU(p7_2, p7_1, ref list);

                        Vector2 p8_1 = l_right_0[l_right_0.Count - 1];
                        Vector2 p8_2 = ll_down_path_0[ll_down_path_0.Count - 1];
                        CreateUILableInputSizePCEndEndLU(p8_2, p8_1, ref list);
                    }
                    break;
                default:
                    break;
            }
        }



    }



    /// <summary>
    /// The edit callbacks look up the current selection when they fire, instead of capturing the
    /// icon. An edit made after the selection has moved away from a PC is ignored.
    /// </summary>
    private IconPC2D GetChooseIconPC2D() {
        if (this.drawController == null) {
            return null;
        }
        if (this.drawController.curent_choose == null) {
            return null;
        }
        return this.drawController.curent_choose as IconPC2D;
    }

    /// <summary>
    /// Applies the typed change to lens[0]. Example: the label showed 600 and 650 is entered, so
    /// x-oldx = 50 and lens[0] grows by 50. The End variant below subtracts instead.
    /// </summary>
    private void CreateUILableInputSizePCYZStart(Vector2 v1, Vector2 v2, ref List<UILableBase> la) {
        CreateUILableInputSize(v1, v2, (int x, int oldx) => {
            var item = this.GetChooseIconPC2D();
            if (item == null) {
                return;
            }
            int sss = x - oldx;
            item.SetLens(item.data.lens[0] + sss, 0, false, false);
            OnChangeDataPC(item);
        }, ref la);
    }
    private void CreateUILableInputSizePCYZEnd(Vector2 v1, Vector2 v2, ref List<UILableBase> la) {
        CreateUILableInputSize(v1, v2, (int x, int oldx) => {
            var item = this.GetChooseIconPC2D();
            if (item == null) {
                return;
            }
            int sss = x - oldx;
            item.SetLens(item.data.lens[0] - sss, 0, false, false);
            OnChangeDataPC(item);
        }, ref la);
    }
    /// <summary>
    /// Applies a width change according to b_lock_start_end. With 0, lens[0] drops by half the
    /// change (integer division, so 5 gives 2) and lens[1] grows by the full change. With 1 only
    /// lens[1] changes. With 2 lens[0] drops and lens[1] grows by the full change. Any other value
    /// changes nothing but still reports. lens[1] is always set last, and only that call passes
    /// true as the final argument.
    /// </summary>
    private void CreateUILableInputSizePCYZWidth1(Vector2 v1, Vector2 v2, ref List<UILableBase> la) {
        CreateUILableInputSize(v1, v2, (int x, int oldx) => {
            var item = this.GetChooseIconPC2D();
            if (item == null) {
                return;
            }
            int sss = x - oldx;
            if (item.b_lock_start_end == 0) {
                item.SetLens(item.data.lens[0] - sss / 2, 0, false, false);
                item.SetLens(item.data.lens[1] + sss, 1, false, true);
            } else if (item.b_lock_start_end == 1) {
                item.SetLens(item.data.lens[1] + sss, 1, false, true);
            } else if (item.b_lock_start_end == 2) {
                item.SetLens(item.data.lens[0] - sss, 0, false, false);
                item.SetLens(item.data.lens[1] + sss, 1, false, true);
            }
            OnChangeDataPC(item);
        }, ref la);
    }
    /// <summary>
    /// Same as Width1 with the roles of lock values 1 and 2 swapped; used for forward_type 2.
    /// </summary>
    private void CreateUILableInputSizePCYZWidth2(Vector2 v1, Vector2 v2, ref List<UILableBase> la) {
        CreateUILableInputSize(v1, v2, (int x, int oldx) => {
            var item = this.GetChooseIconPC2D();
            if (item == null) {
                return;
            }
            int sss = x - oldx;
            if (item.b_lock_start_end == 0) {
                item.SetLens(item.data.lens[0] - sss / 2, 0, false, false);
                item.SetLens(item.data.lens[1] + sss, 1, false, true);
            } else if (item.b_lock_start_end == 1) {
                item.SetLens(item.data.lens[0] - sss, 0, false, false);
                item.SetLens(item.data.lens[1] + sss, 1, false, true);
            } else if (item.b_lock_start_end == 2) {
                item.SetLens(item.data.lens[1] + sss, 1, false, true);
            }
            OnChangeDataPC(item);
        }, ref la);
    }


    /// <summary>
    /// The four L/U callbacks: StartStart subtracts the change from lens[0], StartEnd adds it,
    /// EndStart adds it to lens[1] and EndEnd subtracts it. All pass true as the final argument.
    /// </summary>
    private void CreateUILableInputSizePCStartStartLU(Vector2 v1, Vector2 v2, ref List<UILableBase> la) {
        CreateUILableInputSize(v1, v2, (int x, int oldx) => {
            var item = this.GetChooseIconPC2D();
            if (item == null) {
                return;
            }
            int sss = x - oldx;
            item.SetLens(item.data.lens[0] - sss, 0, false, true);
            OnChangeDataPC(item);
        }, ref la);
    }
    private void CreateUILableInputSizePCStartEndLU(Vector2 v1, Vector2 v2, ref List<UILableBase> la) {
        CreateUILableInputSize(v1, v2, (int x, int oldx) => {
            var item = this.GetChooseIconPC2D();
            if (item == null) {
                return;
            }
            int sss = x - oldx;
            item.SetLens(item.data.lens[0] + sss, 0, false, true);
            OnChangeDataPC(item);
        }, ref la);
    }
    private void CreateUILableInputSizePCEndStartLU(Vector2 v1, Vector2 v2, ref List<UILableBase> la) {
        CreateUILableInputSize(v1, v2, (int x, int oldx) => {
            var item = this.GetChooseIconPC2D();
            if (item == null) {
                return;
            }
            int sss = x - oldx;
            item.SetLens(item.data.lens[1] + sss, 1, false, true);
            OnChangeDataPC(item);
        }, ref la);
    }
    private void CreateUILableInputSizePCEndEndLU(Vector2 v1, Vector2 v2, ref List<UILableBase> la) {
        CreateUILableInputSize(v1, v2, (int x, int oldx) => {
            var item = this.GetChooseIconPC2D();
            if (item == null) {
                return;
            }
            int sss = x - oldx;
            item.SetLens(item.data.lens[1] - sss, 1, false, true);
            OnChangeDataPC(item);
        }, ref la);
    }

    /// <summary>
    /// Collects the up, down and centre paths of the icon's wall and its neighbours, each pointing
    /// the same way along the run. Nothing is added until every lookup has succeeded, so an early
    /// return leaves all three lists empty. Only the first connected wall at a junction is used.
    /// </summary>
    private void GetUpsDowns(IconPC2D dw, ref List<List<Vector2>> ps_ups, ref List<List<Vector2>> ps_downs, ref List<List<Vector2>> ps_centers) {
        if (dw == null || dw.cur_belong == null) {
            return;
        }
        LineOpen l_center = dw.cur_belong.l_center;
        if (l_center == null) {
            return;
        }
        LineOpen l_up = dw.cur_belong.GetShowLineUp();
        if (l_up == null) {
            return;
        }
        LineOpen l_down = dw.cur_belong.GetShowLineDown();
        if (l_down == null) {
            return;
        }

        List<Vector2> l_up_path_n = new List<Vector2>();
        List<Vector2> l_center_path_n = new List<Vector2>();
        List<Vector2> l_down_path_n = new List<Vector2>();
        l_up_path_n.AddRange(l_up.GetPaths());
        l_center_path_n.AddRange(l_center.GetPaths());
        l_down_path_n.AddRange(l_down.GetPaths());
        // L type: when b_s_to_e is set, the neighbour at the wall's end is used and the own up
        // path is reversed. Otherwise the neighbour at the start is used, up and down are swapped,
        // and the centre and new up paths are reversed.
        if (dw.type == DWGJType.e_win_pc_L) {
            Vector2 line_start = dw.cur_belong.data.line.start.ToVector2();
            Vector2 line_end = dw.cur_belong.data.line.end.ToVector2();

            List<WallInfo> ws = null;
            Vector2 current_wall_p = line_start;
            if (dw.data.b_s_to_e) {
                ws = dw.cur_belong.GetWallsConnectionEnd();
                current_wall_p = line_end;
                l_up_path_n.Reverse();
            } else {
                ws = dw.cur_belong.GetWallsConnectionStart();
                current_wall_p = line_start;
                List<Vector2> temp = l_up_path_n;
                l_up_path_n = l_down_path_n;
                l_down_path_n = temp;
                l_center_path_n.Reverse();
                l_up_path_n.Reverse();
            }
            if (ws == null || ws.Count == 0) {
                return;
            }
            WallInfo wi = ws[0];
            if (wi == null || wi.data == null || wi.data.line == null || wi.l_center == null) {
                return;
            }

            Vector2 wi_line_start = wi.data.line.start.ToVector2();
            Vector2 wi_line_end = wi.data.line.end.ToVector2();

            // The neighbour's end that lies nearer the junction decides its orientation. Example:
            // junction (0,0) and neighbour (0,0)-(0,3000) give 0 < 3000, so its up and down are
            // kept and up is reversed. The other case swaps its sides and reverses centre and the
            // new up.
            float distance1 = Vector2.Distance(current_wall_p, wi_line_start);
            float distance2 = Vector2.Distance(current_wall_p, wi_line_end);

            List<Vector2> wi_l_up_path_n = new List<Vector2>();
            List<Vector2> wi_l_center_path_n = new List<Vector2>();
            List<Vector2> wi_l_down_path_n = new List<Vector2>();
            if (distance1 < distance2) {
                wi_l_up_path_n.AddRange(wi.GetShowLineUp().GetPaths());
                wi_l_center_path_n.AddRange(wi.l_center.GetPaths());
                wi_l_down_path_n.AddRange(wi.GetShowLineDown().GetPaths());
                wi_l_up_path_n.Reverse();
            } else {
                wi_l_up_path_n.AddRange(wi.GetShowLineDown().GetPaths());
                wi_l_center_path_n.AddRange(wi.l_center.GetPaths());
                wi_l_down_path_n.AddRange(wi.GetShowLineUp().GetPaths());
                wi_l_center_path_n.Reverse();
                wi_l_up_path_n.Reverse();
            }

            // Order is own wall first, then the neighbour, matching how the L labels read index 0
            // and the last index.
            ps_ups.Add(l_up_path_n);
            ps_ups.Add(wi_l_up_path_n);
            ps_downs.Add(l_down_path_n);
            ps_downs.Add(wi_l_down_path_n);
            ps_centers.Add(l_center_path_n);
            ps_centers.Add(wi_l_center_path_n);
        }else if (dw.type == DWGJType.e_win_pc_U) {
            l_up_path_n.Reverse();

            List<Vector2> l_up_path_n1 = new List<Vector2>();
            List<Vector2> l_center_path_n1 = new List<Vector2>();
            List<Vector2> l_down_path_n1 = new List<Vector2>();

            List<Vector2> l_up_path_n2 = new List<Vector2>();
            List<Vector2> l_center_path_n2 = new List<Vector2>();
            List<Vector2> l_down_path_n2 = new List<Vector2>();

            Vector2 line_start = dw.cur_belong.data.line.start.ToVector2();
            Vector2 line_end = dw.cur_belong.data.line.end.ToVector2();

            List<WallInfo> ranger_start_walls = dw.cur_belong.GetWallsConnectionStart();
            Vector2 start_position = line_start;
            if (ranger_start_walls == null || ranger_start_walls.Count == 0) {
                return;
            }
            WallInfo ws_st = ranger_start_walls[0];
            if (ws_st == null || ws_st.data == null || ws_st.data.line == null || ws_st.l_center == null) {
                return;
            }
            Vector2 line_start2 = ws_st.data.line.start.ToVector2();
            Vector2 line_end2 = ws_st.data.line.end.ToVector2();

            float distance1_st = Vector2.Distance(start_position, line_start2);
            float distance2_st = Vector2.Distance(start_position, line_end2);
            if (distance1_st > distance2_st) {
                l_up_path_n1.AddRange(ws_st.GetShowLineUp().GetPaths());
                l_center_path_n1.AddRange(ws_st.l_center.GetPaths());
                l_down_path_n1.AddRange(ws_st.GetShowLineDown().GetPaths());
                l_up_path_n1.Reverse();
            } else {
                l_up_path_n1.AddRange(ws_st.GetShowLineDown().GetPaths());
                l_center_path_n1.AddRange(ws_st.l_center.GetPaths());
                l_down_path_n1.AddRange(ws_st.GetShowLineUp().GetPaths());
                l_center_path_n1.Reverse();
                l_up_path_n1.Reverse();
            }


            Vector2 end_position = line_end;
            List<WallInfo> ranger_end_walls = dw.cur_belong.GetWallsConnectionEnd();
            if (ranger_end_walls == null || ranger_end_walls.Count == 0) {
                return;
            }
            WallInfo ws_en = ranger_end_walls[0];
            if (ws_en == null || ws_en.data == null || ws_en.data.line == null || ws_en.l_center == null) {
                return;
            }
            Vector2 line_start3 = ws_en.data.line.start.ToVector2();
            Vector2 line_end3 = ws_en.data.line.end.ToVector2();

            float distance1_st_3 = Vector2.Distance(end_position, line_start3);
            float distance2_st_3 = Vector2.Distance(end_position, line_end3);
            if (distance1_st_3 < distance2_st_3) {
                l_up_path_n2.AddRange(ws_en.GetShowLineUp().GetPaths());
                l_center_path_n2.AddRange(ws_en.l_center.GetPaths());
                l_down_path_n2.AddRange(ws_en.GetShowLineDown().GetPaths());
                l_up_path_n2.Reverse();
            } else {
                l_up_path_n2.AddRange(ws_en.GetShowLineDown().GetPaths());
                l_center_path_n2.AddRange(ws_en.l_center.GetPaths());
                l_down_path_n2.AddRange(ws_en.GetShowLineUp().GetPaths());
                l_center_path_n2.Reverse();
                l_up_path_n2.Reverse();
            }

            // Order is start neighbour, own wall, end neighbour, giving three entries for the U
            // labels.
            ps_ups.Add(l_up_path_n1);
            ps_ups.Add(l_up_path_n);
            ps_ups.Add(l_up_path_n2);

            ps_downs.Add(l_down_path_n1);
            ps_downs.Add(l_down_path_n);
            ps_downs.Add(l_down_path_n2);

            ps_centers.Add(l_center_path_n1);
            ps_centers.Add(l_center_path_n);
            ps_centers.Add(l_center_path_n2);

        }
    }


    /// <summary>
    /// Note the label receives v2 as its start and v1 as its end, the reverse of the order callers
    /// pass them in. The edit callback receives the new and previous whole numbers.
    /// </summary>
    private void CreateUILableInputSize(Vector2 v1, Vector2 v2, Action<int, int> action, ref List<UILableBase> la) {
        UILableInputSize ss = this.GetUILableInputSize();
        ss.SetData(v2, v1);
        ss.transform.localScale = Vector3.one;
        ss.gameObject.SetActive(true);
        ss.OnChange = action;
        la.Add(ss);
    }

    /// <summary>
    /// Pushes the icon's apply data to the layer through ChangeDW, with its old and current walls,
    /// then raises OnActionChangeHouseData. Without layer info nothing happens and no event is
    /// raised.
    /// </summary>
    private void OnChangeDataPC(IconPC2D dw) {
        if (dw == null) {
            return;
        }
        if (this.drawController != null && this.drawController.doctrl != null
            && this.drawController.doctrl.GetLayerInfo() != null) {
            this.drawController.doctrl.GetLayerInfo().ChangeDW(dw.GetApplyData(), dw.old_belong, dw.cur_belong);
            OnChangeData();
        }
    }


    /// <summary>
    /// Keeps one caption per room in doctrl.rooms2D. Captions are dropped for rooms that are gone,
    /// or whose title equals no current room's title. Captions are created for new rooms, and every
    /// caption is repositioned and rescaled on each call. Caption text is set only on creation, so
    /// a renamed room that keeps its key keeps its old text.
    /// </summary>
    private void CheckRoomAreaTitleLabels() {
        if (this.drawController == null) {
            return;
        }
        List<RoomObj2D> draw_rooms = new List<RoomObj2D>();
        draw_rooms.AddRange(drawController.doctrl.rooms2D);
        List<RoomObj2D> remove_list = new List<RoomObj2D>();
        foreach (var item in labels_area_titles) {
            RoomObj2D w = item.Key;
            if (!draw_rooms.Contains(w)) {
                remove_list.Add(w);
                continue;
            }
            if (w != null && w.room != null && w.room.data != null && w.room.data.tilte != null) {
                if (!draw_rooms.Contains(w)) {
                    remove_list.Add(w);
                }
                else {
                    bool ss = false;
                    for (int i = 0; i < draw_rooms.Count; i++) {
                        RoomObj2D room = draw_rooms[i];
                        if (room != null && room.room != null && room.room.data != null && room.room.data.tilte != null)
                            if (room.room.data.tilte == w.room.data.tilte) {
                                ss = true;
                                break;
                            }
                    }
                    if (!ss) {
                        remove_list.Add(w);
                    }
                }
            }
        }
        // Removal happens after the enumeration for the same reason as in the wall check.
        for (int i = 0; i < remove_list.Count; i++) {
            List<Text> list = labels_area_titles[remove_list[i]];
            for (int j = 0; j < list.Count; j++) {
                if (list[j] != null) {
                    AddPool(list[j]);
                }
            }
            labels_area_titles.Remove(remove_list[i]);
        }

        for (int i = 0; i < draw_rooms.Count; i++) {
            RoomObj2D w = draw_rooms[i];
            if (w != null && w.room != null && !labels_area_titles.ContainsKey(w)) {
                List<Text> list = new List<Text>();
                Text ouit = GetUIText();
                // Area is divided by 1,000,000, and the value is truncated, not rounded, to two
                // decimals. Example: 12,345,678 gives 1234.5678, then 1234, then 12.34.
                ouit.text = w.room.GetRoomName() + "\n" + ((int)(w.room.area / 1000000f * 100) / 100f).ToString() + "㎡";
                // Turns literal backslash-n sequences in the room name into real line breaks.
                ouit.text = ouit.text.Replace("\\n", "\n");
                ouit.transform.localScale = Vector3.one;
                ouit.gameObject.SetActive(true);
                list.Add(ouit);
                labels_area_titles.Add(w, list);
            }
        }
        remove_list.Clear();

        foreach (var item in labels_area_titles) {
            for (int i = 0; i < item.Value.Count; i++) {
                Text ui = item.Value[i];
                if (ui == null) {
                    continue;
                }

                // Captions follow the room's label centre through the orthographic projection, and
                // their size follows the zoom like other labels.
                Vector2 vui = item.Key.room.lable_center;

                Vector2 sui = WorldToScreenPoint_Orthographic(vui);
                ui.GetComponent<RectTransform>().anchoredPosition = UILableBase.CoverScreenPos(sui);
                TakeUIItemScale(ui.transform);

            }
        }
    }
    /// <summary>
    /// Rubber-band sizes appear only while exactly one point has been placed. The second end is the
    /// snapped cursor position adsorption_mm. The list is emptied first on every call, so labels
    /// never pile up.
    /// </summary>
    private void CheckOnDrawLabels() {
        ClearOnDrawLabels();
        if (this.drawController == null) {
            return;
        }

        List<Vector2> points = this.drawController.temp_draw_points_mm;
        if (points == null) {
            return;
        }
        if (points.Count != 1) {
            return;
        }
        Vector2 p1 = points[0];
        Vector2 ada = this.drawController.adsorption_mm;
        switch (this.drawController.drawstate) {
            case Scene2DState.drawline_2d:
                AddOnDrawSize(p1, ada);
                break;
            // For box-like shapes the labels measure the left side and the top side of the box
            // spanned by the point and the cursor. Example: (0,0) and (3000,2000) give
            // (0,0)-(0,2000) and (0,2000)-(3000,2000).
            case Scene2DState.drawrect_2d:
            case Scene2DState.drawright_2d:
            case Scene2DState.drawleft_2d:
            case Scene2DState.drawcurve_2d:
            case Scene2DState.drawarc_2d:
                {
                    float minx = Mathf.Min(p1.x, ada.x);
                    float maxx = Mathf.Max(p1.x, ada.x);
                    float miny = Mathf.Min(p1.y, ada.y);
                    float maxy = Mathf.Max(p1.y, ada.y);

                    AddOnDrawSize(new Vector2(minx, miny), new Vector2(minx, maxy));
                    AddOnDrawSize(new Vector2(minx, maxy), new Vector2(maxx, maxy));
                }
                break;
            default:
                ClearOnDrawLabels();
                break;
        }
    }

    /// <summary>
    /// As in CreateUILableInputSize, the label is given p2 first and p1 second.
    /// </summary>
    private void AddOnDrawSize(Vector2 p1, Vector2 p2) {
        UILableWallTextSize ouit = GetUILableWallTextSize();
        ouit.SetData(p2, p1);
        ouit.transform.localScale = Vector3.one;
        ouit.gameObject.SetActive(true);
        this.labels_draw_size.Add(ouit);
    }


    /// <summary>
    /// Builds outline dimensions around the whole plan from axis-aligned edges. These come from
    /// walls with no side on a room's inner outline, and from every room's inner outline edges. The
    /// labels are built once and kept until b_label_out is cleared or Clear runs, so later plan
    /// edits do not refresh them.
    /// </summary>
    private void CheckOnOutSizeLabels() {
        if (this.drawController == null || !this.drawController.b_label_out) {
            ClearOnOutSizeLabels();
            return;
        }
        if (this.house_out_lines.Count != 0)
            return;

        LayerInfo layer_info = this.drawController.doctrl.GetLayerInfo();
        if (layer_info == null || layer_info.rooms == null || layer_info.walls == null || layer_info.walls.Count == 0) {
            return;
        }
        List<LineOpen> in_lines = new List<LineOpen>();
        for (int i = 0; i < layer_info.rooms.Count; i++) {
            RoomInfo room = layer_info.rooms[i];
            if (room != null) {
                in_lines.AddRange(room.pol_in);
            }
        }
        List<Vector2> out_line_points = new List<Vector2>();
        for (int i = 0; i < layer_info.walls.Count; i++) {
            WallInfo w = layer_info.walls[i];
            // A wall is skipped when either of its side lines belongs to a room's inner outline,
            // since those edges are added from the rooms below.
            if (w != null && !((in_lines.Contains(w.GetShowLineDown()) || in_lines.Contains(w.GetShowLineUp())))) {
                //获得非房间区域的墙体边线，然后与房间边线再次考虑。
                if (w.GetShowLineDown() != null) {
                    Vector2 start1 = w.GetShowLineDown().start;
                    Vector2 end1 = w.GetShowLineDown().end;
                    AddWallOutPoints(start1, end1, ref out_line_points);
                }

                if (w.GetShowLineUp() != null) {
                    Vector2 start1 = w.GetShowLineUp().start;
                    Vector2 end1 = w.GetShowLineUp().end;
                    AddWallOutPoints(start1, end1, ref out_line_points);
                }

            }
        }
        for (int i = 0; i < layer_info.rooms.Count; i++) {
            RoomInfo room = layer_info.rooms[i];
            if (room != null) {
                for (int j = 0; j < room.pol_in.Count; j++) {
                    if (room.pol_in[j] != null) {
                        Vector2 start = room.pol_in[j].start;
                        Vector2 end = room.pol_in[j].end;
                        AddWallOutPoints(start, end, ref out_line_points);
                    }
                }
            }
        }
        // The bounding box of all collected points, and its centre, split the points into the four
        // sides.
        float minx = GeometryHelper.GetMinX(out_line_points);
        float maxx = GeometryHelper.GetMaxX(out_line_points);

        float miny = GeometryHelper.GetMinY(out_line_points);
        float maxy = GeometryHelper.GetMaxY(out_line_points);
        Vector2 center = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);


        List<Vector2> lefts = new List<Vector2>();
        List<Vector2> rights = new List<Vector2>();
        List<Vector2> ups = new List<Vector2>();
        List<Vector2> downs = new List<Vector2>();



        // A point can fall in both a horizontal and a vertical group, so corners can be measured
        // on two sides.
        for (int i = 0; i < out_line_points.Count; i++) {
            Vector2 point = out_line_points[i];
            if (point.x <= center.x)
                lefts.Add(point);
        }
        for (int i = 0; i < out_line_points.Count; i++) {
            Vector2 point = out_line_points[i];
            if (point.x > center.x)
                rights.Add(point);
        }
        for (int i = 0; i < out_line_points.Count; i++) {
            Vector2 point = out_line_points[i];
            if (point.y <= center.y)
                downs.Add(point);
        }
        for (int i = 0; i < out_line_points.Count; i++) {
            Vector2 point = out_line_points[i];
            if (point.y > center.y)
                ups.Add(point);
        }
        // Each side is ordered along its edge (left and up ascending, right and down descending
        // after the Reverse calls). Then each point is moved onto the matching box edge, so every
        // label on a side lies on one straight line.
        lefts = lefts.OrderBy(v => v.y).ToList();
        rights = rights.OrderBy(v => v.y).ToList();
        ups = ups.OrderBy(v => v.x).ToList();
        downs = downs.OrderBy(v => v.x).ToList();
        rights.Reverse();
        downs.Reverse();
        for (int i = 0; i < lefts.Count; i++) {
            var v = lefts[i];
            v.x = minx;
            lefts[i] = v;
        }
        for (int i = 0; i < rights.Count; i++) {
            var v = rights[i];
            v.x = maxx;
            rights[i] = v;
        }
        for (int i = 0; i < ups.Count; i++) {
            var v = ups[i];
            v.y = maxy;
            ups[i] = v;
        }
        for (int i = 0; i < downs.Count; i++) {
            var v = downs[i];
            v.y = miny;
            downs[i] = v;
        }
        DrawWallOutPoint(lefts);
        DrawWallOutPoint(rights);
        DrawWallOutPoint(ups);
        DrawWallOutPoint(downs);
    }

    /// <summary>
    /// Draws a side's dimensions. Each gap between consecutive points gets a label at offset 800
    /// when it is over 100 long and does not nearly equal (within 10) the full length. When any of
    /// those exist, the full span moves out to 1600. Example: left points 0, 0, 3000, 3000, 5000
    /// give labels 3000 and 2000 at 800 and 5000 at 1600. With exactly two points only the full
    /// span is drawn, at 800.
    /// </summary>
    private void DrawWallOutPoint(List<Vector2> arr) {
        if (arr.Count >= 2) {

            Vector2 start = arr[0];
            Vector2 end = arr[arr.Count - 1];
            float dis1 = Vector2.Distance(start, end);
            int offset1 = 800;
            int offset2 = 800;




            bool b_jump = false;
            if (arr.Count != 2) {
                for (int i = 0; i < arr.Count - 1; i++) {
                    Vector2 p1 = arr[i];
                    Vector2 p2 = arr[i + 1];
                    float dis = Vector2.Distance(p1, p2);
                    if (Mathf.Abs(dis - dis1) < 10) {
                        continue;
                    }
                    if (dis <= 100) {
                        continue;
                    }
                    AddWallOutSize(p1, p2, offset1);
                    b_jump = true;
                }
            }
            if (b_jump) {
                offset1 = offset1 + offset2;
            }

            // A full span of 100 or less gets no label.
            if (dis1 > 100) {
                AddWallOutSize(start, end, offset1);
            }
        }
    }

    /// <summary>
    /// Keeps only edges that are horizontal or vertical after rounding to whole units, adding both
    /// endpoints. Example: (0,0)-(0,3000.4) is kept and a diagonal is dropped. Shared corners are
    /// added again for each edge; DrawWallOutPoint later skips the zero gaps.
    /// </summary>
    private void AddWallOutPoints(Vector2 start, Vector2 end, ref List<Vector2> points) {
        int sx = Mathf.RoundToInt(start.x);
        int sy = Mathf.RoundToInt(start.y);
        int ex = Mathf.RoundToInt(end.x);
        int ey = Mathf.RoundToInt(end.y);
        if (sx == ex || sy == ey) {
            points.Add(start);
            points.Add(end);
        }
    }
    /// <summary>
    /// The label gets p2 first, then p1, then the offset; the final false argument is passed as is.
    /// </summary>
    private void AddWallOutSize(Vector2 p1, Vector2 p2, int offset) {
        UILableWallTextSizeOut ouit = GetUILableWallTextOutSize();
        ouit.SetData(p2, p1, offset, false);
        ouit.transform.localScale = Vector3.one;
        ouit.gameObject.SetActive(true);
        this.house_out_lines.Add(ouit);
    }




    /// <summary>
    /// Shows distances from a selected DrawObj2DBoundDraw to the walls of its room in four
    /// directions. Labels are rebuilt only when the object's change flag is set, when none exist,
    /// or when a different object is selected. Otherwise the existing ones are kept and only
    /// repositioned.
    /// </summary>
    private void CheckLablesChooseModelDis() {
        if (drawController == null || drawController.doctrl == null || drawController.curent_choose == null
            || (drawController.curent_choose is DrawObj2DBoundDraw == false)) {
            ClearOnDrawLabelsChooseModelDis();
            return;
        }

        LayerInfo layer_info = drawController.doctrl.GetLayerInfo();
        DrawObj2DBoundDraw o = drawController.curent_choose as DrawObj2DBoundDraw;
        if (layer_info == null || o == null) {
            ClearOnDrawLabelsChooseModelDis();
            return;
        }


        if (!o.b_change && labels_choose_model_dis.Count != 0 && prve_bound == o) {
            return;
        }
        ClearOnDrawLabelsChooseModelDis();
        // The change flag is consumed here, so the next Check skips the rebuild unless something
        // sets it again.
        o.SetIsChange(false);
        prve_bound = o;

        // The plan vectors are lifted into the XZ plane with y 0, matching how the 3D labels later
        // project their points.
        Vector3 forward = new Vector3(o.forward2.x, 0, o.forward2.y);
        Vector3 right = new Vector3(o.right2.x, 0, o.right2.y);
        Vector3 c = new Vector3(o.c.x, 0, o.c.y);
        int width = UnityEngine.Mathf.RoundToInt(Vector2.Distance(o.leftcenter, o.rightcenter));
        int height = UnityEngine.Mathf.RoundToInt(Vector2.Distance(o.upcenter, o.downcenter));

        // The targets are the room's inner outline plus the polygons of the parent's zhuzis. For a
        // StraightPrism2D, the entry whose data is its own database is left out, so it is never
        // measured against itself.
        RoomInfo info = o.GetInRoomInfo(layer_info);
        if (info != null) {
            List<List<Vector2>> pol_in_vs = new List<List<Vector2>>();
            pol_in_vs.Add(info.pol_in_vs);
            if (info.parent != null && info.parent.zhuzis != null) {
                for (int i = 0; i < info.parent.zhuzis.Count; i++) {
                    if (info.parent.zhuzis[i] != null) {
                        if (o is StraightPrism2D) {
                            StraightPrism2D sg = o as StraightPrism2D;
                            if (sg != null && sg.database == info.parent.zhuzis[i].data) {
                                continue;
                            }
                        }
                        pol_in_vs.Add(info.parent.zhuzis[i].pol);
                    }
                }
            }
            // Height halves are used along ±forward and width halves along ±right, so each ray
            // starts from the middle of one side of the bound.
            AddChooseDis(o, c, forward, height * 0.5f, pol_in_vs);
            AddChooseDis(o, c, -forward, height * 0.5f, pol_in_vs);
            AddChooseDis(o, c, right, width * 0.5f, pol_in_vs);
            AddChooseDis(o, c, -right, width * 0.5f, pol_in_vs);



        }
        else {
            ClearOnDrawLabelsChooseModelDis();
        }
    }
    /// <summary>
    /// Casts a ray from the centre along dir, out to 100000, against every polygon edge, closing
    /// each polygon from its last point to its first. The chosen hit is the one nearest the side
    /// point c + dir*d. Example: c (0,0), dir (1,0), d 500, edges at x = ±2000: the hit is (2000,0)
    /// and the distance is 1500.
    /// </summary>
    private void AddChooseDis(DrawObj2DBoundDraw m, Vector3 c3, Vector3 dir3, float d, List<List<Vector2>> pol_in_vs) {
        if (pol_in_vs == null) {
            return;
        }
        Vector2 dir = new Vector2(dir3.x, dir3.z).normalized;
        Vector2 c = new Vector2(c3.x, c3.z);
        Vector2 dir2 = c + dir * 100000;
        float min_dis = float.MaxValue;

        Vector2? result = null;
        for (int i = 0; i < pol_in_vs.Count; i++) {
            for (int j = 0; j < pol_in_vs[i].Count; j++) {
                Vector2 p1 = pol_in_vs[i][j];
                Vector2 p2 = pol_in_vs[i][(j + 1) % pol_in_vs[i].Count];
                Vector2 rr = Vector2.zero;
                if (GeometryHelper.CheckSegmentIntersect(c, dir2, p1, p2, ref rr)) {


                    float dis3 = Vector2.Distance(c + dir * d, rr);
                    if (dis3 < min_dis) {
                        min_dis = dis3;
                        result = rr;
                    }
                }
            }
        }
        // With no hit there is no label, so an object with open space on one side shows fewer than
        // four.
        if (result != null) {
            Vector3 end = new Vector3(result.Value.x, c3.y, result.Value.y);
            AddChooseDis(m, c3 + dir3 * d, end, dir3, d);
        }
    }
    /// <summary>
    /// Skips a zero-length label where the side point already touches the hit (within 1). The label
    /// text is the rounded distance, and the edit action moves the object.
    /// </summary>
    private void AddChooseDis(DrawObj2DBoundDraw m,
        Vector3 p1, Vector3 p2, Vector3 forward, float dd) {
        if (GeometryHelper.CheckEqual(p1, p2, 1)) {
            return;
        }
        UILableInputSize3D ss = this.GetUILableInputSize3D();
        ss.SetData(p1, p2, Mathf.RoundToInt(Vector3.Distance(p1, p2)).ToString(), GetAction(m, forward, p2, dd), true);
        ss.gameObject.SetActive(true);
        this.labels_choose_model_dis.Add(ss);
    }

    /// <summary>
    /// An entered distance d places the centre at target - dir*(d + dd), so the side point ends up
    /// d from the hit. The result is scaled by 1/1000 before SetGroupPosition. Example: target
    /// (2000,0,0), dir (1,0,0), dd 500 and d 1000 give (0.5,0,0).
    /// </summary>
    private System.Action<int> GetAction(DrawObj2DBoundDraw m, Vector3 dir, Vector3 target, float dd) {
        return (d) => {
            if (m != null) {
                LayerInfo layer_info = drawController.doctrl.GetLayerInfo();
                RoomInfo itemold = m.GetInRoomInfo(layer_info);

                Vector3 oriparent = Vector3.zero;
                Vector3 np = (target - dir.normalized * (d + dd)) / 1000.0f + oriparent;
                m.SetGroupPosition(new Vector2(np.x, np.z));
                // For a StraightPrism2D, the room found before the move and the one found after
                // both get NotiInitTrue on yjx and tjx where present, then the house-data event
                // fires. Other objects raise only the model event.
                if (m is StraightPrism2D) {

                    RoomInfo itemnew = m.GetInRoomInfo(layer_info);

                    if (itemold != null) {
                        if (itemold.yjx != null) {
                            itemold.yjx.NotiInitTrue();
                        }
                        if (itemold.tjx != null) {
                            itemold.tjx.NotiInitTrue();
                        }
                    }
                    if (itemnew != null) {
                        if (itemnew.yjx != null) {
                            itemnew.yjx.NotiInitTrue();
                        }
                        if (itemnew.tjx != null) {
                            itemnew.tjx.NotiInitTrue();
                        }
                    }
                    OnChangeData();
                }
                else {
                    OnChangeModel();
                }
            }
        };
    }
}
