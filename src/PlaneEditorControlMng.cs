/*
 * Drives a plane editor. SetData stores the PlaneData being edited and its collaborators. InitGL,
 * InitLable and InitHistory attach the drawing and label components and create an
 * EditorHistory<PlaneData>. The mngs list holds the NewPlaneMeshKit objects that make up the
 * plane. Edits go through OnChangeData, which refreshes and then records a snapshot taken from the
 * current 2D or 3D control. Stepping back copies a snapshot into data and pushes it into that
 * control. Saving turns data into a CustomCombinationPlaneData, measures its outline's bounding
 * box and hands it to EditorControlMng.SaveScheme or SaveAsScheme. Helper queries find which kits
 * a line overlaps, and InitKits re-initialises the kits behind selected draw objects.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class PlaneEditorControlMng : EditorControlMng
{
    /// <summary>
    /// Invoked by CallBackEditorOK with the current data, after the undo history has been cleared.
    /// </summary>
    public System.Action<PlaneData> ActionEditorOK;

    public override EditorType type
    {
        get
        {
            return EditorType.plane;
        }
    }
    /// <summary>
    /// Passed to data.ToSaveData by both save paths, so a subclass that overrides this changes how
    /// the plane is converted for saving.
    /// </summary>
    public virtual CustomCombination.CustomCombinationBelongType belong_type
    {
        get
        {
            return CustomCombination.CustomCombinationBelongType.wall;
        }
    }

    /// <summary>
    /// The plane being edited. Undo never reassigns this reference; it copies the snapshot's
    /// contents in through data.Replace, so other holders of the same object see the restored
    /// state.
    /// </summary>
    protected PlaneData data
    {
        get;
        set;
    }
    /// <summary>
    /// Kits built for the plane. DestroyCustomMeshMng creates the list when it is null and
    /// otherwise empties it, and most queries here treat a null or empty list as having no kits.
    /// </summary>
    public List<NewPlaneMeshKit> mngs
    {
        get;
        private set;
    }

    /// <summary>
    /// Created by InitHistory. InitEvent dereferences it without a null check, so InitHistory has
    /// to run before InitEvent.
    /// </summary>
    public EditorHistory<PlaneData> history
    {
        get;
        protected set;
    }

    /// <summary>
    /// Stored by SetData. Each value is a set of polygons, one Vector2 list per outline.
    /// </summary>
    public Dictionary<object, List<List<Vector2>>> reference_holes
    {
        get;
        protected set;
    }

    /// <summary>
    /// Stores the editor's collaborators. The 2D light only reaches effectdata, while the 3D light
    /// feeds both light_mng and effectdata. effectdata captures whatever camera23D holds at the
    /// moment of the call.
    /// </summary>
    public void SetData(Light _light2d, Light _light3dmy, Transform label_parent,
        EditorControlMng parent, PlaneData data, BelraDor.BasicComponent com, Dictionary<object, List<List<Vector2>>> reference_holes,EditorWhereInType intype,EditorEditorType editor_editor_type = EditorEditorType.e_editor,BelraDor.ResWebSchemeInfo liulan_icon_info = null)
    {
        light_mng = new HouseLightManager(_light3dmy);
        this.label_parent = label_parent;

        this.parent_node = parent;
        this.data = data;
        this.com = com;
        this.reference_holes = reference_holes;
        this.intype = intype;
        this.editor_editor_type =editor_editor_type;
        this.liulan_icon_info = liulan_icon_info;
        effectdata = new RP_Effect.EffectData(RP_Effect.EffectSceneType.plane, camera23D, _light2d, _light3dmy, null);
    }

    #region 虚拟方法重载
    /// <summary>
    /// m_type set here is later passed to ToHistoryData when snapshots are taken.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();

        m_type = EditorModelType.e_model;
    }

    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }

    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }

    protected override void OnLateUpdateDo()
    {
        base.OnLateUpdateDo();
    }

    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
    }
    #endregion

    /// <summary>
    /// Returns null, not an empty list, when there is no data or no plane list. Null planes and
    /// planes without data are skipped, and every remaining plane appends its IDs into the one
    /// shared list through the ref parameter.
    /// </summary>
    public override List<long> GetComponentID()
    {
        if (data == null)
        {
            return null;
        }

        if (data.planes == null)
        {
            return null;
        }
        List<long> temIds = new List<long>();
        for (int i = 0; i < data.planes.Count; i++)
        {
            PlaneDataSinge single = data.planes[i];
            if (single == null)
            {
                continue;
            }
            if (single.data == null)
            {
                continue;
            }
            single.data.GetComponentIDs(ref temIds);
        }

        return temIds;
    }

    /// <summary>
    /// Same walk as GetComponentID, gathering texture IDs instead. Null is again returned when data
    /// or its plane list is missing.
    /// </summary>
    public override List<long> GetTextureID()
    {
        if (data == null)
        {
            return null;
        }

        if (data.planes == null)
        {
            return null;
        }
        List<long> temIds = new List<long>();
        for (int i = 0; i < data.planes.Count; i++)
        {
            PlaneDataSinge single = data.planes[i];
            if (single == null)
            {
                continue;
            }
            if (single.data == null)
            {
                continue;
            }
            single.data.GetTextureIDs(ref temIds);
        }

        return temIds;
    }

    /// <summary>
    /// Null when there are no kits. Coordinate conversion relies on this first kit alone.
    /// </summary>
    private NewPlaneMeshKit GetFirstKit()
    {
        if (mngs == null)
        {
            return null;
        }
        if (mngs.Count == 0)
        {
            return null;
        }

        return mngs[0];
    }
    /// <summary>
    /// Null when no first kit exists; otherwise that kit's GetZdyRoot result.
    /// </summary>
    private NewCustomRootPlaneMesh GetFirstRootPlane()
    {
        NewPlaneMeshKit m = GetFirstKit();

        if (m == null)
        {
            return null; ;
        }

        return m.GetZdyRoot();
    }

    protected override void InitEvent()
    {
        base.InitEvent();
        // Plain assignment, so any handlers set earlier on the history are replaced, not added to.
        history.OnActionBackHistory = FunOnActionBackHistory;
        history.OnActionAddHistory = FunOnActionAddHistory;
    }

    /// <summary>
    /// Runs when the history steps back. The snapshot is copied into data before Refresh, so the
    /// rebuild of customs and models works from the restored state; the UI is then notified and the
    /// current-used hook is called.
    /// </summary>
    private void FunOnActionBackHistory(PlaneData arg)
    {
        if (arg == null)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        data.Replace(arg);

        // Only 2D and 3D controls get the snapshot. With any other control the data is still
        // replaced and refreshed.
        if(curent_control is PlaneEditorControl2D)
        {
            PlaneEditorControl2D p = curent_control as PlaneEditorControl2D;
            if(p !=null)
            {
                p.ParsingHistoryData(arg);
            }
        }
        else if(curent_control is PlaneEditorControl3D)
        {
            PlaneEditorControl3D p = curent_control as PlaneEditorControl3D;
            if (p != null)
            {
                p.ParsingHistoryData(arg);
            }
        }

        Refresh(true, true);
        CallActionNotifyUpdateUI();
        CallActionAddCurrentUsed();
    }

    /// <summary>
    /// Adding a snapshot only changes what the UI should show, such as whether stepping back is
    /// possible.
    /// </summary>
    private void FunOnActionAddHistory()
    {
        CallActionNotifyUpdateUI();
    }

    /// <summary>
    /// Records a snapshot unless the editor runs in e_liulan mode or has no history. The current
    /// control builds the snapshot from m_type and data. If the control is neither 2D nor 3D,
    /// nothing is recorded, but the UI and current-used hooks still run.
    /// </summary>
    public override void OperationHistory(bool b_changed_data = true)
    {
        if(editor_editor_type == EditorEditorType.e_liulan)
        {
            return;
        }
        if (history == null)
        {
            return;
        }

        if (curent_control is PlaneEditorControl2D)
        {
            PlaneEditorControl2D p = curent_control as PlaneEditorControl2D;
            if (p == null)
            {
                return;
            }
            PlaneData d = p.ToHistoryData(m_type, data);
            history.Operation(d);
        }
        else if (curent_control is PlaneEditorControl3D)
        {
            PlaneEditorControl3D p = curent_control as PlaneEditorControl3D;
            if (p == null)
            {
                return;
            }
            PlaneData d = p.ToHistoryData(m_type, data);
            history.Operation(d);
        }
        CallActionNotifyUpdateUI();
        CallActionAddCurrentUsed();
    }

    public override void ClearHistory()
    {
        if(history == null)
        {
            return;
        }
        history.ClearHistory();
    }

    /// <summary>
    /// FunActionCmd_CheXiao and FunActionCmd_HuanYuan forward to the history's methods of the same
    /// names. Both do nothing before InitHistory has run.
    /// </summary>
    public override void FunActionCmd_CheXiao()
    {
        if (history == null)
        {
            return;
        }
        history.CheXiao();
    }

    public override void FunActionCmd_HuanYuan()
    {
        if (history == null)
        {
            return;
        }
        history.HuanYuan();
    }

    protected override void SaveUndoSheme(BelraDor.BasicComponent _basic, Config.Catalogue _curCatalogue)
    {
        if (history == null)
        {
            return;
        }
        history.SaveUndoSheme(_basic, _curCatalogue);
    }

    /// <summary>
    /// Uses the first kit's mapping even when several kits exist. Vector3.zero comes back when
    /// there are no kits; Vector3ToVector2 below follows the same rule.
    /// </summary>
    public override Vector3 Vector2ToVector3(Vector2 wp_mm)
    {
        if (GetFirstKit() == null)
        {
            return Vector3.zero;
        }
        return GetFirstKit().Vector2ToVector3(wp_mm); ;
    }

    public override Vector2 Vector3ToVector2(Vector3 wp_mm)
    {
        if (GetFirstKit() == null)
        {
            return Vector2.zero;
        }
        return GetFirstKit().Vector3ToVector2(wp_mm);
    }

    /// <summary>
    /// CheckCanChexiao and CheckCanHuanyuan both report false until a history exists.
    /// </summary>
    public override bool CheckCanChexiao()
    {
        if (history == null)
        {
            return false;
        }
        return history.CheckCanChexiao();
    }

    public override bool CheckCanHuanyuan()
    {
        if (history == null)
        {
            return false;
        }
        return history.CheckCanHuanyuan();
    }

    /// <summary>
    /// True when there are no kits or every non-null kit reports clear. The first kit that is not
    /// clear ends the loop with false, and null entries are ignored.
    /// </summary>
    public bool CheckIsClear()
    {
        if (mngs == null)
        {
            return true;
        }
        if (mngs.Count == 0)
        {
            return true;
        }

        for (int i = 0; i < mngs.Count; i++)
        {
            NewPlaneMeshKit m = mngs[i];
            if (m == null)
            {
                continue;
            }
            if (m.CheckIsClear() == false)
            {
                return false;
            }
        }

        return true;
    }

    public override void ClearCurentLabel()
    {
        if (label == null)
        {
            return;
        }
        label.ClearCurentLabel();
    }

    #region 具体实现

    protected override void InitGL()
    {
        gl = ZalreRen.UITools.AddMissingComponent<PlaneEditorGLMng>(this.gameObject);
        gl.Init(this);
    }

    /// <summary>
    /// label_parent comes from SetData, so if this runs before SetData the label manager receives
    /// null.
    /// </summary>
    protected override void InitLable()
    {
        label = ZalreRen.UITools.AddMissingComponent<PlaneEditorLabelMng>(this.gameObject);
        label.Init(this, label_parent);
    }

    /// <summary>
    /// Each call creates a fresh history, dropping any snapshots held by the previous one. Its
    /// storage locations come from Config.ConfigInfo.
    /// </summary>
    protected override void InitHistory()
    {
        history = new EditorHistory<PlaneData>();
        history.Init(Config.ConfigInfo.CustomPlaneUndoPath, Config.ConfigInfo.CustomPlaneUndojson);
    }

    /// <summary>
    /// Runs the refresh synchronously and then calls the completion callback before returning.
    /// </summary>
    protected override void RefreshMeshObjsIE(System.Action callback_complete, System.Action<float> callback_progress, bool b_show)
    {
       
        RefreshMeshObjs(b_show);
        if(callback_complete != null)
        {
            callback_complete();
        }
    }

    protected override void RefreshModelObjsIE(System.Action callback_complete, System.Action<float> callback_progress, bool b_show, ModelClass.FCL addfcl = null, Vector3? _pos = null, Vector3? _rot = null, List<ModelGroupCtl> mgcs = null)
    {
       
        RefreshModelObjs(b_show, addfcl, _pos, _rot, mgcs);
        if (callback_complete != null)
        {
            callback_complete();
        }
    }

    /// <summary>
    /// For this editor a model refresh consists only of DestroyOtherModelMng.
    /// </summary>
    protected override void RefreshModelObjs(bool b_show, ModelClass.FCL addfcl = null, Vector3? _pos = null, Vector3? _rot = null, List<ModelGroupCtl> mgcs = null)
    {
        DestroyOtherModelMng();
    }

    /// <summary>
    /// Afterwards mngs is an empty list, never null. Unity's Object.Destroy takes effect at the end
    /// of the frame, but the list is cleared at once.
    /// </summary>
    protected override void DestroyCustomMeshMng()
    {
        if (mngs == null)
        {
            mngs = new List<NewPlaneMeshKit>();
            return;
        }
        for (int i = 0; i < mngs.Count; i++)
        {
            NewPlaneMeshKit k = mngs[i];
            if (k == null)
            {
                continue;
            }
            GameObject.Destroy(k.gameObject);
        }
        mngs.Clear();
    }

    /// <summary>
    /// Computes the camera target from an axis-aligned box around every kit's 3D outline points.
    /// Coordinates are divided by 1000 to produce the metre values. Each size axis is clamped to at
    /// least 100 before dividing, so a flat plane still gets depth. Example: points spanning x
    /// 0..2400, y 0..0, z 0..1200 give target_center_m (1.2, 0, 0.6) and target_size_m (2.4, 0.1,
    /// 1.2).
    /// </summary>
    protected override void RefreshMeshTargetBounds()
    {
        if (mngs == null)
        {
            return;
        }
        if (mngs.Count == 0)
        {
            return;
        }

        List<Vector3> outs = new List<Vector3>();
        for (int i = 0; i < mngs.Count; i++)
        {
            NewPlaneMeshKit m = mngs[i];
            if (m == null)
            {
                continue;
            }
            List<Vector3> os = m.GetTemplateOuts3();
            if (os == null)
            {
                continue;
            }
            outs.AddRange(os);
        }

   
        float xmin = outs.Min(v => v.x);
        float xmax = outs.Max(v => v.x);
        float ymin = outs.Min(v => v.y);
        float ymax = outs.Max(v => v.y);
        float zmin = outs.Min(v => v.z);
        float zmax = outs.Max(v => v.z);

        target_center_m = new Vector3((xmax + xmin) * 0.5f, (ymax + ymin) * 0.5f, (zmax + zmin) * 0.5f) / 1000f;

        Vector3 wh = new Vector3(xmax - xmin, ymax - ymin, zmax - zmin);
        float wid = wh.x;
        float hig = wh.y;
        float leg = wh.z;
        if(wid < 100)
        {
            wid = 100;
        }
        if (hig < 100)
        {
            hig = 100;
        }
        if (leg < 100)
        {
            leg = 100;
        }
        target_size_m = new Vector3(wid, hig, leg) / 1000f;

        outs.Clear();
    }

    /// <summary>
    /// Runs the base hide first, then deactivates each kit's GameObject. ShowTargetMng below
    /// mirrors this with SetActive(true).
    /// </summary>
    protected override void HideTargetMng()
    {
        base.HideTargetMng();
        if(mngs == null)
        {
            return;
        }

        for (int i = 0; i < mngs.Count; i++)
        {
            NewPlaneMeshKit m = mngs[i];
            if(m == null)
            {
                continue;
            }
            m.gameObject.SetActive(false);
        }
    }

    protected override void ShowTargetMng()
    {
        base.ShowTargetMng();

        if (mngs == null)
        {
            return;
        }

        for (int i = 0; i < mngs.Count; i++)
        {
            NewPlaneMeshKit m = mngs[i];
            if (m == null)
            {
                continue;
            }
            m.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// History is cleared before data is handed out, so no step back can cross a confirmed edit.
    /// </summary>
    public override void CallBackEditorOK()
    {
        ClearHistory();
        if(ActionEditorOK != null)
        {
            ActionEditorOK(data);
        }
    }

    #endregion

    #region 保存 截取 方法
    /// <summary>
    /// Given to the save calls as the ID-change hook. Its arguments arrive as (newid, oldid) but go
    /// to ReplaceID in the order (oldid, newid).
    /// </summary>
    private void OnChangeIDCallBack(long newid, long oldid)
    {
        if (data == null)
        {
            return;
        }
        data.ReplaceID(oldid, newid);
    }

    /// <summary>
    /// Given to the save calls as the save-as handler. It opens the SaveCusotmEditView UI with the
    /// component and catalogue. The view reports (info, catalogue), and the callback passes them on
    /// in the order (catalogue, info).
    /// </summary>
    protected static void SaveAsSchemePlane(BelraDor.BasicComponent com, Config.Catalogue _currCatalogue, System.Action<Config.Catalogue, BelraDor.ProjectInfo> callBack)
    {
        UIMgr.Instance.Open("SaveCusotmEditView", false, (obj) =>
        {
            var comp = obj.GetComponent<SaveCusotmEditView>();
            comp.InitView(com, _currCatalogue, (info, _catalogue) =>
            {
                if (callBack != null)
                {
                    callBack(_catalogue, info);
                }
            });
        });
    }

    /// <summary>
    /// Every early exit still invokes callback. On the full path, the state changes to save before
    /// conversion and back to free inside the SaveScheme completion, which also invokes callback.
    /// </summary>
    public override void FunActionClickSave(System.Action callback = null)
    {
        if (data == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        SetEditorState(EditorState.save);

        CustomCombination.Data.CustomCombinationPlaneData pd = data.ToSaveData(belong_type);
        if (pd == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        if (pd.plane == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        if (pd.pol == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // The size sent with the save is the outline's bounding box, rounded. Example: corners
        // (0,0), (1200.4,0), (1200.4,600.6) and (0,600.6) give wid 1200 and leg 601.
        List<Vector2> ps = Data.Common.FPoint2.Conversion(pd.pol);
        float Xmin = ps.Min(v => v.x);
        float Xmax = ps.Max(v => v.x);
        float Ymin = ps.Min(v => v.y);
        float Ymax = ps.Max(v => v.y);

        // Texture IDs and component IDs end up in this single list, which is passed on as one ID
        // set.
        List<long> textureIds = new List<long>();
        pd.plane.GetTextureIDs(ref textureIds);
        pd.plane.GetComponentIDs(ref textureIds);

        int wid = Mathf.RoundToInt(Xmax - Xmin);
        int leg = Mathf.RoundToInt(Ymax - Ymin);
        int type = 0;
        Config.Catalogue curentCatalgue = ConfigDataManger.Instance.curCustomCatalogue;
        // Passes the current com so the existing scheme is the save target. A non-null newcom
        // replaces com, so later saves go to the component returned here.
        EditorControlMng.SaveScheme(this,
            this.com, pd, textureIds,
            wid, leg, type, curentCatalgue, (newcom) =>
            {
                if (newcom != null)
                {
                    this.com = newcom;
                }
                SetEditorState(EditorState.free);
                if (callback != null)
                {
                    callback();
                }
            }, OnChangeIDCallBack, SaveAsSchemePlane);
    }

    /// <summary>
    /// Unlike FunActionClickSave, this passes no existing component, keeps com unchanged and takes
    /// no caller callback. Its early exits return silently.
    /// </summary>
    public override void FunActionClickSaveAs()
    {
        if (data == null)
        {
            return;
        }
        SetEditorState(EditorState.save);

        CustomCombination.Data.CustomCombinationPlaneData pd = data.ToSaveData(belong_type);
        if (pd == null)
        {
            return;
        }
        if (pd.plane == null)
        {
            return;
        }
        if (pd.pol == null)
        {
            return;
        }

        List<Vector2> ps = Data.Common.FPoint2.Conversion(pd.pol);
        float Xmin = ps.Min(v => v.x);
        float Xmax = ps.Max(v => v.x);
        float Ymin = ps.Min(v => v.y);
        float Ymax = ps.Max(v => v.y);

        List<long> textureIds = new List<long>();
        pd.plane.GetTextureIDs(ref textureIds);
        pd.plane.GetComponentIDs(ref textureIds);

        int wid = Mathf.RoundToInt(Xmax - Xmin);
        int leg = Mathf.RoundToInt(Ymax - Ymin);
        int type = 0;
        Config.Catalogue currCatalogue = ConfigDataManger.Instance.curCustomCatalogue;

        EditorControlMng.SaveAsScheme(this, null, pd, textureIds, wid, leg, type, currCatalogue,
            (newcom) =>
            {
                SetEditorState(EditorState.free);
            }, OnChangeIDCallBack, SaveAsSchemePlane);
    }

    /// <summary>
    /// Does nothing without a current control. Otherwise the state stays chutu until the control's
    /// completion callback sets it back to free.
    /// </summary>
    public override void FunActionClickChuTu()
    {
        if (curent_control == null)
        {
            return;
        }
        SetEditorState(EditorState.chutu);
        curent_control.FunActionChutu(() =>
        {
            SetEditorState(EditorState.free);
        });
    }
    #endregion

    #region CHECK
    /// <summary>
    /// True only when exactly one kit exists and Mng.Plane.Check.CheckIsRect accepts its 2D outline
    /// with the argument 4.
    /// </summary>
    public bool CheckIsSingeRect()
    {
        if (mngs == null)
        {
            return false;
        }
        if (mngs.Count != 1)
        {
            return false;
        }
        NewPlaneMeshKit k = mngs[0];
        if (k == null)
        {
            return false;
        }
        List<Vector2> l = k.GetTemplateOuts2();
        if (l == null)
        {
            return false;
        }

        return Mng.Plane.Check.CheckIsRect(l, 4);
    }

    /// <summary>
    /// Counts entries only, so a list holding one null entry also returns true.
    /// </summary>
    public bool CheckIsSinge()
    {
        if (mngs == null)
        {
            return false;
        }
        if (mngs.Count != 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Prunes the list in place: null entries are dropped, as are kits that another kit in the list
    /// reports through CheckIsChilds. Lists shorter than two are left unchanged. Example: for [A,
    /// B, C] with A.CheckIsChilds(B) true, B is removed and the result is [A, C].
    /// </summary>
    private void CheckKits(ref List<NewPlaneMeshKit> ks)
    {
        if (ks == null)
        {
            return;
        }
        if (ks.Count < 2)
        {
            return;
        }

        for (int i = 0; i < ks.Count; i++)
        {
            NewPlaneMeshKit k = ks[i];
            bool b_had_parents = false;
            if (k == null)
            {
                b_had_parents = true;
            }
            else
            {
                int j = 0;
                while (j < ks.Count)
                {
                    if (i == j)
                    {
                        j++;
                        continue;
                    }
                    if (ks[j].CheckIsChilds(k))
                    {
                        b_had_parents = true;
                        break;
                    }
                    j++;
                }
            }

            if (b_had_parents)
            {
                ks.RemoveAt(i);
                // RemoveAt shifts the next kit into slot i, so stepping i back keeps that kit from
                // being skipped.
                i--;
            }
        }
    }

    /// <summary>
    /// Flattens the groups into one dictionary, so a kit collects lines from every group.
    /// </summary>
    private void FindBelongKit(List<List<LineOpen>> lines, ref Dictionary<NewPlaneMeshKit, List<LineOpen>> dics, bool b_tongshi_at_kit)
    {
        if (lines == null)
        {
            return;
        }
        for (int i = 0; i < lines.Count; i++)
        {
            List<LineOpen> l = lines[i];
            FindBelongKit(l, ref dics, b_tongshi_at_kit);
        }
    }

    /// <summary>
    /// Maps each open line to the kits it overlaps. When b_tongshi_at_kit is true, the line is
    /// added to every overlapping kit. When it is false, only the first non-null overlapping kit in
    /// mngs order gets it. Example: a line crossing kits K1 and K2 lands in both lists, or only in
    /// K1's.
    /// </summary>
    private void FindBelongKit(List<LineOpen> lines, ref Dictionary<NewPlaneMeshKit, List<LineOpen>> dics, bool b_tongshi_at_kit)
    {
        if (lines == null)
        {
            return;
        }

        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen l = lines[i];
            if (l == null)
            {
                continue;
            }

            // A fresh list for each line, so kits found for earlier lines do not hide kits for
            // this one.
            List<NewPlaneMeshKit> fkits = new List<NewPlaneMeshKit>();
            FindBelongKit(l, ref fkits);

            if (fkits.Count > 0)
            {
                for (int j = 0; j < fkits.Count; j++)
                {
                    NewPlaneMeshKit k = fkits[j];
                    if (k == null)
                    {
                        continue;
                    }

                    if (dics.ContainsKey(k))
                    {
                        dics[k].Add(l);
                    }
                    else
                    {
                        dics.Add(k, new List<LineOpen>() { l });
                    }
                    if (b_tongshi_at_kit == false)
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends each kit whose 2D outline has a non-empty PlaneHelper.Cli.IntersectionPath result
    /// with the line's path. Kits already in the list are skipped, so repeated calls add no
    /// duplicates.
    /// </summary>
    private void FindBelongKit(LineOpen line, ref List<NewPlaneMeshKit> kits)
    {
        if (line == null)
        {
            return;
        }

        List<Vector2> ps = line.GetPaths();
        if (ps == null)
        {
            return;
        }
        List<List<Vector2>> ns = new List<List<Vector2>>() { ps };
        if (mngs == null)
        {
            return;
        }

        for (int i = 0; i < mngs.Count; i++)
        {
            NewPlaneMeshKit k = mngs[i];
            if (k == null)
            {
                continue;
            }

            if (kits.Contains(k))
            {
                continue;
            }

            List<Vector2> os = k.GetTemplateOuts2();
            if (os == null)
            {
                continue;
            }

            List<List<Vector2>> rs = PlaneHelper.Cli.IntersectionPath(ns, new List<List<Vector2>>() { os });
            if (rs == null)
            {
                continue;
            }
            if (rs.Count == 0)
            {
                continue;
            }

            kits.Add(k);
        }
    }

    /// <summary>
    /// Returns the first kit, in mngs order, whose outline gives a non-empty IntersectionEvenOdd
    /// result with the closed line. Null is returned when none does.
    /// </summary>
    private NewPlaneMeshKit FindBelongKit(LineClose line)
    {
        if (mngs == null)
        {
            return null;
        }
        if (line == null)
        {
            return null;
        }

        List<Vector2> ps = line.GetPaths();
        if (ps == null)
        {
            return null;
        }
        List<List<Vector2>> ns = new List<List<Vector2>>() { ps };

        for (int i = 0; i < mngs.Count; i++)
        {
            NewPlaneMeshKit k = mngs[i];
            if (k == null)
            {
                continue;
            }
            List<Vector2> os = k.GetTemplateOuts2();
            if (os == null)
            {
                continue;
            }

            List<List<Vector2>> rs = PlaneHelper.Cli.IntersectionEvenOdd(ps, os);
            if (rs == null)
            {
                continue;
            }
            if (rs.Count == 0)
            {
                continue;
            }

            return k;
        }

        return null;
    }

    /// <summary>
    /// Entry point after an edit: the meshes and models are rebuilt first, and the history snapshot
    /// is recorded afterwards.
    /// </summary>
    public void OnChangeData(bool b_refresh_customs = true, bool b_refresh_models = false)
    {
        Refresh(b_refresh_customs, b_refresh_models);
        OperationHistory();
    }

    /// <summary>
    /// Prunes the kit through CheckRemoveRedundantArea and DeleteNotUseCutLine before calling Init,
    /// so initialisation runs on the pruned kit.
    /// </summary>
    private static void InitKit(NewPlaneMeshKit kit)
    {
        if (kit == null)
        {
            return;
        }
        kit.CheckRemoveRedundantArea();
        kit.DeleteNotUseCutLine();
        kit.Init();
    }

    private void InitKit(NewMeshBase mesh)
    {
        if (mesh == null)
        {
            return;
        }

        // Walks up the mesh's parents to reach the kit that owns it.
        InitKit(mesh.FindMngByParents<NewPlaneMeshKit>());
    }

    /// <summary>
    /// Finds the owning kit from the concrete draw-object type. CloseLinePX and OpenLinePX objects
    /// are handled only by the list overload, so here they initialise nothing.
    /// </summary>
    private void InitKits(GLDraw.GLDrawObj2D target)
    {
        if (target == null)
        {
            return;
        }

        if (target is GLDraw.GLDrawObj2DPlaneAre)
        {
            GLDraw.GLDrawObj2DPlaneAre a = target as GLDraw.GLDrawObj2DPlaneAre;
            if (a == null)
            {
                return;
            }

            InitKit(a.IGetKit());
        }
        else if (target is GLDraw.GLDrawObj2DPlaneLineCut)
        {
            GLDraw.GLDrawObj2DPlaneLineCut c = target as GLDraw.GLDrawObj2DPlaneLineCut;
            if (c == null)
            {
                return;
            }

            InitKit(c.GetKit());
        }
        else if (target is GLDraw.GLDrawObj2DPlaneAreaZhenLieItem)
        {
            GLDraw.GLDrawObj2DPlaneAreaZhenLieItem d = target as GLDraw.GLDrawObj2DPlaneAreaZhenLieItem;
            if (d == null)
            {
                return;
            }

            InitKit(d.GetKit());
        }
        else if (target is GLDraw.GLDrawObj2DPlanePointCut)
        {
            GLDraw.GLDrawObj2DPlanePointCut k = target as GLDraw.GLDrawObj2DPlanePointCut;
            if (k == null)
            {
                return;
            }

            InitKit(k.kit);
        }
        else if (target is GLDraw.GLDrawObj2DPlaneSub)
        {
            GLDraw.GLDrawObj2DPlaneSub pl = target as GLDraw.GLDrawObj2DPlaneSub;
            if (pl == null)
            {
                return;
            }
            InitKit(pl.GetBelongKit());
        }
    }

    private void InitKits(List<GLDraw.GLDrawObj2D> target)
    {
        if (target == null)
        {
            return;
        }
        if (target.Count == 0)
        {
            return;
        }

        // The type of the first element picks the branch. Later items of a different type fail the
        // cast and are skipped.
        GLDraw.GLDrawObj2D s = target[0];

        List<NewPlaneMeshKit> ks = new List<NewPlaneMeshKit>();
        if (s is GLDraw.GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj2DPlaneAre a = target[i] as GLDraw.GLDrawObj2DPlaneAre;
                if (a == null)
                {
                    continue;
                }

                NewPlaneMeshKit mk = a.IGetKit();
                if (mk == null)
                {
                    continue;
                }
                if (ks.Contains(mk))
                {
                    continue;
                }

                ks.Add(mk);
            }
        }
        else if (s is GLDraw.GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj2DPlaneLineCut c = target[i] as GLDraw.GLDrawObj2DPlaneLineCut;
                if (c == null)
                {
                    continue;
                }

                NewPlaneMeshKit mk = c.GetKit();
                if (mk == null)
                {
                    continue;
                }
                if (ks.Contains(mk))
                {
                    continue;
                }

                ks.Add(mk);
            }
        }
        else if (s is GLDraw.GLDrawObj2DPlaneAreaZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj2DPlaneAreaZhenLieItem d = target[i] as GLDraw.GLDrawObj2DPlaneAreaZhenLieItem;
                if (d == null)
                {
                    continue;
                }

                NewPlaneMeshKit mk = d.GetKit();
                if (mk == null)
                {
                    continue;
                }
                if (ks.Contains(mk))
                {
                    continue;
                }

                ks.Add(mk);
            }
        }
        else if (s is GLDraw.GLDrawObj2DPlaneCloseLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj2DPlaneCloseLinePX gl = target[i] as GLDraw.GLDrawObj2DPlaneCloseLinePX;
                if (gl == null)
                {
                    continue;
                }

                NewPlaneMeshKit mk = gl.IGetKit();
                if (mk == null)
                {
                    continue;
                }
                if (ks.Contains(mk))
                {
                    continue;
                }

                ks.Add(mk);
            }
        }
        else if (s is GLDraw.GLDrawObj2DPlaneOpenLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj2DPlaneOpenLinePX gl = target[i] as GLDraw.GLDrawObj2DPlaneOpenLinePX;
                if (gl == null)
                {
                    continue;
                }

                NewPlaneMeshKit mk = gl.IGetKit();
                if (mk == null)
                {
                    continue;
                }
                if (ks.Contains(mk))
                {
                    continue;
                }

                ks.Add(mk);
            }
        }
        else if (s is GLDraw.GLDrawObj2DPlanePointCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj2DPlanePointCut p = target[i] as GLDraw.GLDrawObj2DPlanePointCut;
                if (p == null)
                {
                    continue;
                }

                NewPlaneMeshKit mk = p.kit;
                if (mk == null)
                {
                    continue;
                }
                if (ks.Contains(mk))
                {
                    continue;
                }

                ks.Add(mk);
            }
        }
        else if (s is GLDraw.GLDrawObj2DPlaneSub)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj2DPlaneSub pl = target[i] as GLDraw.GLDrawObj2DPlaneSub;
                if (pl == null)
                {
                    continue;
                }

                NewPlaneMeshKit mk = pl.GetBelongKit();
                if (mk == null)
                {
                    continue;
                }
                if (ks.Contains(mk))
                {
                    continue;
                }

                ks.Add(mk);
            }
        }

        // Kits are de-duplicated before this loop, so each one is initialised once. Example: three
        // selected areas, two belonging to the same kit, produce two InitKit calls.
        for (int i = 0; i < ks.Count; i++)
        {
            InitKit(ks[i]);
        }
    }
    #endregion
}
