/*
 * A collapsible section header that shows its title in every listed Text and shows or hides its
 * content objects. Clicking the header flips the open state; opening a section closes every open
 * sibling in the shared list, giving accordion behaviour. OnChangeOpenClose fires after each real
 * change, including sections closed this way, so layouts can be rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 标题
/// </summary>
public class UICheckBoxTitle : MonoBehaviour
{
    public Action OnChangeOpenClose;

    [SerializeField]
    private UIEventItem box_title;
    [SerializeField]
    private List<Text> texts;

    /// <summary>
    /// Shared list of the sections in one group; it may include this section, which is skipped.
    /// </summary>
    [SerializeField]
    private List<UICheckBoxTitle> borthers;
    [SerializeField]
    private List<GameObject> objs;

    [SerializeField]
    private bool b_open=false;//打开关闭

    /// <summary>
    /// When false the whole header object is deactivated and its content stays hidden, whatever
    /// b_open says.
    /// </summary>
    private bool b_show = true;// 标题显示干预

    /// <summary>
    /// Only stores the open flag; the visuals change on the next InitUI, such as the one Awake or
    /// the other Init runs.
    /// </summary>
    public void Init(bool b_open)
    {
        this.b_open = b_open;
    }

    private string title_info = "";
    private ScrollRect mScrollRect;

    private void Awake()
    {
        InitEvent();
        InitUI();
    }

    private void OnDestroy()
    {
        OnChangeOpenClose = null;
    }

    public void Init(string title_info,bool b_show, ScrollRect mScrollRect,List<UICheckBoxTitle> borthers)
    {
        this.title_info = title_info;
        this.b_show = b_show;
        this.mScrollRect = mScrollRect;
        this.borthers = borthers;
        InitUI();
    }

    private void InitUI()
    {
        this.gameObject.SetActive(b_show);

        if(objs!=null)
        {
            foreach(var a in objs)
            {
                // Content is visible only when the section is both open and shown.
                a.SetActive(b_open&&b_show);
            }
        }

        if(texts!=null)
        {
            for(int i=0;i<texts.Count;i++)
            {
                if (texts[i] == null)
                {
                    continue;
                }
                texts[i].text = title_info;
            }
        }
        box_title?.Init(b_open&&b_show);
        box_title?.SetScrollRect(mScrollRect);
    }

    private void InitEvent()
    {
        box_title.OnClickIcon = TouchClick;
    }

    private void TouchClick()
    {
        SetOpen(!b_open);
    }

    public void SetOpen(bool b)
    {
        // Returning on an unchanged value ends the recursion when siblings close one another and
        // keeps OnChangeOpenClose from firing without a change.
        if(b_open==b)
        {
            return;
        }
        b_open = b;

        if(b_open)
        {
            //触发其他的关闭
            if (borthers != null)
            {
                for (int i = 0; i < borthers.Count; i++)
                {
                    if (borthers[i] == null || borthers[i] == this)
                    {
                        continue;
                    }

                    if (borthers[i].b_open)
                    {
                        // Each closed sibling refreshes its own UI and raises its own
                        // OnChangeOpenClose before this section does.
                        borthers[i].SetOpen(false);
                    }
                }
            }
        }

        InitUI();

        OnChangeOpenClose?.Invoke();
    }

    public bool GetShow()
    {
        return b_show;
    }
    public bool GetIsOpen()
    {
        return b_open;
    }
}
