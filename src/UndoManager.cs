using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 撤销管理
/// </summary> 
public class UndoManager<T>
{
    public Action<bool> UndoStateChanged; //撤销状态回调
    public Action<bool> ReverseUndoStateChanged; //逆撤销状态回调 恢复
   
    /// <summary>
    /// The top of undoStack is the current state, so one entry means nothing can be undone.
    /// </summary>
    public Stack<T> undoStack = new Stack<T>();
    public Stack<T> reverseStack = new Stack<T>();

    /// <summary>
    /// 清空需要撤销回退的内容 全部内容
    /// </summary>
    public void Clear()
    {
        // Also drops the listeners, which must be set again before the next Undo or ReverseUndo.
        UndoStateChanged = null;
        ReverseUndoStateChanged = null;
        undoStack.Clear();
        reverseStack.Clear();
    }
    /// <summary>
    /// 添加需要撤销回退的内容
    /// </summary>
    /// <param name="command"></param>
    public void Push(T command)
    {
        // A new entry discards everything that could be redone.
        reverseStack.Clear();
        undoStack.Push(command);
        if (UndoStateChanged != null)
        {
            UndoStateChanged(undoStack.Count > 1); //大于1为可撤销
        }
        if (ReverseUndoStateChanged != null)
        {
            ReverseUndoStateChanged(reverseStack.Count > 0); //大于0可恢复
        }
    }
    /// <summary>
    /// 恢复撤销
    /// </summary>
    /// <returns></returns>
    public T ReverseUndo()
    {
        if (reverseStack == null || reverseStack.Count == 0)
            return default(T);
        // A null entry is removed from the stack but not moved, so it is lost.
        T command = reverseStack.Pop();
        if (command == null)
            return default(T);

        undoStack.Push(command);
        T c1 = undoStack.Peek();
        // Unlike Push, these calls have no null check, so both listeners must be set.
        UndoStateChanged(undoStack.Count > 1); //大于1为可撤销
        ReverseUndoStateChanged(reverseStack.Count > 0); //大于0可恢复
        return c1;
    }
    /// <summary>
    /// 撤销操作
    /// </summary>
    /// <returns></returns>
    public T Undo()
    {
        // The last entry is the current state, so it stays: with one entry nothing is undone.
        if (undoStack == null || undoStack.Count <= 1)
        {
            Debug.Log("undoStack.Count="+ undoStack.Count);
            return default(T);
        }
        var command = undoStack.Pop();
        if (command == null)
        {
            Debug.Log("command.Count=" + command);
            return default(T);
        }

        reverseStack.Push(command);
        // Returns the state now on top, the one to restore, not the popped entry.
        T c1 = undoStack.Peek();
        UndoStateChanged(undoStack.Count > 1); //大于1为可撤销
        ReverseUndoStateChanged(reverseStack.Count > 0); //大于0可恢复
        return c1;
    }
}
