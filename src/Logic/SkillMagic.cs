/*
 * Implements three player magic skills, each keeping its own timeline. In SkillMagic1 and
 * SkillMagic2, the first DoSomeThing opens a window of iPersistentTime. Every call inside the
 * window applies the effect: a stun on nearby U_Ani enemies for the first, damage to one hit unit
 * for the second. When the window ends, the skill enters CD and disables magic until the timeline
 * passes cast time plus window plus CD. SkillMagic9 sends a flying effect, then after a fixed
 * delay damages buildings and buffs other units. Abort forces CD at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Logic
{
    class SkillMagic1 : BeSkill
    {
        protected int iSkillTypeID = 101;
               
        /// <summary>
        /// Never reset, so every deadline is an offset from iEnterCDTime.
        /// </summary>
        private int iSkillAllTime = 0; //技能时间轴

        /// <summary>
        /// Timeline value when the window opened or when Abort ran.
        /// </summary>
        private int iEnterCDTime = 0; //进入CD时间点

        private bool bInCD = false; //是否在CD中

        private bool bInPersistent = false; //是否在持续中

        private bool bFirstUse = true; //第一次使用

        private bool bCanUse = true;//是否可以使用

        private int iBuffLastTime = 400;//buff持续时间

        private int iBuffRange = 100;//buff范围

        private int iEnterSkillTime = 0;//魔法技能触发持续时间

        private int iPersistentTime = 3000;//使用完持续时间

        private int iCDTime = 30000;//使用完CD时间

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit,iSkillTypeID);
            // Resource fields mapped here: the window length comes from iSkillEnterCdTime and the
            // stun length from iSkillDamageNum.
            iCDTime = kSkillRes.iSkillCdTime;
            iPersistentTime = kSkillRes.iSkillEnterCdTime;
            iBuffRange = kSkillRes.iSkillScope;
            iBuffLastTime = kSkillRes.iSkillDamageNum;
            m_sEffectFrom = kSkillRes.sSkillEffect;
        }

        public override void Update(int iDeltaTime, int iPlayerIndex)
        {
            iSkillAllTime += iDeltaTime;
            if (bInCD) //是否在CD中
            {
                // The CD deadline counts from the cast and includes the window. A cast at 10000
                // with a window of 3000 and a CD of 30000 re-enables after 43000.
                if (iSkillAllTime > iEnterCDTime + iCDTime + iPersistentTime)
                { 
                    bInCD = false;
                    bFirstUse = true;
                    BeMain.KLogicMain.SetMagicEnable(true, iPlayerIndex);
                }
            }
            else //不在CD中
            {
                if (bInPersistent) //是否在持续中
                { 
                    if (iSkillAllTime > iEnterCDTime + iPersistentTime)
                    {
                        bInCD = true;
                        bFirstUse = false;
                        bCanUse = false;
                        bInPersistent = false;
                        BeMain.KLogicMain.SetMagicEnable(false, iPlayerIndex);
                    }
                }
                else
                {
                    // Reset on each idle tick. Together with bFirstUse, this allows a new cast.
                    bCanUse = true;
                }
            }
        }

        //发动魔法技能
        public override bool DoSomeThing(int iPosX, int iPosY, long iHitUnitID, int iCamp)
        {
            bool bIsNewCast = false;
            // Only a call that opens the window returns true. Later calls inside the window return
            // false but still apply the stun.
            if (bCanUse && bFirstUse)
            {
                bFirstUse = false;
                bInPersistent = true;
                iEnterCDTime = iSkillAllTime;
                bIsNewCast = true;
            }

            if (bInPersistent)
            {
                List<BeUnit> targets = FindEnemyUnitAtPoint(iPosX, iPosY, iBuffRange, iCamp, false, false, false);
                for (int i = 0; i < targets.Count; i++)
                {
                    BeUnit item = targets[i];
                    // Only living units of race U_Ani are affected. The attached effect and the
                    // stun share the same duration.
                    if (item.KAttr.uUnitRace != UnitRaceType.U_Ani)                        
                        continue;    
                    if (item.IsAlive())
                    {   
                        BeMain.KLogicMain.ActAddUnitAttach(item.ActGetUnitID(), "OverHead Ref", m_sEffectFrom, iBuffLastTime, true);
                        item.AddBufferStatus(BeBufferStatus.BBS_STUN, iBuffLastTime);
                    }
                }
            }


            return bIsNewCast;
        }

        public override bool IsMagicInPersistent()
        {
            return bInPersistent;
        }

        //结束战斗后将玩家技能中断
        public override void Abort(int iPlayerIndex)
        {
            // CD starts at the current time, so magic returns after window plus CD from this
            // moment.
            bInCD = true;
            bFirstUse = false;
            bCanUse = false;
            bInPersistent = false;
            iEnterCDTime = iSkillAllTime;
            BeMain.KLogicMain.SetMagicEnable(false,iPlayerIndex);
        }

    }

    class SkillMagic2 : BeSkill
    {
        protected int iSkillTypeID = 102;
               
        private int iSkillAllTime = 0; //技能时间轴

        private int iEnterCDTime = 0; //进入CD时间点

        private bool bInCD = false; //是否在CD中

        private bool bInPersistent = false; //是否在持续中

        private bool bFirstUse = true; //第一次使用

        private bool bCanUse = true;//是否可以使用

        /// <summary>
        /// Overwritten in SetBaseUnit from iSkillDamageNum.
        /// </summary>
        private int iDamage = 6;//每次命中造成的伤害

        private int iEnterSkillTime = 0;//魔法技能触发持续时间

        private int iPersistentTime = 6000;//使用完持续时间

        private int iCDTime = 25000;//使用完CD时间

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, iSkillTypeID);
            iCDTime = kSkillRes.iSkillCdTime;
            iPersistentTime = kSkillRes.iSkillEnterCdTime;
            iDamage = kSkillRes.iSkillDamageNum;
            m_sEffectFrom = kSkillRes.sSkillEffect;
        }

        public override void Update(int iDeltaTime, int iPlayerIndex)
        {
            iSkillAllTime += iDeltaTime;
            if (bInCD) //是否在CD中
            {
                if (iSkillAllTime > iEnterCDTime + iCDTime + iPersistentTime)
                { 
                    bInCD = false;
                    bFirstUse = true;
                    BeMain.KLogicMain.SetMagicEnable(true, iPlayerIndex);
                }
            }
            else //不在CD中
            {
                if (bInPersistent) //是否在持续中
                { 
                    // The window closes on the first tick strictly past cast time plus
                    // iPersistentTime.
                    if (iSkillAllTime > iEnterCDTime + iPersistentTime && !bInCD)
                    {
                        bInCD = true;
                        bFirstUse = false;
                        bCanUse = false;
                        bInPersistent = false;

                        BeMain.KLogicMain.SetMagicEnable(false, iPlayerIndex);
                    }
                }
                else
                {
                    bCanUse = true;
                }
            }
        }

        //发动魔法技能
        public override bool DoSomeThing(int iPosX, int iPosY, long iHitUnitID, int iCamp)
        {

            bool bIsNewCast = false;
            // A new cast needs both flags. It returns true only when it opens the window, unless
            // an early return below applies.
            if (bCanUse && bFirstUse)
            {
                bFirstUse = false;
                bInPersistent = true;
                iEnterCDTime = iSkillAllTime;
                bIsNewCast = true;
            }

            if (bInPersistent)
            {
                // The hit unit is looked up by ID. Same-camp and non-U_Ani units make the method
                // return false, even when this call has just opened the window.
                BeUnit beUnit = BeMain.KLogicMain.ActGetUnitByID(iHitUnitID);
                Log.Debug("iHitUnitID:" + iHitUnitID);
                if (beUnit != null)
                {
                    if (beUnit.KAttr.ICamp == iCamp)
                    {
                        return false;
                    }
                    if (beUnit.KAttr.uUnitRace != UnitRaceType.U_Ani)
                    {
                        return false;
                    }

                    // Deals the damage, shows a 1000-length overhead effect, and reports the
                    // damage to the client.
                    beUnit.OnBeDamaged(iDamage, m_kBaseUnit, iSkillTypeID, 0);

                    
                    BeMain.KLogicMain.ActAddUnitAttach(iHitUnitID, "OverHead Ref", m_sEffectFrom, 1000);
                    BeMain.KIClientMain.SetMagicSkillDamage(beUnit.ActGetUnitID(), iDamage, iCamp);

                }
            }


            return bIsNewCast;
        }

        public override bool IsMagicInPersistent()
        {
            return bInPersistent;
        }

        //结束战斗后将玩家技能中断
        public override void Abort(int iPlayerIndex)
        {
            // CD starts from now, like SkillMagic1.Abort.
            bInCD = true;
            bFirstUse = false;
            bCanUse = false;
            bInPersistent = false;
            iEnterCDTime = iSkillAllTime;
            BeMain.KLogicMain.SetMagicEnable(false, iPlayerIndex);
        }

    }


    class SkillMagic9 : BeSkill
    {
        /// <summary>
        /// Delay in the same units as iDeltaTime. Cooldown timing also subtracts this value.
        /// </summary>
        private const int KDelayTime = 2 * 1000;//发射传送门到怪出现的延时
        private const int KEffectStart = 2 * 1000;//传送门开始飞行时间
        private const int KEffectDistance = 40 * 100;//传送门飞行距离
        private const string KDogEffect = "dog_run";//飞行道具
        private const int KEffectSpeed = 2 * 1000;//传送门飞行速度
        private int _iStateTime;//延时计时器
        private int _iCamp;
        /// <summary>
        /// Tracked here separately from the base class's skill state.
        /// </summary>
        private SkillState curState = SkillState.SS_READY;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 109);
        }

        public override void Update(int iDeltaTime, int iPlayerIndex)
        {
            _iStateTime += iDeltaTime;
            switch (curState)
            {
                case SkillState.SS_READY:
                    return;
                case SkillState.SS_CASTING:
                    if (_iStateTime >= KDelayTime)
                    {
                        // Searches a radius of 10000 around point (0,0) with the recorded camp.
                        // Buildings take damage; every other unit found gets a buff keyed by the
                        // skill type, with no source unit.
                        List<BeUnit> targets = FindEnemyUnitAtPoint(0, 0, 10000, _iCamp, false, true, false);
                        int skillType = m_iSkillTypeID;
                        for (int i = 0; i < targets.Count; i++)
                        {
                            BeUnit item = targets[i];                            
                            if (item.KAttr.uUnitRace == UnitRaceType.U_Building)
                                DamageUnit(item);
                            else
                                item.AddUnitBuff(null, skillType);
                            
                        }
                        _iStateTime = 0;
                        curState = SkillState.SS_UNUSABLE;
                    }
                    break;
                case SkillState.SS_UNUSABLE:
                    // Counts from the end of the delay, so cast to ready takes m_iCooldownTime in
                    // total. A cooldown of 20000 gives 2000 casting plus 18000 unusable.
                    if (_iStateTime >= m_iCooldownTime-KDelayTime)
                    {
                        _iStateTime = 0;
                        curState = SkillState.SS_READY;
                        BeMain.KLogicMain.SetMagicEnable(true, iPlayerIndex);
                    }
                    break;
            }
        }

        public override bool DoSomeThing(int iPosX, int iPosY, long iHitUnitID, int iCamp)
        {
            if (curState == SkillState.SS_READY)
            {
                _iStateTime = 0;
                curState = SkillState.SS_CASTING;

                // The effect crosses the centre along X. With centre x 5 (500) and camp 0, it
                // starts at -1500 and ends at 2500. Camp 1 reverses this, running from 2500 to
                // -1500.
                int iDir = iCamp == 0 ? -1 : 1;
                Vector3 pos = new Vector3();
                BeMain.KIClientMain.GetCenterPos(ref pos);
                // Scales the client position by 100 into logic units and truncates it to int.
                int startPosX = (int)(pos.x * 100) + KEffectStart * iDir;
                int endPosX = startPosX - KEffectDistance * iDir;
                int startPosY = (int)(pos.z*100);

                // Stored for the search that runs once the delay expires.
                _iCamp = iCamp;
                BeMain.KLogicMain.KEffectMgr.AddPositionEffect(endPosX, startPosY, null, startPosX, startPosY, 0, KEffectStart, 0, 10000, KDogEffect, BeEffect.BeEffectAttackType.BET_SKILL);
                return true;
            }
            return false;
        }

        //获取能否重复使用
        public override bool IsMagicInPersistent()
        {
            // True only during the delay between launch and impact.
            return curState == SkillState.SS_CASTING;
        }
    }
}
