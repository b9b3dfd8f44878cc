using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClientFrame;
using netDxf;
using netDxf.Entities;
using UnityEngine;
using Xunit;
using Vector3 = UnityEngine.Vector3;

// The CAD drawing of a cabinet: the view that the design's CAD button opens with the cabinets
// placed, its pages, and the DXF and PDF files that its save buttons write.
public class CadTests
{
    static void RunFramesUntil(System.Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < 20) PlayerLoop.RunFrame();
    }

    // The drawing template that the loading stage downloads (its block "0" is the A3 frame), the
    // signed-in user whose name the frame shows, and the view opened as the CAD button opens it.
    static DrawCADView Open()
    {
        string path = CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.DXFTemplatePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        var template = new DxfDocument();
        var frame = new netDxf.Blocks.Block("0");
        frame.Entities.Add(new LwPolyline(new[] { new netDxf.Vector2(0, 0), new netDxf.Vector2(29700, 0), new netDxf.Vector2(29700, 21000), new netDxf.Vector2(0, 21000) }, true));
        template.Blocks.Add(frame);
        template.Save(path);
        if (UIMgr.Instance == null) new GameObject("UIMgr").AddComponent<UIMgr>();
        if (ConfigDataManger.Instance == null) new GameObject("ConfigDataManger").AddComponent<ConfigDataManger>();
        if (ConfigDataManger.Instance.userInfoStatus.info == null)
            ConfigDataManger.Instance.userInfoStatus.info = new BelraDor.UserInfo { fullname = "Li Ming", phone = "13800000000" };
        DrawCADView view = null;
        UIMgr.Instance.Open(nameof(DrawCADView), false, obj => view = obj.GetComponent<DrawCADView>());
        PlayerLoop.RunFrame();
        return view;
    }

    static void Close(DrawCADView view, params ModelGroupCtl[] cabinets)
    {
        view.btnClose.onClick.Invoke();
        UIMgr.Instance.Close("HintInfoView");
        foreach (var cabinet in cabinets) Object.DestroyImmediate(cabinet.gameObject);
    }

    // A 600 x 800 x 500 cabinet: its sheets (doors, inside, top, left, right) in one DXF, the
    // boards on the cabinet layer and the cabinet's width, height and depth as dimensions, and its
    // one page as a PDF.
    [Fact]
    public void CabinetDrawingIsSavedAsDxfAndPdf()
    {
        ModelGroupCtl cabinet = CabinetTests.AddCabinet(new Vector3(600, 800, 500));
        DrawCADView view = Open();

        view.btnSaveCAD.onClick.Invoke();
        string dxf = NativeManager.windowsSavePath;
        RunFramesUntil(() => File.Exists(dxf));
        DxfDocument doc = DxfDocument.Load(dxf);
        view.btnSavePDF.onClick.Invoke();
        string pdf = NativeManager.windowsSavePath;
        RunFramesUntil(() => File.Exists(pdf));

        Assert.Equal(".dxf", Path.GetExtension(dxf));
        Assert.Contains(doc.Layers, l => l.Name == "尺寸标注");
        Assert.Equal(5, doc.Entities.OfType<Insert>().Count(i => i.Block.Name == "0"));
        Assert.Equal(new[] { "1-1外", "1-1内", "1-1顶", "1-1左", "1-1右" }, doc.Entities.OfType<Text>().Where(t => t.Value.StartsWith("1-1")).Select(t => t.Value));
        List<LwPolyline> boards = doc.Entities.OfType<LwPolyline>().Where(p => p.Layer.Name == "柜体").ToList();
        var front = boards.Where(b => b.Vertexes[0].Position.X < 2000).SelectMany(b => b.Vertexes).Select(v => v.Position).ToList();
        Assert.Equal(16, front.Count);
        Assert.Equal(600, front.Max(p => p.X) - front.Min(p => p.X));
        Assert.Equal(800, front.Max(p => p.Y) - front.Min(p => p.Y));
        var dims = doc.Blocks.Where(b => b.Name.StartsWith("*D")).SelectMany(b => b.Entities.OfType<MText>()).Select(t => t.Value).ToList();
        Assert.Contains("600", dims);
        Assert.Contains("800", dims);
        Assert.Contains("500", dims);
        var reader = new iTextSharp.text.pdf.PdfReader(pdf);
        Assert.Equal(1, reader.NumberOfPages);
        Close(view, cabinet);
    }

    // Cabinets standing in a row are one section of a whole cabinet; one turned at its end is a
    // second section, and the whole cabinet gets a top view before its sections. A cabinet
    // standing apart is a whole cabinet of its own. The DXF has the top view's sheet, then each
    // section's sheets, whole cabinet by whole cabinet, also when the view was open and closed
    // before the cabinets were added.
    [Fact]
    public void TouchingCabinetsAreOneWholeCabinetWithATopView()
    {
        ModelGroupCtl left = CabinetTests.AddCabinet(new Vector3(600, 800, 500));
        Close(Open());
        ModelGroupCtl right = CabinetTests.AddCabinet(new Vector3(600, 800, 500));
        ModelGroupCtl turned = CabinetTests.AddCabinet(new Vector3(600, 800, 500));
        ModelGroupCtl apart = CabinetTests.AddCabinet(new Vector3(600, 800, 500));
        right.transform.position += new Vector3(0.6f, 0, 0);
        turned.transform.position += new Vector3(0.9f, 0, 0.3f);
        turned.transform.eulerAngles = new Vector3(0, 90, 0);
        apart.transform.position += new Vector3(3, 0, 0);
        DrawCADView view = Open();

        Assert.Equal(new[] { 2, 1 }, view.dicArk.Values.Select(a => a.dicMgc.Count));
        DrawCAD.FullFCL whole = view.dicArk[0];
        Assert.Equal(new[] { left, right }, whole.dicMgc[0].mgcs.OrderBy(m => m.transform.position.x));
        Assert.Equal(1200, whole.dicMgc[0].Size.x, 1);
        Assert.Equal(new[] { "顶视图", "分柜1", "分柜2" }, Catalogue(view));
        Assert.Equal("1-0", view.currFclPage.name);
        view.btnSaveCAD.onClick.Invoke();
        string dxf = NativeManager.windowsSavePath;
        RunFramesUntil(() => File.Exists(dxf));
        var titles = DxfDocument.Load(dxf).Entities.OfType<Text>().Select(t => t.Value).Where(t => t.Length > 3 && t[1] == '-').ToList();
        Assert.Equal(new[] { "1-0顶", "1-1外", "1-1内", "1-1顶", "1-1左", "1-1右", "1-2外" }, titles.Take(7));
        Assert.Equal("2-1外", titles[11]);
        Close(view, left, right, turned, apart);
    }

    static IEnumerable<string> Catalogue(DrawCADView view) =>
        view.catalogue_Two.transform.parent.GetComponentsInChildren<CatalogItem>(true)
            .Where(c => c.gameObject.activeSelf).Select(c => c.listNames[0].text);

    // With no cabinet in the design there is nothing to draw: the view says so and closes.
    [Fact]
    public void WithoutACabinetTheViewShowsAHintAndCloses()
    {
        DrawCADView view = Open();

        Assert.Null(DrawCADView.instance);
        Assert.True(UIMgr.Instance.IsOpen("HintInfoView"));
        UIMgr.Instance.Close("HintInfoView");
    }
}
