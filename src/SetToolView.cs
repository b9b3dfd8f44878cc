/*
 * Settings hub whose buttons each open another view by its registered name through UIMgr, with
 * InitShow choosing which entries are visible.
 */
using UnityEngine;
using ZalreRen;
using UnityEngine.UI;
public class SetToolView : UIBase
{
    public Button btnClose;
    public Button btnThemeSet;
    public Button btnQualitySet;
    public Button btnScreenshotsQuality;
    public Button btnSaveSet;
    public Button btnViewSet;
    public Button btnTexAnimationSet;

    /// <summary>
    /// Start runs once per component, so each button gets a single listener even if the view is
    /// opened again later.
    /// </summary>
    void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnThemeSet.onClick.AddListener(() => { UIMgr.Instance.Open("ThemeSetView");});
        btnQualitySet.onClick.AddListener(() => { UIMgr.Instance.Open("QualitySetView"); });
        btnScreenshotsQuality.onClick.AddListener(() => { UIMgr.Instance.Open("ScreenshotsQualityView"); });
        btnSaveSet.onClick.AddListener(() => { UIMgr.Instance.Open("ThumbnailAngleSetView"); });
        btnViewSet.onClick.AddListener(() => { UIMgr.Instance.Open("ViewSetView"); });
        btnTexAnimationSet.onClick.AddListener(() => { UIMgr.Instance.Open("SetTextureAnimationSetView"); });
    }
    /// <summary>
    /// Each flag only toggles its button's GameObject. By default every entry shows except texture
    /// animation, which must be enabled explicitly. Hidden buttons keep their listeners, so showing
    /// them later needs no re-registration.
    /// </summary>
    public void InitShow(bool isThemeSet=true,bool isQualitySet = true,bool isScreenshotsQuality =true,bool isSaveSet = true,bool isViewSet =true,bool isTexAnimationSet=false)
    {
        btnThemeSet.gameObject.SetActive(isThemeSet);
        btnQualitySet.gameObject.SetActive(isQualitySet);
        btnScreenshotsQuality.gameObject.SetActive(isScreenshotsQuality);
        btnSaveSet.gameObject.SetActive(isSaveSet);
        btnViewSet.gameObject.SetActive(isViewSet);
        btnTexAnimationSet.gameObject.SetActive(isTexAnimationSet);
    }
    private void Close()
    {
        UIMgr.Instance.Close("SetToolView");
    }
    public override void OnOpen()
    {
       
    }

    public override void OnClose()
    {
       
    }
}
