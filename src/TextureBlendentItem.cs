/*
 * Each instance is one texture thumbnail tile with an optional delete button. Init stores the
 * component and both callbacks, adds a guide tag while a guide runs, shows the name, loads the
 * thumbnail and shows the delete button only in edit mode. A click, ignored during a drag, passes
 * the component to ActClick_Call only after DataPool's check succeeds. Delete always passes the
 * component from the latest Init.
 */
using System;
using CommFun;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TextureBlendentItem : MonoBehaviour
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

    public Action<BasicComponent> ActClick_Call;
    public Button btnDelete;

    public Action<BasicComponent> OnDelete;

    private void Awake()
    {
        imageLoadVisible = rawImage.gameObject.AddMissingComponent<ImageLoadVisible>();

        btnClik.onClick.AddListener(OnClik);
        if (btnDelete != null)
        {
            // this.bc is read when the button is clicked, so a tile reused through Init deletes
            // its current component.
            btnDelete.onClick.AddListener(() => { OnDelete?.Invoke(this.bc); });
        }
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
                // The callback fires only from the asynchronous check and only when it reports
                // success.
                DataPool.Instance.CheckData(bc, true, (bool isOK) =>
                {
                    if (isOK)
                    {
                        ActClick_Call.Invoke(bc);
                    }
                });
            }
        }
    }

    private void OpenInfo()
    {
        // The view opens asynchronously, and the component is handed to it once the view object is
        // available.
        UIMgr.Instance.Open("ComponentInfoView", false, obj1 =>
        {
            obj1.GetComponent<ComponentInfoView>().Init(bc);
        });
    }

    public void Init(BasicComponent temp, bool isEdit = false, Action<BasicComponent> _ActClick_Call = null,
        Action<BasicComponent> _OnDelete = null)
    {
        ActClick_Call = _ActClick_Call;
        OnDelete = _OnDelete;
        bc = temp;

        if (GuideManager.Instance != null && GuideManager.Instance.IsGuide)
        {
            // The guide key is "B_" plus the component id; for example, id 42 gives "B_42".
            this.gameObject.AddMissingComponent<GuideButtonTag>().SetKey("B_" + bc.id);
        }


        textName.SetTextWithEllipsis(bc.name);
        // Without a thumbnail path, nothing is loaded, and whatever rawImage currently shows is
        // left in place.
        if (!string.IsNullOrEmpty(bc.thumbnail))
        {
            imageLoadVisible = rawImage.gameObject.AddMissingComponent<ImageLoadVisible>();
            imageLoadVisible.Add(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(bc, true)),
                CommFuns.GetUrlForFileName(temp.thumbnail),
                (Texture2D tex) => { }, false, false, false);
        }

        if (btnDelete != null)
        {
            // The delete button is shown in edit mode and hidden otherwise, on every Init.
            btnDelete.gameObject.SetActive(isEdit);
        }
    }
}
