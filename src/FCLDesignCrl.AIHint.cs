using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The AI step hint of the design scene: a frame animation on sceneHintSprite, kept paused until
/// an AI step runs, and the hint objects of the bottom bar, the top bar and the AI panel.
/// </summary>
public partial class FCLDesignCrl
{
    public Image sceneHintSprite;                       //AI步骤提示图
    public List<Sprite> AI_hintList = new List<Sprite>(); //AI步骤提示帧
    public GameObject aiOKObj;                          //AI完成
    public Image picAIEnd;                              //AI结束图
    public Transform uiDownHint;                        //底部提示
    public Transform uiTopHint;                         //顶部提示
    public Transform uiAIHint;                          //AI提示
    public Transform backGroundTran;                    //背景
    private Tweener AI_StepAnim;
    /// <summary>The viewer this scene works in: the active one.</summary>
    private ModelViewer modelViewer => ModelViewer.ActivateModelViewer;
    private GameObject[] downUiHintArr;
    private GameObject[] topUiHintArr;
    private GameObject[] aiHintArr;

    private GameObject[] GET_UIDOWN_Hits() => GetHints(uiDownHint);
    private GameObject[] GET_UITOP_Hits() => GetHints(uiTopHint);
    private GameObject[] GET_UIAIARR() => GetHints(uiAIHint);

    private static GameObject[] GetHints(Transform parent)
    {
        if (parent == null)
            return new GameObject[0];
        GameObject[] hints = new GameObject[parent.childCount];
        for (int i = 0; i < hints.Length; i++)
            hints[i] = parent.GetChild(i).gameObject;
        return hints;
    }
}

public static class SpriteTweenExtension
{
    /// <summary>
    /// Frame animation: shows the sprites one after another on the image, 0.05 s a frame (as
    /// UIAISequenceFrame does), after delay, looping for ever when loop is set.
    /// </summary>
    public static Tweener DOSprite(this Image target, List<Sprite> sprites, Ease ease, float delay, bool loop, bool autoPlay)
    {
        int count = sprites == null ? 0 : sprites.Count;
        int index = 0;
        Tweener t = DOTween.To(() => index, i =>
        {
            index = i;
            if (count > 0)
                target.sprite = sprites[Mathf.Clamp(i, 0, count - 1)];
        }, count - 1, count * 0.05f).SetEase(ease).SetDelay(delay);
        if (loop)
            t.SetLoops(-1);
        if (!autoPlay)
            t.Pause();
        return t;
    }
}
