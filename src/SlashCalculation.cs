/*
 * Lays two slash lines along this rect's diagonals. Each gets the diagonal's length and turns by
 * the diagonal's angle to the base, negative for the left line and positive for the right. Init
 * must run once this rect has its final size.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class SlashCalculation : MonoBehaviour
{
    private RectTransform thisRect;
    public RectTransform leftSlashRect;
    public RectTransform rightSlashRect;
    public void Init()
    {
        thisRect = transform as RectTransform;
        if (leftSlashRect!=null)
        {
            // A 30 by 40 rect gives a length of sqrt(900+1600)=50; the line's thickness is kept.
            leftSlashRect.sizeDelta = new Vector2(
                Mathf.Sqrt(Mathf.Pow(thisRect.rect.width, 2) + Mathf.Pow(thisRect.rect.height, 2)),
                leftSlashRect.sizeDelta.y);
            //斜边与底边之间的夹角（即除了直角时）
            float angle2 = Mathf.Atan(thisRect.rect.height / thisRect.rect.width) * 180 / Mathf.PI;// <90°
            // With the same rect, atan(40/30) is about 53.13°.
            leftSlashRect.localEulerAngles = new Vector3(0, 0, -angle2);
        }
        if (rightSlashRect != null)
        {
            rightSlashRect.sizeDelta = new Vector2(
                Mathf.Sqrt(Mathf.Pow(thisRect.rect.width, 2) + Mathf.Pow(thisRect.rect.height, 2)),
                rightSlashRect.sizeDelta.y);
            //斜边与底边之间的夹角（即除了直角时）
            float angle2 = Mathf.Atan(thisRect.rect.height / thisRect.rect.width) * 180 / Mathf.PI;// <90°
            rightSlashRect.localEulerAngles = new Vector3(0, 0, angle2);
        }
    }
}
