/*
 * Runs all abilities of one caster from a single per-frame Update. While idle it starts the first
 * active ability whose TryToCast passes, then updates every active ability, and returns to waiting
 * once the current one leaves CASTING. Each passive ability is tried and updated independently
 * after that. A buff marks the caster for as long as an active ability casts. SetAbilityList must
 * supply the caster before Update runs, and Destroy unhooks every ability's event handlers.
 */
using System.Collections.Generic;

namespace Logic
{
    public class BeAbilityMgr : BeSkill
    {
        //--------------------------------------------
        // 技能槽(由主动和被动技能组成)
        //--------------------------------------------
        private readonly List<BeAbilityActive> m_kActiveAbilities = new List<BeAbilityActive>();
        private readonly List<BeAbility> m_kPassiveAbilities = new List<BeAbility>();

        private BeUnit m_kCaster;

        /// <summary>
        /// Running sum of all deltas, passed to TryToCast as the clock for time-triggered
        /// abilities.
        /// </summary>
        private int m_iTotalTime;
        
        //--------------------------------------------
        // 操作状态
        //--------------------------------------------
        private enum BeAbilityMgrState
        {
            Waiting, Casting, 
        }
        private BeAbilityMgrState m_eState = BeAbilityMgrState.Waiting;
        // 当前技能
        private BeAbility m_kCurAbility = null;

        /// <summary>
        /// Buff id added to the caster when an active cast starts and removed when it ends.
        /// </summary>
        private const int KCastingBuff = 6;

        /*-------------------------------------------------------------------
         * 初始化
         --------------------------------------------------------------------*/
        public void SetAbilityList(BeUnit kCaster, params BeAbility[] kAbilities)
        {
            m_kCaster = kCaster;
            m_kBaseUnit = kCaster;
            for (int i = 0; i < kAbilities.Length; i++)
            {
                AddAbility(kAbilities[i]);
            } 
        }

        public void AddAbility(BeAbility kAbility)
        {
            if (kAbility == null) return;

            // The caster is set before storing, so the ability's cached camp matches this
            // manager's unit. An Active-style ability is stored through an as-cast to
            // BeAbilityActive.
            kAbility.SetCaster(m_kCaster);
            switch (kAbility.style)
            {
                case AbilityStyle.Passive:
                    m_kPassiveAbilities.Add(kAbility);
                    break;
                case AbilityStyle.Active:
                    m_kActiveAbilities.Add(kAbility as BeAbilityActive);
                    break;
            }
        }

        // 插入预定义Ability中的某个行为
        public void AddBehavior(BeBehavior kBehavior, AbilityStyle eStyle, int iIndex = 0)
        {
            // iIndex is the position within the list for that style, in the order abilities were
            // added.
            switch (eStyle)
            {
                case AbilityStyle.Passive:
                    m_kPassiveAbilities[iIndex].AddBehavior(kBehavior);
                    break;
                case AbilityStyle.Active:
                    m_kActiveAbilities[iIndex].AddBehavior(kBehavior);
                    break;
            }
        }

        public override void Update(int iDeltaTime)
        {
            m_iTotalTime += iDeltaTime;

            // 被动等待状态才触发检查/执行
            if (m_eState == BeAbilityMgrState.Waiting)
            {
                // List order is priority: the first active ability that passes wins, and later
                // ones are not even tried that frame, so their time triggers are not consumed.
                for (int i = 0; i < m_kActiveAbilities.Count; i++)
                {
                    if (m_kActiveAbilities[i].TryToCast(m_iTotalTime))
                    {
                        m_kActiveAbilities[i].ChangeToState(AbilityState.CASTING);
                        m_kCurAbility = m_kActiveAbilities[i];
                        m_eState = BeAbilityMgrState.Casting;
                        SetCasting(true);
                        break;
                    }
                }
            }

            // 更新Behaviors,每帧最多更新在delta时间内完成的behavior，不足一帧的部分不计
            for (int i = 0; i < m_kActiveAbilities.Count; i++)
            {
             
                // Every active ability is updated, not only the current one, so earlier casts keep
                // counting down their cooldowns.
                m_kActiveAbilities[i].Update(iDeltaTime);
                
            }

            // 根据技能结束情况调整施法和等待状态
            if (m_eState == BeAbilityMgrState.Casting)
            {
                // The current ability has finished once it is no longer CASTING, normally because
                // it moved to COOLDOWN.
                if (!m_kCurAbility.IsCasting())
                {
                    m_kCaster.JustInSKill = true;  // 更新为需要恢复idle状态(防止行为还在攻击结束之前)

                    m_eState = BeAbilityMgrState.Waiting;
                    SetCasting(false);
                }
            }

            for (int i = 0; i < m_kPassiveAbilities.Count; i++)
            {
                // 被动不用被动条件检测
                if (m_kPassiveAbilities[i].TryToCast(m_iTotalTime)) m_kPassiveAbilities[i].ChangeToState(AbilityState.CASTING);
                
                m_kPassiveAbilities[i].Update(iDeltaTime);
            }
        }

        public override void Destroy()
        {
            for (int i = 0; i < m_kActiveAbilities.Count; i++)
                m_kActiveAbilities[i].Destroy();
            for (int i = 0; i < m_kPassiveAbilities.Count; i++)
                m_kPassiveAbilities[i].Destroy();
        }

        private void SetCasting(bool bIsCasting)
        {
            // The caster is passed as the source of its own casting buff.
            if (bIsCasting) m_kCaster.AddUnitBuff(m_kCaster, KCastingBuff);
            else m_kCaster.DelUnitBuff(KCastingBuff);
        }
    }
}
