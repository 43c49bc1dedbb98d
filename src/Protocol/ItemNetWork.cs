/*
 * Client side of the item protocol. The Send methods build a request packet and hand it to the
 * network layer, and the SeLC handlers apply server updates to the client item data. Add and
 * remove notices also broadcast "UpdateItem" so listening views refresh, and add, single update
 * and full sync pass the item ID to the guide system. The use-result handler drives the reward
 * display through ItemResultAction and ItemResultManager.
 */
namespace Protocol
{
    class ItemNetWork : Singleton<ItemNetWork>
    {
        //使用物品
        public void SendItemUse(ulong uGUID,int count = 1)
        {
            SeCL_ItemUse data = new SeCL_ItemUse();
            data.uItemGUID = uGUID;
            data.iCount = count;
            NetWork.Instance.SendProtocol(data);
        }

        public void SendQueryAllItem()
        {
            SeCL_QueryAllItem data = new SeCL_QueryAllItem();
            NetWork.Instance.SendProtocol(data);
        }

        public void SendItemSell(ulong uGUID,int icount)
        {
            SeCL_ItemSell data = new SeCL_ItemSell();
            data.uItemGUID = uGUID;
            data.iCount = icount;
            NetWork.Instance.SendProtocol(data);
        }

        //更新单条物品信息
        public void SeLC_ItemUpdate(SeLC_ItemUpdate data)
        {
            PlayerItemData item = new PlayerItemData();
            item.uItemGUID = data.kItem.uItemGUID;
            item.iCount = data.kItem.iCount;
            item.uItemID = data.kItem.uItemID;

            Client.ItemDataManager.UpdateItemFromID(item);

            // Lets the guide system recheck unlocks that depend on this item ID.
            Singleton<GameGuideSystemMgr>.Instance.UpdateCanUnlockData(item.uItemID);
        }

        //使用物品获取 奖励 统一结算
        public void SeLC_ItemUseResult(SeLC_ItemUseResult data)
        {
            // Order matters: the use origin is chosen before TweenFrom is read below, and the
            // tally is cleared before items are added so earlier results are not carried over.
            // Star is not passed, so it resets to 0.
            ItemResultAction.Instance.SetItemResultType(ItemResultAction.Enum_ItemResultType.EIR_USEITEM);
            ItemResultManager.Instance.SetAwardResult(data.iGold, data.iDiamond, data.iExp, data.iPower);
            ItemResultManager.Instance.ClearResultItem();

            for (int i = 0; i < data.iItemCnt; i++)
            {
                // Only the first iItemCnt entries are read; repeated item IDs are summed.
                ItemResultManager.Instance.AddItemResult(data.kItems[i].uItemID, data.kItems[i].iCount);
            }
            ItemResultManager.Instance.ShowResultAction(ItemResultAction.Instance.TweenFrom);
        }

        //背包里物品信息同步   
        public void SeLC_AllItemUpdate(SeLC_AllItemData data)
        {
            for (int i = 0; i < data.iItemCnt; i++)
            {
                // Null entries in the batch are skipped.
                if (null == data.kItems[i])
                {
                    continue;
                }
                Client.ItemDataManager.AddtoAllSlotItems(new PlayerItemData
                {
                    uItemGUID = data.kItems[i].uItemGUID,
                    iCount = data.kItems[i].iCount,
                    uItemID = data.kItems[i].uItemID
                });
            }
            // Runs once, after the whole batch is stored.
            Singleton<GameGuideSystemMgr>.Instance.InitData(1);
        }

        //增加物品
        public void SeLC_ItemAdd(SeLC_ItemAddNtf data)
        {
            PlayerItemData item = new PlayerItemData();
            item.uItemGUID = data.kItem.uItemGUID;
            item.iCount = data.kItem.iCount;
            item.uItemID = data.kItem.uItemID;
            Client.ItemDataManager.AddtoAllSlotItems(item);

            Singleton<GameGuideSystemMgr>.Instance.UpdateCanUnlockData(item.uItemID);

            Messenger.Broadcast("UpdateItem");
        }

        //移除物品
        public void SeLC_ItemRemove(SeLC_ItemRemoveNtf data)
        {
            Client.ItemDataManager.RremoveItemFromID(data.uItemGUID);
            Messenger.Broadcast("UpdateItem");
        }
    }
}
