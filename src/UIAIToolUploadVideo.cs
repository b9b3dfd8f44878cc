/*
 * Holds the first-frame and last-frame images for video generation. Reset finds the fields by
 * child name, and Start wires the swap button plus the delete and change handlers from the base
 * class. Texture arrays are ordered first frame then last frame. CheckNeedTexture2Ds passes only
 * when both frames are set. Edit on and off passes to both images and shows or hides the swap
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAIToolUploadVideo : UIAIToolUpload
{
    [SerializeField] UIAIToolLocalImage firstImage;
    [SerializeField] UIAIToolLocalImage lastImage;
    [SerializeField] Button swapBtn;
    bool isSwap = false;
    private void Reset()
    {
        firstImage = transform.Find("首帧").GetComponent<UIAIToolLocalImage>();
        lastImage = transform.Find("尾帧").GetComponent<UIAIToolLocalImage>();
        swapBtn = transform.Find("切换").GetComponent<Button>();
    }
    private void Awake()
    {
        swapBtn.GetComponent<RectTransform>().sizeDelta = Vector2.one * 24;
    }
    private void Start()
    {
        swapBtn.onClick.AddListener(() => {
            var tex1 = firstImage.GetTexture2D();
            var tex2 = lastImage.GetTexture2D();
            // Swapping still runs when only one frame is set, moving that frame to the other slot.
            if (tex1 == null && tex2 == null) return;
            firstImage.SetTexture2D(tex2, false);
            lastImage.SetTexture2D(tex1, false);
        });
        // The delete handler is assigned and the change handler is added; the change handler is
        // removed again in OnDestroy.
        firstImage.OnDeleteEvent = OnDelete;
        lastImage.OnDeleteEvent = OnDelete;
        firstImage.OnValueChangedEvent += OnValueChangedEvent;
        lastImage.OnValueChangedEvent += OnValueChangedEvent;
    }
    private void OnDestroy()
    {
        firstImage.OnValueChangedEvent -= OnValueChangedEvent;
        lastImage.OnValueChangedEvent -= OnValueChangedEvent;
    }
    internal override Texture2D[] GetTexture2Ds()
    {
        return new Texture2D[] { firstImage.GetTexture2D(), lastImage.GetTexture2D() };
    }
    internal override void SetTexture2Ds(string[] urls)
    {
        UIAIToolLocalImage[] images = new UIAIToolLocalImage[] { firstImage, lastImage };
        int i = 0;
        // Empty URLs are skipped without using a slot, so ["", "b"] puts b in the first frame. A
        // third non-empty URL runs past the two-element array.
        foreach (var url_ in urls)
        {
            if (string.IsNullOrEmpty(url_)) continue;
            images[i].SetTexture2D(url_);
            i += 1;
        }
    }
    internal override void SetTexture2Ds(Texture2D[] texs)
    {
        // A shorter array leaves the missing slot unchanged.
        if (texs.Length >= 1) firstImage.SetTexture2D(texs[0], false);
        if (texs.Length >= 2) lastImage.SetTexture2D(texs[1], false);
    }
    internal override void OnNotEdit()
    {
        base.OnNotEdit();
        firstImage.OnNotEdit();
        lastImage.OnNotEdit();
        swapBtn.gameObject.SetActive(false);
    }
    internal override void OnHavEdit()
    {
        base.OnHavEdit();
        firstImage.OnHavEdit();
        lastImage.OnHavEdit();
        swapBtn.gameObject.SetActive(true);
    }
    internal override bool CheckNeedTexture2Ds()
    {
        var tex2Ds = this.GetTexture2Ds();
        return tex2Ds[0] != null &&  tex2Ds[1] != null;         //遍历所有图片 有空直接返回假
    }
    internal override void ResetData()
    {
        // Clears both slots.
        firstImage.SetTexture2D(null, false);
        lastImage.SetTexture2D(null, false);
    }
}
