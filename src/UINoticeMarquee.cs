/*
 * Drives two overlays: a system notice whose label scrolls in two tweened stages and then hides,
 * and barrage messages cloned from a template that slide from right to left. FirstInit runs Init,
 * which finds the child objects and caches the label tween's start, so it must run before
 * SetMsgVisiable or SetBarrageMsg. The notice runs as a callback chain: SetMsgVisiable calls
 * SetNoticeTween; when the first tween finishes, TweenSecond runs; when the second finishes,
 * ResetPosition hides the notice. Breath keeps the notice background visible only while the data
 * manager reports a notice showing and the town UI is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class UINoticeMarquee : UIBase
{
    private UILabel m_Msg = null;
    private GameObject goNotice = null;
    public List<BarrageControl> barrageList = new List<BarrageControl>();
    private TweenAlpha goNoticeTween = null;
    private TweenPosition msgTextTween = null;
    GameObject barrageLabel = null;
    private float m_NoticeHalfLength;
    private float m_msgTextLength;
    private float m_DurationTime;
    /// <summary>
    /// Start position captured in Init and applied again to every notice.
    /// </summary>
    Vector3 m_msgTextTweenFrom = new Vector3();
    /// <summary>
    /// These delegates are kept so each callback can remove itself when it fires, which makes every
    /// stage run once per notice.
    /// </summary>
    EventDelegate FirstTweenEventDelegate = new EventDelegate();
    private TweenPosition SecondTween;
    EventDelegate SecondTweenEventDelegate = new EventDelegate();
    float m_Dealy;

    private UISprite m_TweenBg;

    public static string GetUIName_Impl()
    {
        return "UISystemNotice";
    }

    public override void FirstInit(params object[] arg)
    {
        m_bDestroy = false;
        Init();
    }

    public override void Breath()
    {
        // When no TownUI exists, the background alpha is left as it was.
        if (UISystem.IsUIExist<TownUI>())
        {
            if (Singleton<SystemNoticeDataMgr>.Instance.BIsShowing && UISystem.GetUI<TownUI>().gameObject.activeSelf)
                m_TweenBg.alpha = 1;
            else
                m_TweenBg.alpha = 0;
        }

    }
    protected override void Init()
    {
        base.Init();
        m_Msg = UISystem.FindChild<UILabel>(gameObject, "noticeTemplate/Bg/noticeText");
        goNotice = FindChild("noticeTemplate");
        goNotice.SetActive(false);
        goNoticeTween = UISystem.FindChild<TweenAlpha>(gameObject, "noticeTemplate/Bg");
        m_TweenBg = UISystem.FindChild<UISprite>(gameObject, "noticeTemplate/Bg");
        msgTextTween = m_Msg.GetComponent<TweenPosition>();
        m_msgTextTweenFrom = msgTextTween.from;
        barrageLabel = UISystem.FindChild(gameObject, "barrageArea/message").gameObject;
        m_NoticeHalfLength = Singleton<SystemNoticeDataMgr>.Instance.NoticeBGHalfLength;
        // The barrage area stays hidden until the first barrage message arrives.
        barrageLabel.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// durationTime sets the length of each of the two scroll stages, and SecondTweenDelay is the
    /// pause between them.
    /// </summary>
    public void SetMsgVisiable(string msg, float durationTime, float SecondTweenDelay = 5f)
    {
        m_DurationTime = durationTime;
        m_Msg.text = msg;
        m_Dealy = SecondTweenDelay;
        SetNoticeTween();
    }

    /// <summary>
    /// Barrages get a random y in the range -190 to 220. They spawn at x = limitX + 20 = 550 and
    /// travel to -530 minus the label width, so they leave the area completely.
    /// </summary>
    float randomTopY = 220;
    float randomBottomY = -190;
    float limitX = 530;
    float toPosition = -530;

    void SetNoticeTween()
    {
        goNotice.SetActive(true);

        if (goNoticeTween == null)
        {
            Log.Warning("goNoticeTween is null");
            return;
        }
        if (msgTextTween == null)
        {
            Log.Warning("goNoticeTween is null");
            return;
        }
        // A new notice arriving during stage two unhooks and disables that tween, so the earlier
        // message's ResetPosition cannot hide the new one.
        if (SecondTween != null)
        {
            SecondTween.RemoveOnFinished(SecondTweenEventDelegate);
            SecondTween.enabled = false;
            SecondTween.ResetToBeginning();
        }
        goNoticeTween.ResetToBeginning();
        msgTextTween.ResetToBeginning();

        goNoticeTween.PlayForward();

        // The width is read after the text is set, so it matches the new message.
        m_msgTextLength = m_Msg.localSize.x;

        msgTextTween.from = m_msgTextTweenFrom;
        // Stage one stops with the label's centre at minus half its width. For a label 300 wide
        // that is x = -150.
        msgTextTween.to = new Vector3(-m_msgTextLength / 2, 0, 0);
        msgTextTween.duration = m_DurationTime;
        msgTextTween.delay = 0f;
        msgTextTween.PlayForward();
        FirstTweenEventDelegate = EventDelegate.Add(msgTextTween.onFinished, TweenSecond);
    }

    void TweenSecond()
    {
        msgTextTween.RemoveOnFinished(FirstTweenEventDelegate);
        if (SecondTween == null)
        {
            // Created once on the label's own object and reused for later notices.
            SecondTween = msgTextTween.gameObject.AddComponent<TweenPosition>();
        }
        SecondTween.from = msgTextTween.to;
        // Stage two ends past the background's left edge. With a half-length of 400 and a label
        // 300 wide, it ends at x = -700.
        SecondTween.to = new Vector3(-m_NoticeHalfLength - m_msgTextLength, 0, 0);
        SecondTween.delay = m_Dealy;
        SecondTween.duration = m_DurationTime;
        SecondTween.PlayForward();
        SecondTweenEventDelegate = EventDelegate.Add(SecondTween.onFinished, ResetPosition);
    }

    void ResetPosition()
    {
        SecondTween.RemoveOnFinished(SecondTweenEventDelegate);
        goNotice.SetActive(false);

    }

    public void SetBarrageMsg(string msg)
    {

        barrageLabel.transform.parent.gameObject.SetActive(true);

        GameObject go = GameObject.Instantiate(barrageLabel) as GameObject;
        if (go == null)
        {
            Log.Error("msgLabel is null");
            return;
        }
        BarrageControl b = go.GetComponent<BarrageControl>();
        if (b == null)
        {
            Log.Error("component BarrageControl is null");
            return;
        }
        // Setting transform.parent keeps the world scale, so the local scale is set back to one.
        go.transform.parent = barrageLabel.transform.parent;
        go.transform.localScale = Vector3.one;
        b.Init(msg);


        CreateRandomPosition(b);
        // The barrage is added only after it is placed, so the placement check never compares it
        // with itself.
        barrageList.Add(b);

    }

    void CreateRandomPosition(BarrageControl temp)
    {

        float xRandom = limitX + 20;
        float yRandom = Random.Range(randomBottomY, randomTopY);

        for (int i = 0; i < barrageList.Count; i++)
        {

            // If the random y lies inside an earlier barrage's vertical extent and that barrage's
            // tail is left of limitX, the new message takes that barrage's row. Only the first
            // such barrage in list order is used.
            if (yRandom < barrageList[i].rightTopPoint.y && yRandom > barrageList[i].rightBottomPoint.y)
            {
                if (barrageList[i].transform.localPosition.x - barrageList[i].msgLabel.width < limitX)
                {
                    xRandom = limitX + 20;
                    yRandom = barrageList[i].transform.localPosition.y;


                    temp.transform.localPosition = new Vector3(xRandom, yRandom, 0);
                    temp.LabelTween.from = new Vector3(xRandom, yRandom, 0);
                    temp.LabelTween.to = new Vector3(toPosition - temp.msgLabel.width, yRandom, 0);
                    // Duration is a fixed 10 seconds, but the distance is 1080 plus the label
                    // width, so wider labels scroll faster.
                    temp.LabelTween.duration = 10;
                    temp.LabelTween.PlayForward();
                    return;
                }
            }


        }

        // No overlap was found, so the randomly chosen y is kept.
        xRandom = limitX + 20;
        temp.transform.localPosition = new Vector3(xRandom, yRandom, 0);
        temp.LabelTween.from = new Vector3(xRandom, yRandom, 0);
        temp.LabelTween.to = new Vector3(toPosition - temp.msgLabel.width, yRandom, 0);
        temp.LabelTween.duration = 10;
        temp.LabelTween.PlayForward();

    }
}
