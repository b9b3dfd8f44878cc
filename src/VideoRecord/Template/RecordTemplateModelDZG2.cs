/*
 * Builds a RecordTemplate from the same model groups as the other DZG template, but plans the
 * camera from the room around each group. For each group the code finds the room, takes its
 * polygon in one fixed winding and puts each singe in its own shot group. It then scores views
 * against the room and hands view and animation output to RecordTemplateBase.AddViewAnis. cur_qz
 * and the template are shared by ref across all groups, and the pose is cleared between groups, as
 * in the other DZG template.
 */
using Model;
using System.Collections.Generic;
using UnityEngine;
using VideoRecord.OneKey;

namespace VideoRecord.Template
{
    public class RecordTemplateModelDZG2 : RecordTemplateModelDZG
    {
        /// <summary>
        /// 获取拍摄模板
        /// </summary>
        /// <param name="view_data"></param>
        /// <returns></returns>
        public override RecordTemplate ToTemplate(CameraViewData view_data)
        {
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

            for (int i = 0; i < target.Count; i++)
            {
                ToTemplate(target[i], view_data, ref cur_qz, ref template, ref prev_pos, ref prev_dir);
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
            // A group with no room, or whose room polygon has fewer than three points, adds
            // nothing and leaves cur_qz as it was.
            var room = FindRooms(first);
            if (room == null)
            {
                return;
            }

            var v2s = room.GetRoomPolygon();
            if (v2s == null || v2s.Count < 3)
            {
                return;
            }

            // The points are copied first, so the reversal below changes only the copy and not the
            // list that GetRoomPolygon returned.
            List<Vector2> _v2s = new List<Vector2>();
            _v2s.AddRange(v2s);
            // When CheckWiwse returns false the order is reversed, so the code after this point
            // always works on one winding direction.
            if (!GeometryHelper.CheckWiwse(_v2s))   // 逆时针
            {
                _v2s.Reverse();
            }
            v2s = _v2s;

            if (v2s.Count < 3)
            {
                return;
            }

            List<IModelGroup> mgs = new List<IModelGroup>();

            List<IModelGroup> output = new List<IModelGroup>();
            for (int i = 0; i < dzgInfo.singes.Count; i++)
            {
                var temp = dzgInfo.singes[i];
                if (temp == null)
                    continue;
                output.Add(temp);
                mgs.Add(temp);
            }

            // The non-null singes are turned into TempMG entries, and FindMGBrlongWall is run on
            // them against the room before any scoring.
            List<RecordTemplateBase.TempMG> t_mgs = RecordTemplateBase.ToMG(output);
            RecordTemplateBase.FindMGBrlongWall(t_mgs, room);

            // Each TempMG gets its own inner list, so every singe is scored and shot as a separate
            // group; null entries are dropped.
            var mgss = new List<List<RecordTemplateBase.TempMG>>();
            for (int i = 0; i < t_mgs.Count; i++)
            {
                var mg = t_mgs[i];
                if (mg == null)
                    continue;
                mgss.Add(new List<RecordTemplateBase.TempMG>() { mg });
            }
            RecordTemplateHouseRooms.AddMGViewScore(mgss, view_data, v2s, room);
            // cur_qz, template and the pose are passed by ref, so the timing and the last pose
            // that AddViewAnis leaves behind carry on to the next group.
            RecordTemplateBase.AddViewAnis(v2s, 2f, view_data.fov, mgss, ref cur_qz, ref template, ref prev_pos, ref prev_dir);
        }
    }
}
