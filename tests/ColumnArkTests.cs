using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The column cabinet editor, opened from the home page: a cabinet type picked in its new-cabinet
// dialog from the service's cabinet catalogue (85) with the sizes the program holds for it, a size
// picked from the type's list, and the editor left for the home page.
public class ColumnArkTests
{
    [Fact]
    public void ATypeAndSizePickedInTheNewCabinetDialogAreTheCabinetsSize()
    {
        MainStage.Start(s => s.Add("category", new { id = 85, name = "整柜", children = new[] { new { id = 95, name = "衣柜", pid = 85,
            children = new[] { new { id = 200, name = "单列", pid = 95 }, new { id = 201, name = "多列", pid = 95 } } } } }));
        UnityEngine.Object.FindObjectOfType<HomePageView>().cabinetButton.btnBig.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        CoumnArkDesignCtl ark = UIMgr.Instance.GetUI("ColumnArkDesignView").GetComponent<CoumnArkDesignCtl>();
        Assert.True(ark.rectNewCoumnArk.gameObject.activeSelf);
        Assert.Equal("衣柜", Assert.Single(ark.dropDownCatalogue.options).text);

        Toggle[] types = ark.togCoumnArkItem.transform.parent.GetComponentsInChildren<Toggle>();
        Array.Find(types, t => t.name == "多列").isOn = true;
        ark.btnNewSave.onClick.Invoke();
        Assert.False(ark.rectNewCoumnArk.gameObject.activeSelf);
        Assert.Equal(("衣柜", "多列", "1600", "2100", "550"), (ark.textCatalogueInfo.text, ark.textNameInfo.text,
            ark.inputWidthInfo.text, ark.inputHeightInfo.text, ark.inputThickInfo.text));
        Assert.Equal(5, ark.redactDropDown.options.Count);
        ark.redactDropDown.value = 1;
        Assert.Equal(("三门", "2400"), (ark.redactDropDown.options[1].text, ark.inputWidthInfo.text));
        Assert.Equal((2400, 2100, 550), (CoumnArkDesignCtl.currentWidth, CoumnArkDesignCtl.currentHeight, CoumnArkDesignCtl.currentThick));

        ark.returnBtn.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        Assert.False(UIMgr.Instance.IsOpen("ColumnArkDesignView"));
        Assert.True(UIMgr.Instance.GetUI("HomePageView").activeSelf);
    }
}
