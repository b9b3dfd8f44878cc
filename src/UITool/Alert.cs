/*
 * Opens the hint view and shows the text found for a numeric message ID for d_time (default 2).
 */
using UnityEngine;

namespace UITool
{
    public class Alert
    { 
    	
        public static void AlertText(int info_code, float d_time=2f)
        {
            UIMgr.Instance.Open("HintInfoView", false, obj =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(info_code.ToString()), d_time);
            });
        }
    }
}
