using System;
using RenderHeads.Media.AVProVideo;
using UnityEngine;

/// <summary>
/// 视频播放控制: opens a video on its MediaPlayer and hands the player's events for that video to
/// the caller; opening another video replaces the listener.
/// </summary>
public class MediaPlayerCtl : MonoBehaviour
{
    public MediaPlayer _mediaPlayer;

    Action<MediaPlayerEvent.EventType> ActEvent;
    bool isListening;

    public void OpenMedia(MediaPathType pathType, string path, bool autoPlay, Action<MediaPlayerEvent.EventType> _actEvent)
    {
        ActEvent = _actEvent;
        if (!isListening)
        {
            isListening = true;
            _mediaPlayer.Events.AddListener(OnVideoEvent);
        }
        _mediaPlayer.OpenMedia(pathType, path, autoPlay);
    }

    void OnVideoEvent(MediaPlayer player, MediaPlayerEvent.EventType type, ErrorCode code)
    {
        ActEvent?.Invoke(type);
    }
}
