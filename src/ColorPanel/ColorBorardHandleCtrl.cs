/*
 * Drives the saturation/value square of a color picker: a texture is painted for the current ring
 * hue, and pointer input moves a marker whose position inside the square is turned into a color.
 * BorardInit must run first, since it reads the square's size and places the marker from a given
 * color, and UpdateColorBorard repaints the square when the hue changes. Each marker move
 * recomputes BorardColor from the ring angle and the marker offset, copies the alpha of any open
 * preview view and pushes the color to it. Drag and hover events share the isInBorard flag, which
 * decides whether a drag moves the marker.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ColorPanel {
    public class ColorBorardHandleCtrl : MonoBehaviour, IDragHandler, IEventSystemHandler, IBeginDragHandler, IEndDragHandler, IPointerExitHandler, IPointerEnterHandler, IPointerDownHandler {

        /// <summary>
        /// Set in Awake; other controllers reach this component through it.
        /// </summary>
        public static ColorBorardHandleCtrl Instance;//单例

        [System.NonSerialized]
        public Color BorardColor = Color.white;//面板当前颜色值

        [Header("色板")]
        public Image ColorBorard;//色板部分

        [Header("色板选区")]
        public Image BorardHandleDragRectImg;

        [Header("色板浮标")]
        public RectTransform BorardHandle;

        private Image BorardHandleImg;//色板浮标

        /// <summary>
        /// Size of the square in its own units, cached in BorardInit. All position-to-color mapping
        /// divides by it, so it must be set before any painting or pointer handling.
        /// </summary>
        private Vector2 BorardRect;//色板大小

        /// <summary>
        /// Marker offset from the square's center, kept within plus or minus half the size on each
        /// axis.
        /// </summary>
        private Vector2 BorardhandlePos;//拖动面板坐标

        private Sprite BorardSprite;//色板贴图

        private Vector3 Hue;//拷贝色环Hue值

        private Vector3 HueHsv;//rgba转Hso

        [System.NonSerialized]
        public float huevalue;

        /// <summary>
        /// Cleared on pointer exit and drag end, and set on enter, begin drag and pointer down.
        /// OnDrag moves the marker only while it is true.
        /// </summary>
        bool isInBorard = true;//探测悬浮面板状态

        private void Awake()
        {
            Instance = this;//单例赋值
        }

        // 初始化
        public void BorardInit(Color color)
        {
            //面板参数初始化
            BorardRect = ColorBorard.rectTransform.sizeDelta;

            //初始化颜色
            BorardColor = color;
            // The square size must be read before this call, because the repaint sizes its texture
            // from BorardRect.
            UpdateColorBorard();//更换色相
            // Overwrites the hue triple that the repaint just wrote with the given color's own
            // HSV. Only saturation and value are used below.
            Color.RGBToHSV(BorardColor, out HueHsv.x, out HueHsv.y, out HueHsv.z);
            //面板部分
            BorardhandlePos.x = HueHsv.y * BorardRect.x - BorardRect.x / 2;
            BorardhandlePos.y = HueHsv.z * BorardRect.y - BorardRect.y / 2;

            // Saturation and value in 0..1 map to an offset from the center: with width 200 and
            // saturation 0.75, the x offset is 0.75*200-100=50.
            BorardHandle.anchoredPosition = BorardhandlePos;
            UpdateBorardHandleColor();//更换浮标颜色

            //预览
            ColorPanelView.Instance?.UpdateColor(BorardColor);
            ColorPanelNewView.Instance?.UpdateColor(BorardColor);

        }


        public void OnBeginDrag(PointerEventData eventData)
        {
            isInBorard = true;

            // The selection image catches raycasts only while a drag is running; OnEndDrag and
            // OnPointerDown switch it back off.
            BorardHandleDragRectImg.raycastTarget = true;

            // Starting a drag turns delete mode off on the card strip, which hides the cards'
            // delete buttons.
            if (ColorCardsShow.Instance != null)
            {
                    //删除打开的情况下拖拽
                if (ColorCardsShow.Instance.delectToggle.isOn)
                {
                    ColorCardsShow.Instance.delectToggle.isOn = false;
                }
            } 
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (isInBorard)
            {
                UpdateHandlePos(eventData);
            }
            if (ColorCardsShow.Instance != null)
            {
                    //删除打开的情况下拖拽
                if (ColorCardsShow.Instance.delectToggle.isOn)
                {
                    ColorCardsShow.Instance.delectToggle.isOn = false;
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            BorardHandleDragRectImg.raycastTarget = false;
            isInBorard = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A plain press moves the marker at once, so clicking the square picks a color without
            // dragging.
            UpdateHandlePos(eventData);

          
            BorardHandleDragRectImg.raycastTarget = false;
            isInBorard = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            isInBorard = false;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            isInBorard = true;
        }

        private void UpdateHandlePos(PointerEventData eventData)//浮标位置
        {

            Vector2 localpoint;
            // The clamp below to plus or minus half the size treats the local origin as the
            // square's center. The camera comes from the pointer event.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(ColorBorard.transform as RectTransform, eventData.position, eventData.enterEventCamera, out localpoint);
            //color x 
            BorardhandlePos.x = Mathf.Clamp(localpoint.x, -BorardRect.x / 2, BorardRect.x / 2);
            //color y
            BorardhandlePos.y = Mathf.Clamp(localpoint.y, -BorardRect.y / 2, BorardRect.y / 2);

            BorardHandle.anchoredPosition = BorardhandlePos;

            UpdateBorardHandleColor();//更换浮标颜色

            UpdatePreviewColor();//判断面板颜色更改

        }

        public void UpdateColorBorard()//色板变色
        {
            // The ring angle in degrees becomes a 0..1 hue, and the HSV round trip stores that hue
            // in HueHsv.x.
            Hue.x = RingHueHandleCtrl.Instance.angle / 360.0f;//归一化色相值 0-1
            Color.RGBToHSV(Color.HSVToRGB(Hue.x, 1, 1), out HueHsv.x, out HueHsv.y, out HueHsv.z);//hsv 转 RGB

            // The previous texture and sprite are destroyed before a new pair is built, so
            // repeated hue changes do not pile up textures made here.
            if (BorardSprite != null)
            {
                Destroy(BorardSprite.texture);
                Destroy(BorardSprite);
            }
            BorardSprite = Sprite.Create(new Texture2D((int)BorardRect.x, (int)BorardRect.y), new Rect(0.0f, 0.0f, BorardRect.x, BorardRect.y), new Vector2(0, 0));

            // Column i gets saturation i/width and row j gets value j/height. In a 200-wide
            // square, column 100 has saturation 0.5, and row 0 is black.
            for (int i = 0; i < BorardRect.x; i++)
            {
                for (int j = 0; j < BorardRect.y; j++)
                {
                    Color color = Color.HSVToRGB(HueHsv.x, (float)i / BorardRect.x, (float)j / BorardRect.y);//取色
                    BorardSprite.texture.SetPixel(i, j, color);
                }
            }

            // Apply uploads the pixels set above; without it the sprite shows none of them.
            BorardSprite.texture.Apply();//刷新面板
            ColorBorard.sprite = BorardSprite;//饱和度
            
        }

        public void UpdatePreviewColor()//判断面板颜色
        {
            // Reverses the mapping in BorardInit: an offset of 50 in a 200-wide square gives
            // saturation 50/200+0.5=0.75. The clamp in UpdateHandlePos keeps both results in 0..1.
            BorardColor = Color.HSVToRGB(RingHueHandleCtrl.Instance.angle / 360.0f, (BorardhandlePos.x / BorardRect.x) + 0.5f, (BorardhandlePos.y / BorardRect.y) + 0.5f);

            //拷贝颜色
            if (ColorPanelView.Instance != null)
            {
                BorardColor.a = ColorPanelView.Instance.nowColor.a;//保留当前透明度
                ColorPanelView.Instance.UpdateColor(BorardColor);
            }

            // When both views exist, each gets its own alpha, and BorardColor ends up with the
            // second view's alpha.
            if (ColorPanelNewView.Instance != null)
            {
                BorardColor.a = ColorPanelNewView.Instance.nowColor.a;
                ColorPanelNewView.Instance.UpdateColor(BorardColor);
            }
        }

        private void UpdateBorardHandleColor()
        {
            BorardHandleImg = BorardHandle.transform.GetComponent<Image>();
            // The upper-left quarter holds low-saturation, high-value colors near white, so the
            // marker turns black there to stay visible; elsewhere it is white.
            if (BorardhandlePos.y > 0 && BorardhandlePos.x < 0)
            {
                BorardHandleImg.color = Color.black;
            }
            else
            {
                BorardHandleImg.color = Color.white;
            }

        }


    }
}
