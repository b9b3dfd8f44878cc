/*
 * Builds a plane mesh from a custom profile swept along 3D paths, and derives offset outline
 * polygons from the path templates of its line info. SetData stores the info and its owning kit,
 * and InitMesh later reads both. Init creates one product, then defers InitMesh and OnUpdateFinish
 * until a default material lookup calls back. InitMesh gets the 3D paths and the 2D profile from
 * info and passes them to the base mesh builder with a reverse flag. The flag comes from the kit's
 * plane type. It then turns each template path into a band outline or a pair of rings, keyed by
 * side, and groups them through TakeZhenLie2.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Data.House.Client;

public class PlaneCustomPXMesh : PlanePathMesh
{
    /// <summary>
    /// Source of every bound, path and profile value used below. When it is null, each bound getter
    /// returns 0 and InitMesh returns without building anything.
    /// </summary>
    public PlaneCustomPXInfo info { get; protected set; }

    /// <summary>
    /// Kept alongside the base SetBelong call. plane_start_offset and CheckIsReverse read this
    /// typed reference, not the base belong.
    /// </summary>
    public PlaneMeshKit belong_ { get; protected set; }

    /// <summary>
    /// Forwards the kit's offset, or 0 when no kit is attached.
    /// </summary>
    public override int plane_start_offset
    {
        get
        {
            if (belong_ == null)
            {
                return 0;
            }
            else
            {
                return belong_.plane_start_offset;
            }
        }
    }


    /// <summary>
    /// minx, maxx, miny and maxy forward info's bounds unchanged. A missing info reads as 0, so
    /// callers cannot tell it apart from a real zero bound.
    /// </summary>
    public int minx
    {
        get
        {
            if (info == null)
            {
                return 0;
            }
            return info.minx;
        }
    }
    public int maxx
    {
        get
        {
            if (info == null)
            {
                return 0;
            }
            return info.maxx;
        }
    }
    public int miny
    {
        get
        {
            if (info == null)
            {
                return 0;
            }
            return info.miny;
        }
    }
    public int maxy
    {
        get
        {
            if (info == null)
            {
                return 0;
            }
            return info.maxy;
        }
    }

    /// <summary>
    /// The _zl bounds follow the same rule: info's value, or 0 without info.
    /// </summary>
    public int minx_zl
    {
        get
        {
            if (info == null)
            {
                return 0;
            }
            return info.minx_zl;
        }
    }
    public int maxx_zl
    {
        get
        {
            if (info == null)
            {
                return 0;
            }
            return info.maxx_zl;
        }
    }
    public int miny_zl
    {
        get
        {
            if (info == null)
            {
                return 0;
            }
            return info.miny_zl;
        }
    }
    public int maxy_zl
    {
        get
        {
            if (info == null)
            {
                return 0;
            }
            return info.maxy_zl;
        }
    }



    /// <summary>
    /// Maps each side key (-1, 0 or 1 in InitMesh) to the outlines built from that key's template
    /// paths. It stays null until InitMesh reaches its line-info step.
    /// </summary>
    public Dictionary<int, List<List<Vector2>>> template_dic_paths2_offsetpol { get; protected set; }

    /// <summary>
    /// Holds the grouped form of template_dic_paths2_offsetpol under the same keys, as returned by
    /// info.TakeZhenLie2.
    /// </summary>
    public Dictionary<int, List<List<List<Vector2>>>> template_dic_paths2_zl_offsetpol { get; protected set; }


    /// <summary>
    /// InitMesh reads info and belong_, so both must be set before it runs. forward is copied only
    /// when a kit is given; with a null kit, forward keeps whatever value it had.
    /// </summary>
    public void SetData(PlaneCustomPXInfo info, PlaneMeshKit kit)
    {
        this.info = info;


        SetBelong(kit);
        belong_ = kit;
        if (kit != null)
        {
            forward = kit.forward;
        }
    }



    /// <summary>
    /// CheckCreateProducts(1) runs before the material lookup. The mesh itself is built only inside
    /// the callback, so no geometry or OnUpdateFinish happens until FindMaterailDefault invokes it.
    /// </summary>
    public override void Init()
    {
        base.Init();
        CheckCreateProducts(1);

        Action onMaterialFound = delegate ()
        {
            
            InitMesh();
            OnUpdateFinish();


        };

        CustomMesh.FindMaterailDefault(this, onMaterialFound);

    }



    /// <summary>
    /// Any missing prerequisite makes this return silently with no change. The prerequisites are
    /// the update flag, info, any of the three path dictionaries, info.data and the profile. On
    /// those early exits the template dictionaries keep their previous contents, or stay null.
    /// </summary>
    protected void InitMesh()
    {
        if (!b_update_mng)
        {
            return;
        }

        if (info == null)
        {
            return;
        }
        Dictionary<int, List<List<Vector3>>> paths3 = info.GetPaths3();
        Dictionary<int, List<Vector3>> path_prve3 = info.GetPathPrve3();
        Dictionary<int, List<Vector3>> path_next3 = info.GetPathNext3();

        if (paths3 == null || path_prve3 == null || path_next3 == null)
        {
            return;
        }
        if (info.data == null)
        {
            return;
        }
        PXProfileBase profile = info.profile;

        if (profile == null)
        {
            return;
        }

        List<List<Vector2>> path_2;
        List<List<Vector2>> path_pol_2;
        float x;


        // From the profile come the open cross-section paths, their closed polygons, and the width
        // x that every offset below is based on.
        path_2 = profile.GetPaths();
        path_pol_2 = profile.GetPathsClosePol();

        x = profile.GetX();




        // The base overload builds the swept mesh. The reverse flag is computed from the kit's
        // plane type.
        InitMesh(paths3, path_2, path_pol_2, path_prve3, path_next3, x, CheckIsReverse());


        if(info != null && info.lineinfo != null)
        {
            // Both dictionaries are replaced on every pass, so keys from an earlier build cannot
            // linger. Because each dictionary is new, the Add calls below cannot meet a duplicate
            // key.
            template_dic_paths2_offsetpol = new Dictionary<int, List<List<Vector2>>>();
            template_dic_paths2_zl_offsetpol = new Dictionary<int, List<List<List<Vector2>>>>();
            bool b_reverse = CheckIsReverse();

            // For open lines, each template path becomes a single closed band. The code offsets
            // one side, reverses the other side and appends it, so the outline runs out along one
            // edge and back along the other.
            if(info.lineinfo is PlaneCustomPXOpenLineInfo)
            {
                foreach (var item in info.lineinfo.template_dic_paths2)
                {
                    int key = item.Key;
                    List<List<Vector2>> value = item.Value;
                    if (value != null)
                    {
                        List<List<Vector2>> temp = new List<List<Vector2>>();
                        List<List<List<Vector2>>> temp2;

                        for (int i = 0; i < value.Count; i++)
                        {
                            if (value[i] != null)
                            {
                                if (b_reverse)
                                {
                                    // Key 0 centres the band on the path. With x = 10, the edges
                                    // sit at offsets 5 and -5, giving a band 10 wide.
                                    if (key == 0)
                                    {
                                        List<Vector2> t1 = GeometryHelper.OffsetPathOnly(value[i], x / 2);
                                        List<Vector2> t2 = GeometryHelper.OffsetPathOnly(value[i], -x/2);
                                        t2.Reverse();

                                        t1.AddRange(t2);


                                        temp.Add(t1);
                                    }
                                    else if (key == -1)
                                    {
                                        // Key -1 runs the band from an offset of x back along the
                                        // original path. Here the sign is +x, the opposite of the
                                        // non-reversed branch, which uses -x. Key 1 mirrors this.
                                        List<Vector2> t1 = GeometryHelper.OffsetPathOnly(value[i], x);

                                        List<Vector2> t2 = new List<Vector2>();
                                        t2.AddRange(value[i]);
                                        t2.Reverse();
                                        t1.AddRange(t2);


                                        temp.Add(t1);
                                    }
                                    else if (key == 1)
                                    {
                                        // Keys other than -1, 0 and 1 add no outline, but the key
                                        // is still stored below with an empty list.
                                        List<Vector2> t1 = GeometryHelper.OffsetPathOnly(value[i], -x);

                                        List<Vector2> t2 = new List<Vector2>();
                                        t2.AddRange(value[i]);
                                        t2.Reverse();
                                        t1.AddRange(t2);


                                        temp.Add(t1);
                                    }
                                }
                                else
                                {
                                    if (key == 0)
                                    {
                                        List<Vector2> t1 = GeometryHelper.OffsetPathOnly(value[i], x / 2);
                                        List<Vector2> t2 = GeometryHelper.OffsetPathOnly(value[i], - x / 2);

                                        t2.Reverse();
                                        t1.AddRange(t2);


                                        temp.Add(t1);
                                    }
                                    else if (key == -1)
                                    {
                                        
                                        // The non-reversed branch uses -x for key -1 and +x for
                                        // key 1. These are the inverse of the reversed branch's
                                        // signs.
                                        List<Vector2> t1 = GeometryHelper.OffsetPathOnly(value[i], - x);

                                        List<Vector2> t2 = new List<Vector2>();
                                        t2.AddRange(value[i]);
                                        t2.Reverse();
                                        t1.AddRange(t2);


                                        temp.Add(t1);
                                    }
                                    else if (key == 1)
                                    {
                                        List<Vector2> t1 = GeometryHelper.OffsetPathOnly(value[i], x);

                                        List<Vector2> t2 = new List<Vector2>();
                                        t2.AddRange(value[i]);
                                        t2.Reverse();
                                        t1.AddRange(t2);


                                        temp.Add(t1);
                                    }
                                }
                                
                            }
                        }

                        // Null template values are skipped entirely, so their keys appear in
                        // neither dictionary.
                        template_dic_paths2_offsetpol.Add(key, temp);

                        // The outlines are grouped with the flag false. The result is stored under
                        // the same key so the two dictionaries stay aligned.
                        temp2 = info.TakeZhenLie2(temp, false);
                        template_dic_paths2_zl_offsetpol.Add(key, temp2);

                    }
                }
            }
            else if(info.lineinfo is PlaneCustomPXCloseLineInfo)
            {
                // For closed lines, each template path yields two separate rings instead of one
                // joined band.
                foreach (var item in info.lineinfo.template_dic_paths2)
                {
                    int key = item.Key;
                    List<List<Vector2>> value = item.Value;
                    if (value != null)
                    {
                        List<List<Vector2>> temp = new List<List<Vector2>>();
                        List<List<List<Vector2>>> temp2;

                        for (int i = 0; i < value.Count; i++)
                        {
                            // Null or empty paths are skipped, which also keeps RemoveAt(0) from
                            // failing on an empty list. The work is done on a copy, so the
                            // template path itself is not altered when its first vertex is
                            // dropped.
                            if (value[i] != null && value[i].Count != 0)
                            {
                                List<Vector2> raw_v2s = new List<Vector2>();
                                raw_v2s.AddRange(value[i]);
                                raw_v2s.RemoveAt(0);

                                if (b_reverse)
                                {
                                    if (key == 0)
                                    {
                                        List<Vector2> t1 = GeometryHelper.OffsetPolOnly(raw_v2s, x / 2);
                                        List<Vector2> t2 = GeometryHelper.OffsetPolOnly(raw_v2s, -x / 2);



                                        // Both rings are added as separate entries, so temp holds
                                        // two polygons for each valid source path.
                                        temp.Add(t1);
                                        temp.Add(t2);
                                    }
                                    else if (key == -1)
                                    {
                                        // For side keys, one ring is the offset polygon and the
                                        // other is a plain copy of the trimmed path. The offset
                                        // sign flips between the reversed and non-reversed
                                        // branches, just as it does for open lines.
                                        List<Vector2> t1 = GeometryHelper.OffsetPolOnly(raw_v2s, x);

                                        List<Vector2> t2 = new List<Vector2>();
                                        t2.AddRange(raw_v2s);


                                        temp.Add(t1);
                                        temp.Add(t2);
                                    }
                                    else if (key == 1)
                                    {
                                        List<Vector2> t1 = GeometryHelper.OffsetPolOnly(raw_v2s, -x);

                                        List<Vector2> t2 = new List<Vector2>();
                                        t2.AddRange(raw_v2s);


                                        temp.Add(t1);
                                        temp.Add(t2);
                                    }
                                }
                                else
                                {
                                    if (key == 0)
                                    {
                                        List<Vector2> t1 = GeometryHelper.OffsetPolOnly(raw_v2s, x / 2);
                                        List<Vector2> t2 = GeometryHelper.OffsetPolOnly(raw_v2s, - x / 2);


                                        temp.Add(t1);
                                        temp.Add(t2);
                                    }
                                    else if (key == -1)
                                    {
                                        
                                        List<Vector2> t1 = GeometryHelper.OffsetPolOnly(raw_v2s, - x);

                                        List<Vector2> t2 = new List<Vector2>();
                                        t2.AddRange(raw_v2s);


                                        temp.Add(t1);
                                        temp.Add(t2);
                                    }
                                    else if (key == 1)
                                    {
                                        List<Vector2> t1 = GeometryHelper.OffsetPolOnly(raw_v2s, x);

                                        List<Vector2> t2 = new List<Vector2>();
                                        t2.AddRange(raw_v2s);


                                        temp.Add(t1);
                                        temp.Add(t2);
                                    }
                                }

                            }
                        }

                        template_dic_paths2_offsetpol.Add(key, temp);

                        temp2 = info.TakeZhenLie2(temp, false);
                        template_dic_paths2_zl_offsetpol.Add(key, temp2);

                    }
                }
            }
            
            
        }
    }



    /// <summary>
    /// Returns true only for the ceiling, doorwindowtop and straightprism_down plane types. Every
    /// other type, or a missing kit, gives false.
    /// </summary>
    bool CheckIsReverse()
    {
        if (belong_ == null)
        {
            return false;
        }

        PlaneType type = belong_.planetype;


        


        switch (type)
        {
            case PlaneType.ceiling:
            case PlaneType.doorwindowtop:
            case PlaneType.straightprism_down:
                return true;
              
        }

        return false;
    }

    /// <summary>
    /// GetCSingeMesh and GetDataPrt both expose info.data, and both return null when info is unset.
    /// </summary>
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
    /// Checks the base belong, not belong_. When it is a PlaneMeshKit, a new list filled from
    /// kit.pxs is returned, and that list is empty if pxs is null. A non-kit owner also yields an
    /// empty list. Only a null owner falls back to the base lookup.
    /// </summary>
    public override List<CustomMesh> FindBortherMesh()
    {
        if (belong != null)
        {
            List<CustomMesh> meshs = new List<CustomMesh>();
            if (belong is PlaneMeshKit)
            {
                var kit = belong as PlaneMeshKit;
                if (kit != null)
                {
                    if(kit.pxs != null)
                    {
                        meshs.AddRange(kit.pxs);
                    }
                }
            }
            

            return meshs;
        }
        else
        {

            return base.FindBortherMesh();
        }

        
    }




    /// <summary>
    /// Returns false without flagging an update when info is missing. Otherwise NotiUpdateTrue is
    /// raised before the type change, even if info.SetPXType then returns false.
    /// </summary>
    public bool SetPXType(long id)
    {
        if(info == null)
        {
            return false;
        }


        NotiUpdateTrue();
        
        return info.SetPXType(id);

    }






}
