/*
 * Wraps raw bytes as one multipart "file" section and hands it to APIRequestNew for upload. Upload
 * and UploadByAI differ only in the request method they call, and UploadByAI also passes
 * TExpand.ComputeSha256 of the bytes. One shared instance is reached through Get.
 */
using System;
using System.Collections.Generic;
using CommFun;
using BelraDor;
using UnityEngine.Networking;
namespace Manager
{
    /// <summary>
    /// 文件上传
    /// </summary>
    public class ManagerUpload
    {
        private static ManagerUpload _instance = new ManagerUpload();

        public static ManagerUpload Get()
        {
            return _instance;
        }

        /// <summary>
        /// 普通文件上传
        /// </summary>
        /// <param name="url_name"></param>
        /// <param name="bytesData"></param>
        /// <param name="call"></param>
        public void Upload(string url_name, byte[] bytesData, Action<UploadResultBase, bool> call)
        {
            // Null or empty data never reaches the network: call receives (null, false) at once,
            // and a null call is tolerated.
            if (bytesData == null || bytesData.Length == 0)
            {
                if (call != null)
                {
                    call(null, false);
                }
                return;
            }
            List<IMultipartFormSection> form = new List<IMultipartFormSection>();
            // The file name and MIME type both come from url_name through CommFuns, so url_name
            // must carry the name the upload should use; the bytes are not inspected for this.
            form.Add(new MultipartFormFileSection("file", bytesData, CommFuns.GetFileNameForUrl(url_name, true), CommFuns.GetMIME(url_name)));
            APIRequestNew.Get().RequestCommonUploadFile(form, call);
        }

        /// <summary>
        /// AI 文件上传
        /// </summary>
        /// <param name="url_name"></param>
        /// <param name="bytesData"></param>
        /// <param name="call"></param>
        public void UploadByAI(string url_name, byte[] bytesData, Action<UploadResultBase, bool> call)
        {
            if (bytesData == null || bytesData.Length == 0)
            {
                if (call != null)
                {
                    call(null, false);
                }
                return;
            }
            List<IMultipartFormSection> form = new List<IMultipartFormSection>();
            form.Add(new MultipartFormFileSection("file", bytesData, CommFuns.GetFileNameForUrl(url_name, true), CommFuns.GetMIME(url_name)));
            // The value from ComputeSha256 is computed over the same bytes sent in the form, so
            // the two always describe one payload.
            APIRequestNew.Get().RequestAIUploadFile(form, TExpand.ComputeSha256(bytesData), call);
        }
    }
}
