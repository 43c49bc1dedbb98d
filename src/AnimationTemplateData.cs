using UnityEngine;
using Logic;

/// <summary>
/// Clips and lengths read once from a model template's Animation and shared by every spawned copy.
/// Lengths are in milliseconds, like the attack cooldown and skill time they are compared with.
/// </summary>
public class AnimationTemplateData
{
    public AnimationClip[] m_kAnimationClip;
    public float m_fAttackAnimLen;
    public float m_fSkillAnimLen;
    public int m_iAttackAnimationNum;

    public void InitTemplateData(Animation kAnimation)
    {
        UnitActionNameMap.StaticInit();
        m_kAnimationClip = new AnimationClip[UnitActionNameMap.iCount];
        for (int i = 0; i < UnitActionNameMap.iCount; i++)
        {
            m_kAnimationClip[i] = kAnimation.GetClip(UnitActionNameMap.kAnimationName[i]);
        }

        AnimationClip kAttack = m_kAnimationClip[(int)UnitActionType.Attack_A];
        if (kAttack != null)
        {
            m_fAttackAnimLen = kAttack.length * 1000f;
        }

        AnimationClip kSkill = m_kAnimationClip[(int)UnitActionType.Skill_A];
        if (kSkill != null)
        {
            m_fSkillAnimLen = kSkill.length * 1000f;
        }

        // Attack clips A, B, C are played in turn; the count stops at the first missing one.
        m_iAttackAnimationNum = 0;
        while ((int)UnitActionType.Attack_A + m_iAttackAnimationNum <= (int)UnitActionType.Attack_C
            && m_kAnimationClip[(int)UnitActionType.Attack_A + m_iAttackAnimationNum] != null)
        {
            m_iAttackAnimationNum++;
        }
    }
}
