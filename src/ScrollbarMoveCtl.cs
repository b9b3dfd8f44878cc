using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves a target as the scrollbar value changes from 0 to 1.
/// </summary>
public class ScrollbarMoveCtl : MonoBehaviour
{
    public RectTransform target;
    public Scrollbar scrollbar;
    public Vector3 fromV3;
    public Vector3 toV3;

    private void Awake()
    {
        scrollbar.onValueChanged.AddListener(OnMove);
    }

    private void OnMove(float value)
    {
        if (target == null)
        {
            return;
        }
        // The offset is from fromV3. For example, with from (0,0,0), to
        // (100,0,0) and value 0.5 the target sits at (50,0,0).
        Vector3 v31 = fromV3 + (toV3 - fromV3) * value;
        target.anchoredPosition3D = v31;
    }
}
