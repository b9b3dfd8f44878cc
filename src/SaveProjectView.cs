/*
 * Edits a scheme's metadata before saving: name, category, customer, delivery date, remark and
 * tags. InitView either loads an existing component's fields or proposes a name from the catalogue
 * for a new scheme. It also fetches customers to find the one the component is linked to. The
 * customer picker and the name picker are child panels, and picking a customer fills and locks the
 * customer fields. Saving validates the input and writes values back to the component, flagging it
 * for upload when anything differs. It then hands a ProjectInfo to the callback and closes.
 */
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;
using System;

public class SaveProjectView : UIBase
{
    public Button btnSave;
    public Button btnCancle;

    public Button btnSetSaveCatalogue;
    public Button btnSearchProjectName;
    public InputField inputProjectName;
    public InputField inputProjectType;
    public InputField inputCustomerName;
    public InputField inputAddress;
    public InputField inputPhone;
    /// <summary>
    /// 货期输入框
    /// </summary>
    public InputField inputInstallTime;

    public Button btnDateSelect;
    public InputField inputremark;

    public Button btnSearchCustomer;
    private CustomerInfo currCustomerInfo;
    /// <summary>
    /// 修改方案信息
    /// </summary>
    [HideInInspector] public BasicComponent currComponent;
    private bool isInit;
    public Action<BelraDor.ProjectInfo> callBack;
    private Config.Catalogue currCatalogue;
    private List<ModelGroupCtl> arks;
    public CustomerManagerView customerManager;
    public ProjectNameSelectView projectNameView;
    public TagShowCtl tagShowCtl;
    public TagSelectCtl tagSelectCtl;

    public void Awake()
    {
    }

    public override void OnOpen()
    {
        customerManager.Close();
        projectNameView.Close();
    }

    private void GetCustomers(List<CustomerInfo> list)
    {
        // Customer id "0" means no linked customer, so the lookup runs only for real ids.
        if (currComponent != null && currComponent.customer_id != "0")
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].id == currComponent.customer_id)
                {
                    // oldCustomerID records the customer the scheme had on open, so AffirmSave can
                    // tell whether the link changed.
                    oldCustomerID = list[i].id;
                    currCustomerInfo = list[i];
                    RefreshPanel();
                }
            }
        }
    }

    public void InitView(BasicComponent com, Config.Catalogue _currCatalogue = null,
        Action<BelraDor.ProjectInfo> callBack = null, List<ModelGroupCtl> _arks = null)
    {
        this.callBack = callBack;
        // Listeners are wired once; reopening calls InitView again, but InitEvent returns early,
        // so handlers are not stacked.
        this.InitEvent();
        this.arks = _arks;
        currComponent = com;
        // Customer state is reset before the fetch so a previous scheme's customer does not carry
        // over; the fields stay editable until a match locks them.
        currCustomerInfo = null;
        oldCustomerID = "0";
        inputCustomerName.interactable = true;
        inputAddress.interactable = true;
        inputPhone.interactable = true;
        ConfigDataManger.Instance.GetCustomerInfos(GetCustomers);
        if (currComponent != null)
        {
            // A catalogue passed in is kept; otherwise the component's own cid is looked up.
            _currCatalogue ??= ConfigDataManger.Instance.GetCatalogueForID(com.cid);
            InitSchemeType(_currCatalogue);
            inputProjectName.text = currComponent.name;
            inputPhone.text = currComponent.phone;
            inputCustomerName.text = currComponent.customer_name;
            inputAddress.text = currComponent.address;
            inputInstallTime.text = currComponent.install_date;
            inputremark.text = currComponent.remark;
            if (tagShowCtl != null)
            {
                tagShowCtl.Init(currComponent.labels, _currCatalogue);
            }
        }
        else
        {
            // A new scheme needs a catalogue. Its tags are rebuilt from it, and the name defaults
            // to the parent catalogue's name, an underscore and a time string.
            InitSchemeType(_currCatalogue, true);
            inputProjectName.text =
                _currCatalogue.GetParentCatalogue().name + "_" + CommFun.CommFuns.GetStringForTimeForM();
        }
    }

    public void ChangeCatalogue(Config.Catalogue currCatalogue)
    {
        // Tags derive from the arks passed to InitView; without them the shown tags stay as they
        // were.
        if (arks != null)
        {
            List<string> tagList = FCLComm.GetArkTags(arks, currCatalogue.GetTags());
            if (tagShowCtl != null)
            {
                tagShowCtl.Init(tagList, currCatalogue);
            }
        }
    }

    bool SaveToLoacl(Action callBack = null)
    {
        // Returns false with a hint when a child account lacks the upload_design permission, and
        // true otherwise.
        if (ConfigDataManger.Instance.userInfoStatus.info.is_child &&
            !ConfigDataManger.Instance.userInfoStatus.info.upload_design)
        {
            UIMgr.Instance.Open(nameof(HintFrameView), false,
                (obj1) => { obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("71"), null); });
            return false;
        }

        return true;
    }

    private void InitEvent()
    {
        if (this.isInit)
        {
            return;
        }

        this.isInit = true;
        this.btnSave.onClick.AddListener(() => { this.AffirmSave(); });
        this.btnCancle.onClick.AddListener(() => { this.CloseView(); });
        btnDateSelect.onClick.AddListener(() => //使用时间
        {
            UIMgr.Instance.Open(nameof(DateSelectView), false, (obj) =>
            {
                obj.GetComponent<DateSelectView>().Init((str) => { inputInstallTime.text = str; });
            });
        });

        btnSearchProjectName.onClick.AddListener(() =>
        {
            // Each picker closes the other panels first, so only one overlays the form at a time.
            customerManager.Close();
            tagSelectCtl.Close();
            projectNameView.Open((str) =>
            {
                inputProjectName.text = str;
            });
        });

        btnSearchCustomer.onClick.AddListener(() =>
        {
            projectNameView.Close();
            tagSelectCtl.Close();
            // The current customer is passed in so it shows as selected; a null result from the
            // no-customer button unlocks and empties the customer fields through RefreshPanel.
            customerManager.Open((info) =>
            {
                currCustomerInfo = info;
                RefreshPanel();
            },currCustomerInfo);
        });

        btnSetSaveCatalogue.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("CatalogueFrameView", false, (ca) =>
            {
                ca.gameObject.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.fclCatalogueRoot.children,
                    ConfigDataManger.Instance.curFCLCatalogue, (catalogue) =>
                    {
                        InitSchemeType(catalogue, true);
                    });
            });
        });
    }

    private void InitSchemeType(Config.Catalogue _currCatalogue, bool ChangeTags = false)
    {
        // Picking the same catalogue again changes nothing, so the type text and tags are kept; a
        // different one also becomes the shared current catalogue.
        if (currCatalogue == null || currCatalogue.id != _currCatalogue.id)
        {
            ConfigDataManger.Instance.curFCLCatalogue = _currCatalogue;
            currCatalogue = _currCatalogue;
            var parent = ConfigDataManger.Instance.GetCatalogueForID(currCatalogue.pid);
            if (parent != null)
            {
                // The type text shows parent/child names, or the child alone when there is no
                // parent.
                inputProjectType.text = parent.GetName() + "/" + currCatalogue.GetName();
            }
            else
            {
                inputProjectType.text = currCatalogue.GetName();
            }

            if (ChangeTags)
            {
                ChangeCatalogue(currCatalogue);
            }
        }
    }

    private void RefreshPanel()
    {
        if (currCustomerInfo != null)
        {
            // A picked customer's details come from its record, so the fields are locked to keep
            // them matching it.
            inputCustomerName.interactable = false;
            inputAddress.interactable = false;
            inputPhone.interactable = false;
            inputPhone.text = currCustomerInfo.phone;
            inputCustomerName.text = currCustomerInfo.name;
            inputAddress.text = currCustomerInfo.address;
        }
        else
        {
            inputCustomerName.interactable = true;
            inputAddress.interactable = true;
            inputPhone.interactable = true;
            inputPhone.text = "";
            inputCustomerName.text = "";
            inputAddress.text = "";
        }
    }

    private void AffirmSave()
    {
        if (!CheckValus())
        {
            return;
        }

        ProjectInfo info = new ProjectInfo();

        if (currComponent != null)
        {
            // Any edited field, a changed catalogue or different tags marks the component as
            // needing upload.
            if (currComponent.name != inputProjectName.text ||
                currComponent.customer_name != inputCustomerName.text ||
                currComponent.install_date != inputInstallTime.text ||
                currComponent.address != inputAddress.text ||
                currComponent.phone != inputPhone.text ||
                currCatalogue.id != currComponent.cid ||
                currComponent.remark != inputremark.text||currComponent.labels!=tagShowCtl.GetTags())
            {
                currComponent.isNeedUp = true;
            }

            // If the scheme opened with customer "12" and the user then cleared it,
            // currCustomerInfo is null and "12" is not "0", so customer_id becomes "0". If it
            // opened unlinked and a customer was picked, the ids differ and the new id is stored.
            if ((currCustomerInfo == null && oldCustomerID != "0")
                ||
                (currCustomerInfo != null && currCustomerInfo.id != oldCustomerID)
               )
            {
                currComponent.customer_id = currCustomerInfo == null ? "0" : currCustomerInfo.id;
                currComponent.isNeedUp = true;
            }
            
            // All fields are written back whether or not they changed, and the update time is
            // refreshed on every save.
            currComponent.customer_name = inputCustomerName.text;
            currComponent.address = inputAddress.text;
            currComponent.install_date = inputInstallTime.text;
            currComponent.phone = inputPhone.text;
            currComponent.cid = currCatalogue.id;
            currComponent.SetName(inputProjectName.text);
            currComponent.update_time = long.Parse(CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now).ToString());
            currComponent.remark = inputremark.text;
            currComponent.labels = tagShowCtl.GetTags();
            ConfigDataManger.Instance.AmendLocalComponent(currComponent);
        }

        info.lables = tagShowCtl.GetTags();
        info.customer.name = inputCustomerName.text;
        info.customer.address = inputAddress.text;
        info.customer.phone = inputPhone.text;
        info.projectName = inputProjectName.text;
        info.deliveryTime = inputInstallTime.text;
        if (currCustomerInfo != null)
        {
            info.customer.id = currCustomerInfo.id;
        }
        else
        {
            // "0" marks a project without a linked customer, matching the component's convention.
            info.customer.id = "0";
        }

        callBack?.Invoke(info);
        this.CloseView();
    }

    private bool CheckValus()
    {
        bool isComplete = true;
        // Name and category are both required; if either is missing, a hint is shown and the save
        // is blocked.
        if (string.IsNullOrEmpty(inputProjectName.text) || string.IsNullOrEmpty(inputProjectType.text))
        {
            isComplete = false;
            UIMgr.Instance.Open(nameof(HintFrameView), false,
                (obj) => { HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("11")); });
        }

        return isComplete;
    }

    public void RequestCustomers()
    {
    }

    /// <summary>
    /// 刷新客户下拉列表
    /// </summary>
    /// <param name="nameList"></param>
    public void RefreshCustomerDropDown(List<string> nameList)
    {
    }

    public void CloseView()
    {
        UIMgr.Instance.Close("SaveProjectView");
    }
    string oldCustomerID = "0";
}
