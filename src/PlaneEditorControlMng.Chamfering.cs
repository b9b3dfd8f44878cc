/*
 * Routes chamfer and light settings from editor commands to the selected 2D drawing objects, then
 * notifies the editor through OnChangeData. Each list-based method tests only the first element's
 * concrete type to pick a branch, applies one setter to every element of that same type, and
 * silently skips the rest. The chamfer list methods notify only when at least one setter returns
 * true. The single-object Mng drag methods notify whenever their refresh flag is set. The light
 * methods notify purely on the caller's b_his flag, and the combined light method suppresses its
 * helpers' notifications so it can send one itself.
 */
using Data;
using Data.Common;
using static EditorControl;
using GLDraw;
using System.Collections.Generic;
using UnityEngine;

public partial class PlaneEditorControlMng : EditorControlMng
{
    #region 切割线与平面接触交出去特性接口封装

    /// <summary>
    /// Sets chamfer type i on each selected object of the same concrete type as target[0]. Example:
    /// for [PlaneAre A, PlanePointPX B, PlaneAre C] the area branch is taken, A and C are changed,
    /// and B is skipped because its cast yields null.
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingType(List<GLDrawObj2D> target, ChamferingType i)
    {
        // A null or empty selection returns before target[0] is read, so the indexer below cannot
        // throw for these inputs.
        if (target == null || target.Count == 0)
        {
            return;
        }

        // Only the first element chooses the branch. A null first element matches none of the four
        // type tests, so the call then changes nothing and sends no notification.
        if (target[0] is GLDrawObj2DPlaneAre)
        {
            // Records whether any object reported a change, so that OnChangeData runs at most once
            // per call rather than once per object.
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                // The as cast yields null for null entries and for elements of another type; these
                // are passed over without error.
                var tmp = target[index] as GLDrawObj2DPlaneAre;
                if (tmp != null)
                {
                    // ChangeChamferingType returns a bool, and only a true result marks the
                    // selection as changed.
                    if (tmp.ChangeChamferingType(i))
                    {
                        result = true;
                    }
                }
            }

            // If every setter returned false, no notification is sent and the editor is not told
            // about the call at all.
            if (result)
            {
                // Passes true, as every chamfer path in this file does; the light and LDD paths
                // pass false instead.
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointPX)
        {
            // The PX-point branch keeps its own flag, because only one branch runs for a given
            // call.
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                // Mixed selections are filtered here too: a PlaneAre or a cut point later in the
                // list yields null and is left untouched.
                var tmp = target[index] as GLDrawObj2DPlanePointPX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingType(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointCut)
        {
            // Cut points get the same treatment; their ChangeChamferingType result feeds the same
            // single-notification rule.
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointCut;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingType(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlaneOpenLinePX)
        {
            // Open lines are the last of the four types tested. A first element of any other type,
            // such as a PlaneLineCut, falls through every branch and the method returns with
            // nothing done.
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneOpenLinePX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingType(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
    }

    /// <summary>
    /// Forwards the integer i unchanged to ChangeChamferingArcR on each object matching target[0]'s
    /// type. No range check is made here. A notification is sent only if some object's setter
    /// returns true.
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingArcR(List<GLDrawObj2D> target, int i)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        // The dispatch order is area, PX point, cut point, open line, the same order used by every
        // list-based chamfer method in this file.
        if (target[0] is GLDrawObj2DPlaneAre)
        {
            // Example: with three areas whose setters return false, true and false, result ends
            // true and OnChangeData(true) runs once.
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                // Elements not of type GLDrawObj2DPlaneAre are skipped even if they also support
                // the arc setting, since the branch is fixed by the first element.
                var tmp = target[index] as GLDrawObj2DPlaneAre;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingArcR(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointPX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                // For a PX-point selection, i reaches ChangeChamferingArcR on each point; a null
                // entry in the middle of the list is skipped by the cast and null test.
                var tmp = target[index] as GLDrawObj2DPlanePointPX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingArcR(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointCut)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointCut;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingArcR(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                // Reached only after the whole loop, so a cut-point selection of any size produces
                // at most one notification.
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlaneOpenLinePX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneOpenLinePX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingArcR(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
    }

    /// <summary>
    /// Forwards i to ChangeChamferingArcNum on each object of target[0]'s type. It follows the same
    /// first-element dispatch and change-flag rule as the other chamfer list methods.
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingArcNum(List<GLDrawObj2D> target, int i)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        // Selecting an open line first and areas afterwards routes to the open-line branch, so the
        // areas are not updated by this call.
        if (target[0] is GLDrawObj2DPlaneAre)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneAre;
                if (tmp != null)
                {
                    // Each object decides whether the new count is a change; the loop does not
                    // stop at the first true and continues through all elements.
                    if (tmp.ChangeChamferingArcNum(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                // Runs once after the loop when at least one area accepted the new value.
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointPX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointPX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingArcNum(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointCut)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointCut;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingArcNum(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlaneOpenLinePX)
        {
            // The open-line branch updates only open lines; any point or area entries in the same
            // selection are skipped.
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneOpenLinePX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingArcNum(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
    }


    /// <summary>
    /// Forwards i to ChangeChamferingUnArcR on each object sharing target[0]'s type. A notification
    /// follows only if some object reports a change.
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingUnArcR(List<GLDrawObj2D> target, int i)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }


        // A null first entry makes every type test false, so a selection such as [null, PlaneAre]
        // changes nothing.
        if (target[0] is GLDrawObj2DPlaneAre)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneAre;
                if (tmp != null)
                {
                    // The bool result is all that is read from the setter; whatever geometry it
                    // rebuilds stays inside the object.
                    if (tmp.ChangeChamferingUnArcR(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointPX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointPX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingUnArcR(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointCut)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointCut;
                if (tmp != null)
                {
                    // Cut points receive the same value; mixing them with PX points in one
                    // selection updates only the type that comes first.
                    if (tmp.ChangeChamferingUnArcR(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlaneOpenLinePX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneOpenLinePX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingUnArcR(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
    }

    /// <summary>
    /// Forwards i to ChangeChamferingUnArcNum on each object matching target[0]'s concrete type.
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingUnArcNum(List<GLDrawObj2D> target, int i)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }


        if (target[0] is GLDrawObj2DPlaneAre)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneAre;
                if (tmp != null)
                {
                    // Once result is true it stays true, and later false returns cannot clear it.
                    if (tmp.ChangeChamferingUnArcNum(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                // A single notification covers every area changed in this call.
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointPX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointPX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingUnArcNum(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointCut)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointCut;
                if (tmp != null)
                {
                    // Same per-object update and flag for cut points.
                    if (tmp.ChangeChamferingUnArcNum(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlaneOpenLinePX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneOpenLinePX;
                if (tmp != null)
                {
                    // Open lines are updated only when an open line is the first selected element.
                    if (tmp.ChangeChamferingUnArcNum(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
    }


    /// <summary>
    /// Forwards i to ChangeChamferingCutPL on each object of target[0]'s type. This int overload is
    /// separate from the Vector2 overload that the drag handlers call on single points.
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingCutPL(List<GLDrawObj2D> target, int i)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }


        // Areas are tested first; for a selection that starts with an area, every other type in
        // the list is ignored.
        if (target[0] is GLDrawObj2DPlaneAre)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneAre;
                if (tmp != null)
                {
                    // The integer overload is chosen here because i is an int; the mouse-driven
                    // path below passes a Vector2 instead.
                    if (tmp.ChangeChamferingCutPL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointPX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointPX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingCutPL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointCut)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointCut;
                if (tmp != null)
                {
                    // Cut-point results are gathered the same way, and the notification depends on
                    // any true result.
                    if (tmp.ChangeChamferingCutPL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlaneOpenLinePX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneOpenLinePX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingCutPL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
    }


    /// <summary>
    /// Forwards i to ChangeChamferingCutNL on each object of target[0]'s type, with one
    /// notification if any object changes.
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingCutNL(List<GLDrawObj2D> target, int i)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }


        if (target[0] is GLDrawObj2DPlaneAre)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneAre;
                if (tmp != null)
                {
                    // Each area is asked in list order, and a false return from one area does not
                    // affect the others.
                    if (tmp.ChangeChamferingCutNL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointPX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointPX;
                if (tmp != null)
                {
                    // PX points are updated only when the first selected element is a PX point.
                    if (tmp.ChangeChamferingCutNL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointCut)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointCut;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingCutNL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlaneOpenLinePX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneOpenLinePX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingCutNL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                // Sent once after all open lines have been processed and only if one of them
                // changed.
                OnChangeData(true);
            }
        }
    }

    /// <summary>
    /// Forwards i to ChangeChamferingOrthogonalPL on each object of target[0]'s type, following the
    /// same dispatch and flag rules.
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingOrthogonalPL(List<GLDrawObj2D> target, int i)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }


        if (target[0] is GLDrawObj2DPlaneAre)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneAre;
                if (tmp != null)
                {
                    // The area setter decides whether i is accepted, and its true result is what
                    // makes the call notify.
                    if (tmp.ChangeChamferingOrthogonalPL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointPX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointPX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingOrthogonalPL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointCut)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointCut;
                if (tmp != null)
                {
                    // With a selection of only cut points, each one receives i and the flag
                    // reflects whether any accepted it.
                    if (tmp.ChangeChamferingOrthogonalPL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlaneOpenLinePX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneOpenLinePX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingOrthogonalPL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                // Reached only for open-line selections in which some line reported a change.
                OnChangeData(true);
            }
        }
    }

    /// <summary>
    /// Forwards i to ChangeChamferingOrthogonalNL on each object sharing target[0]'s type. It is
    /// the last of the list-based chamfer setters and follows the same pattern.
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingOrthogonalNL(List<GLDrawObj2D> target, int i)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }


        if (target[0] is GLDrawObj2DPlaneAre)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneAre;
                if (tmp != null)
                {
                    // Example: with two areas whose setters return true and true, result is true
                    // and OnChangeData(true) still runs only once.
                    if (tmp.ChangeChamferingOrthogonalNL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointPX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointPX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingOrthogonalNL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlanePointCut)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlanePointCut;
                if (tmp != null)
                {
                    // Cut points are handled like areas: the cast filters out other types, and the
                    // return value feeds result.
                    if (tmp.ChangeChamferingOrthogonalNL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                OnChangeData(true);
            }
        }
        else if (target[0] is GLDrawObj2DPlaneOpenLinePX)
        {
            bool result = false;
            for (int index = 0; index < target?.Count; index++)
            {
                var tmp = target[index] as GLDrawObj2DPlaneOpenLinePX;
                if (tmp != null)
                {
                    if (tmp.ChangeChamferingOrthogonalNL(i))
                    {
                        result = true;
                    }
                }
            }

            if (result)
            {
                // No notification is sent if no open line accepted the new value.
                OnChangeData(true);
            }
        }
    }

    /// <summary>
    /// Applies a drag position, in millimetres, to ChangeChamferingArcJieJu on one object. Only cut
    /// points and PX points are handled; areas, open lines and other types fall through and nothing
    /// happens.
    /// </summary>
    public void MngMoveCutPointChamArcR(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // A null target returns at once, so no notification is sent even when b_refrsh is true.
        if (target == null)
        {
            return;
        }
        // Cut points are tested before PX points; whichever matches first is the only one updated.
        if (target is GLDrawObj2DPlanePointCut)
        {
            var line = target as GLDrawObj2DPlanePointCut;
            if (line == null)
            {
                return;
            }
            // Nothing is read back from this call, so the notification below depends only on
            // b_refrsh and not on whether the position altered anything.
            line.ChangeChamferingArcJieJu(mouse_pos_mm);

            // With false the object is updated without OnChangeData being called; with true the
            // notification is sent even if the drag produced no effective change.
            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
        else if (target is GLDrawObj2DPlanePointPX)
        {
            var line = target as GLDrawObj2DPlanePointPX;
            if (line == null)
            {
                return;
            }
            // The PX-point path mirrors the cut-point path with the same mouse position and
            // refresh rule.
            line.ChangeChamferingArcJieJu(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
    }

    /// <summary>
    /// Passes the millimetre mouse position to ChangeChamferingUnArcJieJu on a single cut point or
    /// PX point; other types are ignored.
    /// </summary>
    public void MngMoveCutPointChamUnArcR(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        if (target == null)
        {
            return;
        }
        if (target is GLDrawObj2DPlanePointCut)
        {
            var line = target as GLDrawObj2DPlanePointCut;
            if (line == null)
            {
                return;
            }
            // The position is passed through as given, with no conversion or clamping here.
            line.ChangeChamferingUnArcJieJu(mouse_pos_mm);

            // The notification depends only on the caller's flag and not on any result from the
            // setter.
            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
        else if (target is GLDrawObj2DPlanePointPX)
        {
            var line = target as GLDrawObj2DPlanePointPX;
            if (line == null)
            {
                return;
            }
            line.ChangeChamferingUnArcJieJu(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
    }

    /// <summary>
    /// Passes the mouse position to the Vector2 overload of ChangeChamferingCutPL on one cut point
    /// or PX point, leaving every other type untouched.
    /// </summary>
    public void MngMoveCutPointChamCutPL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        if (target == null)
        {
            return;
        }
        if (target is GLDrawObj2DPlanePointCut)
        {
            var line = target as GLDrawObj2DPlanePointCut;
            if (line == null)
            {
                return;
            }
            // This Vector2 overload differs from the int overload used by
            // FunActionCmd_Common_ChangeChamferingCutPL, which works on whole selections.
            line.ChangeChamferingCutPL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
        else if (target is GLDrawObj2DPlanePointPX)
        {
            var line = target as GLDrawObj2DPlanePointPX;
            if (line == null)
            {
                return;
            }
            line.ChangeChamferingCutPL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
    }

    /// <summary>
    /// Passes the mouse position to the Vector2 overload of ChangeChamferingCutNL on one cut point
    /// or PX point.
    /// </summary>
    public void MngMoveCutPointChamCutNL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        if (target == null)
        {
            return;
        }
        if (target is GLDrawObj2DPlanePointCut)
        {
            var line = target as GLDrawObj2DPlanePointCut;
            if (line == null)
            {
                return;
            }
            line.ChangeChamferingCutNL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
        else if (target is GLDrawObj2DPlanePointPX)
        {
            var line = target as GLDrawObj2DPlanePointPX;
            if (line == null)
            {
                return;
            }
            // For a PX point the same position goes to its own CutNL overload; refresh handling is
            // identical to the cut-point branch.
            line.ChangeChamferingCutNL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
    }

    /// <summary>
    /// Passes the mouse position to ChangeChamferingOrthogonalPL on one cut point or PX point;
    /// areas and open lines are not handled by these drag methods.
    /// </summary>
    public void MngMoveCutPointChamOrthogonalPL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        if (target == null)
        {
            return;
        }
        if (target is GLDrawObj2DPlanePointCut)
        {
            var line = target as GLDrawObj2DPlanePointCut;
            if (line == null)
            {
                return;
            }
            // Notification is left to b_refrsh, so a caller can apply several positions and notify
            // only once.
            line.ChangeChamferingOrthogonalPL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
        else if (target is GLDrawObj2DPlanePointPX)
        {
            var line = target as GLDrawObj2DPlanePointPX;
            if (line == null)
            {
                return;
            }
            line.ChangeChamferingOrthogonalPL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
    }

    /// <summary>
    /// Passes the mouse position to ChangeChamferingOrthogonalNL on one cut point or PX point, with
    /// the same null and refresh handling as the other drag methods.
    /// </summary>
    public void MngMoveCutPointChamOrthogonalNL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        if (target == null)
        {
            return;
        }
        if (target is GLDrawObj2DPlanePointCut)
        {
            var line = target as GLDrawObj2DPlanePointCut;
            if (line == null)
            {
                return;
            }
            // Any other drawing type reaches neither branch, and the call then returns silently
            // even when b_refrsh is true.
            line.ChangeChamferingOrthogonalNL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
        else if (target is GLDrawObj2DPlanePointPX)
        {
            var line = target as GLDrawObj2DPlanePointPX;
            if (line == null)
            {
                return;
            }
            line.ChangeChamferingOrthogonalNL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true);
            }
        }
    }
    #endregion

    #region 自发光面接口



    /// <summary>
    /// Sets the self-lit plane colour on each GLDrawObj2DPlaneAre in the selection. Only areas are
    /// handled, and only when the first element is an area.
    /// </summary>
    public void MngChangeCustomLightPlaneColor(List<GLDrawObj2D> target, Color _color, bool b_his)
    {
        // Null or empty input returns before the b_his check, so no notification is sent in that
        // case.
        if (target == null || target.Count == 0)
        {
            return;
        }

        // Other first-element types skip the loop, but execution still continues to the b_his
        // check below.
        if (target[0] is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                // Null entries are skipped before the cast, so a list such as [area, null, area]
                // updates both areas.
                if (target[i] != null)
                {
                    var line = target[i] as GLDrawObj2DPlaneAre;
                    if (line != null)
                    {
                        // SetCustomLightPlaneColor returns nothing that is checked here, so a
                        // change is assumed rather than detected.
                        line.SetCustomLightPlaneColor(_color);
                    }
                }
            }
        }

        // This check sits outside the type branch. For a non-empty list whose first element is not
        // an area, nothing is changed but OnChangeData(false) still runs when b_his is true.
        if (b_his)
        {
            // Passes false, unlike the chamfer paths, which pass true.
            OnChangeData(false);
        }
    }


    /// <summary>
    /// Sets the self-lit plane intensity on each area in the selection, using the same area-only
    /// dispatch as the colour method.
    /// </summary>
    public void MngChangeCustomLightPlaneIntensity(List<GLDrawObj2D> target, int _intensity, bool b_his)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        if (target[0] is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    var line = target[i] as GLDrawObj2DPlaneAre;
                    if (line != null)
                    {
                        // The integer intensity is forwarded unchanged, and no bounds are applied
                        // here.
                        line.SetCustomLightPlaneIntensity(_intensity);
                    }
                }
            }
        }

        // Notification depends only on b_his, not on whether any area was actually updated.
        if (b_his)
        {
            OnChangeData(false);
        }
    }

    /// <summary>
    /// Sets the self-lit plane range on each area in the selection, using the same area-only
    /// dispatch.
    /// </summary>
    public void MngChangeCustomLightPlaneRange(List<GLDrawObj2D> target, int _range, bool b_his)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        if (target[0] is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    var line = target[i] as GLDrawObj2DPlaneAre;
                    if (line != null)
                    {
                        // The range value is passed through unchanged for each area.
                        line.SetCustomLightPlaneRange(_range);
                    }
                }
            }
        }

        if (b_his)
        {
            OnChangeData(false);
        }
    }

    /// <summary>
    /// Applies colour, then intensity, then range. Each helper is called with b_his false so none
    /// of them notifies, and this method sends at most one notification. It has no guard of its
    /// own: for a null or empty list every helper returns early, yet OnChangeData(false) still runs
    /// here when b_his is true.
    /// </summary>
    public void MngChangeCustomLightPlane(List<GLDrawObj2D> target, Color _color, int _intensity, int _range, bool b_his)
    {
        MngChangeCustomLightPlaneColor(target, _color, false);
        MngChangeCustomLightPlaneIntensity(target, _intensity, false);
        MngChangeCustomLightPlaneRange(target, _range, false);
        // Notifies once for all three settings instead of up to three times.
        if (b_his)
        {
            OnChangeData(false);
        }
    }

    /// <summary>
    /// Turns the self-lit plane on or off, according to v, for each area in the selection.
    /// </summary>
    public void MngChangeCustomLightPlaneState(List<GLDrawObj2D> target, bool v, bool b_his)
    {
      
        // Null or empty input returns before any notification.
        if (target == null || target.Count == 0)
        {
            return;
        }

        if (target[0] is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    var line = target[i] as GLDrawObj2DPlaneAre;
                    if (line != null)
                    {
                        // v is applied to every area, so a mixed on/off selection ends up
                        // uniformly set to v.
                        line.SetCustomLightPlane(v);
                    }
                }
            }
        }

        // As in the other light methods, OnChangeData(false) runs whenever b_his is true, even if
        // the first element was not an area.
        if (b_his)
        {
            OnChangeData(false);
        }
    }


    #endregion


    #region 秋冬字 颜色 接口
    //颜色
    public void MngChangeCustomLightLDDColor(List<GLDrawObj2D> target, Color _color, bool b_his)
    {
        // The LDD colour setter accepts two types, PlaneAre and PlaneLineCut, chosen by the first
        // selected element.
        if (target == null || target.Count == 0)
        {
            return;
        }
        // data holds the first element; its type alone decides which branch handles the whole
        // list.
        var data = target[0];

        // Area selections are tested first; a PlaneLineCut later in an area-first list is skipped
        // by the cast.
        if (data is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    var line = target[i] as GLDrawObj2DPlaneAre;
                    if (line != null)
                    {
                        // Each area receives the same colour value.
                        line.SetCustomLightLDDColor(_color);
                    }
                }
            }
        }
        else if (data is GLDrawObj2DPlaneLineCut)
        {
            // Cut lines get this branch only when one of them is selected first, and any areas in
            // the same list are then skipped.
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    var line = target[i] as GLDrawObj2DPlaneLineCut;
                    if (line != null)
                    {
                        line.SetCustomLightLDDColor(_color);
                    }
                }
            }
        }

        // Runs whenever b_his is true, whichever branch ran or whether either branch ran at all.
        if (b_his)
        {
            OnChangeData(false);
        }
    }

    //强度
    public void MngChangeCustomLightLDDIntensity(List<GLDrawObj2D> target, int _intensity, bool b_his)
    {
        // Empty or null input returns before data is read, so target[0] is never accessed on an
        // empty list.
        if (target == null || target.Count == 0)
        {
            return;
        }
        // A null first element matches neither type test, so only the b_his notification can still
        // occur.
        var data = target[0];

        if (data is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    var line = target[i] as GLDrawObj2DPlaneAre;
                    if (line != null)
                    {
                        // The intensity is forwarded unchanged to each area.
                        line.SetCustomLightLDDIntensity(_intensity);
                    }
                }
            }
        }
        else if (data is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    var line = target[i] as GLDrawObj2DPlaneLineCut;
                    if (line != null)
                    {
                        // Cut lines use their own SetCustomLightLDDIntensity with the same value.
                        line.SetCustomLightLDDIntensity(_intensity);
                    }
                }
            }
        }

        // OnChangeData(false) is sent once, at the end, if the caller asked for it.
        if (b_his)
        {
            OnChangeData(false);
        }
    }
    //范围
    public void MngChangeCustomLightLDDRange(List<GLDrawObj2D> target, int _range, bool b_his)
    {
        // Null or empty input exits here with no notification, matching the other LDD setters.
        if (target == null || target.Count == 0)
        {
            return;
        }
        // Branch selection again depends only on this first element.
        var data = target[0];

        if (data is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    var line = target[i] as GLDrawObj2DPlaneAre;
                    if (line != null)
                    {
                        // Each area receives the same range value.
                        line.SetCustomLightLDDRange(_range);
                    }
                }
            }
        }
        else if (data is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    var line = target[i] as GLDrawObj2DPlaneLineCut;
                    if (line != null)
                    {
                        // Each cut line receives the same range value.
                        line.SetCustomLightLDDRange(_range);
                    }
                }
            }
        }

        // Notification depends only on the caller's flag, so the same range can be reapplied
        // without b_his to avoid notifying.
        if (b_his)
        {
            // Passes false, as all the light and LDD setters do.
            OnChangeData(false);
        }
    }
    #endregion
}
