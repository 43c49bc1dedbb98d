/*
 * One-shot trap. The owner gets buff 8 at setup, and ShouldCast succeeds as soon as any enemy is
 * within cast range. CastSkill plays an effect and calls DamageUnit with amount 0 and the owner's
 * summoner on each enemy in the affect radius. It then kills the owner.
 */
using System.Collections.Generic;


namespace Logic
{  
    /*
     *    skillspiderhole.cs
     *    地陷     
     */
    class UnitSkill_500101 : BeSkill
    {
        private const int KSpiderDeath = 3000;
        private const int KInvincibleBuff = 8;
        private int m_iSpiderTime;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 500101);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KInvincibleBuff);
        }

        protected override bool ShouldCast()
        {
            List<BeUnit> kTargets = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange, true, true, true, true);
            return kTargets.Count > 0;
        }

        protected override bool CastSkill()
        {
            List<BeUnit> kTargets = FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius, true, true, true, true);
            PlayEffectAtPoint(m_kBaseUnit.PosX, m_kBaseUnit.PosZ, m_sEffects[0], 1000);
            for (int i = 0; i < kTargets.Count; i++)
            {
                DamageUnit(kTargets[i], 0, m_kBaseUnit.Summoner);
            }

            // The owner kills itself after the loop, ending the trap after its single burst.
            KillUnit(m_kBaseUnit, m_kBaseUnit);
            
            return true;
        }
    }
    
}
