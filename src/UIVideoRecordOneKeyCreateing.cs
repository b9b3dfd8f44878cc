/*
 * Shows the video-generation step of one-key recording. When the owner is in the creating state,
 * it waits one frame, resets the viewport with zero margins, clones the record camera and starts a
 * VideoRecord.Record that produces the video. Progress callbacks drive the slider and percentage
 * text. Completion or cancel destroys the cloned camera, drops the record and raises
 * ActionExitCreate. record and temp_camera together act as a busy flag, so activating the panel
 * again during an export starts nothing new.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;
using VideoRecord;

/// <summary>
/// 视频录制一键录制界面--生成视频
/// </summary>
public class UIVideoRecordOneKeyCreateing : MonoBehaviour
{
    public Action ActionExitCreate;

    /// <summary>
    /// Serves only as a template: each export instantiates a copy and destroys it when the export
    /// finishes or is cancelled.
    /// </summary>
    [SerializeField] private Camera record_camera;

    [SerializeField] private Slider slider;
    [SerializeField] private Text text;

    [SerializeField] private Button btn_cancel;


    private UIVideoRecordOneKey belong;
    private EditorControlMng con;

    private VideoRecord.Record record;

    private Camera temp_camera;

    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionExitCreate = null;
    }
    public void Init(UIVideoRecordOneKey belong)
    {
        this.belong = belong;
        if (this.belong != null)
        {
            con = this.belong.con;
        }
        InitUI();
    }


    private void InitUI()
    {
        bool b_show = CheckShow();
        gameObject.SetActive(b_show);
        if (!b_show)
        {
            return;
        }

        DoExport();



    }

    private bool CheckShow()
    {
        if (belong == null)
        {
            return false;
        }

        if (belong.state != UIVideoRecordOneKey.OneKeyState.e_createing)
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// Expects f in the range 0..1; for example, 0.4567 shows as 45.7% with one decimal.
    /// </summary>
    public void SetProgress(float f)
    {
        slider.value = f;
        text.text = (f * 100.0f).ToString("f1") + "%";

    }


    private void DoExport()
    {
        // Returns without starting a second export while one is still in progress.
        if (record != null || temp_camera != null)
        {
            return;
        }

        if (belong == null)
        {
            return;
        }

        if (belong.data == null)
        {
            return;
        }

        // Stopping coroutines drops any pending delayed start, so only one Wiat callback can begin
        // an export.
        StopAllCoroutines();
        StartCoroutine(Wiat(() =>
        {
            // Zero margins give the recording a full viewport for the chosen aspect ratio.
            InitCameraRectFree(0, 0, 0, 0);


            temp_camera = GameObject.Instantiate(record_camera.gameObject).GetComponent<Camera>();

            // The controller's own Camera is passed alongside the clone, together with the
            // recording data.
            Camera main_camera = con.GetComponent<Camera>();
            record = new Record(this, temp_camera, main_camera, belong.data);
            record.CreateVideo(() =>
            {
                GameObject.Destroy(temp_camera.gameObject);
                temp_camera = null;
                record = null;
                ActionExitCreate?.Invoke();
            }, (float fl) =>
            {
                SetProgress(fl);
            });
        }));
    }

    /// <summary>
    /// Defers the action until the next frame after activation.
    /// </summary>
    private IEnumerator Wiat(Action action)
    {
        yield return null;
        action?.Invoke();
    }


    /// <summary>
    /// Uses the same aspect-ratio-to-viewport mapping as the template panel; unmatched types keep
    /// the full rect (0,0,1,1).
    /// </summary>
    private void InitCameraRectFree(float top, float down, float left, float right)
    {
        if (con == null)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }


        Rect rect = new Rect(0, 0, 1, 1);
        switch (belong.data.GetRecordResolutionyBLType())
        {
            case VideoRecord.RecordResolutionyBLType.e_16_9:
                {
                    rect = Render.Help.GetCameraRect(16, 9, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_9_16:
                {
                    rect = Render.Help.GetCameraRect(9, 16, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_4_3:
                {
                    rect = Render.Help.GetCameraRect(4, 3, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_3_4:
                {
                    rect = Render.Help.GetCameraRect(3, 4, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_1_1:
                {
                    rect = Render.Help.GetCameraRect(1, 1, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_2_1:
                {
                    rect = Render.Help.GetCameraRect(2, 1, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_equipment:
                {
                    rect = Render.Help.GetCameraRect(Screen.width, Screen.height, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_custom:
                {
                    rect = Render.Help.GetCameraRect(belong.data.GetResolutionyWidth(), belong.data.GetResolutionyHeight(), top, down, left, right);
                }
                break;

        }

        con.FunRecordActionUpdatCameraRect(rect);

    }

    private void InitEvent()
    {
        btn_cancel.onClick.AddListener(FunClickCancel);
    }

    /// <summary>
    /// Ignored when no export is running. Cleanup waits until Record reports the cancel through its
    /// callback, matching the completion path.
    /// </summary>
    private void FunClickCancel()
    {
        if (record == null)
        {
            return;
        }


        record.CancelCreate(() =>
        {
            if (temp_camera != null)
            {
                GameObject.Destroy(temp_camera.gameObject);
                temp_camera = null;
            }
            record = null;
            ActionExitCreate?.Invoke();
        });
    }
}
