/*
 * Spawns a fixed child unit where the base unit dies. The death event is filtered to the base
 * unit, and CreateRobot plays m_sEffectFrom at that spot for m_iActionTime before creating the
 * child for the same owner. Level 2 swaps the child ID, and level 3 spawns two children instead of
 * one.
 */
namespace Logic
{
    class UnitSkill_303201 : BeSkill
    {
        protected string m_sChildID = "UD21";

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303201);
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
        }

        protected virtual void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            // Only the base unit's own death counts; deaths of other units, including kills it
            // makes, are ignored.
            if (kDeadUnit != m_kBaseUnit)
            {
                return;
            }

            int iPosX = m_kBaseUnit.PosX;
            int iPosZ = m_kBaseUnit.PosZ;
            
            CreateRobot(iPosX, iPosZ);
        }

        protected void CreateRobot(int iPosX, int iPosZ)
        {
            PlayEffectAtPoint(iPosX, iPosZ, m_sEffectFrom, m_iActionTime);
            BeSkill.CreateUnit(m_sChildID, iPosX, iPosZ, m_kBaseUnit);
        }
    }

    class UnitSkill_303202 : UnitSkill_303201
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303202);
            m_sChildID = "UD22";
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }
    }

    class UnitSkill_303203 : UnitSkill_303202
    {
        int m_iDiff = 100;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303203);
            m_sChildID = "UD22";
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        protected override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            if (kDeadUnit != m_kBaseUnit)
            {
                return;
            }

            int iPosX = m_kBaseUnit.PosX;
            int iPosZ = m_kBaseUnit.PosZ;

            // The two children are placed m_iDiff apart on either side along Z, so a death at
            // (400, 600) spawns them at (400, 700) and (400, 500).
            CreateRobot(iPosX, iPosZ + m_iDiff);
            CreateRobot(iPosX, iPosZ - m_iDiff);
        }
    }
}
