/*
 * Adds the 3D editor's selection highlight. Init finds the house manager and its 3D control. DoAdd
 * is skipped in screenshot, animation, save and chutu states; otherwise it draws the control's
 * last chosen object with ctlsub.
 */
using GLDraw;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using static PlaneHelper;
using ModelClass;
using DG.Tweening;
using static PlaneHelper.Cli;
using static HouseEditorControl3D;
using TMPro;
using static GLDraw.GLDrawObjColors;



public class HouseEditorGL3D : EditorGL3D
{

    HouseEditorGLMng glmng;
    HouseEditorControlMng conmng;
    HouseEditorControl3D con;


    /// <summary>
    /// Fields stay null if a lookup fails or returns another type, which DoAdd checks.
    /// </summary>
    public override void Init(EditorGLMng mng)
    {
        base.Init(mng);
        glmng = GetGLMng<HouseEditorGLMng>();
        if (glmng != null)
        {
            conmng = glmng.GetEditorControlMng<HouseEditorControlMng>();
            if (conmng != null)
            {
                con = conmng.contrl3d as HouseEditorControl3D;
            }
        }
    }

    protected override void DoAdd()
    {
        base.DoAdd();

        if (con == null)
        {
            return;
        }

        if (conmng == null)
        {
            return;
        }

        if (conmng.state == EditorState.screenshot)
        {
            return;
        }

        if (conmng.state == EditorState.animation)
        {
            return;
        }

        if (conmng.state == EditorState.save)
        {
            return;
        }

        if (conmng.state == EditorState.chutu)
        {
            return;
        }


        // The full-screen draw states suppress the highlight.
        if (!(con.drawstate == Scene3DState.fill_screen || con.drawstate == Scene3DState.fill_screen_ui))
        {

            var choose = con.GetLastCurentChoose();
            DrawDrawObjChoose(choose, con.ctlsub);
        }
    }



}
