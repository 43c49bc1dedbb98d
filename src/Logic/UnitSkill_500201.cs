/*
 * Keeps the owner invincible until its cast ends. It then swaps the owner for a freshly summoned
 * unit of type sSummonUnitID that keeps the same HP fraction, and kills the original. ShouldCast
 * always agrees, so the swap happens the first time the cast completes.
 */
namespace Logic
{
    internal class UnitSkill_500201 : BeSkill
    {
        protected string sSummonUnitID = "UG07";
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 500201);
            // 无敌
            m_kBaseUnit.ActSetUnitInvincible(true);
        }

        protected override bool ShouldCast()
        {
            return true;
        }

        protected override void EndCast()
        {
            // 结束的一瞬间将自己秒杀，并且召唤虚弱的自己
            int iPosX = m_kBaseUnit.PosX;
            int iPosZ = m_kBaseUnit.PosZ;
            PlayEffectAtPoint(iPosX, iPosZ, m_sEffectFrom, 1000);
            // The new unit is created with the owner passed as its summoner, before the original
            // is killed.
            BeUnit kSummon = BeSkill.CreateUnit(sSummonUnitID, iPosX, iPosZ, m_kBaseUnit);
            // 继承当前血量
            kSummon.KAttr.IUnitHp = kSummon.KAttr.iUnitMaxHp * m_kBaseUnit.KAttr.IUnitHp / m_kBaseUnit.KAttr.iUnitMaxHp;
            // 秒杀
            KillUnit(m_kBaseUnit, null, true, true);
        }
    }
}
