/*
 * Base for immediate-mode GL drawing of perspective draw objects. DrawDrawObj_Perspective sends
 * each info to a fill or line routine. That routine looks up the colour, optionally runs the
 * points through the virtual MovePoint, and emits them inside one GL.Begin/End batch. Subclasses
 * override Draw and MovePoint.
 */
using System.Collections.Generic;
using DrawObjs;
using UnityEngine;

public class SceneGLBase : GLBase
{
    /// <summary>
    /// Set only through SetInRender; nothing in this class reads it.
    /// </summary>
    public bool b_in_render { get; protected set; }

    public void SetInRender(bool b)
    {
        b_in_render = b;
    }
    
    public virtual void Draw()
    {
    }

    /// <summary>
    /// Identity here; points reach it only from objects with b_move set, and SceneGL3DBase
    /// overrides it.
    /// </summary>
    protected virtual Vector3 MovePoint(Vector3 p)
    {
        return p;
    }

    /// <summary>
    /// Builds a new list and leaves the input untouched; each point goes through the virtual
    /// single-point overload, so an override applies.
    /// </summary>
    protected List<Vector3> MovePoint(List<Vector3> p)
    {
        List<Vector3> list = new List<Vector3>();
        for (int i = 0; i < p.Count; i++)
        {
            list.Add(MovePoint(p[i]));
        }
        return list;
    }

    protected List<List<Vector3>> MovePoint(List<List<Vector3>> p)
    {
        List<List<Vector3>> list = new List<List<Vector3>>();
        for (int i = 0; i < p.Count; i++)
        {
            list.Add(MovePoint(p[i]));
        }
        return list;
    }

    protected void DrawLine3D_Perspective(List<Vector3> points, Color c,bool b_move)
    {
        // The matrix push/pop brackets the batch, and SetPass must come before GL.Begin to bind
        // the material. The single GL.Color applies to every vertex.
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(c);

        if (b_move)
        {
            points = MovePoint(points);
        }

        DrawLine_Add_Perspective(points, false);
        GL.End();
        GL.PopMatrix();
    }

    protected void DrawLine3D_Perspective(List<List<Vector3>> points, Color c, bool b_move)
    {
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(c);
        if (b_move)
        {
            points = MovePoint(points);
        }
        
        // All polylines share one LINES batch and one colour.
        for (int i=0;i< points.Count;i++)
        {
            DrawLine_Add_Perspective(points[i], false);
        }
        GL.End();
        GL.PopMatrix();
    }

    protected void DrawFill_Perspective(List<Vector3> points, List<int> ts, Color c, 
        bool b_move)
    {
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);
        GL.Color(c);

        if (b_move)
        {
            points = MovePoint(points);
        }
        
        DrawTriangle_Add_Perspective(points, ts, c);
        GL.End();
        GL.PopMatrix();
    }

    

    protected void DrawDrawObj_Perspective(List<DrawInfoPerspective> objs)
    {
        if (objs == null)
        {
            return;
        }
        for (int i=0;i< objs.Count;i++)
        {
            DrawDrawObj_Perspective(objs[i]);
        }
    }


    protected void DrawDrawObj_Perspective(DrawInfoPerspective obj)
    {
        // Infos of any other runtime type are skipped without drawing.
        if(obj==null)
        {
            return;
        }
        if (obj is DrawFillInfoPerspective)
        {
            DrawDrawObjFill_Perspective(obj as DrawFillInfoPerspective);
        }
        else if (obj is DrawLineInfoPerspective)
        {
            DrawDrawObjLine_Perspective(obj as DrawLineInfoPerspective);
        }
    }

    protected void DrawDrawObjFill_Perspective(DrawFillInfoPerspective obj)
    {
        if (obj==null)
        {
            return;
        }
        // The colour is looked up from color_type on every draw, so DrawConfig changes show on the
        // next draw.
        Color c= DrawConfig.GetColorByType(obj.color_type);
        DrawFill_Perspective(obj.draw_points_mm, obj.draw_ts, c,obj.b_move);
    }

    protected void DrawDrawObjLine_Perspective(DrawLineInfoPerspective obj)
    {
        if (obj == null)
        {
            return;
        }
        Color c = DrawConfig.GetColorByType(obj.color_type);
        DrawLine3D_Perspective(obj.draw_lines_mm, c, obj.b_move);
    }

}
