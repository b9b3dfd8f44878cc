/*
 * Builds a plane mesh whose outline comes from a set of custom cut line managers instead of the
 * base class's own polygon, and forwards most edits to those managers or to their chamfer point
 * objects. InitUseCutLines resolves line IDs stored on the CPlaneCustomCutArea data record into
 * the outlines list through the owning NewPlaneMeshKit. Init then runs InitPolygon, which builds
 * the unchamfered outline and line order from each manager's template line, then InitLastPolygons,
 * which builds the chamfered outline, edge bar polygons and a single NewAreaZLSinge, then
 * InitMesh. Both polygon steps return early while outlines is null. Texture, material, corner,
 * edge bar and light setters fan out to every non-null manager, while the getters read only the
 * first one.
 */
using Chamfer;
using Data.Common;
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class NewCustomCutLinePlaneMesh : NewCustomPlaneMesh
{
    /// <summary>
    /// Filled by InitChamferObj from the unchamfered outline vertices; chamfer queries read only
    /// points[0], while chamfer changes are applied to every entry.
    /// </summary>
    public List<PointObj<NewCustomCutLineMng>> points = null;

    //自定义裁切需要用到的一些数据
    private Dictionary<LineOpen, bool> ls_wise { get; set; }
    /// <summary>
    /// Line order written by GeometryHelper.ToPolygon in InitPolygon and exposed by GetLinesSort.
    /// </summary>
    private List<LineOpen> ls_sort { get; set; }
    /// <summary>
    /// Managers resolved by InitUseCutLines; entries may be null and every loop below skips them,
    /// but the first-entry getters treat a null first entry as "no value".
    /// </summary>
    private List<NewCustomCutLineMng> outlines { get; set; }
    /// <summary>
    /// Rebuilt on each InitPolygon run; maps each distinct template line to the first manager that
    /// produced it.
    /// </summary>
    public Dictionary<LineOpen, NewCustomCutLineMng> dic_mng { get; private set; }

    //弱化父级类Init方法
    public override void Init()
    {
        //1. 获取轮廓边座标,注意自带的橱柜
        this.InitPolygon();

        //2. 获取相应据线
        this.InitLastPolygons();

        //3. Init
        this.InitMesh(null);
    }

    //一定要在Init后调用
    //初始化自定义裁切使用的自定义裁切线
    public void InitUseCutLines()
    {
        // Each early return below leaves outlines as it was, so a previous list (or null) survives
        // when the data record, its line IDs or the kit are missing.
        CPlaneCustomCutArea c = GetDataRef<CPlaneCustomCutArea>();
        if (c == null)
        {
            return;
        }
        //从数据中获取自定义裁切使用的线的id
        List<int> lines_id = c.FindLineIDs();
        // A null or empty ID list counts as "nothing to resolve", not as "clear the lines".
        if (lines_id == null || lines_id.Count == 0)
        {
            return;
        }
        //plankit
        NewPlaneMeshKit plan_kit = GetBelong<NewPlaneMeshKit>();
        if (plan_kit == null)
        {
            return;
        }
        //所有使用到的自定义裁切线
        outlines = plan_kit.FindLines(lines_id);
    }

    //弱化1.获取轮廓边座标,注意自带的橱柜
    //这里用不到自带的橱柜,只获取封闭区域路径
    public override void InitPolygon()
    {
        // With no outlines nothing is rebuilt, so template outlines, bounds, ls_wise and ls_sort
        // keep whatever an earlier run stored.
        if (outlines == null)
        {
            return;
        }
        NewPlaneMeshKit plan_kit = GetBelong<NewPlaneMeshKit>();
        if (plan_kit == null)
        {
            return;
        }

        // The Contains check keeps one entry per template line, which also keeps dic_mng.Add from
        // throwing when two managers return the same line; the first manager wins.
        List<LineOpen> ls = new List<LineOpen>();
        dic_mng = new Dictionary<LineOpen, NewCustomCutLineMng>();
        for (int i = 0; i < outlines.Count; i++)
        {
            NewCustomCutLineMng mng = this.outlines[i];
            if (mng == null)
            {
                continue;
            }
            LineOpen line = mng.GetTemplateLineOpen();
            if (line != null && !ls.Contains(line))
            {
                ls.Add(line);
                dic_mng.Add(line, mng);
            }
        }
        // ToPolygon returns the joined vertex list and fills wise and ls_sort through ref, so
        // fresh containers are passed on every run.
        Dictionary<LineOpen, bool> wise = new Dictionary<LineOpen, bool>();
        List<LineOpen> ls_sort = new List<LineOpen>();
        List<UnityEngine.Vector2> pol = GeometryHelper.ToPolygon(ls, ref wise, ref ls_sort);
        this.ls_wise = wise;
        this.ls_sort = ls_sort;

        // These unchamfered vertices are later used by InitChamferObj to look up point objects, so
        // InitPolygon must run before InitLastPolygons.
        this.template_outs2_no_chamfer = pol;

        // The kit converts the 2D outline into its 3D counterpart; the plane geometry lives in the
        // kit, not here.
        this.template_outs3_no_chamfer = plan_kit.Vector2ToVector3(template_outs2_no_chamfer);
        //自定义裁切这个位置不可以做碰撞处理

        this.InitTemplateBounds();
    }

    //弱化2.获取相应据线
    public void InitLastPolygons()
    {
        // Runs ahead of the kit and outlines checks, so points is refreshed from the current
        // unchamfered outline even when the rest of this method returns early.
        this.InitChamferObj();

        NewPlaneMeshKit plan_kit = GetBelong<NewPlaneMeshKit>();
        if (plan_kit == null)
        {
            return;
        }

        if (outlines == null)
        {
            return;
        }

        //获取面片的外围线与后面的legstruts的外线需要做拼接
        List<List<Vector2>> ls = new List<List<Vector2>>();
        for (int i = 0; i < outlines.Count; i++)
        {
            NewCustomCutLineMng mng = this.outlines[i];
            if (mng == null)
            {
                continue;
            }
            // Contains on a list of lists compares references, because List<T> does not override
            // Equals: the same path object is added once, but two separate lists with equal points
            // are both kept.
            List<Vector2> pol = mng.GetCurentLinePath();
            if (pol != null && !ls.Contains(pol))
            {
                ls.Add(pol);
            }
        }
        // Joins each manager's current path into one closed chamfered outline, which becomes the
        // shape the mesh is built from.
        this.template_outs2_chamfer = CloseAreaHelper.ToPolygon(ls);
        this.template_outs3_chamfer = plan_kit.Vector2ToVector3(template_outs2_chamfer);

        // Keyed by manager, so each manager may appear only once in outlines with a non-null edge
        // bar polygon; Dictionary.Add throws on a repeated key.
        Dictionary<NewCustomCutLineMng, List<List<Vector2>>> edgebar_pols = new Dictionary<NewCustomCutLineMng, List<List<Vector2>>>();
        for (int i = 0; i < outlines.Count; i++)
        {
            NewCustomCutLineMng mng = this.outlines[i];
            if (mng == null)
            {
                continue;
            }
            List<List<Vector2>> pol = mng.GetCurentEdgebarPol();
            if (pol != null)
            {
                edgebar_pols.Add(mng, pol);
            }
        }

        // The origin is the centre of the template bounds; for example minx 0, maxx 1000, miny 0,
        // maxy 600 gives (500, 300).
        Vector2 origin = new Vector2((this.template_minx + this.template_maxx) * 0.5f, (this.template_miny + this.template_maxy) * 0.5f);
        // The whole chamfered outline becomes a single area piece, with the edge bar polygons of
        // every manager attached to it.
        NewAreaZLSinge singe = new NewAreaZLSinge(this.template_outs2_chamfer, origin, GetStartUV(), 0, null, null, edgebar_pols);
        this.singes = new List<NewAreaZLSinge>() { singe };

        // The zl bounds are copied straight from the template bounds, so for this mesh both
        // describe the same rectangle.
        this.template_minx_zl = this.template_minx;
        this.template_maxx_zl = this.template_maxx;
        this.template_miny_zl = this.template_miny;
        this.template_maxy_zl = this.template_maxy;
    }

    private void InitChamferObj()
    {
        NewPlaneMeshKit plan_kit = GetBelong<NewPlaneMeshKit>();
        if (plan_kit == null)
        {
            return;
        }
        //做倒角必须的对象
        this.points = plan_kit.FindPointObjsByPoints(this.template_outs2_no_chamfer);
    }

    public override bool CheckHaveCustomLightLDD()
    {
        if (outlines == null || outlines.Count == 0)
        {
            return false;
        }
        // Only the first manager is consulted; the others are assumed to share its setting.
        return outlines[0].CheckHaveCustomLightLDD();
    }

    public override bool CheckHaveCustomLightEdgeBar()
    {
        if (outlines == null || outlines.Count == 0)
        {
            return false;
        }
        // Same rule as the light check above: the first manager decides for all.
        return outlines[0].CheckHaveCustomLightEdgeBar();
    }

    //获取自定义裁切的自定义线
    public List<NewCustomCutLineMng> GetOutLines()
    {
        // Returns the live list, not a copy; changes made by a caller change this mesh's state.
        return this.outlines;
    }

    public Dictionary<LineOpen, bool> GetLineWise()
    {
        // Live dictionary from the last InitPolygon run; null until that run has stored it.
        return this.ls_wise;
    }

    public List<LineOpen> GetLinesSort()
    {
        // Live list from the last InitPolygon run; null until that run has stored it.
        return this.ls_sort;
    }

    public override List<NewCustomMesh> FindBortherMesh()
    {
        // A new list is returned each call and is empty, not null, when the kit or its cut meshes
        // are missing; its content is whatever GetZdyCut returns.
        List<NewCustomMesh> mesh = new List<NewCustomMesh>();
        NewPlaneMeshKit kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            return mesh;
        }
        List<NewCustomCutLinePlaneMesh> lines = kit.GetZdyCut();
        if (lines == null)
        {
            return mesh;
        }
        mesh.AddRange(lines);
        return mesh;
    }

    public List<LineOpen> FindLines()
    {
        // Returns null when outlines is unset but an empty list when it is set with no usable
        // lines, so callers must handle both.
        if (this.outlines == null)
        {
            return null;
        }

        // Unlike InitPolygon there is no duplicate check here, so a line returned by two managers
        // appears twice.
        List<LineOpen> ls = new List<LineOpen>();
        for (int i = 0; i < outlines.Count; i++)
        {
            NewCustomCutLineMng mng = outlines[i];
            if (mng == null)
            {
                continue;
            }
            if (mng.GetTemplateLineOpen() != null)
            {
                ls.Add(mng.GetTemplateLineOpen());
            }
        }
        return ls;
    }

    public override List<NewCustomMesh> FindLineMeshs()
    {
        if (outlines == null || outlines.Count == 0)
        {
            return null;
        }
        List<NewCustomMesh> lines = new List<NewCustomMesh>();
        for (int i = 0; i < outlines.Count; i++)
        {
            NewCustomCutLineMng mng = outlines[i];
            if (mng == null)
            {
                continue;
            }
            // Each manager contributes its round mesh if it has one, otherwise its kit's root
            // mesh; several managers sharing one kit add that root mesh more than once.
            NewRoundMesh round = mng.GetRound();
            if (round != null)
            {
                lines.Add(round);
            }
            else
            {
                //plankit
                NewPlaneMeshKit plan_kit = mng.GetKit();
                if (plan_kit != null)
                {
                    NewCustomRootPlaneMesh mesh = plan_kit.GetZdyRoot();
                    if (mesh != null)
                    {
                        lines.Add(mesh);
                    }
                }
            }
        }
        return lines;
    }

    public bool Delete()
    {
        // Removal is done by the kit using the data record; false when either the record or the
        // kit is missing, otherwise the kit's own result.
        CPlaneCustomCutArea c = GetDataRef<CPlaneCustomCutArea>();
        if (c == null)
        {
            return false;
        }
        //plankit
        NewPlaneMeshKit plan_kit = GetBelong<NewPlaneMeshKit>();
        if (plan_kit == null)
        {
            return false;
        }

        return plan_kit.Delete(c);
    }

    public void ChangeLinesByIDs(List<int> lines_id)
    {
        // A null list leaves the stored lines as they are, while an empty list clears them.
        if (lines_id == null)
        {
            return;
        }
        CPlaneCustomCutArea c = GetDataRef<CPlaneCustomCutArea>();
        if (c == null)
        {
            return;
        }
        // Only the data record changes here, with IDs kept in the given order and duplicates kept;
        // outlines and the mesh are rebuilt only when InitUseCutLines and Init run again.
        c.lines = new List<CCustomLine>();
        for (int i = 0; i < lines_id.Count; i++)
        {
            CCustomLine line = new CCustomLine(lines_id[i]);
            c.lines.Add(line);
        }
    }

    public override bool SetOffset(int v)
    {
        // The offset is stored on the data record, and its own result is returned; false when the
        // record is missing.
        CPlaneCustomCutArea c = GetDataRef<CPlaneCustomCutArea>();
        if (c == null)
        {
            return false;
        }
        return c.SetOffset(v);
    }

    public override bool SetTextureID(long tid, byte index = 0)
    {
        // The base call runs first and its result is the return value; the copies sent to each
        // round or root mesh below do not affect it.
        bool b = base.SetTextureID(tid, index);
        if (outlines != null)
        {
            for (int i = 0; i < outlines.Count; i++)
            {
                NewCustomCutLineMng mng = outlines[i];
                if (mng == null)
                {
                    continue;
                }
                //round
                NewRoundMesh round = mng.GetRound();
                if (round != null)
                {
                    // Each manager's round mesh, or else its kit's root mesh, gets the same
                    // texture so the cut edge matches the plane.
                    round.SetTextureID(tid, index);
                }
                else
                {
                    //plankit
                    NewPlaneMeshKit plan_kit = mng.GetKit();
                    if (plan_kit != null)
                    {
                        NewCustomRootPlaneMesh mesh = plan_kit.GetZdyRoot();
                        if (mesh != null)
                        {
                            mesh.SetTextureID(tid, index);
                        }
                    }
                }
            }
        }
        return b;
    }

    public override bool SetMaterialName(string mat_name, byte index = 0)
    {
        // Same pattern as SetTextureID: the base result is returned and each manager's round or
        // root mesh gets the same material.
        bool b = base.SetMaterialName(mat_name, index);
        if (outlines != null)
        {
            for (int i = 0; i < outlines.Count; i++)
            {
                NewCustomCutLineMng mng = outlines[i];
                if (mng == null)
                {
                    continue;
                }
                //round
                NewRoundMesh round = mng.GetRound();
                if (round != null)
                {
                    round.SetMaterialName(mat_name, index);
                }
                else
                {
                    //plankit
                    NewPlaneMeshKit plan_kit = mng.GetKit();
                    if (plan_kit != null)
                    {
                        NewCustomRootPlaneMesh mesh = plan_kit.GetZdyRoot();
                        if (mesh != null)
                        {
                            mesh.SetMaterialName(mat_name, index);
                        }
                    }
                }
            }
        }
        return b;
    }
    public override void DeleteYinJiao()
    {
        if (outlines == null)
        {
            return;
        }
        // Corner changes are not applied to this mesh itself; each non-null manager receives the
        // call, and with no outlines nothing happens.
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].DeleteYinJiao();
        }
    }

    public override void DeleteYangJiao()
    {
        if (outlines == null)
        {
            return;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].DeleteYangJiao();
        }
    }

    public override void AddYinJiao()
    {
        if (outlines == null)
        {
            return;
        }
        // Same forwarding as the corner deletions above, each non-null manager adding its own
        // corner piece.
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].AddYinJiao();
        }
    }

    public override void AddYangJiao()
    {
        if (outlines == null)
        {
            return;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].AddYangJiao();
        }
    }

    public override void ChangeYinJiaoWidth(int v)
    {
        if (outlines == null)
        {
            return;
        }
        // Width and height values are passed through unchanged; any range check belongs to the
        // managers.
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].ChangeYinJiaoWidth(v);
        }
    }

    public override void ChangeYangJiaoWidth(int v)
    {
        if (outlines == null)
        {
            return;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].ChangeYangJiaoWidth(v);
        }
    }

    public override void ChangeYinJiaoHeight(int v)
    {
        if (outlines == null)
        {
            return;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].ChangeYinJiaoHeight(v);
        }
    }

    public override void ChangeYangJiaoHeight(int v)
    {
        if (outlines == null)
        {
            return;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].ChangeYangJiaoHeight(v);
        }
    }

    public override void ChangeEdgeBarType(EdgeBarProfileType v)
    {
        if (outlines == null)
        {
            return;
        }
        // The edge bar profile type is set on each manager in turn, so all lines share one profile
        // afterwards.
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].ChangeEdgeBarType(v);
        }
    }

    public override void ChangeEdgeBarWidth(int v)
    {
        if (outlines == null)
        {
            return;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].ChangeEdgeBarWidth(v);
        }
    }

    public override void ChangeEdgeBarHight(int v)
    {
        if (outlines == null)
        {
            return;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].ChangeEdgeBarHight(v);
        }
    }

    public override bool SetCustomLightLDD(string _color, int _intensity, int _range)
    {
        // Returns false only when outlines is null; an empty list or one holding only nulls still
        // returns true, and the managers' own results are not checked.
        if (outlines == null)
        {
            return false;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].SetCustomLightLDD(_color, _intensity, _range);
        }
        return true;
    }

    /// <summary>
    /// The parameterless overload sends the same call to every manager; like the overload above it
    /// reports only whether outlines exists.
    /// </summary>
    public override bool SetCustomLightLDD()
    {
        if (outlines == null)
        {
            return false;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].SetCustomLightLDD();
        }
        return true;
    }

    /// <summary>
    /// Colour, intensity and range setters below follow the same rule: applied to every non-null
    /// manager, true whenever outlines is set.
    /// </summary>
    public override bool SetCustomLightLDDColor(Color c)
    {
        if (outlines == null)
        {
            return false;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].SetCustomLightLDDColor(c);
        }
        return true;
    }

    public override bool SetCustomLightLDDIntensity(int v)
    {
        if (outlines == null)
        {
            return false;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].SetCustomLightLDDIntensity(v);
        }
        return true;
    }

    public override bool SetCustomLightLDDRange(int v)
    {
        if (outlines == null)
        {
            return false;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].SetCustomLightLDDRange(v);
        }
        return true;
    }

    public override Color GetCustomLightLDDColor(Color default_v)
    {
        // Getters read only the first manager and fall back to default_v when the list is missing,
        // empty, or starts with null.
        if (outlines == null || outlines.Count == 0)
        {
            return default_v;
        }
        if (outlines[0] == null)
        {
            return default_v;
        }
        return outlines[0].GetCustomLightLDDColor(default_v);
    }

    public override int GetCustomLightLDDIntensity(int default_v)
    {
        if (outlines == null || outlines.Count == 0)
        {
            return default_v;
        }
        if (outlines[0] == null)
        {
            return default_v;
        }
        return outlines[0].GetCustomLightLDDIntensity(default_v);
    }

    public override int GetCustomLightLDDRange(int default_v)
    {
        if (outlines == null || outlines.Count == 0)
        {
            return default_v;
        }
        if (outlines[0] == null)
        {
            return default_v;
        }
        return outlines[0].GetCustomLightLDDRange(default_v);
    }

    public override ModelClass.LightZALREREN GetCustomLightLDD()
    {
        // Returns null under the same conditions in which the value getters return their default.
        if (outlines == null || outlines.Count == 0)
        {
            return null;
        }
        if (outlines[0] == null)
        {
            return null;
        }
        return outlines[0].GetCustomLightLDD();
    }
    public override bool SetCustomLightEdgeBar(string _color, int _intensity, int _range)
    {
        // Edge bar light setters mirror the strip light setters above: applied to every non-null
        // manager, false only when outlines is null.
        if (outlines == null)
        {
            return false;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].SetCustomLightEdgeBar(_color, _intensity, _range);
        }
        return true;
    }

    public override bool SetCustomLightEdgeBar()
    {
        if (outlines == null)
        {
            return false;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].SetCustomLightEdgeBar();
        }
        return true;
    }

    public override bool SetCustomLightEdgeBarColor(Color c)
    {
        if (outlines == null)
        {
            return false;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].SetCustomLightEdgeBarColor(c);
        }
        return true;
    }

    public override bool SetCustomLightEdgeBarIntensity(int v)
    {
        if (outlines == null)
        {
            return false;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].SetCustomLightEdgeBarIntensity(v);
        }
        return true;
    }

    public override bool SetCustomLightEdgeBarRange(int v)
    {
        if (outlines == null)
        {
            return false;
        }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] == null)
            {
                continue;
            }
            outlines[i].SetCustomLightEdgeBarRange(v);
        }
        return true;
    }

    public override Color GetCustomLightEdgeBarColor(Color default_v)
    {
        // Edge bar light getters also read only the first manager, with default_v as the fallback.
        if (outlines == null || outlines.Count == 0)
        {
            return default_v;
        }
        if (outlines[0] == null)
        {
            return default_v;
        }
        return outlines[0].GetCustomLightEdgeBarColor(default_v);
    }

    public override int GetCustomLightEdgeBarIntensity(int default_v)
    {
        if (outlines == null || outlines.Count == 0)
        {
            return default_v;
        }
        if (outlines[0] == null)
        {
            return default_v;
        }
        return outlines[0].GetCustomLightEdgeBarIntensity(default_v);
    }

    public override int GetCustomLightEdgeBarRange(int default_v)
    {
        if (outlines == null || outlines.Count == 0)
        {
            return default_v;
        }
        if (outlines[0] == null)
        {
            return default_v;
        }
        return outlines[0].GetCustomLightEdgeBarRange(default_v);
    }

    public override ModelClass.LightZALREREN GetCustomLightEdgeBar()
    {
        // Null when there is no first manager; otherwise the first manager's edge bar light.
        if (outlines == null || outlines.Count == 0)
        {
            return null;
        }
        if (outlines[0] == null)
        {
            return null;
        }
        return outlines[0].GetCustomLightEdgeBar();
    }
    #region
    public bool CheckContainsLineID(int id)
    {
        // Membership is checked against the stored data record, not against the resolved outlines,
        // so it reflects ChangeLinesByIDs before any rebuild.
        CPlaneCustomCutArea c = GetDataRef<CPlaneCustomCutArea>();
        if (c == null)
        {
            return false;
        }
        return c.CheckContainsLineID(id);
    }

    public override void UpdatePointCham(Vector2 old_p, Vector2 new_p)
    {
        // Only the first point object receives the move; the call is dropped when points is
        // missing or starts with null.
        if (this.points == null || points.Count == 0)
        {
            return;
        }
        PointObj<NewCustomCutLineMng> p = this.points[0];
        if (p == null)
        {
            return;
        }
        p.UpdatePointCham(old_p, new_p);
    }

    public override void UpdatePointCham(int oldx, int oldy, int newx, int newy)
    {
        if (this.points == null || points.Count == 0)
        {
            return;
        }
        // Integer overload with the same first-point-only rule as the vector overload.
        PointObj<NewCustomCutLineMng> p = this.points[0];
        if (p == null)
        {
            return;
        }
        p.UpdatePointCham(oldx, oldy, newx, newy);
    }

    public override ChamferingType GetChamType()
    {
        if (this.points == null || points.Count == 0)
        {
            return ChamferingType.none;
        }
        PointObj<NewCustomCutLineMng> p = this.points[0];
        if (p == null)
        {
            return ChamferingType.none;
        }
        // A first point that cannot be chamfered reports none even if it holds a type; other
        // points are not consulted.
        if (!p.CheckCanCham())
        {
            return ChamferingType.none;
        }
        return p.GetChamType();
    }

    public override string GetChamParameterString()
    {
        if (this.points == null || points.Count == 0)
        {
            return null;
        }
        PointObj<NewCustomCutLineMng> p = this.points[0];
        if (p == null)
        {
            return null;
        }
        // Null when there is no first point; otherwise that point's own parameter string.
        return p.GetChamParameterString();
    }

    public override bool CheckIsNone()
    {
        if (this.points == null || points.Count == 0)
        {
            return false;
        }
        PointObj<NewCustomCutLineMng> p = this.points[0];
        if (p == null)
        {
            return false;
        }
        // The Check* queries from here on all answer from the first point only and return false
        // when it is missing.
        return p.CheckIsNone();
    }

    public override bool CheckIsArc()
    {
        if (this.points == null || points.Count == 0)
        {
            return false;
        }
        PointObj<NewCustomCutLineMng> p = this.points[0];
        if (p == null)
        {
            return false;
        }
        return p.CheckIsArc();
    }

    public override bool CheckIsUnArc()
    {
        if (this.points == null || points.Count == 0)
        {
            return false;
        }
        PointObj<NewCustomCutLineMng> p = this.points[0];
        if (p == null)
        {
            return false;
        }
        return p.CheckIsUnArc();
    }

    public override bool CheckIsCut()
    {
        if (this.points == null || points.Count == 0)
        {
            return false;
        }
        PointObj<NewCustomCutLineMng> p = this.points[0];
        if (p == null)
        {
            return false;
        }
        return p.CheckIsCut();
    }

    public override bool CheckIsOrthogonal()
    {
        if (this.points == null || points.Count == 0)
        {
            return false;
        }
        PointObj<NewCustomCutLineMng> p = this.points[0];
        if (p == null)
        {
            return false;
        }
        return p.CheckIsOrthogonal();
    }

    public override bool CheckHaveCham()
    {
        if (this.points == null || points.Count == 0)
        {
            return false;
        }
        PointObj<NewCustomCutLineMng> p = this.points[0];
        if (p == null)
        {
            return false;
        }
        // Requires the first point both to hold a chamfer and to allow one, matching the
        // CheckCanCham test in GetChamType.
        return p.CheckHaveCham() && p.CheckCanCham();
    }

    public override bool CheckCanCham()
    {
        if (this.points == null)
        {
            return false;
        }
        // Unlike the first-point queries, this scans every point and returns true as soon as any
        // one can be chamfered.
        for (int i = 0; i < this.points.Count; i++)
        {
            PointObj<NewCustomCutLineMng> p = this.points[i];
            if (p == null)
            {
                continue;
            }
            if (p.CheckCanCham())
            {
                return true;
            }
        }
        return false;
    }

    public override bool ChangeChamferingType(ChamferingType t)
    {
        if (this.points == null)
        {
            return false;
        }
        // b only records whether any point reported a change; the loop never stops early.
        bool b = false;
        for (int i = 0; i < this.points.Count; i++)
        {
            PointObj<NewCustomCutLineMng> p = this.points[i];
            if (p == null)
            {
                continue;
            }
            // The change is called on every point before the test, so a later point is still
            // updated after an earlier one returned true.
            if (p.ChangeChamferingType(t))
            {
                b = true;
            }
        }
        return b;
    }

    public override bool ChangeChamferingArcR(int v)
    {
        if (this.points == null)
        {
            return false;
        }
        bool b = false;
        for (int i = 0; i < this.points.Count; i++)
        {
            PointObj<NewCustomCutLineMng> p = this.points[i];
            if (p == null)
            {
                continue;
            }
            // Same pattern: every point gets the new arc radius and the result is true if at least
            // one accepted it.
            if (p.ChangeChamferingArcR(v))
            {
                b = true;
            }
        }
        return b;
    }

    public override bool ChangeChamferingArcNum(int v)
    {
        if (this.points == null)
        {
            return false;
        }
        bool b = false;
        for (int i = 0; i < this.points.Count; i++)
        {
            PointObj<NewCustomCutLineMng> p = this.points[i];
            if (p == null)
            {
                continue;
            }
            // Same pattern for the arc count.
            if (p.ChangeChamferingArcNum(v))
            {
                b = true;
            }
        }
        return b;
    }

    public override bool ChangeChamferingUnArcR(int v)
    {
        if (this.points == null)
        {
            return false;
        }
        bool b = false;
        for (int i = 0; i < this.points.Count; i++)
        {
            PointObj<NewCustomCutLineMng> p = this.points[i];
            if (p == null)
            {
                continue;
            }
            // Same pattern for the reverse-arc radius.
            if (p.ChangeChamferingUnArcR(v))
            {
                b = true;
            }
        }
        return b;
    }

    public override bool ChangeChamferingUnArcNum(int v)
    {
        if (this.points == null)
        {
            return false;
        }
        bool b = false;
        for (int i = 0; i < this.points.Count; i++)
        {
            PointObj<NewCustomCutLineMng> p = this.points[i];
            if (p == null)
            {
                continue;
            }
            // Same pattern for the reverse-arc count.
            if (p.ChangeChamferingUnArcNum(v))
            {
                b = true;
            }
        }
        return b;
    }

    public override bool ChangeChamferingCutPL(int v)
    {
        if (this.points == null)
        {
            return false;
        }
        bool b = false;
        for (int i = 0; i < this.points.Count; i++)
        {
            PointObj<NewCustomCutLineMng> p = this.points[i];
            if (p == null)
            {
                continue;
            }
            // Same pattern for the cut length on the PL side.
            if (p.ChangeChamferingCutPL(v))
            {
                b = true;
            }
        }
        return b;
    }

    public override bool ChangeChamferingCutNL(int v)
    {
        if (this.points == null)
        {
            return false;
        }
        bool b = false;
        for (int i = 0; i < this.points.Count; i++)
        {
            PointObj<NewCustomCutLineMng> p = this.points[i];
            if (p == null)
            {
                continue;
            }
            // Same pattern for the cut length on the NL side.
            if (p.ChangeChamferingCutNL(v))
            {
                b = true;
            }
        }
        return b;
    }

    public override bool ChangeChamferingOrthogonalPL(int v)
    {
        if (this.points == null)
        {
            return false;
        }
        bool b = false;
        for (int i = 0; i < this.points.Count; i++)
        {
            PointObj<NewCustomCutLineMng> p = this.points[i];
            if (p == null)
            {
                continue;
            }
            // Same pattern for the orthogonal length on the PL side.
            if (p.ChangeChamferingOrthogonalPL(v))
            {
                b = true;
            }
        }
        return b;
    }

    public override bool ChangeChamferingOrthogonalNL(int v)
    {
        if (this.points == null)
        {
            return false;
        }
        bool b = false;
        for (int i = 0; i < this.points.Count; i++)
        {
            PointObj<NewCustomCutLineMng> p = this.points[i];
            if (p == null)
            {
                continue;
            }
            // Same pattern for the orthogonal length on the NL side; false when no point exists or
            // none reported a change.
            if (p.ChangeChamferingOrthogonalNL(v))
            {
                b = true;
            }
        }
        return b;
    }
    #endregion
}
