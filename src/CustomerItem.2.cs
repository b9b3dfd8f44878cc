using UnityEngine;
using UnityEngine.UI;
using BelraDor;

/// <summary>
/// One customer row with a selectable toggle and a pop-up menu for edit and delete.
/// </summary>
public class CustomerItem : MonoBehaviour
{
    public CustomerInfo info;
    public ToggleShowCtl toggleShowCtl;
    public Toggle btnItem;
    public Text textName;
    public Text textNameTrue;
    public Button btnOpenFunList;
    public Button btnCloseFunList;
    public RectTransform rectFunList;
    public Button btnEdit;
    public Button btnDelete;
    public System.Action ActEdit;
    public System.Action ActDelete;

    public UIScrollIndex uiScrollIndex;

    public void Awake()
    {
        uiScrollIndex = this.GetComponent<UIScrollIndex>();

        if (btnOpenFunList != null)
            btnOpenFunList.onClick.AddListener(OpenFunList);

        if (btnCloseFunList != null)
            btnCloseFunList.onClick.AddListener(CloseFunList);

        if (btnEdit != null)
        {
            btnEdit.onClick.AddListener(OnEdit);
        }

        if (btnDelete != null)
        {
            btnDelete.onClick.AddListener(OnDelete);
        }
    }

    /// <summary>
    /// 点击编辑按钮
    /// </summary>
    private void OnEdit()
    {
        CloseFunList();
        if (ActEdit != null)
            ActEdit();
    }

    /// <summary>
    /// 点击删除按钮
    /// </summary>
    private void OnDelete()
    {
        CloseFunList();
        if (ActDelete != null)
            ActDelete();
    }

    private void OpenFunList()
    {
        // Moved to the last sibling so its open menu draws above the neighbouring rows.
        this.transform.SetAsLastSibling();
        rectFunList.gameObject.SetActive(true);
        // Scrolling stays off while the menu is open and is turned back on when it closes.
        uiScrollIndex.Scroller.scrollRect.enabled = false;

    }

    private void CloseFunList()
    {
        rectFunList.gameObject.SetActive(false);
        uiScrollIndex.Scroller.scrollRect.enabled = true;
    }

    public void Init(CustomerInfo _info, CustomerInfo selectInfo, System.Action<CustomerItem> Call = null, System.Action delete = null, System.Action edit = null)
    {
        ActEdit = edit;
        ActDelete = delete;
        // The row may be reused, so listeners are removed before isOn is set. This keeps the
        // previous callback from firing.
        btnItem.onValueChanged.RemoveAllListeners();
        toggleShowCtl.Init();
        info = _info;
        textName.text = info.name;
        textNameTrue.text = info.name;
        if (selectInfo == null)
        {
            btnItem.isOn = false;
        }
        else
        {
            // The row is on only when its id matches the selected customer.
            btnItem.isOn = selectInfo.id == _info.id;
        }
        btnItem.onValueChanged.AddListener((bool isOn) =>
        {
            Call(this);
        });
    }
}
