using UnityEngine;
using UnityEngine.EventSystems;

namespace VelviTra.HouseTypeRecognition
{
    /// <summary>
    /// 裁剪框: a frame over the picture that is dragged by an edge or corner to resize it, or by
    /// its middle to move it, and always stays inside the picture. Rect is the frame as x, y, width
    /// and height in picture pixels from the top left, the way the views cut their Mat.
    /// </summary>
    public class DragDirectionCtrl : MonoBehaviour, IBeginDragHandler, IDragHandler
    {
        public static DragDirectionCtrl Instance;

        /// <summary>
        /// x, y, width, height of the frame in pixels of the picture, y down from its top.
        /// </summary>
        public static Vector4 Rect => Instance.rect;

        [Header("图片区域")]
        public RectTransform area;
        [Header("裁剪框")]
        public RectTransform frame;
        [Header("边缘拖拽宽度")]
        public float edgeWidth = 20;
        [Header("最小尺寸")]
        public float minSize = 20;

        Vector4 rect;
        bool dragLeft, dragRight, dragTop, dragBottom;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The frame covers the whole picture again.
        /// </summary>
        public void Init()
        {
            var size = area.rect.size;
            rect = new Vector4(0, 0, size.x, size.y);
            Apply();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Which edges the press is near decides what the drag moves; none of them moves all.
            Vector2 p = ToArea(eventData.position - eventData.delta);
            dragLeft = Mathf.Abs(p.x - rect.x) <= edgeWidth;
            dragRight = !dragLeft && Mathf.Abs(p.x - (rect.x + rect.z)) <= edgeWidth;
            dragTop = Mathf.Abs(p.y - rect.y) <= edgeWidth;
            dragBottom = !dragTop && Mathf.Abs(p.y - (rect.y + rect.w)) <= edgeWidth;
        }

        public void OnDrag(PointerEventData eventData)
        {
            float scale = area.lossyScale.x == 0 ? 1 : area.lossyScale.x;
            Vector2 d = new Vector2(eventData.delta.x, -eventData.delta.y) / scale;
            var size = area.rect.size;
            float left = rect.x, top = rect.y, right = rect.x + rect.z, bottom = rect.y + rect.w;
            if (!dragLeft && !dragRight && !dragTop && !dragBottom)
            {
                float dx = Mathf.Clamp(d.x, -left, size.x - right);
                float dy = Mathf.Clamp(d.y, -top, size.y - bottom);
                left += dx; right += dx; top += dy; bottom += dy;
            }
            else
            {
                if (dragLeft) left = Mathf.Clamp(left + d.x, 0, right - minSize);
                if (dragRight) right = Mathf.Clamp(right + d.x, left + minSize, size.x);
                if (dragTop) top = Mathf.Clamp(top + d.y, 0, bottom - minSize);
                if (dragBottom) bottom = Mathf.Clamp(bottom + d.y, top + minSize, size.y);
            }
            rect = new Vector4(left, top, right - left, bottom - top);
            Apply();
        }

        /// <summary>
        /// A screen point in picture pixels from the top left.
        /// </summary>
        Vector2 ToArea(Vector2 screen)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(area, screen, null, out Vector2 local);
            var r = area.rect;
            return new Vector2(local.x - r.xMin, r.yMax - local.y);
        }

        void Apply()
        {
            frame.anchorMin = frame.anchorMax = frame.pivot = new Vector2(0, 1);
            frame.anchoredPosition = new Vector2(rect.x, -rect.y);
            frame.sizeDelta = new Vector2(rect.z, rect.w);
        }
    }
}
