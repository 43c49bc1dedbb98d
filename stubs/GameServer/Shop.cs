// Stand-in for the game server's shop, item use and sale, mail, lucky-draw and task-reward answers, from the player record and the game's own tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Protocol;

class PvpGoodRecord
{
    public uint Id;
    public uint ItemId;
    public int Num;
    public int Price;
    public bool Bought;
}

class MailRecord
{
    public ulong Guid;
    public string From = "";
    public string Title = "";
    public string Msg = "";
    // JSON list of {"ItemID", "ItemAmount"}, as the client reads it.
    public string Attachment = "[]";
    public uint SendTime;
    public uint ExpireTime;
    public int State;
}

class RewardRecord
{
    public uint Type;
    public uint Id;
    public int Num;
}

class SlotRecord
{
    public ushort Type;
    public uint LastFree;
    public int Times;
    public List<RewardRecord> Rewards = new List<RewardRecord>();
}

class TaskRecord
{
    public ushort Id;
    public short Index;
    public int Progress;
    public int State;
    public int Gold;
    public int Diamonds;
}

partial class PlayerRecord
{
    public uint DragonItemId;
    public List<PvpGoodRecord> PvpGoods = new List<PvpGoodRecord>();
    public int PvpRefreshes;
    public List<MailRecord> Mails = new List<MailRecord>();
    public List<SlotRecord> Slots = new List<SlotRecord>();
    public List<TaskRecord> Glories = new List<TaskRecord>();
    public List<TaskRecord> Dailies = new List<TaskRecord>();
    public int MoneyBoxTimes;
    // 0 not yet time, 1 may eat, 2 eaten (SeLC_EatLaunchInfoRsp).
    public int EatLaunchState;
}

partial class Session
{
    static Table.ItemConfig s_kItems;
    static Table.MoneyBoxConfig s_kMoneyBoxes;
    static Table.SlotConfig s_kSlots;
    static Table.GlobalConfig s_kGlobals;

    static Table.Item ItemTable(uint id)
    {
        return Load(ref s_kItems).Get(id);
    }

    static Table.MoneyBoxConfig MoneyBoxes()
    {
        return Load(ref s_kMoneyBoxes);
    }

    static Table.Slot SlotTable(ushort type, int level)
    {
        return Load(ref s_kSlots).Get(type, level);
    }

    static Table.Global Globals()
    {
        return Load(ref s_kGlobals).At(0);
    }

    void Refuse(SeErrorCode error)
    {
        SeLC_NotifyError reply = new SeLC_NotifyError();
        reply.iError = (int)error;
        Send(reply);
    }

    int ItemCount(uint id)
    {
        return m_kPlayer.Items.Where(i => i.Id == id).Sum(i => i.Count);
    }

    void SendItem(ItemRecord item)
    {
        SeLC_ItemUpdate updated = new SeLC_ItemUpdate();
        updated.kItem.uItemGUID = item.Guid;
        updated.kItem.uAccountID = m_kPlayer.Id;
        updated.kItem.uItemID = item.Id;
        updated.kItem.iCount = item.Count;
        Send(updated);
    }

    void GiveItem(uint id, int count)
    {
        ItemRecord item = m_kPlayer.Items.FirstOrDefault(i => i.Id == id);
        if (item != null)
        {
            item.Count += count;
            SendItem(item);
            return;
        }
        item = new ItemRecord();
        item.Guid = m_kPlayer.Items.Count == 0 ? 1 : m_kPlayer.Items.Max(i => i.Guid) + 1;
        item.Id = id;
        item.Count = count;
        m_kPlayer.Items.Add(item);
        SeLC_ItemAddNtf added = new SeLC_ItemAddNtf();
        added.kItem.uItemGUID = item.Guid;
        added.kItem.uAccountID = m_kPlayer.Id;
        added.kItem.uItemID = id;
        added.kItem.iCount = count;
        Send(added);
    }

    void SpendItem(uint id, int count)
    {
        ItemRecord item = m_kPlayer.Items.First(i => i.Id == id);
        TakeItem(item.Guid, count);
    }

    // Items: using or selling takes them from the record; the number taken is returned.
    int TakeItem(ulong guid, int count)
    {
        ItemRecord item = m_kPlayer.Items.FirstOrDefault(i => i.Guid == guid);
        if (item == null)
        {
            Refuse(SeErrorCode.SEC_NO_ITEM);
            return 0;
        }
        int taken = Math.Min(Math.Max(count, 0), item.Count);
        item.Count -= taken;
        if (item.Count == 0)
        {
            m_kPlayer.Items.Remove(item);
            SeLC_ItemRemoveNtf removed = new SeLC_ItemRemoveNtf();
            removed.uItemGUID = guid;
            Send(removed);
        }
        else
        {
            SendItem(item);
        }
        m_kServer.Save();
        return taken;
    }

    // A use gives the table's gold, diamonds, stamina and exp for each item used.
    public override void OnRecvProtocol(SeCL_ItemUse data)
    {
        ItemRecord item = m_kPlayer.Items.FirstOrDefault(i => i.Guid == data.uItemGUID);
        Table.Item table = item == null ? null : ItemTable(item.Id);
        int used = TakeItem(data.uItemGUID, data.iCount);
        if (table == null || used == 0)
        {
            return;
        }
        SeLC_ItemUseResult reply = new SeLC_ItemUseResult();
        reply.iGold = table.iUseToGetGold * used;
        reply.iDiamond = table.iUseToGetDiamond * used;
        reply.iPower = table.iUseToGetPower * used;
        reply.iExp = table.iUseToGetExp * used;
        m_kPlayer.Gold += reply.iGold;
        m_kPlayer.Diamonds += reply.iDiamond;
        m_kPlayer.Power += reply.iPower;
        m_kPlayer.Exp += reply.iExp;
        Send(reply);
        Changed();
    }

    // A sale pays the table's sell price for each item sold.
    public override void OnRecvProtocol(SeCL_ItemSell data)
    {
        ItemRecord item = m_kPlayer.Items.FirstOrDefault(i => i.Guid == data.uItemGUID);
        Table.Item table = item == null ? null : ItemTable(item.Id);
        int sold = TakeItem(data.uItemGUID, data.iCount);
        if (table != null && sold > 0)
        {
            m_kPlayer.Gold += table.iSellPrice * sold;
            Changed();
        }
    }

    // PVP shop: goods bought with the dragon-coin item.
    SeLC_PvpShopInfoRsp PvpShopInfo()
    {
        SeLC_PvpShopInfoRsp reply = new SeLC_PvpShopInfoRsp();
        reply.iRefleshCnt = m_kPlayer.PvpRefreshes;
        foreach (PvpGoodRecord good in m_kPlayer.PvpGoods.Take(reply.kPvpIDs.Length))
        {
            reply.kPvpIDs[reply.iPvpIDCnt] = good.Id;
            reply.kIsBuys[reply.iPvpIDCnt++] = good.Bought ? 1 : 0;
        }
        return reply;
    }

    public override void OnRecvProtocol(SeCL_BuyPvpItem data)
    {
        PvpGoodRecord good = m_kPlayer.PvpGoods.FirstOrDefault(g => g.Id == data.uID);
        if (good == null || good.Bought || ItemCount(m_kPlayer.DragonItemId) < good.Price)
        {
            Refuse(good == null ? SeErrorCode.SEC_NO_ITEM : SeErrorCode.SEC_NOT_ENOUGH_ITEM);
            return;
        }
        good.Bought = true;
        SpendItem(m_kPlayer.DragonItemId, good.Price);
        GiveItem(good.ItemId, good.Num);
        m_kServer.Save();
        SeLC_BuyPvpItemSuccess reply = new SeLC_BuyPvpItemSuccess();
        reply.uID = good.Id;
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_RefreshPvpShop data)
    {
        int cost = (int)(20 * Math.Pow(1.5, m_kPlayer.PvpRefreshes));
        if (m_kPlayer.PvpRefreshes >= 5 || ItemCount(m_kPlayer.DragonItemId) <= cost)
        {
            Refuse(SeErrorCode.SEC_NOT_ENOUGH_ITEM);
            return;
        }
        m_kPlayer.PvpRefreshes++;
        SpendItem(m_kPlayer.DragonItemId, cost);
        m_kPlayer.PvpGoods.ForEach(g => g.Bought = false);
        m_kServer.Save();
        Send(PvpShopInfo());
    }

    // Element launcher meal (the global table's stamina), saving pot (the Money_Box rows open to VIP 0,
    // in order) and VIP gift.
    public override void OnRecvProtocol(SeCL_EatLaunch data)
    {
        if (m_kPlayer.EatLaunchState != 1)
        {
            Refuse(SeErrorCode.SEC_NO_CONDITION);
            return;
        }
        m_kPlayer.EatLaunchState = 2;
        m_kPlayer.Power += Globals().iPowercomplementary;
        SeLC_EatLaunchInfoRsp reply = new SeLC_EatLaunchInfoRsp();
        reply.iInfo = m_kPlayer.EatLaunchState;
        Send(reply);
        Changed();
    }

    public override void OnRecvProtocol(SeCL_UseMoneyBox data)
    {
        if (m_kPlayer.MoneyBoxTimes >= MoneyBoxes().GetSize() || MoneyBoxes().At(m_kPlayer.MoneyBoxTimes).iNeedVIP > 0)
        {
            Refuse(SeErrorCode.SEC_NO_CONDITION);
            return;
        }
        Table.MoneyBox box = MoneyBoxes().At(m_kPlayer.MoneyBoxTimes);
        if (m_kPlayer.Diamonds < box.iNeedDia)
        {
            Refuse(SeErrorCode.SEC_NO_DIAMOND);
            return;
        }
        m_kPlayer.Diamonds -= box.iNeedDia;
        m_kPlayer.Gold += box.iGetGold;
        SeLC_MoneyBoxTimesRsp reply = new SeLC_MoneyBoxTimesRsp();
        reply.iTimes = ++m_kPlayer.MoneyBoxTimes;
        Send(reply);
        Changed();
    }

    // The VIP level comes from the money paid in (iBillInDiamond), always 0 here: no gift is due.
    public override void OnRecvProtocol(SeCL_GetVipGift data)
    {
        Refuse(SeErrorCode.SEC_NO_CONDITION);
    }

    // Mail: read, collect (attachments into the bag), delete, each answered with the mail's new state bits.
    SeLC_MailNtf MailNtf()
    {
        SeLC_MailNtf reply = new SeLC_MailNtf();
        foreach (MailRecord mail in m_kPlayer.Mails.Take(SeLC_MailNtf.MAX_MAIL_COUNT))
        {
            SePlayerMailData entry = new SePlayerMailData();
            entry.uMailGUID = mail.Guid;
            entry.uAccountID = m_kPlayer.Id;
            entry.acFromName = mail.From;
            entry.acTitle = mail.Title;
            entry.acMsg = mail.Msg;
            entry.acAttachment = mail.Attachment;
            entry.uSendTime = mail.SendTime;
            entry.uExpireTime = mail.ExpireTime;
            entry.iState = mail.State;
            reply.kMails[reply.iMailCount++] = entry;
        }
        return reply;
    }

    public override void OnRecvProtocol(SeCL_MailAction data)
    {
        MailRecord mail = m_kPlayer.Mails.FirstOrDefault(m => m.Guid == data.uMailGUID);
        if (mail == null || data.uType < 1 || data.uType > 3)
        {
            Refuse(SeErrorCode.SEC_NO_CONDITION);
            return;
        }
        int bit = 1 << (int)(data.uType - 1);
        if (bit == 2 && (mail.State & 2) == 0)
        {
            foreach (JsonElement item in JsonDocument.Parse(mail.Attachment).RootElement.EnumerateArray())
            {
                GiveItem(item.GetProperty("ItemID").GetUInt32(), item.GetProperty("ItemAmount").GetInt32());
            }
        }
        mail.State |= bit | 1;
        m_kServer.Save();
        SeLC_MailStateNtf reply = new SeLC_MailStateNtf();
        reply.uMailGUID = mail.Guid;
        reply.iState = mail.State;
        Send(reply);
    }

    // Lucky draw, as the Slot table's row for the type and the player's level says: a free single draw
    // while its free draws remain and its interval has passed, else one lottery ticket per draw, else
    // its gold or diamond price (less its discount for more than one draw).
    SlotRecord Slot(ushort type)
    {
        SlotRecord slot = m_kPlayer.Slots.FirstOrDefault(s => s.Type == type);
        if (slot == null)
        {
            slot = new SlotRecord();
            slot.Type = type;
        }
        return slot;
    }

    public override void OnRecvProtocol(SeCL_FreeSlotQuery data)
    {
        SlotRecord slot = Slot(data.uType);
        SeLC_FreeSlotQueryResult reply = new SeLC_FreeSlotQueryResult();
        reply.uType = slot.Type;
        reply.uTime = slot.LastFree;
        reply.iTimes = slot.Times;
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_SlotReq data)
    {
        SlotRecord slot = Slot(data.uType);
        Table.Slot table = SlotTable(data.uType, m_kPlayer.Level);
        if (table == null || slot.Rewards.Count == 0 || data.iCount <= 0)
        {
            Refuse(SeErrorCode.SEC_NO_CONDITION);
            return;
        }
        bool free = data.iCount == 1 && slot.Times < table.iMaxTimePerDay && Now() >= slot.LastFree + (uint)table.iFreeInterval;
        bool ticket = !free && table.uCostItemID != 0 && ItemCount(table.uCostItemID) >= data.iCount;
        int discount = data.iCount == 1 ? 0 : table.iDiscount;
        int gold = table.iGlodPrice * (100 + discount) / 100 * data.iCount;
        int diamonds = table.iDiamond * (100 + discount) / 100 * data.iCount;
        if (!free && !ticket && (m_kPlayer.Gold < gold || m_kPlayer.Diamonds < diamonds))
        {
            Refuse(gold > 0 ? SeErrorCode.SEC_NO_GOLD : SeErrorCode.SEC_NO_DIAMOND);
            return;
        }
        if (free)
        {
            slot.LastFree = Now();
            slot.Times++;
        }
        else if (ticket)
        {
            SpendItem(table.uCostItemID, data.iCount);
        }
        else
        {
            m_kPlayer.Gold -= gold;
            m_kPlayer.Diamonds -= diamonds;
        }
        SeLC_SlotRsp reply = new SeLC_SlotRsp();
        for (int i = 0; i < Math.Min(data.iCount, reply.kItems.Length); i++)
        {
            RewardRecord reward = slot.Rewards[m_kServer.m_kRandom.Next(slot.Rewards.Count)];
            SeObjectInfo entry = new SeObjectInfo();
            entry.uType = reward.Type;
            entry.uObjectID = reward.Id;
            entry.iNum = reward.Num;
            reply.kItems[reply.iItemCnt++] = entry;
            if (reward.Type == 1)
            {
                HeroChanged(reward.Id, 0, 0);
            }
            else if (reward.Type == 2)
            {
                UnitChanged(Unit(reward.Id));
            }
            else
            {
                GiveItem(reward.Id, reward.Num);
            }
        }
        Send(reply);
        Changed();
    }

    // Achievements and daily tasks: a completed one (state 2) pays its reward and becomes rewarded (state 3).
    SePlayerGloryData GloryData(TaskRecord task)
    {
        SePlayerGloryData data = new SePlayerGloryData();
        data.uAccountID = m_kPlayer.Id;
        data.uGloryID = task.Id;
        data.iIndex = task.Index;
        data.iProgress = task.Progress;
        data.iState = task.State;
        return data;
    }

    SePlayerDailyData DailyData(TaskRecord task)
    {
        SePlayerDailyData data = new SePlayerDailyData();
        data.uAccountID = m_kPlayer.Id;
        data.uDailyID = task.Id;
        data.iIndex = task.Index;
        data.iProgress = task.Progress;
        data.iState = task.State;
        return data;
    }

    SeLC_GloryData Glories()
    {
        SeLC_GloryData reply = new SeLC_GloryData();
        foreach (TaskRecord task in m_kPlayer.Glories)
        {
            reply.kGlories[reply.iGloryCnt++] = GloryData(task);
        }
        return reply;
    }

    SeLC_DailyData Dailies()
    {
        SeLC_DailyData reply = new SeLC_DailyData();
        foreach (TaskRecord task in m_kPlayer.Dailies)
        {
            reply.kDailies[reply.iDailyCnt++] = DailyData(task);
        }
        return reply;
    }

    TaskRecord Reward(List<TaskRecord> tasks, ushort id, short index)
    {
        TaskRecord task = tasks.FirstOrDefault(t => t.Id == id && t.Index == index);
        if (task == null || task.State != 2)
        {
            Refuse(SeErrorCode.SEC_NO_CONDITION);
            return null;
        }
        task.State = 3;
        m_kPlayer.Gold += task.Gold;
        m_kPlayer.Diamonds += task.Diamonds;
        Changed();
        return task;
    }

    public override void OnRecvProtocol(SeCL_GloryAwardGet data)
    {
        TaskRecord task = Reward(m_kPlayer.Glories, data.uGloryID, data.iIndex);
        if (task != null)
        {
            SeLC_GloryDataUpdate reply = new SeLC_GloryDataUpdate();
            reply.kGlory = GloryData(task);
            Send(reply);
        }
    }

    public override void OnRecvProtocol(SeCL_GetDailyAward data)
    {
        TaskRecord task = Reward(m_kPlayer.Dailies, data.uDailyID, data.iIndex);
        if (task != null)
        {
            SeLC_DailyDataUpdate reply = new SeLC_DailyDataUpdate();
            reply.kGlory = DailyData(task);
            Send(reply);
        }
    }
}
