/*
 * Shows three check boxes for choosing model, texture or material mode, but only on a fixed set of
 * house, spell-plate, plane and board-template tabs. On every other tab it hides itself.
 * InitUI(con) opens the one box that matches the manager's m_type and closes the others. A click
 * on a box reports the matching EditorModelType through ActionClickModelType, except while InitUI
 * is running, so clicks reported while the boxes are being set are not forwarded.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightContentTopProduct : MonoBehaviour
{
    public System.Action<EditorModelType> ActionClickModelType;
    [SerializeField] private UICheckBox box_model;
    [SerializeField] private UICheckBox box_tex;
    [SerializeField] private UICheckBox box_mat;
    private EditorControlMng con;
    /// <summary>
    /// False only during InitUI, and the three click handlers ignore events while it is false.
    /// </summary>
    private bool b_init_ok = true;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionClickModelType = null;
    }

    private void InitEvent()
    {
        box_model.ActionClick = FunActionClickModel;
        box_tex.ActionClick = FunActionClickTex;
        box_mat.ActionClick = FunActionClickMat;
    }

    private void FunActionClickModel()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickModelType?.Invoke(EditorModelType.e_model);
    }

    private void FunActionClickTex()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickModelType?.Invoke(EditorModelType.e_tex);
    }
    private void FunActionClickMat()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickModelType?.Invoke(EditorModelType.e_mat);
    }

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    private void InitUI()
    {
        b_init_ok = false;
        InitModelTypeCheckBox();
        b_init_ok = true;
    }

    private void InitModelTypeCheckBox()
    {
        if (con == null)
        {
            return;
        }
        if (con == null || con.curent_control == null)
        {
            return;
        }
        // Without a manager or current control, the method returned above and left the panel's and
        // boxes' active states as they were.
        var tabtype = con.curent_control.tab_type;

        // Only these tabs show the model, texture and material boxes.
        if (tabtype == EditorTabType.e_house_3d_chengpin ||
           tabtype == EditorTabType.e_house_3d_dingzhi ||
           tabtype == EditorTabType.e_house_3d_yingzhuang ||
           tabtype == EditorTabType.e_house_3d_dianqi ||
           tabtype == EditorTabType.e_house_3d_shipin ||
           tabtype == EditorTabType.e_house_3d_wangpan ||
           tabtype == EditorTabType.e_spell_plate_component ||
           tabtype == EditorTabType.e_spell_plate_fillway ||
           tabtype == EditorTabType.e_plane_zaoxing ||
           tabtype == EditorTabType.e_plane_jigsaw ||
           tabtype == EditorTabType.e_board_template)
        {
            gameObject.SetActive(true);
            var modelall = con.m_type;

            box_model.gameObject.SetActive(true);
            box_tex.gameObject.SetActive(true);
            box_mat.gameObject.SetActive(true);

            // For example, m_type e_tex opens box_tex and closes the other two. If m_type is none
            // of the three, all boxes are closed.
            box_model.Init(modelall == EditorModelType.e_model ? CheckBoxType.e_open : CheckBoxType.e_close);
            box_tex.Init(modelall == EditorModelType.e_tex ? CheckBoxType.e_open : CheckBoxType.e_close);
            box_mat.Init(modelall == EditorModelType.e_mat ? CheckBoxType.e_open : CheckBoxType.e_close);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
