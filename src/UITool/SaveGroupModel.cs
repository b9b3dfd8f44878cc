/*
 * Saves a group of model controllers as a component, either overwriting the existing record or
 * saving as a new one. SaveScheme makes that choice from the config's mode and owner flag, and
 * SaveAsScheme collects new project info through a dialog. _SaveScheme converts the models to a
 * GroupModel, writes its JSON and a PNG thumbnail, then offers an upload. GetCom builds the
 * component record, keeping the existing identity when a config is given and creating a new
 * negative id otherwise. ChangeIDCallBack is installed on ConfigDataManger only for the duration
 * of an upload.
 */
using CGroupModel;
using BelraDor;
using System.Collections.Generic;
using UnityEngine;

namespace UITool
{
    public class SaveGroupModel
    {
        /// <summary>
        /// A null config or mode 0 goes to save-as, and mode -1 overwrites directly. Mode 1
        /// overwrites after a confirmation if owner is set and otherwise saves as new. Any other
        /// mode saves as new.
        /// </summary>
        public static void SaveScheme(Camera camera, BasicComponent fclConfig, List<ModelGroupCtl> list, System.Action CaptureScreenBefore, System.Action CaptureScreenAfter, System.Action<BasicComponent> callback, System.Action<long, long> ChangeIDCallBack, int width, int height, int depth)
        {
            if (fclConfig == null || fclConfig.mode == 0)
            {
                //弹窗显示信息
                SaveAsScheme(camera, fclConfig, list, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
            }
            else
            {
                // Mode -1 is what GetCom gives records created by a save-as, so these are
                // overwritten in place without a prompt.
                if (fclConfig.mode == -1)
                {
                    //保存
                    _SaveScheme(camera, fclConfig, null, list, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
                }
                else
                {
                    if (fclConfig.mode == 1)
                    {
                        if (fclConfig.owner)
                        {
                            //自己户型下物件 弹窗显示信息
                            UIMgr.Instance.Open("AffirmFrameView", false, obj =>
                            {
                                obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("79"), (isOK) =>
                                {
                                    // Declining the confirmation ends the flow: nothing is saved
                                    // and callback is not invoked.
                                    if (isOK)
                                    {
                                        _SaveScheme(camera, fclConfig, null, list, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
                                    }
                                });
                            });
                        }
                        else
                        {
                            //分享户型下物件 弹窗显示信息
                            SaveAsScheme(camera, fclConfig, list, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
                        }
                    }
                    else
                    {
                        SaveAsScheme(camera, fclConfig, list, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
                    }
                }
            }
        }

        public static void SaveAsScheme(Camera camera, BasicComponent fclConfig, List<ModelGroupCtl> list, System.Action CaptureScreenBefore, System.Action CaptureScreenAfter, System.Action<BasicComponent> callback, System.Action<long, long> ChangeIDCallBack, int width, int height, int depth)
        {
            UIMgr.Instance.Open("SaveGroupModelView", false, obj =>
            {
                Debug.Log("Open ok--SaveGroupModelView");
                var cata = ConfigDataManger.Instance.curGroupModelCatalogue;
                // Save-as passes null for _fclConfig, so the result is always a new record whose
                // name comes from info.projectName and whose customer fields come from
                // info.customer.
                obj.GetComponent<SaveGroupModelView>().InitView(fclConfig, cata, (info) =>
                {
                    _SaveScheme(camera, null, info, list, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
                });
            });
        }

        private static void _SaveScheme(Camera camera, BasicComponent _fclConfig, ProjectInfo clientInfo, List<ModelGroupCtl> list, System.Action CaptureScreenBefore, System.Action CaptureScreenAfter, System.Action<BasicComponent> callback, System.Action<long, long> ChangeIDCallBack, int width, int height, int depth)
        {
            GroupModel mgm = new GroupModel();
            // Null controllers, and controllers whose conversion returns null, are skipped, so the
            // group may hold fewer models than list.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    var model = ModelConvertJson.ConvertComponent( list[i]);
                    if (model != null)
                    {
                        mgm.componentModels.Add(model);
                    }
                }
            }
            var modelOut = ZalreRen.JsonHelper.ConvertJson(mgm);
            // In the overwrite path _fclConfig is the existing record, so its id, and with it the
            // JSON file name, stay the same and that file is rewritten.
            var CAC = GetCom(_fclConfig, clientInfo, mgm, width, height, depth);
            if (CAC == null)
            {
                return;
            }
            ConfigDataManger.Instance.curBC = CAC;
            ConfigDataManger.Instance.AddLocalComponent(CAC, true);
            // The file name matches the storage_path set in GetCom.
            CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath("Component/" + CAC.id + "_Path.json"), modelOut);
            // CaptureScreenAfter runs only after the screenshot callback has saved the PNG, so the
            // two hooks bracket the capture.
            CaptureScreenBefore?.Invoke();
            ShotScreen.CameraScreenShotThumbnail(camera, (texture) =>
            {
                byte[] bytes = texture.EncodeToPNG();
                CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(CAC)), bytes);
                CaptureScreenAfter?.Invoke();

                UIMgr.Instance.Open("AffirmFrameView", false, obj =>
                {
                    obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("81"), (isOK) =>
                    {
                        // Accepting uploads the record; declining returns the local record to
                        // callback and shows the same hint.
                        if (isOK)
                        {
                            //上传本地UI分组数据
                            ConfigDataManger.Instance.ChangeIDCallBack = ChangeIDCallBack;
                            ExUploadManager.instance.UpdataComponent(CAC, (isOK1,updateInfo) => {
                                if (isOK1)
                                {
                                    // On success the server's record replaces CAC, so callback
                                    // receives it and later uses within this closure see the new
                                    // id.
                                    CAC = updateInfo;
                                }
                                callback?.Invoke(CAC);
                                Debug.Log("fclConfig=" + CAC.id);
                                UIMgr.Instance.Open("HintInfoView", false, obj1 =>
                                {
                                    obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3);
                                });
                                // The hook is reset after the upload answers so it does not
                                // outlive this save.
                                ConfigDataManger.Instance.ChangeIDCallBack = null;
                            });
                        }
                        else
                        {
                            callback?.Invoke(CAC);
                            UIMgr.Instance.Open("HintInfoView", false, obj1 =>
                            {
                                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3);
                            });
                        }
                    });
                });
            });
        }

        /// <summary>
        /// With _fclConfig, the identity fields (id, add_time, cid, name, packet_id, mode) carry
        /// over and only update_time is new. Without it, the id is the negated current timestamp
        /// and cid is the current group-model catalogue's id.
        /// </summary>
        private static BasicComponent GetCom(BasicComponent _fclConfig, ProjectInfo clientInfo, GroupModel data,int width, int height, int depth)
        {
            long add_time;//添加时间
            long id = 0;
            long update_time = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
            long cid = 0;
            string name = "";//名字
            if (_fclConfig != null)
            {
                add_time = _fclConfig.add_time;
                id = _fclConfig.id;
                cid = _fclConfig.cid;
                name = _fclConfig.name;
            }
            else
            {
                add_time = update_time;
                // For example, a timestamp of 123456 gives id -123456 and the paths
                // Component/-123456_Thumbnail.png and Component/-123456_Path.json.
                id = -update_time;
                cid = ConfigDataManger.Instance.curGroupModelCatalogue.id;
                if (clientInfo != null)
                {
                    name = clientInfo.projectName;
                }
            }
            BasicComponent info = new BasicComponent();
            info.dependency = new List<long>();
            // A null GroupModel leaves the dependency list empty. Otherwise both calls get the
            // same list by ref, with component IDs requested before texture IDs.
            if (data != null)
            {
                data.GetComponentIDs(ref info.dependency);
                data.GetTextureIDs(ref info.dependency);
            }
            info.owner = true;
            info.id = id;
            info.name = name;//名字
            info.update_time = update_time;//最近保存时间
            info.add_time = add_time;
            info.thumbnail = "Component/" + id + "_Thumbnail.png";
            info.storage_path = "Component/" + id + "_Path.json";
            info.cid = cid;//所在方案分类
            if (_fclConfig != null)
            {
                info.mode = _fclConfig.mode;
                // An overwritten mode-1 record is also flagged isNeedUp, and new records are
                // always mode -1.
                if (info.mode == 1)
                {
                    info.isNeedUp = true;
                }
                info.packet_id = _fclConfig.packet_id;//所在方案ID
            }
            else
            {
                info.mode = -1;//本地保存的物件
            }
            if (clientInfo != null)
            {
                info.phone = clientInfo.customer.phone;
                info.address = clientInfo.customer.address;
                info.install_date = clientInfo.deliveryTime;
                info.customer_id = clientInfo.customer.id;//客户ID
                info.customer_name = clientInfo.customer.name;
                info.remark = clientInfo.remark;
            }
            // Customer fields and the remark from an existing config override the ones from
            // clientInfo.
            if (_fclConfig != null)
            {
                info.remark = _fclConfig.remark;
                info.customer_name = _fclConfig.customer_name;
                info.customer_id = _fclConfig.customer_id;
                info.phone = _fclConfig.phone;
                info.address = _fclConfig.address;
                info.install_date = _fclConfig.install_date;
            }
            // width, height and depth are stored as the caller gives them, with no check or
            // conversion.
            info.owner = true;
            info.width = width;
            info.height = height;
            info.depth = depth;
            return info;
        }
    }
}
