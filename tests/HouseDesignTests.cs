using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelraDor;
using ModelClass;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using OfferQuote.Systematic;
using SuperScrollView;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;
using ZalreRen;

// The house design, the program's main job, from the home page: a room drawn in the new house's plan
// with the editor's wall tool, and the house saved through the editor's save menu as the user's
// scheme, kept on this device and uploaded to the service.
public class HouseDesignTests
{
    [Fact]
    public void ARoomDrawnWithTheWallToolIsSavedAndUploadedAsTheUsersScheme()
    {
        // The scheme catalogue (408) that the save dialog files a house under.
        MainStage.Start(s => s.Add("category", new { id = 408, name = "Schemes", children = new[] { new { id = 409, name = "Homes", pid = 408 } } }));
        try
        {
            Time.captureDeltaTime = 0.1f;
            EditorView view = OpenEditor(out HouseEditorControlMng editor);
            // The errors and exceptions that the editor, its dialogs and their requests log from here on.
            List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);

            DrawRoom(view, editor);

            // The save menu's save asks the new scheme's name and catalogue, then whether to upload.
            Send(view.transform.Find("uiright/event_save/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            view.transform.Find("uisavemask/btn_save").GetComponent<Button>().onClick.Invoke();
            var dialog = UIMgr.Instance.GetUI("SceneSaveProjectView").GetComponent<SceneSaveProjectView>();
            Assert.Equal("Schemes/Homes", dialog.inputProjectType.text);
            dialog.inputProjectName.text = "My home";
            dialog.btnSave.onClick.Invoke();
            RunUntil(() => UIMgr.Instance.IsOpen("AffirmFrameView"));
            PlayerLoop.RunFrames(1);
            AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
            RunUntil(() => editor.state == EditorState.free);

            // The service holds the scheme under its name, and its file is the house with the four walls and the room.
            List<BasicComponent> mine = null;
            APIRequest.Instance.GetBackpackComponents(new ReCategory { cateid = 409 }, list => mine = list);
            RunUntil(() => mine != null);
            BasicComponent scheme = Assert.Single(mine);
            Assert.Equal(("My home", true), (scheme.name, scheme.id > 0));
            UnityWebRequest file = UnityWebRequest.Get(scheme.storage_path);
            file.SendWebRequest();
            RunUntil(() => file.isDone);
            SceneData saved = file.downloadHandler.text.ConvertClass<SceneData>();
            Assert.Equal((4, 1), (saved.house.lines.Count, saved.house.rooms.Count));
            Assert.True(editor.b_data_saveed);
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // A room clicked inside in the plan shows its panel, with its name, and a name typed there
    // renames the room.
    [Fact]
    public void ARoomClickedInThePlanShowsItsPanelWhereItIsRenamed()
    {
        MainStage.Start(s => s.Add("category", new { id = 408, name = "Schemes", children = new[] { new { id = 409, name = "Homes", pid = 408 } } }));
        CloseEditor();
        EditorView view = OpenEditor(out HouseEditorControlMng editor);
        List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);
        DrawRoom(view, editor);
        ClickPlan(editor, new Vector2(2000, 1500));
        ObjInfoHouseRoomView panel = Assert.Single(view.GetComponentsInChildren<ObjInfoHouseRoomView>());
        InputField name = panel.transform.Find("input_room_tile").GetComponent<InputField>();
        Assert.Equal(editor.mng.GetRooms().Single().GetRoomName(), name.text);
        name.text = "Kitchen";
        name.onEndEdit.Invoke(name.text);
        PlayerLoop.RunFrames(2);
        Assert.Equal("Kitchen", editor.mng.GetRooms().Single().GetRoomName());
        Assert.Empty(errors);
        CloseEditor();
    }

    // The save menu's quote lists the drawn room with a line for each wall, its ceiling and its
    // floor; a unit price typed on the floor sums into the reference price, and the document button
    // saves the quote as a workbook holding the room's lines.
    [Fact]
    public void TheSaveMenusQuoteListsTheRoomsSurfacesAndSavesThemAsAWorkbook()
    {
        EditorView view = SaveMenu(out List<string> errors);
        MainStage.Click(view.transform.Find("uisavemask/btn_baojia").GetComponent<Button>());

        var quote = UIMgr.Instance.GetUI("HouseOfferPriceView").GetComponent<HouseOfferPriceView>();
        HouseOfferLineCtrl[] lines = Assert.Single(quote.scrollRect.content.GetComponentsInChildren<HouseOfferReginCtrl>()).GetComponentsInChildren<HouseOfferLineCtrl>();
        Assert.Equal(new[] { "墙1", "墙2", "墙3", "墙4", "房顶", "地面" }, lines.Select(l => l.classInput.text));
        HouseOfferLineCtrl floor = lines.Last();
        floor.unitPriceInput.text = "50";
        floor.unitPriceInput.onEndEdit.Invoke("50");
        Assert.Equal("￥532.0", quote.referencePrice.text);

        string path = SDKCall.instance.SaveExcelWindows("方案分享");
        File.Delete(path);
        MainStage.Click(quote.saveToDocument);
        ISheet sheet;
        using (var fs = File.OpenRead(path)) sheet = new HSSFWorkbook(fs).GetSheetAt(0);
        Assert.Equal(new[] { "地面", "10.640m²", "50.00元", "532.0元" }, Enumerable.Range(0, 4).Select(c => sheet.GetRow(10).GetCell(c).ToString()));
        Assert.Empty(errors);
        quote.goBack.onClick.Invoke();
        CloseEditor();
    }

    // The floor's area edited in the quote after its unit price: the line's total and the reference
    // price follow the new area.
    [Fact]
    public void AnAreaEditedAfterTheUnitPriceRepricesTheQuote()
    {
        EditorView view = SaveMenu(out List<string> errors);
        MainStage.Click(view.transform.Find("uisavemask/btn_baojia").GetComponent<Button>());

        var quote = UIMgr.Instance.GetUI("HouseOfferPriceView").GetComponent<HouseOfferPriceView>();
        HouseOfferLineCtrl floor = quote.scrollRect.content.GetComponentsInChildren<HouseOfferLineCtrl>().Last();
        floor.unitPriceInput.text = "50";
        floor.unitPriceInput.onEndEdit.Invoke("50");
        floor.areaInput.text = "20";
        floor.areaInput.onEndEdit.Invoke("20");
        Assert.Equal(new[] { "1000.0", "￥1000.0" }, new[] { floor.totalPriceInput.text, quote.referencePrice.text });
        Assert.Empty(errors);
        quote.goBack.onClick.Invoke();
        CloseEditor();
    }

    // The save dialog's date button opens the date picker on today's date; its year list dragged up
    // by 1.7 items snaps to the item nearest its centre, two years on; the month dragged to January,
    // the day to 30 and the month on to February, the day list shows a day of February; the day
    // dragged to the 1st stays the 1st as the month goes on to March. The confirm sets that date as
    // the scheme's install date in the dialog, and the scheme saved on this device keeps it.
    [Fact]
    public void TheSaveDialogsDatePickerSetsTheInstallDate()
    {
        EditorView view = SaveMenu(out List<string> errors);
        view.transform.Find("uisavemask/btn_save").GetComponent<Button>().onClick.Invoke();
        var dialog = UIMgr.Instance.GetUI("SceneSaveProjectView").GetComponent<SceneSaveProjectView>();
        dialog.btnDateSelect.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        var picker = UIMgr.Instance.GetUI("DateSelectView").GetComponent<DateSelectView>();
        GameObject years = picker.mLoopListViewYear.gameObject;
        float item = ((RectTransform)picker.mLoopListViewYear.GetShownItemByIndex(1).transform).rect.height;
        Send(years, Vector2.zero, ExecuteEvents.beginDragHandler);
        Send(years, new Vector2(0, item * 1.2f), ExecuteEvents.dragHandler);
        Send(years, new Vector2(0, item * 1.7f), ExecuteEvents.endDragHandler);
        int Shown(LoopListView2 list) => list.GetShownItemByIndex(1).GetComponent<ListItem7>().Value;
        void DragTo(LoopListView2 list, int value)
        {
            Send(list.gameObject, Vector2.zero, ExecuteEvents.beginDragHandler);
            Send(list.gameObject, new Vector2(0, item * (value - Shown(list))), ExecuteEvents.endDragHandler);
        }
        DragTo(picker.mLoopListViewMonth, 1);
        DragTo(picker.mLoopListViewDay, 30);
        DragTo(picker.mLoopListViewMonth, 2);
        DragTo(picker.mLoopListViewDay, 1);
        DragTo(picker.mLoopListViewMonth, 3);
        picker.btnAffirm.onClick.Invoke();
        DateTime now = DateTime.Now;
        string date = (now.Year + 2) + "-3-1";
        Assert.Equal((date, false), (dialog.inputInstallTime.text, UIMgr.Instance.IsOpen("DateSelectView")));
        dialog.inputProjectName.text = "Dated home";
        // Saved on this device only, its upload declined, once the thumbnail is taken a second on.
        Time.captureDeltaTime = 0.1f;
        try
        {
            dialog.btnSave.onClick.Invoke();
            RunUntil(() => UIMgr.Instance.IsOpen("AffirmFrameView"));
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
        PlayerLoop.RunFrames(1);
        AffirmFrameView.Instance.btnCancel.onClick.Invoke();
        Assert.Equal(date, ConfigDataManger.Instance.GetLocalComponentForCID(409).Single(c => c.name == "Dated home").install_date);
        Assert.Empty(errors);
        CloseEditor();
    }

    // The save menu of a room drawn in the editor opened anew, and the errors logged from the opening on.
    static EditorView SaveMenu(out List<string> errors)
    {
        MainStage.Start(s => s.Add("category", new { id = 408, name = "Schemes", children = new[] { new { id = 409, name = "Homes", pid = 408 } } }));
        CloseEditor();
        EditorView view = OpenEditor(out HouseEditorControlMng editor);
        errors = MainStage.Logged(LogType.Exception, LogType.Error);
        DrawRoom(view, editor);
        Send(view.transform.Find("uiright/event_save/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
        return view;
    }

    // The editor left by its exit button, unsaved changes dropped, when a test left it open.
    internal static void CloseEditor()
    {
        if (!UIMgr.Instance.IsOpen("EditorView")) return;
        Send(UIMgr.Instance.GetUI("EditorView").transform.Find("uiright/event_exit/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
        RunUntil(() => UIMgr.Instance.IsOpen("SaveAffirmFrameView") || UIMgr.Instance.IsOpen("AffirmFrameView"));
        PlayerLoop.RunFrames(1);
        if (UIMgr.Instance.IsOpen("SaveAffirmFrameView")) SaveAffirmFrameView.Instance.btnCancel.onClick.Invoke();
        else AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        RunUntil(() => !UIMgr.Instance.IsOpen("EditorView"));
    }

    // The home page's house design button, which opens the house editor on a new house: its view,
    // and its editor once ready.
    internal static EditorView OpenEditor(out HouseEditorControlMng editor)
    {
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnQFXT.btnBig.onClick.Invoke();
        EditorView view = UIMgr.Instance.GetUI("EditorView").GetComponent<EditorView>();
        var opened = (HouseEditorControlMng)view.GetEditorControl();
        RunUntil(() => opened.state == EditorState.free);
        editor = opened;
        return view;
    }

    // The rectangle tool of the wall panel, dragged from (0, 0) to (4000, 3000) mm in the plan.
    internal static void DrawRoom(EditorView view, HouseEditorControlMng editor)
    {
        Send(view.transform.Find("uiright/list_content/list_state/UIEditorRightStateHouse(Clone)/box_draw_wall_rect/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
        var plan = (HouseEditorControl2D)editor.contrl2d;
        GameObject events = ModelViewer.ActivateModelViewer.cameraEvents.gameObject;
        Vector2 from = plan.PlanePoint2MMToScreenPoint2(Vector2.zero), to = plan.PlanePoint2MMToScreenPoint2(new Vector2(4000, 3000));
        Send(events, from, ExecuteEvents.pointerDownHandler);
        Send(events, (from + to) / 2, ExecuteEvents.dragHandler);
        Send(events, to, ExecuteEvents.dragHandler);
        Send(events, to, ExecuteEvents.pointerUpHandler);
        // Four 200 mm walls on the rectangle close a room of 3800 x 2800 mm inside them.
        Assert.Equal(4, editor.mng.GetWalls().Count);
        Assert.Equal(3800f * 2800f, editor.mng.GetRooms().Single().GetArea(), 0);
    }

    // A click in the plan at a point in mm.
    internal static void ClickPlan(HouseEditorControlMng editor, Vector2 mm)
    {
        Vector2 at = ((HouseEditorControl2D)editor.contrl2d).PlanePoint2MMToScreenPoint2(mm);
        Send(ModelViewer.ActivateModelViewer.cameraEvents.gameObject, at, ExecuteEvents.pointerDownHandler);
        Send(ModelViewer.ActivateModelViewer.cameraEvents.gameObject, at, ExecuteEvents.pointerUpHandler);
    }

    // Bound by time, as the service's answers come in between frames however fast they run.
    internal static void RunUntil(Func<bool> done) => FclDesignTests.Until(done);

    internal static void Send<T>(GameObject target, Vector2 at, ExecuteEvents.EventFunction<T> handler, int pointer = -1) where T : IEventSystemHandler
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current) { position = at, pointerId = pointer }, handler);
        PlayerLoop.RunFrames(1);
    }
}
