/*
 * Builds a tiled material component from photos and uploads it. Photos picked through SDKCall are
 * capped at 1024 pixels by LimitTexture, wrapped in TileData and appended to currTileData, and
 * InitList rebuilds one ImportMaterialItem view per tile, with Delete and Select as its callbacks.
 * Select makes an item current, so Mirror, Rotate and the preview act on its texture. Save
 * serializes the items' tiles to JSON, makes a thumbnail no larger than 256 pixels and uploads
 * both through ExUploadManager, either as an edit of the component passed to Init(BasicComponent)
 * or as a new component. After a successful upload the files are written locally, the component is
 * registered and Close runs the stored callback.
 */
using System;
using System.Collections.Generic;
using CommFun;
using Config;
using DataSplicingManage;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class ImportMuiMaterialView : UIBase
{
    public InputField inputName;
    public InputField inputCatalogue;
    public Button btnAmendCatalogue;
    public InputField inputWidth;
    public InputField inputHeight;

    public Button btnSave;
    public Button btnSaveAs;
    public Button btnAmend;
    public RawImage imageTex;
    public Image addImage;

    AspectRatioFitter aspectRatioFitter;
    Texture2D texMaterial;

    Catalogue catalogue;

    BasicComponent currBC;

    public Button btnClose;

    /// <summary>
    /// Set by SetTexture whenever a texture is shown. Save counts it as a change, so an edited
    /// component is uploaded even when its name, catalogue and size are unchanged.
    /// </summary>
    bool isAmend;

    public Button btnMirror;
    public Button btnRotate;

    public Button btnAdd;


    /// <summary>
    /// Views for the current tiles, rebuilt by InitList. Save reads the tile data from this list
    /// rather than from currTileData.
    /// </summary>
    public List<ImportMaterialItem> materialItems = new List<ImportMaterialItem>();
    public SplicingData curSplicingData;
    /// <summary>
    /// Inactive template that InitList clones under the same parent. OnOpen hides it.
    /// </summary>
    public ImportMaterialItem tempIMI;
    [HideInInspector]
    public ImportMaterialItem currIMI;

    /// <summary>
    /// The tile list that InitList renders. The photo callbacks append to it, Delete removes from
    /// it, and Init(BasicComponent) replaces it with a deep copy of the stored tiles.
    /// </summary>
    private List<TileData> currTileData = new List<TileData>();
    /// <summary>
    /// Set by the button that started Save. When true, a new component is created even if currBC is
    /// set.
    /// </summary>
    bool isSaveAs;


    /// <summary>
    /// Callback stored by Init(Catalogue, Action) and run by Close. The catalogue picker passes it
    /// back through Init, so it survives a change of catalogue.
    /// </summary>
    private System.Action Call;

    public void Awake()
    {

        // With a selected item, the picker replaces that item's picture; with none, it behaves
        // like btnAdd.
        btnAmend.onClick.AddListener(() =>
        {

            if (currIMI != null)
                OpenPhotosAmend();
            else
                OpenPhotosAdd();
        });

        btnAdd.onClick.AddListener(OpenPhotosAdd);

        btnSave.onClick.AddListener(() => { isSaveAs = false; Save(); });

        btnSaveAs.onClick.AddListener(() => { isSaveAs = true; Save(); });

    }

    public void InitList(List<TileData> list)
    {
        // Old views are destroyed before one view per tile is cloned, so calling this again with
        // the same list does not duplicate rows.
        UITools.DestroyList(ref materialItems);
        foreach (var tile in list)
        {
            ImportMaterialItem go = Instantiate(tempIMI, tempIMI.transform.parent).GetComponent<ImportMaterialItem>();
            go.gameObject.SetActive(true);
            go.Init(tile, Delete, Select);
            materialItems.Add(go);
        }

        // The first row's toggle is switched on only when nothing is selected; an existing
        // selection is left as it is.
        if (currIMI == null && materialItems.Count > 0)
        {
            materialItems[0].togSelect.isOn = true;
        }
    }


    /// <summary>
    /// Scales a texture whose width or height exceeds 1024 so that its longer side becomes 1024 and
    /// the ratio is kept. For 2048x1536 the width branch gives 1024 and 1024/2048*1536 = 768.
    /// Smaller textures come back unchanged. The result is whatever BilinearScaleTexture leaves in
    /// tex, so callers must use the returned value.
    /// </summary>
    public Texture2D LimitTexture(Texture2D tex)
    {
        const int MaxSize = 1024;
        if (tex.width > MaxSize || tex.height > MaxSize)
        {
            Vector2 size = Vector2.zero;
            Debug.Log("tex=" + tex.width + "  " + tex.height);

            if (tex.width > tex.height)
            {
                size = new Vector2(MaxSize, MaxSize * (1f / tex.width) * tex.height);
            }
            else
            {
                size = new Vector2(MaxSize * (1f / tex.height) * tex.width, MaxSize);
            }
            Debug.Log("tex=" + size.x + "  " + size.y);
            TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));

        }
        return tex;
    }



    void OpenPhotosAmend()
    {
        // A null texture from the picker is ignored. If no item is current when the picture
        // arrives, the photo is appended as a new tile and the list is rebuilt.
        SDKCall.instance.CallPhoto((tex) =>
        {
            if (tex != null)
            {
                tex = LimitTexture(tex);
                if (currIMI != null)
                {
                    currIMI.Amend(tex);
                    SetTexture(tex);
                }
                else
                {
                    currTileData.Add(new TileData(tex, tex.width, tex.height));
                    InitList(currTileData);
                }
            }
        }, true);

    }


    void OpenPhotosAdd()
    {
        // The four-tile check uses the count before picking; every photo returned is then
        // appended.
        if (currTileData != null && currTileData.Count >= 4)
        {
            PopupWindowManage.Instance.HintInfoWindow("168");
            return;
        }
        Debug.Log("####");
        SDKCall.instance.CallPhotos((texs) =>
        {
            if (texs != null && texs.Count > 0)
            {
                // Each photo is capped in place in texs, then added as a tile sized from its own
                // pixels. The list is rebuilt once, after the loop.
                for (int i = 0; i < texs.Count; i++)
                {
                    texs[i] = LimitTexture(texs[i]);
                    currTileData.Add(new TileData(texs[i], texs[i].width, texs[i].height));
                }
                InitList(currTileData);
            }
        });
    }


    /// <summary>
    /// The view is destroyed and the item is removed from materialItems. The same tileData object is
    /// shared with materialItems, and Save builds its list from materialItems.
    /// </summary>
    void Delete(ImportMaterialItem imi)
    {
        // The lookup is by the tile object itself, so an item whose tile is not in currTileData is
        // neither removed nor destroyed. currIMI and the preview are not reset here.
        if (currTileData.Contains(imi.tileData))
        {
            currTileData.Remove(imi.tileData);
            materialItems.Remove(imi);
            DestroyImmediate(imi.gameObject);
        }
    }

    void Select(ImportMaterialItem imi)
    {

        // texMaterial becomes the item's own texture object, so Mirror and Rotate edit that same
        // texture and Save builds its thumbnail from it.
        currIMI = imi;
        texMaterial = currIMI.texture2D;
        SetTexture(texMaterial);
    }


    public override void OnOpen()
    {
        // On Android, each of the camera, read-storage and write-storage permissions that is
        // missing gets a hint window and a request; granted ones are skipped. The view keeps
        // opening while the requests are pending.
        if (App.Instance.platform == ZalreRenPlatform.Android)
        {
            string permission1 = "android.permission.CAMERA";
            if (UnityEngine.Android.Permission.HasUserAuthorizedPermission(permission1))
            {

            }
            else
            {
                PopupWindowManage.Instance.PermissionHintInfoWindow("182");
                UnityEngine.Android.Permission.RequestUserPermission(permission1);
            }


            if (UnityEngine.Android.Permission.HasUserAuthorizedPermission("android.permission.READ_EXTERNAL_STORAGE"))
            {
            }
            else
            {
                PopupWindowManage.Instance.PermissionHintInfoWindow("183");
                UnityEngine.Android.Permission.RequestUserPermission("android.permission.READ_EXTERNAL_STORAGE");
            }


            if (UnityEngine.Android.Permission.HasUserAuthorizedPermission("android.permission.WRITE_EXTERNAL_STORAGE"))
            {
            }
            else
            {
                PopupWindowManage.Instance.PermissionHintInfoWindow("183");
                UnityEngine.Android.Permission.RequestUserPermission("android.permission.WRITE_EXTERNAL_STORAGE");
            }
        }

        // Both size fields start at 1000. After each edit the text is passed to
        // CommFuns.InputValueRange with 10, 10000 and 1000, and the field is rewritten with the
        // returned number, which Save later parses.
        inputWidth.text = 1000.ToString();
        inputHeight.text = 1000.ToString();
        inputWidth.onEndEdit.AddListener((str) =>
        {
            int value = CommFuns.InputValueRange(str, 10, 10000, 1000);
            inputWidth.text = value.ToString();
        });
        inputHeight.onEndEdit.AddListener((str) =>
        {
            int value = CommFuns.InputValueRange(str, 10, 10000, 1000);
            inputHeight.text = value.ToString();
        });
        btnRotate.onClick.AddListener(Rotate);
        btnMirror.onClick.AddListener(Mirror);
        btnClose.onClick.AddListener(Close);
        // SetTexture writes the preview's aspect ratio through this fitter, so it must be fetched
        // before any texture is shown.
        aspectRatioFitter = imageTex.GetComponent<AspectRatioFitter>();
        tempIMI.gameObject.SetActive(false);

        btnAmendCatalogue.onClick.AddListener(() =>
        {
            // The catalogue picker opens on the root's children with the current catalogue. The
            // choice goes back through Init(Catalogue, Action) with the existing Call, which
            // updates catalogue and its label.
            UIMgr.Instance.Open("CatalogueFrameView", false, (obj) =>
            {
                obj.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.spellingABrickRoot.children, catalogue, (_ca) =>
                {
                    Init(_ca, Call);
                });
            });
        });
    }


    void Mirror()
    {
        if (texMaterial != null)
        {
            // TextureOperation.Mirror receives texMaterial's pixels and the texture itself. The
            // preview is then refreshed, and when an item is current its texture is amended with
            // the same object.
            TextureOperation.Mirror(texMaterial.GetPixels32(), texMaterial.width, texMaterial.height, texMaterial);
            SetTexture(texMaterial);
            currIMI?.Amend(texMaterial);
        }

    }

    void Rotate()
    {
        if (texMaterial != null)
        {
            // As with Mirror, the texture is passed to RotationRight90 along with its pixels.
            // SetTexture then recomputes the aspect ratio from the texture's current width and
            // height.
            TextureOperation.RotationRight90(texMaterial.GetPixels32(), texMaterial.width, texMaterial.height, texMaterial);
            SetTexture(texMaterial);
            currIMI?.Amend(texMaterial);
        }
    }

    void Close()
    {
        // Clearing the preview and texMaterial drops this view's references before it closes. Call
        // runs last, both on dismissal and after a successful save.
        imageTex.texture = null;
        texMaterial = null;
        UIMgr.Instance.Close("ImportMuiMaterialView");
        UIMgr.Instance.ShowTopHide(true);
        Call?.Invoke();
    }


    public void Init(Catalogue _catalogue, System.Action _Call)
    {
        // Prepares a new import. currBC is not set here, so Save takes the new-component branch
        // unless Init(BasicComponent) was called.
        Call = _Call;
        catalogue = _catalogue;
        inputCatalogue.text = ConfigDataManger.Instance.GetCatalogueLevel(catalogue, false);
    }


    public void Init(BasicComponent _basicComponent)
    {
        // Prepares an edit. The fields are filled from the component, its stored splicing JSON is
        // read from the local component path, and the tiles are deep-copied so that edits do not
        // touch curSplicingData.datas.
        currBC = _basicComponent;
        catalogue = ConfigDataManger.Instance.GetCatalogueForID(currBC.cid);
        inputCatalogue.text = ConfigDataManger.Instance.GetCatalogueLevel(catalogue, false);

        inputName.text = currBC.name;
        inputWidth.text = currBC.width.ToString();
        inputHeight.text = currBC.height.ToString();

        addImage.gameObject.SetActive(false);
        curSplicingData = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(currBC, true))).ConvertClass<SplicingData>();
        currTileData = CommFuns.DeepCopyJson(curSplicingData.datas);
        InitList(currTileData);
    }



    void SetTexture(Texture2D tex)
    {
        // A null texture leaves the preview, texMaterial and isAmend unchanged.
        if (tex == null)
            return;
        addImage.gameObject.SetActive(false);
        texMaterial = tex;
        imageTex.texture = texMaterial;
        // The ratio is width over height: 1024x768 gives 1.333, and a rotated 768x1024 gives 0.75.
        aspectRatioFitter.aspectRatio = (tex.width * 1f) / tex.height;
        isAmend = true;
    }

    void Save()
    {
        // The checks run in order (name, then tiles, then size text). The first failure shows a
        // hint by message ID and returns without saving.
        if (string.IsNullOrEmpty(inputName.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("21"), null);
            });
            return;
        }
        
        if(currTileData == null || currTileData.Count == 0)
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("44"), null);
            });
            return;
        }




        if (string.IsNullOrEmpty(inputWidth.text) || string.IsNullOrEmpty(inputHeight.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("104"), null);
            });
            return;
        }

        // This one timestamp is the update_time for edits, and for new components it is also the
        // add time and, negated, the id.
        long LongTimeStamp = DateTime.Now.GetTimeStampForDateTime();
        // int.Parse throws on text that is not a whole number; the onEndEdit handlers normally
        // leave a number in these fields.
        int Width = int.Parse(inputWidth.text);
        int Height = int.Parse(inputHeight.text);


        SplicingData splicingData = new SplicingData();

        List<TileData> tileDatas = new List<TileData>();
        // Every tile gets the entered size. The tileData objects are changed in place, even if the
        // upload later fails.
        foreach (var item in materialItems)
        {
            item.tileData.width = Width;
            item.tileData.height = Height;
            tileDatas.Add(item.tileData);
        }
        splicingData.datas = tileDatas;
        string dataJson = splicingData.ConvertJson();
        byte[] bytesData = System.Text.Encoding.UTF8.GetBytes(dataJson);


        // An edit needs a loaded component and a plain Save. Save As, or a new import, goes to the
        // branch that creates a component.
        if (currBC != null && isSaveAs == false)
        {
            // Uploads only if the name, catalogue, size text or a texture differs from the loaded
            // component; with no change the view just closes.
            if (inputName.text != currBC.name || catalogue.id != currBC.cid || inputWidth.text != currBC.width.ToString() || inputHeight.text != currBC.height.ToString() || isAmend == true)//编辑原模型
            {
                UIMgr.Instance.Open("LoadingView", false, null);
                // The copy is edited and uploaded, so currBC keeps its old values while the upload
                // runs.
                BasicComponent basicComponent = currBC.DeepCopyJson<BasicComponent>();
                basicComponent.name = inputName.text;
                basicComponent.update_time = LongTimeStamp;
                basicComponent.cid = catalogue.id;
                basicComponent.width = Width;
                basicComponent.height = Height;

                // A component with mode -1, the value new imports get below, keeps it; any other
                // mode is flagged with isNeedUp instead.
                if (currBC.mode == -1)
                {
                    basicComponent.mode = -1;
                }
                else
                    basicComponent.isNeedUp = true;

                // The storage keys come from the id: id 42 gives Component/42_Thumbnail.png and
                // Component/42_Path.json.
                basicComponent.thumbnail = "Component/" + basicComponent.id.ToString() + "_Thumbnail.png";
                basicComponent.storage_path = "Component/" + basicComponent.id.ToString() + "_Path.json";

                // BilinearScaleTexture hands back a new texture through the local, so texMaterial
                // and the selected tile keep their own size.
                Vector2 size = ConvertSizeForRatio(new Vector2(texMaterial.width, texMaterial.height), 256);

                Texture2D thumbnailTex = texMaterial;
                // ConvertSizeForRatio caps the thumbnail at 256 on its longer side, so 1024x768
                // becomes 256x192.
                TextureScale.BilinearScaleTexture(ref thumbnailTex, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
                byte[] bytesThumbnail = thumbnailTex.EncodeToPNG();

                // On success, the JSON and PNG bytes are written to local paths derived from the
                // component returned by the upload, a hint shows for 3 seconds, the component is
                // registered locally and the view closes. On failure, only the loading view
                // closes, and the panel stays open for another try.
                ExUploadManager.instance.AddUploadTexture(basicComponent, bytesThumbnail, bytesData, null, (isOK, updateInfo) =>
                {
                    UIMgr.Instance.Close("LoadingView");
                    if (isOK)
                    {
                        string path = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(updateInfo, true));
                        string thumbnailPath = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(updateInfo, true));
                        CommFuns.SaveFile(path, bytesData);
                        CommFuns.SaveFile(thumbnailPath, bytesThumbnail);

                        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                        {
                            obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3f);
                        });

                        ConfigDataManger.Instance.AddLocalComponent(updateInfo, true);
                        App.Instance.UnloadUnusedAssets();
                        Close();
                    }
                    bytesData = null;
                    bytesThumbnail = null;
                });
            }
            else
            {
                App.Instance.UnloadUnusedAssets();
                Close();
            }
        }
        else
        {
            UIMgr.Instance.Open("LoadingView", false, null);

            // A new component gets the negated timestamp as its id and mode -1. A timestamp of
            // 12345 gives id -12345 and the paths Component/-12345_Thumbnail.png and
            // Component/-12345_Path.json.
            BasicComponent basicComponent = new BasicComponent()
            {
                id = -LongTimeStamp,
                name = inputName.text,
                update_time = LongTimeStamp,
                add_time = LongTimeStamp,
                mode = -1,
                thumbnail = "Component/" + (-LongTimeStamp).ToString() + "_Thumbnail.png",
                storage_path = "Component/" + (-LongTimeStamp).ToString() + "_Path.json",
                cid = catalogue.id,
                width = int.Parse(inputWidth.text),
                height = int.Parse(inputHeight.text),
            };


            Vector2 size = ConvertSizeForRatio(new Vector2(texMaterial.width, texMaterial.height), 256);
            Texture2D thumbnailTex = texMaterial;
            TextureScale.BilinearScaleTexture(ref thumbnailTex, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));

            byte[] bytesThumbnail = thumbnailTex.EncodeToPNG();

            // Success is handled the same way as in the edit branch. After a failure, the loading
            // view closes and the entered data stays in place.
            ExUploadManager.instance.AddUploadTexture(basicComponent, bytesThumbnail, bytesData, null, (isOK, updateInfo) =>
              {
                  UIMgr.Instance.Close("LoadingView");
                  if (isOK)
                  {
                      string path = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(updateInfo, true));
                      string thumbnailPath = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(updateInfo, true));
                      CommFuns.SaveFile(path, bytesData);
                      CommFuns.SaveFile(thumbnailPath, bytesThumbnail);
                      UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                      {
                          obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3f);
                      });

                      ConfigDataManger.Instance.AddLocalComponent(updateInfo, true);
                      App.Instance.UnloadUnusedAssets();
                      Close();

                      bytesData = null;
                      bytesThumbnail = null;

                  }
              });
        }
    }
    /// <summary>
    /// Returns the size unchanged when both sides are at most maxValue. Otherwise the longer side
    /// becomes maxValue and the other side is scaled to match: 300x600 with 256 gives 128x256.
    /// Squares take the height branch, and the caller rounds the floats.
    /// </summary>
    Vector2 ConvertSizeForRatio(Vector2 _size, int maxValue)
    {

        Vector2 size = _size;
        if (_size.x > maxValue || _size.y > maxValue)
        {

            if (_size.x > _size.y)
            {
                size = new Vector2(maxValue, maxValue * (1f / _size.x) * _size.y);
            }
            else
            {
                size = new Vector2(maxValue * (1f / _size.y) * _size.x, maxValue);
            }

        }
        return size;
    }

    /// <summary>
    /// Nothing runs here; the clearing happens in Close.
    /// </summary>
    public override void OnClose() { }


}
