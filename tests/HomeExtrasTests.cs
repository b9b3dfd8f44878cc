using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The brand hall, achievements and teaching videos, opened from the home page as the user clicks them.
public class HomeExtrasTests
{
    // A region and a brand of a sub-category, an honour, and two teaching videos of a category; each
    // test's fill gives the same ids again, so the service keeps one of each.
    static void Fill(DesignService.Server service)
    {
        service.Add("region", new { id = 11, name = "Hangzhou", sname = "Hangzhou", level = 2, pinyin = "hangzhou" });
        service.Add("brand_category", new { id = 900, name = "Sofas", children = new[] { new { id = 901, name = "Leather", parent_id = 900 } } });
        service.Add("brand", new { id = 55, sellerId = 55, sellerName = "Oak House", cate_id = new[] { 901 } });
        service.Add("honor", new { id = 60, name = "First design", icon = "honor.png", exp = 10, points = 3 });
        service.Add("attachment_category", new { id = 70, name = "Basics" });
        service.Add("attachment", new { id = 71, cate_id = 70, title = "Draw a wall", cover = "wall.png", add_time = 1, url = "wall.mp4" });
        service.Add("attachment", new { id = 72, cate_id = 70, title = "Paint a wall", cover = "wall.png", add_time = 2, url = "paint.mp4" });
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
        Assert.Equal(new[] { "Oak House" }, brands.uiMultiScroller._itemList.Select(i => i.GetComponent<BrandInfoItem>().currInfo.sellerName));
    }

    [Fact]
    public void AchievementsListTheHonours()
    {
        AchievementView achievements = Click<AchievementView>(home => home.btnChengJiu);
        Assert.Contains("First design", achievements.GetComponentsInChildren<TaskHonorItem>().Select(i => i.nameText.text));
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
}
