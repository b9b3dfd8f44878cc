/*
 * Turns a project and a captured texture into a render task through a fixed chain of asynchronous
 * requests. First the project is serialized to JSON and uploaded. Its returned URL goes into a
 * create-task request. The new task then gets the full JPEG uploaded as its output file, followed
 * by a thumbnail no larger than 256 pixels on a side, and finally it is posted to the update
 * endpoint. Each step starts the next from inside the previous callback, and any failure calls the
 * caller's callback with false and ends the chain.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using BelraDor;
using ZalreRen;
using System.Linq;
using System.Security.Cryptography;
using Manager;
using UnityEngine.UI;

public class APIRequestManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until an instance has woken, and the last instance to
    /// wake replaces any earlier one.
    /// </summary>
    public static APIRequestManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Ids that IsBuying reports on. AddBuying never adds a duplicate, so the single Remove in
    /// DeleteBuying clears an id completely.
    /// </summary>
    List<long> buyingComponent = new List<long>();

    public bool IsBuying(long id)
    {
        return buyingComponent.Contains(id);
    }

    void AddBuying(long id)
    {
        if(!buyingComponent.Contains(id))
            buyingComponent.Add(id);
    }

    void AddBuying(List<long> ids)
    {
        foreach (var id in ids)
        {
            AddBuying(id);
        }
    }

    void DeleteBuying(List<long> ids)
    {
        foreach (var id in ids)
        {
            DeleteBuying(id);
        }
    }

    void DeleteBuying(long id)
    {
        if (buyingComponent.Contains(id))
            buyingComponent.Remove(id);
    }

    /// <summary>
    /// Shrinks a size so its longer side equals maxValue and keeps the aspect ratio; sizes within
    /// the limit are returned unchanged and never enlarged. Example: 1024x512 with max 256 gives
    /// 256 by 256/1024*512 = 128. The 1f forces float division, since integer 256/1024 would give
    /// 0.
    /// </summary>
    Vector2 ConvertSizeForRatio(Vector2 _size, int maxValue)
    {
        Vector2 size = _size;

        if (_size.x > maxValue || _size.y > maxValue)
        {
            if (_size.x > _size.y)
                size = new Vector2(maxValue, (((maxValue * 1f) / _size.x) * _size.y));
            else
                size = new Vector2((((maxValue * 1f) / _size.y) * _size.x), maxValue);
        }
        return size;
    }

    /// <summary>
    /// 截图全景
    /// </summary>
    public void APIRequestJieTuPanorama(Render.Project pro, ReqCreateRenderTaskItem render, Texture2D tex,Action<bool> CallBack)
    {
        // A missing texture fails at once, before anything is uploaded.
        if (tex == null)
        {
            CallBack?.Invoke(false);
            return;
        }
        string json = ZalreRen.JsonHelper.ConvertJson(pro);
        byte[] data = Encoding.Default.GetBytes(json);
        List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
        formData.Add(new MultipartFormFileSection("file", data, "xx.json", "application/json"));
        FileUploadProject(render, formData, tex, CallBack);
    }

    //第一步内容：上传Json
    void FileUploadProject(ReqCreateRenderTaskItem render,List<IMultipartFormSection> form, Texture2D tex, Action<bool> CallBack)
    {
        APIRequest.Instance.FileUpload(form, ((FileData request) =>
        {
             if (request == null)
             {
                 CallBack?.Invoke(false);
                 return;
             }
             // Writes the uploaded project's URL into the request, so the created task refers to
             // it.
             render.project = request.url;
             APIRequestForJson(render, tex, CallBack);
         }));
    }

    //第二步内容：创建出图任务单
    void APIRequestForJson(ReqCreateRenderTaskItem render, Texture2D tex, Action<bool> CallBack)
    {
        APIRequest.Instance.APIRequestForJson<ReqCreateRenderTaskItem, RenderTask>("http://v2.api.render-platform.example/Render/CreateRenderTaskItem", render, ((isOk, task) =>
        {
            if (!isOk)
            {
                CallBack?.Invoke(false);
                return;
            }
            // Sets this value on the returned task so that it is part of what the final update
            // call sends back.
            task.status = 2;
            //位图转序列化
            byte[] data = tex.EncodeToJPG(100);
            List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
            formData.Add(new MultipartFormFileSection("file", data, "xx.jpg", "image/jpeg"));
            FileUpload1(task, data, formData, CallBack);
        }), null, true);
    }

    //第三步内容：更新任务单的参数
    void FileUpload1(RenderTask task, byte[] bytesData,List<IMultipartFormSection> form, Action<bool> CallBack)
    {
        APIRequest.Instance.FileUpload(form, ((FileData request) =>
        {
            if (request == null)
            {
                CallBack?.Invoke(false);
                return;
            }
            task.output_file = request.url;

            // The 2x2 size is only an initial value; LoadImage replaces it with the decoded
            // image's real width and height.
            Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            tex.LoadImage(bytesData);
            // Bounds the thumbnail so its longer side is at most 256, for example 4096x2048
            // becomes 256x128.
            Vector2 size = ConvertSizeForRatio(new Vector2(tex.width, tex.height), 256);
            TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
            byte[] data = tex.EncodeToJPG();
            List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
            formData.Add(new MultipartFormFileSection("file", data, "192X192.png", "image/png"));

            FileUploadThumbnail(task, formData, CallBack);
        }));
    }

    void FileUploadThumbnail(RenderTask task, List<IMultipartFormSection> form, Action<bool> CallBack)
    {
        APIRequest.Instance.FileUpload(form, ((FileData request) =>
        {
            if (request == null)
            {
                CallBack?.Invoke(false);
                return;
            }
            // Last step: the task now carries the output and thumbnail URLs, and the caller's
            // callback receives the update's result.
            task.thumbnail = request.url;
            APIRequest.Instance.APIRequestForJsonNotReturn<RenderTask>("http://v2.api.render-platform.example/Task/UpdateRenderTaskItem", task, ((isOK) => {
                CallBack?.Invoke(isOK);
            }), null);
        }));
    }
}
