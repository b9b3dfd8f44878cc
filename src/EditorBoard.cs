/*
 * Reads and writes text through the system clipboard via Unity's copy buffer.
 */
using UnityEngine;

class EditorBoard : IBoard
{
    public void SetText(string str)
    {
        GUIUtility.systemCopyBuffer = str;
    }

    public string GetText()
    {
        return GUIUtility.systemCopyBuffer;
    }
}
