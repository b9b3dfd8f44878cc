/*
 * Keeps an undo/redo history of plate states as one JSON file per step, with operation_list
 * holding the file paths in order and temp_index marking the current step. Operation drops any
 * redo steps past the current one and appends a new snapshot. CheXiao and HuanYuan move the index
 * back or forward and pass the loaded plate to OnHistory. OnBackupInitHistory rebuilds the list
 * from existing files, and ClearHistory deletes them and resets it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CustomPlateHistory : MonoBehaviour
{
    public Action<Data.Plate.CPlate> OnHistory;

    List<string> operation_list = new List<string>();

    int temp_index;
    int cur_index;

    private void OnDestroy()
    {
        OnHistory = null;
    }

    /// <summary>
    /// Clamps temp_index + add into 0..Count-1; with 3 entries and temp_index 2, add 1 gives 2, so
    /// callers see no move. An empty list yields 0.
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

    void AddHistory(Data.Plate.CPlate info)
    {
        if (info == null)
        {
            info = new Data.Plate.CPlate();
        }
        // Each snapshot file is named by the current UTC file time under the undo folder.
        string path = $"{CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.CustomPlateUndoPath)}/{System.DateTime.Now.ToFileTimeUtc().ToString()}.json";

        string dirpath = Path.GetDirectoryName(path);
        if (!Directory.Exists(dirpath))
        {
            Directory.CreateDirectory(dirpath);
        }
        string str = ZalreRen.JsonHelper.ConvertJson(info);
        CommFun.CommFuns.SaveFile(path, str);

        // The new entry becomes both the current step and the end of the list.
        temp_index = operation_list.Count;
        cur_index = temp_index;
        operation_list.Add(path);
    }

    void ToHistory()
    {
        // If the snapshot file is missing, nothing is loaded, although the caller has already
        // moved temp_index.
        string path = operation_list[temp_index];
        if (!File.Exists(path))
        {
            return;
        }

        var info = ZalreRen.JsonHelper.ConvertClass<Data.Plate.CPlate>(File.ReadAllText(path));


        if (OnHistory != null)
        {
            OnHistory(info);
        }

    }


    public void SaveSceneUndoSheme(BelraDor.BasicComponent fclConfig)
    {
        string json = ZalreRen.JsonHelper.ConvertJson(new PlateUndoClass(fclConfig));
        CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.CustomPlateUndojson), json);
    }

    public void ClearHistory()
    {
        CommFun.CommFuns.DeleteFile(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.CustomPlateUndoPath));

        CommFun.CommFuns.DeleteFile(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.CustomPlateUndojson));

        operation_list.Clear();

        temp_index = 0;
        cur_index = 0;
    }

    public void OnBackupInitHistory(FileInfo[] infos)
    {
        operation_list.Clear();

        temp_index = 0;
        cur_index = 0;

        if (infos != null && infos.Length > 0)
        {
            for (int i = 0; i < infos.Length; i++)
            {
                operation_list.Add(infos[i].FullName);
            }

            temp_index = infos.Length - 1;
            cur_index = infos.Length - 1;
        }

    }

    public void Operation(Data.Plate.CPlate info)
    {
        // Counts the redo entries past the current step; 5 entries with temp_index 2 gives 2, and
        // those two files are deleted from the end before the new snapshot is added.
        int dis = operation_list.Count - (temp_index + 1);
        for (int i = 0; i < dis; i++)
        {
            CommFun.CommFuns.DeleteFile(operation_list[operation_list.Count - 1]);
            operation_list.RemoveAt(operation_list.Count - 1);
        }

        AddHistory(info);
    }

    public void CheXiao()
    {
        // An unchanged clamped index means the first step is already current, so nothing is
        // loaded.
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
        if (temp_index == (operation_list.Count - 1))
        {
            return false;
        }

        return true;
    }

}
