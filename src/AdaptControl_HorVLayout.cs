/*
 * Swaps this object's layout between a HorizontalLayoutGroup and a VerticalLayoutGroup as the
 * screen's aspect ratio changes, keeping the same padding and spacing. Awake reads padding and
 * spacing from whichever group is already attached. OnEnable subscribes ChangeScreenSize to
 * ScreenAdaptEvent's ChangeScreenRatio, and OnDisable removes it. Each ratio event goes either to
 * SetHorizontalLayoutGroup or to SetVerticalLayoutGroup; each of these destroys the other group,
 * adds its own group if absent, and reapplies the saved values.
 */
using static ScreenAdapt;
using UnityEngine;
using UnityEngine.UI;

public class AdaptControl_HorVLayout : MonoBehaviour
{
    [SerializeField]
    private Button asd;
    private VerticalLayoutGroup verticalLayoutGroup ;
    private HorizontalLayoutGroup horizontalLayoutGroup ;
    public RectOffset thisPadding;
    public float thisSpacing;

    private void Awake()
    {
        verticalLayoutGroup = gameObject.GetComponent<VerticalLayoutGroup>();
        if (verticalLayoutGroup != null)
        {
            thisPadding = verticalLayoutGroup.padding;
            thisSpacing = verticalLayoutGroup.spacing;
        }

        // The horizontal group is read after the vertical one, so if both are attached its padding
        // and spacing are the values kept.
        horizontalLayoutGroup = gameObject.GetComponent<HorizontalLayoutGroup>();
        if (horizontalLayoutGroup != null)
        {
            thisPadding = horizontalLayoutGroup.padding;
            thisSpacing = horizontalLayoutGroup.spacing;
        }
    }

    private void OnDisable()
    {
        ScreenAdaptEvent.Instance.ChangeScreenRatio -= ChangeScreenSize;
    }

    private void OnEnable()
    {
        Debug.Log("1111");
        // Needs ScreenAdaptEvent.Instance to be assigned already, which happens in that
        // component's Awake; while it is null this subscription throws.
        ScreenAdaptEvent.Instance.ChangeScreenRatio += ChangeScreenSize;
        
    }

    public void ChangeScreenSize(ScreenAdapt.ScreenRatioEnum ratioEnum)
    {
        // 4:3, 16:9 and 16:10 give a horizontal row, and 3:4, 9:16 and 10:16 give a vertical
        // column. Any other enum value leaves the layout as it is.
        switch (ratioEnum)
        {
            case ScreenAdapt.ScreenRatioEnum.Screen4To3:
                SetHorizontalLayoutGroup();
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen3To4:
                SetVerticalLayoutGroup();
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen16To9:
                SetHorizontalLayoutGroup();
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen9To16:
                SetVerticalLayoutGroup();
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen16To10:
                SetHorizontalLayoutGroup();
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen10To16:
                SetVerticalLayoutGroup();
                break;
        }
    }



    private void SetVerticalLayoutGroup()
    {
        if (horizontalLayoutGroup != null)
        {
            // The old group is removed immediately, so it is no longer attached when
            // the new one is added below.
            DestroyImmediate(horizontalLayoutGroup);
        }
        // Looking the group up again reuses a vertical group already on the object, so repeated
        // portrait events do not add a second one.
        verticalLayoutGroup = gameObject.GetComponent<VerticalLayoutGroup>();
        if (verticalLayoutGroup == null)
        {
            verticalLayoutGroup = gameObject.AddComponent< VerticalLayoutGroup>();
        }
        verticalLayoutGroup.padding = thisPadding;
        verticalLayoutGroup.spacing = thisSpacing;
    }


    private void SetHorizontalLayoutGroup()
    {
        if (verticalLayoutGroup != null)
        {
            // The field is cleared after the destroy, so this branch is skipped on later landscape
            // events until a vertical group is created again.
            DestroyImmediate(gameObject.GetComponent<VerticalLayoutGroup>());
            verticalLayoutGroup = null;
        }
        horizontalLayoutGroup = gameObject.GetComponent<HorizontalLayoutGroup>();
        if (horizontalLayoutGroup == null)
        {
            horizontalLayoutGroup = gameObject.AddComponent<HorizontalLayoutGroup>();
            
        }
        horizontalLayoutGroup.padding = thisPadding;
        horizontalLayoutGroup.spacing = thisSpacing;
    }


}
