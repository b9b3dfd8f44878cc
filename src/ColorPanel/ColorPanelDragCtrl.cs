/*
 * Lets the user drag the color panel around the canvas. Pointer deltas are divided by the canvas
 * scale factor to get canvas units, added to a stored position, clamped and written to Area. The
 * limits come from the canvas and parent sizes in Start, and the start position is the one
 * ColorPanelView saved on the last close.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ColorPanel{

    public class ColorPanelDragCtrl : MonoBehaviour,  IDragHandler, IEventSystemHandler, IPointerDownHandler
    {
        public RectTransform Area;//面板父级

        private Canvas canvas;//母体edtiro视窗

        private Vector2 cavasRect;//editor窗口

        [System.NonSerialized]
        public  Vector2 pos;//窗口坐标;

        private  Vector2 AreaSize;//读取面板窗口大小

        [System.NonSerialized]
        public float xlimit;//窗口x轴
        [System.NonSerialized]
        public float ylimit;//窗口y轴

        private void Start()
        {
            canvas=UIMgr.UICanvas;
            cavasRect=canvas.GetComponent<RectTransform>().sizeDelta;

            AreaSize=transform.parent.GetComponent<RectTransform>().sizeDelta;//读取parent

            // Half the spare room: a 1920x1080 canvas and a 400x600 panel give xlimit 760 and
            // ylimit 240, so x stays in 0..1520 and y in -240..240.
            xlimit=(cavasRect.x-AreaSize.x)/2;//值取半
            ylimit=(cavasRect.y-AreaSize.y)/2;

            pos=ColorPanelView.panelPosition;



            
            
        }

        public void OnDrag(PointerEventData eventData)
        {
            
            pos+=eventData.delta/canvas.scaleFactor;
            

            pos.x=Mathf.Clamp(pos.x,0,xlimit*2);//面板出视口边界处理
            pos.y=Mathf.Clamp(pos.y,-ylimit,ylimit);

           
    
            Area.anchoredPosition=pos;

            
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Area.SetAsLastSibling();
        }
    }
}
