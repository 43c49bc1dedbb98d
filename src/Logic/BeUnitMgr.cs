/*
 * Owns the battle units in a FreeList and drives their lifetime. CreateUnit takes a slot and a
 * packed 64-bit ID, loads table stats, registers a path finder agent and fires the creation
 * delegate. On each tick UpdateUnit advances path finding, updates living units and removes dead
 * ones once WaitReborn returns false. Each removal pairs the AllUnitCount decrement, the slot
 * free, DelAgent and Clear. Lookups decode the slot from the ID's high half, and UpgradeUnit swaps
 * every unit of one type for another while carrying its state over.
 */
using System;
using System.Linq;

namespace Logic
{
    public class BeUnitMgr
    {
        //角色容器
        private FreeList m_kAllUnit = new FreeList();

        private int iUnitIDCounter = 0;
        /// <summary>
        /// Prefix increment, so the first value is 1. Every read advances the counter, so read it
        /// only when a new ID is wanted.
        /// </summary>
        public int INextUnitIDCounter
        {
            get
            {
                return ++iUnitIDCounter;
            }
        }

        //创建单位
        public BeUnit CreateUnit(int iUnitTypeID, int iPosX, int iPosY, int iCamp, int iPlayerIndex = -1, int iLevel = 1, int iRank = 1)
        {
            BeUnit kBeUnit = new BeUnit();
            kBeUnit.KAttr.iUnitIncID = INextUnitIDCounter;
            kBeUnit.KAttr.iIdx = m_kAllUnit.add(kBeUnit);
            // Example: slot 3 and counter 7 give (3 << 32) | 7 = 12884901895. The UInt32 cast
            // keeps the low half from sign-extending into the index bits.
            kBeUnit.KAttr.iUnitID = (((Int64)kBeUnit.KAttr.iIdx) << 32) | (UInt32)kBeUnit.KAttr.iUnitIncID;   //客户端通过ID就可以算出 索引和增长序列

            BeMain.KLogicMain.AllUnitCount++;

            //根据服务器或客户端ID从静态数据表里加数据
            StaticData.Copy(kBeUnit.KAttr, iUnitTypeID, iLevel, iCamp);

            //卡片等阶
            kBeUnit.KAttr.iRank = iRank;

            kBeUnit.KAttr.iFeatureIdx = -1;        // 灵兽永久属性
            // Goes through the property, so the camp is also sent to the path finder; pkAgent is
            // still zero here, because AddAgent runs further down.
            kBeUnit.KAttr.ICamp = iCamp;
            kBeUnit.KAttr.iPlayerIndex = iPlayerIndex; //属于哪个玩家
            kBeUnit.KAttr.iCreateTime = BeMain.KLogicMain.IGameTime;

            kBeUnit.KAttr.iLevel = iLevel;

            //如  果主基地城墙 等级默认为1级（因为如果1级主基地，初始就有8级城墙，无法继续开发）
            if (BeMain.KLogicMain.BaseMap.eMapCorrectType != MapCorrectType.NoCorrect)
            {
                // 建筑强制使用1级
                if (kBeUnit.KAttr.uUnitRace == UnitRaceType.U_Building)
                {
                    // Only the iLevel field is overwritten; StaticData.Copy has already run with
                    // the requested level.
                    kBeUnit.KAttr.iLevel = 1;
                }

                // 如果是异方，强制使用1级
                if (iCamp != BeMain.KLogicMain.GetPlayerCamp(BeMain.KLogicMain.MainPlayer))
                {
                    kBeUnit.KAttr.iLevel = 1;
                }
            }

            kBeUnit.ActSetFinalPos(kBeUnit.KAttr.iPosX, kBeUnit.KAttr.iPosY);

            // Obstacle class: a hero gets OBS_HERO, otherwise a ranged unit (iIsRange == 1) gets
            // OBS_FAR_UNIT, otherwise OBS_UNIT; a building additionally ORs in OBS_BUILDING.
            // kUnitRes must be loaded, as it is dereferenced here.
            PathFinderConst eObj = PathFinderConst.OBS_UNIT;
            if (kBeUnit.KAttr.uUnitRace == UnitRaceType.U_Hero)
            {
                eObj = PathFinderConst.OBS_HERO;
            }
            else if (kBeUnit.KAttr.kUnitRes.iIsRange == 1)
            {
                eObj = PathFinderConst.OBS_FAR_UNIT;
            }

            if (kBeUnit.KAttr.uUnitRace == UnitRaceType.U_Building)
            {
                eObj |= PathFinderConst.OBS_BUILDING;
            }

            // Stores the agent handle; DelAgent, FixUnitPos and SetUnitFace all need this handle
            // together with iIdx.
            kBeUnit.KAttr.pkAgent = BeMain.KIPathFinder.AddAgent(kBeUnit.KAttr.iIdx, kBeUnit.KAttr.iUnitTypeID, kBeUnit.KAttr.iUnitMoveSpeed,
                (int)eObj, kBeUnit.KAttr.kUnitRes.iCollision, kBeUnit.KAttr.ICamp, (Int32)kBeUnit.KAttr.uUnitRace);

            // Passing -1 for either coordinate skips snapping and keeps the position already in
            // KAttr; otherwise FixUnitPos may adjust the given point through ref before it is
            // stored.
            if (iPosX != -1 && iPosY != -1) //如果不是随机创建的
            {
                //根据城区中心获取坐标点
                BeMain.KIPathFinder.FixUnitPos(kBeUnit.KAttr.iIdx, kBeUnit.KAttr.pkAgent, ref iPosX, ref iPosY, 10);
                kBeUnit.KAttr.iPosX = iPosX;
                kBeUnit.KAttr.iPosY = iPosY;
            }

            kBeUnit.ActSetUnitPosition(kBeUnit.KAttr.iPosX, kBeUnit.KAttr.iPosY, kBeUnit.KAttr.iPosZ);
            BeMain.KIPathFinder.SetUnitFace(kBeUnit.KAttr.iIdx, kBeUnit.KAttr.pkAgent, kBeUnit.KAttr.fFace);

            if (kBeUnit.KAttr.uUnitRace == UnitRaceType.U_Hero)
            {
                // Invoked directly, so a handler must be assigned (DelegateDefault.Init does so)
                // before any hero is created.
                DelegateMethod.kDelegateOnPlayerCallHero(kBeUnit.KAttr.iPlayerIndex, kBeUnit.KAttr.iUnitTypeID);

                //英雄入场特效
                BeMain.KLogicMain.KEffectMgr.AddEffect(kBeUnit.KAttr.iPosX, kBeUnit.KAttr.iPosY, 10, null,
                    "Ruchang", 1000);
            }

            BeMain.KLogicMain.OnUnitScienceApplyUnitCreate(kBeUnit);
			
			// 普通单位出生闪光特效

			if (kBeUnit.KAttr.uUnitRace != UnitRaceType.U_Building
				&& kBeUnit.KAttr.uUnitRace != UnitRaceType.U_Summoned
				&& kBeUnit.KAttr.uUnitRace != UnitRaceType.U_Hero
                && !BeMain.KLogicMain.IsFinalBattle
				)
			{
				// The spawn flash appears only for units that are not buildings, summoned units or
				// heroes, and never during the final battle.
				BeMain.KLogicMain.KEffectMgr.AddEffect(kBeUnit.KAttr.iPosX, kBeUnit.KAttr.iPosY, 0, null,
				                                        "Com_flash", 1500);
			}

            // Init runs only after every attribute, the position and the agent are set, and the
            // creation event follows it.
            kBeUnit.Init();

            //发送事件
            DelegateMethod.kDelegateCreateUnit(kBeUnit);

            return kBeUnit;
        }

        //创建怪物
        public BeUnit CreateMonster(int iUnitTypeID, int iPosX, int iPosY, int iCamp, int iPlayerIndex = -1, int iLevel = 1, int iFeatureIdx = -1)
        {
            // Rank falls back to CreateUnit's default of 1. iFeatureIdx is written after
            // CreateUnit returns, so creation listeners still see -1.
            BeUnit kBeUnit = CreateUnit(iUnitTypeID, iPosX, iPosY, iCamp, iPlayerIndex, iLevel);
            kBeUnit.KAttr.iFeatureIdx = iFeatureIdx;

            return kBeUnit;
        }

        //单位AI
        public void UpdateUnit(int iDeltaTime)
        {
            // Path finding moves agents before unit logic runs, so each unit updates against this
            // tick's positions.
            BeMain.KIPathFinder.UpdateMove(iDeltaTime);

            // The count is read once; slots freed inside the loop are simply visited as null in
            // later ticks.
            int iMaxCount = m_kAllUnit.Count;

            for (int i = 0; i < iMaxCount; i++)
            {
                BeUnit kBeUnit = (BeUnit)m_kAllUnit[i].v;
                if (kBeUnit == null)
                {
                    continue;
                }

                if (kBeUnit.IsDead())
                {
                    //已经死了的怪物，只调用一次死亡
                    if (!kBeUnit.KAttr.bWaitReborn)
                    {
                        // The death hooks run only while the unit is not waiting to be reborn and
                        // has bDeathAction set.
                        if (kBeUnit.KAttr.bDeathAction)
                        {
                            BeMain.KIClientMain.OnGuardDead(kBeUnit);
                            kBeUnit.OnDead();
                        }
                    }

                    //检测复活时间去除尸体
                    if (!kBeUnit.WaitReborn(iDeltaTime))
                    {
                        // The unit's fields are still read by DelAgent after del, so Clear must
                        // stay last.
                        BeMain.KLogicMain.AllUnitCount--;

                        m_kAllUnit.del(i);
                        BeMain.KIPathFinder.DelAgent(kBeUnit.KAttr.iIdx, kBeUnit.KAttr.pkAgent);
                        kBeUnit.Clear();
                    }
                    continue;
                }

                kBeUnit.Update(iDeltaTime);
            }
        }

        //根据ID获取单位角色
        public BeUnit GetUnitByID(Int64 iUnitID)
        {
            // Slot index from the high half; an ID from CreateUnit decodes to the slot it was
            // given.
            Int32 iIdx = (Int32)(iUnitID >> 32);

            if (iIdx < 0 || iIdx >= m_kAllUnit.Count)
            {
                return null;
            }

            BeUnit kBeUnit = (BeUnit)m_kAllUnit[iIdx].v;

            if (kBeUnit != null)
            {
                // Stale-ID guard: if slot 3 was freed and reused by a unit with counter 9, the old
                // ID (3 << 32) | 7 returns null. An empty slot also yields null.
                if (kBeUnit.KAttr.iUnitID != iUnitID)
                {
                    return null;
                }
            }

            return kBeUnit;
        }

        //根据IDX获取单位角色
        public BeUnit ActGetUnitByIdx(int iIdx)
        {
            // Unlike GetUnitByID there is no ID check, so this returns whatever unit occupies the
            // slot now, or null.
            Int32 iTargetIdx = iIdx;

            if (iTargetIdx < 0 || iTargetIdx >= m_kAllUnit.Count)
            {
                return null;
            }

            BeUnit kBeUnit = (BeUnit)m_kAllUnit[iTargetIdx].v;

            return kBeUnit;
        }
		
		/// <summary>
		/// End-of-war sweep: the four base types named below are kept with HP set to 5 (still
		/// clamped to max) and invincibility turned off, and every other unit is removed.
		/// </summary>
		public void LastWarClearUnit()
		{
			int iMaxCount = m_kAllUnit.Count;
			
			for (int i = 0; i < iMaxCount; i++)
			{
				BeUnit kBeUnit = (BeUnit)m_kAllUnit[i].v;
				if (kBeUnit == null)
				{
					continue;
				}
				
				if (kBeUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY00") 
					|| kBeUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ00") 
					|| kBeUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY05") 
					|| kBeUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ05") 
					)
				{
					//保留基地，血量置为5
					kBeUnit.KAttr.IUnitHp = 5;
					kBeUnit.ActSetUnitInvincible(false);
					continue;
				}
				
				// Unlike the death path in UpdateUnit, removal happens at once, without waiting on
				// WaitReborn.
				kBeUnit.SetDead(false);

                BeMain.KLogicMain.AllUnitCount--;

				m_kAllUnit.del(i);
				BeMain.KIPathFinder.DelAgent(kBeUnit.KAttr.iIdx, kBeUnit.KAttr.pkAgent);
				kBeUnit.Clear();
			}
		}

        //清空所有单位
        public void ClearAllUnit()
        {
            // Only the agents are removed one by one; the units themselves are dropped with the
            // old list and are not cleared. iUnitIDCounter is not reset, so IDs keep growing.
            int iMaxCount = m_kAllUnit.Count;
            for (int i = 0; i < iMaxCount; i++)//先强行移除PathFinder里的Agent
            {
                BeUnit kBeUnit = (BeUnit)m_kAllUnit[i].v;
                if (kBeUnit == null)
                {
                    continue;
                }

                BeMain.KIPathFinder.DelAgent(kBeUnit.KAttr.iIdx, kBeUnit.KAttr.pkAgent);
            }

            BeMain.KLogicMain.AllUnitCount = 0;
            m_kAllUnit = new FreeList();
        }

        /// <summary>
        /// Returns the live list itself; a reference taken before ClearAllUnit still points at the
        /// old list.
        /// </summary>
        public FreeList GetAllUnitList()
        {
            return m_kAllUnit;
        }

        /// <summary>
        /// Replaces each unit of the player with type iOldCardToUnit that is alive or can be reborn
        /// by a new unit of type iNewCardToUnit. The new unit gets the same position, camp, level
        /// and rank, and keeps the move target, attack target, HP and rebirth setup.
        /// </summary>
        public void UpgradeUnit(int iPlayerIndex, int iOldCardToUnit, int iNewCardToUnit)
        {
            if (iOldCardToUnit == iNewCardToUnit)
            {
                return;
            }

            int iMaxCount = m_kAllUnit.Count;
            for (int i = 0; i < iMaxCount; i++)
            {
                BeUnit kBeUnit = (BeUnit)m_kAllUnit[i].v;
                if (kBeUnit == null)
                {
                    continue;
                }

                if (kBeUnit.KAttr.iPlayerIndex != iPlayerIndex)
                {
                    continue;
                }

                if (kBeUnit.IsDead() && !kBeUnit.IsCanReborn())
                {
                    continue;
                }

                if (kBeUnit.KAttr.iUnitTypeID != iOldCardToUnit)
                {
                    continue;
                }

                // HP is captured before the old unit is torn down.
                int iOldHp = kBeUnit.KAttr.IUnitHp;

                kBeUnit.SetDead(false);

                BeMain.KIPathFinder.DelAgent(kBeUnit.KAttr.iIdx, kBeUnit.KAttr.pkAgent);

                BeMain.KLogicMain.AllUnitCount--;
                m_kAllUnit.del(i);
                kBeUnit.Clear();

                // Real coordinates are passed, not -1, so the new unit's position goes through
                // FixUnitPos snapping.
                BeUnit kBeUnitNew = CreateUnit(iNewCardToUnit, kBeUnit.KAttr.iPosX, kBeUnit.KAttr.iPosY, kBeUnit.KAttr.ICamp, kBeUnit.KAttr.iPlayerIndex, kBeUnit.KAttr.iLevel, kBeUnit.KAttr.iRank);

                if (kBeUnitNew != null)
                {
                    kBeUnitNew.SetUnitMoveTargetPos(kBeUnit.FinalPosX, kBeUnit.FinalPosY);
                    if (kBeUnit.AtkTarUnit != null)
                    {
                        kBeUnitNew.ActSetAttackTarget(kBeUnit.AtkTarUnit);
                    }
                    else
                    {
                        // With no current attack target, the unit it wanted to attack is handed
                        // over instead.
                        kBeUnitNew.ActSetAttackTarget(kBeUnit.WantAtkUnit);
                    }

                    // HP carries over capped by the new maximum: old HP 120 and new max 80 give
                    // 80; old HP 50 stays 50.
                    kBeUnitNew.KAttr.IUnitHp = Math.Min(kBeUnitNew.KAttr.iUnitMaxHp, iOldHp);
                }

                if (kBeUnit.IsCanReborn())
                {
                    // The reborn right moves to the new unit, with the old unit's delay, HP,
                    // position and blood display, plus its waiting state.
                    kBeUnit.KAttr.bCanReborn = false;

                    kBeUnitNew.SetReborn(kBeUnit.KAttr.iRebornDelayTime, kBeUnit.KAttr.iRebornHp, kBeUnit.KAttr.iRebornPosX, kBeUnit.KAttr.iRebornPosZ, kBeUnit.KAttr.bShowBlood);

                    //死后复活的也拷贝
                    kBeUnitNew.KAttr.bWaitReborn = kBeUnit.KAttr.bWaitReborn;
                }
                // Listeners receive the old unit object, not its replacement.
                Messenger.Broadcast<object>("UpgradeUnit", kBeUnit);
            }
        }
    }
}
