/*
 * Adds a reaction to incoming damage to the heal passive: before damage lands on this unit, the
 * attacking unit receives buff m_iBuffID. The timed heal from UnitSkill_301601 is inherited
 * through UpdateOther.
 */
using UnityEngine;

namespace Logic
{
    /// <summary>
    ///针锋 3级技能
    ///本来还附加被动技能，现在移除
    ///受到攻击是对方会获得减速Buff
    /// </summary>
    internal class UnitSkill_301602 : UnitSkill_301601
    {
        /// <summary>
        /// Declares its own field; UnitSkill_301603 sets this value to 64.
        /// </summary>
        protected int m_iBuffID = 50;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 301602);
            DelegateMethod.kDelegateOnUnitPreDamage += new DelegateMethod.OnUnitPreDamage(OnUnitPreHit);
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitPreDamage -= new DelegateMethod.OnUnitPreDamage(OnUnitPreHit);
        }

        protected virtual void OnUnitPreHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            // Ignores damage aimed at other units and damage with no source.
            if (kTarUnit != m_kBaseUnit || kSrcUnit == null)
            {
                return;
            }

            // The buff goes onto the attacker, not this unit itself.
            AddUnitBuff(m_kBaseUnit, kSrcUnit, m_iBuffID);
        }
    }
}
