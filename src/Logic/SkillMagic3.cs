using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    class SkillMagic3 : BeSkill
    {
        private const int SKILL_TYPE_ID = 103;    // 北极星重击 (法球#3)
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
            InitSkill(kUnit, SKILL_TYPE_ID);
            // Table values from InitSkill are copied here; the cooldown check and the damage both
            // use these copies.
            sCooldownTime = m_iCooldownTime;
            sDamageValue = m_iDamageValue;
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
                        // Magic input is disabled again on every casting tick.
                        BeMain.KLogicMain.SetMagicEnable(false, iPlayerIndex);
                        
                        // No strikes during the first 1660 ms; after that, _iBoomTime accumulates
                        // and each full 200 ms slice triggers one strike, with any remainder
                        // carried over.
                        if (_iStateTime >= DAMAGE_TIME_DELAY)
                        {
                            _iBoomTime += iDeltaTime;

                            if (_iBoomTime >= DAMAGE_TIME_INTERVAL)
                            {
                                int playerCamp = BeMain.KLogicMain.GetPlayerCamp(iPlayerIndex);

                                _iBoomTime -= DAMAGE_TIME_INTERVAL;
                                // Trace for camp 0 with a centre X of 0: the line starts at -4200,
                                // the first strike moves it to -3200 and hits the square at -2500;
                                // for camp 1 both offsets flip sign.
                                _iBoomPosX += DAMAGE_POS_INVERVAL * (playerCamp == 0 ? 1 : -1);

                                int posX = _iBoomPosX + DAMAGE_POS_REVISE * (playerCamp == 0 ? 1 : -1);
                                int posZ = _iBoomPosZ;

                                int x = DAMAGE_POS_INVERVAL;
                                int y = DAMAGE_POS_INVERVAL;

                                List<BeUnit> list = BeSkill.FindEnemyInRect(posX, posZ, x, y, playerCamp, true, false);
                                for (int i = 0; i < list.Count; i++)
                                {
                                    BeUnit kEnemy = list[i];
                                    kEnemy.OnBeDamaged(sDamageValue, m_kBaseUnit, SKILL_TYPE_ID, 0);
                                    BeMain.KIClientMain.SetMagicSkillDamage(kEnemy.ActGetUnitID(), sDamageValue, iPlayerIndex);
                                }
                           }
                        }

                        // With 200 ms frames, strikes fire at 1800 through 3000 ms, seven in all,
                        // before the state changes.
                        if (_iStateTime >= BOOM_TIME)
                        {
                            _iStateTime = 0;
                            curState = SkillState.SS_UNUSABLE;
                        }

                        break;
                    }

                case SkillState.SS_UNUSABLE:
                    {
                        // CASTING has already used 3000 ms, so waiting cooldown minus 3000 makes
                        // the whole cycle last sCooldownTime; a cooldown under 3000 gives READY on
                        // the next tick.
                        if (_iStateTime >= sCooldownTime - BOOM_TIME)
                        {
                            _iBoomTime = 0;
                            _iStateTime = 0;
                            curState = SkillState.SS_READY;
                            BeMain.KLogicMain.SetMagicEnable(true, iPlayerIndex);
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

                // A ±1 direction factor.
                int iDir = iCamp == 0?1:-1;
                Vector3 pos = new Vector3();
                BeMain.KIClientMain.GetCenterPos(ref pos);
                // The client position is scaled by 100 into logic units, and the blast starts 4200
                // units back on the caster's side.
                _iBoomPosX = (int)(pos.x * 100) + BOOM_POS_REVISE * iDir;
                _iBoomPosZ= (int)(pos.z * 100);

                // The effect lasts BOOM_TIME and is turned a quarter turn, with the sign set by
                // direction.
                BeMain.KLogicMain.KEffectMgr.AddEffect(_iBoomPosX, _iBoomPosZ, 0, m_kBaseUnit, 
                    BOOM_EFFECT, BOOM_TIME, Math.PI / 2 * iDir, false, "");

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Persistent only while strikes can still occur.
        /// </summary>
        public override bool IsMagicInPersistent()
        {
            return curState == SkillState.SS_CASTING;
        }
    }
}
