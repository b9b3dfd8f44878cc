using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VideoRecord
{
    /// <summary>
    /// Exports one recording frame by frame: for each frame the recording camera takes the path
    /// pose, objects and embedded videos take that frame, and the camera renders it at the output
    /// size. Finish or cancel puts the scene back at the editor's current frame.
    /// </summary>
    public class Record
    {
        MonoBehaviour mono;
        Camera camera;
        Camera editor_camera;
        RecordData data;
        Coroutine coroutine;
        RenderTexture rt;
        List<RecordDataVideoSinge> videos = new List<RecordDataVideoSinge>();

        public Record(MonoBehaviour mono, Camera camera, Camera editor_camera, RecordData data)
        {
            this.mono = mono;
            this.camera = camera;
            this.editor_camera = editor_camera;
            this.data = data;
        }

        /// <summary>
        /// progress gets the share of frames done, from above 0 up to 1.
        /// </summary>
        public void CreateVideo(Action finish, Action<float> progress)
        {
            coroutine = mono.StartCoroutine(DoCreate(finish, progress));
        }

        public void CancelCreate(Action callback)
        {
            if (coroutine != null)
            {
                mono.StopCoroutine(coroutine);
                coroutine = null;
            }
            End();
            callback?.Invoke();
        }

        IEnumerator DoCreate(Action finish, Action<float> progress)
        {
            videos.Clear();
            data.FindRecordDataVideoSinges(ref videos);
            foreach (var item in videos)
            {
                yield return item.RecordVideoBefore();
            }

            // The key views were shot with the editor camera, so the recording sees them alike.
            if (editor_camera != null)
            {
                camera.fieldOfView = editor_camera.fieldOfView;
            }
            camera.rect = new Rect(0, 0, 1, 1);
            rt = Fun.GetTemporaryRenderTexture(data.GetResolutionyWidth(), data.GetResolutionyHeight());
            camera.targetTexture = rt;

            int all = data.GetVideoAllFramerate();
            Vector3 pos = camera.transform.position;
            Quaternion q = camera.transform.rotation;
            for (int i = 0; i < all; i++)
            {
                data.GetPathPossitonQuaternion(i, ref pos, ref q);
                camera.transform.position = pos;
                camera.transform.rotation = q;
                data.DoObjectAnimation(i);
                foreach (var item in videos)
                {
                    yield return item.RecordVideoTickFrame(i);
                }

                yield return new WaitForEndOfFrame();
                camera.Render();
                progress?.Invoke((i + 1) * 1f / all);
            }

            coroutine = null;
            End();
            finish?.Invoke();
        }

        void End()
        {
            if (rt != null)
            {
                if (camera != null)
                {
                    camera.targetTexture = null;
                }
                RenderTexture.ReleaseTemporary(rt);
                rt = null;
            }
            foreach (var item in videos)
            {
                mono.StartCoroutine(item.RecordVideoAfter());
            }
            videos.Clear();
            data.DoObjectAnimation(data.curent_framerate);
        }
    }
}
