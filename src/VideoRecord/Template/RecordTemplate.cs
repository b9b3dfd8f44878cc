/*
 * Holds the data a shooting template is built from: an ordered list of camera views, each with a
 * duration and a run of camera poses, plus animation tracks keyed by model group or by brick.
 * Generators call AddSingeView to append views in playing order, then fill each returned view with
 * poses. AddAniModel and AddAniBrick look for a track whose target matches and create one only
 * when none does, so each target collects its animations in one object. The code here only stores
 * data; it neither plays nor checks it.
 */
using Model;
using System.Collections.Generic;
using UnityEngine;

namespace VideoRecord.Template
{
    /// <summary>
    /// 单次视图
    /// </summary>
    public class RecordTemplateSingeView
    {
        /// <summary>
        /// 该部分拍摄时间
        /// </summary>
        public float time_size_qz;
        /// <summary>
        /// 位置坐标
        /// </summary>
        public List<Vector3> singes_pos_m;
        /// <summary>
        /// 朝向坐标
        /// </summary>
        public List<Quaternion> singes_rotate;
        /// <summary>
        /// 是否生效
        /// </summary>
        public bool b_use = true;

        /// <summary>
        /// time_size_bl becomes time_size_qz, the length of this view; both pose lists start empty
        /// and b_use keeps its default of true.
        /// </summary>
        public RecordTemplateSingeView(float time_size_bl)
        {
            this.time_size_qz = time_size_bl;

            singes_pos_m = new List<Vector3>();
            singes_rotate = new List<Quaternion>();
        }
        /// <summary>
        /// Adds one position and one rotation together, so index i of singes_pos_m and
        /// singes_rotate describes one camera pose, and the two lists stay the same length as long
        /// as only this method adds to them.
        /// </summary>
        public void AddView(Vector3 p, Quaternion q)
        {
            singes_pos_m.Add(p);
            singes_rotate.Add(q);
        }
    }
    /// <summary>
    /// Four parallel lists in which index i of aniType, start_time_qz, end_time_qz and b_reverse
    /// together describe one scheduled animation; the setters are protected, so outside code can
    /// read the lists but not replace them.
    /// </summary>
    public class RecordTemplateSingeAni
    {
        public List<AniType> aniType { get; protected set; }
        public List<float> start_time_qz { get; protected set; }
        public List<float> end_time_qz { get; protected set; }
        public List<bool> b_reverse { get; protected set; }

        public RecordTemplateSingeAni()
        {
            aniType = new List<AniType>();
            start_time_qz = new List<float>();
            end_time_qz = new List<float>();
            b_reverse = new List<bool>();
        }
        /// <summary>
        /// Appends to all four lists in one call to keep them the same length; nothing checks that
        /// start comes before end or rejects a repeated entry.
        /// </summary>
        public void Add(AniType aniType, float start_time_bl, float end_time_bl, bool b_reverse)
        {
            this.aniType.Add(aniType);
            start_time_qz.Add(start_time_bl);
            end_time_qz.Add(end_time_bl);
            this.b_reverse.Add(b_reverse);
        }
    }
    public class RecordTemplateSingeAniModel : RecordTemplateSingeAni
    {
        public ModelGroup target { get; protected set; }

        public RecordTemplateSingeAniModel(ModelGroup target)
        {
            this.target = target;
        }
        /// <summary>
        /// Gives the first entry of target.targets, or null when there is no target or its list is
        /// null or empty, so the key depends on the first member alone.
        /// </summary>
        public object GetKey()
        {
            if (target == null)
            {
                return null;
            }
            if (target.targets == null || target.targets.Count == 0)
            {
                return null;
            }
            return target.targets[0];
        }
    }
    public class RecordTemplateSingeAniBrick : RecordTemplateSingeAni
    {
        public NewCustomPlaneMesh target { get; protected set; }

        public RecordTemplateSingeAniBrick(NewCustomPlaneMesh target)
        {
            this.target = target;
        }
    }
    /// <summary>
    /// 摄影模板
    /// </summary>
    public class RecordTemplate
    {
        /// <summary>
        /// 摄影视图列表
        /// </summary>
        public List<RecordTemplateSingeView> views;

        /// <summary>
        /// Holds one track per model group; AddAniModel finds the right track or creates it.
        /// </summary>
        public List<RecordTemplateSingeAniModel> anis_model;
        public List<RecordTemplateSingeAniBrick> anis_brick;

        public RecordTemplate()
        {
            views = new List<RecordTemplateSingeView>();
            anis_model = new List<RecordTemplateSingeAniModel>();
            anis_brick = new List<RecordTemplateSingeAniBrick>();
        }
        /// <summary>
        /// The new view is already in views when it is returned, so the caller adds poses to it
        /// afterwards.
        /// </summary>
        public RecordTemplateSingeView AddSingeView(float time_size_bl)
        {
            RecordTemplateSingeView temp = new RecordTemplateSingeView(time_size_bl);
            views.Add(temp);
            return temp;
        }
        /// <summary>
        /// Searches linearly for a track whose target == target; the first match gets the new
        /// animation, otherwise a new track is appended. A null target matches an earlier track
        /// created with null, because only the items are null-checked.
        /// </summary>
        public void AddAniModel(ModelGroup target, AniType aniType, float start_time_bl, float end_time_bl, bool b_reverse)
        {
            RecordTemplateSingeAniModel temp_ani = null;
            for (int i = 0; i < anis_model.Count; i++)
            {
                RecordTemplateSingeAniModel item = anis_model[i];
                if (item != null && item.target == target)
                {
                    temp_ani = item;
                    break;
                }
            }
            if (temp_ani == null)
            {
                temp_ani = new RecordTemplateSingeAniModel(target);
                anis_model.Add(temp_ani);
            }
            temp_ani.Add(aniType, start_time_bl, end_time_bl, b_reverse);
        }
        /// <summary>
        /// Uses the same find-or-create steps as AddAniModel, applied to anis_brick.
        /// </summary>
        public void AddAniBrick(NewCustomPlaneMesh target, AniType aniType, float start_time_bl, float end_time_bl, bool b_reverse)
        {
            RecordTemplateSingeAniBrick temp_ani = null;
            for (int i = 0; i < anis_brick.Count; i++)
            {
                RecordTemplateSingeAniBrick item = anis_brick[i];
                if (item != null && item.target == target)
                {
                    temp_ani = item;
                    break;
                }
            }
            if (temp_ani == null)
            {
                temp_ani = new RecordTemplateSingeAniBrick(target);
                anis_brick.Add(temp_ani);
            }
            temp_ani.Add(aniType, start_time_bl, end_time_bl, b_reverse);
        }
    }
}
