/*
 * Edits two preset price lists, one for the projected quote type and one for the unbent type, and
 * saves them into the user config. GetPriceData reads the config and builds one label per entry
 * under proParent or unbParent. The two input fields fill addPriceData, and SaveThisInfo either
 * adds it as a new label or hands it to an edit callback. SaveToCustome rebuilds both lists from
 * the labels and posts them. The static isPorjectOffer selects which list and parent every handler
 * works on, and the static isEditing switches the add button between adding and modifying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;
public class OfferPriceSettingView : UIBase
{
    public static OfferPriceSettingView Instance;
    [NonSerialized]
    public static bool isPorjectOffer = true;
    /// <summary>
    /// Set by EditState and cleared by SettingRectInit; while it is set, SaveThisInfo calls the
    /// edit callback instead of adding, and the delayed CallCancel does nothing.
    /// </summary>
    public static bool isEditing = false;
    public List<PriceData> projectOfferPreSettings = new List<PriceData>();     //默认的投影型项目报价
    public List<PriceData> unbendOfferPreSettings = new List<PriceData>();  //默认的展开型项目报价
    /// <summary>
    /// The input listeners fill this object, and SaveThisInfo adds this same object to a list, so
    /// SettingRectInit must replace it before the next entry or later typing would change the entry
    /// just added.
    /// </summary>
    private PriceData addPriceData = new PriceData();
    private string helpTip = "输入“材质规格”和“价格”后点击“添加即可”\n注意退出前一定要保存！";

    [Header("切换设置对象")]
    public Toggle projectOfferToggle;   //切换到投影型
    public Toggle unbendOfferToggle;    //切换到展开型
    public Toggle delectToggle;         //删除

    public Button saveButton;
    public Button helpButton;          //说明按钮
    public Button closeButton;          //关闭按钮
    public Button addButton;           //添加数据

    public Button baseButton;       //撤销数据

    public InputField materialAndstandardsInputField;       //材质规格输入框
    public InputField priceInputFiled;          //价格输入框

    public Text showPrice;  //展示当前添加的单价数据
    private Text buttonText;

    public Transform projectLabelTemplate;      //投影型标签模板
    public Transform unbendLabelTemplate;               //展开型标签模板

    public GameObject projectRect;          //投影型输入框目录panel
    public GameObject unbendRect;               //展开型输入框目录panel

    public GameObject proUnitInfo;
    public GameObject unbUnitInfo;

    private bool msInputIsOver = false;         //材质规格输入状态
    private bool priceInputIsOver = false;      //价格输入状态

    public Transform proParent;   //投影报价父物体
    public Transform unbParent;    //展开报价父物体

    private Action<PriceData> modityDataCallBack;


    public Vector2 cellSize = new Vector2(300, 50);
    public Vector2 spacing = new Vector2(63, 40);




    private void Awake()
    {
        Instance = this;
        // Cached because SettingRectInit and EditState swap this caption between adding and
        // modifying.
        buttonText = addButton.transform.GetComponentInChildren<Text>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Only a toggle turning on acts. The flag is set first, so leaving delete mode, clearing
        // the selection and hiding the delete buttons all apply to the newly selected list.
        projectOfferToggle.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                isPorjectOffer = true;
                projectRect.SetActive(true);
                unbendRect.SetActive(false);
                delectToggle.isOn = false;
                print("切换到投影类型");
                CancelSwitch();
                ShowDelectButton(false);
            }
        }
        );
        unbendOfferToggle.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                isPorjectOffer = false;
                unbendRect.SetActive(true);
                projectRect.SetActive(false);
                delectToggle.isOn = false;
                print("切换到展开类型");
                CancelSwitch();
                ShowDelectButton(false);
            }
        }
        );


        helpButton.onClick.AddListener(() =>
        {
            ShowHelpInfo(helpTip);
        }
        );

        closeButton.onClick.AddListener(Close);


        materialAndstandardsInputField.onEndEdit.AddListener((string msInput) =>
        {
            // An empty name clears the ready flag, so SaveThisInfo refuses to add.
            if (msInput == "" || msInput == null)
            {
                msInputIsOver = false;
            }
            else
            {
                if (isPorjectOffer)
                {
                    // The duplicate check is per list, so the same name may appear once in each
                    // type. A duplicate disables the add button and leaves addPriceData.name
                    // unchanged; the next edit to the name field enables the button again.
                    List<string> dataNames = new List<string>();
                    //检查是否重名
                    for (int i = 0; i < projectOfferPreSettings.Count; i++)
                    {
                        dataNames.Add(projectOfferPreSettings[i].name);
                    }
                    if (dataNames.Contains(msInput))
                    {
                        ShowTips("该材质规格已存在,请重新输入!");
                        addButton.interactable = false;
                    }
                    else
                    {
                        addPriceData.name = msInput;
                        msInputIsOver = true;
                    }

                }
                else
                {
                    List<string> dataNames = new List<string>();
                    //检查是否重名
                    for (int i = 0; i < unbendOfferPreSettings.Count; i++)
                    {
                        dataNames.Add(unbendOfferPreSettings[i].name);
                    }
                    if (dataNames.Contains(msInput))
                    {
                        ShowTips("该材质规格已存在,请重新输入!");
                        addButton.interactable = false;
                    }
                    else
                    {
                        addPriceData.name = msInput;
                        msInputIsOver = true;
                    }
                }

            }
        }
        );


        // Only the last typed character is tested. Example: "12a" fails the test and the text is
        // cut back to "12", which raises this listener again and parses 12. "1.2.3" passes the
        // character test but TryParse fails, so the price is not marked ready.
        priceInputFiled.onValueChanged.AddListener((string price) =>
        {
            if (price == null || price == "")
            {
                priceInputIsOver = false;
            }
            else
            {
                if (ReInputLimit(price[price.Length - 1].ToString()))
                {
                    float parsedPrice;
                    if (float.TryParse(price, out parsedPrice))
                    {
                        addPriceData.price = parsedPrice;
                        priceInputIsOver = true;
                    }
                    else
                    {
                        priceInputIsOver = false;
                    }
                }
                else
                {
                    price = price.Substring(0, price.Length - 1);
                    // Assigning the text raises onValueChanged again with the shortened value.
                    priceInputFiled.text = price;
                }
            }
        }
        );



        // Every change to either field schedules CallCancel for half a second later.
        materialAndstandardsInputField.onValueChanged.AddListener((string s) =>
        {
            addButton.interactable = true;
            Invoke("CallCancel", 0.5f);
        }
        );
        priceInputFiled.onValueChanged.AddListener((string s) =>
        {
            Invoke("CallCancel", 0.5f);
        }
        );


        addButton.onClick.AddListener(SaveThisInfo);


        // In delete mode the label toggles become non-interactable and the delete buttons appear;
        // leaving delete mode restores both.
        delectToggle.onValueChanged.AddListener((bool isOn) =>
        {
            CancelSwitch(!isOn);
            ShowDelectButton(isOn);
        }
        );

        // Resets delete mode, the label selection and the input fields in one step.
        baseButton.onClick.AddListener(() =>
        {
            delectToggle.isOn = false;
            delectToggle.GetComponent<ToggleShowCtl>().Init();
            ShowDelectButton(false);
            CancelSwitch();
            SettingRectInit();
        }
        );
        saveButton.onClick.AddListener(SaveToCustome);


    }




    /// <summary>
    /// Scheduled by name through Invoke from the input listeners; it is skipped during an edit, so
    /// the label toggles are left as they are.
    /// </summary>
    void CallCancel()
    {
        if (isEditing)
        {
            return;
        }
        CancelSwitch();
    }
    /// <summary>
    /// isShield decides whether each label toggle under the current type's parent can be clicked;
    /// in either case every toggle is switched off and its ToggleShowCtl redrawn.
    /// </summary>
    public void CancelSwitch(bool isShield = true)
    {
        LabelSetting[] labelSettings = new LabelSetting[] { };
        if (isPorjectOffer)
        {
            labelSettings = proParent.GetComponentsInChildren<LabelSetting>();
        }
        else
        {
            labelSettings = unbParent.GetComponentsInChildren<LabelSetting>();
        }

        for (int i = 0; i < labelSettings.Length; i++)
        {
            Toggle t = labelSettings[i].labelToggle;
            t.interactable = isShield;
            t.isOn = false;
            t.gameObject.GetComponent<ToggleShowCtl>().Init();
        }
    }


    void ShowHelpInfo(string tip)
    {
        UIMgr.Instance.Open("HintFrameView", false,
          (obj =>
          {
              HintFrameView.Instance.SetInit(tip, null);
          }
         ));
    }

    /// <summary>
    /// Both helpers open a view through UIMgr and configure it inside the open callback.
    /// </summary>
    private void ShowTips(string tip)
    {
        UIMgr.Instance.Open("HintInfoView", false,
            (obj =>
            {
                obj.GetComponent<HintInfoView>().SetInit(tip, 1.5f);
            }
        ));
    }


    /// <summary>
    /// 界面初始化
    /// </summary>
    public void SettingViewInit(bool state = true)
    {
        // A call with no arguments binds to the parameterless overload below, because C# prefers
        // the candidate without omitted optional parameters. This version applies state after
        // GetPriceData, so it overrides the type read from the config.
        GetPriceData();
        projectOfferToggle.isOn = state;
        projectOfferToggle.GetComponent<ToggleShowCtl>().Init();

        unbendOfferToggle.isOn = !state;
        unbendOfferToggle.GetComponent<ToggleShowCtl>().Init();
        isPorjectOffer = state;

    }
    /// <summary>
    /// Keeps the type that GetPriceData read from the saved config and only syncs the toggles to
    /// it.
    /// </summary>
    public void SettingViewInit()
    {
        GetPriceData();
        projectOfferToggle.isOn = isPorjectOffer;
        projectOfferToggle.GetComponent<ToggleShowCtl>().Init();

        unbendOfferToggle.isOn = !isPorjectOffer;
        unbendOfferToggle.GetComponent<ToggleShowCtl>().Init();
    }

    /// <summary>
    /// 价格输入限制，只能输入数字
    /// </summary>
    /// <returns></returns>
    private bool ReInputLimit(string s)
    {
        // The class allows digits, '-' and '.'; the hyphen after the range is taken literally.
        if (System.Text.RegularExpressions.Regex.IsMatch(s, "^[0-9-.]+$"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 保存当前输入的价格信息，并实例化到相应位置
    /// </summary>
    private void SaveThisInfo()
    {
        // In edit mode addPriceData is the object passed to EditState, so the callback receives it
        // with whatever the listeners changed; no readiness check runs.
        if (isEditing)
        {
            modityDataCallBack?.Invoke(addPriceData);
            SettingRectInit();
            return;
        }


        if (msInputIsOver && priceInputIsOver)
        {
            if (isPorjectOffer)
            {
                // The new label is placed first among its siblings, and the empty-list hint for
                // this type is hidden.
                projectOfferPreSettings.Add(addPriceData);
                CreatLabel(addPriceData, projectLabelTemplate, proParent);
                proUnitInfo.SetActive(false);
            }
            else
            {
                unbendOfferPreSettings.Add(addPriceData);
                CreatLabel(addPriceData, unbendLabelTemplate, unbParent);
                unbUnitInfo.SetActive(false);
            }
            SettingRectInit();
        }
        else
        {
            ShowTips("材质规格或价格不能为空!");
        }
    }
    /// <summary>
    /// Clearing the texts fires the change listeners, and the flags are reset afterwards so no
    /// listener can leave them set.
    /// </summary>
    public void SettingRectInit()
    {
        materialAndstandardsInputField.text = null;
        priceInputFiled.text = null;
        msInputIsOver = false;
        priceInputIsOver = false;
        addPriceData = new PriceData();
        isEditing = false;
        buttonText.text = "添加";
    }


    /// <summary>
    /// UI生成标签
    /// </summary>
    void CreatLabel(PriceData priceData, Transform template, Transform parent)
    {

        // Each label goes first under its parent, so the sibling order is newest first. The scale
        // is reset to one because SetParent keeps world scale by default, which can change the
        // local scale under a scaled canvas.
        Transform go = Instantiate(template);
        go.SetParent(parent);
        go.name = priceData.name;
        go.transform.SetAsFirstSibling();
        go.GetComponent<RectTransform>().localScale = Vector3.one;
        go.GetComponent<LabelSetting>().Init(priceData);
        go.gameObject.SetActive(true);
    }

    private void ShowDelectButton(bool v)
    {
        LabelSetting[] labelSettings = new LabelSetting[] { };
        if (isPorjectOffer)
        {
            labelSettings = projectLabelTemplate.parent.GetComponentsInChildren<LabelSetting>();
        }
        else
        {
            labelSettings = unbendLabelTemplate.parent.GetComponentsInChildren<LabelSetting>();
        }

        for (int i = 0; i < labelSettings.Length; i++)
        {
            labelSettings[i].delectButton.gameObject.SetActive(v);
        }
    }


    /// <summary>
    /// 保存当前设置到个人预设
    /// </summary>
    public void SaveToCustome()
    {
        QuoteConfig quoteConfig = new QuoteConfig();

        LabelSetting[] projectLabels = proParent.GetComponentsInChildren<LabelSetting>();
        // GetComponentsInChildren returns active objects in hierarchy order. Example: labels
        // created as A then B sit as B, A, and reversing gives A, B, so a save followed by a
        // reload keeps the list order.
        projectLabels = projectLabels.Reverse().ToArray();
        projectOfferPreSettings = new List<PriceData>();
        for (int i = 0; i < projectLabels.Length; i++)
        {
            LabelSetting labelSetting = projectLabels[i];
            projectOfferPreSettings.Add(labelSetting.priceData);
        }
        quoteConfig.projectOfferPriceDataList = projectOfferPreSettings;




        LabelSetting[] unbendLabels = unbParent.GetComponentsInChildren<LabelSetting>();
        unbendLabels = unbendLabels.Reverse().ToArray();
        unbendOfferPreSettings = new List<PriceData>();
        for (int i = 0; i < unbendLabels.Length; i++)
        {
            LabelSetting labelSetting = unbendLabels[i];
            unbendOfferPreSettings.Add(labelSetting.priceData);
        }
        quoteConfig.unbendOfferPriceDataList = unbendOfferPreSettings;
        quoteConfig.projectState = isPorjectOffer;

        // Only the quote section is replaced; every other setting is taken from the current
        // default config.
        RetUserConfig retUserConfig = CommFun.CommFuns.DeepCopyJson(ConfigDataManger.Instance.defaultConfig.config);
        retUserConfig.quote = quoteConfig;

        UIMgr.Instance.Open("LoadingView", false, null);
        // The loading view is closed on every response. The default config is replaced only on
        // success, while the two in-memory lists already hold the rebuilt values either way.
        APIRequest.Instance.APIRequestForJsonNotReturn<RetUserConfig>("http://v2.api.quote.example/User/setConfig", retUserConfig, (isOK =>
        {
            UIMgr.Instance.Close("LoadingView");

            if (isOK)
            {
                UIMgr.Instance.Open("HintInfoView", false,
             (obj =>
             {
                 obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3);
             }
            )
         );
                ConfigDataManger.Instance.defaultConfig.config = CommFun.CommFuns.DeepCopyJson(retUserConfig);

            }
        }
         ), null);

    }


    /// <summary>
    /// 初始化价格设置
    /// </summary>
    private void GetPriceData()
    {
        RetUserConfig quotedData;
        quotedData = CommFun.CommFuns.DeepCopyJson(ConfigDataManger.Instance.defaultConfig.config);

        // The saved projectState decides which type is current, overwriting the static flag.
        isPorjectOffer = quotedData.quote.projectState;

        // An empty list shows the hint object for that type instead of labels. New labels are
        // added alongside any already under the parent.
        if (quotedData.quote.projectOfferPriceDataList.Count > 0)
        {
            proUnitInfo.SetActive(false);
            projectOfferPreSettings = quotedData.quote.projectOfferPriceDataList;
            for (int i = 0; i < projectOfferPreSettings.Count; i++)
            {
                PriceData v = projectOfferPreSettings[i];
                CreatLabel(v, projectLabelTemplate, proParent);
            }
        }
        else
        {
            proUnitInfo.SetActive(true);
            Debug.Log("投影报价预设为空！");
        }

        if (quotedData.quote.unbendOfferPriceDataList.Count > 0)
        {
            unbUnitInfo.SetActive(false);
            unbendOfferPreSettings = quotedData.quote.unbendOfferPriceDataList;
            for (int i = 0; i < unbendOfferPreSettings.Count; i++)
            {
                var v = unbendOfferPreSettings.ElementAt(i);

                CreatLabel(v, unbendLabelTemplate, unbParent);
            }

        }
        else
        {
            unbUnitInfo.SetActive(true);
            Debug.Log("展开报价预设为空！");
        }


    }
    /// <summary>
    /// Closing goes through UIMgr by the view's name.
    /// </summary>
    private void Close()
    {
        UIMgr.Instance.Close("OfferPriceSettingView");
    }


    /// <summary>
    /// Setting the texts raises the change listeners before addPriceData is replaced, so the price
    /// parse lands on the previous object and later edits go to data itself. The CallCancel calls
    /// scheduled here do nothing because isEditing is already true.
    /// </summary>
    public void EditState(PriceData data, Action<PriceData> modifyCall)
    {
        isEditing = true;

        modityDataCallBack = modifyCall;
        materialAndstandardsInputField.text = data.name;
        priceInputFiled.text = data.price.ToString();
        buttonText.text = "修改";

        this.addPriceData = data;
    }


    /// <summary>
    /// Does nothing during an edit; otherwise it clears the inputs through SettingRectInit.
    /// </summary>
    public void CancelEdit()
    {
        if (isEditing)
        {
            return;
        }
        SettingRectInit();
    }
}
