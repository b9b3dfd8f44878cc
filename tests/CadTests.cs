using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClientFrame;
using netDxf;
using netDxf.Entities;
using UnityEngine;
using Xunit;

// The CAD drawing of the made-to-measure design opened from the home page (FclDesignTests): the
// view that the design's CAD button opens with the cabinets picked from the parts' catalogue, its
// pages, and the DXF and PDF files that its save buttons write, on the drawing template that the
// loading stage downloads.
public class CadTests
{
    // The design's data, a countertop part, and the drawing template, a file of the service named
    // by its configuration (its block "0" is the A3 frame).
    static void Fill(DesignService.Server s)
    {
        FclDesignTests.Fill(s);
        var template = new DxfDocument();
        var frame = new netDxf.Blocks.Block("0");
        frame.Entities.Add(new LwPolyline(new[] { new netDxf.Vector2(0, 0), new netDxf.Vector2(29700, 0), new netDxf.Vector2(29700, 21000), new netDxf.Vector2(0, 21000) }, true));
        template.Blocks.Add(frame);
        string file = Path.GetTempFileName();
        template.Save(file);
        s.PutFile("template.dxf", File.ReadAllBytes(file));
        s.AppConfig["dxf_template"] = DesignService.Server.FileHost + "template.dxf";
        Model.Panel(1200, 40, 600).Give(s, 3110, "Countertop", 312, "台面组件");
    }

    // The design view, opened once for the class; the exceptions logged from there on.
    static List<string> Open()
    {
        MainStage.Start(Fill);
        return FclDesignTests.Open();
    }

    // The design's CAD button clicked: the view opens once the screen shot of the design is taken,
    // and starts on the next frame.
    static DrawCADView Draw()
    {
        FCLDesignCrl.Instance.btnDrawCAD.onClick.Invoke();
        FclDesignTests.Until(() => DrawCADView.instance != null || UIMgr.Instance.IsOpen("HintInfoView"));
        PlayerLoop.RunFrame();
        return DrawCADView.instance;
    }

    // The frame and the narrow frame picked from the catalogue, the narrow one turned by its info
    // window's button and moved by the X and Z typed there to stand at the other's right end: the
    // two are one whole cabinet of two sections, which gets a top view before them. The DXF has the
    // top view's sheet, then each section's sheets, each in the template's frame, the boards on the
    // cabinet layer and the cabinets' sizes as dimensions; the PDF has a page for each.
    [Fact]
    public void TwoCatalogueCabinetsAreOneWholeCabinetDrawnInTheTemplatesFrame()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl frame = FclDesignTests.AddCabinet(fcl);
        ModelGroupCtl narrow = FclDesignTests.AddCabinet(fcl, "Narrow frame");
        FclDesignTests.Click(narrow.childMAMs[0]);
        fcl.modelInfoWindow.btnRotY.onClick.Invoke();
        fcl.modelInfoWindow.inputX.onEndEdit.Invoke("600");
        fcl.modelInfoWindow.inputZ.onEndEdit.Invoke("-600");
        DrawCADView view = Draw();

        Assert.Equal(new[] { 2 }, view.dicArk.Values.Select(a => a.dicMgc.Count));
        Assert.Equal(new[] { "顶视图", "分柜1", "分柜2" }, Catalogue(view));
        view.btnSaveCAD.onClick.Invoke();
        string dxf = NativeManager.windowsSavePath;
        FclDesignTests.Until(() => File.Exists(dxf));
        DxfDocument doc = DxfDocument.Load(dxf);
        view.btnSavePDF.onClick.Invoke();
        string pdf = NativeManager.windowsSavePath;
        FclDesignTests.Until(() => File.Exists(pdf) && new FileInfo(pdf).Length > 0);

        var titles = doc.Entities.OfType<Text>().Select(t => t.Value).Where(t => t.Length > 3 && t[1] == '-').ToList();
        Assert.Equal(new[] { "1-0顶", "1-1外", "1-1内", "1-1顶", "1-1左", "1-1右", "1-2外" }, titles.Take(7));
        List<Insert> frames = doc.Entities.OfType<Insert>().Where(i => i.Block.Name == "0").ToList();
        Assert.Equal(titles.Count, frames.Count);
        Assert.Equal(29700, frames[0].Block.Entities.OfType<LwPolyline>().Single().Vertexes[1].Position.X);
        Assert.NotEmpty(doc.Entities.OfType<LwPolyline>().Where(p => p.Layer.Name == "柜体"));
        var dims = doc.Blocks.Where(b => b.Name.StartsWith("*D")).SelectMany(b => b.Entities.OfType<MText>()).Select(t => t.Value).ToList();
        Assert.Contains("1200", dims);
        Assert.Contains("800", dims);
        Assert.Contains("2000", dims);
        Assert.Equal(3, new iTextSharp.text.pdf.PdfReader(pdf).NumberOfPages);
        Assert.Empty(errors);
        view.btnClose.onClick.Invoke();
        UIMgr.Instance.Close("HintInfoView");
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(frame);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(narrow);
    }

    // The sheets' titles in the DXF are on the title layer, as are the frame's info texts.
    [Fact]
    public void TheSheetsTitlesAreOnTheTitleLayer()
    {
        List<string> errors = Open();
        ModelGroupCtl frame = FclDesignTests.AddCabinet(FCLDesignCrl.Instance);
        DrawCADView view = Draw();
        view.btnSaveCAD.onClick.Invoke();
        string dxf = NativeManager.windowsSavePath;
        FclDesignTests.Until(() => File.Exists(dxf));

        var titles = DxfDocument.Load(dxf).Entities.OfType<Text>().Where(t => t.Value.Length > 3 && t.Value[1] == '-').ToList();
        Assert.NotEmpty(titles);
        Assert.All(titles, t => Assert.Equal("标题", t.Layer.Name));
        Assert.Empty(errors);
        view.btnClose.onClick.Invoke();
        UIMgr.Instance.Close("HintInfoView");
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(frame);
    }

    // The ruler settings' label colour opens the colour panel, where blue set on its RGB page and
    // confirmed is the labels' colour; the settings confirmed, the user's config keeps it and the
    // drawn rulers, each showing its length, take it.
    [Fact]
    public void TheRulersLabelColourPickedInTheColourPanelIsKept()
    {
        List<string> errors = Open();
        ModelGroupCtl frame = FclDesignTests.AddCabinet(FCLDesignCrl.Instance);
        DrawCADView view = Draw();
        view.btnSetRulerInfo.onClick.Invoke();
        view.setRulerInfo.btnLabelColor.onClick.Invoke();
        ColorPanelNewView panel = UIMgr.Instance.GetUI("ColorPanelNewView").GetComponent<ColorPanelNewView>();
        MainStage.Click(panel.togRGB);
        panel.colorRGBCtrl.rSlider.value = 0;
        panel.colorRGBCtrl.gSlider.value = 0;
        panel.colorRGBCtrl.bSlider.value = 255;
        panel.btnOK.onClick.Invoke();
        Assert.Equal(Color.blue, view.setRulerInfo.btnLabelColor.GetComponent<UnityEngine.UI.Image>().color);
        view.setRulerInfo.btnAffirm.onClick.Invoke();
        Assert.Equal("0,0,255,255", ConfigDataManger.Instance.userConfig.cADRulerData.colorInfo);
        // The front view's drawn width ruler shows the cabinet's width, its label and line in blue.
        MarkBase width = view.drawCadPage.cadFront.rulerLineLists[0].GetComponent<MarkBase>();
        Assert.Equal(("1200", Color.blue, Color.blue), (width.ValueText.text, width.ValueText.color, width.transform.Find("line").GetComponent<UnityEngine.UI.Image>().color));
        Assert.Empty(errors);
        view.btnClose.onClick.Invoke();
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(frame);
    }

    // A cabinet with a door drawn: the top view's overall width ruler stands on the depth with the
    // door (618, not the height), and the door's thickness is marked on its right and on its left,
    // the cabinet being both the rightmost and the leftmost.
    [Fact]
    public void TheTopViewsRulersSpanTheDepthAndMarkTheDoorOnBothSides()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl frame = FclDesignTests.AddCabinet(fcl);
        FclDesignTests.Click(frame.boardDic[ModelClass.BoardDirection.左侧板][0]);
        FclDesignTests.Pick(fcl, "Doors", "Door");
        DrawCADView view = Draw();

        List<DrawCAD.RulerLine> rulers = view.drawCadPage.cadUp.rulerLines;
        Assert.Equal((1200, 618), (Mathf.RoundToInt(rulers[0].value), Mathf.RoundToInt(Mathf.Abs(rulers[0].Size.y))));
        Assert.Equal(new[] { DrawCAD.DrawLineType.右内, DrawCAD.DrawLineType.左内 },
            rulers.Where(r => r.drawType == DrawCAD.DrawType.引线标尺).Select(r => r.drawLineType));
        Assert.Empty(errors);
        view.btnClose.onClick.Invoke();
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(frame);
    }

    // A countertop part picked for a cabinet: in the top view every outline of the cabinet's boards
    // spans the cabinet's 600 depth on the page, as its rulers do, and the countertop is outlined
    // where it stands, 1200 wide and 600 deep.
    [Fact]
    public void TheTopViewOutlinesTheCabinetsBoardsAndCountertopWhereTheyStand()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl frame = FclDesignTests.AddCabinet(fcl);
        FclDesignTests.Click(frame.boardDic[ModelClass.BoardDirection.左侧板][0]);
        FclDesignTests.Pick(fcl, "Shelves", "Countertop");
        DrawCADView view = Draw();

        var rects = view.drawCadPage.cadUp.drawRects.Select(r => (r.drawType, Mathf.RoundToInt(r.minPoint.x), Mathf.RoundToInt(r.minPoint.y), Mathf.RoundToInt(r.maxPoint.x), Mathf.RoundToInt(r.maxPoint.y))).ToList();
        Assert.Equal(new[] { (-300, 300) }, rects.Where(r => r.drawType != DrawCAD.DrawType.门板).Select(r => (r.Item3, r.Item5)).Distinct());
        Assert.Contains((DrawCAD.DrawType.门板, -600, -600, 600, 0), rects);
        Assert.Empty(errors);
        view.btnClose.onClick.Invoke();
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(frame);
    }

    static IEnumerable<string> Catalogue(DrawCADView view) =>
        view.catalogue_Two.transform.parent.GetComponentsInChildren<CatalogItem>(true)
            .Where(c => c.gameObject.activeSelf).Select(c => c.listNames[0].text);

    // With no cabinet in the design there is nothing to draw: the CAD button shows a hint and no
    // view.
    [Fact]
    public void WithoutACabinetTheCadButtonShowsAHint()
    {
        Open();
        DrawCADView view = Draw();

        Assert.Null(view);
        Assert.True(UIMgr.Instance.IsOpen("HintInfoView"));
        UIMgr.Instance.Close("HintInfoView");
    }
}
