/*
 * Serves as the serializable base for one area of a plane outline. It stores the area's outline
 * geometry and bounds, its owning PlaneInfo in parent, and an optional containing area in
 * belong_area. Business data (mb) and the plane light live on the database record; every accessor
 * to it first checks that database is non-null and otherwise returns null, false or the caller's
 * default. CheckCanCreateModel and CheckNotHaveChild scan the parent's zdys_cut_info and
 * zdys_close_info lists for areas whose belong_area is this one. Methods that change rotation, the
 * business model or the plane light then call parent.NotiInitTrue. Many virtual members here do
 * nothing or return null, false or the passed default.
 */
using Data.House.Client;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


[System.Serializable]
public class CustomAreaInfo : HouseInfoBase
{

    /// <summary>
    /// Backing record for business data and the custom plane light; while it is null, setters
    /// return without effect and getters fall back.
    /// </summary>
    public Data.House.Client.CSingeMesh database { get; protected set; }

    /// <summary>
    /// Owner plane: source of zdy_cut_min_offset, of the sibling area lists and dw_holes2, and the
    /// receiver of NotiInitTrue after edits.
    /// </summary>
    public PlaneInfo parent { get; protected set; }

   /// <summary>
   /// 当前区域的外轮廓坐标数组
   /// </summary>
    public List<UnityEngine.Vector2> template_outs { get; protected set; }

    /// <summary>
    /// 当前子区域的放大后的轮廓数组（xy为内坐标）
    /// </summary>
    public List<UnityEngine.Vector2> zoom_jgg_outs { get; protected set; }

    /// <summary>
    /// 当前子区域的放大后的轮廓数组（xy为内坐标）的正方框 minx
    /// </summary>
    public int zoom_jgg_minx { get; protected set; }
    /// <summary>
    /// 当前子区域的放大后的轮廓数组（xy为内坐标）的正方框 maxx
    /// </summary>
    public int zoom_jgg_maxx { get; protected set; }
    /// <summary>
    /// 当前子区域的放大后的轮廓数组（xy为内坐标）的正方框 miny
    /// </summary>
    public int zoom_jgg_miny { get; protected set; }
    /// <summary>
    /// 当前子区域的放大后的轮廓数组（xy为内坐标）的正方框 maxy
    /// </summary>
    public int zoom_jgg_maxy { get; protected set; }



    /// <summary>
   /// 当前区域所属大区域对象，空值表示属于大轮廓的第一区域
   /// </summary>
    public CustomAreaInfo belong_area { get; protected set; }


    /// <summary>
    /// 是否正常分隔
    /// </summary>
    public int offset { get; protected set; }


    /// <summary>
   /// 当前区域的外轮廓坐标正方形
   /// </summary>
    public int template_minx { get; protected set; }
    /// <summary>
    /// Upper and lower bounds paired with template_minx; GetTemplateX and GetTemplateY subtract min
    /// from max.
    /// </summary>
    public int template_maxx { get; protected set; }
    public int template_miny { get; protected set; }
    public int template_maxy { get; protected set; }


    /// <summary>
    /// 当前区域的外轮廓坐标，支持自带洞
    /// </summary>
    public List<List<UnityEngine.Vector2>> template_outs_zl { get; protected set; }

    /// <summary>
    /// 当前区域的外轮廓坐标正方形，支持自带洞
    /// </summary>
    public int template_minx_zl { get; protected set; }
    public int template_maxx_zl { get; protected set; }
    public int template_miny_zl { get; protected set; }
    public int template_maxy_zl { get; protected set; }





    /// <summary>
    /// Forwards the parent's value, or 0 when there is no parent.
    /// </summary>
    public int zdy_cut_min_offset
    {
        get
        {
            if (parent == null)
                return 0;

            return parent.zdy_cut_min_offset;
        }
    }


    /// <summary>
    /// 存储进行形变裁剪时的外轮廓 可多个轮廓情况说明itcan被分割成很多片
    /// </summary>
    public List<List<UnityEngine.Vector2>> last_template_outs { get; protected set; }


    public List<List<UnityEngine.Vector2>> last_template_hole { get; protected set; }


  
    /// <summary>
    /// 找其内部的线组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public virtual List<T> FindLines<T>() where T : LineBase
    {
        // Returns null in this class, so callers must handle a null list.
        return null;
    }



    /// <summary>
    /// 传入业务数据，如果为null则删除业务数据
    /// </summary>
    /// <param name="mb"></param>
    public void SetCMeshBusiness(CMeshBusiness mb)
    {
        // With no database the value is dropped; passing null clears mb. No parent notification is
        // sent here.
        if (database == null)
            return;

        database.mb = mb;
    }

    /// <summary>
    /// 设置自定义灯数据（删除即传入null）
    /// </summary>
    /// <param name="light"></param>
    public void SetLightInfo(ModelClass.LightZALREREN light)
    {
        if (database == null)
            return;

        // Stores the light on the database record without notifying the parent, unlike the
        // SetCustomLightPlane methods.
        database.SetCustomLight(light);
    }


    /// <summary>
    /// Does nothing in this class; offset is not changed here.
    /// </summary>
    public virtual void SetOffset(int v)
    {

    }


    /// <summary>
    /// 返回本身业务数据，null表示没有进行业务处理
    /// </summary>
    /// <returns></returns>
    public CMeshBusiness GetCMeshBusiness()
    {
        if (database == null)
            return null;

        // May be null when no business data was ever set.
        return database.mb;
    }


    public ModelClass.LightZALREREN GetLightInfo()
    {
        if (database == null)
            return null;

        // Same result as GetCustomLightPlane.
        return database.GetCustomLight();
    }


    /// <summary>
    /// 获取当前轮廓结构信息（外轮廓子区域=>线数组=>线起点坐标&线终点坐标）
    /// </summary>
    /// <returns></returns>
    public virtual List<CustomLineInfo> GetLineInfos()
    {
        // Returns null in this class.
        return null;
    }


    /// <summary>
    /// 查看点是否在外轮廓上
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public bool CheckIsAtOut(UnityEngine.Vector2 v)
    {
        if (template_outs == null)
            return false;

        // Empty outline: the loop never runs and the result is false. Otherwise each vertex is
        // paired with the next one.
        for(int i = 0; i < template_outs.Count; i++)
        {
            var a = template_outs[i];
            // The modulo wraps the last vertex back to the first, closing the polygon; with 4
            // points, i = 3 pairs point 3 with point 0.
            var b = template_outs[(i + 1) % template_outs.Count];

            // 0.1 is the distance tolerance passed to CheckAtSegment.
            if (GeometryHelper.CheckAtSegment(a, b, v, 0.1f))
                return true;
        }

        return false;
    }


    /// <summary>
    /// 本轮廓是否能在3d视图中创建成3d模型
    /// </summary>
    /// <returns></returns>
    public bool CheckCanCreateModel()
    {
        // 如果是砖板类的直接返回true
        if (CheckHaveBusinessModelIsSpellPlate())
            return true;

        // 本轮廓在3d视图中只能生成矩形板

        // 如果不是四边形，返回false
        if (!Mng.Plane.Check.CheckIsRect(template_outs, 4))
            return false;



        // The sibling lists and holes come from the parent, so without one the answer is false.
        if (parent == null)
            return false;

        // 同父节点的裁剪轮廓，判断是否有包含关系，有则不显示本模型
        for (int i = 0; i < parent.zdys_cut_info.Count; i++)
        {
            // Any cut area whose belong_area is this one means this area contains a sub-area, so
            // no model is built for it.
            var v = parent.zdys_cut_info[i];
            if (v == null)
                continue;

            // 存在belong_area区域也不生成3d模型
            if (v.belong_area == this)
                return false;
        }




        for (int i = 0; i < parent.zdys_close_info.Count; i++)
        {
            var v = parent.zdys_close_info[i];
            if (v == null)
                continue;

            // This area can appear in the close list itself; that entry is skipped so it does not
            // count as its own child.
            if (v == this)
                continue;

            // 存在belong_area区域也不生成3d模型
            if (v.belong_area == this)
                return false;
        }


        // 存在插入孔洞的image也不生成3d模型
        List<List<UnityEngine.Vector2>> holes = new List<List<UnityEngine.Vector2>>();
        // Each dw_holes2 entry's Value is a list of hole polygons; all non-null lists are gathered
        // into one list for a single intersection.
        foreach (var v in parent.dw_holes2)
        {
            if (v.Value  != null)
                holes.AddRange(v.Value);
        }

 


        // Intersects every hole with this outline, which is wrapped as a one-polygon list.
        var intersect = ClipperHelper.Intersection(holes, new List<List<UnityEngine.Vector2>>() { template_outs });

        if (intersect != null)
        {
            if (intersect.Count > 0)
            {
                // Only the first result polygon is checked. More than 2 points means a real
                // overlap and blocks the model; a result of 2 or fewer points is ignored.
                if (intersect[0].Count > 2)
                    return false;
            }
        }

        // Reached only by a rectangle with a parent, no contained areas and no hole overlap.
        return true;

    }

    /// <summary>
    /// 本轮廓是否有商业模型，且为砖类板子
    /// </summary>
    /// <returns></returns>
    public bool CheckHaveBusinessModelIsSpellPlate()
    {
        if (database == null)
            return false;

        if (database == null)
            return false;

        // The spell-plate decision is made by the database record.
        return database.CheckHaveBusinessModelIsSpellPlate();
    }


    /// <summary>
    /// 本轮廓是否有商业模型
    /// </summary>
    /// <returns></returns>
    public bool CheckHaveBusinessModel()
    {
        if (database == null)
            return false;

        if (database.mb == null)
            return false;

        // A business model counts only when mb has at least one entry in coms; DeleteBusinessModel
        // uses the same guards.
        if (database.mb.coms == null || database.mb.coms.Count == 0)
            return false;

        return true;
    }



    /// <summary>
    /// 本轮廓是否有阴角
    /// </summary>
    /// <returns></returns>
    public virtual bool CheckYinJiao()
    {
        return false;
    }


    /// <summary>
    /// 本轮廓是否有阳角
    /// </summary>
    /// <returns></returns>
    public virtual bool CheckYangJiao()
    {
        return false;
    }


    /// <summary>
    /// 是不是矩形
    /// </summary>
    /// <returns></returns>
    public bool CheckIsRect()
    {
        if (template_outs == null)
            return false;

        // The 4 is passed to the shared rectangle check, the same call CheckCanCreateModel makes.
        return Mng.Plane.Check.CheckIsRect(template_outs, 4);
    }


    /// <summary>
    /// 是否没有子区域
    /// </summary>
    /// <returns></returns>
    public bool CheckNotHaveChild()
    {
        // Without a parent this returns false, even though no child lists can be checked.
        if (parent == null)
            return false;

        for (int i = 0; i < parent.zdys_cut_info.Count; i++)
        {
            if (parent.zdys_cut_info[i] != null && parent.zdys_cut_info[i].belong_area == this)
                return false;
        }

        // Unlike CheckCanCreateModel, this close-list scan does not skip this area itself.
        for (int i = 0; i < parent.zdys_close_info.Count; i++)
        {
            if (parent.zdys_close_info[i] != null && parent.zdys_close_info[i].belong_area == this)
                return false;
        }

        return true;
    }


    /// <summary>
    /// 本轮廓是否有收边条
    /// </summary>
    /// <returns></returns>
    public virtual bool CheckEdgebar()
    {
        return false;
    }


    public bool CheckHaveCustomLightPlane()
    {
        if (database == null)
            return false;

        // Plane-light presence is decided by the database record.
        return database.CheckHaveCustomLight();
    }


    /// <summary>
    /// The LDD and edge-bar checks return false in this class.
    /// </summary>
    public virtual bool CheckHaveCustomLightLDD()
    {
        return false;
    }


    public virtual bool CheckHaveCustomLightEdgeBar()
    {
        return false;
    }


    /// <summary>
    /// 旋转铺贴方向（有商业模型时转90度，否则转45度）
    /// </summary>
    public void RotateUV45()
    {
        if (database == null)
            return;

        if (database.mb == null)
            return;

        // With model entries in coms the step is 90 degrees, otherwise 45. From a rotate of 0 the
        // result is 90 with a model and 45 without. Each result is passed through
        // GeometryHelper.TakeAngle.
        if (database.mb.coms != null && database.mb.coms.Count > 0)
        {
            if (database.mb != null && database.mb.way != null)
            {
                database.mb.way.rotate = GeometryHelper.TakeAngle(database.mb.way.rotate + 90f);
                database.mb.way.rotate = GeometryHelper.TakeAngle(database.mb.way.rotate);
            }
        }
        else if (database.mb != null && database.mb.way != null)
        {
            database.mb.way.rotate = GeometryHelper.TakeAngle(database.mb.way.rotate + 45f);
            database.mb.way.rotate = GeometryHelper.TakeAngle(database.mb.way.rotate);
        }

        // The parent is notified even when way was null and nothing rotated.
        if (parent != null)
            parent.NotiInitTrue();
    }


    /// <summary>
    /// 删除商业模型
    /// </summary>
    /// <returns></returns>
    public bool DeleteBusinessModel()
    {
        if (database == null)
            return false;

        if (database.mb == null)
            return false;

        if (database.mb.coms == null || database.mb.coms.Count == 0)
            return false;

        // Only coms is emptied; mb and its way keep the rotation and start point, and
        // CheckHaveBusinessModel now returns false.
        database.mb.coms.Clear();

        if (parent != null)
            parent.NotiInitTrue();

        return true;
    }


    /// <summary>
    /// 设置铺贴起始点
    /// </summary>
    /// <param name="startuv"></param>
    public void SetStartUV(UnityEngine.Vector2 startuv)
    {
        if (database == null)
            return;

        // Unlike RotateUV45, this creates mb and way as needed, so setting a start point works on
        // an area with no business data yet.
        if (database.mb == null)
            database.mb = new CMeshBusiness();

        if (database.mb.way == null)
            database.mb.way = new CWay();

        // Overwrites both start values; no parent notification follows.
        database.mb.way.u_start = startuv.x;
        database.mb.way.v_start = startuv.y;
    }


    /// <summary>
    /// 偏移铺贴起始点
    /// </summary>
    /// <param name="add"></param>
    public void AddStartUV(UnityEngine.Vector2 add)
    {
        if (database == null)
            return;

        if (database.mb == null)
            database.mb = new CMeshBusiness();

        if (database.mb.way == null)
            database.mb.way = new CWay();

        // Adds to the current start point: a start of (10, 5) plus an add of (2, -1) gives (12,
        // 4).
        database.mb.way.u_start += add.x;
        database.mb.way.v_start += add.y;
    }


    /// <summary>
    /// This and the corner, edge-bar and light editing methods below do nothing in this class.
    /// </summary>
    public virtual void Delete()
    {

    }

    public virtual void DeleteYinJiao()
    {

    }

    public virtual void DeleteYangJiao()
    {

    }

    public virtual void AddYinJiao()
    {

    }

    public virtual void AddYangJiao()
    {

    }

    public virtual void AddLightWith(string _color, int _intensity, int _range)
    {

    }

    public virtual void ChangeYinJiaoWidth(int v)
    {

    }

    public virtual void ChangeYangJiaoWidth(int v)
    {

    }

    public virtual void ChangeYinJiaoHeight(int v)
    {

    }

    public virtual void ChangeYangJiaoHeight(int v)
    {

    }

    public virtual void ChangeEdgeBarType(EdgeBarProfileType t)
    {

    }

    public virtual void DeleteLightWith()
    {

    }

    public virtual void ChangeEdgeBarWidth(int v)
    {

    }

    public virtual void ChangeEdgeBarHight(int v)
    {

    }

    /// <summary>
    /// No-op here; anchor_rect and anchor_mm are optional and default to null.
    /// </summary>
    public virtual void Move(UnityEngine.Vector2 dpos, List<UnityEngine.Vector2> anchor_rect = null, UnityEngine.Vector2? anchor_mm = null)
    {

    }

    /// <summary>
    /// No-op in this class.
    /// </summary>
    public virtual void RotateByCtrlPoint(UnityEngine.Vector2 w_point_mm)
    {

    }


    /// <summary>
    /// Each plane-light setter forwards to the database and then notifies the parent. With no
    /// database, neither step happens.
    /// </summary>
    public void SetCustomLightPlane(string _color, int _intensity, int _range)
    {
        if (database == null)
            return;

        database.SetCustomLight(_color, _intensity, _range);

        if (parent != null)
            parent.NotiInitTrue();
    }

    /// <summary>
    /// This overload calls SetCustomLight with no arguments.
    /// </summary>
    public void SetCustomLightPlane()
    {
        if (database == null)
            return;

        database.SetCustomLight();

        if (parent != null)
            parent.NotiInitTrue();
    }

    public void SetCustomLightPlaneColor(UnityEngine.Color c)
    {
        if (database == null)
            return;

        database.SetCustomLightColor(c);

        if (parent != null)
            parent.NotiInitTrue();
    }

    public void SetCustomLightPlaneIntensity(int i)
    {
        if (database == null)
            return;

        database.SetCustomLightIntensity(i);

        if (parent != null)
            parent.NotiInitTrue();
    }

    public void SetCustomLightPlaneRange(int i)
    {
        if (database == null)
            return;

        database.SetCustomLightRange(i);

        if (parent != null)
            parent.NotiInitTrue();
    }

    /// <summary>
    /// These getters return default_v with no database; otherwise the database record picks the
    /// value and receives default_v.
    /// </summary>
    public UnityEngine.Color GetCustomLightPlaneColor(UnityEngine.Color default_v)
    {
        if (database == null)
            return default_v;

        return database.GetCustomLightColor(default_v);
    }

    public int GetCustomLightPlaneIntensity(int default_v)
    {
        if (database == null)
            return default_v;

        return database.GetCustomLightIntensity(default_v);
    }

    public int GetCustomLightPlaneRange(int default_v)
    {
        if (database == null)
            return default_v;

        return database.GetCustomLightRange(default_v);
    }

    /// <summary>
    /// Null when there is no database or no light is stored.
    /// </summary>
    public ModelClass.LightZALREREN GetCustomLightPlane()
    {
        if (database == null)
            return null;

        return database.GetCustomLight();
    }


    /// <summary>
    /// The LDD setters do nothing here; the LDD getters return the passed default or null.
    /// </summary>
    public virtual void SetCustomLightLDD(string _color, int _intensity, int _range)
    {

    }

    public virtual void SetCustomLightLDD()
    {

    }

    public virtual void SetCustomLightLDDColor(UnityEngine.Color c)
    {

    }

    public virtual void SetCustomLightLDDIntensity(int v)
    {

    }

    public virtual void SetCustomLightLDDRange(int v)
    {

    }

    public virtual UnityEngine.Color GetCustomLightLDDColor(UnityEngine.Color default_v)
    {
        return default_v;
    }

    public virtual int GetCustomLightLDDIntensity(int default_v)
    {
        return default_v;
    }

    public virtual int GetCustomLightLDDRange(int default_v)
    {
        return default_v;
    }

    public virtual ModelClass.LightZALREREN GetCustomLightLDD()
    {
        return null;
    }


    /// <summary>
    /// The edge-bar setters do nothing here; the edge-bar getters return the passed default or
    /// null.
    /// </summary>
    public virtual void SetCustomLightEdgeBar(string _color, int _intensity, int _range)
    {

    }

    public virtual void SetCustomLightEdgeBar()
    {

    }

    public virtual void SetCustomLightEdgeBarColor(UnityEngine.Color c)
    {

    }

    public virtual void SetCustomLightEdgeBarIntensity(int v)
    {

    }

    public virtual void SetCustomLightEdgeBarRange(int v)
    {

    }

    public virtual UnityEngine.Color GetCustomLightEdgeBarColor(UnityEngine.Color default_v)
    {
        return default_v;
    }

    public virtual int GetCustomLightEdgeBarIntensity(int default_v)
    {
        return default_v;
    }

    public virtual int GetCustomLightEdgeBarRange(int default_v)
    {
        return default_v;
    }

    public virtual ModelClass.LightZALREREN GetCustomLightEdgeBar()
    {
        return null;
    }


    /// <summary>
    /// 当前区域外轮廓正方形的宽
    /// </summary>
    /// <returns></returns>
    public int GetTemplateX()
    {
        // The width is max minus min, so bounds of 100 and 350 give 250. It is not made absolute.
        return template_maxx - template_minx;
    }

    /// <summary>
    /// 当前区域外轮廓正方形的高
    /// </summary>
    /// <returns></returns>
    public int GetTemplateY()
    {
        // The height works the same way: miny 20 and maxy 80 give 60.
        return template_maxy - template_miny;
    }

    /// <summary>
    /// These return the stored bounds unchanged.
    /// </summary>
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

}
