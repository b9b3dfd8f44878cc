/*
 * Keeps undo and redo history for scene states as JSON snapshot files, with a list of their paths
 * and a cursor, temp_index, on the current entry. Operation drops every entry after the cursor and
 * deletes its file, then AddHistory writes a new snapshot and moves the cursor onto it. CheXiao
 * and HuanYuan step the cursor back or forward within bounds, and ToHistory loads that snapshot
 * and passes it to OnHistory. OnBackupInitHistory rebuilds the list from existing files, and
 * ClearHistory deletes the files and resets the cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalreRen;
using BelraDor;
using System.IO;
using System;
using ModelClass;
using Config;

public class HouseLayerInfoHistoryManager : MonoBehaviour
{
    public System.Action<SceneData> OnHistory;

    List<string> operation_list = new List<string>();

    int temp_index;
    int cur_index;

    void OnDestroy()
    {
        OnHistory = null;
    }

    /// <summary>
    /// Clamps temp_index + add into 0..Count-1. On an empty list Count-1 is -1, so the result ends
    /// at 0. Example: with 3 entries and the cursor at 2, add 1 gives 3, which is clamped to 2;
    /// that equals the cursor, so the caller does nothing.
    /// </summary>
    int GetHistoryIndex(int add)
    {
        int index = temp_index + add;
        if (index >= operation_list.Count)
        {
            index = operation_list.Count - 1;
        }
        if (index < 0)
        {
            index = 0;
        }
        return index;
    }

    void AddHistory(ModelClass.SceneData info)
    {
        // A null state is replaced by a new SceneData, so each operation still writes a snapshot
        // and takes one history slot.
        if (info == null)
        {
            info = new ModelClass.SceneData();
        }
        // The file name is the current UTC file time, so each step gets its own file inside the
        // undo directory.
        string jsonString = CommFun.CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndoPath) + "/" + DateTime.Now.ToFileTimeUtc().ToString() + ".json";

        string url = Path.GetDirectoryName(jsonString);  //获取目录
        if (!Directory.Exists(url))  //没找到目录
        {
            Directory.CreateDirectory(url);  //新建目录
        }
        string data = JsonHelper.ConvertJson(info);
        CommFun.CommFuns.SaveFile(jsonString, data);

        // Count before the Add is the index the new path will take, so the cursor lands on the
        // newest snapshot.
        temp_index = operation_list.Count;
        cur_index = temp_index;
        operation_list.Add(jsonString);
    }

    void ToHistory()
    {
        string jsonString = operation_list[temp_index];
        // A missing file ends the step without raising OnHistory, but the caller has already moved
        // temp_index.
        if (!File.Exists(jsonString))
        {
            return;
        }
        string data = File.ReadAllText(jsonString);
        SceneData cpd = JsonHelper.ConvertClass<SceneData>(data);

        if (OnHistory != null)
        {
            OnHistory(cpd);
        }
    }


    /// <summary>
    /// Writes the basic component, catalogue and room scheme as one JSON bundle to the
    /// ConfigInfo.SceneUndojson path, apart from the step snapshots; ClearHistory deletes it too.
    /// </summary>
    public void SaveSceneUndoSheme(BasicComponent _basic, Catalogue _curCatalogue, Scheme.RoomScheme _roomScheme)
    {
        UndoClass _undoClass = new UndoClass() { basic = _basic, curHouseCatalogue = _curCatalogue, roomScheme = _roomScheme };
        string SaveData = JsonHelper.ConvertJson(_undoClass);
        CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndojson), SaveData);
    }

    public void ClearHistory()
    {
        CommFun.CommFuns.DeleteFile(CommFun.CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndoPath));
        CommFun.CommFuns.DeleteFile(CommFun.CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndojson));
        operation_list.Clear();
        temp_index = 0;
        cur_index = 0;
    }

    public void OnBackupInitHistory(FileInfo[] infos)
    {
        operation_list.Clear();
        temp_index = 0;
        cur_index = 0;

        if (infos == null || infos.Length == 0)
        {
            return;
        }

        for (int i = 0; i < infos.Length; i++)
        {
            operation_list.Add(infos[i].FullName);
        }

        // Files are kept in the order given, and the last one becomes the current state.
        temp_index = infos.Length - 1;
        cur_index = infos.Length - 1;
    }

    public void Operation(SceneData info)
    {
        // Entries after the cursor are redo steps, and a new operation discards them. Example: 5
        // entries with the cursor at 2 give del_count 2, which removes indices 4 and 3 and their
        // files before the append. On an empty list the count is -1, so the loop is skipped.
        int del_count = operation_list.Count - (temp_index + 1);
        for (int i = 0; i < del_count; i++)
        {
            CommFun.CommFuns.DeleteFile(operation_list[operation_list.Count - 1]);
            operation_list.RemoveAt(operation_list.Count - 1);
        }
        AddHistory(info);
    }

    public void CheXiao()
    {
        int index = GetHistoryIndex(-1);
        if (index == temp_index)
        {
            return;
        }
        temp_index = index;
        ToHistory();
    }

    public void HuanYuan()
    {
        int index = GetHistoryIndex(1);
        if (index == temp_index)
        {
            return;
        }
        temp_index = index;
        ToHistory();
    }

    public bool CheckCanChexiao()
    {
        if (temp_index > 0)
        {
            return true;
        }
        return false;
    }

    public bool CheckCanHuanyuan()
    {
        // An empty list gives 0 >= -1, so redo is reported as unavailable.
        if (temp_index >= operation_list.Count - 1)
        {
            return false;
        }
        return true;
    }
}
