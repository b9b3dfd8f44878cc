/*
 * Wraps stored line data for the house model: every query and edit goes through a data object, and
 * the wrapper guards against that object being absent. CustomLineInfo forwards each call to its
 * CPlaneCustomRound. When that is missing it returns null, false or the caller's default, and
 * after each edit it calls NotiInitTrue on parentbase. PlaneCustomPXCloseLineInfo builds a closed
 * polyline from a LineClose made from the stored line type and parameter string, and records the
 * rounded bounds of that polyline. Each of its shape edits changes the LineClose first, then
 * copies the LineClose's par_str back into the data. OtherPlaneInfo adds nothing to
 * PlaneStraightInfo.
 */
#pragma warning disable 1591
using Data.Common;
using Data.House.Client;
using DG.Tweening;
using LeTai.TrueShadow;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// A null parentbase is allowed: edits still reach database, and only the NotiInitTrue call is
/// skipped.
/// </summary>
public class CustomLineInfo : HouseInfoBase
{
    /// <summary>
    /// Every forwarding member checks this for null first, so an instance without it does nothing
    /// instead of throwing.
    /// </summary>
    public CPlaneCustomRound database { get; protected set; }

    public HouseInfoBase parentbase { get; protected set; }

    public int start_offset { get; protected set; }
    public int d_offset { get; protected set; }

    public List<List<Vector3>> paths { get; protected set; }

    public List<Vector3> prve_round { get; protected set; }
    public List<Vector3> next_round { get; protected set; }
    public List<Vector3> prve_yinjiao { get; protected set; }
    public List<Vector3> next_yinjiao { get; protected set; }
    public List<Vector3> prve_yangjiao { get; protected set; }
    public List<Vector3> next_yangjiao { get; protected set; }
    public List<Vector3> prve_ebline { get; protected set; }
    public List<Vector3> next_ebline { get; protected set; }

    /// <summary>
    /// Replaces all nine working lists with new empty instances rather than clearing them, so a
    /// list a caller took earlier keeps its old contents.
    /// </summary>
    protected void InitTemp()
    {
        paths = new List<List<Vector3>>();
        prve_round = new List<Vector3>();
        next_round = new List<Vector3>();
        prve_yinjiao = new List<Vector3>();
        next_yinjiao = new List<Vector3>();
        prve_yangjiao = new List<Vector3>();
        next_yangjiao = new List<Vector3>();
        prve_ebline = new List<Vector3>();
        next_ebline = new List<Vector3>();
    }

    /// <summary>
    /// Lookups return null when database is missing, and the Check methods below return false in
    /// that case, so "no database" and "not present" look the same to callers.
    /// </summary>
    public CHornyLine FindYinJiao()
    {
        if (database == null) return null;
        return database.FindYinJiao();
    }

    public CHornyLine FindYangJiao()
    {
        if (database == null) return null;
        return database.FindYangJiao();
    }

    public CEdgeBar FindCEdgeBar()
    {
        if (database == null) return null;
        return database.FindCEdgeBar();
    }

    public bool CheckYinJiao()
    {
        if (database == null) return false;
        return database.CheckYinJiao();
    }

    public bool CheckYangJiao()
    {
        if (database == null) return false;
        return database.CheckYangJiao();
    }

    public bool CheckEdgebar()
    {
        if (database == null) return false;
        return database.CheckEdgebar();
    }

    public bool CheckHaveLightWith()
    {
        if (database == null) return false;
        return database.CheckHaveLightWith();
    }

    public bool CheckHaveCustomLightEdgeBar()
    {
        if (database == null) return false;
        return database.CheckHaveCustomLightEdgeBar();
    }

    /// <summary>
    /// Every Add, Delete, Change and Set method below has this shape; NotiInitTrue runs only after
    /// database was changed, never when database is null.
    /// </summary>
    public void DeleteYinJiao()
    {
        if (database == null) return;
        database.DeleteYinJX();
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void DeleteYangJiao()
    {
        if (database == null) return;
        database.DeleteYangJX();
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void DeleteLightWith()
    {
        if (database == null) return;
        database.DeleteLightWith();
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void AddYinJiao()
    {
        if (database == null) return;
        database.AddYinJX();
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void AddYangJiao()
    {
        if (database == null) return;
        database.AddYangJX();
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void AddLightWith(string _color, int _intensity, int _range)
    {
        if (database == null) return;
        database.AddLightWith(_color, _intensity, _range);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void ChangeYinJiaoWidth(int v)
    {
        if (database == null) return;
        database.ChangeYinJiaoWidth(v);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void ChangeYangJiaoWidth(int v)
    {
        if (database == null) return;
        database.ChangeYangJiaoWidth(v);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void ChangeYinJiaoHeight(int v)
    {
        if (database == null) return;
        database.ChangeYinJiaoHeight(v);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void ChangeYangJiaoHeight(int v)
    {
        if (database == null) return;
        database.ChangeYangJiaoHeight(v);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void ChangeEdgeBarType(EdgeBarProfileType t)
    {
        if (database == null) return;
        database.ChangeEdgeBarType(t);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void ChangeEdgeBarWidth(int v)
    {
        if (database == null) return;
        database.ChangeEdgeBarWidth(v);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void ChangeEdgeBarHight(int v)
    {
        if (database == null) return;
        database.ChangeEdgeBarHight(v);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void ChangeLineType(Data.Common.EnumLineType t)
    {
        if (database == null) return;
        database.ChangeLineType(t);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    /// <summary>
    /// These four Stretch methods are empty by default, so stretching a type that does not override
    /// them has no effect.
    /// </summary>
    public virtual void StretchMaxY(float min, float max, float d)
    {
    }

    public virtual void StretchMinY(float min, float max, float d)
    {
    }

    public virtual void StretchMinX(float min, float max, float d)
    {
    }

    public virtual void StretchMaxX(float min, float max, float d)
    {
    }

    /// <summary>
    /// The overload with arguments passes colour string, intensity and range on to database; the
    /// one without arguments passes nothing and leaves the values to database.
    /// </summary>
    public void SetLightWith(string _color, int _intensity, int _range)
    {
        if (database == null) return;
        database.SetLightWith(_color, _intensity, _range);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void SetLightWith()
    {
        if (database == null) return;
        database.SetLightWith();
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void SetLightWithColor(Color c)
    {
        if (database == null) return;
        database.SetLightWithColor(c);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void SetLightWithIntensity(int i)
    {
        if (database == null) return;
        database.SetLightWithIntensity(i);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void SetLightWithRange(int i)
    {
        if (database == null) return;
        database.SetLightWithRange(i);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void SetCustomLightEdgeBar(string _color, int _intensity, int _range)
    {
        if (database == null) return;
        database.SetCustomLightEdgeBar(_color, _intensity, _range);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void SetCustomLightEdgeBar()
    {
        if (database == null) return;
        database.SetCustomLightEdgeBar();
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void SetCustomLightEdgeBarColor(Color c)
    {
        if (database == null) return;
        database.SetCustomLightEdgeBarColor(c);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void SetCustomLightEdgeBarIntensity(int i)
    {
        if (database == null) return;
        database.SetCustomLightEdgeBarIntensity(i);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    public void SetCustomLightEdgeBarRange(int i)
    {
        if (database == null) return;
        database.SetCustomLightEdgeBarRange(i);
        if (parentbase != null) parentbase.NotiInitTrue();
    }

    /// <summary>
    /// Returns null unless a subclass overrides it, so callers must check for null.
    /// </summary>
    public virtual List<Vector2> GetLinePaths()
    {
        return null;
    }

    /// <summary>
    /// Each getter returns default_v when database is missing and otherwise hands default_v to
    /// database as well.
    /// </summary>
    public Color GetLightWithColor(Color default_v)
    {
        if (database == null) return default_v;
        return database.GetLightWithColor(default_v);
    }

    public int GetLightWithIntensity(int default_v)
    {
        if (database == null) return default_v;
        return database.GetLightWithIntensity(default_v);
    }

    public int GetLightWithRange(int default_v)
    {
        if (database == null) return default_v;
        return database.GetLightWithRange(default_v);
    }

    /// <summary>
    /// Null when there is no database, like the other lookups.
    /// </summary>
    public ModelClass.LightZALREREN GetLightWith()
    {
        if (database == null) return null;
        return database.GetLightWith();
    }

    public Color GetCustomLightEdgeBarColor(Color default_v)
    {
        if (database == null) return default_v;
        return database.GetCustomLightEdgeBarColor(default_v);
    }

    public int GetCustomLightEdgeBarIntensity(int default_v)
    {
        if (database == null) return default_v;
        return database.GetCustomLightEdgeBarIntensity(default_v);
    }

    public int GetCustomLightEdgeBarRange(int default_v)
    {
        if (database == null) return default_v;
        return database.GetCustomLightEdgeBarRange(default_v);
    }

    public ModelClass.LightZALREREN GetCustomLightEdgeBar()
    {
        if (database == null) return null;
        return database.GetCustomLightEdgeBar();
    }
}

/// <summary>
/// Declares no members, so it behaves like PlaneStraightInfo in everything except its type.
/// </summary>
public class OtherPlaneInfo : PlaneStraightInfo
{
}

/// <summary>
/// Keeps a LineClose, template_line, as the editable shape; data supplies the line type and
/// par_string that the shape is built from.
/// </summary>
public class PlaneCustomPXCloseLineInfo : PlaneCustomPXLineInfo
{
    public Data.Common.DPlaneCustomPXCloseLine data { get; protected set; }

    /// <summary>
    /// Stays null until InitSingeLinePath gets through all its checks, and is set back to null at
    /// the start of each call; every edit here except ChangeCloseLineType returns early while it is
    /// null.
    /// </summary>
    public LineClose template_line { get; protected set; }

    /// <summary>
    /// Only stores the two references; no geometry exists until InitSingeLinePath runs.
    /// </summary>
    public PlaneCustomPXCloseLineInfo(Data.Common.DPlaneCustomPXCloseLine data, PlaneCustomPXInfo parent)
    {
        this.data = data;
        this.parent = parent;
    }

    public override void InitSingeLinePath()
    {
        // Both are cleared before the checks, so an early return leaves them null while
        // template_paths2 and the four bounds keep their earlier values.
        template_dic_paths2 = null;
        template_line = null;

        if (this.parent == null)
            return;

        if (this.data == null)
            return;

        DCloseLine dline = this.data.l;

        if (dline == null)
            return;

        // The shape is rebuilt from data each time, so an edit to template_line that was not
        // written back to data is lost here.
        template_line = LineClose.Get((EnumLineType)dline.type, dline.par_string);

        List<Vector2> p_list = new List<Vector2>();

        p_list.AddRange(template_line.GetPaths());

        //封闭线 首尾相连
        if (p_list.Count > 0)
        {
            // Example: corners A, B, C, D become A, B, C, D, A; an empty list stays empty.
            p_list.Add(p_list[0]);
        }

        //是否反向
        if (this.data != null && this.data.l != null && this.data.GetReverse())
        {
            // Reversal comes after the first point is repeated, so A, B, C, D, A becomes A, D, C,
            // B, A and the repeated point stays at both ends.
            p_list.Reverse();
        }

        template_paths2 = new List<List<Vector2>>();
        template_paths2.Add(p_list);

        template_dic_paths2 = new Dictionary<int, List<List<Vector2>>>();
        // The single path is keyed by data.pos, so after a full run the dictionary holds exactly
        // one entry.
        template_dic_paths2.Add(this.data.pos, template_paths2);

        // Bounds are taken over every point and rounded to whole units; the repeated closing point
        // cannot change them.
        this.template_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(this.template_paths2));
        this.template_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(this.template_paths2));

        this.template_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(this.template_paths2));
        this.template_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(this.template_paths2));

        // Called only after the paths and bounds above are set.
        this.InitStartOffset(true);
    }

    /// <summary>
    /// Does nothing for this type; InitSingeLinePath is the only method here that builds geometry.
    /// </summary>
    public override void InitZhenLieLinePath()
    {
    }

    /// <summary>
    /// Null until a line has been built.
    /// </summary>
    public override Vector2? GetLastCenter()
    {
        if (this.template_line == null) return null;
        return this.template_line.center;
    }

    public bool GetReverse()
    {
        if (this.data == null) return false;

        return this.data.GetReverse();
    }

    public int GetPXPos()
    {
        if (this.data == null) return 0;

        return this.data.GetPXPos();
    }

    /// <summary>
    /// False when there is no parent; otherwise the parent's answer is returned.
    /// </summary>
    public bool CtrlDelete()
    {
        if (this.parent == null) return false;

        return this.parent.CtrlDelete();
    }

    public void ChangePXReverse(bool b)
    {
        if (this.data == null) return;
        this.data.ChangePXReverse(b);
    }

    public void SetPXPos(int i)
    {
        if (this.data == null) return;
        this.data.SetPXPos(i);
    }

    /// <summary>
    /// Changes the type on data itself, not on template_line, which keeps its current shape until
    /// InitSingeLinePath rebuilds it from data.
    /// </summary>
    public override void ChangeCloseLineType(Data.Common.EnumLineType t)
    {
        if (this.data == null) return;

        this.data.ChangeLineType(t);

        if (this.parent != null) parent.NotiInitTrue();
    }

    /// <summary>
    /// Each ChangeCloseLine* edit below changes template_line and then hands its par_str to data,
    /// because InitSingeLinePath throws template_line away and rebuilds it from data. data is used
    /// without a null check, since template_line is only built when data was non-null.
    /// </summary>
    public override void ChangeCloseLineLength(int v)
    {
        if (this.template_line == null) return;

        this.template_line.ChangeCloseLineLength(v);
        this.data.ChangeParString(this.template_line.par_str);

        if (this.parent != null) parent.NotiInitTrue();
    }

    public override void ChangeCloseLineWidth(int v)
    {
        if (this.template_line == null) return;

        this.template_line.ChangeCloseLineWidth(v);
        this.data.ChangeParString(this.template_line.par_str);

        if (this.parent != null) parent.NotiInitTrue();
    }

    public override void ChangeCloseLineAngle(int v)
    {
        if (this.template_line == null) return;

        this.template_line.ChangeCloseLineAngle(v);
        this.data.ChangeParString(this.template_line.par_str);

        if (this.parent != null) parent.NotiInitTrue();
    }

    public override void ChangeCloseLineJX_O(int v)
    {
        if (this.template_line == null) return;

        this.template_line.ChangeCloseLineJX_O(v);
        this.data.ChangeParString(this.template_line.par_str);

        if (this.parent != null) parent.NotiInitTrue();
    }

    public override void ChangeCloseLineJX_ZDBX_Num(int v)
    {
        if (this.template_line == null) return;

        this.template_line.ChangeCloseLineJX_ZDBX_Num(v);
        this.data.ChangeParString(this.template_line.par_str);

        if (this.parent != null) parent.NotiInitTrue();
    }

    /// <summary>
    /// The geometric edits call NotiInitTrue on this object rather than on the parent. Angle and
    /// centre go to template_line; b_only_self_pol is not used.
    /// </summary>
    public override void Rotate(Vector2 c, int angle, bool b_only_self_pol)
    {
        if (parent == null || this.data == null || this.template_line == null) return;

        this.template_line.Rotate(c, angle);
        this.data.ChangeParString(this.template_line.par_str);

        this.NotiInitTrue();
    }

    public override void MirrorX(int center)
    {
        if (parent == null || this.data == null || this.template_line == null) return;

        this.template_line.MirrorX(center);
        this.data.ChangeParString(this.template_line.par_str);

        this.NotiInitTrue();
    }

    public override void MirrorY(int center)
    {
        if (parent == null || this.data == null || this.template_line == null) return;

        this.template_line.MirrorY(center);
        this.data.ChangeParString(this.template_line.par_str);

        this.NotiInitTrue();
    }

    /// <summary>
    /// Only dpos is applied and the anchor arguments are not used; unlike Rotate and the mirrors,
    /// this and the edits below do not require a parent.
    /// </summary>
    public override void Move(Vector2 dpos, List<Vector2> anchor_rect = null, Vector2? anchor_mm = null)
    {
        if (this.data == null || this.template_line == null) return;

        this.template_line.Move(dpos);
        this.data.ChangeParString(this.template_line.par_str);

        this.NotiInitTrue();
    }

    public override void RotateByCtrlPoint(Vector2 w_point_mm)
    {
        if (this.data == null || this.template_line == null) return;

        this.template_line.RotateByCtrlPoint(w_point_mm);
        this.data.ChangeParString(this.template_line.par_str);

        this.NotiInitTrue();
    }

    /// <summary>
    /// In each Stretch override only d reaches template_line; min and max are not used.
    /// </summary>
    public override void StretchMaxY(float min, float max, float d)
    {
        if (this.data == null || this.template_line == null) return;

        this.template_line.StretchMaxY(d);
        this.data.ChangeParString(this.template_line.par_str);

        this.NotiInitTrue();
    }

    public override void StretchMinY(float min, float max, float d)
    {
        if (this.data == null || this.template_line == null) return;

        this.template_line.StretchMinY(d);
        this.data.ChangeParString(this.template_line.par_str);

        this.NotiInitTrue();
    }

    public override void StretchMinX(float min, float max, float d)
    {
        if (this.data == null || this.template_line == null) return;

        this.template_line.StretchMinX(d);
        this.data.ChangeParString(this.template_line.par_str);

        this.NotiInitTrue();
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        if (this.data == null || this.template_line == null) return;

        this.template_line.StretchMaxX(d);
        this.data.ChangeParString(this.template_line.par_str);

        this.NotiInitTrue();
    }
}
