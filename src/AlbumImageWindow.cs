/*
 * Side and bottom panels for the current album image: a product list built from the image's
 * labels, a list of associated materials, a shopping-list button, and a full-screen toggle
 * forwarded to AlbumImageView. Open fades in the bottom panel and calls Init. Init re-requests the
 * current image from the server and, depending on whether it has labels and associated materials,
 * decides which panels and which toggle are shown. ViewItem switches between the product list and
 * the material panel. Adding a product flies an icon to the shopping-list button, then stores the
 * product in AlbumView.shopData and saves it.
 */
using BelraDor;
using ZalreRen;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AlbumImageWindow : MonoBehaviour
{

    /// <summary>
    /// 图片浏览界面
    /// </summary>
    public AlbumImageView albumImageView;

    /// <summary>
    /// 画布组件
    /// </summary>
    private CanvasGroup canvasGroup;

    /// <summary>
    /// 右边窗口
    /// </summary>
    public RectTransform rightWindow;

    /// <summary>
    /// 底部窗口
    /// </summary>
    public RectTransform downWindow;

    /// <summary>
    /// 点选按钮
    /// </summary>
    public Toggle togViewItem;

    /// <summary>
    ///  按钮
    /// </summary>
    public Button btnShoppingList;

    /// <summary>
    /// 全局
    /// </summary>
    public Toggle togFullScreen;
    /// <summary>
    /// 底部滚动
    /// </summary>
    public UIScroller uiScroller;

    /// <summary>
    /// 底部滚动
    /// </summary>
    public UIScroller uiScroller_product;

    /// <summary>
    /// The running fly-to-cart animation; a new add finishes it before starting another.
    /// </summary>
    private Tween moveTween;
    /// <summary>
    /// 图标
    /// </summary>
    public RectTransform rectIcon;

    /// <summary>
    /// The fade of the bottom panel, kept so a repeated Open can stop it.
    /// </summary>
    private Tween tween;

    public void Awake()
    {
       
        togViewItem.onValueChanged.AddListener(ViewItem);
        btnShoppingList.onClick.AddListener(ShoppingList);
        togFullScreen.onValueChanged.AddListener(FullScreen);

        // The button is usable only while the shopping data has entries. The view toggle stays
        // hidden until Init finds that the image has labels.
        btnShoppingList.interactable = AlbumView.shopData.dicAlbumShop.Count > 0;
        togViewItem.gameObject.SetActive(false);
    }

    private void FullScreen(bool arg0)
    {
        albumImageView.SetFullScreen(arg0);
    }


    private void ShoppingList()
    {
        UIMgr.Instance.Open("AlbumShoppingListView", false, (obj) => {
            obj.GetComponent<AlbumShoppingListView>().Init(()=> {
                // Re-checked after the shopping list view reports back, since entries may have
                // been removed there.
                btnShoppingList.interactable = AlbumView.shopData.dicAlbumShop.Count>0;
            });
        });
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="show"></param>
    public void ViewItem(bool show)
    {
        // show = true displays the product list and hides the right window. show = false hides the
        // products and fills the right window with the associated materials. The right window is
        // changed only when the image has labels, but InitProducts runs whenever there is a
        // current image.
        uiScroller_product.gameObject.SetActive(show);
        if (AlbumView.currAlbumImage != null)
        {
            InitProducts(AlbumView.currAlbumImage.GetLabels());
            if (AlbumView.currAlbumImage.GetLabels().Count > 0)
            {
                rightWindow.gameObject.SetActive(!show);
                if (!show)
                {
                    Init(AlbumView.currAlbumImage.associated);
                }
            }
        }
    }

    /// <summary>
    /// 初始化商品列表
    /// </summary>
    public void InitProducts(List<LabelData> list)
    {

        uiScroller_product.ACT_Add = (obj, num) =>
        {
            var temp = list[num];
            var item = obj.GetComponent<AlbumProductItem>();
            item.Init(temp, (LabelData data) => {

                    if (moveTween!=null)
                    {
                        // Kill(true) completes the earlier tween first, so its OnComplete still
                        // adds the earlier product before the icon is reused.
                        moveTween.Kill(true);
                    }

                    rectIcon.position = item.btnShop.transform.position;
                    rectIcon.gameObject.SetActive(true);
                    // The icon flies from the item's shop button to the shopping-list button in
                    // 0.5 s. Only when it arrives is the product added against the current image,
                    // the list saved and the button enabled.
                    moveTween = rectIcon.DOMove(btnShoppingList.transform.position, 0.5f).OnComplete(()=> {
                    AlbumView.shopData.Add(AlbumView.currAlbumImage, data);
                        AlbumView.SaveShoppingList();
                        btnShoppingList.interactable = true;
                        rectIcon.gameObject.SetActive(false);
                    });

            });
        };
        uiScroller_product.Init(list.Count);
       
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // The panels are reset before the request. The reply replaces AlbumView.currAlbumImage,
        // and the panels are then set from it.
        ViewItem(false);
        rightWindow.gameObject.SetActive(false);
        //重新请求获取图片信息
        APIRequest.Instance.APIRequestForJson<AlbumImage, AlbumImage>("http://v2.api.example/album/getImageItem", AlbumView.currAlbumImage, (bool isOK, AlbumImage albumImageData) => {
            if (isOK)
            {
                AlbumView.currAlbumImage = albumImageData;
                // With labels, the view toggle shows and the panels follow its state. Without
                // labels, the toggle and products are hidden, and the right window shows only if
                // there are associated materials.
                if (AlbumView.currAlbumImage.GetLabels().Count > 0)
                {
                    togViewItem.gameObject.SetActive(true);
                    ViewItem(togViewItem.isOn);

                    if (togViewItem.isOn)
                    {
                        rightWindow.gameObject.SetActive(false);
                    }
                    else
                    {
                        rightWindow.gameObject.SetActive(true);
                        Init(AlbumView.currAlbumImage.associated);
                    }
                }
                else
                {
                    togViewItem.gameObject.SetActive(false);
                    uiScroller_product.gameObject.SetActive(false);

                   
                    if (AlbumView.currAlbumImage.associated.Count>0)
                    {
                        rightWindow.gameObject.SetActive(true);
                        Init(AlbumView.currAlbumImage.associated);
                    }
                    else
                    {
                        rightWindow.gameObject.SetActive(false);
                    }

                   
                }
                

            }
        }, null, true);
    }

    /// <summary>
    /// 开
    /// </summary>
    public void Open()
    {
        // A still-running fade is stopped so the new fade starts cleanly from alpha 0.
        if (tween!=null)
        {
            tween.Kill();
        }
       
        gameObject.SetActive(true);

        rightWindow.gameObject.SetActive(false);
        downWindow.gameObject.SetActive(true);

        // A CanvasGroup is added if missing, set to alpha 0, then faded to 1 over 0.3 s.
        canvasGroup = downWindow.gameObject.AddMissingComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        tween = canvasGroup.DOFade(1, 0.3f);

        Init();
    }

    /// <summary>
    /// 关
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="list"></param>
    private void Init(List<AlbumMaterial> list)
    {
        // Each material item loads its thumbnail through the cache path or its URL. A click opens
        // the basic component for material_id. Listeners are cleared first, so an item that is
        // filled again keeps only one handler.
        uiScroller.ACT_Add = (obj, num) =>
        {
            var temp = list[num];
            var imageLoad=obj.transform.Find("Mask/Image").GetComponent<RawImage>().gameObject.AddMissingComponent<ImageLoadVisible>();
            imageLoad.Add(CommFun.CommFuns.GetFileLoadOutPath( CommFun.CommFuns.GetCachePath(temp.thumbnail)), CommFun.CommFuns.GetUrlForFileName(temp.thumbnail), null, false, false, false);

            var btn = obj.transform.GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => {
                GameManager.Instance.OpenBasicComponent(temp.material_id);
            });

           
        };

        uiScroller.Init(list.Count);
      
    }
}
