using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClientFrame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The plane editor's drawing (DrawCADCustomPlaneView), from the top wall of the home page: the
// editor's save panel opens it on the wall's picture, area and finishes, and it is saved as a picture.
public class PlaneDrawingTests
{
    // The wall catalogue that the size view makes current, and the tile finish whose texture id
    // (5158) the wall takes by default, as a basic component of the material catalogue.
    static void Fill(DesignService.Server s)
    {
        s.Add("category", new { id = 499, name = "Wall" });
        s.Add("component", new { id = 5158, name = "陶瓷_亚光", basic = true, cid = 112, thumbnail = "tile.png", storage_path = "tile.zip" });
        s.PutFile("tile.png", new Texture2D(8, 8).EncodeToPNG());
        s.PutFile("tile.zip", new byte[] { 2 });
    }

    // A 3000 x 2800 top wall: the save icon opens the save panel, whose export button opens the
    // drawing of the wall's 8.4 m²; its save button writes the JPEG where the save dialog points.
    [Fact]
    public void TheTopWallsDrawingIsSavedAsAPicture()
    {
        MainStage.Start(Fill);
        List<string> errors = MainStage.Logged(LogType.Exception);
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().topWallButton.btnBig.onClick.Invoke();
        var size = UIMgr.Instance.GetUI("CustomSizeView").GetComponent<CustomSizeView>();
        size.inputFieldWidth.onEndEdit.Invoke("3000");
        size.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        EditorView editor = UIMgr.Instance.GetUI("EditorView").GetComponent<EditorView>();
        Transform save = editor.GetComponentInChildren<UIEditorRight>(true).transform.Find("event_save/event_ui");
        ExecuteEvents.Execute(save.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        PlayerLoop.RunFrames(3);
        editor.GetComponentInChildren<UIEditorSaveMask>(true).transform.Find("btn_chutu").GetComponent<Button>().onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("DrawCADCustomPlaneView"));
        PlayerLoop.RunFrames(5);
        var drawing = Object.FindObjectOfType<DrawCADCustomPlaneView>();
        Assert.StartsWith("总面积:8.40㎡", drawing.text_miaoshu.text);

        drawing.btnSave.onClick.Invoke();
        string jpg = NativeManager.windowsSavePath;
        FclDesignTests.Until(() => File.Exists(jpg));
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(jpg).Take(2));
        Assert.True(drawing.rectBar.gameObject.activeSelf);
        Assert.Empty(errors);
    }
}
