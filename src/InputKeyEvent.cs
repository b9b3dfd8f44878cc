/*
 * Polls Unity's keyboard state and forwards each key or chord to an optional callback. CheckEvents
 * is meant to be called once per frame. The GetKey callbacks fire on every frame the key is held,
 * and the KeyDown and KeyUp ones only in the frame the state changes. Nothing fires while a UI
 * InputField has focus or while GuideManager reports IsGuide. Callers subscribe by assigning the
 * public Action fields, and unassigned ones are skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;

public class InputKeyEvent
{
    /// <summary>
    /// Tab is the only key that reports both its press and its release.
    /// </summary>
    public Action ActionInputKeyDown_Tab = null;
    public Action ActionInputKeyUp_Tab = null;

    /// <summary>
    /// Held-key callbacks that repeat every frame. Each arrow key shares one callback with its WASD
    /// counterpart.
    /// </summary>
    public Action ActionInputKey_A_or_LeftArrow = null;
    public Action ActionInputKey_D_or_RightArrow = null;
    public Action ActionInputKey_W_or_UpArrow = null;
    public Action ActionInputKey_S_or_DownArrow = null;
    public Action ActionInputKey_Q = null;
    public Action ActionInputKey_E = null;
    public Action ActionInputKey_Z = null;
    public Action ActionInputKey_C = null;

    public Action ActionInputKeyDown_R = null;
    public Action ActionInputKeyDown_F = null;
    public Action ActionInputKeyDown_G = null;
    public Action ActionInputKeyDown_Escape = null;
    public Action ActionInputKeyDown_Delete = null;
    public Action ActionInputKeyDown_Space = null;
    public Action ActionInputKeyDown_Return = null;

    public Action ActionInputKey_Control_KeyDown_Z = null;
    public Action ActionInputKey_Control_KeyDown_Y = null;
    public Action ActionInputKey_Control_KeyDown_C = null;

    public void CheckEvents()
    {
        // While an InputField is selected every key is ignored, including the Tab release.
        if (null != EventSystem.current && null != EventSystem.current.currentSelectedGameObject &&
            null != EventSystem.current.currentSelectedGameObject.GetComponent<InputField>())
        {
            return;
        }
        if (null != GuideManager.Instance && GuideManager.Instance.IsGuide) return;

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            ActionInputKeyDown_Tab?.Invoke();
        }

        if (Input.GetKeyUp(KeyCode.Tab))
        {
            ActionInputKeyUp_Tab?.Invoke();
        }

        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            ActionInputKey_A_or_LeftArrow?.Invoke();
        }

        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            ActionInputKey_D_or_RightArrow?.Invoke();
        }

        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            ActionInputKey_W_or_UpArrow?.Invoke();
        }

        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            ActionInputKey_S_or_DownArrow?.Invoke();
        }

        if (Input.GetKey(KeyCode.Q))
        {
            ActionInputKey_Q?.Invoke();
        }

        if (Input.GetKey(KeyCode.E))
        {
            ActionInputKey_E?.Invoke();
        }

        if (Input.GetKey(KeyCode.Z))
        {
            ActionInputKey_Z?.Invoke();
        }

        if (Input.GetKey(KeyCode.C))
        {
            ActionInputKey_C?.Invoke();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            ActionInputKeyDown_R?.Invoke();
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            ActionInputKeyDown_F?.Invoke();
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            ActionInputKeyDown_G?.Invoke();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ActionInputKeyDown_Escape?.Invoke();
        }

        if (Input.GetKeyDown(KeyCode.Delete))
        {
            ActionInputKeyDown_Delete?.Invoke();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            ActionInputKeyDown_Space?.Invoke();
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            ActionInputKeyDown_Return?.Invoke();
        }

        // The chords are checked after the single keys, so Ctrl+Z or Ctrl+C in the same frame also
        // invokes ActionInputKey_Z or ActionInputKey_C. The else-if chain fires at most one chord
        // per frame, trying Z first, then Y, then C.
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (Input.GetKeyDown(KeyCode.Z))
            {
                ActionInputKey_Control_KeyDown_Z?.Invoke();
            }
            else if (Input.GetKeyDown(KeyCode.Y))
            {
                ActionInputKey_Control_KeyDown_Y?.Invoke();
            }
            else if (Input.GetKeyDown(KeyCode.C))
            {
                ActionInputKey_Control_KeyDown_C?.Invoke();
            }
        }
    }
}
