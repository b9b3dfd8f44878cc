/*
 * Keeps one process-wide enable flag in a lazily created Cfg instance, persisted in PlayerPrefs as
 * 1 or 0; SetAIEanble writes both the field and the preference.
 */
using UnityEngine;

public static class AIRobot
{
    public class Cfg
    {
        const string key_enable = "key_nornenex_ai_enable";
        static Cfg cfg = null;
        bool b_enable = true;
        Cfg()
        {
            if (PlayerPrefs.HasKey(key_enable)) {
                // With no stored key the flag stays true; any stored value other than 1 reads as
                // false.
                b_enable = PlayerPrefs.GetInt(key_enable) == 1;
            }
        }
        public void SetAIEanble(bool b)
        {
            b_enable = b;
            PlayerPrefs.SetInt(key_enable, b_enable ? 1 : 0);
        }
        public bool GetAIEnable()
        {
            return b_enable;
        }
        public static Cfg GetConfig()
        {
            if(cfg == null) {
                cfg = new Cfg();
            }
            return cfg;
        }
    }
}
