/*
 * Loads a GIF from the configured URL into a UniGifImage and keeps its RawImage hidden until
 * loading finishes, then hides a placeholder image in its place.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GifShowCtl : MonoBehaviour
{
	[SerializeField] UniGifImage m_uniGifImage = default;
    private RawImage rawImage;
	public string url;
    public RawImage beginRawImage;
    void Start()
	{
	    rawImage = m_uniGifImage.GetComponent<RawImage>();
		// Hidden so nothing shows before the GIF is ready.
		rawImage.enabled = false;
		if (!string.IsNullOrEmpty(url)) 
		{
			StartCoroutine(ViewGifCoroutine());
		}
	}

	private void OnDestroy()
	{
		StopCoroutine("ViewGifCoroutine");
	}


	IEnumerator ViewGifCoroutine()
	{
		yield return StartCoroutine(m_uniGifImage.SetGifFromUrlCoroutine(url, true));
		rawImage.enabled = true;
        beginRawImage.gameObject.SetActive(false);
	}
}
