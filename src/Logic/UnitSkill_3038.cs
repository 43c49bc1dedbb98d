/*
 * Puts damage-absorbing shields on friendly units. ShouldCast picks the first friend in cast
 * range, other than the caster, that is not yet in the target list. EndCast records that friend in
 * m_iTargetDict with iShieldHealth points and adds the m_iEffectBuff buff. After each hit on a
 * shielded unit, the damage is healed back out of the remaining points until they run out, and
 * then RemoveShield drops the entry, the list ID and the buff. From level 2, the unit is also
 * healed by m_iMaxHP with the true flag when its shield breaks.
 */
using System.Collections.Generic;

namespace Logic
{
    class UnitSkill_303801 : BeSkill
    {
        protected int m_iEffectBuff = 97;
        /// <summary>
        /// Maps a shielded unit's ID to the shield points it has left.
        /// </summary>
        protected Dictionary<long, int> m_iTargetDict = new Dictionary<long, int>();
        protected int iShieldHealth = -1;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303801);
            iShieldHealth = GetSkillValue(m_kBaseUnit, m_kBaseUnit);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnUnitAfterHit;
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
        }

        protected virtual void OnUnitAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            long iUnitID = kTarUnit.ActGetUnitID();
            if (m_iTargetDict.ContainsKey(iUnitID))
            {
                int iNum = m_iTargetDict[iUnitID];
                // With 500 points left, a 200 hit is healed in full and leaves 300, while a
                // following 400 hit is healed by only 300 and breaks the shield. A hit exactly
                // equal to the points left also breaks it.
                if (iNum > iDamage)
                {
                    HealUnit(kTarUnit, m_kBaseUnit, iDamage, false);
                    m_iTargetDict[iUnitID] = iNum - iDamage;
                }
                else
                {
                    HealUnit(kTarUnit, m_kBaseUnit, iNum, false);
                    RemoveShield(kTarUnit);
                }
            }
        }

        protected virtual void RemoveShield(BeUnit kUnit)
        {
            long iUnitID = kUnit.ActGetUnitID();
            m_iTargetDict.Remove(iUnitID);
            RemoveFromTargetList(iUnitID);
            RemoveUnitBuff(kUnit, m_iEffectBuff);
        }

        protected virtual void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            long iUnitID = kDeadUnit.ActGetUnitID();

            if (kDeadUnit == m_kBaseUnit)
            {
                // When the caster dies, the shielded IDs leave the target list, but the dictionary
                // entries are not removed here.
                foreach (long key in m_iTargetDict.Keys)
                {
                    RemoveFromTargetList(key);
                }
            }
        }

        protected override bool ShouldCast()
        {
            List<BeUnit> lUnit = FindFriendUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false);
            for (int i = 0; i < lUnit.Count; i++)
            {
                long iUnitID = lUnit[i].ActGetUnitID();
                long iMasterID = m_kBaseUnit.ActGetUnitID();

                if ((iUnitID != iMasterID) && !IsInTargetList(iUnitID))
                {
                    m_iSkillTarget = iUnitID;
                    return true;
                }
            }
            return false;
        }

        protected override void EndCast()
        {
            BeUnit kTarUnit = GetUnitByID(m_iSkillTarget);
            // The target is checked again because it may have died or gained a shield since
            // ShouldCast chose it; in that case m_bCooldown is cleared and nothing is applied.
            if (kTarUnit == null || IsInTargetList(m_iSkillTarget))
            {
                m_bCooldown = false;
            }
            else
            {
                AddToTargetList(m_iSkillTarget);
                m_iTargetDict.Add(m_iSkillTarget, iShieldHealth);
                AddUnitBuff(m_kBaseUnit, kTarUnit, m_iEffectBuff);
            }
        }
    }

    class UnitSkill_303802 : UnitSkill_303801
    {
        protected int m_iMaxHP = 36000;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303802);
            iShieldHealth = GetSkillValue(m_kBaseUnit, m_kBaseUnit);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        protected override void RemoveShield(BeUnit kUnit)
        {
            base.RemoveShield(kUnit);
            if (kUnit != null)
            {
                HealUnit(kUnit, m_kBaseUnit, m_iMaxHP, true);
            }
        }
    }

    class UnitSkill_303803 : UnitSkill_303802
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303803);
            iShieldHealth = GetSkillValue(m_kBaseUnit, m_kBaseUnit);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }
    }
}
