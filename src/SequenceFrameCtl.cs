/*
 * Cycles a list of textures on a RawImage at a fixed interval, starting whenever the component is
 * enabled with frames and a target assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SequenceFrameCtl : MonoBehaviour
{
	//播放图片列表
	public List<Texture2D> playFrames = new List<Texture2D>();
	//播放间隔时间
	public float interval = 0.2f;
	//用来显示的图片
	public RawImage showRaw;

	private void OnEnable ()
	{		
		if(showRaw != null && playFrames.Count > 0)
		{
			PlayAnimation();
		}
	}

	private void OnDisable()
	{
		StopCoroutine("PlayAnimationForwardIEnum");
	}

	/// <summary>
	/// 播放动画
	/// </summary>
	public void PlayAnimation()
	{
		StartCoroutine(PlayAnimationForwardIEnum());
	}

	IEnumerator PlayAnimationForwardIEnum()
	{
		int index = 0;
		gameObject.SetActive(true);
		while(true)
		{
			// Wraps to the first frame after the last, so playback loops endlessly; with 3 frames
			// the order is 0, 1, 2, 0.
			if(index > playFrames.Count - 1)
			{
				index = 0;
			}
			showRaw.texture = playFrames[index];
			index++;
			yield return new WaitForSeconds(interval);
		}
	}
}
