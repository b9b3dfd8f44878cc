/*
 * Applies a chosen catalogue component to scene objects in the house editor, as a texture, as a
 * material, or as a replacement or newly added model. It handles a single dragged target or a
 * clicked multi-selection. Each public entry checks its inputs, then branches on the runtime type
 * of the target draw object, or on the components found on the ModelAttrModifier's GameObject, and
 * hands the work to the matching helper, mostly through a bool completion callback. A reported
 * success ends in OnChangeData; its third argument is true only on the paths that change
 * ModelGroupCtl-based house models. Dropping a door or window onto a wall goes through
 * DragDoorWindowForWall: it measures a temporary instance, finds the wall and the offset along it,
 * adds the opening to the house data, and re-initialises the related walls and room meshes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Data.House.Client;

public partial class HouseEditorControlMng : EditorControlMng
{
    // 拖拽材质替换补到地上的模型的时候
    public void MngReplaceTextureDrag(GLDraw.GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BelraDor.BasicComponent compontentConfig)
    {
        // Both the component and the modifier are needed on every path. The fallback branch reads
        // fier's GameObject, and every helper below receives fier as the object to retexture.
        if (compontentConfig == null || fier == null)
        {
            // 不合规
            return;
        }

        // The type tests run top to bottom, so an object that passes more than one test takes the
        // first branch that matches.
        if (target is GLDraw.GLDrawObj3DHouseHQB)
        {GLDraw.GLDrawObj3DHouseHQB empTarget = target as GLDraw.GLDrawObj3DHouseHQB;
            // The as-cast cannot fail after the is-test, but an HQB without belong is ignored and
            // nothing changes.
            if (empTarget == null || empTarget.belong == null)
            {
                return;
            }

            // The result arrives through the callback, not as a return value. Data is saved only
            // when it reports true.
            empTarget.ChangeMeshModelTexture(compontentConfig, fier, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, false); 
                }
            });
        }
        else if (target is GLDraw.GLDrawObj3DHouseModel)
        {
            // For house models only fier and the component are passed; the draw object itself
            // serves only for the type test. Success saves with the third flag set to true.
            HouseUtils.UModel.ChangeTexture(fier, compontentConfig, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, true);
                }
            });
        }
        else if (target is GLDraw.IGLDrawObjDoorWindowPCChange_TexMat)
        {GLDraw.IGLDrawObjDoorWindowPCChange_TexMat empTarget = target as GLDraw.IGLDrawObjDoorWindowPCChange_TexMat;
            if (empTarget == null)
            {
                return;
            }

            // Objects that implement the door/window texture interface change their own texture,
            // and fier is passed along.
            empTarget.ChangeDoorWindowTexture(compontentConfig, fier, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });
        }
        else
        {NewCustomPlaneBrickMesh mesh1 = fier.gameObject.GetComponent<NewCustomPlaneBrickMesh>();
            // Any other target falls back to components on fier's GameObject: a brick mesh is
            // tried first, then a generic custom mesh. If neither is present, the drop changes
            // nothing.
            if (mesh1 != null)
            {
                // 针对砖和瓦
                // 相当于拿取父节点
                NewCustomPlaneMesh mesh2 = mesh1.GetBelong<NewCustomPlaneMesh>();
                // A brick without an owning plane is left untouched, because the texture is stored
                // through that plane.
                if (mesh2 == null)
                {
                    return;
                }

                // 砖和瓦是特殊材质,多贴图(设置的时候设为多贴图)
                if (mesh1.SetBelongTextureID(compontentConfig.id))
                {
                    // The owning plane is re-initialised, and the data saved, only when
                    // SetBelongTextureID reports true, so an id that was not accepted causes no
                    // rebuild.
                    mesh2.Init();
                    OnChangeData(false, false, false);
                }
            }
            else
            {
                NewCustomMesh mesh = fier.gameObject.GetComponent<NewCustomMesh>();
                if (mesh != null)
                {
                    // The hit mesh is always the first entry. If it is a plane mesh, the meshes
                    // returned by FindLineMeshs are appended so they take the same texture in the
                    // same call.
                    List<NewCustomMesh> ms = new List<NewCustomMesh>()
                    {
                        mesh,
                    };

                    if (mesh is NewCustomPlaneMesh)
                    {
                        NewCustomPlaneMesh panel = mesh as NewCustomPlaneMesh;
                        if (panel != null)
                        {
                            List<NewCustomMesh> linem = panel.FindLineMeshs();
                            if (linem != null)
                            {
                                ms.AddRange(linem);
                            }
                        }
                    }

                    // hitpos is forwarded unchanged and may be null.
                    HouseUtils.UMesh.ChangeTexture(ms, compontentConfig, fier, hitpos, (b) =>
                    {
                        if (b)
                        {
                            OnChangeData(false, false, false);
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// The branch is chosen from the first element's type only. The casts inside each branch drop
    /// elements of any other type, so in a mixed selection only the items matching the first one
    /// change.
    /// </summary>
    public void MngReplaceMaterailClick(List<GLDraw.GLDrawObj3D> target, BelraDor.BasicComponent compontentConfig)
    {
        if (compontentConfig == null || target == null || target.Count == 0)
        {
            // 不合规
            return;
        }
        // A null first element ends the call even when later elements are valid.
        GLDraw.GLDrawObj3D first = target[0];
        if (first == null)
        {
            // 显然出错了
            return;
        }

        if (first is GLDraw.GLDrawObj3DHouseMesh)
        {
            // Mesh draw objects without an underlying mesh are skipped, so the list may be empty
            // when it reaches ChangeMaterial.
            List<NewCustomMesh> meshs = new List<NewCustomMesh>();
            for (int i = 0; i < target.Count; i++)
            {GLDraw.GLDrawObj3DHouseMesh mshdraw = target[i] as GLDraw.GLDrawObj3DHouseMesh;
                if (mshdraw != null && mshdraw.mesh != null)
                {
                    meshs.Add(mshdraw.mesh);
                }
            }

            // The two nulls take the place of the modifier and hit position that the drag path
            // passes. The callback releases the list and then saves on success.
            HouseUtils.UMesh.ChangeMaterial(meshs, compontentConfig, null, null, (b) =>
            {
                meshs.Clear();
                meshs = null;

                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });
        }
        else if (first is GLDraw.GLDrawObj3DHouseKit)
        {
            List<NewCustomMesh> meshs = new List<NewCustomMesh>();
            for (int i = 0; i < target.Count; i++)
            {GLDraw.GLDrawObj3DHouseKit mshdraw = target[i] as GLDraw.GLDrawObj3DHouseKit;
                if (mshdraw != null && mshdraw.mng != null)
                {
                    NewPlaneMeshKit kitpmsh = mshdraw.mng;
                    if (kitpmsh == null)
                    {
                        continue;
                    }
                    // Kits failing CheckIsClear are skipped. For the others, the mesh returned by
                    // GetZdyRoot receives the material.
                    if (!kitpmsh.CheckIsClear())
                    {
                        continue;
                    }

                    NewCustomRootPlaneMesh tttmsh = kitpmsh.GetZdyRoot();
                    if (tttmsh == null)
                    {
                        // 不应该进入
                        continue;
                    }

                    meshs.Add(tttmsh);
                }
            }

            HouseUtils.UMesh.ChangeMaterial(meshs, compontentConfig, null, null, (b) =>
            {
                meshs.Clear();
                meshs = null;

                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });
        }
        else if (first is GLDraw.GLDrawObj3DHouseHQB)
        {
            List<GLDraw.GLDrawObj3DHouseHQB> meshs = new List<GLDraw.GLDrawObj3DHouseHQB>();
            for (int i = 0; i < target.Count; i++)
            {GLDraw.GLDrawObj3DHouseHQB mshdraw = target[i] as GLDraw.GLDrawObj3DHouseHQB;
                if (mshdraw != null)
                {
                    meshs.Add(mshdraw);
                }
            }

            // All HQB targets are changed in one call, which reports through a single callback.
            GLDraw.GLDrawObj3DHouseHQB.ChangeMeshModelMaterial(compontentConfig, meshs, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });
            meshs.Clear();
            meshs = null;
        }
        else if (first is GLDraw.GLDrawObj3DHouseModel)
        {
            // Every ModelGroupCtl of every model draw object is flattened into one list.
            List<ModelGroupCtl> attachs = new List<ModelGroupCtl>();

            for (int i = 0; i < target.Count; i++)
            {GLDraw.GLDrawObj3DHouseModel aidraw = target[i] as GLDraw.GLDrawObj3DHouseModel;
                if (aidraw != null && aidraw.list != null)
                {
                    attachs.AddRange(aidraw.list);
                }
            }

            // The model material change returns its result directly, so the save decision is made
            // right here.
            if (HouseUtils.UModel.ChangeMaterial(attachs, compontentConfig))
            {
                OnChangeData(false, false, true);
            }
            attachs.Clear();
            attachs = null;
        }
        else if (first is GLDraw.IGLDrawObjDoorWindowPCChange_TexMat)
        {
            // Each item reports separately, so completion is counted. cur rises once per item,
            // either when the item is skipped for not implementing the interface or when its
            // callback fires. When cur reaches all (target.Count), one save is made if any change
            // succeeded. Example: three items, the first skipped, the second reporting true, the
            // third false; cur reaches 3 on the third callback, b_ok is true, and OnChangeData
            // runs once.
            bool b_ok = false;

            int all = target.Count;
            int cur = 0;
            for (int i = 0; i < target.Count; i++)
            {GLDraw.IGLDrawObjDoorWindowPCChange_TexMat empdraw = target[i] as GLDraw.IGLDrawObjDoorWindowPCChange_TexMat;
                if (empdraw == null)
                {
                    // A skipped item must also advance the count; otherwise, when the last item to
                    // finish is a skipped one, the save would never be reached.
                    if (all == ++cur)
                    {
                        if (b_ok)
                        {
                            OnChangeData(false, false, false);
                        }
                    }
                    continue;
                }
                // b_ok and cur are captured by each lambda and shared among all of them, which is
                // what lets the last completion see the earlier results.
                empdraw.ChangeDoorWindowMaterial(compontentConfig, null, (b) =>
                {
                    if (b)
                    {
                        b_ok = true;
                    }
                    if (all == ++cur)
                    {
                        if (b_ok)
                        {
                            OnChangeData(false, false, false);
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// Follows the same dispatch as the texture drag above, but calls the material variants. The
    /// brick/tile case stores the component name instead of its id.
    /// </summary>
    public void MngReplaceMaterailDrag(GLDraw.GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BelraDor.BasicComponent compontentConfig)
    {
        if (compontentConfig == null || fier == null)
        {
            // 不合规
            return;
        }

        if (target is GLDraw.GLDrawObj3DHouseHQB)
        {GLDraw.GLDrawObj3DHouseHQB empTarget = target as GLDraw.GLDrawObj3DHouseHQB;
            if (empTarget == null || empTarget.belong == null)
            {
                return;
            }

            empTarget.ChangeMeshModelMaterial(compontentConfig, fier, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });
        }
        else
        if (target is GLDraw.GLDrawObj3DHouseModel)
        {
            // As in the click path, the model material change returns its result directly.
            if (HouseUtils.UModel.ChangeMaterial(fier, compontentConfig))
            {
                OnChangeData(false, false, true);
            }
        }
        else if (target is GLDraw.IGLDrawObjDoorWindowPCChange_TexMat)
        {GLDraw.IGLDrawObjDoorWindowPCChange_TexMat empTarget = target as GLDraw.IGLDrawObjDoorWindowPCChange_TexMat;
            if (empTarget == null)
            {
                return;
            }

            empTarget.ChangeDoorWindowMaterial(compontentConfig, fier, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });
        }
        else
        {NewCustomPlaneBrickMesh mesh1 = fier.gameObject.GetComponent<NewCustomPlaneBrickMesh>();
            // The fallback order is the same as in the texture drag: brick mesh first, then
            // generic custom mesh.
            if (mesh1 != null)
            {
                // 针对砖和瓦
                // 相当于拿取父节点
                NewCustomPlaneMesh mesh2 = mesh1.GetBelong<NewCustomPlaneMesh>();
                if (mesh2 == null)
                {
                    return;
                }

                // 砖和瓦是特殊材质
                if (mesh1.SetBelongMaterialName(compontentConfig.name))
                {
                    // Brick and tile materials are recorded by component name, while textures use
                    // the id. The plane is re-initialised only when the name was accepted.
                    mesh2.Init();
                    OnChangeData(false, false, false);
                }
            }
            else
            {
                NewCustomMesh mesh = fier.gameObject.GetComponent<NewCustomMesh>();
                if (mesh != null)
                {
                    List<NewCustomMesh> ms = new List<NewCustomMesh>()
                    {
                        mesh,
                    };

                    if (mesh is NewCustomPlaneMesh)
                    {
                        NewCustomPlaneMesh panel = mesh as NewCustomPlaneMesh;
                        if (panel != null)
                        {
                            List<NewCustomMesh> linem = panel.FindLineMeshs();
                            if (linem != null)
                            {
                                ms.AddRange(linem);
                            }
                        }
                    }

                    // The hit mesh and, for planes, its line meshes get the material together;
                    // hitpos may be null.
                    HouseUtils.UMesh.ChangeMaterial(ms, compontentConfig, fier, hitpos, (b) =>
                    {
                        if (b)
                        {
                            OnChangeData(false, false, false);
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Replaces the models of a clicked selection with the component. The branch follows the first
    /// element's type, and the catalogue identity decides whether the component fits that type.
    /// callback receives the resulting draw objects on the kit, HQB, single-model and door/window
    /// paths.
    /// </summary>
    public void MngReplaceModelClick(List<GLDraw.GLDrawObj3D> target, BelraDor.BasicComponent compontentConfig, System.Action<List<GLDraw.GLDrawObj3D>> callback)
    {
        if (compontentConfig == null || target == null || target.Count == 0)
        {
            // 不合规
            return;
        }
        GLDraw.GLDrawObj3D first = target[0];
        if (first == null)
        {
            // 显然出错了
            return;
        }

        // Every branch below except the model branch, including the door/window conditions,
        // dereferences eee_cg, so a missing catalogue ends the call for those targets.
        Config.Catalogue eee_cg = ConfigDataManger.Instance.GetCatalogueForID(compontentConfig.cid);
        if (eee_cg == null && !(first is GLDraw.GLDrawObj3DHouseModel))
        {
            return;
        }

        if (first is GLDraw.GLDrawObj3DHouseMesh)
        {
            // Mesh, kit and HQB targets accept only a catalogue whose identity string equals the
            // text of 137. Any other catalogue ends the call without change.
            if (eee_cg.identity != 137.ToString())
            {
                return;
            }

            // The created instance is measured with GetModelSize and converted with
            // ConvertComponent. The measured sizes are copied onto the converted data, and the
            // instance is then destroyed.
            SceneInterfaceFunHelper.CreateModelDW(compontentConfig, (_obj) =>
            {
                if (_obj != null)
                {
                    float x = 0;
                    float y = 0;
                    float z = 0;
                    Vector3 center = Vector3.zero;
                    // GetModelSize fills x, y and z, which the assignments below map to length,
                    // height and width in that order.
                    SceneInterfaceFunHelper.GetModelSize(_obj, ref x, ref y, ref z, ref center);
                    ModelClass.ComponentModel a = ModelConvertJson.ConvertComponent(_obj.GetComponent<ModelGroupCtl>(), true, null);
                    a.length = x;
                    a.height = y;
                    a.width = z;
                    a.center = center;

                    // DestroyImmediate removes the temporary instance at once instead of at the
                    // end of the frame.
                    UnityEngine.Object.DestroyImmediate(_obj);
                }
            }, null);
        }
        else if (first is GLDraw.GLDrawObj3DHouseKit)
        {
            if (eee_cg.identity != 137.ToString())
            {
                return;
            }
            // All of the work happens inside the creation callback, and only when callback is
            // non-null; with a null callback nothing in the selection changes.
            SceneInterfaceFunHelper.CreateModelDW(compontentConfig, (obj) =>
            {
                if (callback != null)
                {
                    List<NewCustomMesh> mshs = new List<NewCustomMesh>();

                    // ret gets one clone for each kit in the selection; mshs gathers the root
                    // meshes that will receive the material.
                    List<GLDraw.GLDrawObj3D> ret = new List<GLDraw.GLDrawObj3D>();
                    for (int i = 0; i < target.Count; i++)
                    {GLDraw.GLDrawObj3DHouseKit nfirst = target[i] as GLDraw.GLDrawObj3DHouseKit;
                        if (nfirst != null)
                        {
                            // 材质替换
                            if (nfirst.mng != null && nfirst.mng.CheckIsClear())
                            {
                                // The original kit's root mesh joins the material list only when
                                // its kit passed CheckIsClear.
                                NewCustomRootPlaneMesh zmsh = nfirst.mng.GetZdyRoot();
                                if (zmsh != null)
                                {
                                    mshs.Add(zmsh);
                                }
                            }

                            // 一対一替换
                            GLDraw.GLDrawObj3D need = nfirst.CloneSelf(nfirst.cam);

                            // The promotion option found by component id supplies ptWidth,
                            // ptHeight and ptDepth, which are rounded below for the clone's
                            // resize.
                            Config.ComponentPromotionOption cc = DAL.Config.FindComponentPromotion(compontentConfig.id);

                            // Every clone is added to ret before the checks below, so clones
                            // skipped for lacking a kit manager or kit data are still returned.
                            ret.Add(need);
                            // Clones that are not ground objects get a GLDrawTagCanDelete
                            // component on obj_extra.
                            if (!(need is GLDraw.GLDrawObj3DHouseGround))
                            {
                                ZalreRen.CommonToolkit.AddMissingComponent<GLDraw.GLDrawTagCanDelete>(need.obj_extra);
                            }

                            if (need is GLDraw.GLDrawObj3DHouseKit)
                            {
                                GLDraw.GLDrawObj3DHouseKit wdk = need as GLDraw.GLDrawObj3DHouseKit;
                                // 组件替换
                                if (wdk.mng == null)
                                {
                                    continue;
                                }
                                Data.House.Client.CKit zzz = wdk.mng.GetDataRef<Data.House.Client.CKit>();
                                if (zzz == null)
                                {
                                    continue;
                                }

                                // Sizes are rounded with Mathf.RoundToInt, which sends halves to
                                // the even neighbour. Example: 599.6, 720.4 and 560.5 become 600,
                                // 720 and 560.
                                zzz.Replace(Mathf.RoundToInt(cc.ptWidth), Mathf.RoundToInt(cc.ptHeight), Mathf.RoundToInt(cc.ptDepth));
                                {
                                    // After the resize, the clone's root mesh also joins the list,
                                    // so the original and the clone can both receive the material.
                                    NewCustomRootPlaneMesh zmsh = wdk.mng.GetZdyRoot();
                                    if (zmsh != null)
                                    {
                                        mshs.Add(zmsh);
                                    }
                                }
                                // On the clone's kit manager, Init runs first and then
                                // TitlCheckMerge, both after the data has been resized.
                                wdk.mng.Init();
                                wdk.mng.TitlCheckMerge();
                            }
                        }
                    }

                    // callback runs on every completion, whatever b is, so the caller gets the
                    // clones even when the material change reports false.
                    HouseUtils.UMesh.ChangeMaterial(mshs, compontentConfig, null, null, (b) =>
                    {
                        if (b)
                        {
                            OnChangeData(false, false, false);
                        }
                        callback(ret);
                    });
                }
            }, null);
        }
        else if (first is GLDraw.GLDrawObj3DHouseHQB)
        {
            if (eee_cg.identity != 137.ToString())
            {
                return;
            }
            // Inside the creation callback, every HQB in the selection receives the component as a
            // material. Once the change reports, callback receives those HQB objects.
            SceneInterfaceFunHelper.CreateModelDW(compontentConfig, (obj2) =>
            {
                if (callback != null)
                {
                    List<GLDraw.GLDrawObj3DHouseHQB> mshs = new List<GLDraw.GLDrawObj3DHouseHQB>();
                    for (int i = 0; i < target.Count; i++)
                    {GLDraw.GLDrawObj3DHouseHQB mshdraw = target[i] as GLDraw.GLDrawObj3DHouseHQB;
                        if (mshdraw != null)
                        {
                            mshs.Add(mshdraw);
                        }
                    }

                    GLDraw.GLDrawObj3DHouseHQB.ChangeMeshModelMaterial(compontentConfig, mshs, (b) =>
                    {
                        if (b)
                        {
                            OnChangeData(false, false, false);
                        }
                        // ret is rebuilt from target rather than taken from mshs, which is cleared
                        // as soon as ChangeMeshModelMaterial returns.
                        List<GLDraw.GLDrawObj3D> ret = new List<GLDraw.GLDrawObj3D>();

                        for (int i = 0; i < target.Count; i++)
                        {GLDraw.GLDrawObj3DHouseHQB mshdraw = target[i] as GLDraw.GLDrawObj3DHouseHQB;
                            if (mshdraw != null)
                            {
                                ret.Add(mshdraw);
                            }
                        }

                        callback(ret);
                    });
                    mshs.Clear();
                    mshs = null;
                }
            }, null);
        }
        else if (first is GLDraw.GLDrawObj3DHouseModel)
        {
            // All model controllers of the selection are combined into one temporary draw object
            // so that the test below sees the whole selection.
            List<ModelGroupCtl> attachs = new List<ModelGroupCtl>();
            for (int i = 0; i < target.Count; i++)
            {GLDraw.GLDrawObj3DHouseModel mdraw = target[i] as GLDraw.GLDrawObj3DHouseModel;
                if (mdraw != null && mdraw.list != null)
                {
                    attachs.AddRange(mdraw.list);
                }
            }

            GLDraw.GLDrawObj3DHouseModel temp = new GLDraw.GLDrawObj3DHouseModel(first.cam, attachs);
            // Replacement runs only when the combined object fails CheckIsDZG and holds exactly
            // one controller. In every other case the method ends with no change and callback is
            // not called.
            if (!temp.CheckIsDZG() && temp.list.Count == 1)
            {
                // CreateModel builds the new model. Each selected model draw object is then
                // cloned, keeps its name, and has the new model swapped in through
                // AddOrReplaceModel with b_replace set to true.
                SceneInterfaceFunHelper.CreateModel(compontentConfig, (model) =>
                {
                    if (callback != null)
                    {
                        List<GLDraw.GLDrawObj3D> ret = new List<GLDraw.GLDrawObj3D>();
                        for (int x = 0; x < target.Count; x++)
                        {GLDraw.GLDrawObj3DHouseModel aidraw = target[x] as GLDraw.GLDrawObj3DHouseModel;
                            if (aidraw != null)
                            {
                                string aagh = aidraw.name;
                                GLDraw.GLDrawObj3D needd = aidraw.CloneSelf(aidraw.cam);
                                GLDraw.GLDrawObj3DHouseModel need = needd as GLDraw.GLDrawObj3DHouseModel;
                                need.name = aagh;
                                // AddOrReplaceModel invokes both of its callbacks before
                                // returning, so ret is complete by the time callback(ret) runs
                                // below.
                                AddOrReplaceModel(need, model, (lst) =>
                                {
                                    if (lst != null)
                                    {
                                        ret.AddRange(lst);
                                    }
                                }, (b) =>
                                {
                                    if (b)
                                    {
                                        // Each successful replacement saves on its own, so n
                                        // selected models cause n OnChangeData calls.
                                        OnChangeData(false, false, true);
                                    }
                                }, true, compontentConfig);
                            }
                        }
                        callback(ret);
                    }
                });
                return;
            }
        }
        else if ((first is GLDraw.GLDrawObj3DHouseDoor && eee_cg.identity == ((int)E_CatalogueIdentity.D_DOOR).ToString())
            || (first is GLDraw.GLDrawObj3DHousePC && eee_cg.identity == ((int)E_CatalogueIdentity.D_WINDOW).ToString())
            || (first is GLDraw.GLDrawObj3DHouseWindow && eee_cg.identity == ((int)E_CatalogueIdentity.D_WINDOW).ToString()))
        {
            // Door targets accept only door catalogues, and PC or window targets only window
            // catalogues. A mismatch fails every branch condition and the call ends without
            // change.
            List<GLDraw.GLDrawObj3D> ret = new List<GLDraw.GLDrawObj3D>();

            bool b_ok = false;

            int all = target.Count;
            int cur = 0;
            for (int i = 0; i < target.Count; i++)
            {
                // 门窗的替换
                GLDraw.GLDrawObj3DHouseWindow gdo = target[i] as GLDraw.GLDrawObj3DHouseWindow;
                // Before its model changes, a window with a belong has its forward type
                // re-evaluated against the wall above its belong. forward_type is rewritten only
                // when GetWindowForwardType returns true.
                if (gdo != null && gdo.belong != null)
                {
                    CDoorWindow data = gdo.data;
                    if (data.CheckIsWindow())
                    {
                        // 先修改所属箭头类型
                        DWForwardType ft = (DWForwardType)data.forward_type;
                        if (GetWindowForwardType(gdo.belong.FindMngByParents<NewWallMng>(), ref ft))
                        {
                            data.forward_type = (int)ft;
                        }
                    }
                }

                // The completion count works as in the material click path, but the last
                // completion also returns the selection through callback.
                GLDraw.IGLDrawObjDoorWindowPCChange_TexMat empdraw = target[i] as GLDraw.IGLDrawObjDoorWindowPCChange_TexMat;
                if (empdraw == null)
                {
                    if (all == ++cur)
                    {
                        if (b_ok)
                        {
                            OnChangeData(false, false, false);
                        }
                    }
                    continue;
                }
                // Only the component id is passed on; the replacement looks everything else up
                // from it.
                empdraw.ChangeDoorWindowModel(compontentConfig.id, (b) =>
                {
                    if (b)
                    {
                        b_ok = true;
                    }
                    if (all == ++cur)
                    {
                        if (b_ok)
                        {
                            OnChangeData(false, false, false);
                        }
                        // Each element of target, nulls and skipped items included, goes into ret
                        // in its original order.
                        for (int n = 0; n < target.Count; n++)
                        {GLDraw.GLDrawObj3D item = target[n] as GLDraw.GLDrawObj3D;
                            ret.Add(item);
                        }
                        callback(ret);
                    }
                });
            }
        }
    }

    /// <summary>
    /// The component's catalogue identity picks the path. Cabinet components are attached to the
    /// meshes of a custom plane; door and window components replace an existing opening or are
    /// placed on a wall; anything else is created as a free model. callback gets the resulting
    /// controllers plus, on the free-model path, a follow-up action.
    /// </summary>
    public void MngReplaceOrAddModelDrag(GLDraw.GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BelraDor.BasicComponent compontentConfig, System.Action<List<ModelGroupCtl>, System.Action> callback)
    {
        if (compontentConfig == null || fier == null)
        {
            // 不合规
            return;
        }
        // A component whose catalogue cannot be found by cid ends the drag.
        Config.Catalogue cg = ConfigDataManger.Instance.GetCatalogueForID(compontentConfig.cid);
        if (cg == null)
        {
            return;
        }
        // The plane to fill is searched for in this order: the mesh draw object's mesh as a plane,
        // the HQB's belong, fier itself as a plane, and finally the owning plane of a brick on
        // fier.
        if (cg.identity == ((int)E_CatalogueIdentity.D_CABINET).ToString())
        {
            // 针对云柜的自定义设计的(此处为基础对象使用组件进行替换)
            NewCustomPlaneMesh p = null;
            if (target is GLDraw.GLDrawObj3DHouseMesh)
            {GLDraw.GLDrawObj3DHouseMesh bmesh = target as GLDraw.GLDrawObj3DHouseMesh;
                if (bmesh == null || bmesh.mesh == null)
                {
                    return;
                }
                p = bmesh.mesh as NewCustomPlaneMesh;
            }
            else if (target is GLDraw.GLDrawObj3DHouseHQB)
            {GLDraw.GLDrawObj3DHouseHQB hmesh = target as GLDraw.GLDrawObj3DHouseHQB;
                if (hmesh == null || hmesh.belong == null)
                {
                    return;
                }
                p = hmesh.belong;
            }

            // 当成板子找(来取尺寸)
            if (p == null)
            {
                p = fier.GetComponent<NewCustomPlaneMesh>();
            }
            if (p == null)
            {
                NewCustomPlaneBrickMesh bc = fier.GetComponent<NewCustomPlaneBrickMesh>();
                if (bc != null)
                {
                    p = bc.GetBelong<NewCustomPlaneMesh>();
                }
            }

            if (p == null)
            {
                return;
            }

            SceneInterfaceFunHelper.CreateModelDW(compontentConfig, (obj) =>
            {
                // fathObj of the plane's HouseDraw_Base_GL_New must be a PShowGLChild; otherwise a
                // failure toast is shown. For each mesh that CallInStatisic hands over, a
                // controller built from the created object is attached and the mesh's machine
                // model is switched to the component.
                HouseDraw_Base_GL_New draw_draw = p.GetComponent<HouseDraw_Base_GL_New>();
                GLDraw.PShowGLChild ggg = draw_draw.fathObj as GLDraw.PShowGLChild;
                if (ggg is GLDraw.PShowGLChild)
                {
                    if (callback != null)
                    {
                        List<ModelGroupCtl> ret_att = new List<ModelGroupCtl>();
                        ggg.CallInStatisic((mesh) =>
                        {
                            ModelGroupCtl cabinet = ModelGroupCtl.AddModelsGroupCtlToObj(mesh.gameObject, obj);
                            if (cabinet != null)
                            {
                                // 替换橱柜的模型
                                mesh.ChangeMachineModel(compontentConfig, cabinet);
                                ret_att.Add(cabinet);
                            }
                        });

                        // The follow-up action is null here. With a null callback no controller is
                        // attached at all.
                        callback(ret_att, null);
                    }
                }
                else
                {
                    SceneInterfaceFunHelper.ToastNormalNotice("插入智能橱柜 失败");
                    return;
                }
            }, null);
        }
        else if (cg.identity == ((int)E_CatalogueIdentity.D_DOOR).ToString())
        {
            // 门的模型替换
            if (target is GLDraw.GLDrawObj3DHouseDoor)
            {GLDraw.GLDrawObj3DHouseDoor empTarget = target as GLDraw.GLDrawObj3DHouseDoor;
                if (empTarget == null)
                {
                    return;
                }
                // callback is called with the door's model only when the change reports true. A
                // failed change calls nothing.
                empTarget.ChangeDoorWindowModel(compontentConfig.id, (b) =>
                {
                    if (b)
                    {
                        callback(new List<ModelGroupCtl>() { empTarget.model }, null);
                    }
                });
            }
            else if (target is GLDraw.GLDrawObj3DHouseKit)
            {GLDraw.GLDrawObj3DHouseKit empTarget = target as GLDraw.GLDrawObj3DHouseKit;
                if (empTarget == null || empTarget.mng == null)
                {
                    return;
                }

                // Dropping a door on a kit places a new opening on the wall plane found above the
                // kit's manager.
                DragDoorWindowForWall(compontentConfig, cg, empTarget.mng.FindMngByParents<NewWallPlaneMng>(), hitpos);
            }
            else
            {
                // For other targets the wall plane is looked up among fier's parents, then through
                // the wallp of a parent NewWallOtherWallPlane. If both fail, the null makes
                // DragDoorWindowForWall return without change.
                NewWallPlaneMng testParent = fier.GetComponentInParent<NewWallPlaneMng>();
                if (testParent == null) // 支持搜索隔离物体体上的父物体
                {
                    testParent = fier.GetComponentInParent<NewWallOtherWallPlane>()?.wallp;
                }

                DragDoorWindowForWall(compontentConfig, cg, testParent, hitpos);
            }
        }
        else if (cg.identity == ((int)E_CatalogueIdentity.D_WINDOW).ToString())
        {
            // A window target has its forward type re-evaluated as in the click path, and then its
            // model is swapped.
            if (target is GLDraw.GLDrawObj3DHouseWindow)
            {GLDraw.GLDrawObj3DHouseWindow empTarget = target as GLDraw.GLDrawObj3DHouseWindow;
                if (empTarget == null || empTarget.belong == null)
                {
                    return;
                }

                CDoorWindow data = empTarget.data;
                if (data.CheckIsWindow())
                {
                    // 先修改所属箭头类型
                    DWForwardType ft = (DWForwardType)data.forward_type;
                    if (GetWindowForwardType(empTarget.belong.FindMngByParents<NewWallMng>(), ref ft))
                    {
                        data.forward_type = (int)ft;
                    }
                }

                empTarget.ChangeDoorWindowModel(compontentConfig.id, (b) =>
                {
                    if (b)
                    {
                        callback(new List<ModelGroupCtl>() { empTarget.model }, null);
                    }
                });
            }
            else if (target is GLDraw.GLDrawObj3DHousePC)
            {GLDraw.GLDrawObj3DHousePC empTarget = target as GLDraw.GLDrawObj3DHousePC;
                if (empTarget == null)
                {
                    return;
                }
                // PC targets swap their model without the forward-type step.
                empTarget.ChangeDoorWindowModel(compontentConfig.id, (b) =>
                {
                    if (b)
                    {
                        callback(new List<ModelGroupCtl>() { empTarget.model }, null);
                    }
                });
            }
            else if (target is GLDraw.GLDrawObj3DHouseKit)
            {GLDraw.GLDrawObj3DHouseKit empTarget = target as GLDraw.GLDrawObj3DHouseKit;
                if (empTarget == null || empTarget.mng == null)
                {
                    return;
                }

                DragDoorWindowForWall(compontentConfig, cg, empTarget.mng.FindMngByParents<NewWallPlaneMng>(), hitpos);
            }
            else
            {
                NewWallPlaneMng testParent = fier.GetComponentInParent<NewWallPlaneMng>();
                if (testParent == null) // 支持搜索隔离物体体上的父物体
                {
                    testParent = fier.GetComponentInParent<NewWallOtherWallPlane>()?.wallp;
                }
                DragDoorWindowForWall(compontentConfig, cg, testParent, hitpos);
            }
        }
        else
        {
            // Any other catalogue identity creates a free model. Nothing is reparented or saved
            // unless callback is non-null and the caller runs the follow-up.
            SceneInterfaceFunHelper.CreateModel(compontentConfig, (model) =>
            {
                if (callback != null)
                {
                    // The follow-up action is handed to the caller. It runs only when the caller
                    // invokes it, and then reparents the model and writes the scene's models to the house data.
                    callback(new List<ModelGroupCtl>() { model }, () =>
                    {
                        if (model != null)
                        {
                            ModelConvertModel mmm = model.GetComponent<ModelConvertModel>();
                            if (mmm)
                            {
                                // The model now belongs under the model root instead of a mesh, so
                                // belongObjFather is cleared and belongObjMaster is set to the
                                // root.
                                mmm.belongObjFather = null;//原来是mesh，现在是模型
                                mmm.belongObjMaster = SceneInterfaceFunHelper.Model.GetModelRoot();
                                model.transform.parent = mmm.belongObjMaster.transform;
                                // Local x and z are kept while local y is set to 0, which places
                                // the model's origin on the root's local ground plane.
                                model.transform.localPosition = new Vector3(model.transform.localPosition.x, 0, model.transform.localPosition.z);
                            }
                        }
                        OnChangeData(false, false, true);
                    });
                }
            });
        }
    }

    /// <summary>
    /// Adds a new door or window to the wall above wplane at hitpos, then refreshes the affected
    /// walls and room meshes and saves.
    /// </summary>
    private void DragDoorWindowForWall(BelraDor.BasicComponent compontentConfig, Config.Catalogue catalogue, NewWallPlaneMng wplane, Vector3? hitpos)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (catalogue == null)
        {
            return;
        }
        if (wplane == null)
        {
            return;
        }

        NewWallMng wall = wplane.FindMngByParents<NewWallMng>();
        // There must be a wall above the plane and a hit position; otherwise nothing is created.
        if (wall == null || !hitpos.HasValue)
        {
            return;
        }

        // The created object serves only to measure its size and to produce the component data
        // attached to the new opening.
        SceneInterfaceFunHelper.CreateModelDW(compontentConfig, (_obj) =>
        {
            if (_obj != null)
            {
                float x = 0;
                float y = 0;
                float z = 0;
                Vector3 center = Vector3.zero;
                SceneInterfaceFunHelper.GetModelSize(_obj, ref x, ref y, ref z, ref center);
                // 预处理模型数据
                ModelClass.ComponentModel a = ModelConvertJson.ConvertComponent(_obj.GetComponent<ModelGroupCtl>(), true, null);

                // Once destroyed, only x, y, z and a are used from the instance.
                UnityEngine.Object.DestroyImmediate(_obj);//最核心

                // e_door_dk is the starting type, and it is kept when the catalogue is neither a
                // door nor a window.
                Data.House.Client.DWGJType djtp = Data.House.Client.DWGJType.e_door_dk;

                // The hit point is scaled by 1000 and projected to 2D. trans_left and every
                // distance below are measured against this scaled point.
                Vector3 ppp = hitpos.Value * 1000;
                Vector2 nnn = V32Helper.Vector3ToVector2UpDown(ppp);

                int trans_left = 0;

                List<NewWallMng> owns = new List<NewWallMng>();

                // 由小到大，整理数据
                if (!wall.CheckLineIsStraight())
                {
                    // A wall whose line is not straight takes its offset from FindPos on its
                    // centre sub-line, rounded, and it is the only wall in owns.
                    trans_left = Mathf.RoundToInt(HelperClass.WallSubLine.FindPos(wall.GetWallCenterSubLine(), nnn));
                    // 当前墙鼓
                    owns.Add(wall);
                }
                else
                {
                    NewWallPlaneMng bncmng = wplane;

                    if (bncmng != null)
                    {
                        // For a straight wall, FindUnion returns the wall planes joined with this
                        // one. With one plane or none, the single-wall offset above is used.
                        List<NewWallPlaneMng> unionset = wall.FindUnion(bncmng);
                        if (unionset == null || unionset.Count <= 1)
                        {
                            trans_left = Mathf.RoundToInt(HelperClass.WallSubLine.FindPos(wall.GetWallCenterSubLine(), nnn));
                            // 当前墙鼓
                            owns.Add(wall);
                        }
                        else
                        {
                            // Otherwise each joined plane's wall is collected into owns exactly
                            // once.
                            for (int i = 0; i < unionset.Count; i++)
                            {
                                if (unionset[i] == null)
                                {
                                    continue;
                                }

                                NewWallMng tmsh = unionset[i].FindMngByParents<NewWallMng>();
                                if (tmsh == null)
                                {
                                    continue;
                                }

                                if (!owns.Contains(tmsh))
                                {
                                    // 父子关系墙板，同时添加以供计算墙伸缩距离
                                    owns.Add(tmsh);
                                }
                            }

                            bool isfind_in = false;

                            for (int i = 0; i < owns.Count; i++)
                            {
                                NewWallMng ttt = (owns[i]);
                                if (ttt == null)
                                {
                                    continue;
                                }

                                Vector2 start = ttt.GetWallLineStart();
                                Vector2 end = ttt.GetWallLineEnd();

                                Vector2 compare = end - start;
                                Vector2 otherobj = nnn - start;
                                Vector2 otherobj_end = nnn - end;

                                // The point lies between the perpendiculars at both wall ends when
                                // it is within 90 degrees of the wall direction seen from start
                                // and of the reverse direction seen from end. Example: start
                                // (0,0), end (1000,0), point (300,50) gives angles of about 9.5
                                // and 4.1 degrees, so this wall matches.
                                if (Vector2.Angle(otherobj.normalized, compare.normalized) <= 90f &&
                                    Vector2.Angle(otherobj_end.normalized, -compare.normalized) <= 90f)
                                {
                                    // The rotated direction defines the line through start
                                    // perpendicular to the wall. The point's distance to that line
                                    // is the offset from start, 300 in the example above.
                                    Vector2 vc = GeometryHelper.Rotate(compare, 90);
                                    trans_left = Mathf.RoundToInt(GeometryHelper.GetDistance(start, start + vc, nnn));// 求距离
                                    // The matching wall replaces wall, so the opening is added to
                                    // that wall's data and the rooms are checked against it.
                                    wall = ttt;
                                    isfind_in = true;
                                    break;
                                }
                            }
                            if (!isfind_in)
                            {
                                // When no wall contains the point, the nearest endpoint over all
                                // joined walls wins. Nearer to a start gives offset 0; nearer to
                                // an end, ties included, gives the wall length. Example: the point
                                // is 200 from a start and 500 from that wall's end, with no other
                                // endpoint closer, so trans_left becomes 0.
                                float dis = float.MaxValue;
                                // 没有找到，就找距离最近的墙，放在墙前面或者墙后面
                                for (int i = 0; i < unionset.Count; i++)
                                {
                                    if (unionset[i] == null)
                                    {
                                        continue;
                                    }

                                    NewWallMng ttt = (unionset[i].FindMngByParents<NewWallMng>());
                                    if (ttt == null)
                                    {
                                        continue;
                                    }

                                    Vector2 start = ttt.GetWallLineStart();
                                    Vector2 end = ttt.GetWallLineEnd();

                                    float sss = Vector2.Distance(start, nnn);
                                    float eee = Vector2.Distance(end, nnn);
                                    if (sss < eee)
                                    {
                                        if (sss < dis)
                                        {
                                            dis = sss;
                                            trans_left = 0;
                                            wall = ttt;
                                        }
                                    }
                                    else
                                    {
                                        if (eee < dis)
                                        {
                                            dis = eee;
                                            trans_left = Mathf.RoundToInt(Vector2.Distance(start, end));
                                            wall = ttt;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The 1000 defaults remain only when the catalogue is neither door nor window.
                // Doors take the measured length x, height y and distance 0. Windows take x and y
                // and start at 900, which is overwritten just below.
                int trans_length = 1000;
                int trans_height = 1000;
                int trans_dis = 1000;
                bool isSplit = false;// 是否分割
                if (catalogue.identity == (((int)E_CatalogueIdentity.D_DOOR)).ToString())
                {
                    djtp = Data.House.Client.DWGJType.e_door_dk;
                    // A door catalogue whose name contains 推拉 gets e_door_tl; any other door keeps
                    // e_door_dk.
                    if (catalogue.name.Contains("推拉"))
                    {
                        djtp = Data.House.Client.DWGJType.e_door_tl;
                    }

                    trans_length = Mathf.RoundToInt(x);
                    trans_height = Mathf.RoundToInt(y);
                    trans_dis = 0;
                }
                else if (catalogue.identity == (((int)E_CatalogueIdentity.D_WINDOW)).ToString())
                {
                    djtp = Data.House.Client.DWGJType.e_win_yz;

                    trans_length = Mathf.RoundToInt(x);
                    trans_height = Mathf.RoundToInt(y);
                    trans_dis = 900;
                }

                if (catalogue.identity == (((int)E_CatalogueIdentity.D_WINDOW)).ToString())
                {
                    // The window's bottom distance is the scaled hit height minus half the height,
                    // using integer division, clamped at 0. Example: hit y 1.5 and height 1200
                    // give 1500 - 600 = 900; hit y 0.4 gives -200, clamped to 0.
                    trans_dis = Mathf.RoundToInt(hitpos.Value.y * 1000 - trans_height / 2);
                    if (trans_dis < 0)
                    {
                        trans_dis = 0;
                    }
                }

                CDoorWindow cdf = null;
                // The opening is created unsplit with the leftup forward type, and receives the
                // converted component data.
                cdf = DAL.Create.CreateSDoorWindow(djtp, trans_left, trans_length, trans_height, trans_dis, isSplit, DWForwardType.leftup);

                cdf.coms = a;

                // It is added to the centre line data of the wall chosen above.
                // TakeDoorWindowForwardType then may replace the leftup forward type.
                DAL.House.Add(wall.GetDataRef<Data.House.Client.CCenterLine>(), cdf);

                // 特殊门的情况单独计算
                TakeDoorWindowForwardType(cdf, wall);

                // levMng is the wall above the originally dropped plane, which can differ from
                // wall after the search. When it is found, owns is rebuilt from every wall-plane
                // union containing its down or up plane, so all walls joined to it are refreshed;
                // when it is null, the owns from the search stay.
                NewWallMng levMng = wplane.FindMngByParents<NewWallMng>();
                if (levMng != null)
                {
                    owns.Clear();// 此处清空

                    // 先通过up，down，查找对应的竖立平面墙，并添加竖立平面墙对应的所有相关联的墙体
                    List<List<NewWallPlaneMng>> unions = mng.GetUnionsWallPlanes();
                    if (unions != null)
                    {
                        NewWallPlaneMng down = levMng.GetPlaneDown();
                        NewWallPlaneMng up = levMng.GetPlaneUp();

                        for (int i = 0; i < unions.Count; i++)
                        {
                            List<NewWallPlaneMng> waa = unions[i];
                            if (waa != null)
                            {
                                if (down != null)
                                {
                                    if (waa.Contains(down))
                                    {
                                        for (int j = 0; j < waa.Count; j++)
                                        {
                                            NewWallMng wbb = (waa[j]?.FindMngByParents<NewWallMng>());
                                            if (wbb != null)
                                            {
                                                if (!owns.Contains(wbb))
                                                {
                                                    // 添加该竖立墙内所有的链表
                                                    owns.Add(wbb);
                                                }
                                            }
                                        }
                                    }
                                }

                                if (up != null)
                                {
                                    if (waa.Contains(up))
                                    {
                                        for (int j = 0; j < waa.Count; j++)
                                        {
                                            NewWallMng wbb = (waa[j]?.FindMngByParents<NewWallMng>());
                                            if (wbb != null)
                                            {
                                                if (!owns.Contains(wbb))
                                                {
                                                    // 添加该竖立墙内所有的链表
                                                    owns.Add(wbb);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The three passes run over all collected walls in sequence: openings on every
                // wall first, then planes on every wall, then hide/show state, with each pass
                // finished for all walls before the next starts.
                for (int i = 0; i < owns.Count; i++)
                {
                    owns[i]?.InitDoorWindow();
                }
                for (int i = 0; i < owns.Count; i++)
                {
                    owns[i]?.InitPlanes();
                }
                for (int i = 0; i < owns.Count; i++)
                {
                    owns[i]?.InitHideShowMng();
                }

                // 获取地板天花板对应链表墙体进行刷新
                List<NewRoomMng> roomss = mng.GetRooms();
                // Rooms whose related walls include the final wall have their YJX and TJX meshes
                // re-initialised, where present.
                if (roomss != null)
                {
                    for (int i = 0; i < roomss.Count; i++)
                    {
                        NewRoomMng room = roomss[i];
                        if (room == null)
                        {
                            continue;
                        }

                        List<NewWallMng> keys = room.FindRelateWallMngs();

                        if (keys != null && keys.Contains(wall))
                        {
                            NewYJXMesh gmesh = room.GetYJXMesh();
                            if (gmesh != null)
                            {
                                gmesh.Init();
                            }
                            NewTJXMesh cmesh = room.GetTJXMesh();
                            if (cmesh != null)
                            {
                                cmesh.Init();
                            }
                        }
                    }
                }

                // 保存一份数据
                OnChangeData(false, false, false);
            }
        }, null);
    }

    /// <summary>
    /// Re-evaluates the forward type of a door or window against its wall. forward_type is written
    /// only when the matching lookup returns true, so a failed lookup keeps the current value;
    /// objects that are neither door nor window are left as they are.
    /// </summary>
    protected void TakeDoorWindowForwardType(CDoorWindow dw, NewWallMng belong_info)
    {
        if (belong_info == null)
        {
            return;
        }

        DWForwardType ft = (DWForwardType)dw.forward_type;
        if (dw.CheckIsDoor())
        {
            // Doors pass their length and dis to the lookup as well; windows need only the wall.
            if (GetDoorForwardType(dw.length, dw.dis, belong_info, ref ft))
            {
                dw.forward_type = (int)ft;
            }
        }
        else if (dw.CheckIsWindow())
        {
            if (GetWindowForwardType(belong_info, ref ft))
            {
                dw.forward_type = (int)ft;
            }
        }
    }

    /// <summary>
    /// Puts model in for need's models (b_replace) or beside them, reporting the shape that holds
    /// it and whether anything changed.
    /// </summary>
    private void AddOrReplaceModel(GLDraw.GLDrawObj3DHouseModel need, ModelGroupCtl model, Action<List<GLDraw.GLDrawObj3D>> callback_list, Action<bool> callback_change, bool b_replace, BelraDor.BasicComponent compontentConfig)
    {
        // Invalid input still invokes both callbacks, reporting null and false, so callers waiting
        // on them are not left hanging.
        if (need == null || model == null || compontentConfig == null)
        {
            callback_list?.Invoke(null);
            callback_change?.Invoke(false);
            return;
        }
        GLDraw.GLDrawObj3DHouseModel add = new GLDraw.GLDrawObj3DHouseModel(need.cam, new List<ModelGroupCtl>() { model });
        // A new draw object is always built around model. With b_replace, need.Replace(add) runs
        // and need itself is reported, so the caller keeps the original object; without it, the
        // new object is reported.
        if (b_replace)
        {
            need.Replace(add);
            add = need;
        }
        // Both callbacks run before the method returns, and the change is always reported as true
        // once the inputs are valid.
        callback_list?.Invoke(new List<GLDraw.GLDrawObj3D>() { add });
        callback_change?.Invoke(true);
    }
}
