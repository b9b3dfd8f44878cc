/*
 * Adds the 3D selection highlight for the spell plate editor. Init resolves the GL manager, the
 * control manager and its 3D control in turn. DoAdd queues nothing beyond base.DoAdd when con or
 * conmng is null, in the screenshot, animation or save states, or when the 3D draw state is
 * fill_screen or fill_screen_ui; otherwise it draws GetLastCurentChoose() with con.ctlsub.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellPlateEditorGL3D: EditorGL3D
{
    /// <summary>
    /// 编辑器管理
    /// </summary>
    private SpellPlateEditorGLMng glmng;
    /// <summary>
    /// 编辑器控制器
    /// </summary>
    private SpellPlateEditorControlMng conmng;
    /// <summary>
    /// 布局控制器
    /// </summary>
    private SpellPlateEditorControl3D con;

    public override void Init(EditorGLMng mng)
    {
        base.Init(mng);
        glmng = GetGLMng<SpellPlateEditorGLMng>();
        if (null != glmng)
        {
            conmng = glmng.GetEditorControlMng<SpellPlateEditorControlMng>();
            if (null != conmng)
            {
                // A missing or differently typed contrl3d leaves con null, which makes DoAdd stop
                // right after base.DoAdd.
                con = conmng.contrl3d as SpellPlateEditorControl3D;
            }
        }
    }
    protected override void DoAdd()
    {
        base.DoAdd();
        if (null == con)
        {
            return;
        }
        if (null == conmng)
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
        // 保存时候
        if (conmng.state == EditorState.save)
        {
            return;
        }
        SpellPlate3DState state = con.drawstate;
        if (state != SpellPlate3DState.fill_screen
            && state!= SpellPlate3DState.fill_screen_ui)
        {
            List<GLDraw.GLDrawObj3D> curentChoose = con.GetLastCurentChoose();
            DrawDrawObjChoose(curentChoose, con.ctlsub);
        }            
    }
}
