/*
 * Manages one custom cut line inside a plane mesh kit. It builds an open line from its data record
 * and finds the areas on either side of it. From their offsets it derives the depth step and base
 * level of the round geometry along the line. The Init methods depend on each other in order:
 * InitLine sets template_line and template_paths, InitBelongAreas sets left and right, and
 * InitRoundDoffset sets d_offset and start_offset. InitRoundAllInfo then reads the neighbouring
 * cut lines and stores the cut pieces, and InitRound builds objects from those stored paths. The
 * editing methods change template_line and write its start, end and parameter string back to the
 * data record.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewCustomCutLineMng : NewCustomLineMng, Chamfer.IPointLine
{
    /// <summary>
    /// Open line built from the data record by InitLine. It is the key used to find this line in an
    /// area's sorted list and wise dictionary, and every edit method changes it.
    /// </summary>
    private LineOpen template_line{ get; set; }
    /// <summary>
    /// Areas on each side of the line, filled by the kit in InitBelongAreas. Either or both can be
    /// null, and every offset computation branches on which ones are present.
    /// </summary>
    private NewCustomCutLinePlaneMesh left{ get; set; }
    private NewCustomCutLinePlaneMesh right{ get; set; }
    /// <summary>
    /// Sampled points of template_line, copied in InitLine. Neighbouring cut lines read this list
    /// directly in InitRoundAllInfo.
    /// </summary>
    protected List<Vector2> template_paths{ get; set; }
    /// <summary>
    /// Strip polygon around the path, widened by half the edge bar profile width. It is null when
    /// the data has no edge bar.
    /// </summary>
    private List<List<Vector2>> template_edgebar_pol{ get; set; }

    public Data.Common.CPlaneChamfer cham{ get; private set; }
    public ChamferingBase cham_obj{ get; private set; }

    /// <summary>
    /// Straight-plane kit that InitRound creates for a two-point line without light. It is not the
    /// owning kit that the Init methods fetch with GetBelong. MirrorX mirrors it along with the
    /// line.
    /// </summary>
    private NewPlaneMeshKit kit;
    private List<Vector2> last_paths_left;
    private List<Vector2> last_paths_right;

    public void InitLine()
    {
        Data.House.Client.CPlaneCustomCutLine data = this.GetDataRef<Data.House.Client.CPlaneCustomCutLine>();
        // Without data or a line the method returns before touching the path lists, so the values
        // from an earlier call stay.
        if (data == null)
        {
            return;
        }
        Data.Common.DOpenLine d_line = data.GetLine();
        if (d_line == null)
        {
            return;
        }
        template_line = LineOpen.Get(
            (Data.Common.EnumLineType)d_line.GetLineType(), 
            d_line.GetStart(), 
            d_line.GetEnd(), 
            d_line.GetLineParString()
        );
        // Each list gets its own copy of the sampled points, so reversing or editing one leaves
        // the others as they are.
        template_paths = new List<Vector2>();
        last_paths_left = new List<Vector2>();
        last_paths_right = new List<Vector2>();
        List<Vector2> l_paths = template_line.GetPaths();
        template_paths.AddRange(l_paths);
        last_paths_left.AddRange(l_paths);
        last_paths_right.AddRange(l_paths);
    }

    public void InitBelongAreas()
    {
        // Both sides are cleared first, so a missing kit leaves no stale areas from a previous
        // call.
        this.left = null;
        this.right = null;
        NewPlaneMeshKit kit = this.GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            return;
        }
        NewCustomCutLinePlaneMesh left = null, right = null;
        kit.FindCutLineBelongAreas(this, ref left, ref right);
        this.left = left;
        this.right = right;
    }

    public void InitRoundDoffset()
    {
        // d_offset is the level difference across the line. It is taken between the two side
        // areas, or between the single area and the area it belongs to, or against zero when it
        // belongs to none. For example, left 18 and right 5 give 13.
        if (left != null && right != null)
        {
            d_offset = left.GetOffset() - right.GetOffset();
        }
        else if (left != null)
        {
            if (left.GetBelongArea() != null)
            {
                d_offset = left.GetOffset() - left.GetBelongArea().GetOffset();
            }
            else
            {
                d_offset = left.GetOffset();
            }
        }
        else if (right != null)
        {
            if (right.GetBelongArea() != null)
            {
                d_offset = right.GetOffset() - right.GetBelongArea().GetOffset();
            }
            else
            {
                d_offset = right.GetOffset();
            }
        }
        // With neither side present no branch runs, so d_offset keeps its previous value and is
        // only made non-negative.
        d_offset = Mathf.Abs(d_offset);
        // start_offset is the lower of the same two levels, and the round pieces are later moved
        // to it. Left 18 and right 5 give 5, and a lone left area at -10 with no parent gives
        // min(-10, 0) = -10.
        if (left != null && right != null)
        {
            start_offset = Mathf.Min(left.GetOffset(), right.GetOffset());
        }
        else if (left != null)
        {
            if (left.GetBelongArea() != null)
            {
                start_offset = Mathf.Min(left.GetOffset(), left.GetBelongArea().GetOffset());
            }
            else
            {
                start_offset = Mathf.Min(left.GetOffset(), 0);
            }
        }
        else if (right != null)
        {
            if (right.GetBelongArea() != null)
            {
                start_offset = Mathf.Min(right.GetOffset(), right.GetBelongArea().GetOffset());
            }
            else
            {
                start_offset = Mathf.Min(right.GetOffset(), 0);
            }
        }
    }

    public void InitLastEdgebarPolChamfer2()
    {
        // Cleared first, so a missing data record leaves no polygon from an earlier call.
        template_edgebar_pol = null;
        Data.House.Client.CPlaneCustomCutLine data = GetDataRef<Data.House.Client.CPlaneCustomCutLine>();
        if (data == null)
        {
            return;
        }
        if (data.CheckEdgebar())
        {
            EdgeBarProfileBase eb = EdgeBarProfileBase.Get(data.GetEdgeBarProfileType(), data.GetEdgeBarProfileParString());
            // Reads template_paths, so InitLine must have run first. The single open path is
            // offset with butt ends by half the profile's X size, which gives a strip of full
            // profile width centred on the line.
            template_edgebar_pol = PlaneHelper.Cli.OffsetOpenButt(new List<List<Vector2>>
            {
                template_paths
            }, eb.GetX() / 2f);
        }
        else
        {
            template_edgebar_pol = null;
        }
    }

    /// <summary>
    /// Builds the round, inside-corner, outside-corner and edge bar pieces along this line in kit
    /// space. It relies on left and right from InitBelongAreas and start_offset from
    /// InitRoundDoffset. Any missing context makes it return before the stored paths are replaced.
    /// </summary>
    public void InitRoundAllInfo()
    {
        NewPlaneMeshKit kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        List<Vector2> line_path = template_paths;
        if (line_path == null || line_path.Count < 2)
        {
            return;
        }
        //赋值一份line_path
        List<Vector2> new_path = new List<Vector2>();
        new_path.AddRange(line_path);
        //找到上一个和下一个线段
        NewCustomCutLinePlaneMesh atare = null;
        NewCustomCutLineMng lprve = null;
        NewCustomCutLineMng lnext = null;
        // atare is the lower of the side areas. The neighbours are the lines before and after this
        // one in atare's sorted outline.
        FindPrveNext(ref atare, ref lprve, ref lnext);
        if (atare == null)
        {
            return;
        }
        if (atare.GetLinesSort() == null)
        {
            return;
        }
        Dictionary<LineOpen, bool> dic_wise = atare.GetLineWise();
        if (dic_wise == null)
        {
            return;
        }
        if (lprve == null || lnext == null)
        {
            return;
        }
        if (lprve.template_line == null || lnext.template_line == null)
        {
            return;
        }
        if (lprve.template_paths == null || lnext.template_paths == null)
        {
            return;
        }
        if (lprve.template_paths.Count < 2 || lnext.template_paths.Count < 2)
        {
            return;
        }
        //把上一个线段与下一个线段赋值
        List<Vector2> prve_path = new List<Vector2>();
        List<Vector2> next_path = new List<Vector2>();
        prve_path.AddRange(lprve.template_paths);
        next_path.AddRange(lnext.template_paths);
        //判断上一个线段是否顺逆
        if (dic_wise != null)
        {
            // Each path whose line maps to true in the area's wise dictionary is reversed, so each
            // is taken in the orientation the area records for it.
            if (lprve.template_line != null && dic_wise.ContainsKey(lprve.template_line) && dic_wise[lprve.template_line])
            {
                prve_path.Reverse();
            }
            if (lnext.template_line != null && dic_wise.ContainsKey(lnext.template_line) && dic_wise[lnext.template_line])
            {
                next_path.Reverse();
            }
        }
        //判断当前线段是否顺逆
        if (dic_wise != null && template_line != null && dic_wise.ContainsKey(template_line) && dic_wise[template_line])
        {
            new_path.Reverse();
        }
        //处理特殊位置的上一个和下一个位置问题
        if (left != null && right != null)
        {
            new_path.Reverse();
            prve_path.Reverse();
            next_path.Reverse();
            List<Vector2> temp0 = prve_path;
            prve_path = next_path;
            next_path = temp0;
            NewCustomCutLineMng lTemp0 = lprve;
            lprve = lnext;
            lnext = lTemp0;
        }
        else if (left != null)
        {
            if (left.GetBelongArea() != null)
            {
                float center_offset = left.GetBelongArea().GetOffset();
                float left_offset = left.GetOffset();
                if (center_offset > left_offset)
                {
                    new_path.Reverse();
                    prve_path.Reverse();
                    next_path.Reverse();
                    List<Vector2> temp0 = prve_path;
                    prve_path = next_path;
                    next_path = temp0;
                    NewCustomCutLineMng lTemp0 = lprve;
                    lprve = lnext;
                    lnext = lTemp0;
                }
            }
        }
        else if (right != null)
        {
            if (right.GetBelongArea() != null)
            {
                float center_offset = right.GetBelongArea().GetOffset();
                float right_offset = right.GetOffset();
                if (center_offset > right_offset)
                {
                    new_path.Reverse();
                    prve_path.Reverse();
                    next_path.Reverse();
                    List<Vector2> temp0 = prve_path;
                    prve_path = next_path;
                    next_path = temp0;
                    NewCustomCutLineMng lTemp0 = lprve;
                    lprve = lnext;
                    lnext = lTemp0;
                }
            }
        }
        //得到prve_yinjiao(prve_path的倒二位置)
        //得到next_yinjiao(next_path的第二位置)
        Vector2 prve_yinjiao = Vector2.zero;
        Vector2 next_yinjiao = Vector2.zero;
        //得到prve_yangjiao(prve_path的倒二位置)
        //得到next_yangjiao(next_path的第二位置)
        Vector2 prve_yangjiao = Vector2.zero;
        Vector2 next_yangjiao = Vector2.zero;
        Vector2 prve_round_node = Vector2.zero;
        Vector2 next_round_node = Vector2.zero;
        Vector2 prve_edgebar = Vector2.zero;
        Vector2 next_edgebar = Vector2.zero;
        // For each kind of piece, the neighbour's flags choose whether its real point or a
        // straight extension of this line is used.
        bool b_yinjiao_prve = lprve.CheckYinJiao();
        bool b_yinjiao_next = lnext.CheckYinJiao();
        bool b_yangjiao_prve = lprve.CheckYangJiao();
        bool b_yangjiao_next = lnext.CheckYangJiao();
        bool b_light_prve = lprve.CheckHaveLightWith();
        bool b_light_next = lnext.CheckHaveLightWith();
        TakePrveNext(
            ref prve_yinjiao, 
            ref next_yinjiao, 
            b_yinjiao_prve,
            b_yinjiao_next, 
            prve_path, 
            next_path, 
            new_path
        );
        TakePrveNext(
            ref prve_yangjiao,
            ref next_yangjiao,
            b_yangjiao_prve,
            b_yangjiao_next,
            prve_path,
            next_path,
            new_path
        );
        TakePrveNext(
            ref prve_round_node,
            ref next_round_node,
            b_light_prve,
            b_light_next,
            prve_path,
            next_path,
            new_path
        );
        // Edge bar ends always use the straight extension of new_path, never the neighbours.
        TakePrveNext(
            ref prve_edgebar,
            ref next_edgebar,
            false,
            false,
            prve_path,
            next_path,
            new_path
        );
        List<List<Vector2>> paths = new List<List<Vector2>>();

        List<Vector2> r_prve_round_path2 = new List<Vector2>();
        List<Vector2> r_next_round_path2 = new List<Vector2>();

        List<Vector2> r_prve_yinjiao_path2 = new List<Vector2>();
        List<Vector2> r_next_yinjiao_path2 = new List<Vector2>();

        List<Vector2> r_prve_yangjiao_path2 = new List<Vector2>();
        List<Vector2> r_next_yangjiao_path2 = new List<Vector2>();

        List<Vector2> r_prve_ebline_path2 = new List<Vector2>();
        List<Vector2> r_next_ebline_path2 = new List<Vector2>();

        // Holes from every entry of the kit's dictionary are merged into one list, skipping null
        // values, and passed to the cut together with the path.
        Dictionary<object, List<List<Vector2>>> dic = kit.GetDWHole2Dic();
        List<List<Vector2>> holes = new List<List<Vector2>>();
        if (dic != null)
        {
            foreach (KeyValuePair<object, List<List<Vector2>>> v in dic)
            {
                if (v.Value == null)
                {
                    continue;
                }
                holes.AddRange(v.Value);
            }
        }
        // Fills paths and the eight end lists in place. The order of the arguments pairs each end
        // point with its output list.
        PathLineCut.TakePathInfo(
            holes,
            new_path,

            paths, 
            prve_yinjiao,
            next_yinjiao,
            r_prve_yinjiao_path2,
            r_next_yinjiao_path2,

            prve_yangjiao,
            next_yangjiao,
            r_prve_yangjiao_path2,
            r_next_yangjiao_path2,

            prve_round_node,
            next_round_node,
            r_prve_round_path2,
            r_next_round_path2,

            prve_edgebar,
            next_edgebar,
            r_prve_ebline_path2,
            r_next_ebline_path2
        );
        // The 2D results are converted into kit space, then all moved by start_offset along the
        // kit's forward axis, so they sit at the lower level from InitRoundDoffset.
        this.paths = kit.Vector2ToVector3(paths);

        this.prve_round = kit.Vector2ToVector3(r_prve_round_path2);
        this.next_round = kit.Vector2ToVector3(r_next_round_path2);

        this.prve_yinjiao = kit.Vector2ToVector3(r_prve_yinjiao_path2);
        this.next_yinjiao = kit.Vector2ToVector3(r_next_yinjiao_path2);

        this.prve_yangjiao = kit.Vector2ToVector3(r_prve_yangjiao_path2);
        this.next_yangjiao = kit.Vector2ToVector3(r_next_yangjiao_path2);

        this.prve_ebline = kit.Vector2ToVector3(r_prve_ebline_path2);
        this.next_ebline = kit.Vector2ToVector3(r_next_ebline_path2);

        float dist = start_offset;

        GeometryHelper.Move(kit.GetForward() * dist, this.paths);

        GeometryHelper.Move(kit.GetForward() * dist, this.prve_round);
        GeometryHelper.Move(kit.GetForward() * dist, this.next_round);

        GeometryHelper.Move(kit.GetForward() * dist, this.prve_yinjiao);
        GeometryHelper.Move(kit.GetForward() * dist, this.next_yinjiao);

        GeometryHelper.Move(kit.GetForward() * dist, this.prve_yangjiao);
        GeometryHelper.Move(kit.GetForward() * dist, this.next_yangjiao);

        GeometryHelper.Move(kit.GetForward() * dist, this.prve_ebline);
        GeometryHelper.Move(kit.GetForward() * dist, this.next_ebline);
    }

    /// <summary>
    /// Chooses the point before each end of path2. When the flag is set, the start uses the
    /// previous neighbour's second-to-last point and the end uses the next neighbour's second
    /// point. Otherwise the end point is mirrored away from its inner neighbour: for path2
    /// (0,0),(10,0) with both flags false this gives (-10,0) and (20,0). If any path has fewer than
    /// two points, the refs are left as they were.
    /// </summary>
    private void TakePrveNext(
        ref Vector2 prve_yinjiao,
        ref Vector2 next_yinjiao,
        bool b_yinjiao_prve,
        bool b_yinjiao_next,
        List<Vector2> prve_path2,
        List<Vector2> next_path2,
        List<Vector2> path2
    )
    {
        if (path2 == null || path2.Count < 2)
        {
            return;
        }
        if (prve_path2 == null || prve_path2.Count < 2)
        {
            return;
        }
        if (next_path2 == null || next_path2.Count < 2)
        {
            return;
        }
        if (b_yinjiao_prve)
        {
            prve_yinjiao = prve_path2[prve_path2.Count - 2];
        }
        else
        {
            Vector2 a = path2[0];
            Vector2 b = path2[1];
            prve_yinjiao = a + (a - b);
        }
        if (b_yinjiao_next)
        {
            next_yinjiao = next_path2[1];
        }
        else
        {
            Vector2 a = path2[path2.Count - 1];
            Vector2 b = path2[path2.Count - 2];
            next_yinjiao = a + (a - b);
        }
    }

    /// <summary>
    /// Picks the side area with the lower offset, or left on a tie. It then finds the cut line
    /// managers whose lines sit just before and after template_line in that area's sorted list. The
    /// outputs stay null when nothing matches.
    /// </summary>
    private void FindPrveNext(ref NewCustomCutLinePlaneMesh atare, ref NewCustomCutLineMng lprve, ref NewCustomCutLineMng lnext)
    {
        if (left != null && right != null)
        {
            if (left.GetOffset() <= right.GetOffset())
            {
                atare = left;
            }
            else if (left.GetOffset() > right.GetOffset())
            {
                atare = right;
            }
        }
        else if (left != null)
        {
            atare = left;
        }
        else if (right != null)
        {
            atare = right;
        }
        if (atare == null)
        {
            return;
        }
        List<LineOpen> lines_sort = atare.GetLinesSort();
        if (lines_sort == null)
        {
            return;
        }
        List<NewCustomCutLineMng> lines_info = atare.GetOutLines();
        if (lines_info == null)
        {
            return;
        }
        for (int i = 0; i < lines_sort.Count; i++)
        {
            if (lines_sort[i] != null && lines_sort[i] == template_line)
            {
                // Indices wrap around, so the outline is treated as closed. With four lines, i = 0
                // gives previous index 3 and next index 1.
                LineBase line_prve = lines_sort[(i - 1 + lines_sort.Count) % lines_sort.Count];
                LineBase line_next = lines_sort[(i + 1) % lines_sort.Count];
                // Managers are matched by their template_line reference. The search stops once
                // both are found, and it returns after the first match of this line even if a
                // neighbour is missing.
                for (int k = 0; k < lines_info.Count; k++)
                {
                    if (lines_info[k].template_line == line_prve)
                    {
                        lprve = lines_info[k];
                    }
                    if (lines_info[k].template_line == line_next)
                    {
                        lnext = lines_info[k];
                    }
                    if (lprve != null && lnext != null)
                    {
                        return;
                    }
                }
                return;
            }
        }
    }

    /// <summary>
    /// Builds the round geometry in one of two exclusive forms and destroys the other. It makes a
    /// mesh from the data's plane when the data has light or the first path has more than two
    /// points. Otherwise it makes a straight kit spanning the first two points, with depth
    /// d_offset.
    /// </summary>
    protected override void InitRound()
    {
        NewPlaneMeshKit kit = GetBelong<NewPlaneMeshKit>();
        Data.House.Client.CPlaneCustomRound data = GetDataRef<Data.House.Client.CPlaneCustomRound>();
        bool b_create = true;
        // A zero d_offset means no level difference, so nothing is built and any earlier objects
        // are removed.
        if (
            kit == null
            || data == null
            || data.round == null
            || data.round.plane == null
            || profile == null
            || d_offset == 0.0f
            || template_line == null
            || paths == null
            || paths.Count < 1
            || paths[0].Count < 2
        )
        {
            b_create = false;
        }
        if (b_create == false)
        {
            DestroyGameObject(ref round);
            DestroyGameObject(ref roundlight);
            DestroyGameObject(ref this.kit);
            return;
        }
        if (data.CheckHaveLightWith() || paths[0].Count > 2)
        {
            DestroyGameObject(ref this.kit);
            InitCreateDeleteDataMeshMngByData(this, ref round, data.round.plane);
            if (round != null)
            {
                round.Init();
                if (data.CheckHaveLightWith())
                {
                    // The light object is made from the same plane data as round, and only when
                    // round exists.
                    InitCreateDeleteDataMeshMngByData(this, ref roundlight, data.round.plane);
                    if (roundlight != null)
                    {
                        roundlight.Init();
                    }
                }
                else
                {
                    DestroyGameObject(ref roundlight);
                }
            }
        }
        else
        {
            DestroyGameObject(ref round);
            DestroyGameObject(ref roundlight);
            // A kit of another type is destroyed first, then the straight kit is passed by ref to
            // InitCreateDeleteDataMngByData.
            NewPlaneMeshKitStraight tkit = this.kit as NewPlaneMeshKitStraight;
            if (tkit == null)
            {
                DestroyGameObject(ref this.kit);
            }
            InitCreateDeleteDataMngByData(this, ref tkit, data.round.plane);
            Vector3 p0 = paths[0][0];
            Vector3 p1 = paths[0][1];
            this.kit = tkit;
            tkit.SetPlaneType(PlaneType.other);
            // When CheckIsReverse is true the two points are swapped, so the straight piece runs
            // from the other end. The forward axis comes from the owning kit, not this.kit.
            if (CheckIsReverse())
            {
                tkit.SetDataBase(
                    kit.GetForward(),
                    p1,
                    p0,
                    d_offset,
                    null
                );
            }
            else
            {
                tkit.SetDataBase(
                    kit.GetForward(),
                    p0,
                    p1,
                    d_offset,
                    null
                );
            }
            if (this.kit != null)
            {
                this.kit.Init();
            }            
        }
    }

    public int GetCutLineID()
    {
        // Returns -1 when the manager has no cut line data.
        Data.House.Client.CPlaneCustomCutLine data = GetDataRef<Data.House.Client.CPlaneCustomCutLine>();
        if (data == null)
        {
            return -1;
        }
        return data.GetCutLineID();
    }

    public LineOpen GetTemplateLineOpen()
    {
        return template_line;
    }

    public List<Vector2> GetCurentLinePath()
    {
        return template_paths;
    }

    public List<List<Vector2>> GetCurentEdgebarPol()
    {
        return template_edgebar_pol;
    }

    public NewPlaneMeshKit GetKit()
    {
        return kit;
    }

    public NewCustomCutLinePlaneMesh GetAreaLeft()
    {
        return left;
    }

    public NewCustomCutLinePlaneMesh GetAreaRight()
    {
        return right;
    }

    /// <summary>
    /// Copies the start, end and parameter string of template_line back into the data record, so
    /// the data follows every edit. template_paths is not resampled here; only InitLine rebuilds
    /// it.
    /// </summary>
    private void UpdateLineDataByLine()
    {
        Data.House.Client.CPlaneCustomCutLine data = GetDataRef<Data.House.Client.CPlaneCustomCutLine>();
        if (data == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        data.ChangeStart(template_line.start);
        data.ChangeEnd(template_line.end);
        data.ChangeParString(template_line.par_str);
    }

    public void Rotate(Vector2 c, int angle)
    {
        // Every edit below returns without change when template_line is null. Otherwise it writes
        // the edited line back through UpdateLineDataByLine.
        if (template_line == null)
        {
            return;
        }
        this.template_line.Rotate(c, angle);
        UpdateLineDataByLine();
    }

    public void MirrorX(int center)
    {
        if (template_line == null)
        {
            return;
        }
        this.template_line.MirrorX(center);
        UpdateLineDataByLine();
        // The straight kit, if one exists, is mirrored along with the line.
        if (kit != null)
        {
            kit.MirrorX();
        }
    }

    public void MirrorY(int center)
    {
        if (template_line == null)
        {
            return;
        }
        this.template_line.MirrorY(center);
        UpdateLineDataByLine();
        if (kit != null)
        {
            kit.MirrorX();
        }
    }

    public void ChangeArcLineNode(Vector2 node)
    {
        // Each node edit does nothing unless template_line is of the matching line type.
        LineOpenArc line_node = template_line as LineOpenArc;
        if (line_node == null)
        {
            return;
        }
        line_node.SetNode(node);
        UpdateLineDataByLine();
    }

    public void ChangeSinLineNode(Vector2 node)
    {
        LineOpenSin line_sin = template_line as LineOpenSin;
        if (line_sin == null)
        {
            return;
        }
        line_sin.SetNode(node);
        UpdateLineDataByLine();
    }

    public void ChangeBezierLineNode1(Vector2 node)
    {
        LineBezier line_bezier = template_line as LineBezier;
        if (line_bezier == null)
        {
            return;
        }
        line_bezier.SetNode1(node);
        UpdateLineDataByLine();
    }

    public void ChangeBezierLineNode2(Vector2 node)
    {
        LineBezier line_bezier = template_line as LineBezier;
        if (line_bezier == null)
        {
            return;
        }
        line_bezier.SetNode2(node);
        UpdateLineDataByLine();
    }

    public override void StretchMaxY(float min, float max, float d)
    {
        // The stretch overrides pass the bounds and distance straight to the line, then write the
        // result back to the data.
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMaxY(min, max, d);
        UpdateLineDataByLine();
    }

    public override void StretchMinY(float min, float max, float d)
    {
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMinY(min, max, d);
        UpdateLineDataByLine();
    }

    public override void StretchMinX(float min, float max, float d)
    {
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMinX(min, max, d);
        UpdateLineDataByLine();
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMaxX(min, max, d);
        UpdateLineDataByLine();
    }

    public LineOpen IGetOpenLine()
    {
        // These Chamfer.IPointLine accessors expose the template line and its sampled path.
        return GetTemplateLineOpen();
    }

    public List<Vector2> IGetLastPaths()
    {
        return template_paths;
    }
}
