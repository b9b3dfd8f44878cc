/*
 * Saves a plane-based custom combination as a new local component after the user fills in the save
 * dialog. SaveAsScheme opens the dialog and hands the entered project info to _SaveScheme.
 * _SaveScheme wraps the polygon, belong type and plane into CustomCombinationPlaneData, serializes
 * it to JSON, builds the component record through GetCom, registers it with ConfigDataManger and
 * writes the JSON file. It then takes a camera thumbnail, saves it as PNG and asks whether to
 * upload. The caller's callback receives the record whichever answer is given, and the record is
 * replaced by the upload result when the upload succeeds.
 */
using CustomCombination;
using static CustomCombination.Data;
using Data.House.Client;
using BelraDor;
using System.Collections.Generic;
using UnityEngine;

namespace UITool
{
    public class SaveCustomCombinationPlaneDataSub
    {
        /// <summary>
        /// ChangeIDCallBack is installed on ConfigDataManger only while an upload runs; width,
        /// height and depth are copied onto the record unchanged.
        /// </summary>
        public static void SaveAsScheme(Camera camera, BasicComponent fclConfig, List<Vector2> pol, CustomCombinationBelongType belong_type, CPlane plane, System.Action CaptureScreenBefore, System.Action CaptureScreenAfter, System.Action<BasicComponent> callback, System.Action<long, long> ChangeIDCallBack, int width, int height, int depth)
        {
            UIMgr.Instance.Open("SaveCusotmChooseView", false, obj =>
            {
                Debug.Log("Open ok--SaveCusotmChooseView");
                var cata = ConfigDataManger.Instance.curCustomCatalogue;
                obj.GetComponent<SaveCusotmChooseView>().InitView(fclConfig, cata, (info,ca) =>
                {
                    // A null info ends the flow here: callback gets null and nothing is written.
                    if (info == null)
                    {
                        callback?.Invoke(null);
                        return;
                    }
                    //生成物件
                    _SaveScheme(camera, null, info, pol,belong_type, plane, CaptureScreenBefore, CaptureScreenAfter, callback, ChangeIDCallBack, width, height, depth);
                });
            });
        }

        private static void _SaveScheme(Camera camera, BasicComponent _fclConfig, ProjectInfo clientInfo, List<Vector2> pol, CustomCombinationBelongType belong_type, CPlane plane, System.Action CaptureScreenBefore, System.Action CaptureScreenAfter, System.Action<BasicComponent> callback, System.Action<long, long> ChangeIDCallBack, int width, int height, int depth)
        {
            var scheme = new CustomCombinationPlaneData(pol,belong_type, plane);
            var modelOut = ZalreRen.JsonHelper.ConvertJson(scheme);
            // SaveAsScheme passes null for _fclConfig, so GetCom here builds a new record with a
            // negative time-based id, cid 666 and mode -1.
            var CAC = GetCom(_fclConfig, clientInfo, plane, width, height, depth);
            if (CAC == null)
            {
                return;
            }
            ConfigDataManger.Instance.curBC = CAC;
            ConfigDataManger.Instance.AddLocalComponent(CAC, true);
            // The file name matches the storage_path that GetCom sets, so the record points at
            // this JSON.
            CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath("Component/" + CAC.id + "_Path.json"), modelOut);
            // CaptureScreenAfter runs only once the screenshot callback has written the PNG, so
            // the two hooks bracket the capture.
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
                        // Only the accepting branch uploads; declining keeps the local record and
                        // still shows the same hint message.
                        if (isOK)
                        {
                            //上传本地UI分组数据
                            ConfigDataManger.Instance.ChangeIDCallBack = ChangeIDCallBack;
                            ExUploadManager.instance.UpdataComponent(CAC, (isOK1,updateInfo)=> {
                                if (isOK1)
                                {
                                    // On success the server's record replaces the closure's CAC,
                                    // so callback and the log line see the updated id; on failure
                                    // the local record is kept.
                                    CAC = updateInfo;
                                }
                                callback?.Invoke(CAC);
                                Debug.Log("fclConfig=" + CAC.id);
                                UIMgr.Instance.Open("HintInfoView", false, obj1 =>
                                {
                                    obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3);
                                });
                                // The hook is cleared after the upload answers, so it is active
                                // only for this upload.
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
        /// Builds the component record. With an existing config, id, add_time, cid, name, mode and
        /// packet_id are kept and only update_time is new; without one, a fresh record is made from
        /// the current timestamp.
        /// </summary>
        private static BasicComponent GetCom(BasicComponent _fclConfig, ProjectInfo clientInfo, CPlane plane, int width, int height, int depth)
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
                // New records get the negated timestamp as id. For example, a timestamp of 123456
                // yields id -123456 and the paths Component/-123456_Thumbnail.png and
                // Component/-123456_Path.json.
                id = -update_time;
                cid = 666;
                if (clientInfo != null)
                {
                    name = clientInfo.projectName;
                }
            }
            BasicComponent info = new BasicComponent();
            info.dependency = new List<long>();
            // Both calls receive the same dependency list by ref, with component IDs requested
            // first and texture IDs second.
            plane.GetComponentIDs(ref info.dependency);
            plane.GetTextureIDs(ref info.dependency);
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
            // When both sources exist, the config's customer, phone, address and install date win
            // over clientInfo, while remark is taken only from clientInfo.
            if (_fclConfig != null)
            {
                info.customer_name = _fclConfig.customer_name;
                info.customer_id = _fclConfig.customer_id;
                info.phone = _fclConfig.phone;
                info.address = _fclConfig.address;
                info.install_date = _fclConfig.install_date;
            }
            info.owner = true;
            info.width = width;
            info.height = height;
            info.depth = depth;
            return info;
        }

    }
}
