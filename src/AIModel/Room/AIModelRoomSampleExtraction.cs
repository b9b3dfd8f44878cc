/*
 * Turns the rooms of one house layer into rows of a comma-separated sample file and appends them
 * to that file. Room.ToRooms derives the rooms from the house and its model groups, and each
 * non-null room is copied field by field into an AIModelRoomInputData. Those records are then
 * written in one fixed column order. The existing file is read whole into memory, the new rows go
 * after it, and CommFuns.SaveFile writes the full text back, so repeated calls grow one file under
 * a single header.
 */
using System.Collections.Generic;

using System;

using System.IO;
using System.Globalization;

using UnityEngine;

using UnityEngine.Rendering;

using Random = System.Random;
using UnityEngine.UI;
using TMPro;


using DG.Tweening;
using CommFun;
using System.Runtime.ExceptionServices;
using HelperClass;
using AI.House;


namespace AIModel.Room
{
    public static class AIModelRoomSampleExtraction
    {
        /// <summary>
        /// Both arguments go straight to Room.ToRooms, and nothing here checks them. Each call
        /// reads and rewrites the whole file synchronously.
        /// </summary>
        public static void Extraction(NewHouseOneLayerMng house, List<ModelGroupCtl> models)
        {
            List<AI.House.Room> rooms = AI.House.Room.ToRooms(house, models);
            // A null room list ends the call before any file access, so no header or rows are
            // written. An empty list still reaches the write step.
            if (rooms == null)
            {
                return;
            }
            List<AIModelRoomInputData> list = new List<AIModelRoomInputData>();
            for (int i = 0; i < rooms.Count; i++)
            {
                AI.House.Room room = rooms[i];
                // Null entries are skipped, so the number of rows can be lower than rooms.Count.
                if (room == null)
                {
                    continue;
                }
                // Property names match one to one, so a new feature needs a property on
                // AIModelRoomInputData, a line here, a header name and a row value.
                AIModelRoomInputData item = new AIModelRoomInputData
                {
                    type = room.ai_room_type,
                    area_m = room.area_m,
                    area_rank_bl = room.area_rank_bl,
                    child_num = room.child_num,
                    brother_num = room.brother_num,
                    win_all_len_m = room.win_all_len_m,
                    ruhu_door_dis_m = room.ruhu_door_dis_m,
                    width_length_bl = room.width_length_bl,
                    b_have_ruhu = room.b_have_ruhu,
                    b_have_pc = room.b_have_pc,
                    b_have_model_sofa = room.b_have_model_sofa,
                    b_have_model_chaji = room.b_have_model_chaji,
                    b_have_model_TV = room.b_have_model_TV,
                    b_have_model_bed = room.b_have_model_bed,
                    b_have_model_shuzhuangtai = room.b_have_model_shuzhuangtai,
                    b_have_model_chuangtougui = room.b_have_model_chuangtougui,
                    b_have_model_chugui = room.b_have_model_chugui,
                    b_have_model_chudian = room.b_have_model_chudian,
                    b_have_model_weiyu = room.b_have_model_weiyu,
                    b_have_model_canzhuo = room.b_have_model_canzhuo,
                    b_have_model_canyi = room.b_have_model_canyi,
                    b_have_model_shuzhuo = room.b_have_model_shuzhuo,
                    b_have_model_shuzyi = room.b_have_model_shuzyi
                };
                list.Add(item);
            }
            string text = "";
            // An existing file already holds the header, so its text is kept as is and the new
            // rows are added after its last character.
            if (File.Exists(FilePathName))
            {
                text = File.ReadAllText(FilePathName);
            }
            else
            {
                // Header of 23 columns, written only when the file is new. Its order must match
                // the row values below, one name per value.
                text += "房间,";
                text += "面积,";
                text += "面积排名,";
                text += "子房间,";
                text += "父房间,";
                text += "窗户总长度,";
                text += "离入户门长度,";
                text += "长宽比,";
                text += "是否有入户门,";
                text += "是否有飘窗,";
                text += "是否有沙发,";
                text += "是否有茶几,";
                text += "是否有电视,";
                text += "是否有床,";
                text += "是否有梳妆台,";
                text += "是否有床头柜,";
                text += "是否有橱柜,";
                text += "是否有厨电,";
                text += "是否有卫浴,";
                text += "是否有餐桌,";
                text += "是否有餐椅,";
                text += "是否有书桌,";
                // The last name has no trailing comma, and the line ends with the platform
                // newline.
                text += "是否有书椅";
                text += Environment.NewLine;
            }
            for (int j = 0; j < list.Count; j++)
            {
                AIModelRoomInputData aIModelRoomInputData = list[j];
                if (aIModelRoomInputData != null)
                {
                    // Values use default ToString, so bools come out as True/False; numbers are
                    // written in the invariant culture so a comma decimal separator cannot break
                    // the columns.
                    text = text + aIModelRoomInputData.type + ",";
                    text = text + Convert.ToString(aIModelRoomInputData.area_m, CultureInfo.InvariantCulture) + ",";
                    text = text + Convert.ToString(aIModelRoomInputData.area_rank_bl, CultureInfo.InvariantCulture) + ",";
                    text = text + Convert.ToString(aIModelRoomInputData.child_num, CultureInfo.InvariantCulture) + ",";
                    text = text + Convert.ToString(aIModelRoomInputData.brother_num, CultureInfo.InvariantCulture) + ",";
                    text = text + Convert.ToString(aIModelRoomInputData.win_all_len_m, CultureInfo.InvariantCulture) + ",";
                    text = text + Convert.ToString(aIModelRoomInputData.ruhu_door_dis_m, CultureInfo.InvariantCulture) + ",";
                    text = text + Convert.ToString(aIModelRoomInputData.width_length_bl, CultureInfo.InvariantCulture) + ",";
                    text = text + aIModelRoomInputData.b_have_ruhu + ",";
                    text = text + aIModelRoomInputData.b_have_pc + ",";
                    text = text + aIModelRoomInputData.b_have_model_sofa + ",";
                    text = text + aIModelRoomInputData.b_have_model_chaji + ",";
                    text = text + aIModelRoomInputData.b_have_model_TV + ",";
                    text = text + aIModelRoomInputData.b_have_model_bed + ",";
                    text = text + aIModelRoomInputData.b_have_model_shuzhuangtai + ",";
                    text = text + aIModelRoomInputData.b_have_model_chuangtougui + ",";
                    text = text + aIModelRoomInputData.b_have_model_chugui + ",";
                    text = text + aIModelRoomInputData.b_have_model_chudian + ",";
                    text = text + aIModelRoomInputData.b_have_model_weiyu + ",";
                    text = text + aIModelRoomInputData.b_have_model_canzhuo + ",";
                    text = text + aIModelRoomInputData.b_have_model_canyi + ",";
                    text = text + aIModelRoomInputData.b_have_model_shuzhuo + ",";
                    // This is the last column, so no comma follows it; each row has 23 values,
                    // matching the header.
                    text += aIModelRoomInputData.b_have_model_shuzyi;
                    text += Environment.NewLine;
                }
            }
            // Writes the whole accumulated text, old content plus new rows, to the path.
            CommFuns.SaveFile(FilePathName, text);
        }
        /// <summary>
        /// Resolved once, when the class is first used, from the Unity project data folder plus a
        /// fixed relative path and file name.
        /// </summary>
        private static string FilePathName = Application.dataPath + "/Scripts/CustomCode/Operate/AIModel/SpaceAnalysis/Room/Model/Txt/" + "SampleData.txt";
    }
}
