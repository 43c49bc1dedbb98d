/*
 * Sets iSkillTypeID to 106, then runs SkillMagic1's setup; nothing else overridden.
 */
namespace Logic
{
    /// <summary>
    /// 火墙球
    /// </summary>
    class SkillMagic6 : SkillMagic1
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            iSkillTypeID = 106;
            base.SetBaseUnit(kUnit);
        }
    }
}
