/*
 * Drags an edge midpoint handle and carries both adjacent corner handles by the same offset, so
 * the whole edge slides. Each corner then recenters its own linked midpoints, and the view
 * rebuilds the perspective preview. UpdatePosition keeps the handle at the average of its two
 * corners, and it is also called when a corner moves on its own.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VelviTra.CupboardRecognition.PictureTransform
{
    public class LineCenterPointDragCtrl : MonoBehaviour, IDragHandler
    {
        public RectTransform imgRect;

        [NonSerialized] public RectTransform pointRect;

        //中点类型
        public LineCenterPointType pointType;

        private Vector2 lastPosition;
        private Vector2 lastPos;

        //     第一个角点
        public CornerPointDragCtrl cornerPoint1;

        //     第二个角点
        public CornerPointDragCtrl cornerPoint2;

        public void Init(Vector2 pos)
        {
            pointRect = GetComponent<RectTransform>();
            lastPos = pos;

            pointRect.anchoredPosition = pos;
            lastPosition = pos;
        }

        //更新中点位置
        public void UpdatePosition()
        {
            /**
             *           新中点=[点1+点2]/2
             */
            pointRect.anchoredPosition =
                (cornerPoint1.pointRect.anchoredPosition + cornerPoint2.pointRect.anchoredPosition) /
                2f;
            // Resetting lastPos here means the next drag delta is counted from the recomputed
            // midpoint rather than from an older drag position.
            lastPos = pointRect.anchoredPosition;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 tempPos = eventData.position;

            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(imgRect, tempPos, eventData.enterEventCamera,
                out localPos);

            //移动差值
            Vector2 tempDelta = Vector2.zero;

            pointRect.anchoredPosition = localPos;
            // Delta since the last recorded position. For example, a handle at (0,150) dragged to
            // (10,160) gives (10,10), and both corners shift by that amount.
            tempDelta = pointRect.anchoredPosition - lastPos;
            /**
             *   移动时，相邻的两个角点也跟着移动
             */

            cornerPoint1.UpdatePosition(tempDelta);
            //画线
            cornerPoint1.lineCenterP1.UpdatePosition();
            cornerPoint1.lineCenterP2.UpdatePosition();

            cornerPoint2.UpdatePosition(tempDelta);
            //画线
            cornerPoint2.lineCenterP1.UpdatePosition();
            cornerPoint2.lineCenterP2.UpdatePosition();

            // Recorded after the corner updates so the next OnDrag measures only new movement.
            lastPos = pointRect.anchoredPosition;

            PictureTransformView.Instance.PerspectiveRectTransform();
        }
    }
}
