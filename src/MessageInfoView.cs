/*
 * Singleton dialog that shows a title and a message and closes itself through UIMgr when
 * confirmed. Instance is set in Awake, so it can be used only after the view exists.
 */
using System.Text.RegularExpressions;
using CommFun;
using UnityEngine;
using UnityEngine.UI;

public class MessageInfoView : UIBase
{
    public Text textTitle;
    public Text textHint;
    public Button btnConfirm;
    public Text textConfirm;

    private static MessageInfoView instance;
    public static MessageInfoView Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        btnConfirm.onClick.AddListener(ConfirmFun);
    }

    void ConfirmFun()
    {
        UIMgr.Instance.Close(GetType().ToString());
    }

    public void SetInit(string Value,string title)
    {
        // Regex.Unescape turns escape sequences such as \n in the text into real characters.
        textHint.text = Regex.Unescape(Value);//提示信息
        textTitle.text = Regex.Unescape(title);
        
    }
}
