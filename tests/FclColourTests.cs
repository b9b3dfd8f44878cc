using System.Collections.Generic;
using System.Linq;
using ModelClass;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The made-to-measure design's colour matching: the wardrobe scheme opened from the home page holds
// a cabinet of the service's frame whose colour data offers oak and walnut for its left side and
// links its right side to the left; the design's texture tab shows the data of the cabinet selected.
public class FclColourTests
{
    static void Fill(DesignService.Server s)
    {
        MaterialBlendent Woods()
        {
            var woods = new MaterialBlendent { name = "亚光" };
            woods.textureIDs.AddRange(new long[] { 601, 602 });
            return woods;
        }
        var cabinet = new ComponentModel { componentID = "3101", name = "柜体1", blendent = new BlendentData() };
        cabinet.SetSize(new Vector3(1200, 2400, 600));
        cabinet.blendent.modelBlendents.Add(new ModelBlendent { name = "左侧板", materialBlendents = { Woods() } });
        cabinet.blendent.modelBlendents.Add(new ModelBlendent { name = "右侧板", relevanceName = "左侧板", materialBlendents = { Woods() } });
        var column = new ColumnArk { shellComponent = cabinet };
        column.componentIDs.Add(3101);
        var scheme = new FCL { version = 2, frames = new ComponentModel() };
        scheme.columnArks.Add(column);
        scheme.componentIDs.Add(3101);
        FclDesignTests.Fill(s, scheme);
        // The textures, in the material catalogue's stone class.
        s.PutFile("oak.png", new Texture2D(8, 8).EncodeToPNG());
        s.PutFile("walnut.png", new Texture2D(8, 8).EncodeToPNG());
        s.Add("component", new { id = 601, name = "Oak", basic = true, cid = 112, remark = "1", thumbnail = "oak.png", storage_path = "oak.png" });
        s.Add("component", new { id = 602, name = "Walnut", basic = true, cid = 112, remark = "1", thumbnail = "walnut.png", storage_path = "walnut.png" });
    }

    // With the texture tab on, the cabinet clicked shows its panel, which has a tab for each side
    // with textures and their swatches; walnut clicked on the left side's tab textures the left
    // side and the right side linked to it, not the top; oak clicked on the right side's tab
    // textures it alone, and oak clicked after the left side's tab is clicked again textures the
    // left side, and the right with it.
    [Fact]
    public void ASwatchPickedForASideTexturesItAndTheSideLinkedToIt()
    {
        MainStage.Start(Fill);
        List<string> errors = FclDesignTests.Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl cabinet = Assert.Single(fcl.rootMgc.GetMGCsForChildOnType(ComponentType.外框, false));
        MainStage.Click(fcl.togTexture);
        FclDesignTests.Click(cabinet.childMAMs[0]);
        PlayerLoop.RunFrames(1);

        BlendentShowCtrl panel = fcl.blendentView.blendentShowCtrl;
        List<BlendentModelNameItem> tabs = panel.GetComponentsInChildren<BlendentModelNameItem>().ToList();
        Assert.Equal(new[] { "左侧板", "右侧板" }, tabs.Select(t => t.listNames[0].text));
        Swatch(panel, "Walnut");
        Assert.Equal((602L, 602L, 0L), Textures(cabinet));
        MainStage.Click(tabs[1].togOnClick);
        Swatch(panel, "Oak");
        Assert.Equal((602L, 601L, 0L), Textures(cabinet));
        MainStage.Click(tabs[0].togOnClick);
        Swatch(panel, "Oak");
        Assert.Equal((601L, 601L, 0L), Textures(cabinet));
        Assert.Empty(errors);
    }

    // A swatch of the panel's open tab clicked; its texture is downloaded and put on.
    static void Swatch(BlendentShowCtrl panel, string name)
    {
        panel.GetComponentsInChildren<BlendentShowItem>().Single(s => s.bc.name == name).btnClik.onClick.Invoke();
        PlayerLoop.RunFrames(5);
    }

    // The textures of the left side, the right side and the top.
    static (long, long, long) Textures(ModelGroupCtl cabinet)
    {
        long Of(string board) => cabinet.childMAMs.Single(m => m.name == board).TextrueID;
        return (Of("左侧板"), Of("右侧板"), Of("顶板"));
    }
}
