/*
 * Applies component choices from the editor's catalogue to objects in the house scene, edits 2D
 * door, window, wall and bound data, plays door animations, and answers status queries for AI and
 * guide code. Replace methods come in two forms. Click forms take a selection list, and the
 * runtime type of its first element picks the branch. Drag forms take one target plus the
 * ModelAttrModifier under the drop point. Each method pushes the component into a mesh or draw
 * object and calls OnChangeData only when that object reports a change. The three flags passed to
 * OnChangeData differ by object kind. Query helpers read mng or the 2D/3D controls and fall back
 * to a default when those are missing.
 */
using CommFun;
using Data.House.Client;
using DG.Tweening;
using BelraDor;
using GLDraw;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public partial class HouseEditorControlMng : EditorControlMng
{
    /// <summary>
    /// Takes the NewTJXMesh from the target's house mesh when a target is given, otherwise from
    /// fier's component. SetJXType returns true when the type changed, and only then is the mesh
    /// rebuilt with Init and the change reported. Any missing link in that chain returns silently.
    /// </summary>
    public void MngReplaceTJXDataDrag(GLDraw.GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BelraDor.BasicComponent compontentConfig)
    {
        if (compontentConfig == null)
        {
            return;
        }
        // This check runs before the target branch, so a valid target with a null fier is still
        // ignored.
        if (fier == null)
        {
            return;
        }
        if (target != null)
        {
            GLDraw.GLDrawObj3DHouseMesh _target = target as GLDraw.GLDrawObj3DHouseMesh;
            if (_target == null)
            {
                return;
            }
            if (_target.mesh == null)
            {
                return;
            }
            NewTJXMesh link_mesh = _target.mesh as NewTJXMesh;
            if (link_mesh == null)
            {
                return;
            }
            if (link_mesh.SetJXType(compontentConfig.id))
            {
                // _target.mesh is the same object as link_mesh, so this rebuilds the mesh whose
                // type was just set.
                _target.mesh.Init();
                OnChangeData(false, false, false);
            }
        }
        else
        {
            NewTJXMesh link_mesh = fier.GetComponent<NewTJXMesh>();
            if (link_mesh != null)
            {
                if (link_mesh.SetJXType(compontentConfig.id))
                {
                    link_mesh.Init();
                    OnChangeData(false, false, false);
                }
            }
        }
    }

    /// <summary>
    /// Runs only when the first selected item is a GLDrawObj3DHouseMesh. Items after it that are
    /// not house meshes with a NewPlaneCustomPXMesh are skipped rather than aborting the loop.
    /// </summary>
    public void MngReplacePXDataClick(List<GLDraw.GLDrawObj3D> target, BelraDor.BasicComponent compontentConfig)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null || target.Count == 0)
        {
            return;
        }
        GLDraw.GLDrawObj3D target0 = target[0];
        // Collects whether any mesh changed, so the change is reported once after the loop. For
        // example, three selected meshes where two accept the new id give two Init calls and one
        // OnChangeData.
        bool b_ok = false;
        if (target0 is GLDraw.GLDrawObj3DHouseMesh)
        {
            for (int i = 0; i < target.Count; ++i)
            {
                GLDraw.GLDrawObj3DHouseMesh _target = target[i] as GLDraw.GLDrawObj3DHouseMesh;
                if (_target == null)
                {
                    continue;
                }
                if (_target.mesh == null)
                {
                    continue;
                }
                NewPlaneCustomPXMesh link_mesh = _target.mesh as NewPlaneCustomPXMesh;
                if (link_mesh == null)
                {
                    continue;
                }
                if (link_mesh.SetPXType(compontentConfig.id))
                {
                    _target.mesh.Init();
                    b_ok = true;
                }
            }
        }

        if (b_ok)
        {
            OnChangeData(false, false, false);
        }
    }

    /// <summary>
    /// The PX mesh comes only from fier's component. Init and the report follow only when SetPXType
    /// reports a change.
    /// </summary>
    public void MngReplacePXDataDrag(GLDraw.GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BelraDor.BasicComponent compontentConfig)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (fier == null)
        {
            return;
        }
        NewPlaneCustomPXMesh link_mesh = fier.GetComponent<NewPlaneCustomPXMesh>();
        if (link_mesh != null)
        {
            if (link_mesh.SetPXType(compontentConfig.id))
            {
                link_mesh.Init();
                OnChangeData(false, false, false);
            }
        }
    }

    /// <summary>
    /// A first item of type GLDrawObj3DHouseHQB sends every HQB in the selection to the static HQB
    /// handler. A first item of type GLDrawObj3DHouseModel sends the models that pass
    /// CheckIsSpellPlate to the static model handler. Any other first item does nothing. The
    /// collected list may be empty and is still passed on.
    /// </summary>
    public void MngReplaceSpellPlateFillWayDataClick(List<GLDraw.GLDrawObj3D> target, BelraDor.BasicComponent compontentConfig)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null || target.Count == 0)
        {
            return;
        }
        GLDraw.GLDrawObj3D target0 = target[0];
        if (target0 == null)
        {
            return;
        }
        if (target0 is GLDraw.GLDrawObj3DHouseHQB)
        {
            List<GLDraw.GLDrawObj3DHouseHQB> all_hqb = new List<GLDraw.GLDrawObj3DHouseHQB>();
            for (int i = 0; i < target.Count; ++i)
            {
                GLDraw.GLDrawObj3DHouseHQB tmp_hqb = target[i] as GLDraw.GLDrawObj3DHouseHQB;
                if (tmp_hqb != null)
                {
                    all_hqb.Add(tmp_hqb);
                }
            }
            // The handler reports through the callback. HQB changes are reported with the first
            // flag set, while model changes use the third flag.
            GLDraw.GLDrawObj3DHouseHQB.ChangeMeshModelSpellPlateFillWay(compontentConfig, all_hqb, (b) =>
            {
                if (b)
                {
                    OnChangeData(true, false, false);
                }
            });
        }
        else if (target0 is GLDraw.GLDrawObj3DHouseModel)
        {
            List<GLDraw.GLDrawObj3DHouseModel> all_model = new List<GLDraw.GLDrawObj3DHouseModel>();
            for (int i = 0; i < target.Count; ++i)
            {
                GLDraw.GLDrawObj3DHouseModel tmp_model = target[i] as GLDraw.GLDrawObj3DHouseModel;
                // Models that are not spell plates are left out, so a mixed selection changes only
                // the spell-plate models.
                if (tmp_model != null && tmp_model.CheckIsSpellPlate())
                {
                    all_model.Add(tmp_model);
                }
            }
            GLDraw.GLDrawObj3DHouseModel.ChangeMeshModelSpellPlateFillWay(compontentConfig, all_model, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, true);
                }
            });
        }
    }

    /// <summary>
    /// Tries the HQB and model branches first, each with its own OnChangeData flags. For any other
    /// target it falls back to a NewCustomPlaneMesh on fier. If fier carries a brick instead, the
    /// fallback uses the plane that brick belongs to.
    /// </summary>
    public void MngReplaceSpellPlateFillWayDataDrag(GLDraw.GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BelraDor.BasicComponent compontentConfig)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null)
        {
            return;
        }
        if (target is GLDraw.GLDrawObj3DHouseHQB)
        {
            GLDraw.GLDrawObj3DHouseHQB target0 = target as GLDraw.GLDrawObj3DHouseHQB;
            if (target0 == null)
            {
                return;
            }
            target0.ChangeMeshModelSpellPlateFillWay(compontentConfig, fier, (b) =>
            {
                if (b)
                {
                    OnChangeData(true, false, false);
                }
            });
        }
        else if (target is GLDraw.GLDrawObj3DHouseModel)
        {
            GLDraw.GLDrawObj3DHouseModel target0 = target as GLDraw.GLDrawObj3DHouseModel;
            // A model that is not a spell plate is ignored, matching the filter used by the click
            // form.
            if (target0 == null || !target0.CheckIsSpellPlate())
            {
                return;
            }
            target0.ChangeMeshModelSpellPlateFillWay(compontentConfig, fier, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, true);
                }
            });
        }
        else
        {
            NewCustomPlaneMesh link_mesh = fier.GetComponent<NewCustomPlaneMesh>();
            if (link_mesh == null)
            {
                // Brick pieces carry NewCustomPlaneBrickMesh, and GetBelong maps one back to its
                // owning plane so the whole plane is changed.
                NewCustomPlaneBrickMesh bricks = fier.GetComponent<NewCustomPlaneBrickMesh>();
                if (bricks != null)
                {
                    link_mesh = bricks.GetBelong<NewCustomPlaneMesh>();
                }
            }
            if (link_mesh != null)
            {
                // Null is passed where the HQB and model branches pass fier.
                link_mesh.ChangeMeshModelSpellPlateFillWay(compontentConfig, null, (b) =>
                {
                    if (b)
                    {
                        OnChangeData(true, false, false);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Mirrors MngReplaceSpellPlateFillWayDataClick but calls ChangeMeshModelSpellPlateFangAn. It
    /// uses the same first-item dispatch, the same spell-plate filter for models and the same
    /// OnChangeData flags.
    /// </summary>
    public void MngReplaceSpellPlateFangAnDataClick(List<GLDraw.GLDrawObj3D> target, BelraDor.BasicComponent compontentConfig)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null || target.Count == 0)
        {
            return;
        }
        GLDraw.GLDrawObj3D target0 = target[0];
        if (target0 == null)
        {
            return;
        }
        if (target0 is GLDraw.GLDrawObj3DHouseHQB)
        {
            List<GLDraw.GLDrawObj3DHouseHQB> all_hqb = new List<GLDraw.GLDrawObj3DHouseHQB>();
            for (int i = 0; i < target.Count; ++i)
            {
                GLDraw.GLDrawObj3DHouseHQB tmp_hqb = target[i] as GLDraw.GLDrawObj3DHouseHQB;
                if (tmp_hqb != null)
                {
                    all_hqb.Add(tmp_hqb);
                }
            }
            GLDraw.GLDrawObj3DHouseHQB.ChangeMeshModelSpellPlateFangAn(compontentConfig, all_hqb, (b) =>
            {
                if (b)
                {
                    OnChangeData(true, false, false);
                }
            });
        }
        else if (target0 is GLDraw.GLDrawObj3DHouseModel)
        {
            List<GLDraw.GLDrawObj3DHouseModel> all_model = new List<GLDraw.GLDrawObj3DHouseModel>();
            for (int i = 0; i < target.Count; ++i)
            {
                GLDraw.GLDrawObj3DHouseModel tmp_model = target[i] as GLDraw.GLDrawObj3DHouseModel;
                if (tmp_model != null && tmp_model.CheckIsSpellPlate())
                {
                    all_model.Add(tmp_model);
                }
            }
            GLDraw.GLDrawObj3DHouseModel.ChangeMeshModelSpellPlateFangAn(compontentConfig, all_model, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, true);
                }
            });
        }
        
    }

    /// <summary>
    /// Mirrors MngReplaceSpellPlateFillWayDataDrag for ChangeMeshModelSpellPlateFangAn. HQB and
    /// model targets go to their own handlers, and other targets fall back to the plane, or the
    /// brick's owning plane, on fier.
    /// </summary>
    public void MngReplaceSpellPlateFangAnDataDrag(GLDraw.GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BelraDor.BasicComponent compontentConfig)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null)
        {
            return;
        }
        if (target is GLDraw.GLDrawObj3DHouseHQB)
        {
            GLDraw.GLDrawObj3DHouseHQB target0 = target as GLDraw.GLDrawObj3DHouseHQB;
            if (target0 == null)
            {
                return;
            }
            target0.ChangeMeshModelSpellPlateFangAn(compontentConfig, fier, (b) =>
            {
                if (b)
                {
                    OnChangeData(true, false, false);
                }
            });
        }
        else if (target is GLDraw.GLDrawObj3DHouseModel)
        {
            GLDraw.GLDrawObj3DHouseModel target0 = target as GLDraw.GLDrawObj3DHouseModel;
            if (target0 == null || !target0.CheckIsSpellPlate())
            {
                return;
            }
            target0.ChangeMeshModelSpellPlateFangAn(compontentConfig, fier, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, true);
                }
            });
        }
        else
        {
            NewCustomPlaneMesh link_mesh = fier.GetComponent<NewCustomPlaneMesh>();
            if (link_mesh == null)
            {
                NewCustomPlaneBrickMesh bricks = fier.GetComponent<NewCustomPlaneBrickMesh>();
                if (bricks != null)
                {
                    link_mesh = bricks.GetBelong<NewCustomPlaneMesh>();
                }
            }
            if (link_mesh != null)
            {
                link_mesh.ChangeMeshModelSpellPlateFangAn(compontentConfig, null, (b) =>
                {
                    if (b)
                    {
                        OnChangeData(true, false, false);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Loads the component's JSON file and applies its jigsaw settings to mesh. The path is built
    /// by GetComponentPath, GetFileLoadOutPath and ReadJson, and the text is converted to
    /// JigsawModelClass. Returns true only if a setter reported a change. A null component, a null
    /// mesh or a conversion that yields null all return false without touching the mesh.
    /// </summary>
    public bool ApplyComponentJigsaw(NewCustomPlaneMesh mesh, BelraDor.BasicComponent arg1)
    {
        if (arg1 == null)
        {
            return false;
        }
        long id = arg1.id;
        if (mesh == null)
        {
            return false;
        }
        var value = ZalreRen.JsonHelper.ConvertClass<JigsawModelClass>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1, true))));
        if (value == null)
        {
            return false;
        }
        bool b_ok = false;
        if (value.mb == null)
        {
            // With no mb section the jigsaw type is set to 0, and the parameters are left as they
            // are.
            if (mesh.SetJigsawType(0))
            {
                b_ok = true;
            }
        }
        else
        {
            // Both setters run as separate statements, so the parameters are applied even when the
            // type is unchanged. A single short-circuit expression would skip the second call. For
            // example, if the type is unchanged (false) and the parameters change (true), the
            // method returns true.
            bool b1 = mesh.SetJigsawType(value.mb.GetJigsawType());
            bool b2 = mesh.SetJigsawPar(value.mb.GetJigsawPar());
            if (b1) { b_ok = true; }
            if (b2) { b_ok = true; }
        }
        return b_ok;
    }

    public void MngReplacePinZhuanDataClick(List<GLDraw.GLDrawObj3D> target, BelraDor.BasicComponent compontentConfig)
    {
    }

    /// <summary>
    /// Finds the plane the same way as the fill-way fallback: the plane on fier, or the owning
    /// plane of a brick on fier. It applies the component through ApplyComponentJigsaw and reports
    /// only when that returns true. A null target returns early even though the plane is taken from
    /// fier.
    /// </summary>
    public void MngReplacePinZhuanDataDrag(GLDraw.GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BelraDor.BasicComponent compontentConfig)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null)
        {
            return;
        }
        NewCustomPlaneMesh link_mesh = fier.GetComponent<NewCustomPlaneMesh>();
        if (link_mesh == null)
        {
            NewCustomPlaneBrickMesh bricks = fier.GetComponent<NewCustomPlaneBrickMesh>();
            if (bricks != null)
            {
                link_mesh = bricks.GetBelong<NewCustomPlaneMesh>();
            }
        }
        if (link_mesh != null)
        {
            if (ApplyComponentJigsaw(link_mesh, compontentConfig))
            {
                OnChangeData(true, false, false);
            }
        }
    }

    /// <summary>
    /// Entries that are not GLDrawObj2DHouseBound are skipped. OnChangeData is called after the
    /// loop even when no bound was found or changed.
    /// </summary>
    public void MngChangeBoundsActhor(List<GLDraw.GLDrawObj2D> target, int anchor_left_right, int anchor_forward_back)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        for (int i = 0; i < target.Count; ++i)
        {
            GLDraw.GLDrawObj2DHouseBound bound = target[i] as GLDraw.GLDrawObj2DHouseBound;
            if (bound != null)
            {
                // Applying the anchor a bound already has clears it to 0,0, so a second pick of
                // the same anchor toggles it off. Each bound is checked on its own.
                int cur_left_right = anchor_left_right;
                int cur_forward_back = anchor_forward_back;
                // Both axes must match for the toggle. A bound at (1,-1) asked for (1,0) is set to
                // (1,0), not cleared.
                if (bound.anchor_left_right == anchor_left_right && bound.anchor_forward_back == anchor_forward_back)
                {
                    cur_left_right = 0;
                    cur_forward_back = 0;
                }
                bound.SetAnchorLeftRight(cur_left_right);
                bound.SetAnchorForwardBack(cur_forward_back);
            }
        }
        OnChangeData(false, false, false);
    }

    /// <summary>
    /// Adds wall lines through mng.CtrlAddWallLine and reports only when that call succeeds.
    /// </summary>
    public void MngAddWallLine(List<LineOpen> newls, int thickness)
    {
        if (mng == null)
        {
            return;
        }
        if (!mng.CtrlAddWallLine(newls, thickness))
        {
            return;
        }
        OnChangeData(true, false, false);
    }

    /// <summary>
    /// Copies the drawn object's distance and length into its apply data as rounded integers. For
    /// example, a dis of 812.6 becomes 813. Mathf.RoundToInt sends exact halves to the even
    /// neighbour. The change is reported even when there is no apply data, but not when target.mng
    /// is null.
    /// </summary>
    public void MngChangeDWStartEnd(GLDraw.GLDrawObj2DHouseDW target)
    {
        if (target == null || target.mng == null)
        {
            return;
        }
        var value = target.GetApplyData();
        if (value != null)
        {
            value.dis = Mathf.RoundToInt(target.dis);
            value.length = Mathf.RoundToInt(target.len);
        }
        OnChangeData(true, false, false);
    }

    /// <summary>
    /// Recomputes the door or window's forward type against its current owner and pushes it to the
    /// drawing. Unlike MngChangeDWBelong, it neither moves the data between center lines nor calls
    /// OnChangeData.
    /// </summary>
    public void MngChangeDWBelongIng(GLDraw.GLDrawObj2DHouseDW target)
    {
        if (target == null)
        {
            return;
        }
        if (target.data == null)
        {
            return;
        }
        TakeDoorWindowForwardType(target.data, target.cur_belong);
        target.SetForwardType(target.data.forward_type);
    }

    /// <summary>
    /// Moves the door or window data from the old owner's CCenterLine to the new owner's. The
    /// removal comes first, then the addition, then the forward type is recomputed for the new
    /// owner, and then the change is reported. old_belong may be null. cur_belong is dereferenced
    /// without a check, so it must be set.
    /// </summary>
    public void MngChangeDWBelong(GLDraw.GLDrawObj2DHouseDW target)
    {
        if (target == null)
        {
            return;
        }
        if (target.data == null)
        {
            return;
        }
        CCenterLine old_cent = null;
        if (target.old_belong != null)
        {
            old_cent = target.old_belong.GetDataRef<CCenterLine>();
            if (old_cent != null)
            {
                old_cent.Remove(target.data);
            }
        }
        CCenterLine new_cent = target.cur_belong.GetDataRef<CCenterLine>();
        if (new_cent != null)
        {
            new_cent.Add(target.data);
        }
        TakeDoorWindowForwardType(target.data, target.cur_belong);
        OnChangeData(true, false, false);
    }

    /// <summary>
    /// Resets the data of each selected door or window to the defaults of the requested type. Items
    /// already of that type are left alone, and only a real reset triggers OnChangeData.
    /// </summary>
    public void MngChangeDWType(DWGJType type, List<GLDraw.GLDrawObj2DHouseDW> target)
    {
        bool b_ok = false;
        for (int i = 0; i < target.Count; ++i)
        {
            GLDraw.GLDrawObj2DHouseDW obj_dw = target[i];
            if (obj_dw == null)
            {
                continue;
            }
            if (obj_dw.data.type != (int)type)
            {
                b_ok = true;
                switch (type)
                {
                case DWGJType.e_door_dk:
                    GLDraw.GLDrawObj2DHouseDW_DoorDK.Reset(obj_dw.data);
                    break;
                case DWGJType.e_door_sk:
                    GLDraw.GLDrawObj2DHouseDW_DoorSK.Reset(obj_dw.data);
                    break;
                case DWGJType.e_door_zm:
                    GLDraw.GLDrawObj2DHouseDW_DoorZM.Reset(obj_dw.data);
                    break;
                case DWGJType.e_door_tl:
                    GLDraw.GLDrawObj2DHouseDW_DoorTL.Reset(obj_dw.data);
                    break;
                case DWGJType.e_door_yk:
                    GLDraw.GLDrawObj2DHouseDW_DoorYK.Reset(obj_dw.data);
                    break;
                case DWGJType.e_door_hole_fx:
                    GLDraw.GLDrawObj2DHouseDW_DoorHoleFX.Reset(obj_dw.data);
                    break;
                case DWGJType.e_door_hole_gx:
                    GLDraw.GLDrawObj2DHouseDW_DoorHoleGX.Reset(obj_dw.data);
                    break;
                case DWGJType.e_win_yz:
                    GLDraw.GLDrawObj2DHouseDW_WindowYZ.Reset(obj_dw.data);
                    break;
                case DWGJType.e_win_ld:
                    GLDraw.GLDrawObj2DHouseDW_WindowLD.Reset(obj_dw.data);
                    break;
                // A type without a case returns at once. In that case OnChangeData is not called,
                // even for items already reset earlier in the loop.
                default: return;
                }
                // Components held by the data are dropped along with the reset.
                obj_dw.data.coms = null;
            }
        }
        if (b_ok)
        {
            OnChangeData(true, false, false);
        }
    }

    /// <summary>
    /// Reports the change for any non-null target. The new start and end positions are not read
    /// here.
    /// </summary>
    public void MngChangePCStartEnd(GLDraw.GLDrawObj2DHousePC target)
    {
        if (target == null)
        {
            return;
        }
        OnChangeData(true, false, false);
    }

    /// <summary>
    /// Like MngChangePCStartEnd, this only reports the change for a non-null target. The width
    /// itself is not read here.
    /// </summary>
    public void MngChangePCWidth(GLDraw.GLDrawObj2DHousePC target)
    {
        if (target == null)
        {
            return;
        }
        OnChangeData(true, false, false);
    }

    /// <summary>
    /// Same owner transfer as MngChangeDWBelong: remove from the old CCenterLine, add to the new
    /// one, then report. There is no forward-type step. cur_belong must be set.
    /// </summary>
    public void MngChangePCBelong(GLDraw.GLDrawObj2DHousePC target)
    {
        if (target == null)
        {
            return;
        }
        if (target.data == null)
        {
            return;
        }
        CCenterLine old_cent = null;
        if (target.old_belong != null)
        {
            old_cent = target.old_belong.GetDataRef<CCenterLine>();
            if (old_cent != null)
            {
                old_cent.Remove(target.data);
            }
        }
        CCenterLine new_cent = target.cur_belong.GetDataRef<CCenterLine>();
        if (new_cent != null)
        {
            new_cent.Add(target.data);
        }
        OnChangeData(true, false, false);
    }

    /// <summary>
    /// Moves the wall line through target.Move using the controller, mng, and the cur_pos_mm and
    /// dragdown_mm positions. The change is reported after every move, because Move returns nothing
    /// to check.
    /// </summary>
    public void MngDragWallLine(GLDraw.GLDrawObj2DHouseWallLine target, EditorControl2D con, Vector2 cur_pos_mm, Vector2 dragdown_mm, int thickness)
    {
        if (mng == null)
        {
            return;
        }
        if (target == null)
        {
            return;
        }
        if (con == null)
        {
            return;
        }
        target.Move(con, mng, cur_pos_mm, dragdown_mm, thickness);

        OnChangeData(true, false, false);
    }

    /// <summary>
    /// Reports only when the point's Move returns true, so a rejected move leaves the data
    /// unreported.
    /// </summary>
    public void MngMoveWallPoint(GLDraw.GLDrawObj2DHouseWallPoint p, Vector2 cur_wp)
    {
        if (!p.Move(mng, cur_wp))
        {
            return;
        }
        OnChangeData(true, false, false);
    }

    public void MngOpenCloseDoor(GLDraw.GLDrawObj3DHouseDoor dw)
    {
        if (dw == null)
        {
            return;
        }
        // The callback reports only when the door says its state actually changed.
        dw.ChangeOpenCloseState((b_ok) =>
        {
            if (b_ok)
            {
                OnChangeData(false, false, false);
            }
        });
    }

    /// <summary>
    /// Toggles every door and reports once, after all of them have finished. cur counts finished
    /// entries, with null entries counting immediately and real doors counting in their callbacks.
    /// Whichever step brings cur to n fires OnChangeData, but only if at least one door changed.
    /// For example, with three entries where one is null, the null entry brings cur to 1 and the
    /// two callbacks bring it to 2 and 3. The lambdas share the captured cur and b_ok, so this
    /// works whether the callbacks run at once or later.
    /// </summary>
    public void MngOpenCloseDoor(List<GLDraw.GLDrawObj3DHouseDoor> dw)
    {
        if (dw == null || dw.Count == 0)
        {
            return;
        }
        int n = dw.Count;
        int cur = 0;
        bool b_ok = false;
        for (int i = 0; i < dw.Count; ++i)
        {
            GLDraw.GLDrawObj3DHouseDoor ddw = dw[i];
            if (ddw == null)
            {
                if (++cur == n)
                {
                    if (b_ok)
                    {
                        OnChangeData(false, false, false);
                    }
                }
                continue;
            }
            ddw.ChangeOpenCloseState((_b_ok) =>
            {
                if (_b_ok)
                {
                    b_ok = true;
                }
                if (++cur == n)
                {
                    if (b_ok)
                    {
                        OnChangeData(false, false, false);
                    }
                }
            });
        }
    }

    public void MngOpenCloseDoor(GLDraw.GLDrawObj3DHouseModel dw, GLDraw.GLRayCtrlObj ctlsub)
    {
        if (dw == null)
        {
            return;
        }
        // ctlsub names the clicked part. A null area means that part belongs to no door area of
        // this model, and nothing happens.
        var area = dw.GetAreaByGLRayCtrlObj(ctlsub);
        if (area == null)
        {
            return;
        }
        // The open state is changed on the model before the animation starts. PlayOpenDoor
        // receives a callback that reports the change with the third flag set, a callback that
        // refreshes the model with InitInfo, and a value of 1f.
        dw.ChangeSpellDoorOpenState(area);
        area.PlayOpenDoor(() => {
            OnChangeData(false, false, true);
        }, () => {
            dw.InitInfo();
        }, 1f);
    }

    /// <summary>
    /// Same flow as the GLDrawObj3DHouseModel overload, but the change is reported with all flags
    /// false.
    /// </summary>
    public void MngOpenCloseDoor(GLDraw.GLDrawObj3DHouseHQB dw, GLDraw.GLRayCtrlObj ctlsub)
    {
        if (dw == null)
        {
            return;
        }
        var area = dw.GetAreaByGLRayCtrlObj(ctlsub);
        if (area == null)
        {
            return;
        }
        dw.ChangeSpellDoorOpenState(area);
        area.PlayOpenDoor(()=> { 
        OnChangeData(false, false, false);
        }, ()=> {
            dw.InitInfo();
        },1f);
    }

    /// <summary>
    /// Same flow for GLDrawObjMYHouseModel, reporting with the third flag set like the
    /// GLDrawObj3DHouseModel overload.
    /// </summary>
    public void MngOpenCloseDoor(GLDraw.GLDrawObjMYHouseModel dw, GLDraw.GLRayCtrlObj ctlsub)
    {
        if (dw == null)
        {
            return;
        }
        var area = dw.GetAreaByGLRayCtrlObj(ctlsub);
        if (area == null)
        {
            return;
        }
        dw.ChangeSpellDoorOpenState(area);
        area.PlayOpenDoor(() => {
            OnChangeData(false, false, true);
        }, () => {
            dw.InitInfo();
        }, 1f);
    }

    /// <summary>
    /// Same flow for GLDrawObjMYHouseHQB, reporting with all flags false like the
    /// GLDrawObj3DHouseHQB overload.
    /// </summary>
    public void MngOpenCloseDoor(GLDraw.GLDrawObjMYHouseHQB dw, GLDraw.GLRayCtrlObj ctlsub)
    {
        if (dw == null)
        {
            return;
        }
        var area = dw.GetAreaByGLRayCtrlObj(ctlsub);
        if (area == null)
        {
            return;
        }
        dw.ChangeSpellDoorOpenState(area);
        area.PlayOpenDoor(() => {
            OnChangeData(false, false, false);
        }, () => {
            dw.InitInfo();
        }, 1f);
    }

    /// <summary>
    /// Custom-data label actions report with the first flag set, while model label actions report
    /// with the third.
    /// </summary>
    public override void FunLableOnActionChangeCustomData()
    {
        OnChangeData(true, false, false);
    }
    public override void FunLableOnActionChangeModel()
    {
        OnChangeData(false, false, true);
    }

    /// <summary>
    /// With no mng, the AI checks in this group return true, treating a missing house as clear and
    /// empty. Otherwise each check delegates to the matching mng method.
    /// </summary>
    public bool AI_CheckHouseIsClear()
    {
        if (mng == null)
        {
            return true;
        }
        return mng.CheckIsClear();
    }

    public bool AI_CheckHouseIsNoDoor()
    {
        if (mng == null)
        {
            return true;
        }
        return mng.AI_CheckHouseIsNoDoor();
    }

    public bool AI_CheckHouseIsNoWin()
    {
        if (mng == null)
        {
            return true;
        }
        return mng.AI_CheckHouseIsNoWin();
    }

    public bool AI_CheckHouseIsNoGouJian()
    {
        if (mng == null)
        {
            return true;
        }
        return mng.AI_CheckHouseIsNoGouJian();
    }

    public bool AI_CheckHouseIsNoPC()
    {
        if (mng == null)
        {
            return true;
        }
        return mng.AI_CheckHouseIsNoPC();
    }

    /// <summary>
    /// The sofa and bed checks use contrl3d whether or not it is the current control. They return
    /// true when it is not a HouseEditorControl3D.
    /// </summary>
    public bool AI_CheckHouseIsNoSofa()
    {
        var con3d = contrl3d as HouseEditorControl3D;
        if (con3d == null)
        {
            return true;
        }
        return con3d.AI_CheckHouseIsNoSofa();
    }
    public bool AI_CheckHouseIsNoBed()
    {
        var con3d = contrl3d as HouseEditorControl3D;
        if (con3d == null)
        {
            return true;
        }
        return con3d.AI_CheckHouseIsNoBed();
    }

    /// <summary>
    /// Answers false unless the 3D control is the current one. Otherwise the ref argument is passed
    /// straight through, so the 3D control may replace target.
    /// </summary>
    public override bool AICheckChooseModelIsBlendentData(ref ModelGroupCtl target)
    {
        if (curent_control != contrl3d)
        {
            return false;
        }
        var con3d = contrl3d as HouseEditorControl3D;
        if (con3d == null)
        {
            return false;
        }
        return con3d.AICheckChooseModelIsBlendentData(ref target);
    }

    /// <summary>
    /// Returns mng as it is, which may be null.
    /// </summary>
    public NewHouseOneLayerMng GuideHouse_Get_HouseMng()
    {
        return mng;
    }

    /// <summary>
    /// Picks the wall whose midpoint has the largest y. b_ok lets the first non-null wall seed the
    /// search, so no sentinel value is needed. The comparison is strict, so ties keep the earlier
    /// wall. For example, midpoints at y = 0, 3000 and 3000 select the second wall. With no usable
    /// walls the result is null.
    /// </summary>
    public NewWallMng GuideHouse_Get_NewWallMng_Top()
    {
        if (mng == null)
        {
            return null;
        }
        List<NewWallMng> walls = mng.GetWalls();
        NewWallMng targ_wall = null;
        bool b_ok = false;
        float y = 0;
        {
            if (walls == null)
            {
                return null;
            }
            for (int i = 0; i < walls.Count; ++i)
            {
                NewWallMng wall = walls[i];
                if (wall == null)
                {
                    continue;
                }
                Vector2 cent = wall.GetWallLineStart() + wall.GetWallLineEnd();
                cent *= 0.5f;
                if (!b_ok || y < cent.y)
                {
                    b_ok = true;
                    targ_wall = wall;
                    y = cent.y;
                }
            }
        }
        return targ_wall;
    }

    /// <summary>
    /// Same scan as the top wall, but keeps the smallest midpoint y.
    /// </summary>
    public NewWallMng GuideHouse_Get_NewWallMng_Down()
    {
        if (mng == null)
        {
            return null;
        }
        List<NewWallMng> walls = mng.GetWalls();
        NewWallMng targ_wall = null;
        bool b_ok = false;
        float y = 0;
        {
            if (walls == null)
            {
                return null;
            }
            for (int i = 0; i < walls.Count; ++i)
            {
                NewWallMng wall = walls[i];
                if (wall == null)
                {
                    continue;
                }
                Vector2 cent = wall.GetWallLineStart() + wall.GetWallLineEnd();
                cent *= 0.5f;
                if (!b_ok || y > cent.y)
                {
                    b_ok = true;
                    targ_wall = wall;
                    y = cent.y;
                }
            }
        }
        return targ_wall;
    }

    /// <summary>
    /// Same scan, keeping the smallest midpoint x.
    /// </summary>
    public NewWallMng GuideHouse_Get_NewWallMng_Left()
    {
        if (mng == null)
        {
            return null;
        }
        List<NewWallMng> walls = mng.GetWalls();
        NewWallMng targ_wall = null;
        bool b_ok = false;
        float x = 0;
        {
            if (walls == null)
            {
                return null;
            }
            for (int i = 0; i < walls.Count; ++i)
            {
                NewWallMng wall = walls[i];
                if (wall == null)
                {
                    continue;
                }
                Vector2 cent = wall.GetWallLineStart() + wall.GetWallLineEnd();
                cent *= 0.5f;
                if (!b_ok || x > cent.x)
                {
                    b_ok = true;
                    targ_wall = wall;
                    x = cent.x;
                }
            }
        }
        return targ_wall;
    }

    /// <summary>
    /// Same scan, keeping the largest midpoint x.
    /// </summary>
    public NewWallMng GuideHouse_Get_NewWallMng_Right()
    {
        if (mng == null)
        {
            return null;
        }
        List<NewWallMng> walls = mng.GetWalls();
        NewWallMng targ_wall = null;
        bool b_ok = false;
        float x = 0;
        {
            if (walls == null)
            {
                return null;
            }
            for (int i = 0; i < walls.Count; ++i)
            {
                NewWallMng wall = walls[i];
                if (wall == null)
                {
                    continue;
                }
                Vector2 cent = wall.GetWallLineStart() + wall.GetWallLineEnd();
                cent *= 0.5f;
                if (!b_ok || x < cent.x)
                {
                    b_ok = true;
                    targ_wall = wall;
                    x = cent.x;
                }
            }
        }
        return targ_wall;
    }

    /// <summary>
    /// Uses curent_control, so this does nothing unless the 2D control is the active one.
    /// </summary>
    public void GuideHouse_Set_2DChoose_NewWallMng(NewWallMng mng)
    {
        if (curent_control == null)
        {
            return;
        }
        var con2d = curent_control as HouseEditorControl2D;
        if (con2d == null)
        {
            return;
        }
        con2d.GuideHouse_Set_2DChoose_NewWallMng(mng);
    }

    /// <summary>
    /// Acts only while the 3D control is the active one, and passes the model through to it.
    /// </summary>
    public void GuideHouse_Set_3DChoose_Door(ModelGroupCtl model)
    {
        if (curent_control == null)
        {
            return;
        }
        var con3d = curent_control as HouseEditorControl3D;
        if (con3d == null)
        {
            return;
        }
        con3d.GuideHouse_Set_3DChoose_Door(model);
    }

    /// <summary>
    /// Acts only while the 3D control is active. When it does not act, OnComplete is never passed
    /// on.
    /// </summary>
    public void GuideHouse_Ctrl_3DChoose_Door_ChangeOpenDoor(ModelGroupCtl model, System.Action OnComplete)
    {
        if (curent_control == null)
        {
            return;
        }
        var con3d = curent_control as HouseEditorControl3D;
        if (con3d == null)
        {
            return;
        }
        con3d.GuideHouse_Ctrl_3DChoose_Door_ChangeOpenDoor(model, OnComplete);
    }

    /// <summary>
    /// 找到现在摆放的模型
    /// </summary>
    /// <returns></returns>
    public List<ModelGroupCtl> FindCurentModels()
    {
        //查找一下现有的模型
        List<ModelGroupCtl> all_curman = new List<ModelGroupCtl>();
        // Without a model root the result is an empty list.
        ModelGroupCtl rm = SceneInterfaceFunHelper.Model.GetModelRoot();
        if (rm == null)
        {
            return all_curman;
        }
        List<ModelGroupCtl> all = rm.GetChildsComponent<ModelGroupCtl>(false, true);
        // Models are filtered by transform name only when the exclusion list has entries.
        // Otherwise the GetChildsComponent result is returned directly, which may be null. The
        // filtered path never returns null.
        if (data != null && data.alone != null && data.alone.models_exclude_names != null && data.alone.models_exclude_names.Count > 0)
        {
            if (all == null)
            {
                return all_curman;
            }
            for (int i = 0; i < all.Count; ++i)
            {
                ModelGroupCtl mmm = all[i];
                if (mmm == null)
                {
                    continue;
                }
                string nn = mmm.transform.name;
                if (data.alone.models_exclude_names.Contains(nn))
                {
                    continue;
                }
                all_curman.Add(mmm);
            }
            return all_curman;
        }
        else
        {
            return all;
        }
    }
}
