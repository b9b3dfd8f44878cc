/*
 * Turns a list of requested EditorActionType values into a set of visible toolbar buttons, and
 * turns each button click back into its matching action type. InitUI hides every button and then
 * shows only those whose type appears in the list. While it runs, b_init_ok is false, so the click
 * handlers return without acting. InitEvent overrides the base group's hook and attaches one
 * handler per button. The handlers check b_init_ok and pass a fixed type to the inherited
 * CallAction. The list decides only which buttons are visible; the type each button sends is fixed
 * by InitEvent and the handler bodies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorTopChooseCtrlGroup : UIEditorCtrlGroup
{
    /// <summary>
    /// These are inspector-assigned buttons. HideAll, InitUIGroup and InitEvent use every one of
    /// them without a null check, so each must be assigned in the scene.
    /// </summary>
    [SerializeField]
    Button btn_Union;
    [SerializeField]
    Button btn_Split;
    [SerializeField]
    Button btn_JunFen_sp;
    [SerializeField]
    Button btn_JunFen_cz;

    [SerializeField]
    Button btn_Rotate;
    [SerializeField]
    Button btn_Delete;
    [SerializeField]
    Button btn_Copy;

    [SerializeField]
    Button btn_Quanxuan;
    [SerializeField]
    Button btn_Fanxuan;

    [SerializeField]
    Button btn_PuManLie;
    [SerializeField]
    Button btn_PuManHang;

    [SerializeField]
    Button btn_uv_fill;
    [SerializeField]
    Button btn_un_uv_fill;

    [SerializeField]
    Button btn_tongkuan;
    [SerializeField]
    Button btn_tiqu;
    /// <summary>
    /// btn_mirror is paired with e_mirror_x and btn_fanzhuan with e_mirror_y, both when choosing
    /// visibility and when handling clicks.
    /// </summary>
    [SerializeField]
    Button btn_mirror;
    [SerializeField]
    Button btn_fanzhuan;
    [SerializeField]
    Button btn_Cancel;
    [SerializeField]
    Button btn_KuangXuan;
    [SerializeField]
    Button btn_editor;

    [SerializeField]
    Button btn_juzhong;
    [SerializeField]
    Button btn_daduan;
    [SerializeField]
    Button btn_change_dw_forward;

    [SerializeField]
    Button btn_group;
    [SerializeField]
    Button btn_ungroup;

    [SerializeField]
    Button btn_savegroup;

    [SerializeField]
    Button btn_texie;

    [SerializeField]
    Button btn_clear;

    [SerializeField]
    Button btn_play_opendoor;
    /// <summary>
    /// Gate shared by all the click handlers. It is true by default and false only inside InitUI,
    /// so a click delivered during re-initialisation raises no action.
    /// </summary>
    private bool b_init_ok = true;

    /// <summary>
    /// This can be called repeatedly. Each call starts from all-hidden, so a button shown by an
    /// earlier list disappears if the new list lacks its type.
    /// </summary>
    public void InitUI(List<EditorActionType> show_ts)
    {
        b_init_ok = false;

        InitUIGroup(show_ts);

        b_init_ok = true;
    }


    /// <summary>
    /// Deactivates all 29 buttons. A newly added button must also be added here, or it keeps
    /// whatever active state it had before InitUI ran.
    /// </summary>
    void HideAll()
    {
        btn_Union.gameObject.SetActive(false);
        btn_Split.gameObject.SetActive(false);

        btn_JunFen_sp.gameObject.SetActive(false);
        btn_JunFen_cz.gameObject.SetActive(false);

        btn_Delete.gameObject.SetActive(false);
        btn_Rotate.gameObject.SetActive(false);
        btn_Copy.gameObject.SetActive(false);

        btn_Quanxuan.gameObject.SetActive(false);
        btn_Fanxuan.gameObject.SetActive(false);

        btn_PuManLie.gameObject.SetActive(false);
        btn_PuManHang.gameObject.SetActive(false);

        btn_uv_fill.gameObject.SetActive(false);
        btn_un_uv_fill.gameObject.SetActive(false);

        btn_tongkuan.gameObject.SetActive(false);
        btn_tiqu.gameObject.SetActive(false);
        btn_mirror.gameObject.SetActive(false);
        btn_fanzhuan.gameObject.SetActive(false);
        btn_KuangXuan.gameObject.SetActive(false);
        btn_Cancel.gameObject.SetActive(false);
        btn_editor.gameObject.SetActive(false);

        btn_juzhong.gameObject.SetActive(false);
        btn_daduan.gameObject.SetActive(false);
        btn_change_dw_forward.gameObject.SetActive(false);

        btn_group.gameObject.SetActive(false);
        btn_ungroup.gameObject.SetActive(false);
        btn_savegroup.gameObject.SetActive(false);
        btn_texie.gameObject.SetActive(false);

        btn_clear.gameObject.SetActive(false);
        btn_play_opendoor.gameObject.SetActive(false);

    }

    /// <summary>
    /// Visibility is decided by set membership, not by position in the list. For example, with
    /// show_ts = [e_delete, e_copy], HideAll first clears everything, then only the e_delete and
    /// e_copy checks pass, so btn_Delete and btn_Copy end up active and the other 27 stay hidden.
    /// </summary>
    void InitUIGroup(List<EditorActionType> show_ts)
    {
        // Hiding comes before the null or empty check so that an empty request still clears
        // buttons left visible by a previous call.
        HideAll();
        // A null or empty list leaves the whole group hidden.
        if (show_ts == null || show_ts.Count == 0)
        {
            return;
        }
        // Each check is an independent linear Contains lookup. A repeated type is harmless, and a
        // type with no matching check here leaves nothing visible for it.
        if (show_ts.Contains(EditorActionType.e_union))
        {
            btn_Union.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_split))
        {
            btn_Split.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_junfen_shuiping))
        {
            btn_JunFen_sp.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_junfen_chuizhi))
        {
            btn_JunFen_cz.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_delete))
        {
            btn_Delete.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_rotate))
        {
            btn_Rotate.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_copy))
        {
            btn_Copy.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_choose_all))
        {
            btn_Quanxuan.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_choose_other))
        {
            btn_Fanxuan.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_fill_lie))
        {
            btn_PuManLie.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_fill_hang))
        {
            btn_PuManHang.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_uvfill))
        {
            btn_uv_fill.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_un_uvfill))
        {
            btn_un_uv_fill.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_tongkuan))
        {
            btn_tongkuan.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_tiqu))
        {
            btn_tiqu.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_mirror_x))
        {
            btn_mirror.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_mirror_y))
        {
            btn_fanzhuan.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_kuangxuan))
        {
            btn_KuangXuan.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_cancel))
        {
            btn_Cancel.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_editor))
        {
            btn_editor.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_juzhong))
        {
            btn_juzhong.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_daduan))
        {
            btn_daduan.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_change_forward))
        {
            btn_change_dw_forward.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_group))
        {
            btn_group.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_ungroup))
        {
            btn_ungroup.gameObject.SetActive(true);
        }

        if (show_ts.Contains(EditorActionType.e_savegroup))
        {
            btn_savegroup.gameObject.SetActive(true);
        }
        if (show_ts.Contains(EditorActionType.e_texie))
        {
            btn_texie.gameObject.SetActive(true);
        }
        if (show_ts.Contains(EditorActionType.e_clear))
        {
            btn_clear.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// AddListener appends to the existing listeners, so this must run once per instance. If it ran
    /// twice, each click would call its handler twice and send the action twice.
    /// </summary>
    protected override void InitEvent()
    {
        btn_Union.onClick.AddListener(OnClickUnion);
        btn_Split.onClick.AddListener(OnClickSplit);
        btn_JunFen_sp.onClick.AddListener(OnClickJunFenSP);
        btn_JunFen_cz.onClick.AddListener(OnClickJunFenCZ);
        btn_Delete.onClick.AddListener(OnClickDelete);
        btn_Rotate.onClick.AddListener(OnClickRotate);
        btn_Copy.onClick.AddListener(OnClickCopy);

        btn_Quanxuan.onClick.AddListener(OnClickQuanxuan);
        btn_Fanxuan.onClick.AddListener(OnClickFanxuan);

        btn_PuManLie.onClick.AddListener(OnClickPuManLie);
        btn_PuManHang.onClick.AddListener(OnClickPuManHang);

        btn_uv_fill.onClick.AddListener(OnClickUVFill);
        btn_un_uv_fill.onClick.AddListener(OnClickUnUVFill);

        btn_tongkuan.onClick.AddListener(OnClickTongKuan);
        btn_tiqu.onClick.AddListener(OnClickTiQu);
        btn_mirror.onClick.AddListener(OnClickMirror);
        btn_fanzhuan.onClick.AddListener(OnClickFanZhuan);
        btn_Cancel.onClick.AddListener(OnClickCancel);
        btn_KuangXuan.onClick.AddListener(OnClickKuangXuan);
        btn_editor.onClick.AddListener(OnClickEditor);

        btn_juzhong.onClick.AddListener(OnClickJuZhong);
        btn_daduan.onClick.AddListener(OnClickDaDuan);
        btn_change_dw_forward.onClick.AddListener(OnClickChangeDwForward);

        btn_group.onClick.AddListener(OnClickGroup);
        btn_ungroup.onClick.AddListener(OnClickUnGroup);
        btn_savegroup.onClick.AddListener(OnClickSaveGroup);
        btn_texie.onClick.AddListener(OnClickTeXie);
        // btn_clear's handler follows the same pattern as the others: it checks b_init_ok and then
        // sends e_clear.
        btn_clear.onClick.AddListener(FunOnClick_Clear);

        btn_play_opendoor.onClick.AddListener(OnClickPlayOpenDoor);

    }

    #region TOP
    private void OnClickPlayOpenDoor()
    {

    }

    /// <summary>
    /// Handler pattern used by the methods below: the click is ignored while InitUI is running, and
    /// otherwise only the fixed action type is handed to the inherited CallAction.
    /// </summary>
    void OnClickEditor()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_editor);
    }
    void OnClickKuangXuan()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_kuangxuan);
    }
    void OnClickCancel()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_cancel);
    }
    /// <summary>
    /// Sends e_mirror_y, while OnClickMirror sends e_mirror_x.
    /// </summary>
    void OnClickFanZhuan()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_mirror_y);
    }
    void OnClickMirror()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_mirror_x);
    }
    void OnClickTiQu()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_tiqu);
    }

    void OnClickTongKuan()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_tongkuan);
    }
    void OnClickUnUVFill()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_un_uvfill);
    }
    void OnClickUVFill()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_uvfill);
    }
    /// <summary>
    /// btn_Quanxuan sends e_choose_all and btn_Fanxuan sends e_choose_other.
    /// </summary>
    void OnClickQuanxuan()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_choose_all);
    }
    void OnClickFanxuan()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_choose_other);
    }
    /// <summary>
    /// The two fill buttons send different types: btn_PuManLie sends e_fill_lie and btn_PuManHang
    /// sends e_fill_hang.
    /// </summary>
    void OnClickPuManLie()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_fill_lie);
    }
    void OnClickPuManHang()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_fill_hang);
    }

    void OnClickUnion()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_union);
    }
    void OnClickSplit()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_split);
    }
    /// <summary>
    /// btn_JunFen_sp sends e_junfen_shuiping and btn_JunFen_cz sends e_junfen_chuizhi.
    /// </summary>
    void OnClickJunFenSP()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_junfen_shuiping);
    }
    void OnClickJunFenCZ()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_junfen_chuizhi);
    }

    void OnClickDelete()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_delete);
    }
    void OnClickRotate()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_rotate);
    }
    void OnClickCopy()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_copy);
    }


    void OnClickJuZhong()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_juzhong);
    }
    void OnClickDaDuan()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_daduan);
    }

    /// <summary>
    /// btn_change_dw_forward sends e_change_forward. Its visibility depends on the same type in
    /// InitUIGroup.
    /// </summary>
    void OnClickChangeDwForward()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_change_forward);
    }

    /// <summary>
    /// e_group, e_ungroup and e_savegroup each go out on their own button. Whether they may be sent
    /// together is decided by whichever list InitUI receives.
    /// </summary>
    void OnClickGroup()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_group);
    }
    void OnClickUnGroup()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_ungroup);
    }
    void OnClickSaveGroup()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_savegroup);
    }
    void OnClickTeXie()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_texie);
    }
    /// <summary>
    /// Sends e_clear under the same b_init_ok gate as the other handlers.
    /// </summary>
    void FunOnClick_Clear()
    {
        if (!b_init_ok) { return; }
        CallAction(EditorActionType.e_clear);
    }
    #endregion
}
