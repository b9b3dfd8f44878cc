/*
 * Binds one UI Toggle to a display-type flag and shows the type name on its label. One Init
 * overload writes changes into a shared OfferClassState object. The other keeps a KeyValuePair
 * that ClassShowManagerViewNew reads back when saving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote.Customized
{
    /// <summary>
    /// 标签toggle脚本
    /// </summary>
    public class ClassToggleCtrl : MonoBehaviour
    {
        //标题
        public Text label;
        //类型状态
        public OfferClassState state;

        /// <summary>
        /// KeyValuePair is an immutable struct, so the listener below replaces the whole pair on
        /// every change.
        /// </summary>
        public KeyValuePair<OfferShowType, bool> showTypeState;

        public void Init(OfferClassState classState)
        {
            state = classState;
            label.text = state.type.ToString();
            Toggle toggle = GetComponent<Toggle>();
            toggle.onValueChanged.RemoveAllListeners();
            // The listener is added before isOn is set. If setting isOn fires it, it only writes
            // back the same value.
            toggle.onValueChanged.AddListener((isOn) => { state.isShow = isOn; });
            toggle.isOn = state.isShow;
        }

        public void Init(KeyValuePair<OfferShowType, bool> setting)
        {
            showTypeState = setting;
            label.text = showTypeState.Key.ToString();
            Toggle toggle = GetComponent<Toggle>();
            toggle.onValueChanged.RemoveAllListeners();
            // This rebuilds the pair with the same key and the new flag. For example, (拉手, true)
            // becomes (拉手, false) when the toggle is switched off.
            toggle.onValueChanged.AddListener((isOn) => { showTypeState = new KeyValuePair<OfferShowType, bool>(showTypeState.Key, isOn); });
            toggle.isOn = showTypeState.Value;
        }
    }
}
