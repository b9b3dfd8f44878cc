/*
 * Keeps the 2D plan's dimension and room labels on screen and draws their guide lines. Check runs
 * only while drawController.b_active is set. It first refreshes room area titles, in-progress
 * drawing sizes and exterior sizes. CheckLines then walks every label collection, moves each label
 * to its screen position and rebuilds lable_lines, and Draw renders those lines with GL. Every
 * label comes from a per-type pool: a Get method reuses the oldest returned instance or
 * instantiates the prefab under lable_parent, and AddPool deactivates a label and returns it to
 * its pool. SetComponents and Init must both run before Check or Draw, since both use
 * drawController and the collections without null checks.
 */
using DrawObjs;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 管理2D界面中显示的标签
/// </summary>
public class SceneLabelsMng2D_ : SceneLabelsMngBase_
{
    //******【墙体尺寸输入框】
    [SerializeField]
    private UILableWallInputSize item_wall_size_input_prefab;

    /// <summary>
    /// Prefab for door/window size input labels, instantiated by GetUILableDWInputSize when its
    /// pool is empty; SetComponents can replace the serialized value.
    /// </summary>
    [SerializeField]
    private UILableDWInputSize item_dw_size_input_prefab;

    /// <summary>
    /// Prefab for room area titles, instantiated by GetUIText when texts_pool is empty.
    /// </summary>
    [SerializeField]
    private Text item_room_info_text_prefab;

    [SerializeField]
    private UILableWallTextSize item_wall_size_text_prefab;


    /// <summary>
    /// Prefab for exterior dimension labels, instantiated by GetUILableWallTextOutSize and filled
    /// in by CheckOnOutSizeLabels.
    /// </summary>
    [SerializeField]
    private UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab;

    [SerializeField]
    private UILableWallPointInputSize D_2D_item_wall_point_size_input_prefab;


    [SerializeField]
    private UILableInputSize item_size_input_prefab;
   

    /// <summary>
    /// Parent transform for every label instantiated from a prefab; only SetComponents sets it, so
    /// it is null until that call.
    /// </summary>
    private Transform lable_parent;

    /// <summary>
    /// Supplies the active flag, the draw state, the temporary points and the document. Draw and
    /// Check read it without a null check, so SetComponents must run before either.
    /// </summary>
    private SceneController2D_ drawController;

    /// <summary>
    /// Subscribers are run through OnChangeData, and OnDestroy sets the delegate to null.
    /// </summary>
    public Action OnActionChangeHouseData;


    /// <summary>
    /// 2D标签池
    /// </summary>
    private List<UILableWallInputSize> input_wall_lables_pool { get; set; }
    /// <summary>
    /// Each pool holds deactivated instances of one label type. AddPool appends at the end and the
    /// matching Get method takes from index 0, so instances are reused in the order they were
    /// returned.
    /// </summary>
    private List<UILableWallPointInputSize> input_wall_point_lables_pool { get; set; }
    private List<UILableDWInputSize> input_dw_lables_pool { get; set; }
    private List<UILableInputSize> input_lables_pool { get; set; }
    private List<UILableWallTextSize> text_lables_pool { get; set; }
    private List<UILableWallTextSizeOut> text_out_lables_pool { get; set; }
    private List<Text> texts_pool { get; set; }

    /// <summary>
    /// 墙体尺寸标签
    /// </summary>
    public Dictionary<WallLine2D, List<UILableBase>> labels_choose_walls { get; private set; }

    /// <summary>
    /// 墙转交处理
    /// </summary>
    public Dictionary<WallSegmentPoint2D, List<UILableBase>> labels_choose_wallpoints { get; private set; }

    /// <summary>
    /// 门窗尺寸标签
    /// </summary>
    public Dictionary<IconDW2D, List<UILableBase>> labels_choose_dws { get; private set; }

    /// <summary>
    /// 结构柱标签
    /// </summary>
    public Dictionary<IconPC2D, List<UILableBase>> labels_choose_pcs { get; private set; }


    /// <summary>
    /// 外部尺寸标签
    /// </summary>
    public List<UILableBase> house_out_lines { get; private set; }

    /// <summary>
    /// 房间面积标签
    /// </summary>
    public Dictionary<RoomObj2D, List<Text>> labels_area_titles { get; private set; }

    /// <summary>
    /// 绘制线以及矩形的标签（绘制过程临时标签）
    /// </summary>
    public List<UILableBase> labels_draw_size { get; private set; }

    /// <summary>
    /// 引导线
    /// </summary>
    public List<List<Vector2>> lable_lines { get; private set; }


    /// <summary>
    /// Overwrites the camera, the parent and every prefab, including values set in the inspector.
    /// The prefabs are only read when a pool is empty.
    /// </summary>
    public void SetComponents(Camera cam, Transform lable_parent, SceneController2D_ drawController,
        UILableWallInputSize item_wall_size_input_prefab, UILableDWInputSize item_dw_size_input_prefab,
        Text item_room_info_text_prefab, UILableWallTextSize item_wall_size_text_prefab,UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab, UILableWallPointInputSize D_2D_item_wall_point_size_input_prefab, UILableInputSize item_size_input_prefab)
    {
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
    }

    /// <summary>
    /// Creates every collection. Clear, Check and the pools all assume these are non-null, so
    /// nothing else here may run before it.
    /// </summary>
    protected override void Init()
    {
        labels_choose_walls = new Dictionary<WallLine2D, List<UILableBase>>();
        labels_choose_wallpoints = new Dictionary<WallSegmentPoint2D, List<UILableBase>>();
        labels_choose_dws = new Dictionary<IconDW2D, List<UILableBase>>();
        labels_area_titles = new Dictionary<RoomObj2D, List<Text>>();
        labels_draw_size = new List<UILableBase>();
        lable_lines = new List<List<Vector2>>();
        house_out_lines = new List<UILableBase>();
        labels_choose_pcs = new Dictionary<IconPC2D, List<UILableBase>>();
        input_wall_lables_pool = new List<UILableWallInputSize>();
        input_wall_point_lables_pool = new List<UILableWallPointInputSize>();
        input_dw_lables_pool = new List<UILableDWInputSize>();
        text_lables_pool = new List<UILableWallTextSize>();
        texts_pool = new List<Text>();
        text_out_lables_pool = new List<UILableWallTextSizeOut>();
        input_lables_pool = new List<UILableInputSize>();
    }

    private void OnDestroy()
    {
        // Drops all subscribers so the destroyed component no longer references them.
        OnActionChangeHouseData = null;
    }


    public override void Draw()
    {
        // Nothing is drawn while the controller is inactive; the lines drawn are the ones computed
        // by the last Check.
        if (!drawController.b_active)
        {
            return;
        }

        DrawLableLines();
    }

    public override void Check()
    {
        if (!drawController.b_active)
        {
            return;
        }

        // Order matters: the first three steps create or reuse labels, then CheckLines positions
        // every label and rebuilds lable_lines from them, so the lines match this pass.
        CheckRoomAreaTitleLabels();
        CheckOnDrawLabels();
        CheckOnOutSizeLabels();
        CheckLines();
    }

    #region 清理 标签

    /// <summary>
    /// 清理所有标签
    /// </summary>
    public override void Clear()
    {
        // Each helper returns non-null labels to their pool, which deactivates them, before
        // emptying its collection; guide lines hold no UI and are simply dropped.
        ClearWallLabels();
        ClearWallPointLabels();
        ClearDWLabels();
        ClearRoomAreaTitleLabels();
        ClearOnDrawLabels();
        ClearOnOutSizeLabels();
        ClearLines();
        ClearPCLabels();
    }

    /// <summary>
    /// 清理线体
    /// </summary>
    private void ClearLines()
    {
        lable_lines.Clear();
    }


    /// <summary>
    /// 清理墙体标签
    /// </summary>
    private void ClearWallLabels()
    {
        // Labels are pooled before the dictionary is cleared; clearing first would leave these
        // instances active and outside every pool.
        foreach (var item in labels_choose_walls)
        {
            List<UILableBase> labels = item.Value;
            for (int j = 0; j < labels.Count; j++)
            {
                if (labels[j] != null)
                {
                    AddPool(labels[j]);
                }
            }
        }
        labels_choose_walls.Clear();
    }

    /// <summary>
    /// 清理墙体转交处理
    /// </summary>
    private void ClearWallPointLabels()
    {
        foreach (var item in labels_choose_wallpoints)
        {
            List<UILableBase> labels = item.Value;
            for (int j = 0; j < labels.Count; j++)
            {
                if (labels[j] != null)
                {
                    AddPool(labels[j]);
                }
            }
        }
        labels_choose_wallpoints.Clear();
    }

    /// <summary>
    /// 清理门窗标签
    /// </summary>
    private void ClearDWLabels()
    {
        foreach (var item in labels_choose_dws)
        {
            List<UILableBase> labels = item.Value;
            for (int j = 0; j < labels.Count; j++)
            {
                if (labels[j] != null)
                {
                    AddPool(labels[j]);
                }
            }
        }
        labels_choose_dws.Clear();
    }
    /// <summary>
    /// 清理PC标签
    /// </summary>
    private void ClearPCLabels()
    {
        foreach (var item in labels_choose_pcs)
        {
            List<UILableBase> labels = item.Value;
            for (int j = 0; j < labels.Count; j++)
            {
                if (labels[j] != null)
                {
                    AddPool(labels[j]);
                }
            }
        }
        labels_choose_pcs.Clear();
    }

    /// <summary>
    /// 清理房间标题标签
    /// </summary>
    private void ClearRoomAreaTitleLabels()
    {
        // Room titles are Text, so AddPool routes them to texts_pool through its last branch.
        foreach (var item in labels_area_titles)
        {
            List<Text> labels = item.Value;
            for (int j = 0; j < labels.Count; j++)
            {
                if (labels[j] != null)
                {
                    AddPool(labels[j]);
                }
            }
        }
        labels_area_titles.Clear();
    }

    /// <summary>
    /// 清理绘制中的标签
    /// </summary>
    private void ClearOnDrawLabels()
    {
        // Called at the start of every CheckOnDrawLabels, so in-progress labels last for a single
        // Check.
        for (int i = 0; i < labels_draw_size.Count; i++)
        {
            UILableBase item = labels_draw_size[i];
            if(item!=null)
            {
                AddPool(item);
            }
        }
        labels_draw_size.Clear();
    }


    /// <summary>
    /// 清理户外尺寸
    /// </summary>
    private void ClearOnOutSizeLabels()
    {
        // Emptying house_out_lines is what lets CheckOnOutSizeLabels rebuild the exterior sizes,
        // because it skips all work while the list is non-empty.
        for (int i = 0; i < house_out_lines.Count; i++)
        {
            UILableBase item = house_out_lines[i];
            if (item != null)
            {
              AddPool(item);
            }
        }
        house_out_lines.Clear();
    }

    #endregion


    #region  标签池
    /// <summary>
    /// 加入池子
    /// </summary>
    private void AddPool(System.Object obj)
    {
        // Null is ignored; an object that matches none of the types below is also ignored and
        // stays active.
        if(obj==null)
        {
            return;
        }
        // Branches are tested in order and the first match wins, so an object matching several
        // checks goes only to the earliest pool.
        if(obj is UILableWallInputSize)
        {
            var item = obj as UILableWallInputSize;
            item.gameObject.SetActive(false);
            input_wall_lables_pool.Add(item);
        }
        else if (obj is UILableWallPointInputSize)
        {
            var item = obj as UILableWallPointInputSize;
            item.gameObject.SetActive(false);
            input_wall_point_lables_pool.Add(item);
        }
        else if (obj is UILableDWInputSize)
        {
            var item = obj as UILableDWInputSize;
            item.gameObject.SetActive(false);
            input_dw_lables_pool.Add(item);
        }
        else if (obj is UILableInputSize)
        {
            var item = obj as UILableInputSize;
            item.gameObject.SetActive(false);
            input_lables_pool.Add(item);
        }
        else if (obj is UILableWallTextSize)
        {
            var item = obj as UILableWallTextSize;
            item.gameObject.SetActive(false);
            text_lables_pool.Add(item);
        }
        else if (obj is UILableWallTextSizeOut)
        {
            var item = obj as UILableWallTextSizeOut;
            item.gameObject.SetActive(false);
            text_out_lables_pool.Add(item);
        }
        else if (obj is Text)
        {
            var item = obj as Text;
            item.gameObject.SetActive(false);
            texts_pool.Add(item);
        }
    }


    private UILableWallInputSize GetUILableWallInputSize()
    {
        // A pooled instance comes back still inactive and holding its old data; callers set new
        // data and call SetActive(true).
        if(input_wall_lables_pool.Count==0)
        {
            return Instantiate(item_wall_size_input_prefab, lable_parent);
        }
        else
        {
            UILableWallInputSize item= input_wall_lables_pool[0];
            input_wall_lables_pool.RemoveAt(0);
            return item;
        }
    }
    private UILableWallPointInputSize GetUILableWallPointInputSize()
    {
        if (input_wall_point_lables_pool.Count == 0)
        {
            return Instantiate(D_2D_item_wall_point_size_input_prefab, lable_parent);
        }
        else
        {
            UILableWallPointInputSize item = input_wall_point_lables_pool[0];
            input_wall_point_lables_pool.RemoveAt(0);
            return item;
        }
    }


    private UILableDWInputSize GetUILableDWInputSize()
    {
        if (input_dw_lables_pool.Count == 0)
        {
            return Instantiate(item_dw_size_input_prefab, lable_parent);
        }
        else
        {
            UILableDWInputSize item = input_dw_lables_pool[0];
            input_dw_lables_pool.RemoveAt(0);
            return item;
        }
    }
    private UILableInputSize GetUILableInputSize()
    {
        if (input_lables_pool.Count == 0)
        {
            return Instantiate(item_size_input_prefab, lable_parent);
        }
        else
        {
            UILableInputSize item = input_lables_pool[0];
            input_lables_pool.RemoveAt(0);
            return item;
        }
    }

    private UILableWallTextSize GetUILableWallTextSize()
    {
        if (text_lables_pool.Count == 0)
        {
            return Instantiate(item_wall_size_text_prefab, lable_parent);
        }
        else
        {
            UILableWallTextSize item = text_lables_pool[0];
            text_lables_pool.RemoveAt(0);
            return item;
        }
    }

    private UILableWallTextSizeOut GetUILableWallTextOutSize()
    {
        if (text_out_lables_pool.Count == 0)
        {
            return Instantiate(D_2D_item_wall_size_out_text_prefab, lable_parent);
        }
        else
        {
            UILableWallTextSizeOut item = text_out_lables_pool[0];
            text_out_lables_pool.RemoveAt(0);
            return item;
        }
    }


    /// <summary>
    /// A fresh instance keeps the prefab's active state and scale until the caller sets them.
    /// </summary>
    private Text GetUIText()
    {
        if (texts_pool.Count == 0)
        {
            return Instantiate(item_room_info_text_prefab, lable_parent);
        }
        else
        {
            Text item = texts_pool[0];
            texts_pool.RemoveAt(0);
            return item;
        }
    }
    #endregion



    /// <summary>
    /// 更新户型数据
    /// </summary>
    private void OnChangeData()
    {
        // Invokes all subscribers; with none attached, nothing happens.
        if (OnActionChangeHouseData != null)
        {
            OnActionChangeHouseData();
        }
    }
    #region 线体
    /// <summary>
    /// 加入标签线体
    /// </summary>
    /// <param name="ui"></param>
    private void AddSingeLines(UILableBase ui)
    {
        // Null labels are skipped; CheckLines filters them as well.
        if (ui == null)
        {
            return;
        }

        Vector2 start = ui.start;
        Vector2 end = ui.end;

        // Unit direction of the measured segment. If start equals end, Normalize leaves a zero
        // vector, every offset below becomes zero, and all segments shrink to points at start and
        // end.
        Vector2 dir = end - start;
        dir.Normalize();

        // off is perpendicular to the segment. The dimension line is pushed along it by offset_mm
        // here and by a further 100 below.
        Vector2 off = GeometryHelper.Rotate(dir, -90);
        off.Normalize();
        Vector2 s = start + off * ui.offset_mm;
        Vector2 e = end + off * ui.offset_mm;
        Vector2 ss = s;
        Vector2 ee = e;

        // ss and ee are shifted copies of start and end, so n1 equals dir and off1 equals off;
        // off2 and off3 are n1 turned by +45 and -45 for the arrow strokes.
        Vector2 n1 = ee - ss;
        n1.Normalize();
        Vector2 off1 = GeometryHelper.Rotate(n1, -90);
        Vector2 off2 = GeometryHelper.Rotate(n1, 45);
        Vector2 off3 = GeometryHelper.Rotate(n1, -45);
        off1.Normalize();
        off2.Normalize();
        off3.Normalize();

        // Example: start (0,0), end (1000,0), offset_mm 200. pp and qq lie 300 from the segment
        // along off, and the label centre is their midpoint, 300 away from (500,0).
        Vector2 pp = ss + off1 * 100;
        Vector2 qq = ee + off1 * 100;
        Vector2 mmm = (pp + qq) * 0.5f;//标签中心
        // The label's screen position and scale are refreshed on every Check, not only when the
        // label is created.
        ui.SetScreenPos(WorldToScreenPoint_Orthographic(mmm));
        TakeUIItemScale(ui.transform);

        // Each label gets seven two-point segments: the dimension line, a 100-long tick centred on
        // each end, and at each end two 50-long strokes angled 45 degrees inward toward the other
        // end.
        var line1 = new List<Vector2>();
        line1.Add(pp);
        line1.Add(qq);
        lable_lines.Add(line1);

        var line2 = new List<Vector2>();
        line2.Add(pp + off1 * 100 * 0.5f);
        line2.Add(pp - off1 * 100 * 0.5f);
        lable_lines.Add(line2);

        var line3 = new List<Vector2>();
        line3.Add(qq + off1 * 100 * 0.5f);
        line3.Add(qq - off1 * 100 * 0.5f);
        lable_lines.Add(line3);

        var line4 = new List<Vector2>();
        line4.Add(pp);
        line4.Add(pp + off3 * 100 * 0.5f);
        lable_lines.Add(line4);

        var line5 = new List<Vector2>();
        line5.Add(pp);
        line5.Add(pp + off2 * 100 * 0.5f);
        lable_lines.Add(line5);

        var line6 = new List<Vector2>();
        line6.Add(qq);
        line6.Add(qq - off2 * 100 * 0.5f);
        lable_lines.Add(line6);

        var line7 = new List<Vector2>();
        line7.Add(qq);
        line7.Add(qq - off3 * 100 * 0.5f);
        lable_lines.Add(line7);
    }

    /// <summary>
    /// 处理字和尺寸线
    /// </summary>
    /// <param name="tui"></param>
    private void TakeUIItemScale(Transform tui)
    {
        // Returns without changing the scale when there is no transform or no camera.
        if (tui == null)
        {
            return;
        }
        if (camera23D == null)
        {
            return;
        }
        // Labels shrink as the orthographic camera zooms out and never exceed unit scale:
        // orthographicSize 4.6 gives 0.5, while 2 gives 1.15, which is clamped to 1.
        float scale1 = 2.3f / camera23D.orthographicSize;
        if (scale1 > 1)
        {
            scale1 = 1;
        }
        tui.localScale = Vector3.one * scale1;
    }

    /// <summary>
    /// 线管理
    /// </summary> 
    private void CheckLines()
    {
        // lable_lines is rebuilt from scratch on each Check, so lines for removed labels
        // disappear; room area titles get no lines.
        lable_lines.Clear();
        foreach (var item in labels_choose_walls)
        {
            List<UILableBase> labels = item.Value;
            for (int j = 0; j < labels.Count; j++)
            {
                UILableBase ui = labels[j];
                if (ui == null)
                {
                    continue;
                }
                AddSingeLines(ui);
            }
        }
        foreach (var item in labels_choose_wallpoints)
        {
            List<UILableBase> labels = item.Value;
            for (int j = 0; j < labels.Count; j++)
            {
                UILableBase ui = labels[j];
                if (ui == null)
                {
                    continue;
                }
                AddSingeLines(ui);
            }
        }
        foreach (var item in labels_choose_dws)
        {
            List<UILableBase> labels = item.Value;
            for (int j = 0; j < labels.Count; j++)
            {
                UILableBase ui = labels[j];
                if (ui == null)
                {
                    continue;
                }
                AddSingeLines(ui);
            }
        }
        foreach (var item in labels_choose_pcs)
        {
            List<UILableBase> labels = item.Value;
            for (var i = 0; i < labels.Count; i++)
            {
                var item2 = labels[i];
                if (item2 == null) continue;
                AddSingeLines(item2);
            }
        }
        for (int i = 0; i < labels_draw_size.Count; i++)
        {
            UILableBase item = labels_draw_size[i];
            if(item==null)
            {
                continue;
            }
            AddSingeLines(item);
        }
        for (int i = 0; i < house_out_lines.Count; i++)
        {
            UILableBase item = house_out_lines[i];
            if (item == null)
            {
                continue;
            }
            AddSingeLines(item);
        }
    }


    /// <summary>
    /// 绘制线体
    /// </summary>
    private void DrawLableLines()
    {
        // Immediate-mode GL: the first pass of mat is bound, all segments go inside one GL.LINES
        // Begin/End pair, and the matrix stack is restored afterwards.
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        // Every label line uses the same colour, skin entry 3.
        GL.Color(SkinManage.Instance.GetSkinColor(3).Value);
        for (int i = 0; i < lable_lines.Count; i++)
        {
            DrawLine_Add_Orthographic(lable_lines[i], false, 11000);
        }
        GL.End();
        GL.PopMatrix();
    }
    #endregion



    #region 标签创建
    private bool CheckFillScrren()
    {
        // True only while the controller is in one of the two fill-screen states; false when there
        // is no controller.
        if (drawController == null)
        {
            return false;
        }
        if (drawController.drawstate == Scene2DState.fill_screen || drawController.drawstate == Scene2DState.fill_screen_ui)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检查房间标题标签
    /// </summary>
    private void CheckRoomAreaTitleLabels()
    {
        if (drawController == null)
        {
            return;
        }
        //移除
        var rooms = new List<RoomObj2D>();
        rooms.AddRange(drawController.doctrl.rooms2D);
        var removeRooms = new List<RoomObj2D>();
        //有脏数据
        foreach (var item in labels_area_titles)
        {
            RoomObj2D room2d = item.Key;
            // A key that is no longer one of the controller's rooms is marked for removal.
            if (!rooms.Contains(room2d))
            {
                removeRooms.Add(room2d);
                continue;
            }
            if (room2d != null)
            {
                if (room2d.room != null)
                {
                    if (room2d.room.data != null)
                    {

                        if (room2d.room.data.tilte != null)
                        {
                            if (!rooms.Contains(room2d))
                            {
                                removeRooms.Add(room2d);
                            }
                            else
                            {
                                bool bHas = false;
                                for (int i = 0; i < rooms.Count; i++)
                                {
                                    RoomObj2D rr = rooms[i];
                                    if (rr != null)
                                    {
                                        if (rr.room != null)
                                        {
                                            if (rr.room.data != null)
                                            {

                                                if (rr.room.data.tilte != null)
                                                {
                                                    if (rr.room.data.tilte == room2d.room.data.tilte)
                                                    {
                                                        bHas = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (!bHas)
                                {
                                    removeRooms.Add(room2d);
                                }
                            }
                        }

                    }
                }
            }
        }

        // Removed entries return their Text objects to texts_pool before the key is dropped.
        for (int i = 0; i < removeRooms.Count; i++)
        {
            List<Text> ts = labels_area_titles[removeRooms[i]];
            for (int j = 0; j < ts.Count; j++)
            {
                if (ts[j] != null)
                {
                    AddPool(ts[j]);
                }
            }
            labels_area_titles.Remove(removeRooms[i]);
        }

        //创建标签
        for (int i = 0; i < rooms.Count; i++)
        {
            RoomObj2D room2d = rooms[i];
            if (room2d == null)
            {
                continue;
            }
            if (room2d.room == null)
            {
                continue;
            }
            // A label is created only for a room that has none. Text is set only here, so an
            // existing entry keeps the name and area it was created with until its room leaves the
            // list.
            if (!labels_area_titles.ContainsKey(room2d))
            {
                List<Text> texts = new List<Text>();
                Text t = GetUIText();
                // area is divided by 1,000,000 and truncated, not rounded, to two decimals:
                // 12345678 becomes 12.345678, then (int)1234.5678 = 1234, then 12.34, giving
                // "12.34㎡".
                t.text = room2d.room.GetRoomName() + "\n" + ((int)(room2d.room.area / 1000000f * 100) / 100f) + "㎡";
                // Turns a literal backslash-n sequence in the room name into a real line break.
                t.text = t.text.Replace("\\n", "\n");
                t.transform.localScale = Vector3.one;
                t.gameObject.SetActive(true);

                texts.Add(t);
                labels_area_titles.Add(room2d, texts);

            }
        }

        //设置指定位置
        removeRooms.Clear();
        // Every title is repositioned on each Check from its room's lable_center, so titles follow
        // pan and zoom.
        foreach (var item in labels_area_titles)
        {
            for (int j = 0; j < item.Value.Count; j++)
            {
                Text t = item.Value[j];
                if (t == null)
                {
                    continue;
                }
                Vector2 v_mm = item.Key.room.lable_center;
                Vector2 pos_screen = WorldToScreenPoint_Orthographic(v_mm);
                t.GetComponent<RectTransform>().anchoredPosition = UILableBase.CoverScreenPos(pos_screen);
                TakeUIItemScale(t.transform);
            }
        }
    }

    /// <summary>
    /// 检查绘制标签（绘制墙、矩形、)
    /// </summary>
    private void CheckOnDrawLabels()
    {
        // In-progress labels are always discarded first and then rebuilt, so they never outlive
        // the current Check.
        ClearOnDrawLabels();

        if (drawController == null)
        {
            return;
        }

        List<Vector2> pnts = drawController.temp_draw_points_mm;
        if (pnts == null)
        {
            return;
        }
        // Labels appear only while exactly one point has been placed; they measure from that point
        // to adsorption_mm.
        if (pnts.Count != 1)
        {
            return;
        }

        Vector2 p1 = pnts[0];
        Vector2 p2 = drawController.adsorption_mm;

        switch (drawController.drawstate)
        {
            case Scene2DState.drawline_2d:
                AddOnDrawSize(p1, p2);
                break;
            case Scene2DState.drawwall_2d_recta:
            case Scene2DState.drawroof_2d_recta:
            case Scene2DState.draw_backfloor_2d_recta:
            case Scene2DState.drawfloor_2d_recta:
            case Scene2DState.draw_ceil_2d_recta:
                // The two points are sorted into min/max corners, so the labels do not depend on
                // drag direction. Example: p1 (3000,1000) and p2 (1000,5000) give pp1 (1000,1000),
                // pp2 (1000,5000) and pp3 (3000,5000), which label a left edge of 4000 and a top
                // edge of 2000.
                float minX = Mathf.Min(p1.x, p2.x);
                float maxX = Mathf.Max(p1.x, p2.x);
                float minY = Mathf.Min(p1.y, p2.y);
                float maxY = Mathf.Max(p1.y, p2.y);

                Vector2 pp1 = new Vector2(minX, minY);
                Vector2 pp2 = new Vector2(minX, maxY);
                Vector2 pp3 = new Vector2(maxX, maxY);


                AddOnDrawSize(pp1, pp2);
                AddOnDrawSize(pp2, pp3);

                break;
            default:
                // Other states show no label; the list is already empty from the clear at the top.
                ClearOnDrawLabels();
                break;
        }
    }

    /// <summary>
    /// 添加绘制尺寸
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    private void AddOnDrawSize(Vector2 p1, Vector2 p2)
    {
        // The label is added to labels_draw_size, which CheckLines, run later in the same Check,
        // uses to place it and draw its guide lines.
        UILableWallTextSize v = GetUILableWallTextSize();
        v.SetData(p2, p1);
        v.transform.localScale = Vector3.one;
        v.gameObject.SetActive(true);

        labels_draw_size.Add(v);
    }




    /// <summary>
    /// 检查外部尺寸标签
    /// </summary>
    private void CheckOnOutSizeLabels()
    {
        // With no controller, or with b_label_out off, all exterior labels are removed.
        if (drawController == null || !drawController.b_label_out)
        {
            ClearOnOutSizeLabels();
            return;
        }
        // Exterior labels are built once and then kept. They are rebuilt only after
        // house_out_lines is emptied, for example by Clear or by turning b_label_out off.
        if (house_out_lines.Count != 0)
        {
            return;
        }

        LayerInfo layer = drawController.doctrl.GetLayerInfo();

        if (layer == null)
        {
            return;
        }
        // With no rooms list or no walls nothing is built, and because house_out_lines stays empty
        // the attempt repeats on the next Check.
        if (layer.rooms == null || layer.walls == null || layer.walls.Count == 0)
        {
            return;
        }
        List<LineOpen> allRoomLines = new List<LineOpen>();
        for (int i = 0; i < layer.rooms.Count; i++)
        {
            RoomInfo r = layer.rooms[i];
            if (r == null)
            {
                continue;
            }

            // Collects the inner outline segments of all rooms, used below to skip walls whose
            // shown line is already part of a room outline.
            allRoomLines.AddRange(r.pol_in);
        }

        List<Vector2> wallOutPoints = new List<Vector2>();
        for (int i = 0; i < layer.walls.Count; i++)
        {
            WallInfo w = layer.walls[i];
            if (w == null)
            {
                continue;
            }
            // A wall is skipped entirely if either of its shown lines is in a room outline; any
            // other wall adds the endpoints of both shown lines when they are axis-aligned.
            if (allRoomLines.Contains(w.GetShowLineDown()))
            {
                continue;
            }
            if (allRoomLines.Contains(w.GetShowLineUp()))
            {
                continue;
            }

            if (w.GetShowLineDown() != null)
            {
                Vector2 line1P1 = w.GetShowLineDown().start;
                Vector2 line1P2 = w.GetShowLineDown().end;
                AddWallOutPoints(line1P1, line1P2, ref wallOutPoints);
            }
            if (w.GetShowLineUp() != null)
            {
                Vector2 line2P1 = w.GetShowLineUp().start;
                Vector2 line2P2 = w.GetShowLineUp().end;
                AddWallOutPoints(line2P1, line2P2, ref wallOutPoints);
            }
        }
        // Room outline segments are added too, so the point set covers the room interiors as well
        // as the remaining walls.
        for (int i = 0; i < layer.rooms.Count; i++)
        {
            RoomInfo r = layer.rooms[i];
            if (r == null)
            {
                continue;
            }
            for (int j = 0; j < r.pol_in.Count; j++)
            {
                if (r.pol_in[j] == null)
                {
                    continue;
                }
                Vector2 line2P1 = r.pol_in[j].start;
                Vector2 line2P2 = r.pol_in[j].end;
                AddWallOutPoints(line2P1, line2P2, ref wallOutPoints);
            }
        }
        // Bounding box of all collected points; its centre splits the points into sides.
        float minX = GeometryHelper.GetMinX(wallOutPoints);
        float maxX = GeometryHelper.GetMaxX(wallOutPoints);
        float minY = GeometryHelper.GetMinY(wallOutPoints);
        float maxY = GeometryHelper.GetMaxY(wallOutPoints);

        Vector2 center = new Vector2((minX + maxX) * 0.5f, (minY + maxY) * 0.5f);

        List<Vector2> p1 = new List<Vector2>();
        List<Vector2> p3 = new List<Vector2>();

        // Each point goes to left (x ≤ centre) or right, and separately to bottom (y ≤ centre) or
        // top, so every point appears on two sides.
        for (int i = 0; i < wallOutPoints.Count; i++)
        {
            Vector2 item = wallOutPoints[i];
            if (item.x <= center.x)
            {
                p1.Add(item);
            }
        }

        for (int i = 0; i < wallOutPoints.Count; i++)
        {
            Vector2 item = wallOutPoints[i];
            if (item.x > center.x)
            {
                p3.Add(item);
            }
        }
        List<Vector2> p2 = new List<Vector2>();
        List<Vector2> p4 = new List<Vector2>();

        for (int i = 0; i < wallOutPoints.Count; i++)
        {
            Vector2 item = wallOutPoints[i];
            if (item.y <= center.y)
            {
                p4.Add(item);
            }
        }

        for (int i = 0; i < wallOutPoints.Count; i++)
        {
            Vector2 item = wallOutPoints[i];
            if (item.y > center.y)
            {
                p2.Add(item);
            }
        }


        // Left and top are in ascending order, while right and bottom are descending after the
        // reverse, so each side's first and last points are its extremes.
        p1 = p1.OrderBy(v => v.y).ToList();
        p3 = p3.OrderBy(v => v.y).ToList();
        p2 = p2.OrderBy(v => v.x).ToList();
        p4 = p4.OrderBy(v => v.x).ToList();
        p3.Reverse();
        p4.Reverse();

        // Points are projected onto the box edge of their side, so the sizes below measure
        // distances along that edge only.
        for (int i = 0; i < p1.Count; i++)
        {
            Vector2 vv = p1[i];
            vv.x = minX;
            p1[i] = vv;
        }
        for (int i = 0; i < p3.Count; i++)
        {
            Vector2 vv = p3[i];
            vv.x = maxX;
            p3[i] = vv;
        }

        for (int i = 0; i < p2.Count; i++)
        {
            Vector2 vv = p2[i];
            vv.y = maxY;
            p2[i] = vv;
        }
        for (int i = 0; i < p4.Count; i++)
        {
            Vector2 vv = p4[i];
            vv.y = minY;
            p4[i] = vv;
        }

        DrawWallOutPoint(p1);
        DrawWallOutPoint(p3);
        DrawWallOutPoint(p2);
        DrawWallOutPoint(p4);
    }


    /// <summary>
    /// 绘制户外尺寸线
    /// </summary>
    /// <param name="arr"></param>
    private void DrawWallOutPoint(List<Vector2> arr)
    {
        // With fewer than two points there is nothing to measure.
        if (arr.Count < 2)
        {
            return;
        }
        Vector2 p1 = arr[0];
        Vector2 p2 = arr[arr.Count - 1];
        float dis = Vector2.Distance(p1, p2);

        // Offsets from the measured edge: 300 for the row of segment sizes, and 300 + 800 = 1100
        // for the overall size when a segment row exists.
        int offset = 300;
        int onceAdd = 800;
        bool debugAdd = false;

        if (arr.Count != 2)
        {
            for (int i = 0; i < arr.Count - 1; i++)
            {
                Vector2 a1 = arr[i];
                Vector2 a2 = arr[i + 1];
                float dis2 = Vector2.Distance(a1, a2);

                // A segment within 10 of the overall length would duplicate the overall label, so
                // it is skipped, as is any segment of 100 or less, including zero-length gaps from
                // projected duplicates. Example: points at y 0, 3000, 3000 and 5000 give labels
                // for 3000 and 2000, skip the 0, and move the overall 5000 out to 1100.
                if (Mathf.Abs(dis2 - dis) >= 10)
                {
                    if (dis2 > 100)
                    {
                        AddWallOutSize(a1, a2, offset);
                        debugAdd = true;
                    }
                }
            }
        }

        if (debugAdd)
        {
            offset += onceAdd;
        }

        if (dis > 100)
        {
            AddWallOutSize(p1, p2, offset);
        }
    }

    /// <summary>
    /// varname:添加外部尺寸点（仅水平或竖直线段）
    /// </summary>
    private void AddWallOutPoints(Vector2 start, Vector2 end, ref List<Vector2> points)
    {
        // Coordinates are rounded only for the test; the unrounded points are stored. Example:
        // (0.4,0) to (0.3,2000) rounds both x values to 0 and counts as vertical, while a slanted
        // segment adds nothing.
        int startx = Mathf.RoundToInt(start.x);
        int starty = Mathf.RoundToInt(start.y);
        int endx = Mathf.RoundToInt(end.x);
        int endy = Mathf.RoundToInt(end.y);
        if (startx == endx || starty == endy)
        {
            points.Add(start);
            points.Add(end);
        }
    }
    /// <summary>
    /// varname:添加外置尺寸
    ///param:p1(位置1) p2(位置2)
    /// </summary>
    private void AddWallOutSize(Vector2 p1, Vector2 p2, int offset)
    {
        // SetData receives p2 first, then p1, then the offset. The label goes into house_out_lines
        // so CheckLines places it and adds its guide lines.
        UILableWallTextSizeOut v = GetUILableWallTextOutSize();
        v.SetData(p2, p1, offset);
        v.transform.localScale = Vector3.one;
        v.gameObject.SetActive(true);

        house_out_lines.Add(v);
    }
    #endregion
}
