/*
 * Manages a straight prism made of top and bottom plane kits plus one manager per side line, all
 * driven by a StraightPrismInfo. Init rebuilds the top and bottom only when their info object
 * changed. It then syncs the line managers with infobase.lines in three passes: drop stale ones,
 * create missing ones, init all. Height, start-height, zoom, rotate and move edits are forwarded
 * to the info, and only SetRotateData also flags an update. YanDaoMng and ZhuziMng are the
 * concrete subclasses: their SetData fills both the typed info and infobase, and their Delete
 * removes the data and then the owner's entry.
 */
using System.Collections.Generic;
using UnityEngine;
using OfferQuote.Systematic;


public class StraightPrismMng:HouseComBase
{
    /// <summary>
    /// 数据
    /// </summary>
    public StraightPrismInfo infobase { get; protected set; }

    /// <summary>
    /// 所属制图
    /// </summary>
    public HouseOneLayerMng belong_ { get; protected set; }
    /// <summary>
    /// 顶部
    /// </summary>
    public PlaneMeshKitUpDownStraightPrism up { get; private set; }
    /// <summary>
    /// 底部
    /// </summary>
    public PlaneMeshKitUpDownStraightPrism down { get; private set; }
    /// <summary>
    /// 边
    /// </summary>
    public List<StraightPrismLineMng> lines { get; protected set; }


    /// <summary>
    /// 初始化对象
    /// </summary>
    public override void Init()
    {
        if (b_update_mng)
        {
            ClearChildMng();
        }

        InitUp();
        InitDown();
        InitLines();

        OnUpdateFinish();
    }
    /// <summary>
    /// Does nothing without infobase, leaving any existing top in place. It rebuilds when up_info
    /// differs and otherwise just re-inits.
    /// </summary>
    private void InitUp()
    {
        if (infobase == null)
        {
            return;
        }
        if(up==null||up.info!= infobase.up)
        {
            DestroyUp();
            up = CreateGameObject().AddComponent<PlaneMeshKitUpDownStraightPrism>();
            up.SetData(infobase.up,this);
            up.Init();
        }
        else
        {
            up.Init();
        }
    }
    private void InitDown()
    {
        if (infobase == null)
        {
            return;
        }
        if (down == null || down.info != infobase.down)
        {
            DestroyDown();
            down = CreateGameObject().AddComponent<PlaneMeshKitUpDownStraightPrism>();
            down.SetData(infobase.down, this);
            down.Init();
        }
        else
        {
            down.Init();
        }
    }
    private void InitLines()
    {
        // Stale managers are removed before new ones are added, and Init runs in a final pass, so
        // each manager in the list is initialized once per Init.
        InitLinesMngsRemoveOld();
        InitLinesMngsCreateNew();
        InitLinesMngsInit();
    }
    /// <summary>
    /// Removes managers whose info is no longer in infobase.lines, including null entries. The i--
    /// after RemoveAt keeps the next element from being skipped.
    /// </summary>
    private void InitLinesMngsRemoveOld()
    {
        if (lines == null)
        {
            lines = new List<StraightPrismLineMng>();
        }
        for (int i = 0; i < lines.Count; i++)
        {
            StraightPrismLineMng _temp = lines[i];
            if (!CheckContainsAtInfo(_temp))
            {
                if (_temp != null)
                {
                    _temp.Destroy();
                }
                lines.RemoveAt(i);
                i--;
            }
        }

    }
    /// <summary>
    /// Expects infobase and infobase.lines to be set. Null entries are removed from the data list
    /// itself. New managers are only created here; InitLinesMngsInit runs their Init.
    /// </summary>
    private void InitLinesMngsCreateNew()
    {
        for (int i = 0; i < infobase.lines.Count; i++)
        {
            StraightPrismLineInfo _temp = infobase.lines[i];
            if (_temp == null)
            {
                infobase.lines.RemoveAt(i);
                i--;
            }
            else 
            {
                if (!CheckContainsAtMng(_temp))
                {
                    // 创建
                    var _m = CreateMng(_temp);
                    lines.Add(_m);
                }
            }
        }
    }
    /// <summary>
    /// Returns null for a null item; the manager gets its data but is not yet initialized.
    /// </summary>
    private StraightPrismLineMng CreateMng(StraightPrismLineInfo item)
    {
        if (item == null)
        {
            return null;
        }
        var _m = CreateGameObject().AddComponent<StraightPrismLineMng>();
        _m.SetData(item, this);
        return _m;
    }
    private void InitLinesMngsInit()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            StraightPrismLineMng _temp = lines[i];
            if (_temp == null)
            {
                continue;
            }
            _temp.Init();
        }
    }

    /// <summary>
    /// Linear search by info identity, so syncing costs about lines × infos comparisons. A null
    /// info never matches.
    /// </summary>
    public bool CheckContainsAtMng(StraightPrismLineInfo winfo)
    {
        if (winfo == null)
        {
            return false;
        }
        for (int i = 0; i < lines.Count; i++)
        {
            StraightPrismLineMng item = lines[i];
            if (item == null)
            {
                continue;
            }
            if (item.info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns false if anything along the chain is null, which makes InitLinesMngsRemoveOld drop
    /// that manager.
    /// </summary>
    public bool CheckContainsAtInfo(StraightPrismLineMng arg2)
    {
        if (infobase == null)
        {
            return false;
        }
        if (arg2 == null)
        {
            return false;
        }
        if (arg2.info == null)
        {
            return false;
        }
        if (infobase.lines == null)
        {
            return false;
        }
        return infobase.lines.Contains(arg2.info);
    }


    /// <summary>
    /// 清空管理对象
    /// </summary>
    protected override void ClearChildMng()
    {
        // Sets lines to null after destroying them; InitLinesMngsRemoveOld creates a fresh list on
        // the next Init.
        base.ClearChildMng();
        DestroyObjs();
        up = null;
        down = null;
        lines = null;
    }
    private void DestroyObjs()
    {
        DestroyUp();
        DestroyDown();
        DestroyLines();
    }
    private void DestroyUp()
    {
        if (up == null)
        {
            return;
        }
        up.Destroy();
        up = null;
    }
    private void DestroyDown()
    {
        if (down == null)
        {
            return;
        }
        down.Destroy();
        down = null;
    }
    /// <summary>
    /// Destroys each manager but keeps the same list object, now empty.
    /// </summary>
    private void DestroyLines()
    {
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] != null)
                {
                    lines[i].Destroy();
                }
            }
            lines.Clear();
        }
    }
    /// <summary>
    /// Returns 0 when there is no data; GetStraightPrismHeight below does the same.
    /// </summary>
    public int GetStraightPrismStartHeight()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetStraightPrismStartHeight();
    }
    public int GetStraightPrismHeight()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetStraightPrismHeight();
    }


    /// <summary>
    /// Changes only the data; no update is flagged here.
    /// </summary>
    public virtual void MoveDataOnly(Vector3 dpos)
    {
        if (infobase == null)
        {
            return;
        }

        infobase.MoveDataOnly(dpos);
    }

    /// <summary>
    /// Does nothing here; YanDaoMng and ZhuziMng override it to remove their data and owner entry.
    /// </summary>
    public virtual void Delete()
    {
    }

    /// <summary>
    /// 更改直棱柱体的高度
    /// </summary>
    public void ChangeStraightPrismHeight(int h)
    {
        // Forwards to the data without flagging an update, unlike SetRotateData.
        if (infobase==null)
        {
            return;
        }
        infobase.ChangeStraightPrismHeight(h);
    }
    /// <summary>
    /// 更改直棱柱体起始高度
    /// </summary>
    public void ChangeStraightPrismStartHeight(int h)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.ChangeStraightPrismStartHeight(h);
    }
    /// <summary>
    /// Passes the arguments to the data unchanged; does nothing without infobase.
    /// </summary>
    public void ZoomPolygon(float blx, float bly, Vector2 anchor, Vector2 dirx, Vector2 diry)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.ZoomPolygon(blx, bly, anchor, dirx, diry);
    }

    public void SetRotateData(float a, Vector2 c, List<Vector2> room_pol)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.SetRotateData(a, c, room_pol);
        // Flags this manager for update once the rotated data is stored.
        NotiUpdateTrue();
    }

    /// <summary>
    /// Sums each line's per-type totals into one Item. For example, {5: 2.0} and {5: 1.5, 7: 3.0}
    /// give {5: 3.5, 7: 3.0}. Null lines and null results are skipped, and with no lines the result
    /// is an empty Item.
    /// </summary>
    public Item GetBaoJiaInfo(List<PlaneMeshKit> jilus)
    {
        Item _result = new Item();
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                var _l = lines[i];
                if (_l == null)
                {
                    continue;
                }
                var getl = _l.GetBaoJiaInfo(jilus);
                if (getl != null)
                {
                    foreach (var item in getl.All_SurfaceAreaDic)
                    {
                        long _type = item.Key;
                        float _value = item.Value;
                        if (_result.All_SurfaceAreaDic.ContainsKey(_type))
                        {
                            _result.All_SurfaceAreaDic[_type] += _value;
                        }
                        else 
                        {
                            _result.All_SurfaceAreaDic.Add(_type, _value);
                        }
                    }

                    foreach (var item in getl.All_ModellingAreaDic)
                    {
                        long _type = item.Key;
                        float _value = item.Value;
                        if (_result.All_ModellingAreaDic.ContainsKey(_type))
                        {
                            _result.All_ModellingAreaDic[_type] += _value;
                        }
                        else
                        {
                            _result.All_ModellingAreaDic.Add(_type, _value);
                        }
                    }
                }
            }
        }
        return _result;
    }
}
public class YanDaoMng : StraightPrismMng
{
    /// <summary>
    /// 数据
    /// </summary>
    public YanDaoInfo info { get; private set; }

    /// <summary>
    /// Stores the info both as its typed field and as infobase, and starts an empty lines list for
    /// Init to fill.
    /// </summary>
    public void SetData(YanDaoInfo _info, HouseOneLayerMng _belong)
    {
        this.info = _info;
        this.infobase = _info;
        SetBelong(_belong);
        this.belong_ = _belong;


        lines = new List<StraightPrismLineMng>();
    }

    public override void MoveDataOnly(Vector3 dpos)
    {
        base.MoveDataOnly(dpos);
    }

    /// <summary>
    /// Does nothing without info. Otherwise it deletes the data first, then asks the owning layer
    /// manager to remove this manager.
    /// </summary>
    public override void Delete()
    {
        if (info == null)
        {
            return;
        }
        info.Delete();

        if (belong_ != null)
        {
            belong_.Delete(this);
        }
    }
}
/// <summary>
/// Mirrors YanDaoMng but holds a ZhuziInfo.
/// </summary>
public class ZhuziMng : StraightPrismMng
{
    /// <summary>
    /// 数据
    /// </summary>
    public ZhuziInfo info { get; private set; }

    public void SetData(ZhuziInfo _info, HouseOneLayerMng _belong)
    {
        this.info = _info;
        this.infobase = _info;
        SetBelong(_belong);
        this.belong_ = _belong;


        lines = new List<StraightPrismLineMng>();
    }

    public override void MoveDataOnly(Vector3 dpos)
    {
        base.MoveDataOnly(dpos);
    }

    public override void Delete()
    {
        if (info == null)
        {
            return;
        }
        info.Delete();

        if (belong_ != null)
        {
            belong_.Delete(this);
        }
    }
}
