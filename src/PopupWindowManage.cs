/*
 * Serves as a scene-wide singleton that other code calls to open popup views and to run the
 * account, payment, quote and share flows. Most methods open a named view through UIMgr and set up
 * the spawned object in the open callback, often with localized text looked up by string id in
 * MultilingualManage. The payment methods ask for a quick-login credential and open a browser page
 * built from it, and the platform decides which route runs. The quote and share methods first have
 * DataPool make a component's data available, then read its saved JSON and branch on its scheme
 * type. A frame coroutine lets callers run an action once per frame until they stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommFun;
using ZalreRen;
using BelraDor;
using ModelClass;
using OfferQuote;
using OfferQuote.Customized;
using UnityEngine;

public class PopupWindowManage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and null until then. If several instances exist, the last one to awaken
    /// replaces the others.
    /// </summary>
    public static PopupWindowManage Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 没有权限
    /// </summary>
    public void NotHavePower()
    {
        // Opens the hint frame with the text of language entry "75" and no close callback. It
        // matches HintFrameWindow("75") with no callback.
        UIMgr.Instance.Open("HintFrameView", false, obj1 => { obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("75"), null); });
    }
    
     #region 购买空间

    /// <summary>
    /// Requests a quick-login credential with no request body. On success it opens the disk-space
    /// page in the system browser with the token, domain and sign in the query and the type fixed
    /// to "vip". On failure it only logs, and nothing opens.
    /// </summary>
    public void BuyDiskSpace()
    {
        APIRequest.Instance.APIRequestForJson<DBNull, WebQuickLogin>("https://v2.api.homeplanner.example/user/createwebquicklogin", null, (isOK, result) =>
        {
            if (!isOK)
            {
                Debug.LogError("返回数据为空！");
                return;
            }

            // Placeholders 0 to 3 are filled in order: token, domain, sign, then the literal type.
            string urlStr = string.Format("https://disk.homeplanner.example/v2/?token={0}&domain={1}&sign={2}&type={3}", result.token, result.domain, result.sign, "vip");
            Debug.Log("url="+urlStr);
            Application.OpenURL(urlStr);
        }, null, true);
    }
    
     #endregion

     #region 购买会员

    /// <summary>
    /// Makes the same credential request as BuyDiskSpace but targets the payment page. The flag
    /// only picks the type value: BuyVip(true) ends the query with type=vip, and BuyVip(false) ends
    /// it with type=coin.
    /// </summary>
    private void BuyVip(bool isVip)
    {
        APIRequest.Instance.APIRequestForJson<DBNull, WebQuickLogin>("https://v2.api.homeplanner.example/user/createwebquicklogin", null, (isOK, result) =>
        {
            if (!isOK)
            {
                Debug.LogError("返回数据为空！");
                return;
            }

            string urlStr;
            if (isVip)
            {
                urlStr = string.Format("https://pay.homeplanner.example/?token={0}&domain={1}&sign={2}&type={3}", result.token, result.domain, result.sign, "vip");
            }
            else
            {
                urlStr = string.Format("https://pay.homeplanner.example/?token={0}&domain={1}&sign={2}&type={3}", result.token, result.domain, result.sign, "coin");
            }
            Debug.Log("url="+urlStr);
            Application.OpenURL(urlStr);
        }, null, true);
    }

    /// <summary>
    /// 购买会员窗口
    /// </summary>
    public void PayWindow(bool isVip)
    {
        #region 按平台

        // Picks the purchase route by platform. Android, the Windows player and the Windows editor
        // open ExternalPayView and start the browser purchase with isVip unchanged. iOS uses the
        // recharge-plan flow for VIP and the browser coin purchase otherwise. On any platform not
        // listed here, nothing opens.
        switch (App.Instance.platform)
        {
            case ZalreRenPlatform.Android:
                // The Init callback refreshes the agent user info whenever ExternalPayView invokes
                // it. The empty lambda discards whether the refresh succeeded.
                UIMgr.Instance.Open("ExternalPayView", false, obj =>
                {
                    obj.GetComponent<ExternalPayView>().Init(() =>
                    {
                        APIRequest.Instance.RefreshAgentUserinfo(isOK => { }, null);//刷新用户信息
                    });
                });
                // BuyVip runs right after Open returns, not inside its callback, so the credential
                // request does not wait for the view to be set up.
                BuyVip(isVip);
                break;
            case ZalreRenPlatform.IOS:
                if (isVip)
                {
                    // Fetches the recharge plan. Its identity picks the PurchasingView mode: true
                    // for the first listed identity, false for the second, with provisional passed
                    // through. A failed request, or an identity that matches neither case, opens
                    // nothing.
                    APIRequest.Instance.APIRequestForJsonNoValue<AppleRecharge>("https://v2.api.homeplanner.example/Payment/getAppleRechargePlan",
                        (isOK, appleRecharge) =>
                        {
                            if (isOK)
                            {
                                switch (appleRecharge.identity)
                                {
                                    case "com.MiriVan.DnGI.Activate1":

                                        UIMgr.Instance.Open("PurchasingView", false, obj => { obj.GetComponent<PurchasingView>().Init(true, appleRecharge.provisional); });
                                        break;
                                    case "com.MiriVan.DnGI.OneYear":

                                        UIMgr.Instance.Open("PurchasingView", false, obj =>
                                            { obj.GetComponent<PurchasingView>().Init(false, appleRecharge.provisional); });
                                        break;
                                }
                            }
                        }, true);
                }
                else
                {
                    UIMgr.Instance.Open("ExternalPayView", false, obj =>
                    {
                        obj.GetComponent<ExternalPayView>().Init(() =>
                        {
                            APIRequest.Instance.RefreshAgentUserinfo(isOK => { }, null);//刷新用户信息
                        });
                    });
                    // The literal false equals isVip here because this branch is reached only when
                    // isVip is false.
                    BuyVip(false);
                }
                break;
            case ZalreRenPlatform.WindowsPlayer:
                UIMgr.Instance.Open("ExternalPayView", false, obj =>
                {
                    obj.GetComponent<ExternalPayView>().Init(() =>
                    {
                        APIRequest.Instance.RefreshAgentUserinfo(isOK => { }, null);//刷新用户信息
                    });
                });
                // The Windows player takes the same route as Android: view first, then the browser
                // purchase with isVip as given.
                BuyVip(isVip);
                break;
            case ZalreRenPlatform.WindowsEditor:
                UIMgr.Instance.Open("ExternalPayView", false, obj =>
                {
                    obj.GetComponent<ExternalPayView>().Init(() =>
                    {
                        APIRequest.Instance.RefreshAgentUserinfo(isOK => { }, null);//刷新用户信息
                    });
                });
                // The editor repeats the Windows player route, so purchases can be exercised from
                // the editor.
                BuyVip(isVip);
                break;
        }
        
        #endregion
    }

    #endregion

    #region 报价之家

    #region 报价之家 -- 数据处理

    /// <summary>
    /// 报价之家 -- 打开方案
    /// </summary>
    /// <param name="temp"></param>
    /// <param name="callBack"></param>
    public void OpenBasicComponent(BelraDor.BasicComponent temp, Action<BelraDor.BasicComponent, bool> callBack = null)
    {
        List<long> pIDs = new List<long>(temp.dependency); //需要额外加载的数据            
        // The true flag is passed to CheckData as is. The callback gets (temp, true) only on
        // success. On failure it is never invoked and only a log line is written, so a caller
        // waiting on it gets no signal.
        DataPool.Instance.CheckData(temp, true, (isOK) =>
        {
            if (isOK)
            {
                callBack?.Invoke(temp, true);
            }
            else
            {
                Debug.Log("获取资源失败！");
            }
        });
    }

    #endregion

    #region 方案报价

    /// <summary>
    /// 方案报价
    /// </summary>
    /// <param name="item"></param>
    public void SchemeQuote(BelraDor.BasicComponent item)
    {
        // A null item returns before LoadingView opens, so there is nothing to close.
        if (item == null)
        {
            return;
        }

        // The loading view must be closed on every path. This covers the failure branch, the
        // AddFCL callback and the default case below.
        UIMgr.Instance.Open("LoadingView", false); //开启加载界面
        DataPool.Instance.CheckData(item, true, (isOk) =>
        {
            if (isOk)
            {
                // The saved JSON is found from the component path, then its load-out path, and
                // then read. It is parsed once as SchemeDataType only to read the type, then again
                // as the concrete class that type selects.
                var json = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(item, true)));
                var type = JsonHelper.ConvertClass<SchemeDataType>(json);
                // Only whole-house and 2D-shop schemes can be quoted. Any other type, free
                // placement included, takes the default branch.
                switch (type.type)
                {
                    case (int) Enumdata.Whole_House:
                    case (int) Enumdata.TwoDShop:
                        FCL temp = JsonHelper.ConvertClass<FCL>(json);
                        // AddFCL builds the model from the parsed FCL. Of its callback arguments,
                        // only the root model is used: it is paired with the item for the offer
                        // view and destroyed on exit.
                        JsonConvertModel.Instance.AddFCL(temp, null, null,
                            true, (_roots, _rootMgc, listMgcs) =>
                            {
                                // Closed only after the model has been built, so the loading view
                                // stays up for the whole model build.
                                UIMgr.Instance.Close("LoadingView"); //关闭加载界面

                                UIMgr.Instance.Open("OfferPriceViewNew", false, obj =>
                                {
                                    // The offer view gets a list with exactly one entry, which
                                    // pairs the scheme with its built root model.
                                    List<OfferSchemeData> offerS = new List<OfferSchemeData>();
                                    offerS.Add(new OfferSchemeData(item, _rootMgc));
                                    // The exit callback destroys the built root model's
                                    // GameObject, when one was returned, before ExitModelShow
                                    // runs. This keeps the quoted model from staying in the scene.
                                    obj.GetComponent<OfferPriceViewNew>().Init(offerS, () =>
                                    {
                                        Debug.Log("退出报价！");
                                        if (_rootMgc != null)
                                        {
                                            Destroy(_rootMgc.gameObject);
                                        }

                                        App.Instance.ExitModelShow();
                                    });
                                });
                            });
                        break;
                    default:
                        UIMgr.Instance.Close("LoadingView"); //关闭加载界面
                        Debug.Log("无法进行报价");
                        break;
                }
            }
            else
            {
                UIMgr.Instance.Close("LoadingView"); //关闭加载界面
                Debug.Log("数据丢失！无法报价！");
            }
        });
    }

    #endregion

    #endregion

    #region 分享到微信

    /// <summary>
    /// Builds one ShareBatchData for the given schemes after DataPool confirms their data. Each
    /// non-null scheme adds its packet id and one ShareProperty, in list order, and null entries
    /// are skipped. A null list invokes CallBack(null) at once. If the data check fails, CallBack
    /// is not invoked.
    /// </summary>
    public void GetShareInfo(List<BelraDor.BasicComponent> schems, Action<ShareBatchData> CallBack)
    {
        if (schems == null)
        {
            Debug.Log("方案数据为空");
            CallBack.Invoke(null);
            return;
        }

        DataPool.Instance.CheckData(schems, (isOk) =>
        {
            // LoadingView is closed on both outcomes of the check, although this method never
            // opens it.
            UIMgr.Instance.Close("LoadingView");
            if (isOk)
            {
                ShareBatchData batch = new ShareBatchData();
                foreach (var item in schems)
                {
                    if (item == null)
                    {
                        continue;
                    }

                    batch.packet_id.Add(item.packet_id);
                    // remark is a batch-level field, so setting it on each pass leaves it empty no
                    // matter how many schemes there are.
                    batch.remark = "";

                    ShareProperty tempProperty = new ShareProperty();
                    tempProperty.id = item.packet_id;
                    tempProperty.text = item.name;
                    // The image field holds the file name taken from the thumbnail URL, not the
                    // URL itself.
                    tempProperty.image = CommFuns.GetFileNameForUrl(item.thumbnail, true);

                    var json = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(item, true)));
                    var type = JsonHelper.ConvertClass<SchemeDataType>(json);
                    List<BelraDor.AttributeData> attributeDatas = new List<BelraDor.AttributeData>();
                    // Attributes come from the scheme's FCL data. A free-placement scene uses only
                    // its first FCL. A scene with no FCLs, or any type not listed, leaves the list
                    // empty, so the property is added without extra attributes.
                    switch (type.type)
                    {
                        case (int) Enumdata.Whole_House: //户型
                        case (int) Enumdata.TwoDShop:
                            FCL temp = JsonHelper.ConvertClass<FCL>(json);
                            attributeDatas = GetPropertyForFCL(temp);
                            break;
                        case (int) Enumdata.FreeShop: //自由摆放
                            SceneData scene = JsonHelper.ConvertClass<SceneData>(json);
                            if (scene.fcls.Count > 0)
                            {
                                attributeDatas = GetPropertyForFCL(scene.fcls[0]);
                            }

                            break;
                    }

                    if (attributeDatas.Count > 0)
                    {
                        tempProperty.attributes.AddRange(attributeDatas);
                    }

                    // Logs every attribute on the property as key:value. This includes any the
                    // ShareProperty constructor may have added before the AddRange.
                    foreach (var arr in tempProperty.attributes)
                    {
                        Debug.Log(arr.key + ":" + arr.Value);
                    }

                    batch.property.Add(tempProperty);
                }

                CallBack.Invoke(batch);
            }
        });
    }

    /// <summary>
    /// FCL获取主材属性
    /// </summary>
    private List<BelraDor.AttributeData> GetPropertyForFCL(FCL fCL)
    {
        // A null FCL yields an empty list. The share property then gets no attributes from it.
        List<BelraDor.AttributeData> listArr = new List<BelraDor.AttributeData>();
        if (fCL == null)
        {
            return listArr;
        }

        // There are four buckets. shellIds holds cabinet-shell texture ids. doorsComponent maps
        // each door component id to the texture ids of the door and its non-handle parts. handle
        // maps each handle component id to its texture ids. otherIds holds the ids of the other
        // components. Contains checks remove duplicates and keep first-seen order.
        List<long> shellIds = new List<long>();
        Dictionary<long, List<long>> doorsComponent = new Dictionary<long, List<long>>();
        Dictionary<long, List<long>> handle = new Dictionary<long, List<long>>();
        List<long> otherIds = new List<long>();
        // The same gathering is repeated for the FCL's own column arks, its door components and
        // every side. A change to one walk must be made to all of them.
        foreach (var item in fCL.columnArks)
        {
            foreach (var tex in item.shellComponent.textureIDs)
            {
                if (!shellIds.Contains(tex))
                {
                    shellIds.Add(tex);
                }
            }

            if (item.doors.Count > 0)
            {
                foreach (var door in item.doors)
                {
                    // componentID is a string parsed with long.Parse. A non-numeric id throws
                    // FormatException, which nothing in this method catches.
                    long doorId = long.Parse(door.doorComponent.componentID);
                    if (!doorsComponent.ContainsKey(doorId))
                    {
                        doorsComponent.Add(doorId, new List<long>());
                    }

                    foreach (var tex in door.doorComponent.textureIDs)
                    {
                        if (!doorsComponent[doorId].Contains(tex))
                        {
                            doorsComponent[doorId].Add(tex);
                        }
                    }

                    foreach (var com in door.components)
                    {
                        long comId = long.Parse(com.componentID);
                        // A part missing from the local component dictionary is skipped entirely.
                        // Its textures go neither to handles nor to the door.
                        BelraDor.BasicComponent comTemp = ConfigDataManger.Instance.GetLocalComponentDicForID(comId);
                        if (comTemp != null)
                        {
                            // A part counts as a handle when its identity string equals the
                            // integer value of TypeIdentity.Handle written as text.
                            if (comTemp.identity == ((int) TypeIdentity.Handle).ToString())
                            {
                                if (!handle.ContainsKey(comId))
                                {
                                    handle.Add(comId, new List<long>());
                                }

                                foreach (var tex in com.textureIDs)
                                {
                                    if (!handle[comId].Contains(tex))
                                    {
                                        handle[comId].Add(tex);
                                    }
                                }
                            }
                            else
                            {
                                foreach (var tex in com.textureIDs)
                                {
                                    // Textures of non-handle parts are merged into the list of the
                                    // door that holds them. That door's entry was already created
                                    // above, so the indexer cannot miss.
                                    if (!doorsComponent[doorId].Contains(tex))
                                    {
                                        doorsComponent[doorId].Add(tex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // For other components, only their own ids are collected, not their textures. Their names
        // are later listed without a texture part.
        if (fCL.otherComponents != null)
        {
            foreach (var com in fCL.otherComponents)
            {
                long comId = long.Parse(com.componentID);
                if (!otherIds.Contains(comId))
                {
                    otherIds.Add(comId);
                }
            }
        }

        // Door components placed directly on the FCL are merged into the same door and handle maps
        // as doors inside column arks. The same door id from both places ends up as one entry.
        foreach (var door in fCL.doorComponents)
        {
            long doorId = long.Parse(door.doorComponent.componentID);
            if (!doorsComponent.ContainsKey(doorId))
            {
                doorsComponent.Add(doorId, new List<long>());
            }

            foreach (var tex in door.doorComponent.textureIDs)
            {
                if (!doorsComponent[doorId].Contains(tex))
                {
                    doorsComponent[doorId].Add(tex);
                }
            }

            foreach (var com in door.components)
            {
                long comId = long.Parse(com.componentID);
                BelraDor.BasicComponent comTemp = ConfigDataManger.Instance.GetLocalComponentDicForID(comId);
                if (comTemp != null)
                {
                    if (comTemp.identity == ((int) TypeIdentity.Handle).ToString())
                    {
                        if (!handle.ContainsKey(comId))
                        {
                            handle.Add(comId, new List<long>());
                        }

                        foreach (var tex in com.textureIDs)
                        {
                            if (!handle[comId].Contains(tex))
                            {
                                handle[comId].Add(tex);
                            }
                        }
                    }
                    else
                    {
                        foreach (var tex in com.textureIDs)
                        {
                            if (!doorsComponent[doorId].Contains(tex))
                            {
                                doorsComponent[doorId].Add(tex);
                            }
                        }
                    }
                }
            }
        }


        // Each side repeats the top-level walk, so a door or texture that appears on several sides
        // is still listed once.
        if (fCL.fCLSides != null)
        {
            foreach (var side in fCL.fCLSides)
            {
                foreach (var item in side.columnArks)
                {
                    foreach (var tex in item.shellComponent.textureIDs)
                    {
                        if (!shellIds.Contains(tex))
                        {
                            shellIds.Add(tex);
                        }
                    }

                    if (item.doors.Count > 0)
                    {
                        foreach (var door in item.doors)
                        {
                            long doorId = long.Parse(door.doorComponent.componentID);
                            if (!doorsComponent.ContainsKey(doorId))
                            {
                                doorsComponent.Add(doorId, new List<long>());
                            }

                            foreach (var tex in door.doorComponent.textureIDs)
                            {
                                if (!doorsComponent[doorId].Contains(tex))
                                {
                                    doorsComponent[doorId].Add(tex);
                                }
                            }

                            foreach (var com in door.components)
                            {
                                long comId = long.Parse(com.componentID);
                                BelraDor.BasicComponent comTemp = ConfigDataManger.Instance.GetLocalComponentDicForID(comId);
                                if (comTemp != null)
                                {
                                    if (comTemp.identity == ((int) TypeIdentity.Handle).ToString())
                                    {
                                        if (!handle.ContainsKey(comId))
                                        {
                                            handle.Add(comId, new List<long>());
                                        }

                                        foreach (var tex in com.textureIDs)
                                        {
                                            if (!handle[comId].Contains(tex))
                                            {
                                                handle[comId].Add(tex);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (var tex in com.textureIDs)
                                        {
                                            if (!doorsComponent[doorId].Contains(tex))
                                            {
                                                doorsComponent[doorId].Add(tex);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (var com in side.otherComponents)
                {
                    long comId = long.Parse(com.componentID);
                    if (!otherIds.Contains(comId))
                    {
                        otherIds.Add(comId);
                    }
                }

                foreach (var door in side.doorComponents)
                {
                    long doorId = long.Parse(door.doorComponent.componentID);
                    if (!doorsComponent.ContainsKey(doorId))
                    {
                        doorsComponent.Add(doorId, new List<long>());
                    }

                    foreach (var tex in door.doorComponent.textureIDs)
                    {
                        if (!doorsComponent[doorId].Contains(tex))
                        {
                            doorsComponent[doorId].Add(tex);
                        }
                    }

                    foreach (var com in door.components)
                    {
                        long comId = long.Parse(com.componentID);
                        BelraDor.BasicComponent comTemp = ConfigDataManger.Instance.GetLocalComponentDicForID(comId);
                        if (comTemp != null)
                        {
                            if (comTemp.identity == ((int) TypeIdentity.Handle).ToString())
                            {
                                if (!handle.ContainsKey(comId))
                                {
                                    handle.Add(comId, new List<long>());
                                }

                                foreach (var tex in com.textureIDs)
                                {
                                    if (!handle[comId].Contains(tex))
                                    {
                                        handle[comId].Add(tex);
                                    }
                                }
                            }
                            else
                            {
                                foreach (var tex in com.textureIDs)
                                {
                                    if (!doorsComponent[doorId].Contains(tex))
                                    {
                                        doorsComponent[doorId].Add(tex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Each non-empty bucket adds one AttributeData with a fixed key. The order is always
        // shell, doors, handles, then other components, and empty buckets add nothing.
        if (shellIds.Count > 0)
        {
            BelraDor.AttributeData tempArr = new BelraDor.AttributeData();
            tempArr.key = "柜体颜色";
            tempArr.Value = GetComponentName(shellIds);
            listArr.Add(tempArr);
        }

        if (doorsComponent.Count > 0)
        {
            BelraDor.AttributeData tempArr = new BelraDor.AttributeData();
            tempArr.key = "门板型号";
            tempArr.Value = GetComponentName(doorsComponent);
            listArr.Add(tempArr);
        }

        if (handle.Count > 0)
        {
            BelraDor.AttributeData tempArr = new BelraDor.AttributeData();
            tempArr.key = "拉手型号";
            tempArr.Value = GetComponentName(handle);
            listArr.Add(tempArr);
        }

        if (otherIds.Count > 0)
        {
            BelraDor.AttributeData tempArr = new BelraDor.AttributeData();
            tempArr.key = "成品家具";
            tempArr.Value = GetComponentName(otherIds);
            listArr.Add(tempArr);
        }

        return listArr;
    }

    /// <summary>
    /// 获取主材名字
    /// </summary>
    private string GetComponentName(Dictionary<long, List<long>> components)
    {
        // A null map, or one with no entries, gives an empty string.
        if (components == null || components.Values.Count < 1)
        {
            return "";
        }

        string arr = "";
        // Each key found locally becomes ";name(" plus its texture names plus ")". Keys that are
        // not found drop out along with their textures. With {10:[1,2], 20:[3]} and names Door,
        // Oak, Ash, Panel, Pine, the result is "Door(Oak,Ash);Panel(Pine)". A door with no
        // resolved textures shows as "Door()".
        foreach (var item in components)
        {
            BelraDor.BasicComponent temp = ConfigDataManger.Instance.GetLocalComponentDicForID(item.Key);
            if (temp != null)
            {
                arr += ";" + temp.name + "(";
                arr += GetComponentName(item.Value) + ")";
            }
        }
        // Substring(1) removes only the leading separator. If no key resolved, arr is empty and is
        // returned as is.
        if(arr.Length>0)
            return arr.Substring(1);
        else
            return arr;
        
    }

    /// <summary>
    /// 获取主材名字
    /// </summary>
    private string GetComponentName(List<long> ids)
    {
        if (ids == null || ids.Count < 1)
        {
            return "";
        }

        // Builds a comma-joined list of the names of ids found locally, skipping the rest. For
        // [1,2,3] where only 2 is missing, the names of 1 and 3 give "Oak,Pine".
        string arr = "";
        foreach (var item in ids)
        {
            BelraDor.BasicComponent temp = ConfigDataManger.Instance.GetLocalComponentDicForID(item);
            if (temp != null)
            {
                arr += "," + temp.name;
            }
        }

        if(arr.Length>0)
            return arr.Substring(1);
        else
            return arr;
        
    }

    /// <summary>
    /// 检查分享内容
    /// </summary>
    /// <param name="urlStr"></param>
    public bool CheckShare(string urlStr)
    {
        // Returns true only when the text is non-empty, contains one of the two share host names,
        // and GetListForStrSpace with separators '?' and '&' yields at least three parts. It does
        // not check what those parts contain.
        if (string.IsNullOrEmpty(urlStr))
        {
            return false;
        }

        if (!urlStr.Contains("share.homeplanner.example") && !urlStr.Contains("share.homeplanner-global.example"))
        {
            return false;
        }

        List<string> arr = CommFuns.GetListForStrSpace(urlStr, new [] {'?', '&'});
        if (arr.Count < 3)
        {
            Debug.Log("数据不正确");
            return false;
        }

        return true;
    }

    /// <summary>
    /// 检查分享内容并打开
    /// </summary>
    /// <param name="urlStr"></param>
    public void CheckOpenShare(string urlStr)
    {
        // Applies the same three checks as CheckShare, so a string that passes CheckShare reaches
        // the parsing below.
        if (string.IsNullOrEmpty(urlStr))
        {
            return;
        }

        if (!urlStr.Contains("share.homeplanner.example") && !urlStr.Contains("share.homeplanner-global.example"))
        {
            return;
        }

        List<string> arr = CommFuns.GetListForStrSpace(urlStr, new [] {'?', '&'});
        if (arr.Count < 3)
        {
            Debug.Log("数据不正确");
            return;
        }

        // The try covers only the parsing and the start of the request. An exception thrown later
        // inside a response callback is not caught here.
        try
        {
            ReqMultiShare req = new ReqMultiShare();
            // Part 1 must be "id=" followed by a number, and part 2 is read as the hash with
            // "hash=" removed. This depends on id coming before hash. A wrong order or a
            // non-numeric id throws and is logged below.
            req.id = long.Parse(arr[1].Replace("id=", ""));
            req.hash = arr[2].Replace("hash=", "");
            
            // Login state picks the endpoint, Union when logged out and Share when logged in. The
            // response is handled the same way in both cases.
            bool isLogin = ConfigDataManger.Instance.isAlreadyLogin;
            
            if (!isLogin)
            {
                APIRequest.Instance.APIRequestForJson<ReqMultiShare, RetMultiShare>("https://v2.api.homeplanner.example/Union/getMultiShareItem", req, (isOK, retMultiShare) =>//没有登录
                {
                    if (!isOK)
                    {
                        Debug.LogError("返回数据为空！");
                        return;
                    }

                    // The view opens only when the response holds at least one shared item. The
                    // clipboard is emptied after the view is set up.
                    if (retMultiShare != null && retMultiShare.shared_data.Count > 0)
                    {
                        UIMgr.Instance.Open("GetMultiShareView", false, obj =>
                        {
                            obj.GetComponent<GetMultiShareView>().Init(retMultiShare);
                            UniClipboard.SetText("");
                        });
                    }

                }, null, true);

            }
            else
            {
                APIRequest.Instance.APIRequestForJson<ReqMultiShare, RetMultiShare>("https://v2.api.homeplanner.example/Share/getMultiShareItem", req, (isOK, retMultiShare) =>//登录用户
                {
                    if (!isOK)
                    {
                        Debug.LogError("返回数据为空！");
                        return;
                    }

                    if (retMultiShare != null && retMultiShare.shared_data.Count > 0)
                    {
                        UIMgr.Instance.Open("GetMultiShareView", false, obj =>
                        {
                            obj.GetComponent<GetMultiShareView>().Init(retMultiShare);
                            UniClipboard.SetText("");
                        });
                    }

                }, null, true);

            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
        
    }
    
    #endregion
    
    #region 退出登录确认
    
    public void LogOutAffirm()
    {
        // On a successful logout, clears the user status, saved name, password and token, and
        // saves the config before clearing data and switching to the Login stage. On failure
        // nothing changes.
        APIRequest.Instance.UserLogout((isSucceed) =>
        {
            if (isSucceed)
            {
                ConfigDataManger.Instance.userInfoStatus = null;
                ConfigDataManger.Instance.userConfig.userName = null;
                ConfigDataManger.Instance.userConfig.userPassword = null;
                ConfigDataManger.Instance.userConfig.token = null;
                // Saving here writes the config with the credentials already nulled, so the stored
                // copy no longer holds them.
                ConfigDataManger.Instance.SaveUserConfig();
            
                ConfigDataManger.Instance.ClearData();
                StageMgr.Instance.ChangeStage(EStage.Login);
            }
        });

    }

    #endregion
    
    #region 提示信息窗口

    public void HintInfoWindow(string id)
    {
        // Shows the localized text for id with 3f as SetInit's second argument, where
        // PermissionHintInfoWindow passes 1f.
        UIMgr.Instance.Open("HintInfoView", false, obj2 => { obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(id), 3f); });
    }
    public void PermissionHintInfoWindow(string id)
    {
        UIMgr.Instance.Open("PermissionHintInfoView", false, obj2 => { obj2.GetComponent<PermissionHintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(id), 1f); });
    }

    public void AffirmFrameView(string id, Action<bool> CallBack)
    {
        // Forwards the user's choice to CallBack. A null CallBack is allowed, and the choice is
        // then dropped.
        UIMgr.Instance.Open("AffirmFrameView", false,
            obj2 =>
            {
                obj2.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(id), (isOK) =>
                {
                    CallBack?.Invoke(isOK);
                });
            });

    }
    
    
    

    public void HintFrameWindow(string id, Action CallBack = null)
    {
        // CallBack is handed to HintFrameView unchanged and may be null.
        UIMgr.Instance.Open("HintFrameView", false, obj2 => { obj2.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(id), CallBack); });
    }

    #endregion
    
    #region 获取钻石

    /// <summary>
    /// 获取钻石
    /// </summary>
    /// <param name="value"></param>
    public void GainDiamondView(int value)
    {
        UIMgr.Instance.Open("GainDiamondView", false, (obj) =>
        {
            // The value is passed straight to GainDiamondView.Init with no check here.
            obj.GetComponent<GainDiamondView>().Init(value);
        });
    }

    #endregion
    
    #region 开始监听

    /// <summary>
    /// Only the latest coroutine handle is kept. Calling OpenFrameCallBack twice leaves the first
    /// loop running after OffFrameCallBack stops the second.
    /// </summary>
    private Coroutine openFrame;
    
    public void OpenFrameCallBack(Action _UpdateCallBack = null)
    { 
        openFrame=StartCoroutine(FrameCounterCoroutine(_UpdateCallBack));
    }

    public void OffFrameCallBack()
    { 
        // The handle is not cleared after stopping, so a second call stops an already-stopped
        // coroutine.
        if (openFrame != null)
            StopCoroutine(openFrame);
    }
    /// <summary>
    /// Yields before the first call, so the callback first runs on the next frame and then once a
    /// frame. The loop never ends by itself; Unity stops it when StopCoroutine runs or this object
    /// is disabled or destroyed.
    /// </summary>
    public IEnumerator FrameCounterCoroutine(Action _UpdateCallBack = null)
    {
        while (true)
        {
            yield return null;
            _UpdateCallBack?.Invoke();
        }
    }
    #endregion

}
