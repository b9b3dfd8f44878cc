/*
 * Keeps track of the models under the "ModelParent" child and lets callers select, fade, hide and
 * delete them. Every ModelAttrModifier found there is registered in selectMgr, while whole groups
 * (ModelGroupCtl) are kept in dicModel. Init must run first: it connects the area and click
 * selectors to selectMgr and the viewer camera, then registers the models already in the scene.
 * Most actions take a slash-separated path relative to ModelParent, resolve it through Find, and
 * pass the modifier to the same overload used for direct references. Fades raise OnChangeVisible,
 * and deleting a single modifier raises OnDelete.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;

public class ModelController : MonoBehaviour
{
    /// <summary>
    /// Raised by Fade(ModelAttrModifier, ...) with the piece and the opacity that was applied.
    /// </summary>
    public System.Action<ModelAttrModifier, float> OnChangeVisible;
    /// <summary>
    /// Raised after Destroy has been queued for the piece's GameObject, so handlers still get a
    /// usable reference for the rest of the frame.
    /// </summary>
    public System.Action<ModelAttrModifier> OnDelete;

    bool isInit = false;

    /// <summary>
    /// Looked up by name on every access; yields null if the child is missing, and callers such as
    /// Find then throw.
    /// </summary>
    Transform tranModelParent => transform.Find("ModelParent");

    Transform tranEventsPanel => transform.Find("Event/EventsCanvas/EventsPanel");

    /// <summary>
    /// Both selector properties call Find and GetComponent each time they are read, so they are not
    /// cached.
    /// </summary>
    public AreaSelector AreaSelect => tranEventsPanel.GetComponent<AreaSelector>(); 

    public ClickSelector ClickSelect => tranEventsPanel.GetComponent<ClickSelector>(); 



    ModelViewer modelViewer => GetComponent<ModelViewer>();


    #region 初始化
    public void Init()
    {
        // Init runs once; later calls return at once and do not register newly added scene models
        // again.
        if (isInit)
            return;

        InitSelectOperation();
        //查找并添加所有模型
        InitModelInfo(tranModelParent);

        isInit = true;
    }
    #endregion

    #region 模型库管理
    public bool IsZeroModelGroups()
    {
        // Walks backward so removing a destroyed entry (which compares equal to null in Unity)
        // does not skip the next index.
        for (int i = dicModel.Count - 1; i >= 0; i--)
        {
            if (dicModel[i] == null)
                dicModel.Remove(dicModel[i]);
        }
        return dicModel.Count == 0;
    }

    /// <summary>
    /// Returns the dicModel field itself after pruning, so changes the caller makes to the list
    /// change the controller's state.
    /// </summary>
    public List<ModelGroupCtl> GetAllModelGroups()
    {
        for (int i = dicModel.Count - 1; i >= 0; i--)
        {
            if (dicModel[i] == null)
                dicModel.Remove(dicModel[i]);
        }
        return dicModel;
    }

    /// <summary>
    /// Collects distinct groups in order of first appearance, using each selected piece's
    /// GetCanSelectMGC rather than its nearest parent group.
    /// </summary>
    public List<ModelGroupCtl> GetSelectedModelGroups()
    {
        List<ModelGroupCtl> list = new List<ModelGroupCtl>();
        foreach (var mam in selectMgr.SelectList)
        {
            if (mam == null)
                continue;
            
            var parentMGC = mam.GetCanSelectMGC();
            if (parentMGC != null && !list.Contains(parentMGC))
            {
                list.Add(parentMGC);
            }
        }
        return list;
    }

    /// <summary>
    /// Covers every registered piece, selected or not, and takes the nearest ModelGroupCtl found up
    /// its parent chain.
    /// </summary>
    public List<ModelGroupCtl> GetSelectMgrModelGroups()
    {
        List<ModelGroupCtl> list = new List<ModelGroupCtl>();
        foreach (var mam in selectMgr.AllDataList)
        {
            if (mam == null)
                continue;

            var parentMGC = mam.GetComponentInParent<ModelGroupCtl>();
            if (parentMGC != null && !list.Contains(parentMGC))
            {
                list.Add(parentMGC);
            }
        }
        return list;
    }
    #endregion

    #region 操作类
    void InitSelectOperation()
    {
        // Without a ModelViewer there is no camera, so neither selector is set up.
        if (modelViewer == null)
            return;

        var tranEventsPanel = transform.Find("Event/EventsCanvas/EventsPanel");
        var tranViewerUIPanel = transform.Find("ViewerUI/ViewerUICanvas");
        // Area selection also needs the viewer UI canvas; click selection only needs selectMgr and
        // the camera.
        if (AreaSelect != null && tranViewerUIPanel != null)
        {
            AreaSelect?.Init(selectMgr, modelViewer.cameraCtrl.ModelCamera, tranViewerUIPanel);
        }
        ClickSelect?.Init(selectMgr, modelViewer.cameraCtrl.ModelCamera);
    }
#endregion

    #region 模型添加
    /// <summary>
    /// Re-parents the model and resets its local position and rotation (scale is kept), then
    /// registers its pieces without clearing earlier registrations. It is not added to dicModel;
    /// call AddDicModel for that.
    /// </summary>
    public void AddModel(GameObject model,Transform parent, bool canSelector = true,bool isActive = true)
    {
        if (model == null)
        {
            Debug.LogError("model is null!");
            return;
        }
        model.transform.SetParent(parent);
        model.transform.localPosition = Vector3.zero;
        model.transform.localEulerAngles = Vector3.zero;
        InitModelInfo(model.transform, true, false, canSelector);
        model.SetActive(isActive);
    }

    public void AddDicModel(ModelGroupCtl model)
    {
        // Guards against duplicates, so the same group is never listed twice.
        if (!dicModel.Contains(model))
            dicModel.Add(model);
    }

    public void SetStatic(Transform trans)
    {
        StaticBatchingUtility.Combine(trans.gameObject);
    }

    /// <summary>
    /// 初始化场景模型信息
    /// </summary>
    /// <param name="modelTrans"></param>
    public void InitModelInfo(Transform modelTrans, bool isAddToSelectMgr = true, bool clearBeforeSelectMgr = true,bool canSelector = true)
    {
        // Clearing wipes all registered pieces and selection; AddModel passes false so it adds to
        // what is already there.
        if (clearBeforeSelectMgr)
        {
            selectMgr.Clear();
        }
        InitModel(modelTrans.transform, isAddToSelectMgr, canSelector);
    }

    /// <summary>
    /// Visits every Renderer under modelTrans depth-first; the callback always returns false, so
    /// the walk never stops early. canSelector is set even on hidden pieces, but only non-hidden
    /// ones are registered, and modifiers on objects with no Renderer are skipped.
    /// </summary>
    void InitModel(Transform modelTrans, bool isAddToSelectMgr = true, bool canSelector = true)
    {
        bool isEnd = false;
        ForEach<Renderer>(modelTrans, (r) =>
        {
            if (r== null)
                return false;

            var mg = r.gameObject.GetComponent<ModelAttrModifier>();

            if (mg != null)
            {
                mg.canSelector = canSelector;
                if (isAddToSelectMgr && !mg.IsHided)
                    selectMgr.Add(mg);
            }
            return false;
        }, ref isEnd);
    }
    #endregion

    #region 模型删除
    /// <summary>
    /// 删除所有模型
    /// </summary>
    public void DeleteAllModel()
    {
        Debug.Log("删除所有模型!");
        // Registrations are cleared before the objects are destroyed, so selectMgr holds no
        // destroyed pieces afterward.
        ClearSelectMgr();
        DestroyAllModel();
    }

    /// <summary>
    /// Uses DestroyImmediate, so the group is gone when the call returns, unlike the deferred
    /// Destroy used for single pieces.
    /// </summary>
    void DestroyModel(ModelGroupCtl mgc)
    {
        if (dicModel.Contains(mgc))
            dicModel.Remove(mgc);

        if (mgc != null)
            GameObject.DestroyImmediate(mgc.gameObject);
    }

    void DestroyAllModel()
    {
        // Runs backward because DestroyModel removes each entry from dicModel.
        for (int i = dicModel.Count - 1; i >= 0; i--)
        {
            DestroyModel(dicModel[i]);
        }
        dicModel.Clear();
    }
#endregion

    #region 操作
    //切换区域选择时，也切换相机的控制选项
    public void SwitchAreaSelect(bool isOn)
    {
        if (AreaSelect == null)
            return;

        if (isOn)
        {
            // AllowSelectionCount is set to -1 only on opening and is not put back on closing.
            selectMgr.AllowSelectionCount = -1;
            AreaSelect.OpenAreaSelect();
        }
        else
        {
            AreaSelect.CloseAreaSelect();
        }
        // While area select is on, camera move, camera rotate and click selection are switched
        // off; turning it off switches them back on.
        modelViewer.cameraCtrl.MoveSwitch(!isOn);
        modelViewer.cameraCtrl.RotateSwitch(!isOn);
        ClickSelect.isOpen = !isOn;
    }

    /// <summary>
    /// 判断是否有透明模型
    /// </summary>
    /// <returns></returns>
    public bool HaveTransparened()
    {
        foreach (var mam in selectMgr.AllDataList)
        {
            if (mam == null)
                continue;

            if (mam.IsTransparened)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only deactivates the groups; they stay in dicModel and their pieces stay registered in
    /// selectMgr.
    /// </summary>
    public void HideMGC(List<ModelGroupCtl> mgcs)
    {
        if (mgcs == null)
            return;

        foreach (var mgc in mgcs)
        {
            if (mgc != null)
                mgc.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 判断是否有隐藏模型 
    /// </summary>
    /// <returns></returns>
    public bool HaveHide()
    {
        foreach (var mam in selectMgr.AllDataList)
        {
            if (mam == null)
                continue;

            if (mam.IsHided)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stops at the first Renderer whose own GameObject has activeSelf set; this checks the
    /// object's own flag, not its parents', so an active child under an inactive parent still
    /// counts.
    /// </summary>
    public bool HaveActivateModel()
    {
        bool haveActivateModel = false;
        bool beEnd = false;
        ForEach<Renderer>(tranModelParent, (r) =>
        {
            if (r == null)
                return false;

            if (r.gameObject.activeSelf)
            {
                haveActivateModel = true;
                return true;
            }

            return false;
        }, ref beEnd);

        return haveActivateModel;
    }

    /// <summary>
    /// 清除选择
    /// </summary>
    public void ClearSelectMgr()
    {
        selectMgr.Clear();
    }

    public void ClearSelected(bool OnChangeInvoke = true)
    {
        selectMgr.ClearSelected(OnChangeInvoke);
    }

    public void Delete(string path)
    {
        var trans = Find(path);
        // Paths that do not resolve, or that lack a modifier, are ignored without logging.
        if (trans == null)
            return;
        var mam = trans.GetComponent<ModelAttrModifier>();
        if (mam == null)
            return;

        Delete(mam);
    }

    public void DeleteSelected()
    {
        Delete(selectMgr.SelectList);
    }

    public void Delete(List<ModelAttrModifier> _models)
    {
        // Walks from the last index down, so entries removed from the same list by the nested
        // deletes do not shift indices not yet visited.
        for (int i = _models.Count - 1; i >= 0; i--)
        {
            Delete(_models[i]);
        }
    }

    public void Delete(List<ModelGroupCtl> modelGroupCtls)
    {
        for (int i = modelGroupCtls.Count - 1; i >= 0; i--)
        {
            Delete(modelGroupCtls[i]);
        }
    }

    /// <summary>
    /// Child groups are deleted first (recursively), then this group's pieces are unregistered and
    /// destroyed, and finally the group is removed from dicModel and destroyed at once.
    /// </summary>
    public void Delete(ModelGroupCtl modelGroupCtl)
    {
        if (modelGroupCtl == null)
            return;

        var childMgcs = modelGroupCtl.GetChildsComponent<ModelGroupCtl>(false);
        if (childMgcs.Count > 0)
        {
            Delete(childMgcs);
        }
        selectMgr.Remove(modelGroupCtl.GetChildsComponent<ModelAttrModifier>(true));
        Delete(modelGroupCtl.GetChildsComponent<ModelAttrModifier>(true));
        DestroyModel(modelGroupCtl);
    }

    public void Delete(ModelAttrModifier _modelAmttrModifier)
    {
        // Unregisters before destroying, so selectMgr never keeps a piece that is being destroyed.
        selectMgr.Remove(_modelAmttrModifier);
        GameObject.Destroy(_modelAmttrModifier.gameObject);

        if (OnDelete != null)
            OnDelete(_modelAmttrModifier);
    }

        /// <summary>
        /// Paths that do not resolve are skipped silently, resolved paths without a modifier are
        /// logged, and nothing is selected if none remain.
        /// </summary>
        public void Select(List<string> paths, bool isSelect)
    {
        List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
        foreach (var path in paths)
        {
            var trans = Find(path);
            if (trans == null)
                continue;

            var mam = trans.GetComponent<ModelAttrModifier>();
            if (mam == null)
            {
                Debug.LogError(path + " is not have ModelAttrModifier！");
                continue;
            }

            mams.Add(mam);
        }

        if (mams.Count <= 0)
            return;

        Select(mams, isSelect);
    }

    public void Select(List<ModelGroupCtl> mgcs, bool isSelect)
    {
        if (mgcs == null)
            return;

        List<ModelAttrModifier> mams = new List<ModelAttrModifier>();

        foreach (var mgc in mgcs)
        {
            // Gathers every group's childMAMs into one list so selectMgr gets a single call.
            mams.AddRange(mgc.childMAMs);
        }

        Select(mams, isSelect);
    }

    public void Select(ModelGroupCtl mgc, bool isSelect)
    {
        if (mgc == null)
            return;

        List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
        mams.AddRange(mgc.childMAMs);
        Select(mams, isSelect);
    }

    public void Select(List<ModelAttrModifier> mams, bool isSelect)
    {
        if (mams == null)
        {
            return;
        }

        // Unselect passes true, as the single-piece overload does for both select and unselect.
        if (isSelect)
            selectMgr.Select(mams);
        else
            selectMgr.UnSelect(mams, true);
    }

    public void Select(ModelAttrModifier[] mams, bool isSelect)
    {
        if (mams == null)
        {
            return;
        }
        List<ModelAttrModifier> tempMams = new List<ModelAttrModifier>();
        foreach (var mam in mams)
        {
            tempMams.Add(mam);
        }
        Select(tempMams, isSelect);
    }

    public void Select(string path, bool isSelect)
    {
        var trans = Find(path);
        if (trans == null)
            return;

        var mam = trans.GetComponent<ModelAttrModifier>();
        if (mam == null)
        {
            Debug.LogError(path + " is not have ModelAttrModifier！");
            return;
        }

        Select(mam, isSelect);
    }

    /// <summary>
    /// Looks only at direct children of the group's transform, so pieces nested deeper are not
    /// returned; a null group gives an empty list.
    /// </summary>
    public List<ModelAttrModifier> GetMAMForMGC(ModelGroupCtl mgc)
    {
        List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
        
        if (mgc == null)
            return mams;

        for (int i = 0; i < mgc.transform.childCount; i++)
        {
            ModelAttrModifier mam = null;
            if ((mam = mgc.transform.GetChild(i).GetComponent<ModelAttrModifier>()) != null)
            {
                mams.Add(mam);
            }
        }
        return mams;
    }

    public void Select(ModelAttrModifier _mam, bool isSelect)
    {
        if (_mam == null)
        {
            Debug.LogError(_mam + " is null");
            return;
        }

        //修改材质颜色，模拟被选中状态
        if (isSelect)
            selectMgr.Select(_mam, true);
        else
            selectMgr.UnSelect(_mam, true);
    }

    public void InverseSelect()
    {
        selectMgr.InverseSelect();
    }

    /// <summary>
    /// 透明选中模块
    /// </summary>
    /// <param name="opacity"></param>
    public void FadeSelected(float opacity = 0.5f, bool hideKeepTransparent = false)
    {
        // Each piece is faded through Fade(ModelAttrModifier, ...), so OnChangeVisible fires once
        // per selected piece.
        foreach (var mam in selectMgr.SelectList)
        {
            if (mam == null)
                continue;

            Fade(mam, opacity, hideKeepTransparent);
        }
    }

    /// <summary>
    /// 透明所有模块
    /// </summary>
    /// <param name="opacity"></param>
    public void FadeAll(float opacity = 0.5f, bool hideKeepTransparent = false)
    {
        foreach (var mam in selectMgr.AllDataList)
        {
            if (mam == null)
                continue;

            Fade(mam, opacity, hideKeepTransparent);
        }
    }

    public void Fade(string path, float opacity, bool hideKeepTransparent = false)
    {
        var trans = Find(path);
        if (trans == null)
            return;

        var mam = trans.GetComponent<ModelAttrModifier>();
        if (mam == null)
        {
            Debug.LogError(path + "is not have ModelAttrModifier");
            return;
        }
        Fade(mam, opacity, hideKeepTransparent);
    }

    public void Fade(ModelAttrModifier mam, float opacity = 0.5f, bool hideKeepTransparent = false)
    {
        if (mam == null)
            return;

        // The piece is faded first and listeners are notified afterward with the same opacity.
        mam.Fade(opacity, hideKeepTransparent);
        CallOnChangeVisible(mam, opacity);
    }

    void CallOnChangeVisible(ModelAttrModifier mam, float opacity)
    {
        if (OnChangeVisible != null)
            OnChangeVisible(mam, opacity);
    }
    #endregion

    #region 工具方法
    // 查找
    // 根据路径查找相应节点
    // 父节点/子节点/子子节点
    // 需要从scenetree中取得需要查找的节点路径,复制父子关系
    public ModelAttrModifier FindModelAttrModifier(string path)
    {
        // Returns null when the path does not resolve or the node has no modifier.
        var trans = Find(path);
        if (trans == null)
            return null;
        return trans.GetComponent<ModelAttrModifier>();
    }

    public Transform Find(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            Debug.LogError("path is empty.");
            return null;
        }
        // Transform.Find treats slashes as path separators, so "Cab/Door" finds Door under Cab
        // directly under ModelParent.
        return tranModelParent.transform.Find(path);
    }

    /// <summary>
    /// Builds the Find-compatible path by walking up from trans. Example: ModelParent/Cab/Door
    /// gives "/Door", then "/Cab/Door", then "Cab/Door" after the leading slash is dropped.
    /// ModelParent itself gives "", and a transform outside ModelParent gets every ancestor up to
    /// the root.
    /// </summary>
    public string GetPath(Transform trans)
    {
        if (trans == null)
            return "";

        StringBuilder sb = new StringBuilder(128); // 创建适当大小的 StringBuilder
        for (Transform p = trans; p != null && p != tranModelParent.transform; p = p.parent)
        {
            sb.Insert(0, p.name);
            sb.Insert(0, "/");
        }
        if (sb.Length > 0)
            sb.Remove(0, 1);
        return sb.ToString();
    }

    /// <summary>
    /// Pre-order depth-first walk that includes parent itself; the callback runs only on nodes that
    /// have a T, and once it returns true the shared isEnd flag stops every remaining visit,
    /// including siblings higher up the tree.
    /// </summary>
    public static void ForEach<T>(Transform parent, Func<T, bool> callback, ref bool isEnd)
    {
        if (parent == null || callback == null || isEnd)
            return;

        var t = parent.GetComponent<T>();
        if (t != null)
        {
            isEnd = callback(t);
        }

        for (int i = 0; i < parent.childCount && !isEnd; i++)
        {
            ForEach(parent.GetChild(i), callback, ref isEnd);
        }
    }


    #endregion

    #region 成员
    #region 选择管理器
    /// <summary>
    /// Holds every registered piece and the current selection; selection, fade, visibility checks
    /// and deletion all go through it.
    /// </summary>
    public SelectControl.SelectManager<ModelAttrModifier> selectMgr = new SelectControl.SelectManager<ModelAttrModifier>();
    #endregion

    /// <summary>
    /// ModelGroupCtl 模型组件
    /// </summary>
    public List<ModelGroupCtl> dicModel = new List<ModelGroupCtl>();
    #endregion

}
