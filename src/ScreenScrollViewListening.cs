/*
 * Opens an InputField only when its row is clicked. A click on a non-empty, interactable row hides
 * img and activates the field. When editing ends, img reappears and isOver makes every later OnGUI
 * pass deactivate the field until the next click clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScreenScrollViewListening : MonoBehaviour, IPointerClickHandler 
{
    public InputField ipt;
    public GameObject img;

    private bool isOver;
    [System.NonSerialized]
    public bool isNullLine;  // 是否空行
    private bool prState;
    private bool hasEndEditListener;
    
    public void OnPointerClick(PointerEventData eventData)   
    {
        // 1. 单击空行，不弹出键盘
        if (isNullLine)
        {
            return;
        }
        // 2. 只读项，不弹出键盘
        isOver= false;
        if (ipt.interactable)   // 当前状态可编辑
        {
            img.SetActive(false);
            ipt.ActivateInputField();
        }
        
    }

    private void OnGUI()
    {
        if (isNullLine)
        {
            return;
        }
        // OnGUI can run several times per frame, so the onEndEdit listener is added only once.
        if (!hasEndEditListener)
        {
            hasEndEditListener = true;
            // Added on the first GUI pass rather than in Start, so the handler exists only once
            // OnGUI has run for a non-empty row.
            ipt.onEndEdit.AddListener(s => 
            {
                img.SetActive(true);
                isOver = true;
            });
        }
        if (isOver)
        {
            ipt.DeactivateInputField();
        }
    }
}
