/*
 * Each instance is one thumbnail tile for a component. Init stores the entry, the component, the
 * material name and the click callback, shows the name and starts loading the thumbnail. A click
 * is ignored during a drag or when the component or callback is missing. Otherwise it asks
 * DataPool to check the component and forwards the material name and component only when the check
 * succeeds.
 */
using System;
using ZalreRen;
using BelraDor;
using ModelClass;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BlendentShowItem : MonoBehaviour
{
    public Button btnClik;
    public RawImage rawImage;
    public Text textName;


    public BasicComponent bc;

    private ImageLoadVisible imageLoadVisible;

    /// <summary>
    /// This flag is set only through OnBeginDrag and OnEndDrag. While it is true, clicks are
    /// ignored.
    /// </summary>
    private bool isDrag;

    public Action<string, BasicComponent> ActClick_Call;
    public string materName;

    public ModelBlendent currModelBlendent;

    private void Awake()
    {
        imageLoadVisible = rawImage.gameObject.AddMissingComponent<ImageLoadVisible>();
        btnClik.onClick.AddListener(OnClik);
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
    }

    private void OnClik()
    {
        if (bc != null && !isDrag)
        {
            if (ActClick_Call != null)
            {
                // The callback waits on the asynchronous check and never fires if the check
                // reports false.
                DataPool.Instance.CheckData(bc, true, (bool isOK) =>
                {
                    if (isOK)
                    {
                        ActClick_Call.Invoke(materName, bc);
                    }
                });
            }
        }
    }

    public void Init(ModelBlendent _currModelBlendent, BasicComponent temp, string _materName,Action<string,BasicComponent> _ActClick_Call = null)
    {
        this.ActClick_Call = _ActClick_Call;
        currModelBlendent = _currModelBlendent;
        
        bc = temp;
        this.materName = _materName;
        textName.SetTextWithEllipsis(bc.name);
        // The thumbnail is loaded only when a path exists. Here AddMissingComponent reuses the
        // component added in Awake instead of adding a second one.
        if (!string.IsNullOrEmpty(bc.thumbnail))
        {
            imageLoadVisible = rawImage.gameObject.AddMissingComponent<ImageLoadVisible>();
            imageLoadVisible.Add(
                CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(bc, true)),
                CommFun.CommFuns.GetUrlForFileName(temp.thumbnail),
                (Texture2D tex) => { }, false, false, false);
        }
    }
}
