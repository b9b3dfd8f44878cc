/*
 * Three-slot upload panel with fixed left, middle and right slots, which map to array indexes 0, 1
 * and 2 in every getter and setter. Start forwards each slot's delete and change events to the
 * base class, and OnDestroy removes the change handlers again. The panel counts as ready only when
 * all three slots hold a texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAIToolUploadObject : UIAIToolUpload
{

    [SerializeField] private UIAIToolLocalImage leftImage;
    [SerializeField] private UIAIToolLocalImage middleImage;
    [SerializeField] private UIAIToolLocalImage rightImage;

    void Reset()
    {
        leftImage = transform.Find("左").GetComponent<UIAIToolLocalImage>();
        middleImage = transform.Find("中").GetComponent<UIAIToolLocalImage>();
        rightImage = transform.Find("右").GetComponent<UIAIToolLocalImage>();
    }

    void Start()
    {
        // OnDelete is copied into each slot at Start, so it must be set before then.
        leftImage.OnDeleteEvent = OnDelete;
        middleImage.OnDeleteEvent = OnDelete;
        rightImage.OnDeleteEvent = OnDelete;
        leftImage.OnValueChangedEvent += OnValueChangedEvent;
        middleImage.OnValueChangedEvent += OnValueChangedEvent;
        rightImage.OnValueChangedEvent += OnValueChangedEvent;
    }
    void OnDestroy()
    {
        leftImage.OnValueChangedEvent -= OnValueChangedEvent;
        middleImage.OnValueChangedEvent -= OnValueChangedEvent;
        rightImage.OnValueChangedEvent -= OnValueChangedEvent;
    }

    internal override Texture2D[] GetTexture2Ds()
    {
        return new Texture2D[] { leftImage.GetTexture2D(), middleImage.GetTexture2D(), rightImage.GetTexture2D() };
    }

    internal override void SetTexture2Ds(string[] urls)
    {
        if (urls == null) return;
        // A slot is loaded only when its index exists and its URL is non-empty; otherwise that
        // slot keeps its image.
        if (urls.Length >= 1 && !string.IsNullOrEmpty(urls[0]))
        {
            leftImage.SetTexture2D(urls[0]);
        }
        if (urls.Length >= 2 && !string.IsNullOrEmpty(urls[1]))
        {
            middleImage.SetTexture2D(urls[1]);
        }
        if (urls.Length >= 3 && !string.IsNullOrEmpty(urls[2]))
        {
            rightImage.SetTexture2D(urls[2]);
        }
    }

    internal override void SetTexture2Ds(Texture2D[] texs)
    {
        // Slots past the end of the array keep their current image, unlike the model panel, which
        // clears them; an array of one sets only the left slot. A null entry within the array
        // clears its slot.
        if (texs.Length >= 1)
        {
            leftImage.SetTexture2D(texs[0], false);
        }
        if (texs.Length >= 2)
        {
            middleImage.SetTexture2D(texs[1], false);
        }
        if (texs.Length >= 3)
        {
            rightImage.SetTexture2D(texs[2], false);
        }
    }

    internal override void OnNotEdit()
    {
        base.OnNotEdit();
        leftImage.OnNotEdit();
        middleImage.OnNotEdit();
        rightImage.OnNotEdit();
    }

    internal override void OnHavEdit()
    {
        base.OnHavEdit();
        leftImage.OnHavEdit();
        middleImage.OnHavEdit();
        rightImage.OnHavEdit();
    }

    internal override bool CheckNeedTexture2Ds()
    {
        // All three slots must be filled, while the single and model panels require only one.
        return leftImage.GetTexture2D() != null
            && middleImage.GetTexture2D() != null
            && rightImage.GetTexture2D() != null;
    }

    /// <summary>
    /// Clearing goes through SetTexture2D, so each slot raises its change event and the count
    /// updates three times.
    /// </summary>
    internal override void ResetData()
    {
        leftImage.SetTexture2D(null, false);
        middleImage.SetTexture2D(null, false);
        rightImage.SetTexture2D(null, false);
    }
}
