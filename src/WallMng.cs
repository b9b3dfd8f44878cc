/*
 * Builds and keeps in step a wall's child managers with the WallInfo it was given: six side plane
 * managers, a top and a bottom plane manager, and two lists of door/window and WindowPCMng
 * managers. SetData must run first, storing the info, the owning layer and empty lists. Init then
 * reuses each child whose info is still the same object and recreates it when the object differs,
 * unless b_update_mng is set, in which case ClearChildMng tears every child down first so all are
 * rebuilt. The two lists are reconciled against info.dws and info.pcs: managers whose info is gone
 * are destroyed, missing ones are created, then all are initialised.
 */
using System.Collections.Generic;

public class WallMng : HouseComBase
{
    public WallInfo info { get; private set; }
    public WallPlaneMng leftdown{ get; private set; }
    public WallPlaneMng down { get; private set; }
    public WallPlaneMng rightdown { get; private set; }
    public WallPlaneMng rightup{ get; private set; }
    public WallPlaneMng up { get; private set; }
    public WallPlaneMng leftup { get; private set; }
    public WallTopPlaneMng _topplane { get; private set; }
    public WallDownPlaneMng _downplane { get; private set; }


    public List<DoorWindowMng> dws
    {
        get;private set;
    }

    public List<WindowPCMng> pcs { get; private set; }


    /// <summary>
    /// Must run before Init, because the Init helpers read info and both lists. Calling it again
    /// replaces the lists with empty ones, so managers they held are no longer tracked by this
    /// wall.
    /// </summary>
    public  void SetData(WallInfo _info,HouseOneLayerMng _belong)
    {
        info = _info;
        SetBelong(_belong);

        dws = new List<DoorWindowMng>();
        pcs = new List<WindowPCMng>();
    }


    protected override void ClearChildMng()
    {
        base.ClearChildMng();

        DestroyObjs();
    }

    /// <summary>
    /// Compares each manager's info with winfo by reference; null entries in dws are skipped and a
    /// null winfo gives false. The create step uses it so the same info never gets a second
    /// manager.
    /// </summary>
    public bool CheckContainsAtMng(DoorWindowInfo winfo)
    {
        if(winfo == null)
        {
            return false;
        }

        for(int i=0;i<dws.Count;i++)
        {
            DoorWindowMng dw = dws[i];
            if(dw== null)
            {
                continue;
            }
            if(dw.info == winfo)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Same check as the DoorWindowInfo overload, run over the pcs list.
    /// </summary>
    public bool CheckContainsAtMng(WindowPCInfo winfo)
    {
        if (winfo == null)
        {
            return false;
        }

        for (int i = 0; i < pcs.Count; i++)
        {
            WindowPCMng dw = pcs[i];
            if (dw == null)
            {
                continue;
            }
            if (dw.info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Works in the opposite direction from CheckContainsAtMng: true only when this wall's info,
    /// the manager and the manager's info are all non-null and info.dws holds that info, as decided
    /// by List.Contains. The remove step uses it to find managers whose data has left the wall.
    /// </summary>
    public bool CheckContainsAtInfo(DoorWindowMng arg2)
    {
        if(info==null)
        {
            return false;
        }
        if(arg2 == null)
        {
            return false;
        }
        if(arg2.info==null)
        {
            return false;
        }
        if(info.dws==null)
        {
            return false;
        }

        return info.dws.Contains(arg2.info);
    }

    /// <summary>
    /// WindowPCMng counterpart of the check above, looking in info.pcs.
    /// </summary>
    public bool CheckContainsAtInfo(WindowPCMng arg2)
    {
        if (info == null)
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
        if (info.pcs == null)
        {
            return false;
        }

        return info.pcs.Contains(arg2.info);
    }

    public override void Init()
    {
        // With b_update_mng set, every child is destroyed here, so each step below finds its field
        // null or its list empty and creates everything anew.
        if (b_update_mng)
        {
            ClearChildMng();
        }
        

         InitWallPlaneMngs();
         InitWallMngTop();
         InitWallMngBottom();
         InitDoorWindowMngs();
         InitWindowPCMngs();

        // Runs only after the side planes, top, bottom and both opening lists have been
        // initialised.
        OnUpdateFinish();
    }

    private void InitWallPlaneMngs()
    {
        InitWallMngUp();
        InitWallMngDown();
        InitWallMngLeft();
        InitWallMngRight();
    }

    /// <summary>
    /// A new plane manager is built only when none exists or its info is not the same object as
    /// info.upinfo; the old one is destroyed first so its GameObject does not remain. Otherwise the
    /// existing manager is re-initialised in place. The down, left and right methods follow this
    /// pattern.
    /// </summary>
    private void InitWallMngUp()
    {
        if (up == null || up.info != info.upinfo)
        {
            DestroyWallsUp();

            up = CreateGameObject().AddComponent<WallPlaneMng>();
            up.SetData(info.upinfo,this);
            up.Init();
        }
        else
        {
            up.Init();
        }
    }

    private void InitWallMngDown()
    {
        if (down == null || down.info != info.downinfo)
        {
            DestroyWallsDown();


            down = CreateGameObject().AddComponent<WallPlaneMng>();
            down.SetData(info.downinfo, this);
            down.Init();
        }
        else
        {
            down.Init();

        }
    }

    /// <summary>
    /// The two left planes are handled separately, so one can be rebuilt while the other is reused.
    /// </summary>
    private void InitWallMngLeft()
    {
        if (leftup == null || leftup.info != info.leftupinfo)
        {
            DestroyWallsLeftUp();

            leftup = CreateGameObject().AddComponent<WallPlaneMng>();
            leftup.SetData(info.leftupinfo, this);
            leftup.Init();
        }
        else
        {
            leftup.Init();
        }

        if (leftdown == null || leftdown.info != info.leftdowninfo)
        {
            DestroyWallsLeftDown();

            leftdown = CreateGameObject().AddComponent<WallPlaneMng>();
            leftdown.SetData(info.leftdowninfo, this);
            leftdown.Init();
        }
        else
        {
            leftdown.Init();
        }



    }

    /// <summary>
    /// As on the left side, each right plane is checked against its own info.
    /// </summary>
    private void InitWallMngRight()
    {
        if (rightup == null || rightup.info != info.rightupinfo)
        {
            DestroyWallsRightUp();

            rightup = CreateGameObject().AddComponent<WallPlaneMng>();
            rightup.SetData(info.rightupinfo, this);
            rightup.Init();
        }
        else
        {
            rightup.Init();
        }

        if (rightdown == null || rightdown.info != info.rightdowninfo)
        {
            DestroyWallsRightDown();

            rightdown = CreateGameObject().AddComponent<WallPlaneMng>();
            rightdown.SetData(info.rightdowninfo, this);
            rightdown.Init();
        }
        else
        {
            rightdown.Init();
        }

    }




    /// <summary>
    /// The top plane reads its info from this wall during its own Init, so it is created once and
    /// only re-initialised on later calls; a changed top info is handled inside it.
    /// </summary>
    private void InitWallMngTop()
    {
        if (info == null) return;

        if (_topplane==null)
        {
            _topplane = CreateGameObject().AddComponent<WallTopPlaneMng>();
            _topplane.SetData(this);
            _topplane.Init();

        }
        else
        {
            _topplane.Init();
        }
    }

    /// <summary>
    /// Same create-once pattern as the top plane.
    /// </summary>
    private void InitWallMngBottom()
    {
        if (info == null) return;

        if (_downplane == null)
        {
            _downplane = CreateGameObject().AddComponent<WallDownPlaneMng>();
            _downplane.SetData(this);
            _downplane.Init();

        }
        else
        {
            _downplane.Init();
        }

    }

    /// <summary>
    /// Order matters: stale managers are removed first so the create step's CheckContainsAtMng sees
    /// only survivors, and Init runs last so both kept and newly created managers are initialised
    /// once per pass.
    /// </summary>
    private void InitDoorWindowMngs()
    {
        if(dws == null)
        {
            dws = new List<DoorWindowMng>();
        }

        InitDoorWindowMngsRemoveOld();
        InitDoorWindowMngsCreateNew();
        InitDoorWindowMngsInit();

    }

    private void InitDoorWindowMngsRemoveOld()
    {
        for (int i = 0; i < dws.Count; i++)
        {
            DoorWindowMng dw = dws[i];

            // Null entries also fail this check, so they are removed from the list as well.
            if (!CheckContainsAtInfo(dw))
            {
                if (dw != null)
                {
                    dw.Destroy();
                }

                // After RemoveAt the next item shifts into index i, so i is stepped back to avoid
                // skipping it. Example: with three managers where index 1 is stale, removing it
                // moves the old index 2 to 1, and i-- makes the loop visit 1 again.
                dws.RemoveAt(i);
                i--;
            }
        }
    }

    private void InitDoorWindowMngsCreateNew()
    {
        // Expects info and info.dws to be non-null.
        for (int i = 0; i < info.dws.Count; i++)
        {
            DoorWindowInfo dw = info.dws[i];
            if (dw != null)
            {
                if (!CheckContainsAtMng(dw))
                {
                    // Only DoorWindowDefualtInfo and DoorWindowGongXingInfo get a manager; an info
                    // of any other type gets none.
                    if (dw is DoorWindowDefualtInfo)
                    {
                        DoorWindowDefualtMng ddw = CreateGameObject().AddComponent<DoorWindowDefualtMng>();
                        ddw.SetData(dw as DoorWindowDefualtInfo, this);
                        dws.Add(ddw);
                    }
                    else if(dw is DoorWindowGongXingInfo)
                    {
                        DoorWindowGongXingMng gwdw = CreateGameObject().AddComponent<DoorWindowGongXingMng>();
                        gwdw.SetData(dw as DoorWindowGongXingInfo, this);
                        dws.Add(gwdw);
                    }
                }
            }
            else
            {
                // Null entries are removed from the wall's own info list, so this step changes the
                // data and not only the managers; i-- keeps the following entry from being
                // skipped.
                info.dws.RemoveAt(i);
                i--;
            }
        }
    }

    private void InitDoorWindowMngsInit()
    {
        for (int i = 0; i < dws.Count; i++)
        {
            DoorWindowMng dw = dws[i];
            if(dw == null)
            {
                continue;
            }
            dw.Init();
        }
    }


    /// <summary>
    /// Same remove, create, init sequence as the door/window list, applied to info.pcs with a
    /// single manager type.
    /// </summary>
    private void InitWindowPCMngs()
    {
        if (pcs == null)
        {
            pcs = new List<WindowPCMng>();
        }

        InitWindowPCMngsRemoveOld();
        InitWindowPCMngsCreateNew();
        InitWindowPCMngsInit();
    }

    private void InitWindowPCMngsRemoveOld()
    {
        for (int i = 0; i < pcs.Count; i++)
        {
            WindowPCMng dw = pcs[i];

            if (!CheckContainsAtInfo(dw))
            {
                if (dw != null)
                {
                    dw.Destroy();
                }

                pcs.RemoveAt(i);
                i--;
            }
        }
    }

    private void InitWindowPCMngsCreateNew()
    {
        for (int i = 0; i < info.pcs.Count; i++)
        {
            WindowPCInfo dw = info.pcs[i];
            if (dw != null)
            {
                if (!CheckContainsAtMng(dw))
                {
                    WindowPCMng ddw = CreateGameObject().AddComponent<WindowPCMng>();
                    ddw.SetData(dw ,this);
                    pcs.Add(ddw);
                }
            }
            else
            {
                info.pcs.RemoveAt(i);
                i--;
            }
        }
    }

    private void InitWindowPCMngsInit()
    {
        for (int i = 0; i < pcs.Count; i++)
        {
            WindowPCMng dw = pcs[i];
            if (dw == null)
            {
                continue;
            }
            dw.Init();
        }
    }

    protected override void OnDestroyDo()
    {
        // Destroying the wall destroys its side, top and bottom planes and every opening manager,
        // and empties both lists.
        DestroyObjs();
    }

    /// <summary>
    /// 获取墙体的厚度毫米
    /// </summary>
    /// <returns></returns>
    public int GetWallThickness()
    {
        // Gives 0 when no info is set; otherwise the value comes from WallInfo.
        if(info == null)
        {
            return 0;
        }
        return info.GetWallThickness();
    }

    public override object GetDataPrt()
    {
        if (info == null)
        {
            return null;
        }
        // Null before SetData; otherwise the data object held by the info.
        return info.data; 
    }

    /// <summary>
    /// 获取层级起始高度
    /// </summary>
    /// <returns>mm</returns>
    public override int GetLayerStartHigh()
    {
        // Adds nothing to the base implementation.
        return base.GetLayerStartHigh();
    }

    /// <summary>
    /// 获取层级高度（主体高度，不包括顶梁或垫高地台部分，且仅指代当前层，但不一定为层高）
    /// </summary>
    /// <returns>mm</returns>
    public override int GetLayerHigh()
    {
        return base.GetLayerHigh();
    }

    /// <summary>
    /// 尝试寻找某条线是否在墙壁包含
    /// </summary>
    /// <param name="l"></param>
    public WallPlaneMng FindWallPlaneMngByLine(LineOpen l)
    {
        // Compares l with == against each side info's line_close in the order down, leftdown,
        // leftup, rightdown, rightup, up, and returns the manager for the first match. That
        // manager can still be null if Init has not yet built it.
        if(info == null)
        {
            return null;
        }

        if(info.downinfo!=null)
        {
            if(info.downinfo.line_close == l)
            {
                return down;
            }
        }

        if (info.leftdowninfo != null)
        {
            if (info.leftdowninfo.line_close == l)
            {
                return leftdown;
            }
        }

        if (info.leftupinfo != null)
        {
            if (info.leftupinfo.line_close == l)
            {
                return leftup;
            }
        }

        if (info.rightdowninfo != null)
        {
            if (info.rightdowninfo.line_close == l)
            {
                return rightdown;
            }
        }

        if (info.rightupinfo != null)
        {
            if (info.rightupinfo.line_close == l)
            {
                return rightup;
            }
        }

        if (info.upinfo != null)
        {
            if (info.upinfo.line_close == l)
            {
                return up;
            }
        }

        return null;
    }



    /// <summary>
    /// Used both for a rebuild through ClearChildMng and on destruction. Each helper nulls its
    /// field so the next Init creates a fresh child.
    /// </summary>
    private void DestroyObjs()
    {
        DestroyWalls();
        DestroyTop();
        DestroyDown();

        DestroyDoorWindows();

        DestroyWindowPCs();
    }

    private void DestroyWalls()
    {
        DestroyWallsDown();

        DestroyWallsLeftDown();
        DestroyWallsLeftUp();

        DestroyWallsRightDown();
        DestroyWallsRightUp();

        DestroyWallsUp();
    }

    private void DestroyWallsDown()
    {
        if (down != null)
        {
            down.Destroy();
            down = null;
        }
    }

    private void DestroyWallsLeftDown()
    {
        if (leftdown != null)
        {
            leftdown.Destroy();
            leftdown = null;
        }
    }

    private void DestroyWallsLeftUp()
    {
        if (leftup != null)
        {
            leftup.Destroy();
            leftup = null;
        }
    }

    private void DestroyWallsRightDown()
    {
        if (rightdown != null)
        {
            rightdown.Destroy();
            rightdown = null;
        }
    }

    private void DestroyWallsRightUp()
    {
        if (rightup != null)
        {
            rightup.Destroy();
            rightup = null;
        }
    }

    private void DestroyWallsUp()
    {
        if (up != null)
        {
            up.Destroy();
            up = null;
        }
    }

    private void DestroyTop()
    {
        if (_topplane != null)
        {
            _topplane.Destroy();
        }

        _topplane = null;
    }

    private void DestroyDown()
    {
        if (_downplane != null)
        {
            _downplane.Destroy();
        }

        _downplane = null;
    }

    private void DestroyDoorWindows()
    {
        // Destroys each non-null manager, then clears the list; the list object itself is kept so
        // a later Init can refill it.
        for (int i = 0; i < dws.Count; i++)
        {
            if (dws[i] != null)
            {
                dws[i].Destroy();
            }
        }
        dws.Clear();
    }

    private void DestroyWindowPCs()
    {
        for (int i = 0; i < pcs.Count; i++)
        {
            if (pcs[i] != null)
            {
                pcs[i].Destroy();
            }
        }
        pcs.Clear();
    }

}
