/*
 * Relays a carousel page's enter and exit events to every ChartAnimEffectCtl under this object.
 * Awake subscribes to the nearest CarouseItem at or above this object, and OnDestroy unsubscribes.
 * Each relay call rescans the children first. Start also looks up a CanvasGroup among the parents
 * and stores it in canvasGroup.
 */
using UnityEngine;

public class ChartAnimManger : MonoBehaviour
{
    private ChartAnimEffectCtl[] chartAnimEffectCtls;
    private CanvasGroup canvasGroup;

    private CarouseItem carouseItem;

    private void Awake()
    {
        // GetComponentInParent checks this object first, then its ancestors.
        carouseItem = carouseItem ?? GetComponentInParent<CarouseItem>();
        if (carouseItem != null)
        {
            carouseItem.EVT_Enter += EnterAnimation;
            carouseItem.EVT_Exit += ExitAnimation;
        }
    }


    public void Init()
    {
        chartAnimEffectCtls = this.gameObject.GetComponentsInChildren<ChartAnimEffectCtl>();
    }

    private void OnDestroy()
    {
        if (carouseItem != null)
        {
            carouseItem.EVT_Enter -= EnterAnimation;
            carouseItem.EVT_Exit -= ExitAnimation;
        }
    }

    private void Start()
    {
        TraverseParent(  transform);
    }

    private void TraverseParent(Transform tran)
    {
        // Every call searches from this object's own transform. When nothing is found, the method
        // recurses up through tran's parents until one has no parent.
        canvasGroup = transform.GetComponentInParent<CanvasGroup>() ?? null;
        if (canvasGroup != null)
        {
            return;
        }
        else
        {
            if (tran.parent != null)
            {
                TraverseParent(tran.parent);
            }

            return;
        }
    }


    public void EnterAnimation()
    {
        // Rescanning here reaches controllers added after Awake. Inactive ones are skipped because
        // includeInactive is not passed.
        Init();
        for (int i = 0; i < chartAnimEffectCtls.Length; i++)
        {
            chartAnimEffectCtls[i].EnterAnimation();
        }
    }

    public void ExitAnimation()
    {
        Init();
        for (int i = 0; i < chartAnimEffectCtls.Length; i++)
        {
            chartAnimEffectCtls[i].ExitAnimation();
        }
    }
}
