/*
 * Draws the perspective views. EditorGLPerspective takes 3D drawable objects, chooses their
 * default or choose dictionaries, and turns each 3D sub-object into world points with
 * GetLastVector against camera23D before calling the base fill, path and polygon methods. Unlike
 * the 2D view, there is no order layering and the offset is always Vector3.zero. EditorGL3D and
 * EditorGLMY add only the same Init, which caches the GL and control managers.
 */
using GLDraw;
using System;
using System.Collections.Generic;
using UnityEngine;
public class EditorGLPerspective : EditorGL
{
    protected void DrawDrawObjDefault<T>(List<T> target, List<GLDrawObj3D> choose) where T : GLDrawObj3D
    {
        if (target == null) return;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                DrawDrawObjDefault(target[i], choose);
            }
        }
    }
    /// <summary>
    /// Items in the choose list are skipped here and left to DrawDrawObjChoose; items without a
    /// rayobj draw nothing.
    /// </summary>
    private void DrawDrawObjDefault(GLDrawObj3D item, List<GLDrawObj3D> choose)
    {
        if (item == null || item.rayobj == null)
        {
            return;
        }
        if (choose != null && choose.Contains(item))
        {
            return;
        }
        
        CheckIsMove(item);
        DrawOrthographicRayObj(item.rayobj.default_dic);
    }
    protected void DrawDrawObjChoose( List<GLDrawObj3D> choose, GLRayCtrlObj ctlsub)
    {
        if (choose == null) return;
        for (int i = 0; i < choose.Count; i++)
        {
            if (choose[i] != null)
            {
                DrawDrawObjChoose(choose[i], ctlsub);
            }
        }
    }
    /// <summary>
    /// Draws choose_dic, then each non-null control object: choose_dic when CheckCtrlObjIsChoose
    /// matches it against ctlsub, default_dic otherwise.
    /// </summary>
    private void DrawDrawObjChoose(GLDrawObj3D item, GLRayCtrlObj ctlsub)
    {
        if (item == null || item.rayobj == null)
        {
            return;
        }
        CheckIsMove(item);
        DrawOrthographicRayObj(item.rayobj.choose_dic);
        for (int i = 0; i < item.ctrl_objs.Count; i++)
        {
            if (item.ctrl_objs[i] != null)
            {
                bool b = item.CheckCtrlObjIsChoose(item.ctrl_objs[i], ctlsub);
                if (b)
                {
                    DrawOrthographicRayObj(item.ctrl_objs[i].choose_dic);
                }
                else
                {
                    DrawOrthographicRayObj(item.ctrl_objs[i].default_dic);
                }
            }
        }
    }
    /// <summary>
    /// True only for GLDrawObj3DHouseModel instances.
    /// </summary>
    private bool CheckIsMove(GLDrawObj3D item)
    {
        if( item is GLDrawObj3DHouseModel )
        {
            return true;
        }
        return false;
    }
    protected void DrawOrthographicRayObj(Dictionary<GLDrawObjColorType,
        List<GLDrawObjSubBase>> default_dic)
    {
        if (default_dic == null)
        {
            return;
        }
        foreach (KeyValuePair<GLDrawObjColorType, List<GLDrawObjSubBase>> item in default_dic)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                DrawOrthographicRayObj(item.Key, item.Value[i]);
            }
        }
    }
    /// <summary>
    /// Only the three 3D sub-object types are handled; the first matching test wins and anything
    /// else is skipped.
    /// </summary>
    protected void DrawOrthographicRayObj(GLDrawObjColorType t, GLDrawObjSubBase item)
    {
        if (item == null)
        {
            return;
        }
        if(item is GLDrawObjSub3DFill)
        {
            DrawDrawObjDrawObj2Dnew(t, item as GLDrawObjSub3DFill);
        }
        else if (item is GLDrawObjSub3DPathLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as GLDrawObjSub3DPathLine);
        }
        else if (item is GLDrawObjSub3DPolygonLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as GLDrawObjSub3DPolygonLine);
        }
    }
    /// <summary>
    /// GetLastVector converts the millimetre points using camera23D. A null result skips the draw,
    /// and the index list ts goes to the base fill unchanged.
    /// </summary>
    protected void DrawDrawObjDrawObj2Dnew(GLDrawObjColorType ct, GLDrawObjSub3DFill obj)
    {
        if (obj == null)
        {
            return;
        }
        Color c = GLDraw.GLDrawObjColors.GetColorByType(ct);

        List<Vector3> lisv3 = obj.GetLastVector(camera23D, obj.points_mm);
        if(lisv3 == null)return;

        AddFillWorld( lisv3, obj.ts, Vector3.zero,
                 c, false);
    }
    protected void DrawDrawObjDrawObj2Dnew(GLDrawObjColorType ct, GLDrawObjSub3DPathLine obj)
    {
        if (obj == null)
        {
            return;
        }
        Color c = GLDraw.GLDrawObjColors.GetColorByType(ct);
        List<Vector3> lisv3 = obj.GetLastVector(camera23D, obj.path_mm);
        if (lisv3 == null) return;
        AddFillWorldLinePath(lisv3, Vector3.zero,
                c, obj.w_draw_sp, false);
    }
    protected void DrawDrawObjDrawObj2Dnew(GLDrawObjColorType ct, GLDrawObjSub3DPolygonLine obj)
    {
        if (obj == null)
        {
            return;
        }
        Color c = GLDraw.GLDrawObjColors.GetColorByType(ct);
        List<Vector3> lisv3 = obj.GetLastVector(camera23D, obj.pol_mm);
        if (lisv3 == null) return;
        AddFillWorldLinePolygon(lisv3, Vector3.zero,
                c, obj.w_draw_sp, false);
    }
}
public class EditorGL3D : EditorGLPerspective
{
    EditorGLMng glmng;
    EditorControlMng conmng;
    /// <summary>
    /// Same pattern as EditorGL2D.Init: EditorGLMng.Init must have run first, or conmng stays null.
    /// </summary>
    public override void Init(EditorGLMng mng)
    {
        base.Init(mng);
        glmng = GetGLMng<EditorGLMng>();
        if (glmng != null)
        {
            conmng = glmng.GetEditorControlMng<EditorControlMng>();
        }
    }
}
public class EditorGLMY : EditorGLPerspective
{
    EditorGLMng glmng;
    EditorControlMng conmng;
    public override void Init(EditorGLMng mng)
    {
        base.Init(mng);
        glmng = GetGLMng<EditorGLMng>();
        if (glmng != null)
        {
            conmng = glmng.GetEditorControlMng<EditorControlMng>();
        }
    }
}
