/*
 * Slides the RectTransform along X from startX to endX and back forever at constant speed; delayed
 * is the length of one leg in seconds, not a delay.
 */
using DG.Tweening;
using UnityEngine;

public class WaveAnimationCtl : MonoBehaviour
{
    public float delayed = 1f;
    private RectTransform thisRect;
    public float startX;
    public float endX;
    // Start is called before the first frame update
    void Start()
    {
        thisRect = gameObject.GetComponent<RectTransform>();
        if (thisRect != null)
        {
            thisRect.localPosition = new Vector3(startX, thisRect.localPosition.y, thisRect.localPosition.z);
            thisRect.DOLocalMoveX(endX, delayed).SetLoops(-1, DG.Tweening.LoopType.Yoyo).SetEase(DG.Tweening.Ease.Linear);
        }
    }
}
