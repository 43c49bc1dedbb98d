/********************************************************************
	purpose:	主动技能
*********************************************************************/
using System;
using System.Collections;

namespace Logic
{
	/// <summary>
	/// Active ability: entering CASTING plays a cast action, and the ability can be stunned before
	/// its cast point. After the cast point it keeps updating its behaviors until each one reports
	/// done and the cast time has passed, then it ends them all and enters cooldown.
	/// </summary>
	public class BeAbilityActive : BeAbility
	{
        private readonly UnitActionType m_kCastAction;
        /// <summary>
        /// One bit per behavior marks it finished; m_iFinishedNumber counts the set bits so
        /// completion needs no scan.
        /// </summary>
        private BitArray m_kFinishedBehaviors;
        private int m_iFinishedNumber;

		public BeAbilityActive(int iID, BeTimeInfo kTimeInfo, BeTriggerInfo kTriggerInfo, BeTargetInfo kTargetInfo, UnitActionType kCastAction, params BeBehavior[] kBehaviors)
		{
            m_eStyle = AbilityStyle.Active;
			m_iID = iID;
			m_kTimeInfo = kTimeInfo;
			m_kTargetInfo = kTargetInfo;

            m_kTriggerInfo = kTriggerInfo;
            if(kTriggerInfo.style == BeTriggerStyle.Event)
				AddEventListener(m_kTriggerInfo.triggerEvent);
			
			m_kCastAction = kCastAction;
            for (int i = 0; i < kBehaviors.Length; i++)
            {
                // Calls the base method directly so the bit array is built once below rather than
                // once per behavior.
                base.AddBehavior(kBehaviors[i]);
            }

            m_kFinishedBehaviors = new BitArray(m_kBehaviors.Count);
        }

       public override void Update(int iDeltaTime)
        {
            m_iStateTime += iDeltaTime;

            switch (m_eCurState)
            {
                case AbilityState.READY:
                    break;
                case AbilityState.CASTING:
                    // update state beforeHit/step1/step2/step3/afterHit/cast/
                    if (m_iStateTime < m_kTimeInfo.castPoint && Interrupted()) m_iStateTime = 0;
                    if (m_iStateTime < m_kTimeInfo.castPoint) return;

                    // 不能中断
                    for (int i = 0; i < m_kFinishedBehaviors.Count; i++)
                    {
                        // A behavior is updated each frame until its Update returns true; after
                        // that it is skipped.
                        if (m_kFinishedBehaviors[i] || !m_kBehaviors[i].Update(iDeltaTime)) continue;
                        m_kFinishedBehaviors[i] = true;
                        m_iFinishedNumber++;
                    
                    }
                  
                    // Both conditions must hold. With castTime 1000 and behaviors done at 400, the
                    // ability stays in CASTING until 1000, then calls End on every behavior and
                    // enters cooldown.
                    if (m_iFinishedNumber == m_kFinishedBehaviors.Count && m_iStateTime >= m_kTimeInfo.castTime)
                    {
                         for (int i = 0; i < m_kBehaviors.Count; i++)
                         {
                             m_kBehaviors[i].End(iDeltaTime);
                         }

                         ChangeToState(AbilityState.COOLDOWN);
                         Reset();
                    }
                    break;
                case AbilityState.COOLDOWN:
                    if (m_iStateTime >= m_kTimeInfo.cooldown)
                        ChangeToState(AbilityState.READY);
                    break;
            }
        }

       protected override void Reset()
       {
           m_bIsTriggered = false;
           m_iFinishedNumber = 0;
           // Clearing the bits and the count lets the next cast rerun every behavior from the
           // start.
           m_kFinishedBehaviors.SetAll(false);
       }

       private bool Interrupted()
       {
           return m_kCaster.HasStatus(BeBufferStatus.BBS_STUN) || m_kCaster.HasStatus(BeBufferStatus.BBS_CANNOT_SKILL);
       }

       public override void ChangeToState(AbilityState eState)
       {
           base.ChangeToState(eState);

           switch (eState)
           {
               case AbilityState.READY:
                   break;
               case AbilityState.CASTING:
                   // The cast action is set on the caster each time CASTING is entered, using the
                   // fixed 500 argument.
                   m_kCaster.ActSetUnitAction(m_kCastAction, 500);
                   break;
               case AbilityState.COOLDOWN:
                   break;
               default:
                   break;
           }
       }

       public override void AddBehavior(BeBehavior kBehavior)
       {
           base.AddBehavior(kBehavior);

           // Rebuilding keeps the bit array the same length as the behavior list, which the
           // CASTING loop indexes in parallel.
           m_kFinishedBehaviors = new BitArray(m_kBehaviors.Count);
       }
	}
}
