/*
 * Makes an Image or RawImage clickable so that a tap opens the FullScreenView panel showing its
 * picture. Start adds a Button to the same object and hooks its click, and a RawImage texture that
 * is not a Texture2D is first copied into one by ToTexture2D.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalreRen;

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
        // With neither picture component there is nothing to show, so no Button is added and no
        // click is hooked.
        if (image == null && rawImage == null)
        {
            return;
        }

        button = gameObject.AddMissingComponent<Button>();
        // With no transition, pressing the button leaves the picture's colour unchanged.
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
                    // A texture that is not a Texture2D, such as a RenderTexture, is copied into one.
                    obj.GetComponent<FullScreenView>().Init(ToTexture2D(rawImage.texture));
                });
            }
        });
    }

    private static Texture2D ToTexture2D(Texture texture)
    {
        Texture2D tex2D = texture as Texture2D;
        if (tex2D != null)
        {
            return tex2D;
        }
        RenderTexture temp = RenderTexture.GetTemporary(texture.width, texture.height, 0);
        Graphics.Blit(texture, temp);
        // ReadPixels reads from RenderTexture.active, so the temporary copy is made active for the
        // read and the previous active texture is put back before release.
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = temp;
        Texture2D result = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false);
        result.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
        result.Apply();
        RenderTexture.active = previous;
        RenderTexture.ReleaseTemporary(temp);
        return result;
    }
}
