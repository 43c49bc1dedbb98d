/*
 * Drives three independent notice effects on one UI. A banner label slides 647 units right from
 * its start position, then hides its container and snaps back. A tip icon scales up, then drifts
 * up 80 units while fading, then resets. Two rolling text lines take each new string at slot 0,
 * push the older one to slot 1, and fade out by elapsed time in Update. Init must run before any
 * of these, since it caches the widgets and start positions they depend on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Client;

public class UISystemNotice : UIBase
{
    #region 成员
    private const float FHideTime = 0.5f;
    private const float FHoldTime = 1.5f;
    private const float DDisappearTime = 2.0f; //文字滚动渐出，副本开始的消息的持续时间
    private const float FAlphaTime = 1.0f;
    private const float FAlphaLastTime = 1f; //文字渐入持续时间
    private const int g_TxtCount = 2;

    private LinkedList<string> m_strList = new LinkedList<string>();

    private Vector3 start_Pos;
    private Vector3 tips_Pos;
    private Vector3 tips_Scale;
    private GameObject tweenPos;
    private UISprite TipsIcon;

    /// <summary>
    /// Slot 0 holds the newest line and slot 1 the one before it.
    /// </summary>
    private UILabel[] m_TextGrp = new UILabel[2]; //文字组件
    private UISprite[] m_TextBg = new UISprite[2]; //文字背景
    private DateTime[] m_TextTime = new DateTime[2]; //滚动文字时间
    #endregion
    #region 方法
    public static string GetUIName_Impl()
    {
        return "GameNoticeUI";
    }
    public override void FirstInit(params System.Object[] arg)
    { 
        m_bDestroy = false;
        Init();
    }
    protected override void Init()
    {
        base.Init();

        // Lines start fully transparent, so nothing shows until AddString sets alpha to 1.
        for (int i = 0; i < g_TxtCount; ++i)
        {
            m_TextGrp[i] = FindChild<UILabel>("runningTxt" + i);
            m_TextBg[i] = FindChild<UISprite>("textBg" + i);
            Color c1 = m_TextGrp[i].color;
            Color c2 = m_TextBg[i].color;
            c1.a = 0.0f;
            c2.a = 0.0f;
            m_TextGrp[i].color = c1;
            m_TextBg[i].color = c2;
        }
        TipsIcon = FindChild<UISprite>("TipsShow");
        // Rest position and scale are cached so SetTipsUnVisiable can restore them after each tip
        // animation.
        tips_Pos = TipsIcon.transform.localPosition;
        tips_Scale = TipsIcon.transform.localScale;

        tweenPos = FindChild("noticeText");
        // Start position is cached so the banner can return to it after each slide.
        start_Pos = tweenPos.transform.localPosition;
        // Hidden until a banner is requested. SetNoticeVisible toggles only the banner's container,
        // not this whole UI object.
        SetNoticeVisible(false);
    }

    public override void Initialization()
    {
        Init();
    }

    public void OnNoticeTweenFinished()
    {
        SetNoticeVisible(false);
        tweenPos.transform.localPosition = start_Pos;
    }

    /// <summary>
    /// Runs the slide over FAlphaTime seconds. The finished handler is added as one-shot, so it
    /// runs once per slide.
    /// </summary>
    public void SetNoticeTween(string msg)
    {
        if (tweenPos != null)
        {
            SetNoticeVisible(true);
            Vector3 tmpEndVec = start_Pos;
            tmpEndVec.x = start_Pos.x + 647.0f;
            tweenPos.GetComponent<UILabel>().text = msg;
            TweenPosition tp = TweenPosition.Begin(tweenPos, FAlphaTime, tmpEndVec);
            EventDelegate.Add(tp.onFinished, OnNoticeTweenFinished, true);
        }
    }

    /// <summary>
    /// Same slide, with a duration given by the caller.
    /// </summary>
    public void SetNoticeTween(string msg, float iDuration)
    {
        if (tweenPos != null)
        {
            SetNoticeVisible(true);
            Vector3 tmpEndVec = start_Pos;
            tmpEndVec.x = start_Pos.x + 647.0f;
            tweenPos.GetComponent<UILabel>().text = msg;
            TweenPosition tp = TweenPosition.Begin(tweenPos, iDuration, tmpEndVec);
            EventDelegate.Add(tp.onFinished, OnNoticeTweenFinished, true);
        }
    }

    /// <summary>
    /// Scales the icon to 1.2 over FHideTime. NextTween then moves it 80 units up over FHoldTime
    /// while fading alpha to 0 over FAlphaTime. When the move ends, SetTipsUnVisiable hides the
    /// icon and restores its position, scale and alpha.
    /// </summary>
    public void TipsShow(string name)
    {
        if (TipsIcon != null)
        {
            TipsIcon.gameObject.SetActive(true);
            TipsIcon.spriteName = name;
            TipsIcon.MakePixelPerfect();
            TweenScale ts = TweenScale.Begin(TipsIcon.gameObject, FHideTime, new Vector3(1.2f, 1.2f, 1.2f));
            EventDelegate.Add(ts.onFinished, NextTween);
        }
    }

    private void NextTween()
    {
        if (TipsIcon != null)
        {
            TweenPosition tp = TweenPosition.Begin(TipsIcon.gameObject, FHoldTime, new Vector3(tips_Pos.x, tips_Pos.y + 80, tips_Pos.z));
            TweenAlpha ta = TweenAlpha.Begin(TipsIcon.gameObject, FAlphaTime, 0.0f);
            EventDelegate.Add(tp.onFinished, SetTipsUnVisiable);
        }
    }

    private void SetTipsUnVisiable()
    {
        TipsIcon.gameObject.SetActive(false);
        TipsIcon.transform.localPosition = tips_Pos;
        TipsIcon.transform.localScale = tips_Scale;
        TipsIcon.alpha = 1.0f;
    }

    /// <summary>
    /// Reads active state two levels above the banner, which is the object SetNoticeVisible
    /// toggles.
    /// </summary>
    public bool IsNoticeVisible()
    {
        if (tweenPos != null)
        {
            return tweenPos.transform.parent.parent.gameObject.activeInHierarchy;
        }

        return false;
    }
    private void SetNoticeVisible(bool bShow)
    {
        if (tweenPos != null)
        {
            NGUITools.SetActive(tweenPos.transform.parent.parent.gameObject, bShow);
        }
    }

    /// <summary>
    /// Shifts every line down one slot, copying text, colors and timestamp, so a pushed line keeps
    /// its fade progress. It then writes the new string at slot 0, fully opaque, with the current
    /// time. The oldest line is dropped.
    /// </summary>
    public void AddString(string str)
    {
        for (int i = g_TxtCount - 1; i >= 1; --i)
        {
            m_TextGrp[i].text = m_TextGrp[i - 1].text;
            m_TextGrp[i].color = m_TextGrp[i - 1].color;
            m_TextBg[i].color = m_TextBg[i - 1].color;
            m_TextTime[i] = m_TextTime[i - 1];
        }

        m_TextGrp[0].text = str;
        Color c1 = m_TextGrp[0].color;
        Color c2 = m_TextBg[0].color;
        c1.a = 1.0f;
        c2.a = 1.0f;
        m_TextGrp[0].color = c1;
        m_TextBg[0].color = c2;
        m_TextTime[0] = DateTime.Now;
    }
    /// <summary>
    /// Each line stays fully visible for FAlphaLastTime seconds, then its alpha falls linearly over
    /// FAlphaTime, and its text is cleared after DDisappearTime. At 1.5 s alpha is 1 - (1.5 - 1) /
    /// 1 = 0.5. Past 2 s the text is emptied, and an empty line is skipped on later frames.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < g_TxtCount; ++i)
        {
            if (m_TextGrp[i] != null && !string.IsNullOrEmpty(m_TextGrp[i].text))
            {
                System.TimeSpan span = DateTime.Now - m_TextTime[i];
                if (span.TotalSeconds > DDisappearTime)
                {
                    m_TextGrp[i].text = string.Empty;
                }
                else
                {
                    if (span.TotalSeconds > FAlphaLastTime)
                    {
                        Color c1 = m_TextGrp[i].color;
                        Color c2 = m_TextBg[i].color;
                        c1.a = 1.0f - 1.0f * ((float)span.TotalSeconds - FAlphaLastTime) / FAlphaTime;
                        c2.a = 1.0f - 1.0f * ((float)span.TotalSeconds - FAlphaLastTime) / FAlphaTime;
                        m_TextGrp[i].color = c1;
                        m_TextBg[i].color = c2;
                    }
                }
            }
        }
    }
    #endregion
}
