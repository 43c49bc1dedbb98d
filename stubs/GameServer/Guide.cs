// Stand-in for the game server's part in a new account's guide: what a new account starts with.
using System.Linq;

partial class Session
{
    static Table.AccountlevelConfig s_kAccountLevelTable;

    // A new account (no hero or unit yet) gets the hero the guide's tutorial levels send into battle (ClientMain.NewPlayerLearMap),
    // one the hero screen opens (HeroProInro.CanShow); the units of the guide's default lineup (GameDefine.SystemGuidUnit,
    // ArmsDataMgr.SetDefaultCard); its level's full stamina (AccountLevel iMaxPower) for the guide's first levels; and what
    // the guide's forced refines of that hero's four pieces of equipment (steps 9-12, Hero_Equip) and its star-up at its rank
    // (step 13, Hero_Rank) cost, which no earlier level or draw pays.
    void NewAccount()
    {
        if (m_kPlayer.Heroes.Count > 0 || m_kPlayer.Units.Count > 0)
        {
            return;
        }
        HeroRecord hero = new HeroRecord();
        hero.Id = "UA04";
        m_kPlayer.Heroes.Add(hero);
        Table.Hero table = Load(ref s_kHeroTable).Get((int)GameServer.Code(hero.Id));
        foreach (uint id in new[] { table.uInitEquip1ID, table.uInitEquip2ID, table.uInitEquip3ID, table.uInitEquip4ID })
        {
            Table.HeroEquip equip = Load(ref s_kHeroEquipTable).Get(id);
            Stock(equip.uCostItem1ID, equip.iCostItem1Num);
            m_kPlayer.Gold += equip.iCostGold;
        }
        Table.HeroRank rank = Load(ref s_kHeroRankTable).Get((int)GameServer.Code(hero.Id), hero.Rank);
        Stock(rank.uCostItemID, rank.iCostItemNum);
        m_kPlayer.Gold += rank.iGold;
        foreach (string id in GameDefine.SystemGuidUnit)
        {
            if (!m_kPlayer.Units.Exists(u => u.Id == id))
            {
                UnitRecord unit = new UnitRecord();
                unit.Id = id;
                m_kPlayer.Units.Add(unit);
            }
        }
        m_kPlayer.Power = Load(ref s_kAccountLevelTable).Get((uint)m_kPlayer.Level).iMaxPower;
        m_kServer.Save();
    }

    // Items a new account starts with, added to the record before its login answer.
    void Stock(uint id, int count)
    {
        ItemRecord item = m_kPlayer.Items.FirstOrDefault(i => i.Id == id);
        if (item == null)
        {
            item = new ItemRecord();
            item.Guid = m_kPlayer.Items.Count == 0 ? 1 : m_kPlayer.Items.Max(i => i.Guid) + 1;
            item.Id = id;
            m_kPlayer.Items.Add(item);
        }
        item.Count += count;
    }
}
