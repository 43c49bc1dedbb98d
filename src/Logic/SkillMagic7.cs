namespace Logic
{
    /// <summary>
    /// 治疗球
    /// </summary>
    class SkillMagic7 : BeSkill
    {
    }
}
