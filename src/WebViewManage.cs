/*
 * Opens web pages in the CanvasWebView UI and turns the JSON messages a page sends into app
 * actions. Open keeps the opened view in canvasWebView, which ParseSelleVelData then uses. Each
 * message is parsed as a RequestBase and dispatched on its code. Codes 10000 to 10003 log out or
 * change the drag mode and leave the page visible. Every other code hides the page first, and
 * codes 2 and 3 bind or look up material for the photo named in the message's result.
 */
using System.Collections.Generic;
using UnityEngine;
using BelraDor;
using Sellevel;
using ZalreRen;
using NorbeVan;

/// <summary>
/// 网页管理器
/// </summary>
public class WebViewManage : SingletonMono<WebViewManage>
{
    /// <summary>
    /// Holds the view opened most recently, so messages from any page act on this one.
    /// </summary>
    CanvasWebView canvasWebView;

    /// <summary>
    /// Only id 1 routes the page's messages to ParseSelleVelData. Any other id ignores them.
    /// </summary>
    public void Open(string url, int id = 0)
    {
        UIMgr.Instance.Open("CanvasWebView", false, (obj1) =>
        {
            // canvasWebView is assigned only inside this callback, so ParseSelleVelData depends on
            // it having run.
            canvasWebView = obj1.GetComponent<CanvasWebView>();
            canvasWebView.Init(url, (data) =>
            {
                if (id == 1)
                {
                    ParseSelleVelData(data);
                }
            });

        });
        
    }

    /// <summary>
    /// 解析相关数据
    /// </summary>
    /// <param name="_data"></param>
    public void ParseSelleVelData(string _data)
    {
        BelraDor.RequestBase baseData = ZalreRen.JsonHelper.ConvertClass<BelraDor.RequestBase>(_data);
        // Text that does not convert to a RequestBase is ignored.
        if (baseData == null)
        {
            return;
        }
        if (baseData.code == 10000)
        {
            //注销登录
            Debug.Log("返回登陆页面");
            UIMgr.Instance.CloseAll(false);
            PopupWindowManage.Instance.LogOutAffirm();
            return;
        }
        else if (baseData.code == 10001)
        {
            canvasWebView.SetDragToScroll();
            return;
        }
        else if (baseData.code == 10002)
        {
            canvasWebView.SetDragWithinPage();
            return;
        }
        else if (baseData.code == 10003)
        {
            App.Instance.LogOutAffirm();
            return;
        }
        // Codes past this point hide the page. Only a successful bind in the code 2 path shows it
        // again, so code 3, code 10, unknown codes and non-enterprise code 2 leave it hidden.
        canvasWebView.HideView();
        switch (baseData.code)
        {
            case 2:
            case 3:
                {
                    if (UIMgr.Instance.GetCacheUI("AffirmFrameView_OneLevel") != null)
                    {
                        UIMgr.Instance.Close("AffirmFrameView_OneLevel");
                    }
                    // result is converted to a PhotosConfig, whose id identifies the photo in both
                    // branches.
                    PhotosConfig photosConfig = JsonHelper.ObjectToClass<PhotosConfig>(baseData.result);
                    Debug.Log(photosConfig.id);
                    if (baseData.code == 2)
                    {
                        // Binding is offered only to the enterprise account type, which picks a
                        // material from the catalogue tree rooted at fclCatalogueRoot; other users
                        // get hint 71.
                        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.企业账号)
                        {
                            List<Config.Catalogue> cataloguesAll = new List<Config.Catalogue>();
                            cataloguesAll.Add(ConfigDataManger.Instance.fclCatalogueRoot);
                            UIMgr.Instance.Open("ComSelectView", false, (data) =>
                            {
                                ComSelectView selectView = data.gameObject.GetComponent<ComSelectView>();
                                selectView.Init(cataloguesAll, false, (bc) =>
                                {
                                    // A null selection means nothing was chosen, so no request is
                                    // sent and the page stays hidden.
                                    if (bc != null)
                                    {
                                        Debug.Log("绑定方案数据:" + bc.id + "。图册数据：" + photosConfig.id);
                                        BindData bindData = new BindData();
                                        bindData.material_id = bc.id;
                                        bindData.photo_id = photosConfig.id;
                                        // Sends the chosen material id with the photo id. On
                                        // success hint 123 appears, and closing it shows the page
                                        // again.
                                        APIRequest.Instance.APIRequestForJsonNotReturn<BindData>("http://api.example/Material/SellevelBindPhoto", bindData,
                                            (isOk) =>
                                            {
                                                if (isOk)
                                                {
                                                    PopupWindowManage.Instance.HintFrameWindow("123", () =>
                                                    {
                                                        canvasWebView.ShowView();
                                                    });
                                                }
                                            }, null);
                                    }
                                });
                            });
                            
                        }
                        else
                        {
                            PopupWindowManage.Instance.HintFrameWindow("71");
                        }
                    }
                    else
                    {
                        // Code 3 sends only the photo id and opens the returned BasicComponent; a
                        // failed or empty reply changes nothing on screen.
                        BindData bindData = new BindData();
                        bindData.photo_id = photosConfig.id;
                        APIRequest.Instance.APIRequestForJson<BindData, BasicComponent>("http://api.example/Material/GetSellevelPhotoMaterial", bindData,
                            (isOk, data) =>
                            {
                                if (isOk && data != null)
                                {
                                    GameManager.Instance.OpenBasicComponent(data);
                                }
                            }, null);
                    }

                    break;
                }
            case 10:
                {
                   
                    break;
                }
            default:
                break;
        }
    }


}
