/*
 * Finds local files that no current configuration entry refers to and, after the user confirms,
 * deletes them. CleanCache builds keep-lists from ConfigDataManger's component and catalogue
 * dictionaries and compares them with the files in the Component/ and Catalogue/ folders. It adds
 * the Cache/ folder as a whole, then reports the file count and size in a confirmation dialog. The
 * DeleleCache coroutine then removes each entry behind a progress view, and the public overload
 * does the same without one.
 */
using CommFun;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Config;

public class CacheClean : MonoBehaviour
{
    public Button btnCleanCache;

    void Start()
    {
        btnCleanCache.onClick.AddListener(CleanCache);
    }

    private void CleanCache()
    {
        DirectoryInfo directoryInfo = new DirectoryInfo(CommFuns.GetFileLoadOutPath("Component/"));
        FileInfo[] fileInfos = directoryInfo.GetFiles();

        List<string> fileNames=new List<string>();
        for (int i = 0; i < fileInfos.Length; i++)
        {
            FileInfo fileInfo = fileInfos[i];
            fileNames.Add(fileInfo.Name);
        }

        List<string> configFileNames = new List<string>();
        string fileName = null;
        // Keep-list for Component/: each component's model and thumbnail file names, plus its
        // normal file name when normal is set; a file on disk survives only if its name matches
        // one of these exactly.
        foreach (var item in ConfigDataManger.Instance.localComponentDic)
        {
            fileName = CommFuns.GetComponentFileName(item.Value, true);
            configFileNames.Add(fileName);
            fileName = CommFuns.GetComponentThumbnailFileName(item.Value, true);
            configFileNames.Add(fileName);
            if (!string.IsNullOrEmpty(item.Value.normal))
            {
                fileName = CommFuns.GetComponentNorFileName(item.Value);
                configFileNames.Add(fileName);
            }
        }

        long allLength = 0;

        List<string> deleteFileNames = new List<string>();
        int numFile = 0;
        // Files starting with '-' are skipped before the keep-list check, a rule applied only in
        // Component/. Each remaining unlisted file adds its folder-prefixed name, its bytes and
        // one to the count.
        for (int i = 0; i < fileInfos.Length; i++)
        {
            FileInfo fileInfo = fileInfos[i];
            if (fileInfo.Name.StartsWith("-"))//以-开头的文件是系统文件
            {
                continue;
            }
            if (!configFileNames.Contains(fileInfo.Name))
            {
                deleteFileNames.Add("Component/" + fileInfo.Name);
                allLength += fileInfo.Length;
                numFile++;
            }
        }

        //=======目录===========
        DirectoryInfo dirInfoCatalogue = new DirectoryInfo(CommFuns.GetFileLoadOutPath("Catalogue/"));
        FileInfo[] fileInfosCatalogue = null;
        // Catalogue/ is optional: when it is absent, fileInfosCatalogue stays null and the
        // matching loop below is skipped.
        if (dirInfoCatalogue.Exists)
        {
            fileInfosCatalogue = dirInfoCatalogue.GetFiles();
            List<string> fileNamesCatalogue = new List<string>();
            for (int i = 0; i < fileInfosCatalogue.Length; i++)
            {
                FileInfo fileInfo = fileInfosCatalogue[i];
                fileNamesCatalogue.Add(fileInfo.Name);
            }
        }

        List<string> configCatalogueFileNames = new List<string>();
        fileName = null;
        // Catalogue files are kept by the names derived from each catalogue's cover and icon URLs;
        // empty URLs add nothing.
        foreach (var item in ConfigDataManger.Instance.allCatalogueDic)
        {
            if (!string.IsNullOrEmpty(item.Value.cover))
            {
                fileName = CommFuns.GetFileNameForUrl(item.Value.cover, true);
                configCatalogueFileNames.Add(fileName);
            }
            if (!string.IsNullOrEmpty(item.Value.icon))
            {
                fileName = CommFuns.GetFileNameForUrl(item.Value.icon, true);
                configCatalogueFileNames.Add(fileName);
            }
        }

        if(fileInfosCatalogue!=null)
        {
            for (int i = 0; i < fileInfosCatalogue.Length; i++)
            {
                FileInfo fileInfo = fileInfosCatalogue[i];
                if (!configCatalogueFileNames.Contains(fileInfo.Name))
                {
                    deleteFileNames.Add("Catalogue/" + fileInfo.Name);
                    allLength += fileInfo.Length;
                    numFile++;
                }
            }
        }

        //=======Cache目录（临时文件）===========
        DirectoryInfo folder2 = new DirectoryInfo(CommFuns.GetFileLoadOutPath("Cache/"));
        if (folder2 != null && folder2.Exists)
        {
            foreach (var fileInfo in folder2.GetFiles())//从GetFiles()中获取到Cache文件夹中的所有文件 
            {
                allLength += fileInfo.Length;
                numFile++;
            }
            // Cache/ is queued as one entry, the folder name without its slash, while every file
            // inside it is counted and sized separately, so numFile differs from
            // deleteFileNames.Count unless Cache/ holds exactly one file.
            deleteFileNames.Add("Cache/".Replace("/", "")); 
        }

        // When nothing is queued, only hint text 49 is shown and no deletion runs.
        if (deleteFileNames.Count > 0)
        {
            UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
            {
                // Size is shown in whole megabytes rounded up: 1,500,000 bytes is 1.43 and shows
                // as 2, and any non-zero total shows at least 1.
                obj.GetComponent<AffirmFrameView>().SetInit(string.Format(MultilingualManage.Instance.GetLanguageValueForID("50"), numFile, Mathf.CeilToInt(allLength / 1024f / 1024f)), (bool success) =>
                {
                    if (success)
                    {
                        StartCoroutine(DeleleCache(deleteFileNames, () =>
                        {
                            UIMgr.Instance.Open("HintInfoView", false, (GameObject obj1) =>
                            {
                                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("51"), 3);
                            });
                        }));
                    }
                });
            });
        }
        else
        {
            UIMgr.Instance.Open("HintFrameView", false, (GameObject obj) =>
            {
                obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("49"));
            });
        }
    }

    IEnumerator DeleleCache(List<string> deleteFileNames,Action callBack)
    {
        LoadingView loadingView = null;
        // loadingView is assigned in the open callback, so the null-conditional calls below skip
        // the progress text while it is still null.
        UIMgr.Instance.Open("LoadingView", false, (GameObject obj) => 
        { 
            loadingView = obj.GetComponent<LoadingView>();
            loadingView.Init("缓存清理:", false, false);
        });

        int num = 0 ;
        int all = deleteFileNames.Count; 
        for (int i = 0; i < deleteFileNames.Count; i++)
        {
            loadingView?.Init("缓存清理:" + (++num).ToString() + "/" + all.ToString(), false, false);

            CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(deleteFileNames[i])); 

            // Yields a frame after files 1, 101, 201 and so on, so the progress text can redraw;
            // the deletions between those points run within one frame.
            if (num % 100 == 1)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        // The callback runs only after every entry has been deleted and the loading view has
        // closed.
        UIMgr.Instance.Close("LoadingView");

        callBack();
    }

    /// <summary>
    /// Deletes the same kind of folder-relative entries within one frame, with no progress view,
    /// then shows hint 51.
    /// </summary>
    public void DeleleCache(List<string> deleteFileNames)
    {
        for (int i = 0; i < deleteFileNames.Count; i++)
        {
            CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(deleteFileNames[i]));
        }
        UIMgr.Instance.Open("HintInfoView", false, (GameObject obj1) =>
        {
            obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("51"), 3);
        });
    }
}
