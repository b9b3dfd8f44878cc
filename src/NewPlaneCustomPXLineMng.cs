/*
 * Base manager for a pixel-style line. It holds template paths as 2D point lists, their integer
 * bounds, per-key dictionaries of paths, and 3D path lists with previous and next points, all with
 * protected setters for subclasses to fill. Most edit and line-shape methods are empty virtual
 * hooks for subclasses. Pixel width and height go through the owning NewPlaneCustomPXMesh, and
 * InitStartOffset picks a start number from the areas on the parent NewPlaneMeshKit.
 */
using System.Collections.Generic;
using UnityEngine;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.UnityUtils;
using Data;
using Data.Common;

public class NewPlaneCustomPXLineMng : NewDataMng
{
    public List<List<Vector2>> template_paths2 { get; protected set; }
    public Dictionary<int, List<List<Vector2>>> template_dic_paths2 { get; protected set; }
    /// <summary>
    /// Integer bounds of the template paths; equal min and max on an axis mean zero length there,
    /// as the CheckLine...Zero methods test.
    /// </summary>
    public int template_minx { get; protected set; }
    public int template_maxx { get; protected set; }
    public int template_miny { get; protected set; }
    public int template_maxy { get; protected set; }


    /// <summary>
    /// The _zl set keeps its own bounds, separate from the template bounds above.
    /// </summary>
    public Dictionary<int, List<List<List<Vector2>>>> template_dic_paths2_zl { get; protected set; }
    public int template_minx_zl { get; protected set; }
    public int template_maxx_zl { get; protected set; }
    public int template_miny_zl { get; protected set; }
    public int template_maxy_zl { get; protected set; }
    public Dictionary<int, List<List<Vector2>>> zoom_jgg_dic_paths2_zl { get; protected set; }


    /// <summary>
    /// 3D paths per key with matching previous and next point lists; the getters below return these
    /// dictionaries directly, null until a subclass sets them.
    /// </summary>
    public Dictionary<int, List<List<Vector3>>> zoom_jgg_dic_paths3 { get; protected set; }
    public Dictionary<int, List<Vector3>> zoom_jgg_dic_prves3 { get; protected set; }
    public Dictionary<int, List<Vector3>> zoom_jgg_dic_nexts3 { get; protected set; }

    /// <summary>
    /// 开始编号
    /// </summary>
    public int start_offset { get; protected set; }
    public virtual void InitSingeLinePath()
    {

    }
    /// <summary>
    /// Sets start_offset to the offset of the area covering the greatest total segment length of
    /// template_dic_paths2; 0 when there is no mesh kit or no template paths.
    /// </summary>
    protected void InitStartOffset(bool b_pol)
    {
        var mng = FindMngByParents<NewPlaneMeshKit>();
        if (mng == null || template_dic_paths2 == null)
        {
            start_offset = 0;
            return;
        }
        // Open paths (b_pol false) stop one segment early; closed ones also take the segment from
        // the last point back to the first through the modulo.
        int dd = 1;
        if (b_pol)
        {
            dd = 0;
        }
        Dictionary<int, float> dic = new Dictionary<int, float>();
        float maxdistance = 0;
        foreach (var kv in template_dic_paths2)
        {
            var paths = kv.Value;
            if (paths == null)
            {
                continue;
            }
            for (int i = 0; i < paths.Count; i++)
            {
                if (paths[i] == null)
                {
                    continue;
                }
                for (int j = 0; j < paths[i].Count - dd; j++)
                {
                    var p1 = paths[i][j];
                    var p2 = paths[i][(j + 1) % paths[i].Count];
                    int op = 0;
                    var l = (p1 + p2) * 0.5f;
                    var dis = Vector2.Distance(p1,p2);
                    // Each segment is assigned by its midpoint; a midpoint outside every area
                    // counts toward offset 0.
                    var cus = mng.FindAtAreaByTemplatePoint(l);
                    if(cus!= null)
                    {
                        op = cus.GetOffset();
                    }
                    if (dic.ContainsKey(op))
                    {
                        dic[op]+= dis;
                    }
                    else
                    {
                        dic.Add(op, dis);
                    }
                    // Running maximum: segments of 4 and 6 in offset 2 and 7 in offset 0 give
                    // totals 10 and 7, so start_offset is 2. Only a strictly greater total takes
                    // over, so on a tie the first offset to reach it stays.
                    if(dic[op] > maxdistance)
                    {
                        maxdistance = dic[op];
                        start_offset = op;
                    }
                }
            }
        }
        dic.Clear();
        dic = null;
    }
    public virtual void InitZhenLieLinePath()
    {

    }
    /// <summary>
    /// Both setters do nothing without an owning NewPlaneCustomPXMesh.
    /// </summary>
    public void SetPXWidth(int i)
    {
        var mng = GetBelong<NewPlaneCustomPXMesh> ();
        if (mng == null)
        {
            return;
        }
        mng.SetPXWidth(i);
    }

    public void SetPXHeight(int i)
    {
        var mng = GetBelong<NewPlaneCustomPXMesh>();
        if (mng == null)
        {
            return;
        }
        mng.SetPXHeight(i);
    }
    public Dictionary<int, List<List<Vector3>>> GetPaths3()
    {
        return zoom_jgg_dic_paths3;
    }
    public Dictionary<int, List<Vector3>> GetPathPrve3()
    {
        return zoom_jgg_dic_prves3;
    }
    public Dictionary<int, List<Vector3>> GetPathNext3()
    {
        return zoom_jgg_dic_nexts3;
    }

    /// <summary>
    /// Both getters return 0 without an owner.
    /// </summary>
    public int GetPXWidth()
    {
        var mng = GetBelong<NewPlaneCustomPXMesh>();
        if (mng == null)
        {
            return 0;
        }
        return mng.GetPXWidth();
    }

    public int GetPXHeight()
    {
        var mng = GetBelong<NewPlaneCustomPXMesh>();
        if (mng == null)
        {
            return 0;
        }
        return mng.GetPXHeight();
    }
    public virtual Vector2? GetLastCenter()
    {
        return null;
    }

    /// <summary>
    /// These return the integer _zl bounds as float.
    /// </summary>
    public float GetCurentMinXZL()
    {
        return template_minx_zl;
    }
    public float GetCurentMaxXZL()
    {
        return template_maxx_zl;
    }
    public float GetCurentMinYZL()
    {
        return template_miny_zl;
    }
    public float GetCurentMaxYZL()
    {
        return template_maxy_zl;
    }
    /// <summary>
    /// check 拉链线X长度0 
    /// </summary>
    public bool CheckLineXLengthZero()
    {
        // Compares the template bounds, not the _zl ones.
        return template_minx == template_maxx;
    }
    /// <summary>
    /// check 拉链线Y长度0 
    /// </summary>
    public bool CheckLineYLengthZero()
    {
        return template_miny == template_maxy;
    }
    /// <summary>
    /// These hooks do nothing in this class; subclasses override them.
    /// </summary>
    public virtual void ChangeCloseLineType(EnumLineType t)
    {

    }
    public virtual void ChangeCloseLineLength(int v)
    {

    }
    public virtual void ChangeCloseLineWidth(int v)
    {

    }
    public virtual void ChangeCloseLineAngle(int v)
    {

    }
    public virtual void ChangeCloseLineJX_O(int v)
    {

    }
    public virtual void ChangeCloseLineJX_ZDBX_Num(int v)
    {

    }
    #region Line Edit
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

    public virtual void Rotate(Vector2 c, int angle)
    {

    }

    public virtual void MirrorX(int center)
    {

    }

    public virtual void MirrorY(int center)
    {

    }

    public virtual void Move(Vector2 dpos)
    {

    }
    public virtual void RotateByCtrlPoint(Vector2 w_point_mm)
    {

    }
    #endregion
}
