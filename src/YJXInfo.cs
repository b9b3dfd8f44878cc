/*
 * Holds the yjx profile of a room: on a re-init, Init reads the room's CYJX record and rebuilds
 * yjxpath2 through GetLastPath with the yjx flags, in a height band near the room's top.
 * SetYJXType and SetYJXParString change the record and flag a re-init so the path is computed
 * again.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class YJXInfo : JXInfoBase
{
    public CYJX data { get; private set; }

    /// <summary>
    /// 随着层高改变这个属性不可用
    /// </summary>
    public List<List<Vector2>> yjxpath2 { get; private set; }


    public YJXInfo(RoomInfo _parent)
    {
        parent = _parent;
        yjxpath2 = null;
    }

    protected override void ClearChildsInfo()
    {
        yjxpath2 = null;
    }

    public void Init()
    {
        if (b_need_init)
        {
            ClearChildsInfo();
        }
        InitData();
        InitYJXPaths();
        OnInitFinish();
    }

    void InitData()
    {
        if (!b_need_init)
        {
            return;
        }
        if (parent == null)
        {
            return;
        }
        if (parent.data == null)
        {
            return;
        }
        data = parent.data.yjx;
        // type -1 marks a record not yet set up: it becomes 0 and every room wall plane has its
        // yjx flag cleared; since the type is then 0, this runs only once per record.
        if (data.type == -1)
        {//初始化房间时单独会把墙体变化，避免再次进入下行代码
            data.type = 0;
            if(parent!=null)
            {
                for (int i = 0; i < parent.room_wallplanes.Count; i++)
                {
                    if(parent.room_wallplanes[i] != null)
                    {
                        parent.room_wallplanes[i].CtrlHaveYJX(false);
                    }
                }
            }
        }
    }

    void InitYJXPaths()
    {
        if (!b_need_init)
        {
            return;
        }
        if (parent == null)
        {
            return;
        }
        if (parent.parent == null)
        {
            return;
        }
        // A cached path stays until ClearChildsInfo sets it to null.
        if (yjxpath2 != null)
        {
            return;
        }
        int xiadiao = parent.GetXiaDiao();
        // The band runs from 80 below to 30 above the room top, which is the layer height minus
        // GetXiaDiao; with 2800 and 100 the band is 2620 to 2730.
        int store_height = this.GetLayerHeight() - xiadiao;
        yjxpath2 = GetLastPath(store_height - 80, store_height + 30, parent, true);
    }

    public override int GetLayerHeight()
    {
        if (parent == null)
        {
            return base.GetLayerHeight();
        }
        return parent.GetLayerHeight();
    }

    public override int GetLayerStartHigh()
    {
        if (parent == null)
        {
            return base.GetLayerStartHigh();
        }
        return parent.GetLayerStartHigh();
    }

    /// <summary>
    /// 设置药线类型，并且重置药线数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool SetYJXType(long id)
    {
        if (data == null)
        {
            return false;
        }
        // A new type resets par_string to empty; the same type returns false and changes nothing.
        if (data.type == id)
        {
            return false;
        }
        data.type = id;
        data.par_string = "";
        NotiInitTrue();
        return true;
    }

    public bool SetYJXParString(string str)
    {
        if (data == null)
        {
            return false;
        }
        if (data.par_string == str)
        {
            return false;
        }
        data.par_string = str;
        NotiInitTrue();
        return true;
    }
}
