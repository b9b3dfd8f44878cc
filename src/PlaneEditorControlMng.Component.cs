/*
 * Applies a chosen BasicComponent to plane meshes in the editor, either on the mesh that RayMesh
 * finds at a point or on a selection of 2D or 3D draw objects. It adds ZaoXing through
 * NewPlaneMeshKit, sets PX and JX types, and applies jigsaw settings. The selection overloads
 * choose their branch from the first selected item's type and skip items of other types. The PX,
 * JX and jigsaw overloads refresh once after their loop, by InitKit or InitKits followed by
 * OnChangeData. Every jigsaw path goes through the single-mesh ApplyComponentJigsaw, and two
 * static bound helpers feed the CheckIsRectEqualX and CheckIsRectEqualY tolerance checks.
 */
using Data.House.Client;
using BelraDor;
using GLDraw;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class PlaneEditorControlMng : EditorControlMng
{
    /// <summary>
    /// Adds the component through NewPlaneMeshKit.AddComponentZaoXing. With nothing selected it
    /// goes to the manager's own mngs; otherwise it goes to meshes or kits taken from the
    /// selection. The result arrives in a callback: on success, data is refreshed and callback gets
    /// the chosen planes; on failure, the add-fail alert shows and callback is not called.
    /// </summary>
    public void ApplyComponentZaoXing(List<GLDrawObj3D> target, BasicComponent arg1, Action<List<CPlane>> callback)
    {
        //If nothing selected, default to current mesh
        if (target == null || target.Count == 0)
        {
            // With an empty selection, the add runs only when CheckIsSingeRect returns true;
            // otherwise the method does nothing, with no alert and no callback.
            if (CheckIsSingeRect())
            {
                NewPlaneMeshKit.AddComponentZaoXing(this.mngs, arg1, (b, choose) =>
                {
                    if (b)
                    {
                        //Refresh data reference.
                        this.OnChangeData(false, false);

                        callback?.Invoke(choose);
                    }
                    else
                    {
                        //Alear the adding failed.
                        this.AlearTextAddFail();
                    }
                });
            }
        }
        else
        {
            // Only the first item's type picks the branch, and a first item of any other type just
            // shows the add-fail alert. Later items that are not of that type are skipped by the
            // pattern checks in the loops.
            GLDrawObj3D type = target[0];

            if (type is GLDrawObj3DHouseMesh)
            {
                //Extract meshes.
                List<NewCustomPlaneMesh> nm = new List<NewCustomPlaneMesh>();
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] is GLDrawObj3DHouseMesh dx)
                    {
                        if (dx.mesh is NewCustomPlaneMesh re)
                        {
                            if (re == null)
                                continue;

                            // Several selected draw objects can wrap the same mesh, so the list is
                            // deduplicated and the component is added once per mesh.
                            if (nm.Contains(re))
                                continue;
                            nm.Add(re);
                        }
                    }
                }

                //Add to his mesh.
                NewPlaneMeshKit.AddComponentZaoXing(nm, arg1, (b, choose) =>
                {
                    if (b)
                    {
                        //Refresh data reference.
                        this.OnChangeData(false, false);

                        callback?.Invoke(choose);
                    }
                    else
                    {
                        //Alear the adding failed.
                        this.AlearTextAddFail();
                    }
                });
            }
            else if (type is GLDrawObj3DHouseKit)
            {
                //Extract mesh group.
                List<NewPlaneMeshKit> nm = new List<NewPlaneMeshKit>();
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] is GLDrawObj3DHouseKit dx)
                    {
                        if (dx.mng == null)
                            continue;

                        // Unlike the mesh branch, kits are not deduplicated, so a kit selected
                        // through two draw objects is passed twice.
                        nm.Add(dx.mng);
                    }
                }

                //Add to his mesh.
                NewPlaneMeshKit.AddComponentZaoXing(nm, arg1, (b, choose) =>
                {
                    if (b)
                    {
                        //Refresh data reference.
                        this.OnChangeData(false, false);

                        callback?.Invoke(choose);
                    }
                    else
                    {
                        //Alear the adding failed.
                        this.AlearTextAddFail();
                    }
                });
            }
            else
            {
                //Alear the adding failed.
                this.AlearTextAddFail();
            }
        }
    }

#region Public PX

    /// <summary>
    /// Applies the PX type with the component's id to the PX mesh on the object that RayMesh
    /// returns for v. Nothing happens if arg1 is null, nothing is hit, or the hit object has no
    /// NewPlaneCustomPXMesh component. The kit is re-initialised and the data refreshed only when
    /// SetPXType returns true.
    /// </summary>
    public void ApplyComponentProfilePX(Vector2 v, BasicComponent arg1)
    {
        if (arg1 == null)
            return;

        long kindid = arg1.id;
        ModelAttrModifier _mng = this.RayMesh(v);

        if (_mng == null)
            return;

        var m = _mng.GetComponent<NewPlaneCustomPXMesh>();
        if (m == null)
            return;

        if (m.SetPXType(kindid))
        {
            this.InitKit(m);
            this.OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Selection version for 2D draw objects. Closed PX lines carry the PX mesh directly, while
    /// open PX lines are resolved to their parent PX mesh. The flag b records whether any SetPXType
    /// returned true, so InitKits and OnChangeData run once for the whole selection.
    /// </summary>
    public void ApplyComponentProfilePX(List<GLDrawObj2D> target, BasicComponent arg1)
    {
        if (arg1 == null)
            return;

        long kindid = arg1.id;

        //If nothing selected, default to current mesh
        if (target == null || target.Count == 0)
            return;
        {
            GLDrawObj2D type = target[0];

            if (type is GLDrawObj2DPlaneCloseLinePX)
            {
                bool b = false;

                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] is GLDrawObj2DPlaneCloseLinePX dx)
                    {
                        if (dx.mng == null)
                            continue;

                        if (dx.mng.SetPXType(kindid))
                            b = true;
                    }
                }

                if (b == true)
                {
                    //Refresh data reference.
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                    return;
                }
            }
            else if (type is GLDrawObj2DPlaneOpenLinePX)
            {
                List<NewPlaneCustomPXMesh> nm = new List<NewPlaneCustomPXMesh>();

                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] is GLDrawObj2DPlaneOpenLinePX dx)
                    {
                        if (dx.mng == null)
                            continue;

                        // An open line sits under a PX mesh, and FindMngByParents climbs to it;
                        // the Contains check keeps each mesh once when several of its lines are
                        // selected.
                        NewPlaneCustomPXMesh _n = dx.mng.FindMngByParents<NewPlaneCustomPXMesh>();

                        if (_n == null)
                            continue;

                        if (nm.Contains(_n))
                            continue;

                        nm.Add(_n);
                    }
                }

                bool b = false;

                for (int i = 0; i < nm.Count; i++)
                {
                    NewPlaneCustomPXMesh _n = nm[i];

                    if (_n == null)
                        continue;

                    if (_n.SetPXType(kindid))
                        b = true;
                }

                if (b == true)
                {
                    //Refresh data reference.
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 3D selection version: only house-mesh draw objects whose mesh is a NewPlaneCustomPXMesh are
    /// changed. Other meshes in the selection are ignored without an alert.
    /// </summary>
    public void ApplyComponentProfilePX(List<GLDrawObj3D> target, BasicComponent arg1)
    {
        if (arg1 == null)
            return;

        long kindid = arg1.id;

        //If nothing selected, default to current mesh
        if (target == null || target.Count == 0)
            return;
        {
            GLDrawObj3D type = target[0];

            if (type is GLDrawObj3DHouseMesh)
            {
                bool b = false;

                //Extract meshes.
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] is GLDrawObj3DHouseMesh dx)
                    {
                        if (dx.mesh == null)
                            continue;

                        //Find the profile mesh.
                        if (dx.mesh is NewPlaneCustomPXMesh re)
                        {
                            if (re == null)
                                continue;

                            if (re.SetPXType(kindid))
                                b = true;
                        }
                    }
                }

                if (b == true)
                {
                    //Refresh data reference.
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                    return;
                }
            }
        }
    }

#endregion

#region Public JX

    /// <summary>
    /// Same flow as the point-based PX overload, but it targets the NewHornyLineMesh component and
    /// calls SetJXType with the component's id.
    /// </summary>
    public void ApplyComponentProfileJX(Vector2 v, BasicComponent arg1)
    {
        if (arg1 == null)
            return;

        long kindid = arg1.id;

        ModelAttrModifier _mng = this.RayMesh(v);

        if (_mng == null)
            return;

        var m = _mng.GetComponent<NewHornyLineMesh>();
        if (m == null)
            return;

        if (m.SetJXType(kindid))
        {
            this.InitKit(m);
            this.OnChangeData(false, false);
        }
    }

    public void ApplyComponentProfileJX(List<GLDrawObj2D> target, BasicComponent arg1)
    {
    }

    /// <summary>
    /// 3D selection version for JX: house-mesh items whose mesh is a NewHornyLineMesh get
    /// SetJXType. One InitKits plus OnChangeData follows if any of those calls returned true.
    /// </summary>
    public void ApplyComponentProfileJX(List<GLDrawObj3D> target, BasicComponent arg1)
    {
        if (arg1 == null)
            return;

        long kindid = arg1.id;

        //If nothing selected, default to current mesh
        if (target == null || target.Count == 0)
            return;
        {
            GLDrawObj3D type = target[0];

            if (type is GLDrawObj3DHouseMesh)
            {
                bool b = false;

                //Extract meshes.
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] is GLDrawObj3DHouseMesh dx)
                    {
                        if (dx.mesh == null)
                            continue;

                        //Find the base mesh.
                        if (dx.mesh is NewHornyLineMesh re)
                        {
                            if (re == null)
                                continue;

                            if (re.SetJXType(kindid))
                                b = true;
                        }
                    }
                }

                if (b == true)
                {
                    //Refresh data reference.
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                    return;
                }
            }
        }
    }

#endregion

#region Public Jigsaw

    /// <summary>
    /// Reads the component's JSON file and applies its jigsaw settings to one mesh, returning
    /// whether any setter returned true so that callers know whether to refresh. It does no refresh
    /// itself, which lets the overloads below batch many meshes into one InitKits call. It returns
    /// false when arg1 or mesh is null or the JSON does not convert.
    /// </summary>
    public bool ApplyComponentJigsaw(NewCustomPlaneMesh mesh, BasicComponent arg1)
    {
        if (arg1 == null)
            return false;

        long kindid = arg1.id;

        if (mesh == null)
            return false;

        //just extract the reference data
        string tpath = CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(arg1, true)));
        JigsawModelClass _m = ZalreRen.JsonHelper.ConvertClass<JigsawModelClass>(tpath);
        if (_m == null)
            return false;

        bool b = false;

        //jigsaw type and parms.
        if (_m.mb == null)
        {
            //Clear the  jigsaw.
            if (mesh.SetJigsawType(0))
                b = true;
        }
        else
        {
            // When the mesh already has a jigsaw, the new one is built from the component's type
            // and parameters, and ChangeGrp carries the mesh's current gap value into it.
            JigsawBase last = mesh.GetJigsaw();

            if (last != null)
            {
                var m2 = JigsawBase.Get((Data.House.Client.JigsawType)_m.mb.GetJigsawType(), _m.mb.GetJigsawPar());

                m2.ChangeGrp(last.GetGap());

                // The two setters are called into separate variables before their results are
                // combined. This way the parameters are set even when the type call returns false;
                // a short-circuit || would skip SetJigsawPar.
                bool b1 = mesh.SetJigsawType((int)m2.type);
                bool b2 = mesh.SetJigsawPar(m2.par);

                if (b1 == true) b = true;
                if (b2 == true) b = true;
            }
            else
            {
                // With no jigsaw yet, the type and parameters are taken from the component
                // unchanged.
                bool b1 = mesh.SetJigsawType(_m.mb.GetJigsawType());
                bool b2 = mesh.SetJigsawPar(_m.mb.GetJigsawPar());

                if (b1 == true) b = true;
                if (b2 == true) b = true;
            }
        }

        return b;
    }

    /// <summary>
    /// Applies a jigsaw component to the mesh that RayMesh returns for v. A hit on a brick mesh is
    /// redirected to the NewCustomPlaneMesh it belongs to, so clicking a brick changes its owning
    /// plane mesh.
    /// </summary>
    public void ApplyComponentJigsaw(Vector2 v, BasicComponent arg1)
    {
        ModelAttrModifier _mng = this.RayMesh(v);

        if (_mng == null)
            return;

        //return the custom or brick only.
        NewCustomPlaneMesh m = _mng.GetComponent<NewCustomPlaneMesh>();

        if (m == null)
        {
            NewCustomPlaneBrickMesh m1 = _mng.GetComponent<NewCustomPlaneBrickMesh>();
            if (m1 != null)
                m = m1.GetBelong<NewCustomPlaneMesh>();
        }

        if (m == null)
            return;

        if (this.ApplyComponentJigsaw(m, arg1))
        {
            this.InitKit(m);
            this.OnChangeData(false, false);
        }
    }

    /// <summary>
    /// 2D selection version: each GLDrawObj2DPlaneAre's mesh goes through the single-mesh overload.
    /// InitKits plus OnChangeData run once if any of those calls returned true.
    /// </summary>
    public void ApplyComponentJigsaw(List<GLDrawObj2D> target, BasicComponent arg1)
    {
        //If nothing selected, default to current mesh
        if (target == null || target.Count == 0)
            return;
        {
            GLDrawObj2D type = target[0];

            if (type is GLDrawObj2DPlaneAre)
            {
                bool b = false;

                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] is GLDrawObj2DPlaneAre dx)
                    {
                        NewCustomPlaneMesh m = dx.mng;

                        if (m == null)
                            continue;

                        if (this.ApplyComponentJigsaw(m, arg1))
                            b = true;
                    }
                }

                if (b == true)
                {
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 3D selection version with the same batching, taking NewCustomPlaneMesh instances from
    /// house-mesh draw objects.
    /// </summary>
    public void ApplyComponentJigsaw(List<GLDrawObj3D> target, BasicComponent arg1)
    {
        //If nothing selected, default to current mesh
        if (target == null || target.Count == 0)
            return;
        {
            GLDrawObj3D type = target[0];

            if (type is GLDrawObj3DHouseMesh)
            {
                bool b = false;

                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] is GLDrawObj3DHouseMesh dx)
                    {
                        if (dx.mesh is NewCustomPlaneMesh m)
                        {
                            if (m == null)
                                continue;

                            if (this.ApplyComponentJigsaw(m, arg1))
                                b = true;
                        }
                    }
                }

                if (b == true)
                {
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                    return;
                }
            }
        }
    }

#endregion

#region Model

    /// <summary>
    /// Unlike the apply methods, which pass false, this handler passes true as the first
    /// OnChangeData argument.
    /// </summary>
    public override void FunLableOnActionChangeCustomData()
    {
        this.OnChangeData(true, false);
    }

    public override void FunLableOnActionChangeModel()
    {
    }
#endregion

    /// <summary>
    /// Writes the rounded left and right x of the mesh's GetTemplateOuts2 outline into minx and
    /// maxx. If the mesh or the outline is null, the refs keep their incoming values. Example: an
    /// outline spanning x from 0.4 to 99.6 gives minx 0 and maxx 100.
    /// </summary>
    static void GetCustomArea2DBoundX(NewCustomPlaneMesh mesh, ref int minx, ref int maxx)
    {
        if (mesh == null)
            return;

        if (mesh.GetTemplateOuts2() == null)
            return;

        //Only get the left/right.
        minx = Mathf.RoundToInt(GeometryHelper.GetMinX(mesh.GetTemplateOuts2()));
        maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(mesh.GetTemplateOuts2()));
    }

    /// <summary>
    /// Same as the X version, for the bottom and top y.
    /// </summary>
    static void GetCustomArea2DBoundY(NewCustomPlaneMesh mesh, ref int miny, ref int maxy)
    {
        if (mesh == null)
            return;

        if (mesh.GetTemplateOuts2() == null)
            return;

        //Only get the bottom/top.
        miny = Mathf.RoundToInt(GeometryHelper.GetMinY(mesh.GetTemplateOuts2()));
        maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(mesh.GetTemplateOuts2()));
    }

    /// <summary>
    /// Returns true when every non-null mesh's rounded left and right x lie within 1 of the first
    /// element's. Example: if the first spans 0 to 100 and the second 1 to 101, both differences
    /// are 1 and the check passes; a second spanning 0 to 102 differs by 2 and fails. An empty or
    /// null list returns false.
    /// </summary>
    public bool CheckIsRectEqualX<T>(List<T> target) where T : NewCustomPlaneMesh
    {
        if (target == null || target.Count == 0)
            return false;

        int r_x = -1;
        int r_y = -1;

        for (int i = 0; i < target.Count; i++)
        {
            T dx = target[i];
            if (dx == null)
                continue;

            // A mesh that is null or has no outline leaves these at 0, because the bound helper
            // returns without writing.
            int x_2 = 0;
            int y_2 = 0;

            GetCustomArea2DBoundX(dx, ref x_2, ref y_2);

            if (i == 0)
            {
                r_x = x_2;
                r_y = y_2;
            }
            else
            {
                //Has size deference
                if (Mathf.Abs(r_x - x_2) > 1)
                    return false;

                if (Mathf.Abs(r_y - y_2) > 1)
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Y counterpart of CheckIsRectEqualX: it compares each mesh's rounded bottom and top y with
    /// the first element's, allowing a difference of 1.
    /// </summary>
    public bool CheckIsRectEqualY<T>(List<T> target) where T : NewCustomPlaneMesh
    {
        if (target == null || target.Count == 0)
            return false;

        int r_x = -1;
        int r_y = -1;

        for (int i = 0; i < target.Count; i++)
        {
            T dx = target[i];
            if (dx == null)
                continue;

            int x_2 = 0;
            int y_2 = 0;

            GetCustomArea2DBoundY(dx, ref x_2, ref y_2);

            if (i == 0)
            {
                r_x = x_2;
                r_y = y_2;
            }
            else
            {
                //Has size deference
                if (Mathf.Abs(r_x - x_2) > 1)
                    return false;

                if (Mathf.Abs(r_y - y_2) > 1)
                    return false;
            }
        }

        return true;
    }
}
