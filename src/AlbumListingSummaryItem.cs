/*
 * One entry in the album-list summary scroller. Refresh shows the name, the customer name (with
 * placeholder text when it is empty) and the formatted add time. Init stores the delete and edit
 * actions. Both btnFull and btnEdit close the function list and run the edit action. Delete asks
 * for confirmation through AffirmFrameView and runs the delete action only when the user confirms.
 */
using CommFun;
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AlbumListingSummaryItem : MonoBehaviour
{
  
    public Text texName;
    public Text texCustomerName;
    public Text texAdd_time;
    public Button btnFull;
    public Button btnOpenFunList;
    public Button btnCloseFunList;
    public RectTransform rectFunList;
    public Button btnEdit;
    public Button btnDelete;
    [HideInInspector]
    public UIMultiScrollIndex uiScrollIndex;
   
    void Awake()
    {
        if (btnOpenFunList != null)
        {
            btnOpenFunList.onClick.AddListener(OpenFunList);
        }
        if (btnCloseFunList != null)
        {
            btnCloseFunList.onClick.AddListener(CloseFunList);
        }
        if (btnEdit != null)
        {
            btnEdit.onClick.AddListener(OnEdit);
        }
        if (btnFull != null)
        {
            btnFull.onClick.AddListener(OnEdit);
        }
        if (btnDelete != null)
        {
            btnDelete.onClick.AddListener(OnDelete);
        }
      // The scroll index is needed by the function-list methods to toggle scrolling, and by the
      // summary view to remove this entry.
      uiScrollIndex= GetComponent<UIMultiScrollIndex>();
    }

    public void Refresh(AlbumListData temp)
    {
        currData = temp;
        texName.text = currData.name;
        if (string.IsNullOrEmpty(currData.customerName))
        {
            // An empty or null customer name shows this fixed placeholder text.
            texCustomerName.text = "未命名";
        }
        else
        {
            texCustomerName.text = currData.customerName;
        }
        // add_time is converted to a string and then formatted as a time.
        texAdd_time.text = CommFuns.GetStringTimestampToFormatTime(currData.add_time.ToString());
    }
    public AlbumListData currData;
    System.Action ActDelete;
    System.Action ActEdit;

    internal void Init(AlbumListData temp, System.Action _ActDelete, System.Action _ActEdit)
    {
        ActDelete = _ActDelete;
        ActEdit = _ActEdit;
        Refresh(temp);
    }
    
    void OnEdit()
    {
        CloseFunList();
        ActEdit?.Invoke();
    }
    void OnDelete()
    {
        CloseFunList();
        // The delete action runs only if the confirmation callback receives true; a cancel leaves
        // the entry unchanged.
        UIMgr.Instance.Open(nameof(AffirmFrameView), false, _obj =>
        {
            var View = _obj.GetComponent<AffirmFrameView>();
            View.SetInit(MultilingualManage.Instance.GetLanguageValueForID("28"), isTrue => {
                if (isTrue)
                {
                    ActDelete?.Invoke();
                }
            }, null, false);
        });
    }
    void CloseFunList()
    {
        rectFunList.gameObject.SetActive(false);
        // Scrolling is turned off while the list is open and is turned back on here.
        uiScrollIndex.Scroller.scrollRect.enabled = true;
    }
    void OpenFunList()
    {
        // Moving the item to the last sibling makes it draw above its neighbours, so the opened
        // list is not covered.
        transform.SetAsLastSibling();
        rectFunList.gameObject.SetActive(true);
        uiScrollIndex.Scroller.scrollRect.enabled = false;
    }
   
}
