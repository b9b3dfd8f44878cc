using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Brand owner's screen for setting the access level and handling access requests and members.
/// </summary>
public class BrandPavilionView : UIBase
{
    public Button btnClose;
    public Image imageLogo;
    public Text textBrandName;
    public Text textRemark;
    public Button btnWebsite;
    public Text textPhone;
    public Text textAddress;
    public Toggle togOpen;
    public Toggle togLimit;
    public Toggle togForbid;
    public Button btnSave;
    public RectTransform rectMask;
    public Toggle togApplyPermission;
    public Toggle togAlreadyPermission;
    public InputField inputSearch;
    public UIScroller uiScroller;
    public Button btnOpenProduct;
    public Button btnOpenOtherBrand;
    BelraDor.BrandInfo brandInfo;
    List<BelraDor.AccessibleMember> accessibleMembers = new List<BelraDor.AccessibleMember>();

    public override void OnOpen()
    {
        btnClose.onClick.AddListener(Close);
        btnWebsite.onClick.AddListener(OpenWebsite);
        togOpen.onValueChanged.AddListener(SetPermission);
        togLimit.onValueChanged.AddListener(SetPermission);
        togForbid.onValueChanged.AddListener(SetPermission);
        btnSave.onClick.AddListener(Save);
        togApplyPermission.onValueChanged.AddListener(ApplyPermission);
        togAlreadyPermission.onValueChanged.AddListener(AlreadyPermission);
        inputSearch.onEndEdit.AddListener(Search);
        btnOpenProduct.onClick.AddListener(OpenProduct);
        btnOpenOtherBrand.onClick.AddListener(OpenOtherBrand);
    }

    /// <summary>
    /// Opens the library with the children of each top-level category; showall asks for every
    /// category.
    /// </summary>
    void OpenProduct()
    {
        if (brandInfo != null)
        {
            BelraDor.ReqBrandCatalogue req = new BelraDor.ReqBrandCatalogue()
            {
                brandId = brandInfo.sellerId,
                showall = true
            };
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
                        obj.GetComponent<CommonLibraryView>().Init(listCatalogue, null, null, null, null, true,brandInfo);
                    });
                }
            }, null, true);
        }
    }

    void OpenOtherBrand()
    {
        UIMgr.Instance.Open("BrandListView", false);
    }

    /// <summary>
    /// Runs only when the toggle turns on, so switching between the member and request tabs fetches
    /// once. The search box is cleared because the new list replaces the old one.
    /// </summary>
    void AlreadyPermission(bool _value)
    {
        if (_value)
        {
            inputSearch.text = "";
            APIRequest.Instance.APIRequestForJsonNoValue<List<BelraDor.AccessibleMember>>($"{BelraDor.config.url1}Brand/getAccessibleMembers", (isOK, datas) =>
             {
                 if (isOK)
                 {
                     accessibleMembers = datas;
                     InitPermissionList(datas);
                 }
             }, true);
        }
    }

    void ApplyPermission(bool _value)
    {
        if (_value)
        {
            inputSearch.text = "";
            APIRequest.Instance.APIRequestForJsonNoValue<List<BelraDor.AccessibleMember>>($"{BelraDor.config.url1}Brand/getAccessibleRequests", (isOK, datas) =>
            {
                if (isOK)
                {
                    accessibleMembers = datas;
                    InitPermissionList(datas);
                }
            }, true);
        }
    }

    void Search(string _value)
    {
        // Filters a shallow copy: accessibleMembers keeps the full list, and a status set stays in it.
        List<BelraDor.AccessibleMember> newAccessible = new List<BelraDor.AccessibleMember>(accessibleMembers);
        Filter(ref newAccessible);
        InitPermissionList(newAccessible);
    }

    /// <summary>
    /// Removes entries whose phone and fullname both lack the keyword. It walks backwards so
    /// removals don't shift unvisited indices. An empty keyword keeps every entry.
    /// </summary>
    void Filter(ref List<BelraDor.AccessibleMember> list)
    {
        if (string.IsNullOrEmpty(inputSearch.text))
        {
            return;
        }
        for (int i = list.Count-1; i >=0; i--)
        {
            // A null phone or fullname would throw on Contains.
            if(!list[i].phone.Contains(inputSearch.text)&&!list[i].fullname.Contains(inputSearch.text))
            {
                list.Remove(list[i]);
            }
        }
    }

    /// <summary>
    /// Scroller items are reused, so every field and listener is reset for each bound row.
    /// </summary>
    void InitPermissionList(List<BelraDor.AccessibleMember> list)
    {
        uiScroller.ACT_Add = (obj, num) =>
        {
            BelraDor.AccessibleMember temp = list[num];
            UIScrollIndex uiIndex = obj.GetComponent<UIScrollIndex>();
            AccessibleItemCtl accessubleItemCtl = obj.GetComponent<AccessibleItemCtl>();
            accessubleItemCtl.nameText.text = temp.fullname;
            accessubleItemCtl.phoneText.text = temp.phone;
            // Identity 1, 2 and 3 map to named account types; any other value shows the
            // registered-user label.
            switch (temp.identity)
            {
                case 1:
                    accessubleItemCtl.identityText.text = "个人账号";
                    break;
                case 2:
                    accessubleItemCtl.identityText.text = "企业账号";
                    break;
                case 3:
                    accessubleItemCtl.identityText.text = "企业子账号";
                    break;
                default:
                    accessubleItemCtl.identityText.text = "注册用户";
                    break;
            }
            // Status -1 shows only the remove button. Agree and refuse show only on the request
            // tab for status 0. Status 1 marks a row agreed and 2 refused.
            if (temp.status == -1)
            {
                accessubleItemCtl.btnAgree.gameObject.SetActive(false);
                accessubleItemCtl.btnRefuse.gameObject.SetActive(false);
                accessubleItemCtl.btnClose.gameObject.SetActive(true);
                accessubleItemCtl.rectAlreadyAgree.gameObject.SetActive(false);
                accessubleItemCtl.rectAlreadyRefuse.gameObject.SetActive(false);
            }
            else
            {
                accessubleItemCtl.btnAgree.gameObject.SetActive(togApplyPermission.isOn && temp.status == 0);
                accessubleItemCtl.btnRefuse.gameObject.SetActive(togApplyPermission.isOn && temp.status == 0);
                accessubleItemCtl.btnClose.gameObject.SetActive(false);
                accessubleItemCtl.rectAlreadyAgree.gameObject.SetActive(temp.status == 1);
                accessubleItemCtl.rectAlreadyRefuse.gameObject.SetActive(temp.status == 2);
            }
            // Reused rows still hold listeners from an earlier binding; without this a click would
            // act on several members.
            accessubleItemCtl.btnAgree.onClick.RemoveAllListeners();
            accessubleItemCtl.btnRefuse.onClick.RemoveAllListeners();
            accessubleItemCtl.btnClose.onClick.RemoveAllListeners();
            accessubleItemCtl.btnAgree.onClick.AddListener(() =>
            {
                BelraDor.DealAccessible req = new BelraDor.DealAccessible()
                {
                    id = temp.id,
                    status = 1
                };
                APIRequest.Instance.APIRequestForJsonNotReturn<BelraDor.DealAccessible>($"{BelraDor.config.url1}Brand/dealAccessibleRequestItem", req, (isOK) =>
                {
                    if (isOK)
                    {
                        temp.status = 1;
                        accessubleItemCtl.btnAgree.gameObject.SetActive(false);
                        accessubleItemCtl.btnRefuse.gameObject.SetActive(false);
                        accessubleItemCtl.rectAlreadyAgree.gameObject.SetActive(true);
                    }
                });
            });

            accessubleItemCtl.btnRefuse.onClick.AddListener(() =>
            {
                BelraDor.DealAccessible req = new BelraDor.DealAccessible()
                {
                    id = temp.id,
                    status = 2
                };
                APIRequest.Instance.APIRequestForJsonNotReturn<BelraDor.DealAccessible>($"{BelraDor.config.url1}Brand/dealAccessibleRequestItem", req, (isOK) =>
                {
                    if (isOK)
                    {
                        temp.status = 2;
                        accessubleItemCtl.btnAgree.gameObject.SetActive(false);
                        accessubleItemCtl.btnRefuse.gameObject.SetActive(false);
                        accessubleItemCtl.rectAlreadyRefuse.gameObject.SetActive(true);
                    }
                });
            });

            accessubleItemCtl.btnClose.onClick.AddListener(() =>
            {
                BelraDor.DealAccessible req = new BelraDor.DealAccessible()
                {
                    id = temp.id
                };
                APIRequest.Instance.APIRequestForJsonNotReturn<BelraDor.DealAccessible>($"{BelraDor.config.url1}Brand/removeAccessibleMemberItem", req, (isOK) =>
                {
                    if (isOK)
                    {
                        temp.status = 2;
                        accessubleItemCtl.btnClose.gameObject.SetActive(false);
                        // After removal the row shows the refused mark.
                        accessubleItemCtl.rectAlreadyRefuse.gameObject.SetActive(true);
                    }
                });
            });
        };
        uiScroller.Init(list.Count);
    }

    //修改数据
    void Save()
    {
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("109"), (isOK) =>
            {
                if (isOK)
                {
                    BelraDor.UpdateBrandInfo retUpdateBrandInfo = new BelraDor.UpdateBrandInfo();
                    if (togOpen.isOn)
                    {
                        retUpdateBrandInfo.permission = 2;
                    }
                    if (togLimit.isOn)
                    {
                        retUpdateBrandInfo.permission = 1;
                    }
                    if (togForbid.isOn)
                    {
                        retUpdateBrandInfo.permission = 0;
                    }
                    APIRequest.Instance.APIRequestForJson<BelraDor.UpdateBrandInfo, BelraDor.BrandInfo>($"{BelraDor.config.url1}Brand/updateMyAssociatedBrandItem", retUpdateBrandInfo, (isOK1, data) =>
                    {
                        if (isOK1)
                        {
                            // A successful reply with data rebuilds the screen from the returned
                            // brand.
                            if (data != null)
                            {
                                Init(data);
                            }
                        }
                    }, null, true);
                }
            });
        });
    }

    /// <summary>
    /// Called by all three toggles. Save is disabled while the selected level equals the stored
    /// one. brandInfo must be set by Init first, or this throws.
    /// </summary>
    void SetPermission(bool _value)
    {
        if (togOpen.isOn && brandInfo.permission == 2)
        {
            btnSave.interactable = false;
        }
        else if (togLimit.isOn && brandInfo.permission == 1)
        {
            btnSave.interactable = false;
        }
        else if (togForbid.isOn && brandInfo.permission == 0)
        {
            btnSave.interactable = false;
        }
        else
        {
            btnSave.interactable = true;
        }
    }

    void OpenWebsite()
    {
        if (brandInfo != null)
        {
            if (!string.IsNullOrEmpty(brandInfo.website))
            {
                Application.OpenURL(brandInfo.website);
            }
        }
    }

    void Close()
    {
        UIMgr.Instance.Close("BrandPavilionView");
    }

    /// <summary>
    /// Fills the screen from one brand. Only the limited level (1) unmasks the member lists and
    /// refreshes whichever tab is on. Levels 0 and 2 cover the lists with the mask.
    /// </summary>
    public void Init(BelraDor.BrandInfo info)
    {
        brandInfo = info;
        ImageLoadVisible imageLoadVisible = ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(imageLogo.gameObject);
        if (!string.IsNullOrEmpty(info.sellerLogo))
        {
            imageLoadVisible.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(brandInfo.sellerLogo)), CommFun.CommFuns.GetUrlForFileName(info.sellerLogo));
        }
        textBrandName.text = info.sellerName;
        textRemark.text = info.remark;
        switch (info.permission)
        {
            case 1:
                // Setting isOn fires SetPermission, so Save becomes disabled for the unchanged
                // level.
                togLimit.isOn = true;
                rectMask.gameObject.SetActive(false);
                AlreadyPermission(togAlreadyPermission.isOn);
                ApplyPermission(togApplyPermission.isOn);
                break;
            case 0:
                togForbid.isOn = true;
                rectMask.gameObject.SetActive(true);
                break;
            case 2:
                togOpen.isOn = true;
                rectMask.gameObject.SetActive(true);
                break;
        }
        textPhone.text = "电话:" + info.phone;
        textAddress.text = "地址:" + info.address;
    }

    public override void OnClose()
    {

    }
}
