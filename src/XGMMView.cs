/*
 * Changes the account password. Two inputs each have a toggle that shows or hides the typed text.
 * Amend validates the entries, sends an UpdateProfile that carries only the password, and on
 * success stores the new password encrypted in the local user config. It then calls Open, which
 * clears both inputs.
 */
using BelraDor;
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;

public class XGMMView : MonoBehaviour {   
    public InputField inputNew;
    public Toggle togNewShow;
    public InputField inputAgainNew;
    public Toggle togAgainNewShow;
    public Button btnAmend;
    
    public void Open ()
    {	       
        inputNew.text = "";
        inputAgainNew.text = "";
        gameObject.SetActive (true);

        // Removing before adding keeps a single Amend handler however often Open runs.
        btnAmend.onClick.RemoveListener(Amend);
        btnAmend.onClick.AddListener(Amend);
        togNewShow.onValueChanged.AddListener(delegate (bool isOn) 
        {
            PasswordShow(isOn, inputNew);
        });

        togAgainNewShow.onValueChanged.AddListener(delegate (bool isOn) 
        {
            PasswordShow(isOn, inputAgainNew);
        });

    }

    private void PasswordShow(bool arg0, InputField input) 
    {
        // The field is disabled around the content type change and enabled again so it takes up
        // the new mode.
        input.enabled = false;
        if (arg0)
        {
            input.contentType = InputField.ContentType.Standard;
        }
        else
        {
            input.contentType = InputField.ContentType.Password;
        }
        input.enabled = true;
    }

    void Amend()
    {
        // The format check runs before the match check. A badly formed password therefore gets
        // hint "3" even if the two entries also differ.
        if (!CommFun.CommFuns.IsPasswork(inputNew.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, delegate (GameObject obj)
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("3"), null);
            });
            return;
        }
        if (inputNew.text != inputAgainNew.text)
        {
            UIMgr.Instance.Open("HintFrameView", false, delegate (GameObject obj)
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("4"), null);
            });
            return;
        }

        UpdateProfile request = new UpdateProfile();
        request.password = inputNew.text;

        APIRequest.Instance.UpdateProfile(request, delegate (RequestBase data)
        {
            // Success here needs both a non-null response and code 0.
            if (data != null && data.code == 0)
            {
                UIMgr.Instance.Open("HintFrameView", false, delegate (GameObject obj)
                {
                    HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"), null);
                });
       
                // The new password is encrypted with EncryptDES under APIConfig.Keys before being
                // persisted. Open then empties both fields.
                ConfigDataManger.Instance.userConfig.userPassword = CommFun.Crypt.EncryptDES(inputNew.text, APIConfig.Keys);
                ConfigDataManger.Instance.SaveUserConfig();
                Open();
            }
        }, this.gameObject.name);
    }

	public void Close()
    {
        gameObject.SetActive(false);
    }
}
