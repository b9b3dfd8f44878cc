/*
 * UI page that lets the user switch between the simple and professional setup controllers through
 * two toggles. It also holds state those controllers share: the chosen scheme type and shape, and
 * the last target sizes, where -1 means no size is stored and FCLProfessionalCtl uses only values
 * above zero. OnOpen republishes the static Instance every time and wires the controls once.
 */
namespace UIClass
{
    using CommFun;
    using Config;
    using UnityEngine;
    using Scheme;
    using UnityEngine.UI;

    /// <summary>
    /// 翻新反向选择风格
    /// </summary>
    public class FCLSelectView : UIBase
    {
        /// <summary>
        /// Reassigned on every OnOpen, so it always points at the most recently opened page.
        /// </summary>
        public static FCLSelectView Instance;

        /// <summary>
        /// 适中模式
        /// </summary>
        public Toggle tog_Simple;

        /// <summary>
        /// 专业模式
        /// </summary>
        public Toggle tog_Professnal;

        public Button CloseBtn;
        public FCLProfessionalCtl professnalTR;
        public FCLSimpleCtl simpleTR;

        /// <summary>
        /// 类型
        /// </summary>
        public SchemeType schemeType = SchemeType.YiGui;
        /// <summary>
        /// 柜体类型
        /// </summary>
        public SchemeShape schemeShape = SchemeShape.Yi_Shape;
        /// <summary>
        /// Hidden from the inspector and starting at -1; the professional controller falls back to
        /// its own defaults unless these are above zero.
        /// </summary>
        [HideInInspector]
        public int currWidth = -1;
        [HideInInspector]
        public int currHeight = -1;
        [HideInInspector]
        public int currDepth = -1;

        public Catalogue CurrFirstCatalogue;
        public Catalogue CurrScenedCatalogue;
        private bool isInit;


        public override void OnOpen()
        {
            Instance = this;
            if (!isInit)
            {
                Init();
                isInit = true;
            }
        }

        public void Init()
        {
            // The simple controller starts active and the professional one inactive, matching
            // tog_Simple being switched on below.
            this.simpleTR.gameObject.SetActive(true);
            this.professnalTR.gameObject.SetActive(false);

            CloseBtn.onClick.AddListener(Close);
            // isOn is set before the listener exists, so no handler runs here; the manual Invoke
            // at the end applies the initial state instead.
            tog_Simple.isOn = true;
            tog_Simple.onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {
                    simpleTR.Open();
                }
                else
                {
                    simpleTR.Close();
                }
            });

            tog_Professnal.onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {
                    professnalTR.Open();
                }
                else
                {
                    professnalTR.Close();
                }
            });
            tog_Simple.onValueChanged.Invoke(tog_Simple.isOn);
        }

        private void Close()
        {
            // Closes this page by name through UIMgr, then calls ShowTopHide with true.
            UIMgr.Instance.Close("FCLSelectView");
            UIMgr.Instance.ShowTopHide(true);
        }

        public override void OnBecomeTopUI(UIType uiType)
        {

        }

        public override void OnBecomeSecondaryUI(UIType topUIType, string topUIName)
        {

        }

        public override void OnMessage(string msgName, object msgData)
        {

        }

        public override void OnAfterPlayOpenAnimation()
        {
        }

        public override void OnBeforePlayCloseAnimation()
        {

        }

        public override void OnClose()
        {

        }
    }


}
