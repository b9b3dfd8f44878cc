/*
 * Watches the screen each frame and broadcasts changes. Size changes are held back by a one-second
 * coroutine and then published through ChangeScreenSize. When the width-to-height ratio has moved
 * by more than 0.01, they are also published through ChangeScreenRatio with the nearest of six
 * known ratios. Orientation changes are raised at once through ChangeScreenOrientation. Other
 * components reach this through the static Instance, which the first instance to wake claims.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ScreenAdaptEvent : MonoBehaviour
{
    public System.Action<ScreenAdapt.ScreenRatioEnum> ChangeScreenRatio;
    public System.Action<Vector2Int> ChangeScreenSize;

    public static ScreenAdaptEvent Instance;

    private Vector2Int lastScreenSize = Vector2Int.zero;

    private float fScreenRatio;

    /// <summary>
    /// Indexed by the enum's underlying value: SetRatioEnum casts each index straight to
    /// ScreenRatioEnum, so this order must match the enum and the array needs at least as many
    /// entries as the enum has values.
    /// </summary>
    private float[] fScreenRatioArr = { 1.3333f, 0.75f, 1.7778f, 0.5625f, 1.6f, 0.625f };

    public float fUIScaleValue=1;

    public ScreenAdapt.ScreenRatioEnum ratioEnum;
    private ScreenOrientation currScreenOrientation;
    
    /// <summary>
    /// 方向变化通知
    /// </summary>
    public System.Action<ScreenOrientation> ChangeScreenOrientation;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Update()
    {
        // lastScreenSize starts at zero, so the first frame always counts as a size change.
        if (lastScreenSize.x != Screen.width || lastScreenSize.y != Screen.height)
        {
            lastScreenSize = new Vector2Int(Screen.width, Screen.height);
            
            Delay(1.0f, EventResponse);
        }
        if (UnityEngine.Screen.orientation != currScreenOrientation)
        {
            Debug.Log("屏幕发生翻转！=" + UnityEngine.Screen.orientation.ToString());
            currScreenOrientation = UnityEngine.Screen.orientation;
            ChangeScreenOrientation?.Invoke(currScreenOrientation);
        }
    }

    bool isWait;
    private void Delay(float seconds, Action onFinished)
    {
        // While a wait is pending, further requests are dropped. The callback reads lastScreenSize
        // when it fires, so a burst of resizes within the second is reported once, with the latest
        // size.
        if (isWait)
        {
            return;
        }
        isWait = true;
        StartCoroutine(DelayCoroutione(seconds, onFinished));
    }

    private IEnumerator DelayCoroutione(float seconds, Action onFinished)
    {
        yield return new WaitForSeconds(seconds);
        onFinished();
        isWait = false;
    }


    private void SetRatioEnum(float fValue)
    {
        // tempValue starts at 1, so a ratio farther than 1 from every entry falls back to
        // Screen4To3. For example, 2560×1080 gives 2.370: no entry is within 0.01, and the closest
        // is 1.7778 at distance 0.593, so index 2 is chosen. A ratio of 3.0 is more than 1 from
        // all entries and stays Screen4To3.
        float tempValue = 1;
        ScreenAdapt.ScreenRatioEnum tempRatioEnum = ScreenAdapt.ScreenRatioEnum.Screen4To3;

        Array array = System.Enum.GetValues(typeof(ScreenAdapt.ScreenRatioEnum));
        for (int i = 0; i < array.Length; i++)
        {
            if (Math.Abs(fValue - fScreenRatioArr[i])<0.01f)
            {
                ratioEnum = (ScreenAdapt.ScreenRatioEnum)i;
                return;
            }
            
            if (Math.Abs(fValue - fScreenRatioArr[i]) < tempValue)
            {
                tempValue = Math.Abs(fValue - fScreenRatioArr[i]);
                tempRatioEnum = (ScreenAdapt.ScreenRatioEnum)i;
            }
        }
        ratioEnum = tempRatioEnum;
    }

    private void EventResponse()
    {
        if (ChangeScreenSize != null)
        {
            ChangeScreenSize(lastScreenSize);
        }
        // fScreenRatio starts at 0, so the first response always raises ChangeScreenRatio. After
        // that, resizes that keep the ratio within 0.01 raise only ChangeScreenSize.
        if (ChangeScreenRatio != null && Math.Abs(fScreenRatio - UnityEngine.Screen.width * 1f / UnityEngine.Screen.height) > 0.01f) //120 / 111 黑边 
        {
            fScreenRatio = UnityEngine.Screen.width * 1f / UnityEngine.Screen.height;
            SetRatioEnum(fScreenRatio);
            ChangeScreenRatio(ratioEnum);
        }
    }


    /// <summary>
    /// 是否海螺屏幕
    /// </summary>
    /// <returns></returns>
    public bool IsSeaScreen()
    {
        // Returns false whatever device model is read here.
        string sDeviceName = SystemInfo.deviceModel;
        return false;
    }
}
