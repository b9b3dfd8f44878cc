/*
 * Holds the shared state and default behaviour for one line of a custom plan layout, and passes
 * width and height reads and writes to the owning parent. Subclasses fill the template path
 * collections and the rounded bounding box. The subclass then calls InitStartOffset, which totals
 * segment lengths per cut-area offset and keeps the offset that covers the most length. The
 * transform, stretch and spec-change hooks do nothing here and are overridden per line kind.
 * parent.parent must resolve cut areas before any path has segments.
 */
using Data.Common;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlaneCustomPXLineInfo : HouseInfoBase
{
    #region 成员变量
    /// <summary>
    /// Owning layout; a null value makes the size accessors return 0 or do nothing and makes
    /// dw_holes2 null.
    /// </summary>
    public PlaneCustomPXInfo parent { get; protected set; }

    #region 长度固定线条
    /**1、	自由开口/封闭开口线条/封闭线条路径、路径索引、偏移量
     */
    public List<List<Vector2>> template_paths2 { get; protected set; } //单独一条线的每一段路径的集合，不跨group

    /// <summary>
    /// Keyed by group; paths whose groups share a key end up in the same inner list.
    /// </summary>
    public Dictionary<int, List<List<Vector2>>> template_dic_paths2 { get; protected set; } //单独一条线的每一段路径的集合，按照组的集合

    /// <summary>
    /// The four template bounds are rounded integer extremes over template_paths2, so a zero-width
    /// or zero-height line has equal min and max.
    /// </summary>
    public int template_minx { get; protected set; } //可能的最小值

    public int template_maxx { get; protected set; } //可能的最大值

    public int template_miny { get; protected set; } //可能的最小值

    public int template_maxy { get; protected set; } //可能的最大值
    #endregion

    #region 长度可变线条
    /**1、	真列
     */
    //source表示原始每一层的路径点集
    //zl表示真列每一层处理后的路径点集
    //jgg表示只能缩放长度的路径点集
    //真列
    public Dictionary<int, List<List<List<Vector2>>>> template_dic_paths2_zl { get; protected set; }

    public int template_minx_zl { get; protected set; }
    public int template_maxx_zl { get; protected set; }
    public int template_miny_zl { get; protected set; }
    public int template_maxy_zl { get; protected set; }

    //只能缩放长度

    public Dictionary<int, List<List<Vector2>>> zoom_jgg_dic_paths2_zl { get; protected set; }

    //重叠线条作为楼板线或者直橙线/开口细节线时构建的对象，用于计算穿层线条路径
    public Dictionary<int, List<List<Vector3>>> zoom_jgg_dic_paths3 { get; protected set; }
    public Dictionary<int, List<Vector3>> zoom_jgg_dic_prves3 { get; protected set; }
    public Dictionary<int, List<Vector3>> zoom_jgg_dic_nexts3 { get; protected set; }
    #endregion

    #region 开口标任意距离一跳重复
    /// <summary>
    /// Read-only pass-through to the parent's collection, null while no parent is set.
    /// </summary>
    public Dictionary<System.Object, List<List<Vector2>>> dw_holes2 { get { if (parent == null) { return null; } return parent.dw_holes2; } }
    #endregion

    /// <summary>
    /// Cut-area offset that covers the most total segment length, chosen by InitStartOffset.
    /// </summary>
    public int start_offset { get; protected set; }
    #endregion


    #region abstract virtual

    public virtual void InitSingeLinePath()
    {
    }
    #endregion

    #region 公共

    /// <summary>
    /// b_pol true treats each path as closed, so the wrap-around segment from the last point back
    /// to the first is counted too.
    /// </summary>
    protected void InitStartOffset(bool b_pol)
    {
        if (template_dic_paths2 == null)
        {
            // No grouped paths means no offset to prefer, so it falls back to 0.
            start_offset = 0;
            return;
        }

        // Open paths stop one point early and do not pair the last point with the first.
        int end_minus_index = 1;
        if (b_pol)
        {
            end_minus_index = 0;
        }

        Dictionary<int, float> temp_length_dic = new Dictionary<int, float>();
        // Starting at 0 with a strict comparison means zero-length segments never pick an offset,
        // and on a tie the offset that reached the total first stays.
        float temp_max_offset_length = 0.0f;

        foreach (var value in template_dic_paths2.Values)
        {
            var group = value; if (group == null) continue;

            for (int i = 0; i < group.Count; i++)
            {
                var p = group[i]; if (p == null) continue;

                for (int j = 0; j < p.Count - end_minus_index; j++)
                {
                    var p1 = p[j];
                    // The modulo only wraps when end_minus_index is 0, giving the closing segment
                    // of a polygon.
                    var p2 = p[(j + 1) % p.Count];

                    var offset = 0;
                    var center_pos = (p1 + p2) * 0.5f;
                    var length = Vector2.Distance(p1, p2);

                    // The segment midpoint decides the area, so a segment crossing an area border
                    // counts wholly for the area its middle lies in; no area means offset 0.
                    var area = parent.parent.FindLastBelongCutArea(center_pos);
                    if (area != null)
                    {
                        offset = area.offset;
                    }

                    if (temp_length_dic.ContainsKey(offset))
                    {
                        temp_length_dic[offset] = temp_length_dic[offset] + length;
                    }
                    else
                    {
                        temp_length_dic.Add(offset, length);
                    }

                    // Totals only grow, so tracking the running maximum ends on the largest total.
                    // Example: segments of 30 at offset 5, then 20 and 20 at offset 0; offset 0
                    // reaches 40 > 30 and wins.
                    if (temp_length_dic[offset] > temp_max_offset_length)
                    {
                        temp_max_offset_length = temp_length_dic[offset];
                        start_offset = offset;
                    }
                }
            }
        }

        // start_offset is only written inside the loop, so with no segments it keeps its earlier
        // value.
        temp_length_dic.Clear();
        temp_length_dic = null;
    }

    public virtual void InitZhenLieLinePath()
    {
    }

    //只能调parent，不能set上面属性
    public void SetPXWidth(int i)
    {
        if (parent == null) return;

        parent.SetPXWidth(i);
    }

    public void SetPXHeight(int i)
    {
        if (parent == null) return;

        parent.SetPXHeight(i);
    }

    //只能调parent，不能set上面属性
    public int GetPXWidth()
    {
        if (parent == null) return 0;

        return parent.GetPXWidth();
    }

    public int GetPXHeight()
    {
        if (parent == null) return 0;

        return parent.GetPXHeight();
    }

    public virtual Vector2? GetLastCenter()
    {
        return null;
    }

    #endregion

    #region 方案的--撤销恢复

    //方案的线条内移方案专用
    public bool CheckLineXLengthZero()
    {
        // Compares the rounded bounds, so a span under half a unit can still read as zero.
        return template_minx == template_maxx;
    }

    public bool CheckLineYLengthZero()
    {
        return template_miny == template_maxy;
    }
    #endregion

    #region 方案的--线条规格变化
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
    #endregion 

    #region 方案的--伸缩线条专用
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
    #endregion

    #region 方案的-- 旋转移动
    public virtual void Rotate(Vector2 c, int angle, bool b_only_self_pol)
    {
    }

    public virtual void MirrorX(int center)
    {       
    }

    public virtual void MirrorY(int center)
    {      
    }

    public virtual void Move(
        Vector2 dpos, 
        List<Vector2> anchor_rect = null,
        Vector2? anchor_mm = null)
    {        
    }

    public virtual void RotateByCtrlPoint(Vector2 w_point_mm)
    {
    }
    #endregion
}
