/*
 * Shows one sub-account as a list row and runs its actions: examine its schemes, delete after
 * confirmation, edit, lock or unlock, and give it diamonds. InitItem stores the record in currData
 * and fills the labels, and every handler wired in Start reads currData, so InitItem has to run
 * before any button is pressed. Each server call is wrapped in LoadingView. A successful diamond
 * allocation updates currData locally and redraws the row. A successful delete asks the zhglView
 * of AboutAppView to reload its current page.
 */
using CommFun;
using BelraDor;
using UnityEngine.Events;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ZalreRen;

public class ChildrenAccountItem : MonoBehaviour
{
    public Text fullName;
    public Text phoneNum;
    public Text area;
    public Text industry;
    public Text city;
    public Text address;
    public Text diamond;
    public Button btnModify;
    public Button btnDelete;
    public Button btnExamine;
    public Toggle togLock;
    public Button btnGivingThem;
    /// <summary>
    /// Starts as an empty record so handlers have an object to read before InitItem runs; InitItem
    /// replaces it with the record it is given.
    /// </summary>
    private CreateChildrenData currData = new CreateChildrenData();
    public void Start()
    {
        btnExamine.gameObject.SetActive(true);
        btnExamine.onClick.AddListener(Examine);
        btnDelete.onClick.AddListener(() =>
        {
            // The callback receives the dialog's answer; only a true answer deletes, and any other
            // answer closes the dialog with no request.
            UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
            {
                AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("70"), "确认", "取消", (ison) =>
                {
                    if (ison == true)
                    {
                        DeleteAccount();
                    }
                });
            });
        });
        btnModify.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("CreateChildrenAccountView", false, (obj) =>
            {
                // Handing the row's record to the edit view switches that view into modify mode
                // and fills its fields.
                obj.GetComponent<CreateChildrenAccountView>().InitWithData(currData);
            });
        });

        // The null-conditional calls let these two controls stay unassigned, in which case no
        // listener is added.
        togLock?.onValueChanged.AddListener(LockFun);
        btnGivingThem?.onClick.AddListener(GivingThem);
    }

    private void GivingThem()
    {
        UIMgr.Instance.Open("GivingDiamondView", false, (obj) =>
        {
            var view = obj.GetComponent<GivingDiamondView>();
            view.Init(currData.fullname, currData.phone, (num) =>
              {
                  // The amount must be above zero and no more than the logged-in user's own
                  // diamond_coin; with a balance of 100, entering 0 or 150 shows hint "160", and
                  // entering 40 is sent.
                  if (num > 0 && num <= ConfigDataManger.Instance.userInfoStatus.status.diamond_coin)
                  {
                      var data = new AmountData();
                      data.user_id = currData.id;
                      data.amount = num;
                      UIMgr.Instance.Open("LoadingView", false);
                      APIRequest.Instance.APIRequestForJsonNotReturn("http://api.example/Enterprise/AllocateChildBalance", data, (isOK1) =>
                      {
                          UIMgr.Instance.Close("LoadingView");
                          // On failure only the loading view closes, with no hint and no change to
                          // the row.
                          if (isOK1)
                          {
                              UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                              {
                                  obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("123"), 3f);
                              });
                              // Adds the amount locally instead of reloading the record; a row
                              // showing 20 that receives 40 redraws as 60.
                              currData.diamond_coin += num;
                              InitItem(currData);
                              // Requests the agent user info again behind a loading view, which
                              // closes whatever the result.
                              UIMgr.Instance.Open("LoadingView", false);
                              APIRequest.Instance.RefreshAgentUserinfo((isOK) =>
                              {
                                  UIMgr.Instance.Close("LoadingView");
                              }, null);
                          }
                      });
                  }
                  else
                  {
                      UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                      {
                          obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("160"), 3f);
                      });
                  }
              });
        });
    }
    private void LockFun(bool isOK)
    {
        // Works on a deep copy so currData keeps its old is_locked if the request fails; on
        // success currData takes the new is_locked.
        CreateChildrenData data = new CreateChildrenData();
        data = CommFuns.DeepCopyJson(currData);
        data.is_locked = isOK;
        UIMgr.Instance.Open("LoadingView", false);
        APIRequest.Instance.CreateChildrenAccount(data, (isOK1) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (isOK1)
            {
                currData.is_locked = isOK;
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("123"), 3f);
                });
            }
        });
    }
    /// <summary>
    /// Requests the sub-account's scheme list by its id; on success hides every page before opening
    /// ChildAccountProjectView with the list, and on failure only the loading view closes.
    /// </summary>
    private void Examine()
    {
        RequestChildrenAccount data = new RequestChildrenAccount();
        data.accid = currData.id;
        Debug.Log("获取当前子账号方案数据" + currData.phone);
        UIMgr.Instance.Open("LoadingView", false);
        APIRequest.Instance.APIRequestForJson<RequestChildrenAccount, List<BasicComponent>>("http://api.example/Enterprise/getChildAccountSchemaList", data, (isOK, datas) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (isOK)
            {
                UIMgr.Instance.HideAllPage();
                UIMgr.Instance.Open("ChildAccountProjectView", false, (obj) =>
                {
                    var view = obj.GetComponent<ChildAccountProjectView>();
                    view.Init(datas);
                });
            }
        }, null, true);
    }
    /// <summary>
    /// Shows phone when present and email otherwise. The city label is "city/region". Setting the
    /// toggle without notify keeps LockFun from firing while the row is filled.
    /// </summary>
    public void InitItem(CreateChildrenData data)
    {
        currData = data;
        fullName.text = currData.fullname;
        if (!string.IsNullOrEmpty(currData.phone))
        {
            phoneNum.text = currData.phone;
        }
        else
        {
            phoneNum.text = currData.email;
        }
        area.text = currData.store_area.ToString();
        industry.text = currData.industry;
        address.text = currData.address;
        // 将togLock设置为不能交互
        togLock.interactable = false;
        togLock.SetIsOnWithoutNotify(currData.is_locked);
        togLock.interactable = true;
        diamond.text = currData.diamond_coin.ToString();
        city.text = string.Format(data.city + "/" + data.region);
    }
    /// <summary>
    /// LoadingView closes after success and failure alike; on success a hint is shown and the page
    /// refresh is skipped when GetUI returns null.
    /// </summary>
    public void DeleteAccount()
    {
        UIMgr.Instance.Open("LoadingView", false);
        APIRequest.Instance.DeleteChildrenAccount(currData.id, (isOk) =>
        {
            if (isOk)
            {
                PopupWindowManage.Instance.HintInfoWindow("47");
                UIMgr.Instance.GetUI("AboutAppView")?.GetComponent<AboutAppView>().zhglView.RefreshCurrPageData();
            }
            UIMgr.Instance.Close("LoadingView");
        });
    }
}
