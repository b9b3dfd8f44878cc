/*
 * This panel sends the user to one of five editors. Start wires each button to its handler. For
 * 子账号 users it then hides each editor button whose enterprise permission flag is false. The
 * wood-door button is shown only for 企业账号 users. Each handler closes this panel, hides all pages
 * and opens the target view. Where the view needs data, it is set up in the open callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EditSwitchView : UIBase
{
    public Button closeButton;              //关闭按钮
    public Button cabinetButton;           //橱柜
    public Button plateButton;             //板材
    public Button woodDoorButton;          //木门
    public Button topWallButton;           //顶墙
    public Button slidingDoorButton;       //推拉门
    private void Start()
    {
        closeButton.onClick.AddListener(CloseView);
        cabinetButton.onClick.AddListener(ToEditCabinet);
        plateButton.onClick.AddListener(ToEditPlate);
        woodDoorButton.onClick.AddListener(ToEditWoodDoor);
        topWallButton.onClick.AddListener(ToEditTopWall);
        slidingDoorButton.onClick.AddListener(ToEditSlidingDoor);
        // Only 子账号 users are filtered here, so other account types keep these four buttons
        // visible.
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
        {
            if (!ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.Ark)
            {
                cabinetButton.gameObject.SetActive(false);
            }
            if (!ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.Panel)
            {
                plateButton.gameObject.SetActive(false);
            }
            if (!ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.TopWall)
            {
                topWallButton.gameObject.SetActive(false);
            }
            if (!ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.SlidingDoor)
            {
                slidingDoorButton.gameObject.SetActive(false);
            }
        }
        // This runs after the permission checks and applies to every account type, so the
        // wood-door button depends only on whether the user type is 企业账号.
        woodDoorButton.gameObject.SetActive(ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.企业账号);
    }

    private void CloseView()
    {
        UIMgr.Instance.Close("EditSwitchView");
    }

    private void ToEditCabinet()
    {
        // Closing comes first and then HideAllPage, so the editor is the only view opened at the
        // end of this sequence.
        CloseView();
        UIMgr.Instance.HideAllPage();
        // The callback gets the opened view's GameObject, and the cabinet editor is set up with
        // the catalogue and size table held by the config manager.
        UIMgr.Instance.Open("ColumnArkDesignView", false, obj => {
            obj.GetComponent<CoumnArkDesignCtl>().Init(ConfigDataManger.Instance.columnArkCatalogue, ConfigDataManger.Instance.dicColumnArkSize, true);
        });
    }

    private void ToEditPlate()
    {
        CloseView();
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("PlateEditorView", false, obj => {
            // The plate editor always starts from the fixed values 2000, 1000 and 20.
            obj.GetComponent<PlateEditorView>().Init(2000,1000,20);
        });
    }

    private void ToEditTopWall()
    {
        CloseView();
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("CustomWallView", false, obj => {
            // The top-wall editor likewise always starts from the fixed values 4000 and 2800.
            obj.GetComponent<CustomWallView>().Init(4000, 2800);
        });
    }

    private void ToEditSlidingDoor()
    {
        CloseView();
        UIMgr.Instance.HideAllPage();
        // There is no callback, so the sliding-door view gets no Init call from here.
        UIMgr.Instance.Open("SlidingDoorDesignView", false, null);
    }

    private void ToEditWoodDoor()
    {
        CloseView();
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("WoodDoorEditView", false, null);
    }
}
