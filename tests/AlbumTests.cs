using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The electronic album, opened from the home page: the user's albums that the service holds, one
// album's images, renames, labels and reordering that the service keeps, an image's related
// materials and products, and the shopping lists made of them.
public class AlbumTests
{
    // Three albums of MainStage's user (the first the service was given), the first with an image
    // that has a related material, the third with a bed and a lamp that has a product label and two
    // related materials of the user's.
    static void Fill(DesignService.Server service)
    {
        long room = service.Add("album", new { name = "Living room", user_id = 1L, thumbnail = "room.png" });
        service.Add("image", new { album_id = room, title = "Sofa", url = "sofa.png", thumbnail = "sofa.png", user_id = 1L,
            associated = new[] { new { id = 1, material_id = 6001L, thumbnail = "chair.png", alias = "Chair" } } });
        service.Add("album", new { name = "Hall", user_id = 1L, thumbnail = "room.png" });
        service.PutFile("room.png", new Texture2D(16, 16).EncodeToPNG());
        service.PutFile("sofa.png", new Texture2D(16, 16).EncodeToPNG());
        long bedroom = service.Add("album", new { name = "Bedroom", user_id = 1L, thumbnail = "room.png" });
        service.Add("image", new { album_id = bedroom, title = "Bed", url = "sofa.png", thumbnail = "sofa.png", user_id = 1L });
        service.Add("image", new { album_id = bedroom, title = "Lamp", url = "sofa.png", thumbnail = "sofa.png", user_id = 1L,
            labels = "[{\"id\":1,\"name\":\"Lamp Oslo\",\"size\":\"300x300\",\"price\":199,\"count\":1,\"x\":0.3,\"y\":0.4}]",
            associated = new[] { new { id = 2, material_id = 6002L, thumbnail = "sofa.png", alias = "Linen" }, new { id = 3, material_id = 6003L, thumbnail = "chair.png", alias = "Oak" } } });
        // The lamp's materials, the user's own.
        service.Add("component", new { id = 6002, name = "Linen", user_id = 1L, owner = true, update_time = 1, storage_path = "sofa.png", thumbnail = "sofa.png" });
        service.Add("component", new { id = 6003, name = "Oak", user_id = 1L, owner = true, update_time = 1, storage_path = "chair.png", thumbnail = "chair.png" });
        service.PutFile("chair.png", new Texture2D(10, 6).EncodeToPNG());
    }

    static AlbumView Open()
    {
        MainStage.Start(Fill);
        Time.captureDeltaTime = 0.1f;
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnDianZiHuaCe.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        return Object.FindObjectOfType<AlbumView>();
    }

    static AlbumComItem[] Shown(AlbumView view) =>
        view.uiScroller._itemList.Select(i => i.GetComponent<AlbumComItem>()).ToArray();

    static T View<T>() => UIMgr.Instance.GetUI(typeof(T).Name).GetComponent<T>();

    // The album's management, from its item's menu; its images are listed once the service answers.
    static AlbumManageView Manage(string album)
    {
        Shown(Open()).Single(i => i.textName.text == album).btnAlbumManagement.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        return View<AlbumManageView>();
    }

    static AlbumManageItem Tile(AlbumManageView manage, string title) => manage.listManageItems.Single(i => i.currentAlbumImage.title == title);

    // The album's images opened from the album list and turned to the one of the title.
    static AlbumImageView Images(string album, string title)
    {
        Shown(Open()).Single(i => i.textName.text == album).btnFull.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        AlbumImageView images = View<AlbumImageView>();
        images.pictrueBrowseCtl.GoTo(AlbumView.albumImages.FindIndex(i => i.title == title));
        PlayerLoop.RunFrames(15);
        return images;
    }

    // The list shows no blank card (the scroller's template), and an album opens to its images,
    // with no blank thumbnail.
    [Fact]
    public void AlbumsAreListedAndOneOpensToItsImages()
    {
        AlbumView view = Open();
        Assert.All(view.GetComponentsInChildren<AlbumComItem>(), i => Assert.NotEmpty(i.textName.text));
        AlbumComItem room = Shown(view).Single(i => i.textName.text == "Living room");
        room.btnFull.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        AlbumImageView images = Object.FindObjectOfType<AlbumImageView>();
        Assert.Equal(("Living room", "Sofa"), (images.titleName.text, images.textPicName.text));
        Assert.Equal(new[] { "Sofa" }, images.GetComponentsInChildren<AlbumImageThumbnailItem>().Select(i => i.albumImage?.title));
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

    // The middle album put at the top from its menu: the list shows it first and each album once,
    // and the album list opened again lists it first.
    [Fact]
    public void AnAlbumPutAtTheTopIsListedFirst()
    {
        AlbumView view = Open();
        string[] names = Shown(view).Select(i => i.textName.text).ToArray();
        AlbumComItem middle = Shown(view)[1];
        middle.btnOpenFunList.onClick.Invoke();
        middle.btnUp.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.Equal(new[] { names[1], names[0], names[2] }, Shown(view).OrderBy(i => i.uiScrollIndex.Index).Select(i => i.textName.text));
        Assert.Equal(names[1], Shown(Open()).First().textName.text);
    }

    // The bed renamed in its edit view and given a product label, saved; then, in the label view
    // that the edit view's label button opens, its marker dragged on the picture and saved: the
    // service keeps the name, the product and where it stands.
    [Fact]
    public void AnImageRenamedAndLabelledIsKeptByTheService()
    {
        AlbumManageItem bed = Tile(Manage("Bedroom"), "Bed");
        bed.btnEditPicture.onClick.Invoke();
        PlayerLoop.RunFrames(20);
        AlbumImageManageView edit = View<AlbumImageManageView>();
        Assert.False(edit.btnSave.interactable);
        edit.inputName.text = "Red bed";
        edit.inputName.onEndEdit.Invoke("Red bed");
        edit.btnAddProduct.onClick.Invoke();
        AlbumLabelItem label = Assert.Single(edit.GetComponentsInChildren<AlbumLabelItem>());
        label.inputName.text = "Bed Oslo";
        label.inputName.onEndEdit.Invoke("Bed Oslo");
        edit.btnSave.onClick.Invoke();
        PlayerLoop.RunFrames(10);
        Assert.Equal("Red bed", bed.currentAlbumImage.title);

        bed.btnEditPicture.onClick.Invoke();
        PlayerLoop.RunFrames(20);
        edit.btnSetLabel.onClick.Invoke();
        PlayerLoop.RunFrames(20);
        AlbumSetLableView set = View<AlbumSetLableView>();
        AlbumPointCtl marker = set.image.GetComponentsInChildren<AlbumPointCtl>().Single();
        // The pointer over the picture 20 right of and 10 below its centre (the stand-in lays the
        // camera canvas over the screen, a pixel a unit).
        var drag = new PointerEventData(EventSystem.current) { position = set.image.transform.TransformPoint(new Vector3(20, -10, 0)) };
        ExecuteEvents.Execute(marker.rectDrag.gameObject, drag, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(marker.rectDrag.gameObject, drag, ExecuteEvents.endDragHandler);
        set.btnSave.onClick.Invoke();
        PlayerLoop.RunFrames(10);
        edit.btnClose.onClick.Invoke();

        // Opened anew, the edit view shows what the service holds.
        bed.btnEditPicture.onClick.Invoke();
        PlayerLoop.RunFrames(20);
        Assert.Equal("Red bed", edit.inputName.text);
        var kept = Assert.Single(AlbumView.currAlbumImage.GetLabels());
        Assert.Equal(("Bed Oslo", 0.7f, 0.4f), (kept.name, (float)System.Math.Round(kept.x, 3), (float)System.Math.Round(kept.y, 3)));
        edit.btnClose.onClick.Invoke();
        View<AlbumManageView>().btnClose.onClick.Invoke();
    }

    // The lamp's cover picked from the gallery shows in the cover view in its shape; chosen for both
    // the picture and its thumbnail, it is uploaded, and the edit view, opened anew, shows it.
    [Fact]
    public void AnImagesCoverPickedFromTheGalleryIsKeptByTheService()
    {
        AlbumManageItem lamp = Tile(Manage("Bedroom"), "Lamp");
        lamp.btnEditPicture.onClick.Invoke();
        PlayerLoop.RunFrames(20);
        Directory.CreateDirectory(SDKCall.ImportPath);
        File.WriteAllBytes(Path.Combine(SDKCall.ImportPath, "cover.png"), new Texture2D(64, 48).EncodeToPNG());
        View<AlbumImageManageView>().rawCover.GetComponent<Button>().onClick.Invoke();
        PlayerLoop.RunFrames(5);
        SetAlbumImageView cover = View<SetAlbumImageView>();
        Assert.Equal(64f / 48, cover.image.GetComponent<AspectRatioFitter>().aspectRatio);
        cover.btnBoth.onClick.Invoke();
        PlayerLoop.RunFrames(40);
        View<AlbumImageManageView>().btnClose.onClick.Invoke();

        lamp.btnEditPicture.onClick.Invoke();
        AlbumImageManageView edit = View<AlbumImageManageView>();
        FclDesignTests.Until(() => edit.rawCover.texture?.width == 64);
        Assert.Equal(48, edit.rawCover.texture.height);
        edit.btnClose.onClick.Invoke();
        View<AlbumManageView>().btnClose.onClick.Invoke();
    }

    // A long press starts the reordering: the second image dropped on the first, then the edit
    // cancelled, goes back; dropped again and saved, the service lists it first.
    [Fact]
    public void AnAlbumsReorderingIsSavedAndACancelledOneIsUndone()
    {
        AlbumManageView manage = Manage("Bedroom");
        string[] order = manage.listManageItems.Select(i => i.currentAlbumImage.title).ToArray();
        AlbumManageItem first = manage.listManageItems[0], last = manage.listManageItems[1];
        void Drop()
        {
            last.btnImage.onLongPress.Invoke();
            var drop = new PointerEventData(EventSystem.current) { pointerCurrentRaycast = new RaycastResult { gameObject = first.gameObject } };
            ExecuteEvents.Execute(last.gameObject, drop, ExecuteEvents.beginDragHandler);
            ExecuteEvents.Execute(last.gameObject, drop, ExecuteEvents.endDragHandler);
        }
        string[] Shown() => manage.listManageItems.OrderBy(i => i.transform.GetSiblingIndex()).Select(i => i.currentAlbumImage.title).ToArray();
        Drop();
        Assert.Equal(order.Reverse(), Shown());
        manage.btnCancelEdit.onClick.Invoke();
        Assert.Equal(order, Shown());
        Assert.False(manage.rectMask.gameObject.activeSelf);

        Drop();
        manage.btnSaveEdit.onClick.Invoke();
        PlayerLoop.RunFrames(10);
        Assert.False(manage.rectMask.gameObject.activeSelf);
        manage.btnClose.onClick.Invoke();
        PlayerLoop.RunFrames(3);
        Assert.Equal(order.Reverse(), Manage("Bedroom").listManageItems.Select(i => i.currentAlbumImage.title));
        View<AlbumManageView>().btnClose.onClick.Invoke();
    }

    // The sofa's window lists its related material with the material's thumbnail.
    [Fact]
    public void AnImagesRelatedMaterialsAreListed()
    {
        AlbumImageWindow window = Images("Living room", "Sofa").albumImageWindow;
        PlayerLoop.RunFrames(10);
        Assert.True(window.rightWindow.gameObject.activeInHierarchy);
        GameObject material = Assert.Single(window.uiScroller.GetComponentsInChildren<Button>()).gameObject;
        Assert.Equal(10, material.transform.Find("Mask/Image").GetComponent<RawImage>().texture.width);
        View<AlbumImageView>().btnClose.onClick.Invoke();
    }

    // The lamp's first related material deleted in its edit view, saved: opened anew, the edit view
    // lists the other, which the service answers with its name and thumbnail.
    [Fact]
    public void AnImagesRelatedMaterialDeletedIsKeptByTheService()
    {
        AlbumManageItem lamp = Tile(Manage("Bedroom"), "Lamp");
        lamp.btnEditPicture.onClick.Invoke();
        PlayerLoop.RunFrames(20);
        AlbumImageManageView edit = View<AlbumImageManageView>();
        UIScrollIndex first = edit.uiScroller._itemList.Select(i => i.GetComponent<UIScrollIndex>()).Single(i => i.gameObject.activeSelf && i.Index == 0);
        MainStage.Click(first.transform.Find("delete").GetComponent<Button>());
        edit.btnSave.onClick.Invoke();
        PlayerLoop.RunFrames(10);

        lamp.btnEditPicture.onClick.Invoke();
        PlayerLoop.RunFrames(20);
        Assert.Equal(new[] { (6003L, "Oak", "chair.png") }, AlbumView.currAlbumImage.associated.Select(a => (a.material_id, a.alias, a.thumbnail)));
        Assert.Single(edit.uiScroller._itemList, i => i.gameObject.activeSelf);
        edit.btnClose.onClick.Invoke();
        View<AlbumManageView>().btnClose.onClick.Invoke();
    }

    // The lamp's product put in the shopping list, the list made (which empties it) and saved under
    // a name: the album list's shopping list button shows it in the summary. The bed's thumbnail
    // clicked, then the lamp's, turns the view back to the lamp, its thumbnail picked. The lamp
    // row's note shows when the list is opened again and is kept when it is saved again.
    [Fact]
    public void ASavedShoppingListIsListedInTheSummary()
    {
        AlbumImageWindow window = Images("Bedroom", "Lamp").albumImageWindow;
        MainStage.Click(window.togViewItem);
        Assert.Single(window.GetComponentsInChildren<AlbumProductItem>()).btnShop.onClick.Invoke();
        // The product flies to the list's button for half a second.
        PlayerLoop.RunFrames(10);
        window.btnShoppingList.onClick.Invoke();
        View<AlbumShoppingListView>().btnShoppingList.onClick.Invoke();
        AlbumListingRecordsView record = View<AlbumListingRecordsView>();
        record.inputName.text = "Lamps for Wang";
        record.inputCustomer.text = "Wang";
        record.inputMark.text = "By Friday";
        record.GetComponentsInChildren<AlbumListingRecordsItem>().Single().inputMark.text = "Blue shade";
        record.btnSaveDocument.onClick.Invoke();
        record.btnClose.onClick.Invoke();
        AlbumImageThumbnailItem[] thumbnails = View<AlbumImageView>().GetComponentsInChildren<AlbumImageThumbnailItem>().OrderBy(i => i.albumImage.title == "Lamp").ToArray();
        foreach (AlbumImageThumbnailItem thumbnail in thumbnails) MainStage.Click(thumbnail.togSelect);
        Assert.Equal((true, "Lamp"), (thumbnails[1].togSelect.isOn, View<AlbumImageView>().textPicName.text));
        View<AlbumImageView>().btnClose.onClick.Invoke();

        Open().btnShopList.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        AlbumListingSummaryItem row = Assert.Single(View<AlbumListingSummaryView>().GetComponentsInChildren<AlbumListingSummaryItem>());
        Assert.Equal(("Lamps for Wang", "Wang"), (row.texName.text, row.texCustomerName.text));
        // Opened again from the summary and saved, the list keeps its note.
        row.btnEdit.onClick.Invoke();
        Assert.Equal("Blue shade", View<AlbumListingRecordsView>().GetComponentsInChildren<AlbumListingRecordsItem>().Single().inputMark.text);
        View<AlbumListingRecordsView>().btnSaveDocument.onClick.Invoke();
        Assert.Equal("By Friday", AlbumView.albumListData.Single().mark);
        Assert.Equal("Blue shade", AlbumView.albumListData.Single().data.Single().mark);
    }
}
