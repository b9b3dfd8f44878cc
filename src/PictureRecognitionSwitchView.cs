/*
 * This panel offers two picture-recognition paths, one for cabinets and one for floor plans. Each
 * button starts an image import for the current platform and then closes this panel. On Windows
 * the image comes from SDKCall.CallPhoto. On Android and iOS a CameraPhotoView is opened, and its
 * Init callback delivers the image. A non-null texture goes to ImportFCLPicView for cabinets, or
 * to EditorView through InitScenePic for floor plans.
 */
using UnityEngine;
using UnityEngine.UI;

public class PictureRecognitionSwitchView : UIBase
{
    public Button closeButton;              //关闭按钮
    public Button houseTypeButton;               //识别户型按钮
    public Button cabinetButton;          //识别柜体按钮

    void Start()
    {
        closeButton.onClick.AddListener(CloseView);
        houseTypeButton.onClick.AddListener(DiscernHouseType);
        cabinetButton.onClick.AddListener(DiscernCabinet);
    }

    private void DiscernCabinet()
    {
        // CloseView runs as soon as the import call returns. The texture is handled in the
        // callback, whenever that runs.
        ImportPicture();
        CloseView();
    }

    private void DiscernHouseType()
    {
        ImportPictureHouse();
        CloseView();
    }

    #region 拍照文件导入
    /// <summary>相册导入图片</summary>
    private void ImportPicture()
    {
        // Platforms other than the three listed match no case, so nothing opens, but the panel
        // still closes.
        switch (App.Instance.platform)
        {
            case ZalreRenPlatform.WindowsPlayer:
                // The flag true is passed to CallPhoto as it is, and a null texture opens nothing.
                SDKCall.instance.CallPhoto(tex =>
                {
                    if (tex != null)
                    {
                        UIMgr.Instance.Open("ImportFCLPicView", false, obj =>
                        {
                            obj.GetComponent<ImportFCLPicView>().SetTexture(tex);
                        });
                    }
                }, true);
                break;
            case ZalreRenPlatform.Android:
            case ZalreRenPlatform.IOS:
                UIMgr.Instance.Open("CameraPhotoView", false, obj =>
                {
                    // CameraPhotoView hands the captured texture back through this callback. The
                    // inner view is named obj1 because obj is still in scope.
                    obj.GetComponent<CameraPhotoView>().Init(tex =>
                    {
                        if (tex != null)
                        {
                            UIMgr.Instance.Open("ImportFCLPicView", false, obj1 =>
                            {
                                obj1.GetComponent<ImportFCLPicView>().SetTexture(tex);
                            });
                        }
                    });
                });
                break;
        }
    }

    /// <summary>相册导入图片户型设计</summary>
    private void ImportPictureHouse()
    {
        switch (App.Instance.platform)
        {
            case ZalreRenPlatform.WindowsPlayer:
                SDKCall.instance.CallPhoto(tex =>
                {
                    if (tex != null)
                    {
                        // HideAllPage runs only once a texture exists, so a null result leaves the
                        // current pages as they were.
                        UIMgr.Instance.HideAllPage();
                        UIMgr.Instance.Open("EditorView", false, obj =>
                        {
                            EditorView editor = obj.GetComponent<EditorView>();
                            // The null check skips setup when the opened object has no EditorView
                            // component. The cabinet path instead calls SetTexture without a
                            // check.
                            if (editor != null)
                            {
                                // The handler set here calls ShowTopHide(true), and it is assigned
                                // before InitScenePic receives the texture.
                                editor.ActionOnUIClose = () =>
                                {
                                    UIMgr.Instance.ShowTopHide(true);
                                };
                                editor.InitScenePic(tex);
                            }
                        });
                    }
                }, true);
                break;
            case ZalreRenPlatform.Android:
            case ZalreRenPlatform.IOS:
                // The mobile path repeats the Windows floor-plan steps, but inside the
                // CameraPhotoView callback.
                UIMgr.Instance.Open("CameraPhotoView", false, obj =>
                {
                    obj.GetComponent<CameraPhotoView>().Init(tex =>
                    {
                        if (tex != null)
                        {
                            UIMgr.Instance.HideAllPage();
                            UIMgr.Instance.Open("EditorView", false, obj1 =>
                            {
                                EditorView editor = obj1.GetComponent<EditorView>();
                                if (editor != null)
                                {
                                    editor.ActionOnUIClose = () =>
                                    {
                                        UIMgr.Instance.ShowTopHide(true);
                                    };
                                    editor.InitScenePic(tex);
                                }
                            });
                        }
                    });
                });
                break;
        }
    }
    #endregion

    private void CloseView()
    {
        // The name passed to Close must match the one this panel was opened under.
        UIMgr.Instance.Close("PictureRecognitionSwitchView");
    }

    public void Init()
    {

    }
}
