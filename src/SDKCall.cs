using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Calls out to the system the program runs on: photos and files are picked from the folder
/// Import, and saved and shared files go to the folder Export, both in the program's data folder.
/// </summary>
public class SDKCall : MonoBehaviour
{
    private static SDKCall _instance;
    /// <summary>
    /// App adds this when the program is called from a host; otherwise it is added to App's object
    /// on first use.
    /// </summary>
    public static SDKCall instance
    {
        get
        {
            if (_instance == null && App.Instance != null)
            {
                _instance = App.Instance.gameObject.AddComponent<SDKCall>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The file picked last.
    /// </summary>
    public static string fileURL;

    private static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };

    void Awake()
    {
        _instance = this;
    }

    public static string ImportPath
    {
        get { return Path.Combine(Application.persistentDataPath, "Import"); }
    }

    public static string ExportPath
    {
        get { return Path.Combine(Application.persistentDataPath, "Export"); }
    }

    /// <summary>
    /// The files of the import folder with one of the extensions, newest first.
    /// </summary>
    private static List<string> GetImportFiles(params string[] extensions)
    {
        if (!Directory.Exists(ImportPath))
        {
            Directory.CreateDirectory(ImportPath);
        }
        return Directory.GetFiles(ImportPath)
            .Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
            .OrderByDescending(f => File.GetLastWriteTimeUtc(f))
            .ToList();
    }

    private static Texture2D LoadTexture(string path)
    {
        Texture2D tex = new Texture2D(2, 2);
        if (!tex.LoadImage(File.ReadAllBytes(path)))
        {
            Destroy(tex);
            return null;
        }
        tex.name = Path.GetFileNameWithoutExtension(path);
        return tex;
    }

    /// <summary>
    /// Takes a photo (or, with isPhotoAlbum, picks one from the album): the newest picture in the
    /// import folder, or null when there is none.
    /// </summary>
    public void CallPhoto(Action<Texture2D> callBack, bool isPhotoAlbum = true)
    {
        List<string> files = GetImportFiles(imageExtensions);
        if (files.Count == 0)
        {
            callBack?.Invoke(null);
            return;
        }
        fileURL = files[0];
        callBack?.Invoke(LoadTexture(fileURL));
    }

    /// <summary>
    /// Picks every picture in the import folder.
    /// </summary>
    public void CallPhotos(Action<List<Texture2D>> callBack)
    {
        List<Texture2D> texs = new List<Texture2D>();
        foreach (string file in GetImportFiles(imageExtensions))
        {
            Texture2D tex = LoadTexture(file);
            if (tex != null)
            {
                fileURL = file;
                texs.Add(tex);
            }
        }
        callBack?.Invoke(texs);
    }

    /// <summary>
    /// A path in the export folder for a new file: the given name, or the time when none is given.
    /// </summary>
    private static string GetSavePath(string name, string extension)
    {
        if (!Directory.Exists(ExportPath))
        {
            Directory.CreateDirectory(ExportPath);
        }
        if (string.IsNullOrEmpty(name))
        {
            name = DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }
        foreach (char c in Path.GetInvalidFileNameChars())
        {
            name = name.Replace(c, '_');
        }
        return Path.Combine(ExportPath, name + "." + extension.TrimStart('.'));
    }

    public string SavePNGWindows(string extension = "png")
    {
        return GetSavePath(null, extension);
    }

    public string SaveExcelWindows(string name)
    {
        return GetSavePath(name, "xls");
    }

    public string SaveDXFWindows()
    {
        return GetSavePath(null, "dxf");
    }

    public string SavePDFWindows()
    {
        return GetSavePath(null, "pdf");
    }

    /// <summary>
    /// Picks the newest zip of the import folder, or "" when there is none.
    /// </summary>
    public string OpenWindowsZip()
    {
        List<string> files = GetImportFiles(".zip");
        return files.Count > 0 ? fileURL = files[0] : "";
    }

    /// <summary>
    /// Picks the newest video of the import folder, or "" when there is none.
    /// </summary>
    public string OpenWindowsVideo()
    {
        List<string> files = GetImportFiles(".mp4", ".mov", ".avi");
        return files.Count > 0 ? fileURL = files[0] : "";
    }

    /// <summary>
    /// Shares a link: there is no share sheet here, so it goes to the clipboard.
    /// </summary>
    public void ShareWebLink(string title, string description, string url, string thumbnail)
    {
        UniClipboard.SetText(url);
        Debug.Log("分享链接：" + title + " " + description + " " + url);
    }

    public void ShareWebLinkIOS(string title, string description, string url, string thumbnailPath)
    {
        ShareWebLink(title, description, url, thumbnailPath);
    }

    /// <summary>
    /// Shares a file: its bytes, given in base64, are written to the export folder.
    /// </summary>
    public void NativeShareFile(string path, string title, string base64)
    {
        string savePath = GetSavePath(Path.GetFileNameWithoutExtension(path), Path.GetExtension(path));
        File.WriteAllBytes(savePath, Convert.FromBase64String(base64));
        Debug.Log(title + "：" + savePath);
    }

    /// <summary>
    /// NativeManager.SaveDataToGallery reports to this object by this name.
    /// </summary>
    public void CallBackSaveDataToGallery(string msg)
    {
        Debug.Log("保存到相册：" + msg);
    }
}
