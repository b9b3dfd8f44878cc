/*
 * Plays the voice clip for a guide step through one AudioSource, stopping any current clip first.
 */
using ZalreRen;
using UnityEngine;

public class SpeechTextManger : SingletonMono<SpeechTextManger>
{
    public AudioSource audioSource;

    public void Speach(GuideList guideList , GuideStep guideStep)
    {
        if (guideList == null) return;
        if (guideStep == null) return;
        // Clips are looked up in a Resources folder by list and step id, e.g. list 2 step 5 loads
        // GuideData/Audio/2-5; a missing clip only logs an error.
        var path = "GuideData/Audio/" + guideList.id + "-" + guideStep.id;
        var clip = Resources.Load<AudioClip>(path);
        if (clip != null)
        {
            Speach(clip);
        }
        else
        {
            Debug.LogError("没有该语音文件" + path);
        }
    }

    private void Speach(AudioClip clip)
    {
        Stop();
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void Stop()
    {
        if(audioSource.isPlaying) audioSource.Stop();
        audioSource.clip = null;
    }
}
