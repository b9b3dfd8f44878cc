/*
 * Implements the house editor's saving, quoting, undo/redo history and scene rebuilding on top of
 * EditorControlMng. Save and save-as turn the current data into scene data and collect the
 * component and texture IDs it references. They pass these to the base SaveScheme/SaveAsScheme
 * together with a callback that rewrites renamed IDs in the house data. Edits are recorded through
 * OperationHistory, which asks the active 2D, 3D or MY control for a snapshot. Stepping back
 * through history compares JSON of the house, alone selection and models to decide which parts to
 * rebuild. Rebuilds go through the mesh manager for the house and JsonConvertModel for placed
 * models, and both end by pushing room spaces into the effect data.
 */
using CommFun;
using Config;
using Data.House.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using CGroupModel;
using DG.Tweening;
using ZalreRen;
using DrawObjs;
using GLDraw;
using ModelClass;
using static ModelViewer;
using OfferQuote;
using OfferQuote.Systematic;
using RP_Effect;
using UnityEngine;
using MediationHouse;
using Scheme;
using Boolean = System.Boolean;
using BelraDor;
using File = System.IO.File;

public partial class HouseEditorControlMng : EditorControlMng
{
    /// <summary>
    /// Computes a rectangle around a component and reports it through the callback together with a
    /// payload: a door/window object, an FCL snapshot of the scene, or null. With size 2000 and
    /// thickness 200 the default is minx = -1000 - 100 = -1100 and maxx = 1100, and y uses the same
    /// range. Integer division truncates, so odd sizes lose their half. The last two branches
    /// report asynchronously, so the method can return before the callback runs.
    /// </summary>
    private static void InitFromModelCreateModel(BelraDor.BasicComponent model_com, int size, int thickness, System.Action<int, int, int, int, object> callback)
    {
        Debug.Log("model_com=" + model_com?.id);

        int minx = -size / 2 - thickness / 2;
        int maxx = size / 2 + thickness / 2;
        int miny = -size / 2 - thickness / 2;
        int maxy = size / 2 + thickness / 2;

        // With no component there is nothing to measure, so the default square is reported with a
        // null payload; an unknown catalogue on the next check is handled the same way.
        if (model_com == null)
        {
            callback?.Invoke(minx, maxx, miny, maxy, null);
            return;
        }

        Catalogue cxml = ConfigDataManger.Instance.GetCatalogueForID(model_com.cid);
        if (cxml == null)
        {
            callback?.Invoke(minx, maxx, miny, maxy, null);
            return;
        }

        // The identity is a string and is compared with the text form of each number. Each
        // matching branch keeps the x range and moves the y range.
        if (cxml.identity == 135.ToString())
        {
            // This moves the rectangle so its upper edge is at thickness/2. With size 2000 and
            // thickness 200, maxy = 100 and miny = 100 - 2000 - 100 = -2000.
            maxy = thickness / 2;
            miny = maxy - size - thickness/2;
            int width = model_com.width;
            int height = model_com.height;
            int offset = 0;
            bool reverse = false;
            // The door is built from the component's own width and height, with size/2 +
            // thickness/2 as its second argument and zero offset.
            Data.House.Client.CDoorWindow cdw = DAL.Create.CreateSDoorWindow(Data.House.Client.DWGJType.e_door_dk, size / 2 + thickness/2, width, height,
                offset, reverse);
            cdw.forward_type = 2;
            // The component id is stored as a string so the door can be traced back to the
            // component it came from.
            cdw.coms = new ModelClass.ComponentModel { componentID = model_com.id.ToString(), };
            callback?.Invoke(minx, maxx, miny, maxy, cdw);

            return;
        }
        else if (cxml.identity == 136.ToString())
        {
            maxy = thickness / 2;
            miny = maxy - size - thickness/2;
            int width = model_com.width;
            int height = model_com.height;
            int offset = 900;
            bool reverse = false;
            Data.House.Client.CDoorWindow cdw = DAL.Create.CreateSDoorWindow(Data.House.Client.DWGJType.e_win_yz, size / 2 + thickness/2, width, height,
                offset, reverse);
            cdw.coms = new ModelClass.ComponentModel { componentID = model_com.id.ToString(), };
            callback?.Invoke(minx, maxx, miny, maxy, cdw);

            return;
        }
        else if (cxml.identity == 137.ToString())
        {
            callback?.Invoke(minx, maxx, miny, maxy, null);
            return;
        }
        else if (ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(
                     cxml.id,
                     477L))
        {
            Debug.Log("生成模型组");
            ModelGroupCtl model_root =SceneInterfaceFunHelper.Model.GetModelRoot();

            GroupModel groupmodel = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(model_com)))
                .ConvertClass<GroupModel>();
            // The current timestamp is passed into the conversion along with the callback.
            long time = CommFuns.GetTimeStampForDateTime(DateTime.Now);
            JsonConvertModel.Instance.JsonConvertOtherComponents(groupmodel.componentModels, model_root.thisTran,
                UnityEngine.Vector3.one, true,  (List<ModelGroupCtl> lists) =>
            {
                UIMgr.Instance.Close("LoadingView");

                // Wrapping the loaded groups lets them be positioned as one unit at the origin
                // before the snapshot.
                ModelObj3D obj=new ModelObj3D(lists as List<ModelGroupCtl>);
                obj.SetGroupPosition(Vector3.zero);

                ModelClass.FCL jsondata = null;
                ModelGroupCtl scene_root = SceneInterfaceFunHelper.Model.GetModelRoot();
                if (scene_root != null)
                {
                    // The snapshot covers everything under the model root, not only the loaded
                    // group.
                    jsondata = ModelConvertJson.FCLConvert(scene_root);
                }

                // The temporary models are deleted after the snapshot, so only the JSON remains
                // and the scene keeps no copies.
                ActivateModelViewer.modelCtrl.Delete(lists);
                callback?.Invoke(minx,maxx,miny,maxy,jsondata);
                return;
            },time);
            return;
        }
        else
        {
            // Any other component is created as a scene model, and its rounded zoom dimensions are
            // used to measure it.
            SceneInterfaceFunHelper.CreateModel(model_com, delegate(ModelGroupCtl _obj)
            {
                if (_obj != null)
                {
                    int width = Mathf.RoundToInt(_obj.zoomWidth);
                    int height = Mathf.RoundToInt(_obj.zoomHigh);
                    int thick = Mathf.RoundToInt(_obj.zoomThick);

                    // The y range is shifted by half the model's own thickness. With thick 600,
                    // thickness 200 and size 2000, maxy = 300 + 100 = 400 and miny = 400 - 2000 -
                    // 100 = -1700.
                    maxy = thick / 2 + thickness/2;
                    miny = maxy - size - thickness / 2;

                    ModelClass.FCL jsondata = null;
                    ModelGroupCtl model_root = SceneInterfaceFunHelper.Model.GetModelRoot();
                    if (model_root != null)
                    {
                        jsondata = ModelConvertJson.FCLConvert(model_root);
                    }

                    ActivateModelViewer.modelCtrl.Delete(_obj);
                    callback?.Invoke(minx,maxx,miny,maxy,jsondata);
                    return;
                }
                else
                {
                    // If creation fails, the default rectangle is reported with a null payload,
                    // and nothing needs deleting.
                    callback?.Invoke(minx,maxx,miny,maxy,null);
                }
            });   
        }
    }
    

    public void SetIsAnimationGongNengJian(bool b)
    {
        b_gongnengjian_animation = b;
    }

    public void SetIsOpenDoorDZG(bool b)
    {
        b_opendoor_dzg = b;
    }

    /// <summary>
    /// The UI is notified only when the view type actually changes, so assigning the current type
    /// again has no effect.
    /// </summary>
    public override void SetViewType(EditorViewType t,bool b_immediately = false)
    {
        if (viewtype==t)
        { 
            return;
        }
   
        viewtype = t;
        CallActionNotifyUpdateUI();
    }

    /// <summary>
    /// The new state is stored before the alone check. Entering save_mask while a single room is
    /// isolated exits alone mode instead of notifying the UI from here.
    /// </summary>
    public override void SetEditorState(EditorState s)
    {
        
        if (state==s)
        {
            return;
        }
        state = s;
        if (CheckIsAloneRoom() && state == EditorState.save_mask)
        {
            ExitAlone();
            return;
        }

        CallActionNotifyUpdateUI();
    }

    /// <summary>
    /// The base events are wired first, then the history's restore and add callbacks are routed to
    /// this class.
    /// </summary>
    protected override void InitEvent()
    {
        base.InitEvent();

        history.OnActionBackHistory= FunOnActionBackHistory;
        history.OnActionAddHistory = FunOnActionAddHistory;
    }

    /// <summary>
    /// Restores a history snapshot. It compares JSON strings of the current and stored data and
    /// rebuilds only the parts that differ.
    /// </summary>
    void FunOnActionBackHistory(HouseDataHistory arg)
    {
        if (arg == null)
        {
            return;
        }

        if (data == null)
        {
            return;
        }


        // The current alone selection is serialised before it is overwritten below, so both sides
        // can be compared. Either side stays "" when it is null.
        var alo1= "";
        var alo2 = "";
        if (data.alone!=null)
        {
            alo1 = data.alone.ConvertJson();
        }

        if (arg.alone!=null)
        {
            alo2 = arg.alone.ConvertJson();
        }

        // Sky and alone are always taken from the snapshot, whatever the comparison result.
        data.sky = arg.sky;
        data.alone = arg.alone;
        
        var temp = new HouseDataClient(arg);

        string fcl1="";
        string fcl2="";
        string hs1 ="";
        string hs2 = "";


        // Model JSON is filled only when there is exactly one FCL. Zero or several FCLs leave "",
        // so two such states count as the same models.
        if (temp.fcls!=null&&temp.fcls.Count==1)
        {
            fcl1 = temp.fcls[0].ConvertJson();
        }


        if (data!=null&&data.fcls!=null&&data.fcls.Count==1)
        {
            fcl2 = data.fcls[0].ConvertJson();
        }


        hs1 = temp.house.ConvertJson();
        hs2 = data.house.ConvertJson();


        // The house counts as unchanged only when both the house JSON and the alone selection
        // match.
        var b_house = hs1 == hs2&& alo1==alo2;
        var b_model = fcl1 == fcl2;

        // The first Refresh flag is set when the house or alone part differs, and the second when
        // the model JSON differs.
        if (b_house && b_model)
        {
            Refresh(false, false);
        }
        else if (b_house)
        {
            // The FCL list is replaced by reassigning it, while the house is updated below through
            // ReplaceValue on the existing house object.
            data.fcls = temp.fcls;
            Refresh(false, true);
        }
        else if (b_model)
        {
           data.house.ReplaceValue(temp.house);
            Refresh(true, false);
        }
        else
        {
            data.fcls = temp.fcls;
            data.house.ReplaceValue(temp.house);
            Refresh(true,true);
        }
        
        // The per-control records in the 3D and MY controls are cleared, as OperationHistory does
        // after each recorded edit.
        contrl3d?.RecordClearHisstory();
        contrlmy?.RecordClearHisstory();

        CallActionNotifyUpdateUI();
        CallActionAddCurrentUsed();
    }

    private  void FunOnActionAddHistory()
    {
        CallActionNotifyUpdateUI();
    }

    /// <summary>
    /// Passed to the save routines as the ID-change callback. Note the argument order: it is called
    /// as (new, old) but forwards to ReplaceID(old, new).
    /// </summary>
    void OnChangeIDCallBack(long newid,long oldid)
    {
        if (data==null)
        {
            return;
        }
        if (data.house==null)
        {
            return;
        }
        
        data.house.ReplaceID(oldid, newid);
    }


    /// <summary>
    /// Opens the save-project view and adapts its (ProjectInfo, Catalogue) callback to the
    /// (Catalogue, ProjectInfo) order the save routines expect.
    /// </summary>
    static protected void SaveAsSchemeHouse(BelraDor.BasicComponent com, Catalogue _currCatalogue,Action<Catalogue, ProjectInfo> callBack)
    {
        UIMgr.Instance.Open("SceneSaveProjectView", false, delegate(GameObject obj)
        {
            SceneSaveProjectView os = obj.GetComponent<SceneSaveProjectView>();
            os.InitView(com, _currCatalogue, (ProjectInfo info, Catalogue ca) =>
            {
                callBack?.Invoke(ca,info);
            });
        });
    }

    /// <summary>
    /// When there is no data or the house is clear, the callback still runs immediately, so callers
    /// chained on it continue.
    /// </summary>
    public override void FunActionClickSave(Action callback=null)
    {
        if (data==null)
        {
            callback?.Invoke();
            return;
        }

       
        
        if (mng==null||mng.CheckIsClear())
        {
            callback?.Invoke();
            return;
        }

        // The state stays at save until the save completes, and the completion below sets it back
        // to free.
        SetEditorState(EditorState.save);

        var scenedata = data.ToSceneData(camera_info);

        // The list holds component IDs followed by texture IDs, and duplicates are not removed.
        List<long> needProjectIDS = new List<long>();
        needProjectIDS.AddRange(scenedata.GetComponentID);
        needProjectIDS.AddRange(scenedata.GetTextureID);

        int tnum = 0;
        int bnum = 0;
        int layer = 0;
        Catalogue userCatalogue = ConfigDataManger.Instance.curHouseCatalogue;

        EditorControlMng.SaveScheme(this, com, scenedata, needProjectIDS, tnum, bnum, layer, userCatalogue,
            delegate(BasicComponent newcom)
            {
                // A returned component replaces com, so later saves and history use the saved
                // scheme. A null result keeps the old one.
                if (newcom != null)
                {
                    com = newcom;
                }

                SetEditorState(EditorState.free);
                callback?.Invoke();
                return;
            }, OnChangeIDCallBack, SaveAsSchemeHouse);
    }

    /// <summary>
    /// Unlike Save, this passes null as the component, does not update com, and has no caller
    /// callback. The completion only returns the state to free.
    /// </summary>
    public override void FunActionClickSaveAs()
    {
        if (data==null)
        {
            return;
        }

       
        if (mng==null||mng.CheckIsClear())
        {
            return;
        }

        SetEditorState(EditorState.save);

        var scenedata = data.ToSceneData(camera_info);

        List<long> needProjectIDS = new List<long>();
        needProjectIDS.AddRange(scenedata.GetComponentID);
        needProjectIDS.AddRange(scenedata.GetTextureID);

        int tnum = 0;
        int bnum = 0;
        int layer = 0;
        Catalogue userCatalogue = ConfigDataManger.Instance.curHouseCatalogue;

        EditorControlMng.SaveAsScheme(this,null, scenedata, needProjectIDS, tnum, bnum, layer, userCatalogue, (BasicComponent newcom) =>
        {
            SetEditorState(EditorState.free);
        }, OnChangeIDCallBack, SaveAsSchemeHouse);
        
    }

    /// <summary>
    /// Builds the quote data: project details from com, decoration from the mesh manager, and a
    /// count of finished-product models. It then opens the quote view with it.
    /// </summary>
    public override void FunActionClickBaoJia()
    {
        if (data == null)
        {
            return;
        }
        if (mng == null || mng.CheckIsClear())
        {
            return;
        }

        
        OfferQuote.Systematic.HouseProjectData baojiao_data = new OfferQuote.Systematic.HouseProjectData();

        string spaceName = "";//空间名称
        string customerName = ""; //客户
        string customertell = ""; //客户电话
        string customerAddress = "";//客户地址
        string installationDate = "";//安装日期
        string designation = "";//设计师
        bool isclose = true;
        
        // Without a saved component, every project field stays empty and isclose stays true.
        if (com != null)
        {
            spaceName = com.name; //空间名称
            customerName = com.customer_name; //客户
            customertell = com.phone; //客户电话
            customerAddress = com.address;//客户地址
            installationDate = com.install_date;//安装日期
            designation = ConfigDataManger.Instance.userInfoStatus.info.fullname;//设计师
            isclose = true; //方案是否关闭
        }
        
        baojiao_data.ProjectInfo=new ProjectInformation(spaceName,customerName,customertell,customerAddress,installationDate,designation,isclose);
        baojiao_data.Decoration = mng.GetBaoJiaInfo();
        baojiao_data.Product = new Dictionary<OfferQuote.Systematic.Product, long>();
        
        // Each component id maps to a single Product instance, and that instance is the key in
        // baojiao_data.Product. Repeated ids therefore raise one count: three groups with id 42
        // and one with id 7 give counts 3 and 1.
        Dictionary<long, OfferQuote.Systematic.Product> temp_product = new Dictionary<long, OfferQuote.Systematic.Product>();
        
        List<ModelGroupCtl> mlcs = SceneInterfaceFunHelper.Model.GetModelRoot().GetChildsComponent<ModelGroupCtl>(false, true);
        for (int i = 0; i < mlcs.Count; i++)
        {
            if (mlcs[i] == null)
            {
                continue;
            }

            if (mlcs[i].component == null)
            {
                continue;
            }
            
            // Only components whose catalogue id is a finished product are counted. All other
            // model groups are skipped.
            bool b = ConfigDataManger.Instance.IsFinishedProduct(mlcs[i].component.cid);
            
            if (b)
            {
                OfferQuote.Systematic.Product product = null;
                long _cid = mlcs[i].component.id;
                string _cname = mlcs[i].component.name;

                if (temp_product.ContainsKey(_cid))
                {
                    product = temp_product[_cid];
                }
                else
                {
                    product = new Product(_cid, _cname);
                    temp_product.Add(_cid, product);
                }

                if (baojiao_data.Product.ContainsKey(product))
                {
                    baojiao_data.Product[product]++;
                }
                else
                {
                    baojiao_data.Product.Add(product, 1);
                }
            }
            
        }
        
        // Only the lookup map is released. The Product instances stay alive as keys in
        // baojiao_data.Product.
        temp_product.Clear();
        temp_product = null;

        UIMgr.Instance.Open("HouseOfferPriceView",false, delegate(GameObject obj1)
        {
            obj1.GetComponent<HouseOfferPriceView>().Init(baojiao_data);
        });
    }

    /// <summary>
    /// Applies house data from image recognition. It replaces the house, rebuilds, and then plays a
    /// grow-in effect in 3D edit view. It does nothing without current house data.
    /// </summary>
    public override void FunActionAutoImgDistinguishh(MHouse mdata, Action action_bef, Action action_aft)
    {
        if (data == null || data.house==null)
        {
            return;
        }
       

        Help.HouseReplaceApply(data.house, mdata);
      
        OnChangeData(true);
        
        
        (contrl3d as HouseEditorControl3D)?.AnimationFuWei(null, false);
        
        action_bef?.Invoke();
        
        // The house is flattened to 10% height so the tween in MyAnimation can grow it back to
        // full scale.
        mng.transform.localScale = new Vector3(1, 0.1f, 1);

        SetEditorEditorType(EditorEditorType.e_editor);
        SetViewType(EditorViewType.e_3d);
        // The animation starts only after the view has been applied. The state is animation while
        // it plays and free once it ends.
        ApplyView(delegate
        {
            Action mytarget = delegate { SetEditorState(EditorState.animation); };
            Action function = delegate
            {
                action_aft?.Invoke();

                // The scale is set to exactly one after the tween, before the state is freed.
                mng.transform.localScale=Vector3.one;
                SetEditorState(EditorState.free);
            };
            MyAnimation(mytarget,function);
        }, false);
    }

    
    
    





    /// <summary>
    /// Runs action_bef and starts a 2.5 second DOTween scale of the house to one. action_aft runs
    /// on tween completion, so this call returns before the animation ends.
    /// </summary>
    void MyAnimation(Action action_bef,Action action_aft)
    {
        action_bef?.Invoke();

        mng.transform.DOScale(Vector3.one,2.5f).OnComplete(()=>
        {
            action_aft?.Invoke();
        });
    }



    /// <summary>
    /// Empties the house mesh and the other model manager, then rebuilds. It also resets the 3D
    /// camera to its default and runs the 2D control's reset animation.
    /// </summary>
    public override void FunActionDituClearHouse()
    {
        mng.Clear();
        DestroyOtherModelMng();
        OnChangeData(true,false,true);
        (contrl3d as HouseEditorControl3D)?.SetCurentViewCameraInfo((contrl3d as HouseEditorControl3D)?.default_camera_info);
        (contrl2d as HouseEditorControl2D)?.AnimationFuWei(null, false);
    }

    /// <summary>
    /// Pushes a snapshot from the active control into history. Nothing is recorded in e_liulan mode
    /// or without a history.
    /// </summary>
    public override void OperationHistory(Boolean b_changed_data=true)
    {
        if (editor_editor_type==EditorEditorType.e_liulan)
        {
            return;
        }
        
        
        if (history==null)
        {
            return;
        }

        if (curent_control is HouseEditorControl2D)
        {
            HouseEditorControl2D c2d = curent_control as HouseEditorControl2D;
            if (c2d==null)
            {
                return;
            }

            var j=c2d.ToHistoryData(data);

            history.Operation(j);
        }
        else if (curent_control is HouseEditorControl3D)
        {
            HouseEditorControl3D c3d = curent_control as HouseEditorControl3D;
            if (c3d==null)
            {
                return;
            }

            var j = c3d.ToHistoryData(data);

            history.Operation(j);
        }
        else if (curent_control is HouseEditorControlMY)
        {
            HouseEditorControlMY cmy = curent_control as HouseEditorControlMY;
            if (cmy == null)
            {
                return;
            }

            var j = cmy.ToHistoryData(data);

            history.Operation(j);
        }

        // Passing false records the snapshot but keeps the saved flag, for history entries that do
        // not change the data.
        if (b_changed_data)
        {
            b_data_saveed = false;
        }
        
        // The 3D and MY per-control records are cleared after every recorded entry, even when no
        // control matched above.
        contrl3d?.RecordClearHisstory();
        contrlmy?.RecordClearHisstory();
        
        CallActionNotifyUpdateUI();
        CallActionAddCurrentUsed();
    }

    public override void ClearHistory()
    {
        if (history==null)
        {
            return;
        }
        history.ClearHistory();
    }


    /// <summary>
    /// The data is marked unsaved after an undo, whether or not history had anything to undo. The
    /// same applies to HuanYuan below.
    /// </summary>
    public override void FunActionCmd_CheXiao()
    {
        if (history==null)
        {
            return;
        }
        

        history.CheXiao();
        
        b_data_saveed = false; 
    }

    public override void FunActionCmd_HuanYuan()
    {
        if (history==null)
        {
            return;
        }

        history.HuanYuan();
        
        b_data_saveed = false; 
    }


    protected override void SaveUndoSheme(BelraDor.BasicComponent _basic, Catalogue _curCatalogue)
    {
        if (history==null)
        {
            return;
        }
        history.SaveUndoSheme(_basic,_curCatalogue);
    }







    public override void ClearCurentLabel()
    {
        if (label==null)
        {
            return;
        }
        label.ClearCurentLabel();
    }





    /// <summary>
    /// All three controls are added to this GameObject before any is initialised, and each receives
    /// this manager.
    /// </summary>
    protected override void InitControls()
    {
        contrl2d = gameObject.AddComponent<HouseEditorControl2D>();
        contrl3d = gameObject.AddComponent<HouseEditorControl3D>();
        contrlmy = gameObject.AddComponent<HouseEditorControlMY>();
        
        contrl2d.Init(this);
        contrl3d.Init(this);
        contrlmy.Init(this);
    }

    protected override void InitGL()
    {
        gl = gameObject.AddComponent<HouseEditorGLMng>();
        gl.Init(this);
    }

    protected override void InitLable()
    {
        label= gameObject.AddComponent<HouseEditorLabelMng>();
        label.Init(this,label_parent);
    }

    /// <summary>
    /// The history is loaded from the configured undo path and JSON. Its starting scheme is the
    /// current component and house catalogue.
    /// </summary>
    protected override void InitHistory()
    {
        history = new EditorHistory<HouseDataHistory>(); 
        history.Init(ConfigInfo.SceneUndoPath,ConfigInfo.SceneUndojson);
        history.SaveUndoSheme(com, ConfigDataManger.Instance.curHouseCatalogue);
    }

    public void CeiliongIgnoreCollisionPlayer()
    {
        contrlmy?.CeiliongIgnoreCollisionPlayer();
    }

    /// <summary>
    /// The mesh manager is created lazily, and data and house are created empty if missing, so the
    /// manager always receives a house reference. After the asynchronous Init, effect data and
    /// ceiling collision are updated before the caller's completion runs.
    /// </summary>
    protected override void RefreshMeshObjsIE(Action callback_complete, Action<float> callback_progress,
        bool b_show)
    {
        if (mng == null)
        {
            mng = NewMngBase.CreateAddComponent<NewHouseOneLayerMng>();
        }
       
        
        if (data==null)
        {
            data=new HouseDataClient();
        }
        if (data.house==null)
        {
            data.house=new COneLayerHouse();
        }

        mng.SetDataRef(data.house);
        ShowHideTargetMng(b_show);
        mng?.Init(this,()=>
        {
            UpdateHouseDataToEffectMng();
            CeiliongIgnoreCollisionPlayer();
            callback_complete?.Invoke();

        },callback_progress);
    }

   
    protected override void RefreshModelObjsIE(Action callback_complete, Action<float> callback_progress, bool b_show,
        ModelClass.FCL addfcl = null, Vector3? _pos = null, Vector3? _rot = null,List<ModelGroupCtl>  mgcs=null)
    {
        RefreshModelObjsUtil(true,callback_complete,callback_progress,b_show,addfcl,_pos,_rot,mgcs);
    }
    
    /// <summary>
    /// Rebuilds placed models from the first FCL only. Every exit path calls callback_complete once
    /// and updates the effect data, though the order differs on the early exit.
    /// </summary>
    private void RefreshModelObjsUtil(bool b_ie, Action callback_complete, Action<float> callback_progress,
        bool b_show,
        ModelClass.FCL addfcl = null, Vector3? _pos = null, Vector3? _rot = null,List<ModelGroupCtl>  mgcs=null)
    {
        // The other model manager is destroyed first, so a rebuild never stacks on the previous
        // models.
        DestroyOtherModelMng();

        if (data == null || data.fcls==null )
        {
            callback_complete?.Invoke();
            UpdateHouseDataToEffectMng();
            return;
        }

        if (data.fcls.Count > 0)
        {
            var jsonData = data.fcls[0];
            if (jsonData!=null)
            {
                JsonConvertModel.Instance.AddFCL(jsonData, null, null, true, delegate(  Dictionary<SchemeDirection, ModelGroupCtl> arg1,ModelGroupCtl arg2, List<ModelGroupCtl> arg3)
                {
                    // The extra FCL is added only when the FCL, position and rotation are all
                    // given, and only after the main FCL has loaded. The position is divided by
                    // 1000, the same factor that turns millimetres into target_center_m.
                    if (addfcl != null && _pos != null && _rot!=null )
                    {
                        long  time = CommFuns.GetTimeStampForDateTime(DateTime.Now);
                        JsonConvertModel.Instance.AddFCL(addfcl, null, _pos / 1000,
                            true, delegate(  Dictionary<SchemeDirection, ModelGroupCtl> oldRoot,ModelGroupCtl root, List<ModelGroupCtl> lists)
                            {
                                if (lists.Count!=0)
                                {
                                    GLDrawObj3DHouseModel gd = new GLDrawObj3DHouseModel(contrl3d as HouseEditorControl3D, lists);
                                    // The added models are snapped to the position and rotated by
                                    // the Euler angles given in _rot.
                                    gd.Adsorption(_pos.Value/1000,Vector3.zero,Quaternion.Euler(_rot.Value.x,_rot.Value.y,_rot.Value.z));
                                }
                               
                
                                // The model data is synced back from the scene, and it must happen
                                // before completion so callers see the combined models.
                                UpdateModelDataByScene();
                                UpdateHouseDataToEffectMng();
                                callback_complete?.Invoke();
                            },false, time,b_ie,mgcs);
                     
                    }
                    else
                    {
                        UpdateModelDataByScene();
                        UpdateHouseDataToEffectMng();
                        callback_complete?.Invoke();
                    }
                },false,null,b_ie);
            }
            else
            {
                UpdateHouseDataToEffectMng();
                callback_complete?.Invoke();
            }
        }
        else
        {
            UpdateHouseDataToEffectMng();
            callback_complete?.Invoke();
        }
    }
    /// <summary>
    /// This is the synchronous form of RefreshMeshObjsIE, with the same lazy creation. It updates
    /// effects right after Init returns.
    /// </summary>
    protected override void RefreshMeshObjs(bool b_show)
    {
        if (mng == null)
        {
            mng = NewMngBase.CreateAddComponent<NewHouseOneLayerMng>();
        }

        
        
        if (data==null)
        {
            data=new HouseDataClient();
        }
        if (data.house==null)
        {
            data.house=new COneLayerHouse();
        }

        mng.SetDataRef(data.house);

        ShowHideTargetMng(b_show);
        
        mng?.Init();
        UpdateHouseDataToEffectMng();
        CeiliongIgnoreCollisionPlayer();
    }

    protected override void RefreshModelObjs(bool b_show, ModelClass.FCL addfcl = null, Vector3? _pos = null,
        Vector3? _rot = null,List<ModelGroupCtl>  mgcs=null)
    {
        RefreshModelObjsUtil(false,null,null,b_show,addfcl,_pos,_rot,mgcs);
    }

    /// <summary>
    /// Gives the effect data the house root, the house and model roots, the space infos, and a
    /// bounds entry for each room. It requires both the mesh manager and the effect data.
    /// </summary>
    void UpdateHouseDataToEffectMng()
    {
        
        if (mng==null||effectdata==null)
        {
            return;
        }

        List<SpaceDataSinge> lsd = new List<SpaceDataSinge>();

        List<NewRoomMng> troom = mng.GetRooms();
        if (troom!=null)
        {
            for (int i = 0; i < troom.Count; i++)
            {
                var r = troom[i];
                if (r == null)
                {
                    continue;
                }

                ModelClass.SpaceInfo lr = r.GetSpaceInfo();
                if (lr!=null)
                {
                    // Each room with space info contributes its GameObject and min/max points.
                    // Null rooms and rooms without info are skipped.
                    lsd.Add(new SpaceDataSinge(r.gameObject,lr.minPoint,lr.maxPoint));
                }
            }
        }

        effectdata?.SetSpaceRootMng(mng.gameObject);
        effectdata?.SetSpaceRootMng(new List<GameObject>() { mng.gameObject, SceneInterfaceFunHelper.Model.GetModelRoot().gameObject});
        effectdata?.SetSpaceRootMng(mng.GetSpaceInfos());
        effectdata?.SetSpaceRootMng(lsd);
        InitEffectQuality();
    }

    /// <summary>
    /// Frames the camera on the wall centre lines of the target walls. FindAloneMng fills
    /// temp_target_mng, and alone wall indexes are passed only when data.alone is set.
    /// </summary>
    protected override void RefreshMeshTargetBounds()
    {
        float left = 0;
        float right = 0;
        float top = 0;
        float bottom = 0;




        FindAloneMng<CCenterLine,NewWallMng>(data?.alone == null ? null : data?.alone?.walls_indexs, data?.house?.lines,
            mng.GetWalls(), ref temp_target_mng, ref temp_no_target_mng, true);


        List<Vector2> vits = new List<Vector2>();
        for (int i = 0; i < temp_target_mng.Count; i++)
        {
            NewWallMng nm = temp_target_mng[i] as NewWallMng;
            if (nm == null)
            {
                continue;
            }

            LineOpen l = nm.GetCenterLine();

            if (l != null && l.GetPaths() != null)
            {
                vits.AddRange(l.GetPaths());
            }
        }

        // Plan y maps to world z here, with top the smallest y and bottom the largest. Walls
        // spanning x 0..6000 and y 0..4000 give a centre of (3000, mid-layer, 2000) mm and a size
        // of 6000 by 4000 mm.
        if (vits.Count > 0)
        {
            left = vits.Min(v=>v.x);
            right = vits.Max(v => v.x);
            top = vits.Min(v => v.y);
            bottom = vits.Max(v => v.y);
        }

        float mm_x = right - left;
        float mm_z = bottom - top;

        float ratio = 320f / 240;

        // With no walls, or a degenerate extent, both sides default to 10 × 320/240 × 1000 ≈ 13333
        // mm.
        if (mm_x < 1 && mm_z < 1)
        {
            mm_x = 10 * ratio * 1000f;
            mm_z = 10 * ratio * 1000f;
        }

        // Each side is at least 500 mm, so a single straight wall still has depth to frame.
        if (mm_x < 500)
        {
            mm_x = 500;
        }
        if (mm_z < 500)
        {
            mm_z = 500;
        }

        // Height is centred on the middle of the layer. All values are divided by 1000 to give
        // metres.
        target_center_m = new Vector3((left + right) * 0.5f, mng.GetLayerStartHeight() + mng.GetLayerHeight() * 0.5f,(top + bottom) * 0.5f) / 1000f;
        target_size_m = new Vector3(mm_x, mng.GetLayerHeight(), mm_z) / 1000f;

        // The 3D camera looks forward tilted 60° about x, while the 2D camera looks straight down
        // with world forward as up.
        camera_3d_forward = (Quaternion.Euler(60, 0, 0) * Vector3.forward);
        camera_2d_forward = Vector3.down;
        camera_2d_up = Vector3.forward;
    }

    /// <summary>
    /// Plan x/y map to world x/z at height 0. Converting back drops the world y.
    /// </summary>
    public override Vector3 Vector2ToVector3(Vector2 wp_mm)
    {
        return new Vector3(wp_mm.x, 0, wp_mm.y) ;
    }

    public override Vector2 Vector3ToVector2(Vector3 wp_mm)
    {
        return new Vector2(wp_mm.x, wp_mm.z) ;
    }

    public override bool CheckCanChexiao()
    {
        if (history==null)
        {
            return false;
        }
        return history.CheckCanChexiao();
    }

    public override bool   CheckCanHuanyuan()
    {
        if (history==null)
        {
            return false;
        }
        return history.CheckCanHuanyuan();
    }

    /// <summary>
    /// The scene is clear only when both the house mesh and the placed models are empty.
    /// </summary>
    public bool CheckIsClear()
    {
        return CheckHouseClear()&&CheckModelIsClear();
    }

    /// <summary>
    /// A missing mesh manager counts as a clear house.
    /// </summary>
    public bool CheckHouseClear()
    {
        if (mng!=null)
        {
            if (!mng.CheckIsClear())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// With no model groups the scene is clear. Outside alone-room mode, any group makes it not
    /// clear.
    /// </summary>
    public bool CheckModelIsClear()
    {
     
        List<ModelGroupCtl> modelgroup = ActivateModelViewer.modelCtrl.GetAllModelGroups();

        if (modelgroup == null || modelgroup.Count == 0)
        {
            return true;
        }

        // In alone-room mode, groups elsewhere are ignored. The scene is clear if every targeted
        // room passes the per-room check, and missing data or manager also counts as clear.
        if (CheckIsAloneRoom())
        {
            if (data==null)
            {
                return true;
            }

            if (mng==null)
            {
                return true;
            }
            FindAloneMng<CRoom, NewRoomMng>(data.alone == null ? null : data.alone.rooms_indexs, data.house.rooms,
                mng.GetRooms(), ref temp_target_mng, ref temp_no_target_mng, true);

            for (int i = 0; i < temp_target_mng.Count; i++)
            {
                NewRoomMng nm = temp_target_mng[i] as NewRoomMng;
                if (nm == null)
                {
                    continue;
                }

                if (!CheckModelIsClear(nm))
                {
                    return false;
                }
            }
            
            return true ;
        }


        return false;
    }
}
