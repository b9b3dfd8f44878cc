/*
 * Ties one custom PX element's stored CPlaneCustomPX data to its PlaneInfo parent and builds the
 * geometry helpers for it. Init runs in order: the profile, then the line info (open line
 * preferred over closed), then the single-line paths, the zhenlie built from the line info's
 * template outline and bounds, and the zhenlie line paths. Every step after the second needs that
 * line info. Edits go to data or lineinfo and are followed by NotiInitTrue, on this object or, for
 * light and close-line settings, on the parent. The TakeZhenLie overloads convert geometry to 2D
 * through the parent, expand it through zhenlie and convert it back.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.Common;
using Data.Info;
using Data.House.Client;
using ModelClass;
public class PlaneCustomPXInfo : HouseInfoBase
{
    public PlaneInfo parent { get; protected set; }
    public CPlaneCustomPX data { get; protected set; }
    public PlaneCustomPXLineInfo lineinfo { get; protected set; }
    public PXProfileBase profile { get; protected set; }
    public ZhenLieInfo zhenlie { get; protected set;}
    
    /// <summary>
    /// Template bounds are read from lineinfo and return 0 until InitLineInfo has created it; the
    /// _zl properties below read the matching template_*_zl values the same way.
    /// </summary>
    public int minx
    {
        get
        {
            if (lineinfo == null)
            {
                return 0;
            }
            return lineinfo.template_minx;
        }
    }
    public int maxx
    {
        get
        {
            if (lineinfo == null)
            {
                return 0;
            }
            return lineinfo.template_maxx;
        }
    }
    public int miny
    {
        get
        {
            if (lineinfo == null)
            {
                return 0;
            }
            return lineinfo.template_miny;
        }
    }
    public int maxy
    {
        get
        {
            if (lineinfo == null)
            {
                return 0;
            }
            return lineinfo.template_maxy;
        }
    }

    public int minx_zl
    {
        get
        {
            if (lineinfo == null)
            {
                return 0;
            }
            return lineinfo.template_minx_zl;
        }
    }
    public int maxx_zl
    {
        get
        {
            if (lineinfo == null)
            {
                return 0;
            }
            return lineinfo.template_maxx_zl;
        }
    }
    public int miny_zl
    {
        get
        {
            if (lineinfo == null)
            {
                return 0;
            }
            return lineinfo.template_miny_zl;
        }
    }
    public int maxy_zl
    {
        get
        {
            if (lineinfo == null)
            {
                return 0;
            }
            return lineinfo.template_maxy_zl;
        }
    }
    /// <summary>
    /// Passes through the parent's dictionary, or null when there is no parent.
    /// </summary>
    public Dictionary<object, List<List<Vector2>>> dw_holes2 { get { if (parent == null) { return null; } return parent.dw_holes2; } }
    public PlaneCustomPXInfo(CPlaneCustomPX data, PlaneInfo parent)
    {
        this.data = data;
        this.parent = parent;
    }
    public void Init()
    {
        InitProfile();
        InitLineInfo();
        InitSingeLinePath();
        InitZhenLie();
        InitZhenLieLinePath();
    }
    void InitProfile()
    {
        profile = null;
        if (data == null)
        {
            return;
        }
        profile = PXProfileBase.Get(data.type, data.par_string);
    }
    /// <summary>
    /// Keeps an existing lineinfo, so the Init calls after Rotate and the mirrors reuse the same
    /// line object while profile and zhenlie are rebuilt. If data has both an open and a closed
    /// line, only the open one is used; with neither, lineinfo stays null and the later Init steps
    /// return early.
    /// </summary>
    protected void InitLineInfo()
    {
        if (lineinfo != null)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        if(data.ol != null)
        {
            PlaneCustomPXOpenLineInfo ol = new PlaneCustomPXOpenLineInfo(data.ol, this);
            lineinfo = ol;
            return;
        }
        if (data.cl != null)
        {
            PlaneCustomPXCloseLineInfo cl = new PlaneCustomPXCloseLineInfo(data.cl, this);
            lineinfo = cl;
            return;
        }
    }
    protected void InitSingeLinePath()
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.InitSingeLinePath();
    }
    protected void InitZhenLie()
    {
        if (lineinfo == null)
        {
            return;
        }
        // The zhenlie gets the template outline, its bounding-box centre, and its width and
        // height; with template bounds x 0..100 and y 0..50 that is centre (50, 25), width 100 and
        // height 50. A new ZhenLieInfo replaces the old one on each Init.
        zhenlie = new ZhenLieInfo(this, data.zl, lineinfo.template_paths2, new Vector2((lineinfo.template_minx + lineinfo.template_maxx) * 0.5f, (lineinfo.template_miny + lineinfo.template_maxy) * 0.5f),
            (lineinfo.template_maxx - lineinfo.template_minx), (lineinfo.template_maxy - lineinfo.template_miny));
    }
    protected void InitZhenLieLinePath()
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.InitZhenLieLinePath();
    }
    public bool CheckHaveCustomLight()
    {
        if (data == null)
        {
            return false;
        }
        return data.CheckHaveCustomLight();
    }
    public bool CheckLineXLengthZero()
    {
        if (lineinfo == null)
        {
            return false;
        }
        return lineinfo.CheckLineXLengthZero();
    }
    public bool CheckLineYLengthZero()
    {
        if (lineinfo == null)
        {
            return false;
        }
        return lineinfo.CheckLineYLengthZero();
    }
    public bool SetPXType(long id)
    {
        if(data == null)
        {
            return false;
        }
        // The result of data.SetType is returned, but NotiInitTrue runs whether or not it
        // succeeded.
        bool bResult = data.SetType(id);
        NotiInitTrue();
        return bResult;
    }
    public void SetPXWidth(int i)
    {
        if (data == null)
        {
            return;
        }
        if (profile == null)
        {
            return;
        }
        // The profile turns the new width into a parameter string, which is stored on data. This
        // method calls no NotiInitTrue, and profile is read from data again only in InitProfile.
        data.SetParString(profile.SetX(i));
    }
    public void SetPXHeight(int i)
    {
        if (data == null)
        {
            return;
        }
        if (profile == null)
        {
            return;
        }
        data.SetParString(profile.SetY(i));
    }
    public void SetSProduct(long p_id, string mat_name, byte index = 0)
    {
        if (data == null)
        {
            return;
        }
        data.SetProduct(p_id, mat_name, index);
        NotiInitTrue();
    }
    public void SetProductTextureID(long p_id, byte index)
    {
        if (data == null)
        {
            return;
        }
        // Keeps the material name already set for this index; an empty name is replaced by a fixed
        // default name before the texture id is stored.
        string mat_name = data.GetProductMaterialName(index);
        if (mat_name == string.Empty)
        {
            mat_name = "陶瓷_亚光";
        }
        data.SetProduct(p_id, mat_name, index);
        NotiInitTrue();
    }
    public void SetProductMaterialName(string mat_name, byte index)
    {
        if (data == null)
        {
            return;
        }
        // Keeps the texture id already set for this index; when there is none, a fixed default id
        // is used with the new material name.
        long? p_id = data.GetProductTextureID(index);
        if(!p_id.HasValue)
        {
            p_id = 5158;
        }
        data.SetProduct(p_id.Value, mat_name, index);
        NotiInitTrue();
    }
    public bool CtrlDelete()
    {
        if (parent == null)
        {
            return false;
        }
        // Deletion is handed to the parent PlaneInfo along with this element's data; without a
        // parent, false is returned.
        return parent.Delete(data);
    }
    public void CtrlRotateUV()
    {
        if (data == null)
        {
            return;
        }
        data.AddValueRotate();
        NotiInitTrue();
    }
    public void StretchMaxY(float min,float max,float d)
    {
        if(lineinfo == null)
        {
            return;
        }
        lineinfo.StretchMaxY(min, max, d);
        NotiInitTrue();
    }
    public void StretchMinY(float min, float max, float d)
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.StretchMinY(min,max,d);
        NotiInitTrue();
    }
    public void StretchMinX(float min, float max, float d)
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.StretchMinX(min, max, d);
        NotiInitTrue();
    }
    public void StretchMaxX(float min, float max, float d)
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.StretchMaxX(min, max, d);
        NotiInitTrue();
    }
    /// <summary>
    /// Light settings notify the parent PlaneInfo instead of this object, and the four light
    /// setters below follow the same pattern.
    /// </summary>
    public void SetCustomLightPlane(string _color, int _intensity, int _range)
    {
        if (data == null)
        {
            return;
        }
        data.SetCustomLight(_color, _intensity, _range);
        if(parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    public void SetCustomLight()
    {
        if (data == null)
        {
            return;
        }
        data.SetCustomLight();
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    public void SetCustomLightColor(Color c)
    {
        if (data == null)
        {
            return;
        }
        data.SetCustomLightColor(c);
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    public void SetCustomLightIntensity(int i)
    {
        if (data == null)
        {
            return;
        }
        data.SetCustomLightIntensity(i);
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    public void SetCustomLightRange(int i)
    {
        if (data == null)
        {
            return;
        }
        data.SetCustomLightRange(i);
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    public Color GetCustomLightColor(Color default_v)
    {
        if (data == null)
        {
            return default_v;
        }
        return data.GetCustomLightColor(default_v);
    }
    public int GetCustomLightIntensity(int default_v)
    {
        if (data == null)
        {
            return default_v;
        }
        return data.GetCustomLightIntensity(default_v);
    }
    public int GetCustomLightRange(int default_v)
    {
        if (data == null)
        {
            return default_v;
        }
        return data.GetCustomLightRange(default_v);
    }
    public LightZALREREN GetCustomLight()
    {
        if(data == null)
        {
            return null;
        }
        return data.GetCustomLight();
    }
    

    /// <summary>
    /// Replaces vs, ts and uvs with the geometry of every zhenlie copy of the outline vs. Each
    /// copy's vertices are appended to path. Index, the vertex count before that copy, is the
    /// offset passed to AddNumber for that copy's triangles, so a 4-vertex outline with two copies
    /// uses offsets 0 and 4. The whole uvs list is repeated once per copy. A null ts or uvs ends up
    /// as an empty list.
    /// </summary>
    public void TakeZhenLie(ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs, int o, bool contains_hide)
    {
        if (vs == null)
        {
            return;
        }
        if (parent == null)
        {
            return;
        }
        if(zhenlie == null || zhenlie.zl == null)
        {
            return;
        }
        List<Vector2> path = new List<Vector2>();
        List<int> tri = new List<int>();
        List<Vector2> uv = new List<Vector2>();
        List<Vector2> v2 = parent.Vector3ToVector2(vs);
        List<List<Vector2>> zls = zhenlie.GetZhenLie(new List<List<Vector2>>() { v2 }, contains_hide);
        for(int ii = 0; ii < zls.Count; ii++)
        {
            int index = path.Count;
            path.AddRange(zls[ii]);
            if (ts != null)
            {
                tri.AddRange(GeometryHelper.AddNumber(ts, index));
            }
            if (uvs != null)
            {
                uv.AddRange(uvs);
            }
        }
        // The result goes back to 3D through the parent and is shifted by o along parent.forward.
        vs = parent.Vector2ToVector3(path);
        GeometryHelper.Move(parent.forward * o, vs);
        ts = tri;
        uvs = uv;
    }
    /// <summary>
    /// All copies are flattened into one list, so the boundaries between copies are lost. With no
    /// parent or no zhenlie, the input list itself is returned.
    /// </summary>
    public List<Vector3> TakeZhenLie(List<Vector3> target, int o, bool contains_hide)
    {
        if (target == null)
        {
            return target;
        }
        if (parent == null)
        {
            return target;
        }
        if (zhenlie == null || zhenlie.zl == null)
        {
            return target;
        }
        List<Vector2> l = parent.Vector3ToVector2(target);
        List<List<Vector2>> ls = zhenlie.GetZhenLie(new List<List<Vector2>>() { l }, contains_hide);
        List<List<Vector3>> vs = parent.Vector2ToVector3(ls);
        GeometryHelper.Move(parent.forward * o, vs);
        List<Vector3> result = new List<Vector3>();
        for (int ii = 0; ii < vs.Count; ii++)
        {
            result.AddRange(vs[ii]);
        }
        return result;
    }
    /// <summary>
    /// Keeps one list per resulting outline, each moved by o along parent.forward.
    /// </summary>
    public List<List<Vector3>> TakeZhenLie(List<List<Vector3>> target, int o, bool contains_hide)
    {
        if (target == null)
        {
            return target;
        }
        if (parent == null)
        {
            return target;
        }
        if (zhenlie == null || zhenlie.zl == null)
        {
            return target;
        }
        List<List<Vector2>> ls = parent.Vector3ToVector2(target);
        List<List<Vector2>> ls2 = zhenlie.GetZhenLie(ls, contains_hide);
        List<List<Vector3>>vs = parent.Vector2ToVector3(ls2);
        GeometryHelper.Move(parent.forward * o, vs);
        return vs;
    }
    /// <summary>
    /// In 2D no shift is applied. When nothing can be expanded, the input comes back alone in a
    /// one-element list, even when it is null.
    /// </summary>
    public List<List<Vector2>> TakeZhenLie(List<Vector2> target, bool contains_hide)
    {
        if (target == null)
        {
            return new List<List<Vector2>>() { target };
        }
        if (parent == null)
        {
            return new List<List<Vector2>>() { target };
        }
        if (zhenlie == null || zhenlie.zl == null)
        {
            return new List<List<Vector2>>() { target };
        }
        List<List<Vector2>> ls = zhenlie.GetZhenLie(new List<List<Vector2>>() { target }, contains_hide);
        return ls;
    }
    /// <summary>
    /// Works on a whole set of outlines at once through GetZhenLie2 and returns one set per result,
    /// or the input wrapped once when nothing can be expanded.
    /// </summary>
    public List<List<List<Vector2>>> TakeZhenLie2(List<List<Vector2>> target, bool contains_hide)
    {
        if (target == null)
        {
            return new List<List<List<Vector2>>>() { target };
        }
        if (parent == null)
        {
            return new List<List<List<Vector2>>>() { target };
        }
        if (zhenlie == null || zhenlie.zl == null)
        {
            return new List<List<List<Vector2>>>() { target };
        }
        List<List<List<Vector2>>> ls = zhenlie.GetZhenLie2(target, contains_hide);
        return ls;
    }
    /// <summary>
    /// Close-line edits go to lineinfo and notify the parent, and so do the length, width, angle
    /// and JX settings below.
    /// </summary>
    public void ChangeCloseLineType(EnumLineType t)
    {
        if(lineinfo == null)
        {
            return;
        }
        lineinfo.ChangeCloseLineType(t);
        if(parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    public void ChangeCloseLineLength(int v)
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.ChangeCloseLineLength(v);
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    public void ChangeCloseLineWidth(int v)
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.ChangeCloseLineWidth(v);
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    public void ChangeCloseLineAngle(int v)
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.ChangeCloseLineAngle(v);
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    public void ChangeCloseLineJX_O(int v)
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.ChangeCloseLineJX_O(v);
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    public void ChangeCloseLineJX_ZDBX_Num(int v)
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.ChangeCloseLineJX_ZDBX_Num(v);
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    public void Rotate(Vector2 c, int angle, bool b_only_self_pol)
    {
        if(lineinfo == null)
        {
            return;
        }
        lineinfo.Rotate(c, angle, b_only_self_pol);
        // When b_only_self_pol is false the array, if any, is rotated as well.
        if(!b_only_self_pol && zhenlie != null)
        {
            zhenlie.Rotate();
        }
        // NotiInitTrue and a fresh Init follow the change, so the profile, zhenlie and line paths
        // are rebuilt while lineinfo itself is kept.
        NotiInitTrue();
        Init();
    }
    public void MirrorX(int center)
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.MirrorX(center);
        // Unlike in Rotate, the zhenlie is mirrored whenever it exists.
        if (zhenlie != null)
        {
            zhenlie.MirrorX();
        }
        NotiInitTrue();
        Init();
    }
    public void MirrorY(int center)
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.MirrorY(center);
        if (zhenlie!=null)
        {
            zhenlie.MirrorY();
        }
        NotiInitTrue();
        Init();
    }
    /// <summary>
    /// Move, the stretch methods and RotateByCtrlPoint only call NotiInitTrue; they do not rerun
    /// Init.
    /// </summary>
    public void Move(Vector2 dpos,List<Vector2>anchor_rect= null, Vector2? anchor_mm = null)
    {
        if(lineinfo == null)
        {
            return;
        }
        lineinfo.Move(dpos, anchor_rect, anchor_mm);
        NotiInitTrue();
    }
    public void RotateByCtrlPoint(Vector2 w_point_mm)
    {
        if (lineinfo == null)
        {
            return;
        }
        lineinfo.RotateByCtrlPoint(w_point_mm);
        NotiInitTrue();
    }
    /// <summary>
    /// The profile width is rounded with Mathf.RoundToInt, which sends halves to the even integer:
    /// 12.6 gives 13 and 12.5 gives 12.
    /// </summary>
    public int GetPXWidth()
    {
        if (profile == null)
        {
            return 0;
        }
        return Mathf.RoundToInt(profile.GetX());
    }
    public int GetPXHeight()
    {
        if (profile == null)
        {
            return 0;
        }
        return Mathf.RoundToInt(profile.GetY());
    }

    /// <summary>
    /// These return lineinfo's own dictionaries, not copies, so a caller's edits reach lineinfo;
    /// without lineinfo they return null.
    /// </summary>
    public Dictionary<int, List<List<Vector3>>> GetPaths3()
    {
        if (lineinfo == null)
        {
            return null;
        }
        return lineinfo.zoom_jgg_dic_paths3;
    }
    public Dictionary<int, List<Vector3>> GetPathPrve3()
    {
        if (lineinfo == null)
        {
            return null;
        }
        return lineinfo.zoom_jgg_dic_prves3;
    }
    public Dictionary<int, List<Vector3>> GetPathNext3()
    {
        if (lineinfo == null)
        {
            return null;
        }
        return lineinfo.zoom_jgg_dic_nexts3;
    }
}
