/*
 * Shows the saved schemes (BasicComponent entries) that belong to one customer, gathered across a
 * set of catalogues, in a recycling multi-scroller. Init stores the catalogues and customer and
 * calls GetCustomerDataById_, which filters the components and passes them to InitList. InitList
 * sorts them and installs the row builder that wires each row's open, delete, rename, pin, update
 * and remove actions. A shared selection list feeds the share, quote and remove buttons, and every
 * change to it goes through CurSelectChange so their interactable state stays in step. OnRefresh
 * and the button handlers rely on Init having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommFun;
using ModelClass;
using DG.Tweening;
using Config;
using Scheme;
using UnityEngine.Events;
using BelraDor;

public class SchemeView : UIBase
{
    public Button btnClose;
    public CustomerInfo currCustomerInfo;

    public Text textName;
    public Text textPhone;
    public Text textAdd;

    /// <summary>
    /// Components shown for the current customer, in display order; row index num in the scroller
    /// maps directly to this list.
    /// </summary>
    private List<BasicComponent> currShowProjectList = new List<BasicComponent>();
    /// <summary>
    /// Components ticked by the user; it holds no duplicates because each add checks Contains
    /// first.
    /// </summary>
    private List<BasicComponent> currSelectSchems = new List<BasicComponent>();
    public Toggle togSelectAll;
    public Button btnShare;
    public Button btnQuote;
    public Button btnSummaryQuote;
    public Button btnRemove;
    public UIMultiScroller uiMultiScroller;
    public Catalogue currCatalogue = null;
    public List<Catalogue> currCatalogues;
    public GameObject objZero;
    ClassifyType currClassifyType;

    private void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnShare.onClick.AddListener(ShareSelect);

        if (btnQuote != null)
            btnQuote.onClick.AddListener(QuoteSelect);

        if (btnSummaryQuote != null)
            btnSummaryQuote.onClick.AddListener(SummaryQuote);

        if (btnRemove != null)
            btnRemove.onClick.AddListener(RemoveSelect);

        // Select-all ticks only rows for components with mode 1 that the user owns, the same rule
        // that decides whether a row's toggle is shown at all.
        togSelectAll.onValueChanged.AddListener((bool b) => {
            // Only the row objects that currently exist are updated here; rows built later read
            // their state from currSelectSchems in the row builder.
            foreach (var item in uiMultiScroller._itemList)
            {
                var row = item.GetComponent<CatalogComItem>();
                row.togSelect.isOn = b && row.currBC != null && row.currBC.mode == 1 && row.currBC.owner;
            }

            if (b)
                AddCurrSelects(currShowProjectList.FindAll(x => x != null && x.mode == 1 && x.owner));
            else
                ClearCurrSelect();
        });
    }

    /// <summary>
    /// 清空选中
    /// </summary>
    private void ClearCurrSelect()
    {
        currSelectSchems.Clear();
        CurSelectChange();
    }

    /// <summary>
    /// 移除选中
    /// </summary>
    /// <param name="item"></param>
    private void DeleteCurrSelect(BasicComponent item)
    {
        if (currSelectSchems.Contains(item))
        {
            currSelectSchems.Remove(item);
            CurSelectChange();
        }
    }

    /// <summary>
    /// 添加集合选中
    /// </summary>
    /// <param name="items"></param>
    private void AddCurrSelects(List<BasicComponent> items)
    {
        foreach (var item in items)
        {
            if (!currSelectSchems.Contains(item))
                currSelectSchems.Add(item);
        }

        CurSelectChange();
    }

    /// <summary>
    /// 添加选中
    /// </summary>
    /// <param name="item"></param>
    private void AddCurrSelect(BasicComponent item)
    {
        if (!currSelectSchems.Contains(item))
        {
            currSelectSchems.Add(item);
            CurSelectChange();
        }
    }

    /// <summary>
    /// 检查按钮能否使用
    /// </summary>
    private void CurSelectChange()
    {
        // Share and remove need at least one selection, while quote also needs every selected
        // entry to pass CanQuote.
        btnShare.interactable = currSelectSchems.Count != 0;

        if (btnQuote != null)
            btnQuote.interactable = CanQuote();

        if (btnRemove != null)
            btnRemove.interactable = currSelectSchems.Count != 0;
    }

    /// <summary>
    /// 检查是否能够报价
    /// </summary>
    /// <returns></returns>
    private bool CanQuote()
    {
        // An empty selection cannot be quoted. Otherwise a single entry whose classify type is not
        // ClassifyType.整柜 disables quoting for the whole set.
        if (currSelectSchems == null || currSelectSchems.Count == 0)
            return false;

        foreach (var item in currSelectSchems)
        {
            if (item.GetClassifyType() != ClassifyType.整柜)
                return false;
        }

        return true;
    }

    public void Init(List<Catalogue> _catalogues, CustomerInfo _customerInfo)
    {
        currCatalogues = _catalogues;
        // Running this before any data is loaded starts the view with the selection-dependent
        // buttons disabled.
        CurSelectChange();
        currCustomerInfo = _customerInfo;

        if (btnRemove != null)
            btnRemove.gameObject.SetActive(currCustomerInfo != null && currCustomerInfo.id != "0");

        textName.text = currCustomerInfo.name;
        textPhone.text = currCustomerInfo.phone;
        textAdd.text = currCustomerInfo.address;

        GetCustomerDataById_(currCustomerInfo.id);
    }

    public override void OnRefresh()
    {
        // The reload rebuilds the scroller, so the normalized scroll position is saved first and
        // restored afterwards to keep the user's place.
        Vector2 scrollPos = uiMultiScroller.scrollRect.normalizedPosition;
        GetCustomerDataById_(currCustomerInfo.id);
        uiMultiScroller.scrollRect.normalizedPosition = scrollPos;
    }

    /// <summary>
    /// 获取客户数据
    /// </summary>
    /// <param name="customerID"></param>
    public void GetCustomerDataById_(string customerID)
    {
        currShowProjectList.Clear();
        List<BasicComponent> li1 = new List<BasicComponent>();
        for (int i = 0; i < currCatalogues.Count; i++)
        {
            // Components from every catalogue in currCatalogues are merged into one list before
            // filtering by customer.
            List<BasicComponent> li = ConfigDataManger.Instance.GetLocalComponentForCID(currCatalogues[i].id);
            if (li.Count > 0)
            {
                li1.AddRange(li);
            }
        }
        // Id "0" shows schemes whose customer_id the config manager does not recognise as an
        // existing customer, which covers those that were removed from a customer.
        if (customerID == "0")
        {
            for (int i = 0; i < li1.Count; i++)
            {
                if (!ConfigDataManger.Instance.IsHaveCustomerForID(li1[i].customer_id))
                {
                    currShowProjectList.Add(li1[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < li1.Count; i++)
            {

                if (li1[i].customer_id == customerID)
                {
                    currShowProjectList.Add(li1[i]);
                }

            }
        }

        Debug.Log("客户id=" + customerID + "方案数量为:" + currShowProjectList.Count.ToString());
        InitList(currShowProjectList);
    }

    public void GetCustomerDataById(string customerID)
    {
        currShowProjectList.Clear();
        // Single-catalogue variant of GetCustomerDataById_: it filters only currCatalogue's
        // components by the same customer rules, so currCatalogue must be set before calling it.
        List<BasicComponent> li = ConfigDataManger.Instance.GetLocalComponentForCID(currCatalogue.id);
        if (customerID == "0")
        {
            foreach (var item in li)
            {
                if (!ConfigDataManger.Instance.IsHaveCustomerForID(item.customer_id))
                {
                    currShowProjectList.Add(item);
                }
            }
        }
        else
        {
            foreach (var item in li)
            {
                if (item.customer_id == customerID)
                {
                    currShowProjectList.Add(item);
                }
            }
        }
        InitList(currShowProjectList);
    }

    /// <summary>
    /// 删除方案项
    /// </summary>
    /// <param name="list"></param>
    /// <param name="temp"></param>
    /// <param name="uiscroll"></param>
    private void DeleteSchemViewItem(List<BasicComponent> list, BasicComponent temp, UIMultiScrollIndex uiscroll)
    {
        // The list and scroller change only after the local delete succeeds. The entry is
        // deselected even when it was not found in the list.
        if (ConfigDataManger.Instance.DeleteLocalComponent(temp))
        {
            if (list.Remove(temp))
            {
                uiMultiScroller.DelItem(uiscroll);
                UIMgr.Instance.Open("HintInfoView", false, (obj2) =>
                {
                    obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"), 3f);
                });
            }
            DeleteCurrSelect(temp);
        }
    }

    /// <summary>
    /// 初始化方案
    /// </summary>
    /// <param name="list"></param>
    private void InitList(List<BasicComponent> list)
    {
        // Sorting by ref may replace list, and the row builder below captures this sorted list. A
        // rebuild also clears the selection, since rows are recreated.
        ConfigDataManger.Instance.SortList(ref list);
        ClearCurrSelect();
        // The scroller calls this for each row it fills, passing the row object and its data
        // index; all actions below read item.currBC, the component bound to that row.
        uiMultiScroller.ACT_Add = (GameObject obj, int num) =>
        {
            BasicComponent temp = list[num];
            CatalogComItem item = obj.GetComponent<CatalogComItem>();
            var uiscroll = obj.GetComponent<UIMultiScrollIndex>();

            item.Init(temp, () => {
                if (item.currBC != null)
                {
                    // A loading screen is shown, and the component is opened half a second later.
                    UIMgr.Instance.Open("LoadingView", false, (obj1) => {
                        obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
                    });
                    DOVirtual.DelayedCall(0.5f, () =>
                    {
                        GameManager.Instance.OpenBasicComponent(item.currBC);
                    });
                }
            }, () =>
            {//删除

                UIMgr.Instance.Open("AffirmFrameView", false, (obj1) =>
                {
                    obj1.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("112"), (bool isSucc) => {
                        if (isSucc)
                        {
                            item.ConfirmDelete();
                            // Schemes with mode -1 are deleted only locally. Any other mode is
                            // deleted on the server first, and the local delete runs only when the
                            // server reports success.
                            if (item.currBC.mode == -1)
                            {
                                DeleteSchemViewItem(list, item.currBC, item.uiScrollIndex);
                            }
                            else
                            {
                                DeComponent one = new DeComponent();
                                one.id = item.currBC.id;

                                UIMgr.Instance.Open("LoadingView");
                                APIRequest.Instance.DeleteComponentItem(one, (bool isOK) =>
                                {
                                    UIMgr.Instance.Close("LoadingView");
                                    if (!isOK)
                                        return;
                                    else
                                        DeleteSchemViewItem(list, item.currBC, item.uiScrollIndex);
                                });
                            }


                        }
                    });
                });
            }, () =>
            {//重命名

                // The save dialog depends on the catalogue's classify type; types other than the
                // three listed do nothing.
                currClassifyType = ConfigDataManger.Instance.GetClassifyTypeForCatalogueID(item.currBC.cid);
                switch (currClassifyType)
                {
                    case ClassifyType.整柜:
                        UIMgr.Instance.Open("SaveProjectView", false, (obj1) =>
                        {
                            Catalogue cl = ConfigDataManger.Instance.GetCatalogueForID(item.currBC.cid);
                            obj1.GetComponent<SaveProjectView>().InitView(item.currBC, cl, (ProjectInfo info) => {
                                item.Refresh(item.currBC, true);
                                // Saving may move the scheme to another customer; in that case it
                                // no longer belongs to this view, so its row is removed and it is
                                // deselected.
                                if (item.currBC.customer_id != currCustomerInfo.id)
                                {
                                    if (list.Remove(item.currBC))
                                    {
                                        DeleteCurrSelect(item.currBC);
                                        uiMultiScroller.DelItem(item.uiScrollIndex);
                                    }
                                }

                            }, null);
                        });
                        break;
                    case ClassifyType.场景:
                        UIMgr.Instance.Open("SceneSaveProjectView", false, (obj1) =>
                        {
                            Catalogue cl = ConfigDataManger.Instance.GetCatalogueForID(temp.cid);
                            obj1.GetComponent<SceneSaveProjectView>().InitView(temp, cl, (ProjectInfo info, Catalogue ca) => {
                                item.Refresh(temp, true);
                                if (temp.customer_id != currCustomerInfo.id)
                                {
                                    if (list.Remove(item.currBC))
                                    {
                                        DeleteCurrSelect(item.currBC);
                                        uiMultiScroller.DelItem(item.uiScrollIndex);
                                    }
                                }
                                

                            });
                        });
                        break;
                    case ClassifyType.造型:
                        UIMgr.Instance.Open("SaveCusotmEditView", false, (obj1) =>
                        {
                            Catalogue cl = ConfigDataManger.Instance.GetCatalogueForID(item.currBC.cid);
                            obj1.GetComponent<SaveCusotmEditView>().InitView(item.currBC, cl, (ProjectInfo info, Catalogue ca) => {
                                item.Refresh(item.currBC, true);

                                if (item.currBC.customer_id != currCustomerInfo.id)
                                {
                                    if (list.Remove(item.currBC))
                                    {
                                        DeleteCurrSelect(item.currBC);
                                        uiMultiScroller.DelItem(item.uiScrollIndex);
                                    }
                                }


                            });
                        });
                        break;
                    default:
                        break;
                }
            }, () =>
            {//设置置顶

                // Schemes with mode -1 cannot be pinned; a hint is shown instead.
                if (temp.mode == -1)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                    {
                        obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("143"));
                    });

                    return;
                }

                // The layout settings are edited on a deep copy, so the manager's own settings are
                // not changed before the server accepts the request.
                LayoutSetting l1 = CommFun.CommFuns.DeepCopyJson(ConfigDataManger.Instance.layoutSetting);
                l1.SetTop(item.currBC.id);

                APIRequest.Instance.SetLayoutSetting(l1, (bool isok) =>
                {
                    if (isok)
                    {
                        // The outcome is read from the manager's current tops list: if the id is
                        // in it, the row moves to index 0; otherwise it moves to the end. For
                        // example, with 5 rows, pinning the 4th removes it and inserts it at 0.
                        if (ConfigDataManger.Instance.layoutSetting.tops.Contains(temp.id))
                        {
                            if (list.Remove(item.currBC))
                            {
                                var p1 = item.currBC;
                                uiMultiScroller.DelItem(item.uiScrollIndex);
                                list.Insert(0, p1);
                                uiMultiScroller.AddItem(0);
                            }
                        }
                        else
                        {
                            if (list.Remove(item.currBC))
                            {
                                uiMultiScroller.DelItem(item.uiScrollIndex);
                                list.Add(item.currBC);
                                uiMultiScroller.AddItem(uiMultiScroller.DataCount);
                            }
                        }
                    }
                });
            }, null,
                () =>
                {//更新

                    // The row is redrawn with the returned data only when the update reports
                    // success.
                    ExUploadManager.instance.UpdataComponent(item.currBC, (bool isOK1, BasicComponent updateInfo) =>
                    {
                        if (isOK1)
                            item.Refresh(updateInfo, true);
                    });
                },
                true,
                () =>
                {//移出
                    UIMgr.Instance.Open("AffirmFrameView", false, (obj1) =>
                    {
                        obj1.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("181"), (bool isSucc) => {
                            if (isSucc)
                            {
                                // Removing from the customer resets all customer fields to empty
                                // and the id to "0", stamps update_time with the current time, and
                                // saves the change locally.
                                item.currBC.customer_id = "0";
                                item.currBC.customer_name = "";
                                item.currBC.address = "";
                                item.currBC.install_date = "";
                                item.currBC.phone = "";
                                item.currBC.update_time = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
                                if (item.currBC.mode == 1)
                                    item.currBC.isNeedUp = true;
                                ConfigDataManger.Instance.AmendLocalComponent(item.currBC);

                                if (list.Remove(item.currBC))
                                {
                                    DeleteCurrSelect(item.currBC);
                                    uiMultiScroller.DelItem(item.uiScrollIndex);
                                }
                            }
                        });
                    });
                }
            );

            if (item.togSelect != null)
            {
                // The select toggle appears only for mode 1 schemes the user owns, matching the
                // select-all rule.
                item.togSelect.gameObject.SetActive(item.currBC.mode == 1 && item.currBC.owner);
                // Clearing old listeners stops a recycled row from toggling a component it showed
                // before.
                item.togSelect.onValueChanged.RemoveAllListeners();
                item.togSelect.onValueChanged.AddListener((bool isOn) =>
                {
                    OnTogSelectItem(isOn, item.currBC);
                });

                bool b = currSelectSchems.Contains(item.currBC);
                // Setting isOn here can fire the new listener, but Add and Delete both check
                // Contains, so restoring the stored state does not change the selection.
                item.togSelect.isOn = b;
            }
        };
        uiMultiScroller.Init((list.Count));
        // The empty-state object is shown only when the customer has no schemes.
        objZero.gameObject.SetActive(list.Count == 0);
    }

    /// <summary>
    /// 单个选择
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="item"></param>
    private void OnTogSelectItem(bool isOn, BasicComponent item)
    {
        if (isOn)
            AddCurrSelect(item);
        else
            DeleteCurrSelect(item);
    }

    private void RemoveSelect()
    {
        if (currSelectSchems.Count > 0)
        {
            UIMgr.Instance.Open("AffirmFrameView", false, (obj1) =>
            {
                obj1.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("181"), (bool isSucc) => {
                    if (isSucc)
                    {
                        // The loop runs backwards because DeleteCurrSelect removes each entry from
                        // currSelectSchems while the loop walks it.
                        for (int i = currSelectSchems.Count - 1; i >= 0; i--)
                        {
                            BasicComponent item = currSelectSchems[i];
                            item.customer_id = "0";
                            item.customer_name = "";
                            item.address = "";
                            item.install_date = "";
                            item.phone = "";
                            item.update_time = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
                            if (item.mode == 1)
                                item.isNeedUp = true;
                            ConfigDataManger.Instance.AmendLocalComponent(item);
                            DeleteCurrSelect(item);
                        }
                        // A reload follows because the removed schemes now have customer_id "0"
                        // and drop out of this customer's list.
                        OnRefresh();
                    }
                });
            });
        }
    }

    /// <summary>
    /// 添加FCL到报价中
    /// </summary>
    /// <param name="items"></param>
    /// <param name="datas"></param>
    /// <param name="CallBack"></param>
    private void AddFCL(List<BasicComponent> items, List<OfferQuote.OfferSchemeData> datas, System.Action CallBack = null)
    {
        // Processes items one at a time through recursion: each pass loads items[0], builds its
        // model, removes it and calls itself again. With three items, datas gets three entries and
        // the fourth call finds the list empty and runs CallBack.
        UIMgr.Instance.Open("LoadingView", false);
        if (items.Count == 0)
        {
            UIMgr.Instance.Close("LoadingView");
            if (CallBack != null)
                CallBack();
            return;
        }

        BasicComponent bc = items[0];
        // Null entries are removed and skipped without stopping the chain.
        if(bc==null)
        {
            UIMgr.Instance.Close("LoadingView");
            items.Remove(bc);
            AddFCL(items, datas, CallBack);
            return;
        }
        DataPool.Instance.CheckData(bc, true, (bool isOk) => {
            if (isOk)
            {
                // The scheme's JSON is read from its local file, and its type decides whether it
                // can be quoted.
                string jsonData = CommFun.CommFuns.ReadJson( CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(bc, true)));
                SchemeDataType scheme = ZalreRen.JsonHelper.ConvertClass<SchemeDataType>(jsonData);
                switch (scheme.type)
                {
                    // Types -1 and 0 are loaded as an FCL model; the next item starts only from
                    // the model-built callback, so models are built in sequence.
                    case -1://沙盒模式
                    case 0:
                        List<AttributeData> list = new List<AttributeData>();
                        FCL p1 = ZalreRen.JsonHelper.ConvertClass<FCL>(jsonData);
                        JsonConvertModel.Instance.AddFCL(p1, null, null, true, (Dictionary<SchemeDirection, ModelGroupCtl> _roots, ModelGroupCtl _rootMgc, List<ModelGroupCtl> listMgcs) =>
                        {
                            items.Remove(bc);
                            datas.Add(new OfferQuote.OfferSchemeData(bc, _rootMgc));
                            AddFCL(items, datas, CallBack);
                        }, false, null, false, null, bc.name);
                        break;
                    default:
                        // Any other type ends the chain here: the loading screen closes and
                        // CallBack is never called.
                        UIMgr.Instance.Close("LoadingView");
                        Debug.Log("无法进行报价");
                        break;
                }
            }
            else
            {
                // Data that fails the check also ends the chain without calling CallBack.
                PopupWindowManage.Instance.HintInfoWindow("132");
                UIMgr.Instance.Close("LoadingView");
                Debug.Log("数据丢失！无法报价！");
            }
        });
    }

    private void SummaryQuote()
    {
        UIMgr.Instance.Open("PriceOffersGatheredViewNew", false, (obj)=> {
            obj.GetComponent<OfferQuote.PriceOffersGatheredViewNew>().Init();
        });
    }

    /// <summary>
    /// 根据选择查出报价
    /// </summary>
    void QuoteSelect()
    {
        if (currSelectSchems.Count > 0)
        {
            // AddFCL removes entries from the list it is given, so it gets a deep copy and the
            // user's selection is left intact.
            List<BasicComponent> basicComponents = CommFun.CommFuns.DeepCopyJson(currSelectSchems);
            List<OfferQuote.OfferSchemeData> datas = new List<OfferQuote.OfferSchemeData>();

            AddFCL(basicComponents, datas, () => {
                UIMgr.Instance.Open("LoadingView", false);
                UIMgr.Instance.Open("OfferPriceViewNew", false, (obj) =>
                {
                    UIMgr.Instance.Close("LoadingView");
                    // When the offer view is closed, every model root built for the quote is
                    // destroyed and model display is exited.
                    obj.GetComponent<OfferQuote.Customized.OfferPriceViewNew>().Init(datas, () =>
                    {
                        Debug.Log("退出报价！");
                        //销毁掉未保存的组来
                        for (int i = datas.Count - 1; i >= 0; i--)
                        {
                            if (datas[i].root != null)
                            {
                                Destroy(datas[i].root.gameObject);
                            }
                        }
                        App.Instance.ExitModelShow();
                    });
                });
            });

        }
    }

    /// <summary>
    /// 分享方案
    /// </summary>
    private void ShareSelect()
    {
        if (currSelectSchems.Count > 0)
        {
            var list = NeedUpScheme(currSelectSchems);
            // Sharing is refused if any selected scheme has mode -1 or is flagged isNeedUp; a hint
            // is shown instead.
            if (list.Count > 0)
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj1) =>
                {
                    obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("89"));
                });
                return;
            }
            PopupWindowManage.Instance.GetShareInfo(currSelectSchems, (ShareBatchData data) =>
            {
                // When the request fails nothing is shown; on success the returned shared_url is
                // displayed on every platform.
                APIRequest.Instance.APIRequestForJson<ShareBatchData, ShareBatchReq>("http://v2.api.example/share/createMultiShareRequest", data, (bool isOK, ShareBatchReq reqData) =>
                {
                    if (!isOK)
                    {
                        Debug.LogError("返回数据为空！");
                        return;
                    }
                    Debug.Log(reqData.thumbnail);

                    switch (Application.platform)
                    {
                        case RuntimePlatform.Android:
                            UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                            {
                                var showUrl = showUrlView.GetComponent<ShowUrlView>();
                                showUrl.SetInit(reqData.shared_url);
                                // On Android the link is passed to the platform share after a 0.3
                                // second delay, with the first selected scheme's customer name and
                                // the returned thumbnail.
                                DOVirtual.DelayedCall(0.3f, () =>
                                {
                                    SDKCall.instance.ShareWebLink(ConfigDataManger.Instance.userInfoStatus.info.fullname, currSelectSchems[0].customer_name, reqData.shared_url, CommFun.CommFuns.GetUrlForFileName(reqData.thumbnail));
                                });

                            });
                            break;
                        case RuntimePlatform.IPhonePlayer:
                            UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                            {
                                var showUrl = showUrlView.GetComponent<ShowUrlView>();
                                showUrl.SetInit(reqData.shared_url);
                                DOVirtual.DelayedCall(0.3f, () =>
                                {
                                    // On iOS the first selected scheme's name and its local
                                    // thumbnail path are passed instead.
                                    SDKCall.instance.ShareWebLinkIOS(ConfigDataManger.Instance.userInfoStatus.info.fullname, currSelectSchems[0].name, reqData.shared_url, CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(currSelectSchems[0], true)));
                                });

                            });
                            break;
                        default:
                            UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                            {
                                var showUrl = showUrlView.GetComponent<ShowUrlView>();
                                showUrl.SetInit(reqData.shared_url);
                            });
                            break;
                    }
                });
            });
        }
    }

    private List<BasicComponent> NeedUpScheme(List<BasicComponent> bcs)
    {
        List<BasicComponent> list = new List<BasicComponent>();
        foreach (var item in bcs)
        {
            // Collects schemes with mode -1 or isNeedUp; ShareSelect treats a non-empty result as
            // a reason to block sharing.
            if (item.mode == -1 || item.isNeedUp)
                list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private void Close()
    {
        UIMgr.Instance.Close("SchemeView");
        // Closing the view also restores the top-level UI that is hidden while it is open.
        UIMgr.Instance.ShowTopHide(true);
    }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {

    }
}
