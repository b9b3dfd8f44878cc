/*
 * Shows the signed-in user's name, avatar, diamond balance and a row of VIP card items, taking
 * them from the shared user-info state in ConfigDataManger. Start fills the panel once and wires
 * the diamond button to the pay window. While enabled, the panel redraws whenever that state
 * raises its change event. The VIP row is rebuilt from an async request, and closing the expand
 * view it opens triggers another refresh.
 */
using BelraDor;
using TMPro;
using UnityEngine;

public class UIAIToolUserInfo : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI nameTxt;
    [SerializeField] private UnityEngine.UI.Image avatorImg;
    [SerializeField] private TextMeshProUGUI[] zuanshitxt;
    [SerializeField] private UnityEngine.UI.Button zuanshiExBtn;

    [SerializeField] private Transform vipParent;
    [SerializeField] private Transform vipPrefab;

    private void Start()
    {
        RefreshUserInfo();

        zuanshiExBtn.onClick.AddListener(() =>
        {
            PopupWindowManage.Instance.PayWindow(false);
        });
    }
    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled panel gets no redraw callbacks.
        ConfigDataManger.Instance.OnChangeUserInfo_Act += RefreshUserInfo;
    }

    private void OnDisable()
    {
        ConfigDataManger.Instance.OnChangeUserInfo_Act -= RefreshUserInfo;
    }

    private void FixedUpdate()
    {
        TExpand.ForceRefreshLayout(vipParent.gameObject);
    }

    public void RefreshUserInfo()
    {
        var userInfo = ConfigDataManger.Instance.userInfoStatus.info;
        var userStatus = ConfigDataManger.Instance.userInfoStatus.status;

        nameTxt.text = userInfo.fullname;
        TExpand.LoadImg(avatorImg, userInfo.avatar, UnityEngine.UI.AspectRatioFitter.AspectMode.EnvelopeParent);
        foreach (var s in zuanshitxt)
            s.text = $"<sprite=4>{userStatus.diamond_coin}";

        //获取vip状态
        APIRequestNew.Get().RequestPowerCard(new { }, (list, isSuccess) =>
        {
            // Every existing child is hidden first, so items left over from a longer earlier list
            // don't stay visible.
            for (int i = 0; i < vipParent.childCount; i++)
                vipParent.GetChild(i).gameObject.SetActive(false);
            if (isSuccess && list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Children are reused by index, and a prefab copy is made only when the list
                    // outgrows them. With 3 children and 5 cards, 3 are reused and 2 are created.
                    var v = i < vipParent.childCount ? vipParent.GetChild(i) :
                        GameObject.Instantiate(vipPrefab, vipParent);
                    var item = v.GetComponent<UIAIToolVipItem>();
                    item.OnClickEvent = OpenUIAIExpandView;
                    item.Init(list[i]);
                }
            }
            else
            {
                // On a failed or empty reply, one item is set up through the no-argument Init.
                var v = vipParent.childCount > 0 ? vipParent.GetChild(0) :
                      GameObject.Instantiate(vipPrefab, vipParent);
                var item = v.GetComponent<UIAIToolVipItem>();
                item.OnClickEvent = OpenUIAIExpandView;
                item.Init();
            }
        });
    }

    void OpenUIAIExpandView()
    {
        UIMgr.Instance.Open("UIAIExpandView", false, (go) =>
        {
            var view = go.GetComponent<UIAIExpandView>();
            // Closing the view re-runs the whole refresh, so the VIP row and balance pick up any
            // change.
            view.OnCloseEvent = () =>
            {
                RefreshUserInfo();
            };
            view.Init();
        });
    }

}
