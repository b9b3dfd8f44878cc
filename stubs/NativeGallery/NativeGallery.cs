// Stand-in for NativeGallery: saves media into a Pictures folder of this machine.
using System;
using System.IO;
using UnityEngine;

public static partial class NativeGallery
{
    public enum Permission
    {
        Denied = 0,
        Granted = 1
    }

    public delegate void MediaSaveCallback(bool success, string path);

    /// <summary>Writes the image bytes to Pictures/album/filename and reports where it went.</summary>
    public static Permission SaveImageToGallery(byte[] mediaBytes, string album, string filename, MediaSaveCallback callback = null)
    {
        string pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        if (string.IsNullOrEmpty(pictures)) pictures = Path.Combine(Application.persistentDataPath, "Pictures");
        string path = Path.Combine(pictures, album, filename);
        bool success;
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, mediaBytes);
            success = true;
        }
        catch (IOException)
        {
            success = false;
        }
        callback?.Invoke(success, success ? path : null);
        return Permission.Granted;
    }
}
