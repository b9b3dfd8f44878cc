/*
 * Plays an entrance animation for a marking graphic when the object wakes. The four edge lines
 * grow from zero to full length in 0.5 s, then the horizontal and vertical lines grow over the
 * next 0.5 s. The text is shown once both stages end at 1 s, and any unassigned reference is
 * skipped.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MarkAnim : MonoBehaviour
{
    public RectTransform lLine;
    public RectTransform rLine;
    public RectTransform uLine;
    public RectTransform dLine;

    public RectTransform hLine;
    public RectTransform vLine;

    public Text info;

    private void Awake()
    {
        if (lLine != null)
        {
            // Only the length axis is zeroed and tweened back to 1, so the line keeps its
            // thickness and depth scale.
            lLine.localScale = new Vector3(lLine.localScale.x, 0, lLine.localScale.z);
            lLine.DOScaleY(1, 0.5f);
        }
        if (rLine != null)
        {
            rLine.localScale = new Vector3(rLine.localScale.x, 0, rLine.localScale.z);
            rLine.DOScaleY(1, 0.5f);
        }

        if (uLine != null)
        {
            uLine.localScale = new Vector3(0, uLine.localScale.y, uLine.localScale.z);
            uLine.DOScaleX(1, 0.5f);
        }
        if (dLine != null)
        {
            dLine.localScale = new Vector3(0, dLine.localScale.y, dLine.localScale.z);
            dLine.DOScaleX(1, 0.5f);
        }
        if (hLine != null)
        {
            hLine.localScale = new Vector3(0, hLine.localScale.y, hLine.localScale.z);
            // The 0.5 s delay makes this stage start when the edge lines finish.
            hLine.DOScaleX(1, 0.5f).SetDelay(0.5f);
        }
        if (vLine != null)
        {
            vLine.localScale = new Vector3(vLine.localScale.x, 0, vLine.localScale.z);
            vLine.DOScaleY(1, 0.5f).SetDelay(0.5f);
        }

        if (info != null)
        {
            info.enabled = false;
            DOVirtual.DelayedCall(1f, () =>
            {
                info.enabled = true;
            });
        }
    }
}
