/*
 * Base for sub-views. Awake and OnDestroy call the virtual OnAwakeDo and OnDestroyDo hooks. Show
 * and Hide change the GameObject's active state only when it differs, but they always run OnShowDo
 * or OnHideDo.
 */
using UnityEngine;

public class UISubViewBase : MonoBehaviour
{

    void Awake()
    {
        OnAwakeDo();
    }

    void OnDestroy()
    {
        OnDestroyDo();
    }
    protected void Show()
    {
        if (!gameObject.activeSelf)
        {
            // When an object is activated for the first time, Unity runs Awake, and so OnAwakeDo,
            // before OnShowDo.
            gameObject.SetActive(true);
        }
        OnShowDo();
    }


    public virtual void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        OnHideDo();
    }

    public virtual void HideChilds() { }



    #region 生命周期
    protected virtual void OnAwakeDo() { }

    protected virtual void OnDestroyDo() { }

    protected virtual void OnShowDo() { }

    protected virtual void OnHideDo() { }

    #endregion


}
