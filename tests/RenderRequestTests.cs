using System.Collections.Generic;
using BelraDor;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;
using ZalreRen;
using static HouseDesignTests;

// A render of the designed house, from the home page: a room drawn in the house editor, the editor's
// render mode entered from its top bar, and a render of the current view requested through the
// render panel's request dialog; the service keeps the task (it renders nothing).
public class RenderRequestTests
{
    [Fact]
    public void ARenderOfTheDrawnHouseIsRequestedAndKeptAsTheUsersTask()
    {
        MainStage.Start();
        try
        {
            Time.captureDeltaTime = 0.1f;
            UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnQFXT.btnBig.onClick.Invoke();
            EditorView view = UIMgr.Instance.GetUI("EditorView").GetComponent<EditorView>();
            var editor = (HouseEditorControlMng)view.GetEditorControl();
            RunUntil(() => editor.state == EditorState.free);
            DrawRoom(view, editor);
            // The errors and exceptions that the editor, the render panel and their requests log from here on.
            List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);

            // The top bar's render button walks into the house and opens the render panel.
            view.transform.Find("uitop/top_group/btn_render").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => editor.editor_editor_type == EditorEditorType.e_render && view.GetComponentInChildren<UIRenderCustom>() != null);
            var panel = view.GetComponentInChildren<UIRenderCustom>();
            panel.transform.Find("ui_down_right/btn_render").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => UIMgr.Instance.IsOpen("RenderRequestView"));
            var request = UIMgr.Instance.GetUI("RenderRequestView").GetComponent<RenderRequestView>();
            request.transform.Find("inputInfo").GetComponent<InputField>().text = "Living room";
            request.transform.Find("btnConfirm").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => UIMgr.Instance.IsOpen("AffirmFrameView"));

            List<RenderTask> tasks = null;
            APIRequest.Instance.GetRenderTaskHistory(new ReqRenderTaskHistory(), (list, data) => tasks = list);
            RunUntil(() => tasks != null);
            RenderTask task = Assert.Single(tasks);
            Assert.Equal(("Living room", 0), (task.name, task.status));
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
            RenderAlbumItem item = Assert.Single(album.uiScroller._itemList).GetComponent<RenderAlbumItem>();
            Assert.Equal("Living room", item.textName.text);
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }
}
