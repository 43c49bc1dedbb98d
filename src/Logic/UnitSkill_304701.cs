/*
 * Mountain and volcano fury skills that buff the owner and, at higher ranks, splash damage and
 * summon units. 304701 and 304702 only add KAttackIncreaseBuff to the owner at setup. 304703 also
 * hooks the global after-damage event, so each non-splash hit by the owner deals GetSkillValue
 * damage, flagged Jianshe, to the other enemies around the struck unit. 304704 keeps that
 * behaviour and, in UpdateOther, spawns a KSpiderId unit at the owner's position every
 * KSpiderInterval, with the owner as its Summoner.
 */
using System.Collections.Generic;

namespace Logic
{
    /*
     *    furyofthemountains.cs
     *    对抗群山之怒
     *    给自己加BUFF
     */
    class UnitSkill_304701:BeSkill
    {       
         protected const int KAttackIncreaseBuff = 3047011;
         public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304701);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackIncreaseBuff);            
        }
    }

    /*
     *    skillfuryofthemountains.cs
     *    群山之怒
     *    给自己加BUFF
     */
    class UnitSkill_304702 : UnitSkill_304701
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304702);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackIncreaseBuff);            
        }
    }
    /*
     *    furyofthevolcano.cs
     *    火山之怒
     *    给自己加BUFF
     */
    class UnitSkill_304703 : UnitSkill_304702
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304703);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackIncreaseBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage +=
                new DelegateMethod.OnUnitAfterDamage(OnAfterHit);
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -=
                new DelegateMethod.OnUnitAfterDamage(OnAfterHit);
        }

        protected void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, 
                    int iDamage, int iFlag = 0)
        {
            if (kSrcUnit != m_kBaseUnit)
            {
                return;
            }

            // Splash hits carry the Jianshe (splash) flag; skipping such hits keeps the splash from
            // chaining.
            if ((iFlag & (int)DamageFlag.Jianshe) > 0)
            {
                return;
            }

            // The search centers on the struck unit's position, not the owner's, and passes
            // m_iBaseCamp.
            List<BeUnit> kTargets = FindEnemyUnitAtPoint(kTarUnit.PosX, kTarUnit.PosZ,
                   m_iAffectRadius, m_iBaseCamp);
            
            // Computed once before the loop, so every splashed unit takes the same amount.
            int iNewDamage = GetSkillValue(m_kBaseUnit, m_kBaseUnit);

            for (int i = 0; i < kTargets.Count; i++)
            {
                // The struck unit already took the hit that triggered this handler, so it is
                // skipped.
                if (kTargets[i] == kTarUnit)
                {
                    continue;
                }

                // OR-ing keeps the original flags and adds Jianshe.
                DamageUnit(kTargets[i], iNewDamage, iFlag | (int)DamageFlag.Jianshe);
            }
        }

    }

   
    /*
     *    ultimatefuryofthevolcano.cs
     *    终极火山之怒     
     */
    class UnitSkill_304704 : UnitSkill_304703
    {
        private const int KSpiderInterval = 6000;
        private const string KSpiderId = "UD04";
        private int m_iSpiderTime;
        /// <summary>
        /// Destroy is inherited from 304703 and unsubscribes OnAfterHit.
        /// </summary>
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304704);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackIncreaseBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage +=
                new DelegateMethod.OnUnitAfterDamage(OnAfterHit);
        }

        protected override void UpdateOther(int iDeltaTime)
        {
            m_iSpiderTime += iDeltaTime;
            if (m_iSpiderTime >= KSpiderInterval)
            {
                ShowSkillName();
                // Subtracting keeps the overshoot. A tick that ends at 6500 leaves 500 toward the
                // next spawn.
                m_iSpiderTime -= KSpiderInterval;

                BeUnit kUnit = CreateUnit(KSpiderId, m_kBaseUnit.PosX, 
                    m_kBaseUnit.PosZ, m_kBaseUnit);
                //以便幽灵蜘蛛归属
                kUnit.Summoner = m_kBaseUnit;
            }
        }
    
    }
}
