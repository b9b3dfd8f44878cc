/*
 * Counts a Text up from startValue to targetValue on enter and back down on exit. Each step is
 * written as an integer, or with two decimals when targetValue's string form contains a dot.
 * SetValue loads both numbers from strings. If either string is longer than seven characters,
 * SetValue writes the target string straight to the Text and turns animation off until a shorter
 * pair arrives.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class ChartAnim_Value : AnimBase
{
    public bool isInt = true;

    public float targetValue = 1;
    public float startValue = 0;

    private Text text;


    private bool isOverflow;

    public void Awake()
    {
        text = GetComponent<Text>();
    }


    private string PrecisionCalculate(float fValue)
    {
        // For example, a targetValue of 12.5 prints with a dot, so steps show as 7.31; a
        // targetValue of 12 does not, so steps show as whole numbers.
        if (targetValue.ToString().Contains("."))
        {
            return "f" + 2;
        }
        else
        {
            return "f0";
        }
    }

    public void SetValue(string start, string target)
    {
        // For example, "12345678" has eight characters, so it is shown as is and PlayAnimation
        // returns early.
        if (start.Length > 7 || target.Length > 7)
        {
            isOverflow = true;
            if (target.Contains("."))
            {
                text.text = target;
            }
            else
            {
                text.text = target;
            }
        }
        else
        {
            isOverflow = false;
            // float.Parse uses the current culture and throws FormatException on text that is not
            // a number.
            startValue = float.Parse(start);
            targetValue = float.Parse(target);
        }
    }

    public override void EnterAnimation()
    {
        base.EnterAnimation();
        PlayAnimation(true);
    }

    public override void ExitAnimation()
    {
        base.ExitAnimation();
        PlayAnimation(false);
    }


    private void PlayAnimation(bool forward = true)
    {
        if (isOverflow)
        {
            return;
        }


        if (forward)
        {
            if (text == null)
            {
                return;
            }

            // The text shows the starting number while the delay runs.
            text.text = startValue.ToString();
            this.tween = DOVirtual.Float(startValue, targetValue, animTime, (fValue) =>
            {
                if (isInt)
                {
                    // The cast truncates toward zero, so 9.99 shows as 9 until the tween reaches
                    // 10.
                    text.text = ((int)fValue).ToString();
                }
                else
                {
                    text.text = fValue.ToString(PrecisionCalculate(targetValue));
                }
            }).SetDelay(enterDelayTime);
        }
        else
        {
            text.text = targetValue.ToString();
            this.tween = DOVirtual.Float(targetValue, startValue, animTime, (fValue) =>
            {
                if (isInt)
                {
                    text.text = ((int)fValue).ToString();
                }
                else
                {
                    text.text = fValue.ToString(PrecisionCalculate(startValue));
                }
            }).SetDelay(exitDelayTime);
        }
    }
}
