/*
 * Collects jigsaw planes under the house editor's manager, turns each into a brick animation
 * through data, and groups those animations by the room each plane belongs to before passing the
 * map to the base list. Init must set data and con first, because plane lookup reads con and
 * animation creation reads data. Planes with no room share one entry under a fixed fallback label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIVideoRecordAniGroupBrick : UIVideoRecordAniGroup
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
        List<NewCustomPlaneMesh> planes = GetAllBrickPlane();
        List<VideoRecord.RecordDataAni> anis = CraeteAnis(planes);
        Dictionary<List<VideoRecord.RecordDataAni>, string> dic_fenlei = GetAniObjsFenLei(anis);

        InitUI(dic_fenlei, action_show);
    }

    List<NewCustomPlaneMesh> GetAllBrickPlane()
    {
        List<NewCustomPlaneMesh> list = new List<NewCustomPlaneMesh>();


        // Any con that is not a HouseEditorControlMng yields no planes, so the base list gets no
        // groups and action_show receives false.
        if (con == null)
        {
            return list;
        }

        HouseEditorControlMng houseEditor = con as HouseEditorControlMng;
        if (houseEditor == null)
        {
            return list;
        }

        NewCustomPlaneMesh[] array = houseEditor.mng.GetComponentsInChildren<NewCustomPlaneMesh>();
        if (array == null)
        {
            return list;
        }

        for (int i = 0; i < array.Length; i++)
        {
            NewCustomPlaneMesh plane = array[i];
            if (plane == null)
            {
                continue;
            }

            // Only planes whose CheckIsJigsaw returns true become brick animations.
            if (!plane.CheckIsJigsaw())
            {
                continue;
            }

            list.Add(plane);
        }

        return list;
    }

    List<VideoRecord.RecordDataAni> CraeteAnis(List<NewCustomPlaneMesh> brick_planes)
    {
        List<VideoRecord.RecordDataAni> anis = new List<VideoRecord.RecordDataAni>();

        if (brick_planes != null)
        {
            for (int i = 0; i < brick_planes.Count; i++)
            {
                if (brick_planes[i] == null)
                {
                    continue;
                }

                // Null results from CheckAddAniBrick are dropped, so anis can be shorter than the
                // plane list.
                var ani = data.CheckAddAniBrick(brick_planes[i], brick_planes[i]);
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

        // Keyed by the owning room object, or by the fallback string for planes with no room;
        // entries that are not RecordDataAniBrick or have no plane are skipped.
        Dictionary<object, List<VideoRecord.RecordDataAni>> dic_temp = new Dictionary<object, List<VideoRecord.RecordDataAni>>();

        {
            for (int i = 0; i < anis.Count; i++)
            {
                VideoRecord.RecordDataAniBrick brick = anis[i] as VideoRecord.RecordDataAniBrick;
                if(brick == null)
                {
                    continue;
                }

                if(brick.plane == null)
                {
                    continue;
                }

                object belong = brick.plane.FindBelongRoomByParents();
                if(belong == null)
                {
                    belong = "ä½Žç›˜";
                }

                // For bricks A and B in room R and brick C with no room, dic_temp ends as R -> [A,
                // B] and fallback -> [C].
                if (dic_temp.ContainsKey(belong))
                {
                    dic_temp[belong].Add(brick);
                }
                else
                {
                    dic_temp.Add(belong, new List<VideoRecord.RecordDataAni> { brick });
                }
            }
        }

        foreach (var item in dic_temp)
        {
            if (item.Key == null)
            {
                continue;
            }

            if (item.Value == null)
            {
                continue;
            }

            {
                // Room keys are labeled with GetRoomName; any other key uses its string cast,
                // which is the fallback label for the string key and null for a non-string object.
                NewRoomMng room = item.Key as NewRoomMng;
                if (room == null)
                {
                    dic_last.Add(item.Value, item.Key as string);
                }
                else
                {
                    dic_last.Add(item.Value, room.GetRoomName());
                }
            }
        }

        dic_temp.Clear();
        dic_temp = null;

        return dic_last;
    }
}
