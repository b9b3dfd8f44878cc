/*
 * Manages an opening whose top is an arch rather than a flat edge. The arch height gongxing_h is
 * read from, or defaulted into, the door or window data before any mesh is built. It then raises
 * the space box and shapes the top plane, the 2D wall hole and the 3D arch path. The top plane's
 * mesh joins the wall-side meshes that the base class collects.
 */
using Config;
using Data.Common;
using Data.House.Client;
using UnityEngine;
using System;
using System.Collections.Generic;
using BelraDor;

public class NewDoorWindowGongXingMng : NewDoorWindowMng
{
    const string key_gongxing_h = "gongxing_h";
	private int gongxing_h;
    private NewDoorWindowGongXingMeshUp up;

    public override void Init()
    {
        /// 必须先执行
        InitDWPolygon();
        /// 初始化拱形的定义参数
        InitGongxXing();
        // InitDWPolygon, which runs first, builds the polygon that the space-info step and all
        // four plane initializers read through GetDWPolygon.
        InitMeshPlaneInfo();
        InitWallSpaceInfo();
        // The space box also holds the arch above the opening's rectangle.
        if (spaceInfo != null) { spaceInfo.maxPoint.y += Mathf.Max(0, gongxing_h) / 1000f; }

        /// 网格初始化，数据初始化，子类网格初始化
        InitSDWMeshsUp();
        // Down, left and right use the base-class steps; only the top plane is the arch-specific
        // manager.
        InitSDWMeshsDown();
        InitSDWMeshsLeft();
        InitSDWMeshsRight();
    }
    private void InitGongxXing()
    {
        // 拱形的圆心高度
        gongxing_h = 0;
        CDoorWindow def = GetDataRef<CDoorWindow>();
        if (def == null)
        {
            return;
        }
        // With no parameter string, the arch height defaults to half the length, e.g. a length of
        // 1200 gives 600.
        if (def.par_str == null || def.par_str == "")
        {
            gongxing_h = def.length / 2;
        }
        else
        {
            // If the key is missing the height stays 0; a value that fails to parse also gives 0,
            // and with a repeated key the last value wins.
            Dictionary<string, string> parmMap = StringHelper.GetMaps(def.par_str);
            foreach (var pair in parmMap)
            {
                if (pair.Key == key_gongxing_h)
                {
                    int.TryParse(pair.Value, out int value);
                    gongxing_h = value;
                }
            }
        }
        // The parameter string is rewritten to hold only this one key, so any other keys it held
        // are dropped.
        def.par_str = "gongxing_h=" + gongxing_h.ToString();
    }
    private void InitSDWMeshsUp()
    {
        var def = FindCreateCDWMesh(DoorWindowRoundPlaneType.up);
        NewMngBase.InitCreateDeleteDataMngByData(this, ref up, def);
        if (up != null) { up.Init(); }
    }
    public NewDoorWindowGongXingMeshUp GetUpMng()
    {
        return up;
    }
    public float GetGongH()
    { 
        return gongxing_h;
    }
    public List<Vector3> GetGongXingPath(Vector3 s, Vector3 e, Vector3 v1, Vector3 v2, float lh, ref Vector3 path_belong_forward)
    {
        // The layer manager is only checked for presence; without one, no path is built and null
        // is returned.
        NewHouseOneLayerMng houselayermng = FindMngByParents<NewHouseOneLayerMng>();
        if (houselayermng == null)
        { return null; }

        Vector3 forward = Vector3.forward;
        List<Vector3> outers = new List<Vector3>();
        List<Vector2> anglenums = new List<Vector2>();
        V32Helper.GetOtherPlaneInfo(Vector3.up, s, e, lh, ref outers, ref anglenums, ref forward);
        path_belong_forward = forward;

        var sc = V32Helper.Vector3ToVector2Other(outers, anglenums, v1);
        var ec = V32Helper.Vector3ToVector2Other(outers, anglenums, v2);

        // The arc control point sits above the midpoint of the two projected ends by the arch
        // height, rounded to whole units, e.g. ends (0,2000) and (1000,2000) with height 500 give
        // nx=500, ny=2500.
        Vector2 ppc = (sc+ec)*0.5f + new Vector2(0, gongxing_h);
        int nppcx = Mathf.RoundToInt(ppc.x);
        int nppcy = Mathf.RoundToInt(ppc.y);
        List<Vector2> tempg = LineOpen.Get(EnumLineType.lineopen_arc, sc, ec, "nx=" + nppcx + ",ny=" + nppcy)
            .GetPaths();

        return V32Helper.Vector2ToVector3Other(outers, anglenums, tempg);
    }
    public override void GetDoorWindowCustomMesh(ref List<NewCustomMesh> mkss, ref List<NewCustomMesh> ctss, ref List<NewCustomMesh> dws)
    {
        base.GetDoorWindowCustomMesh(ref mkss, ref ctss, ref dws);

        // 拱形的，加入网格中
        if (up != null && up.GetKit() != null)
        {
            // The arch plane's mesh root joins the wall-side list only when its kit has no cut
            // list, and never twice.
            if (up.GetKit().GetZdyCut() == null ||
                    up.GetKit().GetZdyCut().Count == 0)
            {
                if (up.GetKit().GetZdyRoot() != null && !dws.Contains(up.GetKit().GetZdyRoot()))
                {
                    dws.Add(up.GetKit().GetZdyRoot());
                }
            }
        }
    }
    protected override List<Vector2> ToRectHole(float minx, float maxx, float miny, float maxy)
    {
        var c0 = new Vector2(minx, miny);
        var c1 = new Vector2(minx, maxy);
        var c2 = new Vector2(maxx, maxy);
        var c3 = new Vector2(maxx, miny);

        // The outline runs along the arc from top-left to top-right, then down to bottom-right and
        // bottom-left, giving an arched rectangle hole.
        var sc = c1;
        var ec = c2;
        Vector2 ppc = (sc + ec) * 0.5f + new Vector2(0, gongxing_h);
        int nppcx = Mathf.RoundToInt(ppc.x);
        int nppcy = Mathf.RoundToInt(ppc.y);
        List<Vector2> tempg = LineOpen.Get(EnumLineType.lineopen_arc, sc, ec, "nx=" + nppcx + ",ny=" + nppcy)
            .GetPaths();
        tempg.Add(c3);
        tempg.Add(c0);
        return tempg;
    }
}
