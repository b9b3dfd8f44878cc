/*
 * Applies catalogue components to plane meshes in the editor: textures, materials, models and
 * ZaoXing shapes. It also sets JGG margins on a single 2D object. Each operation has a
 * screen-point form, which uses RayMesh to cast a ray through camera23D and find a
 * ModelAttrModifier. Each also has list forms that take 2D or 3D draw objects, where the type of
 * the first entry picks the branch. Textures and materials go either through a synchronous
 * custom-mesh path that returns a bool or through a callback-based business-model path, and Batch
 * joins the per-item callbacks into one completion that calls InitKits and OnChangeData.
 */
using System;
using System.Collections.Generic;
using Data.House.Client;
using BelraDor;

using GLDraw;
using static ModelViewer;
using NPOI.Util;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class PlaneEditorControlMng : EditorControlMng
{
    /// <summary>
    /// 不批量
    /// </summary>
    /// <param name="target"></param>
    /// <param name="callback"></param>
    public void FunActionCmd_Common_ChangeJggMagin(List<GLDraw.GLDrawObj2D> target, int v, int pos, Action<bool> callback)
    {
        // Only target[0] is read, so the rest of the list is ignored. On a null or empty list, or
        // when the first item is not a GLDrawObj2DPlaneJGG, the method returns without calling
        // callback at all.
        if (target == null || target.Count == 0)
        {
            return;
        }

        GLDrawObj2DPlaneJGG drawObj2DPlaneJGG = target[0] as GLDraw.GLDrawObj2DPlaneJGG;
        if (drawObj2DPlaneJGG == null)
        {
            return;
        }

        // Stays false for any pos outside 1 to 4, so for example pos 0 reports false to the
        // callback without calling any setter.
        bool haveDo = false;

        switch (pos)
        {
            case 1: //上边距
                haveDo = drawObj2DPlaneJGG.SetJGGTop(v);
                break;
            case 2: //下边距
                haveDo = drawObj2DPlaneJGG.SetJGGBottom(v);
                break;
            case 3: //左边距
                haveDo = drawObj2DPlaneJGG.SetJGGLeft(v);
                break;
            case 4: //右边距
                haveDo = drawObj2DPlaneJGG.SetJGGRight(v);
                break;
        }
        


        // The callback receives the bool returned by whichever setter was chosen.
        if (callback != null)
        {
            callback?.Invoke(haveDo);
        }
    }


    /// <summary>
    /// Runs itemdo on every entry and calls action once, after each entry has reported, passing
    /// true if any entry reported true. Null entries count as done with false. n and dothat are
    /// shared by all the item callbacks, so items may finish synchronously inside the loop or later
    /// in any order. Example: three entries where the first reports false, the second is null and
    /// the third reports true; n goes 0→1→2→3 and action gets true.
    /// </summary>
    private static void Batch<T>(List<T> target, Action<T, Action<bool>> itemdo, Action<bool> action) where T : class
    {
        // A null or empty list reports false at once, so the caller's completion still runs for
        // these inputs.
        if (null == target)
        {
            action?.Invoke(false);
            return;
        }

        bool dothat = false;
        int n = 0;
        // alln is taken before the loop and the completion test compares against it, so the list
        // must keep its size while items are pending.
        int alln = target.Count;
        if (alln == 0)
        {
            action?.Invoke(false);
            return;
        }

        for (int i = 0; i < target.Count; i++)
        {
            T t = target[i];

            if (t == null)
            {
                n++;
                // Checked here as well as in the item callback because the last entry may be null,
                // and then no item callback would bring n up to the total.
                if (alln == n)
                {
                    //都执行完了。
                    action?.Invoke(dothat);
                }
            }
            else
            {
                // Completion is counted by calls to this delegate, so each item must call it
                // exactly once; a missing call means action is never invoked.
                itemdo?.Invoke(t, delegate(bool bb)
                {
                    if (bb)
                    {
                        dothat = true;
                    }

                    n++;
                    if (alln == n)
                    {
                        action?.Invoke(dothat);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Turns a screen point into a ray from camera23D and casts it up to 10000 units against the
    /// ActivateModelViewer layer mask. It returns the ModelAttrModifier on the hit object itself
    /// (GetComponent, not its parents), or null when nothing is hit.
    /// </summary>
    private ModelAttrModifier RayMesh(Vector2 v)
    {
        Vector3 p = new Vector3(v.x, v.y, 0);
        Ray ray = camera23D.ScreenPointToRay(p);
        RaycastHit hit;
        LayerMask layermask = (int)ActivateModelViewer.maskLayer;
        if (Physics.Raycast(ray, out hit, 10000, layermask))
        {
            Transform t = hit.transform;
            if (t == null)
            {
                return null;
            }
            else
            {
                return t.GetComponent<ModelAttrModifier>();
            }
        }

        return null;
    }


    /// <summary>
    /// Business-model route for textures. It passes the component and the hit modifier (which the
    /// list callers pass as null) to ChangeMeshModelTexture, with action as the completion. On a
    /// null mesh or component, action gets false at once, so Batch counting still completes.
    /// </summary>
    private static void ApplyComponentTextureModelMesh(NewCustomPlaneMesh mesh, ModelAttrModifier fier,
        BelraDor.BasicComponent arg1, Action<bool> action)
    {
        if (null == mesh || null == arg1)
        {
            action?.Invoke(false);
            return;
        }

        var id = arg1.id;
        if (mesh == null)
        {
            action?.Invoke(false);
            return;
        }

        mesh.ChangeMeshModelTexture(arg1, fier, action);
    }

    /// <summary>
    /// Synchronous route for textures, keyed by arg1.id; it returns the result of the final setter.
    /// The plane case is tested inside the NewCustomMesh branch, then NewCustomPlaneBrickMesh is
    /// checked, and any other NewMeshBase returns false.
    /// </summary>
    private static bool ApplyComponentTextureCustomMesh(NewMeshBase target, BelraDor.BasicComponent arg1, bool shiying_size)
    {
        if (null == arg1) return false;

        var id = arg1.id;
        if (target == null) return false;

        if (target is NewCustomMesh)
        {
            if (target is NewCustomPlaneMesh)
            {
                var mesh = target as NewCustomPlaneMesh;
                if (null == mesh)
                {
                    return false;
                }

                // Every line mesh found on the plane gets the same texture id first. Their results
                // are not counted; only the plane's own setter decides the return value.
                var lines = mesh.FindLineMeshs();
                if (lines != null)
                {
                    for (var i = 0; i < lines.Count; i++)
                    {
                        lines[i]?.SetTextureID(id);
                    }
                }

                // A jigsaw plane takes the id as its gap texture instead of its main texture.
                if (mesh.CheckIsJigsaw())
                {
                    return mesh.SetGapTextureID(id);
                }

                return mesh.SetTextureID(id);
            }
            else
            {
                var mesh = target as NewCustomMesh;
                if (null == mesh)
                {
                    return false;
                }

                return mesh.SetTextureID(id);
            }
        }

        if (target is NewCustomPlaneBrickMesh)
        {
            var mesh = target as NewCustomPlaneBrickMesh;

            if (null == mesh)
            {
                return false;
            }

            // A brick changes texture only through the plane it belongs to, so a brick with no
            // owning plane fails.
            var belong = mesh.GetBelong<NewCustomPlaneMesh>();

            if (belong == null)
            {
                return false;
            }

            var h = arg1.height;
            var w = arg1.width;

            // With shiying_size set and both component sizes non-zero, the jigsaw entry at this
            // brick's product index is resized (length from height, width from width). The
            // parameters are then pushed back with SetJigsawPar before the texture is set.
            // Example: height 600 and width 300 set length 600 and width 300 at that index, while
            // width 0 leaves the size unchanged.
            if (shiying_size)
            {
                if (h != 0 && w != 0)
                {
                    if (belong != null && belong.GetJigsaw() != null)
                    {
                        belong.GetJigsaw().SetJigsawLength(mesh.GetProductIndex(),h);
                        belong.GetJigsaw().SetJigsawWidth(mesh.GetProductIndex(),w);
                        belong.SetJigsawPar(belong.GetJigsaw().par);
                    }
                }
            }
            return mesh.SetBelongTextureID(id);
        }
        return false;
    }


    /// <summary>
    /// If the hit carries a NewMeshBase, it takes the synchronous route and is refreshed only on
    /// success. Otherwise the nearest parent NewCustomPlaneMesh takes the business-model route and
    /// is refreshed in the callback whatever the result.
    /// </summary>
    public void ApplyComponentTexture(Vector2 v, BelraDor.BasicComponent arg1, bool shiying_size)
    {
        ModelAttrModifier fier = RayMesh(v);
        if (fier == null)
        {
            return;
        }

        var mesh = fier.GetComponent<NewMeshBase>();
        if (mesh != null)
        {
            if (ApplyComponentTextureCustomMesh(mesh, arg1, shiying_size))
            {
                InitKit(mesh);
                OnChangeData();
            }

            return;
        }
        else
        {
            var meshplane = fier.GetComponentInParent<NewCustomPlaneMesh>();
            if (null == meshplane)
            {
                return;
            }

            ApplyComponentTextureModelMesh(meshplane, fier, arg1, delegate(bool b)
            {
                // The parent plane is refreshed, because this branch runs only when GetComponent
                // found no mesh.
                InitKit(meshplane);
                OnChangeData();
            });
        }
    }

    /// <summary>
    /// Only the first entry's type picks the branch; later entries of another type fail their cast
    /// and report false inside Batch. If the first entry is neither kind, nothing is applied or
    /// refreshed. The completion refreshes all targets and the data once, whether or not any item
    /// succeeded.
    /// </summary>
    public void ApplyComponentTexture(List<GLDrawObj2D> target, BelraDor.BasicComponent arg1,bool shiying_size)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        GLDrawObj2D temp = target[0];
        if (temp is GLDrawObj2DPlaneAre)
        {
            Batch<GLDrawObj2D>(target, delegate(GLDrawObj2D gt, Action<bool> action)
            {
                var mesh = (gt as GLDrawObj2DPlaneAre);
                if (mesh == null || mesh.mng == null)
                {
                    action?.Invoke(false);
                    return;
                }

                // Planes carrying a business model go through the callback route with no modifier;
                // other planes use the synchronous route and report at once.
                if (mesh.mng.CheckHaveBusinessModel())
                {
                    ApplyComponentTextureModelMesh(mesh.mng, null, arg1, action);
                    return;
                }

                var b = ApplyComponentTextureCustomMesh(mesh.mng, arg1, shiying_size);
                action?.Invoke(b);
            }, delegate(bool b)
            {
                InitKits(target);
                OnChangeData();
            });
        }
        else if (temp is GLDrawObj2DPlaneSub)
        {
            Batch<GLDrawObj2D>(target, delegate(GLDrawObj2D gt, Action<bool> action)
            {
                var mesh = (gt as GLDrawObj2DPlaneSub);
                // A sub object is used only when its manager passes CheckIsClear and has a root
                // from GetZdyRoot; the texture then goes to that root, not to the sub object.
                if (mesh == null || mesh.mng == null || mesh.mng == null || !mesh.mng.CheckIsClear() ||
                    mesh.mng.GetZdyRoot() == null)
                {
                    action?.Invoke(false);
                    return;
                }

                if (mesh.mng.GetZdyRoot().CheckHaveBusinessModel())
                {
                    ApplyComponentTextureModelMesh(mesh.mng.GetZdyRoot(), null, arg1, action);
                    return;
                }

                var b = ApplyComponentTextureCustomMesh(mesh.mng.GetZdyRoot(), arg1, shiying_size);
                action?.Invoke(b);
            }, delegate(bool b)
            {
                InitKits(target);
                OnChangeData();
            });
        }
    }

    public void ApplyComponentTexture(List<GLDrawObj3D> target, BelraDor.BasicComponent arg1,bool shiying_size)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        GLDrawObj3D temp = target[0];
        // HouseMesh entries go straight to the synchronous route with their mesh, without any
        // business-model check.
        if (temp is GLDraw.GLDrawObj3DHouseMesh)
        {
            Batch<GLDrawObj3D>(target, delegate(GLDrawObj3D gt, Action<bool> action)
            {
                var mesh = (gt as GLDrawObj3DHouseMesh);
                if (mesh == null || mesh.mesh == null)
                {
                    action?.Invoke(false);
                    return;
                }

                var b = ApplyComponentTextureCustomMesh(mesh.mesh, arg1, shiying_size);
                action?.Invoke(b);
            }, delegate(bool b)
            {
                InitKits(target);
                OnChangeData();
            });
        }
        else if (temp is GLDraw.GLDrawObj3DHouseHQB)
        {
            Batch<GLDrawObj3D>(target, delegate(GLDrawObj3D gt, Action<bool> action)
            {
                var mesh = (gt as GLDrawObj3DHouseHQB);
                if (mesh == null || mesh.belong == null)
                {
                    action?.Invoke(false);
                    return;
                }

                // HQB entries support only the business-model route; an owning plane without a
                // business model reports false.
                if (mesh.belong.CheckHaveBusinessModel())
                {
                    ApplyComponentTextureModelMesh(mesh.belong, null, arg1, action);
                    return;
                }
                else
                {
                    action?.Invoke(false);
                }
            }, delegate(bool b)
            {
                InitKits(target);
                OnChangeData();
            });
        }
        else if (temp is GLDraw.GLDrawObj3DHouseKit)
        {
            // Same rules as the 2D sub branch: only a manager that passes CheckIsClear and has a
            // root is used, and the root receives the texture.
            Batch<GLDrawObj3D>(target, delegate(GLDrawObj3D gt, Action<bool> action)
            {
                var mesh = (gt as GLDrawObj3DHouseKit);
                if (mesh == null || mesh.mng == null || mesh.mng == null || !mesh.mng.CheckIsClear() ||
                    mesh.mng.GetZdyRoot() == null)
                {
                    action?.Invoke(false);
                    return;
                }

                if (mesh.mng.GetZdyRoot().CheckHaveBusinessModel())
                {
                    ApplyComponentTextureModelMesh(mesh.mng.GetZdyRoot(), null, arg1, action);
                    return;
                }

                var b = ApplyComponentTextureCustomMesh(mesh.mng.GetZdyRoot(), arg1, shiying_size);
                action?.Invoke(b);
            }, delegate(bool b)
            {
                InitKits(target);
                OnChangeData();
            });
        }
    }



    /// <summary>
    /// The component's catalogue must exist, and its identity string must equal the numeric value
    /// of SystemIdentity.Model written as text; otherwise nothing happens.
    /// </summary>
    public void ApplyComponentModel(Vector2 v, BelraDor.BasicComponent arg1)
    {
        if (arg1 == null)
        {
            return;
        }

        var cata = ConfigDataManger.Instance.GetCatalogueForID(arg1.cid);
        if (cata == null)
        {
            return;
        }

        if (cata.identity != ((int)SystemIdentity.Model).ToString())
        {
            return;
        }

        ModelAttrModifier fier = RayMesh(v);
        if (fier == null)
        {
            return;
        }

        // The hit object may be the plane itself or a child of it, so the parent search is the
        // fallback.
        var mesh2 = fier.GetComponent<NewCustomPlaneMesh>();
        if (mesh2 == null)
        {
            mesh2 = fier.GetComponentInParent<NewCustomPlaneMesh>();
        }

        if (mesh2 == null)
        {
            return;
        }

        // The model object is created first; the plane is handed over only in the callback,
        // together with the created GameObject.
        SceneInterfaceFunHelper.CreateModelDW(arg1, delegate(GameObject go)
        {
            EditorAnimation.ReceiveModelToSelectMesh(new List<NewCustomPlaneMesh>() { mesh2 }, go);
        }, null);
    }

    /// <summary>
    /// Only a GLDrawObj2DPlaneAre first entry is handled, and any other first entry does nothing.
    /// The Model identity check runs inside that branch, after the catalogue and list checks.
    /// </summary>
    public void ApplyComponentModel(List<GLDrawObj2D> target, BelraDor.BasicComponent arg1)
    {
        if (arg1 == null)
        {
            return;
        }
        var cata = ConfigDataManger.Instance.GetCatalogueForID(arg1.cid);
        if (cata == null)
        {
            return;
        }
        if (target == null || target.Count == 0)
        {
            return;
        }


        GLDrawObj2D temp = target[0];
        if (temp is GLDraw.GLDrawObj2DPlaneAre)
        {
            if (cata.identity != ((int)SystemIdentity.Model).ToString())
            {
                return;
            }

            // The target list is read when the callback runs, not at call time. Each manager is
            // collected once, since several draw objects can share one plane; entries whose
            // managers are P, Q and P yield the list [P, Q].
            SceneInterfaceFunHelper.CreateModelDW(arg1, delegate(GameObject go)
            {
                List<NewCustomPlaneMesh> kitss = new List<NewCustomPlaneMesh>();
                for (int i = 0; i < target.Count; i++)
                {
                    var temp2 = target[i] as GLDrawObj2DPlaneAre;
                    if (temp2 == null)
                    {
                        continue;
                    }

                    var kit = temp2.mng;
                    if (kit == null || kitss.Contains(kit))
                    {
                        continue;
                    }

                    kitss.Add(kit);
                }

                EditorAnimation.ReceiveModelToSelectMesh(kitss, go);
            }, null);
        }
    }

    /// <summary>
    /// HouseMesh, HouseKit and HQB first entries each collect a distinct list of their own field
    /// (mesh, mng or belong) and pass it along with the created model. Any other first entry does
    /// nothing.
    /// </summary>
    public void ApplyComponentModel(List<GLDrawObj3D> target, BelraDor.BasicComponent arg1)
    {
        if (arg1 == null)
        {
            return;
        }
        var cata = ConfigDataManger.Instance.GetCatalogueForID(arg1.cid);
        if (cata == null)
        {
            return;
        }
        if (target == null || target.Count == 0)
        {
            return;
        }


        GLDrawObj3D temp = target[0];
        if (temp is GLDraw.GLDrawObj3DHouseMesh)
        {
            if (cata.identity != ((int)SystemIdentity.Model).ToString())
            {
                return;
            }

            SceneInterfaceFunHelper.CreateModelDW(arg1, delegate(GameObject go)
            {
                List<NewCustomMesh> kitss = new List<NewCustomMesh>();
                for (int i = 0; i < target.Count; i++)
                {
                    var temp2 = target[i] as GLDrawObj3DHouseMesh;
                    if (temp2 == null)
                    {
                        continue;
                    }

                    var kit = temp2.mesh;
                    if (kit == null || kitss.Contains(kit))
                    {
                        continue;
                    }

                    kitss.Add(kit);
                }

                EditorAnimation.ReceiveModelToSelectMesh(kitss, go);
            }, null);
        }
        else if (temp is GLDraw.GLDrawObj3DHouseKit)
        {
            if (cata.identity != ((int)SystemIdentity.Model).ToString())
            {
                return;
            }

            SceneInterfaceFunHelper.CreateModelDW(arg1, delegate(GameObject go)
            {
                // This branch collects NewPlaneMeshKit managers rather than meshes, so
                // ReceiveModelToSelectMesh receives a different list type here than in the other
                // branches.
                List<NewPlaneMeshKit> kitss = new List<NewPlaneMeshKit>();
                for (int i = 0; i < target.Count; i++)
                {
                    var temp2 = target[i] as GLDrawObj3DHouseKit;
                    if (temp2 == null)
                    {
                        continue;
                    }

                    var kit = temp2.mng;
                    if (kit == null || kitss.Contains(kit))
                    {
                        continue;
                    }

                    kitss.Add(kit);
                }

                EditorAnimation.ReceiveModelToSelectMesh(kitss, go);
            }, null);
        }
        else if (temp is GLDraw.GLDrawObj3DHouseHQB)
        {
            if (cata.identity != ((int)SystemIdentity.Model).ToString())
            {
                return;
            }

            SceneInterfaceFunHelper.CreateModelDW(arg1, delegate(GameObject go)
            {
                List<NewCustomPlaneMesh> kitss = new List<NewCustomPlaneMesh>();
                for (int i = 0; i < target.Count; i++)
                {
                    var temp2 = target[i] as GLDrawObj3DHouseHQB;
                    if (temp2 == null)
                    {
                        continue;
                    }

                    var kit = temp2.belong;
                    if (kit == null || kitss.Contains(kit))
                    {
                        continue;
                    }

                    kitss.Add(kit);
                }

                EditorAnimation.ReceiveModelToSelectMesh(kitss, go);
            }, null);
        }

    }




    /// <summary>
    /// Business-model route for materials; it makes the same checks as the texture counterpart and
    /// ends in ChangeMeshModelMaterial with action as the completion.
    /// </summary>
    private static void ApplyComponentMaterialModelMesh(NewCustomPlaneMesh mesh, ModelAttrModifier fier,
        BelraDor.BasicComponent arg1, Action<bool> action)
    {
        if (null == mesh || null == arg1)
        {
            action?.Invoke(false);
            return;
        }

        var id = arg1.id;
        if (mesh == null)
        {
            action?.Invoke(false);
            return;
        }

        mesh.ChangeMeshModelMaterial(arg1, fier, action);
    }

    /// <summary>
    /// Synchronous route for materials, keyed by arg1.name rather than the id. It uses the same
    /// type dispatch as the texture version but has no size adaptation for bricks.
    /// </summary>
    private static bool ApplyComponentMaterialCustomMesh(NewMeshBase target, BelraDor.BasicComponent arg1)
    {
        if (null == arg1) return false;

        var name = arg1.name;
        if (target == null) return false;

        if (target is NewCustomMesh)
        {
            if (target is NewCustomPlaneMesh)
            {
                var mesh = target as NewCustomPlaneMesh;
                if (null == mesh)
                {
                    return false;
                }

                // Line meshes always receive the name as their gap material, whether or not the
                // plane is a jigsaw, and their results are not counted.
                var lines = mesh.FindLineMeshs();
                if (lines != null)
                {
                    for (var i = 0; i < lines.Count; i++)
                    {
                        lines[i]?.SetGapMaterialName(name);
                    }
                }

                // A jigsaw plane takes the name as its gap material; other planes take it as their
                // main material.
                if (mesh.CheckIsJigsaw())
                {
                    return mesh.SetGapMaterialName(name);
                }

                return mesh.SetMaterialName(name);
            }
            else
            {
                var mesh = target as NewCustomMesh;
                if (null == mesh)
                {
                    return false;
                }

                return mesh.SetMaterialName(name);
            }
        }

        if (target is NewCustomPlaneBrickMesh)
        {
            var mesh = target as NewCustomPlaneBrickMesh;

            if (null == mesh)
            {
                return false;
            }

            var belong = mesh.GetBelong<NewCustomPlaneMesh>();

            if (belong == null)
            {
                return false;
            }

            // Returns the result of SetBelongMaterialName; the owner lookup above only makes
            // bricks without an owning plane fail.
            return mesh.SetBelongMaterialName(name);
        }

        return false;
    }


    /// <summary>
    /// Mirrors the point form of ApplyComponentTexture. A hit carrying a NewMeshBase uses the
    /// synchronous route and is refreshed only on success; otherwise the parent plane's
    /// business-model route runs and refreshes on any result.
    /// </summary>
    public void ApplyComponentMaterial(Vector2 v, BelraDor.BasicComponent arg1)
    {
        ModelAttrModifier fier = RayMesh(v);
        if (fier == null)
        {
            return;
        }

        var mesh = fier.GetComponent<NewMeshBase>();

        if (mesh != null)
        {
            if (ApplyComponentMaterialCustomMesh(mesh, arg1))
            {
                InitKit(mesh);
                OnChangeData();
            }

            return;
        }
        else
        {
            var meshplane = fier.GetComponentInParent<NewCustomPlaneMesh>();
            if (null == meshplane)
            {
                return;
            }

            ApplyComponentMaterialModelMesh(meshplane, fier, arg1, delegate(bool b)
            {
                InitKit(meshplane);
                OnChangeData();
            });
        }
    }

    /// <summary>
    /// Same branching as the 2D texture list form: the first entry's type picks the branch, and the
    /// completion refreshes whatever the result.
    /// </summary>
    public void ApplyComponentMaterial(List<GLDrawObj2D> target, BelraDor.BasicComponent arg1)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        GLDrawObj2D temp = target[0];
        if (temp is GLDrawObj2DPlaneAre)
        {
            Batch<GLDrawObj2D>(target, delegate(GLDrawObj2D gt, Action<bool> action)
            {
                var mesh = (gt as GLDrawObj2DPlaneAre);
                if (mesh == null || mesh.mng == null)
                {
                    action?.Invoke(false);
                    return;
                }

                if (mesh.mng.CheckHaveBusinessModel())
                {
                    ApplyComponentMaterialModelMesh(mesh.mng, null, arg1, action);
                    return;
                }

                var b = ApplyComponentMaterialCustomMesh(mesh.mng, arg1);
                action?.Invoke(b);
            }, delegate(bool b)
            {
                InitKits(target);
                OnChangeData();
            });
        }
        else if (temp is GLDrawObj2DPlaneSub)
        {
            Batch<GLDrawObj2D>(target, delegate(GLDrawObj2D gt, Action<bool> action)
            {
                var mesh = (gt as GLDrawObj2DPlaneSub);
                if (mesh == null || mesh.mng == null || mesh.mng == null || !mesh.mng.CheckIsClear() ||
                    mesh.mng.GetZdyRoot() == null)
                {
                    action?.Invoke(false);
                    return;
                }

                if (mesh.mng.GetZdyRoot().CheckHaveBusinessModel())
                {
                    ApplyComponentMaterialModelMesh(mesh.mng.GetZdyRoot(), null, arg1, action);
                    return;
                }

                var b = ApplyComponentMaterialCustomMesh(mesh.mng.GetZdyRoot(), arg1);
                action?.Invoke(b);
            }, delegate(bool b)
            {
                InitKits(target);
                OnChangeData();
            });
        }
    }

    /// <summary>
    /// Same branching as the 3D texture list form: HouseMesh uses only the synchronous route, HQB
    /// only the business-model route, and HouseKit goes through its manager's root.
    /// </summary>
    public void ApplyComponentMaterial(List<GLDrawObj3D> target, BelraDor.BasicComponent arg1)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        GLDrawObj3D temp = target[0];
        if (temp is GLDraw.GLDrawObj3DHouseMesh)
        {
            Batch<GLDrawObj3D>(target, delegate(GLDrawObj3D gt, Action<bool> action)
            {
                var mesh = (gt as GLDrawObj3DHouseMesh);
                if (mesh == null || mesh.mesh == null)
                {
                    action?.Invoke(false);
                    return;
                }

                var b = ApplyComponentMaterialCustomMesh(mesh.mesh, arg1);
                action?.Invoke(b);
            }, delegate(bool b)
            {
                InitKits(target);
                OnChangeData();
            });
        }
        else if (temp is GLDraw.GLDrawObj3DHouseHQB)
        {
            Batch<GLDrawObj3D>(target, delegate(GLDrawObj3D gt, Action<bool> action)
            {
                var mesh = (gt as GLDrawObj3DHouseHQB);
                if (mesh == null || mesh.belong == null)
                {
                    action?.Invoke(false);
                    return;
                }

                if (mesh.belong.CheckHaveBusinessModel())
                {
                    ApplyComponentMaterialModelMesh(mesh.belong, null, arg1, action);
                    return;
                }
                else
                {
                    action?.Invoke(false);
                }
            }, delegate(bool b)
            {
                InitKits(target);
                OnChangeData();
            });
        }
        else if (temp is GLDraw.GLDrawObj3DHouseKit)
        {
            Batch<GLDrawObj3D>(target, delegate(GLDrawObj3D gt, Action<bool> action)
            {
                var mesh = (gt as GLDrawObj3DHouseKit);
                if (mesh == null || mesh.mng == null || mesh.mng == null || !mesh.mng.CheckIsClear() ||
                    mesh.mng.GetZdyRoot() == null)
                {
                    action?.Invoke(false);
                    return;
                }

                if (mesh.mng.GetZdyRoot().CheckHaveBusinessModel())
                {
                    ApplyComponentMaterialModelMesh(mesh.mng.GetZdyRoot(), null, arg1, action);
                    return;
                }

                var b = ApplyComponentMaterialCustomMesh(mesh.mng.GetZdyRoot(), arg1);
                action?.Invoke(b);
            }, delegate(bool b)
            {
                InitKits(target);
                OnChangeData();
            });
        }
    }

    /// <summary>
    /// Shows UI alert text 128; the ApplyComponentZaoXing methods call it when a shape cannot be
    /// applied.
    /// </summary>
    private void AlearTextAddFail()
    {
        SceneInterfaceFunHelper.UI.AlertText(128);
    }

    /// <summary>
    /// 应用错项对其
    /// </summary>
    /// <param name="v"></param>
    /// <param name="arg1"></param>
    /// <param name="callback"></param>
    public void ApplyComponentZaoXing(Vector2 v, BelraDor.BasicComponent arg1, Action<List<CPlane>> callback)
    {
        // A miss alerts the user, unlike the texture and material point forms, which return
        // silently.
        ModelAttrModifier fier = RayMesh(v);
        if (fier == null)
        {
            AlearTextAddFail();
            return;
        }

        // A brick hit is resolved to its owning plane, so the shape is always applied to a
        // NewCustomPlaneMesh.
        var mesh = fier.GetComponent<NewCustomPlaneMesh>();
        if (mesh == null)
        {
            //可能是砖块.
            var mesh2 = fier.GetComponent<NewCustomPlaneBrickMesh>();
            if (mesh2 != null)
            {
                //寻找他的主人是谁 再用主人的声明的CCPlane组合数据 去刷新造型.
                mesh = mesh2.GetBelong<NewCustomPlaneMesh>();
            }
        }

        if (mesh == null)
        {
            AlearTextAddFail();
            return;
        }

        // On success the data change is reported before callback receives the chosen CPlane list;
        // on failure only the alert is shown.
        NewPlaneMeshKit.AddComponentZaoXing(new List<NewCustomPlaneMesh>() { mesh }, arg1,
            delegate(bool b, List<CPlane> choose)
            {

                if (b)
                {
                    OnChangeData();
                    callback?.Invoke(choose);
                }
                else
                {
                    AlearTextAddFail();
                }
            });
    }

    public void ApplyComponentZaoXing(List<GLDrawObj2D> target, BelraDor.BasicComponent arg1, Action<List<CPlane>> callback)
    {
        // An empty or null selection falls back to the field mngs when CheckIsSingeRect is true;
        // otherwise it returns with no alert and no callback.
        if (target == null || target.Count == 0)
        {
            if (CheckIsSingeRect())
            {
                NewPlaneMeshKit.AddComponentZaoXing(mngs, arg1,
                    delegate(bool b, List<CPlane> choose)
                    {
                        if (b)
                        {
                            OnChangeData();
                            callback?.Invoke(choose);
                        }
                        else
                        {
                            AlearTextAddFail();
                        }
                    });
            }
            return;
        }

        GLDrawObj2D temp = target[0];
        // Collects each distinct plane from the area entries, skipping entries of other types or
        // without a manager. The list is passed on even if it ends up empty.
        if (temp is GLDraw.GLDrawObj2DPlaneAre)
        {
            List<NewCustomPlaneMesh> blackBoards = new List<NewCustomPlaneMesh>();
            for (int i = 0; i < target.Count; i++)
            {
                var tt = target[i] as GLDrawObj2DPlaneAre;
                if (tt == null)
                {
                    continue;
                }

                var bb = tt.mng;
                if (bb == null || blackBoards.Contains(bb))
                {
                    continue;
                }

                blackBoards.Add(bb);
            }

            NewPlaneMeshKit.AddComponentZaoXing(blackBoards, arg1,
                delegate(bool b, List<CPlane> choose)
                {
                    if (b)
                    {
                        OnChangeData();
                        callback?.Invoke(choose);
                    }
                    else
                    {
                        AlearTextAddFail();
                    }
                });
        }
        else if (temp is GLDraw.GLDrawObj2DPlaneSub)
        {
            // Sub entries contribute their NewPlaneMeshKit managers instead of planes,
            // deduplicated the same way.
            List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
            for (int i = 0; i < target.Count; i++)
            {
                var tt = target[i] as GLDrawObj2DPlaneSub;
                if (tt == null)
                {
                    continue;
                }

                var bb = tt.mng;
                if (bb == null || kits.Contains(bb))
                {
                    continue;
                }

                kits.Add(bb);
            }

            // Handles the result as the area branch does: report and callback on success, alert on
            // failure. If the first entry is neither an area nor a sub, nothing is applied.
            NewPlaneMeshKit.AddComponentZaoXing(kits, arg1,
                delegate(bool b, List<CPlane> choose)
                {
                    if (b)
                    {
                        OnChangeData();
                        callback?.Invoke(choose);
                    }
                    else
                    {
                        AlearTextAddFail();
                    }
                });
        }
    }

}
