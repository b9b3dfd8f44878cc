/*
 * Runs one HTTP GET on a pool thread and streams the body into savePath, under the file name taken
 * from the URL path. It publishes Status, Progress and filePathName for callers to poll. The
 * constructor only starts the task, so a caller must check Status until it leaves 0, and
 * filePathName stays null until Status is 1. Every failure, including a timeout or a non-success
 * status code, is logged and ends in Status -1.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// Downloads one file into a folder in the background. Status is 0 while it runs, 1 when the file
/// is complete at filePathName, and -1 on an error; Progress runs from 0 to 1. With resume a file
/// left over from an earlier try is continued from where it stopped.
/// </summary>
public class HTTPDownLoad
{
    public int Status { get; private set; }
    public float Progress { get; private set; }
    public string filePathName { get; private set; }

    public HTTPDownLoad(string url, string savePath, int timeout, bool resume)
    {
        Status = 0;
        Task.Run(() => DownLoad(url, savePath, timeout, resume));
    }

    private async Task DownLoad(string url, string savePath, int timeout, bool resume)
    {
        try
        {
            Directory.CreateDirectory(savePath);
            string path = Path.Combine(savePath, Path.GetFileName(new Uri(url).LocalPath));
            // With resume, the length of an existing file is the offset to request. Without
            // resume, or with no file, the download starts from 0 and the file is overwritten.
            long done = resume && File.Exists(path) ? new FileInfo(path).Length : 0;
            using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(timeout) })
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
                if (done > 0)
                {
                    request.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(done, null);
                }
                using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    response.EnsureSuccessStatusCode();
                    // A server that ignores Range answers 200 with the whole body. The offset is
                    // then dropped, and the file is rewritten from the start instead of appended
                    // to.
                    if (response.StatusCode != System.Net.HttpStatusCode.PartialContent)
                    {
                        done = 0;
                    }
                    // Example: 400 bytes already kept and a Content-Length of 600 give a total of
                    // 1000, so Progress starts at 0.4. On a fresh download with no Content-Length
                    // the total is 0, and Progress stays 0 until the end.
                    long total = done + (response.Content.Headers.ContentLength ?? 0);
                    using (Stream input = await response.Content.ReadAsStreamAsync())
                    using (FileStream output = new FileStream(path, done > 0 ? FileMode.Append : FileMode.Create))
                    {
                        byte[] buffer = new byte[81920];
                        int read;
                        while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            done += read;
                            Progress = total > 0 ? (float)done / total : 0;
                        }
                    }
                }
            }
            // These are set only after the using blocks have closed both streams, so Status 1
            // means the file has been fully written out.
            Progress = 1;
            filePathName = path;
            Status = 1;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("下载失败：" + e.Message);
            Status = -1;
        }
    }
}
