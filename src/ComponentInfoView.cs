/*
 * Fills a detail panel from one BasicComponent. The thumbnail loads through an ImageLoadVisible on
 * the image, and name, size and price are set directly. The seller name arrives later from an
 * asynchronous brand request. The close button, wired in OnOpen, closes the panel through UIMgr.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentInfoView : UIBase
{
    public Button btnClose;

    public Image image;
    public Text textName;
    public Text textBrandName;
    public Text textSize;
    public Text textPrice;
    private BelraDor.BrandInfo brandInfo;


    public override void OnOpen()
    {
        btnClose.onClick.AddListener(() =>
        {
            UIMgr.Instance.Close("ComponentInfoView");
        });
    }

    public void Init(BelraDor.BasicComponent bc)
    {
        // An existing ImageLoadVisible is reused, so repeated Init calls add no second loader. One
        // is added only when it is missing.
        ImageLoadVisible ilv = image.GetComponent<ImageLoadVisible>();
        if (ilv == null)
        {
            ilv = ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(image.gameObject);
        }
        if (!string.IsNullOrEmpty(bc.thumbnail))
        {
            ilv.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(bc, true)), CommFun.CommFuns.GetUrlForFileName(bc.thumbnail), null, true, false, false);
        }
        // A seller_id of zero or less skips the brand request, and textBrandName keeps whatever it
        // showed before.
        if (bc.seller_id > 0)
        {
            BelraDor.RetBrandInfo info = new BelraDor.RetBrandInfo();
            info.id = bc.seller_id;
            APIRequest.Instance.APIRequestForJson<BelraDor.RetBrandInfo, BelraDor.BrandInfo>("http://api.example/Brand/getBrandItem", info, (bool isOK, BelraDor.BrandInfo data) =>
            {
                if (isOK)
                {
                    brandInfo = data;
                    textBrandName.text = data.sellerName;
                }
            }, null);
        }
        textName.text = bc.name;
        // Size reads as width*height*depth, for example 60*40*80.
        textSize.text = bc.width + "*" + bc.height + "*" + bc.depth;
        textPrice.text = "¥" + bc.price;
    }

    public override void OnClose()
    {
    }
}
