/*
 * Shows a notice whose confirm and back buttons both just close it, with no callback or keyboard
 * handling. SetInit sets the message and, when a label is assigned, the button text.
 */
using ZalreRen;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NewHintFrameView:UIBase
{

    public Text textHint;

    public Button btnConfirm;
    public Text textConfirm;
    public Button btnBack;

    private static NewHintFrameView instance;
    public static NewHintFrameView Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Either button may be missing from the layout, so each is wired only when assigned.
        if (btnConfirm != null)
        {
            btnConfirm.onClick.AddListener(ConfirmFun);
        }
        if (btnBack != null)
        {
            btnBack.onClick.AddListener(ConfirmFun);
        }
    }

    void ConfirmFun()
    {
        UIMgr.Instance.Close("NewHintFrameView");
    }

    public void SetInit(string Value)
    {
        textHint.text = Value;
    }
    public void SetInit(string Value, string _strConfirm)
    {
        textHint.text = Value;
        if (textConfirm != null)
        {
            textConfirm.text = _strConfirm;
        }
    }
}
