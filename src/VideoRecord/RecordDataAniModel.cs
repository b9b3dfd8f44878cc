/*
 * Records a set of furniture GameObjects so that changes made for recorded animations can be
 * undone, and creates model animation entries. The constructor walks each target's subtree and
 * records the local position, scale, rotation and parent of each Transform. It also records the
 * open state of each OpenAnimationBase it finds and takes axes and bounds from a ModelGroup built
 * over the targets. Each ModelScreenCtl that has a Renderer is wrapped in a RecordDataVideoSinge.
 * DoBackAni restores parents, then local values, then door states, and DoBackPlayVideos passes the
 * stop to each video entry. Copy shares the snapshot dictionaries with the source but gives the
 * copy its own video entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

// 
// 用来处理动画的，因为有临时脱离操作，整个ani的运动状态不会发生大的位移，所以直接记录好，下次使用
// 记录动画的状态信息
//


namespace VideoRecord
{
    public class RecordDataAniModel : RecordDataAniMesh
    {
        /// <summary>
        /// 视频集合
        /// </summary>
        public List<RecordDataVideoSinge> videos {get;protected set;}//家具模型视频信息
        
        //家具模型信息记录
        Dictionary<Transform, Vector3> dic_old_pos_m;
        Dictionary<Transform, Vector3> dic_old_scale;
        Dictionary<Transform, Quaternion> dic_old_qua;
        Dictionary<Transform, Transform> dic_parent;

        //开关记录
        Dictionary<OpenAnimationBase, bool> dic_open_state;

        //家具模型灯光强度信息记录
        Dictionary<Light, float> dic_light_intensity;
        
        public List<GameObject> targets { get; private set; }
        public Model.ModelBoundPoints bounds { get; private set; }
        /// <summary>
        /// The axes default to the world axes and keep those values if the object is made without a
        /// snapshot and is not filled in by Copy.
        /// </summary>
        public Vector3 old_forward { get; private set; } = Vector3.forward;
        public Vector3 old_right { get; private set; } = Vector3.right;
        public Vector3 old_up { get; private set; } = Vector3.up;

        /// <summary>
        /// With b_init_oldinfo false, the snapshot dictionaries, bounds and axes are left unset and
        /// videos stays empty, for Copy to fill from the source.
        /// </summary>
        public RecordDataAniModel(RecordDataAnis belong, object key, List<GameObject> targets, 
            bool b_init_oldinfo = true)
        {
            this.belong = belong;
            this.key = key;
            this.targets = targets; 
            this.videos = new List<RecordDataVideoSinge>();

            if (b_init_oldinfo)
            {
                this.dic_old_pos_m = new Dictionary<Transform, Vector3>();
                this.dic_old_scale = new Dictionary<Transform, Vector3>();
                this.dic_old_qua = new Dictionary<Transform, Quaternion>();
                this.dic_parent = new Dictionary<Transform, Transform>();
                this.dic_light_intensity = new Dictionary<Light, float>();
                this.dic_open_state = new Dictionary<OpenAnimationBase, bool>();
                ReadOlds(this.targets);
                ReadOpenState();

                // The axes and bounds are read once here, and GetCenter_M later uses bounds, so
                // the center reflects where the targets were at construction.
                Model.ModelGroup model_group = new Model.ModelGroup(targets);
                this.old_forward = model_group.forward;
                this.old_right = model_group.right;
                this.old_up = model_group.up;
                
                this.bounds = model_group.bounds;
                
                //动画中得到的只有列表，而这里需要的是字典
                //先按列表读取，然后转换
                //记录视频信息
                InitVideos(this.targets);

            }
        }

        /// <summary>
        /// 初始化视频集合
        /// </summary>
        /// <param name="list"></param>
        private void InitVideos(List<GameObject> list)
        {
            if (list == null)
            {
                    return;
            }

            //一次性遍历
            List<ModelScreenCtl> videos = new List<ModelScreenCtl>();
            // The first pass gathers every ModelScreenCtl under each target and drops the repeats
            // that occur when one target lies inside another; GetComponentsInChildren without an
            // argument skips inactive objects.
            for (int a = 0; a < list.Count; a++)
            {
                GameObject g = list[a];
                if (g == null)
                {
                    continue;
                }
          
                //获取多播放的opencv
                ModelScreenCtl[] tmp = g.GetComponentsInChildren<ModelScreenCtl>();
                if (tmp != null)
                {
                    for (int a1 = 0; a1 < tmp.Length; a1++)
                    {
                        ModelScreenCtl video = tmp[a1];
                        if (video == null)
                        {
                            continue;
                        }

                        if (videos.Contains(video))
                        {
                            continue;
                        }

                        videos.Add(video);
                    }
                }
                
            }
                
            //一次性添加，不知道怎么将列表变为字典
            for (int a = 0; a < videos.Count; a++)
            {
                ModelScreenCtl info = videos[a];
                if (info == null)
                {
                    continue;
                }

                // Only a control with a Renderer on the same GameObject gets an entry; one without
                // a Renderer is skipped.
                Renderer renderer = info.GetComponent<Renderer>();
                    

                if (renderer == null)
                {
                    continue;
                }
                    
                //视频信息
                RecordDataVideoSinge v = new RecordDataVideoSinge(this, renderer
                    ,null, true);

                this.videos.Add(v);
            }
        }


        // 批量记录所有关联家具的旧信息
        void ReadOlds(List<GameObject> list)
        {
            // The four dictionaries are cleared and filled together, so membership in
            // dic_old_pos_m stands for all four.
            dic_old_pos_m.Clear();
            dic_old_scale.Clear();
            dic_old_qua.Clear();
            dic_parent.Clear();

            if (list == null)
            {
                return;
            }

            for(int a=0;a<list.Count;a++)
            {
                GameObject g = list[a];
                if (g == null)
                {
                    continue;
                }

                ReadOlds(g.transform);
            }
        }

        void ReadOlds(Transform t)
        {
            if (t == null)
            {
                return;
            }

            // Returning here also skips the subtree, whose Transforms were already recorded by the
            // call that recorded this one; a target nested inside another target is therefore
            // recorded once, with the values seen first.
            if (dic_old_pos_m.ContainsKey(t))
            {
                return;
            }

            dic_old_pos_m.Add(t, t.localPosition);
            dic_old_scale.Add(t, t.localScale);
            dic_old_qua.Add(t, t.localRotation);
            // The parent is stored even when it is null, so a root object is later put back at the
            // scene root.
            dic_parent.Add(t, t.parent);

            for (int a = 0; a < t.childCount; a++)
            {
                ReadOlds(t.GetChild(a));
            }
        }

        //开门的ani，应该存放在modelgroups里
        //因为会有多个开关，比如某些包含多阶门的
        //不过这里都放在外面了
        //批量记录开关信息
        void ReadOpenState()
        {
            // Records isOpen of every OpenAnimationBase under the targets as the state to return
            // to.
            dic_open_state.Clear();

            if (targets == null)
            {
                return;
            }

            for(int a=0;a<targets.Count;a++)
            {
                GameObject g = targets[a];
                if (g == null)
                {
                    continue;
                }

                OpenAnimationBase[] tmp = g.GetComponentsInChildren<OpenAnimationBase>();
                if (tmp != null)
                {
                    //不重复，绝对不重复
                    for (int a1 = 0; a1 < tmp.Length; a1++)
                    {
                        if (tmp[a1] == null)
                        {
                            continue;
                        }

                        // A door component found twice, for example when one target is nested
                        // inside another, keeps its first captured state.
                        if (dic_open_state.ContainsKey(tmp[a1]))
                        {
                            continue;
                        }

                        dic_open_state.Add(tmp[a1], tmp[a1].isOpen);
                    }
                }
            }

        }

        public override RecordDataAni Copy(RecordDataAnis belong)
        {
            // Passing false skips taking a new snapshot; the lines below give the copy the
            // source's values instead.
            var o = new RecordDataAniModel(belong, key,targets, false);

            // These dictionaries are assigned by reference, so the source and the copy restore the
            // same captured values.
            o.dic_old_pos_m = this.dic_old_pos_m;
            o.dic_old_scale = this.dic_old_scale;
            o.dic_old_qua = this.dic_old_qua;
            o.dic_parent = this.dic_parent;
            o.dic_open_state = this.dic_open_state;
            o.bounds = this.bounds;
            o.old_forward = this.old_forward;
            o.old_right = this.old_right;
            o.old_up = this.old_up;

            CopyTo(o);

            if (videos!=null)
            {
                for (int a = 0; a < videos.Count; a++)
                {
                    RecordDataVideoSinge r = videos[a];
                    if (r == null)
                    {
                        continue;
                    }

                    // Each video entry is copied with the new object as its owner, so the copy
                    // does not share RecordDataVideoSinge instances with the source.
                    o.videos.Add(r.Copy(o));
                }
            }
            
            return o;
        }

        public override string GetAniTargetName()
        {
            List<GameObject> list = targets;
            if (list == null || list.Count == 0)
            {
                return "";
            }

            // Names are chosen in this order. If any target has a 外框 component, the result is 定制柜
            // plus the component names. Otherwise, more than one target gives 组合 plus the names,
            // and a single target gives its component name. Example: two targets whose components
            // are named A and B, neither of them 外框, give 组合_A_B. A target without a ModelGroupCtl
            // or a component adds nothing.
            if (CheckIsDZG(list))
            {
                string re = "定制柜";
  
                for (int a = 0; a < list.Count; a++)
                {
                    if (list[a] == null)
                    {
                        continue;
                    }

                    ModelGroupCtl ctl = list[a].GetComponent<ModelGroupCtl>();
                    if (ctl != null && ctl.component!=null)
                    {
                        re += "_" + ctl.component.name;
                    }
                }

                return re;
            }

            //传进来的targets和 ModelInfoBase为null是两个概念
            // 传进来的targets不为null，代表可以暂时脱离的物体
            // ModelInfoBase为null代表任意自定义物体
            if (list.Count > 1)
            {
                string re = "组合";
  
                for (int a = 0; a < list.Count; a++)
                {
                    if (list[a] == null)
                    {
                        continue;
                    }

                    ModelGroupCtl ctl = list[a].GetComponent<ModelGroupCtl>();
                    if (ctl != null&&ctl.component!=null)
                    {
                        re += "_" + ctl.component.name;
                    }
                }

                return re;
            }

            // A single null target, or one without a component, gives the empty string.
            if (list[0] != null)
            {
                ModelGroupCtl ctl = list[0].GetComponent<ModelGroupCtl>();
                if (ctl != null&&ctl.component!=null)
                {
                    return ctl.component.name;
                }
            }

            return "";
        }

        /// <summary>
        /// True as soon as one non-null target has a ModelGroupCtl whose componentType is 外框; an
        /// empty or null list gives false.
        /// </summary>
        private bool CheckIsDZG(List<GameObject> list)
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }

            for (int a = 0; a < list.Count; a++)
            {
                GameObject g = list[a];
                if (g == null)
                {
                    continue;
                }

                ModelGroupCtl ctl = g.GetComponent<ModelGroupCtl>();
                if (ctl == null || ctl.transform == null)
                {
                    continue;
                }

                if (ctl.componentType == ModelClass.ComponentType.外框)
                {
                    return true;
                }
            }

            return false;
        }

        //返回的是模型的中心
        public override Vector3 GetCenter_M()
        {
            // bounds is null when the object was built without a snapshot and not filled by Copy,
            // and the base class then supplies the center.
            if (bounds == null)
            {
                return base.GetCenter_M();
            }

            // This is the midpoint of the two corner points, divided by 1000. Example: p1_mm (0,
            // 0, 0) and p3_mm_ (2000, 1000, 600) give (1, 0.5, 0.3).
            return (bounds.p1_mm + bounds.p3_mm_) * 0.5f / 1000;
        }
        
        void DoBackAniLightIntensity(Transform target)
        {
            if (target == null)
            {
                return;
            }

            Light l = target.GetComponent<Light>();
            if (l != null)
            {
                //目前灯光的强度还原不了，建议只动画光源所在的位置，而不去关掉光源
                if (dic_light_intensity != null)
                {
                    dic_light_intensity.ContainsKey(l);
                }
            }

            for (int a = 0; a < target.childCount; a++)
            {
                DoBackAniLightIntensity(target.GetChild(a));
            }
        }

        /// <summary>
        /// Restores the recorded parent of target and of each descendant that has an entry, depth
        /// first.
        /// </summary>
        void DoBackAniParent(Transform target)
        {
            if (target == null)
            {
                return;
            }

            if (dic_parent != null)
            {
                if (dic_parent.ContainsKey(target))
                {
                    //bSmart这个参数用于保证层级未克隆的物体和位置信息不会发生变化
                    target.SetParent(dic_parent[target],true);
                }
            }

            for (int a = 0; a < target.childCount; a++)
            {
                DoBackAniParent(target.GetChild(a));
            }
        }

        /// <summary>
        /// Restores the recorded local position, scale and rotation over target's subtree; each
        /// value is applied only if its dictionary holds the Transform.
        /// </summary>
        void DoBackAniPSQ(Transform target)
        {
            if (target == null)
            {
                return;
            }

            if (dic_old_pos_m != null)
            {
                if (dic_old_pos_m.ContainsKey(target))
                {
                    target.localPosition = dic_old_pos_m[target];
                }
            }

            if (dic_old_scale != null)
            {
                if (dic_old_scale.ContainsKey(target))
                {
                    target.localScale = dic_old_scale[target];
                }
            }

            if (dic_old_qua != null)
            {
                if (dic_old_qua.ContainsKey(target))
                {
                    target.localRotation = dic_old_qua[target];
                }
            }
            
            for (int a = 0; a < target.childCount; a++)
            {
                DoBackAniPSQ(target.GetChild(a));
            }
        }

        public override void DoBackAni(Transform target)
        {
            // Parents come first because SetParent with worldPositionStays true recomputes the
            // local values to keep the world pose; the local values written next then end exactly
            // as recorded.
            DoBackAniParent(target);
            DoBackAniPSQ(target);
            DoBackAniLightIntensity(target);
        }

        void DoBackAniLightIntensity()
        {
            //目前灯光的强度还原不了，建议只动画光源所在的位置，而不去关掉光源
            if (dic_light_intensity != null)
            {
                foreach (var item in dic_light_intensity)
                {
                    if (item.Key == null)
                    {
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Reaches every recorded Transform directly, so objects that were moved out of the
        /// targets' subtrees are also put back under their old parents.
        /// </summary>
        void DoBackAniParent()
        {
            if (dic_parent != null)
            {
                foreach (var item in dic_parent)
                {
                    //这种情况不存在，物体都没有时，怎么会有旧的值
                    if (item.Key == null)
                    {
                        continue;
                    }

                    //bSmart这个参数用于保证层级未克隆的物体和位置信息不会发生变化
                    item.Key.SetParent(item.Value,true);
                }
            }
        }

        void DoBackAniPSQ()
        {
            if (dic_old_pos_m != null)
            {
                foreach (var item in dic_old_pos_m)
                {
                    //这种情况不存在，物体都没有时，怎么会有旧的值
                    if (item.Key == null)
                    {
                        continue;
                    }

                    item.Key.localPosition = item.Value;
                }
            }

            if (dic_old_scale != null)
            {
                foreach (var item in dic_old_scale)
                {
                    //这种情况不存在，物体都没有时，怎么会有旧的值
                    if (item.Key == null)
                    {
                        continue;
                    }

                    item.Key.localScale = item.Value;
                }
            }

            if (dic_old_qua != null)
            {
                foreach (var item in dic_old_qua)
                {
                    //这种情况不存在，物体都没有时，怎么会有旧的值
                    if (item.Key == null)
                    {
                        continue;
                    }

                    item.Key.localRotation = item.Value;
                }
            }
        }
        
        void DoBackAniOpenState()
        {
            if (dic_open_state != null)
            {
                //遍历开关
                foreach (var item in dic_open_state)
                {
                    // A destroyed door component compares equal to null through Unity's overloaded
                    // ==, so it is skipped.
                    if (item.Key == null)
                    {
                        continue;
                    }

                    //m_CurrentState状态的改变依赖 ViewModelGroup的onstatechanged事件
                    //所以还是重新来做为好
                    item.Key.Open(item.Value, true, 1);
                }
            }
        }

        public override void DoBackAni()
        {
            //先从变之后，还原层级关系
            //不然层级关系被还原后，缺失部分的位置信息，
            //因为信息是要变到旧的信息才认为是记录了是，没有变就不会被记录
            DoBackAniParent();

            DoBackAniPSQ();

            DoBackAniLightIntensity();
            // Door states are put back last, after the Transforms have their recorded parents and
            // local values again.
            DoBackAniOpenState();
        }

        //停止所有播放的视频
        public override void DoBackPlayVideos()
        {
            if (videos == null)
            {
                return;
            }

            for (int a = 0; a < videos.Count; a++)
            {
                // Null entries are skipped, and each remaining entry stops its own video.
                if(videos[a]!=null)
                videos[a].DoBackPlayVideos();
            }
        }

        /// <summary>
        /// Maps the GameObject of each ModelGroupCtl under the targets to the GameObjects of its
        /// non-null childMAMs entries, but only for groups with a positive componentId and at least
        /// one such entry. Example: a group with id 5 and two modifiers yields one key with a
        /// two-item list, while a group with id 0 or no modifiers is left out. Null targets give an
        /// empty dictionary.
        /// </summary>
        public Dictionary<GameObject, List<GameObject>> FindAllHaveIDModelGroupCtlGameObjectNoParent()
        {
            Dictionary<GameObject, List<GameObject>> re = new Dictionary<GameObject, List<GameObject>>();

            if (targets == null)
            {
                return re;
            }

            for (int a = 0; a < targets.Count; a++)
            {
                GameObject trans = targets[a];
                if (trans == null)
                {
                    continue;
                }

                //这个地方没有用缓存
                ModelGroupCtl[] tmp_ctls = trans.GetComponentsInChildren<ModelGroupCtl>();
                if (tmp_ctls != null)
                {
                    for (int a1 = 0; a1 < tmp_ctls.Length; a1++)
                    {
                        ModelGroupCtl ctl = tmp_ctls[a1];
                        if (ctl == null)
                        {
                            continue;
                        }

                        if (ctl.componentId <= 0)
                        {
                            continue;
                        }

                        if (ctl.childMAMs == null)
                        {
                            continue;
                        }

                        if (ctl.childMAMs.Count == 0)
                        {
                            continue;
                        }

                        List<GameObject> keys = new List<GameObject>();

                        for (int a2 = 0; a2 < ctl.childMAMs.Count; a2++)
                        {
                            ModelAttrModifier info = ctl.childMAMs[a2];
                            if (info == null)
                            {
                                continue;
                            }

                            keys.Add(info.gameObject);
                        }

                        if (keys.Count == 0)
                        {
                            continue;
                        }

                        // A group found twice, which happens when one target is nested inside
                        // another, is kept once.
                        if (re.ContainsKey(ctl.gameObject))
                        {
                            continue;
                        }

                        re.Add(ctl.gameObject, keys);
                    }
                }
            }

            return re;
        }

        //记录所有VideoSinge对象，在 RecordDataAnis 的 FindAllRecordDataVideoSinges 使用
        public override void FindRecordDataVideoSinges(ref List<RecordDataVideoSinge> singes)
        {
            // Adds the same RecordDataVideoSinge instances, not copies, and creates the caller's
            // list first if it is null; when videos is null, the list is left as it was, even if
            // it is null.
            if (this.videos == null)
            {
                return;
            }
            if (singes == null)
            {
                singes = new List<RecordDataVideoSinge>();
            }
            singes.AddRange(this.videos);
        }

        /// <summary>
        /// Same test as the private CheckIsDZG, applied to targets.
        /// </summary>
        public bool CheckIsDZG()
        {
            if (targets == null || targets.Count == 0)
            {
                return false;
            }

            for (int a = 0; a < targets.Count; a++)
            {
                GameObject g = targets[a];
                // !g uses Unity's bool conversion, which is true for both null and destroyed
                // objects.
                if (!g)
                {
                    continue;
                }

                ModelGroupCtl ctl = g.GetComponent<ModelGroupCtl>();
                if (ctl == null || ctl.transform == null)
                {
                    continue;
                }

                if (ctl.componentType == ModelClass.ComponentType.外框)
                {
                    return true;
                }
            }

            return false;
        }
        
        //targets 是否有视频晒放记录
        public bool CheckHaveVideo()
        {
            if (videos == null || videos.Count == 0)
            {
                return false;
            }

            return true;
        }
        
        public bool CheckHaveDoorAni()
        {
            // True when at least one door component was found at construction; a copy answers from
            // the shared dictionary.
            if (dic_open_state == null || dic_open_state.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True if g is one of the targets or anywhere below one; a null g or null targets give
        /// false.
        /// </summary>
        public override bool CheckBelong(GameObject g)
        {
            if (g == null)
            {
                return false;
            }
            
            if (targets == null)
            {
                return false;
            }
            //一定条件下，只记录父级物体即可，所以只需要检查父级
            for (int a = 0; a < targets.Count; a++)
            {
                if (CheckBelong(g, targets[a]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Depth-first search of other's subtree for g; each target is searched in turn, so the
        /// cost grows with the number of descendants.
        /// </summary>
        bool CheckBelong(GameObject g,GameObject other)
        {
            if (g == null)
            {
                return false;
            }

            if (other == null)
            {
                return false;
            }

            if (g == other)
            {
                return true;
            }

            for (int a = 0; a < other.transform.childCount; a++)
            {
                if (CheckBelong(g, other.transform.GetChild(a).gameObject))
                {
                    return true;
                }
            }

            return false;
        }

        public override RecordDataAni CheckKeyEquals(object targetkey)
        {
            // GameObject keys match by Unity's == and long keys match by value. A key boxed as int
            // is not a long, so it matches neither branch, and mixed key types give null.
            if (key is GameObject && targetkey is GameObject)
            {
                 GameObject key1 = key as GameObject;
                 GameObject targetkey1 = targetkey as GameObject;
                if (key1 == targetkey1)
                {
                    return this;
                }
            }
            else if (key is long && targetkey is long)
            {
                Int64 id = (long) key;
                Int64 id2 = (long) targetkey;
                if (id == id2)
                {
                    return this;
                }

                return null;
            }
        
            return null;
        }
        
        
        
        public override void AddAni(int framerate_index)
        {
            int start=0;
            int end = 0;
            // No entry is made when FindStartEndFramerate returns false; otherwise start and end
            // give the new entry's frame range.
            if(!FindStartEndFramerate(anis,framerate_index,ref start,ref end))
                return;
            
            RecordDataAniModelSinge l = new RecordDataAniModelSinge(this);
            l.SetStartEndFramerateIndex(start,end);
            anis.Add(l);
            // The new entry is sorted into anis before Choose and the base AddAni run.
            this.OrderBy();
            l.Choose();
            base.AddAni(framerate_index);
        }
        
        /// <summary>
        /// Unlike AddAni(int), this overload takes the type, range and direction from the caller,
        /// does no frame search, and calls neither Choose nor the base AddAni.
        /// </summary>
        public void AddAni(AniType t,int start,int end,bool b_reverse)
        {
            RecordDataAniModelSinge l = new RecordDataAniModelSinge(this,t,start,end,b_reverse);
            anis.Add(l);
            this.OrderBy();
        }
    }
}
