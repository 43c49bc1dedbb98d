/*
 * Adds extra lightning strikes whenever the owner launches a missile. OnMissileCreate, subscribed
 * to the global missile-creation event, ignores other units' missiles. It then takes up to
 * m_iLightNumber enemies from FindEnemy and plays a damaging missile effect at each. FindEnemy
 * searches 100 beyond the owner's attack distance and keeps units that IsUnitInFront accepts, in
 * search order. 304203 raises the strike count to 2, and 304202 changes only the skill ID.
 */
using System.Collections.Generic;

namespace Logic
{  
    /*
     *    lightninglotem.cs
     *    闪电图腾         
     */
    class UnitSkill_304201 : BeSkill
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304201);
            //回调
            DelegateMethod.kDelegateOnMissileCreate += new DelegateMethod.OnMissileCreate(OnMissileCreate);
        }
        public override void Destroy()
        {
            DelegateMethod.kDelegateOnMissileCreate -= new DelegateMethod.OnMissileCreate(OnMissileCreate);
        }

        protected virtual void OnMissileCreate(BeUnit kSrcUnit, BeUnit kTarUnit)
        {
            // Every unit's missile creation fires this event, so only the owner's shots continue
            // past here.
            if (kSrcUnit != m_kBaseUnit)
            {
                return;
            }

            List<BeUnit> kTargets = FindEnemy();

            for (int i = 0; i < kTargets.Count; i++)
            {
                BeUnit unit = kTargets[i];
                // Damage is computed per target, so GetSkillValue can give each unit a different
                // amount.
                int iDamage = GetSkillValue(unit, m_kBaseUnit);
                PlayEffectAtMissile(unit, m_kBaseUnit, iDamage);
            }
        }

        private List<BeUnit> FindEnemy()
        {
            // Example: an attack distance of 500 searches out to 600.
            int iNewAtkDis = m_kBaseUnit.KAttr.iUnitAtkDis + 100;
            List<BeUnit> kTargets = FindEnemyUnitAtUnit(m_kBaseUnit, iNewAtkDis, true, false, true);
            List<BeUnit> kNeedTargets = new List<BeUnit>();
            for (int i = 0; i < kTargets.Count; i++)
            {
                // The count is checked before adding, so the list never exceeds m_iLightNumber.
                // With 1, only the first in-front enemy is struck.
                if (kNeedTargets.Count >= m_iLightNumber)
                {
                    break;
                }
                BeUnit kTar = kTargets[i];
                //不在攻击目标身后的单位
                if (IsUnitInFront(kTar, m_kBaseUnit))
                {
                    kNeedTargets.Add(kTar);
                }
            }
            return kNeedTargets;
        }

        protected int m_iLightNumber = 1;
    }

    /*
     *    swiftlightninglotem.cs
     *    迅捷闪电图腾
     */
    class UnitSkill_304203 : UnitSkill_304201
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304203);
            m_iLightNumber = 2;
            DelegateMethod.kDelegateOnMissileCreate += new DelegateMethod.OnMissileCreate(OnMissileCreate);         
        }
    }

    /*
     *    skilllightninglotem.cs
     *    闪电图腾
     */
    class UnitSkill_304202 : UnitSkill_304201
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304202);
            //回调
            DelegateMethod.kDelegateOnMissileCreate += new DelegateMethod.OnMissileCreate(OnMissileCreate);            
        }
    }
}
