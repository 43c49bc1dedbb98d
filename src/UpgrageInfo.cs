/*
 * Two card panels. UpgrageInfo slides in and out on y between the endpoints read from its
 * TweenPosition at Initialization. It also rotates its four CardUpInfo entries: each card tweens
 * to the previous card's position and rotation, and the cards stay unclickable until the last
 * card's rotation finishes. WarUnitCenter wraps three ArmsCardPro cards named CardArms0 to
 * CardArms2 and forwards per-index calls to them, ignoring indexes past the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 升级卡牌信息面板
/// </summary>
public class UpgrageInfo : MonoBehaviour
{
    private TweenPosition tweenInOut;
    private int iTypeID_T;
    private bool bWinShow;
    /// <summary>
    /// x holds the tween's original from.y (hidden) and y its to.y (shown).
    /// </summary>
    private Vector2 vcPoint = new Vector2(0, 0);
    private List<CardUpInfo> m_CardUpInfoUI = new List<CardUpInfo>();
    private int m_ICardDex = -1;

    public bool BWinShow
    {
        get { return bWinShow; }
        set { bWinShow = value; }
    }

    public int ICardDex
    {
        get { return m_ICardDex; }
        set { m_ICardDex = value; }
    }

    public void Initialization()
    {
        tweenInOut = gameObject.GetComponent<TweenPosition>();
        vcPoint.x = tweenInOut.from.y;
        vcPoint.y = tweenInOut.to.y;

        m_CardUpInfoUI.Add(UISystem.FindChildInGameObject<CardUpInfo>(gameObject, "CardUpgradeIconBtn1"));
        m_CardUpInfoUI.Add(UISystem.FindChildInGameObject<CardUpInfo>(gameObject, "CardUpgradeIconBtn2"));
        m_CardUpInfoUI.Add(UISystem.FindChildInGameObject<CardUpInfo>(gameObject, "CardUpgradeIconBtn3"));
        m_CardUpInfoUI.Add(UISystem.FindChildInGameObject<CardUpInfo>(gameObject, "CardUpgradeIconBtn4"));

        // Cards 3 and 4 are hidden but stay in the list, so PositionChange still rotates all four.
        UISystem.FindChildInGameObject(gameObject, "CardUpgradeIconBtn3").SetActive(false);
        UISystem.FindChildInGameObject(gameObject, "CardUpgradeIconBtn4").SetActive(false);

        for (int i = 0; i < m_CardUpInfoUI.Count; i++)
        {
            m_CardUpInfoUI[i].Initialization();
        }
    }

    /// <summary>
    /// 卡牌轮换位置
    /// </summary>
    public void PositionChange(GameObject go)
    {
        // Card i moves to card i-1's spot and card 0 wraps to the last. With four cards, 0 goes to
        // 3's spot, 1 to 0's, 2 to 1's and 3 to 2's.
        int count = m_CardUpInfoUI.Count;
        for (int i = 0; i < m_CardUpInfoUI.Count; i++)
        {
            int prev = i - 1;
            if (i == 0)
            {
                prev = m_CardUpInfoUI.Count - 1;
            }

            m_CardUpInfoUI[i].TwPosition.from.x = m_CardUpInfoUI[i].gameObject.transform.localPosition.x;
            m_CardUpInfoUI[i].TwPosition.to.x = m_CardUpInfoUI[prev].gameObject.transform.localPosition.x;
            m_CardUpInfoUI[i].TwPosition.duration = 0.3f;
            m_CardUpInfoUI[i].TwRotation.duration = 0.3f;
            m_CardUpInfoUI[i].TwRotation.from = m_CardUpInfoUI[i].gameObject.transform.localEulerAngles;
            m_CardUpInfoUI[i].TwRotation.to = m_CardUpInfoUI[prev].gameObject.transform.localEulerAngles;
        }

        // Every card's targets are set in the first loop before any tween starts, so each card
        // reads its neighbour's position before that neighbour moves.
        for (int i = 0; i < m_CardUpInfoUI.Count; i++)
        {
            m_CardUpInfoUI[i].TwRotation.ResetToBeginning();
            m_CardUpInfoUI[i].TwPosition.ResetToBeginning();
            m_CardUpInfoUI[i].TwPosition.PlayForward();
            m_CardUpInfoUI[i].TwRotation.PlayForward();
            // Colliders stay off during the move so clicks cannot start another rotation
            // mid-tween.
            m_CardUpInfoUI[i].BoxCollider.enabled = false;
        }

        // Only the last card's rotation callback is hooked. All rotations share the 0.3 s
        // duration, so this callback marks the end of the whole move.
        EventDelegate.Add(m_CardUpInfoUI[count - 1].TwRotation.onFinished, new EventDelegate.Callback(TweenFinish));
    }

    void TweenFinish()
    {
        // TweenFinish unhooks itself, so the next PositionChange adds a fresh callback.
        EventDelegate.Remove(m_CardUpInfoUI[m_CardUpInfoUI.Count - 1].TwRotation.onFinished, new EventDelegate.Callback(TweenFinish));
        for (int i = 0; i < m_CardUpInfoUI.Count; i++)
        {
            m_CardUpInfoUI[i].BoxCollider.enabled = true;
        }
    }

    /// <summary>
    /// 切换面板显示状态
    /// </summary>
    public void SwitchView(bool bShow)
    {
        // The tween is reset first so that it restarts from its from value.
        tweenInOut.ResetToBeginning();
        if (bShow)
        {
            tweenInOut.from.y = vcPoint.x;
            tweenInOut.to.y = vcPoint.y;
            tweenInOut.duration = 0.3f;
            tweenInOut.PlayForward();
            gameObject.GetComponent<Collider>().enabled = true;
        }
        else
        {
            // Hiding swaps the endpoints and plays forward again rather than playing in reverse.
            tweenInOut.from.y = vcPoint.y;
            tweenInOut.to.y = vcPoint.x;
            tweenInOut.duration = 0.3f;
            tweenInOut.PlayForward();
            // The panel's collider is enabled only while the panel is shown.
            gameObject.GetComponent<Collider>().enabled = false;
        }
        BWinShow = bShow;
    }

    public void Breath()
    {
        for (int i = 0; i < m_CardUpInfoUI.Count; i++)
        {
            m_CardUpInfoUI[i].RefreshBtnState();
        }
    }

    void OnPress(bool bPress)
    {
    }

    public void SetCardInfoByTypeID(int iTypeID, int iCardDex)
    {
        iTypeID_T = iTypeID;
        m_ICardDex = iCardDex;
    }
}

public class WarUnitCenter : MonoBehaviour
{
    /// <summary>
    /// This flag is static, so every WarUnitCenter instance shares it.
    /// </summary>
    private static bool m_bFirstOnClick = false;
    public static bool FirstOnClick
    {
        get { return WarUnitCenter.m_bFirstOnClick; }
        set { WarUnitCenter.m_bFirstOnClick = value; }
    }
    private GameObject m_FirstLightSP;

    public int frontClickCard = 10;

    private List<ArmsCardPro> m_ArmsCardList = new List<ArmsCardPro>();

    public void Initialization()
    {
        for (int i = 0; i < 3; ++i )
        {
            // Children named CardArms0 to CardArms2 are expected, and each card's list index is
            // passed to its Init.
            ArmsCardPro pro = UISystem.FindChildInGameObject<ArmsCardPro>(gameObject, "CardArms" + i);
            if (pro == null)
            {
                Log.Warning("找不到 CardArms" + i);
            }
           
            pro.Init(i);
            m_ArmsCardList.Add(pro);
           
        }
    }
   
    void OnDestroy()
    {


    }
    /// <summary>
    /// 设置 dex位置 卡牌的数量
    /// </summary>
    public void SetArmsNum(int dex, int iNum)
    {
        // Indexes at or past the count are ignored; a negative dex would throw from the list
        // indexer.
        if (dex < m_ArmsCardList.Count)
            m_ArmsCardList[dex].SetNumText(iNum.ToString());
    }

    public void ShowGoldTween(int index)
    {
        if (index < m_ArmsCardList.Count)
        {
            m_ArmsCardList[index].showTween();
        }
    }
    /// <summary>
    /// 设置界兵UI点亮状态
    /// </summary>
    public void SetCardLight()
    {         

    }
    
    /// <summary>
    /// 脱离选择状态
    /// </summary>
    public void CancelAllCardLight()
    {
        
    }
    /// <summary>
    /// 初始化界兵 界面的状态
    /// </summary>
    public void InitCardArms(int iIndex, int index, bool bShow)
    {
        if (index < m_ArmsCardList.Count)
        {
            m_ArmsCardList[index].SetCardInfo(iIndex, bShow);
        }

    }

    public bool IsGoldTweenBegin(int index, string text)
    {
        // An out-of-range index logs a warning and returns false.
        if (index < m_ArmsCardList.Count)
        {
            return m_ArmsCardList[index].IsTweenBegin(text);
        }
        else
        {
            Log.Warning("gameui card 索引越界 " + index);
        }
        return false;
    }
}
