/*
 * Keeps a selection list of 3D draw objects and picks objects or control handles under the mouse
 * by raycasting from camera23D. Every CheckRayObj overload funnels into the four-argument version,
 * which maps the hit object to a draw object through the overridable FindDrawObj3D; the base
 * returns null, so a subclass must supply the lookup. Handle picking and FindChoose read the
 * selection through GetLastCurentChoose. Both AddCurentChoose and SetCurentChoose end by calling
 * OnChangeChoose. FOV setters store the value in controlmngbase, then copy it to the camera.
 */
using System.Collections.Generic;
using GLDraw;
using UnityEngine;

public class EditorControlPerspective : EditorControl
{
    public float GetFOV()
    {
        return controlmngbase.GetFOV();
    }

    public float GetFOVBLByFOV(float fov)
    {
        return controlmngbase.GetFOVBLByFOV(fov);
    }

    public float GetFOVBL()
    {
        return controlmngbase.GetFOVBL();
    }

    /// <summary>
    /// The camera's fieldOfView is copied only in perspective mode; an orthographic camera keeps
    /// its projection while the stored FOV still changes.
    /// </summary>
    public void SetFOVByBL(float bl)
    {
        controlmngbase.SetFOVByBL(bl);
        if (!camera23D.orthographic)
            camera23D.fieldOfView = GetFOV();
    }

    public void SetFOV(float fov)
    {
        controlmngbase.SetFOV(fov);
        if (!camera23D.orthographic)
            camera23D.fieldOfView = GetFOV();
    }

    public List<GLDrawObj3D> curent_choose { get; protected set; }

    public GLDrawObj3D ctrl_target { get; protected set; }

    public GLRayCtrlObj ctlsub { get; protected set; }

    public GLDrawObj3D down_obj { get; protected set; }


    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // AddCurentChoose dereferences this list, so it must not run before Awake.
        curent_choose = new List<GLDrawObj3D>();
    }

    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }

    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }

    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
    }




    /// <summary>
    /// Reads the live mouse position and discards the hit component and point.
    /// </summary>
    protected GLDrawObj3D CheckRayObj()
    {
        Vector3? pos = null;
        ModelAttrModifier fier = null;
        return CheckRayObj(Input.mousePosition, ref fier, ref pos);
    }

    protected GLDrawObj3D CheckRayObj(Vector3 mouse_pos, ref ModelAttrModifier fier)
    {
        Vector3? pos = null;
        return CheckRayObj(mouse_pos, ref fier, ref pos);
    }

    protected GLDrawObj3D CheckRayObj(Vector3 mouse_pos, ref Vector3? hitpos)
    {
        ModelAttrModifier fier = null;
        return CheckRayObj(mouse_pos, ref fier, ref hitpos);
    }

    /// <summary>
    /// Casts up to 1000 units against the active model viewer's mask. The ModelAttrModifier must
    /// sit on the hit transform itself. On a miss neither ref is touched. If the component is
    /// absent, fier is set to null. The result can still be null with fier and hitpos filled when
    /// FindDrawObj3D matches nothing.
    /// </summary>
    protected GLDrawObj3D CheckRayObj(Vector3 mouse_pos, ref ModelAttrModifier fier, ref Vector3? hitpos)
    {
        Ray ray = camera23D.ScreenPointToRay(mouse_pos);
        RaycastHit hit;
        int mask = (int)ModelViewer.ActivateModelViewer.maskLayer;
        if (Physics.Raycast(ray, out hit, 1000, mask))
        {
            Transform target = hit.transform;
            if (target == null) return null;
            fier = target.GetComponent<ModelAttrModifier>();
            if (fier == null) return null;
            hitpos = hit.point;
            return FindDrawObj3D(fier.transform);
        }

        return null;
    }

    /// <summary>
    /// Same flow as CheckRayObj, but the mask is only the layer named "House".
    /// </summary>
    protected GLDrawObj3D CheckRayObjMesh(Vector3 mouse_pos, ref ModelAttrModifier fier, ref Vector3? hitpos)
    {
        Ray ray = camera23D.ScreenPointToRay(mouse_pos);
        RaycastHit hit;
        int mask = 1 << UnityEngine.LayerMask.NameToLayer("House");
        if (Physics.Raycast(ray, out hit, 1000, mask))
        {
            Transform target = hit.transform;
            if (target == null) return null;
            fier = target.GetComponent<ModelAttrModifier>();
            if (fier == null) return null;
            hitpos = hit.point;
            return FindDrawObj3D(fier.transform);
        }

        return null;
    }

    /// <summary>
    /// Tries every selected object and keeps the handle with the smallest reported distance,
    /// recording its owner in ctrl_target; on equal distances the earlier object wins. Example:
    /// distances 5 then 3 select the second object.
    /// </summary>
    protected GLRayCtrlObj CheckRayCtrlObj()
    {
        ctrl_target = null;
        List<GLDrawObj3D> choose = GetLastCurentChoose();
        if (choose == null)
            return null;
        float mindis = float.MaxValue;
        GLRayCtrlObj curctrl = null;
        for (int i = 0; i < choose.Count; i++)
            if (choose[i] != null)
            {
                // Reset per object; if CheckRay3D succeeds but leaves the distance at MaxValue,
                // the strict comparison rejects that handle.
                float dis = float.MaxValue;
                var tctrl = CheckRayCtrlObj(choose[i], ref dis);
                if (tctrl != null && dis < mindis)
                {
                    mindis = dis;
                    ctrl_target = choose[i];
                    curctrl = tctrl;
                }
            }

        return curctrl;
    }

    /// <summary>
    /// Returns the first handle of this object that accepts the ray, not the nearest one within the
    /// object.
    /// </summary>
    private GLRayCtrlObj CheckRayCtrlObj(GLDrawObj3D newdraw, ref float distance)
    {
        {
            if (newdraw == null)
                return null;
            for (int i = 0; i < newdraw.ctrl_objs.Count; i++)
                if (newdraw.ctrl_objs[i] != null)
                    if (newdraw.ctrl_objs[i].CheckRay3D(this, Input.mousePosition, ref distance))
                    {
                        return newdraw.ctrl_objs[i];
                    }
        }
        return null;
    }


    public virtual List<GLDrawObj3D> GetLastCurentChoose()
    {
        return curent_choose;
    }

    public virtual List<GLDrawObj3D> Find3DObjBy2D(List<GLDrawObj2D> target)
    {
        return null;
    }


    public virtual GLDrawObj3D FindDrawObj3D(Transform m)
    {
        return null;
    }


    /// <summary>
    /// Linear search for the first non-null entry whose CheckSelf accepts m; a null transform, null
    /// list or empty list gives null.
    /// </summary>
    protected static T FindDrawObj3D<T>(List<T> list, Transform m) where T : GLDrawObj3D
    {
        if (m == null)
            return null;
        if (list == null || list.Count == 0)
            return null;
        for (int i = 0; i < list.Count; i++)
        {
            var draw = list[i];
            if (draw != null && draw.CheckSelf(m))
                return draw;
        }

        return null;
    }

    /// <summary>
    /// Toggles an entry already selected off, clears the selection on null, and otherwise appends
    /// only when the new object has exactly the first entry's runtime type. Example: selecting a
    /// type-B object while [a1] of type A is selected leaves [b1].
    /// </summary>
    protected void AddCurentChoose(GLDrawObj3D obj)
    {
        if (curent_choose.Contains(obj))
        {
            curent_choose.Remove(obj);
        }
        else
        {
            if (obj == null)
            {
                curent_choose.Clear();
            }
            else
            {
                GLDrawObj3D cur = null;
                if (curent_choose != null && curent_choose.Count > 0)
                    cur = curent_choose[0];
                if (cur == null)
                {
                    curent_choose.Clear();
                    curent_choose.Add(obj);
                }
                else
                {
                    if (cur.GetType() == obj.GetType())
                    {
                        curent_choose.Add(obj);
                    }
                    else
                    {
                        curent_choose.Clear();
                        curent_choose.Add(obj);
                    }
                }
            }
        }

        OnChangeChoose(true);
    }

    /// <summary>
    /// Stores the caller's list reference, so later AddCurentChoose calls modify that same list.
    /// </summary>
    protected void SetCurentChoose(List<GLDrawObj3D> choose, bool b_init_ui = true)
    {
        curent_choose = choose;
        OnChangeChoose(b_init_ui);
    }

    /// <summary>
    /// Builds a new list on each call by as-casting the selection; no selection gives an empty
    /// list.
    /// </summary>
    public List<T> FindChoose<T>() where T : GLDrawObj3D
    {
        List<T> list = new List<T>();
        List<GLDrawObj3D> l = GetLastCurentChoose();
        if (l == null)
            return list;
        for (int i = 0; i < l.Count; i++)
        {
            T t = l[i] as T;
            if (t != null)
            {
                list.Add(t);
            }
        }

        return list;
    }
}
