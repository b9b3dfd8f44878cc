/*
 * Holds the settings and timeline for one video recording: output path, frame rate, resolution, a
 * camera path (views) and object animations (anis). Almost every call is passed on to those three
 * children, and each one checks first whether its child exists. When the child is missing, the
 * call returns a fixed fallback or runs the callback at once. The playhead is an integer frame
 * index, curent_framerate, shared by the children. Every change made through SetCurentFramerate
 * calls OnSetCurentFramerate on views and then on anis. Changing the frame rate keeps the playhead
 * at the same relative spot on the camera path, not at the same frame number.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VideoRecord
{
    public class RecordData
    {
        public string outputFilePath { get; private set; }
        /// <summary>
        /// SetFramerate clamps any requested frame rate into the range set by these two bounds.
        /// </summary>
        const int min_framerate = 5;
        const int max_framerate = 50;
        /// <summary>
        /// Used by the initializer below, by Reset and by CheckIsReset, so those three agree on
        /// what the reset frame rate is.
        /// </summary>
        public const int default_framerate = 50;
        public int framerate { get; private set; } = default_framerate;
        public RecordResolutionyData resolutiony { get; private set; }
        public RecordDataCamera views { get; private set; }
        public RecordDataAnis anis { get; private set; }
        /// <summary>
        /// The playhead frame index. It changes only through SetCurentFramerate, which notifies the
        /// children, or through Clear, which sets it to 0 without notifying them.
        /// </summary>
        public int curent_framerate { get; private set; }
        /// <summary>
        /// Passing false leaves resolutiony, views and anis null. Copy relies on this so it can
        /// fill them itself instead of building children that would be thrown away.
        /// </summary>
        public RecordData(bool b_new_child = true)
        {
            if (b_new_child)
            {
                resolutiony = new RecordResolutionyData();
                views = new RecordDataCamera(this);
                anis = new RecordDataAnis(this);
            }
        }
        /// <summary>
        /// Each child copy gets the new RecordData as its owner, so it refers back to the copy and
        /// not to the original. The playhead is set last, once the children exist, so they receive
        /// OnSetCurentFramerate. If the source playhead is 0, nothing is notified, because a new
        /// object already holds 0.
        /// </summary>
        public RecordData Copy()
        {
            RecordData result = new RecordData(false);
            result.framerate = framerate;
            result.outputFilePath = outputFilePath;
            result.resolutiony = resolutiony == null ? null : resolutiony.Copy();
            result.views = views.Copy(result);
            result.anis = anis.Copy(result);
            result.SetCurentFramerate(curent_framerate);
            return result;
        }
        public void DoObjectAnimation()
        {
            if (anis != null)
            {
                anis.DoObjectAnimation();
            }
        }
        /// <summary>
        /// SetFramerate calls this after storing the new rate, so the camera data can rebuild its
        /// per-frame layout.
        /// </summary>
        public void UpdateFramerateDatas()
        {
            if (views != null)
            {
                views.UpdateFramerateDatas();
            }
        }
        /// <summary>
        /// With no camera data the callback still runs right away, so a caller waiting on it
        /// carries on.
        /// </summary>
        public void UpdateTex(MonoBehaviour mono, Camera camera, System.Action callback)
        {
            if (views != null)
            {
                views.UpdateTex(mono, camera, callback);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }
        }
        /// <summary>
        /// Leaves pos and q unchanged when there is no camera data, so callers should pass in
        /// usable starting values.
        /// </summary>
        public void GetPathPossitonQuaternion(int framerate_index, ref Vector3 pos, ref Quaternion q)
        {
            if (views == null)
            {
                return;
            }
            views.GetPathPossitonQuaternion(framerate_index, ref pos, ref q);
        }
        public RecordDataAni GetChooseAni()
        {
            if (anis == null)
            {
                return null;
            }
            return anis.GetChoose();
        }
        public RecordDataAniSinge GetChooseAniSinge()
        {
            RecordDataAni ani = GetChooseAni();
            if (ani == null)
            {
                return null;
            }
            return ani.GetChoose();
        }
        public RecordDataCameraSinge GetChooseViewGroup()
        {
            if (views == null)
            {
                return null;
            }
            return views.GetChoose();
        }
        public ViewNode GetChooseView()
        {
            var obj = GetChooseViewGroup();
            if (obj == null)
            {
                return null;
            }
            return obj.GetChoose();
        }
        public RecordDataCameraSinge GetViewNode(int index)
        {
            if (views == null)
            {
                return null;
            }
            return views.GetNode(index);
        }
        public int GetCurentFramerate()
        {
            return curent_framerate;
        }
        public int GetVideoFramerate()
        {
            return framerate;
        }
        public int GetVideoAllViewNodeGroupNum()
        {
            if (views == null)
            {
                return 0;
            }
            return views.GetVideoAllViewNodeGroupNum();
        }
        public int GetVideoAllViewNodeNum()
        {
            if (views == null)
            {
                return 0;
            }
            return views.GetVideoAllViewNodeNum();
        }
        public float GetVideoAllTime()
        {
            if (views == null)
            {
                return 0;
            }
            return views.GetVideoAllTime();
        }
        public int GetVideoAllFramerate()
        {
            if (views == null)
            {
                return 0;
            }
            return views.GetVideoAllFramerate();
        }
        /// <summary>
        /// These getters fall back to 16:9 at 1920 wide and 1080 high when no resolution data
        /// exists.
        /// </summary>
        public RecordResolutionyBLType GetRecordResolutionyBLType()
        {
            if (resolutiony != null)
            {
                return resolutiony.type;
            }
            return RecordResolutionyBLType.e_16_9;
        }
        public int GetResolutionyWidth()
        {
            if (resolutiony != null)
            {
                return resolutiony.width;
            }
            return RecordResolutionyData.default_size;
        }
        public int GetResolutionyHeight()
        {
            if (resolutiony != null)
            {
                return resolutiony.height;
            }
            return 1080;
        }
        public float GetResolutionyZoom()
        {
            if (resolutiony != null)
            {
                return resolutiony.zoom;
            }
            return 1080;
        }
        /// <summary>
        /// Writes 0 to the playhead directly instead of calling SetCurentFramerate, so the children
        /// are not notified of this change.
        /// </summary>
        public void Clear()
        {
            if (views != null)
            {
                views.Clear();
            }
            if (anis != null)
            {
                anis.Clear();
            }
            curent_framerate = 0;
        }
        public void Destroy()
        {
            if (views == null)
            {
                return;
            }
            views.Destroy();
        }
        /// <summary>
        /// Restores only the frame rate and resolution. The output path, cameras and animations are
        /// kept, which matches what CheckIsReset tests.
        /// </summary>
        public void Reset()
        {
            framerate = default_framerate;
            if (resolutiony != null)
            {
                resolutiony.Reset();
            }
        }
        //框架数
        public bool SetFramerate(int v)
        {
            // The value is clamped to 5..50, so 60 becomes 50 and 3 becomes 5. An unchanged value
            // returns false and rebuilds nothing.
            if (v < min_framerate)
            {
                v = min_framerate;
            }
            if (v > max_framerate)
            {
                v = max_framerate;
            }
            if (v == framerate)
            {
                return false;
            }
            // The playhead is read as a segment index plus a proportion within that segment before
            // framerate changes, because it is measured against the old frame layout. After
            // UpdateFramerateDatas rebuilds that layout, the same position is turned back into a
            // frame number under the new rate. For example, 40% through segment 2 stays 40%
            // through segment 2.
            int old_singe_index = 0;
            float old_singe_pos_framerate_bl = 0;
            FindCurentFrameratePos(ref old_singe_index, ref old_singe_pos_framerate_bl);
            framerate = v;
            UpdateFramerateDatas();
            SetCurentFramerateByPos(old_singe_index, old_singe_pos_framerate_bl);
            return true;
        }
        public bool SetRecordResolutionyBLType(RecordResolutionyBLType t)
        {
            if (resolutiony == null)
            {
                return false;
            }
            return resolutiony.SetRecordResolutionyBLType(t);
        }
        public bool SetResolutionyZoom(float f)
        {
            if (resolutiony == null)
            {
                return false;
            }
            return resolutiony.SetResolutionyZoom(f);
        }
        public bool SetWidth(int v)
        {
            if (resolutiony == null)
            {
                return false;
            }
            return resolutiony.SetWidth(v);
        }
        public bool SetHeight(int v)
        {
            if (resolutiony == null)
            {
                return false;
            }
            return resolutiony.SetHeight(v);
        }
        public bool SetOutPath(string v)
        {
            if (v == outputFilePath)
            {
                return false;
            }
            outputFilePath = v;
            return true;
        }
        public bool SetCurentFramerateByPos(int singe_index, float singe_pos_framerate_bl)
        {
            int cur_framerate = FindFramerateByFrameratePos(singe_index, singe_pos_framerate_bl);
            return SetCurentFramerate(cur_framerate);
        }
        /// <summary>
        /// Setting the same value returns false and notifies no one. Otherwise the value is stored
        /// before views and then anis are told, so their handlers read the new frame through
        /// GetCurentFramerate.
        /// </summary>
        public bool SetCurentFramerate(int curent_framerate)
        {
            if (curent_framerate == this.curent_framerate)
            {
                return false;
            }
            this.curent_framerate = curent_framerate;
            if (views != null)
            {
                views.OnSetCurentFramerate();
            }
            if (anis != null)
            {
                anis.OnSetCurentFramerate();
            }
            return true;
        }
        /// <summary>
        /// This method and the next one call views without a null check. They need a RecordData
        /// built with children, and so does FindCurentFrameratePos, which uses this one.
        /// </summary>
        public void FindFrameratePosByFramerate(int target_framerate, ref int singe_index, ref float singe_pos_framerate_bl)
        {
            views.FindFrameratePosByFramerate(target_framerate, ref singe_index, ref singe_pos_framerate_bl);
        }
        public int FindFramerateByFrameratePos(int singe_index, float singe_pos_framerate_bl)
        {
            return views.FindFramerateByFrameratePos(singe_index, singe_pos_framerate_bl);
        }
        public void FindCurentFrameratePos(ref int singe_index, ref float singe_pos_framerate_bl)
        {
            int use_framerate = curent_framerate;
            FindFrameratePosByFramerate(use_framerate, ref singe_index, ref singe_pos_framerate_bl);
        }
        public void FindRecordDataVideoSinges(ref List<RecordDataVideoSinge> singes)
        {
            if (anis == null)
            {
                return;
            }
            anis.FindRecordDataVideoSinges(ref singes);
        }
        /// <summary>
        /// Returns true when there is no camera data at all.
        /// </summary>
        public bool CheckViewIsClear()
        {
            if (views != null)
            {
                if (!views.CheckIsClear())
                {
                    return false;
                }
            }
            return true;
        }
        public bool CheckIsReset()
        {
            if (framerate != default_framerate)
            {
                return false;
            }
            if (resolutiony != null)
            {
                if (!resolutiony.CheckIsReset())
                {
                    return false;
                }
            }
            return true;
        }
        //添加ViewData
        public void AddRecordDadaSinge(MonoBehaviour mono, Camera camera, System.Action callback)
        {
            // Follows the same rule as UpdateTex: with no camera data, the callback still runs at
            // once.
            if (views == null)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }
            views.AddRecordDadaSinge(mono, camera, callback);
        }
        public void AddViewNode(MonoBehaviour mono, Camera camera, RecordDataCameraSinge singe, int index, System.Action callback)
        {
            if (views == null)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }
            views.AddViewNode(mono, camera, singe, index, callback);
        }
        public RecordDataCameraSinge TemplateDataAddRecordDadaSinge(float all_time)
        {
            if (views == null)
            {
                return null;
            }
            return views.TemplateDataAddRecordDadaSinge(all_time);
        }
        public void Choose(RecordDataAni target)
        {
            if (anis == null)
            {
                return;
            }
            anis.Choose(target);
        }
        public void Choose(RecordDataCameraSinge target)
        {
            if (views == null)
            {
                return;
            }
            views.Choose(target);
        }
        /// <summary>
        /// A null target or missing animation data returns null and leaves the selection unchanged.
        /// Otherwise, whatever FindBelongModel returns is both selected and returned.
        /// </summary>
        public RecordDataAni RayChooseModel(GameObject target)
        {
            if (target == null)
            {
                return null;
            }
            if (anis == null)
            {
                return null;
            }
            RecordDataAni model = anis.FindBelongModel(target);
            anis.Choose(model);
            return model;
        }
        //anis
        public RecordDataAni CheckAddAniModel(object key, List<GameObject> target)
        {
            if (anis == null)
            {
                return null;
            }
            return anis.CheckAddAniModel(key, target);
        }
        public RecordDataAni CheckAddAniBrick(object key, NewCustomPlaneMesh target)
        {
            if (anis == null)
            {
                return null;
            }
            return anis.CheckAddAniBrick(key, target);
        }
        public RecordDataAni CheckAddAniLight(object key, Light target, float old_sun_horizontal_angle, float old_sun_position_angle)
        {
            if (anis == null)
            {
                return null;
            }
            return anis.CheckAddAniLight(key, target, old_sun_horizontal_angle, old_sun_position_angle);
        }
        public RecordDataAni CheckAddAniCeiling(object key, NewPlaneMeshKitUpDownCeiling target)
        {
            if (anis == null)
            {
                return null;
            }
            return anis.CheckAddAniCeiling(key, target);
        }
        public void AddAni(int framerate_index)
        {
            if (anis == null)
            {
                return;
            }
            anis.AddAni(framerate_index);
        }
        /// <summary>
        /// After the start and end frames are recomputed, the animation is applied again at the
        /// current playhead, so the scene shows the new ranges at once.
        /// </summary>
        public void UpdateAnimationStartEndFramerate()
        {
            if (anis == null)
            {
                return;
            }
            anis.UpdateAnimationStartEndFramerate();
            DoObjectAnimation(curent_framerate);
        }
        public void DeleteAniByFramerate(int start, int end)
        {
            if (anis == null)
            {
                return;
            }
            anis.DeleteAniByFramerate(start, end);
        }
        public void DoObjectAnimation(int framerate_index)
        {
            if (anis == null)
            {
                return;
            }
            anis.DoObjectAnimation(framerate_index);
        }
        public void DoBackAni()
        {
            if (anis != null)
            {
                anis.DoBackAni();
            }
        }
        public void DoBackPlayVideos()
        {
            if (anis != null)
            {
                anis.DoBackPlayVideos();
            }
        }
        /// <summary>
        /// With no camera data these conversions fall back to a slider position of 0 and to frame
        /// 1.
        /// </summary>
        public float FramerateNumToSliderBL(int curent_framerate)
        {
            if (views == null)
            {
                return 0;
            }
            return views.FramerateNumToSliderBL(curent_framerate);
        }
        public int SliderBLToFramerateNum(float bl)
        {
            if (views == null)
            {
                return 1;
            }
            return views.SliderBLToFramerateNum(bl);
        }
    }
}
