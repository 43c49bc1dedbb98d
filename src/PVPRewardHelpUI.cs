/*
 * Shows the league reward list together with the local player's own reward. Initialization finds
 * the widgets, wires the close button and calls Init. Init first fills the player's entry through
 * SetSelfReward, then clones the RewardInfo template once per StaticData.KLeagueRewardConfig row
 * into the scroll grid. The player's rank is read from key 0 of PVPRankDataMrg.PVPRankSelfIndex
 * and matched against each row's iRank.
 */
using System.Collections.Generic;
using UnityEngine;
using Client;
using Logic;

/// <summary>
/// Pvp奖励最后一天公布规则
/// </summary>


public class PVPRewardHelpUI : UIBase
{
    #region UIController
    private UISprite m_myRewardSprite;
    private UILabel m_myRewardDesc;
    private UILabel m_myRankLabel;
    private UILabel m_noRankLabel;
    private UIGrid m_RankRewardGrid;
    private UIButton m_CloseBtn;
    private GameObject m_RewardInfo;
    /// <summary>
    /// Holds every cloned reward row, in config order.
    /// </summary>
    private List<GameObject> RankRewardArray;
    #endregion
    public static new string GetUIName_Impl()
    {
        return "PVPUI/PvpRewardHelp";
    }

    public override void Show()
    {
        ShowBlur();
        base.Show();
    }
    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    public override void Initialization()
    {
        RankRewardArray = new List<GameObject>();
        m_myRewardSprite = UISystem.FindChild<UISprite>(this.gameObject, "MyReward/MyRewardSprite");
        m_myRewardDesc = UISystem.FindChild<UILabel>(this.gameObject, "MyReward/MyRewardDesc");
        m_myRankLabel = UISystem.FindChild<UILabel>(this.gameObject, "MyReward/MyRankLabel");
        m_noRankLabel = UISystem.FindChild<UILabel>(this.gameObject, "MyReward/noRankLabel");
        m_CloseBtn = UISystem.FindChild<UIButton>(this.gameObject, "CloseBtn");
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = CloseUI;

        m_RankRewardGrid = UISystem.FindChild<UIGrid>(this.gameObject, "pvpRewardDrag/Scroll View/Grid");
        m_RewardInfo = UISystem.FindChildInGameObject(this.gameObject, "RewardInfo");
        Init();
    }

    private void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<PVPRewardHelpUI>();
    }
    private void Init()
    {
        SetSelfReward();
        for(int i = 0; i < StaticData.KLeagueRewardConfig.GetSize();i++)
        {
            uint iItemID = StaticData.KLeagueRewardConfig.At(i).uItemID;
            string strRewardRank = StaticData.KLeagueRewardConfig.At(i).acRewardRank;
            string strItemName = StaticData.KLeagueRewardConfig.At(i).acItemName;
            // Clones copy the template's active state at the moment of Instantiate, which is why
            // the template is deactivated only after the loop.
            GameObject RankRewardNode = Instantiate(m_RewardInfo) as GameObject;
            RankRewardNode.name = "battleArray"  + i;
            RankRewardNode.transform.parent = m_RankRewardGrid.transform;
            // Reparenting keeps the world scale, so the local scale is reset to one to match the
            // grid.
            RankRewardNode.transform.localScale = Vector3.one;
            PvpRewardInfo temp = RankRewardNode.GetComponent<PvpRewardInfo>();
            temp.SetRewardInfo(iItemID, strRewardRank, strItemName, i);
            RankRewardArray.Add(RankRewardNode);
        }
        // Lays out all the new children at once, after every clone has been added.
        m_RankRewardGrid.Reposition();
        m_RewardInfo.SetActive(false);
    }
    private void SetSelfReward()
    {
        int iRank = 0;
        // When key 0 is missing, TryGetValue leaves iRank at 0, which takes the no-rank branch
        // below.
        Singleton<PVPRankDataMrg>.Instance.PVPRankSelfIndex.TryGetValue(0, out iRank);
        if (iRank < 1)
        {
            m_myRewardSprite.gameObject.SetActive(false);
            m_myRankLabel.gameObject.SetActive(false);
            m_noRankLabel.gameObject.SetActive(true);
            return;   
        }
        m_myRankLabel.text = string.Format("当前排名：{0}", iRank);
        // Picks the first row whose iRank is at or above the player's rank; with rows 1, 3 and 10,
        // a rank of 5 picks the row for 10. If no row qualifies, the sprite and description are
        // left as they were.
        for (int i = 0; i < StaticData.KLeagueRewardConfig.GetSize(); i++)
        {
            if (iRank <= StaticData.KLeagueRewardConfig.At(i).iRank)
            {
                uint iItemID = StaticData.KLeagueRewardConfig.At(i).uItemID;
                m_myRewardSprite.spriteName = StaticData.KItemsInfo.Get(iItemID).acIcon;
                m_myRewardDesc.text = StaticData.KLeagueRewardConfig.At(i).acItemName;
                break;
            }
        }
    }
}
