/*
 * Runs a brand browser panel that filters the server's brand list by area, a two-level category
 * tree and a search keyword. Opening the view loads the regions and then the categories, and every
 * filter change goes through GetBrandForCondition, which sends the current filter state to the
 * server. The result list feeds a recycling scroller. Picking a row fetches that brand's full
 * details into the right-hand panel, which also drives the website, permission and product
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class BrandListView : UIBase
{
    public Button btnClose;
    public RectTransform rightRect;
    public ToggleGroup toggleGroupOne;
    public Toggle togItemOneCatalog;
    public ToggleGroup toggleGroupTwo;
    public Toggle togItemTwoCatalog;
    public InputField inputSearch;
    /// <summary>
    /// Current area filter; null means no area constraint, and the location label then shows the
    /// fixed "全国" text.
    /// </summary>
    Config.AreaData areaData;
    /// <summary>
    /// Current category filter; null means no category constraint, as after a keyword search.
    /// </summary>
    Config.BrandCatalogue catalogue;
    List<Toggle> listOneTogs = new List<Toggle>();
    List<Toggle> listTwoTogs = new List<Toggle>();
    List<Config.BrandCatalogue> cataloguesAll = new List<Config.BrandCatalogue>();
    public UIMultiScroller uiMultiScroller;
    public Button btnLocation;
    /// <summary>
    /// Toggle of the brand row that is currently selected, kept so CloseSelect can turn it off.
    /// </summary>
    Toggle togSelectBrand;

    /// <summary>
    /// Details of the brand shown on the right; the website, permission and product buttons act on
    /// it and do nothing while it is null.
    /// </summary>
    BelraDor.BrandInfo brandInfo;
    public Button btnCloseSelect;
    public Image imageLogo;
    public Text textBrandName;
    public ScrollRect scrollRectRemark;
    public Text textRemark;
    public Button btnWebsite;
    public Button btnApplyPermission;
    public Button btnOpenProduct;
    public Text textPhone;
    public Text textAddress;
    public RectTransform rectMask;
    // Start is called before the first frame update
    public void Start()
    {
        btnCloseSelect.onClick.AddListener(CloseSelect);
    }

    /// <summary>
    /// Turning the stored row toggle off hands deselection to that row's own toggle handling.
    /// </summary>
    void CloseSelect()
    {
        if (togSelectBrand != null)
        {
            togSelectBrand.isOn = false;
        }
    }

    public override void OnOpen()
    {
        // The two catalog toggles are hidden templates that InitOneCatalog and InitTwoCatalog
        // clone, and the details panel stays hidden until a brand is chosen.
        togItemOneCatalog.gameObject.SetActive(false);
        togItemTwoCatalog.gameObject.SetActive(false);
        rightRect.gameObject.SetActive(false);
        btnClose.onClick.AddListener(Close);
        UIMgr.Instance.Open("LoadingView", false);
        // The requests are chained, so categories are fetched only after the region list succeeds,
        // and the loading view is closed in the inner callback.
        APIRequest.Instance.APIRequestForJsonNoValue<List<Config.AreaData>>($"{BelraDor.config.url1}Brand/getAvailableRegionList", (bool isOK, List<Config.AreaData> data) =>
        {
            if (isOK)
            {
                ConfigDataManger.Instance.InitAllAreaDatas(data);
                // If the area data has a non-empty "历史" entry, its first area becomes the starting
                // filter, and SetArea immediately runs a brand query.
                if (ConfigDataManger.Instance.dicAreaDatas.ContainsKey("历史") && ConfigDataManger.Instance.dicAreaDatas["历史"].Count > 0)
                {
                    SetArea(ConfigDataManger.Instance.dicAreaDatas["历史"][0]);
                }
                APIRequest.Instance.APIRequestForJsonNoValue<List<Config.BrandCatalogue>>($"{BelraDor.config.url1}Brand/getCategory", (bool isOK1, List<Config.BrandCatalogue> data1) =>
                {
                    UIMgr.Instance.Close("LoadingView");
                    if (isOK1)
                    {
                        cataloguesAll = data1;
                        InitOneCatalog();
                    }
                }, true);
            }
        }, true);
        btnWebsite.onClick.AddListener(
            () =>
            {
                if (brandInfo != null)
                {
                    if (!string.IsNullOrEmpty(brandInfo.website))
                    {
                        Application.OpenURL(brandInfo.website);
                    }
                }
            });
        btnLocation.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("AreaSelectView", false, (obj) =>
            {
                obj.GetComponent<AreaSelectView>().Init((data) =>
                {
                    SetArea(data);
                });
            });
        });
        inputSearch.onEndEdit.AddListener(Search);
        btnApplyPermission.onClick.AddListener(ApplyPermission);
        btnOpenProduct.onClick.AddListener(() =>
        {
            if (brandInfo != null)
            {
                BelraDor.ReqBrandCatalogue req = new BelraDor.ReqBrandCatalogue()
                {
                    brandId = brandInfo.sellerId,
                    showall = true
                };
                // showall is sent as true; only the children of each root node are collected, so a
                // root without children adds nothing to the library view.
                APIRequest.Instance.APIRequestForJson<BelraDor.ReqBrandCatalogue, Config.CatalogueTree>($"{BelraDor.config.url1}Brand/getComponentsCategory", req, (isOK, data) =>
                {
                    if (isOK)
                    {
                        List<Config.Catalogue> listCatalogue = new List<Config.Catalogue>();
                        foreach (var item in data.tree)
                        {
                            if (item.children != null && item.children.Count > 0)
                            {
                                listCatalogue.AddRange(item.children);
                            }
                        }
                        UIMgr.Instance.Open("CommonLibraryView", false, (obj) =>
                        {
                            obj.GetComponent<CommonLibraryView>().Init(listCatalogue, null, null, null, null, true, brandInfo);
                        });
                    }
                }, null, true);
            }
        });
    }

    void SetArea(Config.AreaData _areaData)
    {
        // The search text is cleared first, so changing the area queries by area and category
        // only.
        inputSearch.text = "";
        areaData = _areaData;
        if (areaData == null)
        {
            btnLocation.transform.Find("Text").GetComponent<Text>().text = "全国";
        }
        else
        {
            btnLocation.transform.Find("Text").GetComponent<Text>().text = areaData.sname;
        }
        GetBrandForCondition();
    }

    void Search(string _value)
    {
        // An empty submit is ignored, so clearing the field does not by itself refresh the list.
        if (string.IsNullOrEmpty(_value))
        {
            return;
        }
        // Clearing both groups and the category makes a keyword search run across all categories.
        // Toggle handlers act only when a toggle turns on, so switching them off sends no extra
        // query.
        toggleGroupOne.SetAllTogglesOff(true);
        toggleGroupTwo.SetAllTogglesOff(true);
        catalogue = null;
        GetBrandForCondition();
    }

    void Close()
    {
        UIMgr.Instance.Close("BrandListView");
    }

    void ApplyPermission()
    {
        if (brandInfo != null)
        {
            BelraDor.ReqAccessible req = new BelraDor.ReqAccessible()
            {
                brandId = brandInfo.sellerId
            };
            APIRequest.Instance.APIRequestForJsonNotReturn<BelraDor.ReqAccessible>($"{BelraDor.config.url1}Brand/createAccessibleRequest", req, (isOK) =>
            {
                if (isOK)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        // The hint text comes from the multilingual table by its ID.
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("110"), 3);
                    });
                }
            });
        }
    }

    /// <summary>
    /// _catalogue preselects a category. A top-level item matches if it is that category or is its
    /// parent, and that same category is passed on to the second level. With null, the first
    /// top-level item is selected.
    /// </summary>
    public void InitOneCatalog(Config.BrandCatalogue _catalogue = null)
    {
        // Clearing the old toggles before cloning keeps rebuilding from stacking duplicates.
        ZalreRen.UITools.DestroyList<Toggle>(ref listOneTogs);
        foreach (var item in cataloguesAll)
        {
            Toggle temp = GameObject.Instantiate(togItemOneCatalog.gameObject, togItemOneCatalog.transform.parent).GetComponent<Toggle>();
            temp.name = item.name;
            temp.transform.Find("False/Label").GetComponent<Text>().text = temp.name;
            temp.transform.Find("True/Label").GetComponent<Text>().text = temp.name;
            temp.gameObject.SetActive(true);
            listOneTogs.Add(temp);
            // The listener is attached before isOn is set below, so preselecting a toggle runs
            // this handler and triggers the first query.
            temp.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    inputSearch.text = "";
                    if (item.children != null && item.children.Count > 0)
                    {
                        InitTwoCatalog(item.children, _catalogue);
                    }
                    else
                    {
                        // A leaf category clears any second-level toggles left over from the
                        // previous selection and filters by the top-level item itself.
                        ZalreRen.UITools.DestroyList<Toggle>(ref listTwoTogs);
                        catalogue = item;
                        GetBrandForCondition();
                    }
                }
            });
            if (_catalogue != null && (item == _catalogue || item.id == _catalogue.parent_id))
            {
                temp.isOn = true;
            }
        }
        // If _catalogue is given but matches no item, nothing is selected and no query is sent.
        if (_catalogue == null && listOneTogs.Count > 0)
        {
            listOneTogs[0].isOn = true;
        }
    }

    void InitTwoCatalog(List<Config.BrandCatalogue> _catalogues, Config.BrandCatalogue _catalogue = null)
    {
        ZalreRen.UITools.DestroyList<Toggle>(ref listTwoTogs);
        foreach (var item in _catalogues)
        {
            // The second-level template is cloned as a Toggle, and its labels are Text components
            // directly on the "True" and "False" children, unlike the nested Label of the first
            // level.
            Toggle temp2 = GameObject.Instantiate(togItemTwoCatalog, togItemTwoCatalog.transform.parent).GetComponent<Toggle>();
            temp2.transform.Find("True").GetComponent<Text>().text = item.name;
            temp2.transform.Find("False").GetComponent<Text>().text = item.name;
            temp2.gameObject.SetActive(true);
            temp2.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    inputSearch.text = "";
                    catalogue = item;
                    GetBrandForCondition();
                }
            });
            listTwoTogs.Add(temp2);
            if (_catalogue != null && item == _catalogue)
            {
                temp2.isOn = true;
            }
        }
        if (_catalogue == null && listTwoTogs.Count > 0)
        {
            listTwoTogs[0].isOn = true;
        }
    }

    void GetBrandForCondition()
    {
        // Filter fields are set only when present, so unset fields leave that condition out of the
        // request.
        BelraDor.RetBrand brand = new BelraDor.RetBrand();
        if (catalogue != null)
        {
            brand.cate_id = catalogue.id;
        }
        if (!string.IsNullOrEmpty(inputSearch.text))
        {
            brand.keywords = inputSearch.text;
        }
        if (areaData != null)
        {
            // The area level picks the field that receives the id: level 1 goes to province, 2 to
            // city and 3 to region. A level-2 area with id 5 sends city = 5, and any other level
            // adds no area filter.
            switch (areaData.level)
            {
                case 1:
                    brand.province = areaData.id;
                    break;
                case 2:
                    brand.city = areaData.id;
                    break;
                case 3:
                    brand.region = areaData.id;
                    break;
                default:
                    break;
            }
        }
        APIRequest.Instance.APIRequestForJson<BelraDor.RetBrand, List<BelraDor.BrandInfo>>($"{BelraDor.config.url1}Brand/getBrandList", brand, (isOK, data) =>
        {
            if (isOK)
            {
                // Unity's overloaded equality treats a destroyed component as null, so a response
                // arriving after the view is closed does not touch destroyed UI.
                if(this!=null)
                {
                    // The mask is shown only when the result is empty.
                    rectMask.gameObject.SetActive(data.Count == 0);
                    InitList(data);
                }
            }
        }, null, true);
    }

    void InitList(List<BelraDor.BrandInfo> list)
    {
        Debug.Log("更新列表！");
        // Each new result set clears the selection and hides the details panel before the rows are
        // rebuilt.
        SelectBrand(null);
        // The scroller calls this for each row it fills, passing the index into list. The closure
        // captures this call's list, so rows always read the latest result.
        uiMultiScroller.ACT_Add = (obj, num) =>
        {
            BelraDor.BrandInfo temp = list[num];
            BrandInfoItem info = obj.GetComponent<BrandInfoItem>();
            // The row reports its toggle state. On true the row's toggle is remembered and the
            // brand is loaded; on false the panel is cleared.
            info.Init(temp, (isOK) =>
            {
                if (isOK)
                {
                    togSelectBrand = info.togSelect;
                    SelectBrand(temp);
                }
                else
                {
                    SelectBrand(null);
                }
            });
        };
        uiMultiScroller.Init(list.Count);
    }

    void SelectBrand(BelraDor.BrandInfo brand)
    {
        if (brand == null)
        {
            togSelectBrand = null;
            rightRect.gameObject.SetActive(false);
        }
        else
        {
            // The panel is shown at once, while the full details come from a second request by
            // sellerId and are applied only on success.
            rightRect.gameObject.SetActive(true);
            BelraDor.RetBrandInfo retBrandInfo = new BelraDor.RetBrandInfo()
            {
                id = brand.sellerId
            };
            APIRequest.Instance.APIRequestForJson<BelraDor.RetBrandInfo, BelraDor.BrandInfo>($"{BelraDor.config.url1}Brand/getBrandItem", retBrandInfo, (isOK, data) =>
             {
                 if (isOK)
                 {
                     SetBrandInfo(data);
                 }
             }, null, true);
        }
    }

    void SetBrandInfo(BelraDor.BrandInfo _brandInfo)
    {
        brandInfo = _brandInfo;
        // AddMissingComponent reuses an existing loader on the logo, so repeated selections do not
        // stack components.
        ImageLoadVisible imageLoadVisible = ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(imageLogo.gameObject);
        // The logo is requested only when the brand has one; it is read from a local cache path
        // with the URL's file name as the source.
        if (!string.IsNullOrEmpty(brandInfo.sellerLogo))
        {
            imageLoadVisible.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(brandInfo.sellerLogo)), CommFun.CommFuns.GetUrlForFileName(brandInfo.sellerLogo));
        }
        textBrandName.text = brandInfo.sellerName;
        textRemark.text = brandInfo.remark;
        // accessible decides which action is offered: the permission request when access is
        // missing, and the product library when it is granted.
        btnApplyPermission.gameObject.SetActive(!brandInfo.accessible);
        btnOpenProduct.gameObject.SetActive(brandInfo.accessible);
        textPhone.text = "电话:" + brandInfo.phone;
        textAddress.text = "地址:" + brandInfo.address;
        // A vertical normalized position of 1 is the top in Unity, so each brand's remark starts
        // scrolled to its beginning.
        scrollRectRemark.verticalNormalizedPosition = 1;
    }

    public override void OnClose()
    {

    }
}
