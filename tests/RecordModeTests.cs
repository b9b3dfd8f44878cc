using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VideoRecord;
using Xunit;
using static HouseDesignTests;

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
