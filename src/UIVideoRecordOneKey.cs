/*
 * Drives a four-step "one key" video-recording wizard: pick a target kind, click targets in the
 * scene, pick a template and duration, then create. Show(con) caches the camera, a fresh
 * RecordData and the candidate rooms, model groups and wall kits. It then installs the GL overlay
 * component and wires button and sub-view callbacks into handlers that move `state` forward or
 * back. Whenever the template step is entered or a template or duration changes, the current
 * choices are turned into RecordData through the matching RecordTemplate class, guarded by a
 * string key so that unchanged input is not rebuilt. Rooms are picked against triangulated floor
 * outlines projected onto a quad in front of the camera, and models and wall kits are picked by a
 * physics raycast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Poly2Tri;
using UnityEngine;
using UnityEngine.UI;
using VideoRecord.Template;

/// <summary>
/// Sub-view that owns the wizard state and the chosen targets; the child views get this instance
/// through Init(this) and read its public properties and getters.
/// </summary>
public class UIVideoRecordOneKey : UISubViewBase
{
    [SerializeField]
    private GameObject               obj_top;
    [SerializeField]
    private Text                     text_miaoshu;
    [SerializeField]
    private Button                   btn_prev;
    [SerializeField]
    private Button                   btn_next;
    [SerializeField]
    private Button                   btn_export;
    [SerializeField]
    private Button                   btn_return;
    [SerializeField]
    private UIVideoRecordOneKeyChooseTargetType ui_choose_target_type;
    [SerializeField]
    private UIVideoRecordOneKeyChooseTarget     ui_choose_target;
    [SerializeField]
    private UIVideoRecordOneKeyChooseTemplate   ui_choose_template;
    [SerializeField]
    private UIVideoRecordOneKeyCreateing        ui_createing;
    [SerializeField]
    private UIVideoRecordOneKeyGL               ui_gl;

    /// <summary>
    /// Current wizard step; FunActionPrev and FunActionNext move it by casting to int and adding or
    /// subtracting one, so the enum values must stay consecutive from 0 to 3.
    /// </summary>
    public OneKeyState        state              { get; private set; }
    public TargetType         target_type        { get; private set; }
    /// <summary>
    /// Each target kind keeps its own selected template, so switching kinds does not lose a choice;
    /// these defaults are the first entries that InitDefaultTemplate puts in the matching option
    /// lists.
    /// </summary>
    public RecordTemplateType template_houserooms_type  { get; private set; } = RecordTemplateType.e_house_rooms_1;
    public RecordTemplateType template_model_dzg_type   { get; private set; } = RecordTemplateType.e_dzg_1;
    public RecordTemplateType template_model_other_type { get; private set; } = RecordTemplateType.e_model_1;
    public RecordTemplateType template_planekit_type    { get; private set; } = RecordTemplateType.e_plane_1;
    /// <summary>
    /// Length passed to TemplateAddData and part of the rebuild key; FunActionChangeAllTime clamps
    /// it to 1..120, and it starts at 30.
    /// </summary>
    public int                all_time           { get; private set; } = 30;

    /// <summary>
    /// Current selections, one list per target kind; only the list that matches target_type is read
    /// when building data or deciding whether Next is shown.
    /// </summary>
    public List<NewRoomMng>                          choose_houserooms     { get; private set; }
    public List<Model.ModelGroup>                    choose_model_dzg      { get; private set; }
    public List<Model.ModelGroup>                    choose_model_other    { get; private set; }
    public List<NewPlaneMeshKit>                     choose_planekit       { get; private set; }
    public List<RecordTemplateType>                  template_houserooms_type_list  { get; private set; }
    public List<RecordTemplateType>                  template_model_dzg_type_list   { get; private set; }
    public List<RecordTemplateType>                  template_model_other_type_list { get; private set; }
    public List<RecordTemplateType>                  template_planekit_type_list    { get; private set; }
    /// <summary>
    /// Candidate caches filled by the InitData* methods; each is fetched only while it is empty, so
    /// Exit or ClearChoose must empty it before the scene is read again.
    /// </summary>
    public List<NewRoomMng>                          all_rooms             { get; private set; }
    public List<Model.ModelGroup>                    all_dzg               { get; private set; }
    public List<Model.ModelGroup>                    all_model             { get; private set; }
    public List<NewPlaneMeshKit>                     all_kit               { get; private set; }

    /// <summary>
    /// Fingerprint of the last input turned into data; an empty value forces the next
    /// TemplateToData call to rebuild. DataClear resets it.
    /// </summary>
    private string                                   prev_todata_key       = "";

    /// <summary>
    /// Outward callbacks set by the owner; OnHideDo nulls both, so they must be assigned again
    /// after every hide.
    /// </summary>
    public Action<EditorActionType, List<object>> ActionChangeData;
    public Action                              ActionReturnChooseRecordModel;

    public                                     EditorControlMng con       { get; private set; }
    public                                     VideoRecord.RecordData data      { get; private set; }
    public                                     Camera            target_camera { get; private set; }
    /// <summary>
    /// False while InitUI re-initialises the sub-views, so every click handler that checks it
    /// ignores events raised during that window.
    /// </summary>
    private bool                               b_init_ok;

    /// <summary>
    /// Button and sub-view callbacks are wired here, once per component, instead of on every show,
    /// so listeners are not added twice.
    /// </summary>
    protected  override void OnAwakeDo()
    {
        base.    OnAwakeDo();
        InitEvent();
    }
    protected  override void OnShowDo()
    {
        base. OnShowDo();
        InitUI();
    }
    protected override void OnHideDo()
    {
        base.OnHideDo();
        ActionChangeData              = null;
        ActionReturnChooseRecordModel = null;
    }

         /// <summary>
         /// Needs con set first (Show(con) does this); with a null con nothing is set up and data
         /// stays as it was. A new RecordData replaces any previous one on each show.
         /// </summary>
         private void Init()
        {
            if (con == null)
            {
                return;
            }
            // The controller's own Camera is used for field of view, viewport rect and all mouse
            // picking.
            target_camera = con.GetComponent<Camera>();
            data          = new VideoRecord.RecordData(true);
            InitData();
            Enter();
        }

               /// <summary>
               /// Order: rooms, then models, then wall kits, then the template option lists; each
               /// data method skips work if its cache is already filled.
               /// </summary>
               private void InitData()
        {
            InitDataRooms();
            InitDataModels();
            InitDataKits();
            InitDefaultTemplate();
        }

            /// <summary>
            /// Creates or empties all eight candidate and selection lists, leaving every one
            /// non-null and empty so the next Init fetches fresh scene data.
            /// </summary>
            private void ClearChoose()
        {
            if (all_rooms == null)
            {
                all_rooms = new List<NewRoomMng>();
            }
            else
            {
                all_rooms.Clear();
            }

            if (all_dzg == null)
            {
                all_dzg = new List<Model.ModelGroup>();
            }
            else
            {
                all_dzg.Clear();
            }

            if (all_model == null)
            {
                all_model = new List<Model.ModelGroup>();
            }
            else
            {
                all_model.Clear();
            }

            if (all_kit == null)
            {
                all_kit = new List<NewPlaneMeshKit>();
            }
            else
            {
                all_kit.Clear();
            }

            if (choose_houserooms == null)
            {
                choose_houserooms = new List<NewRoomMng>();
            }
            else
            {
                choose_houserooms.Clear();
            }

            if (choose_model_dzg == null)
            {
                choose_model_dzg = new List<Model.ModelGroup>();
            }
            else
            {
                choose_model_dzg.Clear();
            }

            if (choose_model_other == null)
            {
                choose_model_other = new List<Model.ModelGroup>();
            }
            else
            {
                choose_model_other.Clear();
            }

            if (choose_planekit == null)
            {
                choose_planekit = new List<NewPlaneMeshKit>();
            }
            else
            {
                choose_planekit.Clear();
            }
        }
    /// <summary>
    /// Keeps only rooms that the HouseEditorControlMng reports as current, then builds their
    /// outlines for picking; any early return also skips InitDataRoomsPol, so old outline data
    /// stays in place.
    /// </summary>
    private void InitDataRooms()
        {
            if (all_rooms == null) {
                all_rooms = new List<NewRoomMng>();
            }
            // A non-empty cache means the rooms were already gathered on an earlier show; return
            // before re-reading the scene.
            if (all_rooms.Count != 0)
            {
                return;
            }
            
            HouseEditorControlMng hecon = con as HouseEditorControlMng;
            if (hecon == null || hecon.mng == null)
            {
                return;
            }
            
            List<NewRoomMng> rs = hecon.mng.GetRooms();
            if (rs == null)
            {
                return;
            }

            for (int i = 0; i < rs.Count; i++)
            {
                NewRoomMng temp_r = rs[i];
                if (temp_r == null)
                {
                    continue;
                }

                if (!hecon.CheckIsCurentRoom(temp_r))
                {
                    continue;
                }
                all_rooms.Add(temp_r);
            }

            // Runs only after a fresh room fetch, so the picking geometry always matches all_rooms
            // at that moment.
            InitDataRoomsPol();
        }
    /// <summary>
    /// Splits the scene's ModelGroupCtl components into customised-cabinet groups (all_dzg) and
    /// everything else (all_model). Objects are first bucketed by groupID, and both caches must be
    /// empty for the scan to run.
    /// </summary>
    private void InitDataModels()
        {
            if (all_dzg == null)
            {
                all_dzg = new List<Model.ModelGroup>();
            }

            if (all_model == null)
            {
                all_model = new List<Model.ModelGroup>();
            }
            
            if (all_dzg.Count != 0|| all_model.Count != 0)
            {
                return;
            }

            ModelGroupCtl root = SceneInterfaceFunHelper.Model.GetModelRoot();
            if (root == null) {
                return;
            }

            List<ModelGroupCtl> allmodel = root.GetChildsComponent<ModelGroupCtl>(false, true);
            if (allmodel == null)
            {
                return;
            }

            // Bucket game objects by groupID; for example IDs 5, 5 and 0 give one bucket 5 holding
            // two objects and one bucket 0 holding one.
            Dictionary<long,List<GameObject>> dic = new Dictionary<long, List<GameObject>>();
            for (int i = 0; i < allmodel.Count; i++)
            {
                ModelGroupCtl          model_group_ctl      = allmodel[i];
                if (model_group_ctl == null || model_group_ctl.transform == null)
                {
                    continue;
                }
                long tempgid = model_group_ctl.groupID;
                if (dic.ContainsKey(tempgid))
                {
                    dic[tempgid].Add(model_group_ctl.gameObject);
                }
                else
                {
                    dic.Add(tempgid,new List<GameObject>(){model_group_ctl.gameObject});
                }
            }

            foreach (KeyValuePair<long,List<GameObject>> temp_kv in dic)
            {
                long key = temp_kv.Key;
                List<GameObject> list = temp_kv.Value;

                // Group IDs of zero or below mean "not grouped": each object there becomes its own
                // ModelGroup and always goes to all_model, never to all_dzg.
                if (key <= 0)
                {
                    //不用组的单个模型
                    for (int i = 0; i < list.Count; i++)
                    {
                        GameObject temp_obj = list[i];
                        if (temp_obj == null)
                        {
                            continue;
                        }

                        Model.ModelGroup temp = new Model.ModelGroup(new List<GameObject>() {temp_obj});
                        all_model.Add(temp);
                    }
                }
                else
                {
                    //用组的全部添加   其中包含定制柜,或者不包含定制柜
                    Model.ModelGroup temp = new Model.ModelGroup(list);
                    // A real group is classified as a whole, so a group that CheckIsDZG accepts is
                    // selectable only in the cabinet step and never in the plain-model step.
                    if (temp.CheckIsDZG())
                    {
                        all_dzg.Add(temp);
                    }
                    else
                    {
                        all_model.Add(temp);
                    }
                }
            }
        }
    /// <summary>
    /// Collects the straight plane kit of every wall plane related to any room; unlike
    /// InitDataRooms it does not filter by CheckIsCurentRoom.
    /// </summary>
    private void InitDataKits()
        {
            if (all_kit == null)
            {
                all_kit = new List<NewPlaneMeshKit>();
            }

            if (all_kit.Count != 0)
            {
                return;
            }
            
            HouseEditorControlMng hecon = con as HouseEditorControlMng;
            if (hecon == null || hecon.mng == null)
            {
                return;
            }
            
            List<NewRoomMng> rs = hecon.mng.GetRooms();
            if (rs == null)
            {
                return;
            }


            for (int i = 0; i < rs.Count; i++)
            {
                NewRoomMng temp_r = rs[i];
                if (temp_r == null)
                {
                    continue;
                }

                //墙面材质
                List<NewWallPlaneMng> wallsm = temp_r.GetRelateWallPlanes();
                if (wallsm != null)
                {
                    for (int m = 0; m < wallsm.Count; m++)
                    {
                        NewWallPlaneMng temp_sm = wallsm[m];
                        if (temp_sm == null)
                        {
                            continue;
                        }
                        
                        NewPlaneMeshKitStraight temp = temp_sm.GetKit();
                        if (temp == null) {continue;}
                        
                        all_kit.Add(temp);
                    }  
                }
            }
        }
        /// <summary>
        /// Two template choices per target kind; these lists are what GetRecordTemplateTypeList
        /// hands to the template sub-view. They are rebuilt on every Init, while the selected type
        /// properties are kept.
        /// </summary>
        private void InitDefaultTemplate()
        {
            template_houserooms_type_list = new List<RecordTemplateType>() {RecordTemplateType.e_house_rooms_1, RecordTemplateType.e_house_rooms_2};
            template_model_dzg_type_list   = new List<RecordTemplateType>() {RecordTemplateType.e_dzg_1, RecordTemplateType.e_dzg_2};
            template_model_other_type_list = new List<RecordTemplateType>() {RecordTemplateType.e_model_1, RecordTemplateType.e_model_2};
            template_planekit_type_list    = new List<RecordTemplateType>() {RecordTemplateType.e_plane_1, RecordTemplateType.e_plane_2};
        }
    
    
    /// <summary>
    /// Re-initialises every child view from this instance and then refreshes the buttons. It is
    /// called after nearly every state or selection change, so it must stay cheap and have no side
    /// effects on the data.
    /// </summary>
    private void InitUI()
    {
        b_init_ok = false;
        ui_choose_target_type.Init(this);
        ui_choose_target.Init(this);
        ui_choose_template.Init(this);
        ui_createing.Init(this);
        ui_gl.Init(this);
        // The buttons and the hint text depend on state and on the current selection, so they are
        // recomputed on each refresh.
        InitUIButs();
        b_init_ok = true;
    }

    private void InitUIButs()
    {
        btn_return.gameObject.SetActive(CheckShowBtnReturn());
        btn_prev.gameObject.SetActive(CheckShowBtnPrev());
        btn_next.gameObject.SetActive(CheckShowButNext());
        btn_export.gameObject.SetActive(CheckShowExport());

        text_miaoshu.text = GetMiaoshu();

        // The top bar, with its buttons and hint, is hidden only during creation.
        obj_top.gameObject.SetActive(state != OneKeyState.e_createing);
    }

    #region SHOW UI
                private bool CheckShowBtnReturn()
            {
                if (state == OneKeyState.e_createing)
                {
                    return false;
                }
                return true;
            }

            private bool CheckShowBtnPrev()
            {
                if (state == OneKeyState.e_createing)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Export is offered only on the template step, the single place where FunExport can
            /// start creation.
            /// </summary>
            private bool CheckShowExport()
            {
                if (state != OneKeyState.e_choose_template_set_resolutiony)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Next is shown on the type step; on the target step only when the list for the
            /// current kind is non-empty; and never on the template or creating steps. For example,
            /// with houserooms chosen and no room clicked, Next stays hidden.
            /// </summary>
            private bool CheckShowButNext()
            {
                if (state == OneKeyState.e_choose_target)
                {
                    if (target_type == TargetType.e_houserooms)
                    {
                        if (choose_houserooms == null || choose_houserooms.Count == 0)
                        {
                            return false;
                        }
                    }
                    else if (target_type == TargetType.e_model_dzg)
                    {
                        if (choose_model_dzg == null || choose_model_dzg.Count == 0)
                        {
                            return false;
                        }
                    }
                    else if (target_type == TargetType.e_model_other)
                    {
                        if (choose_model_other == null || choose_model_other.Count == 0)
                        {
                            return false;
                        }
                    }
                    else if (target_type == TargetType.e_planekit)
                    {
                        if (choose_planekit == null || choose_planekit.Count == 0)
                        {
                            return false;
                        }
                    }
                }
                else if (state == OneKeyState.e_choose_template_set_resolutiony)
                {
                    return false;
                }
                else if (state == OneKeyState.e_createing)
                {
                    return false;
                }
                return true;
            }

    #endregion

            #region EVENT

                /// <summary>
                /// Each child view reports through a single delegate field; these assignments
                /// replace rather than add, so this instance is the only receiver.
                /// </summary>
                private void InitEvent()
                {
                    btn_return.onClick.AddListener(FunActionClickReturn);
                    btn_prev.onClick.AddListener(FunActionPrev);
                    btn_next.onClick.AddListener(FunActionNext);
                    btn_export.onClick.AddListener(FunExport);
                    //选择类型
                    ui_choose_target_type.ActionHouseRooms = FunActionHouseRooms;
                    ui_choose_target_type.ActionDZG        = FunActionDZG;
                    ui_choose_target_type.ActionModel      = FunActionModel;
                    ui_choose_target_type.ActionPlane      = FunActionPlane;
                    //选择目标
                    ui_choose_target.ActionClickMouse      = FunActionClickMouse;
                    //选择模板
                    ui_choose_template.ActionChangeTemplate = FunActionChangeTemplate;
                    ui_choose_template.ActionChangeData     = FunActionChangeData;
                    ui_choose_template.ActionChangeAllTime  = FunActionChangeAllTime;
                    //创建中
                    ui_createing.ActionExitCreate           = FunActionExitCreate;
                }

                        /// <summary>
                        /// Exit tears down the session; ClearChoose then makes sure all lists exist
                        /// and are empty, so the next Show re-reads the scene.
                        /// </summary>
                        private void FunActionClickReturn()
                        {
                            if (!b_init_ok)
                            {
                                return;
                            }
                            Exit();
                            ClearChoose();
                        }

                        private void FunActionPrev()
                        {
                            if (!b_init_ok)
                            {
                                return;
                            }
                            // Built data is dropped on any step back, which also blanks the key,
                            // so returning to the template step always rebuilds.
                            DataClear();
                            if (state == OneKeyState.e_choose_target_type)
                            {
                                // Back from the first step leaves the wizard: the owner is told to
                                // return to its record-mode choice, and the cached lists are
                                // emptied.
                                ActionReturnChooseRecordModel?.Invoke();
                                ClearChoose();
                            }
                            else
                            {
                                // Step back by enum value, for example
                                // e_choose_template_set_resolutiony (2) goes to e_choose_target
                                // (1).
                                int _t = (int)state - 1;
                                SetState((OneKeyState) _t);
                            }
                        }
                        private void FunActionNext()
                        {
                            if (!b_init_ok)
                            {
                                return;
                            }
                            if (state != OneKeyState.e_createing)
                            {
                                // Step forward by enum value; reaching 2 goes through SetState,
                                // which builds the data.
                                int _t = (int) state + 1;
                                SetState((OneKeyState) _t);
                            }
                        }

                        /// <summary>
                        /// Asks for an output file, stores the path on the data and moves to the
                        /// creating step only if CheckViewIsClear returns false; otherwise it only
                        /// logs. Choosing no path leaves everything unchanged.
                        /// </summary>
                        private void FunExport()
                        {
                            if (!b_init_ok)
                            {
                                return;
                            }
                            if (data == null)
                            {
                                return;
                            }

                            // A null or empty path is treated as a cancelled dialog.
                            string _path = SDKCall.instance.SavePNGWindows("mp4");
                            if (string.IsNullOrEmpty(_path))
                            {
                                return;
                            }
                            data.SetOutPath(_path);
                            bool _bok = data.CheckViewIsClear();
                            if(!_bok)
                            {
                                SetState(OneKeyState.e_createing);
                            }
                            else
                            {
                                Debug.Log(" Export Error");
                            }

                        }

        #region TO DATA

                        /// <summary>
                        /// 模板相关的数据转换   返回true  发生了改变  否则则相同
                        /// </summary>
                        /// <returns></returns>
                        private bool TemplateToData()
                        {
                            // Tries the four builders in turn until one reports a change; each
                            // returns false at once unless target_type matches its kind, so at
                            // most one of them does any work.
                            bool b = TemplateToDataHouseRoom();
                            if (!b)
                            {
                                 b = TemplateToDataModelDZG();
                            }

                            if (!b)
                            {
                                b = TemplateToDataModelOther();
                            }
                            if (!b)
                            {
                                b = TemplateToDataPlaneKit();
                            }

                            return b;
                        }

        /// <summary>
        /// Builds a key from the target kind, the hash codes of the non-null chosen items, the
        /// template and all_time, for example "e_houserooms_123_456_e_house_rooms_1_30". Equal to
        /// the last key means nothing changed and false is returned. Otherwise the old data is
        /// cleared, the key stored and true returned, even if the caller then finds nothing to
        /// build.
        /// </summary>
        private bool CheckPrevTemplateToDataKey<T>(List<T> list,RecordTemplateType t) {
            string key = target_type.ToString() + "_";
            if (list != null) {
                for (int j = 0; j < list.Count; j++) {
                    T temp_data = list[j];
                    if(temp_data == null)
                        continue;
                    // Hash codes of the chosen objects, in list order, so reordering the same
                    // selection also counts as a change.
                    key = key + temp_data.GetHashCode() + "_";
                }
            }

            key = key + t.ToString() + "_";

            key = key + all_time;

            if (key == prev_todata_key) {
                return false;
            }
            // DataClear blanks prev_todata_key, so the new key must be stored after it, not
            // before.
            DataClear();
            prev_todata_key = key;
            return true;
        }

                        /// <summary>
                        /// Only builds when the room selection, template or duration differ from
                        /// the last build; the key is recorded before the emptiness check, so an
                        /// empty selection also clears data and blocks a repeat until something
                        /// changes.
                        /// </summary>
                        private bool TemplateToDataHouseRoom()
                        {
                            if (target_type != TargetType.e_houserooms)
                                return false;

                            if (!CheckPrevTemplateToDataKey(choose_houserooms, template_houserooms_type))
                                return false;

                            if (choose_houserooms == null || choose_houserooms.Count == 0)
                            {
                                return false;
                            }

                            RecordTemplateHouseRooms temp1  = RecordTemplateHouseRooms.Get(template_houserooms_type, choose_houserooms);
                            if (temp1 == null)
                            {
                                return false;
                            }

                            // The template is given the camera's current field of view and
                            // viewport rect together with the data and duration.
                            var temp2  = new VideoRecord.OneKey.CameraViewData(target_camera.fieldOfView,target_camera.rect);
                            return temp1.TemplateAddData(data,all_time, temp2);
                        }

                        /// <summary>
                        /// Same flow as the room builder, but the cabinet template also receives
                        /// every room from the house manager, not just the filtered current rooms.
                        /// </summary>
                        private bool TemplateToDataModelDZG()
                        {
                            if (target_type != TargetType.e_model_dzg)
                                return false;
                            
                            if (!CheckPrevTemplateToDataKey(choose_model_dzg, template_model_dzg_type))
                                return false;
                            
                            
                            if (choose_model_dzg == null || choose_model_dzg.Count == 0)
                            {
                                return false;
                            }

                            HouseEditorControlMng hecon = con as HouseEditorControlMng;
                            if (hecon == null || hecon.mng == null)
                            {
                                return false;
                            }

                            List<NewRoomMng> rs = hecon.mng.GetRooms();
                            RecordTemplateModelDZG temp1  = RecordTemplateModelDZG.Get(template_model_dzg_type, choose_model_dzg , rs);
                            if (temp1 == null)
                            {
                                return false;
                            }

                            var temp2  = new VideoRecord.OneKey.CameraViewData(target_camera.fieldOfView,target_camera.rect);
                            return temp1.TemplateAddData(data,all_time, temp2);
                        }

                        /// <summary>
                        /// Single-model variant: the selection holds at most one group, because
                        /// ChooseModel() clears it before each pick.
                        /// </summary>
                        private bool TemplateToDataModelOther()
                        {
                            if (target_type != TargetType.e_model_other)
                                return false;
                            
                            if (!CheckPrevTemplateToDataKey(choose_model_other, template_model_other_type))
                                return false;
                            
                            if (choose_model_other == null || choose_model_other.Count == 0)
                            {
                                return false;
                            }

                            RecordTemplateModelOther temp1  = RecordTemplateModelOther.Get(template_model_other_type, choose_model_other);
                            if (temp1 == null)
                            {
                                return false;
                            }

                            var temp2  = new VideoRecord.OneKey.CameraViewData(target_camera.fieldOfView,target_camera.rect);
                            return temp1.TemplateAddData(data,all_time, temp2);
                        }

                        /// <summary>
                        /// Wall-kit variant; the selection holds at most one kit, because
                        /// ChoosePlane clears it first.
                        /// </summary>
                        private bool TemplateToDataPlaneKit()
                        {
                            if (target_type != TargetType.e_planekit)
                                return false;
                            
                            if (!CheckPrevTemplateToDataKey(choose_planekit, template_planekit_type))
                                return false;
                            
                            if (choose_planekit == null || choose_planekit.Count == 0)
                            {
                                return false;
                            }

                            RecordTemplatePlaneKit temp1  = RecordTemplatePlaneKit.Get(template_planekit_type, choose_planekit);
                            if (temp1 == null)
                            {
                                return false;
                            }
                            var temp2  = new VideoRecord.OneKey.CameraViewData(target_camera.fieldOfView,target_camera.rect);
                            return temp1.TemplateAddData(data, all_time,temp2);
                        }

                        /// <summary>
                        /// Blanks the key so the next TemplateToData rebuilds, then runs the data's
                        /// animation and video back steps before clearing it; data must already
                        /// exist, which Init provides.
                        /// </summary>
                        private void DataClear()
                        {
                            prev_todata_key = "";
                            data.DoBackAni();
                            data.DoBackPlayVideos();
                            data.Clear();
                        }

    #endregion

    /// <summary>
    /// Each target-kind button sets the kind and jumps straight to the target step; earlier
    /// selections of other kinds are kept.
    /// </summary>
    private void FunActionHouseRooms()
    {
        if (!b_init_ok)
        {
            return;
        }
        target_type = TargetType.e_houserooms;
        SetState(OneKeyState.e_choose_target);
        InitUI();
    }

    private void FunActionDZG()
    {
        if (!b_init_ok)
        {
            return;
        }
        target_type = TargetType.e_model_dzg;
        SetState(OneKeyState.e_choose_target);
        InitUI();
    }

    private void FunActionModel()
    {
        if (!b_init_ok)
        {
            return;
        }
        target_type = TargetType.e_model_other;
        SetState(OneKeyState.e_choose_target);
        InitUI();
    }

    private void FunActionPlane()
    {
        if (!b_init_ok)
        {
            return;
        }
        target_type = TargetType.e_planekit;
        SetState(OneKeyState.e_choose_target);
        InitUI();
    }

    /// <summary>
    /// A click in the target step is sent to the picker for the current kind, and the UI is then
    /// refreshed so the Next button follows the new selection.
    /// </summary>
    private void FunActionClickMouse()
    {
        if (!b_init_ok)
        {
            return;
        }
        
        if (target_type == TargetType.e_houserooms)
        {
            ChooseRooms();
        }
        else if (target_type == TargetType.e_model_dzg)
        {
            ChooseDZG();
        }
        else if (target_type == TargetType.e_model_other)
        {
            ChooseModel();
        }
        else if (target_type == TargetType.e_planekit)
        {
            ChoosePlane();
        }
        InitUI();
    }
        /// <summary>
        /// Toggles every room whose projected floor triangles the mouse ray crosses, so several
        /// rooms can be selected and clicking a room again deselects it.
        /// </summary>
        private void ChooseRooms()
        {
            if (choose_houserooms == null) {
                choose_houserooms = new List<NewRoomMng>();
            }

            Vector3 _mpos    = Input.mousePosition;
            // Depth 1 gives a point on the ray through the cursor; scaling it and the camera
            // position by 1000 puts the ray in the same scaled space that CheckRoomDraw uses for
            // the overlay quad, and scaling about the origin keeps the ray on the same screen
            // point.
            _mpos            = new Vector3(_mpos.x, _mpos.y, 1f);
            Vector3 _endpos  = target_camera.ScreenToWorldPoint(_mpos) * 1000f;
            Vector3 _startpos = target_camera.transform.position       * 1000f;
            Vector3 _dir      = _endpos - _startpos;
            float   _t        = 0f;
            // tempdraw_room_dics_vs3 is filled only by CheckRoomDraw, so until that has run for
            // the current camera, clicks select no room.
            foreach (KeyValuePair<NewRoomMng, List<Vector3>> _kv in tempdraw_room_dics_vs3)
            {
                NewRoomMng         _rmng = _kv.Key;
                List<Vector3>      _vs   = _kv.Value;
                List<int>          _ts;
                if (_rmng == null || _vs == null ||
                    !tempdraw_room_dics_ts.TryGetValue(_rmng, out _ts) ||
                    _ts == null)
                {
                    continue;
                }

                // Overlapping outlines are all toggled, because the loop does not stop at the
                // first hit.
                if (GLDraw.GLDrawObjSub3D.CheckRayT(_vs, _ts, _startpos, _dir, ref _t))
                {
                    if (choose_houserooms.Contains(_rmng))
                    {
                        choose_houserooms.Remove(_rmng);
                    }
                    else
                    {
                        choose_houserooms.Add(_rmng);
                    }
                }
            }
        }

        /// <summary>
        /// Cabinet groups toggle like rooms, allowing a multiple selection; a click that hits
        /// nothing in all_dzg changes nothing.
        /// </summary>
        private void ChooseDZG()
        {
            if (choose_model_dzg == null)
            {
                choose_model_dzg = new List<Model.ModelGroup>();
            }
            Model.ModelGroup model = ChooseModel(all_dzg);
            
            if (model != null)
            {
                if (choose_model_dzg.Contains(model))
                {
                    choose_model_dzg.Remove(model);
                }
                else
                {
                    choose_model_dzg.Add(model);
                }
            }    
        }

        /// <summary>
        /// Plain models are single-select: the list is cleared before the raycast, so a click on
        /// empty space deselects.
        /// </summary>
        private void ChooseModel()
        {
            if (choose_model_other == null)
            {
                choose_model_other = new List<Model.ModelGroup>();
            }
            else
            {
                choose_model_other.Clear();
            }
            
            Model.ModelGroup model = ChooseModel(all_model);
            if (model != null)
            {
                choose_model_other.Add(model);
            }    
        }

        /// <summary>
        /// Returns the first group in list order whose CheckBelong accepts the object hit by the
        /// mouse ray, or null if there is no hit or no owning group.
        /// </summary>
        private Model.ModelGroup ChooseModel(List<Model.ModelGroup> target)
        {
            if (target == null)
            {
                return null;
            }

            GameObject obj = RayObj();
            if (obj == null)
            {
                return null;
            }

            for (int i = 0; i < target.Count; i++)
            {
                Model.ModelGroup temp_model = target[i];
                if (temp_model == null)
                {
                    continue;
                }

                if (temp_model.CheckBelong(obj)) {
                    return temp_model;
                }
            }

            return null;
        }

        /// <summary>
        /// Single-select like ChooseModel(): cleared first, then the first kit whose children
        /// include the hit transform is kept.
        /// </summary>
        private void ChoosePlane()
        {
            if (choose_planekit == null)
            {
                choose_planekit = new List<NewPlaneMeshKit>();
            }
            else
            {
                choose_planekit.Clear();
            }
            if (all_kit == null)
            {
                return;
            }

            GameObject obj = RayObj();
            if (obj == null)
            {
                return;
            }

            for (int i = 0; i < all_kit.Count; i++)
            {
                NewPlaneMeshKit temp_kit = all_kit[i];
                if (temp_kit == null)
                {
                    continue;
                }

                if (!temp_kit.CheckIsChilds(obj.transform))
                {
                    continue;
                }
                choose_planekit.Add(temp_kit);
                return;
            }
        }

        /// <summary>
        /// Physics raycast from the cursor up to 1000 units in world space, unscaled unlike room
        /// picking; only objects with colliders can be picked.
        /// </summary>
        private GameObject RayObj()
        {
            Camera cam = target_camera;
            if (cam == null)
            {
                return null;
            }
            
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			GameObject clickedObject = null;

			if (Physics.Raycast(ray, out hit, 1000f))
			{
				if (hit.collider != null)
                {
                    clickedObject = hit.collider.gameObject;
                }
			}
            return clickedObject;
        }

    /// <summary>
    /// Ignores a repeat of the current template. Otherwise it stores the choice for the active kind
    /// only, rebuilds the data and refreshes; with no matching kind nothing happens.
    /// </summary>
    private void FunActionChangeTemplate(RecordTemplateType t)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (target_type == TargetType.e_houserooms)
        {
            if (template_houserooms_type == t)
            {
                return;
            }
            template_houserooms_type = t;
            TemplateToData();
            InitUI();
        }
        else if (target_type == TargetType.e_model_dzg)
        {
            if (template_model_dzg_type == t)
            {
                return;
            }
            template_model_dzg_type = t;
            TemplateToData();
            InitUI();
        }
        else if (target_type == TargetType.e_model_other)
        {
            if (template_model_other_type == t)
            {
                return;
            }
            template_model_other_type = t;
            TemplateToData();
            InitUI();
        }
        else if (target_type == TargetType.e_planekit)
        {
            if (template_planekit_type == t)
            {
                return;
            }
            template_planekit_type = t;
            TemplateToData();
            InitUI();
        }
    }

    /// <summary>
    /// Passes sub-view edits through to the owner, and only while the UI is ready and the owner has
    /// set ActionChangeData.
    /// </summary>
    private void FunActionChangeData(EditorActionType a, List<object> b)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(a,b);
    }

    private void FunActionChangeAllTime(int t)
    {
        if (!b_init_ok)
        {
            return;
        }

        // Clamp to 1..120: for example 0 becomes 1 and 200 becomes 120, before the value enters
        // the key and the data.
        if (t < 1)
        {
            t = 1;
        }
        if (t > 120)
        {
            t = 120;
        }
        
        all_time = t;
        // The rebuild runs on every duration change; if the clamped value equals the last one the
        // key matches and nothing is rebuilt.
        TemplateToData();
        InitUI();
    }


    

    /// <summary>
    /// Returning from creation goes back to the template step; SetState calls TemplateToData, but
    /// the key still matches, so the existing data is kept unless DataClear ran in between.
    /// </summary>
    private void FunActionExitCreate()
    {
        SetState(OneKeyState.e_choose_template_set_resolutiony);
    }

    #endregion

    #region FUN

        /// <summary>
        /// Entry point for the owner: stores the controller, prepares data and overlay, then shows
        /// the view, which in turn runs InitUI through OnShowDo.
        /// </summary>
        public void Show(EditorControlMng con)
        {
            this.con = con;
            Init();
            Show();
        }

           /// <summary>
           /// Turns on FCLComm.IsAnimation for the session; Exit turns it off again.
           /// </summary>
           private void Enter()
        {
            FCLComm.IsAnimation = true;
            AddGL();
        }

        private void AddGL()
        {
            if (con == null)
            {
                return;
            }
            // The overlay component lives on the controller's object, and the serialized ui_gl
            // reference is replaced by what AddMissingComponent returns, so later Init calls and
            // RemoveGL act on that component.
            ui_gl = ZalreRen.UITools.AddMissingComponent<UIVideoRecordOneKeyGL>(con.transform);
        }

        /// <summary>
        /// Undoes Enter and resets the wizard. state is set directly rather than through SetState,
        /// so no rebuild or UI refresh happens here.
        /// </summary>
        private void Exit()
        {
            FCLComm.IsAnimation = false;
            RemoveGL();
            state               = OneKeyState.e_choose_target_type;
            DataClear();

            if (con != null)
            {
                // Viewport rect (0,0,1,1) gives the camera the full screen again and puts the
                // editor back in plain edit mode.
                con.FunRecordActionUpdatCameraRect(new Rect(0,0,1f,1));
                con.SetEditorEditorType(EditorEditorType.e_editor);
            }

            if(choose_houserooms != null)
                choose_houserooms.Clear();
            if(choose_model_dzg != null)
                choose_model_dzg.Clear();
            if(choose_model_other != null)
                choose_model_other.Clear();
            if(choose_planekit != null)
                choose_planekit.Clear();
            // Emptying the candidate caches makes the next Show re-read rooms, models and kits;
            // the room picking dictionaries are not cleared here, only rebuilt on the next room
            // fetch.
            if(all_rooms != null)
                all_rooms.Clear();
            if(all_dzg != null)
                all_dzg.Clear();
            if(all_model != null)
                all_model.Clear();
            if(all_kit != null)
                all_kit.Clear();
        }

        private void RemoveGL()
        {
            if (ui_gl == null)
            {
                return;
            }

            Destroy(ui_gl);
        }

        /// <summary>
        /// Every step change funnels through here: entering the template step turns the current
        /// choices into data first, and the UI is always refreshed afterwards.
        /// </summary>
        private void SetState(OneKeyState t)
        {
            state = t;
            if(state == OneKeyState.e_choose_template_set_resolutiony) {
               TemplateToData(); 
            }
            InitUI();
        }

        /// <summary>
        /// Selected template for the current target kind, read by the template sub-view; none if
        /// the kind matches no branch.
        /// </summary>
        public RecordTemplateType GetRecordTemplateType()
        {
            if (target_type == TargetType.e_houserooms)
            {
                return template_houserooms_type;
            }
            if (target_type == TargetType.e_model_dzg)
            {
                return template_model_dzg_type;
            }
            if (target_type == TargetType.e_model_other)
            {
                return template_model_other_type;
            }
            if (target_type == TargetType.e_planekit)
            {
                return template_planekit_type;
            }
            return RecordTemplateType.none;
        }

        /// <summary>
        /// Choice list for the current kind; null if the kind matches no branch, so callers must
        /// handle null.
        /// </summary>
        public List<RecordTemplateType> GetRecordTemplateTypeList()
        {
            if (target_type == TargetType.e_houserooms)
            {
                return template_houserooms_type_list;
            }
            if (target_type == TargetType.e_model_dzg)
            {
                return template_model_dzg_type_list;
            }
            if (target_type == TargetType.e_model_other)
            {
                return template_model_other_type_list;
            }
            if (target_type == TargetType.e_planekit)
            {
                return template_planekit_type_list;
            }
            return null;
        }

        /// <summary>
        /// Step-numbered hint text for the top bar, chosen by state and, in the target step, by
        /// target kind; empty for any other combination.
        /// </summary>
        private string GetMiaoshu()
        {
            if (state == OneKeyState.e_choose_target_type)
            {
                return "1.选择录制模板的类型.";
            }

            if (state == OneKeyState.e_choose_target)
            {
                if (target_type == TargetType.e_houserooms)
                {
                    return "2.通过鼠标点击选择目标房间.";
                }
                if (target_type == TargetType.e_model_dzg)
                {
                    return "2.通过鼠标点击选择一个定制柜.";
                }
                if (target_type == TargetType.e_model_other)
                {
                    return "2.通过鼠标点击选择一个模型或模型组.";
                }
                if (target_type == TargetType.e_planekit)
                {
                    return "2.通过鼠标点击选择一个造型平面.";
                }
            }

            if (state == OneKeyState.e_choose_template_set_resolutiony)
            {
                return "3.选择录制模板,并设置输出参数.";
            }

            if (state == OneKeyState.e_createing)
            {
                return "4.创建中...";
            }
            return "";
        }
        #endregion

       #region ROOM DRAW

        /// <summary>
        /// Room outlines shifted so that the bounding box of all rooms starts at (0,0), keyed by
        /// room.
        /// </summary>
        private Dictionary<NewRoomMng, List<Vector2>> tempdraw_room_dics_pol2 = new Dictionary<NewRoomMng, List<Vector2>>();
        /// <summary>
        /// Triangulated vertex lists per room, in the same shifted 2D space as
        /// tempdraw_room_dics_pol2.
        /// </summary>
        private Dictionary<NewRoomMng, List<Vector2>> tempdraw_room_dics_vs2 = new Dictionary<NewRoomMng, List<Vector2>>();
        /// <summary>
        /// Triangle index lists per room, indexing into the matching vertex list in
        /// tempdraw_room_dics_vs2 or tempdraw_room_dics_vs3.
        /// </summary>
        private Dictionary<NewRoomMng, List<int>>     tempdraw_room_dics_ts  = new Dictionary<NewRoomMng, List<int>>();
        private List<Vector3>                         tempdraw_room_list3    = new List<Vector3>();
        /// <summary>
        /// Always either empty or the four corners of the shifted bounding box, (0,0), (w,0),
        /// (w,h), (0,h); CheckRoomDraw checks the count of 4 before using it.
        /// </summary>
        private List<Vector2>                         tempdraw_room__list2   = new List<Vector2>();

        /// <summary>
        /// 3D versions of the vertex and outline lists, placed on a quad in front of the camera;
        /// rebuilt on every CheckRoomDraw call.
        /// </summary>
        private Dictionary<NewRoomMng, List<Vector3>> tempdraw_room_dics_vs3  = new Dictionary<NewRoomMng, List<Vector3>>();
        private Dictionary<NewRoomMng, List<Vector3>> tempdraw_room_dics_pol3  = new Dictionary<NewRoomMng, List<Vector3>>();
        
        /// <summary>
        /// Builds the 2D picking data: a shared bounding box over all room polygons, then each
        /// polygon shifted by the box's minimum corner and triangulated with P2tHelper.
        /// </summary>
        private void InitDataRoomsPol()
        {
            tempdraw_room_dics_pol2.Clear();
            tempdraw_room_dics_vs2.Clear();
            tempdraw_room__list2.Clear();
            tempdraw_room_dics_ts.Clear();
            
            if (all_rooms == null)
            {
                return;
            }

            // The first pass only collects points for the shared bounds, so every room is shifted
            // by the same offset and keeps its position relative to the others.
            List<Vector2> all_ps = new List<Vector2>();
            for (int i = 0; i < all_rooms.Count; i++)
            {
                NewRoomMng room = all_rooms[i];
                if (room == null)
                {
                    continue;
                }
                List<Vector2> pol = room.GetRoomPolygon();
                if (pol != null)
                {
                    all_ps.AddRange(pol);    
                }
            }
            // With no polygon points, the base rectangle stays empty and CheckRoomDraw later does
            // nothing.
            if (all_ps.Count == 0)
            {
                return;
            }
            
            float minx = all_ps.Min(v => v.x);
            float maxx = all_ps.Max(v => v.x);
            float miny = all_ps.Min(v => v.y);
            float maxy = all_ps.Max(v => v.y);

            float width  = maxx - minx;
            float height = maxy - miny;
            
            // Example: points spanning x 2..12 and y 1..6 give firstpos (2,1), width 10 and height
            // 5, so a point (7,3) is stored as (5,2).
            Vector2 firstpos = new Vector2(minx, miny);

            tempdraw_room__list2.Add(new Vector2(0,    0));
            tempdraw_room__list2.Add(new Vector2(width,0));
            tempdraw_room__list2.Add(new Vector2(width,height));
            tempdraw_room__list2.Add(new Vector2(0,    height));

            for (int i = 0; i < all_rooms.Count; i++)
            {
                NewRoomMng room = all_rooms[i];
                if (room == null)
                {
                    continue;
                }
                List<Vector2> pol = room.GetRoomPolygon();
                if (pol == null)
                {
                    continue;
                }
                List<Vector2> _list   = new List<Vector2>();
                for (int m = 0; m < pol.Count; m++)
                {
                   _list.Add(pol[m] - firstpos); 
                }
                tempdraw_room_dics_pol2.Add(room,_list);
                // A room whose triangulation returns null keeps its outline but gets no vertices
                // or triangles, so it is drawn nowhere by vertex data and can never be clicked.
                TriangleInfo _temp2 = P2tHelper.GetTriangles(_list, null, 1f);
                if (_temp2 != null) {
                    tempdraw_room_dics_vs2.Add(room,
                        _temp2.points);
                    tempdraw_room_dics_ts.Add(room,
                        _temp2.triangles);
                }
            }
        }

        /// <summary>
        /// Rebuilds the 3D overlay geometry for the current camera pose and screen size: a quad
        /// 2000 scaled units ahead of the camera, sized from the field of view, onto which every
        /// room's triangles and outline are mapped.
        /// </summary>
        public void CheckRoomDraw()
        {
            tempdraw_room_dics_vs3.Clear();
            tempdraw_room_dics_pol3.Clear();
            if (tempdraw_room__list2.Count != 4)
            {
                return;
            }

            float width  = tempdraw_room__list2[1].x - tempdraw_room__list2[0].x;
            // Reading width and height from the stored corners (0,0), (w,0), (w,h) gives back the
            // bounding-box size.
            float height = tempdraw_room__list2[2].y - tempdraw_room__list2[1].y;

            float          l     = 1000f;
            // Height of the view at distance l from the vertical field of view: with fov 60, tan
            // 30° is about 0.577, so lastw is about 1154.7.
            float          lastw = Mathf.Tan(target_camera.fieldOfView * 0.5f * Mathf.PI / 180f) * l * 2;
            float          crect = Screen.width * 1f / Screen.height;
            float          rect  = width / height;
            // Scale factor: normally the box height becomes lastw. If the box is wider than the
            // screen aspect, the division by the aspect is added. Example: a 10 by 5 box on a
            // 1920x1080 screen (aspect 1.778 < 2) gives k = 1154.7 / (5 × 1.778), about 129.9.
            float          k     = lastw / height;
            if(crect < rect) 
                k = lastw / (height * crect);
            Vector3      camfw = target_camera.transform.forward;
            Vector3      camf  = target_camera.transform.right;
            Vector3      camu  = target_camera.transform.up;

            // Half extents of the scaled box: with k about 129.9 and a 10 by 5 box, that is about
            // 649.5 by 324.8.
            float         lenhw = width * k  * 0.5f;
            float         lenhh = height * k * 0.5f;
            // Scaled by 1000 to match the ray start used in ChooseRooms.
            Vector3       cpos  = target_camera.transform.position * 1000f;
            tempdraw_room_list3.Clear();
            // Corners are added in the same order as the 2D base rectangle (bottom-left,
            // bottom-right, top-right, top-left) so that the two lists correspond point for point.
            tempdraw_room_list3.Add(cpos + camfw * l * 2 - camf * lenhw - camu * lenhh);
            tempdraw_room_list3.Add(cpos + camfw * l * 2 + camf * lenhw - camu * lenhh);
            tempdraw_room_list3.Add(cpos + camfw * l * 2 + camf * lenhw + camu * lenhh);
            tempdraw_room_list3.Add(cpos + camfw * l * 2 - camf * lenhw + camu * lenhh);

            // Base rectangle and room points go through GeometryHelper.Zoom with the same k, so
            // they stay in proportion before being mapped onto the 3D corners.
            List<Vector2> tempbaselist = GeometryHelper.Zoom(tempdraw_room__list2,k);
            
            foreach (KeyValuePair<NewRoomMng,List<Vector2>> _kv in tempdraw_room_dics_vs2)
            {
                List<Vector2>          list2              = GeometryHelper.Zoom(_kv.Value,k);
                List<Vector3>          _temp_convert_list = V32Helper.Vector2ToVector3Other(tempdraw_room_list3, tempbaselist, list2);
                tempdraw_room_dics_vs3.Add(_kv.Key,_temp_convert_list);
            }
            
            foreach (KeyValuePair<NewRoomMng,List<Vector2>> _kv in tempdraw_room_dics_pol2)
            {
                List<Vector2>          list2              = GeometryHelper.Zoom(_kv.Value,k);
                List<Vector3>          _temp_convert_list = V32Helper.Vector2ToVector3Other(tempdraw_room_list3, tempbaselist, list2);
                tempdraw_room_dics_pol3.Add(_kv.Key,_temp_convert_list);
            }
            
            
        }

        /// <summary>
        /// Fills the ref outputs for one room from the cached overlay data; an output whose room
        /// has no entry keeps the value the caller passed in. Returned lists are the cached
        /// instances, not copies made here.
        /// </summary>
        public void GetRoomsDraw(NewRoomMng r, ref List<Vector3> list_mm, ref List<int> trs, ref List<Vector3> pol_mm) {
            if (r == null)
                return;
            
            if (tempdraw_room_dics_ts!= null && tempdraw_room_dics_ts.ContainsKey(r))
            {
                
                trs = tempdraw_room_dics_ts[r];
            }
            if (tempdraw_room_dics_vs3 != null && tempdraw_room_dics_vs3.ContainsKey(r))
            {
                list_mm = tempdraw_room_dics_vs3[r];
            }

            if (tempdraw_room_dics_pol3 != null && tempdraw_room_dics_pol3.ContainsKey(r)) {
                pol_mm = tempdraw_room_dics_pol3[r];
            }
        }
        #endregion

    /// <summary>
    /// Wizard steps in order; the integer values are used for step arithmetic.
    /// </summary>
    public enum OneKeyState
    {
        e_choose_target_type              = 0,
        e_choose_target                   = 1,
        e_choose_template_set_resolutiony = 2,
        e_createing                       = 3,
    }

    /// <summary>
    /// Target kinds; each selects one choice list, one template list and one template builder.
    /// </summary>
    public enum TargetType
    {
        e_houserooms  = 0,
        e_model_dzg   = 1,
        e_model_other = 2,
        e_planekit    = 3,
    }
    }
