/*
 * Downloads a queue of files one at a time, paced by Update, in the same way as the
 * component-based queue. Here a failed direct download falls back to sending the file name taken
 * from DownPath to a URL lookup service, and it downloads the returned URL to the original
 * SavePath. Update also ends the batch whenever it is idle and the queue is empty. TackFinishEvent
 * is not cleared after firing, so it runs on every later TackFinish until DeleteTask removes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using Manager;
using CommFun;
using BelraDor;
using UnityEngine.Networking;


public class DownTask : MonoBehaviour {
	/// <summary>
	/// 下载完成回调*
	/// </summary>
	public Action TackFinishEvent;

	/// <summary>
	/// A queue entry. id only appears in the lookup failure log, and isNeed defaults to false in
	/// both constructors and is passed to Ac_StartDown.
	/// </summary>
	public class DataTackClass {
		public long id;
		public string DownPath;
		public string SavePath;
		public string ShowInfo;
		public bool isNeed = true;
        public Action Ac_Finish;
		public Action<bool> Ac_StartDown;
		public DataTackClass(long id,string _DownPath, string _SavePath, string _ShowInfo = null, bool _isNeed=false)
		{ 
			this.id = id;
			DownPath = _DownPath;
			SavePath = _SavePath;
			ShowInfo = _ShowInfo;
			isNeed = _isNeed;
		}
		public DataTackClass(string _DownPath, string _SavePath, string _ShowInfo = null, bool _isNeed = false)
		{ 
			DownPath = _DownPath;
			SavePath = _SavePath;
			ShowInfo = _ShowInfo;
			isNeed = _isNeed;
		}
	}

	public List<DataTackClass> listDataTask = new List<DataTackClass>();
	public UnityWebRequest www;
	public float  CurrProgress;

	public float AllProgress;
	public string showInfo;
	int intAllData;
	float startTime;

	Transform _thisTran;

	Transform thisTran {
		get {
			if (_thisTran == null)
			{
				_thisTran=this.transform;
			}
			return _thisTran;
		}
	}
	/// <summary>
	/// Can be reached from SubtractTask or from Update's empty-queue branch. Setting isLoading to
	/// true keeps Update from calling it a second time.
	/// </summary>
	public void TackFinish () {
		Debug.Log ("下载完成！");
		isLoading = true;
		listDataTask.Clear ();

		if (this != null)
		{
			enabled = false;
		}

		if (TackFinishEvent!=null)
		{
			Debug.Log("下载完成!回调");
			TackFinishEvent();
		}
	}

	/// <summary>
	/// 添加下载队列。
	/// </summary>
	/// <param name="value"> 下载文件名</param>
	public  void AddTask (DataTackClass value) {
		if (value!=null)
		{
			if (value.DownPath == null)
			{
				Debug.LogError("shuju cuowu !" + value.DownPath);
			}
		}
		else
		{
			Debug.LogError("shuju cuowu  null!");
		}
		
		if (!listDataTask.Contains (value))
		{
			listDataTask.Add (value);
		}
	}

	/// <summary>
	/// 删除队列
	/// </summary>
	/// <param name="value"></param>
	public void SubtractTask (DataTackClass value) {
		// Ac_Finish runs before removal and only for a queued entry, so a late callback for an
		// entry already cleared by DeleteTask does nothing here.
		if (listDataTask.Contains (value))
		{
            if (value.Ac_Finish != null)
            {
				value.Ac_Finish();
            }
			listDataTask.Remove (value);
			

			if (listDataTask.Count <= 0)
			{
				isLoading = true;
				www = null;
				TackFinish ();
			}
		}
	}

	/// <summary>
	/// 清空队列
	/// </summary>
	public void DeleteTask () {
		listDataTask.Clear ();
		TackFinishEvent = null;
	}

	public void StartDownData () {
		enabled = true;
		// The starting count used by AllProgress; with 5 queued and 2 left, progress reads 0.6.
		intAllData = listDataTask.Count;
		startTime = Time.time;
		Debug.Log("开始下载!"+ intAllData);
		if (intAllData > 0)
		{
			AllProgress = 0;
			isLoading = false;
		}
		else
		{
			TackFinish ();
		}
	}

	

	bool isLoading=true;
	void Update () {
		if (!isLoading)
		{
				// Finishes the batch when the queue empties by some route other than SubtractTask,
				// such as DeleteTask while a download is in flight.
				if (listDataTask.Count>0)
				{
					isLoading = true;

					AllProgress = 1-(listDataTask.Count*1f/intAllData);
					this.showInfo = listDataTask[0].ShowInfo;
					OpenTask (listDataTask[0]);
				}
				else {
					Debug.Log("下载完成");
					TackFinish();
				}
		}
	}

	/// <summary>
	/// 开始下载
	/// </summary>
	public void OpenTask (DataTackClass value,bool request=false) {
		if (value == null)
		{
			Debug.Log("value=null");
			SubtractTask (value);
			isLoading = false;
			return;
		}

		Debug.Log("下载素材!" + value.DownPath + request);

		if (value.Ac_StartDown!=null)
		{
			value.Ac_StartDown(value.isNeed);
		}

		

		//如果已经有下载文件了 就跳出下载
		if (!string.IsNullOrEmpty(value.SavePath) && File.Exists(value.SavePath))
		{
			SubtractTask(value);
			isLoading = false;
			return;
		}

		//这里判定一下断网情况下 不是已经下载资源的。弹窗提示 无网络点击退出 或者 重连
		
		if (CommFun.CommFuns.ExamineNetwork() ==0)
		{
			ManagerMessage.Get().AffirmFrameView(ELanguageCode.e_Code7, "重连", "退出", (ison) =>
			{
				if (ison)
				{
					OpenTask(value);
				}
				else
				{
					Application.Quit();
				}
			}, 10);
			return;
		}


		// The lookup path: the file name taken from DownPath is resolved to a fresh URL, and the
		// result is still saved to the entry's SavePath.
		if (request)
		{
			//先通过id 请求下载地址
			RequestCommonGetFileURLC info = new RequestCommonGetFileURLC();
			info.file = CommFun.CommFuns.GetFileNameForUrl(value.DownPath,true);
			APIRequestNew.Get().RequestCommonGetFileURL(info, (U,isok) =>
            {
                if (isok)
                {
					//这里进来会是什么呢？就是下载的url
					var url = U;
					var path = value.SavePath;

					Debug.Log("下载资源：" + url);

					AddDownItem(url, path, (data) =>
					{
						if (data != null)
						{
							Debug.Log("减去下载队列!");
							SubtractTask(value);
							isLoading = false;
						}
						else
						{
							Debug.LogError("数据出错，服务器返回的路径无法下载：DownPath=" + value.DownPath+" path="+ url + " id="+ value.id);
							// The entry is dropped after the lookup's download also fails, so an
							// entry gets at most two attempts.
							SubtractTask(value);
							isLoading = false;
						}
					},
					 (f) =>
					 {
						 CurrProgress = f;
					 });
				}
                else
                {
					SubtractTask(value);
					isLoading = false;
				}
            
		    });
		}
		else
		{
			// Skips empty paths and any path whose last two characters contain '/', for example
			// "x/" or "x/y".
			if (string.IsNullOrEmpty(value.DownPath) || value.DownPath.Substring(value.DownPath.Length - 2, 2).Contains("/"))
			{
				SubtractTask(value);
				isLoading = false;
				return;
			}

			AddDownItem(value.DownPath, value.SavePath, (data) =>
			{
				if (data != null)
				{
					SubtractTask(value);
					isLoading = false;
				}
				else
				{
					// Every failed direct download retries once through the URL lookup; isLoading
					// stays true throughout.
					OpenTask(value, true);
				}
			},
			(f) =>
			{
				CurrProgress = f;
			});
		}
	}

	/// <summary> 执行下载 </summary>
	/// <param name="url">下载地址</param>
	/// <param name="downloadFilePathAndName">保存路径</param> 
	/// <param name="CallBack">下载完成回调</param>   
	/// <param name="CallProgress">下载进度回调</param>   
	public void AddDownItem (string url, string downloadFilePathAndName, Action<UnityWebRequest> CallBack, Action<float> CallProgress = null) {
		// Each download runs on its own child object, which destroys itself after calling back.
		GameObject go = new GameObject("Down");
		go.transform.SetParent(thisTran);
		DownData dd = go.AddComponent<DownData>();
		dd.Init(url, downloadFilePathAndName, CallBack, CallProgress);
	}
}
