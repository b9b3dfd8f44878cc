/*
 * Displays one library entry: a component's name and its thumbnail, loaded through
 * ImageLoadVisible from a local path or its URL. An AspectRatioFitter is sized once the texture
 * arrives. Init records the classify type that Refresh's callback reads, so Init comes first, and
 * a later Refresh alone reuses that type.
 */
using CommFun;
using BelraDor;
using ZalreRen;
using ModelClass;
using UnityEngine;
using UnityEngine.UI;

public class CommonLibraryItem : MonoBehaviour
{
    public AspectRatioFitter GetARF
    {
        get
        {
            // Adds the fitter to the image object on first use and caches it for later calls.
            if (this._arf == null)
            {
                this._arf = this.image.gameObject.AddMissingComponent<AspectRatioFitter>();
            }
            return this._arf;
        }
    }

    public void Init(BasicComponent bc, ClassifyType _classifyType)
    {
        this.classifyType = _classifyType;
        this.Refresh(bc);
    }

    public void Refresh(BasicComponent bc)
    {
        this.currBC = bc;
        this.nameText.text = this.currBC.name;
        this.image.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(this.currBC, true)), CommFun.CommFuns.GetUrlForFileName(this.currBC.thumbnail), delegate (Texture2D tex)
        {
            if (tex != null)
            {
                // 纹理 entries fit inside the cell so the whole texture shows; other entries
                // envelope the cell and crop. For example, a 200×100 texture gives a ratio of 2 in
                // either case.
                if (this.classifyType == ClassifyType.纹理)
                {
                    this.GetARF.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                    this.GetARF.aspectRatio = (float)tex.width * 1f / (float)tex.height;
                }
                else
                {
                    this.GetARF.aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;
                    this.GetARF.aspectRatio = (float)tex.width * 1f / (float)tex.height;
                }
            }
        }, true, false, false);
    }

    public RawImage image;

    public Text nameText;

    public Toggle togSelect;

    public GameObject objAlreadyDownloaded;

    public BasicComponent currBC;

    private ClassifyType classifyType;

    private AspectRatioFitter _arf;
}
