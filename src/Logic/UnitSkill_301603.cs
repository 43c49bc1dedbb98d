/*
 * Same pre-damage reaction and heal as UnitSkill_301602, but the attacker receives buff 64 instead
 * of 50.
 */
using UnityEngine;

namespace Logic
{
    /// <summary>
    ///针锋 4级技能
    ///受到攻击是对方会获得减伤Buff
    /// </summary>
    internal class UnitSkill_301603 : UnitSkill_301602
    {

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 301603);
            DelegateMethod.kDelegateOnUnitPreDamage += new DelegateMethod.OnUnitPreDamage(OnUnitPreHit);
            m_iBuffID = 64;
        }
    }
}
