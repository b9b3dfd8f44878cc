using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommFun;
using Config;
using ModelClass;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Operation;
using Xunit;
using static HouseDesignTests;

// The service's cabinet schemes downloaded for the design: the drawn room's 3D view, its custom
// cabinet tab, the catalogue list's cloud button and the download view that it opens.
public class SchemeDownloadTests
{
    // The catalogue roots of the 3D view's panel (as HouseFurnishingTests), the schemes (83) holding
    // the wardrobes' straight type (87), and two wardrobe schemes of the service's in it.
    static void Fill(DesignService.Server service)
    {
        service.Add("category", new Catalogue(1, "Models", 0, null, new List<Catalogue> { new Catalogue(347, "Finished", 1), new Catalogue(210, "Hard", 1), new Catalogue(447, "Appliances", 1), new Catalogue(448, "Ornaments", 1) }));
        service.Add("category", new Catalogue(60, "Textures"));
        service.Add("category", new Catalogue(83, "Schemes", 0, null, new List<Catalogue>
        {
            new Catalogue(84, "整柜", 83, null, new List<Catalogue> { new Catalogue(86, "衣柜", 84, null, new List<Catalogue> { new Catalogue(87, "一字型", 86, "0") }) })
        }));
        service.Add("category", new Catalogue(745, "Mine"));
        service.PutFile("wardrobe.json", System.Text.Encoding.UTF8.GetBytes("{\"version\":2,\"frames\":{\"zoomWidth\":1200,\"zoomHigh\":2400,\"zoomThick\":600}}"));
        service.PutFile("oak.json", System.Text.Encoding.UTF8.GetBytes("{\"version\":2,\"frames\":{\"zoomWidth\":1300,\"zoomHigh\":2300,\"zoomThick\":580}}"));
        service.PutFile("wardrobe.png", new Texture2D(16, 16).EncodeToPNG());
        service.Add("component", new { id = 500, name = "Wardrobe", cid = 87, update_time = 1, width = 1200, height = 2400, depth = 600, storage_path = "wardrobe.json", thumbnail = "wardrobe.png" });
        service.Add("component", new { id = 501, name = "Wardrobe Oak", cid = 87, update_time = 2, width = 1300, height = 2300, depth = 580, storage_path = "oak.json", thumbnail = "wardrobe.png" });
    }

    // The cloud list shows the type's schemes; a keyword narrows it, and the scheme clicked is
    // fetched with its file into the device's store and used in the design, and the view closes.
    [Fact]
    public void ASchemePickedInTheDownloadViewIsDownloadedForTheDesign()
    {
        MainStage.Start(Fill);
        try
        {
            Time.captureDeltaTime = 0.1f;
            EditorView view = OpenEditor(out HouseEditorControlMng editor);
            DrawRoom(view, editor);
            Send(view.transform.Find("uiright/view_group/tog_3d/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            RunUntil(() => editor.viewtype == EditorViewType.e_3d && editor.state == EditorState.free);
            List<string> errors = MainStage.Logged(LogType.Exception);
            Send(view.transform.Find("uiright/tab_group/rect_content/UIEditorRightTabHouse(Clone)/box_house_3d_dingzhi/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            ComponentListView cabinets = null;
            RunUntil(() => (cabinets = view.GetComponentsInChildren<ComponentListView>().SingleOrDefault(l => l.classifyType == ClassifyType.整柜)) != null);
            cabinets.btnDownloadMore.onClick.Invoke();
            DownSchemeView down = Object.FindObjectOfType<DownSchemeView>();
            FclDesignTests.Until(() => down.simple_PreviewScroller._itemList.Count == 2);
            Assert.Equal(new[] { "Wardrobe", "Wardrobe Oak" }, Shown(down));

            down.simple_SearchInput.text = "Oak";
            down.btn_SearProject.onClick.Invoke();
            DownProjectItem oak = down.simple_PreviewScroller._itemList.Single().GetComponent<DownProjectItem>();
            Assert.Equal("Wardrobe Oak", oak.text_ProjectName.text);
            Assert.False(OperationDataManage.Instance.willUseComponent.ContainsKey(501));
            oak.image_PreviewImg.GetComponent<Button>().onClick.Invoke();
            FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("DownSchemeView"));

            Assert.True(OperationDataManage.Instance.willUseComponent.ContainsKey(501));
            Assert.True(File.Exists(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(ConfigDataManger.Instance.GetLocalComponentDicForID(501), true))));
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // Two schemes' files asked for one after the other, the second before the first has arrived,
    // are both fetched, and each asker is told so.
    [Fact]
    public void SchemesAskedForWhileAnotherDownloadsEachReportBack()
    {
        MainStage.Start(Fill);
        bool? first = null, second = null;
        var wardrobe = new BelraDor.BasicComponent { id = 900, name = "Wardrobe", update_time = 1, storage_path = "wardrobe.json" };
        var oak = new BelraDor.BasicComponent { id = 901, name = "Wardrobe Oak", update_time = 2, storage_path = "oak.json" };
        DataPool.Instance.CheckData(new List<BelraDor.BasicComponent> { wardrobe }, ok => first = ok);
        DataPool.Instance.CheckData(new List<BelraDor.BasicComponent> { oak }, ok => second = ok);
        FclDesignTests.Until(() => first != null && second != null);
        Assert.Equal((true, true), (first.Value, second.Value));
        Assert.False(wardrobe.NeedDownload() || oak.NeedDownload());
    }

    static IEnumerable<string> Shown(DownSchemeView down) =>
        down.simple_PreviewScroller._itemList.Select(i => i.GetComponent<DownProjectItem>().text_ProjectName.text);
}
