/*
 * Loads images one at a time from a shared queue. Awake registers the singleton and polls Repeat
 * every 0.02 s. When no load is running, Repeat sets isLoading and hands the head entry to
 * OpenTask. OpenTask starts LoadTexture and either shows the result through ShowImage or walks a
 * fallback chain. The paths that end a load clear isLoading so the next poll can start the next
 * head, and SubtractTask removes only the head, so the head stays at index 0 while it loads.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using CommFun;
using System.IO;
using BelraDor;

public class ImageLoadTask : MonoBehaviour
{
    public static ImageLoadTask Instance;
    public List<ImageLoadVisible> listLoadTask = new List<ImageLoadVisible>();

    private UnityWebRequest www;
    private bool isLoading = false;
    private ImageLoadVisible smallRetried;
    private ImageLoadVisible aiRetried;
    /// <summary>
    /// Instance points at the most recently awakened loader; InvokeRepeating finds Repeat by name,
    /// so renaming that method stops the polling.
    /// </summary>
    public void Awake()
    {
        Instance = this;
        this.InvokeRepeating("Repeat", 0f, 0.02f);
    }

    void Repeat()//间隔循环执行
    {
        if (isLoading == false)
        {
            if (listLoadTask.Count > 0)
            {
                isLoading = true;
                OpenTask(listLoadTask[0]);
            }
        }
    }

    /// <summary>
    /// A new entry goes to the end, or with first set to index 1, right behind the head that may be
    /// loading. An entry already queued moves to the end whatever first says. If that entry is the
    /// loading head and others are queued, ShowImage's head check then fails, so the result is not
    /// applied and the entry loads again when it comes round.
    /// </summary>
    public void AddTask(ImageLoadVisible value, bool first = false)
    {
        if (listLoadTask.Contains(value) == false)
        {
            if (first == true && listLoadTask.Count > 1)
            {
                listLoadTask.Insert(1, value);
            }
            else
            {
                listLoadTask.Add(value);
            }
        }
        else
        {
            listLoadTask.Remove(value);
            listLoadTask.Add(value);
        }
    }
    /// <summary>
    /// Removes only the head entry or a null reference; a call for an entry further back leaves it
    /// queued.
    /// </summary>
    public void SubtractTask(ImageLoadVisible value)
    {
        if (value == null || listLoadTask.IndexOf(value) == 0)
        {
            listLoadTask.Remove(value);
        }
    }

    public void CleanTask()
    {
        listLoadTask.Clear();
    }

    // 展示在界面上
    void ShowImage(ImageLoadVisible value, Texture2D tex)
    {
        // Decoded data under 64 bytes counts as a bad cache file: the file is deleted and the
        // entry stays at the head, so the next tick loads it again, this time from the network;
        // the result of that single retry is shown whatever its size.
        if(tex != null && tex.GetRawTextureData().Length < 64 && smallRetried != value)
        {
            Debug.Log("该数据字节数小于64，默认为资源错误，重新下载！");
            smallRetried = value;
            CommFuns.DeleteFile(value.path);
            isLoading = false;
            return;
        }
        if (value == null)
        {
            SubtractTask(value);
            isLoading = false;
            return;
        }
        // Applies the texture only if the entry is still the head; if it was moved or removed
        // during the load, the texture is dropped and only isLoading is cleared.
        if (value != null && listLoadTask.IndexOf(value) == 0)
        {
            AspectRatioFitter aspectRatioFitter = null;
            if (value.image != null)
            {
                value.image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f);
                aspectRatioFitter = value.image.gameObject.GetComponent<AspectRatioFitter>();
            }
            else if (value.rawImage != null)
            {
                value.rawImage.texture = tex;
                aspectRatioFitter = value.rawImage.gameObject.GetComponent<AspectRatioFitter>();
            }

            if (aspectRatioFitter != null)
            {
                // Width over height: 1920 by 1080 gives about 1.78.
                aspectRatioFitter.aspectRatio = tex.width * 1f / tex.height;
            }

            // The callback gets the texture after it is shown and before the entry leaves the
            // queue.
            if(value.callBack != null)       //显示完成后的回调
            {
                value.callBack(tex);
            }

            SubtractTask(value);
        }
        isLoading = false;
    }

    #region 打开下载路径贴图相关

    /// <summary>
    /// 打开下载 
    /// </summary>
    public void OpenTask(ImageLoadVisible value, bool needRequest = false)
    {
        if (value == null)
        {
            SubtractTask(value);
            isLoading = false;
            return;
        }
        // Only the head may start a load; a call for any other entry just clears isLoading.
        if (listLoadTask.Count > 0 && value == listLoadTask[0])
        {
            string networkPath = value.networkPath;
            if (needRequest == true)
            {
                networkPath = networkPath.GetCdnPath();
            }

            // Fallback chain: local file or plain path first, then the path from GetCdnPath, then,
            // for b_is_aiTemp entries, a fresh file URL asked from the server, whose last failure
            // calls back with null; any other failure drops the entry.
            StartCoroutine(LoadTexture(networkPath, value.path, delegate (Texture2D data)
            {
                if (value == null)
                {
                    SubtractTask(value);
                    isLoading = false;
                    return;
                }
                if (data != null)
                {
                    ShowImage(value, data);
                }
                else
                {
                    if (needRequest == false)
                    {
                        OpenTask(value, true);
                    }
                    else
                    {
                        if (value.b_is_aiTemp)
                        {
                            RequestCommonGetFileURLC query = new RequestCommonGetFileURLC();
                            query.file = value.networkPath.GetFileNameForUrl(true);
                            APIRequestNew.Get().RequestCommonGetFileURL(query, (string url, bool b) =>
                            {
                                if (b)
                                {
                                    value.networkPath = url;
                                    value.b_is_aiTemp = false;
                                    // Clearing the AI flag keeps a second failure from asking the
                                    // server again, and aiRetried marks the entry so that failure
                                    // still calls back with null. The restart passes needRequest
                                    // false, so the chain begins again with the local file and
                                    // then the new URL.
                                    aiRetried = value;
                                    OpenTask(value);
                                }
                                else
                                {
                                    SubtractTask(value);
                                    isLoading = false;
                                    value.callBack?.Invoke(null);
                                }
                            });

                        }
                        else
                        {
                            SubtractTask(value);
                            isLoading = false;
                            if (aiRetried == value) value.callBack?.Invoke(null);
                        }
                    }
                }
            }));
        }
        else
        {
            isLoading = false;
        }
    }

    /// <summary>
    /// The local branch has no yield, so its callback runs inside StartCoroutine before OpenTask
    /// returns; only the network branch suspends.
    /// </summary>
    IEnumerator LoadTexture(string url, string localPath, Action<Texture2D> call)
    {
        if (string.IsNullOrEmpty(localPath) == false && File.Exists(localPath))
        {
            if(localPath.Substring(localPath.Length - 2, 2).Contains("/"))
            {
                call(null);
            }
            FileStream fs = new FileStream(localPath, FileMode.Open, FileAccess.Read);
            fs.Seek(0, SeekOrigin.Begin);
            byte[] bytess = new byte[fs.Length];
            fs.Read(bytess, 0, (int)fs.Length);
            fs.Close();
            fs.Dispose();
            fs = null;
            // LoadImage replaces the 2 by 2 placeholder with the decoded size.
            Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            texture.LoadImage(bytess);
            call(texture);
            texture = null;
            bytess = null;
        }
        else if (string.IsNullOrEmpty(url) == false)
        {
            using (UnityWebRequest uwr = new UnityWebRequest(url, "GET"))
            {
                uwr.downloadHandler = new DownloadHandlerTexture(true);
                yield return uwr.SendWebRequest();

                if (uwr.isNetworkError || uwr.isHttpError)
                {
                    Debug.LogError(uwr.error + "*1*" + url);
                    call?.Invoke(null);
                    yield break;
                }
                else
                {
                    // On success the raw downloaded bytes are written to localPath, so the next
                    // load of this entry reads the file instead of the network.
                    if (string.IsNullOrEmpty(localPath) == false)
                    {
                        CommFuns.SaveFile(localPath, uwr.downloadHandler.data);
                    }
                    call?.Invoke(DownloadHandlerTexture.GetContent(uwr));
                }
            }
        }
        else
        {
            call?.Invoke(null);
            Debug.LogError("url is null!");
        }
    }
    #endregion
}
