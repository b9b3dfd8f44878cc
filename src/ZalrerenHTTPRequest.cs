/*
 * Wraps UnityWebRequest in coroutines for JSON posts, multipart uploads and plain GETs, all run on
 * the singleton's MonoBehaviour. Post and UpLoadByPut pass headers through AddHeaders, which sets
 * Platform, Timestamp, Version and UnityVersion from App.Instance on each call and overwrites any
 * values the caller gave. Results reach callers only through callbacks. Each request is disposed
 * when its using block ends, so a callback must read the response before it returns.
 */
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using Manager;
using System;

/// <summary>
/// 封装Unity WebRequest
/// </summary>
public class ZalrerenHTTPRequest :MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; the last instance to wake wins.
	/// </summary>
	public static ZalrerenHTTPRequest Instance;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// In seconds, and applied only to _Post; uploads and text loads set no timeout here.
	/// </summary>
	int timeout = 60;

	/// <summary>
	/// 添加统一请求头
	/// </summary>
	Dictionary<string,string> AddHeaders(Dictionary<string, string> headers)
	{
		// A non-null dictionary from the caller is modified in place and returned.
		if (headers == null)
		{
			headers = new Dictionary<string, string>();
		}
		if (!headers.ContainsKey("Platform"))
		{
			headers.Add("Platform", ((int)App.Instance.platform).ToString());
        }
        else
        {
			headers["Platform"] = ((int)App.Instance.platform).ToString();
		}
		if (!headers.ContainsKey("Timestamp"))
		{
			headers.Add("Timestamp", CommFun.CommFuns.GetStringForTimeForS());
		}
        else
        {
			headers["Timestamp"] = CommFun.CommFuns.GetStringForTimeForS();
        }
		if (!headers.ContainsKey("Version"))
		{
			headers.Add("Version", App.Instance.appVersion.ToString());
        }
        else
        {
			headers["Version"] = App.Instance.appVersion.ToString();
		}
		if (!headers.ContainsKey("UnityVersion"))
		{
			headers.Add("UnityVersion", App.Instance.abVersion.ToString());
        }
        else
        {
			headers["UnityVersion"] = App.Instance.abVersion.ToString();
		}
		
        return headers;
    }

	/// <summary>
	/// Post方式请求
	/// </summary>
	public void Post(string Url, string jsonData, Dictionary<string, string> headers = null, Action<UnityWebRequest> actionResult = null)
	{
		if (headers == null)
		{
			headers = new Dictionary<string, string>();
		}
		// Content-Type is always forced to JSON, even if the caller passed another value.
		if (!headers.ContainsKey("Content-Type"))
		{
			headers.Add("Content-Type", "application/json;charset=utf-8");
        }
        else
        {
			headers["Content-Type"] = "application/json;charset=utf-8";
        }

		StartCoroutine(_Post(Url, jsonData, AddHeaders(headers), actionResult));
	}

	/// <summary>
	/// 向服务端发送表单数据
	/// </summary>
	public void UpLoadByPut(string url, List<IMultipartFormSection> formData, Dictionary<string, string> headers = null, Action<UnityWebRequest, bool> request = null)
	{
		StartCoroutine(_UpLoadByPut(url, formData, AddHeaders(headers), request));
	}



	public void LoadText(string url, string mark, Action<string, string> cb)
	{
		StartCoroutine(_LoadText(url, mark, cb));
	}

	IEnumerator _LoadText(string url, string mark, Action<string, string> cb)
	{
		// mark is handed back unchanged so callers can match a response to its request; the text
		// is null on error.
		using (UnityWebRequest m_webRequest = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET))
        {
			yield return m_webRequest.SendWebRequest();
			if (m_webRequest.isNetworkError || m_webRequest.isHttpError)
			{
				Debug.Log("Download Error:" + m_webRequest.error);
				cb?.Invoke(null, mark);
            }
			else
			{
				string text = m_webRequest.downloadHandler.text;
				cb?.Invoke(text, mark);
			}
		}
	}

	IEnumerator _Post(string url, string jsonData, Dictionary<string, string> headers = null, Action<UnityWebRequest> actionResult = null)
	{
		using (UnityWebRequest uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST))
		{
			byte[] bodyRaw = null;
			// An empty or null jsonData sends the POST with a null raw body.
			if (!string.IsNullOrEmpty(jsonData))
			{
				bodyRaw = Encoding.UTF8.GetBytes(jsonData);
			}

			uwr.uploadHandler = new UploadHandlerRaw(bodyRaw);
			uwr.downloadHandler = new DownloadHandlerBuffer();
			uwr.timeout = timeout;
			if (headers != null)
			{
				foreach (var item in headers)
				{
					uwr.SetRequestHeader(item.Key, item.Value);
				}
			}

			Debug.Log("Url="+url+" jsonData="+ jsonData);

			var time = Time.time;
			yield return uwr.SendWebRequest();
			// The callback gets the request whether it succeeded or not, so callers must check it
			// for errors themselves.
			if (actionResult != null)
			{
				Debug.Log(url + "响应耗时="+(Time.time-time));
                actionResult?.Invoke(uwr);
            }
			bodyRaw = null;
		}
	}

	IEnumerator _UpLoadByPut(string url, List<IMultipartFormSection> formData, Dictionary<string, string> headers = null, Action<UnityWebRequest, bool> actionResult = null)
	{
		// The serialized sections are followed by a closing delimiter made of CRLF, two dashes,
		// the boundary and two dashes, and both parts are copied into one body.
		byte[] boundary = UnityWebRequest.GenerateBoundary();
		byte[] formSectionReqs = UnityWebRequest.SerializeFormSections(formData, boundary);
		byte[] terminate = Encoding.UTF8.GetBytes("\r\n--" + Encoding.UTF8.GetString(boundary) + "--");
		byte[] body = new byte[formSectionReqs.Length + terminate.Length];
		Buffer.BlockCopy(formSectionReqs, 0, body, 0, formSectionReqs.Length);
		Buffer.BlockCopy(terminate, 0, body, formSectionReqs.Length, terminate.Length);
		string contentType = "multipart/form-data; boundary=" + Encoding.UTF8.GetString(boundary);
		
		using (UnityWebRequest www=new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST))
		{
			if (headers!=null)
			{
				foreach (var keyValue in headers)
				{
					// Caller Content-Type headers, in any letter case, are skipped, so the
					// multipart type carrying the boundary, set on the upload handler, is the one
					// sent.
					if (string.Compare(keyValue.Key,"content-type",true)!=0)
					{
						www.SetRequestHeader(keyValue.Key, keyValue.Value);
					}
				}
			}
			UploadHandler uploadHandler=new UploadHandlerRaw(body);
			www.uploadHandler = uploadHandler;
			www.uploadHandler.contentType = contentType;
			www.downloadHandler = new DownloadHandlerBuffer();
			yield return www.SendWebRequest();

			// Only network and HTTP errors set isok to false; the request is passed to the
			// callback in both cases.
			bool isok = true;
			if (www.isNetworkError || www.isHttpError)
			{
				isok = false;
				Debug.Log(www.error);
			}
			if (actionResult!=null)
			{
				actionResult(www, isok);
			}
		}
	}
}
