/*
 * Switches the picker between three modes chosen by a dropdown: 0 for the hue ring with its
 * square, 1 for RGB sliders and 2 for color temperature. It does this by toggling each mode's
 * GameObjects. ln holds the current index, and Init and UpdateView send a color only to the
 * controls of that mode. When the mode changes, UpdatePanelView seeds the newly shown controls
 * from the color the other controllers hold, so the picked color carries across modes, except into
 * temperature mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ColorPanel
{
    public class ColorPlaneDropDownctrl : MonoBehaviour
    {
        public static ColorPlaneDropDownctrl Instance;

        [Header("面板")]

        [Header("色环")]
        public List<GameObject> RingList;

        [Header("RGB")]
        public List<GameObject> RGBList;

        [Header("色温")]
        public List<GameObject> KelvinList;

        [Header("下拉框")]
        public Dropdown SwitchDrop;

        bool isRingHue;
        bool isRGB;
        bool isKelvin;

        bool isinit=true;

        /// <summary>
        /// Starts at 0, ring mode, and here only the dropdown listener changes it.
        /// </summary>
        [System.NonSerialized]
        public  int ln;

        private Color color=Color.white;

        private void Awake()
        {
            Instance = this;
        }
        public void Init(Color initColor)
        {
            switch (ln)
            {
                // The ring must be set before the square, since the square's repaint reads the
                // ring angle for its hue.
                case 0:
                    RingHueHandleCtrl.Instance.RingInit(initColor);
                    ColorBorardHandleCtrl.Instance.BorardInit(initColor);
                    break;

                case 1:
                    RGBSlidersAndIptfiledsCtrl.Instance.RGBInit(initColor);
                    break;

                case 2:
                    KelvinCtrl.Instance.KelvinInit(initColor);
                    break;
            }
        }
        private void RingHueSet(bool state)
        {
            foreach (var p in RingList)
            {
                p.SetActive(state);
            }
        }
        
        private void RGBSet(bool state)
        {
            foreach (var r in RGBList)
            {
                r.SetActive(state);
            }
        }
        
        private void KelvinSet(bool state)
        {
            foreach (var k in KelvinList)
            {
                k.SetActive(state);
            }
        }

        // Start is called before the first frame update
        private void Start()
        {
            SwitchDrop.onValueChanged.AddListener(delegate (int i) {
                // Selecting the mode already shown does nothing.
                if (i == ln)
                {
                    return;
                }
                
                ln = i;
                switch(i)
                {
                    case 0:
                        // Exactly one of the three flags is set after each change, so
                        // UpdatePanelView runs one branch.
                        isRingHue = true;
                        isRGB = false;
                        isKelvin = false;

                        RingHueSet(true);
                        RGBSet(false);
                        KelvinSet(false);


                        UpdatePanelView();
                        break;
                        

                    case 1:
                        isRGB = true;
                        isRingHue = false;
                        isKelvin = false;

                        RingHueSet(false);
                        RGBSet(true);
                        KelvinSet(false);


                        UpdatePanelView();
                        break;

                    case 2:
                        isRGB = false;
                        isRingHue = false;
                        isKelvin = true;

                        RingHueSet(false);
                        RGBSet(false);
                        KelvinSet(true);


                        UpdatePanelView();
                        break;
                }
            });
        }
        // 更换面板
        private void UpdatePanelView()
        {
            if(isRingHue)
            {
                // Ring mode is seeded from the RGB controller's color whichever mode was left, and
                // RGB mode from the square's color.
                color = RGBSlidersAndIptfiledsCtrl.Instance.rgbColor;

                RingHueHandleCtrl.Instance.RingInit(color);
                ColorBorardHandleCtrl.Instance.BorardInit(color);
            }

            if (isRGB)
            {
                color = ColorBorardHandleCtrl.Instance.BorardColor;
                RGBSlidersAndIptfiledsCtrl.Instance.RGBInit(color);
            }
            if(isKelvin)
            {
                // Temperature mode gets a fixed color; KelvinInit does not use its argument and
                // resets the slider to its minimum.
                KelvinCtrl.Instance.KelvinInit(new Color(1,0.42745098f,0,1));
            }
        }

        //推荐色
        public void UpdateView(Color recommendcolor)
        {
            // Same dispatch as Init, used when a color comes from outside the mode controls, such
            // as a recommended swatch or the restore button.
            color=recommendcolor;
            switch(ln)
            {
                case 0:
                    RingHueHandleCtrl.Instance.RingInit(color);
                    ColorBorardHandleCtrl.Instance.BorardInit(color);
                    break;

                case 1:
                    RGBSlidersAndIptfiledsCtrl.Instance.RGBInit(color);
                    break;

                case 2:
                    KelvinCtrl.Instance.KelvinInit(color);
                    break;
            }
        }

    }
}
