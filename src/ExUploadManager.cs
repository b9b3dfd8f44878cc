/*
 * Uploads user-made components to the server through chains of asynchronous calls, where each step
 * starts the next one from its callback. A texture upload can ask for coin confirmation first. It
 * then uploads the component file and its thumbnail, fetches the property list for the category,
 * and registers the model, which rewrites the local component with the server's id, URLs and mode.
 * A scheme (any non-texture category) first collects dependencies that are still local or not yet
 * uploaded, uploads them one after another from a queue, and only then uploads itself. A failed
 * network step ends its chain and reports false to the caller's callback.
 */
using CommFun;
using BelraDor;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Networking;
using NPOI.SS.Formula.Functions;
using System;
using UnityEngine.Events;
using ModelClass;
using Newtonsoft.Json;

public class ExUploadManager
{
    /// <summary>
    /// Lazily created single instance; the only field the class has, so the manager carries no
    /// upload state between calls.
    /// </summary>
    private static ExUploadManager _Instance;

    /// <summary>
    /// Creates the instance on first read, without locking, so it assumes access from a single
    /// thread. The setter has an empty body, so any assignment is ignored.
    /// </summary>
    public static ExUploadManager instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new ExUploadManager();
            }
            return _Instance;
        }

        private set { }
    }

    /// <summary>
    /// Private so the instance getter is the only place an instance is created.
    /// </summary>
    private ExUploadManager()
    {
    }

    public void UpdataRender(byte[] imageData, byte[] renderData)
    {
    }

    /// <summary>
    /// Entry point that gates an upload and picks its path. A null component returns at once
    /// without calling Call. A blocked plan space shows a hint and also returns without calling
    /// Call. Otherwise the catalogue classification of temp.cid picks the texture chain or the
    /// scheme chain.
    /// </summary>
    public void UpdataComponent(BasicComponent temp, System.Action<bool, BasicComponent> Call)
    {
        if (temp == null)
        {
            return;
        }

        // The quota check runs only when planSpaceInfo exists; with no plan-space info the upload
        // is allowed.
        if (ConfigDataManger.Instance.planSpaceInfo != null && !ConfigDataManger.Instance.planSpaceInfo.CanUpdata())
        {
            UIMgr.Instance.Open(UIDefine.HintFrameView, false, (obj1) =>
            {
                obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("178"));
            });
            return;
        }

        // Only the ClassifyType.纹理 classification takes the texture path; every other
        // classification is treated as a scheme with dependencies.
        if (ConfigDataManger.Instance.GetClassifyTypeForCatalogueID(temp.cid) == ClassifyType.纹理)
        {
            UpdateTexture(temp, Call);
            return;
        }

        UpdateScheme(temp, Call);
    }

    /// <summary>
    /// Works out the coin cost and asks for confirmation before _UpdateTexture. Only a component
    /// whose mode is -1 adds the catalogue's cost. For example, mode -1 with a cost of 5 opens the
    /// dialog showing "5". With any other mode the cost stays 0 and the upload starts directly. If
    /// the user declines, neither the upload nor Call runs.
    /// </summary>
    void UpdateTexture(BasicComponent temp, System.Action<bool, BasicComponent> Call)
    {
        long uploadCoin = 0;

        if (temp.mode == -1)
        {
            uploadCoin += ConfigDataManger.Instance.GetUploadCoinForID(temp.cid);
        }

        if (uploadCoin > 0)
        {
            // Language entry 78 is used as a format template with the total cost as its only
            // argument.
            string infoStr = string.Format(MultilingualManage.Instance.GetLanguageValueForID("78"), uploadCoin.ToString());
            UIMgr.Instance.Open(UIDefine.AffirmFrameView, false, (obja) =>
            {
                obja.GetComponent<AffirmFrameView>().SetInit(infoStr, (isSucc) =>
                {
                    if (isSucc)
                    {
                        _UpdateTexture(temp, Call);
                    }
                });
            });
        }
        else
        {
            _UpdateTexture(temp, Call);
        }
    }

    /// <summary>
    /// Uploads a texture from bytes already in memory instead of reading files. The order is
    /// thumbnail, then main file, then an optional normal map, and each request is sent only after
    /// the previous one returns a URL. After that, UpoadComponentModel registers the model. Only
    /// after registration succeeds are the bytes written to local paths built from the updated
    /// component, so the local cache ends up under the server-assigned identity.
    /// </summary>
    public void AddUploadTexture(BasicComponent temp, byte[] thumbnailPathData, byte[] pathData, byte[] norData, System.Action<bool, BasicComponent> Call)
    {
        // Returns early only when all three of temp, pathData and thumbnailPathData are null; if
        // any one of them is set, the chain proceeds. Call is invoked here without a null check,
        // so this path expects a non-null Call.
        if (temp == null && pathData == null && thumbnailPathData == null)
        {
            Call(false, temp);
            return;
        }

        // Opened here and closed by UpoadComponentModel when the registration reply arrives.
        UIMgr.Instance.Open(UIDefine.LoadingView, false);
        List<IMultipartFormSection> form = new List<IMultipartFormSection>();

        // Collects the returned URLs across the nested callbacks; every closure below captures
        // this same object.
        Req_UpoadComponentModel_Info uploadInfo = new Req_UpoadComponentModel_Info();
        // The multipart file name and MIME type both come from the component's current thumbnail
        // path.
        form.Add(new MultipartFormFileSection("file", thumbnailPathData, CommFuns.GetFileNameForUrl(temp.thumbnail, true), CommFuns.GetMIME(temp.thumbnail)));
        APIRequest.Instance.FileUpload(form, request =>
        {
            if (request == null)
            {
                Call?.Invoke(false, temp);
                return;
            }
            // The URL returned by the server replaces the local thumbnail reference in the
            // request.
            uploadInfo.thumbnail = request.url;
            // A new list is built so the second request carries only the main-file section, not
            // the thumbnail again.
            form = new List<IMultipartFormSection>();
            form.Add(new MultipartFormFileSection("file", pathData, CommFuns.GetFileNameForUrl(temp.storage_path, true), CommFuns.GetMIME(temp.storage_path)));
            APIRequest.Instance.FileUpload(form, request1 =>
            {
                if (request1 == null)
                {
                    Call?.Invoke(false, temp);
                    return;
                }
                uploadInfo.storage_path = request1.url;
                // The normal map is optional: with norData the chain makes three uploads, and
                // without it, two.
                if (norData != null)
                {
                    // A fresh form is built so this request carries only the normal-map section.
                    form = new List<IMultipartFormSection>();
                    form.Add(new MultipartFormFileSection("file", norData, CommFuns.GetFileNameForUrl(temp.normal, true), CommFuns.GetMIME(temp.normal)));
                    APIRequest.Instance.FileUpload(form, request2 =>
                    {
                        if (request2 == null)
                        {
                            Call?.Invoke(false, temp);
                            return;
                        }
                        uploadInfo.normal = request2.url;
                        UpoadComponentModel(temp, uploadInfo, (isOK, bc) =>
                        {
                            if (isOK)
                            {
                                // bc is the same object as temp, updated in place by
                                // UpoadComponentModel, so these paths already reflect the new id
                                // and URLs.
                                string thumbnailPath = CommFuns.GetFileLoadOutPath(bc.GetThumbnailPath());
                                string storage_path = CommFuns.GetFileLoadOutPath(bc.GetComponentPath());
                                string normalPath = CommFuns.GetFileLoadOutPath(temp.GetNormalPath());
                                // The local copies are written only after a successful
                                // registration, which keeps them from being saved under an
                                // identity the server never assigned.
                                CommFuns.SaveFile(storage_path, pathData);
                                CommFuns.SaveFile(normalPath, norData);
                                CommFuns.SaveFile(thumbnailPath, thumbnailPathData);
                            }
                            Call?.Invoke(isOK, bc);
                        });
                    });
                }
                else
                {
                    // Same registration and save without a normal map, so only the main file and
                    // thumbnail are written locally.
                    UpoadComponentModel(temp, uploadInfo, (isOK, bc) =>
                    {
                        if (isOK)
                        {
                            string thumbnailPath = CommFuns.GetFileLoadOutPath(bc.GetThumbnailPath());
                            string storage_path = CommFuns.GetFileLoadOutPath(bc.GetComponentPath());

                            CommFuns.SaveFile(storage_path, pathData);
                            CommFuns.SaveFile(thumbnailPath, thumbnailPathData);
                        }
                        Call?.Invoke(isOK, bc);
                    });
                }
            });
        });
    }

    /// <summary>
    /// Completes a texture upload from in-memory data. It asks for the property definitions of the
    /// category and keeps only width and height, each paired with its property id. It then fills
    /// the request from temp and sends the registration. For example, properties [width id 3, color
    /// id 7, height id 4] give two entries, (3, temp.width) and (4, temp.height), and color is
    /// skipped. On success temp is updated in place and passed to Call.
    /// </summary>
    void UpoadComponentModel(BasicComponent temp, Req_UpoadComponentModel_Info uploadInfo, System.Action<bool, BasicComponent> Call)
    {
        GetPropertiesReq info = new GetPropertiesReq();
        info.cateid = temp.cid;

        APIRequest.Instance.APIRequestForJson(CommURLConfig.GetPropertiesReq, info, (bool isOK, List<Property> propertys) =>
        {
            // A failed property request stops here and reports false with the unchanged temp.
            if (!isOK)
            {
                Call?.Invoke(false, temp);
                Debug.LogError("返回数据为空！");
                return;
            }

            List<UpProperty> property = new List<UpProperty>();
            Debug.Log("返回该目录的属性数据:" + propertys.Count);
            for (int i = 0; i < propertys.Count; i++)
            {
                Debug.Log("属性数据:" + propertys[i].key);
                UpProperty up = null;
                switch (propertys[i].key)
                {
                    case "width":
                        up = new UpProperty();
                        up.pid = propertys[i].id;
                        up.value = temp.width;
                        break;
                    case "height":
                        up = new UpProperty();
                        up.pid = propertys[i].id;
                        up.value = temp.height;
                        break;
                    default:
                        break;
                }

                if (up != null)
                    property.Add(up);
            }

            // Only when isNeedUp is set does the request carry packet_id as its id; otherwise the
            // id keeps the default of a new request object.
            if (temp.isNeedUp)
            {
                uploadInfo.id = temp.packet_id;
            }
            uploadInfo.name = temp.name;
            uploadInfo.cateid = temp.cid;
            uploadInfo.directory_id = temp.directory_id;
            uploadInfo.unit = temp.unit;
            uploadInfo.labels = temp.labels;
            // Appends rather than replaces, so any entries already in the request's property list
            // stay.
            uploadInfo.property.AddRange(property);
            Debug.LogFormat("thumbnail={0}, storage_path={1}, name={2}, cateid={3}，", uploadInfo.thumbnail, uploadInfo.storage_path, uploadInfo.name, uploadInfo.cateid);
            APIRequest.Instance.Req_UpoadComponentModel(uploadInfo, request2 =>
            {
                // Closed before either branch, so the loading view ends on both success and
                // failure of the registration.
                UIMgr.Instance.Close("LoadingView");
                if (request2 != null)
                {
                    // Copies the server-assigned id, packet id and timestamp, plus the uploaded
                    // URLs, into temp. The mode is set to uploaded and isNeedUp is cleared, so a
                    // later upload of this object sends no packet id unless isNeedUp is set again.
                    temp.id = request2.id;
                    temp.storage_path = uploadInfo.storage_path;
                    temp.thumbnail = uploadInfo.thumbnail;
                    temp.normal = uploadInfo.normal;
                    temp.packet_id = request2.packet_id;
                    temp.update_time = request2.update_time;
                    temp.mode = (int)BasicMode.已上传;
                    temp.owner = true;
                    temp.isNeedUp = false;
                    UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                    {
                        obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("64"), 3.0f);
                    });

                    Call?.Invoke(true, temp);
                }
                else
                {
                    Call?.Invoke(false, temp);
                }
            });
        });
    }


    /// <summary>
    /// Uploads one texture component from files already on disk. It reads the component file and
    /// its thumbnail from paths built from the component as it is now, uploads each one, maps width
    /// and height properties, and registers the model. On success it moves both local files to
    /// paths rebuilt from the updated component. It then tells ConfigDataManger about the change
    /// together with the old id.
    /// </summary>
    void _UpdateTexture(BasicComponent temp, System.Action<bool, BasicComponent> Call)
    {
        UIMgr.Instance.Open(UIDefine.LoadingView, false);
        // The path is built before the id changes and kept in strFileName, so the later move can
        // still find the file under its old name.
        string strFileName = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(temp));
        // File.ReadAllBytes throws if the file is missing; that would happen before any request is
        // sent and outside every callback.
        var bytesData = File.ReadAllBytes(strFileName);
        Debug.Log(strFileName);
        List<IMultipartFormSection> form = new List<IMultipartFormSection>();
        // The uploaded name is the fixed prefix "xx" plus the extension of storage_path; only the
        // extension comes from the component.
        form.Add(new MultipartFormFileSection("file", bytesData, "xx" + Path.GetExtension(temp.storage_path), CommFuns.GetMIME(temp.storage_path)));
        APIRequest.Instance.FileUpload(form, request =>
        {
            if (request == null)
            {
                UIMgr.Instance.Close("LoadingView");
                Call?.Invoke(false, temp);
                return;
            }
            // The request object is created only once the first upload has returned a URL to put
            // into it.
            Req_UpoadComponentModel_Info uploadInfo = new Req_UpoadComponentModel_Info();
            uploadInfo.storage_path = request.url;
            // The thumbnail path is likewise captured under the old identity so it can be moved
            // after registration.
            string strFileName1 = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(temp));
            bytesData = File.ReadAllBytes(strFileName1);
            form = new List<IMultipartFormSection>();
            form.Add(new MultipartFormFileSection("file", bytesData, "xx" + Path.GetExtension(temp.thumbnail), CommFuns.GetMIME(temp.thumbnail)));
            APIRequest.Instance.FileUpload(form, request1 =>
            {
                if (request1 == null)
                {
                    UIMgr.Instance.Close("LoadingView");
                    Call?.Invoke(false, temp);
                    return;
                }
                uploadInfo.thumbnail = request1.url;
                GetPropertiesReq info = new GetPropertiesReq();
                info.cateid = temp.cid;
                APIRequest.Instance.APIRequestForJson(CommURLConfig.GetPropertiesReq, info, (bool isOK, List<Property> propertys) =>
                {
                    if (!isOK)
                    {
                        UIMgr.Instance.Close("LoadingView");
                        Call?.Invoke(false, temp);
                        Debug.LogError("返回数据为空！");
                        return;
                    }

                    List<UpProperty> property = new List<UpProperty>();
                    Debug.Log("返回该目录的属性数据:" + propertys.Count);
                    for (int i = 0; i < propertys.Count; i++)
                    {
                        Debug.Log("属性数据:" + propertys[i].key);
                        UpProperty up = null;
                        switch (propertys[i].key)
                        {
                            case "width":
                                up = new UpProperty();
                                up.pid = propertys[i].id;
                                up.value = temp.width;
                                break;
                            case "height":
                                up = new UpProperty();
                                up.pid = propertys[i].id;
                                up.value = temp.height;
                                break;
                            default:
                                break;
                        }

                        if (up != null)
                            property.Add(up);
                    }

                    // Only an isNeedUp component sends its packet_id as the request id.
                    if (temp.isNeedUp)
                    {
                        uploadInfo.id = temp.packet_id;
                    }
                    uploadInfo.name = temp.name;
                    uploadInfo.cateid = temp.cid;
                    uploadInfo.directory_id = temp.directory_id;
                    uploadInfo.unit = temp.unit;
                    uploadInfo.labels = temp.labels;
                    uploadInfo.property.AddRange(property);
                    Debug.LogFormat("thumbnail={0}, storage_path={1}, name={2}, cateid={3}，", uploadInfo.thumbnail, uploadInfo.storage_path, uploadInfo.name, uploadInfo.cateid);
                    APIRequest.Instance.Req_UpoadComponentModel(uploadInfo, request2 =>
                    {
                        if (request2 != null)
                        {
                            // The old id is kept because the file move and
                            // ConfigDataManger.UpLoadComponent both need to find the entry under
                            // its previous id.
                            long oldId = temp.id;
                            temp.id = request2.id;
                            // The URLs come from the captured upload responses; they are the same
                            // values placed into uploadInfo.
                            temp.storage_path = request.url;
                            temp.thumbnail = request1.url;
                            temp.packet_id = request2.packet_id;
                            temp.update_time = request2.update_time;
                            temp.mode = (int)BasicMode.已上传;
                            temp.owner = true;
                            temp.isNeedUp = false;
                            Debug.LogFormat("oldId={0},request2.id={1}", oldId, request2.id);
                            // Rebuilt after the id and paths are reassigned, so it points to the
                            // location for the new identity. For example, a local id of -5
                            // replaced by server id 120 moves the file from the -5 location to the
                            // 120 location.
                            string newPath = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(temp));
                            CommFuns.FileMove(strFileName, newPath);
                            Debug.LogFormat("{0},{1}", strFileName, newPath);

                            newPath = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(temp));
                            CommFuns.FileMove(strFileName1, newPath);

                            Debug.LogFormat("缩略图{0},{1}", strFileName1, newPath);
                            
                            // Passing oldId lets the configuration store re-key its entry from the
                            // old id to temp.id.
                            ConfigDataManger.Instance.UpLoadComponent(temp, oldId);
                            UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                            {
                                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("64"), 3.0f);
                            });

                            // Call runs before the loading view is closed, so a callback that
                            // opens its own view does so while LoadingView is still up.
                            Call?.Invoke(true, temp);
                            UIMgr.Instance.Close("LoadingView");
                        }
                        else
                        {
                            UIMgr.Instance.Close("LoadingView");
                            Call?.Invoke(false, temp);
                        }
                    });
                });
            });
        });
    }

    /// <summary>
    /// Queue form used for scheme dependencies. It dequeues one component, runs the same file,
    /// thumbnail, property and registration chain, and then calls itself again until the queue is
    /// empty. callBack gets true only after the last item succeeds, and the first failure stops the
    /// rest. Queue.Dequeue throws on an empty queue, so the caller must pass at least one item, as
    /// AffirmUpdateScheme does.
    /// </summary>
    void _UpdateTexture(Queue<BasicComponent> dpList, System.Action<bool> callBack = null)
    {
        BasicComponent temp = dpList.Dequeue();
        // Captured before the id changes; the new path below is derived from this string.
        string strFileName = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(temp));
        var bytesData = File.ReadAllBytes(strFileName);
        Debug.Log(strFileName);
        List<IMultipartFormSection> form = new List<IMultipartFormSection>();
        form.Add(new MultipartFormFileSection("file", bytesData, "xx" + Path.GetExtension(temp.storage_path), CommFuns.GetMIME(temp.storage_path)));
        APIRequest.Instance.FileUpload(form, request =>
        {
            if (request == null)
            {
                UIMgr.Instance.Close("LoadingView");
                callBack?.Invoke(false);
                return;
            }
            // Each queued item gets its own request object, so no URLs or properties carry over
            // between items.
            Req_UpoadComponentModel_Info uploadInfo = new Req_UpoadComponentModel_Info();
            uploadInfo.storage_path = request.url;
            string strFileName1 = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(temp));
            bytesData = File.ReadAllBytes(strFileName1);
            form = new List<IMultipartFormSection>();
            form.Add(new MultipartFormFileSection("file", bytesData, "xx" + Path.GetExtension(temp.thumbnail), CommFuns.GetMIME(temp.thumbnail)));
            APIRequest.Instance.FileUpload(form, request1 =>
            {
                if (request1 == null)
                {
                    UIMgr.Instance.Close("LoadingView");
                    callBack?.Invoke(false);
                    return;
                }
                uploadInfo.thumbnail = request1.url;
                GetPropertiesReq info = new GetPropertiesReq();
                info.cateid = temp.cid;
                APIRequest.Instance.APIRequestForJson(CommURLConfig.GetPropertiesReq, info, (bool isOK, List<Property> propertys) =>
                {
                    // A failed property request ends the chain here and reports false to callBack.
                    if (!isOK)
                    {
                        UIMgr.Instance.Close("LoadingView");
                        callBack?.Invoke(false);
                        Debug.LogError("返回数据为空！");
                        return;
                    }

                    List<UpProperty> property = new List<UpProperty>();
                    Debug.Log("返回该目录的属性数据:" + propertys.Count);
                    for (int i = 0; i < propertys.Count; i++)
                    {
                        Debug.Log("属性数据:" + propertys[i].key);
                        UpProperty up = null;
                        switch (propertys[i].key)
                        {
                            case "width":
                                up = new UpProperty();
                                up.pid = propertys[i].id;
                                up.value = temp.width;
                                break;
                            case "height":
                                up = new UpProperty();
                                up.pid = propertys[i].id;
                                up.value = temp.height;
                                break;
                            default:
                                break;
                        }

                        if (up != null)
                            property.Add(up);
                    }

                    // Only an isNeedUp dependency sends its packet_id as the request id.
                    if (temp.isNeedUp)
                    {
                        uploadInfo.id = temp.packet_id;
                    }
                    uploadInfo.name = temp.name;
                    uploadInfo.cateid = temp.cid;
                    uploadInfo.directory_id = temp.directory_id;
                    uploadInfo.unit = temp.unit;
                    uploadInfo.labels = temp.labels;
                    uploadInfo.property.AddRange(property);
                    Debug.LogFormat("thumbnail={0}, storage_path={1}, name={2}, cateid={3}，", uploadInfo.thumbnail, uploadInfo.storage_path, uploadInfo.name, uploadInfo.cateid);
                    APIRequest.Instance.Req_UpoadComponentModel(uploadInfo, request2 =>
                    {
                        if (request2 != null)
                        {
                            // The old id is kept for the path rewrite and for re-keying the
                            // configuration entry.
                            long oldId = temp.id;
                            temp.id = request2.id;
                            temp.storage_path = request.url;
                            temp.thumbnail = request1.url;
                            temp.packet_id = request2.packet_id;
                            temp.update_time = request2.update_time;
                            temp.mode = (int)BasicMode.已上传;
                            temp.owner = true;
                            temp.isNeedUp = false;
                            Debug.LogFormat("oldId={0},request2.id={1}", oldId, request2.id);
                            // The new path is made by text replacement of the old id with the new
                            // one. For example, a path containing -5 with new id 120 gets 120 in
                            // that place. Every occurrence of the old id's digits in the path is
                            // replaced, not only the folder or file-name part.
                            string newPath = strFileName.Replace(oldId.ToString(), temp.id.ToString());
                            CommFuns.FileMove(strFileName, newPath);
                            Debug.LogFormat("{0},{1}", strFileName, newPath);

                            newPath = strFileName1.Replace(oldId.ToString(), temp.id.ToString());
                            CommFuns.FileMove(strFileName1, newPath);

                            Debug.LogFormat("缩略图{0},{1}", strFileName1, newPath);

                            // Re-keys the stored component from oldId to the server id before the
                            // next queued item starts.
                            ConfigDataManger.Instance.UpLoadComponent(temp, oldId);
                            UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                            {
                                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("64"), 3.0f);
                            });

                            // The empty queue marks the end: true is reported once, after the last
                            // dependency. Otherwise the same callBack is handed on to the next
                            // recursive call.
                            if (dpList.Count == 0)
                            {
                                callBack?.Invoke(true);
                            }
                            else
                            {
                                _UpdateTexture(dpList, callBack);

                            }
                        }
                        else
                        {
                            UIMgr.Instance.Close("LoadingView");
                            callBack?.Invoke(false);
                        }
                        // Runs after every registration reply, including between queued items.
                        UIMgr.Instance.Close("LoadingView");
                    });
                });
            });
        });
    }

    /// <summary>
    /// Adds up the coin cost of the scheme and its pending dependencies, then asks for
    /// confirmation. The scheme adds its own cost only when its mode is -1. Each dependency found
    /// locally with mode -1 or a negative id is queued in dependency order and adds its own cost.
    /// For example, an own cost of 10 plus one pending dependency costing 3 shows 13. Declining
    /// reports false; a total of 0 skips the dialog.
    /// </summary>
    void UpdateScheme(BasicComponent temp, System.Action<bool, BasicComponent> Call = null)
    {
        Queue<BasicComponent> dpList = new Queue<BasicComponent>();
        long uploadCoin = 0;
        if (temp.mode == -1)
        {
            uploadCoin += ConfigDataManger.Instance.GetUploadCoinForID(temp.cid);
        }
        for (int i = 0; i < temp.dependency.Count; i++)
        {
            // Dependency ids with no local entry are skipped: they are neither uploaded nor
            // charged.
            BasicComponent basicComponent = ConfigDataManger.Instance.GetLocalComponentDicForID(temp.dependency[i]);
            if (basicComponent != null)
            {
                // A negative id queues the dependency even when its mode is not -1, but only mode
                // -1 on the scheme itself adds the scheme's own cost.
                if (basicComponent.mode == -1 || basicComponent.id < 0)
                {
                    dpList.Enqueue(basicComponent);
                    uploadCoin += ConfigDataManger.Instance.GetUploadCoinForID(basicComponent.cid);
                }
            }
        }
        Debug.LogFormat("dpList.count={0}", dpList.Count);

        if (uploadCoin > 0)
        {
            // Language entry 77 is the template for the scheme dialog, formatted with the total
            // cost.
            string infoStr = string.Format(MultilingualManage.Instance.GetLanguageValueForID("77"), uploadCoin.ToString());

            UIMgr.Instance.Open("AffirmFrameView", false, (obja) =>
            {
                obja.GetComponent<AffirmFrameView>().SetInit(infoStr, (isSucc) =>
                {
                    if (isSucc)
                    {
                        AffirmUpdateScheme(temp, dpList, Call);
                    }
                    else
                    {
                        Call?.Invoke(false, temp);
                    }
                });
            });
        }
        else
        {
            AffirmUpdateScheme(temp, dpList, Call);
        }
    }

    /// <summary>
    /// Runs after confirmation. With pending dependencies it first checks the user status. A child
    /// account without upload_texture permission gets a hint and a false result. Otherwise it opens
    /// LoadingView and uploads the queued dependencies, and the scheme itself is uploaded only
    /// after all of them succeed. With no pending dependencies it goes straight to _UpdateScheme.
    /// </summary>
    void AffirmUpdateScheme(BasicComponent temp, Queue<BasicComponent> dpList, System.Action<bool, BasicComponent> Call = null)
    {
        if (dpList.Count > 0)
        {
            // With no user status loaded, the permission check is skipped and the dependency
            // upload goes ahead.
            if (ConfigDataManger.Instance.userInfoStatus != null)
            {
                if (ConfigDataManger.Instance.userInfoStatus.info.is_child && !ConfigDataManger.Instance.userInfoStatus.info.upload_texture)
                {
                    UIMgr.Instance.Open(UIDefine.HintFrameView, false, (obj1) =>
                    {
                        obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("72"));
                    });
                    Call?.Invoke(false, temp);
                    return;
                }
            }
            UIMgr.Instance.Open("LoadingView", false);
            _UpdateTexture(dpList, (success) =>
            {
                if (success)
                {
                    _UpdateScheme(temp, Call);
                }
                else
                {
                    Call?.Invoke(false, temp);
                }
            });
        }
        else
        {
            UIMgr.Instance.Open("LoadingView", false);
            _UpdateScheme(temp, Call);
        }
    }

    /// <summary>
    /// Re-sends the metadata of an already uploaded component without uploading any files. The
    /// thumbnail and storage path are reduced to file names by GetFileNameForUrl. On success it
    /// fetches the component again by currBC.id and stores that copy locally, replacing what was
    /// there, and Call receives the fetched object rather than currBC. Failure at either step
    /// reports false with currBC.
    /// </summary>
    public void UpdateComponentInfo(BasicComponent currBC, System.Action<bool, BasicComponent> Call = null)
    {
        Req_UpoadComponentModel_Info uploadInfo = new Req_UpoadComponentModel_Info();
        // packet_id is always sent as the id here, whatever isNeedUp says.
        uploadInfo.id = currBC.packet_id;
        uploadInfo.name = currBC.name;
        uploadInfo.cateid = currBC.cid;
        uploadInfo.directory_id = currBC.directory_id;
        uploadInfo.price = currBC.price;
        uploadInfo.thumbnail = CommFuns.GetFileNameForUrl(currBC.thumbnail, true);
        uploadInfo.storage_path = CommFuns.GetFileNameForUrl(currBC.storage_path, true);
        uploadInfo.install_date = currBC.install_date;
        uploadInfo.unit = currBC.unit;
        uploadInfo.customname = currBC.customer_name;
        uploadInfo.customer_id = currBC.customer_id;
        uploadInfo.phone = currBC.phone;
        uploadInfo.address = currBC.address;
        uploadInfo.remark = currBC.remark;
        uploadInfo.labels = currBC.labels;
        uploadInfo.dependency.AddRange(currBC.dependency);

        UIMgr.Instance.Open("LoadingView", false);
        APIRequest.Instance.Req_UpoadComponentModel(uploadInfo, request2 =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (request2 != null)
            {
                // A second loading view covers the fetch that follows the metadata update.
                UIMgr.Instance.Open("LoadingView", false);
                APIRequest.Instance.GetComponentItem(new ReComponent(currBC.id), (basic) =>
                {
                    UIMgr.Instance.Close("LoadingView");
                    if (basic != null)
                    {
                        // The second argument asks AddLocalComponent to take the fetched copy over
                        // the existing entry.
                        ConfigDataManger.Instance.AddLocalComponent(basic, true);
                        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                        {
                            obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3.0f);
                        });
                        Call?.Invoke(true, basic);
                    }
                    else
                    {
                        Call?.Invoke(false, currBC);
                    }
                });
            }
            else
            {
                Call?.Invoke(false, currBC);
            }
        });
    }

    /// <summary>
    /// Uploads the scheme itself after its dependencies. It works on the object found in the local
    /// dictionary under _temp.id, not on _temp. That object's file and thumbnail are uploaded, and
    /// the property mapping also includes depth. The request adds axis, customer fields and the
    /// dependency list. Failures before registration report _temp, while the registration result
    /// reports the looked-up object.
    /// </summary>
    void _UpdateScheme(BasicComponent _temp, System.Action<bool, BasicComponent> Call = null)
    {
        // A missing entry leaves temp null, and the lines after the lookup then use it directly.
        BasicComponent temp = ConfigDataManger.Instance.GetLocalComponentDicForID(_temp.id);
        Debug.Log("temp=" + JsonUtility.ToJson(temp));
        string strFileName = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(temp));
        var bytesData = File.ReadAllBytes(strFileName);
        Debug.Log(strFileName);
        List<IMultipartFormSection> form = new List<IMultipartFormSection>();
        // Unlike the texture chains, the uploaded name is "xx" plus the whole local path, and the
        // MIME type comes from that local path rather than from storage_path.
        form.Add(new MultipartFormFileSection("file", bytesData, "xx" + strFileName, CommFuns.GetMIME(strFileName)));
        APIRequest.Instance.FileUpload(form, request =>
        {
            if (request == null)
            {
                Call?.Invoke(false, _temp);
                return;
            }
            Req_UpoadComponentModel_Info uploadInfo = new Req_UpoadComponentModel_Info();
            uploadInfo.storage_path = request.url;
            string strFileName1 = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(temp));
            bytesData = File.ReadAllBytes(strFileName1);
            form = new List<IMultipartFormSection>();
            form.Add(new MultipartFormFileSection("file", bytesData, "xx" + strFileName1, CommFuns.GetMIME(strFileName1)));
            APIRequest.Instance.FileUpload(form, request1 =>
            {
                if (request1 == null)
                {
                    Call?.Invoke(false, _temp);
                    return;
                }
                // The thumbnail URL is held in request1 and written into uploadInfo only after the
                // properties return.
                GetPropertiesReq info = new GetPropertiesReq();
                info.cateid = temp.cid;
                APIRequest.Instance.APIRequestForJson(CommURLConfig.GetPropertiesReq, info, (bool isOK, List<Property> propertys) =>
                {
                    // On a failed property request this closes the loading view and reports false
                    // to Call.
                    if (!isOK)
                    {
                        UIMgr.Instance.Close("LoadingView");
                        Call?.Invoke(false, _temp);
                        Debug.LogError("返回数据为空！");
                        return;
                    }

                    List<UpProperty> property = new List<UpProperty>();
                    for (int i = 0; i < propertys.Count; i++)
                    {
                        UpProperty up = null;
                        switch (propertys[i].key)
                        {
                            case "width":
                                up = new UpProperty();
                                up.pid = propertys[i].id;
                                up.value = temp.width;
                                break;
                            case "height":
                                up = new UpProperty();
                                up.pid = propertys[i].id;
                                up.value = temp.height;
                                break;
                            // Depth is mapped only for schemes; the texture chains send just width
                            // and height.
                            case "depth":
                                up = new UpProperty();
                                up.pid = propertys[i].id;
                                up.value = temp.depth;
                                break;
                            default:
                                break;
                        }

                        if (up != null)
                            property.Add(up);
                    }

                    if (temp.isNeedUp)
                    {
                        uploadInfo.id = temp.packet_id;
                    }
                    uploadInfo.axis = temp.axis;
                    uploadInfo.thumbnail = request1.url;
                    uploadInfo.name = temp.name;
                    uploadInfo.cateid = temp.cid;
                    uploadInfo.directory_id = temp.directory_id;
                    uploadInfo.unit = temp.unit;
                    uploadInfo.install_date = temp.install_date;
                    // Price is always sent as 0 here, while UpdateComponentInfo sends the
                    // component's own price.
                    uploadInfo.price = 0;
                    uploadInfo.customer_id = temp.customer_id;
                    uploadInfo.customname = temp.customer_name;
                    uploadInfo.phone = temp.phone;
                    uploadInfo.address = temp.address;
                    uploadInfo.remark = temp.remark;
                    uploadInfo.labels = temp.labels;
                    uploadInfo.property.AddRange(property);
                    // The dependency ids are sent as they are on temp at this point.
                    uploadInfo.dependency.AddRange(temp.dependency);

                    Debug.LogFormat("thumbnail={0}, storage_path={1}, name={2}, cateid={3}", uploadInfo.thumbnail, uploadInfo.storage_path, uploadInfo.name, uploadInfo.cateid);
                    APIRequest.Instance.Req_UpoadComponentModel(uploadInfo, request2 =>
                    {
                        if (request2 != null)
                        {
                            // The old id lets the local files be moved and the configuration entry
                            // be re-keyed to the server id.
                            long oldId = temp.id;
                            temp.id = request2.id;
                            temp.storage_path = request.url;
                            temp.thumbnail = request1.url;
                            temp.packet_id = request2.packet_id;
                            temp.update_time = request2.update_time;
                            temp.mode = (int)BasicMode.已上传;
                            temp.owner = true;
                            temp.isNeedUp = false;
                            Debug.LogFormat("oldId={0},request2.id={1}", oldId, request2.id);
                            // Rebuilt from the updated component, so the scheme file moves to the
                            // location for its new id.
                            string newPath = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(temp));
                            CommFuns.FileMove(strFileName, newPath);
                            Debug.LogFormat("{0},{1}", strFileName, newPath);

                            newPath = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(temp));
                            CommFuns.FileMove(strFileName1, newPath);

                            Debug.LogFormat("缩略图{0},{1}", strFileName1, newPath);

                            ConfigDataManger.Instance.UpLoadComponent(temp, oldId);
                            UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                            {
                                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("64"), 3.0f);
                            });

                            Call?.Invoke(true, temp);
                        }
                        else
                        {
                            Call?.Invoke(false, temp);
                        }
                        // Closes the loading view opened by AffirmUpdateScheme after either
                        // registration outcome.
                        UIMgr.Instance.Close("LoadingView");
                    });
                });
            });
        });
    }
}
