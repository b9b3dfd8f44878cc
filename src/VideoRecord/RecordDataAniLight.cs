/*
 * Records a Light's transform so that it can be put back later, and creates light animation
 * entries on request. The constructor takes a snapshot of the light's own local position, scale,
 * rotation and parent, storing each in one of four dictionaries keyed by its Transform. Copy gives
 * the new object those same dictionary instances and takes no new snapshot. DoBackAni restores the
 * parent first and the local values second, either for every recorded Transform or for one
 * Transform and its subtree. AddAni creates a RecordDataAniLightSinge over the frame range found
 * around the requested frame and adds it to anis.
 */
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

namespace VideoRecord
{
    public class RecordDataAniLight : RecordDataAniMesh
    {
        //家具灯光信息
        Dictionary<Transform,Vector3> dic_old_pos_m;
        Dictionary<Transform,Vector3> dic_old_scale;
        Dictionary<Transform,Quaternion> dic_old_qua;
        Dictionary<Transform,Transform> dic_parent;

        public Light light { get; private set; }

        /// <summary>
        /// Passing false for b_init_oldinfo leaves all four dictionaries null and takes no
        /// snapshot; Copy does this and then assigns the source's dictionaries.
        /// </summary>
        public RecordDataAniLight(RecordDataAnis belong, object key, Light light,bool b_init_oldinfo =true)
        {
            this.belong = belong;
            this.key = key;
            this.light = light;

            if (b_init_oldinfo)
            {
                this.dic_old_pos_m = new Dictionary<Transform,Vector3>();
                this.dic_old_scale = new Dictionary<Transform,Vector3>();
                this.dic_old_qua = new Dictionary<Transform,Quaternion>();
                this.dic_parent = new Dictionary<Transform, Transform>();
                ReadOlds();
            }
        }

        // 记录灯光的旧信息
        void ReadOlds()
        {
            // All four dictionaries are cleared together and filled together below, so a key in
            // dic_old_pos_m means the same key is in the other three.
            dic_old_pos_m.Clear();
            dic_old_scale.Clear();
            dic_old_qua.Clear();
            dic_parent.Clear();

            
            if (light == null)
            {
                return;
            }

            Transform t = light.transform;

            if (t == null)
            {
                return;
            }

            if (dic_old_pos_m.ContainsKey(t))
            {
                return;
            }

            // Only the light's own Transform is recorded, not its children, so the recursive
            // restores below change only that one Transform.
            dic_old_pos_m.Add(t, t.localPosition);
            dic_old_scale.Add(t, t.localScale);
            dic_old_qua.Add(t, t.localRotation);
            dic_parent.Add(t, t.parent);
        }
        
        public override RecordDataAni Copy(RecordDataAnis belong)
        {
            var o = new RecordDataAniLight(belong, key, light, false);

            // Dictionaries are reference types, so the copy and the source share one snapshot, and
            // restoring through either writes the same recorded values.
            o.dic_old_pos_m = this.dic_old_pos_m;
            o.dic_old_scale = this.dic_old_scale;
            o.dic_old_qua = this.dic_old_qua;
            o.dic_parent = this.dic_parent;
            
            CopyTo(o);
            return o;
        }

        public override string GetAniTargetName()
        {
            return "太阳";
        }

        public override Vector3 GetCenter_M()
        {
            if (light == null)
            {
                return Vector3.zero;
            }

            // This world position becomes the anchor of every light animation built by
            // RecordDataAniLightSinge.
            return light.transform.position;
        }

        public override RecordDataAni CheckKeyEquals(object targetkey)
        {
            //如果key都不为空,类型都一样，判断物体是否一样
            if (key is Light && targetkey is Light)
            {
                Light l1 = key as Light;
                Light l2 = targetkey as Light;
                // Unity's overloaded == compares the two lights; a key that is not a Light,
                // including null, gives null.
                if (l1 == l2)
                {
                    return this;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Walks target and its whole subtree depth first, giving back the recorded parent to each
        /// Transform that has an entry and leaving the others untouched.
        /// </summary>
        void DoBackParent(Transform target)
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
                DoBackParent(target.GetChild(a));
            }
        }

        /// <summary>
        /// Same walk as DoBackParent(Transform), but restores the recorded local position, scale
        /// and rotation; each of the three is applied only when its own dictionary holds the
        /// Transform.
        /// </summary>
        void DoBackPSQ(Transform target)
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
            
            //之前有过一个关于层级的bug，家具  家具模型 家具模型组合  组合模型 这样层级，
            //直接还原层次之后，会丢失最后一次视频播放的暂时脱离信息
            //保留最后一次信息后，就能正常工作了
            //之后处理家具模型组合之间的问题时，会把多余的层级去除
            for (int a = 0; a < target.childCount; a++)
            {
                DoBackPSQ(target.GetChild(a));
            }
        }

        public override void DoBackAni(Transform target)
        {
            // Parents come first because SetParent with worldPositionStays true recomputes the
            // local values to keep the world pose; writing the locals afterwards leaves them
            // exactly as recorded.
            DoBackParent(target);
            DoBackPSQ(target);
        }
        
        /// <summary>
        /// Restores the parent of every recorded Transform wherever it now sits in the hierarchy,
        /// unlike the overload, which only reaches the given subtree.
        /// </summary>
        void DoBackParent()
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

        void DoBackPSQ()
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
        
        public override void DoBackAni()
        {
            //先从变之后，还原层级关系
            //不然层级关系被还原后，缺失部分的位置信息，
            //因为信息是要变到旧的信息才认为是记录了是，没有变就不会被记录
            DoBackParent();

            DoBackPSQ();
        }

        public override void AddAni(int framerate_index)
        {
            int start=0;
            int end = 0;
            // If FindStartEndFramerate returns false, no entry is created; otherwise start and end
            // hold the frame range for the new entry.
            if(!FindStartEndFramerate(anis,framerate_index,ref start,ref end))
                return;
            
            RecordDataAniLightSinge l = new RecordDataAniLightSinge(this);
            l.SetStartEndFramerateIndex(start,end);
            anis.Add(l);
            // The new entry is sorted into anis before Choose is called on it and before the base
            // AddAni runs.
            this.OrderBy();
            l.Choose();
            base.AddAni(framerate_index);
        }
    }
}
