/*
 * Computes where a first-person camera should stand and look, in a house editor component that
 * lives on a camera object. It also builds that component and reports the house's data.
 * GetCameraLastPosAndLookPointToMY takes the first selected draw object and resolves it through a
 * LookAtTarget overload to a room and a look point in millimetres. It then picks the room edge
 * facing that point and casts rays through the room polygon to place the player, returning both
 * positions in metres. CreateControl normalizes the incoming scene data, then runs SetData, Init,
 * camera restore and history backup in that order. InitFromModelCreateData wraps a single model in
 * a closed rectangular room and hands back the resulting scene.
 */
using Data.House.Client;
using BelraDor;
using GLDraw;
using ModelClass;
using ServerData;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class HouseEditorControlMng : EditorControlMng
{
	public System.Action<SceneData> ActionEditorOK;

	/// <summary>
	/// Wrapper built by SetData from either SceneData or HouseDataHistory; read later for the sky
	/// ID, the alone-room indexes and the effect data.
	/// </summary>
	private HouseDataClient data;

	public override EditorType type
	{
		get
		{
			return EditorType.house;
		}
	}

	public override bool b_noti_save_onclose
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Null-checked by every accessor here, which falls back to 0, 200 or null when no layer
	/// manager exists.
	/// </summary>
	public NewHouseOneLayerMng mng
	{
		get;
		private set;
	}

	public EditorHistory<HouseDataHistory> history { get; protected set; }

	public bool b_gongnengjian_animation { get; protected set; }

	public bool b_opendoor_dzg { get; protected set; }

	/// <summary>
	/// When set, its componentIDs and textureIDs are appended to the house's own lists in
	/// GetComponentID and GetTextureID.
	/// </summary>
	private FCL CurentTemp_FCL;


	
	
	
	/// <summary>
	/// Only curent_choose[0] is used. Each branch resolves the owning room and a look point in
	/// millimetres, and the tail converts both outputs to metres. For example, a look point of
	/// (2500, 1000) mm comes back as (2.5, 1.0).
	/// </summary>
	public void GetCameraLastPosAndLookPointToMY<T>(List<T> curent_choose, ref Vector2 player_pos, ref Vector2 lookat_point) where T : GLDrawObj
	{
		 NewRoomMng target_mng = null;
        Vector2 lookat_pos_mm = Vector2.zero;
        Vector2 camera_dir_mm = Vector2.zero;
        Vector2 player_pos_mm = Vector2.zero;
        // A null or empty selection leaves target_mng null, so the default start position further
        // down is used.
        if (curent_choose == null || curent_choose.Count == 0)
        {
	        target_mng = null;
        }
        else
        {
	        var t = curent_choose[0];
	        if (t is GLDrawObj2DHouseDW)
	        {
		        var t2 = (t as GLDrawObj2DHouseDW);
		        target_mng = LookAtTarget(t2);
		        if (t2 != null)
		        {
			        // Point at distance dis along the wall from wp1. With wp1 (0,0), wp2 (4000,0)
			        // and dis 1500, the look point is (1500,0).
			        lookat_pos_mm = t2.wp1 + (t2.wp2 - t2.wp1).normalized * t2.dis;
		        }
	        }
	        else if (t is GLDrawObj2DHousePC)
	        {
		        var t2 = (t as GLDrawObj2DHousePC);
		        target_mng = LookAtTarget(t2);
		        if (t2 != null && t2.info != null)
		        {
			        var p1 = t2.info.FindPCStartPoint();
			        var p2 = t2.info.FindPCEndPoint();
			        if (p1.HasValue && p2.HasValue)
			        {
				        lookat_pos_mm = (p1.Value + p2.Value) * 0.5f;
			        }
		        }
	        }
	        else if (t is GLDrawObj2DHouseWallPoint)
	        {
		        var t2 = (t as GLDrawObj2DHouseWallPoint);
		        target_mng = LookAtTarget(t2);
		        if (t2 != null)
		        {
			        lookat_pos_mm = t2.point;
		        }
	        }
	        else if (t is GLDrawObj2DHouseWallLine)
	        {
		        var t2 = (t as GLDrawObj2DHouseWallLine);
		        target_mng = LookAtTarget(t2);
		        if (t2 != null && t2.wall != null)
		        {
			        lookat_pos_mm = (t2.wall.GetWallLineStart() + t2.wall.GetWallLineEnd()) * 0.5f;
		        }
	        }
	        else if (t is GLDrawObj2DHouseRoom)
	        {
		        var t2 = (t as GLDrawObj2DHouseRoom);
		        target_mng = LookAtTarget(t2);
		        if (t2 != null && t2.mng != null)
		        {
			        lookat_pos_mm = t2.mng.GetLablePosMM();
		        }
	        }
	        else if (t is GLDrawObj3DHouseMesh)
	        {
		        var t2 = (t as GLDrawObj3DHouseMesh);
		        target_mng = LookAtTarget(t2);
		        if (t2 != null && t2.mesh != null)
		        {
			        // The bound centre is in metres, so it is scaled to millimetres, and the 3D
			        // x/z plane maps onto the 2D x/y plan.
			        var c = t2.mesh.GetMeshBoundCenterM() * 1000f;
					lookat_pos_mm = new Vector2(c.x, c.z);
		        }
	        }
	        else if (t is GLDrawObj3DHouseKit)
	        {
		        var t2 = (t as GLDrawObj3DHouseKit);
		        target_mng = LookAtTarget(t2);
		        if (t2 != null && t2.mng != null)
		        {
			        var c = t2.mng.GetCenter3MM();
			        lookat_pos_mm = new Vector2(c.x, c.z);
		        }
	        }
	        else if (t is GLDrawObj3DHouseHQB)
	        {
		        var t2 = (t as GLDrawObj3DHouseHQB);
		        target_mng = LookAtTarget(t2);
		        if (t2 != null && t2.belong != null)
		        {
			        var c = t2.belong.GetCenter_M() * 1000f;
			        lookat_pos_mm = new Vector2(c.x, c.z);
		        }
	        }
	        else if (t is GLDrawObj3DHouseModel)
	        {
		        var t2 = (t as GLDrawObj3DHouseModel);
		        target_mng = LookAtTarget(t2);
		        if (t2 != null)
		        {
			        // anchor_m is in metres; its x and z are taken as the plan point and scaled by
			        // 1000.
			        lookat_pos_mm = new Vector2(t2.anchor_m.x, t2.anchor_m.z) * 1000f;
		        }
	        }
	        else if (t is GLDrawObj2DHouseModel)
	        {
		        var t2 = (t as GLDrawObj2DHouseModel);
		        target_mng = LookAtTarget(t2);
		        if (t2 != null)
		        {
			        lookat_pos_mm = t2.anchor2d_mm;
		        }
	        }
	        else if (t is GLDrawObj3DHouseDoor)
	        {
		        var t2 = (t as GLDrawObj3DHouseDoor);
		        if (t2 != null)
		        {
			        target_mng = LookAtTarget(t2);
		        }
		        if (t2 != null && t2.model != null)
		        {
			        var p = t2.model.transform.position;
			        // The world transform position is in metres, so x/z are scaled to plan
			        // millimetres.
			        lookat_pos_mm = new Vector2(p.x, p.z) * 1000f;
		        }
	        }
	        else if (t is GLDrawObj3DHouseWindow)
	        {
		        var t2 = (t as GLDrawObj3DHouseWindow);
		        if (t2 != null)
		        {
			        target_mng = LookAtTarget(t2);
		        }
		        if (t2 != null && t2.model != null)
		        {
			        var p = t2.model.transform.position;
			        lookat_pos_mm = new Vector2(p.x, p.z) * 1000f;
		        }
	        }
	        else if (t is GLDrawObj3DHousePC)
	        {
		        var t2 = (t as GLDrawObj3DHousePC);
		        if (t2 != null)
		        {
			        target_mng = LookAtTarget(t2);
		        }
		        if (t2 != null && t2.model != null)
		        {
			        var p = t2.model.transform.position;
			        lookat_pos_mm = new Vector2(p.x, p.z) * 1000f;
		        }
	        }
	        else if (t is GLDrawObj2DHouseStraightPrism)
	        {
		        var t2 = (t as GLDrawObj2DHouseStraightPrism);
		        target_mng = LookAtTarget(t2);
		        if (t2 != null)
		        {
			        lookat_pos_mm = t2.c_mm;
		        }
	        }
	        else if (t is GLDrawObj2DHouseStraightPrismLine)
	        {
		        var t2 = (t as GLDrawObj2DHouseStraightPrismLine);
		        Vector2 c = Vector2.zero;
		        // This overload also writes the centre of the line's bounding box into c, and that
		        // centre becomes the look point.
		        target_mng = LookAtTarget(t2, ref c);
		        if (t2 != null)
		        {
			        lookat_pos_mm = c;
		        }
	        }
        }
        if (target_mng != null)
        {
	        var ps = target_mng.GetRoomPolygon();
	        Vector2 nd = Vector2.up;
	        float mindis = float.MaxValue;
	        // Walks each polygon edge, with the modulo closing the loop from the last vertex back
	        // to the first, to find the edge nearest the look point. An edge only counts when the
	        // angle at both of its ends stays under 135°, which drops edges whose nearest part is
	        // just an endpoint far off to the side. If no edge qualifies, nd stays Vector2.up.
	        for (int i = 0; i < ps.Count; i++)
	        {
		        var p1 = ps[i];
		        var p2 = ps[(i + 1) % ps.Count];
		        var dis = GeometryHelper.GetDistance(p1, p2, lookat_pos_mm);
		        if (dis < mindis)
		        {
			        if (Vector2.Angle(p2 - p1, lookat_pos_mm - p1) < 135f && Vector2.Angle(p1 - p2, lookat_pos_mm - p2) < 135f)
			        {
				        mindis = dis;
				        nd = GeometryHelper.Rotate(p2 - p1, 90f).normalized;
			        }
		        }
	        }
	        // When no ray finds a usable hit, player_pos_mm remains zero and the player ends up at
	        // the origin.
	        CheckLookDirAndStartPoint_(ps, lookat_pos_mm , nd, ref camera_dir_mm, ref player_pos_mm);
        }
        else
        {
	        // Without a target room, the start is the largest matching room's label in alone-room
	        // mode, filled into temp_target_mng by FindAloneMng; otherwise the layer manager's own
	        // start point is used.
	        if (CheckIsAloneRoom())
	        {
		        FindAloneMng<CRoom,NewRoomMng>(data.alone == null ? null : data.alone.rooms_indexs, data.house.rooms,
			        mng.GetRooms(), ref temp_target_mng, ref temp_no_target_mng, true);
		        player_pos_mm = GetPlayerStartPosMM(temp_target_mng);
	        }
	        else
	        {
		        player_pos_mm =  mng.GetPlayerStartPosMM();
	        }
	        // The look point is placed 100 mm along +y from the player, so the camera faces plan
	        // "up".
	        lookat_pos_mm = player_pos_mm + Vector2.up * 100f;
        }
        player_pos = player_pos_mm / 1000f;
        lookat_point = lookat_pos_mm / 1000f;
	}

	/// <summary>
	/// Returns the label position of the NewRoomMng with the strictly largest area. Ties keep the
	/// earlier room, non-room entries are skipped, and an empty list gives Vector2.zero.
	/// </summary>
	private static Vector2 GetPlayerStartPosMM(List<NewDataMng> rooms)
	{
		Vector2 b = Vector2.zero;
		float area = 0;
		for (int i = 0; i < rooms.Count; i++)
		{
			var t = rooms[i] as  NewRoomMng;
			if (t == null) { continue; }
			if (t.GetArea() > area)
			{
				area = t.GetArea();
				b = t.GetLablePosMM();
			}
		}
		return b;
	}

	/// <summary>
	/// Casts six rays from the look point: along the normal and the normal rotated by ±45°, each in
	/// both directions. It keeps the farthest of the per-ray nearest wall hits. The player goes
	/// halfway between the look point and that hit, facing back toward the look point. Example:
	/// look point (0,0) and farthest hit (0,4000) give player (0,2000) and dir (0,-1). With no hit
	/// at all, both ref outputs are left as passed in.
	/// </summary>
	private void CheckLookDirAndStartPoint_(List<Vector2> pol,Vector2 lookpoint,Vector2 normal,  ref Vector2 dir, ref Vector2 playerpoint)
	{
		Vector2 nd1 = normal;
		Vector2 nd2 = GeometryHelper.Rotate(nd1, 45f);
		Vector2 nd3 = GeometryHelper.Rotate(nd1, -45f);
		// Ray length in millimetres (1 km), long enough to cross any room polygon.
		int step = 1000000;
		Vector2 p11 = lookpoint + nd1 * step;
		Vector2 p12 = lookpoint - nd1 * step;
		Vector2 p21 = lookpoint + nd2 * step;
		Vector2 p22 = lookpoint - nd2 * step;
		Vector2 p31 = lookpoint + nd3 * step;
		Vector2 p32 = lookpoint - nd3 * step;
		List<Vector2> ps = new List<Vector2>() {p11, p12, p21, p22, p31,p32};
		Vector2 maxinterpoint = Vector2.zero;
		Vector2 inter = Vector2.zero;
		float maxinterdis = 0;
		for (int i = 0; i < ps.Count; i++)
		{
			var b = CheckInter(pol, lookpoint,
				ps[i], ref inter);
			if (b)
			{
				var dis = Vector2.Distance(inter, lookpoint);
				if (dis > maxinterdis)
				{
					maxinterdis = dis;
					maxinterpoint = inter;
				}
			}
		}
		if (maxinterdis > 0)
		{
			playerpoint = (maxinterpoint + lookpoint) * 0.5f;
			dir = (lookpoint - maxinterpoint).normalized;
		}
		
	}
	
	/// <summary>
	/// Finds the nearest hit of segment p0–p1 with the polygon edges, using an intersection
	/// tolerance of 0.01. A hit is discarded when the midpoint between p0 and the hit lies outside
	/// the polygon, so only rays that travel through the room interior count. Hits closer than 200
	/// mm are also discarded, such as the wall the look point sits on. iner1 is written only when a
	/// hit is accepted.
	/// </summary>
	bool CheckInter(List<Vector2> pol, Vector2 p0, Vector2 p1, ref Vector2 iner1)
	{
		bool b_inter = false;
		float mindis = float.MaxValue;
		int c = pol.Count;
		for (int j = 0; j < c; j++)
		{
			var p2 = pol[j];
			var p3 = pol[(j + 1) % c];
			var inter = Vector2.zero;
			var b = GeometryHelper.CheckSegmentIntersect(p0, p1,
				p2, p3, ref inter, 0.01f);
			if (b)
			{
				if (!GeometryHelper.CheckInPolygon(pol, (inter + p0) * 0.5f, 1f))
				{
					continue;
				}
				var dis = Vector2.Distance(inter, p0);
				if (dis < 200)
				{
					continue;
				}
                if (dis < mindis)
                {
					mindis = dis;
					iner1 = inter;
					b_inter = true;
                }
			}
		}
		return b_inter;
	}
	
	/// <summary>
	/// A null list gives null and null entries are skipped. Because the comparison is strictly
	/// greater, ties keep the first room and rooms with zero area are never returned.
	/// </summary>
	NewRoomMng GetMaxAreaRoom(List<NewRoomMng> rs)
	{
		if (rs == null)
		{
			return null;
		}
		float area = 0f;
		NewRoomMng res = null;
		for (int j = 0; j < rs.Count; j++)
		{
			var r = rs[j];
			if (r == null)
			{
				continue;
			}

			if (r.GetArea() > area)
			{
				res = r;
				area = r.GetArea();
			}
		}
		return res;
	}

	/// <summary>
	/// A 2D door, window or similar item resolves to the largest room that its current owner
	/// belongs to.
	/// </summary>
	NewRoomMng LookAtTarget(GLDrawObj2DHouseDWPC target)
	{
		if (target == null || target.cur_belong == null)
		{
			return null;
		}
		var rs = target.cur_belong.FindBelongRooms();
		return GetMaxAreaRoom(rs);
	}
	/// <summary>
	/// Gathers the rooms of every wall meeting at the point, skipping null keys. A room shared by
	/// two walls may appear twice, which does not change the maximum.
	/// </summary>
	NewRoomMng LookAtTarget(GLDrawObj2DHouseWallPoint target)
	{
		if (target == null)
		{
			return null;
		}
		var rs = new List<NewRoomMng>();
		foreach (var t in target.walls)
		{
			if (t.Key == null)
			{
				continue;
			}
			rs.AddRange(t.Key.FindBelongRooms());
		}
		return GetMaxAreaRoom(rs);
	}
	NewRoomMng LookAtTarget(GLDrawObj2DHouseWallLine target)
	{
		if (target == null || target.wall == null)
		{
			return null;
		}
		var rs = target.wall.FindBelongRooms();
		return GetMaxAreaRoom(rs);
	}
	NewRoomMng LookAtTarget(GLDrawObj2DHouseRoom target)
	{
		if (target == null)
		{
			return null;
		}
		return target.mng;
	}
	/// <summary>
	/// The x/z of the bounds centre serve as the plan point, and the room is looked up by
	/// containment.
	/// </summary>
	NewRoomMng LookAtTarget(GLDrawObj2DHouseModel target)
	{
		if (target == null || target.bounds == null)
		{
			return null;
		}
		var p = target.bounds.Center();
		var pp = new Vector2(p.x, p.z);
		return mng.FindInRoomByPoint(pp, true);
	}
	NewRoomMng LookAtTarget(GLDrawObj2DHouseStraightPrism target)
	{
		if (target == null ||  target.mngbase == null)
		{
			return null;
		}
		// The room is found from the centre of the prism base polygon.
		var pointmm = GeometryHelper.GetCenter(target.mngbase.GetPolygon());
		return mng.FindInRoomByPoint(pointmm, true);
	}
	
	/// <summary>
	/// Example: paths spanning x 1000–3000 and y 500–1500 give c = (2000,1000). c is written before
	/// the room lookup, so the caller gets it even when no room contains it. On the early null
	/// returns, c is left unchanged.
	/// </summary>
	NewRoomMng LookAtTarget(GLDrawObj2DHouseStraightPrismLine target, ref Vector2 c)
	{
		if (target == null)
		{
			return null;
		}
		if (target.mng == null)
		{
			return null;
		}
		var line = target.mng.GetLine();
		if (line == null)
		{
			return null;
		}
		var ps = line.GetPaths();
		var minx = GeometryHelper.GetMinX(ps);
		var maxx = GeometryHelper.GetMaxX(ps);
		var miny = GeometryHelper.GetMinY(ps);
		var maxy = GeometryHelper.GetMaxY(ps);
		c = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
		return mng.FindInRoomByPoint(c, true);
	}
	NewRoomMng LookAtTarget(GLDrawObj3DHouseMesh target) 
	{
		if (target == null || target.mesh == null)
		{
			return null;
		}
		return target.mesh.FindBelongRoomByParents();
	}
	NewRoomMng LookAtTarget(GLDrawObj3DHouseKit target) 
	{
		if (target == null || target.mng == null)
		{
			return null;
		}
		return target.mng.FindBelongRoomByParents();
	}
	NewRoomMng LookAtTarget(GLDrawObj3DHouseHQB target) 
	{
		if (target == null || target.belong == null)
		{
			return null;
		}
		return target.belong.FindBelongRoomByParents();
	}
	
	NewRoomMng LookAtTarget(GLDrawObj3DHouseModel target)
	{
		if (target == null)
		{
			return null;
		}

		// box_center is in metres; it is scaled to millimetres before the containment lookup.
		var p = new Vector2(target.box_center.x * 1000f, target.box_center.z * 1000f);
		return mng.FindInRoomByPoint(p, true);
	}

	/// <summary>
	/// A 3D door is tied to a room through the NewWallMng found among its owner's parents, then the
	/// largest room of that wall is taken. The PC and window overloads below follow the same steps.
	/// </summary>
	NewRoomMng LookAtTarget(GLDrawObj3DHouseDoor target)
	{
		if (target == null || target.belong == null)
		{
			return null;
		}
		var w = target.belong.FindMngByParents<NewWallMng>();
		if (w == null)
		{
			return null;
		}
		var rs = w.FindBelongRooms();
		return GetMaxAreaRoom(rs);
	}
	NewRoomMng LookAtTarget(GLDrawObj3DHousePC target)
	{
		if (target == null || target.belong == null)
		{
			return null;
		}
		var w = target.belong.FindMngByParents<NewWallMng>();
		if (w == null)
		{
			return null;
		}
		var rs = w.FindBelongRooms();
		return GetMaxAreaRoom(rs);
	}
	NewRoomMng LookAtTarget(GLDrawObj3DHouseWindow target)
	{
		if (target == null || target.belong == null)
		{
			return null;
		}
		var w = target.belong.FindMngByParents<NewWallMng>();
		if (w == null)
		{
			return null;
		}
		var rs = w.FindBelongRooms();
		return GetMaxAreaRoom(rs);
	}
	
	
	
	
	
	/// <summary>
	/// Stores the editor context and wraps the scene in a HouseDataClient. effectdata is built last
	/// because it takes this.data and must see the new wrapper rather than the previous one.
	/// </summary>
	public void SetData(Light _light2d, Light _light3dmy, Transform label_parent,  EditorControlMng parent, SceneData data,
		BasicComponent com = null, EditorEditorType editor_editor_type = EditorEditorType.e_editor, ResWebSchemeInfo liulan_icon_info = null)
	{
		light_mng = new HouseLightManager(_light3dmy);
		this.label_parent = label_parent;
		parent_node = parent;
		this.data= new HouseDataClient( data);
		intype = EditorWhereInType.e_root;
		this.com = com;
		this.editor_editor_type = editor_editor_type;
		this.liulan_icon_info = liulan_icon_info;
		this.effectdata = new RP_Effect.EffectData(RP_Effect.EffectSceneType.house,
			camera23D, _light2d, _light3dmy, this.data);
	}

	/// <summary>
	/// Same setup as the SceneData overload, but the wrapper is built from a HouseDataHistory.
	/// </summary>
	public void SetData(Light _light2d, Light _light3dmy, Transform label_parent,  EditorControlMng parent,
		HouseDataHistory data, BasicComponent com = null, EditorEditorType editor_editor_type = EditorEditorType.e_editor,
		ResWebSchemeInfo liulan_icon_info = null)
	{
		light_mng = new HouseLightManager(_light3dmy);
		this.label_parent = label_parent;
		parent_node = parent;
		this.data =new HouseDataClient( data);
		intype = EditorWhereInType.e_root;
		this.com = com;
		this.editor_editor_type = editor_editor_type;
		this.liulan_icon_info = liulan_icon_info;
		this.effectdata = new RP_Effect.EffectData(RP_Effect.EffectSceneType.house,
			camera23D, _light2d, _light3dmy, this.data);
	}
	
	/// <summary>
	/// A null input is replaced by new data whose house takes the configured storey height. Any
	/// missing camera info gets a default: view type 2, orthographic size 4, positioned 10 units up
	/// and looking straight down.
	/// </summary>
	static void CheckSceneData(ref SceneData data)
	{
		if (data == null)
		{
			data = new SceneData();
			if (data.house == null)
			{
				data.house = new SOneLayerHouse();
				data.house.height = ConfigDataManger.Instance.systemConfig.sceneConfig.storeyHeight;

			}
		}
		
		if (data.camerainfo == null)
		{
			data.camerainfo = new CameraInfo();
			data.camerainfo.view_type = 2;
			data.camerainfo.orthographicSize = 4f;
			data.camerainfo.camera_pos = new Data.Common.FPoint3(Vector3.up * 10f);
			data.camerainfo.camera_dir = new Data.Common.FPoint3(Vector3.down);
		}
	}
	static void CheckSceneData(ref HouseDataHistory data)
	{
		if (data == null)
		{
			data = new HouseDataHistory();
			if (data.house == null)
			{
				data.house = new SOneLayerHouse();
				data.house.height = ConfigDataManger.Instance.systemConfig.sceneConfig.storeyHeight;

			}
		}
		
		if (data.camerainfo == null)
		{
			data.camerainfo = new CameraInfo();
			data.camerainfo.view_type = 2;
			data.camerainfo.orthographicSize = 4f;
			data.camerainfo.camera_pos = new Data.Common.FPoint3(Vector3.up * 10f);
			data.camerainfo.camera_dir = new Data.Common.FPoint3(Vector3.down);
		}
	}
	
	/// <summary>
	/// The scene data is normalized first, so cameraInfor is read from non-null data. The component
	/// is then configured with SetData, initialised, given the saved camera view, and its initial
	/// history is backed up with infos, in that order.
	/// </summary>
	public static HouseEditorControlMng CreateControl(GameObject obj_camera, 
		Light _light2d, Light _light3dmy,
		Transform label_parent, EditorControlMng parent, SceneData data, 
		BasicComponent com,EditorEditorType editor_editor_type =  EditorEditorType.e_editor,
		FileInfo[] infos = null,
		  ResWebSchemeInfo liulan_icon_info = null)
	{
		CheckSceneData(ref data);
		CameraInfo cameraInfor = null;
		if (data != null)
		{
			cameraInfor = data.camerainfo;
		}
		HouseEditorControlMng rt = obj_camera.AddComponent<HouseEditorControlMng>(); 
		rt.SetData(_light2d, _light3dmy, label_parent, parent, data, com, editor_editor_type,liulan_icon_info);
		rt.Init();
		rt.ApplyDataSaveViewCameraInfo(cameraInfor);
		rt.history.BackUpInitHistory(infos);
		return rt;
	}
	
	/// <summary>
	/// Mirror of the SceneData factory for HouseDataHistory input, with the same call order.
	/// </summary>
	public static HouseEditorControlMng CreateControl(GameObject obj_camera, 
		Light _light2d, Light _light3dmy,
		Transform label_parent, EditorControlMng parent, HouseDataHistory  data, 
		BasicComponent com,EditorEditorType editor_editor_type =  EditorEditorType.e_editor,
		FileInfo[] infos = null,
		  ResWebSchemeInfo liulan_icon_info = null)
	{
		CheckSceneData(ref data);
		CameraInfo cameraInfor = null;
		if (data != null)
		{
			cameraInfor = data.camerainfo;
		}		
		HouseEditorControlMng rt = obj_camera.AddComponent<HouseEditorControlMng>(); 
		rt.SetData(_light2d, _light3dmy, label_parent, parent, data, com, editor_editor_type,liulan_icon_info);
		rt.Init();
		rt.ApplyDataSaveViewCameraInfo(cameraInfor);
		rt.history.BackUpInitHistory(infos);
		return rt;
	}

	protected override void OnAwakeDo()
    {
	    base.OnAwakeDo();
	    // After the base setup, the editor is marked as model type.
	    m_type = EditorModelType.e_model;
    }

    protected override void OnDestroyDo()
    {
	    base.OnDestroyDo();
    }

    protected override void OnUpdateDo()
    {
	    base.OnUpdateDo();
    }

    protected override void OnLateUpdateDo()
    {
	    base.OnLateUpdateDo();
    }

    protected override void OnPostRenderDo()
    {
	    base.OnPostRenderDo();

    }

    /// <summary>
    /// Returns 0 when no layer manager exists.
    /// </summary>
    public override int GetLayerHouseHeightMM()
    {
	    if (mng == null)
	    {
		    return 0;
	    }
	    return mng.GetLayerHeight();
    }

    /// <summary>
    /// Defaults to 200 mm. Otherwise it takes the upper thickness of the first wall only, so walls
    /// of other thicknesses are not considered.
    /// </summary>
    public int GetHouseWallThicknessMM()
    {
	    int a = 200;
	    if (mng == null)
	    {
		    return a;
	    }
	    var ws = mng.GetWalls();
	    if (ws == null || ws.Count == 0)
	    {
		    return a;
	    }
	    var w = ws[0];
	    if (w == null)
	    {
		    return a;
	    }
	    a = w.GetWallThicknessUp();
	    return a;
    }
    

    /// <summary>
    /// Returns null when there is no manager or house data. Otherwise the house's IDs come first
    /// and the temporary FCL's IDs are appended, with no duplicate removal.
    /// </summary>
    public override List<long> GetComponentID()
    {
	    if (mng == null)
	    {
		    return null;
	    }
	    var d = mng.GetDataRef<COneLayerHouse>();
	    if (d == null)
	    {
		    return null;
	    }
	    List<long> rt = new List<long>();
	    d.GetComponentIDs(ref rt);
	    if (CurentTemp_FCL != null && CurentTemp_FCL.componentIDs != null)
	    {
		    rt.AddRange(CurentTemp_FCL.componentIDs);
	    } 
	    return rt;
    }

    /// <summary>
    /// Same pattern as GetComponentID, but for texture IDs.
    /// </summary>
    public override List<long> GetTextureID()
    {
	    if (mng == null)
	    {
		    return null;
	    }
	    var d = mng.GetDataRef<COneLayerHouse>();
	    if (d == null)
	    {
		    return null;
	    }
	    List<long> rt = new List<long>();
	    d.GetTextureIDs(ref rt);
	    if (CurentTemp_FCL != null && CurentTemp_FCL.textureIDs != null)
	    {
		    rt.AddRange(CurentTemp_FCL.textureIDs);
	    } 
	    return rt;
    }

    private List<GLDrawObj3DHouseModel> temp_target_model;
    private List<GLDrawObj3DHouseModel> temp_no_target_model;

    /// <summary>
    /// Returns -1 when no data has been set.
    /// </summary>
    public long GetSkyID()
    {
	    if (data == null)
	    {
		    return -1;
	    }
	    return data.GetSkyID();
    }

    /// <summary>
    /// In the callback, the given bounds become a closed rectangle a(minx,miny) → b(minx,maxy) →
    /// c(maxx,maxy) → d(maxx,miny) → a, made of four center lines built with identical arguments.
    /// These lines form one room of height 3000 labelled at the rectangle centre. For bounds 0–4000
    /// by 0–3000, the label sits at (2000,1500).
    /// </summary>
    public static void InitFromModelCreateData(System.Action<SceneData> callback, BasicComponent model_com, 
	    Vector3 camera_pos, Vector3 camera_dir)
    { 
	    InitFromModelCreateModel(model_com, 5000, 200, (minx, maxx, miny, maxy,other) =>
	    {
		    SceneData sd = new SceneData();
		    List<FCL> fcs = new List<FCL>(); 
		    COneLayerHouse oh = new COneLayerHouse();
		    oh.height = 3000;
		    Vector2 a = new Vector2(minx, miny);
		    Vector2 b = new Vector2(minx, maxy);
		    Vector2 c = new Vector2(maxx, maxy);
		    Vector2 d = new Vector2(maxx, miny);
		    var l1 = DAL.Create.CreateCCenterLine(200, 1, new Data.Common.DPoint2(a), new Data.Common.DPoint2(b), "");
		    var l2 = DAL.Create.CreateCCenterLine(200, 1, new Data.Common.DPoint2(b), new Data.Common.DPoint2(c), "");
		    var l3 = DAL.Create.CreateCCenterLine(200, 1, new Data.Common.DPoint2(c), new Data.Common.DPoint2(d), "");
		    var l4 = DAL.Create.CreateCCenterLine(200, 1, new Data.Common.DPoint2(d), new Data.Common.DPoint2(a), "");
		    DAL.House.Add(oh, l1);
		    DAL.House.Add(oh, l2);
		    DAL.House.Add(oh, l3);
		    DAL.House.Add(oh, l4); 
		    var ls = new List<int>() {l1.id, l2.id, l3.id, l4.id};
		    oh.rooms.Add(CRoom.Create(ls, (a + c) * 0.5f));
		    if (other != null)
		    {
			    // A door or window is attached to l2, the edge along maxy from b to c. An FCL is
			    // instead carried into the scene's fcls list.
			    if (other is CDoorWindow)
			    {
				    DAL.House.Add(l2, other as CDoorWindow);
			    }
			    else if (other is FCL && other is FCL)
			    {
				    fcs.Add(other as FCL);
			    }
		    }
			
		    // The client-side house is converted to server form, the camera switches to view type
		    // 3 at the given position and direction, and the callback is skipped when null.
		    sd.house = DAL.Conversion.ToServer(oh);
		    sd.fcls = fcs; 
		    sd.camerainfo = new CameraInfo();
		    sd.camerainfo.view_type = 3;
		    sd.camerainfo.camera_pos = new Data.Common.FPoint3(camera_pos);
		    sd.camerainfo.camera_dir = new Data.Common.FPoint3(camera_dir);
		    callback?.Invoke(sd);
	    });
    }
} 
