/*
 * Label manager for the SceneControllerMY view, with its controller, label parent and wall input
 * label assigned through public fields. Draw and Check skip work while rendering, when
 * drawController is missing, or when it is inactive. Otherwise they call DrawLableLine and
 * CheckLables.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DrawObjs;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Rendering;
using RP_Effect;

public class SceneLabelsMngMY : SceneLabelsMngBase
{
    #region 变量
    const int label_size_magin_sp = 30;
    const int label_size_dx_sp = 30;
    const int label_size_jt_sp = 30;

    public UILableWallInputSize yz;

    public Transform lable_parent;
    public SceneControllerMY drawController;

    #endregion
    protected override void Init()
    {

    }

    /////////////////////////////////////////////
    public override void Draw()
    {
        if (b_in_render)
        {
            return;
        }
        // drawController is a public field set from outside, so it can be null here. Draw and
        // Check both test it before reading b_active.
        if (drawController == null)
        {
            return;
        }
        if (!drawController.b_active)
        {
            return;
        }
        DrawLableLine();
    }

    public override void Check()
    {
        if (b_in_render)
        {
            return;
        }
        if (drawController == null)
        {
            return;
        }
        if (!drawController.b_active)
        {
            return;
        }
        CheckLables();
    }

    public override void Clear()
    {

    }

    void CheckLables()
    {
    }

    /// <summary>画线</summary>
    void DrawLableLine()
    {
    }
}
