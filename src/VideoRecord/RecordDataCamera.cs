/*
 * Models a camera path in three levels: RecordDataCamera keeps an ordered list of segments
 * (RecordDataCameraSinge), and each segment keeps ordered view nodes (ViewNode) that store a
 * captured camera pose and thumbnail. A segment's frame count comes from its all_time and the
 * video frame rate, and segments are laid end to end. Frame lookups, path sampling and slider
 * conversions therefore walk the list with running sums to turn a global frame into a segment plus
 * an offset. Each segment caches per-frame positions and rotations from SplinePath, and these must
 * be rebuilt through UpdateFramerateDatas after its nodes or duration change. Thumbnail capture
 * runs as coroutines on a caller-supplied MonoBehaviour, chained by callbacks. The current frame
 * and animation ranges are held by the owning RecordData, to which several methods forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VideoRecord
{
    /// <summary>
    /// Owns the ordered segments of one camera path and the selected segment; belong is the
    /// RecordData that supplies frame rate, current frame and animation ranges.
    /// </summary>
    public class RecordDataCamera
    {
        public RecordData belong { get; private set; }



        /// <summary>
        /// 轨迹，包括开始结束帧率
        /// 同一个轨迹继承相同的开始结束帧率
        /// </summary>
        public List<RecordDataCameraSinge> nodes { get; private set; }

        /// <summary>
        /// 当前选择的轨迹
        /// </summary>
        public RecordDataCameraSinge choose { get; protected set; }

        /// <summary>
        /// Starts with an empty segment list and no selection; nodes is assigned only here,
        /// although many methods still check it for null.
        /// </summary>
        public RecordDataCamera(RecordData belong)
        {
            this.belong = belong;
            nodes = new List<RecordDataCameraSinge>();
        }

        /// <summary>
        /// Deep-copies every non-null segment into a new owner; each copied segment is re-parented
        /// to the copy, not to this object.
        /// </summary>
        public RecordDataCamera Copy(RecordData belong)
        {
            RecordDataCamera rt = new RecordDataCamera(belong);
            if (nodes != null)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    RecordDataCameraSinge node = nodes[i];
                    if (node != null)
                    {
                        rt.nodes.Add(node.Copy(rt));
                    }
                }
            }

            // The selection is mapped by its index in the source list, so the copy selects its own
            // segment object rather than the source's.
            if (choose != null)
            {
                int ci = nodes.IndexOf(choose);
                if (ci >= 0)
                {
                    rt.choose = rt.nodes[ci];
                }
            }
            return rt;
        }

        /// <summary>
        /// Appends a new empty segment and selects it before the capture finishes, then captures
        /// the first view node at index 0 from the camera's current pose. The callback runs even
        /// when no node was created (mono or camera null); in that case the empty segment stays in
        /// the list.
        /// </summary>
        public void AddRecordDadaSinge(MonoBehaviour mono, Camera camera, Action callback)
        {
            RecordDataCameraSinge node = new RecordDataCameraSinge(this);
            nodes.Add(node);
            choose = node;
            node.AddViewNode(mono, camera, 0, (v) =>
            {
                callback?.Invoke();
            });
        }

        /// <summary>
        /// Inserts a newly captured view node into an existing segment at index and selects that
        /// segment; after the capture the owner's animation start and end frames are refreshed. A
        /// null segment goes straight to the callback.
        /// </summary>
        public void AddViewNode(MonoBehaviour mono, Camera camera, RecordDataCameraSinge singe, int index, Action callback)
        {
            if (singe == null)
            {
                callback?.Invoke();
                return;
            }
            choose = singe;
            choose.AddViewNode(mono, camera, index, (v) =>
            {
                UpdateAnimationStartEndFramerate();
                callback?.Invoke();
            });
        }

        /// <summary>
        /// Appends a segment with the given duration without capturing anything and without
        /// changing choose; the caller fills it through TemplateDataAddViewNode. The duration is
        /// not clamped to the range that SetAllTime enforces.
        /// </summary>
        public RecordDataCameraSinge TemplateDataAddRecordDadaSinge(float all_time)
        {
            RecordDataCameraSinge node = new RecordDataCameraSinge(this, all_time);
            nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Selecting the already chosen segment returns early; passing null clears the selection.
        /// </summary>
        public void Choose(RecordDataCameraSinge node)
        {
            if (node == choose)
            {
                return;
            }
            choose = node;
        }

        /// <summary>
        /// Order matters here: the frame range must be measured while the segment is still in the
        /// list, because FindStartEndFramerate ignores segments it cannot find. Then the segment is
        /// removed and its thumbnails released, a stale selection is cleared, the owner drops
        /// animation in that range, and start and end frames are refreshed. Returns true whenever
        /// target is non-null, even if it was not in the list; then the range stays 0 to 0.
        /// </summary>
        public bool Delete(RecordDataCameraSinge target)
        {
            if (target == null)
            {
                return false;
            }
            if (nodes == null)
            {
                return false;
            }

            int start = 0;
            int end = 0;
            // Example: segments of 2 s and 3 s at 30 fps; deleting the second gives start 60 and
            // end 150.
            FindStartEndFramerate(target, ref start, ref end);

            if (nodes.Contains(target))
            {
                nodes.Remove(target);

                target.ClearViewNode();
            }

            CheckChooseOnDelete();

            DeleteAniByFramerate(start, end);

            UpdateAnimationStartEndFramerate();

            return true;
        }

        /// <summary>
        /// Frees every segment's view nodes and textures, empties the list and clears the
        /// selection; animation data in the owner is left untouched.
        /// </summary>
        public void Clear()
        {
            if (nodes != null)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    if (nodes[i] != null)
                    {
                        nodes[i].ClearViewNode();
                    }
                }

                nodes.Clear();
            }
            choose = null;
        }

        /// <summary>
        /// Releases the textures of all view nodes but keeps the segments, their nodes and the
        /// selection; use Clear to empty the path.
        /// </summary>
        public void Destroy()
        {
            if (nodes == null)
            {
                return;
            }
            RecordDataCameraSinge.Destroy(nodes);
        }

        /// <summary>
        /// start is the sum of the rounded frame counts of the earlier segments, and end adds the
        /// target's own count; when target is not in the list both refs are left unchanged. Each
        /// segment is rounded separately with Mathf.RoundToInt, which rounds halves to even.
        /// Example: durations 1.5 s and 2.5 s at framerate 25 give 37.5 to 38 and 62.5 to 62, so
        /// the second segment spans 38 to 100.
        /// </summary>
        public void FindStartEndFramerate(RecordDataCameraSinge target, ref int start, ref int end)
        {
            if (nodes != null && nodes.Contains(target))
            {
                start = 0;

                for (int i = 0; i < nodes.Count; i++)
                {
                    RecordDataCameraSinge node = nodes[i];
                    if (node != null)
                    {
                        int frmaerate = Mathf.RoundToInt(node.all_time * belong.framerate);

                        if (node == target)
                        {
                            end = start + frmaerate;
                            break;
                        }
                        else
                        {
                            start += frmaerate;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 对于当前帧率进度条所在序号以及进度条位置（0~1）
        /// </summary>
        /// <param name="singe_index"></param>
        /// <param name="singe_pos_framerate_bl"></param>
        public void FindCurentFrameratePos(ref int singe_index, ref float singe_pos_framerate_bl)
        {
            // Forwards to the owner; without an owner the refs keep the caller's values.
            if (belong == null)
            {
                return;
            }
            belong.FindCurentFrameratePos(ref singe_index, ref singe_pos_framerate_bl);
        }


        /// <summary>
        /// 根据目标总帧率查找所在序号以及进度条位置（0~1）
        /// </summary>
        /// <param name="target_framerate"></param>
        /// <param name="singe_index"></param>
        /// <param name="singe_pos_framerate_bl"></param>
        public void FindFrameratePosByFramerate(int target_framerate, ref int singe_index, ref float singe_pos_framerate_bl)
        {
            // Subtracts each segment's frame count from the target until one segment holds the
            // remainder, then stores that segment's index and the remainder as a ratio of its
            // count. A remainder equal to a segment's full count lands at ratio 1 of that segment,
            // not at 0 of the next. Example: segments of 60 and 90 frames with target 100 give
            // index 1 and ratio 40/90, about 0.444. A target past the total leaves the refs
            // unchanged.
            for (int i = 0; i < nodes.Count; i++)
            {
                RecordDataCameraSinge node = nodes[i];
                if (node != null)
                {
                    int node_all_frame = node.GetViewGroupAllFramerate();
                    if (node_all_frame >= target_framerate)
                    {
                        singe_index = i;
                        singe_pos_framerate_bl = target_framerate * 1f / node_all_frame;
                        break;
                    }
                    else
                    {
                        target_framerate -= node_all_frame;
                    }
                }
            }
        }

        /// <summary>
        /// 根据进度条找帧率
        /// </summary>
        /// <param name="singe_index"></param>
        /// <param name="singe_pos_framerate_bl"></param>
        /// <returns></returns>
        public int FindFramerateByFrameratePos(int singe_index, float singe_pos_framerate_bl)
        {
            // Inverse of FindFrameratePosByFramerate: the index is clamped to the list, the frames
            // of all earlier segments are summed, and the rounded fraction of the chosen segment
            // is added. Example: 60 and 90 frames, index 1 at ratio 0.5 gives 60 + 45 = 105. An
            // empty list clamps the index to 0, skips the loop and returns 0.
            if (nodes == null)
            {
                return 0;
            }

            int rt = 0;

            if (singe_index >= nodes.Count)
            {
                singe_index = nodes.Count - 1;
            }
            if (singe_index < 0)
            {
                singe_index = 0;
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                RecordDataCameraSinge node = nodes[i];
                if (node != null)
                {
                    int node_all_frame = node.GetViewGroupAllFramerate();
                    if (i == singe_index)
                    {
                        rt += Mathf.RoundToInt(node_all_frame * singe_pos_framerate_bl);
                        break;
                    }
                    else if (i < singe_index)
                    {
                        rt += node_all_frame;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return rt;
        }

        /// <summary>
        /// 根据viewnode查找帧率
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public int FindViewFrameratePos(ViewNode target)
        {
            // Gives the timeline frame at which a view node sits. Each segment's frames are split
            // into equal shares, one per node. A node normally sits at the centre of its share,
            // the first of several at one frame after the segment start, and the last at one frame
            // before the end. Frames of segments before the one holding the node are added first.
            // Returns 0 for a null or unknown node.
            if (target == null)
            {
                return 0;
            }

            int rt = 0;

            int node_index = -1;

            for (int i = 0; i < nodes.Count; i++)
            {
                RecordDataCameraSinge node = nodes[i];
                if (node != null)
                {
                    int node_all_frame = node.GetViewGroupAllFramerate();

                    int first_last = 0;//-1:first,1:last
                    for (int j = 0; j < node.nodes.Count; j++)
                    {
                        ViewNode view = node.nodes[j];
                        if (view != null)
                        {
                            if (target == view)
                            {
                                if (node.nodes.Count == 1)
                                {
                                    first_last = 0;
                                }
                                else if (j == 0)
                                {
                                    first_last = -1;
                                }
                                else if (j == node.nodes.Count - 1)
                                {
                                    first_last = 1;
                                }
                                else
                                {
                                    first_last = 0;
                                }
                                node_index = j;
                                break;
                            }
                        }
                    }

                    if (node_index == -1)
                    {
                        rt += node_all_frame;
                    }
                    else
                    {
                        if (first_last == 0)
                        {
                            // Centre of share j out of n: frames / (2n) * (2j + 1). Example: a
                            // 90-frame segment after 60 earlier frames with 3 nodes puts the
                            // middle node at 60 + round(15 * 3) = 105, and a lone node at 60 + 45.
                            rt += Mathf.RoundToInt(node_all_frame * 1f / (node.nodes.Count * 2) * (node_index * 2 + 1));
                        }
                        else if (first_last == -1)
                        {
                            // For the first node the share start is 0, so this yields frame 1 of
                            // the segment; with 60 earlier frames the result is 61.
                            int m = Mathf.RoundToInt(node_all_frame * 1f / (node.nodes.Count * 2) * (node_index * 2)) + 1;

                            rt += m;
                        }
                        else if (first_last == 1)
                        {
                            // For the last node (2j + 2) / (2n) is 1, so this yields the segment's
                            // count minus 1; a 90-frame segment after 60 frames gives 149.
                            int m = Mathf.RoundToInt(node_all_frame * 1f / (node.nodes.Count * 2) * (node_index * 2 + 2)) - 1;

                            rt += m;
                        }

                        return rt;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Forwards to the owner and returns false when there is none.
        /// </summary>
        public bool SetCurentFramerateByPos(int singe_index, float singe_pos_framerate_bl)
        {
            if (belong == null)
            {
                return false;
            }
            return belong.SetCurentFramerateByPos(singe_index, singe_pos_framerate_bl);
        }

        public RecordDataCameraSinge GetChoose()
        {
            return choose;
        }

        /// <summary>
        /// Returns null when index is at or past the end of the list.
        /// </summary>
        public RecordDataCameraSinge GetNode(int index)
        {
            if (nodes == null || nodes.Count <= index)
            {
                return null;
            }
            return nodes[index];
        }

        /// <summary>
        /// 视频帧率
        /// </summary>
        /// <returns></returns>
        public int GetVideoFramerate()
        {
            return belong.GetVideoFramerate();
        }

        /// <summary>
        /// 所有路线数
        /// </summary>
        /// <returns></returns>
        public int GetVideoAllViewNodeGroupNum()
        {
            // Counts list entries, including any null segments.
            int rt = 0;

            if (nodes == null)
            {
                return rt;
            }

            return nodes.Count;
        }

        /// <summary>
        /// 获取视频所有viewnode数量
        /// </summary>
        /// <returns></returns>
        public int GetVideoAllViewNodeNum()
        {
            // Total view nodes across all segments, skipping null segments and null node lists.
            int rt = 0;
            if (nodes == null)
            {
                return rt;
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i] != null)
                {
                    if (nodes[i].nodes != null)
                    {
                        rt += nodes[i].nodes.Count;
                    }
                }
            }
            return rt;
        }

        /// <summary>
        /// 获取视频总时间
        /// </summary>
        /// <returns></returns>
        public float GetVideoAllTime()
        {
            // Sum of the segments' durations in seconds, before any rounding into frames.
            float rt = 0f;
            if (nodes == null)
            {
                return rt;
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i] != null)
                {
                    rt += nodes[i].all_time;
                }
            }
            return rt;
        }

        /// <summary>
        /// 获取视频总帧率
        /// </summary>
        /// <returns></returns>
        public int GetVideoAllFramerate()
        {
            // Sum of each segment's separately rounded frame count; GetPathPossitonQuaternion
            // clamps against this total.
            int rt = 0;
            if (nodes == null)
            {
                return rt;
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i] != null)
                {
                    rt += nodes[i].GetViewGroupAllFramerate();
                }
            }
            return rt;
        }

        /// <summary>
        /// Clamps the global frame to 0 through total minus 1, finds the segment whose running
        /// frame range contains it, and reads that segment's cached pose at the local offset.
        /// Example: segments of 60 and 90 frames and frame 75 read local frame 15 of the second
        /// segment; frame 200 clamps to 149 and reads local 89. An empty list, or a zero-frame
        /// segment met before the target, leaves pos and q unchanged.
        /// </summary>
        public void GetPathPossitonQuaternion(int framerate_index, ref Vector3 pos, ref Quaternion q)
        {

            int all_framerate = GetVideoAllFramerate();

            if (framerate_index < 0)
            {
                framerate_index = 0;
            }
            if (framerate_index >= all_framerate)
            {
                framerate_index = all_framerate - 1;
            }

            if (nodes == null)
            {
                return;
            }

            int framerate = 0;

            for (int i = 0; i < nodes.Count; i++)
            {
                RecordDataCameraSinge node = nodes[i];
                if (node != null)
                {
                    int node_farme = node.GetViewGroupAllFramerate();
                    if (node_farme == 0)
                    {
                        return;
                    }

                    if (framerate + node_farme > framerate_index)
                    {
                        node.GetPathPossitonQuaternion(framerate_index - framerate, ref pos, ref q);
                        break;
                    }
                    framerate += node_farme;
                }
            }
        }

        public bool CheckIsChoose(RecordDataCameraSinge target)
        {
            return choose == target;
        }

        public bool CheckIsClear()
        {
            if (nodes == null || nodes.Count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 更新动画开始结束帧
        /// </summary>
        public void UpdateAnimationStartEndFramerate()
        {
            if (belong == null)
            {
                return;
            }
            belong.UpdateAnimationStartEndFramerate();
        }

        /// <summary>
        /// Rebuilds the cached spline samples of every segment that has a node list.
        /// </summary>
        public void UpdateFramerateDatas()
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                RecordDataCameraSinge node = nodes[i];
                if (node != null)
                {
                    if (node.nodes != null)
                    {
                        node.UpdateFramerateDatas();
                    }
                }
            }
        }

        /// <summary>
        /// Re-captures thumbnails segment by segment. next(i) starts segment i, and that segment's
        /// completion callback advances to i + 1, so captures never overlap on the shared camera.
        /// The outer callback fires once the completed count equals Count, for example after the
        /// third of three segments. With no mono, no camera or no segments it fires immediately.
        /// </summary>
        public void UpdateTex(MonoBehaviour mono, Camera camera, Action callback)
        {
            if (mono == null || camera == null || nodes == null || nodes.Count == 0)
            {
                callback?.Invoke();
                return;
            }

            // Shared by both closures so that each completion, including a skipped null entry, is
            // counted once.
            int finish_num = 0;
            Action add = () =>
            {
                if (finish_num == nodes.Count)
                {
                    callback?.Invoke();
                }
            };

            // Declared before assignment so the lambda can call itself to advance to the next
            // index.
            Action<int> next = null;
            next = (i) =>
            {
                if (i < nodes.Count)
                {
                    RecordDataCameraSinge node = nodes[i];
                    // A null segment is counted as finished at once so the total can still reach
                    // Count.
                    if (node == null)
                    {
                        finish_num++;
                        add?.Invoke();

                        i++;
                        next?.Invoke(i);
                        return;
                    }
                    node.UpdateTex(mono, camera, () =>
                    {
                        finish_num++;
                        add?.Invoke();

                        i++;
                        next?.Invoke(i);
                    });
                }
            };

            next?.Invoke(0);
        }

        /// <summary>
        /// Called after a segment or view node is removed: a chosen segment that is no longer
        /// listed is deselected; otherwise the chosen segment drops its own stale node selection.
        /// </summary>
        public void CheckChooseOnDelete()
        {
            if (choose != null)
            {
                if (!nodes.Contains(choose))
                {
                    choose = null;
                }
                else
                {
                    choose.CheckChooseOnDelete();
                }
            }
        }

        /// <summary>
        /// Forwards the frame range to the owner, which removes the animation there; nothing
        /// happens without an owner.
        /// </summary>
        public void DeleteAniByFramerate(int start, int end)
        {
            if (belong == null)
            {
                return;
            }
            belong.DeleteAniByFramerate(start, end);
        }

        /// <summary>
        /// 当前帧率转滑动条值
        /// </summary>
        /// <param name="curent_framerate"></param>
        /// <returns></returns>
        public float FramerateNumToSliderBL(int curent_framerate)
        {
            // Maps a frame to a slider value where each segment's share of the slider is its node
            // count over all nodes, not its duration. Frames inside a segment map linearly into
            // its share. Example: A has 60 frames and 1 node, B has 90 frames and 3 nodes, giving
            // shares 0.25 and 0.75; frame 105 gives 0.25 + 45/90 * 0.75 = 0.625. Segments without
            // nodes are skipped, and a frame past the counted total gives 0.
            int views = 0;

            for (int i = 0; i < nodes.Count; i++)
            {
                RecordDataCameraSinge node = nodes[i];
                if (node != null && node.nodes != null)
                {
                    views += node.nodes.Count;
                }
            }

            if (views == 0)
            {
                return 0;
            }

            int framerate = 0;

            float sum_bl = 0;

            for (int i = 0; i < nodes.Count; i++)
            {
                RecordDataCameraSinge node = nodes[i];
                if (node != null && node.nodes != null && node.nodes.Count != 0)
                {
                    float singe_bl = node.nodes.Count * 1f / views;
                    int node_framerate = node.GetViewGroupAllFramerate();
                    if (node_framerate + framerate >= curent_framerate)
                    {
                        return sum_bl + (curent_framerate - framerate) * 1f / node_framerate * singe_bl;
                    }
                    sum_bl += singe_bl;
                    framerate += node_framerate;
                }
            }

            return 0;
        }


        /// <summary>
        /// Inverse of FramerateNumToSliderBL using the same node-count shares. Example with A (60
        /// frames, share 0.25) and B (90 frames, share 0.75): 0.625 passes A, then gives 60 +
        /// round(0.375 / 0.75 * 90) = 105. A value above the last share returns the total frames of
        /// the segments that have nodes, and 0 is returned when no node exists.
        /// </summary>
        public int SliderBLToFramerateNum(float bl)
        {
            int views = 0;

            for (int i = 0; i < nodes.Count; i++)
            {
                RecordDataCameraSinge node = nodes[i];
                if (node != null && node.nodes != null)
                {
                    views += node.nodes.Count;
                }
            }

            if (views == 0)
            {
                return 0;
            }

            int framerate = 0;

            float sum_bl = 0;

            for (int i = 0; i < nodes.Count; i++)
            {
                RecordDataCameraSinge node = nodes[i];
                if (node != null && node.nodes != null && node.nodes.Count != 0)
                {
                    float singe_bl = node.nodes.Count * 1f / views;
                    int node_framerate = node.GetViewGroupAllFramerate();
                    if (sum_bl + singe_bl >= bl)
                    {
                        return framerate + Mathf.RoundToInt((bl - sum_bl) / singe_bl * node_framerate);
                    }
                    framerate += node_framerate;
                    sum_bl += singe_bl;
                }
            }

            return framerate;
        }

        /// <summary>
        /// 设置帧率时进行的处理
        /// </summary>
        public void OnSetCurentFramerate()
        {
            // Selects the segment that holds the owner's current frame by subtracting segment
            // frame counts, then makes that segment drop its node selection. A frame equal to a
            // segment's end selects that segment, not the next one. A frame past the total leaves
            // the selection unchanged.
            int framerate = belong.curent_framerate;

            for (int i = 0; i < nodes.Count; i++)
            {
                RecordDataCameraSinge node = nodes[i];
                if (node != null)
                {
                    int node_framerate = node.GetViewGroupAllFramerate();
                    if (node_framerate >= framerate)
                    {
                        choose = node;
                        if (choose != null)
                        {
                            choose.OnSetCurentFramerate();
                        }
                        break;
                    }
                    else
                    {
                        framerate -= node_framerate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// One segment of the path: ordered view nodes, a duration all_time in seconds, and per-frame
    /// position and rotation samples computed from those nodes.
    /// </summary>
    public class RecordDataCameraSinge
    {
        /// <summary>
        /// Duration bounds in seconds, applied only by SetAllTime; the constructors and template
        /// creation do not clamp.
        /// </summary>
        const int min_time = 1;
        const int max_time = 40;

        public RecordDataCamera belong { get; private set; }

        /// <summary>
        /// 拍摄节点
        /// </summary>
        public List<ViewNode> nodes { get; private set; }
        /// <summary>
        /// 当前选择的拍摄节点
        /// </summary>
        public ViewNode choose { get; private set; }

        /// <summary>
        /// Seconds; defaults to 10. The segment's frame count is derived from it in
        /// GetViewGroupAllFramerate.
        /// </summary>
        public float all_time { get; private set; } = 10f;

        /// <summary>
        /// Parallel sample lists filled by SplinePath.CalculateSmoothCurve and read by a
        /// segment-local frame index in GetPathPossitonQuaternion; they are stale until
        /// UpdateFramerateDatas runs.
        /// </summary>
        private List<Vector3> poss = new List<Vector3>();
        private List<Quaternion> quaternions = new List<Quaternion>();

        public RecordDataCameraSinge(RecordDataCamera belong)
        {
            this.belong = belong;
            nodes = new List<ViewNode>();
        }

        public RecordDataCameraSinge(RecordDataCamera belong, float all_time)
        {
            this.belong = belong;
            this.all_time = all_time;
            nodes = new List<ViewNode>();
        }

        /// <summary>
        /// Copies the duration and all non-null view nodes, and maps choose by index. The copied
        /// nodes have no texture and the sample cache is not copied, so the copy returns no poses
        /// until UpdateFramerateDatas is called.
        /// </summary>
        public RecordDataCameraSinge Copy(RecordDataCamera belong)
        {
            RecordDataCameraSinge rt = new RecordDataCameraSinge(belong);
            rt.all_time = all_time;
            if (nodes != null)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    ViewNode node = nodes[i];
                    if (node != null)
                    {
                        rt.nodes.Add(node.Copy(rt));
                    }
                }
            }

            if (choose != null)
            {
                int ci = nodes.IndexOf(choose);
                if (ci >= 0)
                {
                    rt.choose = rt.nodes[ci];
                }
            }
            return rt;
        }

        /// <summary>
        /// Captures a node from the camera. On success it is appended when index is at or past the
        /// end, otherwise inserted at index, and then selected. The samples are rebuilt even if
        /// capture failed, and the callback receives the node or null.
        /// </summary>
        public void AddViewNode(MonoBehaviour mono, Camera camera, int index, Action<ViewNode> callback)
        {
            ViewNode.Create(this, mono, camera, (ViewNode v) =>
            {
                if (v != null)
                {
                    if (index >= nodes.Count)
                    {
                        nodes.Add(v);
                    }
                    else
                    {
                        nodes.Insert(index, v);
                    }
                    choose = v;
                }

                UpdateFramerateDatas();

                callback?.Invoke(v);
            });
        }

        /// <summary>
        /// Appends a node at the given pose with no texture and no selection change; the caller
        /// must call UpdateFramerateDatas afterwards, because the sample cache is not rebuilt here.
        /// </summary>
        public ViewNode TemplateDataAddViewNode(Vector3 p, Quaternion q)
        {
            ViewNode node = new ViewNode(this, p, q);
            nodes.Add(node);
            return node;
        }

        public void Choose(ViewNode target)
        {
            choose = target;
        }

        /// <summary>
        /// Makes this segment the owner's selection; does nothing without an owner.
        /// </summary>
        public void Choose()
        {
            if (belong == null)
            {
                return;
            }
            belong.Choose(this);
        }

        /// <summary>
        /// Removes the node and frees its texture. Removing the last node deletes the whole segment
        /// from the owner, which also removes its animation range. Otherwise the owner clears stale
        /// selections, this segment resamples, and animation start and end frames are refreshed.
        /// Returns false for a null or non-member node.
        /// </summary>
        public bool Delete(ViewNode target)
        {
            if (target == null)
            {
                return false;
            }
            if (nodes == null)
            {
                return false;
            }
            if (!nodes.Contains(target))
            {
                return false;
            }

            nodes.Remove(target);
            target.Destroy();

            if (nodes.Count == 0)
            {
                Delete();
            }
            else
            {
                if (belong != null)
                {
                    belong.CheckChooseOnDelete();
                }

                UpdateFramerateDatas();

                belong.UpdateAnimationStartEndFramerate();
            }

            return true;
        }

        /// <summary>
        /// Asks the owner to remove this segment; false without an owner.
        /// </summary>
        public bool Delete()
        {
            if (belong == null)
            {
                return false;
            }
            return belong.Delete(this);
        }

        /// <summary>
        /// Frees and removes all nodes; resampling happens only when there was something to clear,
        /// and the return value says whether it did.
        /// </summary>
        public bool ClearViewNode()
        {
            if (nodes == null)
            {
                return false;
            }
            bool rt = ViewNode.Clear(nodes);
            if (rt)
            {
                UpdateFramerateDatas();
            }
            return rt;
        }

        /// <summary>
        /// Frees node textures while keeping the nodes and their poses.
        /// </summary>
        public void Destroy()
        {
            if (nodes == null)
            {
                return;
            }
            ViewNode.Destroy(nodes);
        }

        /// <summary>
        /// Frees the node textures of every non-null segment in the list.
        /// </summary>
        public static void Destroy(List<RecordDataCameraSinge> list)
        {
            if (list == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].Destroy();
                }
            }
        }

        /// <summary>
        /// Same sequential chain as RecordDataCamera.UpdateTex, one node at a time, because each
        /// node capture moves the shared camera until it finishes.
        /// </summary>
        public void UpdateTex(MonoBehaviour mono, Camera camera, Action callback)
        {
            if (mono == null || camera == null || nodes == null || nodes.Count == 0)
            {
                callback?.Invoke();
                return;
            }

            int finish_num = 0;
            Action add = () =>
            {
                if (finish_num == nodes.Count)
                {
                    callback?.Invoke();
                }
            };

            Action<int> next = null;
            next = (i) =>
            {
                if (i < nodes.Count)
                {
                    ViewNode node = nodes[i];
                    if (node == null)
                    {
                        finish_num++;
                        add?.Invoke();

                        i++;
                        next?.Invoke(i);
                        return;
                    }
                    node.UpdateTex(mono, camera, () =>
                    {
                        finish_num++;
                        add?.Invoke();

                        i++;
                        next?.Invoke(i);
                    });
                }
            };

            next?.Invoke(0);
        }

        /// <summary>
        /// Clears both caches and regenerates them from this segment; AddViewNode, Delete,
        /// ClearViewNode and SetAllTime call it after changing nodes or all_time.
        /// </summary>
        public void UpdateFramerateDatas()
        {
            poss.Clear();
            quaternions.Clear();
            SplinePath.CalculateSmoothCurve(this, ref poss, ref quaternions);
        }

        /// <summary>
        /// Clamps the local frame into the cached range; with an empty cache it returns before
        /// indexing and leaves pos and q unchanged.
        /// </summary>
        public void GetPathPossitonQuaternion(int framerate_index, ref Vector3 pos, ref Quaternion q)
        {
            if (framerate_index < 0)
            {
                framerate_index = 0;
            }
            if (framerate_index > poss.Count - 1)
            {
                framerate_index = poss.Count - 1;
            }

            if (poss.Count == 0)
            {
                return;
            }

            pos = poss[framerate_index];
            q = quaternions[framerate_index];
        }

        /// <summary>
        /// Fills poss_mm with each sample times 1000 plus dpos_mm, creating the list if null and
        /// clearing it first. Example: sample (1.2, 0, 0.5) with offset (10, 0, 0) gives (1210, 0,
        /// 500).
        /// </summary>
        public void GetPossMM(ref List<Vector3> poss_mm, Vector3 dpos_mm)
        {
            if (poss_mm == null)
            {
                poss_mm = new List<Vector3>();
            }
            poss_mm.Clear();
            for (int i = 0; i < poss.Count; i++)
            {
                poss_mm.Add(poss[i] * 1000 + dpos_mm);
            }
        }

        /// <summary>
        /// Clamps the duration to 1 through 40 seconds (0.5 becomes 1, 55 becomes 40) and returns
        /// false if nothing changes. The owner's current segment index and ratio are read before
        /// the change, the samples are rebuilt, and the same index and ratio are handed back. The
        /// current position therefore follows the stretched segment instead of staying at a fixed
        /// frame number.
        /// </summary>
        public bool SetAllTime(float v)
        {
            if (v < min_time)
            {
                v = min_time;
            }
            if (v > max_time)
            {
                v = max_time;
            }
            if (v == all_time)
            {
                return false;
            }
            int scid = 0;
            float scbl = 0;
            belong?.FindCurentFrameratePos(ref scid, ref scbl);
            all_time = v;
            UpdateFramerateDatas();
            belong?.SetCurentFramerateByPos(scid, scbl);
            belong.UpdateAnimationStartEndFramerate();
            return true;
        }

        public ViewNode GetChoose()
        {
            return choose;
        }

        /// <summary>
        /// Rounded frames of this segment: 30 fps times 2.5 s gives 75; 25 times 1.5 gives 37.5,
        /// which Mathf.RoundToInt rounds to the even 38.
        /// </summary>
        public int GetViewGroupAllFramerate()
        {
            return Mathf.RoundToInt(belong.GetVideoFramerate() * all_time);
        }

        public int FindViewFrameratePos(ViewNode target)
        {
            if (belong == null)
            {
                return 0;
            }
            return belong.FindViewFrameratePos(target);
        }

        public bool CheckContains(ViewNode target)
        {
            if (target == null)
            {
                return false;
            }
            return nodes.Contains(target);
        }

        /// <summary>
        /// True only when this segment is the owner's selection and target is this segment's chosen
        /// node.
        /// </summary>
        public bool CheckIsChoose(ViewNode target)
        {
            return CheckIsChoose() && choose == target;
        }

        public bool CheckIsChoose()
        {
            if (belong == null)
            {
                return false;
            }
            return belong.CheckIsChoose(this);
        }

        /// <summary>
        /// 当前帧率转滑动条值
        /// </summary>
        /// <param name="curent_framerate"></param>
        /// <returns></returns>
        public float FramerateNumToSliderBL(int curent_framerate)
        {
            if (belong == null)
            {
                return 0;
            }
            return belong.FramerateNumToSliderBL(curent_framerate);
        }

        /// <summary>
        /// 滑动条值转当前帧率
        /// </summary>
        /// <param name="bl"></param>
        /// <returns></returns>
        public int SliderBLToFramerateNum(float bl)
        {
            // Without an owner this returns 1, while FramerateNumToSliderBL returns 0 in the same
            // case.
            if (belong == null)
            {
                return 1;
            }
            return belong.SliderBLToFramerateNum(bl);
        }

        /// <summary>
        /// Drops the node selection if the chosen node was removed from this segment.
        /// </summary>
        public void CheckChooseOnDelete()
        {
            if (choose != null && !nodes.Contains(choose))
            {
                choose = null;
            }
        }

        /// <summary>
        /// 设置帧率时进行的处理
        /// </summary>
        public void OnSetCurentFramerate()
        {
            // Moving the current frame clears this segment's node selection.
            choose = null;
        }
    }

    /// <summary>
    /// One keyframe of a segment: the camera pose (pos_m, rotate), a captured thumbnail tex, and
    /// per-node timing and tension values.
    /// </summary>
    public class ViewNode
    {
        /// <summary>
        /// Shared by every node; set through SetCurentTexWidthZoom and used as the multiplier in
        /// GetCurentTexWidth.
        /// </summary>
        public static float tex_zoom_bl { get; private set; } = 1f;

        /// <summary>
        /// 进入函数
        /// </summary>
        public float time_in { get; private set; } = 1f;
        /// <summary>
        /// 退出函数
        /// </summary>
        public float time_out { get; private set; } = 1f;
        /// <summary>
        /// 曲线逼近率
        /// 
        /// </summary>
        public float tension { get; private set; } = 0.4f;

        public RecordDataCameraSinge belong { get; private set; }

        /// <summary>
        /// 位置（米）
        /// </summary>
        public Vector3 pos_m { get; private set; }
        /// <summary>
        /// 旋转
        /// </summary>
        public Quaternion rotate { get; private set; }

        public Texture2D tex { get; private set; }

        /// <summary>
        /// Used by Create with a fresh capture and by Copy with a null texture.
        /// </summary>
        private ViewNode(RecordDataCameraSinge belong, Vector3 pos_m, Quaternion rotate, Texture2D tex)
        {
            this.belong = belong;
            this.pos_m = pos_m;
            this.rotate = rotate;
            this.tex = tex;
        }

        /// <summary>
        /// Builds a node with no texture; UpdateTex can capture one later.
        /// </summary>
        public ViewNode(RecordDataCameraSinge belong, Vector3 pos_m, Quaternion rotate)
        {
            this.belong = belong;
            this.pos_m = pos_m;
            this.rotate = rotate;
        }

        /// <summary>
        /// Moves the camera to this node's pose, captures a thumbnail at end of frame, then
        /// restores the previous pose and swaps in the new texture. The camera stays moved until
        /// the coroutine ends, so a second call started before then would record the moved pose as
        /// the one to restore. This is why the list-level UpdateTex methods chain captures one at a
        /// time.
        /// </summary>
        public void UpdateTex(MonoBehaviour mono, Camera camera, Action callback)
        {
            if (mono == null || camera == null)
            {
                callback?.Invoke();
                return;
            }

            Vector3 old_pol = camera.transform.position;
            Quaternion old_r = camera.transform.rotation;

            camera.transform.position = pos_m;
            camera.transform.rotation = rotate;

            mono.StartCoroutine(Shot(camera, (t) =>
            {
                camera.transform.position = old_pol;
                camera.transform.rotation = old_r;

                // The old texture is destroyed before replacement so that each re-capture does not
                // leave an unreferenced texture behind.
                if (tex != null)
                {
                    MonoBehaviour.Destroy(tex);
                    tex = null;
                }
                tex = t;

                callback?.Invoke();
            }));
        }

        /// <summary>
        /// Captures from the camera as it is. The node's pose is read when the capture finishes,
        /// after the end-of-frame wait, not when Create is called. Null mono or camera yields a
        /// null node through the callback.
        /// </summary>
        public static void Create(RecordDataCameraSinge belong, MonoBehaviour mono, Camera camera, Action<ViewNode> callback)
        {
            if (mono == null || camera == null)
            {
                callback?.Invoke(null);
                return;
            }

            mono.StartCoroutine(Shot(camera, (t) =>
            {
                ViewNode viewNode = new ViewNode(belong, camera.transform.position, camera.transform.rotation, t);

                callback?.Invoke(viewNode);
            }));
        }

        /// <summary>
        /// Forces a full viewport, waits for end of frame, and renders the camera into a temporary
        /// render texture. The pixels are read back into a linear ARGB32 texture with no mipmaps.
        /// The target texture, the active render texture and the viewport are then restored before
        /// the image is passed on.
        /// </summary>
        static IEnumerator Shot(Camera camera, Action<Texture2D> callback)
        {
            Rect old_rect = camera.rect;
            camera.rect = new Rect(0, 0, 1, 1);

            yield return new WaitForEndOfFrame();

            int width = 128;
            // Height keeps the camera's full-viewport aspect ratio at a width of 128; a 1920 by
            // 1080 camera gives round(0.5625 * 128) = 72.
            int height = Mathf.RoundToInt(camera.pixelHeight * 1f / camera.pixelWidth * width);
            int width_real = width;
            int height_real = height;

            var temp_rt = Fun.GetTemporaryRenderTexture(width_real, height_real);

            camera.targetTexture = temp_rt;
            camera.Render();
            RenderTexture.active = temp_rt;
            Texture2D image = new Texture2D(width_real, height_real, TextureFormat.ARGB32, false, true);
            image.ReadPixels(new Rect(0, 0, width_real, height_real), 0, 0);
            image.Apply();

            RenderTexture.ReleaseTemporary(temp_rt);

            camera.targetTexture = null;
            RenderTexture.active = null;
            camera.rect = old_rect;

            callback?.Invoke(image);
        }

        /// <summary>
        /// Copies pose, timing and tension but not the thumbnail; the copy needs UpdateTex to get
        /// one.
        /// </summary>
        public ViewNode Copy(RecordDataCameraSinge belong)
        {
            return new ViewNode(belong, pos_m, rotate, null)
            {
                time_in = time_in,
                time_out = time_out,
                tension = tension
            };
        }

        /// <summary>
        /// Frees the thumbnail and nulls it, so a second call returns early.
        /// </summary>
        public void Destroy()
        {
            if (tex == null)
            {
                return;
            }
            Texture2D.Destroy(tex);
            tex = null;
        }

        public static void Destroy(List<ViewNode> viewNodes)
        {
            if (viewNodes == null)
            {
                return;
            }
            for (int i = 0; i < viewNodes.Count; i++)
            {
                if (viewNodes[i] != null)
                {
                    viewNodes[i].Destroy();
                }
            }
        }

        /// <summary>
        /// Returns false for a null or empty list; otherwise frees every texture and empties the
        /// list.
        /// </summary>
        public static bool Clear(List<ViewNode> viewNodes)
        {
            if (viewNodes == null || viewNodes.Count == 0)
            {
                return false;
            }
            Destroy(viewNodes);
            viewNodes.Clear();
            return true;
        }

        /// <summary>
        /// Stores the value as given with no range check; the segment's samples change only when
        /// UpdateFramerateDatas next runs.
        /// </summary>
        public void SetTimeIn(float v)
        {
            time_in = v;
        }

        public void SetTimeOut(float v)
        {
            time_out = v;
        }

        public void SetTension(float v)
        {
            tension = v;
        }

        public int FindViewFrameratePos()
        {
            if (belong == null)
            {
                return 0;
            }
            return belong.FindViewFrameratePos(this);
        }

        public bool CheckIsChoose()
        {
            if (belong == null)
            {
                return false;
            }
            return belong.CheckIsChoose(this);
        }

        /// <summary>
        /// Based on IndexOf in the owner's list; a node that is not in that list gives -1 and is
        /// not first.
        /// </summary>
        public bool CheckIsFirst()
        {
            if (belong == null)
            {
                return false;
            }
            if (belong.nodes == null)
            {
                return false;
            }
            return belong.nodes.IndexOf(this) == 0;
        }

        /// <summary>
        /// Compares IndexOf with the last index of the owner's list.
        /// </summary>
        public bool CheckIsLast()
        {
            if (belong == null)
            {
                return false;
            }
            if (belong.nodes == null)
            {
                return false;
            }
            return belong.nodes.IndexOf(this) == belong.nodes.Count - 1;
        }

        public bool Delete()
        {
            if (belong == null)
            {
                return false;
            }
            return belong.Delete(this);
        }

        public void Choose()
        {
            if (belong == null)
            {
                return;
            }
            belong.Choose(this);
        }

        public static void SetCurentTexWidthZoom(float zoom)
        {
            tex_zoom_bl = zoom;
        }

        /// <summary>
        /// Uses the shared tex_zoom_bl as the zoom.
        /// </summary>
        public static float GetCurentTexWidth(float height)
        {
            return GetCurentTexWidth(height, tex_zoom_bl);
        }

        /// <summary>
        /// A zoom of 0 returns 0; otherwise the 16:9 width is scaled, so height 90 with zoom 1.5
        /// gives 160 * 1.5 = 240.
        /// </summary>
        public static float GetCurentTexWidth(float height, float zoom)
        {
            if (zoom == 0)
            {
                return 0;
            }
            return GetCurentTexWidthDefault(height) * zoom;
        }

        /// <summary>
        /// Width of a 16:9 frame for the given height; height 90 gives 160.
        /// </summary>
        public static float GetCurentTexWidthDefault(float height)
        {
            return height * 16f / 9f;
        }

        /// <summary>
        /// 当前帧率转滑动条值
        /// </summary>
        /// <param name="curent_framerate"></param>
        /// <returns></returns>
        public float FramerateNumToSliderBL(int curent_framerate)
        {
            // Forwards to the owning segment, which forwards to the path; 0 without an owner.
            if (belong == null)
            {
                return 0;
            }
            return belong.FramerateNumToSliderBL(curent_framerate);
        }

        /// <summary>
        /// 滑动条值转当前帧率
        /// </summary>
        /// <param name="bl"></param>
        /// <returns></returns>
        public int SliderBLToFramerateNum(float bl)
        {
            // Forwards up through the segment to the path; 1 without an owner.
            if (belong == null)
            {
                return 1;
            }
            return belong.SliderBLToFramerateNum(bl);
        }
    }
}
