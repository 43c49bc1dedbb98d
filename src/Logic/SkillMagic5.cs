/*
 * Sets iSkillTypeID to 105, then runs SkillMagic2's SetBaseUnit; everything else is inherited.
 */
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 龙卷风
    /// </summary>
    class SkillMagic5 : SkillMagic2
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            iSkillTypeID = 105;
            base.SetBaseUnit(kUnit);
        }
    }
}
