/*
 * Hosts the color picker window. Callers hand over a start color and callbacks, and every edit
 * from the sub-controls comes back through UpdateColor, which refreshes the preview and calls
 * CallBack at once. The confirm, restore and close buttons end the session through CloseBack and
 * UIMgr. On open, it restores the last window position and loads saved color cards from a JSON
 * file; on close, it writes the current cards back and stores the position. Cards are kept as
 * eight-digit uppercase RRGGBBAA hex strings, made and parsed by the conversion helpers at the
 * end.
 */
using UnityEngine;
using UnityEngine.UI;
using CommFun;
using ZalreRen;
using DG.Tweening;
using System.IO;
using System;

namespace ColorPanel{
    public class ColorPanelView : UIBase
    {

        public static ColorPanelView Instance;

        [Header("拖拽窗口")]
        public RectTransform windowRec;

        public System.Action<bool,Color> CloseBack;

        [Header("预览")]
        public Image preViewImg;

        [Header("还原按钮")]
        public Button recoverColor;

        [Header("确定按钮")]
        public Button determineButton;

        /// <summary>
        /// Set by PostObjColor. INIT uses it to decide whether the panel's own background catches
        /// clicks and whether clicking it closes the panel.
        /// </summary>
        [System.NonSerialized]
        public bool isMask;
        private Button closeButton;

        [System.NonSerialized]
        public Color defaultColor=Color.white;//初始化颜色,需外部定义
         [System.NonSerialized]
        public Color nowColor=Color.white;//当前颜色

        public System.Action<Color> CallBack;

        [System.NonSerialized]
        public static Vector2 panelPosition;//记录上一次位置

        /// <summary>
        /// Set at the start of CreadCards and cleared by the add button. While it is true,
        /// AddColorCard skips its duplicate check.
        /// </summary>
        [System.NonSerialized]
        public bool isRead;//通讯锁

        //读取类
        public CardsInfo readCardsInfo;

        [Header("添加色卡")]
        public Button addCardButton;

        [Header("色卡选区开关")]
        public Toggle colorCardShowToggle;

        private Color cardColor;

        #region 数据通讯
      
        private  void Awake()
        {
            Instance=this;
        }
        
        public override void  OnOpen()
        {
            //窗口位置
            windowRec.anchoredPosition=panelPosition;

            // Without the file, the card strip is left as it is.
            if (File.Exists(CommFuns.GetFileLoadOutPath("SystemConfig/ColorConfig.json")))
            {
                readCardsInfo = ZalreRen.JsonHelper.ConvertClass<CardsInfo>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath("SystemConfig/ColorConfig.json")));
                CreadCards();
            }
            else
            {
                   print("文件不存在!");
            }
            


        }
         //面板关闭
        public override void OnClose()
        {
            // The cards are saved on every close, before the position is stored.
            SaveCardsInfo();//存档

            //窗口位置保存
            panelPosition=windowRec.anchoredPosition;
        }


        #endregion


        /// <summary>
        /// Sends the color to whichever mode the dropdown shows, then to the preview and CallBack,
        /// and applies isMask to the background and the close button.
        /// </summary>
        public void  INIT(Color defColor)//外部调用初始化
        {
            ColorPlaneDropDownctrl.Instance.Init(defColor);
            UpdateColor(defColor);

           GetComponent<Image>().raycastTarget = isMask;
           closeButton = this.gameObject.GetComponent<Button>();
           closeButton.interactable = isMask;

        }


        // Start is called before the first frame update
        void Start()
        {

            //还原按钮
            recoverColor.onClick.AddListener(()=>{

                // Restore puts back the color from PostObjColor, pushes it through CallBack and
                // the active mode's controls, and reports false to CloseBack.
                nowColor=defaultColor;
                UpdateColor(nowColor);

                ColorPlaneDropDownctrl.Instance.UpdateView(nowColor);


                CloseBack?.Invoke(false,nowColor);
                UIMgr.Instance.Close(this.name);
            });

            //确定按钮
            determineButton.onClick.AddListener(()=>{

                // Confirm and the background close both send the final color through CallBack and
                // report true.
                ChangeColor(nowColor);

                CloseBack?.Invoke(true,nowColor);
                UIMgr.Instance.Close(this.name);

            } );

            //添加色卡
            addCardButton.onClick.AddListener(()=>{
                // Opening the strip, hiding the delete buttons and clearing isRead before adding
                // makes the duplicate check apply to cards the user adds.
                colorCardShowToggle.isOn=true;//打开色卡板

                ColorCardsShow.Instance.OnChange(false);//强制关闭删除开关

                isRead=false;//关闭读档

                ColorCardsShow.Instance.AddColorCard(nowColor);//往色卡添色
            });

            closeButton.onClick.AddListener(()=>{
                ChangeColor(nowColor);

                CloseBack?.Invoke(true,nowColor);
                UIMgr.Instance.Close(this.name);
            });
          


        }



        void ChangeColor(Color color)
        {
            CallBack?.Invoke(color);
        }


        /// <summary>
        /// Entry point for callers. The callbacks and the mask must be set before INIT, since
        /// INIT's UpdateColor calls CallBack right away.
        /// </summary>
        public void PostObjColor(Color Lastcolor,Action<Color> _callBack,System.Action<bool,Color> _closeBack,bool isMask=false)//对象传色
        {
            defaultColor=Lastcolor;
            CloseBack=_closeBack;
            CallBack=_callBack;
            this.isMask=isMask;
            nowColor=defaultColor;
            INIT(defaultColor);

        }


        public void UpdateColor(Color color)//颜色同步
        {
            nowColor=color;


            //预览图
            preViewImg.color=nowColor;
            
            // Every change reaches the caller immediately, not only on confirm.
            CallBack.Invoke(color);
            
        }


        public void ClickRecommendColor(string colorhex)
        {

            // Reads a six-digit RRGGBB string: for example, "FF8000" gives r 255/255=1, g 128/255
            // and b 0. Alpha comes from the RGB panel's alpha slider value divided by 255.
            nowColor.r=HexToTen(colorhex[0],colorhex[1])/255f;
            nowColor.g=HexToTen(colorhex[2],colorhex[3])/255f;
            nowColor.b=HexToTen(colorhex[4],colorhex[5])/255f;
            nowColor.a=RGBSlidersAndIptfiledsCtrl.Instance.aSlider.value/255f;
            UpdateColor(nowColor);
            
            //父级刷新
            ColorPlaneDropDownctrl.Instance.UpdateView(nowColor);
        }
       

        #region 色卡数据导入

        /// <summary>
        /// 色卡存档
        /// </summary>
        public void SaveCardsInfo()
        {

            // Cards come in sibling order, newest first, and are stored in that order.
            ColorCardsCtrl[] cards = ColorCardsShow.Instance.FindAllCards();
            CardsInfo cardsInfo = new CardsInfo();

            for(int i=0;i<cards.Length;i++)
            {
                cardColor=cards[i].GetComponent<Image>().color;
                string wonID = $"{ChangeColorValueToHex(cardColor)}";
                cardsInfo.colorhexlist.Add(wonID);

            }

            string json1 = JsonHelper.ConvertJson<CardsInfo>(cardsInfo);
            CommFuns.SaveFile(CommFuns.GetFileLoadOutPath("SystemConfig/ColorConfig.json"), json1);

        }

        /// <summary>
        /// 读档色卡
        /// </summary>
        public void CreadCards()
        {

            isRead=true;//开启通讯
            if (readCardsInfo.colorhexlist.Count > 0)
            {
                // Reversing the stored list in place puts the oldest card first. Since each
                // AddColorCard call inserts at the front, the strip ends up in the saved order.
                readCardsInfo.colorhexlist.Reverse();//反顺
                colorCardShowToggle.isOn=true;
                ColorCardsShow.Instance.OnChange(true);
                for (int i = 0; i < readCardsInfo.colorhexlist.Count; i++)
                {
                    var colorhex=readCardsInfo.colorhexlist[i];
                    // Each entry is read as RRGGBBAA, two characters per channel.
                    float rd=HexToTen(colorhex[0],colorhex[1])/255f;
                    float gr=HexToTen(colorhex[2],colorhex[3])/255f;
                    float bl=HexToTen(colorhex[4],colorhex[5])/255f;
                    float al=HexToTen(colorhex[6],colorhex[7])/255f;
                    Color readcolor = new Color(rd,gr,bl,al);

                    ColorCardsShow.Instance.AddColorCard(readcolor);

                    
                }
            }
            else
            {
                    print("无存色");
            }
            

        }


        /// <summary>
        /// 十六进制转换
        /// </summary>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        /// <returns></returns>
        public int HexToTen(char c1, char c2)
        {
            int Decimal = 0;

            // Two digits combine as high*16+low: '7','F' gives 7*16+15=127.
            Decimal = ReplaceAF(c1) * 16 + ReplaceAF(c2);

            return Decimal;
        }

        /// <summary>
        /// hex值转10进制
        /// </summary>
        /// <param name="letter"></param>
        /// <returns></returns>
        private  int ReplaceAF(char letter)
        {
            // Only uppercase A-F are mapped; any other character goes to int.Parse, which throws
            // FormatException for anything but a digit. ChangeColorValueToHex writes uppercase, so
            // saved strings read back.
            switch (letter)
            {
                case 'A': return 10;
                case 'B': return 11;
                case 'C': return 12;
                case 'D': return 13;
                case 'E': return 14;
                case 'F': return 15;
                default: return int.Parse(letter.ToString());
            }
        }

    
        /// <summary>
        /// 颜色值转16进制
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public string ChangeColorValueToHex(Color color)
        {
            // Channels are scaled to 0..255 and truncated, so 0.5 becomes 127 rather than 128.
            // Channels are expected in 0..1, so each one yields two digits.
            int r = (int)(color.r * 255);
            int g = (int)(color.g * 255);
            int b = (int)(color.b * 255);
            int a = (int)(color.a * 255);//加透明度

            //将十进制转换为16进制
            string rHex = TenToHex(r);
            string gHex = TenToHex(g);
            string bHex = TenToHex(b);
            string aHex = TenToHex(a);




             string colorValue =  rHex + gHex + bHex+aHex;

            //记录颜色码序列

            return colorValue;

        }

        /// <summary>
        /// 十进制转换十六进制
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private string TenToHex(int i)
        {
            // 127 gives 127/16=7 and 127%16=15, so "7F".
            return this.ReplaceNum(i / 16) + this.ReplaceNum(i % 16);
        }

        /// <summary>
        /// 10进制值转hex值
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private string ReplaceNum(int i)
        {
            switch (i)
            {
                case 10: return "A";
                case 11: return "B";
                case 12: return "C";
                case 13: return "D";
                case 14: return "E";
                case 15: return "F";
                default: return i.ToString();
            }
        }


        #endregion




    }
}
