/*
 * A purchase dialog with activation, renewal and experience panels. Init shows either the
 * activation panel or the renewal panel and sets whether btnAllowExperience is offered.
 * OnAllowExperience switches to the experience panel, and the activate, renew and experience
 * buttons all open the loading view through OnPurchaseClicked.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;

public class PurchasingView : UIBase
{
    public GameObject objActivate;
    public GameObject objRenew;
    public GameObject objExperience;
    public Button btnActivate;
    public Button btnAllowExperience;
    public Button btnRenew;
    public Button btnExperience;
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(Close);

        btnActivate.onClick.AddListener(OnPurchaseClicked);
        btnRenew.onClick.AddListener(OnPurchaseClicked);



        btnAllowExperience.onClick.AddListener(OnAllowExperience);
        btnExperience.onClick.AddListener(OnPurchaseClicked);
    }

    void OnAllowExperience()
    {
        objActivate.gameObject.SetActive(false);
        objExperience.gameObject.SetActive(true);
        objRenew.gameObject.SetActive(false);
    }

    void Close()
    {

        UIMgr.Instance.Close("PurchasingView");
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public void Init(bool isActivate, bool isExperience)
    {
        // isActivate chooses between the activation and renewal panels. The experience panel
        // always starts hidden until OnAllowExperience shows it.
        objActivate.gameObject.SetActive(isActivate);
        btnAllowExperience.gameObject.SetActive(isExperience);
        objExperience.gameObject.SetActive(false);
        objRenew.gameObject.SetActive(!isActivate);
    }



    public void OnPurchaseClicked()
    {
        UIMgr.Instance.Open("LoadingView", false, null);
    }


}
