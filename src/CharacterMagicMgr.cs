/*
 * Holds the player's unlocked spells as a list searched linearly by spell ID, each with its level.
 * UpdateMagicData is where spells are added or levelled. It rejects ID/level pairs missing from
 * the magic table. For a spell first seen outside login, it records the spell as NewUnlockMagic
 * and queues the reward display on TownCmdMrg. Lookups give 0, 1 or null when nothing matches.
 */
using System.Collections.Generic;
using Client;
using Logic;

public class CharacterMagicMgr : Singleton<CharacterMagicMgr>
{
    private List<PlayerMagicData> m_MagicList = new List<PlayerMagicData>();
    private uint m_NewUnlockMagic;
    public uint NewUnlockMagic {
        get { return m_NewUnlockMagic; }
        set { m_NewUnlockMagic = value; }
    }

    public int GetMagicCnt() {
        return m_MagicList.Count;
    }

    public uint GetMagicIDByIndex(int index) {
        if (index < m_MagicList.Count) {
            return m_MagicList[index].uMagicID;
        }
        return 0;
    }

    public int GetMagicLevel(int index) {
        if (index < m_MagicList.Count) {
            return m_MagicList[index].iLevel;
        }
        return 0;
    }

    /// <summary>
    /// An unknown spell gives level 1, matching PlayerMagicData's default level, whereas
    /// GetMagicLevel by index gives 0 when out of range.
    /// </summary>
    public int GetMagicLevelByID(uint iTypeID)
    {
        for (int i = 0; i < m_MagicList.Count; i++)
        {
            if (m_MagicList[i].uMagicID == iTypeID)
            {
                return m_MagicList[i].iLevel;
            }
        }
        return 1;
    }

    public PlayerMagicData GetMagicDataByIndex(int index) {
        if (index < m_MagicList.Count) {
            return m_MagicList[index];
        }
        return null;
    }

    public PlayerMagicData GetMagicDataByID(uint magicID) {
        for (int i = 0; i < m_MagicList.Count; i++) {
            if (m_MagicList[i].uMagicID == magicID) {
                return m_MagicList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// For a spell already held, only the level is copied into the stored object and the passed
    /// object is discarded. The table check uses the new level, so a level missing from the table
    /// leaves the old one in place. Example: spell 5 stored at level 2 and data at level 3 present
    /// in the table gives a stored level of 3 and no reward display.
    /// </summary>
    public void UpdateMagicData(PlayerMagicData data, bool isLoginAdd = false) {
        if (data.uMagicID == 0) {
            return;
        }
        if (Logic.StaticData.KMagicalTableInfo.Get(data.uMagicID, data.iLevel) == null) {
            return;
        }
        for (int i = 0; i < m_MagicList.Count; i++) {
            if (m_MagicList[i].uMagicID == data.uMagicID) {
                m_MagicList[i].iLevel = data.iLevel;
                return;
            }
        }
        m_MagicList.Add(data);
        // When isLoginAdd is true the spell is added silently, with no NewUnlockMagic change and
        // no queued reward.
        if (!isLoginAdd) { 
            m_NewUnlockMagic = data.uMagicID;
            TownCmdMrg.Instance.AddCmd(TownCmdMrg.PriorityEnum.RewardUI, SingletonBehaviourGO<UpdateUI>.Instance.ShowRewardMagic);
        }
    }

    public bool IsMagicUnLock(uint iTypeID)
    {
        for (int i = 0; i < m_MagicList.Count; i++)
        {
            if (m_MagicList[i].uMagicID == iTypeID)
            {
                return true;
            }
        }
        return false;
    }

    public void Clear() {
        m_MagicList.Clear();
    }
}
