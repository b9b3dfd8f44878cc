/*
 * Swaps a GridLayoutGroup's cell size to one of six inspector-set sizes whenever the screen-ratio
 * event fires. Awake captures the grid's starting cell size. OnEnable and OnDisable subscribe and
 * unsubscribe ChangeScreenSize on the shared ScreenAdaptEvent instance. Any ratio without its own
 * field falls back to the captured size.
 */
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using static ScreenAdapt;

public class AdaptControl_GridLayout : MonoBehaviour
{
    GridLayoutGroup gridLayoutGroup;
    public Vector2 SizeDelta10To16;
    public Vector2 SizeDelta16To10;
    public Vector2 SizeDelta16To9;
    public Vector2 SizeDelta9To16;
    public Vector2 SizeDelta4To3;
    public Vector2 SizeDelta3To4;

    /// <summary>
    /// Cell size read in Awake. It stays zero when the object has no GridLayoutGroup, and the
    /// default case restores it for ratios not listed.
    /// </summary>
    Vector2 cellSize;
    private void Awake()
    {
        gridLayoutGroup = base.gameObject.GetComponent<GridLayoutGroup>();
        if (gridLayoutGroup != null)
        {
            cellSize = gridLayoutGroup.cellSize;
        }
    }
    private void OnDisable()
    {
        // Unsubscribing here stops a disabled object from resizing its grid on later ratio
        // changes.
        ScreenAdaptEvent.Instance.ChangeScreenRatio -= ChangeScreenSize;
    }
    private void OnEnable()
    {
        Debug.Log("1111");
        ScreenAdaptEvent.Instance.ChangeScreenRatio += ChangeScreenSize;
    }

    public void ChangeScreenSize(ScreenRatioEnum ratioEnum)
    {
        switch (ratioEnum)
        {
            case ScreenRatioEnum.Screen10To16:
                gridLayoutGroup.cellSize = SizeDelta10To16;
                break;
            case ScreenRatioEnum.Screen16To10:
                gridLayoutGroup.cellSize = SizeDelta16To10;
                  break;
            case ScreenRatioEnum.Screen16To9:
                gridLayoutGroup.cellSize = SizeDelta16To9;
                  break;
            case ScreenRatioEnum.Screen3To4:
                gridLayoutGroup.cellSize = SizeDelta3To4;
                  break;
            case ScreenRatioEnum.Screen4To3:
                gridLayoutGroup.cellSize = SizeDelta4To3;
                  break;
            case ScreenRatioEnum.Screen9To16:
                gridLayoutGroup.cellSize = SizeDelta9To16;
                  break;
            default:
                gridLayoutGroup.cellSize = cellSize;

                break;
        }

    }
}
