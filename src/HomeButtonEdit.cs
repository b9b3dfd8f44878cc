/*
 * Shows a home-page button as either a big or a little variant, forwards clicks and long presses
 * to callbacks set by Init, and in edit mode lets it be dragged onto another such button to swap
 * slots. Init records the current parent as the home slot. SetNewParent snaps the rect to its
 * parent and asks the enclosing HomePageView which variant to show. DragEdit needs Start to have
 * created dragMe first.
 */
using System;
using DG.Tweening;
using ZalreRen;
using LeTai.TrueShadow;
using UnityEngine;
using UnityEngine.UI;

public class HomeButtonEdit : MonoBehaviour
{
    private HomePageView _homePageView;

    /// <summary>
    /// Found once among the parents and cached, so it is searched again only while null.
    /// </summary>
    private HomePageView homePageView
    {
        get
        {
            if (_homePageView == null)
            {
                _homePageView = thisTran.GetComponentInParent<HomePageView>();
            }

            return _homePageView;
        }
    }

    private Transform _thisTran;

    public Transform thisTran
    {
        get
        {
            if (_thisTran == null)
            {
                _thisTran = transform;
            }

            return _thisTran;
        }
    }

    private RectTransform _thisRect;

    public RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = thisTran as RectTransform;
            }

            return _thisRect;
        }
    }


    [HideInInspector]
    public Transform oldParent;
    [HideInInspector]
    public Transform newParent;

    public LongPressOrClickEventTrigger btnBig;
    public LongPressOrClickEventTrigger btnLittle;
    [HideInInspector]
    public Button _btnBig => btnBig.GetComponent<Button>();
    [HideInInspector]
    public Button _btnLittle => btnLittle.GetComponent<Button>();

    public Action onClick;
    public Action onLongPress;

    DragMe dragMe;

    /// <summary>
    /// Click handlers drop presses while the pressed Button is not interactable, and both variants
    /// share the same callbacks.
    /// </summary>
    void Start()
    {
        dragMe = gameObject.AddMissingComponent<DragMe>();
        dragMe.Init(DragTarget, null);
        DragEdit(false);
        btnBig.onClick.AddListener(() =>
        {
            if (!_btnBig.interactable)
            {
                return;
            }

            onClick?.Invoke();
        });
        btnLittle.onClick.AddListener(() =>
        {
            if (!_btnLittle.interactable)
            {
                return;
            }

            onClick?.Invoke();
        });
        btnBig.onLongPress.AddListener(OnLongPress);
        btnLittle.onLongPress.AddListener(OnLongPress);
    }

    /// <summary>
    /// Called by DragMe when a drag ends; a null target puts the button back in its current slot.
    /// </summary>
    void DragTarget(DragMe obj)
    {
        if (obj == null)
        {
            thisTran.SetParent(newParent, true);
            thisTran.position = newParent.position;
        }
        else
        {
            // Dropping on another HomeButtonEdit swaps slots: A in slot 1 dropped on B in slot 2
            // puts A in 2 and B in 1.
            var homeButtonEdit = obj.GetComponent<HomeButtonEdit>();
            if (homeButtonEdit != null)
            {
                thisTran.SetParent(homeButtonEdit.newParent, true);
                thisTran.position = homeButtonEdit.newParent.position;
                homeButtonEdit.thisTran.SetParent(newParent, true);
                homeButtonEdit.thisTran.position = newParent.position;
                // Runs only after both moves, because each move reads the other button's newParent
                // before it is refreshed.
                SetNewParent();
                homeButtonEdit.SetNewParent();
            }
        }
    }


    public void MoveToOldParent()
    {
        transform.SetParent(oldParent, true);
        transform.position = oldParent.position;
        SetNewParent();
    }


    public void SetOldParent()
    {
        oldParent = transform.parent;
        SetNewParent();
    }

    public void SetNewParent()
    {
        newParent = thisTran.parent;
        // Zero offsets put the rect's edges on its anchors, so it fits the new slot.
        thisRect.offsetMin = Vector2.zero;
        thisRect.offsetMax = Vector2.zero;
        SetShow(homePageView.isShowBig(this));
    }

    /// <summary>
    /// True enables dragging and shadows and disables the press triggers; false does the reverse.
    /// </summary>
    public void DragEdit(bool isOK)
    {
        dragMe.enabled = isOK;
        btnBig.enabled =  !isOK;
        btnLittle.enabled =  !isOK;
        btnBig.GetComponent<TrueShadow>().enabled = isOK;
        btnLittle.GetComponent<TrueShadow>().enabled = isOK;
    }

    public void Init(Action _onClick, Action _onLongPress)
    {
        SetOldParent();
        onClick = _onClick;
        onLongPress = _onLongPress;
    }

    public void OnLongPress()
    {
        Debug.Log("长按按钮");
        onLongPress?.Invoke();
    }

    public void SetShow(bool showBig)
    {
        btnBig.gameObject.SetActive(showBig);
        btnLittle.gameObject.SetActive(!showBig);
    }
}
