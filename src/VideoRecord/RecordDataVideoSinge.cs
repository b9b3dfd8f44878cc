/*
 * Binds one video clip to a scene renderer through a Unity VideoPlayer that is added on demand.
 * InitVideosComponent creates or updates the player and starts looping playback. Recording wraps
 * frame capture as follows: RecordVideoBefore stops and mutes the player and sets its speed to 0.
 * RecordVideoTickFrame then seeks to the video frame that matches each recording frame, and
 * RecordVideoAfter restores normal playback. DoBackPlayVideos removes the player component, and a
 * later InitVideosComponent builds it again.
 */
using System.Collections;
using ZalreRen;
using UnityEngine;
using UnityEngine.Video;

namespace VideoRecord
{
    public class RecordDataVideoSinge
    {
        public RecordDataAniModel belong;
        Renderer videoRenderer;
        public string url;
        public bool b_use_audio = true;
        VideoPlayer player;
        /// <summary>
        /// Filled in only right after Play is called, so GetVideoAllTime returns 0 until the video
        /// has started once.
        /// </summary>
        double all_time;
        public RecordDataVideoSinge(RecordDataAniModel belong, Renderer videoRenderer, string url, bool b_use_audio)
        {
            this.belong = belong;
            this.videoRenderer = videoRenderer;
            this.url = url;
            this.b_use_audio = b_use_audio;
        }
        public RecordDataVideoSinge Copy(RecordDataAniModel belong)
        {
            return new RecordDataVideoSinge(belong, videoRenderer, url, b_use_audio);
        }
        public bool CheckCanPlay()
        {
            if (player == null || string.IsNullOrEmpty(player.url))
            {
                return false;
            }
            return true;
        }
        //video--------------
        public double GetVideoAllTime()
        {
            return all_time;
        }
        /// <summary>
        /// The flag is stored even when no player exists yet, in which case it returns false. The
        /// stored flag is applied as the volume when InitVideosComponent creates the player.
        /// </summary>
        public bool SetUseAudio(bool b_use_audio)
        {
            if (this.b_use_audio == b_use_audio)
            {
                return false;
            }
            this.b_use_audio = b_use_audio;
            if (player == null)
            {
                return false;
            }
            player.SetDirectAudioVolume(0, this.b_use_audio == true ? 1 : 0);
            return true;
        }
        /// <summary>
        /// An existing player only has its url updated. Otherwise a VideoPlayer is added to the
        /// renderer's object, and nothing happens if the renderer is null. Both paths end in
        /// PlayVideo.
        /// </summary>
        public IEnumerator InitVideosComponent()
        {
            if (player != null)
            {
                if (player.url != url)
                {
                    player.url = url;
                }
            }
            else
            {
                if (videoRenderer == null)
                {
                    yield break;
                }
                player = UITools.AddMissingComponent<VideoPlayer>(videoRenderer.gameObject);
                player.playOnAwake = false;
                player.isLooping = true;

                // Video frames are written into the _BaseColorMap property of the renderer's
                // material instead of onto a separate target.
                player.renderMode = VideoRenderMode.MaterialOverride;
                player.targetMaterialRenderer = videoRenderer;
                player.targetMaterialProperty = "_BaseColorMap";
                player.url = url;

                player.playbackSpeed = 1;
                player.SetDirectAudioVolume(0, b_use_audio == true ? 1 : 0);
            }
            yield return PlayVideo();
        }
        public IEnumerator RecordVideoTickFrame(long framerate_index)
        {
            if (belong == null || player == null || string.IsNullOrEmpty(player.url))
            {
                yield break;
            }
            if (!player.isPrepared)
            {
                player.Prepare();
                yield return new WaitUntil(() => player.isPrepared);
            }
            if (player.frameCount == 0 || player.frameRate == 0 || belong.GetVideoFramerate() == 0)
            {
                yield break;
            }
            // Converts the recording frame to a video frame. For example, recording frame 100 at a
            // video rate of 25 with a 30 fps clip gives 100/25*30 = 120. With a 90-frame clip, 120
            // % 90 = 30, so the clip wraps around.
            long v = (long)Mathf.RoundToInt(framerate_index * 1.0f / belong.GetVideoFramerate() * player.frameRate);

            v = v % (long)player.frameCount;
            player.frame = v;
            if (player.isPlaying)
            {
                yield break;
            }
            player.Play();
            all_time = player.length;
        }
        /// <summary>
        /// Speed 0 and skipOnDrop off keep the player from advancing on its own, so only the seeks
        /// in RecordVideoTickFrame move it while frames are captured.
        /// </summary>
        public IEnumerator RecordVideoBefore()
        {
            if (player == null)
            {
                yield break;
            }

            player.Stop();
            player.skipOnDrop = false;
            player.SetDirectAudioVolume(0, 0);
            player.playbackSpeed = 0;
            yield break;
        }
        public IEnumerator RecordVideoAfter()
        {
            if (player == null)
            {
                yield break;
            }
            player.skipOnDrop = true;
            player.SetDirectAudioVolume(0, b_use_audio == true ? 1 : 0);
            player.playbackSpeed = 1;
            yield return PlayVideo();
        }
        /// <summary>
        /// The url is stored even without a player, but action runs only when a player exists and
        /// has received the new url.
        /// </summary>
        public IEnumerator SetURL(string url, System.Action action)
        {
            if (this.url == url)
            {
                yield break;
            }
            this.url = url;
            if (player == null)
            {
                yield break;
            }
            player.url = this.url;
            action?.Invoke();
        }
        IEnumerator PlayVideo()
        {
            if (player == null || string.IsNullOrEmpty(player.url))
            {
                yield break;
            }
            player.skipOnDrop = true;
            if (!player.isPrepared)
            {
                player.Prepare();
                yield return new WaitUntil(() => player.isPrepared);
            }
            if (player.length == 0)
            {
                yield break;
            }
            // The start point is set from the real-time clock modulo the clip length. For example,
            // 125.5 s into a 10 s clip starts at 5.5 s.
            player.time = Time.realtimeSinceStartupAsDouble % player.length;
            if (player.isPlaying)
            {
                yield break;
            }
            player.Play();
            all_time = player.length;
        }
        public void Stop()
        {
            if (player == null || string.IsNullOrEmpty(player.url))
            {
                return;
            }
            player.Stop();
        }
        /// <summary>
        /// Destroys the component rather than just stopping it, and clears the reference so
        /// InitVideosComponent creates a fresh player next time.
        /// </summary>
        public void DoBackPlayVideos()
        {
            if (player == null)
            {
                return;
            }
            Object.Destroy(player);
            player = null;
        }
    }
}
