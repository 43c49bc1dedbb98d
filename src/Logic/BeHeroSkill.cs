/*
 * Runs a skill through ready, casting and unusable states driven by elapsed time. DoSomeThing
 * begins a cast, but only from ready. Update calls CastSkill once during casting, ends the cast
 * when the cast time is reached, and returns the skill to ready after the cooldown.
 */
using UnityEngine;
/*
    包含boss技能
*/
namespace Logic
{
    public class BeHeroSkill : BeSkill
    {
        public override void Update(int iDeltaTime, int iPlayerIndex)
        {
            // Accumulates in every state, including ready.
            m_iStateTime+=iDeltaTime;
            switch (m_eSkillState)
            {
                    //使用技能了？
                case SkillState.SS_READY: return;
                case SkillState.SS_CASTING:
                    {
                        // The end check runs before UpdateCasting, so the tick that reaches the
                        // cast time ends the cast without calling UpdateCasting.
                        if(m_iStateTime >= m_iCastTime)
                        {
                            EndCast();
                            ChangeToState(SkillState.SS_UNUSABLE);
                        }
                        else
                        {
                            UpdateCasting(iDeltaTime);
                            // Makes CastSkill run once per cast; DoSomeThing clears the flag.
                            if (!m_bIsCasted)
                            {
                                m_bIsCasted = true;
                                CastSkill();
                            }
                        }
                    } 
                    return;
                case SkillState.SS_UNUSABLE:
                    {
                        if(m_iStateTime >= m_iCooldownTime)
                        {
                             ChangeToState(SkillState.SS_READY);
                        }
                    }
                    return;
            }
        }
        
        //技能触发对应C#的 SetMagicSkill    野怪发动魔法技能，动画开始
        public override bool DoSomeThing(int iPosX, int iPosY, long iHitUnitID, int iCamp)
        {
            
            // Returns true only when a cast actually begins from ready.
            if (m_eSkillState == SkillState.SS_READY)
            {
                ChangeToState(SkillState.SS_CASTING);
                m_bIsCasted = false;
                BeginCast();
                return true;
            }
            return false;
        }
        //获取技能是否为enable
        public bool ShouldUseSkill()
        {
            return ShouldCast();
        }

    }
}
