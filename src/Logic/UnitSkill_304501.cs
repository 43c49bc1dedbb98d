/*
 * Pig unit that heals back melee damage and replaces itself with a child unit once its HP falls
 * below a threshold. SetBaseUnit derives m_iDropHP from max HP and m_iDropRate, then subscribes
 * OnUnitAfterHit to the global after-damage event. Each hit on the owner first heals back damage
 * from a non-ranged source, then compares current HP with the threshold. Below it, CreatePig
 * spawns m_iChildID at the owner's position, copies attack, max HP and current HP to the child,
 * and kills the owner. 304502 also buffs the child's attack speed and skips the effect. 304503
 * lowers the rate to 25.
 */
namespace Logic
{  
    /*
     *    pleatherpig.cs
     *    皮包猪     
     */
    class UnitSkill_304501 : BeSkill
    {
        protected string m_iChildID = "UD23";
        protected int m_iDropRate = 50;
        protected int m_iDropHP = -1;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304501);
            // Example: MaxHp 1000 at rate 50 gives 500. The threshold is computed only here, so
            // later max HP changes do not move it.
            m_iDropHP = m_kBaseUnit.MaxHp * m_iDropRate / 100;
            DelegateMethod.kDelegateOnUnitAfterDamage +=
                   new DelegateMethod.OnUnitAfterDamage(OnUnitAfterHit);
        }
        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -=
                    new DelegateMethod.OnUnitAfterDamage(OnUnitAfterHit);
        }
        protected virtual void OnUnitAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit,
                                                            int iDamage, int iFlag = 0)
        {
            if (kTarUnit != m_kBaseUnit)
            {
                return;
            }

            // A null or ranged source gets no heal back. Melee damage is healed by its full
            // amount.
            if (kSrcUnit != null && !IsUnitRanged(kSrcUnit))
            {
                HealUnit(m_kBaseUnit, m_kBaseUnit, iDamage, false);
            }

            // The check runs after the heal, so it sees HP after recovery.
            if (m_kBaseUnit.CurHp < m_iDropHP)
            {
                CreatePig();
            }
        }

        protected virtual void CreatePig()
        {
            int iPosX = m_kBaseUnit.PosX;
            int iPosZ = m_kBaseUnit.PosZ;
            PlayEffectAtPoint(iPosX, iPosZ, m_sEffectFrom, 1000);
            BeUnit kUnit = CreateUnit(m_iChildID, iPosX, iPosZ, m_kBaseUnit);
            //更新数据
            kUnit.KAttr.iUnitAtkNum = m_kBaseUnit.KAttr.iUnitAtkNum;
            kUnit.KAttr.iUnitMaxHp = m_kBaseUnit.MaxHp;
            kUnit.KAttr.IUnitHp = m_kBaseUnit.CurHp;
            // The owner is killed only after its current HP is copied, so the child starts with
            // the owner's remaining HP.
            KillUnit(m_kBaseUnit, m_kBaseUnit);
        }
    
    }

    /*
     *    skillpleatherpig.cs
     *    皮包猪     
     */
    class UnitSkill_304502 : UnitSkill_304501
    {
        protected int  m_iAttackSpeedBuff = 85;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304502);
            // SetBaseUnit is replaced rather than extended, so the threshold must be recomputed
            // here after InitSkill.
            m_iDropHP = m_kBaseUnit.MaxHp * m_iDropRate / 100;
            DelegateMethod.kDelegateOnUnitAfterDamage +=
                   new DelegateMethod.OnUnitAfterDamage(OnUnitAfterHit);
        }
        protected override void CreatePig()
        {
            int iPosX = m_kBaseUnit.PosX;
            int iPosZ = m_kBaseUnit.PosZ;
            BeUnit kUnit = CreateUnit(m_iChildID, iPosX, iPosZ, m_kBaseUnit);
            //更新数据
            kUnit.KAttr.iUnitAtkNum = m_kBaseUnit.KAttr.iUnitAtkNum;
            kUnit.KAttr.iUnitMaxHp = m_kBaseUnit.MaxHp;
            kUnit.KAttr.IUnitHp = m_kBaseUnit.CurHp;
            // The attack-speed buff goes on the new child, with the owner as its source, before
            // the owner is killed.
            AddUnitBuff(m_kBaseUnit, kUnit, m_iAttackSpeedBuff);
            KillUnit(m_kBaseUnit, m_kBaseUnit);
        }
    }

    /*
     *    skillpleatherpig.cs
     *    皮包猪     
     */
    class UnitSkill_304503 : UnitSkill_304502
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304503);
            m_iDropRate = 25;
            // The rate must be set before this line. Example: MaxHp 1000 now gives 250. Swapping
            // the two lines would keep the 50% threshold.
            m_iDropHP = m_kBaseUnit.MaxHp * m_iDropRate / 100;
            DelegateMethod.kDelegateOnUnitAfterDamage +=
                   new DelegateMethod.OnUnitAfterDamage(OnUnitAfterHit);
        }
    }
}
