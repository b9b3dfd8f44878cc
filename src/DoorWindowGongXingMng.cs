/*
 * Manages a door-window built from four parts: a swept upper mesh, a DWPlaneUpDownMng below, and
 * two DWPlaneStraightMng sides. SetData stores the info in both the typed _info and the base info,
 * and records the owning WallMng, which the upper mesh reads for thickness. Init clears children
 * when b_update_mng is set, initialises up, down, left and right in that order, then calls
 * OnUpdateFinish. Each part is reused when it still holds the same part info, and otherwise it is
 * destroyed and rebuilt. Two collection methods give the built part meshes to callers through ref
 * lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DoorWindowGongXingMng : DoorWindowMng
{
    /// <summary>
    /// A typed copy of the info that is also held by the base info property. The part infos are
    /// read from this copy.
    /// </summary>
    private DoorWindowGongXingInfo _info { get; set; }
    public DoorWindowGongXingMeshUp up { get; private set; }
    public DWPlaneUpDownMng down { get; private set; }
    public DWPlaneStraightMng left { get; private set; }
    public DWPlaneStraightMng right { get; private set; }
    public WallMng _belong { get; private set; }
    public void SetData(DoorWindowGongXingInfo _info, WallMng _belong)
    {
        this._info = _info;
        // The base info must be set as well, because CheckIsDoor in the base class reads it and
        // GetDoorWindowCustomMesh relies on that result.
        info = _info;
        SetBelong(_belong);
        this._belong = _belong;
    }

    public override void Init()
    {
        if (b_update_mng)
        {
            // The ClearChildMng override below also destroys all four parts. So once b_update_mng
            // is set, every part in the following calls is built anew.
            ClearChildMng();
        }

        InitUpMng();
        InitDownMng();
        InitLeftMng();
        InitRightMng();
        OnUpdateFinish();
    }

    private void InitUpMng()
    {
        // A part is rebuilt when it is missing, when _info is null, or when up.info differs from
        // _info.up_info. Down, left and right follow the same pattern with their own part infos.
        if (up == null || _info == null || up.info != _info.up_info)
        {
            DestroyMeshsUp();
            // Checked after the old part is destroyed, so a null _info leaves no stale mesh
            // behind. The comparison above tests _info for null before reading it.
            if (_info == null)
            {
                return;
            }

            up = CreateGameObject().AddComponent<DoorWindowGongXingMeshUp>();
            up.SetData(_info.up_info, this);
            up.Init();
        }
        else
        {
            // The info is unchanged, so the existing part is kept and only its Init runs again.
            up.Init();
        }
    }

    private void InitDownMng()
    {
        if (down == null || _info == null || down.info != _info.down_info)
        {
            DestroyMeshsDown();
            if (_info == null)
            {
                return;
            }

            down = CreateGameObject().AddComponent<DWPlaneUpDownMng>();
            down.SetData(_info.down_info, this);
            down.Init();
        }
        else
        {
            down.Init();
        }
    }

    private void InitLeftMng()
    {
        if (left == null || _info == null || left.info != _info.left_info)
        {
            DestroyMeshsLeft();
            if (_info == null)
            {
                return;
            }

            left = CreateGameObject().AddComponent<DWPlaneStraightMng>();
            left.SetData(_info.left_info, this);
            left.Init();
        }
        else
        {
            left.Init();
        }
    }

    private void InitRightMng()
    {
        if (right == null || _info == null || right.info != _info.right_info)
        {
            DestroyMeshsRight();
            if (_info == null)
            {
                return;
            }

            right = CreateGameObject().AddComponent<DWPlaneStraightMng>();
            right.SetData(_info.right_info, this);
            right.Init();
        }
        else
        {
            right.Init();
        }
    }

    protected override void OnDestroyDo()
    {
        // Destroying the manager tears down all four parts through the same path that
        // ClearChildMng uses.
        DestroyObjs();
    }

    protected override void ClearChildMng()
    {
        base.ClearChildMng();
        DestroyObjs();
    }

    private void DestroyObjs()
    {
        DestroyMeshs();
    }

    private void DestroyMeshs()
    {
        DestroyMeshsUp();
        DestroyMeshsDown();
        DestroyMeshsLeft();
        DestroyMeshsRight();
    }

    private void DestroyMeshsUp()
    {
        if (up != null)
        {
            up.Destroy();
            up = null;
        }
    }

    private void DestroyMeshsDown()
    {
        if (down != null)
        {
            down.Destroy();
            down = null;
        }
    }

    private void DestroyMeshsLeft()
    {
        if (left != null)
        {
            left.Destroy();
            left = null;
        }
    }

    private void DestroyMeshsRight()
    {
        if (right != null)
        {
            right.Destroy();
            right = null;
        }
    }

    /// <summary>
    /// Sorts the parts into the caller's lists, skipping entries already present. The lower root
    /// goes to mkss for a door and to ctss otherwise, while the upper mesh and both side roots go
    /// to dws. All three lists must be non-null, since nothing here creates them.
    /// </summary>
    public override void GetDoorWindowCustomMesh(ref List<CustomMesh> mkss, ref List<CustomMesh> ctss, ref List<CustomMesh> dws)
    {
        {
            if (down != null)
            {
                if (down.kit != null)
                {
                    // A lower or side root is left out when its kit has any zdys_cut entries. A
                    // null zdys_cut counts as empty.
                    if (down.kit.zdys_cut == null || down.kit.zdys_cut.Count == 0)
                    {
                        if (down.kit.root != null)
                        {
                            if (CheckIsDoor())
                            {
                                if (!mkss.Contains(down.kit.root))
                                {
                                    mkss.Add(down.kit.root);
                                }
                            }
                            else
                            {
                                if (!ctss.Contains(down.kit.root))
                                {
                                    ctss.Add(down.kit.root);
                                }
                            }
                        }
                    }
                }
            }
        }

        {
            if (up != null)
            {
                if (!dws.Contains(up))
                {
                    dws.Add(up);
                }
            }
        }

        {
            if (left != null)
            {
                if (left.kit != null)
                {
                    if (left.kit.zdys_cut == null || left.kit.zdys_cut.Count == 0)
                    {
                        if (left.kit.root != null)
                        {
                            if (!dws.Contains(left.kit.root))
                            {
                                dws.Add(left.kit.root);
                            }
                        }
                    }
                }
            }
        }

        {
            if (right != null)
            {
                if (right.kit != null)
                {
                    if (right.kit.zdys_cut == null || right.kit.zdys_cut.Count == 0)
                    {
                        if (right.kit.root != null)
                        {
                            if (!dws.Contains(right.kit.root))
                            {
                                dws.Add(right.kit.root);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends each part mesh that is of type T: the upper mesh is tested directly, and the others
    /// through kit.root. Unlike GetDoorWindowCustomMesh, this method does not check for duplicates,
    /// so calling it twice adds the parts twice.
    /// </summary>
    public override void FindChildBorthersMesh<T>(ref List<CustomMesh> ms)
    {
        // A null list is replaced by a new one, which the caller receives back through ref.
        if (ms == null)
        {
            ms = new List<CustomMesh>();
        }

        if (up != null)
        {
            if (up is T)
            {
                ms.Add(up);
            }
        }

        if (down != null)
        {
            if (down.kit != null)
            {
                if (down.kit.root != null)
                {
                    if (down.kit.root is T)
                    {
                        ms.Add(down.kit.root);
                    }
                }
            }
        }

        if (left != null)
        {
            if (left.kit != null)
            {
                if (left.kit.root != null)
                {
                    if (left.kit.root is T)
                    {
                        ms.Add(left.kit.root);
                    }
                }
            }
        }

        if (right != null)
        {
            if (right.kit != null)
            {
                if (right.kit.root != null)
                {
                    if (right.kit.root is T)
                    {
                        ms.Add(right.kit.root);
                    }
                }
            }
        }
    }
}
