// Stand-in for the game's server: unit, hero, magic-card and super-unit requests, each paid from the record at the cost the game's tables give (refused when short) and answered with the new data.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Protocol;

class SuperUnitRecord
{
    public string Id = "";
    public int Level = 1;
}

partial class PlayerRecord
{
    public List<SuperUnitRecord> SuperUnits = new List<SuperUnitRecord>();
}

partial class HeroRecord
{
    // The equipment the hero wears, by slot, once one is refined (until then the table's starting equipment).
    public List<uint> Equips = new List<uint>();
}

partial class Session
{
    static Table.UnitConfig s_kUnitTable;
    static Table.UnitLevelConfig s_kUnitLevelTable;
    static Table.UnitStarConfig s_kUnitStarTable;
    static Table.UnitFeatureConfig s_kUnitFeatureTable;
    static Table.HeroConfig s_kHeroTable;
    static Table.HeroRankConfig s_kHeroRankTable;
    static Table.MagicalConfig s_kMagicTable;
    static Table.SuperunitConfig s_kSuperUnitTable;
    static Table.HeroEquipConfig s_kHeroEquipTable;

    // The game's own table, as the server shares it with the client (read on first use).
    static T Load<T>(ref T table) where T : class, new()
    {
        if (table == null)
        {
            dynamic config = new T();
            config.Load(File.ReadAllText(Path.Combine(UnityEngine.Application.dataPath, "Data", "text", config.GetXmlName() + ".xml")));
            table = config;
        }
        return table;
    }

    // Takes a request's cost from the record, then sends the new gold and diamonds and the items taken; when the
    // record is short of any part, nothing is taken and the client gets the error.
    bool Pay(int gold, int diamonds, params (uint id, int count)[] items)
    {
        (uint id, int count)[] needed = items.Where(i => i.id != 0 && i.count > 0).ToArray();
        if (m_kPlayer.Gold < gold)
        {
            Refuse(SeErrorCode.SEC_NO_GOLD);
            return false;
        }
        if (m_kPlayer.Diamonds < diamonds)
        {
            Refuse(SeErrorCode.SEC_NO_DIAMOND);
            return false;
        }
        if (needed.Any(i => ItemCount(i.id) < i.count))
        {
            Refuse(SeErrorCode.SEC_NOT_ENOUGH_ITEM);
            return false;
        }
        foreach ((uint id, int count) item in needed)
        {
            SpendItem(item.id, item.count);
        }
        m_kPlayer.Gold -= gold;
        m_kPlayer.Diamonds -= diamonds;
        Changed();
        return true;
    }

    // Units.
    UnitRecord FindUnit(uint id)
    {
        return m_kPlayer.Units.FirstOrDefault(u => GameServer.Code(u.Id) == id);
    }

    // The record's unit, added (as a draw or an unlock gives it) when new.
    UnitRecord Unit(uint id)
    {
        UnitRecord unit = FindUnit(id);
        if (unit == null)
        {
            Table.Unit table = Load(ref s_kUnitTable).Get((int)id);
            unit = new UnitRecord();
            unit.Id = Logic.BeSupport.IDIntToStr((int)id);
            unit.Rank = System.Math.Max(1, table == null ? 0 : table.iInitRank);
            m_kPlayer.Units.Add(unit);
        }
        return unit;
    }

    // The table's units unlocked for everyone (ArmsDataMgr.InitLockData) are the player's from the start, at the rank
    // they start with.
    public override void OnRecvProtocol(SeCL_QueryUnitData data)
    {
        Table.UnitConfig units = Load(ref s_kUnitTable);
        for (int i = 0; i < units.GetSize(); i++)
        {
            Table.Unit table = units.At(i);
            if (table.iPlayerOwn == 1 && table.iReleaseMapID == -1)
            {
                Unit((uint)table.uID);
            }
        }
        m_kServer.Save();
        SeLC_AllUnitData reply = new SeLC_AllUnitData();
        foreach (UnitRecord unit in m_kPlayer.Units)
        {
            reply.kUnits[reply.iUnitCnt++] = UnitData(unit);
        }
        Send(reply);
    }

    void UnitChanged(UnitRecord unit)
    {
        m_kServer.Save();
        SeLC_UnitDataUpdate reply = new SeLC_UnitDataUpdate();
        reply.kData = UnitData(unit);
        reply.uCurTime = Now();
        Send(reply);
    }

    // A unit the table locks is unlocked with its shards (uType 2: with diamonds).
    public override void OnRecvProtocol(SeCL_UnlockUnit data)
    {
        Table.Unit table = Load(ref s_kUnitTable).Get((int)data.uUnitID);
        if (table == null || table.iPlayerOwn != 1 || FindUnit(data.uUnitID) != null)
        {
            Refuse(table == null ? SeErrorCode.SEC_NO_UNIT : SeErrorCode.SEC_HAS_UNIT);
            return;
        }
        bool paid = data.uType == 2 ? Pay(0, table.iUnlockDiamond) : Pay(0, 0, (table.uUnlockItemID, table.uUnlockItemNum));
        if (paid)
        {
            UnitChanged(Unit(data.uUnitID));
        }
    }

    // A level costs what the unit's row at its present level asks (Unit_Level iCostGold, iCostItemType x iCostItemNum).
    void LevelUp(uint id)
    {
        UnitRecord unit = FindUnit(id);
        Table.UnitLevelConfig levels = Load(ref s_kUnitLevelTable);
        Table.UnitLevel level = unit == null ? null : levels.Get((int)id, unit.Level);
        if (level == null || levels.Get((int)id, unit.Level + 1) == null || unit.Level >= m_kPlayer.Level)
        {
            Refuse(unit == null ? SeErrorCode.SEC_NO_UNIT : SeErrorCode.SEC_LEVEL_LIMIT);
            return;
        }
        if (Pay(level.iCostGold, 0, ((uint)level.iCostItemType, level.iCostItemNum)))
        {
            unit.Level++;
            UnitChanged(unit);
        }
    }

    public override void OnRecvProtocol(SeCL_LevelUpUnit data) { LevelUp(data.uUnitID); }
    public override void OnRecvProtocol(SeCL_LevelUpUnitSpeed data) { LevelUp(data.uUnitID); }

    public override void OnRecvProtocol(SeCL_LevelUpEnd data)
    {
        UnitRecord unit = FindUnit(data.uUnitID);
        if (unit != null)
        {
            UnitChanged(unit);
        }
    }

    // A feature costs its Unit_Feature row's gold and items.
    public override void OnRecvProtocol(SeCL_UnlockUnitFeature data)
    {
        UnitRecord unit = FindUnit(data.uUnitID);
        Table.UnitFeature feature = Load(ref s_kUnitFeatureTable).Get((int)data.uUnitID, (int)data.iFeatureIndex, 1);
        if (unit == null || feature == null)
        {
            Refuse(unit == null ? SeErrorCode.SEC_NO_UNIT : SeErrorCode.SEC_NO_CONDITION);
            return;
        }
        if (Pay(feature.iNeedGold, 0, (feature.uUnlockItemID, feature.uUnlockItemNum), (feature.uUnlockItemID1, feature.uUnlockItemNum1),
            (feature.uUnlockItemID2, feature.uUnlockItemNum2)))
        {
            unit.Feature = (int)data.iFeatureIndex;
            UnitChanged(unit);
        }
    }

    // A rank costs what the unit's Unit_Star row at its present rank asks, once the unit has the level it needs.
    void RankUp(uint id)
    {
        UnitRecord unit = FindUnit(id);
        Table.UnitStarConfig ranks = Load(ref s_kUnitStarTable);
        Table.UnitStar rank = unit == null ? null : ranks.Get((int)id, unit.Rank);
        if (rank == null || ranks.Get((int)id, unit.Rank + 1) == null || unit.Level < rank.iNeedLevel)
        {
            Refuse(unit == null ? SeErrorCode.SEC_NO_UNIT : SeErrorCode.SEC_LEVEL_LIMIT);
            return;
        }
        if (Pay(rank.iNeedGold, 0, (rank.uUnlockItemID, rank.iUnlockItemNum), (rank.uUnlockItemID1, rank.iUnlockItemNum1),
            (rank.uUnlockItemID2, rank.iUnlockItemNum2), (rank.uUnlockItemID3, rank.iUnlockItemNum3)))
        {
            unit.Rank++;
            UnitChanged(unit);
        }
    }

    public override void OnRecvProtocol(SeCL_StarUpUnit data) { RankUp(data.uUnitID); }
    public override void OnRecvProtocol(SeCL_RankUpUnitSpeed data) { RankUp(data.uUnitID); }

    // Heroes, keyed by their table id: recruited with their shards (Hero iUnlockItemID x uUnlockItemNum) or diamonds,
    // levelled at their Unit_Level row's cost, starred up at their Hero_Rank row's.
    HeroRecord Hero(uint id)
    {
        return m_kPlayer.Heroes.FirstOrDefault(h => GameServer.Code(h.Id) == id);
    }

    // A hero the record gains (recruited or drawn) or whose level and rank change, answered with its new data.
    void HeroChanged(uint id, int levels, int ranks)
    {
        HeroRecord hero = Hero(id);
        if (hero == null)
        {
            hero = new HeroRecord();
            hero.Id = Logic.BeSupport.IDIntToStr((int)id);
            m_kPlayer.Heroes.Add(hero);
        }
        else
        {
            hero.Level += levels;
            hero.Rank += ranks;
        }
        m_kServer.Save();
        SeLC_HeroDataUpdate reply = new SeLC_HeroDataUpdate();
        reply.kData = HeroData(hero);
        Send(reply);
    }

    // A hero wears the equipment its table starts it with, or what its refines made of it.
    static void HeroEquips(SePlayerHeroData data, HeroRecord hero)
    {
        Table.Hero table = Load(ref s_kHeroTable).Get((int)data.uHeroID);
        if (table != null)
        {
            data.uSkills[0] = table.uInitEquip1ID;
            data.uSkills[1] = table.uInitEquip2ID;
            data.uSkills[2] = table.uInitEquip3ID;
            data.uSkills[3] = table.uInitEquip4ID;
        }
        for (int i = 0; i < hero.Equips.Count; i++)
        {
            data.uSkills[i] = hero.Equips[i];
        }
    }

    // A worn piece of equipment is refined into its Hero_Equip row's next piece, at that row's gold and items (with
    // bUseDiamond, as HeroEquipmentUI sends when the items are short: its diamonds in place of the items).
    public override void OnRecvProtocol(SeCL_RefineHeroEquip data)
    {
        HeroRecord hero = Hero(data.uHeroID);
        SePlayerHeroData worn = hero == null ? null : HeroData(hero);
        Table.HeroEquip equip = worn == null || data.uEquipIndex >= 4 ? null : Load(ref s_kHeroEquipTable).Get(worn.uSkills[data.uEquipIndex]);
        if (equip == null || equip.uNextID == 0)
        {
            Refuse(hero == null ? SeErrorCode.SEC_NO_HERO : SeErrorCode.SEC_LEVEL_LIMIT);
            return;
        }
        bool paid = data.bUseDiamond != 0 ? Pay(equip.iCostGold, equip.iCostDiamond)
            : Pay(equip.iCostGold, 0, (equip.uCostItem1ID, equip.iCostItem1Num), (equip.uCostItem2ID, equip.iCostItem2Num),
                (equip.uCostItem3ID, equip.iCostItem3Num), (equip.uCostItem4ID, equip.iCostItem4Num));
        if (paid)
        {
            hero.Equips = worn.uSkills.Take(4).ToList();
            hero.Equips[data.uEquipIndex] = equip.uNextID;
            HeroChanged(data.uHeroID, 0, 0);
        }
    }

    void Recruit(uint id, bool withDiamonds)
    {
        Table.Hero table = Load(ref s_kHeroTable).Get((int)id);
        if (table == null || Hero(id) != null)
        {
            Refuse(table == null ? SeErrorCode.SEC_UNKNOWN_HERO : SeErrorCode.SEC_HAS_HERO);
            return;
        }
        if (withDiamonds ? Pay(table.iUnlockGold, table.iUnlockDiamond) : Pay(table.iUnlockGold, 0, (table.uUnlockItemID, table.uUnlockItemNum)))
        {
            HeroChanged(id, 0, 0);
        }
    }

    public override void OnRecvProtocol(SeCL_UnlockHero data) { Recruit(data.uHeroID, true); }
    public override void OnRecvProtocol(SeCL_ComposeHero data) { Recruit(data.uHeroID, false); }

    void HeroLevelUp(uint id)
    {
        HeroRecord hero = Hero(id);
        Table.UnitLevelConfig levels = Load(ref s_kUnitLevelTable);
        Table.UnitLevel level = hero == null ? null : levels.Get((int)id, hero.Level);
        if (level == null || levels.Get((int)id, hero.Level + 1) == null || hero.Level >= m_kPlayer.Level)
        {
            Refuse(hero == null ? SeErrorCode.SEC_NO_HERO : SeErrorCode.SEC_LEVEL_LIMIT);
            return;
        }
        if (Pay(level.iCostGold, 0, ((uint)level.iCostItemType, level.iCostItemNum)))
        {
            HeroChanged(id, 1, 0);
        }
    }

    public override void OnRecvProtocol(SeCL_LevelUpHero data) { HeroLevelUp(data.uHeroID); }
    public override void OnRecvProtocol(SeCL_LevelUpHeroSpeed data) { HeroLevelUp(data.uHeroID); }

    public override void OnRecvProtocol(SeCL_StarUpHero data)
    {
        HeroRecord hero = Hero(data.uHeroID);
        Table.HeroRankConfig ranks = Load(ref s_kHeroRankTable);
        Table.HeroRank rank = hero == null ? null : ranks.Get((int)data.uHeroID, hero.Rank);
        if (rank == null || ranks.Get((int)data.uHeroID, hero.Rank + 1) == null)
        {
            Refuse(hero == null ? SeErrorCode.SEC_NO_HERO : SeErrorCode.SEC_LEVEL_LIMIT);
            return;
        }
        if (Pay(rank.iGold, 0, (rank.uCostItemID, rank.iCostItemNum)))
        {
            HeroChanged(data.uHeroID, 0, 1);
        }
    }

    // Magic cards: bought with the diamonds their first row asks, levelled at their Magical row's gold and items.
    MagicRecord Magic(uint id)
    {
        return m_kPlayer.Magics.FirstOrDefault(m => GameServer.Code(m.Id) == id);
    }

    void MagicChanged(MagicRecord magic)
    {
        m_kServer.Save();
        SeLC_MagicDataUpdate reply = new SeLC_MagicDataUpdate();
        reply.kData = MagicData(magic);
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_UnlockMagic data)
    {
        Table.Magical table = Load(ref s_kMagicTable).Get(data.uMagicID, 1);
        if (table == null || Magic(data.uMagicID) != null)
        {
            Refuse(table == null ? SeErrorCode.SEC_UNKNOWN_MAGIC : SeErrorCode.SEC_HAS_MAGIC);
            return;
        }
        if (Pay(0, table.iCostDiamond))
        {
            MagicRecord magic = new MagicRecord();
            magic.Id = data.uMagicID.ToString();
            m_kPlayer.Magics.Add(magic);
            MagicChanged(magic);
        }
    }

    public override void OnRecvProtocol(SeCL_MagicLevelUp data)
    {
        MagicRecord magic = Magic(data.uMagicID);
        Table.MagicalConfig magics = Load(ref s_kMagicTable);
        Table.Magical level = magic == null ? null : magics.Get(data.uMagicID, magic.Level);
        if (level == null || magics.Get(data.uMagicID, magic.Level + 1) == null)
        {
            Refuse(magic == null ? SeErrorCode.SEC_NO_MAGIC : SeErrorCode.SEC_LEVEL_LIMIT);
            return;
        }
        if (Pay(level.iLevelUpGold, 0, (level.iLevelUpItem1, level.iLevelUpItem1Num), (level.iLevelUpItem2, level.iLevelUpItem2Num)))
        {
            magic.Level++;
            MagicChanged(magic);
        }
    }

    // Super units: unlocked with their Unit row's shards, levelled at their SuperUnit row's items.
    SuperUnitRecord SuperUnit(uint id)
    {
        return m_kPlayer.SuperUnits.FirstOrDefault(u => GameServer.Code(u.Id) == id);
    }

    void SuperUnitChanged(SuperUnitRecord unit)
    {
        m_kServer.Save();
        SeLC_SPUnitDataUpdate reply = new SeLC_SPUnitDataUpdate();
        reply.kData.uAccountID = m_kPlayer.Id;
        reply.kData.uUnitID = GameServer.Code(unit.Id);
        reply.kData.iLevel = unit.Level;
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_QueryAllSuperUnit data)
    {
        SeLC_AllSuperUnitData reply = new SeLC_AllSuperUnitData();
        foreach (SuperUnitRecord unit in m_kPlayer.SuperUnits)
        {
            SePlayerSPUnitData item = new SePlayerSPUnitData();
            item.uAccountID = m_kPlayer.Id;
            item.uUnitID = GameServer.Code(unit.Id);
            item.iLevel = unit.Level;
            reply.kUnits[reply.iSPUCnt++] = item;
        }
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_UnlockSPUnit data)
    {
        Table.Unit table = Load(ref s_kUnitTable).Get((int)data.uUnitID);
        if (table == null || SuperUnit(data.uUnitID) != null)
        {
            Refuse(table == null ? SeErrorCode.SEC_NO_UNIT : SeErrorCode.SEC_HAS_UNIT);
            return;
        }
        if (Pay(0, 0, (table.uUnlockItemID, table.uUnlockItemNum)))
        {
            SuperUnitRecord unit = new SuperUnitRecord();
            unit.Id = Logic.BeSupport.IDIntToStr(table.uID);
            m_kPlayer.SuperUnits.Add(unit);
            SuperUnitChanged(unit);
        }
    }

    public override void OnRecvProtocol(SeCL_LevelUpSPUnit data)
    {
        SuperUnitRecord unit = SuperUnit(data.uUnitID);
        Table.SuperunitConfig levels = Load(ref s_kSuperUnitTable);
        Table.Superunit level = unit == null ? null : levels.Get((int)data.uUnitID, unit.Level);
        if (level == null || levels.Get((int)data.uUnitID, unit.Level + 1) == null)
        {
            Refuse(unit == null ? SeErrorCode.SEC_NO_UNIT : SeErrorCode.SEC_LEVEL_LIMIT);
            return;
        }
        if (Pay(0, 0, ((uint)level.iUpgradeItemID1, level.iUpgradeItemNum1), ((uint)level.iUpgradeItemID2, level.iUpgradeItemNum2),
            ((uint)level.iUpgradeItemID3, level.iUpgradeItemNum3)))
        {
            unit.Level++;
            SuperUnitChanged(unit);
        }
    }
}
