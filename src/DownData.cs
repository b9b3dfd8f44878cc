/*
 * Downloads one URL with a GET, reports progress every frame, writes the bytes to a file when a
 * path is given, then calls back and destroys its own GameObject. Down passes null to the callback
 * on a network or HTTP error, and Init passes that null on without saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommFun;
using UnityEngine;
using UnityEngine.Networking;
using Manager;

public class DownData : MonoBehaviour {
	public void Init(string url, string downloadFilePathAndName, Action<UnityWebRequest> cb, Action<float> CallProgress = null)
	{
		this.StartCoroutine(Down(url, (req) =>
		{
			
			if (req != null)
			{
				byte[] data = req.downloadHandler.data;
				if (!string.IsNullOrEmpty(downloadFilePathAndName))
				{
					CommFuns.SaveFile(downloadFilePathAndName, data);
				}

				cb?.Invoke(req);
			}
			else
			{
				cb?.Invoke(null);
            }
            
            // Skips Destroy if the object is already gone.
            if (this!=null)
            {
				Destroy(this.gameObject);
            }
			
		}, CallProgress));

	}

	public IEnumerator Down(string url, Action<UnityWebRequest> cb, Action<float> CallProgress = null)
	{
		var m_webRequest = UnityWebRequest.Get(url);
        // The timeout is in seconds, so a stalled download ends after five minutes.
        m_webRequest.timeout = 300;
        m_webRequest.SendWebRequest();
        while (!m_webRequest.isDone)
        {
            CallProgress?.Invoke(m_webRequest.downloadProgress);
            // Yields one frame per loop, reporting downloadProgress from 0 to 1 each time.
            yield return 1;
        }
        if (m_webRequest.isDone)
        {
            CallProgress?.Invoke(1);
        }

        if (m_webRequest.isNetworkError || m_webRequest.isHttpError)
		{
			Debug.Log(url +":"+ m_webRequest.isNetworkError+"  &  " + m_webRequest.isHttpError + ":" + m_webRequest.error);
			cb?.Invoke(null);
		}
		else
		{
			if (!m_webRequest.isDone)
			{
				Debug.Log("m_webRequest is not Done!");
				cb?.Invoke(null);
			}
			else
			{
				cb?.Invoke(m_webRequest);
			}
			
		}
		// The request is disposed after the callback returns, so callers must read its data inside
		// the callback.
		m_webRequest.Dispose();
	}
}
