/*
 * Manages the mesh kits of one wall face from a WallPlaneInfo: a straight wall kit built from
 * s_info and a second straight kit built from s_info_other. SetData stores the info and the owning
 * WallMng and must come before Init. Init rebuilds a kit when its info object changes and
 * re-initialises it when the same object is kept. With b_update_mng set, all kits are destroyed
 * first. The YJX, TJX and quote methods pass through to the info or the straight kit.
 */
using System.Collections.Generic;
using UnityEngine;

//墙面管理者
public class WallPlaneMng : PlaneMng
{

    public WallPlaneInfo info { get; protected set; }
    public PlaneMeshKitStraightWall s_kit { get; protected set; }

    public PlaneMeshKitOther a_kit { get; protected set; }

    public OtherPlaneMeshKitStraight s_kit_other { get; protected set; }

    public void SetData(WallPlaneInfo _info,WallMng _belong)
    {
        info = _info;
        SetBelong(_belong);
    }


    public override void Init()
    {

        if (b_update_mng)
        {
            ClearChildMng();
        }

        InitPlane();
        InitPlaneOther();

          
        OnUpdateFinish();
    }

    private void InitPlane()
    {
        // s_info takes priority over a_info; the straight kit and a_kit are destroyed only when
        // both are null.
        if (info == null) return;

        //墙面
        if (info.s_info != null)
        {
            if (s_kit==null||s_kit.info!=info.s_info)
            {
                DestroyKitS();

                s_kit = CreateGameObject().AddComponent<PlaneMeshKitStraightWall>();
                s_kit.SetData(info.s_info, this);
                s_kit.Init();

            }
            else
            {
                s_kit.Init();
            }

        }
        else if(info.a_info != null)
        {
            if (a_kit == null)
            {
                return;
            }
            else
            {
                s_kit.Init();
            }
        }
        else
        {
            DestroyKitS();
            DestroyKitA();
        }
    }

    private void InitPlaneOther()
    {
        // Independent of InitPlane: the second straight kit follows s_info_other alone, created
        // when it is missing or its info object was swapped, and destroyed when s_info_other is
        // null.
        if (info == null) return;


        //墙面
        if (info.s_info_other != null)
        {
            if (s_kit_other == null || s_kit_other.info != info.s_info_other)
            {
                DestroyKitOther();


                s_kit_other = CreateGameObject().AddComponent<OtherPlaneMeshKitStraight>();
                s_kit_other.SetData(info.s_info_other, this);
                s_kit_other.Init();

            }
            else
            {
                s_kit_other.Init();
            }

        }
        else
        {
            DestroyKitOther();
        }
    }




    protected override void ClearChildMng()
    {
        base.ClearChildMng();

        DestroyObjs();
    }

    protected override void OnDestroyDo()
    {
        DestroyObjs();
    }



    /// <summary>
    /// Nulls each kit reference so the next Init creates fresh kits.
    /// </summary>
    private void DestroyObjs()
    {
        DestroyKitS();
        DestroyKitA();
        DestroyKitOther();
    }

    private void DestroyKitS()
    {
        if (s_kit != null)
        {
            s_kit.Destroy();
            s_kit = null;
        }
    }

    private void DestroyKitA()
    {
        if (a_kit != null)
        {
            a_kit.Destroy();
            a_kit = null;
        }
    }

    private void DestroyKitOther()
    {
        if (s_kit_other!=null)
        {
            s_kit_other.Destroy();
            s_kit_other = null;
        }
    }

    public bool CheckHaveYJX()
    {
        // False when no info is set; otherwise the answer comes from the info.
        if (info == null) return false;
        return info.CheckHaveYJX();
    }

    public bool CheckHaveTJX()
    {
        if (info == null) return false;
        return info.CheckHaveTJX();
    }

    public void CtrlHaveYJX(bool b)
    {
        if (info == null) return ;
        info.CtrlHaveYJX(b);
    }

    public void CtrlHaveTJX(bool b)
    {
        if (info == null) return;
        info.CtrlHaveTJX(b);
    }

    public OfferQuote.Systematic.Item GetBaoJiaInfo(List<PlaneMeshKit> jilus)
    {
        // Null when no straight kit exists; jilus is passed to the kit unchanged.
        if (s_kit == null) return null;
        return s_kit.GetBaoJiaInfo(jilus);
    }
}
