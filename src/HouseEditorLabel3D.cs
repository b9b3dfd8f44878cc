/*
 * Shows editable distance labels for the selected house model in the 3D view, measuring from each
 * face of the model's box to the nearest room wall or pillar outline sideways and to the layer's
 * floor and top heights vertically. CheckLabels first rebuilds these labels, only when the model
 * has changed or their interactivity differs, and then CheckLines positions them on screen and
 * collects their segments into lable_lines, which DoAdd draws. Labels are recycled through a pool
 * rather than destroyed. Typing a value into a label moves the model to that gap and raises
 * OnActionChangeModel.
 */
using BelraDor;
using GLDraw;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CustomCombination;

public class HouseEditorLabel3D : EditorLabel3D
{
    /// <summary>
    /// Resolved in Init and null when the manager passed in is not a HouseEditorLabelMng, which
    /// also leaves conmng and con null.
    /// </summary>
    private HouseEditorLabelMng lablemng;
    private HouseEditorControlMng conmng;
    private HouseEditorControl3D con;

    [SerializeField]
    private UILableInputSize3D choose_model_dis_prefab;
    /// <summary>
    /// Deactivated labels waiting for reuse; GetUILableInputSize3D takes from the front.
    /// </summary>
    private List<UILableInputSize3D> lables_choose_model_dis_pool { get; set; }
    public List<UILableInputSize3D> labels_choose_model_dis { get; private set; }
    /// <summary>
    /// Interactivity the current labels were built with; a mismatch with the move state forces a
    /// rebuild.
    /// </summary>
    private bool labels_choose_model_dis_interactable;

    /// <summary>
    /// Each entry holds the start and end of one visible label, refilled on every CheckLines call.
    /// </summary>
    public List<List<Vector3>> lable_lines { get; private set; }

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // Created here so the other methods can use these lists without null checks.
        lables_choose_model_dis_pool = new List<UILableInputSize3D>();
        labels_choose_model_dis = new List<UILableInputSize3D>();
        lable_lines = new List<List<Vector3>>();
    }

    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }

    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }

    public override void Init(EditorLabelMng mng, Transform label_parent)
    {
        base.Init(mng, label_parent);
        // The chain from label manager to 3D control stops at the first link that cannot be
        // resolved.
        lablemng = GetLabelMng<HouseEditorLabelMng>();
        if (lablemng != null)
        {
            conmng = lablemng.GetEditorControlMng<HouseEditorControlMng>();
            if (conmng != null)
            {
                con = conmng.contrl3d as HouseEditorControl3D;
            }
        }

        FindPrefab();
    }

    protected override void FindPrefab()
    {
        base.FindPrefab();

        choose_model_dis_prefab = prefab_UILableInputSize3D;
    }

    private void ClearLines()
    {
        lable_lines.Clear();
    }

    /// <summary>
    /// Non-null labels go back to the pool deactivated; null entries are simply dropped with the
    /// list.
    /// </summary>
    private void ClearOnDrawLabelsChooseModelDis()
    {
        for (int i = 0; i < labels_choose_model_dis.Count; i++)
        {
            UILableInputSize3D label = labels_choose_model_dis[i];
            if (label == null)
            {
                continue;
            }
            AddPool(label);
        }

        labels_choose_model_dis.Clear();
    }

    /// <summary>
    /// Only UILableInputSize3D instances are pooled; any other object is ignored.
    /// </summary>
    private void AddPool(System.Object obj)
    {
        if (obj == null)
        {
            return;
        }

        if (obj is UILableInputSize3D)
        {
            UILableInputSize3D l = obj as UILableInputSize3D;
            l.gameObject.SetActive(false);
            lables_choose_model_dis_pool.Add(l);
        }
    }

    /// <summary>
    /// Pooled labels come back inactive, so AddChooseDis reactivates them after setting their data.
    /// </summary>
    private UILableInputSize3D GetUILableInputSize3D()
    {
        if (lables_choose_model_dis_pool.Count == 0)
            return Instantiate<UILableInputSize3D>(choose_model_dis_prefab, lable_parent);
        UILableInputSize3D t = lables_choose_model_dis_pool[0];
        lables_choose_model_dis_pool.RemoveAt(0);
        return t;
    }

    private void OnChangeData()
    {
        OnActionChangeCustomData?.Invoke();
    }

    private void OnChangeModel()
    {
        OnActionChangeModel?.Invoke();
    }

    protected override void DoAdd()
    {
        base.DoAdd();

        DrawLableLines();

    }

    private void DrawLableLines()
    {
        if (lable_lines == null)
        {
            return;
        }

        // Colour comes from skin entry 3, and every segment is drawn with width 2 and no offset.
        Color linecolor = SkinManage.Instance.GetSkinColor(3).Value;

        for (int i = 0; i < lable_lines.Count; i++)
        {
            if (lable_lines[i] == null)
            {
                continue;
            }
            AddFillWorldLinePath(lable_lines[i], Vector3.zero, linecolor, 2, false);
        }
    }

    public override void CheckLabels()
    {
        // Labels come first because CheckLines reads the label list that this call rebuilds.
        CheckLablesChooseModelDis();

        CheckLines();
    }

    public override void Clear()
    {
        base.Clear();

        ClearOnDrawLabelsChooseModelDis();

        ClearLines();
    }

    private void CheckLines()
    {
        // Cleared before the state checks, so no lines are drawn in animation, load, save or
        // full-screen states.
        lable_lines.Clear();

        if (conmng == null)
        {
            return;
        }

        if (conmng.state == EditorState.animation)
            return;

        if (conmng.state == EditorState.load)
            return;

        if (conmng.state == EditorState.save)
            return;

        if (con.drawstate == Scene3DState.fill_screen || con.drawstate == Scene3DState.fill_screen_ui)
        {
            return;
        }

        for (int i = 0; i < labels_choose_model_dis.Count; i++)
        {
            UILableInputSize3D lable = labels_choose_model_dis[i];
            if (lable == null)
            {
                continue;
            }
            // The label is hidden when its segment lies within 45 of the view direction either
            // way, because a segment seen nearly end-on collapses on screen; for example, a
            // vertical label under a camera looking straight down hides through ang1.
            Vector3 dir = lable.end - lable.start;
            Vector3 cmdir = camera23D.transform.forward;
            float ang0 = GeometryHelper.Angle(dir.normalized, cmdir);
            float ang1 = GeometryHelper.Angle(-dir.normalized, cmdir);
            if (ang0 < 45f || ang1 < 45f)
            {
                lable.gameObject.SetActive(false);
                continue;
            }
            else
            {
                lable.gameObject.SetActive(true);
            }

            AddSingeLines(lable);
        }
    }

    /// <summary>
    /// Projects both ends and the midpoint to the screen, centres the label on the midpoint, turns
    /// it along the screen segment and records the world segment for drawing.
    /// </summary>
    private void AddSingeLines(UILableBase3D ui)
    {
        if (ui == null)
        {
            return;
        }

        Vector3 p1 = ui.start;
        Vector3 p2 = ui.end;
        Vector3 center = (p1 + p2) * 0.5f;

        Vector3 s1 = con.WorldPoint3MMToScreenPoint3(p1);
        Vector3 s2 = con.WorldPoint3MMToScreenPoint3(p2);
        Vector3 fcenter = con.WorldPoint3MMToScreenPoint3(center);

        Vector2 s1_2d = new Vector2(s1.x, s1.y);
        Vector2 s2_2d = new Vector2(s2.x, s2.y);
        Vector2 fcenter2 = new Vector2(fcenter.x, fcenter.y);

        ui.SetScreenPos(fcenter2);

        ui.SetAngle(s1_2d, s2_2d);

        lable_lines.Add(new List<Vector3>() { p1, p2 });
    }

    /// <summary>
    /// True only in the free draw state and outside animation, load, screenshot and save states.
    /// </summary>
    private bool CheckShowInputLable()
    {
        if (conmng == null || conmng.state == EditorState.animation || conmng.state == EditorState.load || conmng.state == EditorState.screenshot ||
            conmng.state == EditorState.save || con.drawstate != Scene3DState.free)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True while the model is being dragged freely or along one axis.
    /// </summary>
    private bool CheckMoveHaveInputLableTarget()
    {
        if (con == null)
        {
            return false;
        }

        if (con.drawstate == Scene3DState.on_move_model || con.drawstate == Scene3DState.on_move_model_x ||
            con.drawstate == Scene3DState.on_move_model_y || con.drawstate == Scene3DState.on_move_model_z)
        {
            return true;
        }

        return false;
    }

    private void CheckLablesChooseModelDis()
    {
        // While dragging, the labels are still shown but built as non-interactive.
        bool b_move = CheckMoveHaveInputLableTarget();
        bool baseInt = !b_move;

        if ((!CheckShowInputLable() && !b_move) || conmng == null || con == null || conmng.mng == null)
        {
            ClearOnDrawLabelsChooseModelDis();
            return;
        }

        List<GLDrawObj3D> curentChoose = con.GetLastCurentChoose();

        if (curentChoose == null || curentChoose.Count == 0)
        {
            ClearOnDrawLabelsChooseModelDis();
            return;
        }

        GLDrawObj3DHouseModel gobj = curentChoose[0] as GLDrawObj3DHouseModel;

        if (gobj == null || !gobj.GetShowChooseLable())
        {
            ClearOnDrawLabelsChooseModelDis();
            return;
        }

        // Skips the rebuild when the model is unchanged, labels already exist and their
        // interactivity still matches.
        if (gobj.b_change == false && labels_choose_model_dis.Count != 0 && labels_choose_model_dis_interactable == baseInt)
        {
            return;
        }

        ClearOnDrawLabelsChooseModelDis();

        // Resetting the change flag lets later calls reuse these labels until the model changes
        // again.
        gobj.SetIsChange(false);
        labels_choose_model_dis_interactable = baseInt;

        int start_height = conmng.mng.GetLayerStartHeight();
        int layer_height = conmng.mng.GetLayerHeight();

        Vector3 forward = gobj.forward;
        Vector3 right = gobj.right;
        Vector3 up = gobj.up;

        // Box centre scaled by 1000 into the units of the room polygons and layer heights;
        // GetAction divides by 1000 to go back.
        Vector3 center = gobj.box_center * 1000;
        int width = gobj.zoomWidth;
        int high = gobj.zoomHigh;
        int thick = gobj.zoomThick;

        NewRoomMng room = gobj.GetInRoomInfo(conmng.mng, false);

        if (room != null)
        {
            // The room outline and every pillar outline are all candidate boundaries, so each ray
            // stops at whichever one it meets nearest.
            List<List<Vector2>> pol_in_vs = new List<List<Vector2>>();
            pol_in_vs.Add(room.GetRoomPolygon());

            List<NewZhuziMng> zhuzis = conmng.mng.GetZhuzis();
            if (zhuzis != null)
            {
                for (int i = 0; i < zhuzis.Count; i++)
                {
                    if (zhuzis[i] == null)
                    {
                        continue;
                    }
                    pol_in_vs.Add(zhuzis[i].GetPolygon());
                }
            }

            // The four horizontal rays start half the thickness out along forward and half the
            // width out along right.
            AddChooseDis(gobj, center, forward, thick * 0.5f, pol_in_vs, baseInt);
            AddChooseDis(gobj, center, -forward, thick * 0.5f, pol_in_vs, baseInt);

            AddChooseDis(gobj, center, right, width * 0.5f, pol_in_vs, baseInt);
            AddChooseDis(gobj, center, -right, width * 0.5f, pol_in_vs, baseInt);

            // Vertical labels skip the polygon search and run from the top face to the layer top,
            // and from the bottom face to the layer start height, at the centre's x and z.
            AddChooseDis(gobj, center + up * high * 0.5f, new Vector3(center.x, start_height + layer_height, center.z), up, high * 0.5f, baseInt);
            AddChooseDis(gobj, center - up * high * 0.5f, new Vector3(center.x, start_height, center.z), -up, high * 0.5f, baseInt);
        }
        else
        {
            ClearOnDrawLabelsChooseModelDis();
        }

    }

    /// <summary>
    /// Casts a 100000-long ray in the XZ plane from the centre, tests every polygon edge including
    /// the closing edge, and keeps the hit nearest the face point c1 + v1 * d. For example, with
    /// centre (0,0), direction (1,0), d = 300 and a wall at x = 1000, the hit is (1000,0) at 700
    /// from the face. The label then runs from (300,y,0) to (1000,y,0).
    /// </summary>
    private void AddChooseDis(GLDrawObj3DHouseModel m, Vector3 c3, Vector3 dir3, float d, List<List<Vector2>> pol_in_vs, bool b_interactable)
    {
        if (pol_in_vs == null)
        {
            return;
        }

        Vector2 v1 = new Vector2(dir3.x, dir3.z).normalized;
        Vector2 c1 = new Vector2(c3.x, c3.z);
        Vector2 c2 = c1 + v1 * 100000f;

        float min_dis = float.MaxValue;
        Vector2? closest_point = null;

        for (int i = 0; i < pol_in_vs.Count; i++)
        {
            for (int j = 0; j < pol_in_vs[i].Count; j++)
            {
                Vector2 p1 = pol_in_vs[i][j];
                Vector2 p2 = pol_in_vs[i][(j + 1) % pol_in_vs[i].Count];
                Vector2 p = Vector2.zero;
                if (GeometryHelper.CheckSegmentIntersect(c1, c2, p1, p2, ref p, 0.01f))
                {
                    float dis = Vector2.Distance(c1 + v1 * d, p);

                    if (dis < min_dis)
                    {
                        min_dis = dis;
                        closest_point = p;
                    }
                }
            }
        }


        if (closest_point.HasValue)
        {
            // The hit takes the centre's height, so the label stays level.
            Vector3 p = new Vector3(closest_point.Value.x, c3.y, closest_point.Value.y);
            AddChooseDis(m, c3 + dir3 * d, p, dir3, d, b_interactable);
        }
    }

    private void AddChooseDis(GLDrawObj3DHouseModel m, Vector3 p1, Vector3 p2, Vector3 forward, float dd, bool b_interactable)
    {
        // Gaps within 1 unit produce no label.
        if (GeometryHelper.CheckEqual(p1, p2, 1f))
        {
            return;
        }

        UILableInputSize3D l = GetUILableInputSize3D();
        // The text is the rounded distance, so a gap of 699.6 shows as 700.
        l.SetData(p1, p2, Mathf.RoundToInt(Vector3.Distance(p1, p2)).ToString(), GetAction(m, forward, p2, dd), b_interactable);
        l.gameObject.SetActive(true);
        labels_choose_model_dis.Add(l);
    }

    /// <summary>
    /// The returned callback captures the model, direction, target and half-size at build time and
    /// places the model so that its face sits the entered distance from the target.
    /// </summary>
    private Action<int> GetAction(GLDrawObj3DHouseModel m, Vector3 dir, Vector3 target, float dd)
    {
        return (int d) =>
        {
            if (m != null)
            {
                // Offset from box centre to anchor, read when the callback runs, so that
                // SetGroupPosition receives an anchor position rather than a centre.
                Vector3 omid = m.anchor_type - m.box_center;

                // For example, with target x = 1000, dir +x, dd = 300 and 500 entered, the new
                // centre is at 1000 - 800 = 200, giving 0.2 after scaling, and the face at 500
                // leaves a 500 gap.
                Vector3 target_pos = (target - dir.normalized * (d + dd)) / 1000f + omid;

                m.SetGroupPosition(target_pos);
                OnChangeModel();
            }
        };
    }
}
