/*
 * Wraps one closed-line area. It keeps the stored area record, builds a CustomCloseLineInfo from
 * that record's line, and derives the outline, rounded bounds, containing area and array copies
 * from it. The __Init methods form a staged build: __InitLineInfo must run before
 * __InitPolygon_Template, whose outline and bounds then feed __InitBelong_Template and
 * __InitZhenLie. Edit calls pass through to lineinfo and then mark the parent, or this area, with
 * NotiInitTrue so the template data is rebuilt. While lineinfo is absent, members that forward to
 * it do nothing or return null, false, 0, an empty list or the supplied default.
 */
using Data;
using Data.Common;
using Data.House.Client;
using Data.Info;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The area is owned by a PlaneInfo parent, which supplies the 2D/3D conversions, the sibling areas
/// used to find the containing area, and the rebuild flag.
/// </summary>
public class CustomCloseLineAreaInfo : CustomAreaInfo
{
	//----------------------------------------
	/// <summary>
	/// 同时对应CPlaneCustomCloseLine的本体;如果没有本体,则不确定存在
	/// </summary>
	public CPlaneCustomCloseLineArea data { get; protected set; }
	/// <summary>
	/// Stays null until __InitLineInfo finds a line on data, and ClearChildsInfo resets it to null.
	/// Most members below check it first.
	/// </summary>
	public CustomCloseLineInfo lineinfo { get; private set; } = null;
	/// <summary>
	/// Set by __InitZhenLie. The TakeZhenLie overloads return their input unchanged while this or
	/// its zl is null.
	/// </summary>
	public ZhenLieInfo zhenlie { get; protected set; } = null;

	/// <summary>
	/// Read from the parent on every access, so no copy is held here. It is null when there is no
	/// parent.
	/// </summary>
	public Dictionary<object, List<List<Vector2>>> dw_holes2
	{
		get
		{
			if (parent == null)
				return null;
			return parent.dw_holes2;//获取击穿
		}
	}
	/// <summary>
	/// Forwarded to lineinfo on each read. It is null before __InitLineInfo has run.
	/// </summary>
	public List<List<Vector2>> template_outs_edgebar_in
	{
		get
		{
			if (lineinfo == null)
				return null;
			return lineinfo.template_outs_edgebar_in;//获取腰线内边界
		}
	}
	public List<List<Vector2>> template_outs_edgebar_out
	{
		get
		{
			if (lineinfo == null)
				return null;
			return lineinfo.template_outs_edgebar_out;//获取腰线外边界
		}
	}
	/// <summary>
	/// Filled only by __InitPolygonOutZhenLie_Template, and returned as is by
	/// GetOutsEdgeBarUnionZhenLie.
	/// </summary>
	public List<List<Vector2>> template_edgebar_outs_zl { get; protected set; }

	public CustomCloseLineAreaInfo(CPlaneCustomCloseLineArea data, PlaneInfo parent)
	{
		// The same record is stored both as the base database and as the typed data.
		database = data;//设置database
		this.data = data;//设置data
		this.parent = parent as PlaneInfo;//设置parent
	}
	//----------------------------------------
	public void __InitOffset_Template()
	{
		// With no record, the offset falls back to 0 so later steps still see a defined value.
		if (data == null)
		{
			offset = 0;
			return;
		}
		offset = data.offset;//同步偏移数值
	}
	public void __InitLineInfo()   //初始化线型信息
	{
		if (data == null || data.line == null)
			return;
		// A new line info is built on each call, so any state on the previous one is dropped.
		lineinfo = new CustomCloseLineInfo(data.line, this);//根据data初始化线型信息
		lineinfo.__InitLine_Template();//初始化模板化信息
	}
	/// <summary>
	/// 模板化后的基础形状初始化;满足area存在path的判断,之后就不会判定有无了(存储进入相应缓存)
	/// </summary>
	public void __InitPolygon_Template()
	{
		// The outline and bounds keep their previous values when there is no line, so this step
		// must follow __InitLineInfo.
		if (lineinfo == null || lineinfo.template_line == null)
			return;
		template_outs = lineinfo.template_line.GetPaths();//获取模板化路径
		// Bounds are rounded to whole units. For example, an outline spanning x 10.4 to 209.6
		// stores minx 10 and maxx 210.
		template_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(template_outs));//获取模板化minx
		template_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(template_outs));//获取模板化maxx
		template_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(template_outs));//获取模板化miny
		template_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(template_outs));//获取模板化maxy
	}
	/// <summary>
	/// 对属于的Area2声明接口;。
	/// 如果是在UICOMMON下的对象,则属于roomarea
	/// 检测Area2的优先级很高(Area2>Area1),
	/// </summary>
	public void __InitBelong_Template()
	{
		// Cleared first, so a missing parent leaves the area with no containing area rather than a
		// stale one.
		belong_area = null;
		if (parent == null)
			return;
		// Depends on template_outs from __InitPolygon_Template, so that step must run first.
		List<Vector2> link = this.template_outs;
		//比照剖切
		CustomAreaInfo target_area = null;
		// Only read once target_area is set, because it is assigned together with target_area.
		List<Vector2> target_link = new List<Vector2>();
		if (parent.zdys_cut_info != null)
			for (int i = 0; i < parent.zdys_cut_info.Count; i++)
			{
				CustomCutLineAreaInfo area = parent.zdys_cut_info[i];
				if (area != null)
				{
					List<Vector2> area_link = area.template_outs;
					// A cut area becomes a candidate when CheckInPolygon(candidate, this outline,
					// tolerance 1.0) holds.
					if (GeometryHelper.CheckInPolygon(area_link, link, 1.0f))
					{
						if (target_area == null)
						{
							target_area = area;
							target_link = area_link;
						}
						else
						{
							// A later match replaces the current target only if it also passes
							// CheckInPolygon against the current target's outline. The nested,
							// tighter area therefore wins whatever the list order is.
							if (GeometryHelper.CheckInPolygon(target_link, area_link, 1.0f))
							{
								target_area = area;
								target_link = area_link;
							}
						}
					}
				}
			}
		//比照封闭区
		if (parent.zdys_close_info != null)
			for (int i = 0; i < parent.zdys_close_info.Count; i++)
			{
				CustomCloseLineAreaInfo area = parent.zdys_close_info[i];
				// The area skips itself, since its own outline would always match.
				if (area != null && area != this)
				{
					List<Vector2> area_link = area.template_outs;
					// Closed areas are checked after the cut areas and use the same nesting rule.
					// A closed area nested inside the chosen cut area can therefore take its
					// place.
					if (GeometryHelper.CheckInPolygon(area_link, link, 1.0f))
					{
						if (target_area == null)
						{
							target_area = area;
							target_link = area_link;
						}
						else
						{
							if (GeometryHelper.CheckInPolygon(target_link, area_link, 1.0f))
							{
								target_area = area;
								target_link = area_link;
							}
						}
					}
				}
			}
		//比照<基础对象>
		if (target_area == null)
		{
			// With no matching cut or closed area, the parent's root area is used as the
			// containing area.
			target_area = parent.rootinfo;
		}
		belong_area = target_area as CustomAreaInfo;
	}
	/// <summary>
	/// 倒圆角偏移分析
	/// </summary>
	public void __InitRoundDoffset()
	{
		if (lineinfo == null)
			return;
        lineinfo.__InitRoundDoffset();
	}
    public void __InitZhenLie()
	{
		// The array is seeded with the single outline, the centre of the rounded bounds, and the
		// bounds' width and height. For example, bounds x 100..300 and y 0..50 give centre (200,
		// 25), width 200 and height 50. This needs __InitPolygon_Template first.
		zhenlie = new ZhenLieInfo(this, data.zl, new List<List<Vector2>> { this.template_outs }, new Vector2((this.template_minx + this.template_maxx) * 0.5f, (this.template_miny + this.template_maxy) * 0.5f), this.template_maxx - this.template_minx, template_maxy - template_miny);//初始化阵列
	}
    public void __InitLinePathsZhenLie_Template()     //初始化线型阵列
	{
		if (lineinfo == null)
			return;
        lineinfo.__InitLinePathsZhenLie_Template();
	}
	public void __InitLinePaths_ZoomJJG()
	{
		if (lineinfo == null)
			return;
		lineinfo.__InitLinePaths_ZoomJJG();
	}
	public void __InitLineInfoZhenLiePath_ZoomJJG()
	{
		if (lineinfo == null)
			return;
		lineinfo.__InitZhenLie_ZoomJJG();
	}
	public void __InitRoundAllInfo_ZoomJGG()  
	{
		if (lineinfo == null)
			return;
		lineinfo.__InitRoundAllInfo_ZoomJGG();
	}
	public void __InitLineEdgebarPol_Template()    
	{
		if (lineinfo == null)
			return;
        lineinfo.__InitLineEdgebarPol_Template();//初始化腰线偏移
	}
    public void __InitLinePathsOutZhenLie_Template()    
	{
		if (lineinfo == null)
			return;
        lineinfo.__InitLinePathsOutZhenLie_Template();
	}
    public void __InitPolygonZhenLie_Template()
		{
		if (lineinfo == null)
			return;
		// Copies the line info's arrayed outline and its rounded bounds. It is the arrayed
		// counterpart of __InitPolygon_Template.
		template_outs_zl = lineinfo.template_outs_zl;//获取模板化线型路径
		template_minx_zl = Mathf.RoundToInt(GeometryHelper.GetMinX(template_outs_zl));//获取模板化线型minx
		template_maxx_zl = Mathf.RoundToInt(GeometryHelper.GetMaxX(template_outs_zl));//获取模板化线型maxx
		template_miny_zl = Mathf.RoundToInt(GeometryHelper.GetMinY(template_outs_zl));//获取模板化线型miny
		template_maxy_zl = Mathf.RoundToInt(GeometryHelper.GetMaxY(template_outs_zl));//获取模板化线型maxy
	}
	public void __InitPolygonOutZhenLie_Template()
	{
		if (lineinfo == null)
			return;
		template_edgebar_outs_zl = lineinfo.template_edgebar_outs_zl;//获取模板化腰线路径
	}
	public void __InitPolygon_ZoomJJG()
	{
		if (lineinfo == null)
			return;
		// Takes the zoomed path and its rounded bounds from lineinfo, in the same way as the
		// template outline.
		zoom_jgg_outs = lineinfo.zoom_jgg_path;
		zoom_jgg_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(zoom_jgg_outs));
		zoom_jgg_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(zoom_jgg_outs));
		zoom_jgg_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(zoom_jgg_outs));
		zoom_jgg_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(zoom_jgg_outs));
	}
	public void __InitLastOutsHoles_Template()
	{
	}
	/// <summary>
	/// 根据线型数值获得路径
	/// </summary>
	public void TakeZhenLie(ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs, int o, bool contains_hide)
	{
		// Each early return leaves all three ref lists unchanged.
		if (vs == null)
			return;
		if (parent == null)
			return;
		if (zhenlie == null || zhenlie.zl == null)
		{
			return;
		}
		var ns_vs = new List<Vector2>();
		var ns_ts = new List<int>();
		var ns_uvs = new List<Vector2>();
		// The mesh points are flattened to 2D through the parent, arrayed, and then turned back to
		// 3D below.
		List<Vector2> a_link = parent.Vector3ToVector2(vs);//获取路径
		List<List<Vector2>> area_cutline = zhenlie.GetZhenLie(new List<List<Vector2>> { a_link }, contains_hide);
		for (int j = 0; j < area_cutline.Count; j++)
		{
			// tg is the vertex count before this copy is appended, and it shifts this copy's
			// triangle indices to its own vertices. With copies of 4 points each, the offsets are
			// 0, 4 and 8.
			var tg = ns_vs.Count;
			ns_vs.AddRange(area_cutline[j]);
			if (ts != null)
				ns_ts.AddRange(GeometryHelper.AddNumber(ts, tg));
			// The same UV list is repeated once for each copy.
			if (uvs != null)
				ns_uvs.AddRange(uvs);
		}
		// After the conversion back to 3D, the copies are pushed o units along the parent's
		// forward axis.
		vs = parent.Vector2ToVector3(ns_vs);//获取路径
		GeometryHelper.Move(parent.forward * o, vs);//移动路径
		// A null ts or uvs comes back as an empty list, because the new lists replace the inputs.
		ts = ns_ts;
		uvs = ns_uvs;
	}
	/// <summary>
	/// 根据线型数值获得路径
	/// </summary>
	public List<Vector3> TakeZhenLie(List<Vector3> target, int o, bool contains_hide)
	{
		if (target == null)
			return target;
		if (parent == null)
			return target;
		if (zhenlie == null || zhenlie.zl == null)
		{
			return target;
		}
		List<Vector2> a_link = parent.Vector3ToVector2(target);//获取路径
		List<List<Vector2>> area_cutline = zhenlie.GetZhenLie(new List<List<Vector2>> { a_link }, contains_hide);
		// All copies are moved along the forward axis and then joined into one flat point list, so
		// the borders between copies are lost.
		List<List<Vector3>> a_rs = parent.Vector2ToVector3(area_cutline);
        GeometryHelper.Move(parent.forward * o, a_rs);//移动路径
		List<Vector3> r = new List<Vector3>();
        for (int j = 0; j < a_rs.Count; j++)
			r.AddRange(a_rs[j]);
		return r;
	}
	/// <summary>
	/// 根据线型数值获得路径
	/// </summary>
	public List<List<Vector3>> TakeZhenLie(List<List<Vector3>> target, int o, bool contains_hide)
	{
		if (target == null)
			return target;
		if (parent == null)
			return target;
		if (zhenlie == null || zhenlie.zl == null)
		{
			return target;
		}
		List<List<Vector2>> a_link = parent.Vector3ToVector2(target);//获取路径
		List<List<Vector2>> area_cutline = zhenlie.GetZhenLie(a_link, contains_hide);
		// Unlike the single-list overload, each copy is kept as its own list.
		List<List<Vector3>> a_rs = parent.Vector2ToVector3(area_cutline);
		GeometryHelper.Move(parent.forward * o, a_rs);//移动路径
		return a_rs;
	}
	/// <summary>
	/// This 2D version applies no forward shift. When no array applies, it wraps the input, even a
	/// null one, in a list with one entry.
	/// </summary>
	public List<List<Vector2>> TakeZhenLie(List<Vector2> target, bool contains_hide)
	{
		if (target == null)
			return new List<List<Vector2>>() { target };
		if (parent == null)
			return new List<List<Vector2>>() { target };
		if (zhenlie == null || zhenlie.zl == null)
		{
			return new List<List<Vector2>>() { target };
		}
		return zhenlie.GetZhenLie(new List<List<Vector2>>() { target }, contains_hide);
	}
	public List<List<List<Vector2>>> TakeZhenLie2(List<List<Vector2>> target, bool contains_hide)
	{
		// The fallback wraps the input in a single group, in the same shape that GetZhenLie2
		// returns.
		if (target == null)
			return new List<List<List<Vector2>>>() { target };
		if (parent == null)
			return new List<List<List<Vector2>>>() { target };
		if (zhenlie == null || zhenlie.zl == null)
		{
			return new List<List<List<Vector2>>>() { target };
		}
		return zhenlie.GetZhenLie2(target, contains_hide);
	}
	public List<List<Vector2>> GetOutsEdgeBarDifference()
	{
		if (lineinfo == null)     //判空
			return null;
		return lineinfo.GetOutsEdgeBarDifference();
	}
	public List<List<Vector2>> GetOutsEdgeBarUnion()
	{
		if (lineinfo == null)     //判空
			return null;
		return lineinfo.GetOutsEdgeBarUnion();
	}
	public List<List<Vector2>> GetOutsEdgeBarUnionZhenLie() {
		// This is null until __InitPolygonOutZhenLie_Template has run.
		return template_edgebar_outs_zl;
	}
	public override List<CustomLineInfo> GetLineInfos()
	{
		// The list always has one entry, which is null when there is no line info.
		return new List<CustomLineInfo> { lineinfo };
	}
	public override void SetOffset(int v)
	{
		// Only the record is changed. The offset field is picked up again by __InitOffset_Template
		// in the rebuild that NotiInitTrue requests.
		if (data == null)
			return;
		data.SetOffset(v);//修改数值
		if (parent != null)
			parent.NotiInitTrue();//更新标记
	}
	public override List<T> FindLines<T>()
	{
		List<T> ts = new List<T>();
		if (lineinfo == null || lineinfo.template_line == null)
			return ts;
		// Returns the template line only if it is of type T, and otherwise returns an empty list.
		T t = lineinfo.template_line as T;
		if (t == null)
			return ts;
		ts.Add(t);
		return ts;
	}
    protected override void ClearChildsInfo()
    {
		base.ClearChildsInfo();
        // After the base clears its state, lineinfo is dropped, so every forwarding member becomes
        // a no-op until __InitLineInfo runs again.
        lineinfo = null;
    }
    public override bool CheckYinJiao()
	{
		if (lineinfo == null)
			return false;
		return lineinfo.CheckYinJiao();
	}
	public override bool CheckYangJiao()
	{
		if (lineinfo == null)
			return false;
		return lineinfo.CheckYangJiao();
	}
	public override bool CheckEdgebar()
	{
		if (lineinfo == null)
			return false;
		return lineinfo.CheckEdgebar();
	}
	public int GetAngle()
	{
		if (lineinfo == null)
			return 0;
		return lineinfo.GetAngle();
	}
	public override void Delete()
	{
		if (parent == null)
			return;
		// The record is removed through the parent, and the parent is marked for a rebuild.
		parent.Delete(data);
		parent.NotiInitTrue();
	}
	/// <summary>
	/// Each edit from here on changes lineinfo and then marks the parent, so the template data is
	/// derived again from the changed line.
	/// </summary>
	public override void DeleteYinJiao()
	{
		if (lineinfo == null)
			return;
		lineinfo.DeleteYinJiao();
		if (parent != null)
			parent.NotiInitTrue();
	}
	public override void DeleteYangJiao()
	{
		if (lineinfo == null)
			return;
		lineinfo.DeleteYangJiao();
		if (parent != null)
			parent.NotiInitTrue();
	}
	public override void AddYinJiao()
	{
		if (lineinfo == null)
			return;
		lineinfo.AddYinJiao();
		if (parent != null)
			parent.NotiInitTrue();
	}
	public override void AddYangJiao()
	{
		if (lineinfo == null)
			return;
		lineinfo.AddYangJiao();
		if (parent != null)
			parent.NotiInitTrue();
	}
	public override void AddLightWith(string _color, int _intensity, int _range)
	{
		if (lineinfo == null)
			return;
		lineinfo.AddLightWith(_color, _intensity, _range);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public override void ChangeYinJiaoWidth(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeYinJiaoWidth(v);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public override void ChangeYangJiaoWidth(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeYangJiaoWidth(v);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public override void ChangeYinJiaoHeight(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeYinJiaoHeight(v);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public override void ChangeYangJiaoHeight(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeYangJiaoHeight(v);
		if (parent != null)
			parent.NotiInitTrue();
	}

	public override void ChangeEdgeBarType(EdgeBarProfileType t)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeEdgeBarType(t);
		if (parent != null)
			parent.NotiInitTrue();
	}

	public override void DeleteLightWith()
	{
		if (lineinfo == null)
			return;
		lineinfo.DeleteLightWith();
		if (parent != null)
			parent.NotiInitTrue();
	}
	public override void ChangeEdgeBarWidth(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeEdgeBarWidth(v);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public override void ChangeEdgeBarHight(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeEdgeBarHight(v);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public void ChangeCloseLineType(Data.Common.EnumLineType t)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeCloseLineType(t);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public void ChangeCloseLineLength(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeCloseLineLength(v);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public void ChangeCloseLineWidth(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeCloseLineWidth(v);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public void ChangeCloseLineAngle(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeCloseLineAngle(v);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public void ChangeCloseLineJX_O(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeCloseLineJX_O(v);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public void ChangeCloseLineJX_ZDBX_Num(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.ChangeCloseLineJX_ZDBX_Num(v);
		if (parent != null)
			parent.NotiInitTrue();
	}
	public void Rotate(Vector2 c, int angle, bool b_only_self_pol)
	{
		if (lineinfo == null)
			return;
		lineinfo.Rotate(c, angle, b_only_self_pol);//旋转偏移对象
		// The array copies turn with the line only when the whole object is rotated, not just its
		// own outline.
		if (!b_only_self_pol && zhenlie != null)
			zhenlie.Rotate();
		// This marks this area itself, not the parent, for a template update.
		NotiInitTrue();//触发模板化更新
	}
	public void MirrorX(int center)
	{
		if (lineinfo == null)
			return;
		lineinfo.MirrorX(center);
		// Mirroring always flips the array copies too, unlike Rotate.
		if (zhenlie != null)
			zhenlie.MirrorX();
		NotiInitTrue();
	}
	public void MirrorY(int center)
	{
		if (lineinfo == null)
			return;
		lineinfo.MirrorY(center);
		if (zhenlie != null)
			zhenlie.MirrorY();
		NotiInitTrue();
	}
	/// <summary>
	/// 参数可放鼠标,或者左下角坐标 用于灵活移动
	/// </summary>
	public override void Move(Vector2 dpos, List<Vector2> anchor_rect = null, Vector2? anchor_mm = null)
	{
		if (lineinfo == null)
			return;
		lineinfo.Move(dpos, anchor_rect, anchor_mm);//移动线模板化
		// The same offset is also passed to AddStartUV, so the texture start point follows the
		// move.
		AddStartUV(dpos);
		NotiInitTrue();//触发模板化更新
	}
	public override void RotateByCtrlPoint(Vector2 w_point_mm)
	{
		if (lineinfo == null)
			return;
		lineinfo.RotateByCtrlPoint(w_point_mm);
		NotiInitTrue();
	}
	public override bool CheckHaveCustomLightLDD()
	{
		if (lineinfo == null)
			return false;
		return lineinfo.CheckHaveLightWith();
	}
	/// <summary>
	/// Light settings are passed straight to lineinfo and, unlike the geometry edits, are not
	/// marked for a rebuild.
	/// </summary>
	public override void SetCustomLightLDD(string _color, int _intensity, int _range)
	{
		if (lineinfo == null)
			return;
		lineinfo.SetLightWith(_color, _intensity, _range);
	}
	public override void SetCustomLightLDD()
	{
		if (lineinfo == null)
			return;
		lineinfo.SetLightWith();
	}
	public override void SetCustomLightLDDColor(Color c)
	{
		if (lineinfo == null)
			return;
		lineinfo.SetLightWithColor(c);
	}
	public override void SetCustomLightLDDIntensity(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.SetLightWithIntensity(v);
	}
	public override void SetCustomLightLDDRange(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.SetLightWithRange(v);
	}
	/// <summary>
	/// Each getter returns the supplied default when there is no line info.
	/// </summary>
	public override Color GetCustomLightLDDColor(Color default_v)
	{
		if (lineinfo == null)
			return default_v;
		return lineinfo.GetLightWithColor(default_v);
	}
	public override int GetCustomLightLDDIntensity(int default_v)
	{
		if (lineinfo == null)
			return default_v;
		return lineinfo.GetLightWithIntensity(default_v);
	}
	public override int GetCustomLightLDDRange(int default_v)
	{
		if (lineinfo == null)
			return default_v;
		return lineinfo.GetLightWithRange(default_v);
	}
	public override ModelClass.LightZALREREN GetCustomLightLDD()
	{
		if (lineinfo == null)
			return null;
		return lineinfo.GetLightWith();
	}
	public override bool CheckHaveCustomLightEdgeBar()
	{
		if (lineinfo == null)
			return false;
		return lineinfo.CheckHaveCustomLightEdgeBar();
	}
	public override void SetCustomLightEdgeBar(string _color, int _intensity, int _range)
	{
		if (lineinfo == null)
			return;
		lineinfo.SetCustomLightEdgeBar(_color, _intensity, _range);
	}
	public override void SetCustomLightEdgeBar()
	{
		if (lineinfo == null)
			return;
		lineinfo.SetCustomLightEdgeBar();
	}
	public override void SetCustomLightEdgeBarColor(Color c)
	{
		if (lineinfo == null)
			return;
		lineinfo.SetCustomLightEdgeBarColor(c);
	}
	public override void SetCustomLightEdgeBarIntensity(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.SetCustomLightEdgeBarIntensity(v);
	}
	public override void SetCustomLightEdgeBarRange(int v)
	{
		if (lineinfo == null)
			return;
		lineinfo.SetCustomLightEdgeBarRange(v);
	}
	public override Color GetCustomLightEdgeBarColor(Color default_v)
	{
		if (lineinfo == null)
			return default_v;
		return lineinfo.GetCustomLightEdgeBarColor(default_v);
	}
	public override int GetCustomLightEdgeBarIntensity(int default_v)
	{
		if (lineinfo == null)
			return default_v;
		return lineinfo.GetCustomLightEdgeBarIntensity(default_v);
	}
	public override int GetCustomLightEdgeBarRange(int default_v)
	{
		if (lineinfo == null)
			return default_v;
		return lineinfo.GetCustomLightEdgeBarRange(default_v);
	}
	public override ModelClass.LightZALREREN GetCustomLightEdgeBar()
	{
		if (lineinfo == null)
			return null;
		return lineinfo.GetCustomLightEdgeBar();
	}
	/// <summary>
	/// These drag handlers adjust lineinfo from a point in millimetres and are not marked for a
	/// rebuild.
	/// </summary>
	public void MoveCloseLineLength(Vector2 w_point_mm)
	{
		if (lineinfo == null)
			return;
		lineinfo.MoveCloseLineLength(w_point_mm);
	}
	public void MoveCloseLineWidth(Vector2 w_point_mm)
	{
		if (lineinfo == null)
			return;
		lineinfo.MoveCloseLineWidth(w_point_mm);
	}
	public void MoveCloseLineJX_O(Vector2 w_point_mm)
	{
		if (lineinfo == null)
			return;
		lineinfo.MoveCloseLineJX_O(w_point_mm);
	}
	public bool Rotate()
	{
		if (lineinfo == null)
			return false;
		// Returns lineinfo's result, or false when there is no line info.
		return lineinfo.Rotate();
	}
	public CPlaneCustomCloseLineArea Copy(Vector2 dpos)
	{
		if (parent == null)
			return null;
		// The copy is made by the parent from this area's record, moved by dpos. It is null
		// without a parent.
		return parent.Copy(this.data, dpos);
	}
}
