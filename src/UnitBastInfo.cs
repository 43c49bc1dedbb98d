/*
 * Base-info page of a unit card. InitLabel takes a unit ID and level. It fills attack, HP,
 * description, attack-speed text and range text, and sets up six rank badges with the unit's rank.
 * The page listens for "UpdateUnitRank" and, only for the unit shown, refreshes the badges and the
 * boosted stats. GoOnDestroy removes that listener.
 */
using UnityEngine;
using Table;
using Logic;

public class UnitBastInfo : CardInfoPageUI
{
    UILabel m_AttackLabel;
    UILabel m_HPLabel;
    UILabel m_AttackDistanceLabel;
    UILabel m_AttackCDLabel;
    UILabel m_DescribeLabel;
    int m_ID;
    int m_UnitLevel;
    int m_RankLevel;
    UnitBaseInfoSkill[] m_UnitBaseInfoSkill = new UnitBaseInfoSkill[6];

    public override void Initialization()
    {
        base.Initialization();

        m_AttackLabel = FindChild<UILabel>("AttackLabel");
        m_HPLabel = FindChild<UILabel>("HPLabel");
        m_AttackDistanceLabel = FindChild<UILabel>("AttackDistanceLabel");
        m_AttackCDLabel = FindChild<UILabel>("AttackCDLabel");
        m_DescribeLabel = FindChild<UILabel>("DescribeLabel");
        // Binds children "RankLevel1" to "RankLevel6". Badge i later gets colour tier i.
        for (int i = 1; i <= 6; i++)
        {
            m_UnitBaseInfoSkill[i - 1] = FindChild<UnitBaseInfoSkill>("RankLevel" + i); 
            m_UnitBaseInfoSkill[i - 1].Initialization();
        }
        Messenger.AddListener<int>("UpdateUnitRank", UpdateSkillInfo);
    }

    public void GoOnDestroy()
    {
        Messenger.RemoveListener<int>("UpdateUnitRank", UpdateSkillInfo);
    }

    public void InitLabel(int ID, int iUnitLevel)
    {
        m_ID = ID;
        m_UnitLevel = iUnitLevel;
        // The rank must be set before SetBaseLabel, which reads that rank's star row.
        InitSkillInfo();
        SetBaseLabel();
        m_DescribeLabel.text = StaticData.KUnitTableInfo.Get(m_ID).sDesc;

        string AttackCD;
        string AttackDistance;
        int Temp = StaticData.KUnitTableInfo.Get(m_ID).iAttackCD;
        // Attack CD of 1000 or less reads "fast", 1001 to 1599 "medium", and 1600 or more "slow".
        if(Temp <= 1000)
        {
            AttackCD = "快";
        }
        else if (Temp > 1000 && Temp < 1600)
        {
            AttackCD = "中";
        }
        else
        {
            AttackCD = "慢";
        }
        
        int count = StaticData.KUnitTableInfo.Get(m_ID).iAttackDis;
        // A range of 100 or less is tagged melee and anything above is ranged. For example, 150
        // gives "150码(远程)".
        if(count <= 100)
        {
            AttackDistance = count + "码(近战)";
        }
        else
        {
            AttackDistance = count + "码(远程)";
        }
        
        m_AttackCDLabel.text = AttackCD;
        m_AttackDistanceLabel.text = AttackDistance;
    }

    void SetBaseLabel()
    {
        // Unlocked units get the current rank's first buff added as a percentage. A buff damage of
        // 20 and base attack of 105 give 1.2 × 105, cast to int as 126. Locked units show the
        // plain level values.
        if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(m_ID))
        {
            int TempID = (int)StaticData.KUnitStarTable.Get(m_ID, m_RankLevel).uBuffID1;
            int iBufferDamage = StaticData.KBufferTableInfo.Get(TempID).iBufferDamage;
            float fRatio = 1 + iBufferDamage * 1.0f / 100f;
            m_AttackLabel.text = (int)(StaticData.KUnitLevelTableInfo.Get(m_ID, m_UnitLevel).iAttackNum * fRatio) + "";
            m_HPLabel.text = (int)(StaticData.KUnitLevelTableInfo.Get(m_ID, m_UnitLevel).iHp * fRatio) + "";
        }
        else
        {
            m_AttackLabel.text = StaticData.KUnitLevelTableInfo.Get(m_ID, m_UnitLevel).iAttackNum + "";
            m_HPLabel.text = StaticData.KUnitLevelTableInfo.Get(m_ID, m_UnitLevel).iHp +"";
        }
    }
    void UpdateSkillInfo(int UnitID)
    {
        if (m_ID == UnitID)
        {
            InitSkillInfo();
            SetBaseLabel();
        }
    }

    void InitSkillInfo()
    {
        if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(m_ID))
        {
            m_RankLevel = Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)m_ID);
            // A rank of 0 means the player has no recorded rank, so the unit's initial rank is
            // used, the same as for a locked unit.
            if (m_RankLevel == 0)
            {
                m_RankLevel = StaticData.KUnitTableInfo.Get(m_ID).iInitRank;
            }
        }
        else
        {
            m_RankLevel = StaticData.KUnitTableInfo.Get(m_ID).iInitRank;
        }
        for (int i = 1; i <= 6; i++)
        {
            m_UnitBaseInfoSkill[i - 1].Init(i, m_ID, m_RankLevel);
        }
    }
}
