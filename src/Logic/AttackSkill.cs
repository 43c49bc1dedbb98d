/********************************************************************
	purpose:	攻击有关的技能
*********************************************************************/
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// Static damage helpers for skills. A single hit runs through blind, dodge, crit, reflect and
    /// lifesteal checks before it reaches the target. The area overloads apply that same single hit
    /// to every enemy found around a point.
    /// </summary>
    class AttackSkill : BeSkill
    {
        // 躲闪特效
        private const string KDodgeEffect = "UE11_skill01";

        public const int KPositionAttackID = 1002;
        public const int KTargetAttackID = 1004;

        /// <summary>
        /// The base implementation selects nothing and returns null, whatever radius is passed;
        /// subclasses override it to pick a unit.
        /// </summary>
        public virtual BeUnit SelectTarget( int iSearchRadius = -1 )
        {
            return null;
        }

        // 伤害-------------------------------------
        public static void TakeDamage(BeUnit kTarUnit, BeUnit kSrcUnit, int iDamage, int iSkillId = -1)
        {
            // 无目标或目标死亡，直接返回
            if (kTarUnit == null || kTarUnit.IsDead()) return;

            // Only a non-null attacker runs the modifier chain, and the checks run in this order.
            // Blind and dodge return early, so no damage, reflect or lifesteal happens on a miss.
            // With a null source the target takes the unmodified damage directly.
            if (kSrcUnit != null)
            {
                // 攻击者致盲
                int iBlindAdd = kSrcUnit.GetUnitBufferPropAdd(BeBufferPropType.BBA_BLIND);

                if (iBlindAdd > 0)
                {
                    // The blind value works as a percent miss chance: with blind 30, the attack
                    // misses whenever the roll is below 30.
                    int iReCal = BeMain.KLogicMain.ActGetRandNum(0, 100);

                    if (iReCal < iBlindAdd)
                    {
                        // A blind miss shows the same dodge effect over the target, but unlike a
                        // defender dodge it does not fire the dodge delegate.
                        BeMain.KLogicMain.ActAddUnitAttach(kTarUnit.ActGetUnitID(), "OverHead Ref", KDodgeEffect, 1000);

                        return;
                    }
                }

                // 防守者闪避
                int iDodgeChance = kTarUnit.GetUnitBufferPropAdd(BeBufferPropType.BBA_DODGE);

                if (iDodgeChance > 0 && IsBingo(iDodgeChance, 100))
                {
                    // The dodge delegate receives the damage as it stood before crit, since crit
                    // has not been applied yet.
                    DelegateMethod.kDelegateOnUnitDodge(kSrcUnit, kTarUnit, iDamage, iSkillId);
                    BeMain.KLogicMain.ActAddUnitAttach(kTarUnit.ActGetUnitID(), "OverHead Ref", KDodgeEffect, 1000);

                    return;
                }

                // 攻击时重击
                int iCritAdd = kSrcUnit.GetUnitBufferPropAdd(BeBufferPropType.BBA_CRIT_HIT);

                if (iCritAdd > 0 && IsBingo(iCritAdd, 100))
                {
                    const int TotalPercent = 100;

                    // The crit value only sets the chance; the multiplier is fixed, so damage
                    // doubles, for example 40 becomes 40 + 40*100/100 = 80.
                    iDamage = iDamage + (iDamage * 100 / TotalPercent);
                }

                // 防守者反射
                int iBounceAdd = kTarUnit.GetUnitBufferPropAdd(BeBufferPropType.BBA_DAMAGE_BOUNCE);

                if (iBounceAdd > 0)
                {
                    // Reflection is taken from the post-crit damage and does not reduce what the
                    // target takes: 80 damage with bounce 25 sends 80*25/100 = 20 back to the
                    // attacker while the target still takes 80.
                    int iFlexDamage = iDamage * iBounceAdd / 100;

                    kSrcUnit.OnBeDamaged(iFlexDamage, kTarUnit, iSkillId, 0);

                    kSrcUnit.KAttr.IUnitHp -= iFlexDamage;
                    kSrcUnit.SetLastDamageFrom(kTarUnit);
                }

                // 攻击者吸血
                int iGainHpAdd = kSrcUnit.GetUnitBufferPropAdd(BeBufferPropType.BBA_GAIN_HP);

                if (iGainHpAdd > 0)
                {
                    // Lifesteal also uses post-crit damage, with integer division truncating: 80
                    // damage at 15 heals 80*15/100 = 12. The heal lands before the target is
                    // damaged.
                    int iAddHp = iDamage * iGainHpAdd / 100;

                    kSrcUnit.ActAddUnitHp(iAddHp);
                }
            }

            // Reached with the possibly doubled damage when no miss occurred, or with the raw
            // damage when there is no source.
            kTarUnit.OnBeDamaged(iDamage, kSrcUnit, iSkillId);
        }

        /// <summary>
        /// The radius comes from the attacker's extra attack distance, and the search is for
        /// enemies relative to the attacker's side. Each unit found gets an independent full
        /// TakeDamage, with its own blind, dodge and crit rolls and no falloff.
        /// </summary>
        public static void TakeAreaDamage(int iPosX, int iPosZ, int iDamage, BeUnit kSrcUnit, int iSkillId = -1)
        {
            // 伤害半径取攻击者的额外攻击距离
            int damageRadius = kSrcUnit.KAttr.kUnitRes.iAttackExtraDis;

            List<BeUnit> unitList = FindEnemyUnitAtPoint(iPosX, iPosZ, damageRadius, kSrcUnit.ActGetUnitBelong(), true);

            for (int i = 0; i < unitList.Count; i++)
            {
                TakeDamage(unitList[i], kSrcUnit, iDamage, iSkillId);
            }
        }
        public static void TakeAreaDamage(BeUnit kTarUnit, int iDamage, BeUnit kSrcUnit, int iSkillId = -1)
        {
            // 伤害半径取攻击者的额外攻击距离
            int damageRadius = kSrcUnit.KAttr.kUnitRes.iAttackExtraDis;

            // A radius of 0 makes this a plain single-target hit. Any other value searches around
            // the target's current position, so both overloads need a non-null kSrcUnit.
            if (damageRadius == 0)
            {
                TakeDamage(kTarUnit, kSrcUnit, iDamage, iSkillId);
            }
            else
            {
                TakeAreaDamage(kTarUnit.PosX, kTarUnit.PosZ, iDamage, kSrcUnit, iSkillId);
            }
        }
    }
}
