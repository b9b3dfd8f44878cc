/*
 * Places a hue handle on a color ring, either from pointer input or from a given color, and keeps
 * the hue in `angle` as degrees from 0 to 360. Pointer down and drag convert the screen point to
 * ring-local coordinates, derive the angle, move the handle onto a circle of radius Ridus, tint it
 * with the opposite hue and then ask ColorBorardHandleCtrl to refresh its board and preview.
 * RingInit and UpdateRingHandlePos set the handle from a hue without notifying the board. Awake
 * caches both rect widths, so their sizes must already be final then.
 */
namespace ColorPanel
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class RingHueHandleCtrl : MonoBehaviour, IBeginDragHandler,
        IEventSystemHandler,
        IDragHandler,
        IEndDragHandler,
        IPointerEnterHandler,
        IPointerDownHandler
    {
        public static RingHueHandleCtrl Instance;

        [Header("色环滑块")]
        public Image RingHueHandle;

        [Header("色环")]
        public Image ringHue;

        [Header("色环可拖拽区")]
        public Image RingHueDragRectImg;

        /// <summary>
        /// Ring center to handle center: half the ring width minus half the handle width, e.g. 200
        /// and 20 give 90.
        /// </summary>
        private float Ridus;
        private float w, W;
        [NonSerialized]
        public float angle;
        private Color HandleColor;
        [NonSerialized]
        public Color RingColor = Color.white;
        /// <summary>
        /// Drag updates are applied only while this is true; pointer down, enter and begin-drag set
        /// it and end-drag clears it.
        /// </summary>
        private bool isInRingRect;

        // 这个脚本不直接绑定到面板，需要时由外部进行初始化
        public void RingInit(Color initcolor)
        {
            RingColor = initcolor;
            // Only hue is used; h from 0–1 becomes 0–360 degrees.
            Color.RGBToHSV(RingColor, out float h, out float s, out float v);
            angle = h * 360;

            UpdateRingHandlePos(angle);
        }

        private void Awake()
        {
            Instance = this;
            w = RingHueHandle.rectTransform.rect.width;
            W = ringHue.rectTransform.rect.width;
            Ridus = W / 2 - w / 2;
            angle = 0;
            UpdataHandleColor();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            isInRingRect = true;
            // The drag area takes raycasts only for the length of a drag and is switched off again
            // on pointer down and end drag.
            RingHueDragRectImg.raycastTarget = true;
            if (ColorCardsShow.Instance != null && ColorCardsShow.Instance.delectToggle.isOn)
            {
                ColorCardsShow.Instance.delectToggle.isOn = false;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (isInRingRect)
            {
                UpdateRingHueHandlePos(eventData);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            UpdateRingHueHandlePos(eventData); // 点击位置
            RingHueDragRectImg.raycastTarget = false; // 如果让拖拽区域有射线，会影响到方框面板的对应的点击事件
            isInRingRect = true;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            RingHueDragRectImg.raycastTarget = false; // 如果让拖拽区域有射线，会影响到方框面板与颜色卡那边的点击事件
            isInRingRect = false;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            isInRingRect = true;
        }

        public void UpdateRingHueHandlePos(PointerEventData eventData)
        {
            //获得鼠标位置在Ring中的Vector2值
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                ringHue.transform as RectTransform,
                eventData.position,
                eventData.enterEventCamera,
                out Vector2 localPoint);

            // With x mirrored, 180 minus atan2 measures counter-clockwise from local +x: a point
            // at (10, 0) gives 180 − 180 = 0 and one at (0, 10) gives 90, so results fall between
            // 0 and 360.
            localPoint.x = -localPoint.x; // 修正X值
            angle = 180 - Mathf.Atan2(localPoint.y, localPoint.x) * Mathf.Rad2Deg; // -x -> +x
            float x = Mathf.Cos(angle * Mathf.PI / 180) * Ridus;
            float y = Mathf.Sin(angle * Mathf.PI / 180) * Ridus;

            UpdataHandleColor();
            RingHueHandle.rectTransform.anchoredPosition = new Vector2(x, y);
            ColorBorardHandleCtrl.Instance.UpdateColorBorard();
            ColorBorardHandleCtrl.Instance.UpdatePreviewColor();
        }

        private void UpdataHandleColor()
        {
            // Hue shifted by half a turn for contrast, e.g. angle 90 gives 0.25 and a handle hue
            // of 0.75.
            var a = angle / 360;
            if (a > 0.5)
                HandleColor = Color.HSVToRGB(a - 0.5f, 1, 1);
            else
                HandleColor = Color.HSVToRGB(a + 0.5f, 1, 1);

            RingHueHandle.color = HandleColor;
        }

        // 外部进行位置更新
        public void UpdateRingHandlePos(float a)
        {
            float x = Mathf.Cos(a * Mathf.PI / 180) * Ridus;
            float y = Mathf.Sin(a * Mathf.PI / 180) * Ridus;

            UpdataHandleColor();
            RingHueHandle.rectTransform.anchoredPosition = new Vector2(x, y);
        }
    }
}
