/*
 * Downloads a queue of files one at a time, paced by Update. Callers add entries with AddTask and
 * then call StartDownData, which clears isLoading. Each frame in which isLoading is false, Update
 * hands the head entry to OpenTask and sets isLoading to true. OpenTask clears it again once a
 * download callback or an early exit removes that entry through SubtractTask. If the direct
 * download of an entry that has a component fails, OpenTask asks the API for the component's
 * record and downloads from the URL found there. Removing the last entry runs TackFinish, which
 * fires TackFinishEvent once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using Manager;
using BelraDor;
using UnityEngine.Networking;

public class DataTackClass {
	public string DownPath;
	public string SavePath;
	/// <summary>
	/// In the component lookup path, selects which record field to download: 0 storage path, 1
	/// thumbnail, 2 normal.
	/// </summary>
	public int pathID = 1;
	public string ShowInfo;
	public ReComponent reComponent;
	public bool isNeed = true;
	public Action Ac_Finish;
	public Action<bool> Ac_StartDown;

	public DataTackClass (string _DownPath, string _SavePath, string _ShowInfo = null, ReComponent _reComponent = null, bool _isNeed = true) {
		DownPath = _DownPath;
		SavePath = _SavePath;
		ShowInfo = _ShowInfo;
		reComponent = _reComponent;
		isNeed = _isNeed;
	}
}

public class DataDownTask : MonoBehaviour {
	/// <summary>
	/// 下载完成回调*
	/// </summary>
	public Action TackFinishEvent;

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
	/// Setting isLoading to true stops Update from starting more work. The event is cleared before
	/// it is invoked, so it fires once per batch, and a handler can register a new event without
	/// having it wiped.
	/// </summary>
	public void TackFinish () {
		isLoading = true;
		listDataTask.Clear();
		// Unity's overloaded equality makes this false for a destroyed component, so enabled is
		// not touched on a dead object.
		if (this != null)
		{
			enabled = false;
		}

		if (TackFinishEvent != null)
		{
			Action finish = TackFinishEvent;
			TackFinishEvent = null;
			finish();
		}
	}

	/// <summary>
	/// 添加下载队列。
	/// </summary>
	/// <param name="value"> 下载文件名</param>
	public  void AddTask (DataTackClass value) {
		if (value == null || value.DownPath == null)
		{
			Debug.LogError ("shuju cuowu !");
		}
		// Contains compares references, so the same object is never queued twice, but two objects
		// with equal paths both are.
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
		// Only entries still in the list are finished, so a repeated SubtractTask for the same
		// entry runs Ac_Finish only once.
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
		// Fixes the total used by AllProgress for the whole batch.
		intAllData = listDataTask.Count;
		startTime = Time.time;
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

	/// <summary>
	/// False lets Update start the head entry. It stays true while a download is in flight and
	/// after a batch ends.
	/// </summary>
	bool isLoading=true;
	void Update () {
		if (!isLoading)
		{
				if (listDataTask.Count>0)
				{
					isLoading = true;

					// Fraction already done before the head starts: with 4 queued at the start and
					// 3 left, 1 - 3/4 = 0.25.
					AllProgress = 1-(listDataTask.Count*1f/intAllData);
					this.showInfo = listDataTask[0].ShowInfo;
					OpenTask (listDataTask[0]);
				}
		}
	}

	/// <summary>
	/// 开始下载
	/// </summary>
	public void OpenTask (DataTackClass value,bool request=false) {
		if (value == null)
		{
			SubtractTask (value);
			isLoading = false;
			return;
		}

		if (value.Ac_StartDown != null)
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
		//wangluo
		if (CommFun.CommFuns.ExamineNetwork() == 0)
		{
			UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
			{
				AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("7"), "重连", "退出", (ison) =>
				{
					if (ison)
					{
						OpenTask(value);
					}
					else
					{
						Application.Quit();
					}
				});
            });
			return;
		}


		if (listDataTask.Count>0)
		{
			if (value.reComponent != null && request)
			{
				Debug.Log("请求地址！" + value.reComponent.mid);
				//先通过id 请求下载地址
				APIRequest.Instance.GetComponentItem(value.reComponent, (basic) => {
					if (basic != null)
					{
						string U = "";
						string S = "";
						// Any other pathID leaves both strings empty, and that empty URL is what
						// gets downloaded.
						switch (value.pathID)
						{
							case 0:
								U = CommFun.CommFuns.GetUrlForFileName(basic.storage_path);
								S = CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(basic, true));
								break;
							case 1:
								U = CommFun.CommFuns.GetUrlForFileName(basic.thumbnail);
								S = CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(basic, true));
								break;
							case 2:
								U = CommFun.CommFuns.GetUrlForFileName(basic.normal);
								S = CommFun.CommFuns.GetFileLoadOutPath(basic.GetNormalPath(true));
								break;
						}

						Debug.Log("下载资源：" + U);

						AddDownItem(U, S, (data) =>
						{
							if (data != null)
							{
								Debug.Log("减去下载队列!");
								// The entry is removed whether or not this download succeeded; a
								// failure is only logged, so a lookup is tried at most once per
								// entry.
								SubtractTask(value);
								isLoading = false;
							}
							else
							{
								Debug.LogError("数据出错，服务器返回的路径无法下载：id=" + value.reComponent.mid + " path=" + U);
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
				// Skips empty paths and paths whose last two characters contain '/', such as
				// "a/b/" or "a/b/c", which are treated as naming no file.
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
						// Only entries with a component fall back to the lookup. Others are
						// dropped after one failed attempt.
						if (value.reComponent != null)
						{
							OpenTask(value, true);
						}
						else
						{
							SubtractTask(value);
							isLoading = false;
						}
					}
				},
				(f) =>
				{
					CurrProgress = f;
				});
			}
		}
		else
		{
			isLoading = false;
		}
	}

	/// <summary> 执行下载 </summary>
	/// <param name="url">下载地址</param>
	/// <param name="downloadFilePathAndName">保存路径</param> 
	/// <param name="CallBack">下载完成回调</param>   
	/// <param name="CallProgress">下载进度回调</param>   
	public void AddDownItem (string url, string downloadFilePathAndName, Action<UnityWebRequest> CallBack, Action<float> CallProgress = null) {
		// Each download runs on its own child object, which DownData destroys after calling back.
		GameObject go = new GameObject("Down");
		go.transform.SetParent(thisTran);
		DownData dd = go.AddComponent<DownData>();
		dd.Init(url, downloadFilePathAndName, CallBack, CallProgress);
	}
}
