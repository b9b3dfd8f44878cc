/*
 * Drives the scheme-publish form: choosing a scheme and pictures, a category, title, style,
 * description, free or paid pricing and agreeing to the agreement, then submitting. Start hooks
 * every control to a handler that stores its value in a private field or sets a progress flag, and
 * Init resets the warnings and reloads the style list each time the view is shown. Submit checks
 * the flags in a fixed order and shows the warning for the first one missing, by index into
 * notesList (0 scheme, 1 category, 2 title, 3 style). After a successful upload callback it shows
 * the success panel, whose button closes the view through UIMgr.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace SchemeReleaseCenter
{
    public class SchemeReleaseView : UIBase
    {
        public Button selectScheme;

        public GameObject selectPictrresPanel;
        public Button select360Pictures;
        public Button selectPictures;
        [Header("缩略图模板")] public List<Transform> pictureTemplates;
        public Text schemeClass;         //方案类别
        public Button schemeClassSelect; //类型选择
        
        public InputField schemeTitle; //方案标题
        public Dropdown styleDrop;     //风格选择

        public InputField introduction; //方案介绍

        public Toggle notForSale;   //免费下载
        public Toggle forSale;      //收费
        public GameObject pricePanel;//价格格
        public InputField priceInput; //方案售价

        public Toggle agree;         //协议同意
        public Button examineAgreement;//查看并同意《方案发布协议》
        public Button submit;        //提交

        public GameObject UpLoadSuccessful; //上传成功
        public Text tips;
        public Button goBack;   //确认
        
        /// <summary>
        /// Indexed by position, so the list needs at least four entries in the order scheme,
        /// category, title, style.
        /// </summary>
        [Header("操作提示")] [Tooltip("操作提示")] public List<GameObject> notesList;

        private string _scheme;        //方案(图片列表和标题)
        private List<string> _pictures;//图片列表
        private string _schemeClass;   //方案类别
        private string _schemeTitle = ""; //方案标题
        private string _style = "";       //风格
        private string _introduction = ""; //方案介绍
        private int _price;           //方案售价
        private bool _forSale;        //是否有偿

        private List<string> _styleList; //风格列表

        private bool _agree;        //是否同意协议

        private int __schemeClass;// 内部类型 0界面 1相册 模型 360模型

        /// <summary>
        /// Progress flags that Submit checks in this order. They are set by their handlers and
        /// never cleared by Init, except that an empty title clears inputedTitle.
        /// </summary>
        private bool selectedPlan;
        private bool selectedClass;
        private bool inputedTitle;
        private bool settedStyle;
        
        private void Start()
        {
            selectScheme.onClick.AddListener(OpenSchemesSelectView);//选择方案
            schemeClassSelect.onClick.AddListener(SchemeClassSelect);//选择类型
            select360Pictures.onClick.AddListener(Open360PicturesSelectView); //展开360图片选择页
            selectPictures.onClick.AddListener(OpenPicturesSelectView);// 展开图片选择页
            schemeTitle.onEndEdit.AddListener(SetTitle);//设置方案名 
            styleDrop.onValueChanged.AddListener(SelectSchemeStyle); //方案風格
            introduction.onEndEdit.AddListener(SetIntrodution);//方案介紹
            notForSale.onValueChanged.AddListener(NotForSale);//免费
            forSale.onValueChanged.AddListener(ForSale);//收费 
            priceInput.onEndEdit.AddListener(SetPrice);//设置价格 
            agree.onValueChanged.AddListener(AgreeAgreement);//同意发布协议
            examineAgreement.onClick.AddListener(ExamineAgreement);//查看发布协议
            submit.onClick.AddListener(Submit);//提交
            HideWarnings();
            GetOptions();
        }

        /// <summary>
        /// Even class values show the picture-selection panel and odd ones hide it; for example, 0
        /// and 2 show it, while 1 and 3 hide it.
        /// </summary>
        public void Init(int schemeClass = 0)
        {
            HideWarnings();
            GetOptions();
            __schemeClass = schemeClass;
            if (__schemeClass % 2 == 0)
            {
                selectPictrresPanel.SetActive(true);
            }
            else
            {
                selectPictrresPanel.SetActive(false);
            }
        }

        //直接下载时调用
        public void Init()
        {
            HideWarnings();
            GetOptions();
        }

        /// <summary>选择方案</summary>
        private void OpenSchemesSelectView()
        {
            selectedPlan = true;
        }

        /// <summary>360图选择</summary>
        private void Open360PicturesSelectView()
        {
            if (!selectedPlan)
            {
                notesList[0].SetActive(true);
                return;
            }

            notesList[0].SetActive(false);
            // Only the list's length matters, so this always adds two thumbnails using template 0.
            CreatePicturesRect(new List<int> {0, 1}, 0);
        }

        /// <summary>相册图片选择</summary>
        private void OpenPicturesSelectView()
        {
            if (!selectedPlan)
            {
                notesList[0].SetActive(true);
                return;
            }

            notesList[0].SetActive(false);
            // Adds four thumbnails from template 1; the values in the list are not read.
            CreatePicturesRect(new List<int> {1, 2, 2, 3}, 1);
        }

        /// <summary>生成缩略图位置</summary>
        private void CreatePicturesRect(List<int> picturesList, int index)
        {
            // Clones the template into its own parent once per list entry, naming clones "0", "1"
            // and so on. The names restart on each call, so repeated clicks add more clones with
            // the same names.
            for (var i = 0; i < picturesList.Count; i++)
            {
                var pictureRect = Instantiate(pictureTemplates[index%2], pictureTemplates[index%2].parent);

                pictureRect.name = i.ToString();
                pictureRect.SetAsLastSibling();
                pictureRect.gameObject.SetActive(true);
                var rawImage = pictureRect.GetComponent<RawImage>();
                rawImage.texture = null;
                pictureRect.GetComponentInChildren<Button>().onClick.AddListener(() =>
                {
                    // Each clone's delete button destroys only that clone, captured by the lambda.
                    Destroy(pictureRect.gameObject);
                });
            }

            // Moving the add button last keeps it after the newly added thumbnails.
            if (index%2 == 0)
            {
                select360Pictures.transform.SetAsLastSibling();
            }
            else
            {
                selectPictures.transform.SetAsLastSibling();
            }
        }

        /// <summary>选择类型</summary>
        private void SchemeClassSelect()
        {
            UIMgr.Instance.Open("CatalogueFrameView", false, ca =>
            {
                ca.gameObject.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.fclCatalogueRoot.children, ConfigDataManger.Instance.curFCLCatalogue, InitSchemeType);
                // Set when the catalogue view has opened and been initialized, before the user
                // picks an entry.
                selectedClass = true;    
            });
        }

        /// <summary>
        /// Callback from the catalogue view. It stores the picked catalogue and labels it
        /// "parent/child" when its pid resolves to a parent, or with just its own name otherwise.
        /// </summary>
        private void InitSchemeType(Config.Catalogue _currCatalogue)
        {
            ConfigDataManger.Instance.curFCLCatalogue = _currCatalogue; //记录当前在方案库目录

            Config.Catalogue chilc = ConfigDataManger.Instance.GetCatalogueForID(_currCatalogue.pid);
            if (chilc != null)
            {
                schemeClass.text = chilc.GetName() + "/" + _currCatalogue.GetName();
            }
            else
            {
                schemeClass.text = _currCatalogue.GetName();
            }
        }
        
        //方案名
        private void SetTitle(string msg)
        {
            if (string.IsNullOrEmpty(msg))
            {
                notesList[2].SetActive(true);
                inputedTitle = false;
                return;
            }

            notesList[2].SetActive(false);
            _schemeTitle = schemeTitle.text;
            inputedTitle = true;
        }

        //风格选择
        private void SelectSchemeStyle(int option)
        {
            // Indexes the snapshot GetOptions took, so it lines up with the dropdown only while
            // the options stay unchanged.
            _style = _styleList[option];
            settedStyle = true;
        }

        //设置介绍
        private void SetIntrodution(string introduction)
        {
            _introduction = introduction;
        }

        //免费
        private void NotForSale(bool isOn)
        {
            // Switching free on resets the price to 0 and clears the input; switching it off does
            // nothing here. The paid toggle's handler shows or hides the price panel.
            if (isOn)
            {
                _forSale = false;
                _price = 0;
                priceInput.text = "";
            }
        }

        //收费
        private void ForSale(bool isOn)
        {
            if (isOn)
            {
                _forSale = true;
                pricePanel.SetActive(true);
            }
            else
            {
                pricePanel.SetActive(false);
            }
        }

        //设置价格
        private void SetPrice(string price)
        {
            // Empty input or "0" gives a price of 0; other text goes to int.Parse.
            if (string.IsNullOrEmpty(price) || price == "0")
            {
                _price = 0;
                return;
            }

            _price = int.Parse(price);
        }

        //同意协议
        private void AgreeAgreement(bool isOn)
        {
            _agree = isOn;
            // The submit button is enabled only while the agreement toggle is on.
            submit.interactable = isOn;
        }

        //查看方案发布协议
        private void ExamineAgreement()
        {
        }

        /// <summary>风格儿列表</summary>
        private void GetOptions()
        {
            // Copies the dropdown's option texts so a selected index can be turned back into a
            // style name.
            _styleList = new List<string>();
            styleDrop.options.ToList().ForEach(i => { _styleList.Add(i.text); });
        }
        
        //提交
        private void Submit()
        {
            // Clears every warning first, so at most one warning shows after a failed check.
            HideWarnings();
            if (!selectedPlan)
            {
                notesList[0].SetActive(true);
                return;
            }

            if (!selectedClass)
            {
                notesList[1].SetActive(true);
                return;
            }
        
            if (!inputedTitle)
            {
                notesList[2].SetActive(true);
                return;
            }

            if (!settedStyle)
            {
                notesList[3].SetActive(true);
                return;
            }

            //上传成功
            SendData(isOk =>
            {
                if (isOk)
                {
                    UpLoadSuccessful.SetActive(true);
                    // The success text is looked up through the multilingual manager by its ID.
                    tips.text = MultilingualManage.Instance.GetLanguageValueForID("166");
                    // The close handler is attached on each successful submit.
                    goBack.onClick.AddListener(GoBack);
                }
            });
        }

        /// <summary>上传方案</summary>
        private void SendData(System.Action<bool> upLoadOver = null)
        {
            UpLoad up = new UpLoad();
            upLoadOver?.Invoke(true);
        }

        private void GoBack()
        {
            UIMgr.Instance.Close("SchemeReleaseView");
        }
        /// <summary>隐藏提示</summary>
        private void HideWarnings()
        {
            // Hides every entry in notesList; called from Start, both Init overloads and Submit.
            for (var i = 0; i < notesList.Count; i++)
            {
                notesList[i].SetActive(false);
            }
        }
    }
}
