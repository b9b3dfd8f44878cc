using System.Collections.Generic;
using System.Linq;
using Config;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The brand hall, achievements and teaching videos, opened from the home page as the user clicks them.
public class HomeExtrasTests
{
    // Two regions, the second with more brands on record, and a brand of a sub-category, an honour,
    // and two teaching videos of a category; each test's fill gives the same ids again, so the
    // service keeps one of each. The brand, in the first region, is a second user's, open to the
    // members it agrees to, asked by two more users, with a sofa among its products and a scheme of
    // the first user's made with it.
    static void Fill(DesignService.Server service)
    {
        service.Add("region", new { id = 11, name = "Hangzhou", sname = "Hangzhou", level = 2, pinyin = "hangzhou", records_count = 1 });
        service.Add("region", new { id = 12, name = "Ningbo", sname = "Ningbo", level = 2, pinyin = "ningbo", records_count = 3 });
        service.Add("brand_category", new { id = 900, name = "Sofas", children = new[] { new { id = 901, name = "Leather", parent_id = 900 } } });
        service.AddUser("13900000000", "secret2");
        service.SetPaid("13900000000", System.DateTime.Now.AddDays(30));
        service.SetBrand("13900000000", new { id = 55, sellerId = 55, sellerName = "Oak House", cate_id = new[] { 901 }, city = 11, permission = 1 });
        service.Add("category", new Catalogue(1, "Models", 0, null, new List<Catalogue> { new Catalogue(347, "Finished", 1, null, new List<Catalogue> { new Catalogue(349, "Sofas", 347) }) }));
        service.Add("component", new { name = "Oak sofa", cid = 349, seller_id = 55, thumbnail = "wall.png", storage_path = "wall.mp4" });
        service.Add("component", new { name = "Oak sofa corner", cid = 349, seller_id = 55, user_id = 1L, owner = true, thumbnail = "wall.png", storage_path = "wall.mp4" });
        foreach (var (phone, id) in new[] { ("13900000001", 9001L), ("13900000003", 9003L) })
        {
            service.AddUser(phone, "secret3");
            service.SetInfo(phone, new { id });
            service.Add("brand_request", new { brand_id = 55, user_id = id, status = 0 });
        }
        service.Add("honor", new { id = 60, name = "First design", icon = "honor.png", exp = 10, points = 3 });
        service.Add("attachment_category", new { id = 70, name = "Basics" });
        service.Add("attachment", new { id = 71, cate_id = 70, title = "Draw a wall", cover = "wall.png", add_time = 1, url = "wall.mp4" });
        service.Add("attachment", new { id = 72, cate_id = 70, title = "Paint a wall", cover = "wall.png", add_time = 2, url = "paint.mp4" });
        // A basic and an advanced task category, each with one task, whose id is that of a guide of
        // its list (the basic guides', the advanced guides').
        service.Add("task_category", new { id = 1, name = "基础任务", award_value = 50, award_enabled = true, visible = true });
        service.Add("task_category", new { id = 2, name = "进阶任务", award_value = 80, award_enabled = true, visible = true });
        service.Add("task", new { id = 101, cate_id = 1, enabled = true, perform_count = 1, coin_type = 1, coin_value = 5, empirical_value = 2 });
        service.Add("task", new { id = 201, cate_id = 2, enabled = true, perform_count = 1, coin_type = 1, coin_value = 8, empirical_value = 3 });
        service.PutFile("honor.png", new Texture2D(16, 16).EncodeToPNG());
        service.PutFile("wall.png", new Texture2D(16, 16).EncodeToPNG());
        service.PutFile("wall.mp4", new byte[] { 1 });
    }

    static T Click<T>(System.Func<HomePageView, Button> button) where T : Component
    {
        MainStage.Start(Fill);
        button(UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>()).onClick.Invoke();
        PlayerLoop.RunFrames(30);
        return Object.FindObjectOfType<T>();
    }

    [Fact]
    public void BrandHallListsTheBrandsOfTheFirstCategory()
    {
        BrandListView brands = Click<BrandListView>(home => home.btnPPG);
        Assert.Equal(new[] { "Oak House" }, brands.GetComponentsInChildren<BrandInfoItem>().Select(i => i.nameText.text));
    }

    // The place button's picker lists the popular places, the most recorded first; a name typed lists
    // the places that hold it, and the one picked is the brand list's place, whose brands it lists.
    [Fact]
    public void APlacePickedInTheBrandHallListsItsBrands()
    {
        BrandListView brands = Click<BrandListView>(home => home.btnPPG);
        brands.btnLocation.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AreaSelectView places = Object.FindObjectOfType<AreaSelectView>();
        Transform areas = places.scrollRectAreas.content;
        Transform popular = areas.GetChild(areas.Find("热门").GetSiblingIndex() + 1);
        Assert.Equal(new[] { "Ningbo", "Hangzhou" }, popular.GetComponentsInChildren<Button>().Select(b => b.GetComponentInChildren<Text>().text));
        places.inputSearch.text = "Hang";
        places.scrollRectAreas.content.GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>().text == "Hangzhou").onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.Equal("Hangzhou", brands.btnLocation.transform.Find("Text").GetComponent<Text>().text);
        Assert.Equal(new[] { "Oak House" }, brands.uiMultiScroller._itemList.Select(i => i.GetComponent<BrandInfoItem>().currInfo.sellerName));
        brands.btnClose.onClick.Invoke();
    }

    // A user asks for access to the brand from the brand hall, and eight more users after it. Its
    // owner, signed in, finds the requests waiting in the brand's pavilion, no blank row, none
    // removable, searches the user's and agrees to it, which stays agreed once the search is emptied
    // and when scrolled away and back; searches the user among the members and removes it, which
    // stays refused, not removable, once the search is emptied; saves the brand open to all, which the
    // pavilion shows, and lists the brand's products, its sofa alone, in the library.
    [Fact]
    public void ABrandsOwnerAgreesToARequestRemovesTheMemberAndOpensTheBrand()
    {
        BrandListView brands = Click<BrandListView>(home => home.btnPPG);
        MainStage.Click(brands.uiMultiScroller._itemList.Select(i => i.GetComponent<BrandInfoItem>()).First(i => i.currInfo.sellerName == "Oak House").togSelect);
        PlayerLoop.RunFrames(30);
        Assert.Equal("Oak House", brands.textBrandName.text);
        brands.btnApplyPermission.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        brands.btnClose.onClick.Invoke();
        DesignService.Server service = MainStage.Start(Fill);
        for (int i = 10; i < 18; i++)
        {
            service.Add("brand_request", new { brand_id = 55, user_id = service.AddUser("139000000" + i, "secret3"), status = 0 });
        }
        try
        {
            SignIn("13900000000", "secret2");
            BrandPavilionView pavilion = Click<BrandPavilionView>(home => home.btnPPG);
            System.Func<IEnumerable<AccessibleItemCtl>> rows = () => pavilion.uiScroller._itemList.Select(i => i.GetComponent<AccessibleItemCtl>());
            System.Action<string> search = text => { pavilion.inputSearch.text = text; pavilion.inputSearch.onEndEdit.Invoke(text); };
            Assert.Equal(new[] { "13900000001", "13900000003", "13800000000" }, rows().Take(3).Select(r => r.phoneText.text));
            Assert.Equal(rows(), pavilion.GetComponentsInChildren<AccessibleItemCtl>());
            Assert.DoesNotContain(rows(), r => r.btnClose.gameObject.activeSelf);
            search("13800000000");
            MainStage.Click(rows().Single().btnAgree);
            FclDesignTests.Until(() => rows().Single().rectAlreadyAgree.gameObject.activeSelf);
            search("");
            pavilion.uiScroller.scrollRect.verticalNormalizedPosition = 0;
            Assert.DoesNotContain(rows(), r => r.phoneText.text == "13800000000");
            pavilion.uiScroller.scrollRect.verticalNormalizedPosition = 1;
            AccessibleItemCtl agreed = rows().Single(r => r.phoneText.text == "13800000000");
            Assert.Equal((true, false), (agreed.rectAlreadyAgree.gameObject.activeSelf, agreed.btnAgree.gameObject.activeSelf));
            MainStage.Click(pavilion.togAlreadyPermission);
            PlayerLoop.RunFrames(30);
            search("13800000000");
            MainStage.Click(rows().Single().btnClose);
            PlayerLoop.RunFrames(30);
            search("");
            AccessibleItemCtl removed = rows().Single();
            Assert.Equal((true, false), (removed.rectAlreadyRefuse.gameObject.activeSelf, removed.btnClose.gameObject.activeSelf));
            MainStage.Click(pavilion.togApplyPermission);
            MainStage.Click(pavilion.togAlreadyPermission);
            PlayerLoop.RunFrames(30);
            Assert.Empty(rows());

            MainStage.Click(pavilion.togOpen);
            pavilion.btnSave.onClick.Invoke();
            PlayerLoop.RunFrames(2);
            AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
            PlayerLoop.RunFrames(30);
            // The brand answered is shown again: open to all, its members masked.
            Assert.True(pavilion.rectMask.gameObject.activeSelf);
            pavilion.btnOpenProduct.onClick.Invoke();
            PlayerLoop.RunFrames(30);
            Assert.Equal(new[] { "Oak sofa" }, Object.FindObjectOfType<CommonLibraryView>().GetComponentsInChildren<CommonLibraryItem>().Select(i => i.currBC.name));
            Object.FindObjectOfType<CommonLibraryView>().btnClose.onClick.Invoke();
            pavilion.btnClose.onClick.Invoke();
            pavilion = Click<BrandPavilionView>(home => home.btnPPG);
            Assert.Equal(("Oak House", true, false), (pavilion.textBrandName.text, pavilion.togOpen.isOn, pavilion.btnSave.interactable));
            pavilion.btnClose.onClick.Invoke();
        }
        finally
        {
            SignIn("13800000000", "secret1");
        }
    }

    // The user logs out from the settings and signs in with another account, to its home page.
    static void SignIn(string name, string password)
    {
        LoginAccountTests.LogOut();
        LoginAccountTests.SignIn(name, password);
        PlayerLoop.RunFrames(5);
    }

    [Fact]
    public void AchievementsListTheHonours()
    {
        AchievementView achievements = Click<AchievementView>(home => home.btnChengJiu);
        Assert.Contains("First design", achievements.GetComponentsInChildren<TaskHonorItem>().Select(i => i.nameText.text));
    }

    // An honour whose points reach its exp offers itself when the achievements open; collected, it
    // is reached and its gold is the user's.
    [Fact]
    public void AReachedHonourIsCollectedAndGivesItsGold()
    {
        MainStage.Start(Fill).Add("honor", new { id = 61, name = "Ten designs", icon = "honor.png", exp = 10, points = 10, coin_type = 0, coin_value = 20 });
        AchievementView achievements = Click<AchievementView>(home => home.btnChengJiu);
        Object.FindObjectOfType<GainHonorView>().btnGain.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.False(UIMgr.Instance.IsOpen("GainHonorView"));
        achievements.btnClose.onClick.Invoke();
        Assert.Equal("20", Balance(profile => profile.textGoldCoin));
    }

    // The basic tasks' tab lists the service's task under its guide's name; started, its guide runs
    // on the home page and, done, counts the task done; the category's award is then collected, once,
    // and its diamonds are the user's.
    [Fact]
    public void ABasicTasksGuideCountsItDoneAndItsAwardIsCollected()
    {
        GuideTaskItem task = Task(achievements => achievements.togJCRW);
        Assert.Equal("翻页查看设计工具", task.nameText.text);
        Follow(task);
        Assert.False(GuideManager.Instance.IsGuide);

        task = Task(achievements => achievements.togJCRW);
        AchievementTaskList list = Object.FindObjectOfType<AchievementView>().achievementTaskList;
        Assert.Equal((true, "1"), (task.textComplete.gameObject.activeSelf, list.completeTaskText.text));
        list.btnGetAwards.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.Equal("50", Object.FindObjectOfType<GainDiamondView>().textAmount.text);
        Assert.False(list.btnGetAwards.interactable);
        Object.FindObjectOfType<GainDiamondView>().btnConfirm.onClick.Invoke();
        Object.FindObjectOfType<AchievementView>().btnClose.onClick.Invoke();
        Assert.Equal("50", Balance(profile => profile.textDiamondCoin));
    }

    // The advanced tasks' tab lists its task; its guide ends by opening the teaching videos, which
    // counts the task done.
    [Fact]
    public void AnAdvancedTasksGuideOpensTheTeachingVideosAndCountsItDone()
    {
        GuideTaskItem task = Task(achievements => achievements.togJJRW);
        Assert.Equal("观看教学视频", task.nameText.text);
        Follow(task);
        Assert.True(UIMgr.Instance.IsOpen("TeachingView"));
        Assert.False(GuideManager.Instance.IsGuide);
        Object.FindObjectOfType<TeachingView>().goHomePageBtn.onClick.Invoke();

        task = Task(achievements => achievements.togJJRW);
        Assert.Equal((true, "1"), (task.textComplete.gameObject.activeSelf, Object.FindObjectOfType<AchievementView>().achievementTaskList.completeTaskText.text));
        Object.FindObjectOfType<AchievementView>().btnClose.onClick.Invoke();
    }

    // A guide whose step waits for one app event (as a played teaching video sends 2) fails on
    // another (as an album cover set sends 1), once: the events after it fail no guide again.
    [Fact]
    public void AGuideFailedByAnotherAppEventFailsOnlyOnce()
    {
        MainStage.Start(Fill);
        int failed = 0;
        var list = new GuideList { id = 301, guideSteps = { new GuideStep { id = 1, viewName = "HomePageView", state = 2 } } };
        GuideManager.Instance.StartGuide(list, isOK => failed += isOK ? 0 : 1);
        PlayerLoop.RunFrames(5);
        GuideManager.Instance.SetTriggerState(1);
        Assert.Equal((1, false), (failed, GuideManager.Instance.IsGuide));
        GuideManager.Instance.SetTriggerState(1);
        PlayerLoop.RunFrames(5);
        Assert.Equal(1, failed);
    }

    // The one task that a tab of the achievements lists.
    static GuideTaskItem Task(System.Func<AchievementView, Toggle> tab)
    {
        AchievementView achievements = Click<AchievementView>(home => home.btnChengJiu);
        MainStage.Click(tab(achievements));
        PlayerLoop.RunFrames(30);
        return achievements.achievementTaskList.GetComponentsInChildren<GuideTaskItem>().Single();
    }

    // A task started and its guide followed as the user does: past its message, then on the button it points at.
    static void Follow(GuideTaskItem task)
    {
        task.btnStart.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        NoviceGuideView guide = Object.FindObjectOfType<NoviceGuideView>();
        guide.style1.btnNext.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        guide.style1.guideMask.btnMask.onClick.Invoke();
        PlayerLoop.RunFrames(30);
    }

    // A balance that the user's profile, opened from the home page's head, shows.
    static string Balance(System.Func<CompanyProfileView, Text> balance)
    {
        CompanyProfileView profile = Click<CompanyProfileView>(home => home.btnHead);
        string shown = balance(profile).text;
        profile.btnClose.onClick.Invoke();
        return shown;
    }

    [Fact]
    public void TeachingListsTheSuggestedVideos()
    {
        TeachingView teaching = Click<TeachingView>(home => home.btnJiaoXue);
        Assert.Contains("Draw a wall", teaching.scrollRect.content.GetComponentsInChildren<Teaching.VideoItemCtrl>().Select(i => i.description.text));
    }

    // A search lists the listed videos whose title holds the text, in place of the last search's;
    // a text that none holds shows "no result".
    [Fact]
    public void ATeachingSearchListsTheVideosWhoseTitleHoldsTheText()
    {
        TeachingView teaching = Click<TeachingView>(home => home.btnJiaoXue);
        Assert.Equal(new[] { "Draw a wall", "Paint a wall" }, Search(teaching, "wall"));
        Assert.Equal(new[] { "Paint a wall" }, Search(teaching, "Paint"));
        Assert.False(teaching.nullInfo.activeSelf);
        Assert.Empty(Search(teaching, "door"));
        Assert.True(teaching.nullInfo.activeSelf);
    }

    // The text typed in the teaching view's search field: the titles of the results listed.
    static IEnumerable<string> Search(TeachingView teaching, string text)
    {
        teaching.searchFiled.text = text;
        teaching.searchFiled.onEndEdit.Invoke(text);
        return teaching.resultViews.content.GetComponentsInChildren<Teaching.VideoItemCtrl>().Select(i => i.description.text).ToList();
    }

    // A video clicked opens its detail, playing it and listing the videos of its category.
    [Fact]
    public void ATeachingVideosDetailListsItsCategorysVideos()
    {
        TeachingView teaching = Click<TeachingView>(home => home.btnJiaoXue);
        List<string> errors = MainStage.Logged(LogType.Error);
        teaching.scrollRect.content.GetComponentsInChildren<Teaching.VideoItemCtrl>().First(i => i.description.text == "Draw a wall").linkButton.onClick.Invoke();
        PlayerLoop.RunFrames(30);

        var detail = Object.FindObjectOfType<Teaching.VideoPlayDetailView>();
        Assert.Equal("Draw a wall", detail.videoTitle.text);
        Assert.Equal(new[] { "Draw a wall", "Paint a wall" }, detail.listRect.GetComponentsInChildren<VideoItemNameCtrl>().Select(i => i.currVideoInfo.title));
        // Its requests of the video and of its category are answered.
        Assert.DoesNotContain(errors, e => e.Contains("404"));
    }

    // Another video's tile tapped while the detail is open lists its category's videos once.
    [Fact]
    public void AnotherVideoTappedInTheOpenDetailListsItsCategoryOnce()
    {
        TeachingView teaching = Click<TeachingView>(home => home.btnJiaoXue);
        foreach (string title in new[] { "Draw a wall", "Paint a wall" })
        {
            teaching.scrollRect.content.GetComponentsInChildren<Teaching.VideoItemCtrl>().First(i => i.description.text == title).linkButton.onClick.Invoke();
            PlayerLoop.RunFrames(30);
        }
        var detail = Object.FindObjectOfType<Teaching.VideoPlayDetailView>();
        Assert.Equal(new[] { "Draw a wall", "Paint a wall" }, detail.listRect.GetComponentsInChildren<VideoItemNameCtrl>().Select(i => i.currVideoInfo.title));
    }
}
