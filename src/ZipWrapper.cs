/*
 * Wraps SharpZipLib's stream classes. Zip writes every file under the given paths into a new
 * archive at level 6, with an optional password, and UnzipFile reads an archive entry by entry
 * into a folder. Each entry first passes the callback's pre hook, which may skip it, then is
 * written, then the post hook runs. OnFinished is called once with the result, even after an
 * exception. Errors are logged and become a false return instead of being thrown.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Zips files and folders into one archive and unzips an archive into a folder, over SharpZipLib.
/// The callbacks may skip entries before they are written and hear when each entry and the whole
/// job are done.
/// </summary>
public static class ZipWrapper
{
    /// <summary>
    /// Every hook has a default, so a subclass overrides only what it needs.
    /// </summary>
    public abstract class ZipCallback
    {
        /// <summary>
        /// False skips the entry.
        /// </summary>
        public virtual bool OnPreZip(ZipEntry _entry)
        {
            return true;
        }

        public virtual void OnPostZip(ZipEntry _entry)
        {
        }

        public virtual void OnFinished(bool _result, string path)
        {
        }
    }

    public abstract class UnzipCallback
    {
        /// <summary>
        /// False skips the entry.
        /// </summary>
        public virtual bool OnPreUnzip(ZipEntry _entry)
        {
            return true;
        }

        public virtual void OnPostUnzip(ZipEntry _entry)
        {
        }

        public virtual void OnFinished(bool _result, string path)
        {
        }
    }

    /// <summary>
    /// Zips the files and folders of _fileOrDirectoryArray into _outputPathName; folders keep their
    /// own name as the top of their entries.
    /// </summary>
    public static bool Zip(string[] _fileOrDirectoryArray, string _outputPathName, string _password = null, ZipCallback _zipCallback = null)
    {
        bool result = true;
        try
        {
            // Creates the folder of the archive first. File.Create then replaces any archive
            // already there.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_outputPathName)));
            using (ZipOutputStream zipOutputStream = new ZipOutputStream(File.Create(_outputPathName)))
            {
                // Level 6 sits in the middle of the deflate range 0 to 9, trading speed against
                // size.
                zipOutputStream.SetLevel(6);
                if (!string.IsNullOrEmpty(_password))
                {
                    zipOutputStream.Password = _password;
                }
                // A path that is neither a folder nor a file is skipped without error.
                foreach (string fileOrDirectory in _fileOrDirectoryArray)
                {
                    if (Directory.Exists(fileOrDirectory))
                    {
                        // Entry names are made relative to the folder's parent, so zipping
                        // C:/data/img gives names like img/a.png. The trim stops a trailing slash
                        // from making the folder itself the parent.
                        string parent = Path.GetDirectoryName(Path.GetFullPath(fileOrDirectory).TrimEnd('/', '\\'));
                        // Only files are written, so empty subfolders do not appear in the
                        // archive.
                        foreach (string file in Directory.GetFiles(fileOrDirectory, "*", SearchOption.AllDirectories))
                        {
                            ZipFile(file, Path.GetRelativePath(parent, file), zipOutputStream, _zipCallback);
                        }
                    }
                    else if (File.Exists(fileOrDirectory))
                    {
                        ZipFile(fileOrDirectory, Path.GetFileName(fileOrDirectory), zipOutputStream, _zipCallback);
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("压缩失败：" + e.Message);
            result = false;
        }
        _zipCallback?.OnFinished(result, _outputPathName);
        return result;
    }

    private static void ZipFile(string _filePathName, string _entryName, ZipOutputStream _zipOutputStream, ZipCallback _zipCallback)
    {
        // Backslashes become forward slashes, the separator zip entry names use.
        ZipEntry entry = new ZipEntry(_entryName.Replace('\\', '/'));
        entry.DateTime = File.GetLastWriteTime(_filePathName);
        // The hook sees the entry before anything is written, so a skipped file is never opened.
        if (_zipCallback != null && !_zipCallback.OnPreZip(entry))
        {
            return;
        }
        _zipOutputStream.PutNextEntry(entry);
        using (FileStream fileStream = File.OpenRead(_filePathName))
        {
            // The zip stream compresses the data as it is written, and encrypts it too when a
            // password is set.
            fileStream.CopyTo(_zipOutputStream);
        }
        _zipOutputStream.CloseEntry();
        _zipCallback?.OnPostZip(entry);
    }

    /// <summary>
    /// Unzips the archive _filePathName into the folder _outputPath.
    /// </summary>
    public static bool UnzipFile(string _filePathName, string _outputPath, string _password = null, UnzipCallback _unzipCallback = null)
    {
        bool result = true;
        try
        {
            using (ZipInputStream zipInputStream = new ZipInputStream(File.OpenRead(_filePathName)))
            {
                if (!string.IsNullOrEmpty(_password))
                {
                    zipInputStream.Password = _password;
                }
                string root = Path.GetFullPath(_outputPath);
                ZipEntry entry;
                while ((entry = zipInputStream.GetNextEntry()) != null)
                {
                    // A skipped entry is never read; the next GetNextEntry moves past its data.
                    if (_unzipCallback != null && !_unzipCallback.OnPreUnzip(entry))
                    {
                        continue;
                    }
                    // The entry name is joined to the full output folder, and any missing
                    // subfolders are created before the file.
                    string path = Path.GetFullPath(Path.Combine(root, entry.Name));
                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(path);
                    }
                    else
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        using (FileStream fileStream = File.Create(path))
                        {
                            // CopyTo stops at the end of the current entry, because the input
                            // stream ends each entry at its boundary.
                            zipInputStream.CopyTo(fileStream);
                        }
                    }
                    _unzipCallback?.OnPostUnzip(entry);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("解压失败：" + e.Message);
            result = false;
        }
        // Reports the output folder here, where Zip reports the archive path.
        _unzipCallback?.OnFinished(result, _outputPath);
        return result;
    }
}
