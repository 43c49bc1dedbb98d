/*
 * Repeats SkillMagic3's timed strike sequence for a super unit. DoSomeThing starts a cast from
 * READY, Update runs the strikes during CASTING, and the skill then waits out its cooldown in
 * UNUSABLE. Setup skips InitSkill: it stores the unit itself and reads cooldown and damage
 * straight from the static skill table row for SKILL_TYPE_ID. Instead of toggling magic input, it
 * reports InCD on every casting tick and Ready when the cooldown ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
	/// <summary>
	/// 火焰风暴
	/// </summary>
	class SuperUnit_602001:BeSkill
	{
		/// <summary>
		/// Used both for the table lookup and as the source ID passed to OnBeDamaged.
		/// </summary>
		private const int SKILL_TYPE_ID = 601001;	
        private const int DAMAGE_POS_INVERVAL = 1000;
        private const int DAMAGE_POS_REVISE = 700;
        private const int DAMAGE_TIME_INTERVAL = 200;
        private const int DAMAGE_TIME_DELAY = 1660;
        private const int BOOM_HEIGHT = 1000;
        private const int BOOM_TIME =3000;
        private const int BOOM_POS_REVISE = -4200;
        private const string BOOM_EFFECT = "mofa_skill01";
        private SkillState curState = SkillState.SS_READY;
        int sDamageValue;
        int sCooldownTime;
        int _iStateTime;
        int _iBoomPosX;
        int _iBoomPosZ;
        int _iBoomTime;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            m_kBaseUnit = kUnit;

            // Only m_kBaseUnit is assigned here; cooldown and damage come from the row fetched by
            // SKILL_TYPE_ID.
            Table.Skill kSkillRes = StaticData.KSkillTableInfo.Get(SKILL_TYPE_ID);
            sCooldownTime = kSkillRes.iSkillCdTime;
            sDamageValue = kSkillRes.iSkillDamageNum;
        }

        public override void Update(int iDeltaTime , int iPlayerIndex)
        {
            _iStateTime += iDeltaTime;

            switch (curState)
            {
                case SkillState.SS_READY:
                    break;
                case SkillState.SS_CASTING:
                    {
                        // Repeated every casting tick, keeping the super unit marked as in
                        // cooldown from the first tick.
                        BeMain.KLogicMain.SetSuperUnitState(iPlayerIndex, BeSuperUnitState.InCD);

                        // After 1660 ms, one strike fires per 200 ms of accumulated _iBoomTime,
                        // and any remainder carries over.
                        if (_iStateTime >= DAMAGE_TIME_DELAY)
                        {
                            _iBoomTime += iDeltaTime;

                            if (_iBoomTime >= DAMAGE_TIME_INTERVAL)
                            {
                                int playerCamp = BeMain.KLogicMain.GetPlayerCamp(iPlayerIndex);

                                _iBoomTime -= DAMAGE_TIME_INTERVAL;
                                _iBoomPosX += DAMAGE_POS_INVERVAL * (playerCamp == 0 ? 1 : -1);

                                int posX = _iBoomPosX + DAMAGE_POS_REVISE * (playerCamp == 0 ? 1 : -1);
                                int posZ = _iBoomPosZ;

                                int x = DAMAGE_POS_INVERVAL;
                                int y = DAMAGE_POS_INVERVAL;

                                List<BeUnit> list = BeSkill.FindEnemyInRect(posX, posZ, x, y, playerCamp, true, false);
                                for (int i = 0; i < list.Count; i++)
                                {
                                    BeUnit kEnemy = list[i];
                                    kEnemy.OnBeDamaged(sDamageValue, m_kBaseUnit, SKILL_TYPE_ID,0);
                                    BeMain.KIClientMain.SetMagicSkillDamage(kEnemy.ActGetUnitID(), sDamageValue, iPlayerIndex);
                                }
                           }
                        }

                        // Casting ends at 3000 ms; with 200 ms frames, strikes fall at 1800
                        // through 3000, seven in all.
                        if (_iStateTime >= BOOM_TIME)
                        {
                            _iStateTime = 0;
                            curState = SkillState.SS_UNUSABLE;
                        }

                        break;
                    }

                case SkillState.SS_UNUSABLE:
                    {
                        // Waiting cooldown minus 3000 makes casting plus waiting equal
                        // sCooldownTime.
                        if (_iStateTime >= sCooldownTime - BOOM_TIME)
                        {
                            // _iBoomTime is cleared here so the next cast times its strikes from
                            // zero.
                            _iBoomTime = 0;
                            _iStateTime = 0;
                            curState = SkillState.SS_READY;
                            BeMain.KLogicMain.SetSuperUnitState(iPlayerIndex, BeSuperUnitState.Ready);
                        }
                        break;
                    }
            }
        }

        public override bool DoSomeThing(int iPosX, int iPosY, long iHitUnitID, int iCamp)
        {
            if (curState == SkillState.SS_READY)
            {
                _iStateTime = 0;
                curState = SkillState.SS_CASTING;

                int iDir = iCamp == 0?1:-1;
                Vector3 pos = new Vector3();
                BeMain.KIClientMain.GetCenterPos(ref pos);
                // Logic coordinates are the client centre times 100, moved 4200 back on the
                // caster's side, so for camp 0 the first strike lands at centre minus 2500.
                _iBoomPosX = (int)(pos.x * 100) + BOOM_POS_REVISE * iDir;
                _iBoomPosZ= (int)(pos.z * 100);

                BeMain.KLogicMain.KEffectMgr.AddEffect(_iBoomPosX, _iBoomPosZ, 0, m_kBaseUnit, 
                    BOOM_EFFECT, BOOM_TIME, Math.PI / 2 * iDir, false, "");

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Reports persistence only during CASTING.
        /// </summary>
        public override bool IsMagicInPersistent()
        {
            return curState == SkillState.SS_CASTING;
        }
    }
}
