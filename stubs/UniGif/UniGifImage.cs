// Stand-in for UniGif's GIF image: downloads the GIF and shows its first frame on the RawImage beside it; frames are not animated.
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class UniGifImage : MonoBehaviour
{
    public IEnumerator SetGifFromUrlCoroutine(string url, bool autoPlay = true)
    {
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("UniGif: " + request.error);
                yield break;
            }
            Texture2D texture = new Texture2D(2, 2);
            if (texture.LoadImage(request.downloadHandler.data))
            {
                GetComponent<RawImage>().texture = texture;
            }
        }
    }
}
