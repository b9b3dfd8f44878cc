/*
 * Models the areas of an assembled flat plate. A base class holds an area's template-space outline
 * and bounds, a transformed copy, the area that encloses it, and its hole lists. Most getters and
 * setters forward to the area's data record and return fixed defaults when that record is null,
 * while coordinate conversions forward to the owning plate. An open area is built from cut lines
 * in data order: first gather its lines, then build the polygon and bounds, then find the
 * enclosing area, then collect holes. Hole collection reads every other area's belong_area, so all
 * areas need their parent set first; the zoomed outline needs template_outs.
 */
using Data.SpellPlate;
using ModelClass;
using System.Collections.Generic;
using UnityEngine;

#region ///// SpellPlateAreaInfo    拼装平板孔洞
/// <summary>
/// Base for all plate areas: database is the area's record, belong the owning plate, and the
/// template and zoom fields cache outlines and integer bounds that subclasses fill.
/// </summary>
public class SpellPlateAreaInfo : HouseInfoBase
{
    public CSpellPlateArea database { get; protected set; }
    public SpellPlateInfo belong { get; protected set; }
    /// <summary>
    /// Outline polygon in template coordinates; the four bounds below are its extremes rounded to
    /// the nearest integer.
    /// </summary>
    public List<Vector2> template_outs { get; protected set; }
    public int template_minx { get; protected set; }
    public int template_maxx { get; protected set; }
    public int template_miny { get; protected set; }
    public int template_maxy { get; protected set; }


    /// <summary>
    /// Outline after passing template_outs through the plate's DoTransform, with its own rounded
    /// bounds; filled only by __InitPolygon_ZoomJJG.
    /// </summary>
    public List<Vector2> zoom_jgg_outs { get; protected set; }
    public int zoom_jgg_minx { get; protected set; }
    public int zoom_jgg_maxx { get; protected set; }
    public int zoom_jgg_miny { get; protected set; }
    public int zoom_jgg_maxy { get; protected set; }


    /// <summary>
    /// Smallest enclosing open area found by __InitBelong_Template, or the plate's root when
    /// nothing encloses this area.
    /// </summary>
    public SpellPlateAreaInfo belong_area { get; protected set; }
    /// <summary>
    /// Child holes are outlines of areas whose belong_area is this one; brother holes are outlines
    /// of areas sharing this area's belong_area, collected only when CheckFillAffectByBrother is
    /// true.
    /// </summary>
    public List<List<Vector2>> child_template_holes { get; protected set; }
    public List<List<Vector2>> borther_template_holes { get; protected set; }

    /// <summary>
    /// No-op here; subclasses rebuild child_template_holes and borther_template_holes.
    /// </summary>
    public virtual void __InitLastOutsHoles_Template() { }
    /// <summary>
    /// Needs template_outs from a subclass's __InitPolygon_Template; when it is null the zoom
    /// fields keep their previous values. Bounds are rounded, so a transformed min x of 10.4
    /// becomes 10.
    /// </summary>
    public void __InitPolygon_ZoomJJG()
    {
        if (template_outs == null) return;
        zoom_jgg_outs = DoTransform(template_outs);
        zoom_jgg_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(zoom_jgg_outs));
        zoom_jgg_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(zoom_jgg_outs));
        zoom_jgg_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(zoom_jgg_outs));
        zoom_jgg_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(zoom_jgg_outs));
    }
    public int GetPlateThickness()
    {
        if (belong == null) return 0;
        return belong.GetPlateThickness();
    }
    public Vector3 GetForward()
    {
        // Vector2.zero converts implicitly to a zero Vector3.
        if (belong == null) return Vector2.zero;
        return belong.GetForward();
    }
    public Vector3 GetBelongForward() {
        if (belong == null) return Vector2.zero;
        return belong.GetBelongForward();
    }
    public int GetPlateOffsetForward()
    {
        if (database == null) return 0;
        return database.GetPlateOffsetForward();
    }
    public int GetPlateOffsetBack()
    {
        if (database == null) return 0;
        return database.GetPlateOffsetBack();
    }
    /// <summary>
    /// Only e_fill_remaining and e_fill_inter return true; the hole collectors use this to decide
    /// whether sibling areas punch holes in this one.
    /// </summary>
    public bool CheckFillAffectByBrother()
    {
        switch (GetFillType())
        {
            case CSpellPlateAreaFillType.e_fill_all: return false;
            case CSpellPlateAreaFillType.e_fill_remaining: return true;
            case CSpellPlateAreaFillType.e_fill_inter: return true;
            case CSpellPlateAreaFillType.e_fill_not: return false;
            default: return false;
        }
    }
    public CSpellPlateAreaFillType GetFillType()
    {
        // A missing record reads as e_fill_not, so such an area never collects brother holes.
        if (database == null) return CSpellPlateAreaFillType.e_fill_not;
        return database.GetFillType();
    }
    public long GetFillWayType()
    {
        if (database == null) return 0;
        return database.GetFillWayType();
    }
    public string GetFillWayParString()
    {
        if (database == null) return "";
        return database.GetFillWayParString();
    }
    public int GetFillWayRotate()
    {
        if (database == null) return 0;
        return database.GetFillWayRotate();
    }
    public long? GetProductTextureID()
    {
        if (database == null) return null;
        return database.GetProductTextureID();
    }
    public string GetProductMaterialName()
    {
        if (database == null) return "";
        return database.GetProductMaterialName();
    }
    /// <summary>
    /// Width of the rounded template bounds, for example minx 100 and maxx 700 give 600; stays zero
    /// until the bounds are set.
    /// </summary>
    public int GetTemplateX()
    {
        return template_maxx - template_minx;
    }
    public int GetTemplateY()
    {
        return template_maxy - template_miny;
    }
    public int GetTemplateMinX()
    {
        return template_minx;
    }
    public int GetTemplateMaxX()
    {
        return template_maxx;
    }
    public int GetTemplateMinY()
    {
        return template_miny;
    }
    public int GetTemplateMaxY()
    {
        return template_maxy;
    }
    public virtual List<SpellPlateLineInfo> GetLineInfos()
    {
        return null;
    }
    public float GetRoatate()
    {
        if (database == null) return 0f;
        return database.GetRoatate();
    }
    public float GetStartU()
    {
        if (database == null) return 0f;
        return database.GetStartU();
    }
    public float GetStartV()
    {
        if (database == null) return 0f;
        return database.GetStartV();
    }
    public float GetZoomU()
    {
        // Zoom defaults are 1 and start defaults are 0, so an area without a record passes
        // CheckDefaultUV.
        if (database == null) return 1f;
        return database.GetZoomU();
    }
    public float GetZoomV()
    {
        if (database == null) return 1f;
        return database.GetZoomV();
    }
    public ModelClass.LightZALREREN GetCustomLight()
    {
        if (database == null) return null;
        return database.GetCustomLight();
    }
    public SpellPlateAreaAttributeType GetSpellPlateAreaAttributeType()
    {
        if (database == null) return SpellPlateAreaAttributeType.e_none;
        return database.GetSpellPlateAreaAttributeType();
    }
    public string GetSpellPlateAreaAttributeString()
    {
        if (database == null) return "";
        return database.GetSpellPlateAreaAttributeString();
    }
    public ComponentModel GetSpellPlateAreaAttributeDoorLockModel()
    {
        if (database == null) return null;
        return database.GetSpellPlateAreaAttributeDoorLockModel();
    }
    public DoorLockAnchor GetSpellPlateAreaAttributeDoorLockAnchorType()
    {
        if (database == null) return DoorLockAnchor.center;
        return database.GetSpellPlateAreaAttributeDoorLockAnchorType();
    }
    public Vector2 GetSpellPlateAreaAttributeDoorLockDpos()
    {
        if (database == null) return Vector2.zero;
        return database.GetSpellPlateAreaAttributeDoorLockDpos();
    }
    public bool CheckIsRect()
    {
        // An area without an outline is reported as not rectangular rather than throwing.
        if (template_outs == null) return false;
        return Mng.Plane.Check.CheckIsRect(template_outs, 4);
    }
    /// <summary>
    /// Scans every open and closed cut area on the plate for one whose belong_area is this area;
    /// null entries are skipped. With no plate it returns false, not true.
    /// </summary>
    public bool CheckNotHaveChild()
    {
        if (belong == null) return false;
        for (int i = 0; i < belong.as_open_cut.Count; i++)
        {
            if (belong.as_open_cut[i] == null) continue;
            if (belong.as_open_cut[i].belong_area == this) return false;
        }
        for (int i = 0; i < belong.as_close_cut.Count; i++)
        {
            if (belong.as_close_cut[i] == null) continue;
            if (belong.as_close_cut[i].belong_area == this) return false;
        }
        return true;
    }
    public bool CheckDefaultUV()
    {
        // Exact float comparison, so it holds after ChangeUnFillUV stores the exact defaults but
        // not after any value that merely rounds near them.
        return GetStartU() == 0f && GetStartV() == 0f && GetZoomU() == 1f && GetZoomV() == 1f;
    }
    public bool CheckHaveCustomLight()
    {
        if (database == null) return false;
        return database.CheckHaveCustomLight();
    }
    public bool CheckHaveLockModel()
    {
        if (database == null) return false;
        return database.CheckHaveLockModel();
    }
    public bool CheckIsZoom()
    {
        if (database == null) return false;
        return database.CheckIsZoom();
    }
    /// <summary>
    /// Unlike DoTransform, these conversions do not check belong, so they require a plate to be
    /// set.
    /// </summary>
    public virtual Vector2 Vector3ToVector2(Vector3 target) {
        return belong.Vector3ToVector2(target);
    }
    public List<Vector2> Vector3ToVector2(List<Vector3> target) {
        return belong.Vector3ToVector2(target);
    }
    public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target) {
        return belong.Vector3ToVector2(target);
    }
    public virtual Vector3 Vector2ToVector3(Vector2 target) {
        return belong.Vector2ToVector3(target);
    }
    public List<Vector3> Vector2ToVector3(List<Vector2> target) {
        return belong.Vector2ToVector3(target);
    }
    public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target) {
        return belong.Vector2ToVector3(target);
    }

    /// <summary>
    /// With no plate the input itself is returned unchanged, so callers get the same instance back,
    /// not a copy.
    /// </summary>
    public Vector2 DoTransform(Vector2 template_target)
    {
        if (belong == null) return template_target;
        return belong.DoTransform(template_target);
    }
    public List<Vector2> DoTransform(List<Vector2> template_target)
    {
        if (belong == null) return template_target;
        return belong.DoTransform(template_target);
    }
    public List<List<Vector2>> DoTransform(List<List<Vector2>> template_target)
    {
        if (belong == null) return template_target;
        return belong.DoTransform(template_target);
    }
    public List<List<List<Vector2>>> DoTransform(List<List<List<Vector2>>> template_target)
    {
        if (belong == null) return template_target;
        return belong.DoTransform(template_target);
    }
    /// <summary>
    /// Same pass-through rule as DoTransform when there is no plate.
    /// </summary>
    public Vector2 DoUnTransform(Vector2 template_target)
    {
        if (belong == null) return template_target;
        return belong.DoUnTransform(template_target);
    }
    public List<Vector2> DoUnTransform(List<Vector2> template_target)
    {
        if (belong == null) return template_target;
        return belong.DoUnTransform(template_target);
    }
    public List<List<Vector2>> DoUnTransform(List<List<Vector2>> template_target)
    {
        if (belong == null) return template_target;
        return belong.DoUnTransform(template_target);
    }
    public List<List<List<Vector2>>> DoUnTransform(List<List<List<Vector2>>> template_target)
    {
        if (belong == null) return template_target;
        return belong.DoUnTransform(template_target);
    }
    /// <summary>
    /// Does nothing when there is no plate.
    /// </summary>
    public void SplitTemplatePolygon(List<Vector2> template_target)
    {
        if (belong == null) return;
        belong.SplitTemplatePolygon(template_target);
    }
    public void SplitTemplatePath(List<Vector2> template_target)
    {
        if (belong == null) return;
        belong.SplitTemplatePath(template_target);
    }
    public bool SetTextureID(long tid)
    {
        if (database == null) return false;
        return database.SetTextureID(tid);
    }
    public bool SetMaterialName(string mat_name)
    {
        if (database == null) return false;
        return database.SetMaterialName(mat_name);
    }
    public virtual bool RotateUV45()
    {
        if (database == null) return false;
        return database.RotateUV45();
    }
    /// <summary>
    /// Uses the zoomed bounds, so __InitPolygon_ZoomJJG must have run; before that all four bounds
    /// are zero.
    /// </summary>
    public bool ChangeFillUV(float length, float width)
    {
        float minx = zoom_jgg_minx;
        float maxx = zoom_jgg_maxx;
        float miny = zoom_jgg_miny;
        float maxy = zoom_jgg_maxy;
        return ChangeFillUV(minx, maxx, miny, maxy, length, width);
    }
    public bool ChangeUnFillUV()
    {
        // Each setter runs into its own variable before the values are combined, so the
        // short-circuit || below cannot skip a reset; the result is true if any setter returned
        // true.
        var b1 = SetStartU(0f);
        var b2 = SetStartV(0f);
        var b3 = SetZoomU(1f);
        var b4 = SetZoomV(1f);
        return b1 || b2 || b3 || b4;
    }
    /// <summary>
    /// Start is the bounds' lower corner and zoom is the bounds' size divided by the tile size.
    /// Example: bounds x 0 to 1200, y 0 to 600, length 400, width 300 give start (0, 0) and zoom
    /// (3, 2). A zero length or width gives an infinite or NaN zoom under float division.
    /// </summary>
    public bool ChangeFillUV(float minx, float maxx, float miny, float maxy, float length, float width)
    {
        var start_u = minx;
        var start_v = miny;
        float all_length = maxx - minx;
        float all_width = maxy - miny;
        var zoom_u = all_length / length;
        var zoom_v = all_width / width;
        var b1 = SetStartU(start_u);
        var b2 = SetStartV(start_v);
        var b3 = SetZoomU(zoom_u);
        var b4 = SetZoomV(zoom_v);
        return b1 || b2 || b3 || b4;
    }
    public bool SetRoatate(float v)
    {
        if (database == null) return false;
        return database.SetRoatate(v);
    }
    public bool SetStartU(float v)
    {
        if (database == null) return false;
        return database.SetStartU(v);
    }
    public bool SetStartV(float v)
    {
        if (database == null) return false;
        return database.SetStartV(v);
    }
    public bool SetZoomU(float v)
    {
        if (database == null) return false;
        return database.SetZoomU(v);
    }
    public bool SetZoomV(float v)
    {
        if (database == null) return false;
        return database.SetZoomV(v);
    }
    public bool SetCustomLightColor(Color c)
    {
        if (database == null) return false;
        return database.SetCustomLightColor(c);
    }
    public bool SetCustomLightIntensity(int i)
    {
        if (database == null) return false;
        return database.SetCustomLightIntensity(i);
    }
    public bool SetCustomLightRange(int i)
    {
        if (database == null) return false;
        return database.SetCustomLightRange(i);
    }
    public bool SetCloseLight()
    {
        if (database == null) return false;
        return database.SetCloseLight();
    }
    public bool SetOpenLight()
    {
        if (database == null) return false;
        return database.SetOpenLight();
    }
    public bool SetPlateOffsetForward(int v)
    {
        if (database == null) return false;
        return database.SetPlateOffsetForward(v);
    }
    public bool SetPlateOffsetBack(int v)
    {
        if (database == null) return false;
        return database.SetPlateOffsetBack(v);
    }
    public bool SetFillType(CSpellPlateAreaFillType t)
    {
        if (database == null) return false;
        return database.SetFillType(t);
    }
    public bool SetFillWayType(long id)
    {
        if (database == null) return false;
        return database.SetFillWayType(id);
    }
    public bool SetFillWayParString(string str)
    {
        if (database == null) return false;
        return database.SetFillWayParString(str);
    }
    public bool SetFillWayRotate(int r)
    {
        if (database == null) return false;
        return database.SetFillWayRotate(r);
    }
    public bool SetFillWayUsePingBan()
    {
        if (database == null) return false;
        return database.SetFillWayUsePingBan();
    }
    public bool SetSpellPlateAreaAttributeType(SpellPlateAreaAttributeType t)
    {
        if (database == null) return false;
        return database.SetSpellPlateAreaAttributeType(t);
    }
    public bool SetSpellPlateAreaAttributeString(string par)
    {
        if (database == null) return false;
        return database.SetSpellPlateAreaAttributeString(par);
    }
    public bool SetSpellPlateAreaAttributeDoorLockModel(ComponentModel coms)
    {
        if (database == null) return false;
        return database.SetSpellPlateAreaAttributeDoorLockModel(coms);
    }
    public bool SetSpellPlateAreaAttributeDoorLockAnchorType(DoorLockAnchor t)
    {
        if (database == null) return false;
        return database.SetSpellPlateAreaAttributeDoorLockAnchorType(t);
    }
    public bool SetSpellPlateAreaAttributeDoorLockDpos(Vector2 dpos)
    {
        if (database == null) return false;
        return database.SetSpellPlateAreaAttributeDoorLockDpos(dpos);
    }

    /// <summary>
    /// Forwards the other area's record to this area's record; does nothing if either record or the
    /// other area is missing.
    /// </summary>
    public virtual void TongKuan(SpellPlateAreaInfo m)
    {
        if (m == null || m.database == null) return;
        if (database == null) return;
        database.TongKuan(m.database);
    }
    /// <summary>
    /// No-op in the base class.
    /// </summary>
    public virtual void Move(Vector2 dpos)
    {

    }
}
#endregion

#region ///// SpellPlateAreaOpenInfo    拼装平板孔洞

/// <summary>
/// Open area whose boundary is made of the plate's open cut lines whose ids are listed in its
/// record.
/// </summary>
public class SpellPlateAreaOpenInfo : SpellPlateAreaInfo
{
    /// <summary>
    /// Same object as database, typed as the open-area record so its line ids are reachable.
    /// </summary>
    public CSpellPlateAreaOpen data { get; protected set; }
    public List<SpellPlateLineCutOpenInfo> outlines { get; protected set; }
    /// <summary>
    /// Filled together by GeometryHelper.ToPolygon in __InitPolygon_Template; ls_sort is what the
    /// containment checks and FindPointCutInfos read.
    /// </summary>
    public Dictionary<LineOpen, bool> ls_wise { get; protected set; }
    public List<LineOpen> ls_sort { get; protected set; }

    public SpellPlateAreaOpenInfo(CSpellPlateAreaOpen data, SpellPlateInfo belong)
    {
        this.database = data;
        this.data = data;
        this.belong = belong;
    }
    /// <summary>
    /// Picks lines from belong.ls_open_cut whose data id is in data.ids, keeping the plate's order,
    /// and stops once as many matches as ids are found. With null or empty ids it returns early and
    /// outlines keeps its previous value; belong must be set.
    /// </summary>
    public void __InitUseCutLines_Template()
    {
        if (data == null) return;
        List<int> ids = data.ids;
        if (ids == null || ids.Count == 0) return;
        outlines = new List<SpellPlateLineCutOpenInfo>();
        var find_match = 0;
        for(int i = 0; i < belong.ls_open_cut.Count; i++)
        {
            SpellPlateLineCutOpenInfo m = belong.ls_open_cut[i];
            if(m == null || m.data == null) continue;
            if(ids.Contains(m.data.id) == false) continue;
            find_match++;
            outlines.Add(m);
            if (ids.Count == find_match) break;
        }
    }
    /// <summary>
    /// Needs outlines from __InitUseCutLines_Template. Lines already in the list are skipped, so
    /// two cut infos sharing one template line add it once.
    /// </summary>
    public void __InitPolygon_Template()
    {
        if (outlines == null) return;
        List<LineOpen> linelist = new List<LineOpen>();
        for(int i = 0; i < outlines.Count; i++)
        {
            if(outlines[i] != null && outlines[i].template_line != null && !linelist.Contains(outlines[i].template_line))
                linelist.Add(outlines[i].template_line);
        }
        Dictionary<LineOpen, bool> ls_wise = new Dictionary<LineOpen, bool>();
        var ls_sort = new List<LineOpen>();
        // ToPolygon fills the local collections through ref; the fields are replaced only after it
        // returns, so the polygon, ls_wise and ls_sort are set together.
        var polygon = GeometryHelper.ToPolygon(linelist, ref ls_wise, ref ls_sort);
        this.ls_wise = ls_wise;
        this.ls_sort = ls_sort;
        this.template_outs = polygon;
        this.template_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(template_outs));
        this.template_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(template_outs));
        this.template_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(template_outs));
        this.template_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(template_outs));
    }
    /// <summary>
    /// Needs template_outs for this and every other open area. A candidate counts when its outline
    /// passes the containment check against this polygon; a later candidate replaces the current
    /// pick when it lies inside the pick's outline, so with A enclosing B enclosing this area, A is
    /// picked first and then B wins.
    /// </summary>
    public void __InitBelong_Template()
    {
        belong_area = null;
        if (belong == null) return;
        var polygon = this.template_outs;
        SpellPlateAreaInfo find_belong = null;
        var find_belong_outs = new List<Vector2>();
        if (belong.as_open_cut != null)
        {
            for (int i = 0; i < belong.as_open_cut.Count; i++)
            {
                SpellPlateAreaOpenInfo m = belong.as_open_cut[i];
                if (m == null) continue;
                if (m == this) continue;
                var find_outs = m.template_outs;
                if (GeometryHelper.CheckInPolygon(find_outs, polygon, 1) == false) continue;
                if (find_belong == null)
                {
                    find_belong = m;
                    find_belong_outs = find_outs;
                }
                else
                {
                    if (GeometryHelper.CheckInPolygon(find_belong_outs, find_outs, 1))
                    {
                        find_belong = m;
                        find_belong_outs = find_outs;
                    }
                }
            }
        }
        // When no open area encloses this one, the plate's root becomes the parent.
        if (find_belong == null) find_belong = belong.root;
        this.belong_area = find_belong;
    }
    /// <summary>
    /// Requires belong to be set and __InitBelong_Template to have run on all areas, since it
    /// compares each other area's belong_area with this one and with this area's own parent.
    /// </summary>
    public override void __InitLastOutsHoles_Template()
    {
        child_template_holes = new List<List<Vector2>>();
        borther_template_holes = new List<List<Vector2>>();
        if (belong.as_open_cut != null)
        {
            for (int i = 0; i < belong.as_open_cut.Count; i++)
            {
                SpellPlateAreaInfo m = belong.as_open_cut[i];
                if (m == null) continue;
                if (m == this) continue;
                // Areas whose parent is not yet set are skipped entirely, neither child nor
                // sibling.
                if (m.belong_area == null)
                {
                    continue;
                }
                var polygon = m.template_outs;
                if (polygon == null) continue;
                if (m.belong_area == this)
                {
                    child_template_holes.Add(polygon);
                    continue;
                }
                // Sibling holes are gathered only for fill types that CheckFillAffectByBrother
                // accepts.
                if (CheckFillAffectByBrother() == false)
                {
                    continue;
                }

                if (m.belong_area == belong_area)
                {
                    borther_template_holes.Add(polygon);
                }
            }
        }
        // Closed cut areas follow the same child and sibling rules; areas with no parent are not
        // skipped here, so a null parent matches when this area's parent is also null.
        if (belong.as_close_cut != null)
        {
            for (int i = 0; i < belong.as_close_cut.Count; i++)
            {
                SpellPlateAreaInfo m = belong.as_close_cut[i];
                if (m == null) continue;
                var polygon = m.template_outs;
                if (polygon == null) continue;
                if (m.belong_area == this)
                {
                    child_template_holes.Add(polygon);
                } else if (CheckFillAffectByBrother() == true && m.belong_area == belong_area) {
                    borther_template_holes.Add(polygon);
                }
            }
        }
    }
    /// <summary>
    /// Returns a new list on each call, so callers may change it; empty when outlines was never
    /// built.
    /// </summary>
    public override List<SpellPlateLineInfo> GetLineInfos()
    {
        var ans = new List<SpellPlateLineInfo>();
        if (outlines != null)
            ans.AddRange(outlines);
        return ans;
    }
    /// <summary>
    /// True only when every non-null line of ls is in ls_sort; an empty ls gives true, but an empty
    /// or missing ls_sort always gives false.
    /// </summary>
    public bool CheckContains(List<LineOpen> ls)
    {
        if (ls == null) return false;
        if (ls_sort == null || ls_sort.Count == 0) return false;
        for (int i = 0; i < ls.Count; i++)
        {
            if (ls[i] == null) continue;
            if (ls_sort.Contains(ls[i]) == false) return false;
        }
        return true;
    }
    /// <summary>
    /// Counts the non-null lines of ls found in ls_sort; 0 when ls_sort is empty.
    /// </summary>
    public int CheckContainsNum(List<LineOpen> ls)
    {
        if (ls == null) return 0;
        if (ls_sort == null || ls_sort.Count == 0) return 0;
        int sum = 0;
        for (int i = 0; i < ls.Count; i++)
        {
            if (ls[i] == null) continue;
            if (ls_sort.Contains(ls[i]) == true) sum++;
        }
        return sum;
    }
    public bool CheckContainsLineID(int id)
    {
        if (data == null) return false;
        return data.CheckContainsLineID(id);
    }
    public bool CheckIsDoorArea()
    {
        if (data == null) return false;
        return data.CheckIsDoorArea();
    }
    public void ChangeLinesIDs(List<int> lines_id)
    {
        if (data == null) return;
        data.ChangeLinesIDs(lines_id);
    }
    /// <summary>
    /// For each sorted boundary line, looks up a plate point cut at its start and at its end. No
    /// duplicate check is made, so a corner shared by two lines can be added twice if the lookup
    /// returns it both times.
    /// </summary>
    public List<SpellPlatePointCutInfo> FindPointCutInfos()
    {
        List<SpellPlatePointCutInfo> ls = new List<SpellPlatePointCutInfo>();
        if (belong == null || ls_sort == null) return ls;
        for (int i = 0; i < ls_sort.Count; i++)
        {
            LineOpen m = ls_sort[i];
            if (m == null) continue;
            var s1 = belong.FindCutCham(m.start);
            if (s1 != null) ls.Add(s1);
            var s2 = belong.FindCutCham(m.end);
            if (s2 != null) ls.Add(s2);
        }
        return ls;
    }
}
#endregion

#region ///// SpellPlateAreaRootInfo    根部基础

/// <summary>
/// Area covering the whole plate outline; open areas with no enclosing area use the plate's root as
/// parent.
/// </summary>
public class SpellPlateAreaRootInfo : SpellPlateAreaInfo
{
    public SpellPlateAreaRootInfo(CSpellPlateArea database, SpellPlateInfo belong)
    {
        this.database = database;
        this.belong = belong;
    }
    /// <summary>
    /// Uses the plate's template_list2 as the outline without copying it; nothing happens when
    /// there is no plate.
    /// </summary>
    public void __InitPolygon_Template()
    {
        if (belong == null) return;
        template_outs = belong.template_list2;
        this.template_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(template_outs));
        this.template_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(template_outs));
        this.template_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(template_outs));
        this.template_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(template_outs));
    }
    /// <summary>
    /// Collects only child holes, meaning open or closed cut areas whose parent is this root; the
    /// root never collects sibling holes.
    /// </summary>
    public override void __InitLastOutsHoles_Template()
    {
        child_template_holes = new List<List<Vector2>>();
        borther_template_holes = new List<List<Vector2>>();
        if (belong.as_open_cut != null)
        {
            for (int i = 0; i < belong.as_open_cut.Count; i++)
            {
                SpellPlateAreaInfo m = belong.as_open_cut[i];
                if (m == null) continue;
                if (m == this) continue;
                if (m.belong_area == null) continue;
                var polygon = m.template_outs;
                if (polygon == null) continue;
                if (m.belong_area == this)
                {
                    child_template_holes.Add(polygon);
                    continue;
                }
            }
        }
        if (belong.as_close_cut != null)
        {
            for (int i = 0; i < belong.as_close_cut.Count; i++)
            {
                SpellPlateAreaInfo m = belong.as_close_cut[i];
                if (m == null) continue;
                if (m.belong_area != this) continue;
                var polygon = m.template_outs;
                if (polygon == null) continue;
                child_template_holes.Add(polygon);
            }
        }
    }
    /// <summary>
    /// Returns the plate's point cuts whose move_dic is null or empty, skipping null entries; empty
    /// when the plate or its chams_cut list is missing.
    /// </summary>
    public List<SpellPlatePointCutInfo> FindPointCutInfos()
    {
        List<SpellPlatePointCutInfo> ls = new List<SpellPlatePointCutInfo>();
        if (belong == null || belong == null || belong.chams_cut == null) return ls;
        for (int i = 0; i < belong.chams_cut.Count; i++)
        {
            SpellPlatePointCutInfo m = belong.chams_cut[i];
            if (m == null) continue;
            if (m.move_dic == null || m.move_dic.Count == 0) ls.Add(m);
        }
        return ls;
    }
   
}
#endregion
