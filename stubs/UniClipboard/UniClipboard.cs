// Stand-in for UniClipboard: the clipboard is a text file under the application's data folder on this machine.
using System.IO;
using UnityEngine;

public static partial class UniClipboard
{
    static string FilePath => Path.Combine(Application.persistentDataPath, "clipboard.txt");

    public static void SetText(string str)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllText(FilePath, str ?? "");
    }

    public static string GetText()
    {
        return File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
    }
}
