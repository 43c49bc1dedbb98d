/*
 * Fills one row of a PVP leaderboard: a position badge or number, the player's score and name, and
 * tier icons looked up from StaticData.KPVPRankTableInfo by the player's exp. Init must be called
 * first. It stores the zero-based position and the PlayerPVPData and finds all child widgets
 * before SetRankCountShow and SetInfo write to them. HideLine also depends on the lookup done
 * there.
 */
using UnityEngine;
using Client;
using Logic;

public class PVPRanking : MonoBehaviour 
{
    /// <summary>
    /// 排名数
    /// </summary>
    private int iRankNumber;

    //玩家排名
    private UILabel m_PlayerRankingLabel;
    private UISprite m_PlayerRankingSprite;

    /// <summary>
    /// 呈现玩家数据物体
    /// </summary>
    private UILabel m_PlayerRankCountLabel;//积分
    private UISprite m_PlayerLine;//数据条
    private UILabel m_PlayerNameLabel;//玩家昵称
    private UISprite m_PlayerRankIcon;//玩家段位
    private UISprite m_PlayerRankLevelIcon;//玩家级别
    private PlayerPVPData m_PlayerData;
    /// <summary>
    /// 初始化排行榜上的玩家信息
    /// 包括等级，次数等，排名值
    /// </summary>
    /// <param name="iRankCount"></param>
    public void Init(int iRankCount,PlayerPVPData data)
    {
        iRankNumber = iRankCount;
        m_PlayerData = data;
        m_PlayerLine = UISystem.FindChildInGameObject<UISprite>(base.gameObject, "RankBackground");
        m_PlayerRankCountLabel = UISystem.FindChildInGameObject<UILabel>(base.gameObject, "PlayerRankCountLabel");//积分
        m_PlayerNameLabel = UISystem.FindChildInGameObject<UILabel>(base.gameObject, "PlayerNameLabel");//玩家昵称
        m_PlayerRankingLabel = UISystem.FindChildInGameObject<UILabel>(base.gameObject, "PlayerRankingLabel");
        m_PlayerRankingSprite = UISystem.FindChildInGameObject<UISprite>(base.gameObject, "PlayerRankingSprite");
        m_PlayerRankIcon = UISystem.FindChildInGameObject<UISprite>(base.gameObject, "PlayerRankIcon");//玩家段位
        m_PlayerRankLevelIcon = UISystem.FindChildInGameObject<UISprite>(base.gameObject, "PlayerRankLevelIcon");//玩家级别
        // SetRankCountShow runs after the lookups because it may change the background sprite of
        // m_PlayerLine.
        SetRankCountShow();
        SetInfo();
    }
    public void HideLine()
    {
        m_PlayerLine.gameObject.SetActive(false);
    }
    
    private void SetInfo() 
    {
        // The displayed score is iRankValue, while the tier below is chosen from iExp.
        m_PlayerRankCountLabel.text = m_PlayerData.iRankValue.ToString();
        m_PlayerNameLabel.text = m_PlayerData.sName;
        // Uses the row before the first row whose iScoreBottom exceeds iExp. With bottoms 0, 100
        // and 300 and an exp of 150, row 2 is the first above, so row 1's icon and level are
        // shown.
        for (int i = 0; i < StaticData.KPVPRankTableInfo.GetSize(); i++)
        {
            if (m_PlayerData.iExp < StaticData.KPVPRankTableInfo.At(i).iScoreBottom)
            {
                if (i - 1 >= 0)
                {
                    m_PlayerRankIcon.spriteName = StaticData.KPVPRankTableInfo.At(i - 1).sRankNumIcon;
                    m_PlayerRankLevelIcon.spriteName = StaticData.KPVPRankTableInfo.At(i - 1).iRankLevel.ToString();
                    break;
                }
                else if (i == 0) 
                {
                    m_PlayerRankIcon.spriteName = StaticData.KPVPRankTableInfo.At(i).sRankNumIcon;
                    m_PlayerRankLevelIcon.spriteName = "0";
                    break;
                }
            }
            else if(i + 1 == StaticData.KPVPRankTableInfo.GetSize() && m_PlayerData.iExp >= StaticData.KPVPRankTableInfo.At(i).iScoreBottom)
            {
                m_PlayerRankIcon.spriteName = StaticData.KPVPRankTableInfo.At(i).sRankNumIcon;
                m_PlayerRankLevelIcon.spriteName = StaticData.KPVPRankTableInfo.At(i).iRankLevel.ToString();
            }
        }
    }
    /// <summary>
    /// 设置排名信息
    /// </summary>
    private void SetRankCountShow() 
    {
        // Positions 0 to 2 get a medal sprite instead of a number: 0 gives "icon_no1", 1 gives
        // "icon_no2" and 2 gives "icon_no3". Positions 1 and 2 also swap the row background, while
        // position 0 keeps the prefab's.
        if (iRankNumber < 3)
        {
            m_PlayerRankingSprite.spriteName = "icon_no" + (iRankNumber + 1);
            m_PlayerRankingSprite.gameObject.SetActive(true);
            m_PlayerRankingLabel.gameObject.SetActive(false);
            if (iRankNumber == 1) 
            {
                m_PlayerLine.spriteName = "bottom_paihang_no2";
            }
            if (iRankNumber == 2) 
            {
                m_PlayerLine.spriteName = "bottom_paihang_no3";
            }
        }
        else
        {
            // From position 3 on, the one-based number is shown as text, so position 3 shows 4.
            m_PlayerRankingLabel.text = (iRankNumber + 1).ToString();
            m_PlayerRankingSprite.gameObject.SetActive(false);
            m_PlayerRankingLabel.gameObject.SetActive(true);
        }
    }
}
