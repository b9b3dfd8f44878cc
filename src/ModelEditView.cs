/*
 * Runs a view for editing one model's textures and materials and saving the result as a scheme.
 * Init takes either a scheme (a storage path containing ".json", read into a ModelEdit whose first
 * componentModel names the base model) or a plain model. LoadMode then fetches the asset from
 * DataPool, instantiates it under the viewer's model parent, applies the stored or default
 * settings and calls InitComplete. Catalogue entries apply to the current selection when clicked,
 * or to whatever a camera ray hits when dragged. Save and SaveAs end in ConfirmSave, which
 * rebuilds currScheme, writes a thumbnail and optionally uploads it; Close confirms first and then
 * invokes the callback given to Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZalreRen;
using BelraDor;
using System.Linq;
using CommFun;
using ModelClass;
using Random = UnityEngine.Random;
using DG.Tweening;
using System;

public class ModelEditView : UIBase
{
    public CanvasGroup canvasGroup;

    public Button closeButton;
    public Button saveButton;
    public Button saveAsButton;
    public Button btnUnset;
    public ModelSelectView selectView;
    public ComponentListView componentListView;
    public Toggle togTexture;
    public Toggle togMaterial;

    /// <summary>
    /// Root controller of the instantiated model; it stays null until LoadMode's asset callback
    /// runs, and ConfirmSave returns early while it is null.
    /// </summary>
    ModelGroupCtl targetMGC;

    BasicComponent currModel;
    BasicComponent currScheme;

    public BlendentView blendentView;
    /// <summary>
    /// While true, TextureFun ignores toggle events, so the toggle can be set without loading the
    /// catalogue.
    /// </summary>
    public bool isSet = false;

    /// <summary>
    /// Callback from Init, invoked last in CloseAffirm.
    /// </summary>
    Action Call;

    public override void OnOpen()
    {
        canvasGroup.alpha = 1;
        App.Instance.EnterModelShow();
        closeButton.onClick.AddListener(Close);
        closeButton.gameObject.SetActive(true);
        btnUnset.onClick.AddListener(UnSet);
        saveButton.onClick.AddListener(Save);
        saveAsButton.onClick.AddListener(SaveAs);
        togTexture.onValueChanged.AddListener(TextureFun);
        togMaterial.onValueChanged.AddListener(MaterialFun);
        // Setting isOn may raise onValueChanged; the isSet guard makes TextureFun skip that event,
        // and the explicit Invoke below then loads the texture catalogue once with the guard
        // cleared.
        isSet = true;
        togTexture.isOn = true;
        isSet = false;
        togTexture.onValueChanged.Invoke(true);
        // Initialised with no model here; InitComplete initialises it again with targetMGC once
        // the model exists.
        blendentView.Init(null, false);
    }

    void UnSet()
    {
        ModelViewer.ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Smooth, LookDirection.TargetReverseDirection, ModelViewer.ActivateModelViewer.modelParent.gameObject);
    }

    private void TextureFun(bool arg0)
    {
        if (isSet)
        {
            return;
        }
        if (arg0)
        {
            // Clicking an entry routes to AddComponent, and ending a drag routes to
            // DragAddComponent.
            componentListView.Init(ConfigDataManger.Instance.textureCatalogue, AddComponent, _ActEndDrag_Call: DragAddComponent);
        }
    }
    private void MaterialFun(bool arg0)
    {
        if (arg0)
        {
            componentListView.Init(ConfigDataManger.Instance.dicMaterialInfo, AddComponent, _ActEndDrag_Call: DragAddComponent);
        }
    }

    /// <summary>
    /// Runs only after LoadMode has instantiated the model and set targetMGC.
    /// </summary>
    private void InitComplete()
    {
        blendentView.Init(targetMGC, true);
        UnSet();
        selectView.Open();
        selectView.InitModel();
        // Index 1 is set at the start of Init and index 0 only here, so a load that ends in Close
        // keeps index 1.
        RootManager.Instance.SetEventsCameras(0);

    }
    public void Init(BasicComponent bc, Action _Call)
    {

        Call = _Call;

        // The remaining steps complete asynchronously in LoadMode's callback.
        RootManager.Instance.SetEventsCameras(1);
        if (bc.storage_path.Contains(".json"))
        {
            currScheme = bc;
            ModelEdit me = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(bc))).ConvertClass<ModelEdit>();
            // A missing or empty file leaves nothing loaded and the view open; only the first
            // componentModel is used.
            if (me != null && me.componentModels.Count > 0)
            {
                // long.Parse throws if componentID is not numeric.
                BasicComponent currModel = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(me.componentModels[0].componentID));
                LoadMode(currModel, me.componentModels[0]);
            }
        }
        else
        {
            LoadMode(bc);
        }
    }

    void LoadMode(BasicComponent modelBC, ComponentModel componentModel = null)
    {
        // Set before the asynchronous load so SaveAs can pass the base model to ConfirmSave.
        currModel = modelBC;
        DataPool.Instance.GetData(modelBC.id, (_obj) =>
        {
            if (_obj != null)
            {
                GameObject go = Instantiate(_obj as GameObject);
                targetMGC = go.GetComponent<ModelGroupCtl>();
                ModelViewer.ActivateModelViewer.AddModel(go, ModelViewer.ActivateModelViewer.modelParent);
                if (componentModel != null)
                {
                    // With stored settings the saved scheme is replayed onto the instance;
                    // otherwise the model's default configuration is applied.
                    JsonConvertModel.Instance.ModelGroupInit(go, componentModel, true);
                }
                else
                {
                    JsonConvertModel.Instance.ModelGroupInit(go, modelBC, null);
                }

                InitComplete();
            }
            else
            {
                // A missing asset goes through Close, which still asks the user to confirm.
                Close();
            }
        });
    }

    /// <summary>
    /// arg3 is the screen position where the drag ended, used for the raycast.
    /// </summary>
    private void DragAddComponent(BasicComponent compontentConfig, ClassifyType classifyType,Vector2 arg3, Vector3? size = null)
    {
        ModelViewer.ActivateModelViewer.GetCameraRaycast(arg3, (hit) =>
        {
            if (hit.transform != null)
            {
                ModelAttrModifier mam = hit.transform.GetComponent<ModelAttrModifier>();
                if (mam != null && mam.modelGroupCtl != null)
                {
                    ModelGroupCtl modelGroupCtl;
                    // ComponentType.墙体 hits keep their own controller; any other hit walks to the
                    // controller GetHaveIDModelGroupCtl returns, and a null result aborts the
                    // drop.
                    if (mam.modelGroupCtl.componentType == ComponentType.墙体)
                    {
                        modelGroupCtl = mam.modelGroupCtl;
                    }
                    else
                    {
                        modelGroupCtl = mam.modelGroupCtl?.GetHaveIDModelGroupCtl(null);
                    }

                    if (modelGroupCtl == null)
                    {
                        return;
                    }
                    List<ModelGroupCtl> mgClip = new List<ModelGroupCtl>();
                    mgClip.Add(modelGroupCtl);
                    switch (classifyType)
                    {
                        case ClassifyType.纹理:
                            // Texture lookup is asynchronous; only the first returned texture is
                            // applied, to the group containing the hit modifier.
                            MaterialManager.Instance.GetTexture2D(compontentConfig.id, tex =>
                            {
                                if (tex != null && tex.Count > 0)
                                {
                                    FCLComm.ChangTexture(tex[0], compontentConfig, modelGroupCtl.GetMAMGroup(mam));
                                }
                            });
                            break;
                        case ClassifyType.材质:
                            FCLComm.ChangMaterials(compontentConfig, modelGroupCtl.GetMAMGroup(mam));
                            break;
                    }
                }
                
            }
        });

    }
    /// <summary>
    /// Applies the entry to every object in the viewer's current selection list, not to a hit
    /// target.
    /// </summary>
    private void AddComponent(BasicComponent compontentConfig, ClassifyType arg2, Vector3? size = null)
    {
        switch (arg2)
        {
            case ClassifyType.纹理:
                MaterialManager.Instance.GetTexture2D(compontentConfig.id, tex =>
                {
                    if (tex != null && tex.Count > 0)
                    {
                        FCLComm.ChangTexture(tex[0], compontentConfig, ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList);
                    }
                });
                break;
            case ClassifyType.材质:
                FCLComm.ChangMaterials(compontentConfig, ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList);
                break;
        }
    }

    /// <summary>
    /// Saves under new details: the form is prefilled from currScheme, and ConfirmSave receives the
    /// base model plus the entered info.
    /// </summary>
    private void SaveAs()
    {


        // Shows the message with ID 138 for three seconds and stops when the model may not be
        // changed.
        if (!FCLComm.CanChangeTexture(targetMGC))
        {

            UIMgr.Instance.Open("HintInfoView", obj =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("138"), 3f);
            });
            return;
        }


        UIMgr.Instance.Open("SaveModelEditView", obj =>
       {
           obj.GetComponent<SaveModelEditView>().InitView(currScheme,(info)=> {
               ConfirmSave(currModel, info);
           });

       });
    }

    void Save()
    {
        if (!FCLComm.CanChangeTexture(targetMGC))
        {

            UIMgr.Instance.Open("HintInfoView", obj =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("138"), 3f);
            });
            return;
        }

        // A null scheme or mode 0 goes to SaveAs; mode -1 overwrites at once; mode 1 overwrites
        // only for the owner after confirming message 79; any other case goes to SaveAs.
        if (currScheme != null && currScheme.mode != 0)
        {
            if (currScheme.mode == -1)
            {
                ConfirmSave(currScheme);
            }
            else if (currScheme.mode == 1 && currScheme.owner)
            {
                UIMgr.Instance.Open("AffirmFrameView", obj =>
                {
                            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("79"), (result) => {
                                if (result)
                                {
                                    ConfirmSave(currScheme);
                                }
                            });
                });
            }
            else
            {
                SaveAs();
            }
        }
        else
        {
            SaveAs();
        }


    }

    public void ConfirmSave(BasicComponent _fclConfig, ModelEditInfo info=null)
    {
        if (targetMGC == null)
        {
            return;
        }
        // Clearing the selection and snapping the camera immediately comes before the thumbnail
        // capture below, which then shows the reset view.
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected(true);
        ModelViewer.ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Immediately, LookDirection.TargetReverseDirection, ModelViewer.ActivateModelViewer.modelParent.gameObject);
        // The converted scheme replaces currScheme and becomes the manager's current component
        // before any file is written.
        currScheme = ModelConvertJson.ModelEditConvert(targetMGC, _fclConfig, info);
        ConfigDataManger.Instance.curBC = currScheme;
        // UI is hidden for the capture and shown again inside the capture callback, after the PNG
        // has been saved.
        UIMgr.Instance.SetCanvasGroup(0);
        CaptureScreenCtl.Instance.CameraScreenShotThumbnail(ModelViewer.ActivateModelViewer.ModelCamera, (texture) =>
         {
             var bytes = texture.EncodeToPNG();
             CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(currScheme, true)), bytes);
             UIMgr.Instance.SetCanvasGroup(1);
             UIMgr.Instance.Open("AffirmFrameView", obj =>
             {
                 obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("81"), (result) => {
                     if (result)
                     {
                         // Upload happens only if the user accepts message 81; on success the
                         // returned info replaces currScheme, and on failure the local scheme is
                         // kept.
                         ExUploadManager.instance.UpdataComponent(currScheme, (isOK, updateInfo) =>
                         {
                             if (isOK)
                             {
                                 currScheme = updateInfo;
                             }
                             Debug.Log("fclConfig=" + currScheme.id);
                         });
                     }
                 });
             });
         }, 512);

    }
    void Close()
    {

        UIMgr.Instance.Open("AffirmFrameView", obj =>
       {
                AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("126"), (result) =>
                {
                    if (result)
                    {
                        CloseAffirm();
                    }
                });
       });
    }
    /// <summary>
    /// Order matters: the view closes, hidden UI returns and model-show mode exits before the
    /// caller's callback runs.
    /// </summary>
    void CloseAffirm()
    {
        UIMgr.Instance.Close("ModelEditView");
        UIMgr.Instance.ShowAllHide();
        App.Instance.ExitModelShow();
        Call?.Invoke();
    }


}
