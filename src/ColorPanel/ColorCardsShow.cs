/*
 * Keeps the strip of saved color cards: new cards are cloned from a template, placed first under
 * the template's parent and colored. A delete toggle shows or hides the delete button on each
 * card. Cards are found by searching that parent, so the scene hierarchy itself serves as the
 * list; ColorPanelView reads it to save the cards and fills it when loading them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ColorPanel
{
    public class ColorCardsShow : MonoBehaviour
    {
        public static ColorCardsShow Instance;

        [System.NonSerialized]
        public Color CuColor;

        [Header("色卡模板")]
        public Transform cardTemplate;

        [Header("色卡边长")]
        public int CardHeight = 60;

        [Header("删除管理")]
        public Toggle delectToggle;

        [System.NonSerialized]
        public List<string> colorData = new List<string>();//颜色缓存

        [System.NonSerialized]
        public ColorCardsCtrl[] Cards;//颜色缓存

        public Button adbtn;



        [System.NonSerialized]
        public int n;

        private void Awake()
        {
            Instance = this;

            // Every state except pressed uses the add button's current image color, so the button
            // only changes look while pressed. A zero fade makes the switch instant.
            ColorBlock adcolor = new ColorBlock();
            Color col = adbtn.GetComponent<Image>().color;
            adcolor.normalColor = col;
            adcolor.highlightedColor = col;
            adcolor.disabledColor = col;
            adcolor.selectedColor = col;
            adcolor.pressedColor = new Color(1, 0.45098039215686275f, 0, 1);
            adcolor.colorMultiplier = 5;
            adcolor.fadeDuration = 0;

            adbtn.colors = adcolor;

        }

        // Start is called before the first frame update
        void Start()
        {
            delectToggle.onValueChanged.AddListener(OnChange);
        }

        /// <summary>
        /// Called by the toggle and directly by ColorPanelView; with no cards it does nothing.
        /// </summary>
        public void OnChange(bool isOn)
        {
            var Cards = FindAllCards();
            if (Cards.Length == 0)
            {
                return;
            }
            if (isOn)
            {
                for (int i = 0; i < Cards.Length; i++)
                {
                    Cards[i].DelectButton.gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < Cards.Length; i++)
                {
                    Cards[i].DelectButton.gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// 添加色卡但不保存文件
        /// </summary>
        /// <param name="currentColor"></param>
        public void AddColorCard(Color currentColor)
        {
            ColorCardsCtrl[] containCards = FindAllCards();
            // Duplicates are refused only outside file loading; while isRead is set, saved cards
            // are added as they are. Colors match when their RRGGBBAA strings match, so channels
            // that truncate to the same 0..255 value count as equal.
            if (!ColorPanelView.Instance.isRead && containCards.Length != 0)
            {
                //颜色数值判断
                for (int i = 0; i < containCards.Length; i++)
                {
                    if (ColorPanelView.Instance.ChangeColorValueToHex(containCards[i].GetComponent<Image>().color) ==
                        ColorPanelView.Instance.ChangeColorValueToHex(currentColor))
                    {
                        print("存在同色，操作取消");
                        return;
                    }
                }
            }
            //色卡生成
            GameObject Card = GameObject.Instantiate(cardTemplate.gameObject);
            // n counts the cards made here and is not lowered on delete, so the number in the name
            // only grows.
            Card.name = $"color{n + 1}";
            Card.transform.SetParent(cardTemplate.parent);
            // The newest card goes first. ColorPanelView relies on this order when it saves the
            // cards and when it reverses the list on load.
            Card.transform.SetAsFirstSibling();
            Card.SetActive(true);
            var rectTransform = Card.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(CardHeight, CardHeight);
            rectTransform.localScale = Vector3.one;
            Card.GetComponent<Image>().color = currentColor;
            n++;
        }

        /// <summary>
        /// 查找当前模板下所有子色卡
        /// </summary>
        public ColorCardsCtrl[] FindAllCards()
        {
            // Finds active children only, as GetComponentsInChildren does by default, so a
            // template kept inactive is not counted.
            return cardTemplate.parent.GetComponentsInChildren<ColorCardsCtrl>();
        }
    }
}
