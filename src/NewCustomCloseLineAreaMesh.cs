/*
 * Builds a planar area mesh whose outline comes from a closed-line manager held in `line`, and
 * forwards most editing and lighting calls to that manager. `Init` runs in a fixed order: the line
 * is initialised, then `InitPolygon` copies its paths and bounds into the inherited template
 * fields, then the mesh is built from them. Whole-shape operations such as delete, copy and offset
 * go instead to the `CPlaneCustomCloseLineArea` data or to the owning `NewPlaneMeshKit`. While
 * `line` is null, forwarding methods do nothing and return false, null or the caller's default, so
 * `InitCreateDeleteLineMng` has to set it before `Init` can produce an outline.
 */
using Data.Common;
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class NewCustomCloseLineAreaMesh : NewCustomPlaneMesh
{
    /// <summary>
    /// Closed-line manager that supplies the outline, round mesh and lights; null until
    /// `InitCreateDeleteLineMng` fills it through its ref argument.
    /// </summary>
    private NewCustomCloseLineMng line;

    /// <summary>
    /// The order matters: `InitPolygon` reads paths and bounds from the line, so the line is
    /// initialised first, and `InitMesh` runs last, after the template fields are filled.
    /// </summary>
    public override void Init()
    {
        this.InitLine();
        this.InitPolygon();
        this.InitMesh(null);
    }

    /// <summary>
    /// Creates, replaces or removes the line manager to match this area's line data; if the area
    /// data or its line data is null, it returns without touching `line`.
    /// </summary>
    public void InitCreateDeleteLineMng()
    {
        CPlaneCustomCloseLineArea cdata = this.GetDataRef<CPlaneCustomCloseLineArea>();
        if (cdata == null)
            return;
        CPlaneCustomCloseLine l_data = cdata.GetLineData();
        if (l_data == null)
            return;
        // `line` is passed by ref, so this call can assign a new manager to the field or change
        // the existing one.
        NewMngBase.InitCreateDeleteDataMngByData<NewCustomCloseLineMng, CPlaneCustomCloseLine>(this, ref line, l_data);
    }

    public void InitLine()
    {
        if (this.line == null)
        {
            return;
        }
        this.line.InitLine();
    }

    /// <summary>
    /// If the kit, the data, the manager or its `LineClose` is missing, this returns early and
    /// every template field keeps its previous value.
    /// </summary>
    public override void InitPolygon()
    {
        NewPlaneMeshKit belong = this.GetBelong<NewPlaneMeshKit>();
        if (belong == null)
        {
            return;
        }
        CPlaneCustomCloseLineArea cdata = this.GetDataRef<CPlaneCustomCloseLineArea>();
        if (cdata == null)
        {
            return;
        }
        if (this.line == null)
        {
            return;
        }
        LineClose line = this.line.GetLine();
        if (line == null)
            return;
        // One path list fills both the chamfered and unchamfered slots, so the two outline
        // variants are identical here.
        this.template_outs2_chamfer = line.GetPaths();
        // The owning kit converts the 2D outline to 3D, which is why a missing kit stops the whole
        // method.
        this.template_outs3_chamfer = belong.Vector2ToVector3(this.template_outs2_chamfer);
        this.template_outs2_no_chamfer = this.template_outs2_chamfer;
        this.template_outs3_no_chamfer = this.template_outs3_chamfer;
        // The bounds come from the manager and are not recomputed from the path points.
        this.template_minx = this.line.GetTemplateMinX();
        this.template_maxx = this.line.GetTemplateMaxX();
        this.template_miny = this.line.GetTemplateMinY();
        this.template_maxy = this.line.GetTemplateMaxY();
        this.singes = this.line.GetSinges();
        // A second set of bounds, the `_zl` fields, is read from the manager's current-bounds
        // getters.
        this.template_minx_zl = this.line.GetCurentMinXZL();
        this.template_maxx_zl = this.line.GetCurentMaxXZL();
        this.template_miny_zl = this.line.GetCurentMinYZL();
        this.template_maxy_zl = this.line.GetCurentMaxYZL();
    }

    public override bool CheckHaveCustomLightLDD()
    {
        if (this.line == null)
        {
            return false;
        }
        return this.line.CheckHaveCustomLightLDD();
    }

    public override bool CheckHaveCustomLightEdgeBar()
    {
        if (this.line == null)
        {
            return false;
        }
        return this.line.CheckHaveCustomLightEdgeBar();
    }

    public NewCustomCloseLineMng GetLineMng()
    {
        return this.line;
    }

    /// <summary>
    /// Copies the kit's closed-line area list into a new list without filtering it. The result is
    /// empty, never null, when the kit or its list is missing.
    /// </summary>
    public override List<NewCustomMesh> FindBortherMesh()
    {
        List<NewCustomMesh> list = new List<NewCustomMesh>();
        NewPlaneMeshKit belong = this.GetBelong<NewPlaneMeshKit>();
        if (belong == null)
        {
            return list;
        }
        List<NewCustomCloseLineAreaMesh> zdyClose = belong.GetZdyClose();
        if (zdyClose == null)
        {
            return list;
        }
        list.AddRange(zdyClose);
        return list;
    }

    /// <summary>
    /// Unlike `FindBortherMesh`, this returns null rather than an empty list when there is no
    /// manager or no round mesh, so callers must check for null.
    /// </summary>
    public override List<NewCustomMesh> FindLineMeshs()
    {
        if (this.line == null)
        {
            return null;
        }
        NewRoundMesh round = this.line.GetRound();
        if (round == null)
        {
            return null;
        }
        return new List<NewCustomMesh>
        {
            round
        };
    }

    /// <summary>
    /// Moves the outline and shifts the texture start U and V by the same delta. For example, dpos
    /// (10, -5) adds 10 to U and subtracts 5 from V. Nothing moves when there is no manager.
    /// </summary>
    public void Move(Vector2 dpos)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.Move(dpos);
        this.SetStartU(this.GetStartU() + dpos.x);
        this.SetStartV(this.GetStartV() + dpos.y);
    }

    public void RotateByCtrlPoint(Vector2 w_point_mm)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.RotateByCtrlPoint(w_point_mm);
    }

    public void Rotate(Vector2 c, int angle)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.Rotate(c, angle);
    }

    public void MirrorX(int center)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.MirrorX(center);
    }

    public void MirrorY(int center)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.MirrorY(center);
    }

    /// <summary>
    /// Returns false when there is no data or no owning kit; otherwise it returns the kit's own
    /// delete result.
    /// </summary>
    public bool Delete()
    {
        CPlaneCustomCloseLineArea data = this.GetDataRef<CPlaneCustomCloseLineArea>();
        if (data == null)
        {
            return false;
        }
        NewPlaneMeshKit belong = this.GetBelong<NewPlaneMeshKit>();
        return !(belong == null) && belong.Delete(data);
    }

    /// <summary>
    /// The kit is found through `FindMngByParents` rather than `GetBelong`, which the other methods
    /// use. The method returns the kit's new copy, or null if the data or kit is missing.
    /// </summary>
    public CPlaneCustomCloseLineArea Copy(Vector2 dpos)
    {
        CPlaneCustomCloseLineArea data = this.GetDataRef<CPlaneCustomCloseLineArea>();
        if (data == null)
        {
            return null;
        }
        NewPlaneMeshKit newPlaneMeshKit = this.FindMngByParents<NewPlaneMeshKit>();
        if (newPlaneMeshKit == null)
        {
            return null;
        }
        return newPlaneMeshKit.Copy(data, dpos);
    }

    public override bool SetOffset(int v)
    {
        CPlaneCustomCloseLineArea cdata = this.GetDataRef<CPlaneCustomCloseLineArea>();
        // Only the data is changed here; this method does not rebuild the mesh.
        return !(cdata == null) && cdata.SetOffset(v);
    }

    /// <summary>
    /// The round mesh gets the same texture so its trim matches the area. Only the base call's
    /// result is returned, and the round mesh's result is ignored.
    /// </summary>
    public override bool SetTextureID(long tid, byte index = 0)
    {
        bool result = base.SetTextureID(tid, index);
        if (this.line != null)
        {
            NewRoundMesh round = this.line.GetRound();
            if (round != null)
            {
                round.SetTextureID(tid, index);
            }
        }
        return result;
    }

    public override bool SetMaterialName(string mat_name, byte index = 0)
    {
        // Follows the same pattern as `SetTextureID`: the base result is returned and the round
        // mesh follows silently.
        bool result = base.SetMaterialName(mat_name, index);
        if (this.line != null)
        {
            NewRoundMesh round = this.line.GetRound();
            if (round != null)
            {
                round.SetMaterialName(mat_name, index);
            }
        }
        return result;
    }

    /// <summary>
    /// Each of the inside and outside corner add, delete and size methods below forwards to the
    /// manager unchanged and is a no-op without one.
    /// </summary>
    public override void DeleteYinJiao()
    {
        if (this.line == null)
        {
            return;
        }
        this.line.DeleteYinJiao();
    }

    public override void DeleteYangJiao()
    {
        if (this.line == null)
        {
            return;
        }
        this.line.DeleteYangJiao();
    }

    public override void AddYinJiao()
    {
        if (this.line == null)
        {
            return;
        }
        this.line.AddYinJiao();
    }

    public override void AddYangJiao()
    {
        if (this.line == null)
        {
            return;
        }
        this.line.AddYangJiao();
    }

    public override void ChangeYinJiaoWidth(int v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeYinJiaoWidth(v);
    }

    public override void ChangeYangJiaoWidth(int v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeYangJiaoWidth(v);
    }

    public override void ChangeYinJiaoHeight(int v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeYinJiaoHeight(v);
    }

    public override void ChangeYangJiaoHeight(int v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeYangJiaoHeight(v);
    }

    /// <summary>
    /// The edge bar profile, width and height setters follow the same forwarding pattern.
    /// </summary>
    public override void ChangeEdgeBarType(EdgeBarProfileType v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeEdgeBarType(v);
    }

    public override void ChangeEdgeBarWidth(int v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeEdgeBarWidth(v);
    }

    public override void ChangeEdgeBarHight(int v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeEdgeBarHight(v);
    }

    /// <summary>
    /// Changes the closed line's shape parameters; any effect on the area appears only after
    /// `InitPolygon` and the mesh are run again.
    /// </summary>
    public void ChangeCloseLineType(EnumLineType t)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeCloseLineType(t);
    }

    public void ChangeCloseLineLength(int v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeCloseLineLength(v);
    }

    public void ChangeCloseLineWidth(int v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeCloseLineWidth(v);
    }

    public void ChangeCloseLineAngle(int v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeCloseLineAngle(v);
    }

    public void ChangeCloseLineJX_O(int v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeCloseLineJX_O(v);
    }

    public void ChangeCloseLineJX_ZDBX_Num(int v)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.ChangeCloseLineJX_ZDBX_Num(v);
    }

    /// <summary>
    /// These drag variants take a point rather than a numeric value and leave the conversion to the
    /// manager.
    /// </summary>
    public void MoveCloseLineLength(Vector2 w_point_mm)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.MoveCloseLineLength(w_point_mm);
    }

    public void MoveCloseLineWidth(Vector2 w_point_mm)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.MoveCloseLineWidth(w_point_mm);
    }

    public void MoveCloseLineJX_O(Vector2 w_point_mm)
    {
        if (this.line == null)
        {
            return;
        }
        this.line.MoveCloseLineJX_O(w_point_mm);
    }

    /// <summary>
    /// This parameterless overload returns the manager's own result, or false without a manager. By
    /// contrast, `Rotate(c, angle)` returns nothing.
    /// </summary>
    public bool Rotate()
    {
        return !(this.line == null) && this.line.Rotate();
    }

    /// <summary>
    /// Returns true whenever a manager exists, without checking whether the manager applied the
    /// light values.
    /// </summary>
    public override bool SetCustomLightLDD(string _color, int _intensity, int _range)
    {
        if (this.line == null)
        {
            return false;
        }
        this.line.SetCustomLightLDD(_color, _intensity, _range);
        return true;
    }

    public override bool SetCustomLightLDD()
    {
        if (this.line == null)
        {
            return false;
        }
        this.line.SetCustomLightLDD();
        return true;
    }

    public override bool SetCustomLightLDDColor(Color c)
    {
        if (this.line == null)
        {
            return false;
        }
        this.line.SetCustomLightLDDColor(c);
        return true;
    }

    public override bool SetCustomLightLDDIntensity(int v)
    {
        if (this.line == null)
        {
            return false;
        }
        this.line.SetCustomLightLDDIntensity(v);
        return true;
    }

    public override bool SetCustomLightLDDRange(int v)
    {
        if (this.line == null)
        {
            return false;
        }
        this.line.SetCustomLightLDDRange(v);
        return true;
    }

    /// <summary>
    /// Each LDD getter returns the caller's `default_v` unchanged when there is no manager, so the
    /// caller decides the fallback.
    /// </summary>
    public override Color GetCustomLightLDDColor(Color default_v)
    {
        if (this.line == null)
        {
            return default_v;
        }
        return this.line.GetCustomLightLDDColor(default_v);
    }

    public override int GetCustomLightLDDIntensity(int default_v)
    {
        if (this.line == null)
        {
            return default_v;
        }
        return this.line.GetCustomLightLDDIntensity(default_v);
    }

    public override int GetCustomLightLDDRange(int default_v)
    {
        if (this.line == null)
        {
            return default_v;
        }
        return this.line.GetCustomLightLDDRange(default_v);
    }

    /// <summary>
    /// Returns null when there is no manager, so callers must check for null before using the light
    /// object.
    /// </summary>
    public override ModelClass.LightZALREREN GetCustomLightLDD()
    {
        if (this.line == null)
        {
            return null;
        }
        return this.line.GetCustomLightLDD();
    }

    /// <summary>
    /// The edge bar light setters follow the LDD pattern: true means only that a manager existed to
    /// receive the call.
    /// </summary>
    public override bool SetCustomLightEdgeBar(string _color, int _intensity, int _range)
    {
        if (this.line == null)
        {
            return false;
        }
        this.line.SetCustomLightEdgeBar(_color, _intensity, _range);
        return true;
    }

    public override bool SetCustomLightEdgeBar()
    {
        if (this.line == null)
        {
            return false;
        }
        this.line.SetCustomLightEdgeBar();
        return true;
    }

    public override bool SetCustomLightEdgeBarColor(Color c)
    {
        if (this.line == null)
        {
            return false;
        }
        this.line.SetCustomLightEdgeBarColor(c);
        return true;
    }

    public override bool SetCustomLightEdgeBarIntensity(int v)
    {
        if (this.line == null)
        {
            return false;
        }
        this.line.SetCustomLightEdgeBarIntensity(v);
        return true;
    }

    public override bool SetCustomLightEdgeBarRange(int v)
    {
        if (this.line == null)
        {
            return false;
        }
        this.line.SetCustomLightEdgeBarRange(v);
        return true;
    }

    /// <summary>
    /// As with LDD, the caller's default comes back when there is no manager.
    /// </summary>
    public override Color GetCustomLightEdgeBarColor(Color default_v)
    {
        if (this.line == null)
        {
            return default_v;
        }
        return this.line.GetCustomLightEdgeBarColor(default_v);
    }

    public override int GetCustomLightEdgeBarIntensity(int default_v)
    {
        if (this.line == null)
        {
            return default_v;
        }
        return this.line.GetCustomLightEdgeBarIntensity(default_v);
    }

    public override int GetCustomLightEdgeBarRange(int default_v)
    {
        if (this.line == null)
        {
            return default_v;
        }
        return this.line.GetCustomLightEdgeBarRange(default_v);
    }

    /// <summary>
    /// Returns null when there is no manager.
    /// </summary>
    public override ModelClass.LightZALREREN GetCustomLightEdgeBar()
    {
        if (this.line == null)
        {
            return null;
        }
        return this.line.GetCustomLightEdgeBar();
    }

    /// <summary>
    /// The arrangement type and parameter string go straight to the area data. Without data this
    /// returns false; otherwise it returns the data's result.
    /// </summary>
    public bool SetZhenLieAndParString(ZhenLieType t, string par)
    {
        CPlaneCustomCloseLineArea cdata = this.GetDataRef<CPlaneCustomCloseLineArea>();
        return !(cdata == null) && cdata.SetZhenLieAndParString(t, par);
    }
}
