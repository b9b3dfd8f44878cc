using CommFun;
using System.Collections.Generic;
using BelraDor;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;
using ZalreRen;
using static HouseDesignTests;

// A render of the designed house, from the home page: a room drawn in the house editor, the editor's
// render mode entered from its top bar, and a render of the current view, framed square on the panel,
// requested in high definition through the render panel's request dialog; the service keeps the task
// (it renders nothing).
public class RenderRequestTests
{
    [Fact]
    public void ARenderOfTheDrawnHouseIsRequestedAndKeptAsTheUsersTask()
    {
        MainStage.Start();
        try
        {
            Time.captureDeltaTime = 0.1f;
            // The errors and exceptions that the editor, the render panel and their requests log from here on.
            List<string> errors;
            UIRenderCustom panel = OpenRenderPanel(out errors);
            // The panel's first frame starts its buttons; the view framed square.
            PlayerLoop.RunFrames(1);
            MainStage.Click(panel.transform.Find("ui_down_left/group_goutu/e_1_1/btn"));
            panel.transform.Find("ui_down_right/btn_render").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => UIMgr.Instance.IsOpen("RenderRequestView"));
            var request = UIMgr.Instance.GetUI("RenderRequestView").GetComponent<RenderRequestView>();
            request.transform.Find("inputInfo").GetComponent<InputField>().text = "Living room";
            // The dialog's first frame starts its buttons.
            PlayerLoop.RunFrames(1);
            MainStage.Click(request.transform.Find("group_qxd/高清/btn"));
            request.transform.Find("btnConfirm").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => UIMgr.Instance.IsOpen("AffirmFrameView"));

            List<RenderTask> tasks = null;
            APIRequest.Instance.GetRenderTaskHistory(new ReqRenderTaskHistory(), (list, data) => tasks = list);
            RunUntil(() => tasks != null);
            RenderTask task = Assert.Single(tasks);
            Assert.Equal(("Living room", 0, (int)Render.LegibilityType.高清), (task.name, task.status, task.resolution));
            Assert.Equal((1920, 1920), (task.GetSeting().resolutionx, task.GetSeting().resolutiony));
            // The project the task renders is the drawn house, seen from the panel's camera.
            UnityWebRequest file = UnityWebRequest.Get(task.project);
            file.SendWebRequest();
            RunUntil(() => file.isDone);
            Render.Project project = file.downloadHandler.text.ConvertClass<Render.Project>();
            Assert.Equal((4, 1), (project.scene.house.lines.Count, project.scene.house.rooms.Count));
            Assert.NotNull(project.render.camera);

            // The panel's album lists the task, waiting in the queue.
            AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
            panel.transform.Find("ui_down_right/btn_photo").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => UIMgr.Instance.IsOpen("RenderAlbumView"));
            var album = UIMgr.Instance.GetUI("RenderAlbumView").GetComponent<RenderAlbumView>();
            RunUntil(() => album.textAll.text == "1");
            RenderAlbumItem item = Assert.Single(album.GetComponentsInChildren<RenderAlbumItem>());
            Assert.Equal("Living room", item.textName.text);
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The render panel's fill light switched on and its percentage typed as the field shows it,
    // with its % sign: the light takes it, and its slider shows it.
    [Fact]
    public void AFillLightPercentageTypedWithItsSignIsTaken()
    {
        MainStage.Start();
        try
        {
            Time.captureDeltaTime = 0.1f;
            UIRenderCustom panel = OpenRenderPanel(out List<string> errors);
            PlayerLoop.RunFrames(1);
            Transform light = panel.transform.Find("ui_down_left/group_fill_light");
            MainStage.Click(light.Find("tog_fill_light"));
            InputField input = light.Find("input_fill_light").GetComponent<InputField>();
            Assert.Equal("50%", input.text);
            input.text = "75%";
            input.onEndEdit.Invoke(input.text);
            Assert.Equal(("75%", 0.75f), (input.text, light.Find("slider_fill_light").GetComponent<Slider>().value));
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // From the home page, a room drawn in the house editor and its top bar's render button, which
    // walks into the house and opens the render panel.
    internal static UIRenderCustom OpenRenderPanel(out List<string> errors)
    {
        EditorView view = OpenEditor(out HouseEditorControlMng editor);
        DrawRoom(view, editor);
        errors = MainStage.Logged(LogType.Exception, LogType.Error);
        view.transform.Find("uitop/top_group/btn_render").GetComponent<Button>().onClick.Invoke();
        RunUntil(() => editor.editor_editor_type == EditorEditorType.e_render && view.GetComponentInChildren<UIRenderCustom>() != null);
        return view.GetComponentInChildren<UIRenderCustom>();
    }
}

// A render request cancelled in its name dialog: nothing is submitted, and the service keeps no task.
public class RenderCancelTests
{
    [Fact]
    public void ACancelledRenderRequestKeepsNoTask()
    {
        MainStage.Start();
        try
        {
            Time.captureDeltaTime = 0.1f;
            UIRenderCustom panel = RenderRequestTests.OpenRenderPanel(out List<string> errors);
            panel.transform.Find("ui_down_right/btn_render").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => UIMgr.Instance.IsOpen("RenderRequestView"));
            UIMgr.Instance.GetUI("RenderRequestView").GetComponent<RenderRequestView>().btnCancel.onClick.Invoke();
            // The time a submitted request takes to be kept.
            for (var clock = System.Diagnostics.Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 2; System.Threading.Thread.Sleep(2)) PlayerLoop.RunFrame();

            List<RenderTask> tasks = null;
            APIRequest.Instance.GetRenderTaskHistory(new ReqRenderTaskHistory(), (list, data) => tasks = list);
            RunUntil(() => tasks != null);
            Assert.Empty(tasks);
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }
}

// The AI panorama of the designed house, from the render panel: its type chosen on the panel's top
// bar, the view the user names shot, and the panorama confirmed in its dialog, kept by the AI service
// with its picture.
public class PanoramaRequestTests
{
    [Fact]
    public void AnAIPanoramaOfTheDrawnHouseIsKeptWithItsPicture()
    {
        // The AI panorama's price (type 4) and the user's power card that pays for it.
        MainStage.Start(s =>
        {
            s.Add("ai_price", new { type = 4, power = 1, diamond = 0 });
            s.Add("power_card", new { user_id = 1L, level = "S", ai_total_times = 1, ai_usage_times = 0 });
        });
        try
        {
            Time.captureDeltaTime = 0.1f;
            UIRenderCustom panel = RenderRequestTests.OpenRenderPanel(out List<string> errors);
            MainStage.Click(panel.transform.Find("ui_top/tog_panorama_ai"));
            // The type chosen shows its button; with no view kept yet, the panorama asks the view's name first.
            Button render = panel.transform.Find("ui_down_right/btn_render_ai").GetComponent<Button>();
            Assert.True(render.gameObject.activeInHierarchy);
            MainStage.Click(render);
            RunUntil(() => UIMgr.Instance.IsOpen("SaveViewView"));
            var name = UIMgr.Instance.GetUI("SaveViewView").GetComponent<SaveViewView>();
            name.inputCustomerName.onEndEdit.Invoke("Hall");
            name.btnOk.onClick.Invoke();
            RunUntil(() => UIMgr.Instance.IsOpen("RenderRequestBatchAIView"));
            UIMgr.Instance.GetUI("RenderRequestBatchAIView").GetComponent<RenderRequestBatchAIView>().btnConfirm.onClick.Invoke();
            RunUntil(() => UIMgr.Instance.IsOpen("AffirmFrameView"));
            List<ResultRenderSingleC> ai = null;
            APIRequestNew.Get().RequestRenderList(new RequestRenderListC { render_type = (int)Render.RenderType.AI全景, pagesize = 10 }, (list, page, ok) => ai = list);
            RunUntil(() => ai != null);
            ResultRenderSingleC kept = Assert.Single(ai);
            Assert.Equal(("Hall", 2), (kept.title, kept.status));
            // Its picture is the 2:1 panorama taken from the view.
            UnityWebRequest file = UnityWebRequest.Get(kept.output.GetUrlForFileName());
            file.SendWebRequest();
            RunUntil(() => file.isDone);
            var picture = new Texture2D(2, 2);
            Assert.True(picture.LoadImage(file.downloadHandler.data));
            Assert.Equal((4096, 2048), (picture.width, picture.height));

            // The panel's album, on its AI panorama tab, shows it with its thumbnail.
            AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
            MainStage.Click(panel.transform.Find("ui_down_right/btn_photo"));
            RunUntil(() => UIMgr.Instance.IsOpen("RenderAlbumView"));
            var album = UIMgr.Instance.GetUI("RenderAlbumView").GetComponent<RenderAlbumView>();
            MainStage.TurnOn(album.togPanoramicAI);
            RunUntil(() => album.uiScroller._itemList.Count == 1 && album.uiScroller._itemList[0].GetComponent<RenderAlbumItem>().image.texture != null);
            Texture thumbnail = album.uiScroller._itemList[0].GetComponent<RenderAlbumItem>().image.texture;
            Assert.Equal((256, 128), (thumbnail.width, thumbnail.height));
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }
}
