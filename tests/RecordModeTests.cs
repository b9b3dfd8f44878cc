using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelraDor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VideoRecord;
using Xunit;
using static HouseDesignTests;

// The walk view's sky and walking, from the home page: a room drawn in the house editor, the walk
// view entered, walked in, and a sky picked in its environment panel.
public class WalkViewSkyTests
{
    // The sky catalogue (674) with the house's default sky, 202724, and another.
    static void Skies(DesignService.Server service)
    {
        service.PutFile("sky.png", new Texture2D(16, 16).EncodeToPNG());
        service.Add("category", new { id = 674, name = "Skies" });
        service.Add("component", new { id = 202724, name = "Daylight", cid = 674, thumbnail = "sky.png", storage_path = "sky.png" });
        service.Add("component", new { id = 6742, name = "Sunset", cid = 674, thumbnail = "sky.png", storage_path = "sky.png" });
    }

    // A walk step (a left drag), level, looking down or after the eye is raised, goes on over the floor
    // with the eye at its height; the sky window lists the skies of the catalogue with the house's own
    // chosen, and the sky picked there is the view's background and the house's saved sky.
    [Fact]
    public void ASkyPickedInTheWalkViewIsShownAndSavedAndAWalkStepKeepsTheEyeHeight()
    {
        MainStage.Start(Skies);
        try
        {
            Time.captureDeltaTime = 0.1f;
            EditorView view = OpenEditor(out HouseEditorControlMng editor);
            DrawRoom(view, editor);
            List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);
            Send(view.transform.Find("uiright/view_group/tog_my/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            RunUntil(() => editor.viewtype == EditorViewType.e_my && editor.state == EditorState.free);
            Transform eye = editor.GetComponent<Camera>().transform;
            Vector3 before = eye.position;
            GameObject events = ModelViewer.ActivateModelViewer.cameraEvents.gameObject;
            // A drag up the screen, in five moves (or those given), with the left (-1) or right (-2) button.
            void Drag(int pointer, float up, int moves = 5)
            {
                Vector2 at = new Vector2(Screen.width / 2f, Screen.height / 2f);
                Send(events, at, ExecuteEvents.pointerDownHandler, pointer);
                for (int i = 1; i <= moves; i++) Send(events, at + new Vector2(0, up * i / moves), ExecuteEvents.dragHandler, pointer);
                Send(events, at + new Vector2(0, up), ExecuteEvents.pointerUpHandler, pointer);
            }
            // The first step of the walk, a short drag of two moves, keeps the eye where it was.
            Drag(-1, 40, 2);
            Assert.Equal(before.y, eye.position.y, 2);
            Drag(-1, 200);
            // The step went on over the floor, the eye as high as before.
            Assert.True(new Vector2(eye.position.x - before.x, eye.position.z - before.z).magnitude > 0.1f);
            Assert.Equal(before.y, eye.position.y, 2);
            // Looked down (a right drag down, 30°), a step goes on over the floor all the same.
            Vector3 level = eye.position;
            Drag(-2, -Screen.height * 5 / 12f);
            Drag(-1, 200);
            Assert.True(new Vector2(eye.position.x - level.x, eye.position.z - level.z).magnitude > 0.3f);
            Assert.Equal(before.y, eye.position.y, 2);
            // The walk panel's eye-height slider pressed at 0.6 of its width: an eye of 0.3 + 0.6 x 2.5 = 1.8 m,
            // 0.6 m higher; the next step keeps it there.
            var slider = view.transform.Find("uimy/slider_height").GetComponent<Slider>();
            Rect rect = ((RectTransform)slider.transform).rect;
            Send(slider.gameObject, slider.transform.TransformPoint(new Vector3(rect.x + rect.width * 0.6f, 0)), ExecuteEvents.pointerDownHandler);
            Vector3 raised = eye.position;
            Assert.Equal(before.y + 0.6f, raised.y, 2);
            Drag(-1, 200);
            Assert.True(new Vector2(eye.position.x - raised.x, eye.position.z - raised.z).magnitude > 0.1f);
            Assert.Equal(raised.y, eye.position.y, 2);

            // The light button opens the environment panel, whose sky box opens the sky window.
            Send(view.transform.Find("uileft/uidown/event_light/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            var environment = view.GetComponentInChildren<ObjInfoEnvironmentView>();
            MainStage.Click(((UICheckBox)typeof(ObjInfoEnvironmentView).GetField("box_sky", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(environment)).btn);
            var skies = Object.FindObjectOfType<ObjInfo_EnvironmentEditWindowSky>().GetComponentsInChildren<UIEditorLeftSkyItem>();
            long Sky(UIEditorLeftSkyItem item) => ((BasicComponent)typeof(UIEditorLeftSkyItem).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item)).id;
            Assert.Equal(new[] { 202724L, 6742L }, skies.Select(Sky));
            Assert.Equal(new[] { true, false }, skies.Select(s => s.GetComponentInChildren<UICheckBox>().CheckSelected()));
            MainStage.Click(skies[1].GetComponentInChildren<UICheckBox>().btn);
            Assert.Equal((6742L, 6742L), (BackgroundManage.Instance.GetCurrID, editor.GetSceneData().sky.sky_id));
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }
}

// A video recording of the designed house, from the home page: a room drawn in the house editor, the
// walk view entered, the editor's record mode entered from its top bar, and the first shot of a
// custom recording added through the record panel: the editor keeps it in its record data, with the
// camera's pose and thumbnail (the video itself is rendered by no one here).
public class RecordModeTests
{
    [Fact]
    public void TheFirstShotOfACustomRecordingKeepsTheWalkCamerasView()
    {
        MainStage.Start();
        try
        {
            Time.captureDeltaTime = 0.1f;
            EditorView view = OpenEditor(out HouseEditorControlMng editor);
            DrawRoom(view, editor);
            Send(view.transform.Find("uiright/view_group/tog_my/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            RunUntil(() => editor.viewtype == EditorViewType.e_my && editor.state == EditorState.free);

            // The top bar's record button enters record mode, whose panel first asks one-key or custom.
            view.transform.Find("uitop/top_group/btn_record").GetComponent<Button>().onClick.Invoke();
            PlayerLoop.RunFrames(1);
            Assert.Equal(EditorEditorType.e_record, editor.editor_editor_type);
            Transform choose = view.transform.Find("ui_record/ui_choose_model");
            Assert.True(choose.gameObject.activeInHierarchy);
            Send(choose.Find("btn_zdy/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            var custom = view.GetComponentInChildren<UIVideoRecordCustom>();
            RecordData data = editor.curent_control.RecordDataGet();
            Assert.True(data.CheckViewIsClear());
            // The errors and exceptions that the record panel and its shots log from here on.
            List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);

            // The timeline's add button takes the first shot: a new camera path holding the camera's view.
            Send(custom.transform.Find("uicenterdown/event_add_singe/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            RunUntil(() => data.views.nodes.Count == 1 && data.views.nodes[0].nodes.Count == 1);
            ViewNode shot = data.views.nodes[0].nodes[0];
            Transform camera = editor.GetComponent<Camera>().transform;
            Assert.Equal((camera.position, camera.rotation), (shot.pos_m, shot.rotate));
            Assert.Equal((128, 72), (shot.tex.width, shot.tex.height));
            Assert.Same(data, editor.curent_control.RecordDataGet());
            // The shot is a step the user can undo, and the empty timeline's add button is gone.
            Assert.True(editor.curent_control.RecordCheckCanCheXiao());
            Assert.False(custom.transform.Find("uicenterdown/event_Add_singe2").gameObject.activeSelf);
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }
}
