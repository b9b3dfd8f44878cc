/*
 * Keeps an undo/redo history of states of type T as JSON files on disk, one file per recorded
 * step. operation_list holds those file paths in order, and temp_index marks the step currently
 * shown. Operation drops every step after that index before writing a new one. CheXiao and
 * HuanYuan move the index by one and reload that step's file through OnActionBackHistory. Init
 * must set both paths before anything is saved, because the write, save and clear methods build
 * their locations from them.
 */
using CommFun;
using Config;
using ZalreRen;
using BelraDor;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 编辑其撤销恢复的类
/// T是一个状态,先写死
/// </summary>
public class EditorHistory<T>
{
    public Action<T> OnActionBackHistory;
    public Action OnActionAddHistory;
    /// <summary>
    /// 撤销恢复的本地地址
    /// </summary>
    private string UndoPath = "";
    /// <summary>
    /// //撤销记录
    /// </summary>
    private string Undojson = "";
    public void Init(string UndoPath, string Undojson)
    {
        this.UndoPath = UndoPath;
        this.Undojson = Undojson;
    }
    /// <summary>
    /// 历史记录地址
    /// </summary>
    private List<string> operation_list = new List<string>();
    /// <summary>
    /// 获取实际的撤销序号
    /// </summary>
    /// <param name="add"></param>
    /// <returns></returns>
    private int GetHistoryIndex(int add)
    {
        // Clamps the target into the list's range, so stepping past either end returns the current
        // end. For example, with temp_index 0 and add -1, the result is 0, and CheXiao then sees
        // no change and returns.
        int inx = temp_index + add;
        if (inx < 0)
        {
            inx = 0;
        }
        else if (inx >= operation_list.Count)
        {
            inx = operation_list.Count - 1;
        }
        return inx;
    }
    /// <summary>
    /// 这点一定要重点关注.this缓存对应的0下标存储的文件为本次打开的存储,而不是加入打开次数
    /// </summary>
    private int temp_index;
    private void AddHistory(T info)
    {
        // Each step gets its own file named from the current UTC file time, so later steps get
        // larger names.
        string path = CommFuns.GetFileLoadOutPath(UndoPath) + "/" + DateTime.Now.ToFileTimeUtc().ToString() + ".json";
        string dir = Path.GetDirectoryName(path);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        string json = "";
        if (info != null)
        {
            json = JsonHelper.ConvertJson(info);
        }
        CommFuns.SaveFile(path, json);
        // The new step becomes current before its path is appended, so temp_index always equals
        // the new last index.
        temp_index = operation_list.Count;
        operation_list.Add(path);
        OnActionAddHistory?.Invoke();
    }
    private void ToHistory()
    {
        // Loads whatever step temp_index already points to; callers move the index first. A
        // deleted file is skipped silently, and no callback fires.
        var path = operation_list[temp_index];
        if (!File.Exists(path))
        {
            return;
        }
        var str = File.ReadAllText(path);
        var com = JsonHelper.ConvertClass<T>(str);
        OnActionBackHistory?.Invoke(com);
    }
    /// <summary>
    /// Writes one snapshot of the given component and catalogue, with roomScheme left null, to the
    /// Undojson location, separate from the per-step files.
    /// </summary>
    public void SaveUndoSheme(BasicComponent _basic, Catalogue _curCatalogue)
    {
        //保存当前撤销记录
        var json = JsonHelper.ConvertJson(new UndoClass()
        {
            basic = _basic,
            curHouseCatalogue = _curCatalogue,
            roomScheme = null,
        });
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(Undojson), json);
    }
    //保存/退出/回收的时候，清理this缓存
    public void ClearHistory()
    {
        //清空掉撤销恢复存储的文件
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(UndoPath));
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(Undojson));
        //清空缓存
        for (int _i = 0; _i < operation_list.Count; _i++)
        {
            CommFuns.DeleteFile(operation_list[_i]);
        }
        operation_list.Clear();
        temp_index = 0;
    }
    /// <summary>
    /// Rebuilds the history from existing files in the order the caller passes them, then makes the
    /// last file current. A null or empty array leaves an empty history.
    /// </summary>
    public void BackUpInitHistory(FileInfo[] infos)
    {
        operation_list.Clear();
        temp_index = 0;
        if (infos == null || infos.Length == 0)
        {
            return;
        }
        for (int _i = 0; _i < infos.Length; _i++)
        {
            operation_list.Add(infos[_i].FullName);
        }
        temp_index = infos.Length - 1;
    }
    /// <summary>
    /// 操作
    /// </summary>
    public void Operation(T info)
    {
        // Counts the redo steps ahead of the current one. With 5 entries and temp_index 2, the
        // result is 5 - 3 = 2, so the last two files are deleted before the new step lands at
        // index 3.
        int indexnum = operation_list.Count - (temp_index + 1);
        for (int i = 0; i < indexnum; i++)
        {
            //这里增加集合不用再减一,因为Remove/RemoveAt会自动移动下标
            CommFuns.DeleteFile(operation_list[operation_list.Count - 1]);
            operation_list.RemoveAt(operation_list.Count - 1);
        }
        AddHistory(info);
    }
    /// <summary>
    /// 撤消
    /// </summary>
    public void CheXiao()
    {
        int inxth = GetHistoryIndex(-1);
        if (inxth == temp_index)
        {
            return;
        }
        temp_index = inxth;
        ToHistory();
    }
    /// <summary>
    /// 恢复
    /// </summary>
    public void HuanYuan()
    {
        int inxth = GetHistoryIndex(+1);
        if (inxth == temp_index)
        {
            return;
        }
        temp_index = inxth;
        ToHistory();
    }

    /// <summary>
    /// 判断是否可以撤销
    /// </summary>
    public bool CheckCanChexiao()
    {
        // Undo is possible only while some step lies before the current one, since step 0 is the
        // starting state.
        if (temp_index > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 判断是否可以恢复
    /// </summary>
    public bool CheckCanHuanyuan()
    {
        // Redo is possible only while the current step is not the last entry in operation_list.
        if (temp_index >= operation_list.Count - 1)
        {
            return false;
        }
        return true;
    }
}
