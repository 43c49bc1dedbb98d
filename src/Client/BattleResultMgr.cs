/*
 * Holds one battle's outcome in a static instance created eagerly: the result type, the gold,
 * diamond, experience, PVP experience and dragon-crystal rewards, a per-item drop dictionary and
 * two reward-chest flags. Callers fill it with SetResultType, SetAward and AddDropGood, and reset
 * it with ClearDropGood, which also zeroes the rewards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Client
{
    


    public class BattleResultMgr
    {
        public static BattleResultMgr Instance { get { return m_Inst; } }
        private static BattleResultMgr m_Inst = new BattleResultMgr();

        Enum_ResultType m_eResultType = Enum_ResultType.ER_NONE;	//战斗规则结果

        int m_iGold = 0;			//战斗奖励金币
        int m_iDia = 0;				//战斗奖励钻石
        int m_iExp = 0;				//战斗奖励经验
        int m_iPvpExp = 0;          // PVP 经验
        int m_iDragonGold = 0;      //龙晶奖励

        bool bShowRewardClick = false;  // 是否点击了领取宝箱
        bool bRewardReveived = false;  // 是否领取了宝箱

        public bool BShowRewardClick { get { return bShowRewardClick; } set { bShowRewardClick = value; } }
        public bool BRewardReveived { get { return bRewardReveived; } set { bRewardReveived = value; } }

		Dictionary<uint, int> m_DropGoodDic = new Dictionary<uint, int>();	//战斗掉落物品

        public Enum_ResultType eResultType { get { return m_eResultType; } }
        public int iExp { get { return m_iExp; } set { m_iExp = value; } }
        public int iPvpExp { get { return m_iPvpExp; } set { m_iPvpExp = value; } }
        public int iDragonGold { get { return m_iDragonGold; } set { m_iDragonGold = value; } }
        public int iGold { get { return m_iGold; } set { m_iGold = value; } }
        public int iDia { get { return m_iDia; } set { m_iDia = value; } }
		
		public Dictionary<uint, int> DropGoodDic{ get{ return m_DropGoodDic;} }

        public void SetResultType(Enum_ResultType eResultType)
        {
            m_eResultType = eResultType;
        }

        /// <summary>
        /// Clears the drops and then calls ClearAward, so one call resets every reward value but
        /// leaves the result type and both chest flags as they were.
        /// </summary>
        public void ClearDropGood()
        {
            m_DropGoodDic.Clear();
            ClearAward();
        }

        public void ClearAward()
        {
            m_iGold = 0;
            m_iDia = 0;
            m_iExp = 0;
            m_iPvpExp = 0;
            m_iDragonGold = 0;
        }


        /// <summary>
        /// The first count for an item wins: a repeated item ID is ignored rather than added or
        /// overwritten, so adding ID 5 with 3 and then with 2 leaves 3.
        /// </summary>
        public void AddDropGood(uint uItemID, int iCount)
        {
            if (m_DropGoodDic.ContainsKey(uItemID))
            {
                return;
            }

            m_DropGoodDic[uItemID] = iCount;
        }

        /// <summary>
        /// Overwrites all five rewards at once, and any argument left out becomes 0 rather than
        /// keeping its old value.
        /// </summary>
        public void SetAward(int iGold = 0, int iDia = 0, int iExp = 0, int iPvpExp = 0, int idragonGold = 0)
        {
            m_iGold = iGold;
            m_iDia = iDia;
            m_iExp = iExp;
            m_iPvpExp = iPvpExp;
            m_iDragonGold = idragonGold;
        }


    }
}
