/*
 * Closes a popup when a click lands outside its rectangles. Update records where a left or right
 * button went down, and on release hit-tests the pointer against popupRectTransforms; on a miss it
 * deactivates the GameObject and fires CloseEvent. Start must run first to fill empty slots and
 * pick the camera.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//判断点击物体以内的点击
//如果脱离范围 调用关闭
public class AutoCloseRect : MonoBehaviour
{
    /// <summary>
    /// Rectangles counted as inside; at Start, null entries or an empty array fall back to this
    /// object's own RectTransform.
    /// </summary>
    public RectTransform[] popupRectTransforms;
    Camera _camera;
    public System.Action CloseEvent;
    void Start()
    {
        //未添加
        if (popupRectTransforms == null || popupRectTransforms.Length == 0)
        {
            popupRectTransforms = new RectTransform[1];
            popupRectTransforms[0] = GetComponent<RectTransform>();
        }
        else
        {
            for (int i = 0; i < popupRectTransforms.Length; i++)
            {
                if (popupRectTransforms[i] == null) popupRectTransforms[i] = GetComponent<RectTransform>();
            }
        }
        // For other render modes _camera stays null, which RectTransformUtility expects for
        // overlay canvases.
        if (UIMgr.UICanvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            _camera = UIMgr.UICanvas.worldCamera;
        }
    }
    Vector2 buttonDownPos;
    void Update()
    {

        if (UnityEngine.Input.GetMouseButtonDown(0) || UnityEngine.Input.GetMouseButtonDown(1))
        {
            buttonDownPos = UnityEngine.Input.mousePosition;
        }

        if (UnityEngine.Input.GetMouseButtonUp(0) || UnityEngine.Input.GetMouseButtonUp(1))
        {
            // A press and release more than 10 pixels apart counts as a drag, so it never closes
            // the popup.
            if (Vector2.Distance(buttonDownPos, UnityEngine.Input.mousePosition) > 10) return;
            bool isTarget = false;
            foreach (var rect in popupRectTransforms)
            {
                if (rect == null) continue;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, UnityEngine.Input.mousePosition, _camera, out Vector2 pos);
                if (rect.rect.Contains(pos))
                {
                    isTarget = true;
                    break;
                }
            }
            if (!isTarget)
            {
                gameObject.SetActive(false);
                CloseEvent?.Invoke();
            }
        }
    }
}
