/*
 * Keeps an undo/redo history of CPTDataHis snapshots. Each snapshot is saved as a JSON file,
 * operation_list holds the file paths from oldest to newest, and temp_index marks the current one.
 * Operation drops the snapshots after the current one and appends a new file. CheXiao and HuanYuan
 * move temp_index by one step, load that file and pass it to the OnHistory subscribers.
 * OnBackupInitHistory rebuilds the list from existing files, while ClearHistory deletes the files
 * and resets the indices.
 */
using System;
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;

public class CustomWallHistoryManager : MonoBehaviour
{

    public Action<CPTDataHis> OnHistory;

    private List<string> operation_list = new List<string>();
    private int temp_index;

    private int cur_index;

    /// <summary>
    /// Drops all subscribers when the component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        OnHistory = null;
    }


    /// <summary>
    /// Clamps the stepped index into the list's range. On an empty list the upper clamp returns -1,
    /// which HuanYuan rejects.
    /// </summary>
    int GetHistoryIndex(int add)
    {
        int target_index = temp_index + add;
        if (target_index < 0)
        {
            target_index = 0;
        }
        else if (target_index >= operation_list.Count)
        {
            target_index = operation_list.Count - 1;
        }

        return target_index;
    }

    void AddHistory(CPTDataHis info)
    {
        if (info == null)
        {
            info = new CPTDataHis();
        }

        // The file name is the current time as a UTC file time. The file goes in the undo folder,
        // which is created first if it does not exist.
        string save_path = CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.CustomPlaneUndoPath) + "/" + DateTime.Now.ToFileTimeUtc().ToString() + ".json";

        string directory = System.IO.Path.GetDirectoryName(save_path);
        if (!System.IO.Directory.Exists(directory))
        {
            System.IO.Directory.CreateDirectory(directory);
        }

        string ss = JsonHelper.ConvertJson(info);
        CommFun.CommFuns.SaveFile(save_path, ss);

        // temp_index is set to the count before Add, which is the index the new path receives.
        temp_index = operation_list.Count;
        cur_index = temp_index;
        operation_list.Add(save_path);
    }

    void ToHistory()
    {
        // The caller has already moved temp_index. If the file is missing, no event fires but the
        // index stays where it was moved.
        string save_path = operation_list[temp_index];
        if (!System.IO.File.Exists(save_path))
        {
            return;
        }


        string read_txt = System.IO.File.ReadAllText(save_path);
        CPTDataHis his = JsonHelper.ConvertClass<CPTDataHis>(read_txt);

        if (OnHistory != null)
        {
            OnHistory(his);
        }
    }

    //场景撤销
    public void SaveSceneUndoSheme(CustomUndoClass undoClass)
    {
        // Writes one fixed file that each call replaces. It is not tracked in operation_list, and
        // ClearHistory deletes it.
        string save_path = CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.CustomPlaneUndojson);
        string ss = JsonHelper.ConvertJson(undoClass);
        CommFun.CommFuns.SaveFile(save_path, ss);


    }


    #region DataHandle


    public void ClearHistory()
    {
        string path = CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.CustomPlaneUndoPath);
        CommFun.CommFuns.DeleteFile(path);

        string path_un = CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.CustomPlaneUndojson);
        CommFun.CommFuns.DeleteFile(path_un);

        operation_list.Clear();
        temp_index = 0;
        cur_index = 0;
    }

    /// <summary>
    /// The files become the history in the order given, with the last one as the current snapshot.
    /// </summary>
    public void OnBackupInitHistory(System.IO.FileInfo[] infos)
    {
        operation_list.Clear();
        temp_index = 0;
        cur_index = 0;

        if (infos != null && infos.Length != 0)
        {
            for (int i = 0; i < infos.Length; i++)
            {
                operation_list.Add(infos[i].FullName);
            }

            temp_index = infos.Length - 1;
            cur_index = infos.Length - 1;
        }
    }

    public void Operation(CPTDataHis info)
    {
        // i counts the snapshots after the current one and is computed once; they are removed from
        // the end. For example, 5 entries with temp_index 2 give i = 2, so entries 4 and 3 are
        // deleted and the new one lands at index 3. On an empty list i is -1 and nothing is
        // deleted.
        for (int i = (operation_list.Count - 1) - temp_index, j = 0; j < i; j++)
        {
            //删除新的，保存当前
            CommFun.CommFuns.DeleteFile(operation_list[operation_list.Count - 1]);
            operation_list.RemoveAt(operation_list.Count - 1);

        }

        AddHistory(info);
    }

    public void CheXiao()
    {
        int index = GetHistoryIndex(-1);
        // At the first snapshot the clamp returns the same index, so nothing is loaded.
        if (index == temp_index)
        {
            return;
        }

        temp_index = index;

        ToHistory();
    }

    public void HuanYuan()
    {
        int index = GetHistoryIndex(+1);
        if (index == temp_index || index < 0)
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

    /// <summary>
    /// This also returns false on an empty list, since 0 &gt;= -1.
    /// </summary>
    public bool CheckCanHuanyuan()
    {

        if (temp_index >= operation_list.Count - 1)
        {
            return false;
        }

        return true;
    }

    #endregion

}
