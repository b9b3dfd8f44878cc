/*
 * Fills a shop information panel from the current user's info in ConfigDataManger during Awake.
 * Empty fields fall back to a built-in logo picture and fixed name and address texts. It then
 * hides the optional badge rectangles and the free button. Init lets a caller overwrite the name,
 * phone, address and logo afterwards.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InfoView : MonoBehaviour
{
    public Image imaLogo;
    public Text nameText;
    public Text addText;
    public Text phoneText;
    public RectTransform rectQYB;  //付款凭证
    public RectTransform rectVIP;   //vip 大客户
    public RectTransform rectSQB;    //授权人
    public RectTransform rectMDB;    //门店，有就隐藏掉
    public Button btnFree;

    /// <summary>
    /// Turns off every optional badge and the free button. rectMDB gets an explicit null check and
    /// the others use ?., so unassigned fields are skipped.
    /// </summary>
    private void ShowMark()
    {
        rectQYB?.gameObject.SetActive(false);
        rectVIP?.gameObject.SetActive(false);
        rectSQB?.gameObject.SetActive(false);
        btnFree?.gameObject.SetActive(false);
        if (rectMDB != null)
        {
            rectMDB.gameObject.SetActive(false);
        }
    }
    private void Awake()
    {
        // Without user info nothing is filled and ShowMark is not reached, so the badges keep
        // their scene state.
        if (ConfigDataManger.Instance.userInfoStatus == null || ConfigDataManger.Instance.userInfoStatus.info == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.avatar))
        {
            UITools.AddMissingComponent<ImageLoadVisible>(imaLogo.gameObject).Add(
            CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(ConfigDataManger.Instance.userInfoStatus.info.avatar)),
            CommFun.CommFuns.GetUrlForFileName(ConfigDataManger.Instance.userInfoStatus.info.avatar), null, false);
        } else {
            // The fallback logo is loaded only when no sprite is already assigned, so a sprite set
            // in the scene takes precedence.
            if (imaLogo != null && imaLogo.sprite == null)
            {
                var texture2d = UIMgr.LoadPic("Logo");
                imaLogo.sprite = Sprite.Create(texture2d,new Rect(0,0,texture2d.width,texture2d.height),Vector2.one * 0.5f);
            }
        }
        if (!string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.fullname))
        {
            nameText.text = ConfigDataManger.Instance.userInfoStatus.info.fullname;
        } else {
            nameText.text = "仟艺家H3DS";
        }
        if (!string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.address))
        {
            addText.text = ConfigDataManger.Instance.userInfoStatus.info.address;
        } else {
            addText.text = "示例市示例大道一号";
        }
        // store_phone takes priority; the account phone is shown only when store_phone is null or
        // empty.
        if (string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.store_phone))
        {
            phoneText.text = ConfigDataManger.Instance.userInfoStatus.info.phone;
        } else {
            phoneText.text = ConfigDataManger.Instance.userInfoStatus.info.store_phone;
        }

        btnFree.onClick.AddListener(() => {
                UIMgr.Instance.Open("HintFrameView", false, (obj) => {
                    obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("75"));
                });
        });

        ShowMark();
    }

    /// <summary>
    /// Name, phone and address are written as given, even when empty. The logo is replaced only
    /// when url is non-empty, and its path comes from GetCataloguePath rather than the cache path
    /// used in Awake.
    /// </summary>
    public void Init(string nameStr, string phone, string addr, string url) {
        nameText.text = nameStr;
        addText.text = addr;
        phoneText.text = phone;
        if (!string.IsNullOrEmpty(url))
        {
            ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(imaLogo.gameObject).Add(
             CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCataloguePath(url)),
             CommFun.CommFuns.GetUrlForFileName(url), null, true);
        }
    }
}
