/*
 * A settings panel that edits two preset price lists, one for unbend quotes and one for project
 * quotes. Only one list is shown at a time, as OfferLabelCtrl rows in the scroll content. Init
 * loads a deep copy of the cached config, rebuilds the rows for the current state and wires the
 * buttons. Switching between the toggles first captures the shown rows into the list being left,
 * then rebuilds the rows from the other list. GoBack captures the shown rows, sends the full
 * config with the new quote section, updates the cached config when the request reports success,
 * calls the callback with the state and closes the panel.
 */
using System.Collections.Generic;
using System.Linq;
using CommFun;
using BelraDor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote.Customized
{
    public class OfferPriceSettingViewNew : UIBase
    {
        /// <summary>
        /// Set in Awake. OfferLabelCtrl rows use it to reach the scroll rect.
        /// </summary>
        public static OfferPriceSettingViewNew Instance;

        #region 动态组件
        public Button goBack;

        public Text panelTitle;
        public InputField materialInput;
        public InputField sizeInput;
        public InputField priceInput;
        public Button addLabel;


        public Toggle unbToggle;
        public Toggle proToggle;
        public Button manageLabels;
        public Toggle sellectAllLabels;
        public Button delectLabel;
        public Button cancel;

        public Transform template;
        public Transform connectTemplate;
        public ScrollRect scrollRect;
        public RectTransform baseRectTransform;
        #endregion


        /// <summary>
        /// Copied from the content's GridLayoutGroup each time the content object is recreated.
        /// </summary>
        [System.NonSerialized]
        public Vector2 cellSize;
        [System.NonSerialized]
        public Vector2 spacing;
        [System.NonSerialized]
        public Vector2 baseSizeVtr2;

        private GridLayoutGroup gridLayoutGroup;
        #region 数据字段
        private string newMaterial;
        private string newSize;
        private string newPrice;
        /// <summary>
        /// 报价状态(F为展开报价，T为投影报价)
        /// </summary>
        private bool offerState;
        /// <summary>
        /// 展开报价数据列表
        /// </summary>
        private List<PriceData> unbDataList;
        /// <summary>
        /// 投影报价数据列表
        /// </summary>
        private List<PriceData> proDataList;
        #endregion

        private  void Start()
        {
           
        }

        private void Awake()
        {

            Instance = this;
            
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // offerState comes from the stored config here; the overload below overrides it with
            // the caller's value.
            RequestNetData();

            DelectAllLabels();

            // The toggle for the shown list is switched on and made non-interactable, and the
            // Switched handlers check that flag to decide whether to react.
            if (offerState)
            {
                unbToggle.interactable = true;
                proToggle.isOn = true;
                proToggle.interactable = false;
                proToggle.GetComponent<ToggleShowCtl>().Init();
                CreateLabels(proDataList);
            }
            else
            {
                proToggle.interactable = true;
                unbToggle.isOn = true;
                unbToggle.interactable = false;
                unbToggle.GetComponent<ToggleShowCtl>().Init();
                CreateLabels(unbDataList);
            }

            SettingsInit();
        }

        System.Action<bool> callBack;


        /// <summary>
        /// The given state is assigned after RequestNetData so it is not overwritten by the stored
        /// projectState.
        /// </summary>
        public void Init(bool state , System.Action<bool> call = null)
        {
            // Called from GoBack with the final offer state.
            callBack = call;
            RequestNetData();

            DelectAllLabels();
            offerState = state;
            if (offerState)
            {
                unbToggle.interactable = true;
                proToggle.isOn = true;                
                proToggle.interactable = false;
                proToggle.GetComponent<ToggleShowCtl>().Init();
                CreateLabels(proDataList);
            }
            else
            {
                proToggle.interactable = true;               
                unbToggle.isOn = true;                
                unbToggle.interactable = false;
                unbToggle.GetComponent<ToggleShowCtl>().Init();
                CreateLabels(unbDataList);
            }

            SettingsInit();
        }

        /// <summary>
        /// 请求网络数据
        /// </summary>
        public void RequestNetData()
        {
            // A deep copy is used, so editing rows changes only these lists and leaves the cached
            // config untouched until a save succeeds.
            RetUserConfig config = CommFuns.DeepCopyJson(ConfigDataManger.Instance.defaultConfig.config);        
            offerState = config.quote.projectState;
            proDataList = config.quote.projectOfferPriceDataList;
            unbDataList = config.quote.unbendOfferPriceDataList;
        }

        /// <summary>
        /// 初始化界面监听
        /// </summary>
        public void SettingsInit()
        {
            //返回
            goBack.onClick.AddListener(GoBack);
            //追加报价规格
            addLabel.onClick.AddListener(AddLabel);
            //切换
            unbToggle.onValueChanged.AddListener(SwitchedUnbOffer);
            proToggle.onValueChanged.AddListener(SwitchedProOffer);
            //管理
            manageLabels.onClick.AddListener(OpenManageRect);
            sellectAllLabels.onValueChanged.AddListener(SelectAllLabels);
            //删除
            delectLabel.onClick.AddListener(DelectLabels);
            //取消

            cancel.onClick.AddListener(Cancel);
        
            // Holds the base rect's negated width and its height.
            baseSizeVtr2 = new Vector2(-baseRectTransform.rect.width,baseRectTransform.rect.height);
        }



        /// <summary>
        /// SaveChange only starts the request, so the callback and closing the panel happen without
        /// waiting for the save result.
        /// </summary>
        void GoBack()
        {
            SaveChange();

            if (callBack != null)
            {
                callBack?.Invoke(offerState);
            }
            UIMgr.Instance.Close("OfferPriceSettingViewNew");
        }


        #region 数据相关
        /// <summary>
        /// 保存修改(新修改的数据列表、状态)
        /// </summary>
        void SaveChange()
        {
            //获取数据
            QuoteConfig b = new QuoteConfig();
            // Only the shown list is re-read from the rows; the hidden list was captured when its
            // toggle was switched away.
            b.projectState = offerState;

            if (offerState)
            {
                proDataList = GetPriceDataList();
            }
            else
            {
                unbDataList = GetPriceDataList();
            }

            b.projectOfferPriceDataList = proDataList;
            b.unbendOfferPriceDataList = unbDataList;
            // The quote section of a copy of the cached config is replaced; the cache is
            // overwritten with a fresh copy only when the request reports success.
            RetUserConfig a = CommFuns.DeepCopyJson(ConfigDataManger.Instance.defaultConfig.config);
            a.quote = b;

            //发送网络请求
            UIMgr.Instance.Open("LoadingView");
            APIRequest.Instance.APIRequestForJsonNotReturn<RetUserConfig>("http://api.quote-service.example/User/setConfig", a, 
                (isOk) => {
                    UIMgr.Instance.Close("LoadingView");
                    if (isOk)
                    {
                        //如果成功保存更新本地缓存
                        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                        {
                            obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"),3);                            
                        });                 

                        ConfigDataManger.Instance.defaultConfig.config = CommFuns.DeepCopyJson(a);
                    }
                });

            UIMgr.Instance.Close("LoadingView");
        }

        void SetMaterial(string material)
        {
            newMaterial = material;
        }
        void SetSize(string size)
        {
            newSize = size;
        }
        void SetPrice(string price)
        {
            newPrice = price;
        }

        /// <summary>
        /// 添加标签
        /// </summary>
        void AddLabel()
        {
            //将输入保存
            newPrice = priceInput.text;
            // All three inputs are read and deactivated first. A row is added only if none of them
            // is empty; otherwise a hint appears and the inputs keep their text.
            priceInput.DeactivateInputField();
            newMaterial = materialInput.text;
            materialInput.DeactivateInputField();
            newSize = sizeInput.text;
            sizeInput.DeactivateInputField();

            //实例化新的标签
            if (!string.IsNullOrEmpty(newMaterial) && !string.IsNullOrEmpty(newSize) && !string.IsNullOrEmpty(newPrice))
            {
                // The row is added only to the display; the data lists pick it up when
                // GetPriceDataList runs on a switch or a save.
                Transform newLabel = Instantiate(template, scrollRect.content);
                newLabel.GetComponent<OfferLabelCtrl>().Init(new PriceData(newMaterial, newSize, newPrice));
                newLabel.SetAsLastSibling();
            }
            else
            {
                UIMgr.Instance.Open("HintInfoView", false, hit =>{
  hit.GetComponent<HintInfoView>().SetInit("材质、规格或价格不能为空!", 3);
});
                return;
            }
            //清空输入框
            ClearInputField(materialInput);
            ClearInputField(sizeInput);
            ClearInputField(priceInput);
        }

        /// <summary>
        /// 挨个清除字段
        /// </summary>
        /// <param name="field"></param>
        void ClearInputField(InputField field)
        {
            field.text = "";
        }

        ///除旧换新
        private void SwitchedUnbOffer(bool isOn)
        {
            // Setting proToggle.isOn = false below raises SwitchedProOffer with false, which its
            // isOn check ignores. The project rows must be captured into proDataList before
            // DelectAllLabels destroys them.
            if (unbToggle.interactable)
            {
                if (isOn == true)
                {
                    panelTitle.text = "添加展开报价预设";
                    proToggle.isOn = false;
                    unbToggle.interactable = false;
                    proToggle.interactable = true;
                    proDataList = GetPriceDataList();
                    print("切换到展开");
                    //删除当前所有行数据
                    DelectAllLabels();
                    //新建展开报价数据行
                    CreateLabels(unbDataList);
                    //修改报价状态
                    offerState = false;
                }
            }
        }

        private void SwitchedProOffer(bool isOn)
        {
            // Same flow in the other direction: the unbend rows are captured before the display
            // switches to the project list.
            if (proToggle.interactable)
            {
                if (isOn == true)
                {
                    panelTitle.text = "添加投影报价预设";
                    unbToggle.isOn = false;
                    unbToggle.interactable = true;
                    proToggle.interactable = false;
                    print("切换到投影");
                    unbDataList = GetPriceDataList();
                    //删除当前所有行数据
                    DelectAllLabels();
                    //新建投影报价数据行
                    CreateLabels(proDataList);
                    //修改报价状态
                    offerState = true;
                }
            }
        }

        /// <summary>
        /// 获取当前数据行数据列表
        /// </summary>
        /// <returns></returns>
        private List<PriceData> GetPriceDataList()
        {
            // The list holds the rows' own PriceData references in hierarchy order, so it reflects
            // every edit made in the rows.
            List<OfferLabelCtrl>offerLabelCtrls = scrollRect.content.GetComponentsInChildren<OfferLabelCtrl>().ToList();

            List<PriceData> priceDataList = new List<PriceData>();

            offerLabelCtrls.ForEach(obj => priceDataList.Add(obj.labelInfo));

            return priceDataList;
        }

        /// <summary>
        /// 删除所有显示数据行
        /// </summary>
        private void DelectAllLabels()
        {
            // Destroy takes effect at the end of the frame, so a fresh content object is made and
            // assigned at once; later lookups through scrollRect.content then see only new rows.
            Destroy(scrollRect.content.gameObject);
            scrollRect.content = Instantiate(connectTemplate, scrollRect.viewport.transform).GetComponent<RectTransform>();
            gridLayoutGroup = scrollRect.content.GetComponent<GridLayoutGroup>();
            cellSize = gridLayoutGroup.cellSize;
            spacing = gridLayoutGroup.spacing;
        }

        /// <summary>
        /// 创建数据行
        /// </summary>
        /// <param name="labelsList"></param>
        private void CreateLabels(List<PriceData> labelsList)
        {
            labelsList.ForEach(priceData =>
            {
                Transform newLabel = Instantiate(template, scrollRect.content);

                newLabel.GetComponent<OfferLabelCtrl>().Init(priceData);

                newLabel.SetAsLastSibling();
            });
        }

        private OfferLabelCtrl[] GetAllLabels()
        {
            return scrollRect.content.GetComponentsInChildren<OfferLabelCtrl>();
        }
        #endregion




        #region 打开管理界面
        /// <summary>
        /// 打开管理界面
        /// </summary>
        void OpenManageRect()
        {
            // Management mode hides the unbend/project toggles, so the list cannot be switched
            // while rows are being selected.
            manageLabels.transform.parent.gameObject.SetActive(false);
            sellectAllLabels.transform.parent.gameObject.SetActive(true);
            unbToggle.transform.parent.gameObject.SetActive(false);
            ShowSelectToggle(true);
        }
        /// <summary>
        /// 关闭管理界面
        /// </summary>
        void CloseManageRect()
        {
            manageLabels.transform.parent.gameObject.SetActive(true);
            sellectAllLabels.transform.parent.gameObject.SetActive(false);
        }

        /// <summary>
        ///  全选
        /// </summary>
        /// <param name="isOn"></param>
        private void SelectAllLabels(bool isOn)
        {
            // Driven by the select-all toggle; Cancel turns it off, which clears every row's check
            // box.
            GetAllLabels().ToList().ForEach(label => label.select.isOn = isOn);
        }

        /// <summary>
        /// 删除选中的标签
        /// </summary>
        private void DelectLabels()
        {
            // Selected rows are removed from the shown list by reference, which relies on
            // labelInfo being the same object that is in that list.
            List<OfferLabelCtrl> labels = GetAllLabels().ToList();
            if(labels == null || labels.Count == 0)
            {
                return;
            }
            else
            {
                labels.ForEach(label =>
                {
                    if (label.select.isOn == true)
                    {
                        if (offerState)
                        {
                            proDataList.Remove(label.labelInfo);
                        }
                        else
                        {
                            unbDataList.Remove(label.labelInfo);
                        }
                        // DestroyImmediate removes the row at once, so GetAllLabels calls later in
                        // this frame, such as the one in ShowSelectToggle, no longer find it.
                        DestroyImmediate(label.gameObject);                        
                    }
                });
                Cancel();
            }           
        }

        /// <summary>
        /// Leaves management mode by clearing the selection, showing the toggles again, hiding the
        /// row check boxes and restoring the manage button.
        /// </summary>
        private void Cancel()
        {
            sellectAllLabels.isOn = false;
            unbToggle.transform.parent.gameObject.SetActive(true);
            ShowSelectToggle(false);
            CloseManageRect();
        }

        /// <summary>
        /// 显示选择框
        /// </summary>
        /// <param name="isShow"></param>
        private void ShowSelectToggle(bool isShow)
        {
            GetAllLabels().ToList().ForEach(label => label.select.gameObject.SetActive(isShow));                   
        }
        #endregion
    }
}
