/*
 * Resolution and duration picker for video generation. Each of the three resolution toggles and
 * four duration toggles stores its value when turned on and reports the current pair through
 * OnValueChangeEvent. SetConfig restores a saved pair without firing the toggle listeners, then
 * raises the event once. The defaults are 480p and 5 seconds, and Reset finds the toggles by path
 * under their group objects.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI.Ex;

public class UIAIToolVideoSet : MonoBehaviour
{
    [SerializeField] ToggleEx P480;
    [SerializeField] ToggleEx P720;
    [SerializeField] ToggleEx P1080;
    [SerializeField] ToggleEx L5s, L8s, L10s, L12s;
    public Action<string, int> OnValueChangeEvent;
    private string resolution = "480p";
    private int duration = 5;

    private void Reset()
    {
        P480 = transform.Find("分辨率/480P").GetComponent<ToggleEx>();
        P720 = transform.Find("分辨率/720P").GetComponent<ToggleEx>();
        P1080 = transform.Find("分辨率/1080P").GetComponent<ToggleEx>();
        L5s = transform.Find("视频时长/5秒").GetComponent<ToggleEx>();
        L8s = transform.Find("视频时长/8秒").GetComponent<ToggleEx>();
        L10s = transform.Find("视频时长/10秒").GetComponent<ToggleEx>();
        L12s = transform.Find("视频时长/12秒").GetComponent<ToggleEx>();
    }

    void Awake()
    {
        gameObject.AddComponent<AutoCloseRect>();
    }

    public void Start()
    {
        // Turning off is ignored, so a switch from one toggle to another reports once, from the
        // toggle that turned on.
        P480.onValueChanged.AddListener((value) => { if (value) { resolution = "480p".ToLower(); OnValueChangeEvent?.Invoke(resolution, duration); } });
        P720.onValueChanged.AddListener((value) => { if (value) { resolution = "720p".ToLower(); OnValueChangeEvent?.Invoke(resolution, duration); } });
        P1080.onValueChanged.AddListener((value) => { if (value) { resolution = "1080p".ToLower(); OnValueChangeEvent?.Invoke(resolution, duration); } });
        // Duration is stored in seconds; the resolution chosen earlier goes along with it in the
        // event.
        L5s.onValueChanged.AddListener((value) => { if (value) { duration = 5; OnValueChangeEvent?.Invoke(resolution, duration); } });
        L8s.onValueChanged.AddListener((value) => { if (value) { duration = 8; OnValueChangeEvent?.Invoke(resolution, duration); } });
        L10s.onValueChanged.AddListener((value) => { if (value) { duration = 10; OnValueChangeEvent?.Invoke(resolution, duration); } });
        L12s.onValueChanged.AddListener((value) => { if (value) { duration = 12; OnValueChangeEvent?.Invoke(resolution, duration); } });
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public (string resolution, int duration) GetConfig()
    {
        return (resolution, duration);
    }

    /// <summary>
    /// 初始化界面的时候显示已经出图的配置
    /// </summary>
    /// <param name="resolution"></param>
    /// <param name="duration"></param>
    internal void SetConfig(string resolution, int duration)
    {
        // Values are stored as given even when no toggle matches, such as "360p" or 6. The toggles
        // are then left as they were, but the value is still reported.
        this.resolution = resolution;
        this.duration = duration;
        // SetIsOnWithoutNotify keeps each toggle from raising its own event while the state is
        // restored.
        if (resolution == "480p") { P480.SetIsOnWithoutNotify(true); }
        if (resolution == "720p") { P720.SetIsOnWithoutNotify(true); }
        if (resolution == "1080p") { P1080.SetIsOnWithoutNotify(true); }
        if (duration == 5) { L5s.SetIsOnWithoutNotify(true); }
        if (duration == 8) { L8s.SetIsOnWithoutNotify(true); }
        if (duration == 10) { L10s.SetIsOnWithoutNotify(true); }
        if (duration == 12) { L12s.SetIsOnWithoutNotify(true); }
        // The restored pair goes out in a single notification.
        OnValueChangeEvent?.Invoke(resolution, duration);
    }
}
