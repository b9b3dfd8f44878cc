/*
 * Holds the runtime state of one prism-shaped element of a layer, built from a CStraightPrism
 * record. Init syncs the line infos with the record's lines, builds a closed outline from their
 * line objects with each line's winding, then creates or refreshes the top face at start_high +
 * high and the bottom face at start_high. The height, move, zoom and rotate edits change the
 * record and call NotiInitTrue so the next Init rebuilds, while the Ctrl* methods transform the
 * built faces and lines in place. Init needs lines to be non-null, as the subclass constructors
 * set it.
 */
using Data.House.Client;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StraightPrismInfo:HouseInfoBase
{
    /// <summary>
    /// 描述文件
    /// </summary>
    public CStraightPrism database { get; protected set; }
    /// <summary>
    /// 所属楼层
    /// </summary>
    public LayerInfo parent { get; protected set; }
    public StraightPrismPlaneUpDownInfo up { get; protected set; }
    public StraightPrismPlaneUpDownInfo down { get; protected set; }
    public List<StraightPrismLineInfo> lines { get; protected set; }

    public List<Vector2> pol { get;protected set; }
    /// <summary>
    /// 线，是否逆时针
    /// </summary>
    public Dictionary<LineOpen, bool> ls_wise { get; protected set; }

    /// <summary>
    /// 排序后的新线表示
    /// </summary>
    public List<LineOpen> ls_sort { get; protected set; }


    /// <summary>
    /// Order matters: stale line infos go first, new ones are added, Init1 runs on each before
    /// their line objects are read into the outline, and Init2 runs after SetWise has given each
    /// its direction; the faces come last because they take pol. With a re-init pending,
    /// ClearChildsInfo empties lines, so every line info is recreated.
    /// </summary>
    public void Init()
    {
        if (b_need_init)
        {
            ClearChildsInfo();
        }

        InitStraightPrismLineRemoveOldInfo();
        InitStraightPrismLineCreateNewInfo();
        InitStraightPrismLineInit1();
        InitPolygon();
        InitStraightPrismLineInit2();

        InitUpInfo();
        InitDownInfo();

        OnInitFinish();
    }

    void InitStraightPrismLineRemoveOldInfo()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            StraightPrismLineInfo item = lines[i];
            if (item != null)
            {
                // A line info is dropped when it needs its own re-init or its record is gone from
                // database.lines; clearing pol forces the outline to be rebuilt, and i-- keeps the
                // next item from being skipped after RemoveAt.
                if (item.b_need_init || !this.CheckContainsAtData(item.data))
                {
                    lines.RemoveAt(i);
                    i--;
                    pol = null;
                }
            }
        }
    }

    void InitStraightPrismLineCreateNewInfo()
    {
        if (database == null)
        {
            return;
        }
        if (database.lines == null)
        {
            return;
        }
        for (int i = 0; i < database.lines.Count; i++)
        {
            CStraightPrismLine item = database.lines[i];
            if (item != null)
            {
                // Records without a matching line info get a new one, and pol is cleared so the
                // outline picks it up.
                if (!this.CheckContainsAtInfo(item))
                {
                    var s_info = new StraightPrismLineInfo(item, this);
                    lines.Add(s_info);
                    pol = null;
                }
            }
        }
    }

    void InitStraightPrismLineInit1()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            StraightPrismLineInfo line = lines[i];
            if (line != null)
            {
                line.Init1();
            }
        }
    }

    void InitStraightPrismLineInit2()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            StraightPrismLineInfo line = lines[i];
            if (line != null)
            {
                line.Init2();
            }
        }
    }

    void InitPolygon()
    {
        // pol is cached until ClearChildsInfo runs or the line infos change.
        if (pol != null)
        {
            return;
        }
        if (lines == null)
        {
            return;
        }
        List<LineOpen> ls = new List<LineOpen>();
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] != null && lines[i].line != null)
            {
                LineOpen _line = lines[i].line;
                if (_line != null)
                {
                    ls.Add(_line);
                }
            }
        }
        Dictionary<LineOpen, bool> openwise = new Dictionary<LineOpen, bool>();
        List<LineOpen> lswise = new List<LineOpen>();
        // ToPolygon orders the line objects into one outline and fills a wise flag per line and
        // the sorted line order, kept in ls_wise and ls_sort.
        pol = GeometryHelper.ToPolygon(ls, ref openwise, ref lswise);
        ls_wise = openwise;
        ls_sort = lswise;

        //设置线路的方向
        for (int i = 0; i < lines.Count; i++)
        {
            // Lines missing from the wise map keep their earlier direction setting.
            if (lines[i] != null && lines[i].line != null && ls_wise.ContainsKey(lines[i].line))
            {
                bool wise = ls_wise[lines[i].line];
                lines[i].SetWise(wise);
            }
        }
    }

    void InitUpInfo()
    {
        // The top face is rebuilt only when missing or bound to a plane record other than
        // database.up, otherwise it is re-inited; for start_high 0 and high 2400 a new top sits at
        // y 2400 facing up.
        if (up == null || up.data != this.database.up)
        {
            up = new StraightPrismPlaneUpDownInfo(database.up, this, PlaneType.straightprism_top
                , pol, database.start_high + database.high
                , Vector3.up
                , new Dictionary<object, List<Hole>>());
            up.Init();
        }
        else
        {
            up.Init();
        }
    }

    void InitDownInfo()
    {
        // The bottom follows the same rule with database.down, placed at y = start_high and facing
        // down.
        if (down == null || down.data != this.database.down)
        {
            down = new StraightPrismPlaneUpDownInfo(database.down, this, PlaneType.straightprism_down
                , pol, database.start_high
                , Vector3.down
                , new Dictionary<object, List<Hole>>());
            down.Init();
        }
        else
        {
            down.Init();
        }
    }


    protected override void ClearChildsInfo()
    {
        // Drops faces, line infos and outline so the next Init rebuilds all of them.
        base.ClearChildsInfo();
        up = null;
        down = null;
        lines.Clear();
        pol = null;
    }

    /// <summary>
    /// 检查包含情况
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool CheckContainsAtData(CStraightPrismLine item)
    {
        // True only when the record's line list holds item; a null item, record or list gives
        // false.
        if (item == null)
        {
            return false;
        }
        if (database == null)
        {
            return false;
        }
        if (database.lines == null)
        {
            return false;
        }
        return database.lines.Contains(item);
    }


    public bool CheckContainsAtInfo(CStraightPrismLine item)
    {
        // Matches a line info by its data; null item or lines give false.
        if (item == null)
        {
            return false;
        }
        if(lines == null)
        {
            return false;
        }
        for(int i = 0; i < lines.Count; i++)
        {
            if(lines[i] != null && lines[i].data == item)
            {
                return true;
            }
        }
        return false;
    }

    public override int GetLayerStartHigh()
    {
        // Uses the layer's start height, falling back to the base value without a layer.
        if (parent == null)
        {
            return base.GetLayerStartHigh();
        }
        return parent.GetLayerStartHigh();
    }


    /// <summary>
    /// 开始高度
    /// </summary>
    /// <returns></returns>
    public int GetStraightPrismStartHeight()
    {
        if (database == null)
        {
            return 0;
        }
        return database.start_high;
    }
    /// <summary>
    /// 高度
    /// </summary>
    /// <returns></returns>
    public int GetStraightPrismHeight()
    {
        if (database == null)
        {
            return 0;
        }
        return database.high;
    }

    /// <summary>
    /// 单纯将数据移动，不涉及其他数量改变
    /// </summary>
    /// <param name="dpos"></param>
    public virtual void MoveDataOnly(Vector3 dpos)
    {
        if (database == null)
        {
            return;
        }
        // Offsets are rounded because the record moves by whole units; a dpos of (10.6, 0, -3.4)
        // moves it by (11, 0, -3).
        int dx = Mathf.RoundToInt(dpos.x);
        int dy = Mathf.RoundToInt(dpos.y);
        int dz = Mathf.RoundToInt(dpos.z);
        database.Move(dx, dy, dz);
        NotiInitTrue();
    }

    /// <summary>
    /// Does nothing here; the layer-owned subclasses hand themselves to their layer.
    /// </summary>
    public virtual void Delete()
    {

    }

    public void ChangeStraightPrismHeight(int h)
    {
        if (database == null)
        {
            return;
        }
        // Only the record changes; faces and outline follow on the next Init.
        database.high = h;
        NotiInitTrue();
    }

    public void ChangeStraightPrismStartHeight(int h)
    {
        if (database == null)
        {
            return;
        }
        database.start_high = h;
        NotiInitTrue();
    }


    public void MovePoint(Vector2 target, Vector2 v_mm)
    {
        if (lines == null)
        {
            return;
        }
        // Each line whose live start or end matches target within tolerance 1 gets that end moved
        // in the record, rounded, and on the line object. Start is tested first, so a line with
        // both ends at target moves only its start. No re-init is flagged here.
        int x = Mathf.RoundToInt(v_mm.x);
        int y = Mathf.RoundToInt(v_mm.y);
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] != null)
            {
                LineOpen line = lines[i].line;
                if (line != null && lines[i].data != null && lines[i].data.line != null)
                {
                    if (GeometryHelper.CheckEqual(line.start, target, 1))
                    {
                        lines[i].data.line.start.x = x;
                        lines[i].data.line.start.y = y;
                        line.SetStart(v_mm);
                    }
                    else if (GeometryHelper.CheckEqual(line.end, target, 1))
                    {
                        lines[i].data.line.end.x = x;
                        lines[i].data.line.end.y = y;
                        line.SetEnd(v_mm);
                    }
                }
            }
        }
    }

    public void ZoomPolygon(float blx, float bly, Vector2 anchor, Vector2 dirx, Vector2 diry)
    {
        if (database == null)
        {
            return;
        }
        // The record does the scaling with the given factors, anchor and axes; the next Init
        // rebuilds from it.
        database.ZoomPolygon(blx, bly, anchor, dirx, diry);
        NotiInitTrue();
    }

    public virtual void SetRotateData(float a, Vector2 c, List<Vector2> room_pol)
    {
        if (database == null)
        {
            return;
        }
        // The 2D centre's y is passed as the record's z, both rounded to whole units.
        int x = Mathf.RoundToInt(c.x);
        int z = Mathf.RoundToInt(c.y);
        database.SetRotateData(a, x, z);
        NotiInitTrue();
    }

    public void CtrlRotateHouse(Vector2 c, int angle)
    {
        // Turns the built faces and line infos directly instead of the record, then flags a
        // re-init.
        if (up != null)
        {
            up.Rotate(c, angle);
        }
        if (down != null)
        {
            down.Rotate(c, angle);
        }
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] != null)
                {
                    lines[i].CtrlRotateHouse(c, angle);
                }
            }
        }
        NotiInitTrue();
    }


    public void CtrlMirrorXHouse(int c)
    {
        // Mirrors faces and lines about c the same way the rotation handles them.
        if (up != null)
        {
            up.MirrorX(c);
        }
        if (down != null)
        {
            down.MirrorX(c);
        }
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] != null)
                {
                    lines[i].CtrlMirrorXHouse(c);
                }
            }
        }
        NotiInitTrue();
    }

    public void CtrlMirrorYHouse(int c)
    {
        if (up != null)
        {
            up.MirrorY(c);
        }
        if (down != null)
        {
            down.MirrorY(c);
        }
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] != null)
                {
                    lines[i].CtrlMirrorYHouse(c);
                }
            }
        }
        NotiInitTrue();
    }

}
