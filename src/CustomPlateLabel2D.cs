/*
 * Maintains on-screen dimension labels for a 2D plate drawing and the GL line segments that go
 * with them. Check runs before Draw. It rebuilds the outer size chain when out labels are enabled.
 * When a PlateHole2D or PlateHoleWhole2D is selected, it also rebuilds that object's parameter
 * labels and four editable margin inputs. CheckLines then turns every live label into dimension,
 * tick and arrow segments and places the label on screen, while Draw only replays those stored
 * segments with GL. Labels are reused through two pools split by concrete type, and editing a
 * margin input moves the selected hole through MoveHole.
 */
using System.Collections.Generic;
using System.Linq;

using Unity.Mathematics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomPlateLabel2D : CustomPlateLabelBase
{
    /// <summary>
    /// Supplies the plate data (mng.info) whose corners, holes and hole wholes feed the outer size
    /// chain.
    /// </summary>
    [SerializeField]
    PlateController PController;
    /// <summary>
    /// Supplies the active and screenshot flags, the out-label switch and the current selection. It
    /// is told through OnChangeData after a margin edit moves a hole.
    /// </summary>
    [SerializeField]
    private PlateController2D drawController;

    /// <summary>
    /// Parent transform for every label instantiated while its pool is empty.
    /// </summary>
    [SerializeField]
    private Transform lable_parent;
    [SerializeField]
    private UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab;

    [SerializeField]
    private UILableInputSize2D item_input_size_prefab;
    /// <summary>
    /// Inactive labels waiting for reuse. GetUILableWallTextOutSize takes them from the front and
    /// AddPool appends them.
    /// </summary>
    List<UILableWallTextSizeOut> text_out_lables_pool { get; set; }
    List<UILableInputSize2D> input_size_lables_pool { get; set; }
    /// <summary>
    /// Active labels of the outer size chain. While this list is non-empty, CheckOnOutSizeLabels
    /// keeps it instead of rebuilding.
    /// </summary>
    public List<UILableBase> out_lines { get; private set; }
    /// <summary>
    /// Parameter labels for the selected hole. Its Check method clears the dictionary before
    /// adding, so it holds at most one entry.
    /// </summary>
    public Dictionary<DrawObjs.PlateHole2D, List<UILableBase>> hole_par_labels { get; private set; }
    public Dictionary<DrawObjs.PlateHoleWhole2D, List<UILableBase>> hole_whole_par_labels { get; private set; }


    /// <summary>
    /// Editable margin inputs for the selected PlateHole2D. The clear-before-add rule limits it to
    /// at most one entry.
    /// </summary>
    public Dictionary<DrawObjs.PlateHole2D, List<UILableBase>> hole_par_labels_input { get; private set; }

    public Dictionary<DrawObjs.PlateHoleWhole2D, List<UILableBase>> hole_whole_par_labels_input { get; private set; }

    /// <summary>
    /// Two-point segments for the outer chain. CheckLines rebuilds them on each Check, and they are
    /// drawn in skin color 3.
    /// </summary>
    public List<List<Vector2>> lable_lines_out { get; private set; }
    /// <summary>
    /// Segments for every hole parameter label and margin input, drawn in the selection change
    /// color.
    /// </summary>
    public List<List<Vector2>> lable_lines_pars { get; private set; }
   

    /// <summary>
    /// Creates every collection. The other methods enumerate and index them without null checks, so
    /// this must run before Check, Draw or Clear.
    /// </summary>
    protected override void Init()
    {
        out_lines = new();
        hole_par_labels = new();
        hole_whole_par_labels = new();
        hole_par_labels_input = new();
        hole_whole_par_labels_input = new();

        text_out_lables_pool = new();
        input_size_lables_pool = new();
        lable_lines_out = new();
        lable_lines_pars = new();
    }
    private void OnDestroy()
    {
     
    }

    public override void Draw()
    {
        // Nothing is drawn while inactive or screenshotting. Check clears the labels in the same
        // state, and the stale segment lists stay stored but are not shown.
        if (!drawController.b_active || drawController.b_screenshots_ing)
        {
            return;
        }
        DrawLableLines();
    }

    public override  void Check()
    {

        if (!drawController.b_active || drawController.b_screenshots_ing)
        {
            Clear();
            return;
        }
        // Labels are built or cleared first, so that CheckLines, which runs last, positions
        // exactly the final set.
        CheckOnOutSizeLabels();
        CheckOnHoleParmeterLabels();
        CheckOnHoleWholeParmeterLabels();
        CheckOnHoleParmeterLabelsInput();
        CheckOnHoleWholeParmeterLabelsInput();

        CheckLines();
    }

 
    /// <summary>
    /// Returns every label to its pool and empties the five containers. The segment lists are left
    /// alone until the next CheckLines rebuilds them.
    /// </summary>
    public override void Clear()
    {
        ClearOnOutSizeLabels();
        ClearOnHoleParmeterLabels();
        ClearOnHoleWholeParmeterLabels();
        ClearOnHoleParmeterLabelsInput();
        ClearOnHoleWholeParmeterLabelsInput();
    }
    void ClearOnOutSizeLabels()
    {
        for (int i = 0; i < out_lines.Count; i++)
        {
            UILableBase ui = out_lines[i];
            if (ui == null) continue;
            AddPool(ui);
        }
        out_lines.Clear();
    }


    void ClearOnHoleParmeterLabels()
    {
        // Null lists and null entries are skipped. The dictionary is emptied afterwards, so the
        // next Check builds fresh labels.
        foreach (var item in hole_par_labels)
        {
            if (item.Value == null) continue;
            for (int i = 0; i < item.Value.Count; i++)
            {
                UILableBase ui = item.Value[i];
                if (ui == null) continue;
                AddPool(ui);
            }
           
        }
        hole_par_labels.Clear();
    }

    void ClearOnHoleWholeParmeterLabels()
    {
        foreach (var item in hole_whole_par_labels)
        {
            if (item.Value == null) continue;
            for (int i = 0; i < item.Value.Count; i++)
            {
                UILableBase ui = item.Value[i];
                if (ui == null) continue;
                AddPool(ui);
            }

        }
        hole_whole_par_labels.Clear();
    }

    void ClearOnHoleParmeterLabelsInput()
    {
        foreach (var item in hole_par_labels_input)
        {
            if (item.Value == null) continue;
            for (int i = 0; i < item.Value.Count; i++)
            {
                UILableBase ui = item.Value[i];
                if (ui == null) continue;
                AddPool(ui);
            }

        }
        hole_par_labels_input.Clear();
    }

    void ClearOnHoleWholeParmeterLabelsInput()
    {
        foreach (var item in hole_whole_par_labels_input)
        {
            if (item.Value == null) continue;
            for (int i = 0; i < item.Value.Count; i++)
            {
                UILableBase ui = item.Value[i];
                if (ui == null) continue;
                AddPool(ui);
            }

        }
        hole_whole_par_labels_input.Clear();
    }

    /// <summary>
    /// Files the object by its concrete type and hides it. Any other type is neither hidden nor
    /// pooled, yet the caller still drops it from its container.
    /// </summary>
    void AddPool(object obj)
    {
        if (obj == null) return;
        if(obj is UILableWallTextSizeOut)
        {
            UILableWallTextSizeOut console = obj as UILableWallTextSizeOut;
            console.gameObject.SetActive(false);
            text_out_lables_pool.Add(console);
        }
        else if (obj is UILableInputSize2D)
        {
            UILableInputSize2D console = obj as UILableInputSize2D;
            console.gameObject.SetActive(false);
            input_size_lables_pool.Add(console);
        }
       
    }

    /// <summary>
    /// Pops the front pooled label or instantiates a new one. A pooled label comes back inactive,
    /// so callers activate it after setting its data.
    /// </summary>
    UILableWallTextSizeOut GetUILableWallTextOutSize()
    {
        if(text_out_lables_pool.Count == 0)
        {
            return Instantiate(D_2D_item_wall_size_out_text_prefab, lable_parent);
        }
        var temp = text_out_lables_pool[0];
        text_out_lables_pool.RemoveAt(0);
        return temp;
    }

    UILableInputSize2D GetUILableInputSize()
    {
        if (input_size_lables_pool.Count == 0)
        {
            return Instantiate(item_input_size_prefab, lable_parent);
        }
        var temp = input_size_lables_pool[0];
        input_size_lables_pool.RemoveAt(0);
        return temp;
    }

    /// <summary>
    /// Runs after all labels exist. Outer chain labels feed lable_lines_out, all four selection
    /// groups feed lable_lines_pars, and each label is also repositioned on screen.
    /// </summary>
    private void CheckLines()
    {
        lable_lines_out.Clear();
        lable_lines_pars.Clear();
       
        for (int i = 0; i < out_lines.Count; i++)
        {
            UILableBase temp = out_lines[i];
            if (temp == null) continue;
            AddSingeLines(temp, lable_lines_out);
        }

        foreach (var item in hole_par_labels)
        {
            if (item.Value == null) continue;
            for (int i = 0; i < item.Value.Count; i++)
            {
                UILableBase temp = item.Value[i];
                if (temp == null) continue;
                AddSingeLines(temp, lable_lines_pars);
            }
        }
        foreach (var item in hole_whole_par_labels)
        {
            if (item.Value == null) continue;
            for (int i = 0; i < item.Value.Count; i++)
            {
                UILableBase temp = item.Value[i];
                if (temp == null) continue;
                AddSingeLines(temp, lable_lines_pars);
            }
        }
        foreach (var item in hole_par_labels_input)
        {
            if (item.Value == null) continue;
            for (int i = 0; i < item.Value.Count; i++)
            {
                UILableBase temp = item.Value[i];
                if (temp == null) continue;
                AddSingeLines(temp, lable_lines_pars);
            }
        }
        foreach (var item in hole_whole_par_labels_input)
        {
            if (item.Value == null) continue;
            for (int i = 0; i < item.Value.Count; i++)
            {
                UILableBase temp = item.Value[i];
                if (temp == null) continue;
                AddSingeLines(temp, lable_lines_pars);
            }
        }
    }

    /// <summary>
    /// Builds seven segments for one label and places it. The span start to end is shifted by
    /// offset_mm along dir rotated by -90, then a further 100 the same way, giving lin1 and lin2.
    /// For offset_mm 100, the dimension line therefore sits 200 from the measured points.
    /// </summary>
    void AddSingeLines(UILableBase ui, List<List<Vector2>> lables)
    {
        if (ui == null) return;
        Vector2 s = ui.start;
        Vector2 e = ui.end;

        Vector2 dir = e - s;
        dir.Normalize();

        // A single side vector serves both the offset and the ticks, so the order of start and end
        // decides which side the line lands on.
        Vector2 ru = GeometryHelper.Rotate(dir, -90);
        ru.Normalize();

        s = s + ru.normalized * ui.offset_mm;
        e = e + ru.normalized * ui.offset_mm;

        Vector2 ss = s;
        Vector2 ee = e;

        Vector2 dDir = ee - ss;
        dDir.Normalize();

        Vector2 ddru = GeometryHelper.Rotate(dDir, -90);
        ddru.Normalize();

        // The barbs are dDir turned by +45 and -45. At lin2 they are negated, so both sets run
        // back toward the middle and each head points outward.
        Vector2 tu1 = GeometryHelper.Rotate(dDir, 45);
        tu1.Normalize();

        Vector2 tu2 = GeometryHelper.Rotate(dDir, -45);
        tu2.Normalize();

        Vector2 lin1 = ss + ddru * 100;
        Vector2 lin2 = ee + ddru * 100;

        var medpos = (lin1 + lin2) * 0.5f;
        // The label sits at the screen position of the line's midpoint and is scaled to the
        // current zoom.
        ui.SetScreenPos(WorldToScreenPoint_Orthographic(medpos));
        TakeUIItemScale(ui.transform);
        lables.Add(new List<Vector2>() { lin1, lin2 });

        //箭头
        lables.Add(new List<Vector2>() { lin1 + ddru * 60 * 0.5f, lin1 - ddru * 60 * 0.5f });
        lables.Add(new List<Vector2>() { lin2 + ddru * 60 * 0.5f, lin2 - ddru * 60 * 0.5f });

        // Each barb is 30 long, from 60 * 0.5.
        lables.Add(new List<Vector2>() { lin1, lin1 + tu2 * 60 * 0.5f });
        lables.Add(new List<Vector2>() { lin1, lin1 + tu1 * 60 * 0.5f });

        lables.Add(new List<Vector2>() { lin2, lin2 - tu1 * 60 * 0.5f });
        lables.Add(new List<Vector2>() { lin2, lin2 - tu2 * 60 * 0.5f });
    }

    /// <summary>
    /// Shrinks labels as the orthographic camera zooms out, using 2.3 / orthographicSize capped at
    /// 1. Size 4.6 gives 0.5, and size 1 gives 2.3, capped to 1. Size 0 gives positive infinity,
    /// which the cap also turns into 1.
    /// </summary>
    void TakeUIItemScale(Transform tui)
    {
        if (tui == null) return;
        if(camera23D == null) return;
        float scale_fix = 2.3f / camera23D.orthographicSize;
        if (scale_fix > 1) scale_fix = 1;
        tui.localScale = Vector3.one * scale_fix;
    }

    /// <summary>
    /// Replays the stored segments inside one GL.LINES batch. mat.SetPass comes before GL.Begin so
    /// the lines use that material.
    /// </summary>
    private void DrawLableLines()
    {
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        // Outer chain segments use skin color 3, the same color AddWallOutSize gives their text.
        GL.Color(SkinManage.Instance.GetSkinColor(3).Value);
        for (int i = 0; i < lable_lines_out.Count; i++)
        {
            DrawLine_Add_Orthographic(lable_lines_out[i],false);
        }

        GL.Color(DrawObjs.DrawConfig.color_choose_change);
        for (int i = 0; i < lable_lines_pars.Count; i++)
        {
            DrawLine_Add_Orthographic(lable_lines_pars[i],false);
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Builds the outer size chain from the plate corners and the four corner points of each hole
    /// and hole whole. Points are split about the bounding box centre into left/right by x and
    /// down/up by y, so each point joins one half of each pair. Each half is sorted along its side,
    /// projected onto that side of the box, then handed to DrawWallOutPoint.
    /// </summary>
    void CheckOnOutSizeLabels()
    {
        // Missing data, or out labels switched off, removes the chain.
        if(PController == null || PController.mng == null || PController.mng.info == null || drawController == null || !drawController.b_label_out)
        {
            ClearOnOutSizeLabels();
            return;
        }
        // An existing chain is kept as is. It is rebuilt only after a clear, such as when out
        // labels are switched off and on or the controller goes inactive.
        if (out_lines.Count != 0) return;

        List<Vector2> all_points = new List<Vector2>();
        all_points.Add(PController.mng.info.leftdown);
        all_points.Add(PController.mng.info.leftup);
        all_points.Add(PController.mng.info.rightdown);
        all_points.Add(PController.mng.info.rightup);

        if (PController.mng.info.holes != null)
        {
            for (int i = 0; i < PController.mng.info.holes.Count; i++)
            {
                if (PController.mng.info.holes[i] == null) continue;
                all_points.Add(PController.mng.info.holes[i].leftdown_zhenlie);
                all_points.Add(PController.mng.info.holes[i].leftup_zhenlie);
                all_points.Add(PController.mng.info.holes[i].rightdown_zhenlie);
                all_points.Add(PController.mng.info.holes[i].rightup_zhenlie);
            }
        }
        if (PController.mng.info.holewholes != null)
        {
            for (int i = 0; i < PController.mng.info.holewholes.Count; i++)
            {
                if (PController.mng.info.holewholes[i] == null) continue;
                all_points.Add(PController.mng.info.holewholes[i].leftdown_zhenlie);
                all_points.Add(PController.mng.info.holewholes[i].leftup_zhenlie);
                all_points.Add(PController.mng.info.holewholes[i].rightdown_zhenlie);
                all_points.Add(PController.mng.info.holewholes[i].rightup_zhenlie);
            }
        }

        float minx = GeometryHelper.GetMinX(all_points);
        float maxx = GeometryHelper.GetMaxX(all_points);
        float miny = GeometryHelper.GetMinY(all_points);
        float maxy = GeometryHelper.GetMaxY(all_points);

        // This is the centre of the bounding box of all points, not their average.
        Vector2 center = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);

        

        List<Vector2> all_left = new List<Vector2>();
        List<Vector2> all_right = new List<Vector2>();
        List<Vector2> all_up = new List<Vector2>();
        List<Vector2> all_down = new List<Vector2>();
        for (int i = 0; i < all_points.Count; i++)
        {
            Vector2 ef = all_points[i];
            // A point exactly on the centre line goes to left or down, because of <=, and never to
            // both halves of a pair.
            if (ef.x <= center.x)
            {
                all_left.Add(ef);
            }
        }
        for (int i = 0; i < all_points.Count; i++)
        {
            Vector2 ef = all_points[i];
            if (ef.x > center.x)
            {
                all_right.Add(ef);
            }
        }
        //down
        for (int i = 0; i < all_points.Count; i++)
        {
            Vector2 ef = all_points[i];
            if (ef.y <= center.y)
            {
                all_down.Add(ef);
            }
        }

        //up
        for (int i = 0; i < all_points.Count; i++)
        {
            Vector2 ef = all_points[i];
            if (ef.y > center.y)
            {
                all_up.Add(ef);
            }
        }


        // OrderBy is stable, so points with equal keys keep their collected order.
        all_left = all_left.OrderBy(v => v.y ).ToList();
        all_right = all_right.OrderBy(v => v.y ).ToList();
        all_up = all_up.OrderBy(v => v.x ).ToList();
        all_down = all_down.OrderBy(v => v.x).ToList();

        // Right is walked from top to bottom and down from right to left, opposite to left and up.
        // The pairs handed to AddWallOutSize on those sides therefore point the other way.
        all_right.Reverse();
        all_down.Reverse();


        // Projection leaves only the coordinate along the side, so neighbour distances measure
        // just that coordinate. Points sharing it become duplicates at distance 0.
        for (int i = 0; i < all_left.Count; i++)
        {
            Vector2 temp = all_left[i];
            temp.x = minx;
            all_left[i] = temp;
        }
        for (int i = 0; i < all_right.Count; i++)
        {
            Vector2 temp = all_right[i];
            temp.x = maxx;
            all_right[i] = temp;
        }
        for (int i = 0; i < all_up.Count; i++)
        {
            Vector2 temp = all_up[i];
            temp.y = maxy;
            all_up[i] = temp;
        }
        for (int i = 0; i < all_down.Count; i++)
        {
            Vector2 temp = all_down[i];
            temp.y = miny;
            all_down[i] = temp;
        }

        DrawWallOutPoint(all_left);
        DrawWallOutPoint(all_right);
        DrawWallOutPoint(all_up);
        DrawWallOutPoint(all_down);
    }

    /// <summary>
    /// Lays out one side's labels at two depths. With more than two points, each gap over 100 gets
    /// its own label at offset 100, and runs of gaps up to 100 merge into one label from the run's
    /// first point. A gap within 10 of the full span is skipped. Example: 0, 50, 80, 500 gives
    /// 80–500 and 0–80 at offset 100, then 0–500 at 300.
    /// </summary>
    void DrawWallOutPoint(List<Vector2> arr)
    {
        if (arr.Count >= 2)
        {
            Vector2 first = arr[0];
            Vector2 last = arr[arr.Count - 1];
            float base_dis = Vector2.Distance(first, last);
            int offset = 100;
            int offset_add = 200;
            bool add_flag = false;
            // Exactly two points have no inner gaps, so only the full span is considered.
            if (arr.Count != 2)
            {
                Vector2? lastNode = null;
                for (int i = 0; i < arr.Count - 1; i++)
                {
                    Vector2 s = arr[i];
                    Vector2 e = arr[i + 1];
                    float calc_dis = Vector2.Distance(s, e);

                    // A gap about as long as the whole side would only repeat the full span label
                    // added below.
                    if (Mathf.Abs(calc_dis - base_dis) < 10)
                    {

                    }
                    else if (calc_dis > 100)
                    {
                        AddWallOutSize(s, e, offset);
                        add_flag = true;

                       

                        if (lastNode != null)
                        {
                            AddWallOutSize(lastNode.Value, s, offset);
                            lastNode = null;
                        }
                    }
                    else
                    {
                        // Only the first short gap of a run sets lastNode, so the merged label
                        // starts where the run began.
                        if (lastNode == null)
                        {
                            lastNode = s;
                        }

                    }
                }
                // A run still open at the end closes at the last point, but only if some long gap
                // was labelled; otherwise the full span covers it.
                if (lastNode != null && add_flag)
                {
                    AddWallOutSize(lastNode.Value, arr[arr.Count - 1], offset);
                }
            }

            // Once inner labels exist, the full span moves out to 300 so the two rows do not
            // overlap.
            if (add_flag)
            {
                offset = offset + offset_add;

            }
            // A side of 100 or less gets no full span label.
            if (base_dis > 100)
            {
                AddWallOutSize(first, last, offset);
            }
        }
    }

    void AddWallOutSize(Vector2 p1, Vector2 p2, int offset)
    {
        // Spans that round below 1 are dropped, which discards the zero-length duplicates left by
        // projection.
        if (Mathf.RoundToInt(Vector2.Distance(p1, p2)) < 1) return;
        var item = GetUILableWallTextOutSize();
        Color color = SkinManage.Instance.GetSkinColor(3).Value;
        item.SetColor(color);
        // The points reach SetData swapped, p2 then p1, so the order from DrawWallOutPoint arrives
        // reversed.
        item.SetData(p2, p1, offset);
        item.transform.localScale = Vector3.one;
        item.gameObject.SetActive(true);
        out_lines.Add(item);
    }
    /// <summary>
    /// Rebuilds parameter labels only when the selection becomes a different PlateHole2D; any other
    /// selection or missing data clears them. Each parameter with exactly two points becomes an
    /// offset 0 label in the selection change color.
    /// </summary>
    void CheckOnHoleParmeterLabels()
    {
        if (PController == null || PController.mng == null || PController.mng.info == null || drawController == null)
        {
            ClearOnHoleParmeterLabels();
            return;
        }
        if (drawController.curent_choose == null || !(drawController.curent_choose is DrawObjs.PlateHole2D))
        {
            ClearOnHoleParmeterLabels();
            return;
        }
        var hole = drawController.curent_choose as DrawObjs.PlateHole2D;
        if (hole == null || hole.data == null) 
        {
            ClearOnHoleParmeterLabels();
            return;
        }
        // For the same hole, the labels built at selection are kept, even if the hole's data
        // changes while it stays selected.
        if (hole_par_labels.Count != 0 && hole_par_labels.ContainsKey(hole)) return;
       

        ClearOnHoleParmeterLabels();
        List<UILableBase> templist = new List<UILableBase>();

        var pars = hole.data.GetParmeters();
        foreach (var item in pars)
        {
            if (item.Value == null) continue;
            if (item.Value.Count != 2) continue;
            var p1 = item.Value[0];
            var p2 = item.Value[1];

            UILableWallTextSizeOut temp = GetUILableWallTextOutSize();
            temp.SetColor(DrawObjs.DrawConfig.color_choose_change);
            // 方向向量
            float dx = p1.x - p2.x;
            float dy = p1.y - p2.y;

            // 绝对方向
            float adx = Mathf.Abs(dx);
            float ady = Mathf.Abs(dy);

            // For a mostly vertical pair the higher point goes first, and for a mostly horizontal
            // pair the left point goes first. Example: p1 (0,0) and p2 (10,200) give dx -10 and dy
            // -200, which is vertical with dy < 0, so p2 goes first. A 45 degree pair counts as
            // vertical.
            if (adx <= ady)
            {
                // 更偏向竖直方向（上下）
                if (dy < 0)
                {
                    temp.SetData(p2, p1, 0, false); // p2 在上，p1 在下
                }
                else
                {
                    temp.SetData(p1, p2, 0, false); // p1 在上，p2 在下
                }
            }
            else
            {
                // 更偏向水平方向（左右）
                if (dx < 0)
                {
                    temp.SetData(p1, p2, 0, false); // p1 在左，p2 在右
                }
                else
                {
                    temp.SetData(p2, p1, 0, false); // p2 在左，p1 在右
                }
            }


            temp.transform.localScale = Vector3.one;
            temp.gameObject.SetActive(true);
            templist.Add(temp);
        }

        hole_par_labels.Add(hole, templist);
    }

    /// <summary>
    /// Follows the same flow as CheckOnHoleParmeterLabels, for a selected PlateHoleWhole2D and its
    /// own dictionary.
    /// </summary>
    void CheckOnHoleWholeParmeterLabels()
    {
        if (PController == null || PController.mng == null || PController.mng.info == null || drawController == null)
        {
            ClearOnHoleWholeParmeterLabels();
            return;
        }
        if (drawController.curent_choose == null || !(drawController.curent_choose is DrawObjs.PlateHoleWhole2D))
        {
            ClearOnHoleWholeParmeterLabels();
            return;
        }
        var dw = drawController.curent_choose as DrawObjs.PlateHoleWhole2D;
        if (dw == null || dw.data == null)
        {
            ClearOnHoleWholeParmeterLabels();
            return;
        }
        if (hole_whole_par_labels.Count != 0 && hole_whole_par_labels.ContainsKey(dw)) return;


        ClearOnHoleWholeParmeterLabels();
        List<UILableBase> templist = new List<UILableBase>();

        var pars = dw.data.GetParmeters();
        foreach (var item in pars)
        {
            if (item.Value == null) continue;
            if (item.Value.Count != 2) continue;
            var p1 = item.Value[0];
            var p2 = item.Value[1];

            UILableWallTextSizeOut temp = GetUILableWallTextOutSize();
            temp.SetColor(DrawObjs.DrawConfig.color_choose_change);
            // 方向向量
            float dx = p1.x - p2.x;
            float dy = p1.y - p2.y;

            // 绝对方向
            float adx = Mathf.Abs(dx);
            float ady = Mathf.Abs(dy);

            if (adx <= ady)
            {
                // 更偏向竖直方向（上下）
                if (dy < 0)
                {
                    temp.SetData(p2, p1, 0, false); // p2 在上，p1 在下
                }
                else
                {
                    temp.SetData(p1, p2, 0, false); // p1 在上，p2 在下
                }
            }
            else
            {
                // 更偏向水平方向（左右）
                if (dx < 0)
                {
                    temp.SetData(p1, p2, 0, false); // p1 在左，p2 在右
                }
                else
                {
                    temp.SetData(p2, p1, 0, false); // p2 在左，p1 在右
                }
            }


            temp.transform.localScale = Vector3.one;
            temp.gameObject.SetActive(true);
            templist.Add(temp);
        }

        hole_whole_par_labels.Add(dw, templist);

    }

    /// <summary>
    /// Builds up to four margin inputs for the selected PlateHole2D, running from each side
    /// midpoint outward to the plate outline old_pol. Without plateinfo an empty list is still
    /// stored, so the hole is not retried on each Check.
    /// </summary>
    void CheckOnHoleParmeterLabelsInput()
    {
        if (PController == null || PController.mng == null || PController.mng.info == null || drawController == null)
        {
            ClearOnHoleParmeterLabelsInput();
            return;
        }
        if (drawController.curent_choose == null || !(drawController.curent_choose is DrawObjs.PlateHole2D))
        {
            ClearOnHoleParmeterLabelsInput();
            return;
        }
        var hole = drawController.curent_choose as DrawObjs.PlateHole2D;
        if (hole == null || hole.data == null)
        {
            ClearOnHoleParmeterLabelsInput();
            return;
        }
        if (hole_par_labels_input.Count != 0 && hole_par_labels_input.ContainsKey(hole)) return;


        ClearOnHoleParmeterLabelsInput();
        List<UILableBase> templist = new List<UILableBase>();


        if (hole.data.plateinfo != null)
        {
            var pol = hole.data.plateinfo.old_pol;
            // The rays leave from each edge midpoint along fixed world up, down, left and right,
            // whatever the rectangle's own orientation.
            var p_up = (hole.data.leftup + hole.data.rightup) * 0.5f;
            var p_down = (hole.data.leftdown + hole.data.rightdown) * 0.5f;
            var p_left = (hole.data.leftup + hole.data.leftdown) * 0.5f;
            var p_right = (hole.data.rightup + hole.data.rightdown) * 0.5f;

            AddMaginLable(pol, p_up, Vector2.up, templist);
            AddMaginLable(pol, p_down, Vector2.down, templist);
            AddMaginLable(pol, p_left, Vector2.left, templist);
            AddMaginLable(pol, p_right, Vector2.right, templist);
        }
        hole_par_labels_input.Add(hole, templist);
    }
    /// <summary>
    /// Follows the same flow as CheckOnHoleParmeterLabelsInput, for a selected PlateHoleWhole2D.
    /// </summary>
    void CheckOnHoleWholeParmeterLabelsInput()
    {
        if (PController == null || PController.mng == null || PController.mng.info == null || drawController == null)
        {
            ClearOnHoleWholeParmeterLabelsInput();
            return;
        }
        if (drawController.curent_choose == null || !(drawController.curent_choose is DrawObjs.PlateHoleWhole2D))
        {
            ClearOnHoleWholeParmeterLabelsInput();
            return;
        }
        var dw = drawController.curent_choose as DrawObjs.PlateHoleWhole2D;
        if (dw == null || dw.data == null)
        {
            ClearOnHoleWholeParmeterLabelsInput();
            return;
        }
        if (hole_whole_par_labels_input.Count != 0 && hole_whole_par_labels_input.ContainsKey(dw)) return;


        ClearOnHoleWholeParmeterLabelsInput();
        List<UILableBase> templist = new List<UILableBase>();

        if(dw.data.plateinfo != null)
        {
            var pol = dw.data.plateinfo.old_pol;
            var p_up = (dw.data.leftup + dw.data.rightup) * 0.5f;
            var p_down = (dw.data.leftdown + dw.data.rightdown) * 0.5f;
            var p_left = (dw.data.leftup + dw.data.leftdown) * 0.5f;
            var p_right = (dw.data.rightup + dw.data.rightdown) * 0.5f;

            AddMaginLable(pol, p_up, Vector2.up, templist);
            AddMaginLable(pol, p_down, Vector2.down, templist);
            AddMaginLable(pol, p_left, Vector2.left, templist);
            AddMaginLable(pol, p_right, Vector2.right, templist);
        }
        hole_whole_par_labels_input.Add(dw, templist);
    }

    /// <summary>
    /// Casts a ray 100000 long from p along dir and keeps its nearest crossing with any edge of
    /// pol, including the closing edge from last vertex to first. No input is added for no
    /// crossing, an empty polygon, or a crossing at the start point itself.
    /// </summary>
    void AddMaginLable(List<Vector2> pol, Vector2 p, Vector2 dir, List<UILableBase> ls)
    {
        if (pol == null) return;
        Vector2 start = p;
        Vector2 end = start + dir.normalized * 100000;
        float mindis = float.MaxValue;
        Vector2? mininter = null;
        for (int i = 0; i < pol.Count; i++)
        {
            Vector2 pp1 = pol[i];
            Vector2 pp2 = pol[(i+1)% pol.Count];
            Vector2 inter = Vector2.zero;
            if (GeometryHelper.CheckSegmentIntersect(start, end, pp1, pp2, ref inter, 0.01f))
            {
                float dis = Vector2.Distance(start, inter);
                if(dis < mindis)
                {
                    mindis = dis;
                    mininter = inter;
                }
            }
        }

        if (mininter != null)
        {
            if (GeometryHelper.CheckEqual(start, mininter.Value))
            {
                return;
            }
            var lable = GetUILableInputSize();
            lable.SetData(start, mininter.Value);

            // The typed value is the wanted gap, and the hole moves by the difference along dir.
            // Example: a gap of 300 and a typed 250 give a move of 50 along dir, toward the
            // outline. ori uses the captured start and crossing, not the hole's current position.
            lable.OnChange = (i) =>
            {
                float ori = Vector2.Distance(start, mininter.Value);
                float dis =i;
                Vector2 d = dir.normalized * (ori - dis);
                MoveHole(d);
            };

            lable.gameObject.SetActive(true);
            ls.Add(lable);
            
        }


    }

    /// <summary>
    /// Moves whichever kind of hole is selected, and calls OnChangeData only when the move reports
    /// success. With no selection, or any other type, nothing happens.
    /// </summary>
    void MoveHole(Vector2 dpos)
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.curent_choose ==null)
        {
            return;
        }
        if (drawController.curent_choose is DrawObjs.PlateHole2D)
        {
            var hole = drawController.curent_choose as DrawObjs.PlateHole2D;
            if(hole == null)
            {
                return;
            }
            bool b = hole.MovePlateHole(dpos);
            if(b)
            {
                drawController.OnChangeData();
            }
        }
        else if (drawController.curent_choose is DrawObjs.PlateHoleWhole2D)
        {
            var holew = drawController.curent_choose as DrawObjs.PlateHoleWhole2D;
            if (holew == null)
            {
                return;
            }
            bool b = holew.MovePlateWholeHole(dpos);
            if (b)
            {
                drawController.OnChangeData();
            }
        }
    }

   


    
}
