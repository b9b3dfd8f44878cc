/*
 * Gathers model groups under the scene's model root, merges groups sharing a positive groupID into
 * one animation, and sorts the animations into rooms by where their centers fall in each room's
 * floor polygon. Groups with a zero or negative groupID become one animation per GameObject. With
 * a house editor, animations outside every room go to a leftover entry; with any other editor, all
 * of them share one entry. The map then goes to the base list through InitUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIVideoRecordAniGroupModel : UIVideoRecordAniGroup
{
    public void Init(VideoRecord.RecordData data, EditorControlMng con, Action<bool> action_show)
    {
        this.data = data;
        this.con = con;

        InitUI(action_show);
    }

    void InitUI(Action<bool> action_show)
    {
        b_init_ok = false;

        InitUIList(action_show);

        b_init_ok = true;
    }

    protected void InitUIList(Action<bool> action_show)
    {
        List<ModelGroupCtl> listall = null;

        {
            ModelGroupCtl root_group = SceneInterfaceFunHelper.Model.GetModelRoot();
            if (root_group != null)
            {
                // listall stays null when there is no model root, and FindAniObjs turns that into
                // an empty map.
                listall = root_group.GetChildsComponent<ModelGroupCtl>(false, true);
            }
        }

        Dictionary<object, List<GameObject>> dic_last = FindAniObjs(listall);
        List<VideoRecord.RecordDataAni> anis = CraeteAnis(dic_last);
        Dictionary<List<VideoRecord.RecordDataAni>, string> dic_fenlei = GetAniObjsFenLei(anis);

        InitUI(dic_fenlei, action_show);
    }

    Dictionary<object, List<GameObject>> FindAniObjs(List<ModelGroupCtl> list)
    {
        Dictionary<object, List<GameObject>> dic_last = new Dictionary<object, List<GameObject>>();

        if (list != null)
        {
            // For ids 5, 5, 0 and -1 on objects a, b, c and d, this holds 5 -> [a, b], 0 -> [c]
            // and -1 -> [d].
            Dictionary<long, List<GameObject>> dic_temp = new Dictionary<long, List<GameObject>>();
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl group = list[i];
                if (group == null)
                {
                    continue;
                }

                if (group.transform == null)
                {
                    continue;
                }

                long id = group.groupID;
                if (dic_temp.ContainsKey(id))
                {
                    dic_temp[id].Add(group.gameObject);
                }
                else
                {
                    dic_temp.Add(id, new List<GameObject> { group.gameObject });
                }
            }

            foreach (var item in dic_temp)
            {
                long id = item.Key;
                List<GameObject> objs = item.Value;

                // Non-positive ids are split per object and keyed by the GameObject, so the
                // example ends with keys 5, c and d.
                if (id <= 0)
                {
                    for (int i = 0; i < objs.Count; i++)
                    {
                        GameObject obj = objs[i];
                        if (obj == null)
                        {
                            continue;
                        }

                        dic_last.Add(obj, new List<GameObject>() { obj});
                    }
                }
                else
                {
                    dic_last.Add(item.Key, item.Value);
                }
            }

            dic_temp.Clear();
            dic_temp = null;
        }

        return dic_last;
    }

    List<VideoRecord.RecordDataAni> CraeteAnis(Dictionary<object, List<GameObject>> dic_last)
    {
        List<VideoRecord.RecordDataAni> anis = new List<VideoRecord.RecordDataAni>();

        if (dic_last != null)
        {
            foreach (var item in dic_last)
            {
                if (item.Key == null)
                {
                    continue;
                }

                if (item.Value == null)
                {
                    continue;
                }

                // The key passed on is either a boxed long or a GameObject, as FindAniObjs built
                // it.
                var ani = data.CheckAddAniModel(item.Key, item.Value);
                if (ani != null)
                {
                    anis.Add(ani);
                }
            }
        }

        return anis;
    }

    Dictionary<List<VideoRecord.RecordDataAni>, string> GetAniObjsFenLei(List<VideoRecord.RecordDataAni> anis)
    {
        Dictionary<List<VideoRecord.RecordDataAni>, string> dic_last = new Dictionary<List<VideoRecord.RecordDataAni>, string>();

        if (con is HouseEditorControlMng)
        {
            HouseEditorControlMng houseEditor = con as HouseEditorControlMng;
            if (houseEditor != null && houseEditor.mng != null)
            {
                List<NewRoomMng> rooms = houseEditor.mng.GetRooms();
                if (rooms != null)
                {
                    for (int i = 0; i < rooms.Count; i++)
                    {
                        NewRoomMng room = rooms[i];
                        if (room == null)
                        {
                            continue;
                        }

                        {
                            List<Vector2> room_outs = room.GetRoomPolygon();
                            if (room_outs != null)
                            {
                                List<VideoRecord.RecordDataAni> temp = null;
                                // Null and matched animations are removed from anis as the loop
                                // meets them, so each animation lands in at most the first room
                                // containing it and later rooms test only what remains.
                                for (int j = 0; j < anis.Count; j++)
                                {
                                    VideoRecord.RecordDataAni ani = anis[j];
                                    if (ani == null)
                                    {
                                        anis.RemoveAt(j);
                                        j--;

                                        continue;
                                    }

                                    // A center of (1.2, 0.5, 3.4) is scaled by 1000 and tested as
                                    // the point (1200, 3400).
                                    Vector3 ani_center_pos = ani.GetCenter_M() * 1000;
                                    Vector2 ani_center = new Vector2(ani_center_pos.x, ani_center_pos.z);

                                    if (GeometryHelper.CheckInPolygon(room_outs, ani_center))
                                    {
     
                                        // A room's list is created only on its first match, so
                                        // rooms containing no animation add no entry.
                                        if (temp == null)
                                        {
                                            temp = new List<VideoRecord.RecordDataAni>();
                                            dic_last.Add(temp, room.GetRoomName());
                                        }
                                        temp.Add(ani);
                                        anis.RemoveAt(j);
                                        j--;

                                        continue;
                                    }                                    
                                }
                            }
                        }                        
                    }
                }

                // What remains in anis, the caller's own list object, becomes the leftover entry
                // only when non-empty; a house editor with no mng returns an empty map.
                if(anis.Count > 0)
                {
                    dic_last.Add(anis, "孤立");
                }
            }
        }
        else
        {
            // Added even when empty, so action_show then receives true.
            dic_last.Add(anis, "模型列表");
        }

        return dic_last;
    }
}
