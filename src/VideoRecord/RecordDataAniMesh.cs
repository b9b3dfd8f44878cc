/*
 * Drives a recorded object's animation segments by frame index, where each segment is a
 * RecordDataAniSingeMesh with start and end frames. FindAnimationNode locates the segments around
 * a frame. FindStartEndFramerate uses it to propose a free frame window for a new segment.
 * DoObjectAnimation picks which segment state to apply when playback reaches a frame. Segment
 * neighbours are taken by list position, so results follow time order only when the list is kept
 * ordered by frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace VideoRecord
{
    //录播中的动画
    public class RecordDataAniMesh : RecordDataAni
    {

        /// <summary>
        /// Finds the segments before and after a frame in up to three passes, and a set ref ends
        /// the search early, so both refs must start null. First pass: if a segment covers the
        /// frame, it counts as next when the frame is nearer its start and as prve otherwise. For a
        /// segment 10..30, frame 12 makes it next, with the previous list entry as prve. Frame 25,
        /// or the tie at 20, makes it prve, with the following entry as next.
        /// </summary>
        protected static void FindAnimationNode(List<RecordDataAniSinge> list, int framerate_index,
            ref RecordDataAniSingeMesh prve, ref RecordDataAniSingeMesh next)
        {
            if (list == null)
                return;
            for (int i = 0; i < list.Count; ++i)
            {
                RecordDataAniSingeMesh now = list[i] as RecordDataAniSingeMesh;
                if (now.start_framerate_index <= framerate_index && now.end_framerate_index >= framerate_index)
                {
                    if (Mathf.Abs(now.start_framerate_index - framerate_index) < Mathf.Abs(now.end_framerate_index - framerate_index))
                    {
                        next = now;
                        if (i == 0)
                            break;
                        prve = list[i - 1] as RecordDataAniSingeMesh;
                        break;
                    }
                    else
                    {
                        prve = now;
                        if (i >= list.Count - 1)
                            break;
                        next = list[i + 1] as RecordDataAniSingeMesh;
                        break;
                    }
                }
            }
            // With no covering segment, the second pass takes the first segment that starts after
            // the frame as next. Failing that, the third pass scans backward for the last segment
            // that ends before the frame as prve. Each pass takes that segment's list neighbour as
            // the other result.
            if (prve != null || next != null)
                return;
            //和开头判断
            for (int i = 0; i < list.Count; ++i)
            {
                RecordDataAniSingeMesh node = list[i] as RecordDataAniSingeMesh;
                if (node.start_framerate_index > framerate_index)
                {
                    next = node;
                    if (i == 0)
                        break;
                    prve = list[i - 1] as RecordDataAniSingeMesh;
                    break;
                }
            }
            if (prve != null || next != null)
                return;
            //和末尾判断
            for (int i = list.Count - 1; i >= 0; --i)
            {
                RecordDataAniSingeMesh node = list[i] as RecordDataAniSingeMesh;
                if (node.end_framerate_index < framerate_index)
                {
                    prve = node;
                    if (i >= list.Count - 1)
                        break;
                    next = list[i + 1] as RecordDataAniSingeMesh;
                    break;
                }
            }
        }

        /// <summary>
        /// Proposes a window from start to end of at most belong.GetVideoFramerate() frames,
        /// beginning at framerate_index and clipped to the next segment's start or the video's
        /// frame count. Returns false on the last frame, or when a segment in this.anis covers the
        /// frame; a segment's own end frame counts as free. Example: framerate 30, frame 100, prve
        /// ending at 90 and next starting at 110 give start max(90, 100) = 100 and end min(110,
        /// 130) = 110.
        /// </summary>
        protected bool FindStartEndFramerate(List<RecordDataAniSinge> list, int framerate_index,
            ref int start, ref int end)
        {
            if (framerate_index == GetVideoAllFramerate()) //最后一帧
                return false;


            for (int i = 0; i < this.anis.Count; ++i)
            {
                RecordDataAniSingeMesh node = this.anis[i] as RecordDataAniSingeMesh;
                if (node != null)
                    if (node.start_framerate_index <= framerate_index && node.end_framerate_index > framerate_index)
                        return false;
            }


            int framerate = belong.GetVideoFramerate();
            RecordDataAniSingeMesh prve = null;
            RecordDataAniSingeMesh next = null;
            FindAnimationNode(list, framerate_index, ref prve, ref next);
            if (prve != null && next != null)
            {
                start = Mathf.Max(prve.end_framerate_index, framerate_index);
                end = Mathf.Min(next.start_framerate_index, start + framerate);
                return start != end;
            }
            else if (prve == null && next != null)
            {
                start = framerate_index;
                end = Mathf.Min(next.start_framerate_index, start + framerate);
                return start != end;
            }
            else if (prve != null && next == null)
            {
                start = framerate_index;
                end = Mathf.Min(belong.GetVideoAllFramerate(), start + framerate);
                return start != end;
            }
            else
            {
                // No neighbouring segment was found, so the window is returned as valid without
                // checking that start and end differ.
                start = framerate_index;
                end = Mathf.Min(belong.GetVideoAllFramerate(), start + framerate);
                return true;
            }
        }


        /// <summary>
        /// Adding a segment is always allowed for this type.
        /// </summary>
        public override bool CheckCanAddAni()
        {
            return true;
        }
        /// <summary>
        /// Applies the state for one playback frame in priority order. First, a segment covering
        /// the frame, counting both its start and end frames, plays that frame. Otherwise the first
        /// segment still ahead is set to its start pose, or else the last one already passed is set
        /// to its end pose. DoBackAni runs when none applies. b_reverse swaps which show state,
        /// before or after, goes with the start or end pose.
        /// </summary>
        public override void DoObjectAnimation(int framerate_index)
        {
            if (anis == null)
            {
                DoBackAni();
                return;
            }
            for (int i = 0; i < anis.Count; ++i)
            {
                RecordDataAniSingeMesh v_ani = anis[i] as RecordDataAniSingeMesh;
                if (v_ani != null)
                    //判断时间
                    if (v_ani.start_framerate_index <= framerate_index && v_ani.end_framerate_index >= framerate_index)
                    {
                        v_ani.DoObjectAnimation(framerate_index);
                        DoObjShowAnimationIng();
                        return;
                    }
            }
            for (int i = 0; i < anis.Count; ++i)
            {
                RecordDataAniSingeMesh v_ani = anis[i] as RecordDataAniSingeMesh;
                if (v_ani != null)
                {
                    int start_framerate_index = v_ani.start_framerate_index;
                    if (framerate_index < start_framerate_index)
                    {
                        v_ani.DoObjectAnimationStart();
                        if (v_ani.b_reverse)
                            DoObjShowAnimationAfter();
                        else
                            DoObjShowAnimationBefore();
                        return;
                    }
                }
            }
            for (int i = anis.Count - 1; i >= 0; --i)
            {
                RecordDataAniSingeMesh v_ani = anis[i] as RecordDataAniSingeMesh;
                if (v_ani != null)
                {
                    int end_framerate_index = v_ani.end_framerate_index;
                    if (framerate_index > end_framerate_index)
                    {
                        v_ani.DoObjectAnimationEnd();
                        if (v_ani.b_reverse)
                            DoObjShowAnimationBefore();
                        else
                            DoObjShowAnimationAfter();
                        return;
                    }
                }
            }
            DoBackAni();
        }

    }
}
