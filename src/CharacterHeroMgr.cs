/*
 * Keeps the player's owned heroes in a list searched linearly by HeroID, next to two table-derived
 * ID lists: every hero and the heroes still locked. InitHeroList fills both ID lists from the hero
 * table, and AddHeroData removes an ID from the locked list as it stores the hero. Running
 * InitHeroList after heroes are added would therefore put their IDs back on the locked list.
 * New-hero IDs are kept in a separate list and written out through PersistenceDataMgr whenever
 * they change. IsEquipCanLevelUp checks hero level, item counts, gold and account level for an
 * equipment upgrade.
 */
using System;
using System.Collections.Generic;
using Client;
using Logic;
using Table;

public class CharacterHeroMgr : Singleton<CharacterHeroMgr> {
    /// <summary>
    /// Owned heroes, with at most one entry per HeroID because AddHeroData checks before adding.
    /// Clear empties only this list and leaves the all, locked and new-hero lists as they were.
    /// </summary>
    private List<PlayerHeroData> m_HeroList = new List<PlayerHeroData>();
    private List<int> m_ALLHeroList = new List<int>();
    private List<int> m_LockHeroList = new List<int>();
    private List<int> m_NewHero = new List<int>();
    /// <summary>
    /// NewHero, GetNewHero and SetNewHero all reach the same field; replacing the list through them
    /// does not trigger a persistence write, unlike AddNewHero and RemoveNewHero.
    /// </summary>
    public List<int> NewHero {
        get { return m_NewHero;}
        set { m_NewHero = value;}
    }
    public void SetNewHero(List<int> data) {
        m_NewHero = data;
    }
    public List<int> GetNewHero
    {
        get {return m_NewHero;}
    }
    public List<int> LockHeroList {
        get { return m_LockHeroList;}
        set { m_LockHeroList = value;}
    }
    public List<int> ALLHeroList {
        get { return m_ALLHeroList;}
        set { m_ALLHeroList = value;}
    }
    /// <summary>
    /// Writes user data only when the list actually changed, so removing an absent ID, or adding
    /// one already present in AddNewHero, costs no write.
    /// </summary>
    public void RemoveNewHero(int ID) {
        if (m_NewHero.Contains(ID)) {
            this.m_NewHero.Remove(ID);
            Singleton<PersistenceDataMgr>.Instance.WriteUserData(WriteDateType.WDT_NewHero);
        }
    }
    public void AddNewHero(int ID) {
        if (!m_NewHero.Contains(ID)) {
            m_NewHero.Add(ID);
            Singleton<PersistenceDataMgr>.Instance.WriteUserData(WriteDateType.WDT_NewHero);
        }
    }
    /// <summary>
    /// Returns true only if every check passes: the hero is owned, the equipment and its next-level
    /// record exist, each needed item is held in enough quantity, gold covers the cost, and both
    /// hero and account levels are high enough. With the default HeroId of 0 the result is always
    /// false, since AddHeroData never stores a hero with ID 0. Example: item 1 needs 5, the player
    /// holds 3, so the result is false.
    /// </summary>
    public bool IsEquipCanLevelUp(uint equipID,uint HeroId = 0)
    {
        if (GetPlayerHeroByID(HeroId) == null)
        {
            return false;
        }
        HeroEquip equip = StaticData.KHeroEquipTableInfo.Get(equipID);
        if (equip == null)
        {
            return false;
        }
        // Equipment whose uNextID has no table record is at its top level, so it reports false.
        HeroEquip equipx = StaticData.KHeroEquipTableInfo.Get(equip.uNextID);
        if (equipx == null)
        {
            return false;
        }
        // A cost slot is skipped when either its item ID or its count is 0. For instance, ID 12
        // with count 0 means no item is needed.
        if (equip.uCostItem1ID != 0 && equip.iCostItem1Num != 0)
        {
            int cnt1 = ItemDataManager.GetItemNumFromIID(equip.uCostItem1ID);
            if (cnt1 < equip.iCostItem1Num) { return false; }
        }
        if (equip.uCostItem2ID != 0 && equip.iCostItem2Num != 0)
        {
            int cnt2 = ItemDataManager.GetItemNumFromIID(equip.uCostItem2ID);
            if (cnt2 < equip.iCostItem2Num) { return false; }
        }
        if (equip.uCostItem3ID != 0 && equip.iCostItem3Num != 0)
        {
            int cnt3 = ItemDataManager.GetItemNumFromIID(equip.uCostItem3ID);
            if (cnt3 < equip.iCostItem3Num) { return false; }
        }
        if (Singleton<CharacterDataMgr>.Instance.GetGold() < equip.iCostGold)
        {
            return false;
        }

        int lev = GetPlayerHeroByID(HeroId).Level;
        if (lev < equip.iHeroLevel)
        {
            return false;
        }
        int leve = Singleton<CharacterDataMgr>.Instance.GetLevel();
        if (leve < equip.iAccountLevel)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Both ID lists are cleared and refilled in table order. Every hero starts out locked until
    /// AddHeroData unlocks the ones the player owns.
    /// </summary>
    public void InitHeroList()
    {
        ALLHeroList.Clear();
        LockHeroList.Clear();
        for (int i = 0; i < Logic.StaticData.KHeroTableInfo.GetSize(); i++)
        {
            int id = Logic.StaticData.KHeroTableInfo.At(i).iHeroID;
            ALLHeroList.Add(id);
            LockHeroList.Add(id);
        }
    }
    public int GetHeroCnt() {
        return this.m_HeroList.Count;
    }
    /// <summary>
    /// The index must be non-negative; an index at or past Count gives 0 instead of throwing.
    /// </summary>
    public uint GetHeroIDByIndex(int index) {
        if (index < this.m_HeroList.Count) {
            return this.m_HeroList[index].HeroID;
        }
        return 0;
    }
    public uint GetHeroTypeIDByIndex(int index)
    {
        if (index < this.m_HeroList.Count)
        {
            return this.m_HeroList[index].HeroTypeID;
        }
        return 0;
    }
    public PlayerHeroData GetHeroDataByIndex(int index) {
        if (index < this.m_HeroList.Count) {
            return this.m_HeroList[index];
        }
        return null;
    }
    /// <summary>
    /// Records with a zero HeroID or HeroTypeID are ignored. A hero ID is unlocked even when that
    /// hero is already stored, but a duplicate record is not added again.
    /// </summary>
    public void AddHeroData(PlayerHeroData data)
    {
        if (data.HeroID==0 || data.HeroTypeID==0)
        {
            return;
        }
        if (LockHeroList.Contains((int)data.HeroID)) {
            LockHeroList.Remove((int)data.HeroID);
        }
        if (null == GetPlayerHeroByID(data.HeroID)) {
            this.m_HeroList.Add(data);
        }
    }
    /// <summary>
    /// Swaps the new object into the same list slot, so the order is kept. A hero that was never
    /// added is ignored rather than inserted.
    /// </summary>
    public void UpdateHeroData(PlayerHeroData heroData) {
        PlayerHeroData cardData = GetPlayerHeroByID(heroData.HeroID);
        if (null != cardData) {
            int index = this.m_HeroList.IndexOf(cardData);
            this.m_HeroList[index] = heroData;
        }
    }

    public PlayerHeroData GetPlayerHeroByID(uint iID) {
        foreach (PlayerHeroData heroPro in this.m_HeroList) {
            if (iID == heroPro.HeroID) {
                return heroPro;
            }
        }
        return null;
    }
    public void Clear() {
        m_HeroList.Clear();
    }
}
