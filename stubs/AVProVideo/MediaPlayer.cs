// Stand-in for AVPro Video (RenderHeads.Media.AVProVideo): a player that keeps what is set and reports its events; no video is decoded.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public enum MediaPathType
    {
        AbsolutePathOrURL,
        RelativeToProjectFolder,
        RelativeToStreamingAssetsFolder,
        RelativeToDataFolder,
        RelativeToPersistentDataFolder
    }

    public enum ErrorCode
    {
        None,
        LoadFailed,
        DecodeFailed
    }

    public partial class MediaPlayerEvent
    {
        public enum EventType
        {
            MetaDataReady,
            ReadyToPlay,
            Started,
            FirstFrameReady,
            FinishedPlaying,
            Closing,
            Error
        }

        readonly List<Action<MediaPlayer, EventType, ErrorCode>> listeners = new List<Action<MediaPlayer, EventType, ErrorCode>>();

        public void AddListener(Action<MediaPlayer, EventType, ErrorCode> call) { listeners.Add(call); }
        public void RemoveListener(Action<MediaPlayer, EventType, ErrorCode> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(MediaPlayer player, EventType type, ErrorCode code)
        {
            foreach (var call in listeners.ToArray()) call(player, type, code);
        }
    }

    /// <summary>The playback controls: time runs on while playing; the length of a video is not known here.</summary>
    public partial class MediaControl
    {
        internal bool playing;
        internal double time;
        internal bool looping;

        public void Play() { playing = true; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
        public bool IsPlaying() => playing;
        public void SetLooping(bool looping) { this.looping = looping; }
        public double GetCurrentTime() => time;
        public void Seek(double time) { this.time = time; }
    }

    public partial class MediaInfo
    {
        public double GetDuration() => 0;
    }

    public partial class MediaPlayer : MonoBehaviour
    {
        public MediaPlayerEvent Events { get; } = new MediaPlayerEvent();
        public MediaControl Control { get; } = new MediaControl();
        public MediaInfo Info { get; } = new MediaInfo();
        public bool Loop { get => Control.looping; set => Control.looping = value; }
        public MediaPathType MediaPathType { get; private set; }
        public string MediaPath { get; private set; }

        bool opening;
        bool autoPlay;

        /// <summary>Opens a file or URL; its events follow on the next frame, an error where a file is missing.</summary>
        public bool OpenMedia(MediaPathType pathType, string path, bool autoPlay = true)
        {
            MediaPathType = pathType;
            MediaPath = path;
            Control.time = 0;
            Control.playing = false;
            this.autoPlay = autoPlay;
            opening = true;
            return true;
        }

        public void Play() { Control.Play(); }

        void Update()
        {
            if (opening)
            {
                opening = false;
                string full = FullPath();
                if (string.IsNullOrEmpty(MediaPath) || (!full.Contains("://") && !File.Exists(full)))
                {
                    Events.Invoke(this, MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                    return;
                }
                Events.Invoke(this, MediaPlayerEvent.EventType.MetaDataReady, ErrorCode.None);
                Events.Invoke(this, MediaPlayerEvent.EventType.ReadyToPlay, ErrorCode.None);
                if (autoPlay)
                {
                    Control.Play();
                    Events.Invoke(this, MediaPlayerEvent.EventType.Started, ErrorCode.None);
                }
                Events.Invoke(this, MediaPlayerEvent.EventType.FirstFrameReady, ErrorCode.None);
            }
            else if (Control.playing)
            {
                Control.time += Time.deltaTime;
            }
        }

        string FullPath()
        {
            switch (MediaPathType)
            {
                case MediaPathType.RelativeToStreamingAssetsFolder: return Path.Combine(Application.streamingAssetsPath, MediaPath);
                case MediaPathType.RelativeToDataFolder: return Path.Combine(Application.dataPath, MediaPath);
                case MediaPathType.RelativeToPersistentDataFolder: return Path.Combine(Application.persistentDataPath, MediaPath);
                default: return MediaPath ?? "";
            }
        }
    }
}
