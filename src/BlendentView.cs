/*
 * Switches between an edit controller and a show controller for a model group's blendent. Init
 * shows the view only for a non-null group that is being edited or already has a blendent, and
 * opens the matching controller. A null group closes both controllers.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlendentView : MonoBehaviour
{
    RectTransform _thisRect;

    #region 组件
    public BlendentEditCtrl blendentEditCtrl;
    public BlendentShowCtrl blendentShowCtrl;
    #endregion

    #region
    bool isEdit;
    System.Action CallBack;
    #endregion

    /// <summary>
    /// Casts the transform to RectTransform on first use and caches the result.
    /// </summary>
    RectTransform thisRect { 
        get
        {
            if (_thisRect == null)
            {
                _thisRect = this.transform as RectTransform;
            }
            return _thisRect;
        }
    }

    /// <summary>
    /// 开启联动界面
    /// </summary>
    /// <param name="_currMGC"></param>
    /// <param name="_isEdit"></param>
    public void Init(ModelGroupCtl _currMGC, bool _isEdit = false, System.Action _CallBack = null)
    {
        isEdit = _isEdit;
        CallBack = _CallBack;
        // For example, a group with no blendent is shown in edit mode but hidden in show mode.
        this.gameObject.SetActive(_currMGC != null && (_isEdit || _currMGC.blendent != null));
        if (_currMGC != null)
        {
            if(_isEdit)
            {
                blendentEditCtrl.Open(_currMGC);
            }
            else
            {
                blendentShowCtrl.Open(_currMGC,CallBack);
            }
        }
        else
        {
            blendentEditCtrl.Close();
            blendentShowCtrl.Close();
        }
    }

    public void SetSelectPrefix(string prefix)
    {
        if (string.IsNullOrEmpty(prefix))
        {
            return;
        }
        // Empty prefixes are ignored. Others are passed on only in show mode, because the edit
        // controller is never given a prefix.
        if(!isEdit)
        {
            blendentShowCtrl.SetSelectPrefix(prefix);
        }
    }
}
