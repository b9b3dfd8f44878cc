/*
 * Manages one door or window placed on a wall, holding its outline polygon, its 3D space box, a
 * triangulated footprint and the managers for its down, left and right planes. The base Init does
 * nothing; a subclass calls the protected steps in order, building the polygon first because the
 * space box, triangles and every plane read it. The getters pass through to the CDoorWindow data,
 * the owning wall or the parent layer, and give 0, zero or null when those are absent. The rest
 * collects plane meshes, cuts the hole in the owning wall, and applies rotate, mirror, delete and
 * model edits.
 */
using Data.House.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NewDoorWindowMng : NewDWPCBaseMng, IMngInit
{
    /// <summary>
    /// 开启类型 (CDoorWindow.forward_type)：1 顺时针打开；2 逆时针打开；3 顺时针折叠；4 逆时针折叠
    /// </summary>
    public const int f_forward_shunshizhen_fan = 1;
    /// <summary>
    /// These values are the ones the mirror step swaps in pairs: 1 with 2 and 3 with 4.
    /// </summary>
    public const int f_forward_nishizhen_fan = 2;
    public const int f_forward_shunshizhen_zhedie = 3;
    public const int f_forward_nishizhen_zhedie = 4;
    /// <summary>
    /// Box built by InitWallSpaceInfo; subclasses may enlarge it afterwards.
    /// </summary>
    protected ModelClass.SpaceInfo spaceInfo;
    protected HelperClass.DWPolygon dw_polygon;
    /// <summary>
    /// 空间内，存储点信息
    /// </summary>
    public List<Vector2> points_mm;
    /// <summary>
    /// Triangle indices into points_mm, filled together with it by InitRoomTriangle.
    /// </summary>
    public List<int> triangles;

    public virtual void Init()
    {
        
    }
    protected void InitDWPolygon()
    {
        dw_polygon = new HelperClass.DWPolygon(this);
    }
    protected void InitMeshPlaneInfo()
    {
    }
    protected void InitWallSpaceInfo()
    {
        // Needs InitDWPolygon to have run; otherwise no box is built.
        if (dw_polygon == null) { return; }
        CDoorWindow def = GetDataRef<CDoorWindow>();
        if (def == null)
        {
            return;
        }

        List<Vector2> points0 = dw_polygon.FindDownPolygon();
        // An empty or null footprint collapses the box to zero in x and z, keeping only the height
        // range.
        bool bPoints0 = points0 != null && points0.Count > 0;
        float minx = bPoints0 ? points0.Min(v => v.x) : 0;
        float maxx = bPoints0 ? points0.Max(v => v.x) : 0;
        float minz = bPoints0 ? points0.Min(v => v.y) : 0;
        float maxz = bPoints0 ? points0.Max(v => v.y) : 0;
        // Heights here are the opening's own start and height, without the layer start height.
        int y0 = GetDWStartHeight();
        int y1 = y0 + GetDWHeight();
        // Both corners are divided by 1000, e.g. x 0..900, z -120..120, start 900, height 2100
        // give lb (0, 0.9, -0.12) and rt (0.9, 3.0, 0.12).
        Vector3 lb = new Vector3(minx, y0, minz)/1000;
        Vector3 rt = new Vector3(maxx, y1, maxz)/1000;
        spaceInfo = new ModelClass.SpaceInfo(lb, rt);
    }
    protected void InitSDWMeshsDown()
    {
        var def = FindCreateCDWMesh(DoorWindowRoundPlaneType.down);
        NewMngBase.InitCreateDeleteDataMngByData(this, ref down, def);
        if (down != null) { down.Init(); }

        // The footprint triangles are recomputed every time the down plane is initialized.
        InitRoomTriangle();
    }
    protected void InitSDWMeshsLeft()
    {
        var def = FindCreateCDWMesh(DoorWindowRoundPlaneType.left);
        NewMngBase.InitCreateDeleteDataMngByData(this, ref left, def);
        if (left != null) { left.Init(); }
    }
    protected void InitSDWMeshsRight()
    {
        var def = FindCreateCDWMesh(DoorWindowRoundPlaneType.right);
        NewMngBase.InitCreateDeleteDataMngByData(this, ref right, def);
        if (right != null) { right.Init(); }
    }
    private void InitRoomTriangle()
    {
        if (dw_polygon == null) { return; }

        List<Vector2> points0 = dw_polygon.FindDownPolygon();
        // Fewer than three points cannot be triangulated, and a failed triangulation also returns
        // early; both leave points_mm and triangles as they were.
        if (points0 == null || points0.Count < 3)
        {
            return;
        }
        // The footprint is triangulated with an empty hole list, so the whole polygon is filled.
        TriangleInfo triangleInfo = P2tHelper.GetTriangles(points0, new List<List<Vector2>>());
        if (triangleInfo == null) { return; }
        this.points_mm = triangleInfo.points;
        this.triangles = triangleInfo.triangles;
    }

    private NewDWPlaneUpDownMng down;
    private NewDWPlaneStraightMng left;
    private NewDWPlaneStraightMng right;
    public NewDWPlaneUpDownMng GetDownMng() { return down; }
    public NewDWPlaneStraightMng GetLeftMng() { return left; }
    public NewDWPlaneStraightMng GetRightMng() { return right; }
    /// <summary>
    /// The base returns null, so every model edit and model check below does nothing unless a
    /// subclass supplies a model.
    /// </summary>
    public virtual ModelGroupCtl GetModel() { return null; }

    public bool GetIsOpen()
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return false; }

        return data.GetIsOpen();
    }
    public int GetDWStartHeight()
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return 0; }

        return data.GetStartHight();
    }
    public int GetDWHeight()
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return 0; }

        return data.GetHight();
    }
    public int GetDWLength()
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return 0; }

        return data.GetLength();
    }
    public int GetDWDis()
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return 0; }

        return data.GetDis();
    }
    public int GetBelongWallThicknessUp()
    {
        NewWallMng mng = GetBelong<NewWallMng>();
        if (mng == null) { return 0; }

        return mng.GetWallThicknessUp();
    }
    public int GetBelongWallThicknessDown()
    {
        NewWallMng mng = GetBelong<NewWallMng>();
        if (mng == null) { return 0; }

        return mng.GetWallThicknessDown();
    }
    public int GetWallThicknessUpDown()
    {
        NewWallMng mng = GetBelong<NewWallMng>();
        if (mng == null) { return 0; }

        return mng.GetWallThicknessUpDown();
    }
    public CCenterLine GetBelongDataRef()
    {
        NewWallMng mng = GetBelong<NewWallMng>();
        if (mng == null) { return null; }

        return mng.GetDataRef<CCenterLine>();
    }
    public Vector2 GetBelongWallLineStart()
    {
        NewWallMng mng = GetBelong<NewWallMng>();
        if (mng == null) { return Vector2.zero; }

        return mng.GetWallLineStart();
    }
    public Vector2 GetBelongWallLineEnd()
    {
        NewWallMng mng = GetBelong<NewWallMng>();
        if (mng == null) { return Vector2.zero; }

        return mng.GetWallLineEnd();
    }
    public HelperClass.DWPolygon GetDWPolygon()
    {
        return dw_polygon;
    }
    public int GetLayerStartHeight()
    {
        // The layer is found by searching parent managers, while wall values come from the
        // directly owning wall manager.
        NewHouseOneLayerMng houseLayer = FindMngByParents<NewHouseOneLayerMng>();
        if (houseLayer == null) { return 0; }

        return houseLayer.GetLayerStartHeight();
    }
    public int GetLayerHeight()
    {
        NewHouseOneLayerMng houseLayer = FindMngByParents<NewHouseOneLayerMng>();
        if (houseLayer == null) { return 0; }

        return houseLayer.GetLayerHeight();
    }
    public bool SetIsOpen(bool b)
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return false; }

        return data.SetIsOpen(b);
    }
    public void SetDoorLock(Vector2Int _pos)
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return; }
        var model = GetModel();
        if (model == null) { return; }

        FCLComm.SetDoorLock(model, _pos);
        // The component data, with the child parts, is written back after every model change so
        // the saved state follows the model.
        data.coms = ModelConvertJson.ConvertComponent(model, true);
    }
    public void SetMenMeiQianH(int h)
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return; }
        var model = GetModel();
        if (model == null) { return; }

        FCLComm.SetDoorCover(model, h, ModelClass.DirectionWorld.Front);
        data.coms = ModelConvertJson.ConvertComponent(model, true);
    }
    public void SetMenMeiHouH(int h)
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return; }
        var model = GetModel();
        if (model == null) { return; }

        FCLComm.SetDoorCover(model, h, ModelClass.DirectionWorld.Back);
        data.coms = ModelConvertJson.ConvertComponent(model, true);
    }
    /// <summary>
    /// Fetches the mesh data for one side from the door or window data, which may create it; null
    /// only when the data itself is missing.
    /// </summary>
    protected CDWMesh FindCreateCDWMesh(DoorWindowRoundPlaneType type)
    {
        CDoorWindow def = GetDataRef<CDoorWindow>();
        if (def == null) { return null; }

        return def.FindCreateCDWMesh(type);
    }
    /// <summary>
    /// Sorts the plane mesh roots into three lists: the down plane goes to mkss for a door or ctss
    /// otherwise, and the left and right planes go to dws. A plane is added only when its kit
    /// exists, has no cut list, has a root, and is not already in the list.
    /// </summary>
    public virtual void GetDoorWindowCustomMesh(ref List<NewCustomMesh> mkss, ref List<NewCustomMesh> ctss, ref List<NewCustomMesh> dws)
    {
        // 门窗体
        // 加入门窗
        if (down != null && down.GetKit() != null)
        {
            if (down.GetKit().GetZdyCut() == null ||
                    down.GetKit().GetZdyCut().Count == 0)
            {
                if (down.GetKit().GetZdyRoot() != null)
                {
                    if (CheckIsDoor())
                    {
                        if (!mkss.Contains(down.GetKit().GetZdyRoot()))
                        {
                            mkss.Add(down.GetKit().GetZdyRoot());
                        }
                    }
                    else
                    {
                        if (!ctss.Contains(down.GetKit().GetZdyRoot()))
                        {
                            ctss.Add(down.GetKit().GetZdyRoot());
                        }
                    }
                }
            }
        }
        // 加入墙侧
        if (left != null && left.GetKit() != null)
        {
            if (left.GetKit().GetZdyCut() == null ||
                    left.GetKit().GetZdyCut().Count == 0)
            {
                if (left.GetKit().GetZdyRoot() != null && !dws.Contains(left.GetKit().GetZdyRoot()))
                {
                    dws.Add(left.GetKit().GetZdyRoot());
                }
            }
        }
        if (right != null && right.GetKit() != null)
        {
            if (right.GetKit().GetZdyCut() == null ||
                    right.GetKit().GetZdyCut().Count == 0)
            {
                if (right.GetKit().GetZdyRoot() != null && !dws.Contains(right.GetKit().GetZdyRoot()))
                {
                    dws.Add(right.GetKit().GetZdyRoot());
                }
            }
        }
    }
    public override List<Vector2> FindHole(NewWallPlaneMng target)
    {
        // Returns null whenever no hole applies: no target, no layer, the target on a different
        // wall, no polygon, or a zero-width span.
        if (target == null) { return null; }

        var houseLayerMng = FindMngByParents<NewHouseOneLayerMng>();
        if (houseLayerMng == null) { return null; }

        // 判断，这个墙，和孔洞是否在同一面墙
        var otherWall = target.GetBelong<NewWallMng>();
        if (otherWall == null) { return null; }
        var selfWall = GetBelong<NewWallMng>();
        if (selfWall == null) { return null; }
        if (otherWall != selfWall)
        {
            return null;
        }
        // The vertical range runs from the sill height to sill plus opening height, relative to
        // the layer.
        float h = GetDWHeight();
        float h0 = GetDWStartHeight();
        float x0 = 0;
        float x1 = 0;
        if (dw_polygon == null) { return null; }

        /*
         * 墙目前存在一个厚度的问题
         * 多的情况是判定时，处理的是墙的中心线为准，
         * 而存储的门窗类型，数据已经改变，不包含墙厚
         * 所以存在不匹配现象
         * 
         * 采用门窗的 polygon 进行判定，
         * 可以适应任意类型的门窗，灵活性更好
         */
        dw_polygon.FindHoleStartEndX(target, ref x0, ref x1);
        // Equal x values mean the polygon gives no span on this wall plane, so no hole is cut.
        if (x0 == x1) { return null; }

        // The outline comes from the virtual ToRectHole, so a subclass such as the arched one can
        // shape the top edge.
        var v0 = this.ToRectHole(x0, x1, h0, h0 + h);
        return v0;
    }

    public bool CheckIsDoor()
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return false; }
        return data.CheckIsDoor();
    }
    public bool CheckIsWindown()
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return false; }
        return data.CheckIsWindow();
    }
    public void CheckCanSetDoorLock(ref bool canSetDoor, ref Vector2Int pos)
    {
        var model = GetModel();
        // Without a model the ref outputs keep whatever values the caller passed in.
        if (model == null) { return; }

        FCLComm.CanSetDoorLock(model, ref canSetDoor, ref pos);
    }
    public void CheckCanSetMenMei(ref bool canSetmenmei, ref int q_h, ref int h_h)
    {
        // With no model, canSetmenmei and both heights are left unchanged.
        var model = GetModel();
        if (model == null) { return; }

        Vector2Int qh_hh = Vector2Int.zero;
        canSetmenmei = FCLComm.IsHaveDoorHeader(model, ref qh_hh);
        // The header check returns both heights in one vector: x goes to q_h and y to h_h.
        q_h = qh_hh.x;
        h_h = qh_hh.y;
    }

    public virtual void CtrlRotateHouse(Vector2 c, int angle)
    {
        // Only the down plane is rotated here.
        if (down != null)
        {
            down.CtrlRotateHouse(c, angle);
        }
    }
    private void CtrlMirrorHouseChangeForward(int alllen)
    {
        CDoorWindow data = GetDataRef<CDoorWindow>();
        if (data == null) { return; }

        // The offset is measured from the other end after mirroring, e.g. alllen 5000 and dis 1200
        // give 3800; a dis above alllen would go negative and is clamped to 0.
        data.dis = alllen - data.dis;
        if (data.dis < 0)
        {
            data.dis = 0;
        }
        else if (data.dis > alllen)
        {
            data.dis = alllen;
        }

        // Mirroring swaps the direction within each pair, 1 with 2 and 3 with 4; any other
        // forward_type is left unchanged.
        if (data.forward_type == 1)
        {
            data.forward_type = 2;
        }
        else if (data.forward_type == 2)
        {
            data.forward_type = 1;
        }
        else if (data.forward_type == 3)
        {
            data.forward_type = 4;
        }
        else if (data.forward_type == 4)
        {
            data.forward_type = 3;
        }
    }
    public virtual void CtrlMirrorXHouse(int c, int alllen)
    {
        // The data offset and direction are flipped before the down plane is mirrored.
        CtrlMirrorHouseChangeForward(alllen);
        
        if (down != null)
        {
            down.CtrlMirrorXHouse(c);
        }
    }
    public virtual void CtrlMirrorYHouse(int c, int alllen)
    {
        // Uses the same offset and direction flip as the X mirror; only the axis passed to the
        // down plane differs.
        CtrlMirrorHouseChangeForward(alllen);

        if (down != null)
        {
            down.CtrlMirrorYHouse(c);
        }
    }

    /// <summary>
    /// 删除自己
    /// </summary>
    public bool CtrlDelete()
    {
        // The owning wall performs the deletion using this opening's data; false when either is
        // missing, otherwise the wall's result.
        NewWallMng wall = GetBelong<NewWallMng>();
        if (wall == null) { return false; }
        CDoorWindow def = GetDataRef<CDoorWindow>();
        if (def == null) { return false; }

        return wall.CtrlDelete(def);
    }

    /// <summary>
    /// The base does nothing and never invokes the callback; subclasses supply model, texture,
    /// material and UV changes.
    /// </summary>
    public virtual void ChangeDoorWindowModel(long componentID, Action<bool> action)
    {
    }
    public virtual void ChangeDoorWindowTexture(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {
    }
    public virtual void ChangeDoorWindowMaterial(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {
    }
    public virtual void ChangeDoorWindowUVRotate(ModelAttrModifier fier, Action<bool> action)
    {
    }
    public virtual void ChangeDoorWindowUVZoom(ModelAttrModifier fier, Action<bool> action)
    {
    }
}
