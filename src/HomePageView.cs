/*
 * Runs the app's home page. Awake connects each shortcut button to a view opened by name through
 * UIMgr, and OnOpen and OnRefresh bring the page up to date each time it is shown. The right-hand
 * area shows a grid of components picked by a catalogue tab, the top-plan toggle or the
 * latest-plan toggle. Each tab handler fills showPlans, then SetCurrCatalogueComs (or
 * SetShowTopPlan) sizes the grid to the free height and builds one CatalogComItem per visible
 * entry. Editor shortcuts are HomeButtonEdit objects placed into the editTransRoot slots; the slot
 * order is saved as Permission.EditorOrder and applied again by SetEditorOrder. On open, a design
 * backup left on disk is offered for restore first, and while that prompt is shown the notice
 * pop-up, first-run guide and intro video are skipped.
 */
using System;
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;
using ModelClass;
using CommFun;
using Config;
using BelraDor;
using System.Linq;
using UnityEngine.Networking;
using DG.Tweening;
using TMPro;
using System.IO;

public class HomePageView : UIBase
{
    /// <summary>
    /// Parent transforms for the editor shortcut slots; a slot's index in this list is its position
    /// in the saved EditorOrder, and isShowBig treats slots 0 and 1 as the large ones.
    /// </summary>
    public List<Transform> editTransRoot = new List<Transform>();

    /// <summary>
    /// Filled once by Init in a fixed order; the numbers stored in EditorOrder are indexes into
    /// this list, so changing the Add order in Init changes what a saved order means.
    /// </summary>
    List<HomeButtonEdit> homeButtonEdits = new List<HomeButtonEdit>();

    public Button btnHead;
    public UserInfoCtl userInfo;

    public Button btnAR;
    public Button btnQuickMark;
    public Button btnMessage;
    public Text textMessageCount;
    public Button btnSZ;
    public Button btnShangCheng;
    public Button btnZiChan;
    public Button btnAITool;
    public Button btnYunZiYuan;
    public Button btnDianZiHuaCe;
    public Button btnPPG;
    public Button btnChengJiu;
    public GameObject hintChengJiu;
    public Button btnJiaoXue;


    public ScrollRect scrollRect;
    public Toggle togTurnPage;

    public RectTransform rectMask;
    public Button btnCancel;
    public Button btnSave;

    public HomeButtonEdit btnQFXT;
    public HomeButtonEdit btnDZXT;
    public HomeButtonEdit cabinetButton;  //列柜
    public HomeButtonEdit plateButton;    // 板件
    public HomeButtonEdit woodDoorButton;    // 木门
    public HomeButtonEdit topWallButton;   //顶墙
    public HomeButtonEdit slidingDoorButton;   //移门

    public RectTransform rightRect;
    public RectTransform upRect;
    public RectTransform centreRect;
    public RectTransform downRect;

    public GridLayoutGroup topLayoutGroup;
    public GridLayoutGroup latestLayoutGroup;

    public Button btnEditGalleryCatalog;
    public Button btnRefresh;
    public Toggle togTopPlan;
    public Toggle togLatestPlan;
    public Button btnLatestPlan;

    public CatalogComItem comItem;
    public Button btnMore;
    public GameObject objZero;

    List<CatalogComItem> listTopPlans = new List<CatalogComItem>();
    List<CatalogComItem> listLatestPlans = new List<CatalogComItem>();

    public Text versionText;

    /// <summary>
    /// Set at the end of Init so that later OnOpen calls do not add the buttons to homeButtonEdits
    /// again or attach the toggle listeners twice.
    /// </summary>
    bool isInit = false;
    /// <summary>
    /// While true, SelectCatalogue returns at once; it is raised around toggle changes made in code
    /// so that only the explicit call that follows does the work.
    /// </summary>
    bool isSet = false;

    public Button btnCheckOpenShare;
    /// <summary>
    /// Clipboard text captured by the last CheckShare, handed to PopupWindowManage when the share
    /// button is pressed.
    /// </summary>
    string urlStr = "";

    /// <summary>
    /// Catalogue last chosen in SelectCatalogue; it is passed to FCLShowView when a whole-cabinet
    /// item is opened from the grid.
    /// </summary>
    Config.Catalogue currCatalogue;

    /// <summary>
    /// Hidden template that AddGalleryCatalogue clones for each catalogue tab; the clones go under
    /// the same parent.
    /// </summary>
    public CatalogItem tempCata;

    /// <summary>
    /// Local components of the selected catalogue that pass IsCalleryShow; LongPressSort lets the
    /// user reorder this list, and it is appended to showPlans after any company items.
    /// </summary>
    List<BasicComponent> myPlans = new List<BasicComponent>();
    /// <summary>
    /// Components the grid should display, in display order; every tab handler clears or refills it
    /// before a grid rebuild reads it.
    /// </summary>
    List<BasicComponent> showPlans = new List<BasicComponent>();

    /// <summary>
    /// Grid items currently built by SetCurrCatalogueComs, kept in the same order as their sibling
    /// positions.
    /// </summary>
    List<CatalogComItem> listComs = new List<CatalogComItem>();

    public void Awake()
    {
        // comItem is only a template for Instantiate, so it is hidden and only its clones appear
        // in the grids.
        comItem.gameObject.SetActive(false);

        btnHead.onClick.AddListener(() =>
        {
            // Taps made while two or more fingers touch the screen are ignored; the same guard
            // opens most of the click handlers below.
            if (Input.touchCount > 1) { return; }
            Debug.Log("点击头像");
            UIMgr.Instance.Open("CompanyProfileView");
        });

        // The AR button is shown only when the AR check reports support, so ARFun is never reached
        // on devices without it.
        btnAR.gameObject.SetActive(App.Instance.arCheck.isAvailable);
        btnAR.onClick.AddListener(ARFun);

        btnMessage.onClick.AddListener(NewMessage);

        btnSZ.onClick.AddListener(() =>
        {
            if (Input.touchCount > 1) { return; }
            Debug.Log("设置");
            UIMgr.Instance.HideAllPage();
            UIMgr.Instance.Open("AboutAppView");
        });

        btnQuickMark.onClick.AddListener(() =>
        {
            if (Input.touchCount > 1) { return; }
            UIMgr.Instance.HideAllPage();
            UIMgr.Instance.Open("QuickMarkView", obj =>
            {
                obj.GetComponent<QuickMarkView>().Init();
            });
        });

        if (btnShangCheng != null)
        {
            btnShangCheng.onClick.AddListener(ShangCheng);
        }

        btnZiChan.onClick.AddListener(() =>
        {
            ZiChan();
        });

        btnAITool.onClick.AddListener(() =>
        {
            AITool();
        });

        btnYunZiYuan.onClick.AddListener(() =>
        {
            if (Input.touchCount > 1) { return; }
            UIMgr.Instance.HideAllPage();
            UIMgr.Instance.Open("CloudTankView", obj =>
            {
                obj.GetComponent<CloudTankView>().Init(true, true, true);
            });
        });

        btnDianZiHuaCe.onClick.AddListener(() =>
        {
            if (Input.touchCount > 1) { return; }
            UIMgr.Instance.HideAllPage();
            UIMgr.Instance.Open("AlbumView");
        });

        if (btnPPG != null)
        {
            btnPPG.onClick.AddListener(() =>
            {
                if (Input.touchCount > 1) { return; }
                PPGFun();
            });
        }
        btnChengJiu.onClick.AddListener(() =>
        {
            if (Input.touchCount > 1) { return; }
            UIMgr.Instance.HideAllPage();
            UIMgr.Instance.Open("AchievementView", obj =>
            {
            });
        });

        btnJiaoXue.onClick.AddListener(() =>
        {
            if (Input.touchCount > 1) { return; }
            // An app-wide help link, when set, is opened in the browser instead of the in-app
            // TeachingView.
            if (!string.IsNullOrEmpty(ConfigDataManger.Instance.appConfig.helpful_url))
            {
                Application.OpenURL(ConfigDataManger.Instance.appConfig.helpful_url);
            }
            else
            {
                UIMgr.Instance.Open("TeachingView", obj =>
                {
                    obj.GetComponent<TeachingView>().Init();
                });
            }
        });
        // Turns the scroll position into the page toggle: below 0.1 means the first page and 0.9
        // or more means the last; anything in between leaves the toggle as it is.
        scrollRect.onValueChanged.AddListener(v2 =>
        {
            isSet = true;
            // A toggle change here fires TurnPageEdit, which then tweens the scroll fully to 0 or
            // 1, snapping a partly dragged page into place.
            if (v2.x < 0.1f)
            {
                togTurnPage.isOn = false;
            }
            else if (v2.x >= 0.9f)
            {
                togTurnPage.isOn = true;
            }
            isSet = false;
        });
        togTurnPage.onValueChanged.AddListener(TurnPageEdit);

        // Each editor shortcut gets its open action for a click and OnLongPress for a long press,
        // which enters drag-to-reorder mode.
        btnDZXT.Init(DZXTFun, OnLongPress);
        btnQFXT.Init(QFXTFun, OnLongPress);
        cabinetButton.Init(ToEditCabinet, OnLongPress);
        plateButton.Init(ToEditPlate, OnLongPress);
        woodDoorButton.Init(ToEditWoodDoor, OnLongPress);
        topWallButton.Init(ToEditTopWall, OnLongPress);
        slidingDoorButton.Init(ToEditSlidingDoor, OnLongPress);

        // For the UserType.子账号 account type, each editor shortcut is enabled or disabled by its
        // permission flag; both the large and the small button of a HomeButtonEdit are set,
        // because the same shortcut can be shown in either size.
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
        {
            cabinetButton._btnBig.interactable = ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.Ark;
            cabinetButton._btnLittle.interactable = ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.Ark;

            plateButton._btnBig.interactable = ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.Panel;
            plateButton._btnLittle.interactable = ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.Panel;

            topWallButton._btnBig.interactable = ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.TopWall;
            topWallButton._btnLittle.interactable = ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.TopWall;

            slidingDoorButton._btnBig.interactable = ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.SlidingDoor;
            slidingDoorButton._btnLittle.interactable = ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.SlidingDoor;

            woodDoorButton._btnBig.interactable = ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.WoodDoor;
            woodDoorButton._btnLittle.interactable = ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.WoodDoor;

            // This account type cannot edit the gallery catalogue list; it gets a refresh button
            // that reloads the enterprise rights and the company gallery instead.
            btnEditGalleryCatalog.gameObject.SetActive(false);
            btnRefresh.gameObject.SetActive(true);
            btnRefresh.onClick.AddListener(() =>
            {
                // isRequesting is true while GetCompanyScheme waits for the server; a refresh
                // pressed then only shows a hint.
                if (!isRequesting)
                {
                    // Dropping the cached company components makes the next GetCompanyScheme call
                    // fetch them again instead of using the cache.
                    CompanyGallerys = null;
                    UIMgr.Instance.Open("LoadingView");
                    APIRequest.Instance.APIRequestForJsonNoValue<JsonStrData>("http://v2.api.example/Enterprise/GetGlobalRights", (isok3, data3) =>
                    {
                        if (isok3 && data3 != null)
                        {
                            ConfigDataManger.Instance.enterpriseConfig = data3.GetData();
                        }

                        // If neither the request nor an earlier load gave an enterprise config, an
                        // empty one is used so the code below and InitGalleryCata can read its
                        // fields.
                        if (ConfigDataManger.Instance.enterpriseConfig == null)
                        {
                            ConfigDataManger.Instance.enterpriseConfig = new EnterpriseConfig();
                        }
                        ConfigDataManger.Instance.enterpriseConfig.Correction();
                        UIMgr.Instance.Close("LoadingView");
                        // Rebuilds the catalogue tabs and the grid from the reloaded rights.
                        InitGalleryCata();
                    }, true);
                }
                else
                {
                    PopupWindowManage.Instance.HintInfoWindow("180");
                }

            });
        }

        // OnRefresh is passed as the callback so the home page can redraw after the gallery
        // selection view is used.
        btnEditGalleryCatalog.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("GallerySelectView", (obj) =>
            {
                obj.GetComponent<GallerySelectView>().Init(OnRefresh);
            }
            );
        });
        btnMore.onClick.AddListener(() =>
        {
            ZiChan();
        });

        // Opens the assets view like the More button, but with its last Init flag set to true.
        btnLatestPlan.onClick.AddListener(() =>
        {
            ZiChan(true);
        });

        // Relays out the grid when the screen size changes; OnDestroy removes this handler and the
        // task-category one.
        ScreenAdaptEvent.Instance.ChangeScreenSize += SetScreenSize;

        rectMask.gameObject.SetActive(false);
        btnCancel.onClick.AddListener(CancelEdit);
        btnSave.onClick.AddListener(SaveEdit);

        // GuideManager reports task categories through this event after ReqTaskCategories; the
        // handler toggles the achievement hint dot.
        GuideManager.Instance.CallTaskCategories += OnCallTaskCategories;

        // The button only appears when CheckShare found share text on the clipboard.
        btnCheckOpenShare.onClick.AddListener(() =>
        {
            btnCheckOpenShare.gameObject.SetActive(false);
            // The clipboard is emptied before the share is opened, so the next CheckShare reads an
            // empty clipboard instead of the same text again.
            UniClipboard.SetText("");
            PopupWindowManage.Instance.CheckOpenShare(urlStr);
        });

        tempCata.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the shop web page only when the user status is loaded and is_sellevel is 1; messages
    /// from the page are passed to WebViewManage for parsing.
    /// </summary>
    private void ShangCheng()
    {
        if (ConfigDataManger.Instance.userInfoStatus != null)
        {
            Debug.Log("ConfigDataManger.Instance.userInfoStatus.is_sellevel:" + ConfigDataManger.Instance.userInfoStatus.is_sellevel);
            if (ConfigDataManger.Instance.userInfoStatus.is_sellevel == 1)
            {
                UIMgr.Instance.Open("CanvasWebView", (obj1) =>
                {
                    obj1.GetComponent<CanvasWebView>().Init(ConfigDataManger.Instance.userInfoStatus.sellevel.shop_url, (strData) =>
                    {
                        WebViewManage.Instance.ParseSelleVelData(strData);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Asks the server for the brand associated with this user: a returned brand opens its
    /// pavilion, while an empty result or a failed request opens the brand list.
    /// </summary>
    private void PPGFun()
    {
        APIRequest.Instance.APIRequestForJsonNoValue<BrandInfo>("http://v2.api.example/Brand/getMyAssociatedBrandItem", (isOK, data) =>
        {
            if (isOK)
            {
                if (data != null)
                {
                    UIMgr.Instance.Open("BrandPavilionView", (obj) =>
                    {
                        obj.GetComponent<BrandPavilionView>().Init(data);
                    });
                }
                else
                {
                    UIMgr.Instance.Open("BrandListView");
                }
            }
            else
            {
                UIMgr.Instance.Open("BrandListView");
            }
        }, false);
    }

    /// <summary>
    /// Shows the hint dot as soon as one category has tasks that are not yet reached; if none
    /// qualifies, or the list is empty, the dot is hidden.
    /// </summary>
    private void OnCallTaskCategories(List<TaskCategories> datas)
    {
        foreach (var item in datas)
        {
            if (item.total_task > 0 && !item.reached)
            {
                hintChengJiu.gameObject.SetActive(true);
                return;
            }
        }
        hintChengJiu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the switched-on call acts: it copies the cached latest plans into showPlans and
    /// rebuilds the grid; an empty or null cache gives the empty-state object.
    /// </summary>
    private void LatestPlan(bool isON)
    {
        if (isON)
        {
            showPlans.Clear();
            if (ConfigDataManger.Instance.latestPlans != null && ConfigDataManger.Instance.latestPlans.Count > 0)
            {
                showPlans.AddRange(ConfigDataManger.Instance.latestPlans);
            }
            SetCurrCatalogueComs();
            // galleryID -1 is the saved marker for the latest-plan tab; InitGalleryCata reads it
            // to restore this tab on the next open.
            ConfigDataManger.Instance.systemConfig.galleryID = -1;
            ConfigDataManger.Instance.SaveSystemConfig();
        }
    }

    /// <summary>
    /// Shows the top-plan grid when on and hides it when off; when on, it fills showPlans from the
    /// cached top plans, builds that grid and saves the choice so OnOpen can select this toggle
    /// next time.
    /// </summary>
    private void TopPlan(bool isON)
    {
        topLayoutGroup.gameObject.SetActive(isON);
        if (isON)
        {
            showPlans.Clear();
            if (ConfigDataManger.Instance.topPlans != null && ConfigDataManger.Instance.topPlans.Count > 0)
            {
                showPlans.AddRange(ConfigDataManger.Instance.topPlans);
            }
            SetShowTopPlan();
            ConfigDataManger.Instance.systemConfig.isShowTopPlan = true;
            ConfigDataManger.Instance.SaveSystemConfig();
        }
    }

    /// <summary>
    /// Opens MyAssetsView after hiding other pages; activeSearch is passed through as the view's
    /// last Init flag.
    /// </summary>
    private void ZiChan(bool activeSearch = false)
    {
        if (Input.touchCount > 1) { return; }
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("MyAssetsView", obj =>
        {
            obj.GetComponent<MyAssetsView>().Init(true, true, true, true, true, activeSearch);
        });
    }

    private void AITool()
    {
        if (Input.touchCount > 1) { return; }

        UIMgr.Instance.Open("UIAIToolViewNew", obj =>
        {
            obj.GetComponent<UIAIToolViewNew>().Init();
        });
    }

    /// <summary>
    /// Entry point for the page toggle; it ignores multi-touch and then animates the page change.
    /// </summary>
    public void TurnPageEdit(bool isOn)
    {
        if (Input.touchCount > 1) { return; }
        TurnPage(isOn);
    }

    /// <summary>
    /// Scroll tween currently running, if any; TurnPage kills it before starting a new one so two
    /// tweens do not fight over the scroll position.
    /// </summary>
    Tweener tweener;

    /// <summary>
    /// Moves the horizontal scroll to 0 (first page) or 1 (second page), over 0.2 s when anime is
    /// true and at once otherwise.
    /// </summary>
    private void TurnPage(bool isOn, bool anime = true)
    {
        if (tweener != null)
        {
            tweener.Kill();
        }
        float h1 = scrollRect.horizontalNormalizedPosition;
        if (anime)
        {
            tweener = DOVirtual.Float(h1, isOn ? 1 : 0, 0.2f, value =>
            {
                scrollRect.horizontalNormalizedPosition = value;
            });
        }
        else
        {
            scrollRect.horizontalNormalizedPosition = isOn ? 1 : 0;
        }
    }

    /// <summary>
    /// True when the button's new parent is slot 0 or 1, and also when that parent is not in
    /// editTransRoot at all (IndexOf gives -1); any slot from 2 up gives false.
    /// </summary>
    public bool isShowBig(HomeButtonEdit homeButtonEdit)
    {
        int index = editTransRoot.IndexOf(homeButtonEdit.newParent);
        if (index > 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Long press enters drag editing, except for the UserType.子账号 account type, whose layout
    /// cannot be rearranged.
    /// </summary>
    private void OnLongPress()
    {
        if (Input.touchCount > 1) { return; }
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号) { return; }
        DragEdit(true);
    }

    /// <summary>
    /// Toggles drag-reorder mode: the mask shows the Cancel and Save controls, and the scroll view
    /// is disabled so a drag moves a button instead of the page.
    /// </summary>
    void DragEdit(bool isOK)
    {
        rectMask.gameObject.SetActive(isOK);

        scrollRect.enabled = !isOK;

        btnDZXT.DragEdit(isOK);
        btnQFXT.DragEdit(isOK);
        cabinetButton.DragEdit(isOK);
        plateButton.DragEdit(isOK);
        woodDoorButton.DragEdit(isOK);
        topWallButton.DragEdit(isOK);
        slidingDoorButton.DragEdit(isOK);
    }

    /// <summary>
    /// Puts every editor button back under the parent it had before dragging started, then leaves
    /// edit mode without saving anything.
    /// </summary>
    private void CancelEdit()
    {
        if (Input.touchCount > 1) { return; }
        btnDZXT.MoveToOldParent();
        btnQFXT.MoveToOldParent();
        cabinetButton.MoveToOldParent();
        plateButton.MoveToOldParent();
        woodDoorButton.MoveToOldParent();
        topWallButton.MoveToOldParent();
        slidingDoorButton.MoveToOldParent();
        DragEdit(false);
    }

    /// <summary>
    /// Places button i in slot i, giving the default layout used while the guide runs;
    /// editTransRoot must not have more entries than homeButtonEdits.
    /// </summary>
    private void InitEdit()
    {
        for (int i = 0; i < editTransRoot.Count; i++)
        {
            homeButtonEdits[i].thisTran.SetParent(editTransRoot[i]);
            homeButtonEdits[i].SetNewParent();
        }
    }

    /// <summary>
    /// Builds the slot-to-button map from where each button was dropped, writes it into the
    /// enterprise config and sends it to the server.
    /// </summary>
    private void SaveEdit()
    {
        if (Input.touchCount > 1) { return; }
        // One entry per button; each button's newParent must be one of the editTransRoot slots
        // within this range, or the write below is out of bounds.
        int[] ins = new int[homeButtonEdits.Count];
        for (int i = 0; i < homeButtonEdits.Count; i++)
        {
            int root = editTransRoot.IndexOf(homeButtonEdits[i].newParent);
            // Stores the button index at its slot index; for example, if button 0 was dropped into
            // slot 2, then ins[2] = 0, which SetEditorOrder later reads back as "slot 2 holds
            // button 0".
            ins[root] = i;
        }
        // The new order is written into the local enterprise config before the request, so it is
        // kept locally even when the request fails.
        ConfigDataManger.Instance.enterpriseConfig.Permission.EditorOrder = ins.ToList();
        // Only a successful save shows the hint and leaves edit mode; on failure the mask stays
        // open so the user can retry or cancel.
        APIRequest.Instance.SetEnterprise(ConfigDataManger.Instance.enterpriseConfig, isok3 =>
        {
            if (isok3)
            {
                PopupWindowManage.Instance.HintInfoWindow("9");
                //手动换位，移动下标
                SetEditorOrder();
                DragEdit(false);
            }
        });
    }

    #region 功能函数

    private void ARFun()
    {
        if (Input.touchCount > 1) { return; }
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("ARShowView", obj =>
        {
        });
    }

    private void NewMessage()
    {
        if (Input.touchCount > 1) { return; }
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("MessageCenterView");
    }

    /// <summary>
    /// Opens the column cabinet designer with the catalogue and size table held by
    /// ConfigDataManger.
    /// </summary>
    private void ToEditCabinet()
    {
        if (Input.touchCount > 1) { return; }
        UIMgr.Instance.HideAllPage();        
        UIMgr.Instance.Open("ColumnArkDesignView", obj =>
        {
            obj.GetComponent<CoumnArkDesignCtl>().Init(ConfigDataManger.Instance.columnArkCatalogue, ConfigDataManger.Instance.dicColumnArkSize, true);
        });
    }

    private void ToEditPlate()
    {
        if (Input.touchCount > 1) { return; }

        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("PlateEditorView", obj2 =>
        {

            obj2.GetComponent<PlateEditorView>().Init(2000, 1000, 20);
        });
    }

    /// <summary>
    /// Asks for a size first; the editor opens only when the size dialog reports success, and then
    /// gets the chosen width, height and belong type.
    /// </summary>
    private void ToEditTopWall()
    {
        if (Input.touchCount > 1) { return; }
 
        UIMgr.Instance.Open("CustomSizeView",obj1=>
        {
            obj1.GetComponent<CustomSizeView>().Init((isok, w, h, belongType) =>
            {
                // The size dialog is closed whatever the answer, so cancelling leaves the user on
                // the home page.
                UIMgr.Instance.Close("CustomSizeView");
                if (isok)
                {
                    UIMgr.Instance.HideAllPage();
                    UIMgr.Instance.Open("EditorView", obj2 =>
                    {
                        EditorView ev = obj2.GetComponent<EditorView>();
                        if (ev != null)
                        {
                            // Other pages were hidden before the editor opened; this hook shows
                            // them again when the editor closes.
                            ev.ActionOnUIClose = () =>
                            {
                                UIMgr.Instance.ShowAllHide();
                            };
                            ev.InitPlane(w, h, belongType);
                        }
                    });
                }
            }, 4000, 2800, true);
        });
    }

    private void ToEditSlidingDoor()
    {
        if (Input.touchCount > 1) { return; }
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("SlidingDoorDesignView");
    }

    private void ToEditWoodDoor()
    {
        if (Input.touchCount > 1) { return; }
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("WoodDoorEditView");
    }

    private void DZXTFun()
    {
        if (Input.touchCount > 1) { return; }
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("FCLSelectView", obj =>
        {
        });
    }

    /// <summary>
    /// Opens EditorView with InitScene given no data, using the same close hook as the top-wall
    /// editor to restore hidden pages.
    /// </summary>
    public void QFXTFun()
    {
        if (Input.touchCount > 1) { return; }
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("EditorView", obj1 =>
        {
            EditorView ev = obj1.GetComponent<EditorView>();
            if (ev != null)
            {
                ev.ActionOnUIClose = () =>
                {
                    UIMgr.Instance.ShowAllHide();
                };
                ev.InitScene(null, null);
            }
        });
    }
    #endregion

    /// <summary>
    /// One-time setup called from OnOpen; later calls return at once because of isInit.
    /// </summary>
    public void Init()
    {
        if (isInit) { return; }
        
        // This Add order fixes the index each button has in the saved EditorOrder, and InitEdit
        // gives slot i to the i-th button added here.
        homeButtonEdits.Add(btnQFXT);
        homeButtonEdits.Add(btnDZXT);
        homeButtonEdits.Add(cabinetButton);
        homeButtonEdits.Add(plateButton);
        homeButtonEdits.Add(topWallButton);
        homeButtonEdits.Add(slidingDoorButton);
        homeButtonEdits.Add(woodDoorButton);

        if (togTopPlan != null)
        {
            togTopPlan.onValueChanged.AddListener(TopPlan);
        }

        if (togLatestPlan != null)
        {
            togLatestPlan.onValueChanged.AddListener(LatestPlan);
        }

        // For the UserType.子账号 account type, the teaching, message and cloud album buttons are
        // hidden when the matching permission is off.
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
        {
            if (!ConfigDataManger.Instance.enterpriseConfig.Permission.JiaoXueShiPin)
            {
                btnJiaoXue.gameObject.SetActive(false);
            }

            if (!ConfigDataManger.Instance.enterpriseConfig.Permission.XiaoXi)
            {
                btnMessage.gameObject.SetActive(false);
            }

            if (!ConfigDataManger.Instance.enterpriseConfig.Permission.YunTu)
            {
                btnDianZiHuaCe.gameObject.SetActive(false);
            }
        }

        //按钮布局设置
        versionText.text = App.Instance.appVersion;
        // Must come after the buttons are added above; with an empty homeButtonEdits list
        // SetEditorOrder would move nothing.
        SetEditorOrder();
        // Seeds the company component cache from locally saved data, so GetCompanyScheme can
        // answer without a request until a refresh clears it.
        CompanyGallerys = ConfigDataManger.Instance.GetCompanyGalleryComponents();
        isInit = true;
    }

    /// <summary>
    /// Called when the page is shown again and as the callback of other views; it lays out the
    /// buttons, checks the clipboard, updates the message badge without a pop-up, rebuilds the
    /// catalogue and asks for task categories.
    /// </summary>
    public override void OnRefresh()
    {
        // While the guide runs, the buttons use the default layout and the page jumps to the first
        // page without animation, so the guide sees the layout in its default state.
        if (GuideManager.Instance.IsGuide)
        {
            InitEdit();
            TurnPage(false,false);
        }
        else
        {
            SetEditorOrder();
        }
        CheckShare();
        SetNotice(false);

        InitGalleryCata();

        GuideManager.Instance.ReqTaskCategories();
    }

    /// <summary>
    /// Applies the saved order: entry i names the button index that belongs in slot i. With
    /// EditorOrder [1, 0], button 1 goes to slot 0 and button 0 to slot 1. A null or empty order
    /// leaves the current layout as it is.
    /// </summary>
    void SetEditorOrder()
    {
        if (ConfigDataManger.Instance.enterpriseConfig.Permission.EditorOrder == null || ConfigDataManger.Instance.enterpriseConfig.Permission.EditorOrder.Count == 0)
        {
            return;
        }
        for (int i = 0; i < ConfigDataManger.Instance.enterpriseConfig.Permission.EditorOrder.Count; i++)
        {
            int index = ConfigDataManger.Instance.enterpriseConfig.Permission.EditorOrder[i];
            // Entries whose values fall outside these bounds are skipped instead of moved.
            if (editTransRoot.Count > index && homeButtonEdits.Count > i)
            {
                homeButtonEdits[index].thisTran.SetParent(editTransRoot[i]);
                // Marks the new position as the button's old parent, so a later CancelEdit returns
                // to this saved layout.
                homeButtonEdits[index].SetOldParent();
            }
        }
    }

    /// <summary>
    /// Builds the top-plan grid with the same size calculation as SetCurrCatalogueComs, but in
    /// topLayoutGroup and listTopPlans; clicking an item opens its component directly.
    /// </summary>
    public void SetShowTopPlan()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rightRect);
        hight = UnityEngine.Mathf.RoundToInt(rightRect.rect.height - upRect.rect.height - centreRect.rect.height - 44);
        downRect.sizeDelta = new Vector2(downRect.rect.width, hight);

        float ratioWH = downRect.rect.width * 1f / hight;
        int row = 2;//行数
        if (ratioWH < 2)
        {
            row = 3;
        }
        else if (ratioWH >= 2f && ratioWH < 5.1f)
        {
            row = 2;
        }
        else
        {
            row = 1;
        }
        Debug.Log("ratioWH=" + ratioWH);

        if (showPlans.Count > 0)
        {
            objZero.SetActive(false);
            float ratio = 1;//宽高比例

            //垂直铺满，计算行数
            float ch = downRect.rect.height / (row+0.08f*(row-1));//row行的高度
            float y = ch * 0.08f;
            float cw = ch * ratio;
            int column = Mathf.FloorToInt((downRect.rect.width + y) / (cw + y));//每行多少个
            if (column < 2)
            {
                column = 2;
            }
            float x = (downRect.rect.width - column * cw) / (column - 1);

            topLayoutGroup.cellSize = new Vector2(cw, ch);
            topLayoutGroup.spacing = new Vector2(x, y);

            int showCount = column * row;

            if (showPlans.Count < showCount)
            {
                showCount = showPlans.Count;
                //如果只有几个项，垂直水平水平朝上对齐
                topLayoutGroup.childAlignment = TextAnchor.UpperLeft;
            }
            else
            {
                topLayoutGroup.childAlignment = TextAnchor.UpperLeft;
            }
            for (int i = 0; i < showCount; i++)
            {
                BasicComponent temp = showPlans[i];
                // 在没有重新布局时，先判断对应的方案，与本地数据进行匹配，根据时间戳来判断是否更新。如果更新，就删除原先的实例。
                //如果不更新，就复用实例
                CatalogComItem com = GetCatalogComItem_Top(temp);
                // A reused item is moved to position i in both the list and the hierarchy; its
                // data and click handler are kept, because Init is not called again.
                if (com != null)
                {
                    listTopPlans.Remove(com);
                    listTopPlans.Insert(i, com);
                    com.transform.SetSiblingIndex(i + 1);
                }
                else
                {
                    // A new item is cloned from the hidden template into the grid and named after
                    // the component id.
                    RectTransform rect = Instantiate(comItem.transform, topLayoutGroup.transform) as RectTransform;
                    CatalogComItem _comItem = rect.GetComponent<CatalogComItem>();
                    rect.transform.SetSiblingIndex(i + 1);
                    rect.name = temp.id.ToString();

                    _comItem.Init(temp, delegate
                    {
                        if (_comItem.currBC != null)
                        {

                            UIMgr.Instance.Open("LoadingView", (obj1) =>
                            {
                                obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true);
                            });

                            // The component is opened 0.5 s after the loading view is requested,
                            // so the loading view is shown before the open work starts.
                            DOVirtual.DelayedCall(0.5f, () =>
                            {
                                GameManager.Instance.OpenBasicComponent(_comItem.currBC);
                            });

                        }
                    });
                    rect.gameObject.SetActive(true);
                    listTopPlans.Insert(i, _comItem);
                }

            }
            // Walks backwards from the end so removing an entry does not shift the entries still
            // to be visited; anything past showCount is destroyed.
            for (int i = listTopPlans.Count - 1; i >= showCount; i--)
            {
                CatalogComItem _comItemList = listTopPlans[i];
                Destroy(listTopPlans[i].gameObject);
                listTopPlans.Remove(_comItemList);
            }
        }
        else
        {
            // No plans to show: the items are cleared, the More button is hidden and the
            // empty-state object is shown.
            UITools.DestroyList<CatalogComItem>(ref listTopPlans);
            btnMore.gameObject.SetActive(false);
            objZero.SetActive(true);
        }
    }

    /// <summary>
    /// Same as SetShowTopPlan but for the latest-plan grid; it starts by destroying all existing
    /// latest items.
    /// </summary>
    public void SetShowLatestPlan()
    {
        UITools.DestroyList<CatalogComItem>(ref listLatestPlans);

        LayoutRebuilder.ForceRebuildLayoutImmediate(rightRect);
        hight = UnityEngine.Mathf.RoundToInt(rightRect.rect.height - upRect.rect.height - centreRect.rect.height - 44);
        downRect.sizeDelta = new Vector2(downRect.rect.width, hight);

        float ratioWH = downRect.rect.width * 1f / hight;
        int row = 2;//行数
        if (ratioWH < 2)
        {
            row = 3;
        }
        else if (ratioWH >= 2f && ratioWH < 5.1f)
        {
            row = 2;
        }
        else
        {
            row = 1;
        }
        Debug.Log("ratioWH=" + ratioWH);

        if (showPlans.Count > 0)
        {
            objZero.SetActive(false);
            float ratio = 1;//宽高比例

            //垂直铺满，计算行数
            float ch = downRect.rect.height / (row + 0.08f * (row - 1));//row行的高度
            float y = ch * 0.08f;
            float cw = ch * ratio;
            int column = Mathf.FloorToInt((downRect.rect.width + y) / (cw + y));//每行多少个
            if (column < 2)
            {
                column = 2;
            }
            float x = (downRect.rect.width - column * cw) / (column - 1);

            latestLayoutGroup.cellSize = new Vector2(cw, ch);
            latestLayoutGroup.spacing = new Vector2(x, y);

            int showCount = column * row;

            if (showPlans.Count < showCount)
            {
                showCount = showPlans.Count;
                //如果只有几个项，垂直水平水平朝上对齐
                latestLayoutGroup.childAlignment = TextAnchor.UpperLeft;
            }
            else
            {
                latestLayoutGroup.childAlignment = TextAnchor.UpperLeft;
            }
            for (int i = 0; i < showCount; i++)
            {
                BasicComponent temp = showPlans[i];
                // 在没有重新布局时，先判断对应的方案，与本地数据进行匹配，根据时间戳来判断是否更新。如果更新，就删除原先的实例。
                //如果不更新，就复用实例
                CatalogComItem com = GetCatalogComItem_Latest(temp);
                if (com != null)
                {
                    listLatestPlans.Remove(com);
                    listLatestPlans.Insert(i, com);
                    com.transform.SetSiblingIndex(i + 1);
                }
                else
                {
                    RectTransform rect = Instantiate(comItem.transform, latestLayoutGroup.transform) as RectTransform;
                    CatalogComItem _comItem = rect.GetComponent<CatalogComItem>();
                    rect.transform.SetSiblingIndex(i + 1);
                    rect.name = temp.id.ToString();

                    _comItem.Init(temp, delegate
                    {
                        if (_comItem.currBC != null)
                        {

                            UIMgr.Instance.Open("LoadingView", (obj1) =>
                            {
                                obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true);
                            });

                            DOVirtual.DelayedCall(0.5f, () =>
                            {
                                GameManager.Instance.OpenBasicComponent(_comItem.currBC);
                            });

                        }
                    });
                    rect.gameObject.SetActive(true);
                    listLatestPlans.Insert(i, _comItem);
                }

            }
            for (int i = listLatestPlans.Count - 1; i >= showCount; i--)
            {
                CatalogComItem _comItemList = listLatestPlans[i];
                Destroy(listLatestPlans[i].gameObject);
                listLatestPlans.Remove(_comItemList);
            }
        }
        else
        {
            UITools.DestroyList<CatalogComItem>(ref listLatestPlans);
            btnMore.gameObject.SetActive(false);
            objZero.SetActive(true);
        }
    }

    //在没有重新布局时，先判断对应的方案，与本地数据进行匹配，根据时间戳来判断是否更新。如果更新，就删除原先的实例。
    //如果不更新，就复用实例

    public CatalogComItem GetCatalogComItem_Top(BasicComponent temp)
    {
        // Returns the item that shows the same component id only if its update time and thumbnail
        // also match; a changed component, or none found, gives null so the caller builds a fresh
        // item. The search stops at the first matching id.
        foreach (var item in listTopPlans)
        {
            if (item.currBC.id == temp.id)
            {
                if (temp.update_time == item.currBC.update_time && temp.thumbnail == item.currBC.thumbnail)
                {
                    return item;
                }
                break;
            }
        }
        return null;
    }

    public CatalogComItem GetCatalogComItem_Latest(BasicComponent temp)
    {
        foreach (var item in listLatestPlans)
        {
            if (item.currBC.id == temp.id)
            {
                if (temp.update_time == item.currBC.update_time && temp.thumbnail == item.currBC.thumbnail)
                {
                    return item;
                }
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// The new size is not used; the grid simply reruns its size calculation for the current
    /// showPlans.
    /// </summary>
    private void SetScreenSize(Vector2Int obj)
    {
        SetCurrCatalogueComs();
    }

    /// <summary>
    /// Reads the clipboard and shows the share button only when PopupWindowManage recognises the
    /// text.
    /// </summary>
    public void CheckShare()
    {
        urlStr = UniClipboard.GetText();

        Debug.Log("urlStr=" + urlStr);
        bool isResult = PopupWindowManage.Instance.CheckShare(urlStr);

        btnCheckOpenShare.gameObject.SetActive(isResult);
        if (isResult)
        {
            btnCheckOpenShare.transform.DOScale(Vector3.one * 0.8f, 1);
            // Endless yoyo pulse between scale 1 and 0.9 to draw attention to the button.
            tween = DOVirtual.Float(1, 0.9f, 1, f =>
            {
                // Unity reports a destroyed button as null here, so the endless tween stops
                // touching the button once the page is gone.
                if (btnCheckOpenShare != null)
                {
                    btnCheckOpenShare.transform.localScale = Vector3.one * f;
                }
            }).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuad);
        }
        else
        {
            btnCheckOpenShare.transform.localScale = Vector3.one;
        }
    }

    Tween tween;

    /// <summary>
    /// Updates the unread badge and can show one notice pop-up. The notice list is fetched only
    /// while ConfigDataManger has no cached count; after that, the cached count is shown without a
    /// request.
    /// </summary>
    void SetNotice(bool isPopup = true)
    {
        // newNoticeNum stays null until a successful fetch, so every call before then sends a new
        // request.
        if (ConfigDataManger.Instance.newNoticeNum == null)
        {
            GetNoticeInfo notices = new GetNoticeInfo();
            // Asks for the notices of the last 90 days.
            notices.days = 90;
            var popupNotice = new List<NoticeInfo>();
            APIRequest.Instance.APIRequestForJson<GetNoticeInfo, List<NoticeInfo>>("http://v2.api.example/Notice/getNoticeList", notices, (isOK, reData) =>
            {
                if (isOK)
                {
                    if (reData != null)
                    {
                        int count = 0;
                        foreach (var item in reData)
                        {
                            if (item != null)
                            {
                                // A notice with open_time 0 counts as unread for the badge.
                                if (item.open_time == 0)
                                {
                                    count++;
                                }



                                // A notice becomes a pop-up candidate only off iOS, when the
                                // account may see messages, and when it is marked for viewing, not
                                // expired now, has a picture and has not been muted in
                                // maskPopupWindow.
                                if (App.Instance.platform != ZalreRenPlatform.IOS)
                                {
                                    if (ConfigDataManger.Instance.GetUserType() != ConfigDataManger.UserType.子账号 || ConfigDataManger.Instance.enterpriseConfig.Permission.XiaoXi)
                                    {
                                        if (item.view == 1 && item.GetExpire().IsShow(CommFuns.GetTimeStampForDateTime(DateTime.Now)) && !string.IsNullOrEmpty(item.picture) && !ConfigDataManger.Instance.systemConfig.maskPopupWindow.Contains(item.id))
                                        {
                                            popupNotice.Add(item);
                                        }
                                    }
                                }
                            }
                        }
                        // The count is cached before the page check below, so it is kept even if
                        // the page was destroyed while the request was running.
                        ConfigDataManger.Instance.newNoticeNum = count;

                        // Unity's null check on a destroyed component stops the badge from being
                        // updated after the page is gone.
                        if (transform == null)
                        {
                            //当前页面已删除不在请求
                            Debug.Log("当前页面已被删除！");
                            return;
                        }

                        textMessageCount.transform.parent.gameObject.SetActive(count > 0);
                        textMessageCount.text = count.ToString();

                        if (popupNotice.Count > 0)
                        {
                            if (isPopup)
                            {
                                Debug.Log("弹窗消息数量+" + popupNotice.Count);
                                UIMgr.Instance.Open("MessagePopupView", obj =>
                                {
                                    // Only the first qualifying notice is shown, and only when the
                                    // caller asked for a pop-up.
                                    obj.GetComponent<MessagePopupView>().Init(popupNotice[0]);
                                });
                            }
                        }
                    }
                }
            }, gameObject.name, true);
        }
        else  //直接显示，并刷新从详情回来的状态
        {
            // Cached path: shows the badge from the stored count, which may have been lowered by a
            // visit to the message details.
            textMessageCount.transform.parent.gameObject.SetActive(ConfigDataManger.Instance.newNoticeNum.Value > 0);
            textMessageCount.text = ConfigDataManger.Instance.newNoticeNum.ToString();
        }
    }

    /// <summary>
    /// Plays the introduction video once. The played flag is saved whenever an introduce_url
    /// exists, even when the permission check skips the video, so the video is not tried again.
    /// </summary>
    void SetJiaoXueShiPing()
    {
        if (ConfigDataManger.Instance.systemConfig == null || !ConfigDataManger.Instance.systemConfig.isPlayIntroduce)
        {
            if (ConfigDataManger.Instance.appConfig != null && !string.IsNullOrEmpty(ConfigDataManger.Instance.appConfig.introduce_url))
            {
                if (ConfigDataManger.Instance.GetUserType() != ConfigDataManger.UserType.子账号 || ConfigDataManger.Instance.enterpriseConfig.Permission.JiaoXueShiPin)
                {
                    // Only exceptions thrown while the view is opened are caught and logged; the
                    // flag below is set either way.
                    try
                    {
                        UIMgr.Instance.Open("VideoPlayView", (obj) =>
                        {
                            obj.GetComponent<VideoPlayView>().Init(ConfigDataManger.Instance.appConfig.introduce_url, () =>
                            {
                                // After the video ends, a hint frame is opened with language entry
                                // "125".
                                UIMgr.Instance.Open("HintFrameView", obj1 =>
                                {
                                    obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("125"), null);
                                });
                            });
                        });
                    }
                    catch (Exception ex)
                    {
                        Debug.Log(ex.ToString());
                    }
                }
                ConfigDataManger.Instance.systemConfig.isPlayIntroduce = true;
                ConfigDataManger.Instance.SaveSystemConfig();
            }
        }
    }

    /// <summary>
    /// Restores the saved tab toggle, runs Init, checks the clipboard, builds the catalogue and
    /// user info, then handles a backup prompt, notices, the first-run guide and the shop button,
    /// in that order.
    /// </summary>
    public override void OnOpen()
    {
        // On the first open these toggle changes fire no handler of this class, because Init has
        // not yet attached TopPlan and LatestPlan.
        if (ConfigDataManger.Instance.systemConfig.isShowTopPlan)
        {
            togTopPlan.isOn = true;
        }
        else
        {
            togLatestPlan.isOn = true;
        }
        Init();
        CheckShare();

        InitGalleryCata();

        userInfo.Init(true);

        // A pending backup prompt takes priority. It suppresses the notice pop-up, the first-run
        // guide and the introduction video for this open.
        bool isTrueBackup = CheckBackup();

        SetNotice(!isTrueBackup);
        
        //首次稳定引导
        if (!isTrueBackup)
        {
            // The first-run guide starts only when the user config says it has not been shown and
            // the guide list is not empty.
            if (!ConfigDataManger.Instance.defaultConfig.config.playerPrefs.isFirstGuide && GuideManager.Instance.firstGuideList != null && GuideManager.Instance.firstGuideList.Count > 0)
            {
                GuideManager.Instance.StartGuide(GuideManager.Instance.firstGuideList[0], isOK =>
                {
                });
                // The flag is set on a deep copy and copied back only after the server accepts it;
                // if the request fails, the local flag stays false and the guide runs again on the
                // next open.
                RetUserConfig config = CommFuns.DeepCopyJson<RetUserConfig>(ConfigDataManger.Instance.defaultConfig.config);
                config.playerPrefs.isFirstGuide = true;
                APIRequest.Instance.APIRequestForJsonNotReturn<RetUserConfig>("http://v2.api.example/User/setConfig", config, isOK1 =>
                {
                    if (isOK1)
                    {
                        ConfigDataManger.Instance.defaultConfig.config = CommFuns.DeepCopyJson<RetUserConfig>(config);
                    }
                }, null);
            }
            SetJiaoXueShiPing();
        }

        GuideManager.Instance.ReqTaskCategories();

        // The shop button is visible only when the user status is loaded and is_sellevel is 1;
        // without a loaded status its visibility is left unchanged.
        if (ConfigDataManger.Instance.userInfoStatus != null)
        {
            btnShangCheng.gameObject.SetActive(false);
            if (ConfigDataManger.Instance.userInfoStatus.is_sellevel == 1)
            {
                btnShangCheng.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Catalogue tab items built by AddGalleryCatalogue, in the same order as the catalogues they
    /// show.
    /// </summary>
    public List<CatalogItem> tempCatas = new List<CatalogItem>();

    /// <summary>
    /// Rebuilds the catalogue tabs and picks which content the grid shows: the saved catalogue, the
    /// latest plans, or nothing.
    /// </summary>
    void InitGalleryCata()
    {
        togLatestPlan.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.galleryData.isShowLast);

        #region 目录初始化

        // Old tabs are destroyed first so repeated refreshes do not pile up duplicates.
        UITools.DestroyList<CatalogItem>(ref tempCatas);
        if (ConfigDataManger.Instance.enterpriseConfig.galleryData.GalleryCatalogues.Count > 0)
        {
            List<Config.Catalogue> cataDur = ConfigDataManger.Instance.enterpriseConfig.galleryData.GetGalleryCatalogues();
            int cataIndex = 0;
            // Stays 0 when no catalogue matches the saved galleryID, so a saved id that no longer
            // exists selects the first tab.
            int currIndex = 0;
            foreach (Config.Catalogue item in cataDur)
            {
                AddGalleryCatalogue(item);
                if (item.id == ConfigDataManger.Instance.systemConfig.galleryID)
                {
                    currIndex = cataIndex;
                }
                cataIndex++;
            }

            // A non-negative galleryID means a catalogue tab was selected last time; -1 means the
            // latest-plan tab.
            if (ConfigDataManger.Instance.systemConfig.galleryID >= 0)
            {
                if (tempCatas.Count > currIndex)
                {
                    if (tempCatas[currIndex] != null)
                    {
                        // isSet makes any SelectCatalogue call caused by this toggle change return
                        // early, so the explicit call after it runs the selection only once.
                        isSet = true;
                        tempCatas[currIndex].togOnClick.isOn = true;
                        isSet = false;
                        SelectCatalogue(tempCatas[currIndex].currCata, true);
                    }
                }
            }
            else
            {
                if (ConfigDataManger.Instance.enterpriseConfig.galleryData.isShowLast)
                {
                    isSet = true;
                    togLatestPlan.isOn = true;
                    isSet = false;
                    // The handler is invoked by hand because a toggle that is already on does not
                    // fire onValueChanged; this makes LatestPlan refill the grid either way.
                    togLatestPlan.onValueChanged.Invoke(togLatestPlan.isOn);
                }
                else
                {
                    // With neither a saved catalogue nor the latest tab, the grid is rebuilt empty
                    // and shows the empty-state object.
                    showPlans.Clear();
                    SetCurrCatalogueComs();
                }
            }
        }
        else
        {
            if (ConfigDataManger.Instance.enterpriseConfig.galleryData.isShowLast)
            {
                isSet = true;
                togLatestPlan.isOn = true;
                isSet = false;
                togLatestPlan.onValueChanged.Invoke(togLatestPlan.isOn);
            }
            else
            {
                showPlans.Clear();
                SetCurrCatalogueComs();
            }
        }
        #endregion
    }

    /// <summary>
    /// Clones the hidden tab template under the same parent, binds it to one catalogue, wires its
    /// click to SelectCatalogue and records it in tempCatas.
    /// </summary>
    void AddGalleryCatalogue(Config.Catalogue cata)
    {
        CatalogItem cd = Instantiate(tempCata.gameObject, tempCata.transform.parent).GetComponent<CatalogItem>();
        cd.Init(cata);
        cd.OnClick = SelectCatalogue;
        cd.gameObject.SetActive(true);
        cd.Init(cata);
        tempCatas.Add(cd);
    }

    /// <summary>
    /// Handles a tab toggle: arg1 is the catalogue and arg2 is the toggle's new state. Only a
    /// switch to on, outside an isSet block, with a non-null catalogue does anything.
    /// </summary>
    void SelectCatalogue(Config.Catalogue arg1, bool arg2)
    {
        if (isSet) { return; }
        if (arg2)
        {
            if (arg1 != null)
            {
                // The choice is saved so InitGalleryCata can restore this tab on the next open.
                ConfigDataManger.Instance.systemConfig.galleryID = arg1.id;
                ConfigDataManger.Instance.SaveSystemConfig();
                currCatalogue = arg1;

                // UserType.子账号 accounts see company components first, then their own local ones;
                // the grid is built in the callback because the company list may need a request.
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    showPlans.Clear();
                    GetCompanyScheme((datas) =>
                    {
                        if (datas != null)
                        {
                            foreach (var compent in datas)
                            {
                                // Keeps only the company components that belong to the selected
                                // catalogue according to JudgeBasicComponentIsSonForCid.
                                if (ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(compent.cid, arg1.id))
                                {
                                    showPlans.Add(compent);
                                }
                            }

                            if (showPlans.Count > 0)
                            {
                                // Sorts by position in the enterprise gallery id list; ids not in
                                // that list get IndexOf -1 and come first. With Gallerys [5, 9,
                                // 3], ids 3 and 5 sort as 5 (index 0) then 3 (index 2).
                                showPlans.Sort((x, y) =>
                                {
                                    return ConfigDataManger.Instance.enterpriseConfig.galleryData.Gallerys.IndexOf(x.id) - ConfigDataManger.Instance.enterpriseConfig.galleryData.Gallerys.IndexOf(y.id);
                                });
                            }
                        }

                        // Local components of the same catalogue are gathered even when the
                        // company request failed, so the user's own items still appear.
                        List<BasicComponent> bcs = ConfigDataManger.Instance.GetLocalComponentForCID(arg1.id);
                        myPlans.Clear();
                        foreach (var item in bcs)
                        {
                            if (ConfigDataManger.Instance.IsCalleryShow(item.id))
                            {
                                if (!myPlans.Contains(item))
                                {
                                    myPlans.Add(item);
                                }
                            }
                        }

                        if (myPlans.Count > 0)
                        {
                            // Local items follow the order of the layout setting's gallery list,
                            // not the enterprise one, and are appended after the company items.
                            myPlans.Sort((x, y) =>
                            {
                                return ConfigDataManger.Instance.layoutSetting.galleryData.Gallerys.IndexOf(x.id) - ConfigDataManger.Instance.layoutSetting.galleryData.Gallerys.IndexOf(y.id);
                            });

                            showPlans.AddRange(myPlans);
                        }

                        SetCurrCatalogueComs();
                    });
                    // Returns here because SetCurrCatalogueComs already runs inside the callback.
                    return;
                }
                else
                {
                    // Other accounts show only their local components, ordered by the gallery
                    // data's id list.
                    GalleryData galleryData = ConfigDataManger.Instance.GetGalleryData();
                    List<BasicComponent> bcs = ConfigDataManger.Instance.GetLocalComponentForCID(arg1.id);
                    showPlans.Clear();
                    myPlans.Clear();
                    foreach (var item in bcs)
                    {
                        if (ConfigDataManger.Instance.IsCalleryShow(item.id))
                        {
                            myPlans.Add(item);
                        }
                    }

                    if (myPlans.Count > 0)
                    {
                        myPlans.Sort((x, y) =>
                        {
                            return galleryData.Gallerys.IndexOf(x.id) - galleryData.Gallerys.IndexOf(y.id);
                        });

                        showPlans.AddRange(myPlans);
                    }

                }
                SetCurrCatalogueComs();

            }
        }
    }

    /// <summary>
    /// Cached company components; null means they are not loaded yet, and the refresh button sets
    /// it back to null to force a new fetch.
    /// </summary>
    List<BasicComponent> CompanyGallerys = null;
    /// <summary>
    /// Set while a company component request is running; a second caller during that time gets null
    /// instead of waiting.
    /// </summary>
    bool isRequesting = false;

    /// <summary>
    /// Gives the company components to CallBack, from the cache when present or else by requesting
    /// the ids listed in the enterprise gallery data.
    /// </summary>
    public void GetCompanyScheme(Action<List<BasicComponent>> CallBack = null)
    {
        if (CompanyGallerys == null)
        {
            List<long> ids = ConfigDataManger.Instance.enterpriseConfig.galleryData.Gallerys;
            // With no ids to request, or a request already running, the callback gets null at
            // once.
            if (ids != null && ids.Count > 0 && !isRequesting)
            {
                isRequesting = true;
                ReComponents components = new ReComponents();
                components.component_id = ids;
                UIMgr.Instance.Open("LoadingView", obj => { obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("180"), true); });
                APIRequest.Instance.APIRequestForJson<ReComponents, List<BasicComponent>>("http://v2.api.example/Material/GetSpecifiedComponents", components, (isOK, list) =>
                {
                    isRequesting = false;
                    UIMgr.Instance.Close("LoadingView");
                    Debug.Log("isOK=" + isOK);
                    if (isOK)
                    {
                        ConfigDataManger.Instance.companyGalleryComponents = list;
                        ConfigDataManger.Instance.SaveCompanyGalleryComponents();

                        // The list is saved locally and read back through ConfigDataManger, so the
                        // cache holds what GetCompanyGalleryComponents returns rather than the raw
                        // response.
                        CompanyGallerys = ConfigDataManger.Instance.GetCompanyGalleryComponents();
                        CallBack?.Invoke(CompanyGallerys);
                    }
                    else
                    {
                        // A failed request gives null, which SelectCatalogue treats as "no company
                        // items".
                        CallBack?.Invoke(null);
                        UIMgr.Instance.Close("LoadingView");
                    }
                }, null, true);
            }
            else
            {
                CallBack?.Invoke(null);
            }
        }
        else
        {
            CallBack?.Invoke(CompanyGallerys);
        }
    }

    /// <summary>
    /// Same reuse rule as GetCatalogComItem_Top, applied to listComs.
    /// </summary>
    public CatalogComItem GetCatalogComItem(BasicComponent temp)
    {
        foreach (var item in listComs)
        {
            if (item.currBC.id == temp.id)
            {
                if (temp.update_time == item.currBC.update_time && temp.thumbnail == item.currBC.thumbnail)
                {
                    return item;
                }
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// Height given to downRect by the last grid layout; it is shared by the three grid builders.
    /// </summary>
    int hight;
    int hight1;

    /// <summary>
    /// Builds the main grid from showPlans: it sizes downRect to the free height, works out rows
    /// and columns, creates an item per visible entry with its click and long-press handlers, and
    /// removes any extras.
    /// </summary>
    public void SetCurrCatalogueComs()
    {
        Debug.Log("总数量为:" + showPlans.Count);
        LayoutRebuilder.ForceRebuildLayoutImmediate(rightRect);
        // The layout is rebuilt first so the up and centre areas report their current heights; the
        // grid gets what remains of rightRect minus a fixed 44, rounded to whole units.
        hight = UnityEngine.Mathf.RoundToInt(rightRect.rect.height - upRect.rect.height - centreRect.rect.height - 44);
        downRect.sizeDelta = new Vector2(downRect.rect.width, hight);

        // Rows depend on the width-to-height ratio: width 500 over height 300 gives 1.67, so 3
        // rows; 900 over 300 gives 3, so 2 rows; 1600 over 300 gives 5.33, so 1 row. A height of 0
        // also falls through to 1 row.
        float ratioWH = downRect.rect.width * 1f / hight;
        int row = 2;//行数
        if (ratioWH < 2)
        {
            row = 3;
        }
        else if (ratioWH >= 2f && ratioWH < 5.1f)
        {
            row = 2;
        }
        else
        {
            row = 1;
        }
        Debug.Log("ratioWH=" + ratioWH);

        UITools.DestroyList<CatalogComItem>(ref listComs);

        if (showPlans.Count > 0)
        {
            objZero.SetActive(false);

            float ratio = 1;//宽高比例

            //垂直铺满，计算行数
            float ch = downRect.rect.height / (row + 0.08f * (row - 1));//row行的高度
            float y = ch * 0.08f;
            float cw = ch * ratio;
            // Columns are as many cells plus gaps as fit the width, but at least 2. With width
            // 900: (900 + 11.5) / (144.2 + 11.5) ≈ 5.85, so 5 columns.
            int column = Mathf.FloorToInt((downRect.rect.width + y) / (cw + y));//每行多少个
            if (column < 2)
            {
                column = 2;
            }
            // The leftover width is spread over the column gaps: (900 − 5 × 144.2) / 4 ≈ 44.7.
            // With column forced up to 2, this gap can be negative.
            float x = (downRect.rect.width - column * cw) / (column - 1);

            latestLayoutGroup.cellSize = new Vector2(cw, ch);
            latestLayoutGroup.spacing = new Vector2(x, y);

            // At most rows × columns items are shown (10 in the example); a shorter showPlans list
            // shows all of them.
            int showCount = column * row;

            if (showPlans.Count < showCount)
            {
                showCount = showPlans.Count;
                //如果只有几个项，垂直水平水平朝上对齐
                latestLayoutGroup.childAlignment = TextAnchor.UpperLeft;
            }
            else
            {
                latestLayoutGroup.childAlignment = TextAnchor.UpperLeft;
            }
            for (int i = 0; i < showCount; i++)
            {
                BasicComponent temp = showPlans[i];
                // 在没有重新布局时，先判断对应的方案，与本地数据进行匹配，根据时间戳来判断是否更新。如果更新，就删除原先的实例。
                //如果不更新，就复用实例
                CatalogComItem com = GetCatalogComItem(temp);
                if (com != null)
                {
                    listComs.Remove(com);
                    listComs.Insert(i, com);
                    com.transform.SetSiblingIndex(i + 1);
                }
                else
                {
                    RectTransform rect = Instantiate(comItem.transform, latestLayoutGroup.transform) as RectTransform;
                    com = rect.GetComponent<CatalogComItem>();
                    rect.transform.SetSiblingIndex(i + 1);
                    rect.name = temp.id.ToString();
                    rect.gameObject.SetActive(true);
                    listComs.Insert(i, com);
                }
                // Unlike the top and latest grids, Init is called again on reused items too, so
                // every item gets fresh data and the long-press sort handler.
                com.ActLongPress = LongPressSort;
                // com and temp are declared inside the loop body, so each click handler refers to
                // its own item and component.
                com.Init(temp, delegate
                {
                    if (com.currBC != null)
                    {
                        // In latest-plan mode an item opens directly; otherwise its data is
                        // checked first and the action depends on its classify type.
                        if (togLatestPlan.gameObject.activeSelf && togLatestPlan.isOn)
                        {
                            UIMgr.Instance.Open("LoadingView", (obj1) =>
                            {
                                obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true);
                            });

                            DOVirtual.DelayedCall(0.5f, () =>
                            {
                                GameManager.Instance.OpenBasicComponent(com.currBC);
                            });
                        }
                        else
                        {
                            DataPool.Instance.CheckData(com.currBC, true, isOK1 =>
                            {
                                if (isOK1)
                                {
                                    ClassifyType _currClassifyType = com.currBC.GetClassifyType();

                                    switch (_currClassifyType)
                                    {
                                        case ClassifyType.场景:
                                        case ClassifyType.异形拼板:

                                            UIMgr.Instance.Open("LoadingView", (obj1) =>
                                            {
                                                obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true);
                                            });

                                            DOVirtual.DelayedCall(0.5f, () =>
                                            {
                                                GameManager.Instance.OpenBasicComponent(com.currBC);
                                            });
                                            break;
                                        case ClassifyType.整柜:
                                            // Whole-cabinet items are read from the downloaded
                                            // local file; if it cannot be read as an FCL, a hint
                                            // shows language entry "121" formatted with the
                                            // component id.
                                            var fcl = JsonHelper.ConvertClass<FCL>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(temp, true))));
                                            if (fcl != null)
                                            {
                                                UIMgr.Instance.HideAllPage();
                                                UIDesignCtl.Instance.Init();
                                                UIMgr.Instance.Open("FCLShowView", (obj1) =>
                                                {
                                                    obj1.GetComponent<FCLShowView>().Init(currCatalogue, temp, fcl, showPlans);
                                                });
                                            }
                                            else
                                            {
                                                UIMgr.Instance.Open("HintInfoView", obj =>
                                                {
                                                    obj.GetComponent<HintInfoView>().SetInit(string.Format(MultilingualManage.Instance.GetLanguageValueForID("121"), temp.id), 3f);
                                                });
                                            }
                                            break;
                                        case ClassifyType.异形板件:
                                            UIMgr.Instance.HideAllPage();
                                            UIMgr.Instance.Open("PlateEditorView", obj1 =>
                                            {
                                                
                                                obj1.GetComponent<PlateEditorView>().Init(com.currBC);
                                            });

                                            break;
                                        case ClassifyType.模型组:
                                        case ClassifyType.模型:
                                        case ClassifyType.移门DIY:
                                        case ClassifyType.造型:
                                        case ClassifyType.列柜:
                                            UIMgr.Instance.HideAllPage();
                                            UIMgr.Instance.Open("ModelShowView", obj1 =>
                                            {
                                                // The whole showPlans list is passed along with the
                                                // clicked item.
                                                obj1.GetComponent<ModelShowView>().Init(temp, _currClassifyType, true, showPlans);
                                            });
                                            break;
                                        case ClassifyType.自定义模型:
                                            UIMgr.Instance.Open("LoadingView");
                                            CustomModelManager.Instance.LoadModelFromBC(com.currBC, (path, obj1) =>
                                            {
                                                UIMgr.Instance.Close("LoadingView");
                                                if (obj1 != null)
                                                {
                                                    Debug.Log(path);
                                                    UIMgr.Instance.HideAllPage();
                                                    UIMgr.Instance.Open("ModelShowView", obj2 =>
                                                    {
                                                        obj2.GetComponent<ModelShowView>().Init(obj1, com.currBC);
                                                    });
                                                }
                                            });
                                            break;
                                        case ClassifyType.纹理:
                                            // The browser gets only the texture items of
                                            // showPlans, and currNum is the clicked item's index
                                            // in that filtered list. With [texture A, model B,
                                            // texture C], clicking C gives the list [A, C] and
                                            // currNum 1.
                                            List<BrowseMode> bmList = new List<BrowseMode>();
                                            int currNum = 0;
                                            for (int q = 0; q < showPlans.Count; q++)
                                            {
                                                if (showPlans[q].GetClassifyType() == ClassifyType.纹理)
                                                {
                                                    if (showPlans[q].id == com.currBC.id)
                                                    {
                                                        currNum = bmList.Count;
                                                    }
                                                    bmList.Add(new BrowseMode(showPlans[q], false));
                                                }
                                            }
                                            UIMgr.Instance.Open("BrowsingModeView", bmv =>
                                            {
                                                // The item's current image texture is passed along
                                                // with the list.
                                                bmv.GetComponent<BrowsingModeView>().Init(bmList, currNum, (Texture2D)com.image.texture);
                                            });
                                            break;
                                        case ClassifyType.拼砖:
                                            MaterialManager.Instance.GetTexture2D(com.currBC.id, (datas) =>
                                            {
                                                Debug.Log("当前铺砖包含图片数:" + datas.Count);
                                                UIMgr.Instance.Open("BrowsingModeView", bmv =>
                                                {
                                                    bmv.GetComponent<BrowsingModeView>().Init(datas);
                                                });
                                            }, true, true);
                                            break;
                                        case ClassifyType.配色包:
                                        case ClassifyType.材质:
                                        case ClassifyType.规则:
                                        case ClassifyType.风格包:
                                        case ClassifyType.线条_平线:
                                        case ClassifyType.线条_踢脚线:
                                        case ClassifyType.线条_阴角线:
                                        case ClassifyType.背景:
                                        case ClassifyType.结构:
                                        case ClassifyType.拼砖模板:
                                        case ClassifyType.格栅模板:
                                            // These types have no open action on the home page;
                                            // clicking them does nothing once the data check
                                            // succeeds.
                                            break;
                                    }
                                }
                                else
                                {
                                    // A failed data check closes any loading view and shows hint
                                    // "176".
                                    UIMgr.Instance.Close("LoadingView");
                                    PopupWindowManage.Instance.HintInfoWindow("176");
                                }
                            });
                        }
                    }
                }, null, null, null, null, null, false);
            }
            // Destroys items past showCount from the end backwards, so the indexes still to be
            // visited stay valid.
            for (int i = listComs.Count - 1; i >= showCount; i--)
            {
                CatalogComItem com = listComs[i];
                Destroy(listComs[i].gameObject);
                listComs.Remove(com);
            }
        }
        else
        {
            UITools.DestroyList<CatalogComItem>(ref listComs);
            btnMore.gameObject.SetActive(false);
            objZero.SetActive(true);
        }



    }

    /// <summary>
    /// Long press on a grid item opens the sort view for the user's own items; it does nothing in
    /// latest-plan mode or with fewer than two items.
    /// </summary>
    private void LongPressSort()
    {
        if (togLatestPlan.gameObject.activeSelf && togLatestPlan.isOn) { return; }

        if (myPlans.Count <= 1) { return; }
        UIMgr.Instance.Open("ComponentSortView", obj =>
        {
            obj.GetComponent<ComponentSortView>().Init(myPlans, Vector2.zero, (isChange, bcs) =>
            {
                if (isChange)
                {
                    // Collects the new order as distinct, non-null ids; duplicates keep their
                    // first position.
                    List<long> ids = new List<long>();
                    foreach (var item in bcs)
                    {
                        if (item != null)
                        {
                            if (!ids.Contains(item.id))
                            {
                                ids.Add(item.id);
                            }
                        }
                    }

                    ConfigDataManger.Instance.SetCalleryShow(ids, isOK =>
                    {
                        if (isOK)
                        {
                            PopupWindowManage.Instance.HintInfoWindow("123");
                            // After the order is saved, OnRefresh rebuilds the page so the grid
                            // shows the new order.
                            OnRefresh();
                        }
                    });

                }
            });
        });
    }

    #region 备份弹窗

    /// <summary>
    /// Checks the cabinet backup first; if that prompt is shown, the scene backup is not checked on
    /// this open. Returns true when any prompt was shown.
    /// </summary>
    private bool CheckBackup()
    {
        if (CheckBackupDZG())
        {
            return true;
        }
        return CheckBackupScene();
    }

    /// <summary>
    /// Looks for an undo folder with files plus a readable undo JSON. If both exist, it asks
    /// whether to restore; otherwise it deletes whatever is left of the backup and returns false.
    /// </summary>
    private bool CheckBackupDZG()
    {
        DirectoryInfo direction1 = new DirectoryInfo(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath));
        // A JSON file without its folder cannot be restored, so it is deleted.
        if (!direction1.Exists)
        {
            CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.Undojson));
            return false;
        }

        var files = direction1.GetFiles();
        var undoJson = JsonHelper.ConvertClass<UndoClass>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.Undojson)));
        if (files.Length > 0 && undoJson != null)
        {
            Debug.Log("存在备份！");
            UIMgr.Instance.Open("AffirmFrameView_OneLevel",
                obj =>
                {
                    Debug.Log(MultilingualManage.Instance.GetLanguageValueForID("73"));
                    obj.gameObject.GetComponent<AffirmFrameView_OneLevel>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("73"),
                        isOK =>
                        {
                            if (isOK)
                            {

                                // The prompt is closed and a loading view opened, then OpenBackup
                                // runs 0.3 s later so the loading view is shown first.
                                UIMgr.Instance.Close("AffirmFrameView_OneLevel");
                                UIMgr.Instance.Open("LoadingView", obj1 =>
                                {
                                    obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true);
                                });

                                DOVirtual.DelayedCall(0.3f, () =>
                                {
                                    OpenBackup();
                                });



                            }
                            else
                            {
                                // Declining deletes both the folder and the JSON, so the prompt
                                // does not return on the next open.
                                CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath));
                                CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.Undojson));
                            }
                        });
                });
            return true;
        }
        else
        {
            CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath));
            CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.Undojson));
            return false;
        }

    }

    /// <summary>
    /// Same check as CheckBackupDZG for the scene undo folder and JSON; on confirmation
    /// OpenBackupScene opens its own loading view.
    /// </summary>
    private bool CheckBackupScene()
    {
        DirectoryInfo direction1 = new DirectoryInfo(CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndoPath));
        if (!direction1.Exists)
        {
            CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndojson));
            return false;
        }

        var files = direction1.GetFiles();
        var undoJson = JsonHelper.ConvertClass<UndoClass>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndojson)));
        if (files.Length > 0 && undoJson != null)
        {
            Debug.Log("存在备份！");
            UIMgr.Instance.Open("AffirmFrameView_OneLevel",
                obj =>
                {
                    Debug.Log(MultilingualManage.Instance.GetLanguageValueForID("73"));
                    obj.gameObject.GetComponent<AffirmFrameView_OneLevel>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("73"),
                        isOK =>
                        {
                            if (isOK)
                            {
                                UIMgr.Instance.Close("AffirmFrameView_OneLevel");
                                OpenBackupScene();
                            }
                            else
                            {
                                CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndoPath));
                                CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndojson));
                            }
                        });
                });
            return true;
        }
        else
        {
            CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndoPath));
            CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndojson));
            return false;
        }
    }

    /// <summary>
    /// Restores the cabinet design from the newest undo file, the one whose name sorts last, and
    /// hands the whole ordered file list to the undo manager so earlier steps stay available.
    /// </summary>
    private void OpenBackup()
    {
        DirectoryInfo direction1 = new DirectoryInfo(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath));
        var infos = direction1.GetFiles().OrderBy(x => x.Name).ToArray();

        var undoClass = JsonHelper.ConvertClass<UndoClass>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.Undojson)));
        FCL config = JsonHelper.ConvertClass<FCL>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath + "/" + infos[infos.Length - 1].Name)));
        // An unreadable file, or one without frames, closes the loading view and shows hint "107"
        // instead.
        if (config != null && config.frames != null)
        {
            List<long> ids =  config.componentIDs;
            ids.AddRange(config.textureIDs);
            // Makes sure every component and texture the backup uses is available before the
            // designer opens.
            DataPool.Instance.CheckData(ids, (isOK) =>
            {
                if (isOK)
                {
                    // Version 1 files are first completed by ComplementFCLNew; version 2 is used
                    // as is, and any other value falls through unchanged.
                    switch (config.version)
                    {
                        case 1:
                            GameManager.Instance.ComplementFCLNew(ref config);
                            break;
                        case 2:
                            break;
                    }


                    UIMgr.Instance.HideAllPage();

                    Debug.Log("undoClass.basic=" + undoClass.basic);
                    ConfigDataManger.Instance.curFCLCatalogue = undoClass.curCatalogue;
                    ConfigDataManger.Instance.curHouseCatalogue = undoClass.curHouseCatalogue;
                    UIDesignCtl.Instance.Init();
                    UIMgr.Instance.Open("FCLDesignView", (obj) =>
                    {
                        FCLDesignView fd = obj.GetComponent<FCLDesignView>();
                        // Scene data is passed only when the backup has it; position and rotation
                        // come from comData when present, otherwise from the frames.
                        if(undoClass.sceneData != null)
                        {
                            if (undoClass.comData != null)
                            {
                                fd.Init(undoClass.sceneData, undoClass.houseBasic != null ? undoClass.houseBasic : undoClass.basic, undoClass.comData.GetPos,
                                    undoClass.comData.GetRot);
                            }
                            else
                            {
                                fd.Init(undoClass.sceneData, undoClass.houseBasic != null ? undoClass.houseBasic : undoClass.basic, config.frames.GetPos,
                                config.frames.GetRot);
                            }
                        }

                        FCLDesignCrl fr = obj.GetComponent<FCLDesignCrl>();

                        // A backup with a basic component restores that component as the current
                        // one; without it, the room scheme is used.
                        if (undoClass.basic != null)
                        {
                            fr.fclConfig = undoClass.basic;
                            ConfigDataManger.Instance.curBC = undoClass.basic;
                        }
                        else
                        {
                            fr.roomScheme = undoClass.roomScheme;
                        }

                        fr.Execute(infos[infos.Length - 1].Name, true);
                        fr.InitUndoManager(infos);
                    });
                }
                // The loading view is closed after the data check whether or not it succeeded.
                UIMgr.Instance.Close("LoadingView");
            });
        }
        else
        {
            UIMgr.Instance.Close("LoadingView");
            UIMgr.Instance.Open("HintInfoView", (obj1) =>
            {
                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("107"), 3f);
            });
        }
    }


    /// <summary>
    /// Restores the scene editor from the newest scene undo file; on success EditorView receives
    /// the house data, the basic component and the full file list for undo.
    /// </summary>
    private void OpenBackupScene()
    {
        DirectoryInfo direction1 = new DirectoryInfo(CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndoPath));
        var infos = direction1.GetFiles().OrderBy(x => x.Name).ToArray();

        var undoClass = JsonHelper.ConvertClass<UndoClass>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndojson)));
        var fcl = JsonHelper.ConvertClass<HouseDataHistory>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndoPath + "/" + infos[infos.Length - 1].Name)));
        if (fcl != null)
        {
            List<long> ids = fcl.GetComponentID;
            ids.AddRange(fcl.GetTextureID);

            UIMgr.Instance.Open("LoadingView", obj =>
            {
                obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true);
            });

            // The data check starts 0.1 s after the loading view is requested, so the loading view
            // is shown first.
            DOVirtual.DelayedCall(0.1f, () =>
            {
                DataPool.Instance.CheckData(ids, (isOK) =>
                {
                    if (isOK)
                    {
                        ConfigDataManger.Instance.curBC = undoClass.basic;
                        UIMgr.Instance.HideAllPage();
                        UIMgr.Instance.Open("EditorView", obj1 =>
                        {
                            // The loading view is closed once the editor view has opened.
                            UIMgr.Instance.Close("LoadingView");
                            EditorView ev = obj1.GetComponent<EditorView>();
                            if (ev != null)
                            {
                                ev.ActionOnUIClose = () =>
                                {
                                    UIMgr.Instance.ShowAllHide();
                                };
                                ev.InitSceneBackup(fcl, undoClass.basic, infos);
                            }
                        });
                        Debug.Log("undoClass.basic=" + undoClass.basic);
                        ConfigDataManger.Instance.curFCLCatalogue = undoClass.curCatalogue;
                        ConfigDataManger.Instance.curHouseCatalogue = undoClass.curHouseCatalogue;
                    }
                });
            });
        }
        else
        {
            UIMgr.Instance.Open("HintInfoView", (obj1) =>
            {
                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("107"), 3f);
            });
        }


    }

    /// <summary>
    /// Restores a custom plane backup from its own undo folder into CustomWallView, using the
    /// newest file by name and the whole file list; an unreadable file shows hint "107".
    /// </summary>
    private void OpenBackupCustomPlane()
    {
        DirectoryInfo direction1 = new DirectoryInfo(CommFuns.GetFileLoadOutPath(ConfigInfo.CustomPlaneUndoPath));
        var infos = direction1.GetFiles().OrderBy(x => x.Name).ToArray();

        var undoClass = JsonHelper.ConvertClass<CustomUndoClass>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.CustomPlaneUndojson)));
        CPTData fcl = JsonHelper.ConvertClass<CPTData>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.CustomPlaneUndoPath + "/" + infos[infos.Length - 1].Name)));
        if (fcl != null)
        {
            UIMgr.Instance.HideAllPage();

            UIMgr.Instance.Open("CustomWallView", (obj1) =>
            {
                obj1.GetComponent<CustomWallView>().InitBackup(undoClass, fcl, infos);
            });
        }
        else
        {
            UIMgr.Instance.Open("HintInfoView", (obj1) =>
            {
                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("107"), 3f);
            });
        }


    }
    #endregion

    /// <summary>
    /// Removes the two event handlers added in Awake; the null checks cover singletons that are
    /// already gone when the page is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (ScreenAdaptEvent.Instance != null)
        {
            ScreenAdaptEvent.Instance.ChangeScreenSize -= SetScreenSize;
        }
        if (GuideManager.Instance != null)
        {
            GuideManager.Instance.CallTaskCategories -= OnCallTaskCategories;
        }
    }
    public override void OnClose()
    {
    }
}
