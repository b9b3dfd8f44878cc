/*
 * Static scene helpers used around model placement. The UI class dims or restores panels through a
 * CanvasGroup, shows hint texts looked up in the language table, and keeps a single loading view
 * open while any caller key is registered. The Model class hands out the shared root held by
 * ModelRootManager and tests components against fixed catalogue ids. CreateModel and the
 * CreateModelDW overloads fetch a model asynchronously, attach it through ModelViewer, initialize
 * it with JsonConvertModel, close the loading view and then report the result to the callback.
 * Further helpers set collider layers, look up materials and textures, and compute the corners of
 * an oriented box.
 */
using CommFun;
using ZalreRen;
using UnityEngine;
using ModelClass;
using System.Collections.Generic;
using BelraDor;

public class SceneInterfaceFunHelper
{
    public static class UI
    {
        /// <summary>
        /// Keys of the callers that currently want the loading view. Because the list is static it
        /// outlives any one view or scene, and the view stays open while at least one key is
        /// present.
        /// </summary>
        static List<string> open_keys = new List<string>();

        /// <summary>
        /// AddMissingComponent reuses an existing CanvasGroup, so repeated calls toggle the same
        /// component. Disabled means half transparent and not hit by raycasts, so the panel stays
        /// visible but ignores clicks.
        /// </summary>
        public static void EnableUI(GameObject obj, bool b)
        {
            if (obj == null) return;
            var canvas_group = obj.AddMissingComponent<CanvasGroup>();
            if (b)
            {
                canvas_group.alpha = 1;
                canvas_group.blocksRaycasts = true;
            }
            else
            {
                canvas_group.alpha = 0.5f;
                canvas_group.blocksRaycasts = false;
            }
        }

        /// <summary>
        /// 文字提示
        /// </summary>
        /// <param name="info_code"></param>
        /// <param name="d_time"></param> 默认值2秒
        public static void AlertText(int info_code, float d_time = 2f)
        {
            // The numeric code is turned into a string and used as a language-table id. The text
            // and d_time are handed to the hint view only once UIMgr passes back the opened
            // object.
            UIMgr.Instance.Open("HintInfoView",false, (obj) =>
           {
               var hintInfoView = obj.GetComponent<HintInfoView>();
               hintInfoView.SetInit(MultilingualManage.Instance.GetLanguageValueForID(info_code.ToString()), d_time);
           });
        }

        /// <summary>
        /// The language entry is used as a format string for the two arguments. For example, if the
        /// entry were "{0}/{1}" with arg0 "3" and arg1 "5", the hint shows "3/5". An entry that
        /// refers to {2} or higher makes string.Format throw.
        /// </summary>
        public static void AlertText(string info_code, string arg0, string arg1, float d_time = 2f)
        {
            UIMgr.Instance.Open("HintInfoView",false, (obj) =>
            {
                string text = string.Format(MultilingualManage.Instance.GetLanguageValueForID(info_code), arg0, arg1);
                var hintInfoView = obj.GetComponent<HintInfoView>();
                hintInfoView.SetInit(text, d_time);
            });
        }

        /// <summary>
        /// 开启等待面板
        /// </summary>
        /// <param name="key"></param>
        /// <param name="info"></param>
        public static void OpenLoadingView(string key, string info)
        {
            // Keys behave as a set: opening twice with one key still needs only one
            // CloseLoadingView for that key.
            if (!open_keys.Contains(key))
            {
                open_keys.Add(key);
            }

            // CheckLoadingView runs even for a key that was already registered, so a new info text
            // still reaches the open view.
            CheckLoadingView(info);
        }

        /// <summary>
        /// 关闭等待面板
        /// </summary>
        /// <param name="key"></param>
        public static void CloseLoadingView(string key)
        {
            // Closing a key that was never opened changes nothing. The view closes only once the
            // last key has been removed.
            if (open_keys.Contains(key))
            {
                open_keys.Remove(key);
            }
            CheckLoadingView();
        }

        public static void CloseLoadingView(bool b_mandatory)
        {
            // Every key is dropped whoever owns it, so the view closes even while other callers
            // are still waiting.
            open_keys.Clear();
            CheckLoadingView();
        }

        /// <summary>
        /// Syncs the view with open_keys: with no keys it closes LoadingView, otherwise it opens
        /// it. Init(info, true) is called only when info has text; a null or empty info opens the
        /// view without calling Init.
        /// </summary>
        private static void CheckLoadingView(string info = null)
        {
            if (open_keys.Count == 0)
            {
                UIMgr.Instance.Close("LoadingView");
            }
            else
            {
                if (info == null || info == "")
                {
                    UIMgr.Instance.Open("LoadingView",false, null);
                }
                else
                {
                    UIMgr.Instance.Open("LoadingView",false, (obj) =>
                    {
                        var loadingview = obj.GetComponent<LoadingView>();
                        loadingview.Init(info, true);
                    });
                }
            }
        }
    }

    public static class Model
    {
        /// <summary>
        /// The root may still be null when JsonConvertModel has no instance yet; callers that use
        /// root_father.transform depend on it being present.
        /// </summary>
        public static ModelGroupCtl GetModelRoot()
        {
            if (ModelRootManager.Instance != null)
            {
                return ModelRootManager.Instance.GetModelRoot();
            }

            return null;
        }

        /// <summary>
        /// Only the cached reference is dropped; the old root object is not destroyed here, and the
        /// next GetModelRoot builds a new one.
        /// </summary>
        public static void ClearModelRoot()
        {
            if (ModelRootManager.Instance == null)
            {
                return;
            }
            ModelRootManager.Instance.ClearModelRoot();
        }

        /// <summary>
        /// 检查是否是轨道射灯
        /// </summary>
        /// <returns></returns>
        public static bool CheckIsSpotLight(ModelGroupCtl f)
        {
            if (f == null || f.component == null)
            {
                return false;
            }

            var cc = ConfigDataManger.Instance.GetCatalogueForID(f.component.cid);
            if (cc == null)
            {
                return false;
            }

            if (cc.id == 571)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike an empty-set check, a null or empty list gives false. Otherwise the first element
        /// that fails stops the loop, for example [match, match, other] returns false at the third
        /// item.
        /// </summary>
        public static bool CheckIsSpotLightAll(List<ModelGroupCtl> list)
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (!CheckIsSpotLight(list[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 检查是否是单点轨射灯
        /// </summary>
        /// <returns></returns>
        public static bool CheckIsSingeDiaoLight(ModelGroupCtl f)
        {
            if (f == null || f.component == null)
            {
                return false;
            }

            var cc = ConfigDataManger.Instance.GetCatalogueForID(f.component.cid);
            if (cc == null)
            {
                return false;
            }

            if (cc.id == 365)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// False for a null or empty list, otherwise true only if every element passes
        /// CheckIsSingeDiaoLight.
        /// </summary>
        public static bool CheckIsSingeDiaoLightAll(List<ModelGroupCtl> list)
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (!CheckIsSingeDiaoLight(list[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 检查是否是单点轨吸顶灯
        /// </summary>
        /// <returns></returns>
        public static bool CheckIsSingeXiDingLight(ModelGroupCtl f)
        {
            if (f == null || f.component == null)
            {
                return false;
            }

            var cc = ConfigDataManger.Instance.GetCatalogueForID(f.component.cid);
            if (cc == null)
            {
                return false;
            }

            if (cc.id == 573)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// False for a null or empty list, otherwise true only if every element passes
        /// CheckIsSingeXiDingLight.
        /// </summary>
        public static bool CheckIsSingeXiDingLightAll(List<ModelGroupCtl> list)
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (!CheckIsSingeXiDingLight(list[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// The result arrives through callback, which may be null. A null config reports null at once,
    /// before any loading starts. Custom models go through CustomModelManager, storage paths
    /// containing ".json" are read as combined files, and any other path loads the single component
    /// by its id from DataPool.
    /// </summary>
    public static void CreateModel(BasicComponent compontentConfig, System.Action<ModelGroupCtl> callback)
    {
        if (compontentConfig == null)
        {
            callback?.Invoke(null);
            return;
        }

        if (compontentConfig.GetClassifyType() == ModelClass.ClassifyType.自定义模型)
        {
            // The object handed back by CustomModelManager is attached as it is, without
            // Instantiate, unlike the DataPool branches below.
            CustomModelManager.Instance.LoadModelFromBC(compontentConfig, (path, obj) =>
            {
                if (obj == null)
                {
                    if (callback != null)
                    {
                        callback(null);
                    }
                    return;
                }

                // The controller is read before initialization, and the model is placed under the
                // shared root before ModelGroupInit fills it from the config.
                var modelctl = obj.GetComponent<ModelGroupCtl>();
                ModelGroupCtl root_father = Model.GetModelRoot();
                ModelViewer.ActivateModelViewer.AddModel(obj, root_father.transform);
                JsonConvertModel.Instance.ModelGroupInit(obj, compontentConfig);
                // LoadingView is closed directly through UIMgr, not through UI.CloseLoadingView,
                // so any keys left in open_keys stay recorded.
                UIMgr.Instance.Close("LoadingView");

                if (callback != null)
                {
                    callback(modelctl);
                }
            });
        }
        else
        {
            // A plain substring test: any storage path containing ".json" anywhere counts as a
            // combined file. The file is read and parsed synchronously, before any asynchronous
            // load starts.
            if (compontentConfig.storage_path.Contains(".json"))
            {
                //模型组合情况
                var moedels_conf = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig)));
                var cmodel = JsonHelper.ConvertClass<ModelClass.ModelEdit>(moedels_conf);
                //检查是否是模型组合
                var single_component = ConfigDataManger.Instance.GetLocalComponentDicForID(cmodel.componentIDs[0]);
                // If the first component is unknown locally null is reported.
                if (single_component != null)
                {
                    // DataPool delivers the object in the callback; a null object is passed on to
                    // the caller as null.
                    DataPool.Instance.GetData(single_component.id, (_obj) =>
                    {
                        if (_obj == null)
                        {
                            callback?.Invoke(null);
                            return;
                        }

                        // The pooled object is copied, so the instance placed in the scene is
                        // separate from what DataPool holds.
                        var model_1 = GameObject.Instantiate(_obj as GameObject);
                        var modelctl = model_1.GetComponent<ModelGroupCtl>();
                        ModelGroupCtl root_father = Model.GetModelRoot();
                        ModelViewer.ActivateModelViewer.AddModel(model_1, root_father.transform);
                        // The true flag is passed together with the ComponentModel overload in
                        // every combined-file branch, while single models use the config overload.
                        JsonConvertModel.Instance.ModelGroupInit(model_1, cmodel.componentModels[0], true);
                        UIMgr.Instance.Close("LoadingView");

                        if (callback != null)
                        {
                            callback(modelctl);
                        }
                    });
                }
                else
                {
                    callback?.Invoke(null);
                }
            }
            else
            {
                // Single model: the prefab is fetched by the config's own id and initialized from
                // the same config.
                DataPool.Instance.GetData(compontentConfig.id, (_obj) =>
                {
                    if (_obj == null)
                    {
                        callback?.Invoke(null);
                        return;
                    }

                    var model_1 = GameObject.Instantiate(_obj as GameObject);
                    var modelctl = model_1.GetComponent<ModelGroupCtl>();
                    ModelGroupCtl root_father = Model.GetModelRoot();
                    ModelViewer.ActivateModelViewer.AddModel(model_1, root_father.transform);
                    JsonConvertModel.Instance.ModelGroupInit(model_1, compontentConfig);
                    UIMgr.Instance.Close("LoadingView");

                    if (callback != null)
                    {
                        callback(modelctl);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Unlike CreateModel it returns the GameObject, has no custom-model branch, and parents the
    /// model under tparent, defaulting to the viewer's modelParent instead of the model root.
    /// compontentConfig must be non-null because its storage_path is read right away.
    /// </summary>
    public static void CreateModelDW(BasicComponent compontentConfig, System.Action<GameObject> callback, Transform tparent = null)
    {
        if (tparent == null)
        {
            tparent = ModelViewer.ActivateModelViewer.modelParent;
        }

        // An unknown first component in a combined file reports null.
        if (compontentConfig.storage_path.Contains(".json"))
        {
            //模型组合情况
            var moedels_conf = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig)));
            var cmodel = JsonHelper.ConvertClass<ModelClass.ModelEdit>(moedels_conf);
            //检查是否是模型组合
            var single_component = ConfigDataManger.Instance.GetLocalComponentDicForID(cmodel.componentIDs[0]);
            if (single_component != null)
            {
                DataPool.Instance.GetData(single_component.id, (_obj) =>
                {
                    if (_obj == null)
                    {
                        callback?.Invoke(null);
                        return;
                    }

                    var model_1 = GameObject.Instantiate(_obj as GameObject);
                    var modelctl = model_1.GetComponent<ModelGroupCtl>();
                    // componentType is parsed from the catalogue identity string as a
                    // ComponentType member name, and any string that does not parse gives None.
                    // Only this combined branch sets it; the single-model branch below leaves the
                    // prefab's value alone.
                    if (!System.Enum.TryParse(ConfigDataManger.Instance.GetCatalogueForID(single_component.cid).identity, out modelctl.componentType))
                    {
                        modelctl.componentType = ModelClass.ComponentType.None;
                    }
                    ModelViewer.ActivateModelViewer.AddModel(model_1, tparent);
                    JsonConvertModel.Instance.ModelGroupInit(model_1, cmodel.componentModels[0], true);
                    UIMgr.Instance.Close("LoadingView");

                    callback?.Invoke(model_1);
                });
            }
            else
            {
                callback?.Invoke(null);
            }
        }
        else
        {
            // The model is fetched by the config's id and initialized from the config, with no
            // componentType change.
            DataPool.Instance.GetData(compontentConfig.id, (_obj) =>
            {
                if (_obj == null)
                {
                    callback?.Invoke(null);
                    return;
                }

                var model_1 = GameObject.Instantiate(_obj as GameObject);
                model_1.GetComponent<ModelGroupCtl>();
                ModelViewer.ActivateModelViewer.AddModel(model_1, tparent);
                JsonConvertModel.Instance.ModelGroupInit(model_1, compontentConfig);
                UIMgr.Instance.Close("LoadingView");

                callback?.Invoke(model_1);
            });
        }
    }

    /// <summary>
    /// Like the overload above, but a single model is initialized from componentModel when the ids
    /// match. The combined branch ignores componentModel, uses componentModels[0] from the file,
    /// and does not set componentType.
    /// </summary>
    public static void CreateModelDW(BasicComponent compontentConfig, ComponentModel componentModel, System.Action<GameObject> callback, Transform tparent = null)
    {
        if (tparent == null)
        {
            tparent = ModelViewer.ActivateModelViewer.modelParent;
        }

        if (compontentConfig.storage_path.Contains(".json"))
        {
            //模型组合情况
            var moedels_conf = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig)));
            var cmodel = JsonHelper.ConvertClass<ModelClass.ModelEdit>(moedels_conf);
            //检查是否是模型组合
            var single_component = ConfigDataManger.Instance.GetLocalComponentDicForID(cmodel.componentIDs[0]);
            if (single_component != null)
            {
                DataPool.Instance.GetData(single_component.id, (_obj) =>
                {
                    if (_obj == null)
                    {
                        callback?.Invoke(null);
                        return;
                    }

                    var model_1 = GameObject.Instantiate(_obj as GameObject);
                    model_1.GetComponent<ModelGroupCtl>();
                    ModelViewer.ActivateModelViewer.AddModel(model_1, tparent);
                    JsonConvertModel.Instance.ModelGroupInit(model_1, cmodel.componentModels[0], true);
                    UIMgr.Instance.Close("LoadingView");

                    callback?.Invoke(model_1);
                });
            }
            else
            {
                callback?.Invoke(null);
            }
        }
        else
        {
            DataPool.Instance.GetData(compontentConfig.id, (_obj) =>
            {
                if (_obj == null)
                {
                    callback?.Invoke(null);
                    return;
                }

                var model_1 = GameObject.Instantiate(_obj as GameObject);
                model_1.GetComponent<ModelGroupCtl>();
                ModelViewer.ActivateModelViewer.AddModel(model_1, tparent);
                var cid = compontentConfig;
                // The id match is a string compare: a config id of 1024 matches componentID "1024"
                // and the saved ComponentModel is used, while "01024" does not match and the model
                // falls back to the config.
                if (cid != null && componentModel != null && cid.id.ToString() == componentModel.componentID)
                {
                    JsonConvertModel.Instance.ModelGroupInit(model_1, componentModel, true);
                }
                else
                {
                    JsonConvertModel.Instance.ModelGroupInit(model_1, compontentConfig);
                }

                UIMgr.Instance.Close("LoadingView");

                callback?.Invoke(model_1);
            });
        }
    }

    /// <summary>
    /// 设置对象的层
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="layer"></param>
    /// <param name="b_change_trigger_coll"> 是否改变碰撞器是Tigger的层 </param>
    public static void SetColliderLayer(GameObject obj, int layer, bool b_change_trigger_coll)
    {
        if (obj == null)
        {
            return;
        }
        Collider[] components = obj.GetComponentsInChildren<Collider>();
        for (int n = 0; n < components.Length; n++)
        {
            if (components[n] == null)
            {
                continue;
            }

            //如果不是trigger 就改层
            if (!components[n].isTrigger || b_change_trigger_coll)
            {
                components[n].gameObject.layer = layer;
            }
        }
    }

    /// <summary>
    /// Forwards to the GameObject overload; a null controller is ignored.
    /// </summary>
    public static void SetColliderLayer(ModelGroupCtl obj, int layer, bool b_change_trigger_coll)
    {
        if (obj == null)
        {
            return;
        }
        SetColliderLayer(obj.gameObject, layer, b_change_trigger_coll);
    }

    /// <summary>
    /// Null entries are skipped, so a partly filled list is still handled.
    /// </summary>
    public static void SetColliderLayer(List<ModelGroupCtl> obj, int layer, bool b_change_trigger_coll)
    {
        if (obj == null)
        {
            return;
        }

        for (int i = 0; i < obj.Count; i++)
        {
            if (obj[i] == null)
            {
                continue;
            }
            SetColliderLayer(obj[i], layer, b_change_trigger_coll);
        }
    }

    /// <summary>
    /// Each inner list goes through the list overload, which skips null models in turn.
    /// </summary>
    public static void SetColliderLayer(List<List<ModelGroupCtl>> obj, int layer, bool b_change_trigger_coll)
    {
        if (obj == null)
        {
            return;
        }
        for (int i = 0; i < obj.Count; i++)
        {
            if (obj[i] == null)
            {
                continue;
            }
            SetColliderLayer(obj[i], layer, b_change_trigger_coll);
        }
    }

    /// <summary>
    /// The pool key joins tid and index, for example tid 42 with index 1 gives "42_1". Each index
    /// therefore gets its own Standard-type material under the same name.
    /// </summary>
    public static Material GetMaterialPool(long tid, string mat_name, int index = 0)
    {
        string material_key = tid.ToString() + "_" + index.ToString();
        return MaterialManager.Instance.GetMaterialPool(mat_name, material_key, MaterialType.Standard);
    }

    /// <summary>
    /// Looks the component config up in the local component table by id.
    /// </summary>
    public static BasicComponent GetBasicComponent(long tid)
    {
        return ConfigDataManger.Instance.GetLocalComponentDicForID(tid);
    }

    /// <summary>
    /// A null config reports null to the callback at once, without calling MaterialManager.
    /// Otherwise the texture list from MaterialManager is passed through unchanged.
    /// </summary>
    public static void GetTexture2D(BasicComponent textureBase, System.Action<List<ZalrerenTexture2D>> callback)
    {
        if (textureBase == null)
        {
            if (callback != null)
            {
                callback(null);
            }

            return;
        }

        MaterialManager.Instance.GetTexture2D(textureBase.id, (tex) =>
        {
            if (callback != null)
            {
                callback(tex);
            }
        }, true, true);
    }

    /// <summary>
    /// Same as the config overload but keyed directly by id, with no null shortcut.
    /// </summary>
    public static void GetTexture2D(long id, System.Action<List<ZalrerenTexture2D>> callback)
    {
        MaterialManager.Instance.GetTexture2D(id, (tex) =>
        {
            if (callback != null)
            {
                callback(tex);
            }
        }, true, true);
    }

    /// <summary>
    /// 获取模型size，且是模糊长宽高，会剔除模型的默认旋转角度
    /// </summary>
    /// <param name="model"></param>
    /// <param name="size_x_mm"></param>
    /// <param name="size_y_mm"></param>
    /// <param name="size_z_mm"></param>
    public static void GetModelSize(GameObject model, ref float size_x_mm, ref float size_y_mm, ref float size_z_mm, ref Vector3 center)
    {
        if (model == null)
        {
            return;
        }

        var fml = model.GetComponent<ModelGroupCtl>();

        size_x_mm = fml.realWidth;
        size_y_mm = fml.realHigh;
        size_z_mm = fml.realThick;

        center = fml.GetCenterOffset();
    }

    /// <summary>
    /// 返回包围盒的8个点，是模型的真实包围盒坐标
    /// </summary>
    /// <param name="center_mm"></param>
    /// <param name="sizemm"></param>
    /// <param name="dirx"></param>
    /// <param name="diry"></param>
    /// <param name="dirz"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="p3"></param>
    /// <param name="p4"></param>
    /// <param name="p1_"></param>
    /// <param name="p2_"></param>
    /// <param name="p3_"></param>
    /// <param name="p4_"></param>
    public static void GetModelBoundsPoints(Vector3 center_mm, Vector3 sizemm, Vector3 dirx, Vector3 diry, Vector3 dirz, ref Vector3 p1, ref Vector3 p2, ref Vector3 p3, ref Vector3 p4, ref Vector3 p1_, ref Vector3 p2_, ref Vector3 p3_, ref Vector3 p4_)
    {
        var hwd = sizemm;
        float x1 = -hwd.x * 0.5f;
        float y1 = -hwd.y * 0.5f;
        float z1 = -hwd.z * 0.5f;

        float x2 = hwd.x * 0.5f;
        float y2 = hwd.y * 0.5f;
        float z2 = hwd.z * 0.5f;

        // p1 to p4 form the face at negative half y in the order (-x,-z), (+x,-z), (+x,+z),
        // (-x,+z), and the primed points repeat that order at positive half y. For example, with
        // the center at the origin, size (2,4,6) and unit world axes, p1 is (-1,-2,-3), p3 is
        // (1,-2,3) and p3_ is (1,2,3).
        p1 = center_mm + dirz * z1 + dirx * x1 + diry * y1;
        p2 = center_mm + dirz * z1 + dirx * x2 + diry * y1;
        p3 = center_mm + dirz * z2 + dirx * x2 + diry * y1;
        p4 = center_mm + dirz * z2 + dirx * x1 + diry * y1;
        p1_ = center_mm + dirz * z1 + dirx * x1 + diry * y2;
        p2_ = center_mm + dirz * z1 + dirx * x2 + diry * y2;
        p3_ = center_mm + dirz * z2 + dirx * x2 + diry * y2;
        p4_ = center_mm + dirz * z2 + dirx * x1 + diry * y2;
    }

    /// <summary>
    /// Shows a short notice in the hint view, for the view's default time.
    /// </summary>
    public static void ToastNormalNotice(string msg)
    {
        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
        {
            obj.GetComponent<HintInfoView>().SetInit(msg);
        });
    }
}
