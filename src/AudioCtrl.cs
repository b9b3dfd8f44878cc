/*
 * Static audio state: a shared mute flag and a cache of clips loaded from Resources by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioCtrl : MonoBehaviour
{
    private static string audioPath = "Audios/";
    private static AudioSource audioEffect;
    private static AudioSource audioBGM;
    public static bool isMute = false;
    public static Dictionary<string, AudioClip> audioDic = new Dictionary<string, AudioClip>();

    public static void InitAudioCtrl()
    {
    }

    public static void PlayEffect(string name)
    {
        return;
    }

    private static AudioClip GetAudioClip(string name)
    {
        AudioClip audioClip = null;
        // A name is loaded once and cached even when Resources.Load finds nothing, so a missing
        // clip is not searched for again.
        if (!audioDic.TryGetValue(name, out audioClip))
        {
            audioClip = Resources.Load<AudioClip>(audioPath + name);
            audioDic.Add(name, audioClip);
        }
        return audioClip;
    }
}
