/*
 * Turns deserialized ModelClass data into scene hierarchies of ModelGroupCtl objects. AddFCL
 * builds a root and per-direction frames through InitAllRoot, then JsonConvertFCL loads an
 * optional room box, then other components, then column arks and finally doors. Each part is
 * instantiated from a DataPool prefab and resized by a direction-specific scale. Nearly every
 * loader is callback-driven: it counts pending child loads in a local integer and fires its own
 * callback once that counter reaches zero. ModelGroupInit copies saved fields onto each new
 * ModelGroupCtl and loads nested components recursively, and the colour-package methods apply
 * textures from a match-colour file.
 */
using DG.Tweening;
using BelraDor;
using ZalreRen;
using static ModelViewer;
using VelviTra.CupboardRecognition;
using Scheme;
using System;
using System.Collections.Generic;
using UIClass;
using UnityEngine;

/// <summary>
/// json 转化
/// </summary>
public class JsonConvertModel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until this component has woken. If more than one
    /// instance exists, the last one to run Awake is the one stored.
    /// </summary>
    public static JsonConvertModel Instance;
    void Awake()
    {
        Instance = this;
    }

    #region 
    /// <summary>
    /// 加载FCL
    /// </summary>
    /// <param name="fcl"></param>
    public void AddFCL(ModelClass.FCL fcl, Vector3? _size = null, Vector3? _offset = null, bool useTexture = true, Action<Dictionary<SchemeDirection, ModelGroupCtl>, ModelGroupCtl, List<ModelGroupCtl>> callBack = null, bool addRoom = true, long? groupID = null , bool isAsync = false, List<ModelGroupCtl> fclmgcs = null ,string rootName = null)
    {
        // size falls back to (1,1,1) when _size is absent. The main component set is loaded with
        // the Front scale derived from it, and each side later gets a scale for its own direction.
        Vector3 size = Vector3.one;
        // This starting value is overwritten by FCLComm.GetScale a few lines below before anything
        // reads it.
        Vector3 scale = Vector2.one;
        if (_size.HasValue)
        {
            size = _size.Value;
        }
        scale = FCLComm.GetScale(size, SchemeDirection.Front);
        // Shared by every closure below. It collects the parts reported by the main load and by
        // each side load, and it is handed to callBack once, after the last of them.
        List<ModelGroupCtl> listMgcs = new List<ModelGroupCtl>();
        // InitAllRoot invokes its callback synchronously with the frames it built, so all loading
        // starts inside this lambda. If fcl is null, InitAllRoot returns early and none of this
        // runs.
        InitAllRoot(fcl, size, (roots, rootMgc) =>
       {
           Transform convert = null;
           Debug.Log("fcl.version=" + fcl.version);
           // The version picks the parent for the loaded parts. Version 1 loads under the Front
           // frame and later moves the parts to the root through FCLVersionConvert. Version 2
           // loads straight under the root's transform. Any other value leaves convert null.
           switch (fcl.version)
           {
               case 1:
                   convert = roots[SchemeDirection.Front].transform;
                   break;
               case 2:
                   convert = rootMgc.thisTran;
                   break;
           }
           // The room box is passed only when addRoom is true. The callback receives the top-level
           // parts that JsonConvertFCL reports, or null when it reports nothing.
           JsonConvertFCL(addRoom ? fcl.roomBox : null, fcl.columnArks, fcl.doorComponents, fcl.otherComponents, convert, scale, useTexture, (mgcs) =>
            {
                if (mgcs != null && mgcs.Count > 0)
                {
                    listMgcs.AddRange(mgcs);
                }
                // For each UI design entry, the group named guiTiName and every member path in
                // menName are resolved relative to convert, and each member found is attached with
                // AddMen. A group or member path that is not found is skipped without a log.
                if (fcl.uiDesignBase.Count > 0)
                {
                    foreach (UIDesignBase item in fcl.uiDesignBase)
                    {
                        Transform tTF1 = convert.transform.Find(item.guiTiName);
                        if (tTF1 != null)
                        {
                            ModelGroupCtl tGUIMGC = tTF1.GetComponent<ModelGroupCtl>();
                            foreach (string menPath in item.menName)
                            {
                                Transform tTF2 = convert.transform.Find(menPath);
                                if (tTF2 != null)
                                {
                                    ModelGroupCtl tMenMGC = tTF2.GetComponent<ModelGroupCtl>();
                                    tGUIMGC.AddMen(tMenMGC, false);
                                }
                            }
                        }
                    }
                }
                // With no sides, completion happens here directly. Version-1 parts are moved under
                // the root first, then the offset is applied and callBack fires. The offset is
                // only applied when a callback was supplied.
                if (fcl.fCLSides == null || fcl.fCLSides.Count == 0)
                {
                    if (fcl.version == 1)
                    {
                        FCLVersionConvert(roots, rootMgc);
                    }
                    if (callBack != null)
                    {
                        ModelOffset(listMgcs, _offset);
                        callBack(roots, rootMgc, listMgcs);
                    }
                }
                else
                {
                    // loadNum counts the sides still pending. Each side decrements it once, either
                    // after its load finishes or at once when its direction is unusable. Example:
                    // three sides, one with an unparseable direction: the counter drops 3→2
                    // immediately, then reaches 1 and 0 as the other two finish, and only then
                    // does completion run.
                    int loadNum = fcl.fCLSides.Count;
                    void SideLoaded()
                    {
                        loadNum--;
                        if (loadNum == 0)
                        {
                            if (fcl.version == 1)
                            {
                                FCLVersionConvert(roots, rootMgc);
                            }
                            if (callBack != null)
                            {
                                ModelOffset(listMgcs, _offset);
                                callBack(roots, rootMgc, listMgcs);
                            }
                        }
                    }
                    foreach (ModelClass.FCLSide side in fcl.fCLSides)
                    {
                        // A direction string that fails to parse, or that parses to None, means
                        // the side is not loaded, but it is still counted down through SideLoaded.
                        SchemeDirection dir = SchemeDirection.None;
                        if (!Enum.TryParse<SchemeDirection>(side.direction, out dir))
                        {
                            dir = SchemeDirection.None;
                        }
                        if (dir != SchemeDirection.None)
                        {
                            // The shared scale variable is overwritten for each side. The main
                            // load is unaffected, because it already received the Front value as a
                            // struct argument.
                            scale = FCLComm.GetScale(size, dir);

                            Transform convert2 = null;
                            switch (fcl.version)
                            {
                                case 1:
                                    convert2 = roots[dir].transform;
                                    break;
                                case 2:
                                    convert2 = rootMgc.thisTran;
                                    break;
                            }

                            // Side loads pass null for the room box, so the room is built at most
                            // once, by the main load.
                            JsonConvertFCL(null, side.columnArks, side.doorComponents, side.otherComponents, convert2, scale, useTexture, (_mgcs) =>
                            {
                                if (_mgcs != null && _mgcs.Count > 0)
                                {
                                    listMgcs.AddRange(_mgcs);
                                }
                                if (side.uiDesignBase.Count > 0)
                                {
                                    foreach (UIDesignBase item in side.uiDesignBase)
                                    {
                                        Transform tTF1 = convert2.transform.Find(item.guiTiName);
                                        if (tTF1 != null)
                                        {
                                            ModelGroupCtl tGUIMGC = tTF1.GetComponent<ModelGroupCtl>();
                                            foreach (string menPath in item.menName)
                                            {
                                                Transform tTF2 = convert2.Find(menPath);
                                                if (tTF2 != null)
                                                {
                                                    ModelGroupCtl tMenMGC = tTF2.GetComponent<ModelGroupCtl>();
                                                    tGUIMGC.AddMen(tMenMGC, false);
                                                }
                                            }
                                        }
                                    }
                                }
                                SideLoaded();
                            }, groupID, isAsync);
                        }
                        else
                        {
                            SideLoaded();
                        }
                    }
                }



            }, groupID,isAsync, fclmgcs);
       },rootName);
    }


    /// <summary>
    /// Moves each listed part by the offset through its own GetPositon/SetPosition pair. A null or
    /// empty list or an absent offset leaves everything untouched. Example: a part at (1,0,2) with
    /// offset (0.5,0,0) ends at (1.5,0,2).
    /// </summary>
    public void ModelOffset( List<ModelGroupCtl> mgcs ,Vector3? offset)
    {
        if(mgcs == null || mgcs.Count < 1)
        {
            return;
        }
        if (!offset.HasValue)
        {
            return;
        }

        foreach (ModelGroupCtl tempMGC in mgcs)
        {
            tempMGC.SetPosition(tempMGC.GetPositon() + offset.Value);
        }
    }

    /// <summary>
    /// 初始化各个方向的根物体
    /// </summary>
    /// <param name="fcl"></param>
    /// <param name="scale"></param>
    /// <param name="rootName"></param>
    /// <param name="callBack"></param>
    /// <returns></returns>
    ///
    public void InitAllRoot(ModelClass.FCL fcl, Vector3? _scale = null,  Action<Dictionary<SchemeDirection, ModelGroupCtl>, ModelGroupCtl> callBack = null, string rootName = null)
    {
        // A null fcl returns before callBack is reached, so no caller continuation runs.
        if (fcl == null)
        {
            return;
        }
        Dictionary<SchemeDirection, ModelGroupCtl> roots = new Dictionary<SchemeDirection, ModelGroupCtl>();
        // Despite its name, _scale is the overall size here. The Front scale is derived from it in
        // the same way as in AddFCL.
        Vector3 size = Vector3.one;
        Vector3 scale = Vector2.one;
        if (_scale.HasValue)
        {
            size = _scale.Value;
        }
        scale = FCLComm.GetScale(size, SchemeDirection.Front);
        // The root is sized from fcl.GetFramesSize() multiplied per axis by the Front scale.
        // InitRoot always places it at the local origin.
        ModelGroupCtl rootMgc = InitRoot(fcl.GetFramesSize(), scale,size, rootName);
        // Only version-1 files get a Front frame built from fcl.frames. For version 2 the
        // dictionary holds only side entries, which is why AddFCL uses the root transform for that
        // version.
        if (fcl.version == 1)
        {
            roots.Add(SchemeDirection.Front, InitTemp(SchemeDirection.Front, fcl.frames, scale,size));
        }
        // Each side whose direction parses to something other than None gets its own frame, keyed
        // by that direction and built with that direction's scale. Dictionary.Add throws if two
        // sides share a direction, or if a version-1 file also has a Front side.
        if (fcl.fCLSides != null)
        {
            foreach (ModelClass.FCLSide side in fcl.fCLSides)
            {
                SchemeDirection dir = SchemeDirection.None;
                if (!Enum.TryParse<SchemeDirection>(side.direction, out dir))
                {
                    dir = SchemeDirection.None;
                }
                if (dir != SchemeDirection.None)
                {
                    scale = FCLComm.GetScale(size, dir);

                    roots.Add(dir, InitTemp(dir, side.frames, scale,size));
                }
            }
        }

        // Runs synchronously with the finished roots dictionary and the root controller. The roots
        // can be empty when no sides parse and the version is not 1.
        if (callBack != null)
        {
            callBack(roots,rootMgc);
        }

    }

    /// <summary>
    /// 对比较基础的组件类型进行初始化
    /// </summary>
    /// <param name="dir"></param>
    /// <param name="comModel"></param>
    /// <param name="sizeScale"></param>
    /// <param name="pointScale"></param>
    /// <returns></returns>
    ModelGroupCtl InitTemp(SchemeDirection dir, ModelClass.ComponentModel comModel, Vector3? sizeScale = null, Vector3? pointScale = null)
    {
        // sizeScale multiplies the saved zoom dimensions. pointScale multiplies the saved local
        // position, which is divided by 1000 when applied. Both default to one on every axis.
        Vector3 size = Vector3.one;
        if (sizeScale.HasValue)
        {
            size = sizeScale.Value;
        }
        Vector3 point = Vector3.one;
        if (pointScale.HasValue)
        {
            point = pointScale.Value;
        }
        Transform frame;
        // An existing child of modelParent named after the direction is reused; otherwise a new
        // object with that name is created. Loading again therefore rebuilds the same frame object
        // rather than adding a second one.
        if ((frame = ActivateModelViewer.modelParent.Find(dir.ToString())) == null)
        {
            GameObject obj = new GameObject(dir.ToString());
            frame = obj.transform;
        }
        ModelGroupCtl mgc = UITools.AddMissingComponent<ModelGroupCtl>(frame);
        // Real dimensions are rounded to whole units. Example: zoomWidth 2400 with size.x 0.5
        // gives realWidth 1200.
        mgc.realWidth = Mathf.RoundToInt(comModel.zoomWidth * size.x);
        mgc.realHigh = Mathf.RoundToInt(comModel.zoomHigh * size.y);
        mgc.realThick = Mathf.RoundToInt(comModel.zoomThick * size.z);
        mgc.isStretch_X = true;
        mgc.isStretch_Y = true;
        mgc.isStretch_Z = true;
        mgc.Init();
        // The zoom values are copied from the real ones only after Init has run on the stretched
        // real sizes, so the frame then reports its scaled size as its zoom size.
        mgc.zoomWidth = mgc.realWidth;
        mgc.zoomHigh = mgc.realHigh;
        mgc.zoomThick = mgc.realThick;
        ActivateModelViewer.AddModel(frame.gameObject, ActivateModelViewer.modelParent);
        // Saved coordinates are scaled per axis and then divided by 1000. Example: localP_x 1200
        // with point.x 1 gives a local x of 1.2.
        frame.localPosition = new Vector3(comModel.localP_x * point.x / 1000, comModel.localP_y * point.y / 1000, comModel.localP_z * point.z / 1000);
        frame.localEulerAngles = new Vector3(comModel.localR_x, comModel.localR_y, comModel.localR_z);
        return mgc;
    }
    /// <summary>
    /// 初始化父对象
    /// </summary>
    /// <param name="sizeFCL"></param>
    /// <param name="sizeScale"></param>
    /// <param name="pointScale"></param>
    /// <returns></returns>
    public ModelGroupCtl InitRoot(Vector3 sizeFCL, Vector3? sizeScale = null, Vector3? pointScale = null, string _rootName = null)
    {
        // Both scales default to one. The rounded real size is the FCL frame size multiplied by
        // sizeScale.
        Vector3 size = Vector3.one;
        if (sizeScale.HasValue)
        {
            size = sizeScale.Value;
        }
        Vector3 point = Vector3.one;
        if (pointScale.HasValue)
        {
            point = pointScale.Value;
        }
        Transform frame;
        ModelGroupCtl mgc = null;
        // The name defaults to the string form of ComponentType.Root. An object of that name
        // already under modelParent is reused and reset with AfreshInitState, so a reload replaces
        // the state on the same root.
        string rootName = ModelClass.ComponentType.Root.ToString();
        if(_rootName != null)
        {
            rootName = _rootName;
        }
        if ((frame = ActivateModelViewer.modelParent.Find(rootName)) == null)
        {
            GameObject obj = new GameObject(rootName);
            frame = obj.transform;
            mgc = UITools.AddMissingComponent<ModelGroupCtl>(frame);
        }
        else
        {
            mgc = UITools.AddMissingComponent<ModelGroupCtl>(frame);
            mgc.AfreshInitState();
        }
        // componentType is forced to Root whatever the prefab held. Unlike InitTemp, the zoom
        // sizes are not copied back from the real sizes after Init.
        mgc.realWidth = Mathf.RoundToInt(sizeFCL.x * size.x);
        mgc.realHigh = Mathf.RoundToInt(sizeFCL.y * size.y);
        mgc.realThick = Mathf.RoundToInt(sizeFCL.z * size.z);
        mgc.componentType = ModelClass.ComponentType.Root;
        mgc.isStretch_X = true;
        mgc.isStretch_Y = true;
        mgc.isStretch_Z = true;
        mgc.Init();

        ActivateModelViewer.AddModel(frame.gameObject, ActivateModelViewer.modelParent);
        // The root always sits at the local origin with no rotation. The parts are placed relative
        // to it.
        frame.localPosition = Vector3.zero;
        frame.localEulerAngles = Vector3.zero;
        return mgc;
    }

    /// <summary>
    /// 变化FCL组件的父物体
    /// </summary>
    /// <param name="roots"></param>
    /// <param name="model"></param>
    public void FCLVersionConvert(Dictionary<SchemeDirection, ModelGroupCtl> roots, ModelGroupCtl model)
    {
        // Used for version-1 files after all loading has finished. Every child ModelGroupCtl that
        // GetChildsComponent returns for each direction frame is moved under the single root. Null
        // frames are skipped.
        foreach (var kv in roots)
        {
            if (kv.Value != null)
            {
                List<ModelGroupCtl> componentList4 = kv.Value.GetChildsComponent<ModelGroupCtl>(false, true);
                if (componentList4.Count > 0)
                {
                    foreach (ModelGroupCtl tMGC in componentList4)
                    {
                        tMGC.ChangeParent(null, model,true,false);
                    }
                }
            }
        }
    }
    #region JsonConvert

    /// <summary>
    /// 转化json结构为model
    /// </summary>
    /// <param name="componentModel"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public void JsonConvertComponentModel(ModelClass.ComponentModel componentModel, Transform parent, Vector3? _scale = null, bool useTextureID = true, Action<ModelGroupCtl> call = null, bool containChild = false)
    {
        // Null input, a name that already exists under parent, or an unknown componentID each end
        // with call(null). The name check keeps the same saved part from being loaded twice under
        // one parent.
        if (componentModel == null || parent == null)
        {
            Debug.LogError("componentModel 或者 parent is null!");
            call(null);
            return;
        }
        if (!string.IsNullOrEmpty(componentModel.name))
        {
            if (parent.Find(componentModel.name) != null)
            {
                Debug.LogError("物体已经存在不需要重复加载!" + componentModel.name);
                call(null);
                return;
            }
        }
        // componentID is a numeric string; long.Parse throws on anything else.
        BasicComponent component = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(componentModel.componentID));
        if (component == null)
        {
            call(null);
            return;
        }
        // The prefab is fetched through DataPool. On success it is cloned, attached with AddModel,
        // filled from componentModel by ModelGroupInit and then reported. The reported controller
        // is the one on the clone's root, which is null if the prefab carries none.
        DataPool.Instance.GetData(component.id, (_obj) =>
        {
            if (_obj == null)
            {
                Debug.LogError("加载失败：" + component.id);
                call(null);
                return;
            }
            Debug.Log("添加模型+" + component.name);
            GameObject shellObj = GameObject.Instantiate(_obj as GameObject);
            ModelGroupCtl wallMGC = shellObj.transform.GetComponent<ModelGroupCtl>();
            ActivateModelViewer.AddModel(shellObj, parent);
            ModelGroupInit(shellObj, componentModel, useTextureID);

            call?.Invoke(wallMGC);

        }, true);

    }

    /// <summary>
    /// 转化fcl --？ColumnArk 正常的ColumnArk应该适应统一的方法，加载以后有大小调整 还有一个问题就是StretchXModel 的外框 多添加 shareID 导致联动
    /// </summary>
    /// <param name="columnArk"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public void JsonConvertColumnArkForFCL(ModelClass.ColumnArk columnArk, Transform parent, Vector3? localPos = null, Vector3? size = null, Vector3? angle = null, Action<ModelGroupCtl> call = null, bool useTextureID = true)
    {
        // Loads a column ark in stages: shell, then its child components, then its doors through
        // AddConvertFCLDoor, then sizing and rotation in ColumnArkForFCLComplete. Null input
        // returns after logging and does not invoke call.
        if (columnArk == null || parent == null)
        {
            Debug.LogError("columnArk 或者 parent is null!");
            return;
        }
        BasicComponent componentConfig = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(columnArk.shellComponent.componentID));
        if (componentConfig == null)
        {
            call(null);
            return;
        }
        DataPool.Instance.GetData(componentConfig.id, (_obj) =>
        {
            if (_obj == null)
            {
                Debug.LogError("加载失败：" + componentConfig.id);
                call?.Invoke(null);
                return;
            }

            GameObject shellObj = GameObject.Instantiate(_obj as GameObject);
            ModelGroupCtl shellMGC = shellObj.transform.GetComponent<ModelGroupCtl>();

            ActivateModelViewer.AddModel(shellObj, parent);
            // The shell and its child components are always initialised with useTextureID false
            // here. The caller's useTextureID only reaches the doors.
            ModelGroupInit(shellObj, columnArk.shellComponent, useTextureID: false);

            FCLComm.SetComponentName(shellMGC);
            // A thickness of -10000 counts as unset and keeps the prefab's own value. Any other
            // value overrides that side's thickness.
            if (columnArk.thickness_Left != (-10000))
            {
                shellMGC.thickness_Left = columnArk.thickness_Left;
            }
            if (columnArk.thickness_Right != (-10000))
            {
                shellMGC.thickness_Right = columnArk.thickness_Right;
            }
            if (columnArk.thickness_Up != (-10000))
            {
                shellMGC.thickness_Up = columnArk.thickness_Up;
            }
            if (columnArk.thickness_Down != (-10000))
            {
                shellMGC.thickness_Down = columnArk.thickness_Down;
            }
            if (columnArk.thickness_Front != (-10000))
            {
                shellMGC.thickness_Front = columnArk.thickness_Front;
            }
            if (columnArk.thickness_Back != (-10000))
            {
                shellMGC.thickness_Back = columnArk.thickness_Back;
            }
            if (localPos.HasValue)
            {
                shellMGC.SetLocalPosition(localPos.Value);
            }
            // loadNum counts the child components. Each one decrements it once, whether its config
            // is missing, its load fails or it succeeds, so the door stage starts exactly when the
            // last one resolves. Example: three components, one without config: 3→2 at once, then
            // 1 and 0 as the loads finish. If every config is missing, the door stage runs
            // synchronously inside this loop.
            if (columnArk.components.Count > 0)
            {
                int loadNum = columnArk.components.Count;
                foreach (ModelClass.ComponentModel temp in columnArk.components)
                {
                    BasicComponent component = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(temp.componentID));
                    if (component == null)
                    {
                        loadNum--;
                        if (loadNum == 0)
                        {
                            AddConvertFCLDoor(columnArk, shellMGC, size, angle, useTextureID, call);
                        }
                        continue;
                    }
                    DataPool.Instance.GetData(component.id, (_obj1) =>
                    {
                        if (_obj1 == null)
                        {
                            Debug.LogError("加载失败：" + component.id);
                            loadNum--;
                            if (loadNum == 0)
                            {
                                AddConvertFCLDoor(columnArk, shellMGC, size, angle, useTextureID, call);
                            }
                            return;
                        }
                        GameObject tempObj = GameObject.Instantiate(_obj1 as GameObject);
                        ActivateModelViewer.AddModel(tempObj, shellMGC.transform);
                        ModelGroupInit(tempObj, temp, useTextureID: false);
                        loadNum--;
                        if (loadNum == 0)
                        {
                            AddConvertFCLDoor(columnArk, shellMGC, size, angle, useTextureID, call);
                        }

                    }, true);

                }
            }
            else
            {
                AddConvertFCLDoor(columnArk, shellMGC, size, angle, useTextureID, call);
            }

        }, true);

    }

    /// <summary>
    /// 块状或者衣柜等类型的结构变成mgc
    /// </summary>
    /// <param name="columnArk"></param>
    /// <param name="parent"></param>
    /// <param name="columnArkName"></param>
    /// <param name="localPos"></param>
    /// <param name="columnInfo"></param>
    /// <param name="call"></param>
    /// <returns></returns>
    public void JsonConvertSlidingDoor(ModelClass.DoorComponent columnArk, Transform parent, string columnArkName, Vector3? localPos = null, Vector3? columnInfo = null, Action<ModelGroupCtl> call = null, bool useTextureID = true)
    {
        // Builds a door-type block. The door component is loaded as the shell under parent, its
        // saved components are loaded inside it, and it finishes through ColumnArkForFCLComplete
        // with columnInfo as the size and no rotation.
        BasicComponent componentConfig = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(columnArk.doorComponent.componentID));
        if (componentConfig == null)
        {
            call(null);
            return;
        }
        DataPool.Instance.GetData(componentConfig.id, (_obj) =>
        {
            if (_obj == null)
            {
                Debug.LogError("加载失败：" + componentConfig.id);
                call?.Invoke(null);
                return;
            }

            GameObject shellObj = GameObject.Instantiate(_obj as GameObject);
            ModelGroupCtl wallMGC = shellObj.transform.GetComponent<ModelGroupCtl>();

            ActivateModelViewer.AddModel(shellObj, parent);
            ModelGroupInit(shellObj, columnArk.doorComponent, useTextureID);
            // The GameObject name is assigned after ModelGroupInit, so columnArkName replaces
            // whatever name ModelGroupInit chose. ComponentName comes from doorName.
            wallMGC.ComponentName = columnArk.doorName;
            shellObj.name = columnArkName;
            if (localPos.HasValue)
            {
                wallMGC.SetLocalPosition(localPos.Value);
            }
            if (columnArk.components.Count > 0)
            {
                // The counting works as in the column-ark loaders. A missing config or a failed
                // load still decrements loadNum, so completion is reached.
                int loadNum = columnArk.components.Count;
                foreach (ModelClass.ComponentModel temp in columnArk.components)
                {
                    BasicComponent component = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(temp.componentID));
                    if (component == null)
                    {
                        loadNum--;
                        if (loadNum == 0)
                        {
                            ColumnArkForFCLComplete(wallMGC, columnInfo, null, call);
                        }
                        continue;
                    }
                    DataPool.Instance.GetData(component.id, (_obj1) =>
                    {
                        if (_obj1 == null)
                        {
                            Debug.LogError("加载失败：" + componentConfig.id);
                            loadNum--;
                            if (loadNum == 0)
                            {
                                ColumnArkForFCLComplete(wallMGC, columnInfo, null, call);
                            }
                            return;
                        }
                        GameObject tempObj = GameObject.Instantiate(_obj1 as GameObject);
                        ActivateModelViewer.AddModel(tempObj, wallMGC.transform);

                        ModelGroupInit(tempObj, temp, useTextureID);
                        loadNum--;
                        if (loadNum == 0)
                        {
                            ColumnArkForFCLComplete(wallMGC, columnInfo, null, call);
                        }

                    }, true);

                }
            }
            else
            {
                ColumnArkForFCLComplete(wallMGC, columnInfo, null, call);
            }

        }, true);

    }

    /// <summary>
    /// 初始化衣柜格子
    /// </summary>
    /// <param name="columnArk"></param>
    /// <param name="shellMGC"></param>
    /// <param name="size"></param>
    /// <param name="angle"></param>
    /// <param name="useTextureID"></param>
    /// <param name="call"></param>
    void AddConvertFCLDoor(ModelClass.ColumnArk columnArk, ModelGroupCtl modelGroupCtl, Vector3? size = null, Vector3? angle = null, bool useTextureID = true, Action<ModelGroupCtl> call = null)
    {
        // Loads every door under the shell, corrects its mirroring and registers it in the shell's
        // doors list, then finishes. doorNum also counts doors that come back null, so completion
        // still fires when some doors fail.
        if (columnArk.doors.Count > 0)
        {

            int doorNum = columnArk.doors.Count;
            foreach (ModelClass.DoorComponent door in columnArk.doors)
            {
                // Doors are loaded with a unit scale because the whole ark is resized afterwards
                // in ColumnArkForFCLComplete.
                JsonConvertDoor(door, modelGroupCtl.transform, Vector3.one, useTextureID, doorMGC =>
                {
                    if (doorMGC != null)
                    {
                        // A door whose saved mirror is negative is mirrored again unless it is
                        // positioned by root coordinates (rootIsOne). On this path SetYMirror gets
                        // false as its last argument; AddConvertColumnArkDoor passes true.
                        if (doorMGC.mirrorXValue < 0 && !door.rootIsOne)
                        {
                            doorMGC.SetXMirror(-1);
                        }
                        if (doorMGC.mirrorYValue < 0 && !door.rootIsOne)
                        {
                            doorMGC.SetYMirror(-1, true, false);
                        }
                        // The Contains check keeps a door from being registered twice in the
                        // shell's doors list.
                        if (!modelGroupCtl.doors.Contains(doorMGC))
                        {
                            modelGroupCtl.doors.Add(doorMGC);
                        }
                    }
                    doorNum--;
                    if (doorNum == 0)
                    {
                        ColumnArkForFCLComplete(modelGroupCtl, size, angle, call);
                    }
                });
            }
        }
        else
        {
            ColumnArkForFCLComplete(modelGroupCtl, size, angle, call);
        }
    }

    /// <summary>
    /// 初始化衣柜模型
    /// </summary>
    /// <param name="modelGroupCtl"></param>
    /// <param name="size"></param>
    /// <param name="angle"></param>
    /// <param name="call"></param>
    void ColumnArkForFCLComplete(ModelGroupCtl modelGroupCtl, Vector3? size = null, Vector3? angle = null, Action<ModelGroupCtl> call = null)
    {
        // InitDoors runs before any resize, so the registered doors take part in it. The size is
        // rounded per axis and applied with SetSize(..., false), then the rotation is applied.
        // Example: (599.6, 2000.4, 580) becomes (600, 2000, 580).
        modelGroupCtl.InitDoors();
        if (size.HasValue)
        {
            modelGroupCtl.SetSize(new Vector3(Mathf.RoundToInt(size.Value.x), Mathf.RoundToInt(size.Value.y), Mathf.RoundToInt(size.Value.z)), false);
        }
        if (angle.HasValue)
        {
            modelGroupCtl.SetLocalRotation(angle.Value);

        }
        if (call != null && modelGroupCtl != null)
        {

            call(modelGroupCtl);
        }
    }

    /// <summary>
    /// 转化fcl --？ColumnArk 正常的ColumnArk应该适应统一的方法，加载以后有大小调整 还有一个问题就是StretchXModel 的外框 多添加 shareID 导致联动
    /// </summary>
    /// <param name="columnArk"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public void JsonConvertColumnArk(ModelClass.ColumnArk columnArk, Transform parent, Vector3? localPos = null, Vector3? columnInfo = null, Action<ModelGroupCtl> call = null, bool shellCanSelect = true,bool useTextureID = true, long? groupID = null, bool includeChild = true,bool isAsync = true)
    {
        // Same staged flow as JsonConvertColumnArkForFCL, but with selectable shells, group IDs,
        // optional children and an async flag. Null input returns without calling call. A missing
        // shell config reports null only if a callback was given.
        if (columnArk == null || parent == null)
        {
            Debug.LogError("columnArk 或者 parent is null!");
            return;
        }
        BasicComponent shellComponent = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(columnArk.shellComponent.componentID));
        if(shellComponent == null)
        {
            if(call != null)
            {
                call(null);
            }
            return;
        }
        DataPool.Instance.GetData(shellComponent.id, (_obj) =>
       {
           if (_obj == null)
           {
               Debug.LogError("加载失败：" + shellComponent.id);
               call?.Invoke(null);
               return;
           }
           GameObject shellObj = GameObject.Instantiate(_obj as GameObject);
           ModelGroupCtl shellMGC = shellObj.transform.GetComponent<ModelGroupCtl>();
           // shellCanSelect is forwarded to AddModel. The other loaders use AddModel's default
           // there.
           ActivateModelViewer.AddModel(shellObj, parent, shellCanSelect);
           ModelGroupInit(shellObj, columnArk.shellComponent, useTextureID);
           // Applied after ModelGroupInit, so the groupID argument replaces the group ID that
           // ModelGroupInit copied from the saved shell data, including with null.
           shellMGC.SetGroupID(groupID);
           if (columnArk.thickness_Left != (-10000))
           {
               shellMGC.thickness_Left = columnArk.thickness_Left;
           }
           if (columnArk.thickness_Right != (-10000))
           {
               shellMGC.thickness_Right = columnArk.thickness_Right;
           }
           if (columnArk.thickness_Up != (-10000))
           {
               shellMGC.thickness_Up = columnArk.thickness_Up;
           }
           if (columnArk.thickness_Down != (-10000))
           {
               shellMGC.thickness_Down = columnArk.thickness_Down;
           }
           if (columnArk.thickness_Front != (-10000))
           {
               shellMGC.thickness_Front = columnArk.thickness_Front;
           }
           if (columnArk.thickness_Back != (-10000))
           {
               shellMGC.thickness_Back = columnArk.thickness_Back;
           }

           // Here localPos is written straight to transform.localPosition, while the FCL variant
           // goes through SetLocalPosition.
           if (localPos.HasValue)
           {
               shellMGC.transform.localPosition = localPos.Value;
           }

           // With includeChild false only the shell is reported. Components, doors, InitDoors and
           // the columnInfo resize are all skipped.
           if (!includeChild)
           {
               call?.Invoke(shellMGC);
               return;
           }
           // Each component decrements loadNum exactly once on any outcome. The door stage starts
           // after the last one, and at once when the list is empty.
           int loadNum = columnArk.components.Count;
           if (loadNum > 0)
           {
               foreach (ModelClass.ComponentModel temp in columnArk.components)
               {
                   BasicComponent component = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(temp.componentID));
                    if (component == null)
                    {
                        loadNum--;
                        if (loadNum == 0)
                        {
                            AddConvertColumnArkDoor(columnArk,shellMGC, columnInfo,useTextureID, call);
                        }
                        continue;
                    }
                   // isAsync is forwarded to DataPool.GetData, as it is for the shell load above.
                   DataPool.Instance.GetData(
                        component.id,
                       (_obj1) =>
                        {
                            if (_obj1 == null)
                            {
                                Debug.LogError("加载失败：" + component.id);
                                loadNum--;
                                if (loadNum == 0)
                                {
                                    AddConvertColumnArkDoor(columnArk,shellMGC, columnInfo,useTextureID, call);
                                }
                                return;
                            }
                            GameObject tempObj = GameObject.Instantiate(_obj1 as GameObject);
                            ActivateModelViewer.AddModel(tempObj, shellMGC.transform);
                            ModelGroupInit(tempObj, temp, useTextureID: useTextureID);
                            loadNum--;
                            if (loadNum == 0)
                            {
                                AddConvertColumnArkDoor(columnArk,shellMGC, columnInfo,useTextureID, call);
                            }
                        },
                        true ,
                        isAsync
                       );

               }
           }
           else
           {
               AddConvertColumnArkDoor(columnArk,shellMGC, columnInfo,useTextureID, call);
           }

       }, true ,  isAsync);

    }

    /// <summary>
    /// 初始化其他structureType类型的模型的方法
    /// </summary>
    /// <param name="columnArk"></param>
    /// <param name="shellMGC"></param>
    /// <param name="columnInfo"></param>
    /// <param name="useTextureID"></param>
    /// <param name="call"></param>
    void AddConvertColumnArkDoor(ModelClass.ColumnArk columnArk,ModelGroupCtl modelGroupCtl, Vector3? columnInfo = null, bool useTextureID = true, Action<ModelGroupCtl> call = null , bool isInit = false , bool isAsync = false)
    {
        // Loads the ark's doors, corrects their mirroring and registers each once in the shell's
        // doors list, then finishes through JsonConvertColumnArkComplete. Doors that fail still
        // count down, and an ark without doors finishes at once.
        if (columnArk.doors.Count > 0)
        {

            int doorNum = columnArk.doors.Count;
            foreach (ModelClass.DoorComponent door in columnArk.doors)
            {
                JsonConvertDoor(door, modelGroupCtl.transform, Vector3.one, useTextureID, doorMGC =>
                {
                    if (doorMGC != null)
                    {
                        if (doorMGC.mirrorXValue < 0 && !door.rootIsOne)
                        {
                            doorMGC.SetXMirror(-1);
                       }
                        if (doorMGC.mirrorYValue < 0 && !door.rootIsOne)
                        {
                            doorMGC.SetYMirror(-1, true, true);
                        }
                        if (!modelGroupCtl.doors.Contains(doorMGC))
                        {
                            modelGroupCtl.doors.Add(doorMGC);
                        }
                   }
                   doorNum--;
                   if (doorNum == 0)
                   {

                       JsonConvertColumnArkComplete(modelGroupCtl, columnInfo, call);

                    }
                },isAsync);
            }
        }
        else
        {
            JsonConvertColumnArkComplete(modelGroupCtl, columnInfo, call);
        }

    }

    /// <summary>
    /// 加载结束后操作
    /// </summary>
    /// <param name="shellMGC"></param>
    /// <param name="columnInfo"></param>
    /// <param name="call"></param>
    void JsonConvertColumnArkComplete(ModelGroupCtl modelGroupCtl, Vector3? columnInfo = null, Action<ModelGroupCtl> call = null)
    {
        // InitDoors runs first. columnInfo, when present, is passed unrounded to SetSize with that
        // method's default for its second argument. Unlike ColumnArkForFCLComplete, no rotation is
        // applied.
        modelGroupCtl.InitDoors();
        if (columnInfo != null)
        {
            modelGroupCtl.SetSize(columnInfo.Value);
        }
        if (call != null && modelGroupCtl != null)
        {
            call(modelGroupCtl);
        }
    }
    /// <summary>
    /// 转化door
    /// </summary>
    /// <param name="door"></param>
    /// <param name="parent"></param>
    /// <param name="call"></param>
    public void JsonConvertDoor(ModelClass.DoorComponent door, Transform parent, Vector3? _scale = null, bool useTextureID = true, Action<ModelGroupCtl> call = null,bool isAsync = false)
    {
        // A missing door config is logged and reported as null.
        BasicComponent shellComponent = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(door.doorComponent.componentID));
        if(shellComponent == null)
        {
            Debug.LogError("组件丢失:" + door.doorComponent.componentID);
            call(null);
            return;
        }
        // When the prefab loads, door.path, if set, names a descendant of parent to attach to. A
        // path that is not found falls back to parent itself.
        DataPool.Instance.GetData(shellComponent.id, (_obj) =>
       {
           if (_obj == null)
           {
               Debug.LogError("加载失败：" + shellComponent.id);
               call?.Invoke(null);
               return;
           }

               GameObject shellObj = GameObject.Instantiate(_obj as GameObject);
           ModelGroupCtl modelGroupCtl = shellObj.transform.GetComponent<ModelGroupCtl>();
           
           if (string.IsNullOrEmpty(door.path))
               {
                   ActivateModelViewer.AddModel(shellObj, parent);
               }
               else
               {
                   Transform temp = parent.Find(door.path);
                   if (temp != null)
                   {
                       ActivateModelViewer.AddModel(shellObj, temp);
                   }
                   else
                   {
                       ActivateModelViewer.AddModel(shellObj, parent);
                   }
               }
               ModelGroupInit(shellObj, door.doorComponent, useTextureID);

               // Before the saved sub-components load, the last child of type ComponentType.拉手
               // already in the prefab is remembered. When a loaded sub-component has that same
               // type, the remembered one is destroyed, so the saved part takes its place.
               ModelGroupCtl oldLaShou = null;

               var laShous = modelGroupCtl.GetChildsComponent<ModelGroupCtl>(false, true);

               foreach (var item in laShous)
               {
                   if (item.componentType == ModelClass.ComponentType.拉手)
                   {
                       oldLaShou = item;
                   }
               }

               // loadNum counts sub-components and decrements on every outcome. call fires after
               // the last one, or immediately when there are none.
               if (door.components.Count > 0)
               {
                   int loadNum = door.components.Count;
                   foreach (ModelClass.ComponentModel temp in door.components)
                   {
                       BasicComponent component = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(temp.componentID));
                        if (component == null)
                        {
                            loadNum--;
                         if (loadNum == 0)
                         {
                             if (call != null && modelGroupCtl != null)
                             {
                                 call(modelGroupCtl);
                             }
                         }
                            continue;
                        }
                       DataPool.Instance.GetData(component.id, (_obj1) =>
                       {
                           if (_obj1 == null)
                           {
                               Debug.LogError("加载失败：" + component.id);
                               loadNum--;
                               if (loadNum == 0)
                               {
                                   if (call != null && modelGroupCtl != null)
                                   {
                                       call(modelGroupCtl);
                                   }
                               }
                               return;
                           }
                           GameObject tempObj = GameObject.Instantiate(_obj1 as GameObject);
                           ActivateModelViewer.AddModel(tempObj, modelGroupCtl.transform);
                           ModelGroupInit(tempObj, temp, useTextureID);
                           // DestroyImmediate removes the remembered object within this call
                           // rather than at the end of the frame.
                           if (tempObj.GetComponent<ModelGroupCtl>().componentType == ModelClass.ComponentType.拉手 && oldLaShou != null)
                           {
                               GameObject.DestroyImmediate(oldLaShou.gameObject);
                           }
                           loadNum--;
                           if (loadNum == 0)
                           {
                               if (call != null && modelGroupCtl != null)
                               {
                                   call(modelGroupCtl);
                               }
                           }
                       }, true , isAsync);

                   }
               }
               else
               {
                   if (call != null && modelGroupCtl != null)
                   {
                       call(modelGroupCtl);
                   }
               }
           
       }, true , isAsync);

    }
    #endregion
    #region 读取fcl
    /// <summary>
    /// 全局贴片
    /// </summary>
    /// <param name="roomBox"></param>
    /// <param name="columnArks"></param>
    /// <param name="fclRoot"></param>
    void JsonConvertRoomBox(ModelClass.ColumnArk columnArk, Transform fclRoot, Vector3 scale,bool useTexture = true, Action call = null, bool isAsync = false)
    {


        // Loads the room shell through JsonConvertColumnArk with its children. It then rescales
        // the inner span while keeping the walls at their thickness: for each axis, (zoom −
        // 2·thickness)·scale + 2·thickness. Example: zoomWidth 4000, thickness_Left 200, scale.x
        // 0.5 → (4000−400)·0.5+400 = 2200.
        Debug.Log("加载墙体！");
        JsonConvertColumnArk(columnArk, fclRoot, null, null, (ModelGroupCtl modelGroupCtl) =>
       {
           Debug.Log("墙体加载完成 ！");
           if (modelGroupCtl != null)
           {
               // Each axis uses one side's thickness, doubled: Left for width, Up for height and
               // Front for depth.
               Vector3 sizeInfo = new Vector3(Mathf.RoundToInt((modelGroupCtl.zoomWidth - modelGroupCtl.thickness_Left * 2) * scale.x + modelGroupCtl.thickness_Left * 2), Mathf.RoundToInt((modelGroupCtl.zoomHigh - modelGroupCtl.thickness_Up * 2) * scale.y + modelGroupCtl.thickness_Up * 2), Mathf.RoundToInt((modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front * 2) * scale.z + modelGroupCtl.thickness_Front * 2));
               modelGroupCtl.SetSize(sizeInfo, false);
               Vector3 tPos = modelGroupCtl.GetLocalPositon();

               // A RoomCtrl is added to the shell if missing, then initialised with the shell's
               // componentId and wall config through RoomCtrl's static Instance.
               UITools.AddMissingComponent<PELDALIA.RoomScene.RoomCtrl>(modelGroupCtl.gameObject);
                PELDALIA.RoomScene.RoomCtrl.Instance.Init(modelGroupCtl.componentId);

                PELDALIA.RoomScene.RoomCtrl.Instance.SetWallConfig();

                // The saved local position is scaled per axis after the resize. The room shell is
                // then deactivated.
                modelGroupCtl.SetLocalPosition(new Vector3(tPos.x * scale.x, tPos.y * scale.y, tPos.z * scale.z));
               modelGroupCtl.gameObject.SetActive(false);
               // call fires whether or not the room loaded, so a failed room load still lets the
               // FCL load continue.
               if (call != null)
               {
                   call();
               }


           }
           else
           {
               if (call != null)
               {
                   call();
               }


           }
       }, true,useTexture,null,true , isAsync);
    }

    /// <summary>
    /// 局部贴片
    /// </summary>
    /// <param name="columnArks"></param>
    void JsonConvertColumnArksAndDoorComponents(List<ModelClass.ColumnArk> columnArks, List<ModelClass.DoorComponent> doorComponents, Transform fclRoot, Vector3 scale,bool useTrue = true, Action<List<ModelGroupCtl>> call = null,long? groupID = null,bool isAsync = false)
    {
        // arkCount counts the arks. Doors are loaded only after the last ark has reported, so a
        // door path naming an object inside an ark can be resolved.
        int arkCount = columnArks.Count;

        // With no arks, call(null) is returned at once, and doorComponents are not loaded at all
        // in that case.
        if(columnArks.Count == 0)
        {
            call(null);
            return;
        }
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        foreach (ModelClass.ColumnArk columnArk in columnArks)
        {
            JsonConvertColumnArk(columnArk, fclRoot, null, null, (ModelGroupCtl modelGroupCtl) =>
           {
               if (modelGroupCtl != null)
               {
                   mgcs.Add(modelGroupCtl);

                   modelGroupCtl.SetGroupID(groupID);

                   Vector3 sizeInfo;
                   // The FCL-space scale is mapped into the ark's local axes and made positive, so
                   // a rotated ark is stretched along its own axes. Example, ignoring hierarchy
                   // scaling: an ark turned 90° about Y maps scale (0.5,1,0.8) to about
                   // (0.8,1,0.5).
                   sizeInfo = modelGroupCtl.thisTran.InverseTransformVector(fclRoot.TransformVector(scale));
                   sizeInfo = new Vector3(Mathf.Abs(sizeInfo.x), Mathf.Abs(sizeInfo.y), Mathf.Abs(sizeInfo.z));
                   // An exact unit scale skips the round trip, so rotations and parent scaling
                   // cannot add float error to it.
                   if (scale == Vector3.one)
                   {
                       sizeInfo = scale;
                   }
                   // Example: zoomWidth 600 with sizeInfo.x 0.8 gives a width of 480.
                   Vector3 sizeModel = new Vector3(Mathf.RoundToInt(modelGroupCtl.zoomWidth * sizeInfo.x), Mathf.RoundToInt(modelGroupCtl.zoomHigh * sizeInfo.y), Mathf.RoundToInt(modelGroupCtl.zoomThick * sizeInfo.z));

                   modelGroupCtl.SetSize(sizeModel, false);
                   //修改尺寸后point 也需要修改
                   Vector3 nowPoint = modelGroupCtl.GetLocalPositon();
                   // A position above 100 in magnitude on any axis is divided by 1000 before
                   // scaling. Example: local (1200, 0, 0) becomes (1.2, 0, 0), then scale.x 0.5
                   // gives 0.6.
                   if (Mathf.Abs(nowPoint.x) > 100 || Mathf.Abs(nowPoint.y) > 100 || Mathf.Abs(nowPoint.z) > 100)
                   {
                       nowPoint = nowPoint / 1000;
                   }
                   modelGroupCtl.SetLocalPosition(new Vector3(nowPoint.x * scale.x, nowPoint.y * scale.y, nowPoint.z * scale.z));

                   // For ComponentType.外框 shells with both side neighbours, the corner widths are
                   // rescaled. When unmirrored, left uses sizeInfo.x and right uses scale.z. When
                   // mirrored, left uses sizeInfo.z and right uses sizeInfo.x.
                   if (modelGroupCtl.componentType == ModelClass.ComponentType.外框)
                   {
                       if (modelGroupCtl.leftModelGroupCtl != null && modelGroupCtl.rightModelGroupCtl != null)
                       {
                           if (modelGroupCtl.mirrorXValue > 0)
                           {
                               modelGroupCtl.SetLeftCornerWidth(Mathf.RoundToInt(modelGroupCtl.GetLeftCornerWidth() * sizeInfo.x));
                               modelGroupCtl.SetRightCornerWidth(Mathf.RoundToInt(modelGroupCtl.GetRightCornerWidth() * scale.z));
                           }
                           else
                           {
                               modelGroupCtl.SetLeftCornerWidth(Mathf.RoundToInt(modelGroupCtl.GetLeftCornerWidth() * sizeInfo.z));
                               modelGroupCtl.SetRightCornerWidth(Mathf.RoundToInt(modelGroupCtl.GetRightCornerWidth() * sizeInfo.x));
                           }

                       }
                       // Mirroring is applied again for negative saved values unless the ark is
                       // positioned by root coordinates.
                       if (modelGroupCtl.mirrorXValue < 0 && !columnArk.rootIsOne)
                       {
                           modelGroupCtl.SetXMirror(-1);
                       }
                       if (modelGroupCtl.mirrorYValue < 0 && !columnArk.rootIsOne)
                       {
                           modelGroupCtl.SetYMirror(-1, true, true);
                       }
                   }
               }
               // Failed arks (null) also count down, so doors still load once every ark has
               // reported.
               arkCount--;
               if (arkCount == 0)
               {
                   if (doorComponents != null && doorComponents.Count > 0)
                   {
                       int doorCount = doorComponents.Count;
                       foreach (ModelClass.DoorComponent item in doorComponents)
                       {

                           // Each door's path is resolved relative to fclRoot. A path that is not
                           // found is logged and the door falls back to fclRoot.
                           Transform temp = fclRoot;
                           if (!string.IsNullOrEmpty(item.path))
                           {
                               temp = fclRoot.Find(item.path);
                               if (temp == null)
                               {
                                   Debug.LogError(item.path + "没有找到！");
                                   temp = fclRoot;
                               }
                           }

                           // JsonConvertDoor looks up item.path again, this time relative to the
                           // already resolved temp. If that lookup fails it attaches to temp
                           // itself.
                           JsonConvertDoor(item, temp, scale,useTrue, (ModelGroupCtl doorMGC) =>
                           {
                               if (doorMGC != null)
                               {

                                   // Doors are scaled with the plain FCL scale, not mapped into
                                   // their local axes as the arks are. Example: zoomHigh 2000 with
                                   // scale.y 0.9 gives 1800.
                                   Vector3 temp1 = new Vector3(Mathf.RoundToInt(doorMGC.zoomWidth * scale.x), Mathf.RoundToInt(doorMGC.zoomHigh * scale.y), Mathf.RoundToInt(doorMGC.zoomThick * scale.z));
                                   doorMGC.SetSize(temp1, false);

                                   Vector3 doorPos = doorMGC.GetLocalPositon();
                                   doorMGC.SetLocalPosition(new Vector3(doorPos.x * scale.x, doorPos.y * scale.y, doorPos.z * scale.z));

                                   if (doorMGC.mirrorXValue < 0 && !item.rootIsOne)
                                   {
                                       doorMGC.SetXMirror(-1);
                                   }
                                   if (doorMGC.mirrorYValue < 0 && !item.rootIsOne)
                                   {
                                       doorMGC.SetYMirror(-1, true, false);
                                   }

                               }
                               // doorCount decrements for failed doors too. The list passed to
                               // call holds only ark shells; doors are not added to it.
                               doorCount--;
                               if (doorCount == 0)
                               {
                                   Debug.Log("加载完成！");
                                   call(mgcs);
                               }
                           },isAsync);
                       }

                   }
                   else
                   {
                       call(mgcs);
                   }
               }
           }, true, useTrue, groupID , true ,isAsync);

        }
    }

    /// <summary>
    /// 考虑这种方式，门已经存在的情况
    /// </summary>
    /// <param name="sizeInfo"></param>
    /// <param name="rect"></param>
    /// <param name="caDatas"></param>
    public void CabinetDataConvertFCL(Vector3Int sizeInfo, Vector4 rect, List<CabinetData> caDatas, ModelGroupCtl root , bool useTexture = true, Action call = null)
    {
        // Picks a prefab config per cabinet from its frame, in this order: width under 100 →
        // ArkTraConfig, else height under 100 → ArkFixConfig, else Rect.y at most 30 →
        // NewMixedArkConfig, else ArkConfig. Example: an 80-wide, 2000-high frame uses
        // ArkTraConfig. An empty caDatas starts no loads and does not invoke call.
        int loadNum = caDatas.Count;
        BasicComponent NewMixedArkConfig = ConfigDataManger.Instance.GetLocalComponentDicForID(10);
        BasicComponent ArkConfig = ConfigDataManger.Instance.GetLocalComponentDicForID(8);

        BasicComponent ArkFixConfig = ConfigDataManger.Instance.GetLocalComponentDicForID(96395);
        BasicComponent ArkTraConfig = ConfigDataManger.Instance.GetLocalComponentDicForID(30695);
        BasicComponent NullConfig = null;

        foreach (CabinetData temp in caDatas)
        {
            if (temp.Frame.Width < 100)
            {
                NullConfig = ArkTraConfig;
            }
            else if (temp.Frame.Height < 100)
            {
                NullConfig = ArkFixConfig;
            }
            else if (temp.Frame.Rect.y <= 30)
            {
                NullConfig = NewMixedArkConfig;
            }
            else
            {
                NullConfig = ArkConfig;
            }

            // Each cabinet decrements loadNum once from its completion callback. call fires after
            // the last cabinet and all of its boards are done.
            CabinetDataConvertArk(NullConfig, sizeInfo, temp, root, () =>
           {
               loadNum--;
               if (loadNum == 0)
               {
                   call();
               }

           });

        }

    }

    public void CabinetDataConvertArk(BasicComponent arkConfig, Vector3Int sizeInfo, CabinetData cabinetData, ModelGroupCtl root, Action callBack)
    {
        // Centres the cabinet on its frame relative to the overall width and sets its depth back
        // by half the depth. x = Rect.x + Rect.z/2 − sizeInfo.x/2, y = Rect.y, z = −sizeInfo.z/2,
        // all divided by 1000. Example: Rect (300,50,600,1800) in a 2400×…×600 space gives (−0.6,
        // 0.05, −0.3) and size (600,1800,600).
        FCLComm.AddComponent(arkConfig, root, (mgc) =>
       {
         
           Vector3 temp = new Vector3(cabinetData.Frame.Rect.x + (cabinetData.Frame.Rect.z) / 2 - (sizeInfo.x / 2f), cabinetData.Frame.Rect.y, -(sizeInfo.z / 2f)) / 1000;
           Vector3Int size = new Vector3Int(Mathf.RoundToInt(cabinetData.Frame.Rect.z), Mathf.RoundToInt(cabinetData.Frame.Rect.w), sizeInfo.z);
           Debug.Log("pos" + temp * 1000 + ":size=" + size);
           FCLComm.SetModelGroupCtlInfo(mgc, temp, size.x, size.y, size.z, null, false);
           // loadNum counts boards. callBack fires after the last board is placed, or at once when
           // there are none.
           int loadNum = cabinetData.BoardsList.Count;
           if (loadNum > 0)
           {
               foreach (Board bd in cabinetData.BoardsList)
               {
                   // Angle 0 means a horizontal board: its length runs along X and FCLComm.minSize
                   // is its height. Any other angle gives a vertical board with those two swapped.
                   // Depth comes from the cabinet's room size.
                   if (bd.Angle == 0)
                   {
                       FCLComm.AddComponent(Config.ConfigInfo.GetFootBoardHID, mgc, (_mgc) =>
                       {
                           // The board's x is measured from the cabinet's left edge, so half the
                           // cabinet width is subtracted. Example: Position.x 300 in a 600-wide
                           // cabinet gives x = 0.
                           Vector3 pos = new Vector3(bd.Position.x - mgc.zoomWidth / 2f, bd.Position.y, 0) / 1000;
                           Vector3Int sizeI = new Vector3Int(Mathf.RoundToInt((float)bd.Length), FCLComm.minSize, Mathf.RoundToInt(mgc.GetRoomSize().z));
                           FCLComm.SetModelGroupCtlInfo(_mgc, pos, sizeI.x, sizeI.y, sizeI.z, null, true);
                           loadNum--;
                           if (loadNum == 0)
                           {
                               callBack();
                           }
                       });
                   }
                   else
                   {
                       FCLComm.AddComponent(Config.ConfigInfo.GetFootBoardVID, mgc, (_mgc) =>
                       {
                           Vector3 pos = new Vector3(bd.Position.x - mgc.zoomWidth / 2f, bd.Position.y, 0) / 1000;
                           Vector3Int sizeI = new Vector3Int(FCLComm.minSize, Mathf.RoundToInt((float)bd.Length), Mathf.RoundToInt(mgc.GetRoomSize().z));
                           FCLComm.SetModelGroupCtlInfo(_mgc, pos, sizeI.x, sizeI.y, sizeI.z, null, true);
                           loadNum--;
                           if (loadNum == 0)
                           {
                               callBack();
                           }
                       });
                   }
               }
           }
           else
           {
               callBack();
           }
       });
    }

    /// <summary>
    /// 加载fcl 模板
    /// </summary>
    /// <param name="roomBox"></param>
    /// <param name="columnArks"></param>
    /// <param name="doorComponents"></param>
    /// <param name="otherComponents"></param>
    public void JsonConvertFCL(ModelClass.ColumnArk roomBox, List<ModelClass.ColumnArk> columnArks, List<ModelClass.DoorComponent> doorComponents, List<ModelClass.ComponentModel> otherComponents, Transform fclRoot, Vector3 scale, bool useTexture = true, Action<List<ModelGroupCtl>> call = null, long? groupID = null,bool isAsync = false , List<ModelGroupCtl> fclmgcs = null) 
    {
        // listMgcs collects other components first, then column arks, in that order.
        List<ModelGroupCtl> listMgcs = new List<ModelGroupCtl>();
        if (roomBox != null)
        {
            // The room box is attached to fclRoot's parent, next to fclRoot rather than under it,
            // and the other stages wait for it to finish.
            JsonConvertRoomBox(roomBox, fclRoot.transform.parent, scale, useTexture, ()=> {
                // When fclmgcs is given, no parts are loaded. Those existing parts are moved under
                // fclRoot's ModelGroupCtl and handed back through call instead.
                if (fclmgcs != null)
                {
                    ModelGroupCtl fclMGC = fclRoot.GetComponent<ModelGroupCtl>();
                    foreach (ModelGroupCtl item in fclmgcs)
                    {
                        item.ChangeParent(item.parentModelGroupCtl, fclMGC );
                    }
                    if (call != null)
                    {
                        call(fclmgcs);
                        return;
                    }

                }
                else
                {
                    // Other components load before arks and doors. Each stage starts only from the
                    // previous stage's callback.
                    JsonConvertOtherComponents(otherComponents, fclRoot, scale, useTexture, (mgcs) => {
                    if (mgcs != null && mgcs.Count > 0)
                    {
                        listMgcs.AddRange(mgcs);
                    }
                    JsonConvertColumnArksAndDoorComponents(columnArks, doorComponents, fclRoot, scale,useTexture, (mgcs1) =>
                    {
                        if (mgcs1 != null && mgcs1.Count > 0)
                        {
                            listMgcs.AddRange(mgcs1);
                        }
                        // call is invoked without a null check here.
                        call(listMgcs);
                    },groupID,isAsync);
                }, groupID,isAsync);
                }
                
               
            },  isAsync);
        }
        else
        {
            if (fclmgcs != null)
            {
                ModelGroupCtl fclMGC = fclRoot.GetComponent<ModelGroupCtl>();
                foreach (ModelGroupCtl item in fclmgcs)
                {
                    item.ChangeParent(item.parentModelGroupCtl, fclMGC);
                }
                if (call != null)
                {
                    call(fclmgcs);
                    return;
                }

            }
            else
            {
                JsonConvertOtherComponents(otherComponents, fclRoot, scale, useTexture, (mgcs2) =>
                {
                    if (mgcs2 != null && mgcs2.Count > 0)
                    {
                        listMgcs.AddRange(mgcs2);
                    }
                    JsonConvertColumnArksAndDoorComponents(columnArks, doorComponents, fclRoot, scale,useTexture, (mgcs3) =>
                    {
                        if (mgcs3 != null && mgcs3.Count > 0)
                        {
                            listMgcs.AddRange(mgcs3);
                        }
                        call(listMgcs);
                    }, groupID,isAsync);
                }, groupID,isAsync);
            }
        }
    }

    /// <summary>
    /// OtherComponents
    /// </summary>
    /// <param name="otherComponents"></param>
    /// <param name="fclRoot"></param>
    /// <param name="scale"></param>
    /// <param name="call"></param>
    public void JsonConvertOtherComponents(List<ModelClass.ComponentModel> otherComponents, Transform fclRoot, Vector3 scale, bool useTexture = true, Action<List<ModelGroupCtl>> call = null, long? groupID = 0, bool isAsync = true)
    {
        // A null or empty list reports null at once. Unlike the other loaders, groupID defaults to
        // 0 and isAsync defaults to true here.
        if (otherComponents == null || otherComponents.Count == 0)
        {
            call(null);
            return;
        }
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        // componentsNum counts every entry and decrements on each outcome: missing config, failed
        // load, missing controller or success. call therefore fires exactly once, after the last
        // entry.
        int componentsNum = otherComponents.Count;
        foreach (ModelClass.ComponentModel temp in otherComponents)
        {
            BasicComponent component = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(temp.componentID));
            if (component == null)
            {
                componentsNum--;
                if (componentsNum == 0)
                    call(mgcs);
                continue;
            }

            // Components of type ComponentType.自定义模型 are produced by
            // CustomModelManager.LoadModelFromBC and attached as returned, without being cloned
            // here. All other types are cloned from a DataPool prefab.
            if(component.GetComponentType() == ModelClass.ComponentType.自定义模型)
            {
                CustomModelManager.Instance.LoadModelFromBC(component, (path, load) => {

                    if (load == null)
                    {
                        Debug.LogError("加载失败：" + component.id);
                        componentsNum--;
                        if (componentsNum == 0)
                        {
                            call(mgcs);
                        }
                        return;
                    }
                    Debug.Log("加载完成：" + path);
                    ActivateModelViewer.AddModel(load, fclRoot.transform);
                    ModelGroupCtl modelGroupCtl = load.GetComponent<ModelGroupCtl>();

                    // An object without a ModelGroupCtl stays attached under fclRoot but is not
                    // added to the reported list.
                    if (modelGroupCtl == null)
                    {
                        Debug.Log("未挂脚本：" + component.id);
                        componentsNum--;
                        if (componentsNum == 0)
                        {
                            call(mgcs);
                        }
                        return;
                    }
                    ModelGroupInit(load, temp, useTexture);
                    mgcs.Add(modelGroupCtl);
                    modelGroupCtl.SetGroupID(groupID);
                    Vector3 sizeInfo;
                    // Sizing follows the column-ark rule: the scale is mapped into the part's
                    // local axes and made positive, with an exact unit scale kept as is. Positions
                    // here are always scaled directly, with no division by 1000.
                    sizeInfo = modelGroupCtl.thisTran.InverseTransformVector(fclRoot.TransformVector(scale));
                    sizeInfo = new Vector3(Mathf.Abs(sizeInfo.x), Mathf.Abs(sizeInfo.y), Mathf.Abs(sizeInfo.z));
                    if (scale == Vector3.one)
                    {
                        sizeInfo = scale;
                    }
                    Vector3 sizeModel = new Vector3(Mathf.RoundToInt(modelGroupCtl.zoomWidth * sizeInfo.x), Mathf.RoundToInt(modelGroupCtl.zoomHigh * sizeInfo.y), Mathf.RoundToInt(modelGroupCtl.zoomThick * sizeInfo.z));
                    modelGroupCtl.SetSize(sizeModel, false);
                    //修改尺寸后point 也需要修改
                    Vector3 nowPoint = modelGroupCtl.GetLocalPositon();
                    modelGroupCtl.SetLocalPosition(new Vector3(nowPoint.x * scale.x, nowPoint.y * scale.y, nowPoint.z * scale.z));


                    componentsNum--;
                    if (componentsNum == 0)
                    {
                        call(mgcs);
                    }

                });

            }
            else
            {
                DataPool.Instance.GetData(component.id, _obj1 =>
                {
                    if (_obj1 == null)
                    {
                        Debug.LogError("加载失败：" + component.id);
                        componentsNum--;
                        if (componentsNum == 0)
                        {
                            call(mgcs);
                        }
                        return;
                    }
                    // Handled exactly like the custom-model branch once the clone exists.
                    GameObject temp1 = GameObject.Instantiate(_obj1 as GameObject);

                    ActivateModelViewer.AddModel(temp1, fclRoot.transform);
                    ModelGroupCtl modelGroupCtl = temp1.GetComponent<ModelGroupCtl>();

                    if (modelGroupCtl == null)
                    {
                        Debug.Log("未挂脚本：" + component.id);
                        componentsNum--;
                        if (componentsNum == 0)
                        {
                            call(mgcs);
                        }
                        return;
                    }
                    ModelGroupInit(temp1, temp,useTexture);
                    mgcs.Add(modelGroupCtl);
                    modelGroupCtl.SetGroupID(groupID);
                    Vector3 sizeInfo;
                    sizeInfo = modelGroupCtl.thisTran.InverseTransformVector(fclRoot.TransformVector(scale));
                    sizeInfo = new Vector3(Mathf.Abs(sizeInfo.x), Mathf.Abs(sizeInfo.y), Mathf.Abs(sizeInfo.z));
                    if (scale == Vector3.one)
                    {
                        sizeInfo = scale;
                    }
                    Vector3 sizeModel = new Vector3(Mathf.RoundToInt(modelGroupCtl.zoomWidth * sizeInfo.x), Mathf.RoundToInt(modelGroupCtl.zoomHigh * sizeInfo.y), Mathf.RoundToInt(modelGroupCtl.zoomThick * sizeInfo.z));
                    modelGroupCtl.SetSize(sizeModel, false);
                    //修改尺寸后point 也需要修改
                    Vector3 nowPoint = modelGroupCtl.GetLocalPositon();
                    modelGroupCtl.SetLocalPosition(new Vector3(nowPoint.x * scale.x, nowPoint.y * scale.y, nowPoint.z * scale.z));


                    componentsNum--;
                    if (componentsNum == 0)
                    {
                        call(mgcs);
                    }

                },true,isAsync);

            }
           



        }



    }
    #endregion
    /// <summary>
    /// 加载ModelGroupCtl
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="modelGroupCtl"></param>
    public void ModelGroupInit(GameObject obj, ModelClass.ComponentModel componentModel, bool useTextureID = true, Action<bool> Call = null)
    {
        // Missing input, a missing ModelGroupCtl or an unknown componentID all end with
        // Call(false). Call(true) comes only after nested components have finished loading.
        if (obj == null || componentModel == null)
        {
            Debug.Log("组件在本地没有被找到！");
            if (Call != null)
            {
                Call(false);
            }
            return;
        }

        ModelGroupCtl modelGroupCtl = obj.GetComponent<ModelGroupCtl>();
        if (modelGroupCtl == null)
        {
            Debug.LogError("组件未挂ModelGroupCtl 脚本！" +componentModel.componentID);
            if (Call != null)
            {
                Call(false);
            }
            return;
        }
        // Saved identity and group fields go onto the controller before InitInfo and before any
        // later step that can exit early.
        modelGroupCtl.isLock = componentModel.isLock;
        modelGroupCtl.SetGroupID(componentModel.groupID);
        modelGroupCtl.groupBCID = componentModel.groupBCID;
        modelGroupCtl.isGroupRoot = componentModel.isGroupRoot;
        modelGroupCtl.shareInfo = componentModel.shareInfo;
        modelGroupCtl.deformed = componentModel.deformed;
        modelGroupCtl.blendent = componentModel.blendent;
        BasicComponent baseData = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(componentModel.componentID));
        if (baseData == null)
        {
            Debug.Log("componentModel.componentID="+ componentModel.componentID+"的组件丢失");
            if (Call != null)
            {
                Call(false);
            }
            return;
        }
        modelGroupCtl.InitInfo(baseData);

        // If a sibling other than this object already has the saved name, FCLComm.SetComponentName
        // chooses the name instead. Example: two parts saved as "Board" under one parent; the
        // second one loaded is named by SetComponentName.
        if (modelGroupCtl.transform.parent != null)
        {
            var autoTran = modelGroupCtl.transform.parent.Find(componentModel.name);
            if (autoTran != null && autoTran != modelGroupCtl.transform)
            {
                FCLComm.SetComponentName(modelGroupCtl);
            }
            else
            {
                obj.name = componentModel.name;
            }
        }
        else
        {
            obj.name = componentModel.name;
        }
        // Registration is skipped when modelCtrl is null.
        ActivateModelViewer.modelCtrl?.AddDicModel(modelGroupCtl);

        #region ModelBase

        // Saved child entries are matched by child name through transform.Find, and names that are
        // not found are skipped. A child with a ModelAttrModifier receives material, visibility,
        // spacing, UV and JSON data. Otherwise a child ModelGroupCtl receives visibility and the
        // nine spacing values, and a child with neither is ignored.
        foreach (ModelClass.ModelBaseData temp in componentModel.modelBases)
        {
            Transform component = obj.transform.Find(temp.name);
            if (component == null)
            {
                continue;
            }
            ModelAttrModifier modelAttrModifier = null;
            if ((modelAttrModifier = component.GetComponent<ModelAttrModifier>()) != null)
            {
                modelAttrModifier.MaterName = temp.materialName;
                modelAttrModifier.gameObject.SetActive(temp.isEnable);
                modelAttrModifier.isShow = temp.isEnable;
                modelAttrModifier.colorSameDoor = temp.colorSameDoor;

                modelAttrModifier.space_Left = temp.Space_Left;
                modelAttrModifier.space_Right = temp.Space_Right;
                modelAttrModifier.space_Up = temp.Space_Up;
                modelAttrModifier.space_Down = temp.Space_Down;
                modelAttrModifier.space_Front = temp.Space_Front;
                modelAttrModifier.space_Back = temp.Space_Back;
                modelAttrModifier.Thickness = temp.Thickness;
                modelAttrModifier.Widthness = temp.Widthness;
                modelAttrModifier.degreeValue = temp.DegreeValue;
                modelAttrModifier.UV_ZoomX = temp.UV_ZoomX;
                modelAttrModifier.UV_ZoomY = temp.UV_ZoomY;
                modelAttrModifier.UV_Offset = temp.UV_Offset;


                modelAttrModifier.jsonData = temp.jsonData;
                modelAttrModifier.jsonData_CSpellPlate = temp.jsonData_CSP;


                // With useTextureID false the saved texture ID is dropped and 0 is written
                // instead.
                if (useTextureID)
                {
                    modelAttrModifier.TextrueID = temp.textureID;
                }
                else
                {
                    modelAttrModifier.TextrueID = 0;
                }


            }
            else
            {
                ModelGroupCtl modelGroup = null;
                if ((modelGroup = component.GetComponent<ModelGroupCtl>()) != null)
                {

                    modelGroup.gameObject.SetActive(temp.isEnable);
                    modelGroup.isShow = temp.isEnable;

                    modelGroup.space_Left = temp.Space_Left;

                    modelGroup.space_CenterX = temp.Space_CenterX;

                    modelGroup.space_Right = temp.Space_Right;

                    modelGroup.space_Front = temp.Space_Front;

                    modelGroup.space_CenterZ = temp.Space_CenterZ;

                    modelGroup.space_Back = temp.Space_Back;

                    modelGroup.space_Up = temp.Space_Up;

                    modelGroup.space_CenterY = temp.Space_CenterY;

                    modelGroup.space_Down = temp.Space_Down;
                }
            }


        }
        #endregion

        #region reloApath20200420
        // Init runs after the child data is applied and before lights, spacing and the transform
        // setup.
        modelGroupCtl.Init();
        #region light

        // Only the first matching branch runs: the lights list is preferred, then a single light,
        // then a plain colorLight string.
        if (componentModel.lights != null && componentModel.lights.Count > 0)
        {
            obj.gameObject.GetComponent<LightEffectBase>().Init(componentModel.lights);
        }
        else if (componentModel.light != null)
        {

            //灯光，目前存在多个光源时最灯光的初始化不那么合适，光源坐标系问题
            LightEffectBase temp = obj.gameObject.GetComponent<LightEffectBase>();
        
            if (temp != null)
            {
             
                temp.ChangeColor(CommFun.CommColor.StringToColor(componentModel.light.color));
                temp.ChangeIntensity(componentModel.light.intensity);
                temp.ChangeRange(componentModel.light.range);
            }

        }
        else if (componentModel.colorLight != null)
        {
            LightEffectBase temp = obj.gameObject.GetComponent<LightEffectBase>();
            if (temp != null)
            {
                temp.ChangeColor(CommFun.CommColor.StringToColor(componentModel.colorLight));
            }
        }
        #endregion
        // The controller's own spacing values are written after Init, so Init does not see them.
        modelGroupCtl.space_Left = componentModel.Space_Left;
        modelGroupCtl.space_CenterX = componentModel.Space_CenterX;

        modelGroupCtl.space_Right = componentModel.Space_Right;

        modelGroupCtl.space_Front = componentModel.Space_Front;
        modelGroupCtl.space_CenterZ = componentModel.Space_CenterZ;

        modelGroupCtl.space_Back = componentModel.Space_Back;

        modelGroupCtl.space_Up = componentModel.Space_Up;
        modelGroupCtl.space_CenterY = componentModel.Space_CenterY;

        modelGroupCtl.space_Down = componentModel.Space_Down;
        #region path
        // A saved path moves the part under the descendant of its current parent group that the
        // path names. If either the parent group or the path is missing, the part stays where it
        // is.
        if (componentModel.path != null)
        {
            if (modelGroupCtl.parentModelGroupCtl != null)
            {
                Transform parent = modelGroupCtl.parentModelGroupCtl.transform.Find(componentModel.path);
                if (parent != null)
                {
                    ModelGroupCtl parentmgc = parent.GetComponent<ModelGroupCtl>();
                    modelGroupCtl.ChangeParent(modelGroupCtl.parentModelGroupCtl, parentmgc);
                }
            }
        }
        #endregion 
        // With rootIsOne, or without a parent group, the saved position is used as is. Otherwise
        // each local coordinate is multiplied by the parent group's scale on that axis. Either way
        // the result is divided by 1000. Example: localP_x 500 with parent GetScale.x 2 gives 1.0.
        Vector3 point = Vector3.zero;
        if (componentModel.rootIsOne)
        {
            point = componentModel.GetPos / 1000;
        }
        else if (modelGroupCtl.parentModelGroupCtl != null)
        {
            point = new Vector3(componentModel.localP_x * modelGroupCtl.parentModelGroupCtl.GetScale.x, componentModel.localP_y * modelGroupCtl.parentModelGroupCtl.GetScale.y, componentModel.localP_z * modelGroupCtl.parentModelGroupCtl.GetScale.z) / 1000;
        }
        else
        {
            point = componentModel.GetPos / 1000;
        }
        // The placement goes through the ModelGroupCtl overload with compulsory and isInit both
        // true.
        ModelGroupInit(modelGroupCtl, point, componentModel.GetSize, componentModel.GetRot, componentModel.mirror_x, componentModel.mirror_y, true, true);

        #region transform
        // useMTransform follows whether the saved data has an mTrans. If so, MTransform receives
        // the DeepCopyJson result of it.
        modelGroupCtl.useMTransform = componentModel.mTrans != null;
        if (componentModel.mTrans != null)
        {
            modelGroupCtl.MTransform = CommFun.CommFuns.DeepCopyJson(componentModel.mTrans);
        }

        #endregion
        #region change Durability
        if (componentModel.anim != null)
        {
            OpenAnimationBase openAnimationBase = obj.gameObject.GetComponent<OpenAnimationBase>();
            if (openAnimationBase != null)
            {
                openAnimationBase.InitInfo(componentModel.anim);
            }
        }
        #endregion
        #region 开门方向

        // For ComponentType.平开门 the direction is parsed from its string form. Enum.TryParse
        // accepts numeric strings even when they match no member, so an undefined result falls
        // back to DoorDirection.LeftOrRight.
        if (modelGroupCtl.componentType == ModelClass.ComponentType.平开门 && Enum.TryParse(componentModel.direction.ToString(), out modelGroupCtl.openDoorDirection))
        {
            if (!Enum.IsDefined(typeof(DoorDirection), modelGroupCtl.openDoorDirection))
            {
                modelGroupCtl.openDoorDirection = DoorDirection.LeftOrRight;
            }
        }

        #endregion
        #region 带侧边的范围设置
        // Corner widths are taken from the saved data only when both side neighbours exist.
        if (modelGroupCtl.leftModelGroupCtl != null && modelGroupCtl.rightModelGroupCtl != null)
        {
            modelGroupCtl.SetLeftCornerWidth(componentModel.leftCorner);
            modelGroupCtl.SetRightCornerWidth(componentModel.rightCorner);
        }
        #endregion
        #endregion

        #region componentModel

        // Nested components load under this part's transform. loadNum decrements on every outcome,
        // including null results. After the last one, a ComponentType.套装门 gets its door animation
        // set up, then RenderAnimation runs and Call(true) fires.
        if (componentModel.components != null && componentModel.components.Count > 0)
        {
            int loadNum = componentModel.components.Count;

            foreach (ModelClass.ComponentModel item in componentModel.components)
            {
                JsonConvertComponentModel(item, modelGroupCtl.thisTran, null, true, (ModelGroupCtl mgc) => 
                {
                    loadNum--;
                    if (loadNum == 0)
                    {
                        Debug.Log(" 加载完成 componentModel.components=" + componentModel.components.Count);
                        if (modelGroupCtl.componentType == ModelClass.ComponentType.套装门)
                        {
                            FCLComm.InitWoodDoorAnimation(modelGroupCtl);
                        }
                        RenderAnimation(componentModel, modelGroupCtl);
                        if (Call != null)
                        {
                            Call(true);
                        }
                    }
                }, true);
            }
        }
        else
        {
            RenderAnimation(componentModel, modelGroupCtl);

            if (Call != null)
            {
                Call(true);
            }
        }
        #endregion
    }
    /// <summary>
    /// 渲染动画
    /// </summary>
    public void RenderAnimation(ModelClass.ComponentModel componentModel,ModelGroupCtl modelGroupCtl)
    {
        // Acts only in Render run mode and never for ComponentType.套装门. After a 3-second DOTween
        // delay, a part with saved animation data opens its OpenAnimationBase and sets the
        // animator's "Play" bool to the saved open state.
        if (App.Instance.runModel == ZalreRenRunMode.Render && modelGroupCtl.componentType != ModelClass.ComponentType.套装门)//套装门临时处理
        {
            DOVirtual.DelayedCall(3, () => 
            {
                if (componentModel.anim != null)
                {
                    Debug.Log("渲染，实现动画！");
                    OpenAnimationBase tOpenAnimBase = modelGroupCtl.GetComponent<OpenAnimationBase>();
                    
                    if (tOpenAnimBase != null)
                    {
                        tOpenAnimBase.Open(componentModel.anim.open, true, componentModel.anim.pro);
                    }
                    if (modelGroupCtl.animator != null)
                    {
                        modelGroupCtl.animator.SetBool("Play", componentModel.anim.open);
                    }
                   
                }
            });
            
        }
    }
    #region initMGC
    public void ModelGroupInit(ModelGroupCtl modelGroupCtl, Vector3? localPos = null, Vector3? sizeInfo = null, Vector3? rotate = null, int? mirrorXValue = 1, int? mirrorYValue = 1, bool compulsory = false, bool isInit = false)
    {
        // A null controller is logged and ignored.
        if (modelGroupCtl == null)
        {
            Debug.Log("modelGroupCtl==null");
            return;
        }
        //模型的旋转和比例的初始值实际上不是null了，但是为了以后的结构修改保留了原来的可能性
        modelGroupCtl.Init();
        // Init runs first, then rotation, position and size. SetSize receives compulsory as its
        // second argument.
        if (rotate != null)
        {
            modelGroupCtl.SetLocalRotation(rotate.Value);
        }

        if (localPos != null)
        {
            modelGroupCtl.SetLocalPosition(localPos.Value);
        }
        if (sizeInfo != null)
        {
            modelGroupCtl.SetSize(sizeInfo.Value, compulsory);

        }
        // Mirroring is applied only when the requested value differs from the current one, so
        // calling this again with the same values does not flip the part back.
        if (mirrorXValue != null)
        {
            if (mirrorXValue.Value != modelGroupCtl.mirrorXValue)
            {
                modelGroupCtl.SetXMirror(mirrorXValue.Value, false, isInit);
            }
        }
        if (mirrorYValue != null)
        {
            if (mirrorYValue.Value != modelGroupCtl.mirrorYValue)
            {
                modelGroupCtl.SetYMirror(mirrorYValue.Value, false, isInit);
            }
        }

        // Door and drawer types get an "Axis" child, created if missing, and a motion controller
        // initialised with it and 1000. ComponentType.平开门 gets JiaoLianCtl, 移门 and 移门框 get
        // HuaGuiCtl, and 内抽 and 外抽 get ChouTiCtl. Other types get nothing.
        Transform axis;
        switch (modelGroupCtl.componentType)
        {
            case ModelClass.ComponentType.平开门:
                if ((axis = modelGroupCtl.transform.Find("Axis")) == null)
                {
                    GameObject go = new GameObject("Axis");
                    axis = go.transform;
                    go.transform.SetParent(modelGroupCtl.transform);
                }
                UITools.AddMissingComponent<JiaoLianCtl>(modelGroupCtl.thisTran).Init(axis, 1000);
                break;
            case ModelClass.ComponentType.移门:
            case ModelClass.ComponentType.移门框:
                if ((axis = modelGroupCtl.transform.Find("Axis")) == null)
                {
                    GameObject go = new GameObject("Axis");
                    axis = go.transform;
                    go.transform.SetParent(modelGroupCtl.transform);
                }
                UITools.AddMissingComponent<HuaGuiCtl>(modelGroupCtl.thisTran).Init(axis, 1000);
                break;
            case ModelClass.ComponentType.内抽:
            case ModelClass.ComponentType.外抽:
                if ((axis = modelGroupCtl.transform.Find("Axis")) == null)
                {
                    GameObject go = new GameObject("Axis");
                    axis = go.transform;
                    go.transform.SetParent(modelGroupCtl.transform);
                }
                UITools.AddMissingComponent<ChouTiCtl>(modelGroupCtl.thisTran).Init(axis, 1000);
                break;
        }
    }

    public void ModelGroupInit(GameObject obj, BasicComponent componentModel, ModelGroupCtl modelGroup = null, Vector3? localPos = null, Vector3? sizeInfo = null, Vector3? rotate = null, int? _mirrorXValue = 1, int? _mirrorYValue = 1)
    {
        // Places a part created from a config rather than from saved data. Missing input or a
        // missing ModelGroupCtl returns silently, with no callback to report it.
        if (obj == null || componentModel == null)
        {
            return;
        }

        ModelGroupCtl modelGroupCtl = obj.GetComponent<ModelGroupCtl>();
        bool hasCornor = false;
        if (modelGroupCtl == null)
        {
            return;
        }
        modelGroupCtl.InitInfo(componentModel);
        FCLComm.SetComponentName(modelGroupCtl);
        ActivateModelViewer.modelCtrl.AddDicModel(modelGroupCtl);

        //组件自身默认大小
        Vector3 sizeScale = Vector3.one;
        Vector3 posScale = Vector3.zero;
        Vector3 rotScale = Vector3.one;

        int mirrorXValue = 1;
        int mirrorYValue = 1;

        // The mirror comes from the explicit value, else from modelGroup, else 1. Because both
        // parameters default to 1, a caller must pass null explicitly to inherit modelGroup's
        // mirror.
        if (_mirrorXValue != null)
        {
            mirrorXValue = _mirrorXValue.Value;
        }
        else if (modelGroup != null)
        {
            mirrorXValue = modelGroup.mirrorXValue;
        }
        if (_mirrorYValue != null)
        {
            mirrorYValue = _mirrorYValue.Value;
        }
        else if (modelGroup != null)
        {
            mirrorYValue = modelGroup.mirrorYValue;
        }

        // For ComponentType.套装门, 窗户 and 门扇, hasCornor is true and is passed as the compulsory flag
        // to SetSize.
        if (modelGroupCtl.componentType == ModelClass.ComponentType.套装门 || modelGroupCtl.componentType == ModelClass.ComponentType.窗户 || modelGroupCtl.componentType == ModelClass.ComponentType.门扇)
        {
            hasCornor = true;
        }
        // Size, position and rotation fall back to FCLComm defaults computed from modelGroup and
        // the new part when they are not supplied.
        if (sizeInfo != null)
        {
            sizeScale = sizeInfo.Value;
        }
        else
        {
            sizeScale = FCLComm.GetDefaultSize(modelGroup, modelGroupCtl);
        }
        if (localPos != null)
        {
            posScale = localPos.Value;
        }
        else
        {
            posScale = FCLComm.GetDefaultPoint(modelGroup, modelGroupCtl);
        }
        if (rotate != null)
        {
            rotScale = rotate.Value;
        }
        else
        {
            rotScale = FCLComm.GetDefaultRot(modelGroup, modelGroupCtl);
        }

        ModelGroupInit(modelGroupCtl, posScale, sizeScale, rotScale, mirrorXValue, mirrorYValue, hasCornor);

        // When both this part and its parent group have side neighbours, the corner widths are
        // copied from the parent minus FCLComm.verticalHingedDoorThick. Example: a parent left
        // corner of 500 with a thickness of 20 gives 480.
        if (modelGroupCtl.leftModelGroupCtl != null && modelGroupCtl.rightModelGroupCtl != null)
        {
            if (modelGroupCtl.parentModelGroupCtl != null)
            {
                if (modelGroupCtl.parentModelGroupCtl.leftModelGroupCtl != null && modelGroupCtl.parentModelGroupCtl.rightModelGroupCtl != null)
                {
                    modelGroupCtl.SetLeftCornerWidth(modelGroupCtl.parentModelGroupCtl.GetLeftCornerWidth() - FCLComm.verticalHingedDoorThick);
                    modelGroupCtl.SetRightCornerWidth(modelGroupCtl.parentModelGroupCtl.GetRightCornerWidth() - FCLComm.verticalHingedDoorThick);
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// 变色套装
    /// </summary>
    /// <param name="matchColorPackage"></param>
    public void ColorPackageConvert(BasicComponent temp, List<ModelAttrModifier> list, Action callBack = null)
    {

        // Reads the MatchColorPackage JSON from the file path derived for the package component.
        ModelClass.MatchColorPackage matchColorPackage = JsonHelper.ConvertClass<ModelClass.MatchColorPackage>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath( temp , true))));
        // callBack fires when the last entry has been handled. Entries with no texture
        // config are counted separately and count down at once.
        int loadNum = matchColorPackage.matchColors.Count;
        // Counts entries whose textureID has no config. The hint view opens right after the loop
        // when any exist, possibly before the textures of the other entries have arrived.
        int texture0Num = 0;
        foreach (ModelClass.MatchColor mc in matchColorPackage.matchColors)
        {
            BasicComponent textureBase = ConfigDataManger.Instance.GetLocalComponentDicForID(mc.textureID);
            if (textureBase != null)
            {
                MaterialManager.Instance.GetTexture2D(textureBase.id, (tex) =>
                {
                    if (tex != null && tex.Count > 0)
                    {
                        foreach (ModelAttrModifier temp1 in list)
                        {
                            if (temp1.modelGroupCtl != null)
                            {
                                if (temp1.canChangeTexture)
                                {
                                    // A modifier is retextured only when it belongs to a
                                    // ModelGroupCtl, allows texture changes, and has a match type
                                    // equal to the entry's matchName. That match type comes from
                                    // its owning group's componentType, its material name and
                                    // colorSameDoor. Only the first texture returned is applied.
                                    if (ModelClass.MatchColorPackage.GetMatchType(temp1.modelGroupCtl.GetHaveIDModelGroupCtl().componentType, temp1.MaterName, temp1.colorSameDoor) == mc.matchName)
                                    {
                                        temp1.ChangeTextures(tex[0], textureBase);
                                    }
                                }
                            }
                        }
                    }
                    // Counts down even when no texture came back. With an empty matchColors list,
                    // loadNum starts at 0 and callBack is not invoked.
                    loadNum--;
                    if (loadNum == 0)
                    {
                        if (callBack != null)
                        {
                            callBack();
                        }
                    }
                });

            }
            else
            {
                texture0Num++;
                loadNum--;
                if (loadNum == 0)
                {
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            }

        }
        if (texture0Num > 0)
        {
            UIMgr.Instance.Open("HintFrameView", false , (obj)=> { HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("116"));}  );
        }
    }
    /// <summary>
    /// 变色套装
    /// </summary>
    /// <param name="matchColorPackage"></param>
    public void ColorPackageConvert(BasicComponent temp, ModelGroupCtl root, Action callBack = null)
    {
        // Proceeds only from DataPool.CheckData's callback. When root is the current room
        // controller's controller, the room-specific variant runs; otherwise every
        // ModelAttrModifier under root is collected and matched by type.
        DataPool.Instance.CheckData(temp, true, (isOK) =>
        {
            if(PELDALIA.RoomScene.RoomCtrl.Instance!=null && PELDALIA.RoomScene.RoomCtrl.Instance.mgc == root)
            {
                ColorPackageConvertRoom(temp, root, callBack);
                return;
            }

            List<ModelAttrModifier> temp0 = new List<ModelAttrModifier>();
            temp0.AddRange(root.GetChildsComponent<ModelAttrModifier>(true, true));
            ColorPackageConvert(temp, temp0, callBack);
        });
        
    }

    /// <summary>
    /// 变色套装
    /// </summary>
    /// <param name="matchColorPackage"></param>
    void ColorPackageConvertRoom(BasicComponent temp, ModelGroupCtl root, Action callBack = null)
    {

        // Same package reading and countdown as the list variant, but the targets are chosen by
        // the entry's match type, not by GetMatchType.
        ModelClass.MatchColorPackage matchColorPackage = JsonHelper.ConvertClass<ModelClass.MatchColorPackage>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(temp, true))));
        int loadNum = matchColorPackage.matchColors.Count;
        int texture0Num = 0;
        foreach (ModelClass.MatchColor mc in matchColorPackage.matchColors)
        {
            BasicComponent textureBase = ConfigDataManger.Instance.GetLocalComponentDicForID(mc.textureID);
            if (textureBase != null)
            {
                MaterialManager.Instance.GetTexture2D(textureBase.id, (tex) =>
                {
                    if (tex != null && tex.Count > 0)
                    {
                        List<ModelAttrModifier> list = new List<ModelAttrModifier>();
                        List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>();
                        ModelClass.MatchType matchType = mc.matchName;
                        // ModelClass.MatchType.地面 takes the Down wall side. 墙面 takes the four side
                        // walls plus groups of type 墙体 or 柱子. 顶面 takes the Up side plus groups of
                        // type 横梁 or 吊顶. Any other match type collects nothing.
                        switch (matchType)
                        {
                            case ModelClass.MatchType.地面:
                                list.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Down ).childMAMs);
                                break;
                            case ModelClass.MatchType.墙面:
                                list.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Left).childMAMs);
                                list.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Right).childMAMs);
                                list.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Front).childMAMs);
                                list.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Behind).childMAMs);

                                types = new List<ModelClass.ComponentType>();
                                types.Add(ModelClass.ComponentType.墙体);
                                types.Add(ModelClass.ComponentType.柱子);

                                foreach(ModelGroupCtl tMGC in root.GetMGCsForChildOnType(types,false, false,true))
                                {
                                    // Only groups with a positive componentId contribute their
                                    // modifiers.
                                    if(tMGC.componentId > 0)
                                    {
                                        list.AddRange(tMGC.childMAMs);
                                    }
                                }
                                break;
                            case ModelClass.MatchType.顶面:
                                list.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Up).childMAMs);

                                types = new List<ModelClass.ComponentType>();
                                types.Add(ModelClass.ComponentType.横梁);
                                types.Add(ModelClass.ComponentType.吊顶);

                                foreach (ModelGroupCtl tMGC in root.GetMGCsForChildOnType(types, false, false, true))
                                {
                                    if (tMGC.componentId > 0)
                                    {
                                        list.AddRange(tMGC.childMAMs);
                                    }
                                }
                                break;
                        }
                        // Every collected modifier that belongs to a ModelGroupCtl and allows
                        // texture changes receives the first texture, with no further matching.
                        foreach (ModelAttrModifier temp1 in list)
                        {
                            if (temp1.modelGroupCtl != null)
                            {
                                if (temp1.canChangeTexture)
                                {
                                    temp1.ChangeTextures(tex[0], textureBase);

                                }
                            }
                        }
                       
                    }
                    loadNum--;
                    if (loadNum == 0)
                    {
                        if (callBack != null)
                        {
                            callBack();
                        }
                    }
                });

            }
            else
            {
                texture0Num++;
                loadNum--;
                if (loadNum == 0)
                {
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            }

        }
        // A missing texture config opens the same hint view as in the list variant.
        if (texture0Num > 0)
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) => { HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("116")); });
        }
    }
    #endregion
}
