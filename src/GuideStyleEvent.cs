/*
 * Waits for the player to carry out one guide step's gesture and then runs a callback. Open sets
 * the model viewer's event camera depth and the event mask from the step's layer, stores the step
 * and callback, activates the object and calls Init. Init takes a reference value from the step's
 * GuideTag and starts EventDetection. That coroutine checks the tagged transform every frame
 * against the step's operation and threshold: movement along a local axis, rotation about an axis,
 * orthographic zoom, or a state reported by an editor view. Close restores the camera depth,
 * clears the stored step and callback, and deactivates the object.
 */
using UnityEngine;
using ZalreRen;
using System;
using System.Collections;

/// <summary>
/// 引导等待事件
/// </summary>
public class GuideStyleEvent : MonoBehaviour
{
    /// <summary>
    /// Invoked once, when EventDetection's loop ends; Open replaces it and Close sets it back to
    /// null.
    /// </summary>
    private Action CallBack;

    private NoviceGuideView noviceGuideView;

    /// <summary>
    /// Reference value captured in Init: a world position for operation codes 1 to 3 and local
    /// Euler angles for 4 to 6. The position checks move it along with wrong-way motion.
    /// </summary>
    private Vector3? initV3Value;
    /// <summary>
    /// Reference orthographic size for operation code 7; the zoom check shifts it to the smallest
    /// or largest size seen so far.
    /// </summary>
    private float? initFloatValue;

    /// <summary>
    /// Step being watched; EventDetection reads its operation and threshold value on every frame.
    /// </summary>
    private GuideStep currGuideStep;
    public RectTransform eventMask;//事件遮罩
    void Awake()
    {
        noviceGuideView = gameObject.GetComponentInParent<NoviceGuideView>();
        if (App.Instance.renderingPipeline == ZalrerenRenderingPipeline.HDRP)
        {
            // ReferenceEquals tests only the C# reference and bypasses Unity's overloaded null
            // check, so EventDownpass is added whenever a mask is assigned in the Inspector.
            if (!ReferenceEquals(eventMask, null))
                UITools.AddMissingComponent<EventDownpass>(eventMask);
        }
    }
    public void Close()
    {
        // Puts the model viewer's event camera back to depth 40, the same value Open uses for
        // non-zero layers.
        if(ModelViewer.ActivateModelViewer!=null&& ModelViewer.ActivateModelViewer.eventCamera!=null)
            ModelViewer.ActivateModelViewer.eventCamera.depth = 40;

        CallBack = null;
        initV3Value = null;
        currGuideStep = null;
        StopCoroutine("EventDetection");
        gameObject.SetActive(false);
    }

    public void Open(GuideStep guideStep, Action _CallBack)
    {
        // A missing step or event only logs a message; the object is not activated and the
        // callback is neither stored nor run.
        if (guideStep == null || guideStep.stateEvent == null)
        {
            Debug.Log("事件无内容");
            return;
        }
        // Layer 0 raises the model viewer's event camera to depth 60 and shows the event mask; any
        // other layer sets depth 40 and hides the mask.
        if (guideStep.stateEvent.layer == 0)
        {
            if (ModelViewer.ActivateModelViewer != null && ModelViewer.ActivateModelViewer.eventCamera != null)
                ModelViewer.ActivateModelViewer.eventCamera.depth = 60;
            eventMask.gameObject.SetActive(true);
        }
        else 
        {
            if (ModelViewer.ActivateModelViewer != null && ModelViewer.ActivateModelViewer.eventCamera != null)
                ModelViewer.ActivateModelViewer.eventCamera.depth = 40;
            eventMask.gameObject.SetActive(false);
        }
        this.currGuideStep = guideStep;
        this.CallBack = _CallBack;
        // The object must be active before Init is called, because Init starts a coroutine and
        // Unity cannot start one on an inactive GameObject.
        gameObject.SetActive(true);
        this.Init(guideStep);
    }

    void Init(GuideStep guideStep)
    {
        if (guideStep != null && guideStep.stateEvent != null)
        {
            // Without a GuideTag for the step, no reference is taken and no coroutine starts, so
            // the callback never runs.
            GuideTag tag = SingletonMono<GuideManager>.Instance.GetGuideTag(guideStep);
            if (tag != null)
            {
                //初始化参考值
                switch (guideStep.stateEvent.operation)
                {
                    // Codes 1 to 3 record the world position, codes 4 to 6 the local Euler angles,
                    // and code 7 the orthographic size of a Camera on the tagged object. Other
                    // codes record nothing.
                    case 1:
                        initV3Value = tag.transform.position;
                        break;
                    case 2:
                        initV3Value = tag.transform.position;
                        break;
                    case 3:
                        initV3Value = tag.transform.position;
                        break;
                    case 4:
                        initV3Value = tag.transform.localEulerAngles;
                        break;
                    case 5:
                        initV3Value = tag.transform.localEulerAngles;
                        break;
                    case 6:
                        initV3Value = tag.transform.localEulerAngles;
                        break;
                    case 7:
                        initFloatValue = tag.gameObject.GetComponent<Camera>().orthographicSize;
                        break;
                }
                StartCoroutine(EventDetection(tag.transform));
            }
        }
    }

    IEnumerator EventDetection(Transform tran)
    {
        bool isOK = false;
        while (!isOK)
        {
            // Because the loop yields first, the first check runs on the frame after Init.
            yield return null;
            Vector3 vOriGuide;
            float fOriGuide;
            Vector3 curPos;
            UICfg uiLink;
            switch (currGuideStep.stateEvent.operation)
            {
                case (int)OperationType.verticalPosition:
                    // InverseTransformPoint expresses the starting point in the object's current
                    // local frame, so moving the object forward along its local x puts that point
                    // at a negative x. Example with value 2 and unit scale: after a move of 2.5
                    // along local x, curPos.x is -2.5, which is below -2, so the step completes.
                    // Motion the other way makes curPos.x positive, and the reference then follows
                    // the object so that backtracking is not counted.
                    curPos = tran.InverseTransformPoint(initV3Value.Value);
                    if (currGuideStep.stateEvent.value > 0)
                    {
                        if (curPos.x < -currGuideStep.stateEvent.value)
                            isOK = true;
                        if (curPos.x > 0)
                            initV3Value = tran.position;
                    }
                    else
                    {
                        // A negative value asks for motion toward local -x instead. With value -2,
                        // curPos.x must exceed 2.
                        if (curPos.x > -currGuideStep.stateEvent.value)
                            isOK = true;
                        if (curPos.x < 0)
                            initV3Value = tran.position;
                    }
                    break;
                case (int)OperationType.horizontalPosition:
                    // Same test as the x case, applied to the local y axis.
                    curPos = tran.InverseTransformPoint(initV3Value.Value);
                    if (currGuideStep.stateEvent.value > 0)
                    {
                        if (curPos.y < -currGuideStep.stateEvent.value)
                            isOK = true;
                        if (curPos.y > 0)
                            initV3Value = tran.position;
                    }
                    else
                    {
                        if (curPos.y > -currGuideStep.stateEvent.value)
                            isOK = true;
                        if (curPos.y < 0)
                            initV3Value = tran.position;
                    }
                    break;
                case (int)OperationType.forwardPosition:
                    // Same test applied to the local z axis.
                    curPos = tran.InverseTransformPoint(initV3Value.Value);
                    if (currGuideStep.stateEvent.value > 0)
                    {
                        if (curPos.z < -currGuideStep.stateEvent.value)
                            isOK = true;
                        if (curPos.z > 0)
                            initV3Value = tran.position;
                    }
                    else
                    {
                        if (curPos.z > -currGuideStep.stateEvent.value)
                            isOK = true;
                        if (curPos.z < 0)
                            initV3Value = tran.position;
                    }
                    break;
                case (int)OperationType.Xrotate:
                    // localEulerAngles wraps at 0/360, so the difference is taken as the shortest
                    // angle between the two values.
                    vOriGuide = tran.localEulerAngles;
                    // Example: reference 350 and current 10 give a DeltaAngle of 20, so with value
                    // 15 the step completes. The direction of rotation does not matter.
                    if (Mathf.Abs(Mathf.DeltaAngle(initV3Value.Value.x, vOriGuide.x)) > currGuideStep.stateEvent.value)
                        isOK = true;
                    break;
                case (int)OperationType.Yrotate:
                    vOriGuide = tran.localEulerAngles;
                    if (Mathf.Abs(Mathf.DeltaAngle(initV3Value.Value.y, vOriGuide.y)) > currGuideStep.stateEvent.value)
                        isOK = true;
                    break;
                case (int)OperationType.Zrotate:
                    vOriGuide = tran.localEulerAngles;
                    if (Mathf.Abs(Mathf.DeltaAngle(initV3Value.Value.z, vOriGuide.z)) > currGuideStep.stateEvent.value)
                        isOK = true;
                    break;
                case (int)OperationType.zoom:
                    fOriGuide = tran.GetComponent<Camera>().orthographicSize;
                    if (currGuideStep.stateEvent.value > 0)
                    {
                        // A positive value asks for the orthographic size to grow by more than
                        // value above the lowest size seen. Example: start 5, value 2; zooming in
                        // to 4 moves the reference to 4, and then reaching 6.5 gives 2.5 > 2,
                        // which completes the step.
                        if (fOriGuide - initFloatValue > currGuideStep.stateEvent.value)
                            isOK = true;
                        else
                            initFloatValue = Mathf.Min(fOriGuide, initFloatValue.Value);
                    }
                    else
                    {
                        // A negative value mirrors this: the size must fall by more than the
                        // absolute value below the highest size seen.
                        if (initFloatValue - fOriGuide > -currGuideStep.stateEvent.value)
                            isOK = true;
                        else
                            initFloatValue = Mathf.Max(fOriGuide, initFloatValue.Value);
                    }
                    break;
                case (int)OperationType.SwitchCameraTopViewCmd:
                    // Completes once the cached EditorView exists and its top-view wall manager
                    // getter returns non-null; while no view is cached, the loop keeps waiting.
                    uiLink = UIMgr.Instance.GetCacheUI("EditorView");
                    if (uiLink != null)
                    {
                        EditorView eview = uiLink.instance.GetComponent<EditorView>();
                        if (eview != null && eview.GuideHouse_Get_NewWallMng_Top() != null)
                            isOK = true;
                    }
                    break;
                case (int)OperationType.ModelClickSelected:
                    // Completes when the cached PlateEditorView reports GuideHouse_Check_2DIsDraw
                    // as false.
                    uiLink = UIMgr.Instance.GetCacheUI("PlateEditorView");
                    if (uiLink != null)
                    {
                        PlateEditorView peview = uiLink.instance.GetComponent<PlateEditorView>();
                        if (peview != null && !peview.GuideHouse_Check_2DIsDraw())
                            isOK = true;
                    }
                    break;
                // Other codes never set isOK, so the loop keeps polling until the object is
                // deactivated.
                default:
                    break;
            }
           
        }
        // The callback runs once, after the loop ends; this component does not close itself.
        CallBack?.Invoke();
    }

}
