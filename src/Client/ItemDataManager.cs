/*
 * Keeps the player's inventory in static dictionaries keyed by item GUID, plus an index of item
 * description rows grouped by table item ID. Server updates enter through AddtoAllSlotItems or
 * UpdateItemFromID, which insert or replace by GUID. InitItemsCategory rebuilds the three category
 * views from the full list, so they only match the full list after it has been called again.
 * Lookups by table item ID scan every entry of the full list. initDetailDesc appends rows without
 * clearing, so each extra call adds duplicate rows.
 */
using UnityEngine;
using System.Collections.Generic;
using Table;
using Logic;

namespace Client
{
    public class ItemDataManager
    {

        #region 字段 属性
        /// <summary>
        /// Full inventory keyed by item GUID; the three category dictionaries below hold the same
        /// PlayerItemData references, filled by InitItemsCategory.
        /// </summary>
        private static Dictionary<ulong, PlayerItemData> y_AllItemList = new Dictionary<ulong, PlayerItemData>();
        private static Dictionary<ulong, PlayerItemData> y_MateriaItemList = new Dictionary<ulong, PlayerItemData>();
        private static Dictionary<ulong, PlayerItemData> y_ConsumlItemlList = new Dictionary<ulong, PlayerItemData>();
        private static Dictionary<ulong, PlayerItemData> y_SkillItemList = new Dictionary<ulong, PlayerItemData>();

        private static Dictionary<uint, List<Itemdetaildesc>> y_ItemDetailDesclist = new Dictionary<uint, List<Itemdetaildesc>>();

        public static Dictionary<ulong, PlayerItemData> AllItemList
        {
            get { return y_AllItemList; }
        }
        public static Dictionary<ulong, PlayerItemData> MateriaItemList
        {
            get { return y_MateriaItemList; }
        }       
        public static Dictionary<ulong, PlayerItemData> ConsumlItemlList
        {
            get { return y_ConsumlItemlList; }
        }      
        public static Dictionary<ulong, PlayerItemData> SkillItemList
        {
            get { return y_SkillItemList; }
        }

        public static Dictionary<uint, List<Itemdetaildesc>> ItemDetailDescList
        {
            get { return y_ItemDetailDesclist; }
        }
        #endregion

        //判断是否有 可领取的 物品 
        public static bool ExistReceiveItem()
        {
            // The values are copied into a List so that List.Exists can run DelegateExist as a
            // predicate over them.
            List<PlayerItemData> y_AllItemList_ = new List<PlayerItemData>(y_AllItemList.Values);
            return y_AllItemList_.Exists(DelegateExist);
        }
        private static bool DelegateExist(PlayerItemData p)
        {
            Item t = StaticData.KItemsInfo.Get(p.uItemID);
            // An item is receivable when its table row has iIsPreview > 0 and the player's level
            // has reached its use level, e.g. iUseLevel 10 with player level 12 gives true, with
            // player level 8 gives false.
            if (t.iIsPreview > 0 && t.iUseLevel <= Singleton<CharacterDataMgr>.Instance.GetLevel())
            {
                return true;
            }
            return false; 
        }

        public static void initDetailDesc()
        {
            // Rows for the same uItemID are appended in table order, so GetDetailfromUid returns
            // them in the order the table lists them.
            for (int i = 0; i < StaticData.KItemsDescInfo.GetSize(); ++i)
            {
                Itemdetaildesc temp = StaticData.KItemsDescInfo.At(i);
                uint itemID = temp.uItemID;
                if (y_ItemDetailDesclist.ContainsKey(itemID))
                {
                    y_ItemDetailDesclist[itemID].Add(temp);
                }
                else
                {
                    List<Itemdetaildesc> newList = new List<Itemdetaildesc>();
                    newList.Add(temp);
                    y_ItemDetailDesclist.Add(itemID, newList);
                }
            }
        }
        public static List<Itemdetaildesc> GetDetailfromUid(uint uid)
        {
            try
            { 
                // A missing key throws KeyNotFoundException, which the catch turns into null;
                // callers get the stored list itself, not a copy.
                return y_ItemDetailDesclist[uid];
            }catch
            {
                return null;
            }
        }

        public static void AddtoAllSlotItems(PlayerItemData _spData)
        {
            //针对服务器删除的数据，客户端进行检查
            if (_spData.iCount < 1)
            {
                // A stack whose count is below 1 is not stored, and any entry already under that
                // GUID is left as it was.
                return;
            }
            if (y_AllItemList.ContainsKey(_spData.uItemGUID))
            {
                // Replacing by GUID overwrites the whole PlayerItemData, so the category
                // dictionaries keep the old object until InitItemsCategory runs again.
                y_AllItemList[_spData.uItemGUID] = _spData;
            }
            else
            {
                y_AllItemList.Add(_spData.uItemGUID, _spData);
            }
        }

        public static void InitItemsCategory()
        {
            // Categories are cleared first so each rebuild reflects only the current full list,
            // and Add below cannot hit a key left over from a previous build.
            y_MateriaItemList.Clear();
            y_ConsumlItemlList.Clear();
            y_SkillItemList.Clear();
            if (y_AllItemList.Count < 1)
            {
                return;
            }
            foreach (KeyValuePair<ulong, PlayerItemData> pair in y_AllItemList)
            {
                // Items whose table type is none of the three listed cases land in no category.
                switch (StaticData.KItemsInfo.Get(pair.Value.uItemID).uType)
                {
                    case (int)Logic.ItemType.ITEM_TYPE_UPRANK:
                        y_MateriaItemList.Add(pair.Key, pair.Value);
                        break;
                    case (int)Logic.ItemType.ITEM_TYPE_EXP:
                        y_ConsumlItemlList.Add(pair.Key, pair.Value);
                        break;
                    case (int)Logic.ItemType.ITEM_TYPE_RANDOM_CREATE:
                        y_SkillItemList.Add(pair.Key, pair.Value);
                        break;
                }
            }
        }

        public static void UpdateItemFromID(PlayerItemData pItem)
        {
            AddtoAllSlotItems(pItem);
        }

        public static bool RremoveItemFromID(ulong uid)
        {
            if (y_AllItemList.ContainsKey(uid))
            {
                y_AllItemList.Remove(uid);
            }

            // The result is false whether or not the GUID was present, so it cannot tell a caller
            // if anything was removed.
            return false;
        }

        public static PlayerItemData GetItemFromIGUID(ulong guid)
        {
            if (y_AllItemList.ContainsKey(guid))
            {
                return y_AllItemList[guid];
            }
            return null;
        }
        //根据物品iid 获得guid
        public static ulong GetItemFormIID(uint itemid)
        {
            // Returns the GUID of the first stack in dictionary enumeration order whose item ID
            // matches, or 0 when the player has none.
            foreach (KeyValuePair<ulong, PlayerItemData> Pair in y_AllItemList)
            {
                if (Pair.Value.uItemID == itemid)
                {
                    return Pair.Key;
                }
            }
            return 0;
        }
        //根据物品iid 计算数量
        public static int GetItemNumFromIID(uint itemid)
        {
            int num = 0;

            foreach (KeyValuePair<ulong, PlayerItemData> Pair in y_AllItemList)
            {
                if (Pair.Value.uItemID == itemid)
                {
                    // Counts from every stack with the same item ID are summed, e.g. stacks of 3
                    // and 5 give 8.
                    num = num + Pair.Value.iCount;
                }
            }
            return num;
        }
    }
}
