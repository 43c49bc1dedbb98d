/*
 * Adds buff KAttackNumberBuff to the owner when the skill is attached, and subscribes to no
 * events.
 */
namespace Logic
{  
    /*
     *    skillfuryoftheseas.cs
     *    海之怒     
     */
    class UnitSkill_304601 : BeSkill
    {
        //攻击带眩晕效果
        protected const int KAttackNumberBuff = 3046011;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304601);
            //单位有攻击增加一次眩晕
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackNumberBuff);
        }
    }
}
