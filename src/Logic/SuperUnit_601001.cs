/*
 * A player-triggered super skill run as a three-state timer. DoSomeThing starts a cast from READY
 * and launches a moving effect. Update waits KDelayTime, then hits enemies of the camp saved at
 * cast time, and holds SS_UNUSABLE until the cooldown ends. Buildings take damage, and other found
 * units get a buff whose ID is derived from the skill type ID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    internal class SuperUnit_601001 : BeSkill
    {
        private const int KDelayTime = 2000;
        private const int KEffectStart = 2000;
        private const int KEffectDistance = 4000;
        private const string KDogEffect = "dog_run";
        private const int KEffectSpeed = 2000;

        private int _iStateTime = 0;
        private int _iCamp = 0;

        private SkillState curState = SkillState.SS_READY;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 601001);
        }

        public override void Update(int iDeltaTime, int iPlayerIndex)
        {
            // Time accumulates in every state, and DoSomeThing and each state change reset it, so
            // it measures time since the last transition.
            _iStateTime += iDeltaTime;

            switch (curState)
            {
                case SkillState.SS_READY:
                    break;
                case SkillState.SS_CASTING:
                    BeMain.KLogicMain.SetSuperUnitState(iPlayerIndex, BeSuperUnitState.InCD);

                    if (_iStateTime >= KDelayTime)
                    {
                        List<BeUnit> lsBuilding = FindEnemyUnitAtPoint(0, 0, 10000, _iCamp, false, true, false, true);
                        int iDamageTable = m_iSkillTypeID * 10 + 1;
                        // For type 601001 this gives 601001 * 10 + 2 = 6010012.
                        int iFreezeTable = m_iSkillTypeID * 10 + 2;
                        for (int i = 0; i < lsBuilding.Count; i++)
                        {
                            BeUnit building = lsBuilding[i];
                            if (building.KAttr.uUnitRace == UnitRaceType.U_Building)
                                DamageUnit(building, 0, null);
                            else
                                building.AddUnitBuff(null, iFreezeTable);
                        }

                        _iStateTime = 0;
                        // 进入冷却
                        curState = SkillState.SS_UNUSABLE;
                    }
                    break;
                case SkillState.SS_UNUSABLE:
                    // The casting phase has already used KDelayTime, so cast-to-ready takes about
                    // m_iCooldownTime in total. For example, a 10000 cooldown waits 8000 here.
                    if (_iStateTime >= (m_iCooldownTime - KDelayTime))
                    {
                        // 就绪
                        _iStateTime = 0;
                        curState = SkillState.SS_READY;
                        BeMain.KLogicMain.SetSuperUnitState(iPlayerIndex, BeSuperUnitState.Ready);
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
                // Camp 0 runs the effect toward negative X. With center x = 1.5, the scaled value
                // is 150, iDestX = 150 - 2000 = -1850 and iBeginX = -1850 + 4000 = 2150.
                int iDir = (iCamp == 0 ? -1 : 1);
                UnityEngine.Vector3 vHeroPos;
                vHeroPos = new UnityEngine.Vector3();
                BeMain.KIClientMain.GetCenterPos(ref vHeroPos);
                int iDestX = (int)(vHeroPos.x * 100) + KEffectStart * iDir;
                int iBeginX = iDestX - KEffectDistance * iDir;
                int iFlyHeight = (int)(vHeroPos.z * 100);

                _iCamp = iCamp;

                BeMain.KLogicMain.KEffectMgr.AddPositionEffect(iBeginX, iFlyHeight, null, iDestX, iFlyHeight, 0, KEffectSpeed, 0, 10000, KDogEffect, BeEffect.BeEffectAttackType.BET_SKILL);

                return true;
            }

            return false;
        }

        public override bool IsMagicInPersistent()
        {
            return curState == SkillState.SS_CASTING;
        }
    }
}
