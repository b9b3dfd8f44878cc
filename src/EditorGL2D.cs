/*
 * Draws the 2D editor view by converting 2D shapes, given in millimetres, into 3D world points and
 * passing them to the base EditorGL fill, line, dotted-line and screen-object methods. Each
 * order-taking helper first calls Vector2ToVector3. That uses the control manager cached in Init
 * and subtracts camera_2d_forward times the order, so the order constants act as depth layers.
 * Drawable objects reach those helpers through a chain: list walkers choose the default or choose
 * dictionaries, DrawOrthographicRayObj walks each colour-keyed list and dispatches on the
 * sub-object type, and each typed overload looks up the colour and calls the matching add method.
 * A set of temporary arrays stored by SetArrayTemp is drawn separately by DrawZhenlieTemp.
 */
using DrawObjs;
using GLDraw;
using System;
using System.Collections.Generic;
using UnityEngine;
public class EditorGL2D: EditorGL
{
    /// <summary>
    /// Bounds of the order range; every named layer below sits between them, from Lable_Scale_Order
    /// 49990 up to Choose_Otder 50005.
    /// </summary>
    public const int Max_Order=100000;
    public const int Min_Order=-100000;
    public const int Center_Order = 50000;
    public const int Plane_Order= 50001;
    public const int Line_Order= 50002;
    public const int Point_Order= 50003;
    public const int Choose_Otder = 50005;
    public const int Lable_Scale_Order = 49990;
    /// <summary>
    /// Both managers stay null until Init runs, and conmng also stays null if the GL manager has no
    /// control manager yet. With conmng null, every conversion below returns zero or null.
    /// </summary>
    EditorGLMng glmng;
    EditorControlMng conmng;
    /// <summary>
    /// Must run after EditorGLMng.Init has stored its control manager, because GetEditorControlMng
    /// only casts that stored field. Called earlier, conmng is cached as null and is not looked up
    /// again.
    /// </summary>
    public override void Init(EditorGLMng mng)
    {
        base.Init(mng);
        glmng = GetGLMng<EditorGLMng>();
        if (glmng != null)
        {
            conmng = glmng.GetEditorControlMng<EditorControlMng>();
        }
    }
    /// <summary>
    /// Converts one 2D point with the control manager, then subtracts camera_2d_forward times
    /// order. Example: with a forward of (0,0,1) and order 50002, the z of the converted point
    /// drops by 50002. Without a control manager it returns Vector3.zero.
    /// </summary>
    protected UnityEngine.Vector3 Vector2ToVector3(UnityEngine.Vector2 target,int order)
    {
        if (conmng == null)
        {
            return UnityEngine.Vector3.zero;
        }
        return conmng.Vector2ToVector3(target) - conmng.camera_2d_forward* order;
    }
    /// <summary>
    /// List form of the conversion. The whole list is converted at once, and GeometryHelper.Move
    /// shifts every point through ref by the same depth offset. Returns null for a null list or a
    /// missing control manager.
    /// </summary>
    protected List<UnityEngine.Vector3> Vector2ToVector3(List<UnityEngine.Vector2> target, int order)
    {
        if (target == null)return null;
        if (conmng == null)
        {
            return null;
        }
        List<UnityEngine.Vector3> result = conmng.Vector2ToVector3(target);
        GeometryHelper.Move(-conmng.camera_2d_forward * order,ref result);
        return result;
    }
    /// <summary>
    /// Same as the list form but one level deeper, for lists of rings or paths; the offset is
    /// applied to every point of every inner list.
    /// </summary>
    protected List<List<UnityEngine.Vector3>> Vector2ToVector3(List<List<UnityEngine.Vector2>> target, int order)
    {
        if (target == null) return null;
        if (conmng == null)
        {
            return null;
        }
        List<List<UnityEngine.Vector3>> result = conmng.Vector2ToVector3(target);
        GeometryHelper.Move(-conmng.camera_2d_forward * order, ref result);
        return result;
    }
    //--------------规则色块---------------------
    protected List<List<UnityEngine.Vector2>> zhenlie_arr_fill;
    /// <summary>
    /// The temporary arrays are kept only by reference: SetArrayTemp assigns the caller's lists
    /// without copying them, so later changes by the caller show up in the next draw.
    /// ClearArrayTemp only drops the references. Entry i of zhenlie_arr_fill_ts is the index list
    /// paired with entry i of zhenlie_arr_fill.
    /// </summary>
    protected List<List<int>> zhenlie_arr_fill_ts;
    protected List<List<UnityEngine.Vector2>> zhenlie_arr_line_polygon;
    protected List<List<UnityEngine.Vector2>> zhenlie_arr_line_path;
    public void SetArrayTemp(List<List<UnityEngine.Vector2>> zhenlie_arr_fill, List<List<int>> zhenlie_arr_fill_ts, List<List<UnityEngine.Vector2>> zhenlie_arr_line_polygon, List<List<UnityEngine.Vector2>> zhenlie_arr_line_path)
    {
        this.zhenlie_arr_fill= zhenlie_arr_fill;
        this.zhenlie_arr_fill_ts= zhenlie_arr_fill_ts;
        this.zhenlie_arr_line_polygon= zhenlie_arr_line_polygon;
        this.zhenlie_arr_line_path = zhenlie_arr_line_path;
    }
    public void ClearArrayTemp()
    {
        this.zhenlie_arr_fill = null;
        this.zhenlie_arr_fill_ts = null;
        this.zhenlie_arr_line_polygon = null;
        this.zhenlie_arr_line_path = null;
    }
    /// <summary>
    /// Draws the stored temporary arrays at order 50006, one above Choose_Otder. Fills are white,
    /// and outlines and paths use color_icon_choose with width 4.
    /// </summary>
    protected void DrawZhenlieTemp()
    {
        if (zhenlie_arr_fill != null)
        {
            if (zhenlie_arr_fill_ts != null)
            {
                // Fills are drawn only when both lists exist and have equal counts, because entry
                // i of each is used together. For example, 3 point lists with 2 index lists draws
                // no fill at all, while the outline and path parts below still draw.
                if (zhenlie_arr_fill_ts.Count == zhenlie_arr_fill.Count)
                {
                    for (int i = 0; i < zhenlie_arr_fill.Count; i++)
                    {
                        List<UnityEngine.Vector2> item = zhenlie_arr_fill[i];
                        List<int> item_ts = zhenlie_arr_fill_ts[i];
                        AddFillWorld(50006, item, item_ts,
                            null, DrawObjs.DrawConfig.color_white255, false);
                    }
                }
            }
        }
        if (zhenlie_arr_line_polygon != null)
        {
            for (int i = 0; i< zhenlie_arr_line_polygon.Count; i++)
            {
                List<UnityEngine.Vector2> item = zhenlie_arr_line_polygon[i];
                AddFillWorldLinePolygon(50006, item,
                     null, DrawObjs.DrawConfig.color_icon_choose, 4, false);
            }
        }
        if (zhenlie_arr_line_path != null)
        {
            for (int i = 0; i < zhenlie_arr_line_path.Count; i++)
            {
                List<UnityEngine.Vector2> item = zhenlie_arr_line_path[i];
                AddFillWorldLinePath(50006, item,
                     null, DrawObjs.DrawConfig.color_icon_choose, 4, false);
            }
        }
    }
    /// <summary>
    /// 序列法添加整体色块的缓冲区---mm
    /// </summary>
    /// <param name="order">顺便添加一个order</param>
    /// <param name="list_mm">点</param>
    /// <param name="trs">索引</param>
    protected void AddFillWorld(int order, List<UnityEngine.Vector2> list_mm, List<int> trs,
        UnityEngine.Vector2? dpos_mm,
        UnityEngine.Color c, bool change_a = false)
    {
        // Returns without drawing if either the points or their index list is null. The points are
        // converted with the order as depth, while the index list is passed on unchanged.
        if (list_mm == null) return;
        if (trs == null) return;
        List<UnityEngine.Vector3> lsit_org = Vector2ToVector3(list_mm, order);

        // The optional offset dpos_mm goes through the same conversion, including the order term,
        // and stays at Vector3.zero when absent; the other add methods below handle it the same
        // way.
        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm!=null && dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        AddFillWorld(lsit_org, trs, v3, c, change_a);
    }
   
    /// <summary>
    /// 添加情况下的 色块集合
    /// </summary>
    protected void AddFillWorld(int order, List<UnityEngine.Vector2> list_mm,
        UnityEngine.Vector2? dpos_mm,
        UnityEngine.Color c, bool change_a = false)
    {
        // Overload without an index list; the base AddFillWorld receives only the converted points
        // and the offset.
        if (list_mm == null) return;

        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<UnityEngine.Vector3> lsit_org = Vector2ToVector3(list_mm, order);
        AddFillWorld(lsit_org, v3, c, change_a);
    }

    /// <summary>
    /// 添加一条线条---mm
    /// </summary>
    protected void AddFillWorldLine(int order, UnityEngine.Vector2 p1_mm, UnityEngine.Vector2 sp2_mm,
        UnityEngine.Vector2? dpos_mm,
        UnityEngine.Color c, int line_w_sp = 4, bool change_a = false)
    {
        // Both endpoints and the offset share one order, so the whole line sits in a single depth
        // layer; line_w_sp is passed on as the width.
        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm != null && dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        UnityEngine.Vector3 p1_v3 = Vector2ToVector3(p1_mm, order);
        UnityEngine.Vector3 p2_v3 = Vector2ToVector3(sp2_mm, order);
        AddFillWorldLine(p1_v3, p2_v3, v3, c, line_w_sp, false);
    }
    /// <summary>
    /// 添加一条虚线
    /// </summary>
    protected void AddFillWorldDottedLine(int order, UnityEngine.Vector2 p1_mm, UnityEngine.Vector2 sp2_mm,
        UnityEngine.Vector2? dpos_mm,
        UnityEngine.Color c, int line_w_sp = 4, int magin_sp = 20, int singe_sp = 20, bool change_a = false)
    {
        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm != null && dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        // The dotted form converts the same way and forwards the width together with magin_sp and
        // singe_sp to the base dotted-line method.
        UnityEngine.Vector3 p1_v3 = Vector2ToVector3(p1_mm, order);
        UnityEngine.Vector3 p2_v3 = Vector2ToVector3(sp2_mm, order);
        AddFillWorldDottedLine(p1_v3, p2_v3, v3, c, line_w_sp, magin_sp, singe_sp, false);
    }
    /// <summary>
    /// 添加多边形线条轮廓--mm
    /// </summary>
    protected void AddFillWorldLinePolygon(int order, List<UnityEngine.Vector2> pol_mm,
    UnityEngine.Vector2? dpos_mm,
    UnityEngine.Color c, int line_w_sp = 4, bool change_a = false)
    {
        // Closed outline of one polygon; a null polygon draws nothing.
        if (pol_mm == null) return;

        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm != null && dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<UnityEngine.Vector3> pol_v3 = Vector2ToVector3(pol_mm, order);
        AddFillWorldLinePolygon(pol_v3, v3, c, line_w_sp, false);
    }
    /// <summary>
    /// 添加多边形线条轮廓---mm
    /// </summary>
    protected void AddFillWorldLinePolygon(int order, List<List<UnityEngine.Vector2>> pol_mm,
    UnityEngine.Vector2? dpos_mm,
    UnityEngine.Color c, int line_w_sp = 4, bool change_a = false)
    {
        // Same for several polygons at once, converted as nested lists.
        if (pol_mm == null) return;

        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm != null && dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<List<UnityEngine.Vector3>> pol_v3 = Vector2ToVector3(pol_mm, order);
        AddFillWorldLinePolygon(pol_v3, v3, c, line_w_sp, false);
    }
    /// <summary>
    /// 添加多边形【虚线】轮廓---mm
    /// </summary>
    protected void AddFillWorldDottedLinePolygon(int order, List<UnityEngine.Vector2> pol_mm,
    UnityEngine.Vector2? dpos_mm,
    UnityEngine.Color c, int line_w_sp = 4, int magin_sp = 20, int singe_sp = 20, bool change_a = false)
    {
        // Dotted polygon outline with the same null check and conversion; the width goes on as
        // line_w_sp.
        if (pol_mm == null) return;

        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm != null && dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<UnityEngine.Vector3> pol_v3 = Vector2ToVector3(pol_mm, order);
        AddFillWorldDottedLinePolygon(pol_v3, v3, c, line_w_sp, 20, 20, false);
    }
    /// <summary>
    /// 添加多边形【虚线】轮廓---mm
    /// </summary>
    protected void AddFillWorldDottedLinePolygon(int order, List<List<UnityEngine.Vector2>> pol_mm,
    UnityEngine.Vector2? dpos_mm,
    UnityEngine.Color c, int line_w_sp = 4, int magin_sp = 20, int singe_sp = 20, bool change_a = false)
    {
        if (pol_mm == null) return;

        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm != null && dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<List<UnityEngine.Vector3>> pol_v3 = Vector2ToVector3(pol_mm, order);
        AddFillWorldDottedLinePolygon(pol_v3, v3, c, line_w_sp, 20, 20, false);
    }
    /// <summary>
    /// 添加一个【路线】【非闭合的多边形】--mm
    /// </summary>
    protected void AddFillWorldLinePath(int order, List<UnityEngine.Vector2> path_mm,
        UnityEngine.Vector2? dpos_mm,
        UnityEngine.Color c, int line_w_sp = 4, bool change_a = false)
    {
        // Open-path counterpart of AddFillWorldLinePolygon, with the same null check and
        // conversion.
        if (path_mm == null) return;

        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm != null && dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<UnityEngine.Vector3> path_v3 = Vector2ToVector3(path_mm, order);
        AddFillWorldLinePath(path_v3, v3, c, line_w_sp, false);
    }
    /// <summary>
    /// 添加一个【路线】【非闭合的多边形】--mm
    /// </summary>
    protected void AddFillWorldLinePath(int order, List<List<UnityEngine.Vector2>> path_mm,
        UnityEngine.Vector2? dpos_mm,
        UnityEngine.Color c, int line_w_sp = 4, bool change_a = false)
    {
        if (path_mm == null) return;

        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm != null && dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<List<UnityEngine.Vector3>> path_v3 = Vector2ToVector3(path_mm, order);
        AddFillWorldLinePath(path_v3, v3, c, line_w_sp, false);
    }
    /// <summary>
    /// 添加一个【虚线路线】【非闭合的多边形】---mm
    /// </summary>
    protected void AddFillWorldDottedLinePath(int order, List<UnityEngine.Vector2> path_mm,
        UnityEngine.Vector2? dpos_mm,
        UnityEngine.Color c, int line_w_sp = 4,
        int magin_sp = 20, int singe_sp = 20,
        bool change_a = false)
    {
        // Dotted open path, with the same null check and conversion as the solid path.
        if (path_mm == null) return;

        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm != null && dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<UnityEngine.Vector3> path_v3 = Vector2ToVector3(path_mm, order);
        AddFillWorldDottedLinePath(path_v3, v3, c, line_w_sp, 20, 20, false);
    }
    /// <summary>
    /// 添加一个【虚线路线】【非闭合的多边形】--mm
    /// </summary>
    protected void AddFillWorldDottedLinePath(int order, List<List<UnityEngine.Vector2>> path_mm,
        UnityEngine.Vector2? dpos_mm,
        UnityEngine.Color c, int line_w_sp = 4,
        int magin_sp = 20, int singe_sp = 20,
        bool change_a = false)
    {
        if (path_mm == null) return;

        UnityEngine.Vector3 v3 = UnityEngine.Vector3.zero;
        if (dpos_mm != null && dpos_mm != null)
        {
            v3 = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<List<UnityEngine.Vector3>> path_v3 = Vector2ToVector3(path_mm, order);
        AddFillWorldDottedLinePath(path_v3, v3, c, line_w_sp, 20, 20, false);
    }

    /// <summary>
    /// List walkers: each one skips a null list and null entries, and hands every remaining item to
    /// the single-item overload of the same name with the same order.
    /// </summary>
    protected void DrawDrawObjDefault<T>( EditorControl2D con,List<T> target, int order) where T:GLDrawObj2D
    {
        if(target == null)return;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                DrawDrawObjDefault(con,target[i],order);
            }
        }
    }
    protected void DrawDrawObjChoose<T>( EditorControl2D con,List<T> target, int order) where T : GLDrawObj2D
    {
        if (target == null) return;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                DrawDrawObjChoose(con, target[i], order);
            }
        }
    }
    protected void DrawDrawObjChooseDefault<T>(EditorControl2D con, List<T> target, int order) where T : GLDrawObj2D
    {
        if (target == null) return;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                DrawDrawObjChooseDefault(con, target[i], order);
            }
        }
    }

    /// <summary>
    /// Draws an item's default_dic unless the item is in con.curent_choose. Chosen items are left
    /// to DrawDrawObjChoose, which draws choose_dic, so one item is not drawn with both
    /// dictionaries when both walkers run over the same list. Nothing is drawn without an item, a
    /// rayobj or a control.
    /// </summary>
    protected void DrawDrawObjDefault(EditorControl2D con, GLDrawObj2D item, int order)
    {
        if (item == null || item.rayobj == null)
        {
            return;
        }
        if (con == null)
        {
            return;
        }
        if (con.curent_choose != null && con.curent_choose.Contains(item))
        {
            return;
        }
        DrawOrthographicRayObj(item.rayobj.default_dic, order);
    }

    /// <summary>
    /// Draws the selected look. It needs a control with a non-null curent_choose, but does not
    /// check whether the item is in it. After the item's choose_dic, each control object is drawn
    /// at order + 2: choose_dic when CheckCtrlObjIsChoose matches it against con.ctlsub,
    /// default_dic otherwise. Example: with order 50003, the handles land at 50005, the
    /// Choose_Otder value.
    /// </summary>
    protected void DrawDrawObjChoose(EditorControl2D con, GLDrawObj2D item, int order)
    {
        if (con == null)
        {
            return;
        }
        if (con.curent_choose == null)
        {
            return;
        }
        if (item == null)
        {
            return;
        }
        DrawOrthographicRayObj(item.rayobj.choose_dic, order);
        for (int i = 0; i < item.ctrl_objs.Count; i++)
        {
            if (item.ctrl_objs[i] != null)
            {
                bool b = item.CheckCtrlObjIsChoose(item.ctrl_objs[i],
                                        con.ctlsub);
                if (b)
                {
                    DrawOrthographicRayObj(item.ctrl_objs[i].choose_dic, order+2);
                }
                else
                {
                    DrawOrthographicRayObj(item.ctrl_objs[i].default_dic, order + 2);
                }
            }
        }
    }
    /// <summary>
    /// Draws default_dic under the same preconditions as DrawDrawObjChoose, without control objects
    /// and without filtering by curent_choose.
    /// </summary>
    protected void DrawDrawObjChooseDefault(EditorControl2D con, GLDrawObj2D item, int order)
    {
        if (con == null)
        {
            return;
        }
        if (con.curent_choose == null)
        {
            return;
        }
        if (item == null)
        {
            return;
        }
        DrawOrthographicRayObj(item.rayobj.default_dic, order);
    }
    /// <summary>
    /// Walks every colour key and passes each sub-object along with that key, so one colour type
    /// applies to a whole list. A null dictionary draws nothing.
    /// </summary>
    protected void DrawOrthographicRayObj(Dictionary<GLDrawObjColorType,
        List<GLDrawObjSubBase>> default_dic, int order)
    {
        if (default_dic == null)
        {
            return;
        }
        foreach (KeyValuePair<GLDrawObjColorType,List<GLDrawObjSubBase>> item in default_dic)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                DrawOrthographicRayObj(item.Key, item.Value[i], order);
            }
        }
    }
    /// <summary>
    /// Dispatches on the runtime type. The first is-test that matches wins, so if any of these
    /// types derives from another, the branch order decides which overload runs. Sub-objects of any
    /// other type are skipped without error.
    /// </summary>
    protected void DrawOrthographicRayObj(GLDrawObjColorType t ,GLDrawObjSubBase item, int order)
    {
        if (item == null)
        {
            return;
        }
        if (item is GLDrawObjSub2DFill)
        {
            DrawDrawObjDrawObj2Dnew(t, item as GLDrawObjSub2DFill, order);
        }
        else if (item is GLDrawObjSub2DPathLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as GLDrawObjSub2DPathLine, order);
        }
        else if (item is GLDrawObjSub2DPolygonLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as GLDrawObjSub2DPolygonLine, order);
        }
        else if (item is GLDrawObjSub2DScreenFill)
        {
            DrawDrawObjDrawObj2Dnew(t, item as GLDrawObjSub2DScreenFill, order);
        }
        else if (item is GLDrawObjSub2DScreenPathLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as GLDrawObjSub2DScreenPathLine, order);
        }
        else if (item is GLDrawObjSub2DScreenPolygonLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as GLDrawObjSub2DScreenPolygonLine, order);
        }
    }
    /// <summary>
    /// World-space overloads look up the colour for the key and hand the object's millimetre points
    /// and offset to the order-taking add methods above.
    /// </summary>
    protected void DrawDrawObjDrawObj2Dnew(GLDrawObjColorType ct, GLDrawObjSub2DFill obj, int order)
    {
        if (obj == null)
        {
            return;
        }
        Color c =GLDraw.GLDrawObjColors.GetColorByType(ct);

        AddFillWorld( order,  obj.points_mm, obj.ts, obj.dpos_mm,
                 c,  false);
    }
    protected void DrawDrawObjDrawObj2Dnew(GLDrawObjColorType ct, GLDrawObjSub2DPathLine obj, int order)
    {
        if (obj == null)
        {
            return;
        }
        Color c = GLDraw.GLDrawObjColors.GetColorByType(ct);

        AddFillWorldLinePath(order, obj.path_mm, obj.dpos_mm,
                c, obj.w_draw_sp, false);
    }
    protected void DrawDrawObjDrawObj2Dnew(GLDrawObjColorType ct, GLDrawObjSub2DPolygonLine obj, int order)
    {
        if (obj == null)
        {
            return;
        }
        Color c = GLDraw.GLDrawObjColors.GetColorByType(ct);

        AddFillWorldLinePolygon(order, obj.pol_mm, obj.dpos_mm,
                c, obj.w_draw_sp, false);
    }
    /// <summary>
    /// Screen-space overloads do not convert shapes. Only center_mm is turned into a world point at
    /// the given order and projected with WorldPoint3MMToScreenPoint3. AddScreenObj then receives
    /// the object plus a list holding that screen position and the colour, in that order.
    /// </summary>
    protected void DrawDrawObjDrawObj2Dnew(GLDrawObjColorType ct, GLDrawObjSub2DScreenFill obj, int order)
    {
        if (obj == null)
        {
            return;
        }
        Vector3 v3 = Vector2ToVector3(obj.center_mm, order);
        Vector3 v3_pos = WorldPoint3MMToScreenPoint3(v3);
        Color c = GLDraw.GLDrawObjColors.GetColorByType(ct);
        AddScreenObj(obj, new List<object> { v3_pos, c });
    }
    protected void DrawDrawObjDrawObj2Dnew(GLDrawObjColorType ct, GLDrawObjSub2DScreenPathLine obj, int order)
    {
        if (obj == null)
        {
            return;
        }
        
        Vector3 v3 = Vector2ToVector3(obj.center_mm, order);
        Vector3 v3_pos = WorldPoint3MMToScreenPoint3(v3);
        Color c = GLDraw.GLDrawObjColors.GetColorByType(ct);
        AddScreenObj(obj, new List<object> { v3_pos, c });
    }
    protected void DrawDrawObjDrawObj2Dnew(GLDrawObjColorType ct, GLDrawObjSub2DScreenPolygonLine obj, int order)
    {
        if (obj == null)
        {
            return;
        }
        Vector3 v3 = Vector2ToVector3(obj.center_mm, order);
        Vector3 v3_pos = WorldPoint3MMToScreenPoint3(v3);
        Color c = GLDraw.GLDrawObjColors.GetColorByType(ct);
        AddScreenObj(obj, new List<object> { v3_pos, c });
    }
}
