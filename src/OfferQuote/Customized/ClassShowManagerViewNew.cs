/*
 * Builds and saves the list of display-type toggles for the quote view. Init replaces the scroll
 * content with a fresh container, adds one ClassToggleCtrl per entry of the given settings, and
 * wires the save and cancel buttons. On save, the toggle states are read back into a new
 * dictionary and stored on OfferPriceViewNew.Instance.classShowSetting. The whole setting is then
 * written as JSON, and on success it is applied to every cabinet before the panel closes. Cancel
 * only closes the panel, so nothing is kept from the toggles.
 */
using ZalreRen;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CommFun;

namespace OfferQuote.Customized
{
    /// <summary>
    /// 类型显示设置状态脚本
    /// </summary>
    public class ClassShowManagerViewNew : MonoBehaviour
    {
        //标签模板
        public ScrollRect scrollRect;
        public Transform toggleTemplate;
        //滑动容器模板
        public RectTransform contentTemplate;

        //保存
        public Button saveSetting;
        //取消
        public Button cancel;

        //显示窗口
        public RectTransform showPanel;

        /// <summary>
        /// The order matters: old labels are dropped first, so the new content holds only toggles
        /// for these settings. Listeners are reset last, so repeated Init calls do not stack
        /// handlers.
        /// </summary>
        public void Init(Dictionary<OfferShowType, bool> settings)
        {
            DelectLabels();
            CreateLabels(settings);
            SetLintener();
        }

        /// <summary>
        /// 删除旧标签
        /// </summary>
        private void DelectLabels()
        {
            // The whole content object is destroyed and a new one is cloned from contentTemplate
            // under the viewport. Because scrollRect.content is reassigned at once, the deferred
            // Destroy does not let old toggles reach the new container.
            Destroy(scrollRect.content.gameObject);
            scrollRect.content = Instantiate(contentTemplate, scrollRect.viewport.transform);
        }

        /// <summary>
        /// 创建新标签
        /// </summary>
        private void CreateLabels(Dictionary<OfferShowType, bool> settings)
        {
            foreach (var set in settings)
            {
                // One toggle is made per dictionary entry, in the dictionary's enumeration order.
                var toggle = Instantiate(toggleTemplate, scrollRect.content.transform);
                toggle.GetComponent<ClassToggleCtrl>().Init(set);
            }
        }

        /// <summary>
        /// 设置监听
        /// </summary>
        private void SetLintener()
        {
            // Clearing before adding leaves exactly one handler on each button however often Init
            // runs.
            saveSetting.onClick.RemoveAllListeners();
            saveSetting.onClick.AddListener(SaveSetting);
            cancel.onClick.RemoveAllListeners();
            cancel.onClick.AddListener(Cancel);
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        private void SaveSetting()
        {
            Debug.Log("保存设置");
            UIMgr.Instance.Open("HintInfoView", false, (GameObject hit) =>
            {
                hit.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 1);
            });
            Dictionary<OfferShowType, bool> stateDic = new Dictionary<OfferShowType, bool>();
            // Inactive toggles are included too. Every toggle came from a distinct dictionary key
            // in CreateLabels, so Add does not meet duplicate keys here.
            scrollRect.content.GetComponentsInChildren<ClassToggleCtrl>(true).ToList().ForEach((tog) =>
            {
                stateDic.Add(tog.showTypeState.Key, tog.showTypeState.Value);
            });

            // offerState chooses which of the two dictionaries is replaced. The other one is left
            // as it was, and both are written together below.
            if (OfferPriceViewNew.Instance.offerState)
            {
                OfferPriceViewNew.Instance.classShowSetting.projectSettings = stateDic;
            }
            else
            {
                OfferPriceViewNew.Instance.classShowSetting.unbendSettings = stateDic;
            }
            string jsonInfo = JsonHelper.ConvertJson(OfferPriceViewNew.Instance.classShowSetting);

            //保存到报价路径
            string path = CommFuns.GetFileLoadOutPath("SystemConfig/OfferTogglesConfig.json");
            Debug.Log("保存地址:" + path);
            // If the write fails, the method returns with the panel still open. The in-memory
            // setting is already replaced at this point, but it has not been applied to the
            // cabinets.
            if (!CommFuns.SaveFile(path, jsonInfo))
            {
                UIMgr.Instance.Open("HintInfoView", false, (GameObject hit) =>
                {
                    hit.GetComponent<HintInfoView>().SetInit("保存失败，请稍后再试!", 3);
                });
                return;
            }
            //应用显示设置
            ApplyShowSetting();
            //关闭管理界面
            CloseManagerView();
        }

        /// <summary>
        /// 应用显示设置
        /// </summary>
        private void ApplyShowSetting()
        {
            //应用设置,设置每个柜子显示项
            OfferPriceViewNew.Instance.scrollRect.content.GetComponentsInChildren<OneCabinetCtrl>().ToList().ForEach((cab) =>
            {
                // Each cabinet filters its own lines from the full setting and is rebuilt first.
                // The shared content is rebuilt after the loop, so the changed cabinet heights
                // reach the outer layout.
                cab.ShowLinesByTypes(OfferPriceViewNew.Instance.classShowSetting);
                OfferPriceViewNew.UpDateLayout(cab.GetComponent<RectTransform>());
            });
            OfferPriceViewNew.UpDateLayout(OfferPriceViewNew.Instance.scrollRect.content);
        }

        /// <summary>
        /// 关闭该页面
        /// </summary>
        private void CloseManagerView()
        {
            // The labels are dropped after hiding, so the next Init starts from an empty
            // container.
            this.gameObject.SetActive(false);
            DelectLabels();
        }

        /// <summary>
        /// 取消退出
        /// </summary>
        private void Cancel()
        {
            CloseManagerView();
        }
    }
}
