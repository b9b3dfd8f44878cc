/*
 * Plays a list of sprites on an Image, one at a time, waiting 0.05 s times speed before each
 * sprite. A larger speed therefore plays slower: speed 2 and 10 sprites take 1 s. ActionIndex
 * reports the 1-based count of sprites shown, and ActionFinish fires after the last one. A null or
 * empty list finishes at once, inside the Run call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAISequenceFrame : MonoBehaviour
{
    public System.Action ActionFinish;
    public System.Action<int> ActionIndex;

    [Range(0.1f, 5)]
    [SerializeField]
    private float speed = 1;
    [SerializeField]
    private Image image;
    [SerializeField]
    private List<Sprite> sprites = null;

    private void OnDestroy()
    {
        ActionFinish = null;
        ActionIndex = null;
    }

    /// <summary>
    /// Stops any playback already running, so calling Run again restarts from the first sprite.
    /// </summary>
    public void Run()
    {
        StopAllCoroutines();
        StartCoroutine(_Run());
    }

    private IEnumerator _Run()
    {
        if (sprites == null || sprites.Count == 0)
        {
            ActionFinish?.Invoke();
            yield break;
        }

        int cur = 0;
        int all_num = sprites.Count;

        while (cur < all_num)
        {
            yield return new WaitForSeconds(0.05f * speed);
            image.sprite = sprites[cur];
            // The pre-increment reports 1 for the first sprite and Count for the last.
            ActionIndex?.Invoke(++cur);
        }
        ActionFinish?.Invoke();
    }

    public float GetSpeed()
    {
        return speed;
    }
}
