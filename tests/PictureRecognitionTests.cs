using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using VelviTra.HouseTypeRecognition;
using Xunit;

// Picture recognition from the home page's scan view (QuickMarkView): a house plan or a cupboard
// front picked from the device's pictures with the view's photo button. The recognitions run in
// OpenCV, whose native library loads on x64 Linux only, so these go as far as the code runs before
// its first Mat: the plan's crop in the editor, the cupboard's sizes in its import view.
public class PictureRecognitionTests
{
    // The scan view opened from the home page in the mode its toggle turns on, and the picture
    // picked, the only one in the player's Import folder (SDKCall.CallPhoto).
    internal static void Pick(Func<QuickMarkView, Toggle> mode, Texture2D picture)
    {
        Directory.CreateDirectory(SDKCall.ImportPath);
        foreach (string file in Directory.GetFiles(SDKCall.ImportPath)) File.Delete(file);
        File.WriteAllBytes(Path.Combine(SDKCall.ImportPath, "picture.png"), picture.EncodeToPNG());
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnQuickMark.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        var scan = UIMgr.Instance.GetUI("QuickMarkView").GetComponent<QuickMarkView>();
        MainStage.Click(mode(scan));
        scan.btnPhotos.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        Assert.False(UIMgr.Instance.IsOpen("QuickMarkView"));
    }

    [Fact]
    public void AHousePlanPickedOpensInTheEditorWithItsPictureToCrop()
    {
        MainStage.Start();
        Pick(scan => scan.togShiBieHuXing, new Texture2D(1000, 500));

        // The editor's plan window shows the picture fitted to its view's height (800), with the
        // crop frame over all of it.
        var clipper = UIMgr.Instance.GetUI("EditorView").GetComponentInChildren<TextureClipperView>();
        Texture shown = clipper.srcRawImage.texture;
        Assert.Equal((800, 400), (shown.width, shown.height));
        Assert.Equal(2f, clipper.srcRawImage.GetComponent<AspectRatioFitter>().aspectRatio);
        Assert.Equal(new Vector4(0, 0, 800, 400), DragDirectionCtrl.Rect);
    }

    [Fact]
    public void ACupboardPicturesSizesAreTakenInItsImportView()
    {
        MainStage.Start();
        Pick(scan => scan.togShiBieGuiTi, new Texture2D(600, 800));

        var import = UIMgr.Instance.GetUI("ImportFCLPicView").GetComponent<ImportFCLPicView>();
        Assert.Equal("600*800", import.texValue.text);
        Assert.Equal(0.75f, import.imageTex.GetComponent<AspectRatioFitter>().aspectRatio);
        // The sizes typed, each kept within 10 to 10000 mm; the depth is 550 until typed.
        import.inputWidth.text = "1200";
        import.inputWidth.onEndEdit.Invoke("1200");
        import.inputHeight.text = "20000";
        import.inputHeight.onEndEdit.Invoke("20000");
        Assert.Equal(("1200", "10000", "550"), (import.inputWidth.text, import.inputHeight.text, import.inputDepth.text));
    }
}
