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
        RelativeToStreamingAssetsFolder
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
            FinishedPlaying,
            Error
        }

        readonly List<Action<MediaPlayer, EventType, ErrorCode>> listeners = new List<Action<MediaPlayer, EventType, ErrorCode>>();

        public void AddListener(Action<MediaPlayer, EventType, ErrorCode> call) { listeners.Add(call); }

        internal void Invoke(MediaPlayer player, EventType type, ErrorCode code)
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
        public void Stop() { playing = false; }
        public bool IsPlaying() => playing;
        public void SetLooping(bool looping) { this.looping = looping; }
        public double GetCurrentTime() => time;
        public void Seek(double time) { this.time = time; }
    }

    public partial class MediaInfo
    {
        /// <summary>
        /// Always 0 in this stub, whereas AVPro Video gives the length of the opened media.
        /// </summary>
        public double GetDuration() => 0;
    }

    public partial class MediaPlayer : MonoBehaviour
    {
        public MediaPlayerEvent Events { get; } = new MediaPlayerEvent();
        public MediaControl Control { get; } = new MediaControl();
        public MediaInfo Info { get; } = new MediaInfo();
        public bool Loop { get => Control.looping; set => Control.looping = value; }
        MediaPathType pathType;
        string path;
        bool opening;
        bool autoPlay;

        /// <summary>Opens a file or URL; its events follow on the next frame, an error where a file is missing.</summary>
        public bool OpenMedia(MediaPathType pathType, string path, bool autoPlay = true)
        {
            this.pathType = pathType;
            this.path = path;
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
                if (string.IsNullOrEmpty(path) || (!full.Contains("://") && !File.Exists(full)))
                {
                    Events.Invoke(this, MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                    return;
                }
                if (autoPlay) Control.Play();
                Events.Invoke(this, MediaPlayerEvent.EventType.MetaDataReady, ErrorCode.None);
            }
            else if (Control.playing)
            {
                // Time grows without end here, so FinishedPlaying is never raised and looping
                // changes nothing. AVPro Video, by contrast, raises the event or wraps at the end
                // of the media.
                Control.time += Time.deltaTime;
            }
        }

        string FullPath()
        {
            return pathType == MediaPathType.RelativeToStreamingAssetsFolder ? Path.Combine(Application.streamingAssetsPath, path) : path ?? "";
        }
    }
}
