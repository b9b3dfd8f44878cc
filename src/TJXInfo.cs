/*
 * Holds a room's CTJX record and the 2D paths computed for it from the owning RoomInfo. Init drops
 * the paths when the re-init flag is set, then loads the record and recomputes the paths through
 * GetLastPath. The setters change the record and call NotiInitTrue, and layer heights are taken
 * from the room.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class TJXInfo : JXInfoBase
{
    public CTJX data { get; private set; } = null;
    public List<List<Vector2>> tjxpath2 { get; private set; } = null;

    public TJXInfo(RoomInfo _parent)
    {
        parent = _parent;
        tjxpath2 = null;
    }

    protected override void ClearChildsInfo()
    {
        // Only the paths are dropped; InitData reassigns data on every flagged Init.
        tjxpath2 = null;
    }

    #region 预加载信息

    /// <summary>
    /// 按照step依次预加载信息（方便统一计算，方便后期处理）
    /// </summary>
    public void Init()
    {
        if (b_need_init)
        {
            ClearChildsInfo();
        }

        InitData();
        InitTJXPaths();

        OnInitFinish();
    }

    private void InitData()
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

        // data is the room's own tjx object, so the fix-up below writes the stored record.
        data = parent.data.tjx;

        //出现异常值时，调整为0
        if (data.type == -1)
        {
            data.type = 0;
            if (parent != null)
            {
                for (int i = 0; i < parent.room_wallplanes.Count; ++i)
                {
                    if (parent.room_wallplanes[i] != null)
                    {
                        parent.room_wallplanes[i].CtrlHaveTJX(false);
                    }
                }
            }
        }
    }

    private void InitTJXPaths()
    {
        if (!b_need_init)
        {
            return;
        }

        //获取楼层层数
        if (parent == null)
        {
            return;
        }
        if (parent.parent == null)
        {
            return;
        }
        if (tjxpath2 != null)
        {
            return;
        }
        int start = 0;
        // The guard above keeps the existing paths until ClearChildsInfo drops them; the call
        // passes 0 and 100 with the room as source.
        tjxpath2 = GetLastPath(start, start + 100, parent, false);
    }

    #endregion

    #region 获取变量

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

    #endregion

    #region 增删改方法

    public bool SetTJXType(long id)
    {
        // Returns false when there is no record or the type is unchanged; an actual change also
        // resets par_string to empty.
        if (data == null)
        {
            return false;
        }
        if (data.type == id)
        {
            return false;
        }
        data.type = id;
        data.par_string = "";
        NotiInitTrue();
        return true;
    }

    public bool SetTJXParString(string str)
    {
        // Returns false when there is no record or the string is unchanged, so setting an equal
        // value does not call NotiInitTrue.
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

    #endregion
}
