/*
 * Holds the action buttons for the current selection in the house scene and shows only those that
 * fit it. Awake wires every button to report its HouseSceneCtrlGroupType through OnClick, so the
 * listeners exist before any Start runs. Each public Init method first hides every button and then
 * shows a fixed or flag-driven subset, so no button from an earlier selection stays visible.
 * OnDestroy clears OnClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class UIHouseSceneCanChangeCtrlGroup : MonoBehaviour
{
    [SerializeField]
    private Button btn_JuZhong;
    [SerializeField]
    private Button btn_ChaoXiang;
    [SerializeField]
    private Button btn_Delete;
    [SerializeField]
    private Button btn_DaDuan;
    [SerializeField]
    private Button btn_Rotate;
    [SerializeField]
    private Button btn_Mirror;
    [SerializeField]
    private Button btn_Editor;
    [SerializeField]
    private Button btn_Group;
    [SerializeField]
    private Button btn_UnGroup;
    [SerializeField]
    private Button btn_SaveGroup;
    [SerializeField]
    private Button btn_Closeup;
    [SerializeField]
    private Button btn_Copy;
    [SerializeField]
    private Button btn_ClearCustom;
    [SerializeField]
    private Button btn_ChooseAll;
    [SerializeField]
    private Button btn_Cancel;
    [SerializeField]
    private Button btn_Extract_Custom;
    [SerializeField]
    private Button btn_uv_fill;
    [SerializeField]
    private Button btn_un_uv_fill;

    public Action<HouseSceneCtrlGroupType> OnClick;
    void Awake()
    {
        InitEvent();

    }
    // Start is called before the first frame update
    void Start()
    {

    }
    private void OnDestroy()
    {
        OnClick = null;
    }
    private void InitEvent()
    {
        // Every button field must be assigned before Awake, because each one is dereferenced
        // without a check. A missing button throws and leaves every button after it unwired.
        btn_JuZhong.onClick.AddListener(OnClickJuZhong);
        btn_ChaoXiang.onClick.AddListener(OnClickChaoXiang);
        btn_Delete.onClick.AddListener(OnClickDelete);
        btn_DaDuan.onClick.AddListener(OnClickDaDuan);
        btn_Rotate.onClick.AddListener(OnClickRotate);
        btn_Mirror.onClick.AddListener(OnClickMirror);
        btn_Editor.onClick.AddListener(OnClickEditor);
        btn_Group.onClick.AddListener(OnClickGroup);
        btn_UnGroup.onClick.AddListener(OnClickUnGroup);
        btn_SaveGroup.onClick.AddListener(OnClickSaveGroup);
        btn_Closeup.onClick.AddListener(OnClickCloseUp);
        btn_Copy.onClick.AddListener(OnClickCopy);
        btn_ClearCustom.onClick.AddListener(OnClickClearCustom);
        btn_ChooseAll.onClick.AddListener(OnClickChooseAll);
        btn_Cancel.onClick.AddListener(OnClickCancel);
        btn_Extract_Custom.onClick.AddListener(OnClickExtractCustom);
        btn_uv_fill.onClick.AddListener(OnClickUVFill);
        btn_un_uv_fill.onClick.AddListener(OnClickUnUVFill);


    }

    /// <summary>
    /// Each handler below maps one button to one HouseSceneCtrlGroupType and passes it to
    /// OnClickOne. The enum names do not always match the button names; for example, btn_Delete
    /// sends shanchu.
    /// </summary>
    private void OnClickUnUVFill()
    {
        OnClickOne(HouseSceneCtrlGroupType.un_uv_fill);
    }

    private void OnClickUVFill()
    {
        OnClickOne(HouseSceneCtrlGroupType.uv_fill);
    }

    private void OnClickExtractCustom()
    {
        OnClickOne(HouseSceneCtrlGroupType.extract_custom);
    }

    private void OnClickJuZhong()
    {
        OnClickOne(HouseSceneCtrlGroupType.juzhong);
    }
    private void OnClickChaoXiang()
    {
        OnClickOne(HouseSceneCtrlGroupType.chaoxiang);
    }
    private void OnClickDelete()
    {
        OnClickOne(HouseSceneCtrlGroupType.shanchu);
    }
    private void OnClickDaDuan()
    {
        OnClickOne(HouseSceneCtrlGroupType.daduan);
    }
    private void OnClickRotate()
    {
        OnClickOne(HouseSceneCtrlGroupType.rotate);
    }
    private void OnClickMirror()
    {
        OnClickOne(HouseSceneCtrlGroupType.mirror);
    }

    private void OnClickEditor()
    {
        OnClickOne(HouseSceneCtrlGroupType.editor);
    }
    private void OnClickGroup()
    {
        OnClickOne(HouseSceneCtrlGroupType.group);
    }
    private void OnClickUnGroup()
    {
        OnClickOne(HouseSceneCtrlGroupType.ungroup);
    }
    private void OnClickSaveGroup()
    {
        OnClickOne(HouseSceneCtrlGroupType.savegroup);
    }
    private void OnClickCloseUp()
    {
        OnClickOne(HouseSceneCtrlGroupType.closeup);
    }
    private void OnClickCopy()
    {
        OnClickOne(HouseSceneCtrlGroupType.copy);
    }
    private void OnClickClearCustom()
    {
        OnClickOne(HouseSceneCtrlGroupType.clearcustom);
    }
    private void OnClickChooseAll()
    {
        OnClickOne(HouseSceneCtrlGroupType.choose_all);
    }
    private void OnClickCancel()
    {
        OnClickOne(HouseSceneCtrlGroupType.cancel);
    }

    /// <summary>
    /// Shows or hides the button's GameObject. A null button is ignored, so visibility changes
    /// tolerate unassigned fields.
    /// </summary>
    private void HideSinge(Button btn, bool b)
    {
        if (btn == null)
            return;
        btn.gameObject.SetActive(b);
    }
    /// <summary>
    /// Hides all eighteen buttons. Every Init method starts here, so its own show list is the
    /// complete visible set.
    /// </summary>
    private void HideAll()
    {
        HideSinge(btn_JuZhong, false);
        HideSinge(btn_ChaoXiang, false);
        HideSinge(btn_Delete, false);
        HideSinge(btn_DaDuan, false);
        HideSinge(btn_Rotate, false);
        HideSinge(btn_Mirror, false);
        HideSinge(btn_Editor, false);
        HideSinge(btn_Group, false);
        HideSinge(btn_UnGroup, false);
        HideSinge(btn_SaveGroup, false);
        HideSinge(btn_Closeup, false);
        HideSinge(btn_Copy, false);
        HideSinge(btn_ClearCustom, false);
        HideSinge(btn_ChooseAll, false);
        HideSinge(btn_Cancel, false);
        HideSinge(btn_Extract_Custom, false);
        HideSinge(btn_uv_fill, false);
        HideSinge(btn_un_uv_fill, false);
    }

    /// <summary>
    /// JuZhong is offered only for this choice; InitChooseIconPC2D shows the same set without it.
    /// </summary>
    public void InitChooseIconDW2D()
    {
        HideAll();
        HideSinge(btn_JuZhong, true);
        HideSinge(btn_ChaoXiang, true);
        HideSinge(btn_Delete, true);
    }

    public void InitChooseIconPC2D()
    {
        HideAll();
        HideSinge(btn_ChaoXiang, true);
        HideSinge(btn_Delete, true);
    }

    /// <summary>
    /// Room objects and wall segment points share this delete-only set.
    /// </summary>
    public void InitChooseRoomObj2D()
    {
        HideAll();
        HideSinge(btn_Delete, true);
    }
    /// <summary>
    /// Wall lines are the only choice that shows btn_DaDuan.
    /// </summary>
    public void InitChooseWallLine2D()
    {
        HideAll();
        HideSinge(btn_DaDuan, true);
        HideSinge(btn_Delete, true);
    }

    public void InitChooseWallSegmentPoint2D()
    {
        HideAll();
        HideSinge(btn_Delete, true);
    }
    /// <summary>
    /// Six buttons always show. Group, ungroup, save-group and choose-all follow the caller's flags
    /// one to one, so a false flag keeps its button hidden.
    /// </summary>
    public void InitChooseModelObj3D(bool b_can_group, bool b_can_un_group, bool b_can_save_group, bool b_quanxuan)
    {
        HideAll();
        HideSinge(btn_Rotate, true);
        HideSinge(btn_Delete, true);
        HideSinge(btn_Mirror, true);
        HideSinge(btn_Closeup, true);
        HideSinge(btn_Copy, true);
        HideSinge(btn_Cancel, true);
        HideSinge(btn_Group, b_can_group);
        HideSinge(btn_UnGroup, b_can_un_group);
        HideSinge(btn_SaveGroup, b_can_save_group);
        HideSinge(btn_ChooseAll, b_quanxuan);

    }
    /// <summary>
    /// This choice gets no delete, rotate or copy; only close-up and cancel are shown.
    /// </summary>
    public void InitChooseModelDWObj3D()
    {
        HideAll();
        HideSinge(btn_Closeup, true);
        HideSinge(btn_Cancel, true);
    }
    /// <summary>
    /// Shows the six fixed buttons of InitChooseModelObj3D plus btn_Editor, and none of the group
    /// buttons.
    /// </summary>
    public void InitChoosDZGObj3D()
    {
        HideAll();
        HideSinge(btn_Rotate, true);
        HideSinge(btn_Delete, true);
        HideSinge(btn_Mirror, true);
        HideSinge(btn_Editor, true);
        HideSinge(btn_Closeup, true);
        HideSinge(btn_Copy, true);
        HideSinge(btn_Cancel, true);
    }
    /// <summary>
    /// Editor, clear-custom and delete follow their flags, while choose-all and cancel always show.
    /// Both fill buttons appear together when b_uv_fills is true and both stay hidden otherwise. No
    /// Init method ever shows btn_Extract_Custom.
    /// </summary>
    public void InitChooseMeshObj3D(bool b_plane, bool b_plane_have_zdy, bool b_uv_fills, bool b_show_delete)
    {
        HideAll();
        HideSinge(btn_Editor, b_plane);
        HideSinge(btn_ClearCustom, b_plane_have_zdy);
        HideSinge(btn_ChooseAll, true);
        HideSinge(btn_Cancel, true);
        HideSinge(btn_Delete, b_show_delete);
        if (b_uv_fills)
        {
            HideSinge(btn_uv_fill, true);

            HideSinge(btn_un_uv_fill, true);
        }
    }

    /// <summary>
    /// This method and the six after it show the same pair, delete and copy, but each keeps its own
    /// list, so changing one does not change the others.
    /// </summary>
    public void InitChooseZhuzi2D()
    {
        HideAll();
        HideSinge(btn_Delete, true);
        HideSinge(btn_Copy, true);
    }

    public void InitChooseBaoGuan2D()
    {
        HideAll();
        HideSinge(btn_Delete, true);
        HideSinge(btn_Copy, true);
    }

    public void InitChooseYanDao2D()
    {
        HideAll();
        HideSinge(btn_Delete, true);
        HideSinge(btn_Copy, true);
    }

    public void InitChooseDiTai2D()
    {
        HideAll();
        HideSinge(btn_Delete, true);
        HideSinge(btn_Copy, true);
    }

    public void InitChooseHengLiang2D()
    {
        HideAll();
        HideSinge(btn_Delete, true);
        HideSinge(btn_Copy, true);
    }

    public void InitChooseHalfWall2D()
    {
        HideAll();
        HideSinge(btn_Delete, true);
        HideSinge(btn_Copy, true);
    }

    public void InitChooseModelObj2D()
    {
        HideAll();
        HideSinge(btn_Delete, true);
        HideSinge(btn_Copy, true);
    }

    /// <summary>
    /// Passes the button's type to OnClick if there is a subscriber; otherwise the click is
    /// dropped.
    /// </summary>
    private void OnClickOne(HouseSceneCtrlGroupType t)
    {
        if (OnClick != null)
        {
            OnClick(t);
        }
    }
}
