/*
 * Label manager for the MY view. Draw and Check each return early unless drawController is set and
 * its b_active flag is true, and then hand off to DrawLableLine and CheckLables. Unlike the 3D
 * manager, the parent and controller are public fields assigned from outside rather than through
 * SetComponents.
 */
using UnityEngine;

public class SceneLabelsMngMY_ : SceneLabelsMngBase_
{
    private const int label_size_magin_sp = 30;
    private const int label_size_dx_sp = 30;
    private const int label_size_jt_sp = 30;

    public UILableWallInputSize yz;

    public Transform lable_parent;
    public SceneControllerMY drawController;
    

    protected override void Init()
    {
    }

    #region draw

    public override void Draw()
    {
        if (drawController == null) { return; }
        if (!drawController.b_active) { return; }
        DrawLableLine();
    }
    #endregion

    #region check

    public override void Check()
    {
        if (drawController == null) { return; }
        if (!drawController.b_active) { return; }
        CheckLables();
    }
    #endregion

    public override void Clear()
    {
    }

    private void CheckLables()
    {
    }


    private void DrawLableLine()
    {
    }
}
