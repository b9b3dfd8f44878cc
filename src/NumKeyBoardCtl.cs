/*
 * Replaces typing in an InputField with an on-screen numeric keyboard on touch devices. With
 * AddMask, Start lays a transparent button over the field as a sibling, so taps reach the button,
 * which opens the keyboard view. Without it, the field is made non-interactable and the
 * pointer-click handler opens the keyboard. On non-touch devices Start returns before inputF is
 * set, so neither click path opens it.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NumKeyBoardCtl: MonoBehaviour, IPointerClickHandler
{
    private InputField inputF;
    

    public bool AddMask=true;
    public  string unit="mm";
    
    private Button btnOnClick;
    private GameObject maskBtn;
    void Start()
    {
        if (!App.Instance.isTouch)
        {
            return;
        }
        inputF = gameObject.GetComponent<InputField>();

        if (AddMask)
        {
            // Copies pivot, anchors, rotation, size, position and offsets from the field, and
            // SetAsLastSibling draws the mask above it so it covers the field exactly.
            var rect = transform.GetComponent<RectTransform>();

            if (maskBtn == null)
            {
                maskBtn = new GameObject("NumKeyMask");
            }
            RectTransform rectTrans = maskBtn.AddMissingComponent<RectTransform>();

            maskBtn.transform.SetParent(transform.parent);
            rectTrans.pivot = rect.pivot;
            rectTrans.anchorMin = rect.anchorMin;
            rectTrans.anchorMax = rect.anchorMax;
            rectTrans.localRotation = rect.localRotation;
            rectTrans.localScale = Vector3.one;
            rectTrans.SetAsLastSibling();
            rectTrans.sizeDelta = new Vector2(rect.rect.width, rect.rect.height);
            rectTrans.anchoredPosition3D = rect.anchoredPosition3D;
            rectTrans.offsetMin = rect.offsetMin;
            rectTrans.offsetMax = rect.offsetMax;
            var image = maskBtn.AddMissingComponent<Image>();
            // The image is fully transparent but still serves as the button's target graphic, so
            // the mask stays invisible yet takes clicks.
            image.color = new Color(1, 1, 1, 0);
            btnOnClick = maskBtn.AddMissingComponent<Button>();
            btnOnClick.targetGraphic = image;
            btnOnClick.onClick.AddListener(()=> 
            {
                if (inputF?.interactable == true)
                {
                    if (inputF?.enabled == true)
                    {
                        OnPointerClick();
                    }
                }
                
            });
        }
        else
        {
            if (inputF != null)
            {
                inputF.interactable= false;
            }
        }
    }

    /// <summary>
    /// The mask is a sibling, not a child, so disabling this object would not hide it; these two
    /// handlers keep it in step.
    /// </summary>
    public void OnDisable()
    {
        if (maskBtn != null)
        {
            maskBtn.gameObject.SetActive(false);
        }
    }

    public void OnEnable()
    {
        if (maskBtn != null)
        {
            maskBtn.gameObject.SetActive(true);
        }
    }

    public void OnPointerClick( )
    {
        UIMgr.Instance.Open("NumKeyboardView", false, obj => 
        {
            obj.GetComponent<NumKeyboardView>().Init( str =>
                {
                    if (inputF != null)
                    {
                        inputF.text = str;
                        // Firing onEndEdit lets existing listeners react as if the user had
                        // finished typing the value.
                        inputF.onEndEdit?.Invoke(inputF.text);
                    }
                }, inputF?.text,unit);
        });
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (App.Instance.platform == ZalreRenPlatform.WindowsPlayer && !App.Instance.isTouch)
        {
            return;
        }
        if (inputF?.enabled == true)
        {
            OnPointerClick();
        }
    }
}
