using UnityEngine;
using UnityEngine.UI;
using ZalreRen;

/// <summary>
/// Lets a tap on an Image or RawImage open its texture in the full-screen view.
/// </summary>
public class CallFullScreen : MonoBehaviour
{
    Button button;
    Image image;
    RawImage rawImage;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        rawImage = GetComponent<RawImage>();
        // Without an image component nothing is shown, so no button is added.
        if (image == null && rawImage == null)
        {
            return;
        }

        button = gameObject.AddMissingComponent<Button>();
        // No transition, so tapping does not tint the picture.
        button.transition = Selectable.Transition.None;

        button.onClick.AddListener(() =>
        {
            if (image != null && image.sprite != null)
            {
                UIMgr.Instance.Open("FullScreenView", false, (GameObject obj) =>
                {
                    obj.GetComponent<FullScreenView>().Init(image.sprite.texture);
                });
            }
            if (rawImage != null && rawImage.texture != null)
            {
                UIMgr.Instance.Open("FullScreenView", false, (GameObject obj) =>
                {
                    // The cast throws if the RawImage shows a texture that is not a Texture2D,
                    // such as a RenderTexture.
                    obj.GetComponent<FullScreenView>().Init((Texture2D)rawImage.texture);
                });
            }
        });
    }
}
