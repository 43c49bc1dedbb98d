/*
 * Drives a computer-controlled player in the battle logic. When its type is AI_PC, each Update
 * call runs five timed routines that create units from the three card slots, place the hero, cast
 * the magic skill, fire the hero skill and pick unit science; each routine issues its command
 * through BeMain.KLogicMain for the player at m_iPlayerIndex. The per-card creation caps come from
 * InitRobot, InitOfflinePlayer or ChangeAI, and units are created only once some cap is above
 * zero. The routines keep separate next-try times in game milliseconds, where 0 means not yet
 * scheduled, and they draw every random choice from PvpDataMgr's PvpRandom.
 */
using static GameDefine;
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;

namespace Logic
{
    public class GePlayerAI : BeMain.IPlayerAI
    {        
        /// <summary>
        /// Defaults to AI_PLAYER, for which Update does nothing. The type must be AI_PC, set here
        /// or through ChangeAI, for the routines to run.
        /// </summary>
        public GePlayerAI(AIType eAIType = AIType.AI_PLAYER)
        {
            m_eAIType = eAIType;
        }

        public AIType m_eAIType;

        public int RobotID
        {
            set { m_iRobotID = value; }
            get { return m_iRobotID; }
        }

        public uint PlayerID
        {
            set { m_uPlayerID = value; }
            get { return m_uPlayerID; }
        }

        public int PlayerIndex
        {
            set { m_iPlayerIndex = value; }
            get { return m_iPlayerIndex; }
        }

        /// <summary>
        /// Switching to AI_PLAYER raises every card's creation cap to 99999. Switching to any other
        /// type leaves the caps as they were.
        /// </summary>
        public void ChangeAI(AIType eAIType)
        {
            m_eAIType = eAIType;
            if (m_eAIType == AIType.AI_PLAYER)
            {
                for (int army = 0; army < m_iArmyMaxNum.Length; army++)
                {
                    m_iArmyMaxNum[army] = 99999;
                }
            }
        }

        /// <summary>
        /// An ID of 0, or an ID with no robot table row, leaves the caps and the magic probability
        /// untouched. Otherwise the row's three army counts become the caps of card slots 0, 1 and
        /// 2, and its iProbability becomes the threshold that UpdateUseMagic rolls against.
        /// </summary>
        public void InitRobot(int iRobotID)
        {
            m_iRobotID = iRobotID;
            if (m_iRobotID != 0)
            {
                Table.Robot kRobotInfo = StaticData.KRobotInfo.Get(m_iRobotID);
                if (kRobotInfo != null)
                {
                    int iIndex = 0;
                    m_iArmyMaxNum[iIndex++] = kRobotInfo.iArmyNum1;
                    m_iArmyMaxNum[iIndex++] = kRobotInfo.iArmyNum2;
                    m_iArmyMaxNum[iIndex++] = kRobotInfo.iArmyNum3;
                    m_iProbability = kRobotInfo.iProbability;
                }
            }
        }

        /// <summary>
        /// Sets each slot's cap to how many units 10000 money buys at that unit's cost, using
        /// integer division: a unit needing 300 gives 10000 / 300 = 33. Slots with no unit ID, or
        /// with a cost of zero or less, keep their previous cap. The position in kInitData.iArmy is
        /// used as the card slot index.
        /// </summary>
        public void InitOfflinePlayer(SeGamePlayerInfo kPlayer)
        {
            if (kPlayer != null)
            {
                int[] kArmys = kPlayer.kInitData.iArmy;
                for (int iArmy = 0; iArmy < kArmys.Length; iArmy++)
                {
                    int iUnitID = kArmys[iArmy];
                    if (iUnitID > 0)
                    {
                        int iMoney = StaticData.KUnitTableInfo.Get(iUnitID).iNeedMoney;
                        if (iMoney > 0)
                        {
                            m_iArmyMaxNum[iArmy] = (int)(10000 / iMoney);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only AI_PC runs the routines, and always in this order within one tick.
        /// </summary>
        public void Update(int iDealTime)
        {
            if (m_eAIType == AIType.AI_PC)
            {
                UpdateCreateNewUnit(iDealTime);
                UpdateAddHero(iDealTime);
                UpdateUseMagic(iDealTime);
                UpdateUseHeroSkill(iDealTime);
                UpdateUnitScience(iDealTime);
            }
        }
        /// <summary>
        /// Tries a unit science pick in cycles. One call schedules the next attempt, and the first
        /// call at or after that time clears the schedule and makes a single attempt, so the call
        /// after that starts a new wait. An attempt goes ahead only on a roll of 30 or less from
        /// RandInt(0, 100) and with money above zero.
        /// </summary>
        private void UpdateUnitScience(int iDealTime)
        {
            BePlayerData kPlayerData = AllPlayerData[m_iPlayerIndex];
            if (kPlayerData == null)
            {
                return;
            }
            // Zero means no attempt is scheduled. The wait is RandInt(8, 14) whole seconds,
            // converted to milliseconds.
            if (m_iNextTryUnitScienceTime == 0)
            {
                int iWaitTime = PvpDataMgr.Instance.PvpRandom.RandInt(8, 14) * 1000;
                m_iNextTryUnitScienceTime = BeMain.KLogicMain.IGameTime + iWaitTime;
                return;
            }
            if (m_iNextTryUnitScienceTime > BeMain.KLogicMain.IGameTime)
            {
                return;
            }
            // Clearing the schedule here means a failed roll or an empty choice still costs a full
            // new wait before the next try.
            m_iNextTryUnitScienceTime = 0;
            int iRandRes = PvpDataMgr.Instance.PvpRandom.RandInt(0, 100);
            if (iRandRes > 30)
            {
                return;
            }
            if(kPlayerData.iCurPlayerMoney <=0){
                return;
            }
            // Gathers every selectable feature across the first kUnitScienceForChoose.Count
            // feature dictionaries, so each selectable option has the same chance whatever group
            // it is in.
            int iChoose = kPlayerData.kUnitScienceForChoose.Count;
            List<FeatureData> kTempList = new List<FeatureData>();
            for (int i = 0; i < iChoose; i++)
            {
                Dictionary<int, FeatureData> kFData = kPlayerData.kAllFeatureData[i];
                foreach (KeyValuePair<int, FeatureData> kPair in kFData)
                {
                    if (kPair.Value.bCanSelect)
                    {
                        kTempList.Add(kPair.Value);
                    }
                }
            }
            if (kTempList.Count == 0)
            {
                return;
            }
            int iRandIdx = PvpDataMgr.Instance.PvpRandom.RandInt(0, kTempList.Count);
            int iType = kTempList[iRandIdx].iScienceIdx;
            int iFeaIdx = kTempList[iRandIdx].iIdx;
            // Packs the science index into the upper 16 bits and the feature index into the lower
            // 16 bits: science 2 with feature 5 gives (2 << 16) | 5 = 131077.
            int iValue = (iType << 16) | iFeaIdx;
            BeMain.KLogicMain.OnChooseUnitScience(m_iPlayerIndex, iValue);
        }

        /// <summary>
        /// Casts only while magic is enabled, the use count is under the limit and the other
        /// players together have at least 5 units. While those hold, it rolls once a second until a
        /// cast happens.
        /// </summary>
        private void UpdateUseMagic(int iDealTime)
        {
            BePlayerData kPlayerData = AllPlayerData[m_iPlayerIndex];
            if (kPlayerData == null)
            {
                return;
            }

            if (!kPlayerData.bMagicEnable)
            {
                return;
            }
			
			if(kPlayerData.iMagicSkillUsedCount >= kPlayerData.iMagicSkillUseLimit)
			{
				return;
			}

            // Adds up the units of every other player index; camps are not checked here.
            int iOtherUnitCount = 0;
            for (int i = 0; i < AllPlayerData.Count; i++)
            {
                if (m_iPlayerIndex != i)
                {
                    iOtherUnitCount += AllPlayerData[i].iUnitCount;
                }
            }
            // Too few units also drops any scheduled try, so when units come back the 1 s wait
            // starts over.
            if (iOtherUnitCount < 5)
            {
                m_iNextTryMagicTime = 0;
                return;
            }

            //频率判定 1 s
            if (m_iNextTryMagicTime == 0)
            {
                m_iNextTryMagicTime = BeMain.KLogicMain.IGameTime + 1000;
                return;
            }
            if (m_iNextTryMagicTime > BeMain.KLogicMain.IGameTime)
            {
                return;
            }

            // A roll below m_iProbability casts. With m_iProbability 30, rolls 1 to 29 cast and
            // any other roll retries after 1 s. After a cast the timer returns to 0, so the next
            // cast needs one call to re-arm the timer plus another full second.
            int iNum = PvpDataMgr.Instance.PvpRandom.RandInt(1, 101);

            //概率判定
            if (iNum < m_iProbability)
            {
                Log.Debug("UseMagic Wait: " + iNum + " < " + m_iProbability);
                m_iNextTryMagicTime = 0;
                DoUseMagic(0, 0, kPlayerData.iMagicSkillTypeID);
            }
            else
            {
                Log.Debug("UseMagic OK: " + iNum + " >= " + m_iProbability);
                m_iNextTryMagicTime = BeMain.KLogicMain.IGameTime + 1000;                
            }
        }

        private void UpdateUseHeroSkill(int iDealTime)
        {
            BePlayerData kPlayerData = AllPlayerData[m_iPlayerIndex];
            if (kPlayerData == null)
            {
                return;
            }
            if (kPlayerData.kHeroSkill == null)
            {
                return;
            }
            // The hero skill is tried only while it is SS_READY, and the skill itself decides
            // whether it is worth using now.
            if (kPlayerData.kHeroSkill.eSkillState != BeSkill.SkillState.SS_READY)
            {
                return;
            }
            
            if (!kPlayerData.kHeroSkill.ShouldUseSkill())
            {
                return;
            }
            DoUseHeroSkill();
        }

        /// <summary>
        /// Creates units on a timer. The first call waits RandInt(2000, 7000) ms, and each call
        /// after that time tries to buy the unit in the chosen slot. The chosen slot stays chosen
        /// while money is short, so the AI saves for it and checks again after RandInt(2000, 10000)
        /// ms. After a purchase it tries again 100 ms later with a newly drawn slot.
        /// </summary>
        private void UpdateCreateNewUnit(int iDealTime)
        {
            if (m_iNextCreateUnitTime == 0)
            {
                int iWaitTime = PvpDataMgr.Instance.PvpRandom.RandInt(2000, 7000);
                m_iNextCreateUnitTime = BeMain.KLogicMain.IGameTime + iWaitTime;
                return;
            }
            
            if (BeMain.KLogicMain.IGameTime < m_iNextCreateUnitTime)
            {
                return;
            }
            BePlayerData kPlayerData = AllPlayerData[m_iPlayerIndex];
            if (kPlayerData == null)
            {
                return;
            }
            // A population equal to the maximum ends the call before any slot is drawn.
            if (BeMain.KLogicMain.IMaxPopulation == kPlayerData.iCurPlayerPopulation)
            {
                return;
            }

            // -1 means no slot is chosen. If the draw also leaves -1 because no allowance remains,
            // no more units are created.
            if (m_iNextCreateUnitIdx == -1)
            {   
                SetRandNextCreateUnitIdx(kPlayerData);
            }
            if (m_iNextCreateUnitIdx != -1)
            {
                int iUnitTypeID = kPlayerData.kCards[m_iNextCreateUnitIdx].iUnitTypeID;
                if (iUnitTypeID <= 0)
                {
                    return;
                }
                int iNeedPop = StaticData.KUnitTableInfo.Get(iUnitTypeID).iNeedPopulation;
                // A population cost of 0 skips this check. Otherwise the unit must fit: with 18 of
                // 20 used, a cost of 2 passes but 3 does not.
                if (iNeedPop != 0)
                {
                    if (BeMain.KLogicMain.IMaxPopulation < iNeedPop + kPlayerData.iCurPlayerPopulation)
                    {
                        return;
                    }
                }
                int iPrice = kPlayerData.kCards[m_iNextCreateUnitIdx].iNeedMoney;
                // A negative price counts as free.
                if (iPrice < 0)
                {
                    iPrice = 0;
                }
                if (kPlayerData.iCurPlayerMoney < iPrice)
                {
                    int iWaitTime = PvpDataMgr.Instance.PvpRandom.RandInt(2000, 10000);
                    m_iNextCreateUnitTime = BeMain.KLogicMain.IGameTime + iWaitTime;
                    return;
                }

                DoCreateNewUnit(m_iNextCreateUnitIdx);
                int iNextTryTime = 100;
                m_iNextCreateUnitTime = BeMain.KLogicMain.IGameTime + iNextTryTime;
                // Resetting to -1 before the draw keeps the index at -1 when
                // SetRandNextCreateUnitIdx finds no allowance left and returns early.
                m_iNextCreateUnitIdx = -1;
                SetRandNextCreateUnitIdx(kPlayerData);
            }
        }

        /// <summary>
        /// Chooses the next card slot by a weighted draw. Weights 8, 4 and 2 belong to price
        /// positions ordered from cheapest to dearest, and each draw spends one point of the drawn
        /// position's weight, so within one round the cheapest card is favoured 8 to 4 to 2. When
        /// every usable weight is spent, the weights refill to 8, 4 and 2.
        /// </summary>
        private void SetRandNextCreateUnitIdx(BePlayerData kPlayerData)
        {
            // The price order is built once from the cards present on the first call and then
            // reused. Empty slots are left out, so the list can hold fewer than 3 entries.
            if (m_kCardPriceIdx == null)
            {
                m_kCardPriceIdx = new List<CardPrice>();
                for (int i = 0; i < 3; i++)
                {
                    if (kPlayerData.kCards[i].iUnitTypeID <= 0)
                    {
                        continue;
                    }
                    CardPrice k = new CardPrice();
                    k.iIdx = i;
                    k.iPrice = kPlayerData.kCards[i].iNeedMoney;
                    m_kCardPriceIdx.Add(k);
                }
                m_kCardPriceIdx.Sort();
            }

            int iTotal = 0;
            for (int i = 0; i < 3; i++)
            {
                if (kPlayerData.kCards[i].iUnitTypeID <= 0)
                {
                    continue;
                }
                // A slot's remaining allowance is its cap minus the units already created from it.
                // Only positive amounts count toward iTotal.
                m_iArmyLeftNum[i] = m_iArmyMaxNum[i] - kPlayerData.kCards[i].iCreateUnitNum;
                if (m_iArmyLeftNum[i] > 0)
                {
                    iTotal += m_iArmyLeftNum[i];
                }
            }
            if (iTotal == 0)
            {
                //补兵结束
                return;
            }

            int iSum = 0;
            while(iSum == 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Positions beyond the list, or whose card has no allowance left, get weight 0
                    // for this draw.
                    int iCard = i < m_kCardPriceIdx.Count ? m_kCardPriceIdx[i].iIdx : -1;
                    if (iCard < 0 || m_iArmyLeftNum[iCard] == 0)
                    {
                        m_iArmyGroup[i] = 0;
                    }
                    else if (kPlayerData.kCards[iCard].iUnitTypeID <= 0)
                    {
                        m_iArmyGroup[i] = 0;
                    }
                    iSum += m_iArmyGroup[i];
                }
                // With all weights spent, the weights refill and the loop runs again, which zeroes
                // the unusable positions once more.
                if (iSum == 0)
                {
                     m_iArmyGroup = new int[AI_MAX_CARD_NUM] {8, 4, 2};
                }
            }
            
            // Walks the running sum of the weights. With weights 8, 4 and 2 (iSum 14), a draw of 0
            // to 7 picks the cheapest position, 8 to 11 the middle one and 12 to 13 the dearest.
            int temp = PvpDataMgr.Instance.PvpRandom.RandInt(0, iSum + 1);
            int isum = 0;
            for (int i = 0; i < 3; i++)
            {
                if (m_iArmyGroup[i] > 0)
                {
                    isum += m_iArmyGroup[i];
                    if (temp < isum)
                    {
                        int iUnitTypeID = kPlayerData.kCards[m_kCardPriceIdx[i].iIdx].iUnitTypeID;
                        if (iUnitTypeID > 0)
                        {
                            m_iArmyGroup[i] -=  1;
                            m_iNextCreateUnitIdx = m_kCardPriceIdx[i].iIdx;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the units of this player's camp that currently have the skill-use or attack
        /// status, picks one at random and writes its position into the ref arguments. When none
        /// qualifies it returns false and leaves the arguments unchanged. The shared list is
        /// cleared after a pick, and stays empty when nothing was added.
        /// </summary>
        private bool FindAttackingUnitPos(ref int iHeroPosX, ref int iHeroPosY)
        {
            int iCamp = BeMain.KLogicMain.GetPlayerCamp(m_iPlayerIndex);

            FreeList kUnitList = BeMain.KLogicMain.GetAllUnitList();

            for (int i = 0, iCount = kUnitList.Count; i < iCount; ++i)
            {
                BeUnit kUnit = (BeUnit)kUnitList[i].v;
                if (kUnit == null)
                {
                    continue;
                }

				if (kUnit.KAttr.ICamp != iCamp)
				{
					continue;
				}

                if (kUnit.HasStatus(BeBufferStatus.BBS_USE_SKILL) || kUnit.HasStatus(BeBufferStatus.BBS_USE_ATTACK))
				{
					m_kRandUnitList.Add(kUnit);
				}
            }

			if (m_kRandUnitList.Count != 0)
			{
				int iIndex = PvpDataMgr.Instance.PvpRandom.RandInt(0, m_kRandUnitList.Count);
				BeUnit kUnit = m_kRandUnitList[iIndex];
				iHeroPosX = kUnit.KAttr.iPosX;
				iHeroPosY = kUnit.KAttr.iPosY;
				m_kRandUnitList.Clear();
				return true;
			}
            return false;
        }

        /// <summary>
        /// Places the hero as soon as its state is Ready: near a randomly chosen fighting ally when
        /// there is one, otherwise at the camp's spawn point.
        /// </summary>
        private void UpdateAddHero(int iDealTime)
        {
            BePlayerData kPlayerData = AllPlayerData[m_iPlayerIndex];
            if (kPlayerData == null)
            {
                return;
            }

            if (kPlayerData.eHeroState == BeHeroState.Ready)
            {
                CampType eCampType = (CampType)BeMain.KLogicMain.GetPlayerCamp(m_iPlayerIndex);
                Table.Unit kUnitConfig = StaticData.KUnitTableInfo.Get(kPlayerData.iHeroTypeID);
                int iHeroPosX = 0;
                int iHeroPosY = 0;
                bool find = FindAttackingUnitPos(ref iHeroPosX, ref iHeroPosY);
                if (find)
                {
					int iOffset = 0;
					// Melee heroes (iIsRange 0) are placed 0 to 500 from the ally along X, ranged
					// heroes 200 to 700, and Y stays the ally's. With the ally at X 1000 and an
					// offset of 300, the left camp gets X 1300 and the other camp X 700.
					if (kUnitConfig.iIsRange == 0)
                    {
						iOffset = PvpDataMgr.Instance.PvpRandom.RandInt(0, 500);
					}
					else
					{
						iOffset = PvpDataMgr.Instance.PvpRandom.RandInt(200, 700);
					}

					if (eCampType == CampType.CAMP_LEFT)
                    {
						iHeroPosX = iHeroPosX + iOffset;
                    }
                    else
                    {
						iHeroPosX = iHeroPosX - iOffset;
                    }
                }
                else
                {
                    // The camp enum value is used directly as the index into AllCampData.
                    BeCampData kCampData = AllCampData[(int)eCampType];
                    if (kCampData == null)
                    {
                        return;
                    }
                    iHeroPosX = kCampData.iBornX;
                    iHeroPosY = kCampData.iBornY;
                }
                DoAddHero(iHeroPosX, iHeroPosY);
            }
        }

        /// <summary>
        /// Each Do method forwards one command to KLogicMain along with this AI's player index.
        /// </summary>
        private void DoCreateNewUnit(int iCardIndex)
        {
            BeMain.KLogicMain.CreateNewUnit(m_iPlayerIndex, iCardIndex);
        }

        private void DoAddHero(int iHeroPosX, int iHeroPosY)
        {
            BeMain.KLogicMain.AddHero(iHeroPosX, iHeroPosY, m_iPlayerIndex);
        }

        private void DoUseMagic(int iMagicPosX, int iMagicPosY, int iMagicUnitID)
        {
            BeMain.KLogicMain.UseMagic(iMagicPosX, iMagicPosY, 0, m_iPlayerIndex);
        }

        private void DoUseHeroSkill()
        {
            BeMain.KLogicMain.UseHeroSkill(m_iPlayerIndex);
        }     

        //机器人数据
        private int m_iRobotID = 0;

        public const int AI_MAX_CARD_NUM = 3;
        /// <summary>
        /// The creation cap for each card slot. All caps stay zero until InitRobot,
        /// InitOfflinePlayer or ChangeAI sets them, and with zero caps no units are created.
        /// </summary>
        private int[] m_iArmyMaxNum = new int[AI_MAX_CARD_NUM];
        /// <summary>
        /// A scratch array that each slot draw fills again.
        /// </summary>
        private int[] m_iArmyLeftNum = new int[AI_MAX_CARD_NUM];
        /// <summary>
        /// Draw weights indexed by price position, not by card slot: index 0 is the cheapest card.
        /// </summary>
        private int[] m_iArmyGroup = new int[AI_MAX_CARD_NUM] { 8, 4, 2 };
        private int m_iNextCreateUnitIdx = -1;

        private uint m_uPlayerID = 0;        //玩家ID 

        private int m_iPlayerIndex = 0;            //玩家编号

        //能生产的兵种上限排序

        private class CardPrice : IComparable<CardPrice>
        {
            public int iIdx;
            public int iPrice;
            /// <summary>
            /// Sorts by ascending price so that List.Sort puts the cheapest card first. Cards with
            /// equal prices get no defined order.
            /// </summary>
            public int CompareTo(CardPrice other)
            {
                return iPrice.CompareTo(other.iPrice);
            }
        }

        /// <summary>
        /// Null until the first slot draw builds it.
        /// </summary>
        private List<CardPrice> m_kCardPriceIdx = null;

        /// <summary>
        /// All next-try times are in game milliseconds, and 0 means unscheduled.
        /// </summary>
        private int m_iNextCreateUnitTime = 0;       //下次产生士兵的时间
        private int m_iNextTryMagicTime = 0;         //下次尝试使用法术的时间
        private int m_iProbability = 0;             //法术使用的概率
        private int m_iNextTryUnitScienceTime = 0;  //下次尝试兵种科技的时间    

		/// <summary>
		/// Kept as a field so that each FindAttackingUnitPos call reuses the same list.
		/// </summary>
		private List<BeUnit> m_kRandUnitList = new List<BeUnit>();
    }
}
