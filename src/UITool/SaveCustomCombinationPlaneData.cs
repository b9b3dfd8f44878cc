/*
 * Saves a plane layout as a custom combination component, either overwriting an existing one or
 * creating a new one, and then offers to upload it. SaveScheme chooses the path from the config's
 * mode and owner flag. It goes straight to _SaveScheme, goes there after a confirmation dialog, or
 * goes through SaveAsScheme, whose edit view supplies project info for a new component.
 * _SaveScheme serializes the polygon, belong type and plane, builds the BasicComponent with
 * GetCom, registers it with ConfigDataManger and writes the path JSON before the asynchronous
 * screenshot. The component reaches callback whether or not the upload is accepted or succeeds.
 */
using System;
using System.Collections.Generic;
using CommFun;
using CustomCombination;
using static CustomCombination.Data;
using Data.House.Client;
using ZalreRen;
using BelraDor;
using UITool;
using UnityEngine;

namespace UITool
{
    public class SaveCustomCombinationPlaneData
    {
        /// <summary>
        /// A null config or mode 0 goes to save-as; mode -1 overwrites without asking; mode 1 with
        /// owner set overwrites after confirming language string 79; every other case, including
        /// mode 1 without owner, goes to save-as.
        /// </summary>
        public static void SaveScheme(Camera camera, BasicComponent fclConfig, List<Vector2> pol, CustomCombinationBelongType belong_type, CPlane plane, Action CaptureScreenBefore,
            Action CaptureScreenAfter,
            Action<BasicComponent> callback,
            Action<long, long> ChangeIDCallBack,
            int width, int height, int depth // 最大长宽高
            )
        {
            if (fclConfig != null)
            {
                if (fclConfig.mode != 0)
                {
                    if (fclConfig.mode == -1)
                    {
                        _SaveScheme(camera, fclConfig, null, pol, belong_type, plane, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
                    }
                    else if (fclConfig.mode == 1 && fclConfig.owner)
                    {
                        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                        {
                            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("79"), (isOK) =>
                            {
                                if (isOK)
                                {
                                    // Declining this dialog saves nothing and never calls
                                    // callback.
                                    _SaveScheme(camera, fclConfig, null, pol, belong_type, plane, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
                                }
                            });
                        });
                    }
                    else
                    {
                        SaveAsScheme(camera, fclConfig, pol, belong_type, plane, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
                    }
                }
                else
                {
                    SaveAsScheme(camera, fclConfig, pol, belong_type, plane, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
                }
            }
            else
            {
                SaveAsScheme(camera, fclConfig, pol, belong_type, plane, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
            }
        }

        /// <summary>
        /// _SaveScheme runs only when the edit view invokes its callback, and with a null config so
        /// that GetCom builds a new component from the returned project info.
        /// </summary>
        public static void SaveAsScheme(Camera camera, BasicComponent fclConfig, List<Vector2> pol, CustomCombinationBelongType belong_type, CPlane plane, Action CaptureScreenBefore,
            Action CaptureScreenAfter,
            Action<BasicComponent> callback,
            Action<long, long> ChangeIDCallBack,
            int width, int height, int depth
            )
        {
            UIMgr.Instance.Open("SaveCusotmEditView", false, (obj) =>
            {
                UnityEngine.Debug.Log("Open ok--SaveCusotmEditView");
                var clg = ConfigDataManger.Instance.curCustomCatalogue;
                var script = obj.GetComponent<SaveCusotmEditView>();
                script.InitView(fclConfig, clg, (_info, ca) =>
                {
                    _SaveScheme(camera, null, _info, pol, belong_type, plane, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
                });
            });
        }

        private static void _SaveScheme(Camera camera, BasicComponent _fclConfig, ProjectInfo clientInfo, List<Vector2> pol, CustomCombinationBelongType belong_type, CPlane plane, Action CaptureScreenBefore,
            Action CaptureScreenAfter,
            Action<BasicComponent> callback,
            Action<long, long> ChangeIDCallBack,
            int width, int height, int depth
            )
        {
            string path_data = ZalreRen.JsonHelper.ConvertJson<CustomCombinationPlaneData>(new CustomCombinationPlaneData(pol, belong_type, plane));
            // GetCom takes its dependency ids from the same plane that was just serialized.
            var CAC = GetCom(_fclConfig, clientInfo, plane, width, height, depth);
            if (CAC == null)
            {
                return;
            }
            // Registered and written locally before the screenshot, so the component exists even
            // if the upload is later declined.
            ConfigDataManger.Instance.curBC = CAC;
            ConfigDataManger.Instance.AddLocalComponent(CAC, true);
            // This name matches the storage_path GetCom assigns, Component/{id}_Path.json.
            CommFun.CommFuns.SaveFile(CommFuns.GetFileLoadOutPath("Component/" + CAC.id + "_Path.json"), path_data);

            // CaptureScreenBefore runs before the capture starts and CaptureScreenAfter only
            // inside its completion callback, so the pair brackets the asynchronous shot.
            if (CaptureScreenBefore != null)
            {
                CaptureScreenBefore();
            }

            ShotScreen.CameraScreenShotThumbnail(camera, (texture2D) =>
            {

                byte[] bytes = texture2D.EncodeToPNG();

                CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(CAC, true)), bytes);

                if (CaptureScreenAfter != null)
                {
                    CaptureScreenAfter();
                }

                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                {
                    obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("81"), (isOK) =>
                    {
                        if (isOK)
                        {
                            // Set only for the duration of the upload and cleared inside its
                            // callback, after the hint view is opened.
                            ConfigDataManger.Instance.ChangeIDCallBack = ChangeIDCallBack;
                            ExUploadManager.instance.UpdataComponent(CAC, (isOK2, updateInfo) =>
                            {
                                // On failure, callback still receives the locally built component.
                                if (isOK2)
                                {
                                    CAC = updateInfo;
                                }

                                if (callback != null)
                                {
                                    callback(CAC);
                                }


                                UnityEngine.Debug.Log("fclConfig=" + CAC.id);

                                UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                                {
                                    obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3f);
                                });
                                ConfigDataManger.Instance.ChangeIDCallBack = null;
                            });
                        }
                        else
                        {
                            // Declining the upload still reports the local component and shows the
                            // same hint.
                            if (callback != null)
                            {
                                callback(CAC);
                            }

                            UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                            {
                                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3f);
                            });
                        }
                    });
                });
            }, 512);
        }

        /// <summary>
        /// With an existing config, its add_time, id, cid and name are kept. Otherwise the current
        /// timestamp becomes add_time, its negation the id, the current custom catalogue the cid
        /// and the project name the name. For example, a timestamp of 1000 gives id -1000,
        /// thumbnail Component/-1000_Thumbnail.png and storage path Component/-1000_Path.json.
        /// </summary>
        private static BasicComponent GetCom(BasicComponent _fclConfig, ProjectInfo clientInfo, CPlane plane, int width, int height, int depth)
        {
            long add_time;
            long id = 0;
            long update_time = CommFuns.GetTimeStampForDateTime(DateTime.Now);
            long cid = 0;
            string name = "";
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
                id = -update_time;
                // Requires curCustomCatalogue to be set, since its id is read without a null
                // check.
                cid = ConfigDataManger.Instance.curCustomCatalogue.id;
                if (clientInfo != null)
                {
                    name = clientInfo.projectName;
                }
            }

            BasicComponent fcl = new BasicComponent();


            // Component ids and then texture ids from the plane are appended to one dependency
            // list.
            fcl.dependency = new List<long>();
            plane.GetComponentIDs(ref fcl.dependency);
            plane.GetTextureIDs(ref fcl.dependency);

            fcl.owner = true;

            fcl.id = id;
            fcl.name = name;
            fcl.update_time = update_time;
            fcl.add_time = add_time;
            fcl.thumbnail = "Component/" + id + "_Thumbnail.png";
            fcl.storage_path = "Component/" + id + "_Path.json";
            fcl.cid = cid;

            if (_fclConfig != null)
            {
                // An existing component keeps its mode, and mode 1 also sets isNeedUp. A new one
                // gets mode -1, so passing it to SaveScheme later overwrites it without a dialog.
                fcl.mode = _fclConfig.mode;
                if (fcl.mode == 1)
                {
                    fcl.isNeedUp = true;
                }
                fcl.packet_id = _fclConfig.packet_id;
            }
            else
            {
                fcl.mode = -1;
            }

            if (clientInfo != null)
            {
                // customer is read without a null check, so a non-null clientInfo must carry a
                // customer.
                fcl.phone = clientInfo.customer.phone;             // 电话
                fcl.address = clientInfo.customer.address;         // 地址
                fcl.install_date = clientInfo.deliveryTime;     // 安装日期
                fcl.customer_id = clientInfo.customer.id;           // 顾客ID
                fcl.customer_name = clientInfo.customer.name;       // 顾客名字
                fcl.remark = clientInfo.remark;          // 备注
            }


            // Customer fields and the remark from an existing config win over clientInfo.
            if (_fclConfig != null)
            {
                fcl.remark = _fclConfig.remark;
                fcl.customer_name = _fclConfig.customer_name;
                fcl.customer_id = _fclConfig.customer_id;
                fcl.phone = _fclConfig.phone;
                fcl.address = _fclConfig.address;
                fcl.install_date = _fclConfig.install_date;

            }

            fcl.owner = true;

            // The caller's maximum sizes are stored as given.
            fcl.width = width;
            fcl.height = height;
            fcl.depth = depth;

            return fcl;

        }
    }
}
