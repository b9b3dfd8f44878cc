/*
 * Sets the cell size of the GridLayoutGroup on this object to a fixed pixel size for each of six
 * screen ratios whenever ScreenAdaptEvent raises ChangeScreenRatio. Start caches the grid,
 * OnEnable subscribes ChangeScreenSize, and OnDisable unsubscribes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LeTai.TrueShadow;

/// <summary>
/// 根据屏幕比例调整 GridLayoutGroup 的 CellSize
/// </summary>
public class ScreenAdaptControl : MonoBehaviour
{
    /********************UI界面主要内容显示处理方式*******************/
    public List<RatioGridLayoutGroup> listScreenRatio = new List<RatioGridLayoutGroup>();


    private GridLayoutGroup gridLayoutGroup;
    // Start is called before the first frame update
    void Start()
    {
   
        // The object must carry a GridLayoutGroup; otherwise the field stays null and the first
        // ratio event throws.
        gridLayoutGroup = gameObject.GetComponent<GridLayoutGroup>();
    }
   
    private void OnDisable()
    {
        ScreenAdaptEvent.Instance.ChangeScreenRatio -= ChangeScreenSize;
    }

    private void OnEnable()
    {
        Debug.Log("1111");
        ScreenAdaptEvent.Instance.ChangeScreenRatio += ChangeScreenSize;

    }
    public void ChangeScreenSize(ScreenAdapt.ScreenRatioEnum ratioEnum)
    {
        // Sizes are width by height, so Screen16To9 gives cells 270 wide and 150 high. A ratio
        // outside these six keeps the current size.
        switch (ratioEnum)
        {
            case ScreenAdapt.ScreenRatioEnum.Screen10To16:
                gridLayoutGroup.cellSize = new Vector2(315, 180);
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen16To10:
                gridLayoutGroup.cellSize = new Vector2(255, 130);
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen16To9:
                gridLayoutGroup.cellSize = new Vector2(270, 150);
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen3To4:
                gridLayoutGroup.cellSize = new Vector2(230, 130);
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen4To3:
                gridLayoutGroup.cellSize = new Vector2(230, 120);
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen9To16:
                gridLayoutGroup.cellSize = new Vector2(300, 140);
                break;
        }
    }
    /***********************UI界面主要内容显示处理方式END*************************/


    public struct RatioGridLayoutGroup
    {
        private Vector2 ratioEnum;
        private Vector2 gridLayoutGroup;

    }
}
