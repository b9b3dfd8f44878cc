/*
 * Each color card is a button: clicking it loads the card's own image color into the main picker
 * and turns delete mode off, and its delete button destroys the card's GameObject immediately.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ColorPanel{
    public class ColorCardsCtrl : MonoBehaviour{

     

        private Button SetColorButton;

        public Toggle ColorDelectToggle;

        public Button DelectButton;

        void Start()
        {
            SetColorButton=GetComponent<Button>();
            SetColorButton.onClick.AddListener(()=>{

                ColorPanelView.Instance?.INIT(GetComponent<Image>().color);
                ColorCardsShow.Instance.delectToggle.isOn=false;//关闭删除开关

            });
            DelectButton.onClick.AddListener(delegate { DestroyImmediate(gameObject); });
        }

        
    }
}
