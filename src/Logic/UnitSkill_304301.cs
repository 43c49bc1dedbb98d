/*
 * Gives the owner a block buff that is removed after a set number of blocked hits: 2, 5 or 9 by
 * level. The hit handler counts down only while the unit has BBS_BLOCK status. Level 4 also adds
 * one block on each cast and puts the buff back if it is gone.
 */
namespace Logic
{
    // 天佑Ⅰ
    internal class UnitSkill_304301 : BeSkill
    {
        protected const int KBlockBuff = 3043011;
        /// <summary>
        /// Blocks left; reset by each level's SetBaseUnit after InitSkill.
        /// </summary>
        protected int _iBlockTimes = 2;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304301);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KBlockBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnUnitAfterHit;
        }

        protected virtual void OnUnitAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kTarUnit != m_kBaseUnit)
                return;
            // The count drops only while the unit has BBS_BLOCK status. Example at level 1: the
            // first blocked hit leaves 1, and the second leaves 0 and removes the buff.
            if (m_kBaseUnit.HasStatus(BeBufferStatus.BBS_BLOCK))
            {
                --_iBlockTimes;
                // The exact test against 0 fires once per countdown; later hits skip the block
                // once the buff and its status are gone.
                if (_iBlockTimes == 0)
                    m_kBaseUnit.DelUnitBuff(KBlockBuff, m_kBaseUnit);
            }
        }
    }
    // 天佑Ⅱ
    internal class UnitSkill_304302 : UnitSkill_304301
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304302);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KBlockBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
            _iBlockTimes = 5;
        }
    }
    // 天佑Ⅲ
    internal class UnitSkill_304303 : UnitSkill_304302
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304303);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KBlockBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
            _iBlockTimes = 9;
        }
    }
    // 天佑Ⅳ
    internal class UnitSkill_304304 : UnitSkill_304303
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304304);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KBlockBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
            _iBlockTimes = 9;
        }

        protected override void BeginCast()
        {
            // Each cast adds a block, and if the count had reached 0 and the buff was removed, the
            // buff is applied again.
            ++_iBlockTimes;
            if (!m_kBaseUnit.HasStatus(BeBufferStatus.BBS_BLOCK))
                m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KBlockBuff);
        }
    }
}
