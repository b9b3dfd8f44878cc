using UnityEngine;
using UnityEngine.UI;
using System;


public class UIChooseRecordModel : MonoBehaviour
{
    public Action ActionChooseCustom;
    public Action ActionChooseOneKey;
    public Action ActionChooseExit;

    [SerializeField] UIEventItem btn_yijian;
    [SerializeField] UIEventItem btn_zdy;
    [SerializeField] Button btn_exit;

    /// <summary>
    /// Wiring happens in Awake, so the serialized buttons must be assigned before the object first
    /// activates.
    /// </summary>
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionChooseCustom = null;
        ActionChooseOneKey = null;
        ActionChooseExit = null;
    }
    /// <summary>
    /// Gives each item a flag that is true only for the item matching the given mode.
    /// </summary>
    public void Init(UIVideoRecord.RecordModelType model_type)
    {
        btn_yijian.Init(model_type == UIVideoRecord.RecordModelType.one_key);
        btn_zdy.Init(model_type == UIVideoRecord.RecordModelType.custom);
    }

    private void InitEvent()
    {
        btn_yijian.OnClickIcon = FunYiJian;
        btn_zdy.OnClickIcon = FunZDY;
        btn_exit.onClick.AddListener(FunExit);
    }

    private void FunYiJian()
    {
        ActionChooseOneKey?.Invoke();
    }
    private void FunZDY()
    {
        ActionChooseCustom?.Invoke();
    }
    private void FunExit()
    {
        ActionChooseExit?.Invoke();
    }
}
