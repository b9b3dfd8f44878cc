/*
 * Manages a straight prism, a class also registered for the yandao and zhuzi command types: a
 * closed outline built from line managers, with side meshes and a cap at the bottom and top
 * heights. Init rebuilds only when the data key changes. It syncs the line managers with the data,
 * joins their lines into a polygon with winding info, builds the line meshes, then builds the top
 * and bottom caps from that polygon. Rotate and mirror calls go to the caps and to each line, and
 * rotation also updates the stored angle. GetBaoJiaInfo totals per-material areas from the lines.
 * Two subclasses change only deletion.
 */
using System.Collections.Generic;
using UnityEngine;

[GameDataField(CommandType.s_straightprism)]
[GameDataField(CommandType.s_yandao)]
[GameDataField(CommandType.s_zhuzi)]
public class NewStraightPrismMng : NewDataMng, IMngInit
{
    protected List<Vector2> pol;    // 多边形
    /// <summary>
    /// Filled by ToPolygon; CheckIsWise looks lines up here.
    /// </summary>
    protected Dictionary<LineOpen, bool> ls_wise;    // 线路闭合顺时针(true：顺时针，false：逆时针)
    protected List<LineOpen> ls_sort;    // 线路序列(顺时针)
    protected NewPlaneMeshKitUpDown up = null;
    protected NewPlaneMeshKitUpDown down = null;
    protected List<NewStraightPrismLineMng> lines;

    /// <summary>
    /// Reset to Vector3.up on every rebuild.
    /// </summary>
    protected Vector3 belong_forward { get; set; }    // 归属的墙的正面

    public void Init()
    {
        string k = ToKey();
        // The key is a snapshot of the data; an unchanged key skips the whole rebuild, and a
        // changed one is stored before rebuilding.
        if (k == key) return;
        key = k;
        belong_forward = Vector3.up;
        // The order matters: the polygon needs the lines, and the caps need the polygon.
        InitLines();
        InitPolygon();
        InitLineMesh();
        InitUp();
        InitDown();
    }
    /// <summary>
    /// 初始化线段
    /// </summary>
    private void InitLines()
    {
        Data.House.Client.CStraightPrism data = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (data == null) return;
        // Syncs the manager list with data.lines; entries may be null and are skipped below.
        InitCreateDeleteDataMngByData(this, ref lines, ref data.lines);
        // 初始化线段
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null) continue;
            lines[i].InitLine();
        }
        // 设置线段 prev_L、next_L
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null) continue;
            lines[i].InitPath3();
        }
    }
    private void InitPolygon()
    {
        if (lines == null) return;
        // Only non-null lines go to ToPolygon, which also fills ls_wise and ls_sort; both are
        // recreated so that entries from an earlier build do not survive.
        List<LineOpen> ls_temp = new List<LineOpen>();
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null) continue;
            LineOpen l = lines[i].GetLine();
            if (l != null) ls_temp.Add(l);
        }
        ls_wise = new Dictionary<LineOpen, bool>();
        ls_sort = new List<LineOpen>();
        pol = GeometryHelper.ToPolygon(ls_temp, ref ls_wise, ref ls_sort);
    }
    private void InitLineMesh()
    {
        if (lines == null) return;
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null) continue;
            lines[i].InitLineMesh();
        }
    }
    private void InitUp()
    {
        NewHouseOneLayerMng hol = this.FindMngByParents<NewHouseOneLayerMng>();
        Data.House.Client.CStraightPrism cd = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (hol == null || cd == null) return;
        int low = hol.GetLayerStartHeight();         // 当前层的偏移高度
        int p_h = GetStraightPrismStartHigh();  // 线的高度
        int l_h = GetStraightPrismHigh();
        InitCreateDeleteDataMngByData(this, ref up, cd.up);
        if (up != null)
        {
            up.SetPlaneType(PlaneType.straightprism_top);
            // Top cap height: layer 3000, start 0 and prism height 2800 give 5800, facing up.
            up.SetDataBase(pol, low + p_h + l_h, Vector3.up, null);
            up.Init();
        }
    }
    private void InitDown()
    {
        NewHouseOneLayerMng hol = this.FindMngByParents<NewHouseOneLayerMng>();
        Data.House.Client.CStraightPrism cd = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (hol == null || cd == null) return;
        int low = hol.GetLayerStartHeight();           // 当前层的偏移高度
        int p_h = GetStraightPrismStartHigh();   // 线的高度
        InitCreateDeleteDataMngByData(this, ref down, cd.down);
        if (down != null)
        {
            down.SetPlaneType(PlaneType.straightprism_down);
            // The bottom cap sits at the start height and faces down.
            down.SetDataBase(pol, low + p_h, Vector3.down, null);
            down.Init();
        }
    }





    /// <summary>
    /// 检查线段是否为顺时针
    /// </summary>
    /// <returns></returns>
    public bool CheckIsWise(NewStraightPrismLineMng target)
    {
        if (target == null || target.GetLine() == null) return false;
        if (ls_wise == null) return false;
        // Lines that were not in the last polygon build count as not clockwise.
        return ls_wise.ContainsKey(target.GetLine()) && ls_wise[target.GetLine()];
    }
    /// <summary>
    /// 获取正面方向
    /// </summary>
    /// <returns></returns>
    public Vector3 GetBelongForward()
    {
        return belong_forward;
    }
    public int GetStraightPrismStartHigh()
    {
        Data.House.Client.CStraightPrism cd = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (cd == null) return 0;
        return cd.GetStraightPrismStartHigh();
    }
    public int GetStraightPrismHigh()
    {
        Data.House.Client.CStraightPrism cd = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (cd == null) return 0;
        return cd.GetStraightPrismHigh();
    }
    public float GetAngle()
    {
        Data.House.Client.CStraightPrism cd = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (cd == null) return 0f;
        return cd.GetAngle();
    }
    public List<Vector2> GetPolygon()
    {
        return pol;
    }
    public List<NewStraightPrismLineMng> GetLinesMng()
    {
        return lines;
    }
    public NewPlaneMeshKitUpDown GetMngUp()
    {
        return up;
    }
    public NewPlaneMeshKitUpDown GetMngDown()
    {
        return down;
    }
    // 旋转，以指定位置为中心
    public void CtrlRotate(Vector2 c, int angle)
    {
        Data.House.Client.CStraightPrism cd = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (cd == null) return;
        // Relative rotation: the angle is added to the stored one and passed through TakeAngle.
        cd.f_angle += angle;
        cd.f_angle = GeometryHelper.TakeAngle(cd.f_angle);
        if (up != null) up.Rotate(c, angle);
        if (down != null) down.Rotate(c, angle);
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null) continue;
                lines[i].CtrlRotate(c, angle);
            }
        }
    }
    // 旋转，以指定位置为中心，
    public void SetRotate(Vector2 c, int angle)
    {
        Data.House.Client.CStraightPrism cd = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (cd == null) return;
        // Absolute rotation is turned into a delta: stored 30 and target 90 give a 60-degree turn
        // for the caps and lines.
        int d_angle = Mathf.RoundToInt(angle - cd.f_angle);
        cd.f_angle = cd.f_angle + d_angle;
        cd.f_angle = GeometryHelper.TakeAngle(cd.f_angle);
        if (up != null) up.Rotate(c, d_angle);
        if (down != null) down.Rotate(c, d_angle);
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null) continue;
                lines[i].CtrlRotate(c, d_angle);
            }
        }
    }
    // 旋转，以中心旋转
    public void CtrlRotate(int angle)
    {
        if (pol == null) return;
        // Turns about the polygon centre; with no polygon nothing happens.
        Vector2 c = GeometryHelper.GetCenter(pol);
        CtrlRotate(c, angle);
    }
    // 旋转，以中心旋转
    public void SetRotate(int angle)
    {
        if (pol == null) return;
        Vector2 c = GeometryHelper.GetCenter(pol);
        SetRotate(c, angle);
    }
    // 镜像x
    public void CtrlMirrorX(int c)
    {
        if (up != null) up.MirrorX(c);
        if (down != null) down.MirrorX(c);
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null) continue;
                lines[i].CtrlMirrorX(c);
            }
        }
    }
    // 镜像x
    public void CtrlMirrorX()
    {
        if (pol == null) return;
        Vector2 c = GeometryHelper.GetCenter(pol);
        // The centre x is rounded to the integer axis that the parts expect.
        CtrlMirrorX(Mathf.RoundToInt(c.x));
    }
    // 镜像y
    public void CtrlMirrorY(int c)
    {
        if (up != null) up.MirrorY(c);
        if (down != null) down.MirrorY(c);
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null) continue;
                lines[i].CtrlMirrorY(c);
            }
        }
    }
    // 镜像y
    public void CtrlMirrorY()
    {
        if (pol == null) return;
        Vector2 c = GeometryHelper.GetCenter(pol);
        CtrlMirrorY(Mathf.RoundToInt(c.y));
    }
    /// <summary>
    /// 设置旋转角度，以指定位置为中心
    /// </summary>
    /// <param name="a"></param>
    public void SetRotateData(float a, Vector2 c, List<Vector2> room_pol)
    {
        Data.House.Client.CStraightPrism cd = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (cd == null) return;
        // The centre is rounded to whole units before it goes to the data.
        int cx = Mathf.RoundToInt(c.x);
        int cz = Mathf.RoundToInt(c.y);
        cd.SetRotateData(a, cx, cz);
    }
    /// <summary>
    /// 设置偏移
    /// </summary>
    /// <param name="dpos"></param>
    public void MoveDataOnly(Vector3 dpos)
    {
        Data.House.Client.CStraightPrism cd = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (cd == null) return;
        // The offset is rounded per axis, e.g. (10.4, 0, -3.6) becomes (10, 0, -4); only the
        // record changes here.
        int d_x = Mathf.RoundToInt(dpos.x);
        int d_y = Mathf.RoundToInt(dpos.y);
        int d_z = Mathf.RoundToInt(dpos.z);
        cd.Move(d_x, d_y, d_z);
    }
    /// <summary>
    /// 删除
    /// </summary>
    /// <returns></returns>
    public virtual bool Delete()
    {
        // The base type always reports false; the subclasses below override it.
        return false;
    }
    /// <summary>
    /// 设置紧贴多边形的边界4条的距离
    /// </summary>
    /// <param name="blx"></param>
    /// <param name="bly"></param>
    public void ZoomPolygon(float blx, float bly, Vector2 anchor, Vector2 dirx, Vector2 diry)
    {
        Data.House.Client.CStraightPrism cd = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (cd == null) return;
        cd.ZoomPolygon(blx, bly, anchor, dirx, diry);
    }
    /// <summary>
    /// 删除直棱柱
    /// </summary>
    public bool CtrlDelete()
    {
        NewHouseOneLayerMng hol = this.GetBelong<NewHouseOneLayerMng>();
        if (hol == null) return false;
        Data.House.Client.CStraightPrism cdsm = this.GetDataRef<Data.House.Client.CStraightPrism>();
        if (cdsm == null) return false;
        // Deletion goes through the owning layer manager, which receives the prism record.
        return hol.CtrlDelete(cdsm);
    }

    //报价
    public OfferQuote.Systematic.Item GetBaoJiaInfo(List<NewPlaneMeshKit> jilus)
    {
        OfferQuote.Systematic.Item item = new OfferQuote.Systematic.Item();
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null) continue;
                OfferQuote.Systematic.Item item1 = lines[i].GetBaoJiaInfo(jilus);
                if (item1 != null)
                {
                    // Areas from each line are summed per material key; two lines with 1.5 and 2.0
                    // for the same material give 3.5.
                    foreach (var kv in item1.All_SurfaceAreaDic)
                    {
                        var matNo = kv.Key;
                        var area = kv.Value;
                        if (item.All_SurfaceAreaDic.ContainsKey(matNo))
                        {
                            item.All_SurfaceAreaDic[matNo] += area;
                        }
                        else
                        {
                            item.All_SurfaceAreaDic.Add(matNo, area);
                        }
                    }
                    foreach (var kv in item1.All_ModellingAreaDic)
                    {
                        var matNo = kv.Key;
                        var area = kv.Value;
                        if (item.All_ModellingAreaDic.ContainsKey(matNo))
                        {
                            item.All_ModellingAreaDic[matNo] += area;
                        }
                        else
                        {
                            item.All_ModellingAreaDic.Add(matNo, area);
                        }
                    }
                }
            }
        }
        return item;
    }
}
[GameDataField(CommandType.s_yandao)]
public class NewYanDaoMng : NewStraightPrismMng
{
    /// <summary>
    /// 删除
    /// </summary>
    /// <returns></returns>
    public override bool Delete()
    {
        // Removes the record as CYanDao from the owning layer's data.
        Data.House.Client.COneLayerHouse ohd = this.GetBelong<NewHouseOneLayerMng>().GetDataRef<Data.House.Client.COneLayerHouse>();
        if (ohd == null) return false;
        return ohd.Delete(this.GetDataRef<Data.House.Client.CYanDao>());
    }
}

[GameDataField(CommandType.s_zhuzi)]
public class NewZhuziMng : NewStraightPrismMng
{
    /// <summary>
    /// 删除
    /// </summary>
    /// <returns></returns>
    public override bool Delete()
    {
        // Removes the record as CZhuZi from the owning layer's data.
        Data.House.Client.COneLayerHouse ohd = this.GetBelong<NewHouseOneLayerMng>().GetDataRef<Data.House.Client.COneLayerHouse>();
        if (ohd == null) return false;
        return ohd.Delete(this.GetDataRef<Data.House.Client.CZhuZi>());
    }
}
