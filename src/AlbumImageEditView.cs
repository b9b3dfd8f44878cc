/*
 * Edits one album image: its title, remark, owning album and list of linked materials, then saves
 * them to the server. Init shows the image and builds one toggle per album, then fetches the full
 * image record; the fetched record is kept as the baseline in currentAlbumImage and a JSON deep
 * copy goes into amendAlbumData, which every edit writes to. After each edit, SetAmend compares
 * the copy with the baseline and enables the confirm button only when something differs. Close
 * asks for confirmation while that button is enabled, and Confirm sends the copy and passes the
 * server's result to callBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using BelraDor;
using CommFun;
using Config;
using UnityEngine;
using ZalreRen;

/// <summary>
/// 相册图片编辑
/// </summary>
public class AlbumImageEditView : UIBase {
    public Button btnClose;
    /// <summary>
    /// 图片
    /// </summary>
    public RawImage rawImage;
    /// <summary>
    /// 相册选择
    /// </summary>
    public Toggle togAlbumSelectTemp;
    /// <summary>
    /// 图片名称
    /// </summary>
    public InputField inputImageName;
    /// <summary>
    /// 备注
    /// </summary>
    public InputField inputImageRemark;
    /// <summary>
    /// 添加素材
    /// </summary>
    public Button btnAddMaterial;
    /// <summary>
    /// 素材滚动列表
    /// </summary>
    public UIScroller uiScroller;
    /// <summary>
    /// 确认修改
    /// </summary>
    public Button btnConfirm;

    List<Toggle> togAlbumSelects = new List<Toggle>();
    List<BelraDor.AlbumData> albumDatas = new List<BelraDor.AlbumData>();
    /// <summary>
    /// 相册信息
    /// </summary>
    public BelraDor.AlbumData currentAlbumData;
    /// <summary>
    /// 相册图信息
    /// </summary>
    public BelraDor.AlbumImage currentAlbumImage;
    /// <summary>
    /// 用于修改相册图属性的数据
    /// </summary>
    public BelraDor.AlbumImage amendAlbumData;
    /// <summary>
    /// 回调
    /// </summary>
    public Action<BelraDor.AlbumImage> callBack;

    //无素材时显示
    public Transform defaultTran;

    /// <summary>
    /// Until Init's fetch succeeds, amendAlbumData is null, and the input handlers ignore changes.
    /// </summary>
    public override void OnOpen()
    {
        //隐藏默认toggle(这里没激活状态)
        togAlbumSelectTemp.gameObject.SetActive(false);
        btnClose.onClick.AddListener(Close);
        inputImageName.onValueChanged.AddListener(InputImageName);
        inputImageRemark.onValueChanged.AddListener(InputImageRemark);
        btnAddMaterial.onClick.AddListener(AddMaterial);
        btnConfirm.onClick.AddListener(Confirm);
        btnConfirm.interactable = false;
    }

    /// <summary>
    /// 是否包含素材
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    bool ContainMaterial(long id)
    {
        // Duplicates are detected by material_id, the catalogue item's id, and not by the entry's
        // own id.
        foreach(var temp in amendAlbumData.associated)
        {
            if (temp.material_id == id)
                return true;
        }
        return false;
    }

    void AddMaterial()
    {
        //显示的相册
        var cataloguesAll = new List<Catalogue>();
        cataloguesAll.Add(ConfigDataManger.Instance.textureRootCatalogue);
        // The model root is not added as-is; it goes through GetNewCatalogue with the component
        // catalogue before being offered.
        var modelCatalogue = ConfigDataManger.Instance.modelRootCatalogue.GetNewCatalogue(ConfigDataManger.Instance.compontentCatalogue);
        cataloguesAll.Add(modelCatalogue);

        cataloguesAll.Add(ConfigDataManger.Instance.columnArkCatalogueRoot);
        cataloguesAll.Add(ConfigDataManger.Instance.slidingDoorCatalogueRoot);
        cataloguesAll.Add(ConfigDataManger.Instance.structureCatalogueRoot);
        cataloguesAll.Add(ConfigDataManger.Instance.fclCatalogueRoot);
        UIMgr.Instance.Open("ComSelectView", false, (obj) =>
        {
            obj.GetComponent<ComSelectView>().Init(cataloguesAll, false, (bc) =>
            {
                if (bc != null)
                {
                    //将不重复的素材添加到素材栏
                    if (ContainMaterial(bc.id))
                    {
                        UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                        {
                            obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("120"), 3);
                        });
                    }
                    else
                    {
                        BelraDor.AlbumMaterial albumMaterial = new BelraDor.AlbumMaterial();
                        albumMaterial.material_id = bc.id;
                        albumMaterial.thumbnail = bc.thumbnail;
                        albumMaterial.alias = bc.name;
                        amendAlbumData.associated.Add(albumMaterial);
                        InitList(amendAlbumData.associated);
                    }
                }
            });
        });

    }

    /// <summary>
    /// 确认修改
    /// </summary>
    void Confirm()
    {
        BelraDor.ReqAlbumImage imageData = new BelraDor.ReqAlbumImage();
        imageData.id = amendAlbumData.id;
        imageData.albumId = amendAlbumData.album_id;
        imageData.title = amendAlbumData.title;
        // Thumbnail and url both go through GetFileNameForUrl before sending, and the material ids
        // come from GetMaterial on the working copy.
        imageData.thumbnail = CommFun.CommFuns.GetFileNameForUrl(amendAlbumData.thumbnail);
        imageData.url = CommFun.CommFuns.GetFileNameForUrl(amendAlbumData.url);
        imageData.remark = amendAlbumData.remark;
        imageData.materialId = amendAlbumData.GetMaterial();
        APIRequest.Instance.APIRequestForJson<BelraDor.ReqAlbumImage, BelraDor.AlbumImage>("http://v2.api.example/album/saveImageItem", imageData, (isOK, data) =>
        {
            if (isOK)
            {
                // On failure nothing happens and the view stays open with its edits.
                if (callBack != null)
                    callBack(data);
                //关闭的时候也把数据带过去
                UIMgr.Instance.Close("AlbumImageEditView");
            }
        });
    }

    private void InputImageRemark(string arg0)
    {
        if (amendAlbumData != null)
        {
            amendAlbumData.remark = arg0;
            SetAmend();
        }
    }

    private void InputImageName(string arg0)
    {
        if (amendAlbumData != null)
        {
            amendAlbumData.title = arg0;
            SetAmend();
        }
    }

    void SetAmend()
    {
        // A change to title, remark, album, or the number of materials enables confirm. When the
        // count is unchanged, AmendAssociatedMaterial catches a swapped entry. Removal alone shows
        // up as a count difference.
        if (currentAlbumImage.id != amendAlbumData.id ||
            currentAlbumImage.album_id != amendAlbumData.album_id ||
            currentAlbumImage.title != amendAlbumData.title ||
            currentAlbumImage.remark != amendAlbumData.remark ||
            currentAlbumImage.remark != amendAlbumData.remark ||
            currentAlbumImage.associated.Count != amendAlbumData.associated.Count ||
            AmendAssociatedMaterial()
            )
        {
            btnConfirm.interactable = true;
        }
        else
        {
            btnConfirm.interactable = false;
        }
        // The empty-list placeholder is shown whenever the working copy has no materials.
        defaultTran.gameObject.SetActive(amendAlbumData.associated.Count < 1);
    }

    /// <summary>
    /// 是否修改过素材
    /// </summary>
    /// <returns></returns>
    bool AmendAssociatedMaterial()
    {
        // Compares entries by their id field. Returns true as soon as one entry in the working
        // copy has an id not found in the baseline, so an entry removed and another added with a
        // new id counts as a change.
        foreach(var temp in amendAlbumData.associated)
        {
            bool isAdd = false;
            foreach(var temp1 in currentAlbumImage.associated)
            {
                if(temp1.id == temp.id)
                {
                    isAdd = true;
                    break;
                }
            }
            if (!isAdd)
                return true;
        }
        return false;
    }

    public void Init(List<BelraDor.AlbumData> _albumDatas, BelraDor.AlbumData albumData, BelraDor.AlbumImage albumImage, Action<BelraDor.AlbumImage> _callBack = null)
    {
        callBack = _callBack;
        albumDatas = _albumDatas;
        currentAlbumData = albumData;
        //当前相册图信息
        currentAlbumImage = albumImage;
        InitAlbum();
        inputImageName.text = albumImage.title;
        inputImageRemark.text = albumImage.remark;
        rawImage.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(albumImage.thumbnail)), CommFun.CommFuns.GetUrlForFileName(albumImage.thumbnail), null, true);
        //拉取图片详细信息
        APIRequest.Instance.APIRequestForJson<BelraDor.AlbumImage, BelraDor.AlbumImage>("http://v2.api.example/album/getImageItem", albumImage, (isOK, albumImageData) =>
        {
            if (isOK)
            {
                currentAlbumImage = albumImageData;
                // The edit copy is made by a JSON deep copy, so changes to it, including its
                // associated list, do not alter the baseline that SetAmend compares against.
                amendAlbumData = CommFun.CommFuns.DeepCopyJson(albumImageData);
                InitList(amendAlbumData.associated);
            }
        });
    }

    void InitAlbum()
    {
        // Destroys the toggles from any earlier Init before cloning new ones from the hidden
        // template under the same parent.
        ZalreRen.UITools.DestroyList<Toggle>(ref togAlbumSelects);
        foreach (var temp in albumDatas)
        {
            var temp1 = UnityEngine.Object.Instantiate<Toggle>(togAlbumSelectTemp, togAlbumSelectTemp.transform.parent);
            temp1.gameObject.SetActive(true);
            temp1.name = temp.id.ToString();
            // Each template clone needs child paths False/Value and True/Value, which both show
            // the album name.
            var textFalseValue = temp1.transform.Find("False/Value").GetComponent<Text>();
            var textTrueValue = temp1.transform.Find("True/Value").GetComponent<Text>();

            textFalseValue.text = temp.name;
            textTrueValue.text = temp.name;

            togAlbumSelects.Add(temp1);
            // isOn is set before the listener is attached, so this initial state does not call
            // SetAmend. Only switching a toggle on moves the image to that album.
            if (currentAlbumData.id == temp.id)
            {
                temp1.isOn = true;
            }
            else
            {
                temp1.isOn = false;
            }
            temp1.onValueChanged.AddListener((isOK) =>
            {
                if (isOK && amendAlbumData != null)
                {
                    amendAlbumData.album_id = temp.id;
                    SetAmend();
                }
            });
        }
    }

    /// <summary>
    /// 初始化列表
    /// </summary>
    void InitList(List<BelraDor.AlbumMaterial> list)
    {
        // list is amendAlbumData.associated itself, so the delete handler's Remove and the
        // scroller's row count refer to the same list.
        uiScroller.ACT_Add = delegate (GameObject obj, int num)
        {
            var temp = list[num];
            obj.transform.Find("bg/Image/Name").GetComponent<Text>().text = temp.alias;
            var btnDelete = obj.transform.Find("Delete").GetComponent<Button>();
            // Clearing old listeners first stops a row that is filled again from keeping a delete
            // handler for an earlier material.
            btnDelete.onClick.RemoveAllListeners();
            btnDelete.onClick.AddListener(() => {
                var scrimImage = obj.GetComponent<UIScrollIndex>();
                amendAlbumData.associated.Remove(temp);
                uiScroller.DelItem(scrimImage);
                SetAmend();
            });
            //优化图标
            var basicComponent = ConfigDataManger.Instance.GetLocalComponentDicForID(temp.material_id);
            // The icon is loaded only when the material id is found in the local component
            // dictionary; otherwise the row's image is left as it was.
            if(basicComponent != null)
            {
                obj.transform.Find("Image").gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(basicComponent)), CommFun.CommFuns.GetUrlForFileName(temp.thumbnail), null, true);
            }
        };
        uiScroller.Init(list.Count);
        SetAmend();
    }

    void Close()
    {
        // An enabled confirm button means unsaved changes, so closing asks for confirmation first.
        if (btnConfirm.interactable)
        {
            UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
            {
                obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("100"), isTrue =>
                {
                    if (isTrue)
                    {
                        UIMgr.Instance.Close("AlbumImageEditView");
                    }
                });
            });
        }
        else
        {
            UIMgr.Instance.Close("AlbumImageEditView");
        }
    }

    public override void OnClose()
    {

    }

}
