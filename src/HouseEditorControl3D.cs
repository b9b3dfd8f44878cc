/*
 * Builds and keeps per-category lists of 3D draw objects for a house scene: meshes, HQB planes,
 * kits, doors, windows, PC entries and models. Each list is read from scene components under the
 * manager's game object, from its walls or from the model root. RefreshDrawObjs rebuilds every
 * list, and CheckChooseState then maps the previous selection onto the rebuilt objects so the
 * selection survives a refresh. Find3DObjBy2D matches 2D draw objects to 3D ones by comparing the
 * managers or models behind them. FindDrawObj3D resolves a hit Transform by searching the lists in
 * a fixed order. Init must run first, because every lookup goes through controlmng.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.House.Client;
using GLDraw;
using UnityEngine;

public partial class HouseEditorControl3D:EditorControl3D
{
    /// <summary>
    /// Runs the base awake first and then fixes the tab type, so that any tab value set by the base
    /// is overwritten for this control.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        tab_type = EditorTabType.e_house_3d_chengpin;
    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();

    }

    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }

    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
    }

    

    /// <summary>
    /// The cast yields null when p is not a HouseEditorControlMng; in that case every Refresh
    /// method below leaves its list empty and returns early.
    /// </summary>
    public override void Init(EditorControlMng p)
    {
        base.Init(p);

        controlmng = p as HouseEditorControlMng;
    }


    /// <summary>
    /// Pairs the house data with the camera info currently held by this control, so a restored
    /// history entry can also restore the view.
    /// </summary>
    public HouseDataHistory ToHistoryData(HouseDataClient data)
    {
        return HouseDataHistory.ToHistoryData(data, curent_camera_info);
    }

    public void ParsingHistoryData(HouseDataHistory data)
    {
        
    }

    /// <summary>
    /// Passes the effective selection to the manager rather than curent_choose directly, so a
    /// single-model selection held in singe_models_gl takes priority when it is set.
    /// </summary>
    public override void GetCameraLastPosAndLookPointToMY(ref Vector2 player_pos, ref Vector2 lookat_point)
    {

        controlmng.GetCameraLastPosAndLookPointToMY(GetLastCurentChoose(), ref player_pos, ref lookat_point);
    }

    /// <summary>
    /// The early return keeps repeated calls with an unchanged state from firing a UI update
    /// notification.
    /// </summary>
    public void SetState(Scene3DState state)
    {
        if (drawstate == state)
            return;
        drawstate = state;
        CallActionNotifyUpdateUI();
    }

    private HouseEditorControlMng controlmng { get; set; }

    public Scene3DState drawstate { get; protected set; }

    public List<GLDrawObj3DHouseDoor> gl_doors { get; protected set; }
    public List<GLDrawObj3DHousePC> gl_pcs { get; protected set; }
    public List<GLDrawObj3DHouseWindow> gl_windows { get; protected set; }
    public List<GLDrawObj3DHouseModel> gl_models { get; protected set; }
    public List<GLDrawObj3DHouseMesh> gl_meshs { get; protected set; }
    public List<GLDrawObj3DHouseHQB> gl_hqbs { get; protected set; }
    public List<GLDrawObj3DHouseKit> gl_kits { get; protected set; }
    /// <summary>
    /// Reused buffer returned by GetLastCurentChoose; it is cleared on each call that uses it, so a
    /// caller holding the returned list sees its contents change.
    /// </summary>
    private List<GLDrawObj3D> last_curent_choose;

    private GLDrawObj3DHouseModel singe_models_gl;
    /// <summary>
    /// Each category is rebuilt on its own and nothing else depends on this order, but
    /// CheckChooseState needs every list rebuilt before it remaps the selection.
    /// </summary>
    public override void RefreshDrawObjs()
    {
        RefreshMeshDrawObjs();
        RefreshHQBsDrawObjs();
        RefreshKitsDrawObjs();
        RefreshModelDWObjs();
        RefreshModelPCObjs();
        RefreshModelDrawObjs3D();
    }

    private void RefreshMeshDrawObjs()
    {
        // Clearing happens before the null checks below, so a missing manager leaves an empty list
        // instead of stale objects from the previous scene.
        if (gl_meshs == null)
        {
            gl_meshs = new List<GLDrawObj3DHouseMesh>();
        }
        else
        {
            gl_meshs.Clear();
        }


        if (controlmng == null || controlmng.mng == null)
            return;

        // Passing true also collects meshes on inactive children, so hidden meshes still get draw
        // objects.
        NewPlanePathMesh[] meshs = controlmng.mng.gameObject.GetComponentsInChildren<NewPlanePathMesh>(true);
        foreach (var mesh in meshs)
        {
            if (mesh == null)
                continue;
            GLDrawObj3DHouseMesh gl_obj3D = new GLDrawObj3DHouseMesh(this, mesh);

            gl_meshs.Add(gl_obj3D);
        }
    }

    private void RefreshHQBsDrawObjs()
    {
        if (gl_hqbs == null)
        {
            gl_hqbs = new List<GLDrawObj3DHouseHQB>();
        }
        else
        {
            gl_hqbs.Clear();
        }


        if (controlmng == null || controlmng.mng == null)
            return;

        NewCustomPlaneMesh[] mesh1s = controlmng.mng.gameObject.GetComponentsInChildren<NewCustomPlaneMesh>(true);
        foreach (var mesh1 in mesh1s)
        {
            if (mesh1 == null)
                continue;
            // Only planes that report a business model get an HQB draw object; all others are
            // skipped.
            if (!mesh1.CheckHaveBusinessModel())
                continue;
            GLDrawObj3DHouseHQB gl_obj3D = new GLDrawObj3DHouseHQB(this, mesh1);

            gl_hqbs.Add(gl_obj3D);
        }
    }

    private void RefreshKitsDrawObjs()
    {
        if (gl_kits == null)
        {
            gl_kits = new List<GLDrawObj3DHouseKit>();
        }
        else
        {
            gl_kits.Clear();
        }


        if (controlmng == null || controlmng.mng == null)
            return;

        NewPlaneMeshKit[] kits = controlmng.mng.gameObject.GetComponentsInChildren<NewPlaneMeshKit>(true);
        foreach (var kit in kits)
        {
            if (kit == null)
                continue;

            GLDrawObj3DHouseKit gl_obj3D = new GLDrawObj3DHouseKit(this, kit);

            gl_kits.Add(gl_obj3D);
        }


        // Sorts kits by nesting depth, deepest first. A kit inside two other kits scores 3, a
        // top-level kit scores 1 because GetComponentsInParent includes the object's own
        // component, so inner kits are found first. The sort is stable, so equal depths keep
        // discovery order. This line assigns a new list instance to gl_kits.
        gl_kits = gl_kits.OrderByDescending(k => GetKitLevel(k.mng)).ToList();
    }

    /// <summary>
    /// Returns -1 for a null kit, so a kit without a manager sorts after all real kits in the
    /// descending order.
    /// </summary>
    private static int GetKitLevel(NewPlaneMeshKit kit)
    {
        if (kit == null)
            return -1;
        NewPlaneMeshKit[] ks = kit.gameObject.GetComponentsInParent<NewPlaneMeshKit>(true);
        if (ks == null)
            return -1;
        return ks.Length;
    }

    /// <summary>
    /// 绘制门窗信息
    /// </summary>
    public void RefreshModelDWObjs()
    {
        // Walks every wall and each of its door/window managers. An entry whose model is missing
        // is skipped, and CheckIsDoor decides whether it goes into gl_doors or gl_windows.
        if (gl_doors == null)
        {
            gl_doors = new List<GLDrawObj3DHouseDoor>();
        }
        else
        {
            gl_doors.Clear();
        }

        if (gl_windows == null)
        {
            gl_windows = new List<GLDrawObj3DHouseWindow>();
        }
        else
        {
            gl_windows.Clear();
        }


        if (controlmng == null || controlmng.mng == null)
            return;

        List<NewWallMng> walls = controlmng.mng.GetWalls();
        if (walls == null)
            return;

        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng wall = walls[i];
            if (wall == null)
                continue;

            List<NewDoorWindowMng> dws = wall.GetDWMngs();
            if (dws == null)
                continue;

            for (int j = 0; j < dws.Count; j++)
            {
                NewDoorWindowMng dw = dws[j];
                if (dw == null)
                    continue;

                ModelGroupCtl model = dw.GetModel();
                if (model == null)
                    continue;

                if (dw.CheckIsDoor())
                {
                    GLDrawObj3DHouseDoor gl_obj3D = new GLDrawObj3DHouseDoor(this, dw, model);
                    gl_doors.Add(gl_obj3D);
                }
                else
                {
                    GLDrawObj3DHouseWindow gl_obj3D = new GLDrawObj3DHouseWindow(this, dw, model);
                    gl_windows.Add(gl_obj3D);
                }
            }
        }
    }

    /// <summary>
    /// Builds one PC draw object per model. The fourth constructor argument tells which collection
    /// the model came from, and the fifth gives its index inside that collection.
    /// </summary>
    public void RefreshModelPCObjs()
    {
        if (gl_pcs == null)
        {
            gl_pcs = new List<GLDrawObj3DHousePC>();
        }
        else
        {
            gl_pcs.Clear();
        }

        if (controlmng == null || controlmng.mng == null)
            return;

        List<NewWallMng> walls = controlmng.mng.GetWalls();
        if (walls == null)
            return;

        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng wall = walls[i];
            if (wall == null)
                continue;

            List<NewWindowPCMng> pcs = wall.GetPCMngs();
            if (pcs == null)
                continue;

            for (int j = 0; j < pcs.Count; j++)
            {
                NewWindowPCMng pc = pcs[j];
                if (pc == null)
                    continue;

                List<ModelGroupCtl> ms = pc.GetStartModels();
                if (ms != null)
                {
                    for (int k = 0; k < ms.Count; k++)
                    {
                        if (ms[k] == null)
                            continue;

                        // Start models are tagged with -1; model k of the start list becomes (-1,
                        // k).
                        GLDrawObj3DHousePC gl_obj3D = new GLDrawObj3DHousePC(this, pc, ms[k], -1, k);
                        gl_pcs.Add(gl_obj3D);
                    }
                }

                List<ModelGroupCtl> me = pc.GetEndModels();
                if (me != null)
                {
                    for (int k = 0; k < me.Count; k++)
                    {
                        if (me[k] == null)
                            continue;

                        // End models are tagged with -2, so they never share a tag with start
                        // models.
                        GLDrawObj3DHousePC gl_obj3D = new GLDrawObj3DHousePC(this, pc, me[k], -2, k);
                        gl_pcs.Add(gl_obj3D);
                    }
                }

                List<List<ModelGroupCtl>> mm = pc.GetManModels();
                if (mm != null)
                {
                    for (int k = 0; k < mm.Count; k++)
                    {
                        if (mm[k] == null)
                            continue;

                        for (int l = 0; l < mm[k].Count; l++)
                        {
                            if (mm[k][l] == null)
                                continue;

                            // Nested lists use the outer index as the tag; the third model in row
                            // 1 becomes (1, 2).
                            GLDrawObj3DHousePC gl_obj3D = new GLDrawObj3DHousePC(this, pc, mm[k][l], k, l);
                            gl_pcs.Add(gl_obj3D);
                        }
                    }
                }


                List<List<ModelGroupCtl>> rr = pc.GetRepairModels();
                if (rr != null)
                {
                    for (int k = 0; k < rr.Count; k++)
                    {
                        if (rr[k] == null)
                            continue;

                        for (int l = 0; l < rr[k].Count; l++)
                        {
                            if (rr[k][l] == null)
                                continue;

                            // Repair rows are shifted by 3, so repair row 1, item 2 becomes (4,
                            // 2).
                            GLDrawObj3DHousePC gl_obj3D = new GLDrawObj3DHousePC(this, pc, rr[k][l], k + 3, l);
                            gl_pcs.Add(gl_obj3D);
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Groups the child models under the model root by groupID. An id of zero or less means
    /// ungrouped, and each such model gets its own draw object. A positive id shares one draw
    /// object across all its members. Example: A and B with id 5 and C with id 0 give two objects,
    /// [A, B] and [C].
    /// </summary>
    public void RefreshModelDrawObjs3D()
    {
        if (gl_models == null)
        {
            gl_models = new List<GLDrawObj3DHouseModel>();
        }
        else
        {
            gl_models.Clear();
        }

        ModelGroupCtl model_root = SceneInterfaceFunHelper.Model.GetModelRoot();
        if (model_root == null)
            return;

        List<ModelGroupCtl> model_childs = model_root.GetChildsComponent<ModelGroupCtl>(false,true);
        Dictionary<long, List<ModelGroupCtl>> dic_model_childs = new Dictionary<long, List<ModelGroupCtl>>();

        for (int i = 0; i < model_childs.Count; i++)
        {
            ModelGroupCtl m = model_childs[i];
            if (m == null)
                continue;
            // Models without a transform are left out of the grouping entirely.
            if (m.transform == null)
                continue;

            long groupid = m.groupID;
            if (dic_model_childs.ContainsKey(groupid))
            {
                dic_model_childs[groupid].Add(m);
            }
            else
            {
                dic_model_childs.Add(groupid, new List<ModelGroupCtl>() { m });
            }
        }

        foreach (KeyValuePair<long, List<ModelGroupCtl>> item in dic_model_childs)
        {
            long groupid = item.Key;
            List<ModelGroupCtl> ms = item.Value;
            if (groupid <= 0)
            {
                for (int i = 0; i < ms.Count; i++)
                {
                    if (ms[i] == null)
                        continue;

                    List<ModelGroupCtl> ls = new List<ModelGroupCtl>() { ms[i] };
                    GLDrawObj3DHouseModel gl_obj3D = new GLDrawObj3DHouseModel(this, ls);
                    if (gl_obj3D != null)
                    {
                        gl_models.Add(gl_obj3D);
                    }
                }
            }
            else
            {
                GLDrawObj3DHouseModel gl_obj3D = new GLDrawObj3DHouseModel(this, ms);
                if (gl_obj3D != null)
                {
                    gl_models.Add(gl_obj3D);
                }
            }
        }


        // The dictionary is local, so clearing it only drops the references early; the draw
        // objects keep their own lists.
        dic_model_childs.Clear();
    }

    /// <summary>
    /// A null input returns null, not an empty list. Items with no matching 3D object are dropped,
    /// and two 2D items that match the same 3D object both add it, so the result can hold
    /// duplicates.
    /// </summary>
    public override List<GLDrawObj3D> Find3DObjBy2D(List<GLDrawObj2D> target)
    {
        if (target == null)
            return null;

        List<GLDrawObj3D> rts = new List<GLDrawObj3D>();
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2D item = target[i];
            if (item == null)
                continue;

            if (item is GLDrawObj2DHouseModel)
            {
                GLDrawObj3D obj3D = FindTargetSame(item, gl_models);
                if (obj3D != null)
                {
                    rts.Add(obj3D);
                }
            }
            else if (item is GLDrawObj2DHouseDW)
            {
                // A 2D door/window item is looked up among doors first and only then among
                // windows.
                GLDrawObj3D obj3D = FindTargetSame(item, gl_doors);
                if (obj3D == null)
                {
                    obj3D = FindTargetSame(item, gl_windows);
                }


                if (obj3D != null)
                {
                    rts.Add(obj3D);
                }
            }
            else if (item is GLDrawObj2DHousePC)
            {
                GLDrawObj3D obj3D = FindTargetSame(item, gl_pcs);
                if (obj3D != null)
                {
                    rts.Add(obj3D);
                }
            }
        }

        return rts;
    }

    /// <summary>
    /// Linear search that returns the first list entry CheckTargetSame accepts, or null when the
    /// list or the 2D object is null or nothing matches.
    /// </summary>
    private static GLDrawObj3D FindTargetSame<T1,T2>(T1 d2, List<T2> list) where T1: GLDrawObj2D where T2: GLDrawObj3D
    {
        if (d2 == null)
            return null;
        
        if (list == null)
            return null;

        for (int j = 0; j < list.Count; j++)
        {
            if (CheckTargetSame(d2,list[j]))
            {
                return list[j];
            }
        }

        return null;
    }

    /// <summary>
    /// Models match when the first model of the 2D object is contained in the 3D object's model
    /// list. Door/window and PC items match when the 2D manager is the same reference as the 3D
    /// object's belong. Any type mismatch falls through and returns false.
    /// </summary>
    private static bool CheckTargetSame(GLDrawObj2D item2, GLDrawObj3D item3)
    {
        if (item3 == null)
            return false;

        if (item2 is GLDrawObj2DHouseModel)
        {
            GLDrawObj2DHouseModel m2 = item2 as GLDrawObj2DHouseModel;
            if (m2 == null || m2.list == null || m2.list.Count == 0)
                return false;

            ModelGroupCtl m1 = m2.list[0];
            if (m1 == null)
                return false;

            GLDrawObj3DHouseModel m3 = item3 as GLDrawObj3DHouseModel;
            if (m3 == null || m3.list == null || m3.list.Count == 0)
                return false;

            if (m3.list.Contains(m1))
            {
                return true;
            }
            
        }else if (item2 is GLDrawObj2DHouseDW)
        {
            GLDrawObj2DHouseDW m2 = item2 as GLDrawObj2DHouseDW;
            if (m2 == null || m2.mng == null)
                return false;
            if (item3 is GLDrawObj3DHouseDoor)
            {
                GLDrawObj3DHouseDoor m3 = item3 as GLDrawObj3DHouseDoor;
                if (m3 == null || m3.belong == null)
                    return false;

                if (m2.mng==m3.belong)
                {
                    return true;
                }
            }
            else if (item3 is GLDrawObj3DHouseWindow)
            {
                GLDrawObj3DHouseWindow m3 = item3 as GLDrawObj3DHouseWindow;
                if (m3 == null || m3.belong == null)
                    return false;

                if (m2.mng == m3.belong)
                {
                    return true;
                }
            }
            
        }
        else if (item2 is GLDrawObj2DHousePC)
        {
            GLDrawObj2DHousePC m2 = item2 as GLDrawObj2DHousePC;
            if (m2 == null || m2.mng == null)
                return false;
            GLDrawObj3DHousePC m3 = item3 as GLDrawObj3DHousePC;
            if (m3 == null || m3.belong == null)
                return false;

            if (m2.mng==m3.belong)
            {
                return true;
            }


        }

        return false;
    }

    

    /// <summary>
    /// Searches in a fixed priority: doors, PCs, windows, models, HQB planes, meshes, kits. Doors
    /// and HQB planes are searched in every editor type; the other lists are searched only when the
    /// editor type is e_editor. Example: outside e_editor, a transform belonging to a window
    /// resolves to null unless it also matches a door or HQB entry.
    /// </summary>
    public override GLDrawObj3D FindDrawObj3D(Transform m)
    {
        // Reads controlmng before anything else, so Init must have set it.
        bool b_edit3 = controlmng.editor_editor_type == EditorEditorType.e_editor;

        if (m == null)
            return null;

        GLDrawObj3D rt = EditorControlPerspective.FindDrawObj3D(gl_doors, m);
        if (rt != null)
        {
            return rt;
        }

        if (b_edit3)
        {
            rt = EditorControlPerspective.FindDrawObj3D(gl_pcs, m);
        }

        if (rt != null)
        {
            return rt;
        }

        if (b_edit3)
        {
            rt = EditorControlPerspective.FindDrawObj3D(gl_windows, m);
        }

        if (rt != null)
        {
            return rt;
        }

        if (b_edit3)
        {
            rt = EditorControlPerspective.FindDrawObj3D(gl_models, m);
        }

        if (rt != null)
        {
            return rt;
        }

        rt = EditorControlPerspective.FindDrawObj3D(gl_hqbs, m);
        if (rt != null)
        {
            return rt;
        }
        
        if (b_edit3)
        {
            rt = EditorControlPerspective.FindDrawObj3D(gl_meshs, m);
        }

        if (rt != null)
        {
            return rt;
        }

        if (b_edit3)
        {
            rt = EditorControlPerspective.FindDrawObj3D(gl_kits, m);
        }

        if (rt != null)
        {
            return rt;
        }

        return null;
    }


    /// <summary>
    /// Keeps the draw objects whose mesh is in the given list and orders them by that mesh's
    /// position in the input, so the caller's order is preserved. gl_meshs must already be built by
    /// RefreshMeshDrawObjs. A null input gives an empty list.
    /// </summary>
    private List<GLDrawObj3D> FindDrawObj3DMesh(List<NewCustomMesh> meshs)
    {
        List<GLDrawObj3D> rt = new List<GLDrawObj3D>();

        if (meshs == null)
            return rt;

        for (int i = 0; i < gl_meshs.Count; i++)
        {
            GLDrawObj3DHouseMesh m = gl_meshs[i];
            if (m == null || m.mesh == null)
                continue;

            if (meshs.Contains(m.mesh))
            {
                rt.Add(m);
            }
        }
        rt = rt.OrderBy(v => FindDrawObj3DMeshIndex(v, meshs)).ToList();
        return rt;
    }

    /// <summary>
    /// Returns int.MaxValue for anything that cannot be located, so such entries sort after all
    /// located ones.
    /// </summary>
    private static int FindDrawObj3DMeshIndex(GLDrawObj3D target, List<NewCustomMesh> meshs)
    {
        if (target == null || meshs == null)
            return int.MaxValue;

        GLDrawObj3DHouseMesh m = target as GLDrawObj3DHouseMesh;
        if (m == null || m.mesh == null)
            return int.MaxValue;

        int rt = meshs.IndexOf(m.mesh);
        if (rt == -1)
            return int.MaxValue;

        return rt;
    }

    /// <summary>
    /// Same filter-then-order scheme as FindDrawObj3DMesh, matching each kit draw object by its kit
    /// manager.
    /// </summary>
    private List<GLDrawObj3D> FindDrawObj3DKits(List<NewPlaneMeshKit> kits)
    {
        List<GLDrawObj3D> rt = new List<GLDrawObj3D>();

        if (kits == null)
            return rt;

        for (int i = 0; i < gl_kits.Count; i++)
        {
            GLDrawObj3DHouseKit k = gl_kits[i];
            if (k == null || k.mng == null)
                continue;

            if (kits.Contains(k.mng))
            {
                rt.Add(k);
            }
        }
        rt = rt.OrderBy(v => FindDrawObj3DKitsIndex(v, kits)).ToList();
        return rt;
    }

    private static int FindDrawObj3DKitsIndex(GLDrawObj3D target, List<NewPlaneMeshKit> kits)
    {
        if (target == null || kits == null)
            return int.MaxValue;

        GLDrawObj3DHouseKit k = target as GLDrawObj3DHouseKit;
        if (k == null || k.mng == null)
            return int.MaxValue;

        int rt = kits.IndexOf(k.mng);
        if (rt == -1)
            return int.MaxValue;

        return rt;
    }

    /// <summary>
    /// Overload that matches kit draw objects by their CPlane data instead of their manager, and
    /// orders them by that plane's position in the input.
    /// </summary>
    private List<GLDrawObj3D> FindDrawObj3DKits(List<CPlane> kits)
    {
        List<GLDrawObj3D> rt = new List<GLDrawObj3D>();

        if (kits == null)
            return rt;

        for (int i = 0; i < gl_kits.Count; i++)
        {
            GLDrawObj3DHouseKit k = gl_kits[i];
            if (k == null || k.data == null)
                continue;

            if (kits.Contains(k.data))
            {
                rt.Add(k);
            }
        }
        rt = rt.OrderBy(v => FindDrawObj3DKitsIndex(v, kits)).ToList();
        return rt;
    }

    private static int FindDrawObj3DKitsIndex(GLDrawObj3D target, List<CPlane> kits)
    {
        if (target == null || kits == null)
            return int.MaxValue;

        GLDrawObj3DHouseKit k = target as GLDrawObj3DHouseKit;
        if (k == null || k.data == null)
            return int.MaxValue;

        int rt = kits.IndexOf(k.data);
        if (rt == -1)
            return int.MaxValue;

        return rt;
    }

    /// <summary>
    /// Matches HQB draw objects by the CMeshModel each reports and orders them by that model's
    /// index in the input list.
    /// </summary>
    private List<GLDrawObj3D> FindDrawObj3DHQB(List<CMeshModel> mm)
    {
        List<GLDrawObj3D> rt = new List<GLDrawObj3D>();

        if (mm == null)
            return rt;

        for (int i = 0; i < gl_hqbs.Count; i++)
        {
            GLDrawObj3DHouseHQB h = gl_hqbs[i];
            if (h == null) continue;

            CMeshModel c_h = h.GetCMeshModel();
            if (c_h == null) continue;

            if (mm.Contains(c_h))
            {
                rt.Add(h);
            }
        }
        rt = rt.OrderBy(v => FindDrawObj3DHQBIndex(v, mm)).ToList();
        return rt;
    }




    private static int FindDrawObj3DHQBIndex(GLDrawObj3D target, List<CMeshModel> kits)
    {
        if (target == null || kits == null)
            return int.MaxValue;

        GLDrawObj3DHouseHQB h = target as GLDrawObj3DHouseHQB;
        if (h == null) return int.MaxValue;

        CMeshModel c_h = h.GetCMeshModel();
        if (c_h == null) return int.MaxValue;

        int rt = kits.IndexOf(c_h);
        if (rt == -1)
            return int.MaxValue;

        return rt;
    }

    

    /// <summary>
    /// When singe_models_gl is set and holds models, the result is a one-item list containing only
    /// that object, and curent_choose is ignored. Otherwise curent_choose is returned as is.
    /// </summary>
    public override List<GLDrawObj3D> GetLastCurentChoose()
    {
        
        if (singe_models_gl != null)
        {
            if (singe_models_gl.list.Count>0)
            {
                if (last_curent_choose == null)
                {
                    last_curent_choose = new List<GLDrawObj3D>();
                }
                last_curent_choose.Clear();
                last_curent_choose.Add(singe_models_gl);
                return last_curent_choose;
            }
        }


        return curent_choose;
    }

    /// <summary>
    /// After a refresh, the selected objects belong to the old lists. Each one is mapped to its
    /// counterpart in the rebuilt lists, trying categories in a fixed order. Objects with no
    /// counterpart are dropped. A null curent_choose stays null.
    /// </summary>
    public override void CheckChooseState(bool b_init_ui)
    {
        List<GLDrawObj3D> new_curent_choose = null;
        if (curent_choose != null)
        {
            new_curent_choose = new List<GLDrawObj3D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                GLDrawObj3D v = curent_choose[i];
                if (v == null)
                    continue;
                GLDrawObj3D new_o = null;

                if (new_o == null)
                {
                    // The as-cast yields null unless v is of that category, so in practice only
                    // the lookup for v's own type can match.
                    new_o = FindOldChoose(gl_doors, v as GLDrawObj3DHouseDoor);
                }

                if (new_o == null)
                {
                    new_o = FindOldChoose(gl_pcs, v as GLDrawObj3DHousePC);
                }
                if (new_o == null)
                {
                    new_o = FindOldChoose(gl_windows, v as GLDrawObj3DHouseWindow);
                }

                if (new_o == null)
                {
                    new_o = FindOldChoose(gl_models, v as GLDrawObj3DHouseModel);
                }
                if (new_o == null)
                {
                    new_o = FindOldChoose(gl_meshs, v as GLDrawObj3DHouseMesh);
                }

                if (new_o == null)
                {
                    new_o = FindOldChoose(gl_hqbs, v as GLDrawObj3DHouseHQB);
                }
                if (new_o == null)
                {
                    new_o = FindOldChoose(gl_kits, v as GLDrawObj3DHouseKit);
                }


                // Two old objects can map to the same new one, for example two models of one
                // group, so the Contains check keeps each new object only once.
                if (new_o != null && !new_curent_choose.Contains(new_o))
                {
                    new_curent_choose.Add(new_o);
                }
            }
        }
        curent_choose = new_curent_choose;

        // Called even when nothing changed, so listeners are always told the selection was
        // rechecked.
        OnChangeChoose(b_init_ui);
    }
    /// <summary>
    /// When the selection changes, the union state is rechecked through CheckCurentUnion.
    /// </summary>
    protected override void OnChangeChooseTakeUnion()
    {
        CheckCurentUnion();
    }
}
