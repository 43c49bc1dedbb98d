/*
 * Keeps the client-side state of the four draw options (gold or diamond, single or ten) and
 * decides how each one is paid for. LuckDrawMgr.InitBuyInfoDic builds one LuckDrawParameter per
 * DrawType from the slot table at the player's level, then sends free-slot queries. The server's
 * replies are applied through SetBuyInfo, which recomputes the free countdown and the Free,
 * ByLottery or ByCurrency state. A purchase goes through BuyClick, which checks affordability,
 * sets the m_OnBuy lock and sends the request; SuccessLuckDraw releases the lock when the result
 * is shown. The singleton is shared with the buttons and the network handler, which read
 * BuyInfoDic and eCurrDrawTpye.
 */
using System.Collections.Generic;
using Protocol;
using LuckDrawSpace;

namespace LuckDrawSpace
{
    /// <summary>
    /// Holds one draw option's table settings and its live free-draw state. Ten-draw rows get a
    /// zero free interval and count, so their m_iRemainCount stays 0 and they never reach the Free
    /// state.
    /// </summary>
    public class LuckDrawParameter
    {
        public uint   m_iID;
        public int    m_iFreeTm;       // 表格设置的可以免费时长
        public int    m_iToFreeTm;     // 具体剩余免费时刻s   0 为可以免费抽取
        public uint   m_uLastDrawTime; // 上次抽取卡牌时刻     时间戳

        public int    m_iFreeCount;    // 表格设置的可以免费抽卡次数
        public int    m_iRemainCount;  // 剩余免费次数      一天内重置value为m_iFreeCount
        public int    m_iTimes;        // 单抽与10连
        public uint         m_uLottery;      // 消耗物品的ID
        public int          m_iDiscount;     // 折扣 
        public Client.CurrencyType  m_eCurrencyType;  // 单抽或者10连花费的货币
        public Client.BuyState      m_eCurrencyState;  // 主要是判断下限
        public Client.BuyState      m_eLastState;
        public int          m_iPrice;        // 单抽或者10连花费的价格

        public string m_szLotteryName = string.Empty;		// 消耗物品的名字
        public Client.DrawType m_eDrawType = Client.DrawType.None;

        /// <summary>
        /// m_uLottery is assigned before GetLotteryName runs, because the name is looked up from
        /// it.
        /// </summary>
        public  void   initBuyInfo(uint  uID, int  iFreeTm, int iFreeCount, int iTimes, Client.CurrencyType eCurrencyType, Client.BuyState eByCurrency, int iPrice, uint uLottery, int iDiscount, Client.DrawType eDrawType)
        {
            m_iID           = uID;
            m_iFreeTm       = iFreeTm;
            m_iFreeCount    = iFreeCount;
            m_iTimes        = iTimes;
            m_eCurrencyType = eCurrencyType;
            m_eCurrencyState= eByCurrency;
            m_iPrice        = iPrice;
            m_uLottery      = uLottery;
            m_iDiscount     = iDiscount;
            m_szLotteryName = GetLotteryName();
            m_eDrawType     = eDrawType;
        }

        /// <summary>
        /// Applies a free-slot reply. Only single-draw rows (m_iTimes 1) take the time and count;
        /// ten-draw rows that share the slot ID only get their buy state recomputed. The remaining
        /// count is the table count minus the reply value, e.g. 5 - 2 = 3.
        /// </summary>
        public void SetBuyInfo(uint iToFreeTm, int iRemainCount)
        {
            if (1 == m_iTimes)
            {
                SetLastDrawTime(iToFreeTm);
                SetToFreeTime();
                m_iRemainCount = m_iFreeCount - iRemainCount;
                // The first diamond reply after init fires the notification that GetNotification
                // deferred. It fires only once, because FirstInit is cleared before the call.
                if (Client.LuckDrawMgr.Instance.FirstInit && m_eCurrencyType == Client.CurrencyType.Dia)
                {
                    Client.LuckDrawMgr.Instance.FirstInit = false;
                    if (Client.LuckDrawMgr.Instance.m_kNotification != null)
                    {
                        Client.LuckDrawMgr.Instance.m_kNotification();
                    }
                }
            }
            m_eCurrencyState = SetBuyState();
        }

        /// <summary>
        /// Free needs both a free draw left and an expired countdown. Otherwise items are used
        /// instead of currency whenever enough of them are held.
        /// </summary>
        public Client.BuyState SetBuyState()
        {
            if (m_iRemainCount > 0 && m_iToFreeTm <= 0)
            {
                return Client.BuyState.Free;
            }
            if (JudgeLottery())
            {
                return Client.BuyState.ByLottery;
            }
            return Client.BuyState.ByCurrency;
        }

        public bool JudgeLottery()
        {
            if( GetConsumeLottery() <= GetLotteryNum())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the count of the first inventory entry whose item ID matches, or 0 when none
        /// matches.
        /// </summary>
        public int GetLotteryNum()
        {
            int iNum = 0;
            foreach(KeyValuePair<ulong ,PlayerItemData> kItem in Client.ItemDataManager.AllItemList)
            {
                if (kItem.Value.uItemID == m_uLottery)
                {
                    iNum = kItem.Value.iCount;
                    break;
                }
            } 
            return iNum;
        }

        /// <summary>
        /// The item cost scales with the discount percentage using integer division. For 10 draws
        /// with iDiscount -10: 10 + (-100)/100 = 9. For a single draw with the same discount: 1 +
        /// (-10)/100 = 1.
        /// </summary>
        public int GetConsumeLottery()
        {
            return m_iTimes + m_iDiscount * m_iTimes / 100;
        }

        public string GetLotteryName()
        {
            return Logic.StaticData.KItemsInfo.Get(m_uLottery).acName;
        }

        /// <summary>
        /// Returns the seconds left until the next free draw, or 0 if the player never drew or the
        /// interval has passed. Example: interval 600, last draw at 1000, now 1200; 200 &lt; 600,
        /// so 400 is returned. If the clock reads earlier than the last draw, the unsigned
        /// subtraction wraps to a huge value, which also yields 0.
        /// </summary>
        private int SetCalcToFreeTm()
        {
            if (0 == m_uLastDrawTime)
            {
                return 0;
            }
            double NowTime = TimeManager.NowSecs; ;
            if ((uint)NowTime - m_uLastDrawTime < (uint)m_iFreeTm)
            {
                return m_iFreeTm - (int)((uint)NowTime - m_uLastDrawTime);
            }
            return 0;
        }

        public void SetToFreeTime()
        {
            m_iToFreeTm = SetCalcToFreeTm();
        }

        public void SetLastDrawTime(uint uTime)
        {
            m_uLastDrawTime = uTime;
        }
    }
}

namespace Client
{
    public static class LuckDrawData
    {
        public const string szNoEnGold = "金币不足";
        public const string szNoEnDia = "钻石不足";
        public const string szFree = "免费";
        public const string szDiaPicName = "icon_diamond";
        public const string szGoldPicName = "icon_mojing";
        public const string szLotteryPicName = "";
        public const string szGoldTenTimeDes = "";
        public const string szDiaTenTimeDes = "";
        public static UnityEngine.Vector3 iShowGoodPos = new UnityEngine.Vector3(-285, 70, 0);
        public static UnityEngine.Vector3 iShowOneGoodPos = new UnityEngine.Vector3(0, 0, 0);
    }

    public class LuckDrawMgr
    {
        #region  带有抽卡事件通知

        public delegate void   Notification();             // 委托新类型

        /// <summary>
        /// Holds the call deferred by GetNotification. SetBuyInfo invokes it when the first diamond
        /// reply arrives, and SetNotification clears it after use.
        /// </summary>
        public Notification    m_kNotification;            // 委托定义的变量   


        #endregion

        #region 变量
        private static LuckDrawMgr m_Inst = new LuckDrawMgr();
        /// <summary>
        /// True when some option has a free draw ready. UpdateShowHint recomputes it only while the
        /// draw UI is closed.
        /// </summary>
        private bool m_ShowHint;
        /// <summary>
        /// Purchase lock, set by BuyClick when a request goes out and cleared in SuccessLuckDraw.
        /// Repeat clicks are ignored while it is set.
        /// </summary>
        private bool m_OnBuy;
        private Dictionary<Client.DrawType, LuckDrawParameter> m_BuyInfoDic = new Dictionary<Client.DrawType, LuckDrawParameter>();
        private List<LuckDrawGood> m_LuckDrawGoodList = new List<LuckDrawGood>();	// 正确回包得到的道具链表
        /// <summary>
        /// The option the player last clicked. JudgeCurrency, BuyClick, AddLuckDrawCount and the
        /// free-slot handler all read it.
        /// </summary>
        private Client.DrawType m_eCurrDrawTpye = Client.DrawType.None;
        private int m_GoldLuckDrawCount;		// 金币抽卡次数
		private int m_GemLuckDrawCount;			// 钻石抽卡次数
        /// <summary>
        /// Stays true until the first diamond free-slot reply has been applied; Reset sets it back
        /// to true.
        /// </summary>
        private bool m_FirstInit = true;

        #endregion

        public LuckDrawMgr()
        {

        }

        public static LuckDrawMgr Instance
        {
            get { return m_Inst; }
        }

        public int GemLuckDrawCount
        {
            get { return m_GemLuckDrawCount; }
        }

        public int GoldLuckDrawCount
        {
            get { return m_GoldLuckDrawCount; }
        }

        public bool OnBuy
        {
            get { return m_OnBuy; }
            set { m_OnBuy = value; }   
        }

        public bool FirstInit
        {
            get { return m_FirstInit; }
            set { m_FirstInit = value; }
        }

        public bool ShowHint
        {
            get { return m_ShowHint; }
        }

        public Client.DrawType eCurrDrawTpye
        {
            get { return m_eCurrDrawTpye; }
            set { m_eCurrDrawTpye = value; }
        }

        public List<LuckDrawGood> LuckDrawGoodList
        {
            get { return m_LuckDrawGoodList; }
        }

        public Dictionary<Client.DrawType, LuckDrawParameter> BuyInfoDic
        {
            get { return m_BuyInfoDic; }
        }

        /// <summary>
        /// 初始化信息记录字典
        /// </summary>
        public void InitBuyInfoDic()
        {
            m_BuyInfoDic.Clear();

            // Slot row 1 feeds the gold options and row 2 the diamond options, both at the
            // player's current level.
            Table.Slot GoldSlotInfo = Logic.StaticData.KSlotTableInfo.Get(1u, Singleton<CharacterDataMgr>.Instance.GetLevel());
            m_BuyInfoDic[Client.DrawType.GoldOne] = new LuckDrawSpace.LuckDrawParameter();
            m_BuyInfoDic[Client.DrawType.GoldOne].initBuyInfo(GoldSlotInfo.uID, GoldSlotInfo.iFreeInterval, GoldSlotInfo.iMaxTimePerDay, 1, CurrencyType.Gold, BuyState.ByCurrency, GoldSlotInfo.iGlodPrice, GoldSlotInfo.uCostItemID, 0, Client.DrawType.GoldOne);
            m_BuyInfoDic[Client.DrawType.GoldTen] = new LuckDrawSpace.LuckDrawParameter();
            // The ten-draw price is the single price scaled by (100 + iDiscount)%, truncated, then
            // multiplied by 10. Example: price 15 with iDiscount -10 gives 15*90/100 = 13, then
            // 130. Both options built from a row share its slot ID, so one reply updates both.
            m_BuyInfoDic[Client.DrawType.GoldTen].initBuyInfo(GoldSlotInfo.uID, 0, 0, 10, CurrencyType.Gold, BuyState.ByCurrency, GoldSlotInfo.iGlodPrice * (100 + GoldSlotInfo.iDiscount) / 100 * 10, GoldSlotInfo.uCostItemID, GoldSlotInfo.iDiscount, Client.DrawType.GoldTen);

            Table.Slot DiamondSlotInfo = Logic.StaticData.KSlotTableInfo.Get(2u, Singleton<CharacterDataMgr>.Instance.GetLevel());
            m_BuyInfoDic[Client.DrawType.DiaOne] = new LuckDrawSpace.LuckDrawParameter();
            m_BuyInfoDic[Client.DrawType.DiaOne].initBuyInfo(DiamondSlotInfo.uID, DiamondSlotInfo.iFreeInterval, DiamondSlotInfo.iMaxTimePerDay, 1, CurrencyType.Dia, BuyState.ByCurrency, DiamondSlotInfo.iDiamond, DiamondSlotInfo.uCostItemID, 0, Client.DrawType.DiaOne);
            m_BuyInfoDic[Client.DrawType.DiaTen] = new LuckDrawSpace.LuckDrawParameter();
            m_BuyInfoDic[Client.DrawType.DiaTen].initBuyInfo(DiamondSlotInfo.uID, 0, 0, 10, CurrencyType.Dia, BuyState.ByCurrency, DiamondSlotInfo.iDiamond * (100 + DiamondSlotInfo.iDiscount) /100 * 10, DiamondSlotInfo.uCostItemID, DiamondSlotInfo.iDiscount, Client.DrawType.DiaTen);

            // Replies to these queries arrive in LuckDrawNetWork.SeLC_FreeSlotResult, which fills
            // in the live free-draw state.
            LinkFreeSlotQuery();
        }

        /// <summary>
        /// Schedules a local notification from the diamond single-draw countdown, then drops the
        /// pending delegate. InitBuyInfoDic must have run first, because this indexes the DiaOne
        /// entry.
        /// </summary>
        public void SetNotification()
        {
            LocalNotificationPush.Instance.LuckDrawNotification(Instance.BuyInfoDic[Client.DrawType.DiaOne].m_iToFreeTm);
            m_kNotification = null;
        }

        /// <summary>
        /// 设定抽奖系统刷新时间，设置下次提醒
        /// </summary>
        public void GetNotification()
        {
            // Before the first diamond reply the countdown is unknown, so the call is stored and
            // SetBuyInfo runs it later. After that reply it runs immediately.
            if(FirstInit)
            {
                m_kNotification = SetNotification;                                       // 保存信息给最后赋值用  消极
            }
            else
            {
                SetNotification();                                                       // 保存信息给最后赋值用  积极
            }
        }

        /// <summary>
        /// Returns the manager to its pre-init state, including FirstInit, so the next
        /// InitBuyInfoDic behaves like the first one.
        /// </summary>
        public void Reset()
        {
            m_BuyInfoDic.Clear();
            m_LuckDrawGoodList.Clear();
            m_eCurrDrawTpye = Client.DrawType.None;
            m_ShowHint = false;
            m_GoldLuckDrawCount = 0;
            m_GemLuckDrawCount = 0;
            m_FirstInit = true;
        }

        /// <summary>
        /// 重新连接免费时刻发包
        /// </summary>
        private void LinkFreeSlotQuery()
        {
            Table.Slot GoldSlotInfo = Logic.StaticData.KSlotTableInfo.Get(1u, Singleton<CharacterDataMgr>.Instance.GetLevel());
            LuckDrawNetWork.Instance.SendFreeSlotQuery((ushort)GoldSlotInfo.uID);
            Table.Slot DiamondSlotInfo = Logic.StaticData.KSlotTableInfo.Get(2u, Singleton<CharacterDataMgr>.Instance.GetLevel());
            LuckDrawNetWork.Instance.SendFreeSlotQuery((ushort)DiamondSlotInfo.uID);
        }

        /// <summary>
        /// 判断抽卡货币  如果不足够会发提示信息
        /// </summary>
        public bool JudgeCurrency()
        {
            if (m_BuyInfoDic.ContainsKey(m_eCurrDrawTpye))
            {
                // The buy state is refreshed first, so free and item-paid draws pass without any
                // currency check. Otherwise the price is compared with the player's gold or
                // diamonds; if it falls short and the draw UI is open, the UI shows the matching
                // message.
                m_BuyInfoDic[m_eCurrDrawTpye].m_eCurrencyState = m_BuyInfoDic[m_eCurrDrawTpye].SetBuyState();
                if (m_BuyInfoDic[m_eCurrDrawTpye].m_eCurrencyState == BuyState.Free || m_BuyInfoDic[m_eCurrDrawTpye].m_eCurrencyState == BuyState.ByLottery)
                {
                    return true;
                }

                if (m_BuyInfoDic[m_eCurrDrawTpye].m_eCurrencyType == CurrencyType.Gold)
                {
                    if (m_BuyInfoDic[m_eCurrDrawTpye].m_iPrice > Singleton<CharacterDataMgr>.Instance.GetGold())
                    {
                        if (UISystem.IsUIExist<LuckDraw>())
                        {
                            UISystem.GetUI<LuckDraw>().LackCurrency(LuckDrawData.szNoEnGold);
                        }
                        return false;
                    }
                }
                if(m_BuyInfoDic[m_eCurrDrawTpye].m_eCurrencyType == CurrencyType.Dia)
                {
                    if (m_BuyInfoDic[m_eCurrDrawTpye].m_iPrice > Singleton<CharacterDataMgr>.Instance.GetDiamond())
                    {
                        if (UISystem.IsUIExist<LuckDraw>())
                        {
                            UISystem.GetUI<LuckDraw>().LackCurrency(LuckDrawData.szNoEnDia);
                        }
                        return false;
                    }
                }
                return true;
            }
            // An unknown type, including None, fails and reports a lack of gold.
            UISystem.GetUI<LuckDraw>().LackCurrency(LuckDrawData.szNoEnGold);
            Log.Debug("m_BuyInfoDic  is not included  key  : " + m_eCurrDrawTpye);

            return false;
        }

        /// <summary>
        /// 收到抽卡返回包
        /// </summary>
        public void SuccessLuckDraw()
        {
            // With no chosen type there is no pending draw to show.
            if (m_eCurrDrawTpye == Client.DrawType.None)
            {
                return;
            }

            if (UISystem.IsUIExist<LuckDraw>())
            {
                UISystem.GetUI<LuckDraw>().ShowLuckDrawResult();
                // The lock is released only when the draw UI exists to show the result.
                m_OnBuy = false;
            }
        }

        /// <summary>
        /// 抽卡完毕 添加次数
        /// </summary>
        public void AddLuckDrawCount()
        {
            if (m_eCurrDrawTpye == Client.DrawType.None)
            {
                return;
            }

            // Ten-draws add 10 to the matching counter and singles add 1; None changes nothing.
            if (m_eCurrDrawTpye == DrawType.DiaOne)
            {
                m_GemLuckDrawCount += 1;
            }
            else if (m_eCurrDrawTpye == DrawType.DiaTen)
            {
                m_GemLuckDrawCount += 10;
            }
            else if (m_eCurrDrawTpye == DrawType.GoldOne)
            {
                m_GoldLuckDrawCount += 1;
            }
            else if (m_eCurrDrawTpye == DrawType.GoldTen)
            {
                m_GoldLuckDrawCount += 10;
            }
        }

        public void SetShowPanelPriceDes(string szDes, BuyState eBuyState, string szIconName)
        {
            if (UISystem.IsUIExist<LuckDraw>())
            {
                UISystem.GetUI<LuckDraw>().kLuckDrawShowGood.ShowPanelDes(szDes, eBuyState, szIconName);
            }
        }

        /// <summary>
        /// 如果UI不存在原来值为False，如果存在原来的状态不变
        /// </summary>
        public void UpdateShowHint()
        {
            // While the draw UI is open, the previous hint value is kept. Otherwise each option's
            // countdown is refreshed, and the hint is set if any option has a countdown of 0 with
            // free draws left.
            if (UISystem.IsUIExist<LuckDraw>())
            {
                return;
            }
            foreach (KeyValuePair<DrawType, LuckDrawParameter> kSetItem in m_BuyInfoDic)
            {
                kSetItem.Value.SetToFreeTime();
                if (0 == kSetItem.Value.m_iToFreeTm)
                {
                    if (kSetItem.Value.m_iRemainCount > 0)
                    {
                        m_ShowHint = true;
                        return;
                    }
                }
            }
            m_ShowHint = false;
        }

        public void ToContinueInstGood()
        {
            if (!UISystem.IsUIExist<LuckDraw>())
            {
                return;
            }
            UISystem.GetUI<LuckDraw>().bPauseInstGoods = false;
        }

        /// <summary>
        /// 单抽与十连抽抽卡流程 第一步
        /// </summary>
        public bool BuyClick(LuckDrawShowType eLuckDrawShowType = LuckDrawShowType.Normal)
        {
            // JudgeCurrency runs before the lock check, so a lack-of-currency message can still
            // appear while a request is pending.
            if (JudgeCurrency() && !m_OnBuy)                     // 可负担且操作锁解开
            {
                m_OnBuy = true;                                  // 发包后就加锁 收到返回包解锁  操作 每次发包的瞬间 
                switch(eLuckDrawShowType)
                {
                    // The guide path shows the result list prefilled by LuckDrawBtn without
                    // contacting the server.
                    case LuckDrawShowType.Guide:SuccessLuckDraw();
                        break;
                    case LuckDrawShowType.Normal:
                        // Sends the draw with the option's count and slot ID, then re-queries the
                        // slot so the free state is refreshed after the draw.
                        LuckDrawNetWork.Instance.SendLuckDraw(Instance.BuyInfoDic[Instance.eCurrDrawTpye].m_iTimes, (ushort)Instance.BuyInfoDic[Instance.eCurrDrawTpye].m_iID);
                        LuckDrawNetWork.Instance.SendFreeSlotQuery((ushort)Instance.BuyInfoDic[Instance.eCurrDrawTpye].m_iID);
                        break;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps button index 0–3 to GoldOne, GoldTen, DiaOne and DiaTen; any other index gives
        /// None.
        /// </summary>
        public Client.DrawType SwitchDrawType(int i)
        {
            Client.DrawType eDrawType = Client.DrawType.None;
            switch (i)
            {
                case 0:
                    eDrawType = Client.DrawType.GoldOne;
                    break;
                case 1:
                    eDrawType = Client.DrawType.GoldTen;
                    break;
                case 2:
                    eDrawType = Client.DrawType.DiaOne;
                    break;
                case 3:
                    eDrawType = Client.DrawType.DiaTen;
                    break;
            }
            return eDrawType;
        }
    }
}
