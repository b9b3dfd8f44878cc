/*
 * Builds the upper part of a DoorWindowGongXingMng as a profile swept along info.path. SetData
 * stores the info and owner and copies info.belong_forward into forward. Init waits for the
 * default material lookup; its callback builds the mesh and calls OnUpdateFinish. The profile
 * depth comes from the WallMng that owns the door-window manager, so nothing is built until that
 * whole chain of owners and their data is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorWindowGongXingMeshUp : PlanePathMesh
{
    public DoorWindowGongXingMeshUpInfo info { get; private set; }
    public DoorWindowGongXingMng belong_ { get; private set; }
    public void SetData(DoorWindowGongXingMeshUpInfo up_info, DoorWindowGongXingMng belong_)
    {
        info = up_info;
        SetBelong(belong_);
        this.belong_ = belong_;
        if (info != null)
        {
            // forward changes only when info is present, so a null info keeps the previous
            // direction.
            forward = info.belong_forward;
        }
    }

    public override void Init()
    {
        base.Init();
        CheckCreateProducts(1);
        CustomMesh.FindMaterailDefault(this, () =>
        {
            InitMesh();
            OnUpdateFinish();
        });
    }

    protected void InitMesh()
    {
        if (b_update_mng == false)
        {
            return;
        }

        // Each guard returns without a mesh: there is no data, the path has too few points to give
        // end directions, or the wall data holding the thicknesses cannot be reached.
        if (info.data == null)
        {
            return;
        }

        if (info.path == null || info.path.Count < 2)
        {
            return;
        }

        if (belong_ == null ||
            belong_._belong == null ||
            belong_._belong.info == null ||
            belong_._belong.info.data == null)
        {
            return;
        }

        // Integer division halves both thicknesses. For example, thickness 240 gives hd 120, and
        // thickness_down 201 gives hd_down 100.
        int hd = belong_._belong.info.data.thickness / 2;
        int hd_down = belong_._belong.info.data.thickness_down / 2;

        // The profile is one open two-point segment from (0, hd_down) down to (0, -hd). It is
        // swept along the path, and no closed profiles are passed.
        List<List<Vector2>> pols = new List<List<Vector2>>
        {
            new List<Vector2>()
            {
                new Vector2(0, hd_down),
                new Vector2(0, -hd),
            }
        };

        List<List<Vector2>> pols_close = new List<List<Vector2>>();
        {
            // Each end is extended by mirroring its neighbour through it. For example, path[0]
            // (0,0,0) and path[1] (100,0,0) give upnext (-100,0,0), the straight continuation
            // beyond the start.
            Vector3 upnext = info.path[0] - info.path[1] + info.path[0];
            Vector3 undnext = info.path[info.path.Count - 1] - info.path[info.path.Count - 2] + info.path[info.path.Count - 1];
            InitMesh(info.path, pols, pols_close, upnext, undnext);
        }
    }

    public override Data.House.Client.CSingeMesh GetCSingeMesh()
    {
        if (info == null)
        {
            return null;
        }
        return info.data;
    }
    public override object GetDataPrt()
    {
        if (info == null)
        {
            return null;
        }
        return info.data;
    }

    /// <summary>
    /// Returns this mesh itself through mng.up. For the other three parts, only the kit's root mesh
    /// counts, and it is added only when every link is non-null. A missing owner gives an empty
    /// list.
    /// </summary>
    public override List<CustomMesh> FindBortherMesh()
    {
        List<CustomMesh> mss = new List<CustomMesh>();

        if (belong_ == null)
        {
            return mss;
        }

        DoorWindowGongXingMng mng = belong_;
        if (mng == null)
        {
            return mss;
        }

        if (mng.up != null)
        {
            mss.Add(mng.up);
        }

        if (mng.down != null)
        {
            if (mng.down.kit != null)
            {
                if (mng.down.kit.root != null)
                {
                    mss.Add(mng.down.kit.root);
                }
            }
        }

        if (mng.left != null)
        {
            if (mng.left.kit != null)
            {
                if (mng.left.kit.root != null)
                {
                    mss.Add(mng.left.kit.root);
                }
            }
        }

        if (mng.right != null)
        {
            if (mng.right.kit != null)
            {
                if (mng.right.kit.root != null)
                {
                    mss.Add(mng.right.kit.root);
                }
            }
        }
        return mss;
    }
}
