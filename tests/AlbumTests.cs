using System.Linq;
using UnityEngine;
using Xunit;

// The electronic album, opened from the home page: the user's albums that the service holds, one
// album's images, and a rename that the service keeps.
public class AlbumTests
{
    // Two albums of MainStage's user (the first the service was given), the first with an image.
    static void Fill(DesignService.Server service)
    {
        long room = service.Add("album", new { name = "Living room", user_id = 1L, thumbnail = "room.png" });
        service.Add("image", new { album_id = room, title = "Sofa", url = "sofa.png", thumbnail = "sofa.png", user_id = 1L });
        service.Add("album", new { name = "Hall", user_id = 1L, thumbnail = "room.png" });
        service.PutFile("room.png", new Texture2D(16, 16).EncodeToPNG());
        service.PutFile("sofa.png", new Texture2D(16, 16).EncodeToPNG());
    }

    static AlbumView Open()
    {
        MainStage.Start(Fill);
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnDianZiHuaCe.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        return Object.FindObjectOfType<AlbumView>();
    }

    static AlbumComItem[] Shown(AlbumView view) =>
        view.uiScroller._itemList.Select(i => i.GetComponent<AlbumComItem>()).ToArray();

    [Fact]
    public void AlbumsAreListedAndOneOpensToItsImages()
    {
        AlbumComItem room = Shown(Open()).Single(i => i.textName.text == "Living room");
        room.btnFull.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        AlbumImageView images = Object.FindObjectOfType<AlbumImageView>();
        Assert.Equal(("Living room", "Sofa"), (images.titleName.text, images.textPicName.text));
        Assert.Equal(new[] { "Sofa" }, images.uiScroller_thumbnail._itemList.Select(i => i.GetComponent<AlbumImageThumbnailItem>().albumImage.title));
        Assert.Equal(16, images.pictrueBrowseCtl.currentPicture.image.texture.width);
    }

    [Fact]
    public void ARenamedAlbumIsKeptByTheService()
    {
        Shown(Open()).Single(i => i.textName.text == "Hall").btnAmendName.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        AmangInfoView rename = Object.FindObjectOfType<AmangInfoView>();
        rename.inputInfo.text = "Kitchen";
        rename.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        // Opened anew from the home page, the list is the service's.
        string[] names = Shown(Open()).Select(i => i.textName.text).ToArray();
        Assert.Contains("Kitchen", names);
        Assert.DoesNotContain("Hall", names);
    }
}
