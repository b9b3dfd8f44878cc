/*
 * Feedback form. Open clears both fields and shows the panel. Submit checks that the title and
 * content are filled, sends them as a BelraDor.Suggestion through APIRequest, and reports the
 * outcome in HintFrameView using text looked up by ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuggestFun : MonoBehaviour
{
    public Button btnSubmit;

    public InputField inputTitle;
    public InputField inputContent;

    private void Start()
    {
        btnSubmit.onClick.AddListener(Submit);
    }

    public void Open()
    {
        inputTitle.text = "";
        inputContent.text = "";
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void Submit()
    {
        // If either field is empty, the hint for ID "14" is shown and nothing is sent.
        if (string.IsNullOrEmpty(inputTitle.text)|| string.IsNullOrEmpty(inputContent.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (p) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("14"), null);
            });
            return;
        }
        BelraDor.Suggestion suggestion = new BelraDor.Suggestion();
        suggestion.title = inputTitle.text;
        suggestion.content = inputContent.text;
        // The fields are cleared inside the response callback, after the hint for ID "19" is
        // opened.
        APIRequest.Instance.SubmitSuggestion(suggestion,(data)=>
        {
            UIMgr.Instance.Open("HintFrameView", false, (p) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("19"), null);
            });
            inputTitle.text = "";
            inputContent.text = "";
        });
    }
}
