/*
 * Wraps plate-line data objects in Unity components that forward queries and edits to them.
 * SpellPlateLineMng holds the base info and the owning plate manager, and the open and close
 * subclasses add a typed view of that same info. SpellPlateLineCutOpenMng also owns a lazily
 * created SpellPlateLineCutOpenGTMng: its profile and light setters write to info.data, while the
 * matching getters read from that component. Most methods return null, false, 0 or an empty string
 * when their info or component is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpellPlateLineOpenMng : SpellPlateLineMng
{
    public SpellPlateLineOpenInfo infoopen
    {
        get;
        protected set;
    }

    /// <summary>
    /// Each forwarding method below does nothing, or returns null, until a subclass's SetData has
    /// set infoopen.
    /// </summary>
    public LineOpen GetLineOpen()
    {
        if (infoopen == null) return null;
        return infoopen.GetLineOpen();
    }

    public List<Vector2> GetPaths()
    {
        if (infoopen == null) return null;
        return infoopen.GetPaths();
    }


    public void ChangeLineType(Data.Common.EnumLineType t)
    {
        if (infoopen == null) return;
        infoopen.ChangeLineType(t);
    }

    public void ChangeArcLineNode(Vector2 node)
    {
        if (infoopen == null) return;
        infoopen.ChangeArcLineNode(node);
    }
    
    public void ChangeSinLineNode(Vector2 node)
    {
        if (infoopen == null) return;
        infoopen.ChangeSinLineNode(node);
    }

    public void ChangeBezierLineNode1(Vector2 node)
    {
        if (infoopen == null) return;
        infoopen.ChangeBezierLineNode1(node);
    }

    public void ChangeBezierLineNode2(Vector2 node)
    {
        if (infoopen == null) return;
        infoopen.ChangeBezierLineNode2(node);
    }

}
public class SpellPlateLineCloseMng : SpellPlateLineMng
{
    public SpellPlateLineCloseInfo infoclose
    {
        get;
        protected set;
    }
}
public class SpellPlateLineMng : SpellPlateComBase
{
    public SpellPlateLineInfo infobase
    {
        get;
        protected set;
    }

    public SpellPlateMng belong
    {
        get;
        protected set;
    }

    public void SetData(SpellPlateLineInfo info, SpellPlateMng belong)
    {
        infobase = info;
        this.belong = belong;

    }

    /// <summary>
    /// Zeroes the local rotation and position so the line sits at its parent's origin, then runs
    /// the callback synchronously.
    /// </summary>
    public virtual void Init(Action callback = null)
    {
        this.transform.localEulerAngles = Vector3.zero;
        this.transform.localPosition = Vector3.zero;

        if (callback != null) callback();
    }
}

public class SpellPlateLineCutOpenMng : SpellPlateLineOpenMng
{
    public SpellPlateLineCutOpenInfo info
    {
        get;
        protected set;
    }

    public SpellPlateLineCutOpenGTMng gt
    {
        get;
        protected set;
    }

    /// <summary>
    /// Stores one info object under infobase, infoopen and info, so the base-class wrappers and
    /// this class read the same object. This must run before InitGT, which needs info.data.
    /// </summary>
    public void SetData(SpellPlateLineCutOpenInfo info, SpellPlateMng belong)
    {
        base.infobase = info;
        base.infoopen = info;
        
        this.info = info;
        this.belong = belong;

        this.SetBelong(this.belong);
    }

    public override void Init(Action callback = null)
    {
        base.Init(callback);
    }

    /// <summary>
    /// When info or its data is missing, the callback still fires, so callers waiting on it go on.
    /// The GT component is created once and reused, with fresh data applied before each Init.
    /// </summary>
    public void InitGT(Action callback = null)
    {
        if(info == null || info.data == null)
        {
            if (callback != null) callback();
            return;
        }
        if(gt == null)
        {
            gt = CreateGameObject().AddComponent<SpellPlateLineCutOpenGTMng>();
        }
        gt.SetData(info.data.gt, this);
        gt.Init(callback);
    }
    
    /// <summary>
    /// 获取切割线ID
    /// </summary>
    public int GetLineID()
    {
        // Returns 0 without info, so GetUseLineArea then matches areas that list ID 0.
        if (info == null) return 0;
        return info.GetLineID();
    }

    /// <summary>
    /// Collects the owning plate's cut areas whose used-line IDs include this line's ID. With areas
    /// using {1,2} and {3} and this ID being 2, only the first area is returned. The result is null
    /// only without an owner and is empty when nothing matches.
    /// </summary>
    public List<SpellPlateAreaOpenMng> GetUseLineArea()
    {
        if (belong == null) return null;
        List<SpellPlateAreaOpenMng> result = new List<SpellPlateAreaOpenMng>();
        int id = GetLineID();
        for (int i = 0; i < belong.as_open_cut.Count; i++)
        {
            if (belong.as_open_cut[i] == null) continue;
            List<int> use_cut = belong.as_open_cut[i].GetUseLinesID();
            if (use_cut == null) continue;
            if (use_cut.Contains(id)) result.Add(belong.as_open_cut[i]);
        }
        return result;
    }

    /// <summary>
    /// Without a GT component the type is EdgeBarProfileType.none and the parameter string is
    /// empty.
    /// </summary>
    public EdgeBarProfileType GetGTType()
    {
        if (gt == null) return EdgeBarProfileType.none;
        return gt.GetEdgeBarProfileType();
    }

    public string GetGTString()
    {
        if (gt == null) return "";
        return gt.GetEdgeBarProfileParString();
    }
    
    public ModelClass.LightZALREREN GetCustomLight()
    {
        if (gt == null) return null;
        return gt.GetCustomLight();
    }

    /// <summary>
    /// 开料线是否在平面的外围
    /// </summary>
    public bool CheckIsAtRootOut()
    {
        if (info == null) return false;
        return info.CheckIsAtRootOut();
    }

    /// <summary>
    /// 起始点是否在平台的外围
    /// </summary>
    public bool CheckStartIsAtRootOut()
    {
        if (info == null) return false;
        return info.CheckStartIsAtRootOut();
    }
    /// <summary>
    /// 终点是否在平台的外围
    /// </summary>
    public bool CheckEndIsAtRootOut()
    {
        if (info == null) return false;
        return info.CheckEndIsAtRootOut();
    }

    /// <summary>
    /// 当前边带是否设置了特殊的光源
    /// </summary>
    public bool CheckHaveCustomLight()
    {
        if (gt == null) return false;
        return gt.CheckHaveCustomLight();
    }

    public bool SetGTTextureID(long tid)
    {
        if (gt == null) return false;
        return gt.SetTextureID(tid);
    }

    /// <summary>
    /// Tries every non-null element, with no early exit, and returns true if at least one accepted
    /// the ID. An empty or all-null list gives false.
    /// </summary>
    public static bool SetGTTextureID<T>(List<T> target, long tid) where T : SpellPlateLineCutOpenMng
    {
        if (target == null) return false;

        bool b = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null) continue;
            if (target[i].SetGTTextureID(tid)) b = true;
        }
        return b;
    }

    public bool SetGTMaterialName(string mat_name)
    {
        if (gt == null) return false;
        return gt.SetMaterialName(mat_name);
    }

    /// <summary>
    /// Same pattern as the texture overload: every non-null element is tried, and true means at
    /// least one succeeded.
    /// </summary>
    public static bool SetGTMaterialName<T>(List<T> target, string mat_name) where T : SpellPlateLineCutOpenMng
    {
        if (target == null) return false;

        bool b = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null) continue;
            if (target[i].SetGTMaterialName(mat_name)) b = true;
        }
        return b;
    }


    /// <summary>
    /// These setters write to info.data rather than to gt, whereas the getters above read from gt.
    /// Each returns false when info or its data is missing.
    /// </summary>
    public bool SetGTCustomLightColor(Color c)
    {
        if (info == null) return false;
        if (info.data == null) return false;

        return info.data.SetGTCustomLightColor(c);
    }

    public bool SetCustomLightIntensity(int i)
    {
        if (info == null) return false;
        if (info.data == null) return false;

        return info.data.SetGTCustomLightIntensity(i);
    }
    public bool SetGTCustomLightRange(int i)
    {
        if (info == null) return false;
        if (info.data == null) return false;

        return info.data.SetGTCustomLightRange(i);
    }

    public bool SetGTCloseLight()
    {
        if (info == null) return false;
        if (info.data == null) return false;

        return info.data.SetGTCloseLight();
    }

    public bool SetGTOpenLight()
    {
        if (info == null) return false;
        if (info.data == null) return false;

        return info.data.SetGTOpenLight();
    }

    public bool SetGTProfileType(EdgeBarProfileType t)
    {
        if (info == null) return false;
        if (info.data == null) return false;

        return info.data.SetGTProfileType(t);
    }

    public bool SetGTProfileParString(string s)
    {
        if (info == null) return false;
        if (info.data == null) return false;

        return info.data.SetGTProfileParString(s);
    }

    public bool SetGTProfileWidth(int v)
    {
        if (info == null) return false;
        if (info.data == null) return false;

        return info.data.SetGTProfileWidth(v);
    }

    public bool SetGTProfileHight(int v)
    {
        if (info == null) return false;
        if (info.data == null) return false;

        return info.data.SetGTProfileHight(v);
    }

    /// <summary>
    /// Does nothing unless both this line and m have base info, then calls TongKuan on this line's
    /// info with m's info.
    /// </summary>
    public void TongKuan(SpellPlateLineCutOpenMng m)
    {
        if (m == null || m.infobase == null) return;
        if (infobase == null) return;
        this.infobase.TongKuan(m.infobase);
    }
}

public class SpellPlateLineCutCloseMng : SpellPlateLineCloseMng
{
    public SpellPlateLineCutCloseInfo info
    {
        get;
        protected set;
    }


    /// <summary>
    /// Stores one info object as infobase, infoclose and info, matching the open variant's layout.
    /// </summary>
    public void SetData(SpellPlateLineCutCloseInfo info, SpellPlateMng belong)
    {
        base.infobase = info;
        base.infoclose = info;

        this.info = info;
        this.belong = belong;
    }
}
