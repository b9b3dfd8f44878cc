/*
 * Builds the downward-facing plane over an opening in a wall. Init reads the parent wall's center
 * line and thicknesses, and sets curved data only for non-straight walls. It then builds a
 * four-point footprint across the wall's thickness, spanning the opening's length along the wall,
 * and picks a plane type. Finally it configures a child kit at the opening's top height and gives
 * it arc curvature through InitCurveDataGong.
 */
using Data.House.Client;
using static HelperClass.Curved;
using System.Collections.Generic;
using UnityEngine;

public class NewDoorWindowGongXingMeshUp : NewDWPlaneUpDownMng
{
	public override void Init()
	{
		var wall = FindMngByParents<NewWallMng>();
		if (wall == null)
		{
			return;
		}

		// Halved so the footprint reaches thickness-down on one side of the center line and
		// thickness-up on the other.
		var wallThicknessUp = wall.GetWallThicknessUp() / 2;
		var wallThicknessDown = wall.GetWallThicknessDown() / 2;

		var line = wall.GetCenterLine();
		if (line == null)
			return;
		var paths = line.GetPaths();
		// At least two points are needed to derive a wall direction.
		if (paths == null || paths.Count < 2)
			return;
		if (line is LineOpenStraight)
			SetCurvedData(null);
		else
			InitCurvedData();

		NewDoorWindowGongXingMng cdw = GetBelong<NewDoorWindowGongXingMng>();
		CDWMesh data = GetDataRef<CDWMesh>();
		if (cdw == null || data == null)
			return;

		var dwHeight = cdw.GetDWHeight();
		var dwStartHeight = cdw.GetDWStartHeight();
		var lenght = cdw.GetDWLength();
		// The span is centered on the distance: distance 1000 and length 800 give disMin 600 and
		// disMax 1400.
		var disMin = cdw.GetDWDis() - lenght / 2;
		var disMax = disMin + lenght;

		// Top of the opening: layer start, plus opening start, plus opening height, rounded.
		var layerH = Mathf.RoundToInt(cdw.GetLayerStartHeight() + cdw.GetDWStartHeight() + cdw.GetDWHeight());

		var pathS = paths[0];
		// First-to-last point, so on a curved wall this is the chord direction.
		var dir = (paths[paths.Count - 1] - pathS).normalized;
		var dirPerp = GeometryHelper.Rotate(dir, 90).normalized;

		var npolygon = new List<Vector2>() { pathS + dir * disMin - dirPerp * wallThicknessDown, pathS + dir * disMin + dirPerp * wallThicknessUp, pathS + dir * disMax + dirPerp * wallThicknessUp, pathS + dir * disMax - dirPerp * wallThicknessDown, };

		var planeType = PlaneType.doorwindowother;
		// ptype 3 wins over the door check; a non-door falls to cts.
		if (data.ptype == 3)
			planeType = PlaneType.doorwindowtop;
		else
		if (cdw.CheckIsDoor())
			planeType = PlaneType.mks;
		else
			planeType = PlaneType.cts;
		//目标数据
		InitCreateDeleteDataMngByData(this, ref kit, data);
		if (kit != null)
		{
			kit.SetPlaneType(planeType);
			kit.SetDataBase(npolygon, layerH, Vector3.down, null);
			//如果有CurvedData，则需要初始化下
			InitCurveDataGong(kit, cdw, pathS + dir * disMin, pathS + dir * disMax, layerH);

			kit.Init();
		}
	}

	void InitCurveDataGong(NewMngBase target, NewDoorWindowGongXingMng be, Vector2 s, Vector2 e, float h)
	{
		if (target == null || be == null)
			return;
		var start = s.Vector2ToVector3UpDown(h);
		var end = e.Vector2ToVector3UpDown(h);
		var gongWidth = Vector3.Distance(start, end);

		// x is the negated arc height and y half the span; both are rounded and passed as the
		// arc's nx/ny parameters.
		var wh = new Vector2(-be.GetGongH(), gongWidth * 0.5f);
		var nx = Mathf.RoundToInt(wh.x);
		var ny = Mathf.RoundToInt(wh.y);

		var pathsMD = LineOpen.Get(Data.Common.EnumLineType.lineopen_arc, Vector2.zero, new Vector2(0, gongWidth), "nx=" + nx + ",ny=" + ny).GetPaths();
		for (int i = 0; i < pathsMD.Count; i++)
		{
			// Scaled by 1/1000 to match start and end below.
			pathsMD[i] /= 1000;
		}

		var dirGong = (end - start).normalized;
		var dirPerp = Vector3.Cross(dirGong, Vector3.up).normalized;
		var data = new CurvedData(-Vector3.up, dirGong, dirPerp,
			start / 1000, end / 1000, pathsMD, 0.04f);
		target.SetCurvedData(data);
	}

	protected void InitCurvedData()
	{
		var uplayer = FindMngByParents<NewHouseOneLayerMng>();
		if (uplayer == null)
			return;
		var layerH = uplayer.GetLayerStartHeight();

		var updata = FindMngByParents<NewWallMng>();
		if (updata == null)
			return;
		if (updata.GetCenterLine() == null)
			return;
		// A straight center line leaves any existing curved data untouched.
		if (updata.GetCenterLine() is LineOpenStraight)
			return;

		var data = new CurvedData(GeometryHelper.Zoom(updata.GetCenterLine().GetPaths(), 0.001f),
			layerH / 1000f, 0.04f);
		SetCurvedData(data);
	}
}
