/*
 * Implements targeted enemy control: the first tier debuffs a random enemy in range, and later
 * tiers turn an enemy to this unit's side and then kill the caster. Conversion reserves the chosen
 * unit's id with AddToTargetList in ShouldCast. The id is released in BeginCast when the target is
 * gone, in CastSkill, or when the caster dies, so the same unit is not picked twice while it is
 * reserved. ControlUnit does the side switch, and later tiers change it through _shouldDie and an
 * override.
 */
using System.Collections.Generic;
using LitJson;

namespace Logic
{
     class UnitSkill_302701 : BeSkill
    {
         private const int KAttackDecreaseBuff = 3027011;

         public override void SetBaseUnit(BeUnit kUnit)
         {
             InitSkill(kUnit, 302701);
         }

         protected override bool ShouldCast()
         {
             List<BeUnit> kTargetList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false, false);
             return kTargetList.Count > 0;
         }

         protected override void BeginCast()
         {
             m_kBaseUnit.ActSetUnitAction(UnitActionType.Attack_A, 500);
         }

         protected override bool CastSkill()
         {
             // The search runs again at cast time and the target is drawn at random anew, so it
             // need not be a unit seen in ShouldCast; the result is false when no enemy remains.
             List<BeUnit> kTargetList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false, false);
             if (kTargetList.Count > 0)
             {
                 ShowSkillName();
                 BeUnit kTarget = GetRandomUnit(kTargetList);
                 kTarget.AddUnitBuff(m_kBaseUnit, KAttackDecreaseBuff);
                 return true;
             }

             return false;
         }
    }

    class UnitSkill_302702 : UnitSkill_302701
    {
         private const int KKillUnitBuff = 3027021;
         public override void SetBaseUnit(BeUnit kUnit)
         {
             InitSkill(kUnit, 302702);
             DelegateMethod.kDelegateUnitDead += OnUnitDead;
         }

         public override void Destroy()
         {
             DelegateMethod.kDelegateUnitDead -= OnUnitDead;
         }

         protected void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
         {
             if (kDeadUnit != m_kBaseUnit)
                 return;
             // Frees the reservation if the caster dies before the cast completes.
             RemoveFromTargetList(m_iSkillTarget);
         }

         protected override bool ShouldCast()
         {
             List<BeUnit> kTargetList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false, false);
             for (int i = 0; i < kTargetList.Count; i++)
             {
                 // Takes the first unit in list order that is not already reserved.
                 long lTargetID = kTargetList[i].ActGetUnitID();
                 if (!IsInTargetList(lTargetID))
                 {
                     m_iSkillTarget = lTargetID;
                     AddToTargetList(lTargetID);
                     return true;
                 }
             }
             return false;
         }

         protected override void BeginCast()
         {
             BeUnit kTarget = BeSkill.GetUnitByID(m_iSkillTarget);
             if (kTarget == null)
             {
                 RemoveFromTargetList(m_iSkillTarget);
                 return;
             }
             ShowSkillName();
             m_kBaseUnit.ActSetUnitAction(UnitActionType.Attack_A, 500);
             PlayEffectAtUnit(kTarget, m_sEffects[0], m_iActionTime);
             PlayEffectAtMissile(kTarget, m_kBaseUnit);
         }

         protected override bool CastSkill()
         {
             // Released before any check, so every cast attempt frees the id whether it succeeds
             // or not.
             RemoveFromTargetList(m_iSkillTarget);
             BeUnit kTarget = BeSkill.GetUnitByID(m_iSkillTarget);
             // Fails when the target is gone or already belongs to this camp, and clears the
             // caster's attack target.
             if (kTarget == null || kTarget.ActGetUnitBelong() == m_iBaseCamp)
             {
                 m_kBaseUnit.ActSetAttackTarget(null);
                 return false;
             }

             ControlUnit(kTarget);
             // The caster is spent: it kills itself once the target has been turned.
             KillUnit(m_kBaseUnit, m_kBaseUnit, true);
             return true;
         }
         
         protected virtual void ControlUnit(BeUnit kUnit)
         {
             // Moves the unit to the caster's side by copying the caster's final position, camp
             // and player index; its attack target is cleared so it does not keep one chosen under
             // its old camp.
             BeMain.KIClientUnitMgr.ChangeBoardCamp(kUnit);
             kUnit.ActSetFinalPos(m_kBaseUnit.FinalPosX, m_kBaseUnit.FinalPosY);
             kUnit.KAttr.ICamp = m_kBaseUnit.ActGetUnitBelong();
             kUnit.KAttr.iPlayerIndex = m_kBaseUnit.KAttr.iPlayerIndex;
             kUnit.DelUnitBuff(6);
             kUnit.ActSetAttackTarget(null);
             if(_shouldDie)
                kUnit.AddUnitBuff(m_kBaseUnit, KKillUnitBuff);
         }
         /// <summary>
         /// True only at this tier; later tiers set it to false, so the converted unit gets no
         /// KKillUnitBuff.
         /// </summary>
         protected bool _shouldDie = true;
    }
    class UnitSkill_302703 : UnitSkill_302702
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302703);
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
            _shouldDie = false;
        }
    }

    class UnitSkill_302704 : UnitSkill_302703
    {
        private const int KAttackIncreaseBuff = 3027041;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302704);
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
            _shouldDie = false;
        }

        protected override void ControlUnit(BeUnit kUnit)
        {
            // Runs the base conversion first, then buffs and heals the unit in its new camp.
            base.ControlUnit(kUnit);
            kUnit.AddUnitBuff(m_kBaseUnit, KAttackIncreaseBuff);
            HealUnit(kUnit, m_kBaseUnit, true);
        }
    }
}
