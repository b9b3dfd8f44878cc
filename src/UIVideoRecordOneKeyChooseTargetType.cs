/*
 * Offers four buttons for picking the recording target type: house rooms, VR model, other model
 * and plane. The panel is shown only in the e_choose_target_type state. Each button is highlighted
 * when the owner's target_type matches it. Clicks are passed on through the public actions, and
 * target_type is never changed here.
 */
using UnityEngine;
using System;

/// <summary>
/// 一键录制选择目标类型
/// </summary>
public class UIVideoRecordOneKeyChooseTargetType : MonoBehaviour
{
    /// <summary>
    /// 改变_户型
    /// </summary>
    public Action ActionHouseRooms;
    /// <summary>
    /// 点击VR
    /// </summary>
    public Action ActionDZG;
    /// <summary>
    /// 模型
    /// </summary>
    public Action ActionModel;
    /// <summary>
    /// 平面
    /// </summary>
    public Action ActionPlane;
    [SerializeField] private UIEventItem btn_houserooms;
    [SerializeField] private UIEventItem btn_dzg;
    [SerializeField] private UIEventItem btn_model;
    [SerializeField] private UIEventItem btn_plane;
    private UIVideoRecordOneKey belong;

    void Awake()
    {
        InitEvent();
    }
    /// <summary>
    /// Drops subscribers so the destroyed panel does not keep them referenced.
    /// </summary>
    private void OnDestroy()
    {
        ActionHouseRooms = null;
        ActionDZG = null;
        ActionModel = null;
        ActionPlane = null;
    }
    public void Init(UIVideoRecordOneKey belong)
    {
        this.belong = belong;
        InitUI();
    }
    /// <summary>
    /// The target_type reads below are reached only after CheckShow has confirmed that belong is
    /// not null.
    /// </summary>
    private void InitUI()
    {
        bool b = CheckShow();
        gameObject.SetActive(b);
        if (!b)
        {
            return;
        }
        btn_houserooms.Init(belong.target_type == UIVideoRecordOneKey.TargetType.e_houserooms);
        btn_dzg.Init(belong.target_type == UIVideoRecordOneKey.TargetType.e_model_dzg);
        btn_model.Init(belong.target_type == UIVideoRecordOneKey.TargetType.e_model_other);
        btn_plane.Init(belong.target_type == UIVideoRecordOneKey.TargetType.e_planekit);
    }
    private bool CheckShow()
    {
        if (belong == null)
        {
            return false;
        }
        if (belong.state == UIVideoRecordOneKey.OneKeyState.e_choose_target_type)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Wired once in Awake, so clicks are handled even before Init has supplied an owner.
    /// </summary>
    private void InitEvent()
    {
        btn_houserooms.OnClickIcon = FunActionHouseRooms;
        btn_dzg.OnClickIcon = FunActionDZG;
        btn_model.OnClickIcon = FunActionModel;
        btn_plane.OnClickIcon = FunActionPlane;
    }
    private void FunActionHouseRooms()
    {
        ActionHouseRooms?.Invoke();
    }
    private void FunActionDZG()
    {
        ActionDZG?.Invoke();
    }
    private void FunActionModel()
    {
        ActionModel?.Invoke();
    }
    private void FunActionPlane()
    {
        ActionPlane?.Invoke();
    }
}
