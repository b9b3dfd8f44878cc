using System.Collections.Generic;
using System.Linq;
using Config;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A model of the service's catalogue, picked in the cloud library and shown in ModelShowView.
public class ModelShowTests
{
    // The models' root (1) with a sofa category holding the service's sofa (which the stand-in's
    // backpack also lists, so the Loading stage fetches its file), and the roots that the library's scheme tab (408, 502, 700) and model tab (85, 658) list beside it.
    static void Models(DesignService.Server service)
    {
        foreach (long root in new long[] { 85, 408, 502, 658, 700 })
            service.Add("category", new Catalogue(root, "Root " + root));
        service.Add("category", new Catalogue(1, "模型", 0, null, new List<Catalogue> { new Catalogue(31, "沙发", 1) }));
        service.PutFile("sofa.bundle", new byte[] { 1 });
        service.PutFile("sofa.png", new Texture2D(16, 16).EncodeToPNG());
        service.Add("component", new { id = 21L, name = "Sofa", cid = 31, update_time = 1, storage_path = "sofa.bundle", thumbnail = "sofa.png" });
    }

    [Fact]
    public void ClickedModelIsShownWithItsSizeAndMeasured()
    {
        MainStage.Start(Models);
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnYunZiYuan.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        CloudTankView library = Object.FindObjectOfType<CloudTankView>();
        MainStage.Click(library.togModel);
        MainStage.Click(library.commonLibraryView.GetComponentsInChildren<Toggle>().Single(t => t.name == "沙发"));
        PlayerLoop.RunFrames(30);
        CommonLibraryItem sofa = library.commonLibraryView.GetComponentsInChildren<CommonLibraryItem>().Single(i => i.currBC?.name == "Sofa");

        // The downloaded bundle holds art: the model's group, 2000 wide, 800 high and 900 deep, is
        // made on the object its load gives, as DataPool keeps it.
        AssetBundle art = AssetBundle.LoadFromFile(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(sofa.currBC)));
        GameObject model = (GameObject)art.LoadAllAssets()[0];
        var mgc = model.AddComponent<ModelGroupCtl>();
        mgc.realWidth = mgc.zoomWidth = 2000;
        mgc.realHigh = mgc.zoomHigh = 800;
        mgc.realThick = mgc.zoomThick = 900;
        var board = new GameObject("board", typeof(MeshFilter), typeof(MeshRenderer));
        board.transform.SetParent(model.transform, false);
        board.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-1, 0, -0.45f), new Vector3(1, 0.8f, 0.45f) } };
        var mam = board.AddComponent<ModelAttrModifier>();
        mam.realWidth = mam.zoomWidth = 2000;
        mam.realHigh = mam.zoomHigh = 800;
        mam.realThick = mam.zoomThick = 900;
        DataPool.Instance.AddData(21, art);

        sofa.image.GetComponent<Button>().onClick.Invoke();
        PlayerLoop.RunFrames(60);
        ModelShowView view = UIMgr.Instance.GetUI("ModelShowView").GetComponent<ModelShowView>();
        Assert.Equal("Sofa", view.textName.text);
        Assert.Equal("2000*800*900mm", view.textSize.text);

        // The measure toggle marks the shown model's width, depth and height.
        Assert.Empty(Object.FindObjectsOfType<SizeMarkingTemp>());
        MainStage.Click(view.togSizeMark);
        PlayerLoop.RunFrames(2);
        SizeMarkingTemp[] marks = Object.FindObjectsOfType<SizeMarkingTemp>();
        Assert.Equal(new[] { "", "2000", "900" }, marks.Select(m => m.texDown.text).Distinct().OrderBy(t => t));
        Assert.Equal(new[] { "", "800" }, marks.Select(m => m.texLeft.text).Distinct().OrderBy(t => t));
    }
}
