/*
 * Searing totem variant with the same marking as its base. On a marked unit's death, each unit hit
 * by the burst also receives buff m_iAddDamageBuff from the owner. OnUnitDead repeats the base
 * handler's logic instead of calling it, so any change to the base burst must be copied here.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Logic
{
    /*
     *      skillsearingtotem.cs
     *      灼烧图腾         
     */
    class UnitSkill_304102 : UnitSkill_304101
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304102);
            DelegateMethod.kDelegateUnitDead += new DelegateMethod.OnUnitDead(OnUnitDead);
        }

        protected override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            long lTargetID = kDeadUnit.ActGetUnitID();
            if (m_iTargetIDList.Contains(lTargetID))
            {
                m_iTargetIDList.Remove(lTargetID);
                List<BeUnit> kTargets = FindFriendUnitAtUnit(kDeadUnit, m_iAffectRadius);
                PlayEffectAtPoint(kDeadUnit, m_sEffectFrom, m_iCastTime);
                for (int i = 0; i < kTargets.Count; i++)
                {
                    DamageUnit(kTargets[i]);
                    kTargets[i].AddUnitBuff(m_kBaseUnit, m_iAddDamageBuff);
                }
            }             
        }

        protected int m_iAddDamageBuff = 82;
    }
}
