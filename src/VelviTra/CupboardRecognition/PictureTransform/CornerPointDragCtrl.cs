/*
 * Moves one corner handle of the crop quadrilateral under the pointer. It converts the screen
 * point into imgRect's local space and writes it as the handle's anchored position. It then
 * recenters the two edge midpoints linked to this corner, asks PictureTransformView to redo the
 * perspective preview, and records the corner's offset from where Init placed it. Init must run
 * first because it fetches pointRect.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VelviTra.CupboardRecognition.PictureTransform
{
    public class CornerPointDragCtrl : MonoBehaviour, IDragHandler
    {
        public RectTransform imgRect;

        [NonSerialized] public RectTransform pointRect;

        public ContourPointType pointType;

        public LineCenterPointDragCtrl lineCenterP1;
        public LineCenterPointDragCtrl lineCenterP2;

        private Vector2 lastPos;

        /// <summary>
        /// lastPos is set only here, so the delta written during drags is measured from this start
        /// point, not from the previous drag event.
        /// </summary>
        public void Init(Vector2 pos)
        {
            lastPos = pos;

            pointRect = GetComponent<RectTransform>();
            pointRect.anchoredPosition = pos;
        }

        public void UpdatePosition(Vector2 delta)
        {
            // Shifts by a relative amount; a midpoint drag uses this to carry the corner along
            // with it.
            pointRect.anchoredPosition += delta;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 tempPos = eventData.position;

            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(imgRect, tempPos, eventData.enterEventCamera,
                out localPos);

            pointRect.anchoredPosition = localPos;

            //同时处理已存在的中点
            lineCenterP1.UpdatePosition();
            lineCenterP2.UpdatePosition();

            PictureTransformView.Instance.PerspectiveRectTransform();
            switch (pointType)
            {
                case ContourPointType.ld:
                    PictureTransformView.Instance.ldDelta = pointRect.anchoredPosition - lastPos;
                    break;

                case ContourPointType.lu:
                    PictureTransformView.Instance.luDelta = pointRect.anchoredPosition - lastPos;

                    break;

                case ContourPointType.ru:
                    PictureTransformView.Instance.ruDelta = pointRect.anchoredPosition - lastPos;

                    break;

                case ContourPointType.rd:
                    PictureTransformView.Instance.rdDelta = pointRect.anchoredPosition - lastPos;

                    break;
            }
        }
    }
}
