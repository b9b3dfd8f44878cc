/*
 * Lets the user edit a profile intro and up to three stored pictures. Open wires the input
 * listeners and hides the add-picture button, which then serves only as a template. Init refreshes
 * the agent user info from the server and, on success, Refresh rebuilds the picture row from
 * ConfigDataManger's cached info. Each edit (intro end-edit, picture upload, picture removal)
 * sends an UpdateProfile request. On a non-null response it shows a hint and calls Init again, so
 * the view is redrawn from freshly fetched data instead of being patched locally.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using BelraDor;
using Config;
using DG.Tweening;
using ZalreRen;
using UnityEngine.Networking;
public class PPJSView : MonoBehaviour
{
    public InputField inputIntro;
    public Button btnAddPicture;

    /// <summary>
    /// True only while Refresh writes server values into the controls, so ChangeIntro ignores
    /// end-edit events raised during that window.
    /// </summary>
    bool isSet;
    /// <summary>
    /// Clones made by Refresh. They are destroyed and cleared at the start of each Refresh so
    /// clones don't pile up across reloads.
    /// </summary>
    List<Button> pictures = new List<Button>();
    public Text textLimit;
    public void Open()
    {
        gameObject.SetActive(true);
        // These listeners are removed before being added on every Open, so each end-edit sends
        // at most one update request.
        inputIntro.onEndEdit.RemoveListener(ChangeIntro);
        inputIntro.onEndEdit.AddListener(ChangeIntro);
        inputIntro.onValueChanged.RemoveListener(UpdateTextLimit);
        inputIntro.onValueChanged.AddListener(UpdateTextLimit);
        // The original button stays hidden; Refresh only instantiates copies of it, both for
        // picture slots and for the add slot.
        btnAddPicture.gameObject.SetActive(false);

        Init();
    }


    private void UpdateTextLimit(string value)
    {
        // Shows the current character count, e.g. "hello" displays 5. It updates on every
        // keystroke and also when Refresh assigns the text.
        textLimit.text = value.Length.ToString();
    }

    public void Init()
    {
        // Child accounts may edit only when the server grants modify_profile; for other accounts
        // the interactable flags are left as they are.
        if (ConfigDataManger.Instance.userInfoStatus.info.is_child)
        {
            inputIntro.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
            btnAddPicture.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
        }
        UIMgr.Instance.Open("LoadingView", false);
        // LoadingView is closed whether or not the refresh succeeded; on failure the previous
        // picture list stays on screen.
        APIRequest.Instance.RefreshAgentUserinfo((isOK) => {

            if(isOK)
            {
                Refresh();
            }
            UIMgr.Instance.Close("LoadingView");
        }, null);
    }

    /// <summary>
    /// 添加图片
    /// </summary>
    void AddPicture()
    {
        // The photo picker may return null when nothing is chosen; in that case nothing is
        // uploaded and no loading view is shown.
        SDKCall.instance.CallPhoto(tex => {
            if (tex == null)
                return;
            // Images larger than 1024 on either side are scaled so the longer side becomes 1024
            // and the aspect ratio holds. For example, 2048x1536 becomes 1024x768 and 800x1600
            // becomes 512x1024 after rounding. Smaller images are uploaded unscaled.
            if (tex.width > 1024 || tex.height > 1024)
            {
                Vector2 newSize = Vector2.zero;
                if(tex.width> tex.height)
                {
                    newSize = new Vector2(1024, 1024f / tex.width * tex.height);
                }else
                {
                    newSize = new Vector2(1024f / tex.height * tex.width,1024);
                }
                TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(newSize.x), Mathf.RoundToInt(newSize.y));
            }
            byte[] bytesData = tex.EncodeToPNG();
            List<IMultipartFormSection> formList = new List<IMultipartFormSection>();
            formList.Add(new MultipartFormFileSection("file", bytesData, "192X192.png", "image/png"));
            UIMgr.Instance.Open("LoadingView", false);
            // The file is uploaded first, then the returned URL is sent in an UpdateProfile
            // request with id 0. The loading view opened above is closed only in the UpdateProfile
            // callback.
            APIRequest.Instance.FileUpload(formList, (request) => {
                UpdateProfile requestUpdate = new UpdateProfile();
                requestUpdate.store_pic = new List<URL>();
                URL url = new URL();
                url.id = 0;
                url.url = request.url;
                requestUpdate.store_pic.Add(url);
                APIRequest.Instance.UpdateProfile(requestUpdate, (request1) => {

                    UIMgr.Instance.Close("LoadingView");
                    if (request1 != null)
                    {
                        UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                        {
                            obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"), 3f);
                        });
                        // Re-fetching rebuilds the picture list, so the new picture appears, and
                        // the add slot disappears once three pictures are stored.
                        Init();
                    }
                }, gameObject.name);
            });
        }, true);
    }

    /// <summary>
    /// 修改简介
    /// </summary>
    /// <param name="arg0"></param>
    void ChangeIntro(string arg0)
    {
       
        if (isSet)
            return;
        // Unchanged text sends no request, so leaving the field without editing it does nothing.
        if (arg0 == ConfigDataManger.Instance.userInfoStatus.info.remark)
             return;
        UpdateProfile requestUpdate = new UpdateProfile();
        requestUpdate.remark = arg0;
        APIRequest.Instance.UpdateProfile(requestUpdate, (request) => {
            if (request != null)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"), 3f);
                });
                // Reloading after success keeps the cached remark in step with the server, so
                // later end-edits compare against the new value.
                Init();
            }
        }, gameObject.name);
     
    }
    public void Refresh()
    {
        // Previous clones are cleared before new ones are made. isSet stays true until the end, so
        // the text assignment below does not trigger an intro update.
        UITools.DestroyList<Button>(ref pictures);
        isSet = true;
        inputIntro.text = ConfigDataManger.Instance.userInfoStatus.info.remark;
        int i;
        List <URL> temps = ConfigDataManger.Instance.userInfoStatus.info.store_pic;
        // Each stored picture gets one clone: its placeholder Text is hidden and its Image shown.
        // When the URL is non-empty, the picture is loaded asynchronously from a cache path
        // derived from that URL.
        if(temps.Count>0)
        {
            for (i = 0; i < temps.Count; i++)
            {
                URL url = temps[i];
                Button createItem = Instantiate(btnAddPicture, btnAddPicture.transform.parent);
                createItem.gameObject.SetActive(true);
                createItem.transform.Find("Text").gameObject.SetActive(false);
                Image image = createItem.transform.Find("Image").GetComponent<Image>();
                image.gameObject.SetActive(true);
                if(!string.IsNullOrEmpty(url.url))
                {
                    Debug.Log(url.url);
                    image.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(url.url)), CommFun.CommFuns.GetUrlForFileName(url.url));
                }
                
                pictures.Add(createItem);
                Button btnClose = image.transform.Find("close").GetComponent<Button>();
                // For child accounts the remove button follows the same modify_profile rule as the
                // input; for other accounts it is always shown.
                if (ConfigDataManger.Instance.userInfoStatus.info.is_child)
                {
                    btnClose.gameObject.SetActive(ConfigDataManger.Instance.userInfoStatus.info.modify_profile);
                }
                else
                {
                    btnClose.gameObject.SetActive(true);
                }
               
                // Removal sends the picture's existing id with an empty url. On success it deletes
                // a locally cached file and reloads the view.
                btnClose.onClick.AddListener(() => {
                    UpdateProfile requestUpdate1 = new UpdateProfile();
                    requestUpdate1.store_pic = new List<URL>();

                    URL url1 = new URL();
                    url1.id = url.id;
                    url1.url = "";
                    requestUpdate1.store_pic.Add(url1);
                    APIRequest.Instance.UpdateProfile(requestUpdate1, (request) => {
                        if (request != null)
                        {
                            CommFun.CommFuns.DeleteFile(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetConfgPath(i.ToString()+ CommFun.CommFuns.GetFileNameSuffix(url.url))));
                            Init();
                        }
                           
                    }, gameObject.name);
                    
                });
            }
        }
        // An add slot is appended only when fewer than three pictures are stored. For example,
        // with two stored pictures the row shows two picture clones plus one add button wired to
        // AddPicture.
        if (ConfigDataManger.Instance.userInfoStatus.info.store_pic.Count < 3)
        {
            Button createItem = Instantiate(btnAddPicture, btnAddPicture.transform.parent);
            createItem.gameObject.SetActive(true);
            createItem.onClick.AddListener(AddPicture);
            pictures.Add(createItem);
        }
        isSet = false;
    }


    public void Close()
    {

        gameObject.SetActive(false);
    }


}
