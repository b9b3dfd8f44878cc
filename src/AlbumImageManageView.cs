/*
 * Edits one album image held in the static AlbumView.currAlbumImage. Init fetches a fresh copy
 * from the server. Refresh then makes a deep copy, amendAlbumData, that the title, label and
 * material edits change. SetAmend compares that copy with the stored image and enables the save
 * button only when they differ. Save sends the copy as a ReqAlbumImage; on success it stores the
 * server's reply back into AlbumView.currAlbumImage and closes. Changing the cover is separate:
 * the picked texture is uploaded and saved through the same endpoint at once, without waiting for
 * Save.
 */
using ZalreRen;
using BelraDor;
using System.Collections.Generic;
using CommFun;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

//相册编辑
public class AlbumImageManageView : UIBase
{
    //关闭
    public Button btnClose;

    //添加素材
    public Button btnAddMaterial;

    public UIScroller uiScroller;

    public Button btnAddProduct;//产品列表

    public UIScroller uiScrollerProduct;//产品列表
    
    public Button btnSetLabel;
    
    //设置封面
    public RawImage rawCover;
    /// <summary>
    /// Taken from the cover RawImage in Awake. Tapping the cover starts the photo pick flow.
    /// </summary>
    Button btnCover;
    //图片名称
    public InputField inputName;

    //保存
    public Button btnSave;


    /// <summary>
    /// Working copy built by Refresh. Most edits go here rather than into AlbumView.currAlbumImage.
    /// </summary>
    public AlbumImage amendAlbumData;
    /// <summary>
    /// The list passed to amendAlbumData.SetLabels. After Refresh it is the list returned by
    /// GetLabels, and label adds and removes go through it before being written back.
    /// </summary>
    List<LabelData> labelData = new List<LabelData>();
    
    /// <summary>
    /// Invoked by Close, both from the close button and after a successful save.
    /// </summary>
    public System.Action callBack = null;

    /// <summary>
    /// Binds listeners once. rawCover must carry a Button, since the component from GetComponent is
    /// used directly.
    /// </summary>
    void Awake()
    {
        btnClose.onClick.AddListener(Close);
        btnSave.onClick.AddListener(Save);
        btnAddMaterial.onClick.AddListener(AddMaterial);
        btnCover = rawCover.GetComponent<Button>();
        btnCover.onClick.AddListener(SetCover);
        inputName.onEndEdit.AddListener(SetName);
        btnAddProduct.onClick.AddListener(AddProduct);
        btnSetLabel.onClick.AddListener(SetLabel);
    }
    
    /// <summary>
    /// Works on the stored image, not the working copy. The label view opens only when the image
    /// already has labels; otherwise a hint is shown. The view's result replaces
    /// AlbumView.currAlbumImage without rebuilding amendAlbumData.
    /// </summary>
    void SetLabel()
    {
        if (AlbumView.currAlbumImage!=null)
        {
            if (AlbumView.currAlbumImage.GetLabels().Count > 0)
            {
                UIMgr.Instance.Open("AlbumSetLableView", false, obj =>
                {
                    obj.GetComponent<AlbumSetLableView>().Init(null, AlbumView.currAlbumImage, data =>
                    {
                        AlbumView.currAlbumImage = data;
                    });
                });
            }
            else
            {
                PopupWindowManage.Instance.HintInfoWindow("167");
            }
        }
        
    }
    /// <summary>
    /// Appends a label with a fixed default name and writes the whole list back into the working
    /// copy. It then rebuilds the label scroller so the new entry gets a cell, and rechecks the
    /// save button.
    /// </summary>
    void AddProduct()
    {
        LabelData labelData1 = new LabelData();
        labelData1.name = "未命名";
        labelData.Add(labelData1);
        amendAlbumData.SetLabels(labelData);
        InitLables(labelData);
        SetAmend();
    }
    
    

    /// <summary>
    /// Runs on end of edit. Refresh also invokes it, so the copy's title and the button state match
    /// the field at once.
    /// </summary>
    void SetName(string arg0)
    {
        amendAlbumData.title = arg0;
        SetAmend();
    }

    
    /// <summary>
    /// Handles a texture picked for the cover. With larger set, the full image is capped at 2048
    /// and uploaded as url. If thumbnail is also set, the texture is capped again at 512 and
    /// uploaded as thumbnail; otherwise the existing thumbnail name is reused. Without larger, only
    /// a 512 thumbnail is uploaded. Every path ends with one saveImageItem call whose reply becomes
    /// AlbumView.currAlbumImage and is passed to Refresh.
    /// </summary>
    void SetCover(Texture2D tex, bool thumbnail, bool larger)
    {
        if (tex == null)
            return;

        if (larger)
        {
            // Scaling happens only past the limit, so for example a 1024x768 texture is encoded
            // unchanged.
            if (tex.width > 2048 || tex.height > 2048)
            {
                Vector2 size =
                    CommFuns.GetSizeForRatio(new Vector2(tex.width, tex.height), 2048);
                TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(size.x),
                    Mathf.RoundToInt(size.y));
            }

            byte[] bytes = tex.EncodeToPNG();
            List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
            formData.Add(new MultipartFormFileSection("file", bytes, "192X192.png", "image/png"));

            

            // Built from the stored image rather than from amendAlbumData, so unsaved edits in the
            // working copy are not part of this request.
            ReqAlbumImage reqAlbumImage = new ReqAlbumImage(AlbumView.currAlbumImage);
            UIMgr.Instance.Open("LoadingView", false, null);
            APIRequest.Instance.FileUpload(formData,
                request =>
                {
                    reqAlbumImage.url = request.url;
                    if (thumbnail)
                    {
                        // tex was already rescaled in place above through ref, and the closure
                        // sees that same variable, so this second pass starts from the capped
                        // texture.
                        if (tex.width > 512 || tex.height > 512)
                        {
                            Vector2 size =
                                CommFuns.GetSizeForRatio(new Vector2(tex.width, tex.height), 512);
                            TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(size.x),
                                Mathf.RoundToInt(size.y));
                        }

                        byte[] thumbBytes = tex.EncodeToPNG();
                        List<IMultipartFormSection> thumbFormData = new List<IMultipartFormSection>();
                        thumbFormData.Add(new MultipartFormFileSection("file", thumbBytes, "192X192.png", "image/png"));

                        APIRequest.Instance.FileUpload(thumbFormData,
                            request1 =>
                            {
                                reqAlbumImage.thumbnail = request1.url;


                                APIRequest.Instance.APIRequestForJson<ReqAlbumImage, AlbumImage>("http://api.example/album/saveImageItem", reqAlbumImage, (isOK, 
                                    data) =>
                                {
                                    UIMgr.Instance.Close("LoadingView");
                                    if (isOK)
                                    {
                                        PopupWindowManage.Instance.HintInfoWindow("20");
                                        AlbumView.currAlbumImage = data;
                                        Refresh();                        
                                    }
                                });
                            });    
                    }
                    else
                    {
                        // No new thumbnail is sent here: the current one goes as a bare file name,
                        // the same form Save uses.
                        reqAlbumImage.thumbnail =CommFuns.GetFileNameForUrl(AlbumView.currAlbumImage.thumbnail, true);  
                        APIRequest.Instance.APIRequestForJson<ReqAlbumImage, AlbumImage>("http://api.example/album/saveImageItem", reqAlbumImage, (isOK, 
                            data) =>
                        {
                            UIMgr.Instance.Close("LoadingView");
                            if (isOK)
                            {
                                PopupWindowManage.Instance.HintInfoWindow("20");
                                AlbumView.currAlbumImage = data;
                                Refresh();                        
                            }
                        });
                    }
                });
        }
        else
        {
            // Thumbnail-only path: the picked texture becomes just the thumbnail.
            ReqAlbumImage reqAlbumImage = new ReqAlbumImage(AlbumView.currAlbumImage);
            if (tex.width > 512 || tex.height > 512)
            {
                Vector2 size =
                    CommFuns.GetSizeForRatio(new Vector2(tex.width, tex.height), 512);
                TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(size.x),
                    Mathf.RoundToInt(size.y));
            }

            byte[] bytes = tex.EncodeToPNG();
            List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
            formData.Add(new MultipartFormFileSection("file", bytes, "192X192.png", "image/png"));

            APIRequest.Instance.FileUpload(formData,
                request1 =>
                {
                    reqAlbumImage.thumbnail = request1.url;
                    APIRequest.Instance.APIRequestForJson<ReqAlbumImage, AlbumImage>("http://api.example/album/saveImageItem", reqAlbumImage, (isOK, 
                        data) =>
                    {
                        UIMgr.Instance.Close("LoadingView");
                        if (isOK)
                        {
                            PopupWindowManage.Instance.HintInfoWindow("20");
                            AlbumView.currAlbumImage = data;
                            Refresh();                        
                        }
                    });
                });    
        }
    }
    
    /// <summary>
    /// Picks a photo through the SDK, and a null texture does nothing. The thumbnail and larger
    /// choices made in SetAlbumImageView decide which uploads the overload performs.
    /// </summary>
    void SetCover()
    {
        SDKCall.instance.CallPhoto(tex =>
        {
            if (tex != null)
            {
                UIMgr.Instance.Open("SetAlbumImageView", false, obj =>
                {                   
                    obj.GetComponent<SetAlbumImageView>().Init(tex, (thumbnail, larger) =>
                    {
                        SetCover(tex,thumbnail,larger);
                    });
                });
            }
        }, true);
    }
    
    







    /// <summary>
    /// Stores the close callback and reloads the stored image from the server. The fields are
    /// filled only after a successful reply, so on failure they stay as they were.
    /// </summary>
    public void Init(System.Action _callBack=null)
    {
        callBack = _callBack;
        APIRequest.Instance.APIRequestForJson<AlbumImage, AlbumImage>("http://api.example/album/getImageItem",
            AlbumView.currAlbumImage, (isOK, albumImageData) =>
            {
                if (isOK)
                {
                    AlbumView.currAlbumImage = albumImageData;
                    Refresh();
                }
            });
    }

    /// <summary>
    /// Order matters here. The copy must exist before the title Invoke, because SetName writes into
    /// it and SetAmend compares against it. The two scrollers are then bound to the copy's own
    /// material and label lists.
    /// </summary>
    void Refresh()
    {
        amendAlbumData = CommFuns.DeepCopyJson(AlbumView.currAlbumImage);
        
        inputName.text = AlbumView.currAlbumImage.title;
        inputName.onEndEdit.Invoke(AlbumView.currAlbumImage.title);
        RefreshAlbumData(amendAlbumData);
        InitList(amendAlbumData.associated);
        labelData = amendAlbumData.GetLabels();
        InitLables(labelData);

    }
    
    public void RefreshAlbumData(AlbumImage _albumData)
    {
        // Loads the cache by the thumbnail name and downloads the thumbnail URL.
        rawCover.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(_albumData.thumbnail)), CommFuns.GetUrlForFileName(_albumData.thumbnail));
    }

    /// <summary>
    /// Replaces the scroller's fill callback, which captures list, then sizes the scroller to
    /// list.Count, so cell n shows list[n]. The delete callback removes the entry from labelData
    /// and the scroller together so indices stay aligned. The change callback only writes the
    /// labels back into the copy.
    /// </summary>
    public void InitLables(List<LabelData> list)
    {
        uiScrollerProduct.ACT_Add = (obj, num) =>
        {
            LabelData temp = list[num];
            var item = obj.GetComponent<AlbumLabelItem>();
            item.Init(temp, () =>
            {
                labelData.Remove(temp);
                uiScrollerProduct.DelItem(item.scrollIndex);
                amendAlbumData.SetLabels(labelData);
                SetAmend();
            },()=>
            {
                amendAlbumData.SetLabels(labelData);
                SetAmend();
            });

        };
        uiScrollerProduct.Init(list.Count);
    }
    /// <summary>
    /// Same pattern for associated materials. Listeners on the cell's delete button are cleared
    /// first, so earlier bindings of that cell do not also fire. The thumbnail loads only when the
    /// material id resolves to a local component; it uses that component's cache path and the
    /// material's own thumbnail URL.
    /// </summary>
    public void InitList(List<AlbumMaterial> list)
    {
        uiScroller.ACT_Add = (obj, num) =>
        {
            AlbumMaterial temp = list[num];
            Button delete = obj.transform.Find("delete").GetComponent<Button>();
            delete.onClick.RemoveAllListeners();
            delete.onClick.AddListener(()=>
            {
                UIScrollIndex uiScrollIndex = obj.GetComponent<UIScrollIndex>();
                amendAlbumData.associated.Remove(temp);
                uiScroller.DelItem(uiScrollIndex);
                SetAmend();
            });
            BasicComponent bc = ConfigDataManger.Instance.GetLocalComponentDicForID(temp.material_id);
            if (bc != null)
            {
                obj.transform.Find("Center/Image").gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(bc,true)), CommFuns.GetUrlForFileName(temp.thumbnail));
            }
        };
        uiScroller.Init(list.Count);
    }

    /// <summary>
    /// Enables save when any compared field differs: the ids, title, remark, the number of
    /// associated materials, a copy material whose id is missing from the stored list, or labels.
    /// For example, adding one material raises the copy's count by one, so the count check alone
    /// enables the button.
    /// </summary>
    void SetAmend()
    {
        if (AlbumView.currAlbumImage.id != amendAlbumData.id ||
            AlbumView.currAlbumImage.album_id != amendAlbumData.album_id ||
            AlbumView.currAlbumImage.title != amendAlbumData.title ||
            AlbumView.currAlbumImage.remark != amendAlbumData.remark ||
            AlbumView.currAlbumImage.associated.Count != amendAlbumData.associated.Count ||
            AmendAssociatedMaterial() ||
            AlbumView.currAlbumImage.labels !=amendAlbumData.labels
            )
        {
            btnSave.interactable = true;
        }
        else
        {
            btnSave.interactable = false;
        }
    }
    
    /// <summary>
    /// Returns true at the first material in the copy whose id has no match in the stored list.
    /// Removals alone are caught by the count check in SetAmend, not here.
    /// </summary>
    bool AmendAssociatedMaterial()
    {
        foreach (AlbumMaterial temp in amendAlbumData.associated)
        {
            bool isExist = false;
            foreach (AlbumMaterial musicTemp in AlbumView.currAlbumImage.associated)
            {
                if (musicTemp.id==temp.id)
                {
                    isExist = true;
                    break;
                }
            }

            if (isExist == false)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches on material_id, so the same component is never appended twice.
    /// </summary>
    bool ContainMaterial(long id)
    {
        foreach (AlbumMaterial albumMaterial in amendAlbumData.associated)
        {
            if (albumMaterial.material_id==id)
            {
                return true;
            }
        }

        return false;
    }
    
    //增加素材
    void AddMaterial()
    {
        // Collects six catalogue roots for the selector; the component one is made by
        // GetNewCatalogue from the model root. A null pick does nothing.
        List<Config.Catalogue> cataloguesAll = new List<Config.Catalogue>();
        cataloguesAll.Add(ConfigDataManger.Instance.textureRootCatalogue);
        Config.Catalogue compCa = ConfigDataManger.Instance.modelRootCatalogue.GetNewCatalogue(ConfigDataManger.Instance.compontentCatalogue);
        cataloguesAll.Add(compCa);
        cataloguesAll.Add(ConfigDataManger.Instance.columnArkCatalogueRoot);
        cataloguesAll.Add(ConfigDataManger.Instance.slidingDoorCatalogueRoot);
        cataloguesAll.Add(ConfigDataManger.Instance.structureCatalogueRoot);
        cataloguesAll.Add(ConfigDataManger.Instance.fclCatalogueRoot);
        UIMgr.Instance.Open("ComSelectView", false, obj =>
        {
            obj.GetComponent<ComSelectView>().Init(cataloguesAll, false, bc =>
            {
                if (bc != null)
                {
                    
                    // A duplicate pick shows a hint and leaves the list alone. A new pick is
                    // appended to the copy's associated list and the material scroller is rebuilt.
                    if (ContainMaterial(bc.id))
                    {
                        UIMgr.Instance.Open("HintInfoView", false, obj1 =>
                        {
                            HintInfoView hintInfoView = obj1.GetComponent<HintInfoView>();
                            hintInfoView.SetInit(MultilingualManage.Instance.GetLanguageValueForID("120"),3);
                        });
                    }
                    else
                    {
                        AlbumMaterial albumMaterial = new AlbumMaterial();
                        albumMaterial.material_id = bc.id;
                        albumMaterial.thumbnail = bc.thumbnail;
                        albumMaterial.alias = bc.name;
                        amendAlbumData.associated.Add(albumMaterial);
                        InitList(amendAlbumData.associated);  
                    }

                    SetAmend();
                    
                }
            });
        });
    }

    /// <summary>
    /// Builds the request from the working copy. Thumbnail and url are reduced to file names, and
    /// materials are packed by GetMaterial. Only a successful reply replaces the stored image and
    /// closes the view, so on failure the view stays open with its edits.
    /// </summary>
    void Save()
    {
        ReqAlbumImage reqAlbumImage = new ReqAlbumImage();
        reqAlbumImage.id = amendAlbumData.id;
        reqAlbumImage.albumId = amendAlbumData.album_id;
        reqAlbumImage.title = amendAlbumData.title;
        reqAlbumImage.thumbnail = CommFuns.GetFileNameForUrl(amendAlbumData.thumbnail, true);
        reqAlbumImage.url =CommFuns.GetFileNameForUrl(amendAlbumData.url,true);
        reqAlbumImage.remark = amendAlbumData.remark;
        reqAlbumImage.materialId = amendAlbumData.GetMaterial();
        reqAlbumImage.labels = amendAlbumData.labels;
        
        UIMgr.Instance.Open("LoadingView", false, null);
        APIRequest.Instance.APIRequestForJson<ReqAlbumImage, AlbumImage>("http://api.example/album/saveImageItem", reqAlbumImage, (isOK, 
            data) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (isOK)
            {
                PopupWindowManage.Instance.HintInfoWindow("9");
                AlbumView.currAlbumImage = data;
                Close();
                
            }
        });
    }

    /// <summary>
    /// Runs the callback first, then closes this view through UIMgr by its registered name.
    /// </summary>
    void Close()
    {
        callBack?.Invoke();
        UIMgr.Instance.Close("AlbumImageManageView");
    }

    public override void OnOpen()
    {
        
    }

    public override void OnClose()
    {
        
    }
}
