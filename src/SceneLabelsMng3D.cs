/*
 * For a selected ModelObj3D in the 3D view, shows up to six editable distance labels. Four run
 * horizontally from the box faces to the nearest room or column edge, and two run vertically to
 * the layer top and bottom. Check rebuilds the labels only when the model reports a change or none
 * are shown, then recomputes every label's screen placement and line. Draw renders those lines
 * with GL in skin colour 3. Labels are pooled, and entering a value moves the model so the gap
 * matches, then raises OnActionChangeModel.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DrawObjs;
using System;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Rendering;
using RP_Effect;

public class SceneLabelsMng3D : SceneLabelsMngBase
{
    #region 变量
    const int label_size_magin_sp = 30;
    const int label_size_dx_sp = 30;
    const int label_size_jt_sp = 30;

    [SerializeField]
    UILableInputSize3D choose_model_dis_prefab;
    Transform lable_parent;
    public Action OnActionChangeModel;

    #endregion



    /// <summary>
    /// Inactive labels waiting for reuse.
    /// </summary>
    List<UILableInputSize3D> lables_choose_model_dis_pool { get; set; }
    /// <summary>
    /// Labels currently shown. lable_lines holds one world start and end pair per label, rebuilt on
    /// every Check.
    /// </summary>
    public List<UILableInputSize3D> labels_choose_model_dis { get; private set; }
    public List<List<Vector3>> lable_lines { get; private set; }

    SceneController3D drawController;
    public void SetComponents(Camera cam, Transform lable_parent, SceneController3D drawController, UILableextSize3D move_model_dis_prefab, UILableInputSize3D choose_model_dis_prefab)
    {
        this.camera23D = cam;
        this.lable_parent = lable_parent;
        this.drawController = drawController;
        this.choose_model_dis_prefab = choose_model_dis_prefab;
    }

    private void OnDestroy()
    {
        this.OnActionChangeModel = null;
    }
    protected override void Init()
    {
        // Every other member assumes these lists exist.
        lables_choose_model_dis_pool = new List<UILableInputSize3D>();

        labels_choose_model_dis = new List<UILableInputSize3D>();

        lable_lines = new List<List<Vector3>>();
    }

    /////////////////////////////////////////////
    public override void Draw()
    {
        if (b_in_render)
        {
            return;
        }
        if (!drawController.b_active)
        {
            return;
        }
        DrawLableLines();
    }

    public override void Check()
    {
        if (b_in_render)
        {
            return;
        }
        if (!drawController.b_active)
        {
            return;
        }
        CheckLablesChooseModelDis();
        CheckLines();
    }

    public override void Clear()
    {
        ClearOnDrawLabelsChooseModelDis();
        ClearLines();
    }

    private void ClearLines()
    {
        lable_lines.Clear();
    }

    void ClearOnDrawLabelsChooseModelDis()
    {
        for (int i = 0; i < labels_choose_model_dis.Count; i++)
        {
            UILableBase3D ui = labels_choose_model_dis[i];
            if (ui != null)
            {
                AddPool(ui);
            }
        }
        labels_choose_model_dis.Clear();
    }

    /// <summary>
    /// Only UILableInputSize3D instances enter the pool; they are deactivated first.
    /// </summary>
    private void AddPool(object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (obj is UILableInputSize3D)
        {
            UILableInputSize3D ttt = obj as UILableInputSize3D;
            ttt.gameObject.SetActive(false);
            lables_choose_model_dis_pool.Add(ttt);
        }
    }

    /// <summary>
    /// Takes the first pooled label, or creates one under lable_parent. A pooled label is still
    /// inactive, so the caller activates it.
    /// </summary>
    private UILableInputSize3D GetUILableInputSize3D()
    {
        if (lables_choose_model_dis_pool.Count == 0)
        {
            return GameObject.Instantiate<UILableInputSize3D>(choose_model_dis_prefab, lable_parent);
        }
        UILableInputSize3D go = lables_choose_model_dis_pool[0];
        lables_choose_model_dis_pool.RemoveAt(0);
        return go;
    }

    /// <summary>
    /// Places the label at the screen projection of the segment midpoint and angles it along the
    /// projected segment. The world endpoints are kept for DrawLableLines.
    /// </summary>
    void AddSingeLines(UILableBase3D ui)
    {
        if (ui == null)
        {
            return;
        }
        Vector3 start_pos = ui.start;
        Vector3 end_pos = ui.end;
        Vector3 vv = (start_pos + end_pos) * 0.5f;
        Vector2 p1 = WorldToScreenPoint_Perspective(start_pos);
        Vector2 p2 = WorldToScreenPoint_Perspective(end_pos);
        Vector2 p3 = WorldToScreenPoint_Perspective(vv);
        ui.SetScreenPos(p3);
        ui.SetAngle(p1, p2);
        lable_lines.Add(new List<Vector3>() { start_pos, end_pos });
    }

    void CheckLines()
    {
        lable_lines.Clear();
        for (int i = 0; i < labels_choose_model_dis.Count; i++)
        {
            UILableInputSize3D ui = labels_choose_model_dis[i];
            if (ui != null)
            {
                AddSingeLines(ui);
            }
        }
    }

    /// <summary>画线</summary>
    void DrawLableLines()
    {
        // PushMatrix and PopMatrix bracket the GL drawing so the matrix state is restored
        // afterward.
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        Color c = SkinManage.Instance.GetSkinColor(3).Value;
        GL.Color(c);
        for (int i = 0; i < lable_lines.Count; i++)
        {
            DrawLine_Add_Perspective(lable_lines[i], false, c);
        }
        GL.End();
        GL.PopMatrix();
    }

    void CheckLablesChooseModelDis()
    {
        // A missing controller or document, or a selection that is not a model, clears all labels.
        if (this.drawController == null || this.drawController.doctrl == null || drawController.curent_choose == null || !(drawController.curent_choose is ModelObj3D))
        {
            ClearOnDrawLabelsChooseModelDis();
            return;
        }
        LayerInfo layer = this.drawController.doctrl.GetLayerInfo();

        ModelObj3D m = drawController.curent_choose as ModelObj3D;
        if (layer == null || m == null)
        {
            ClearOnDrawLabelsChooseModelDis();
            return;
        }
        // An unchanged model keeps its labels. An empty label list forces a rebuild even when
        // nothing changed.
        if (!m.b_change && labels_choose_model_dis.Count != 0)//如果比对未改变
        {
            return;
        }
        //改变
        ClearOnDrawLabelsChooseModelDis();
        // Resetting the flag lets later Checks reuse these labels until the model changes again.
        m.SetIsChange(false);

        //绘制6个输入框
        int y = layer.GetLayerStartHigh();
        int high = layer.GetLayerHeight();
        Vector3 forward = m.forward;
        Vector3 right = m.right;
        Vector3 up = m.up;
        // Scaled by 1000 into the units used for the layer heights and polygons here. GetAction
        // divides by 1000 when moving the model back.
        Vector3 c3 = m.box_center * 1000;

        int fdwidth = m.zoomWidth;
        int fdhigh = m.zoomHigh;
        int fdthick = m.zoomThick;

        RoomInfo r = m.GetInRoomInfo(layer);
        if (r != null)
        {
            List<List<Vector2>> pol_in_vs = new List<List<Vector2>>();

            // Candidate boundaries are the room's inner polygon plus each non-null column polygon
            // of its parent.
            pol_in_vs.Add(r.pol_in_vs);

            //主墙的柱子
            if (r.parent != null && r.parent.zhuzis != null)
            {
                for (int i = 0; i < r.parent.zhuzis.Count; i++)
                {
                    if (r.parent.zhuzis[i] != null)
                    {
                        pol_in_vs.Add(r.parent.zhuzis[i].pol);
                    }
                }
            }

            AddChooseDis(m, c3, forward, fdthick * 0.5f, pol_in_vs);

            AddChooseDis(m, c3, -forward, fdthick * 0.5f, pol_in_vs);

            AddChooseDis(m, c3, right, fdwidth * 0.5f, pol_in_vs);

            AddChooseDis(m, c3, -right, fdwidth * 0.5f, pol_in_vs);

            // The vertical labels run from the top face to y + high, and from the bottom face to
            // y, directly above or below the centre. Example: y = 0, high = 2800, centre height
            // 1000, fdhigh = 600. The top face at 1300 gives a gap of 1500, and the bottom face at
            // 700 gives 700.
            AddChooseDis(m, c3 + up * fdhigh * 0.5f, new Vector3(c3.x, y + high, c3.z), up, fdhigh * 0.5f);

            AddChooseDis(m, c3 - up * fdhigh * 0.5f, new Vector3(c3.x, y, c3.z), -up, fdhigh * 0.5f);
        }
        else
        {
            // A model outside every room gets no labels.
            ClearOnDrawLabelsChooseModelDis();
        }
    }

    /// <summary>主要用于判断 box和柱子</summary>
    private void AddChooseDis(ModelObj3D m, Vector3 c3, Vector3 dir3, float d, List<List<Vector2>> pol_in_vs)
    {
        if (pol_in_vs == null)
        {
            return;
        }
        // Works in the XZ plane with a 100000-unit ray from the centre. Each polygon edge,
        // including the closing edge through the modulo index, is tested against it.
        Vector2 dir = new Vector2(dir3.x, dir3.z).normalized;
        Vector2 c = new Vector2(c3.x, c3.z);
        Vector2 c2 = c + dir * 100000;
        float min_dis = float.MaxValue;
        Vector2? select_pp = null;
        for (int k = 0; k < pol_in_vs.Count; k++)
        {
            for (int i = 0; i < pol_in_vs[k].Count; i++)
            {
                Vector2 p1 = pol_in_vs[k][i];
                Vector2 p2 = pol_in_vs[k][(i + 1) % pol_in_vs[k].Count];
                Vector2 pp = Vector2.zero;
                bool b = GeometryHelper.CheckSegmentIntersect(c, c2, p1, p2, ref pp, 0.01f);
                if (b)
                {
                    // Chooses the hit nearest the face point c + dir * d, not the nearest to the
                    // centre. Example: with d = 300 and hits 500 and 2000 from the centre, the
                    // distances are 200 and 1700, so the first hit is chosen.
                    float dd = Vector2.Distance(c + dir * d, pp);
                    if (dd < min_dis)
                    {
                        min_dis = dd;
                        select_pp = pp;
                    }
                }
            }
        }
        if (select_pp.HasValue)
        {
            // Keeps the centre's height so the label line is horizontal.
            Vector3 p = new Vector3(select_pp.Value.x, c3.y, select_pp.Value.y);

            AddChooseDis(m, c3 + dir3 * d, p, dir3, d);
        }
    }

    /// <summary>绘制距离</summary>
    private void AddChooseDis(ModelObj3D m, Vector3 p1, Vector3 p2, Vector3 forward, float dd)
    {
        // Gaps within 1 unit get no label.
        if (GeometryHelper.CheckEqual(p1, p2, 1))//过近 过滤
        {
            return;
        }
        UILableInputSize3D ui = GetUILableInputSize3D();
        ui.SetData(p1, p2,
        Mathf.RoundToInt(Vector3.Distance(p1, p2)).ToString(),
        GetAction(m, forward, p2, dd),
        true);
        ui.gameObject.SetActive(true);
        labels_choose_model_dis.Add(ui);
    }

    private Action<int> GetAction(ModelObj3D m, Vector3 dir, Vector3 target, float dd)
    {
        return (d) =>
        {
            if (m != null)
            {
                // Places the centre so the face lies d from the target. Example: target x = 5000,
                // direction +x, dd = 300 and typed d = 1000 give a centre at 3700 and a face at
                // 4000. The anchor offset then turns the centre into the group position.
                var t = target - dir.normalized * (d + dd);
                //模型移动的结果
                Vector3 offset = m.anchor_type - m.box_center;
                Vector3 pos = t / 1000f + offset;
                m.SetGroupPosition(pos);
                OnChangeModel();
            }
        };
    }

    private void OnChangeModel()
    {
        if (OnActionChangeModel != null)
        {
            OnActionChangeModel.Invoke();
        }
    }
}
