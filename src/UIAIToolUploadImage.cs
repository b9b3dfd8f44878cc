/*
 * Single-slot upload panel wrapping one UIAIToolLocalImage. It forwards the slot's change and
 * delete events to the base class, and when given several URLs or textures it uses only the first
 * usable one. The panel counts as ready once that slot holds a texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAIToolUploadImage : UIAIToolUpload
{

    [SerializeField] private UIAIToolLocalImage localImage;

    void Reset()
    {
        localImage = transform.Find("上传").GetComponent<UIAIToolLocalImage>();
    }

    void Start()
    {
        // The OnDelete delegate is copied at Start, so it must be assigned before Start runs;
        // later assignments do not reach the slot.
        localImage.OnDeleteEvent = OnDelete;
        localImage.OnValueChangedEvent += OnValueChangedEvent;
    }

    void OnDestroy()
    {
        localImage.OnValueChangedEvent -= OnValueChangedEvent;
    }

    internal override Texture2D[] GetTexture2Ds()
    {
        return new Texture2D[] { localImage.GetTexture2D() };
    }

    internal override void OnNotEdit()
    {
        base.OnNotEdit();
        localImage.OnNotEdit();
    }

    internal override void OnHavEdit()
    {
        base.OnHavEdit();
        localImage.OnHavEdit();
    }

    internal override void SetTexture2Ds(string[] urls)
    {
        // Takes the first non-empty URL; if there is none, the slot keeps its current image.
        string url = null;
        foreach (var uri in urls)
        {
            if (!string.IsNullOrEmpty(uri))
            {
                url = uri;
                break;
            }
        }

        if (!string.IsNullOrEmpty(url))
        {
            localImage.SetTexture2D(url);
        }
    }

    internal override void SetTexture2Ds(Texture2D[] texs)
    {
        if (texs == null)
        {
            texs = new Texture2D[0];
        }

        // Unlike the URL overload, an array with no non-null texture clears the slot, because null
        // is passed through to SetTexture2D.
        Texture2D tex = null;
        foreach (var item in texs)
        {
            if (item != null)
            {
                tex = item;
                break;
            }
        }

        localImage.SetTexture2D(tex, false);
    }

    internal override bool CheckNeedTexture2Ds()
    {
        return localImage.GetTexture2D() != null;
    }
    internal override void ResetData()
    {
        localImage.SetTexture2D(null, false);
    }
}
