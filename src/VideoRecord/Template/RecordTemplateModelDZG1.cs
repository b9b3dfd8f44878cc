/*
 * Builds a RecordTemplate by turning each model group in target into camera views and animations,
 * one per singe that DZG.GetDZG returns, then appends the room shots from AddShowViews. cur_qz is
 * a running time cursor, passed by ref into every call, so animation start and end times follow
 * the summed view lengths. prev_pos and prev_dir carry the last camera pose from one singe to the
 * next within a group, and that choice decides whether a singe gets a transition shot.
 */
using Model;
using System.Collections.Generic;
using UnityEngine;
using VideoRecord.OneKey;

namespace VideoRecord.Template
{
    public class RecordTemplateModelDZG1 : RecordTemplateModelDZG
    {
        /// <summary>
        /// 获取拍摄模板
        /// </summary>
        /// <param name="view_data"></param>
        /// <returns></returns>
        public override RecordTemplate ToTemplate(CameraViewData view_data)
        {
            // With no targets the result is null, not an empty template.
            if (target == null || target.Count == 0)
            {
                return null;
            }
            float cur_qz = 0f;
            RecordTemplate template = new RecordTemplate();
            Vector3? prev_pos = null;
            Vector3? prev_dir = null;
            // 房间
            Dictionary<NewRoomMng, List<IModelGroup>> showRooms = RecordTemplateHouseRooms.GetModels(rooms);

            // Groups are handled in list order and cur_qz keeps counting across them, so each
            // group's animations come after those of the groups before it.
            for (int i = 0; i < target.Count; i++)
            {
                ToTemplate(target[i], view_data, ref cur_qz, ref template, ref prev_pos, ref prev_dir);
                // Clearing the pose here makes the first singe of the next group open with a plain
                // shot, with no move from the previous group's last pose.
                prev_pos = null;
                prev_dir = null;
            }

            // 后续镜头
            AddShowViews(showRooms, ref cur_qz, ref template);

            return template;
        }
        private void ToTemplate(ModelGroup first, CameraViewData view_data, ref float cur_qz, ref RecordTemplate template, ref Vector3? prev_pos, ref Vector3? prev_dir)
        {
            if (first == null || first.targets.Count == 0 || view_data == null)
            {
                return;
            }
            DZG.DZGInfo dzgInfo = DZG.GetDZG(first.targets);
            if (dzgInfo == null || dzgInfo.singes == null || dzgInfo.singes.Count == 0)
            {
                return;
            }
            // All colliders are switched off before any pose is computed, and each one comes back
            // on only after its own pose is done. So while singe i is placed, the singes after it
            // are still off and the ones before it are on again.
            for (int i = 0; i < dzgInfo.singes.Count; i++)
            {
                DZG.DZGInfoSinge temp = dzgInfo.singes[i];
                if (temp != null)
                    temp.SetColliderEnable(false); // 避免干扰
            }

            for (int i = 0; i < dzgInfo.singes.Count; i++)
            {
                DZG.DZGInfoSinge temp = dzgInfo.singes[i];
                if (temp == null)
                    continue;
                var mgcs = temp.out_mgc;
                if (mgcs == null)
                    continue;
                // The game objects of the non-null out_mgc entries form a new ModelGroup, which
                // becomes the animation target for this singe.
                List<GameObject> objs = new List<GameObject>();
                for (int j = 0; j < mgcs.Count; j++)
                {
                    var mgc = mgcs[j];
                    if (mgc == null)
                        continue;
                    objs.Add(mgc.gameObject);
                }
                var mg = new ModelGroup(objs);

                // 获取位置
                var pos = temp.GetCenterM() - temp.forward;
                var dir = Vector3.forward;
                RecordTemplateModelDZG.GetPosDir(temp, view_data.fov, ref pos, ref dir);
                temp.SetColliderEnable(true);

                // 镜头配置
                if (prev_pos != null && prev_dir != null)
                {
                    // 说明是联动
                    float jingtou1_time = 1f; // 对齐
                    float jingtou2_time = 1f; // 正要添加
                    float jingtou3_time = 1f; // 添加
                    // Example with cur_qz = 2: a 1s view moves from the previous pose to the new
                    // one, then a 2s view holds it. The animation runs from 3 to 5 and cur_qz ends
                    // at 5.
                    template.AddAniModel(mg, AniType.model_dzg_fuhe2_1, cur_qz + jingtou1_time, cur_qz + jingtou1_time + jingtou2_time + jingtou3_time, false);

                    var singe1 = template.AddSingeView(jingtou1_time);
                    singe1.AddView(prev_pos.Value, Quaternion.LookRotation(prev_dir.Value, temp.up));
                    singe1.AddView(pos, Quaternion.LookRotation(dir, temp.up));
                    var singe2 = template.AddSingeView(jingtou2_time + jingtou3_time);
                    singe2.AddView(pos, Quaternion.LookRotation(dir, temp.up));

                    cur_qz += jingtou1_time + jingtou2_time + jingtou3_time;
                }
                else
                {
                    float jingtou2_time = 1f; // 正要添加
                    float jingtou3_time = 1f; // 添加

                    // Example with cur_qz = 0: the animation runs from 0 to 2 under a single 2s
                    // view, and cur_qz ends at 2.
                    template.AddAniModel(mg, AniType.model_dzg_fuhe2_1, cur_qz, cur_qz + jingtou2_time + jingtou3_time, false);

                    var singe2 = template.AddSingeView(jingtou2_time + jingtou3_time);
                    singe2.AddView(pos, Quaternion.LookRotation(dir, temp.up));
                    // The same pose goes in twice, so the view's first and last entries are equal.
                    singe2.AddView(pos, Quaternion.LookRotation(dir, temp.up));

                    cur_qz += jingtou2_time + jingtou3_time;
                }

                // Saving the pose sends the next singe of this group into the transition branch.
                prev_pos = pos;
                prev_dir = dir;
            }
        }
    }
}
