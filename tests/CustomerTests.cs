using System.Collections.Generic;
using System.Linq;
using BelraDor;
using Config;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The user's customers, on the customer tab of the assets opened from the home page: those the
// service holds, one opened to the schemes linked to it, new ones and an edit that the service
// keeps; and one picked for a scheme in its save dialog, whose name and tags are picked there too.
public class CustomerTests
{
    // A customer of MainStage's user (the first the service was given), the user's scene linked to
    // it and an uploaded wardrobe, using model 2513, linked to none, under the roots that the assets'
    // scheme tabs list (whole cabinets 84, scenes 408, shapes 502, spliced plates 700); the wardrobes'
    // tags 北欧 and 胡桃; two uploaded bookcases linked to none: the user's own, whose file is of
    // no kind that the quote builds, and one shared with the user, which no row lets be ticked.
    static void Fill(DesignService.Server service)
    {
        service.Add("category", new Catalogue(84, "整柜", 0, null, new List<Catalogue> { new Catalogue(86, "衣柜", 84) { tags = { new CataTag { tag_id = 1, title = "北欧", group_id = 1, group_title = "风格" }, new CataTag { tag_id = 2, title = "胡桃", group_id = 2, group_title = "材质" } } }, new Catalogue(87, "书柜", 84) }));
        service.Add("category", new Catalogue(408, "场景", 0, null, new List<Catalogue> { new Catalogue(409, "客厅", 408) }));
        service.Add("category", new Catalogue(502, "造型"));
        service.Add("category", new Catalogue(700, "异形拼板"));
        long customer = service.Add("customer", new { name = "Mr Wang", phone = "13900000000", address = "Garden Road 1", add_time = 1, user_id = 1L });
        service.PutFile("scene.json", new byte[] { (byte)'{', (byte)'}' });
        service.PutFile("scene.png", new Texture2D(16, 16).EncodeToPNG());
        service.Add("component", new { name = "Wang's living room", cid = 409, user_id = 1L, owner = true, update_time = 1, customer_id = customer.ToString(), storage_path = "scene.json", thumbnail = "scene.png" });
        service.PutFile("other.json", System.Text.Encoding.UTF8.GetBytes("{\"type\":2}"));
        service.Add("component", new { id = 610, packet_id = 610, name = "Own bookcase", cid = 87, user_id = 1L, owner = true, mode = 1, update_time = 1, storage_path = "other.json", thumbnail = "scene.png" });
        service.Add("component", new { id = 611, packet_id = 611, name = "Shared bookcase", cid = 87, user_id = 1L, owner = false, mode = 1, update_time = 1, storage_path = "scene.json", thumbnail = "scene.png" });
        service.Add("component", new { id = 600, packet_id = 600, dependency = new[] { 2513L }, name = "Corner wardrobe", cid = 86, user_id = 1L, owner = true, update_time = 1, storage_path = "scene.json", thumbnail = "scene.png" });
    }

    static MyAssetsView OpenAssets()
    {
        MainStage.Start(Fill);
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnZiChan.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        return Object.FindObjectOfType<MyAssetsView>();
    }

    static CustomerShowSchemeCtl OpenTab()
    {
        MyAssetsView assets = OpenAssets();
        MainStage.Click(assets.togCustomers);
        PlayerLoop.RunFrames(30);
        Assert.True(assets.customerShowSchemeCtl.gameObject.activeSelf);
        return assets.customerShowSchemeCtl;
    }

    static CustomerSchemeItem[] Shown(CustomerShowSchemeCtl tab) =>
        tab.uiMultiScroller._itemList.Select(i => i.GetComponent<CustomerSchemeItem>()).ToArray();

    // Closed, the customer's scheme list brings back the assets, which refresh their open tab alone.
    [Fact]
    public void TheServicesCustomersAreListedAndOneOpensToItsSchemes()
    {
        // The entry of the schemes with no customer heads the list.
        CustomerSchemeItem[] shown = Shown(OpenTab());
        List<string> errors = MainStage.Logged(LogType.Exception);
        Assert.Equal("未分类", shown[0].textName.text);
        shown.Single(i => i.textName.text == "Mr Wang").btnFull.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        SchemeView schemes = Object.FindObjectOfType<SchemeView>();
        Assert.Equal("13900000000", schemes.textPhone.text);
        Assert.Equal(new[] { "Wang's living room" }, schemes.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>().currBC.name));
        schemes.btnClose.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.Empty(errors);
    }

    // The schemes linked to no customer, opened from the customer tab's first entry: a quote of
    // one that the quote can't build gives the screen back; select all, then remove, takes only
    // those a row lets be ticked, so the bookcase shared with the user is not marked for upload.
    [Fact]
    public void SchemesOfNoCustomerAreQuotedAndRemovedOnlyWhereTheyCanBe()
    {
        CustomerShowSchemeCtl tab = OpenTab();
        Shown(tab)[0].btnFull.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        SchemeView schemes = Object.FindObjectOfType<SchemeView>();
        // The bookcases are listed last (the highest packet ids first): the list is scrolled to its end.
        schemes.uiMultiScroller.scrollRect.verticalNormalizedPosition = 0;
        PlayerLoop.RunFrames(2);
        MainStage.TurnOn(schemes.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>()).Single(c => c.currBC.name == "Own bookcase").togSelect);
        List<string> log = MainStage.Logged(LogType.Log);
        schemes.btnQuote.onClick.Invoke();
        FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("LoadingView"));
        Assert.Contains(log, l => l.StartsWith("无法进行报价"));

        MainStage.TurnOn(schemes.togSelectAll);
        schemes.btnRemove.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        bool Marked(string name) => ConfigDataManger.Instance._localComponentDic.Values.Single(c => c.name == name).isNeedUp;
        Assert.Equal((true, false), (Marked("Own bookcase"), Marked("Shared bookcase")));
    }

    // A search that finds nobody, cleared with the search's clear button: every customer is listed
    // again and the button hides.
    [Fact]
    public void AClearedSearchListsEveryCustomerAgain()
    {
        CustomerShowSchemeCtl tab = OpenTab();
        tab.searchInput.text = "Zhou";
        tab.searchInput.onEndEdit.Invoke("Zhou");
        PlayerLoop.RunFrames(30);
        Assert.DoesNotContain("Mr Wang", Shown(tab).Select(i => i.textName.text));
        MainStage.Click(tab.btnCloseSearch);
        PlayerLoop.RunFrames(30);
        Assert.Contains("Mr Wang", Shown(tab).Select(i => i.textName.text));
        Assert.False(tab.btnCloseSearch.gameObject.activeSelf);
    }

    // The form, opened again for each customer (UIMgr makes it anew on each open): each save sends
    // one request, and a new customer after an edit is a new one.
    [Fact]
    public void NewCustomersAndAnEditAreEachKeptOnceAsTyped()
    {
        CustomerShowSchemeCtl tab = OpenTab();
        Save(tab, "Ms Li", "13700000000", "River Street 2");
        Save(tab, "Mr Zhao", "13500000000", "Hill Road 3");
        CustomerSchemeItem zhao = Shown(tab).Single(i => i.textName.text == "Mr Zhao");
        zhao.btnOpenFunList.onClick.Invoke();
        zhao.btnEdit.onClick.Invoke();
        Save(tab, "Mr Zhao", "13511111111", "Hill Road 3");
        Save(tab, "Mrs Wu", "13400000000", "Lake Lane 4");

        Assert.Contains("Mrs Wu", Shown(tab).Select(i => i.textName.text));
        List<CustomerInfo> held = null;
        APIRequest.Instance.GetCustomers(list => held = list);
        PlayerLoop.RunFrames(30);
        Assert.Equal(new[] { ("Ms Li", "13700000000", "River Street 2"), ("Mr Zhao", "13511111111", "Hill Road 3"), ("Mrs Wu", "13400000000", "Lake Lane 4") },
            held.Where(c => c.name != "Mr Wang").Select(c => (c.name, c.phone, c.address)));
    }

    // The form opened from the tab's new button, or already open for an edit, typed and confirmed.
    static void Save(CustomerShowSchemeCtl tab, string name, string phone, string address)
    {
        if (!UIMgr.Instance.IsOpen("CustomerView")) tab.btnNewCustomer.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        CustomerView form = Object.FindObjectOfType<CustomerView>();
        form.inputName.text = name;
        form.inputPhone.text = phone;
        form.inputAddress.text = address;
        form.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(30);
    }

    // A house drawn from the home page, saved with a customer's name typed in its save dialog and
    // uploaded: the service lists the scheme back with that customer's name.
    [Fact]
    public void AHouseSavedForACustomerIsListedBackWithTheCustomersName()
    {
        MainStage.Start(Fill);
        try
        {
            SaveHouse("Sun's flat", "Ms Sun");
            List<BasicComponent> mine = null;
            APIRequest.Instance.GetBackpackComponents(new ReCategory { cateid = 409 }, list => mine = list);
            HouseDesignTests.RunUntil(() => mine != null);
            Assert.Equal("Ms Sun", mine.Single(c => c.name == "Sun's flat").customer_name);
        }
        finally
        {
            HouseDesignTests.CloseEditor();
            Time.captureDeltaTime = 0;
        }
    }

    // The same, saved again in its card's save dialog and uploaded from its card, again and again:
    // the eighth upload is kept too, and the card no longer asks for one.
    [Fact]
    public void AHouseUploadedAgainAndAgainFromItsCardIsKept()
    {
        MainStage.Start(Fill);
        try
        {
            SaveHouse("Zhou's flat", "Mr Zhou");
            HouseDesignTests.CloseEditor();
            CatalogShowSchemeCtl schemes = OpenAssets().catalogShowSchemeCtl;
            MainStage.Click(schemes.rectHomeCatalogueItem.parent.GetComponentsInChildren<CatalogItem>().Single(c => c.currCata?.id == 408).togOnClick);
            PlayerLoop.RunFrames(10);
            CatalogComItem card = schemes.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>()).Single(c => c.currBC.name == "Zhou's flat");
            for (int upload = 2; upload <= 8; upload++)
            {
                card.btnAmendName.onClick.Invoke();
                PlayerLoop.RunFrames(5);
                SceneSaveProjectView dialog = Object.FindObjectOfType<SceneSaveProjectView>();
                dialog.inputremark.text = "upload " + upload;
                dialog.btnSave.onClick.Invoke();
                card.btnUpLoad.onClick.Invoke();
                FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("LoadingView"));
            }
            BasicComponent kept = Kept(card);
            Assert.Equal((false, "upload 8"), (card.btnUpLoad.gameObject.activeSelf, kept.remark));
        }
        finally
        {
            HouseDesignTests.CloseEditor();
            Time.captureDeltaTime = 0;
        }
    }

    // A house saved with a remark in its save dialog, and kept on this machine (the upload
    // declined), saved again from the editor: the scheme kept again still has its remark.
    [Fact]
    public void AHouseSavedAgainKeepsItsRemark()
    {
        MainStage.Start(Fill);
        try
        {
            Time.captureDeltaTime = 0.1f;
            EditorView view = HouseDesignTests.OpenEditor(out HouseEditorControlMng editor);
            HouseDesignTests.DrawRoom(view, editor);
            for (int save = 1; save <= 2; save++)
            {
                HouseDesignTests.Send(view.transform.Find("uiright/event_save/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
                view.transform.Find("uisavemask/btn_save").GetComponent<Button>().onClick.Invoke();
                if (save == 1)
                {
                    var dialog = UIMgr.Instance.GetUI("SceneSaveProjectView").GetComponent<SceneSaveProjectView>();
                    dialog.inputProjectName.text = "Qian's flat";
                    dialog.inputremark.text = "south facing";
                    dialog.btnSave.onClick.Invoke();
                }
                HouseDesignTests.RunUntil(() => UIMgr.Instance.IsOpen("AffirmFrameView"));
                PlayerLoop.RunFrames(1);
                AffirmFrameView.Instance.btnCancel.onClick.Invoke();
                HouseDesignTests.RunUntil(() => editor.state == EditorState.free);
            }
            Assert.Equal(("Qian's flat", "south facing"), (ConfigDataManger.Instance.curBC.name, ConfigDataManger.Instance.curBC.remark));
        }
        finally
        {
            HouseDesignTests.CloseEditor();
            Time.captureDeltaTime = 0;
        }
    }

    // A house drawn from the home page, named and given a customer in its save dialog and uploaded.
    static void SaveHouse(string name, string customer)
    {
        Time.captureDeltaTime = 0.1f;
        EditorView view = HouseDesignTests.OpenEditor(out HouseEditorControlMng editor);
        HouseDesignTests.DrawRoom(view, editor);
        HouseDesignTests.Send(view.transform.Find("uiright/event_save/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
        view.transform.Find("uisavemask/btn_save").GetComponent<Button>().onClick.Invoke();
        var dialog = UIMgr.Instance.GetUI("SceneSaveProjectView").GetComponent<SceneSaveProjectView>();
        dialog.inputProjectName.text = name;
        dialog.inputCustomerName.text = customer;
        dialog.btnSave.onClick.Invoke();
        HouseDesignTests.RunUntil(() => UIMgr.Instance.IsOpen("AffirmFrameView"));
        PlayerLoop.RunFrames(1);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        HouseDesignTests.RunUntil(() => editor.state == EditorState.free);
    }

    // The save dialog of the user's wardrobe, opened from its card on the assets' first tab: its
    // customer search lists the user's customers, and the one clicked fills the dialog.
    [Fact]
    public void ACustomerIsPickedInTheSaveDialog()
    {
        OpenAssets().catalogShowSchemeCtl.uiMultiScroller._itemList.Single().GetComponent<CatalogComItem>().btnAmendName.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        SaveProjectView dialog = Object.FindObjectOfType<SaveProjectView>();
        dialog.btnSearchCustomer.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        CustomerItem[] rows = dialog.customerManager.customerUIScroller._itemList.Select(i => i.GetComponent<CustomerItem>()).ToArray();
        MainStage.Click(rows.Single(r => r.textName.text == "Mr Wang").btnItem);
        PlayerLoop.RunFrames(2);

        Assert.False(dialog.customerManager.gameObject.activeSelf);
        Assert.Equal(("Mr Wang", "13900000000", "Garden Road 1"), (dialog.inputCustomerName.text, dialog.inputPhone.text, dialog.inputAddress.text));
        dialog.btnCancle.onClick.Invoke();
    }

    // The same dialog's name search closes the tag panel that the tag button opened, and names the
    // scheme a room, then a cabinet type, at each use.
    [Fact]
    public void AProjectNameIsPickedRoomThenTypeInTheSaveDialog()
    {
        OpenAssets().catalogShowSchemeCtl.uiMultiScroller._itemList.Single().GetComponent<CatalogComItem>().btnAmendName.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        SaveProjectView dialog = Object.FindObjectOfType<SaveProjectView>();
        ProjectNameSelectView picker = dialog.projectNameView;
        MainStage.Click(dialog.tagShowCtl.btnSearchTag);
        Assert.True(dialog.tagShowCtl.tagSelectCtl.gameObject.activeSelf);
        MainStage.Click(dialog.btnSearchProjectName);

        Assert.False(dialog.tagShowCtl.tagSelectCtl.gameObject.activeSelf);
        Assert.Equal(10, picker.uiScroller._itemList.Count);
        PickName(picker, "主卧", "衣柜");
        Assert.Equal(("主卧衣柜", false), (dialog.inputProjectName.text, picker.gameObject.activeSelf));
        MainStage.Click(dialog.btnSearchProjectName);
        PickName(picker, "次卧", "书柜");
        Assert.Equal("次卧书柜", dialog.inputProjectName.text);
        dialog.btnCancle.onClick.Invoke();
    }

    // The wardrobe's tags picked in its save dialog's tag panel, saved and uploaded from its card,
    // then saved and uploaded again: the service keeps each tag and dependency once.
    [Fact]
    public void AWardrobeSavedAgainKeepsEachTagAndDependencyOnce()
    {
        CatalogComItem card = OpenAssets().catalogShowSchemeCtl.uiMultiScroller._itemList.Single().GetComponent<CatalogComItem>();
        for (int save = 0; save < 2; save++)
        {
            card.btnAmendName.onClick.Invoke();
            PlayerLoop.RunFrames(5);
            SaveProjectView dialog = Object.FindObjectOfType<SaveProjectView>();
            if (save == 0)
            {
                MainStage.Click(dialog.tagShowCtl.btnSearchTag);
                foreach (TagSelectItem tag in dialog.tagShowCtl.tagSelectCtl.GetComponentsInChildren<TagSelectItem>()) MainStage.Click(tag.togSelect);
            }
            dialog.btnSave.onClick.Invoke();
            card.btnUpLoad.onClick.Invoke();
            FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("LoadingView"));
        }
        BasicComponent kept = Kept(card);
        Assert.Equal(new[] { "北欧", "胡桃" }, kept.labels);
        Assert.Equal(new[] { 2513L }, kept.dependency);
    }

    // The card's component as the service keeps it.
    internal static BasicComponent Kept(CatalogComItem card)
    {
        BasicComponent kept = null;
        APIRequest.Instance.GetComponentItem(new ReComponent(card.currBC.id), item => kept = item);
        FclDesignTests.Until(() => kept != null);
        return kept;
    }

    // The cards clicked one after the other, each among those the picker shows at the time.
    static void PickName(ProjectNameSelectView picker, params string[] cards)
    {
        foreach (string card in cards)
            MainStage.Click(picker.uiScroller._itemList.Single(i => i.transform.Find("Text").GetComponent<Text>().text == card).GetComponent<Button>());
    }
}
