/*
 * Builds two groups for the base list: the sun light animation from con's light manager, then one
 * ceiling animation per room that has a ceiling kit. Init sets data and con before the build,
 * because both steps read them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIVideoRecordAniGroupOther : UIVideoRecordAniGroup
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
        Dictionary<List<VideoRecord.RecordDataAni>, string> dic_fenlei = new Dictionary<List<VideoRecord.RecordDataAni>, string>();

        // InitSun always adds its entry, even with an empty list, so the base list has at least
        // one group and action_show receives true.
        InitSun(ref dic_fenlei);
        Initceiling(ref dic_fenlei);

        InitUI(dic_fenlei, action_show);
    }

    void InitSun(ref Dictionary<List<VideoRecord.RecordDataAni>, string> dic_fenlei)
    {
        List<VideoRecord.RecordDataAni> anis = new List<VideoRecord.RecordDataAni>();

        if (con.light_mng != null)
        {
            Light light = con.light_mng.GetLight();

            // The light goes in twice together with the manager's current horizontal and position
            // sun angles; a null result leaves the light entry empty.
            var ani = data.CheckAddAniLight(light, light, con.light_mng.sun_horizontal_angle, con.light_mng.sun_position_angle);
            if (ani != null)
            {
                anis.Add(ani);
            }
        }

        dic_fenlei.Add(anis, "灯光");
    }

    void Initceiling(ref Dictionary<List<VideoRecord.RecordDataAni>, string> dic_fenlei)
    {
        // The ceiling entry needs a HouseEditorControlMng with a manager and room list; rooms
        // lacking a ceiling manager or kit are skipped, yet the entry is added even if no room
        // contributed.
        if (con == null)
        {
            return;
        }

        HouseEditorControlMng houseEditor = con as HouseEditorControlMng;
        if (houseEditor == null || houseEditor.mng == null)
        {
            return;
        }

        List<NewRoomMng> rooms = houseEditor.mng.GetRooms();
        if (rooms == null)
        {
            return;
        }

        List<VideoRecord.RecordDataAni> anis = new List<VideoRecord.RecordDataAni>();

        for (int i = 0; i < rooms.Count; i++)
        {
            NewRoomMng room = rooms[i];
            if (room == null)
            {
                continue;
            }

            NewCeilingPlaneMng ceiling = room.GetCeilingPlaneMng();
            if (ceiling == null)
            {
                continue;
            }

            NewPlaneMeshKitUpDownCeiling ceiling_kit = ceiling.GetKit();
            if (ceiling_kit == null)
            {
                continue;
            }

            var ani = data.CheckAddAniCeiling(ceiling_kit, ceiling_kit);
            if (ani != null)
            {
                anis.Add(ani);
            }
        }

        dic_fenlei.Add(anis, "吊顶");
    }
}
