/*
 * Drives a unit's legacy Animation component from action requests and keeps per-action particle
 * objects in step with the playing clip. OnSpawn copies shared clip data from an
 * AnimationTemplateData and collects the child particle selectors, and Init reads the unit's table
 * rows and scales walk and attack speed. UpdateAction routes each request to timed attack,
 * base-unit idle cycling, walk, skill or generic playback, and these start clips through
 * DoPlayAction. InitAnimation fills the clip and state arrays, so OnSpawn must run before Init or
 * any update.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Table;

public class AnimationControl : MonoBehaviour
{
    public int m_iAttackAnimationNum = 1;	//普通攻击的动作的次数

    /// <summary>
    /// Last action passed to DoPlayAction. New requests are compared with it to skip replays, and
    /// the skill and attack paths read it to decide on the voice and on switching to Stand.
    /// </summary>
    [SerializeField]
    UnitActionType m_kCurUnitAction;

    int m_iCurAttackAnimationIdx = 0;          //当前普通攻击动作的索引

    //从数据表中获取
    [SerializeField]
    int m_iUnitIncID;

    [SerializeField]
    int m_iTypeID;

    [SerializeField]
    int m_iHP;

    [SerializeField]
    int m_iFeatureLv;

    /// <summary>
    /// Walk playback speed is (m_iMoveSpeed / 1000) / m_fMoveStep, so a speed of 2000 with a step
    /// of 0.5 plays at 4x.
    /// </summary>
    int m_iMoveSpeed;
    float m_fMoveStep;

    [SerializeField]
    int m_iAttackCD;

    bool m_bIsBase = false;

    /// <summary>
    /// Game time at which the current attack clip started; 0 means no attack is running.
    /// </summary>
    int m_iATTime;

    private bool m_bIsFirstAction = true;
    /// <summary>
    /// Sound switches from the unit table, where 1 means on; m_bSkillTrigger keeps its initial true
    /// in this class.
    /// </summary>
    private bool m_bAttackTrigger = true;
    private bool m_bDeathTrigger = true;

    private bool m_bHurtTrigger = true;
    private bool m_bSkillTrigger = true;

    /// <summary>
    /// Start time and length of the current idle variant for base units. The length is twice the
    /// clip length, so each variant loops twice before switching.
    /// </summary>
    float m_fStandTime = 0f;
    float m_fStandLen = 0f;

    [SerializeField]
    UnitActionType m_eStandAct;

    int m_iLevel = 0;
    GeUnit m_kUnit;
    Table.Unit m_kUnitCfg;

    /// <summary>
    /// Every particle selector under this transform, and the same objects grouped by each action
    /// they list; one object can sit in several groups.
    /// </summary>
    private ParticleActionSelect[] m_ParticleActionSelectAry;
    private List<ParticleActionSelect>[] m_ParticleList;
    private bool m_IsFirstEffect = true;

    public GeUnit Unit
    {
        get
        {
            return m_kUnit;
        }
    }

    /// <summary>
    /// Hides every effect object until UpdateActionEffect shows it. Each listed action, cast to
    /// int, must be below UnitActionNameMap.iCount to index m_ParticleList.
    /// </summary>
    void InitParticleSelect()
    {
        m_ParticleActionSelectAry = this.transform.GetComponentsInChildren<ParticleActionSelect>();

        int mm = UnitActionNameMap.iCount;
        m_ParticleList = new List<ParticleActionSelect>[mm];
        for (int jj = 0; jj < mm; jj++)
        {
            m_ParticleList[jj] = new List<ParticleActionSelect>();
        }

        for (int ii = 0; ii < m_ParticleActionSelectAry.Length; ii++ )
        {
            m_ParticleActionSelectAry[ii].gameObject.SetActive(false);
            for (int jj = 0; jj < m_ParticleActionSelectAry[ii].m_ActionSelectArray.Length; jj++)
            {
                m_ParticleList[(int)m_ParticleActionSelectAry[ii].m_ActionSelectArray[jj]].Add(m_ParticleActionSelectAry[ii]);
            }
        }
    }

    /// <summary>
    /// Stops the component so no clip runs until an action is requested. Particle lists are built
    /// only while m_ParticleActionSelectAry is null, so they persist across spawns.
    /// </summary>
    public void OnSpawn(AnimationTemplateData kAnimationTemplateData)
    {
        m_kAnimationTemplateData = kAnimationTemplateData;
        InitAnimation();
        if (m_kCacheAnimation)
        {
            m_kCacheAnimation.playAutomatically = false;
            m_kCacheAnimation.Stop();
        }

        if (m_ParticleActionSelectAry == null)
        {
            InitParticleSelect();
        }
    }

    //做第一个模板时初始化
    public void InitTemplateData()
    {
        animation.playAutomatically = false;
        m_kAnimationTemplateData = new AnimationTemplateData();
        m_kAnimationTemplateData.InitTemplateData(animation);
    }

    //每次回就会调用，初始化当前游戏对象的动作接口
    public void InitAnimation()
    {
        UnitActionNameMap.StaticInit();
        m_kCacheAnimation = animation;
        m_kAnimationClip = m_kAnimationTemplateData.m_kAnimationClip;

        m_fAttackAnimLen = m_kAnimationTemplateData.m_fAttackAnimLen;
        m_fSkillAnimLen = m_kAnimationTemplateData.m_fSkillAnimLen;
        m_iAttackAnimationNum = m_kAnimationTemplateData.m_iAttackAnimationNum;

        int iUnitActionCount = UnitActionNameMap.iCount;
        m_kAnimationState = new AnimationState[iUnitActionCount];
        // A slot stays null when its clip is missing, so a state may only be used where the
        // matching m_kAnimationClip entry is non-null.
        for (int i = 0; i < iUnitActionCount; i++)
        {
            string animName = UnitActionNameMap.kAnimationName[i];
            if (m_kCacheAnimation && m_kAnimationClip[i])
            {
                m_kAnimationState[i] = m_kCacheAnimation[animName];
            }
        }
    }

    /// <summary>
    /// Returns false for a null unit or attributes, a type ID of 0 or a missing table row, and
    /// leaves speeds and sound flags unchanged in those cases. m_bIsFirstAction is reset first, so
    /// even a failed Init lets the next request play.
    /// </summary>
    public bool Init(GeUnit kUnit, BeUnitAttr kAttr)
    {
        m_bIsFirstAction = true;

        if (kUnit == null || kAttr == null)
        {
            return false;
        }

        m_kUnit = kUnit;
        m_iUnitIncID = kAttr.iUnitIncID;
        m_iTypeID = kAttr.iUnitTypeID;
        m_iFeatureLv = kAttr.iFeatureIdx;
        m_iLevel = kAttr.iLevel;
        m_bIsBase = kUnit.IsBase;

        if(m_iTypeID == 0)
        {
            return false;
        }

        m_kUnitCfg = StaticData.KUnitTableInfo.Get(m_iTypeID);
        if(m_kUnitCfg == null)
        {
            return false;
        }

        m_iAttackCD = kAttr.iUnitAtkTime;

        m_bAttackTrigger = (m_kUnitCfg.iAttSoundTrigger == 1);
        m_bDeathTrigger = (m_kUnitCfg.iDeathSoundTrigger == 1);
        m_bHurtTrigger = (m_kUnitCfg.iImpSoundTrigger == 1);

        // The walk clip keeps its current speed unless there is a walk clip, a nonzero table speed
        // and a positive step.
        if (m_kAnimationClip[(int)UnitActionType.Walk] != null && (m_kUnitCfg.iMoveSpeed != 0) && (m_kUnitCfg.fMoveStep > 0.0f))
        {
            m_fMoveStep = m_kUnitCfg.fMoveStep;
            m_iMoveSpeed = m_kUnitCfg.iMoveSpeed;

            if (m_fMoveStep > 0)
            {
                float speed = (float)m_iMoveSpeed / 1000.0f;
                m_kAnimationState[(int)UnitActionType.Walk].speed = speed / m_fMoveStep;
            }
        }

        if (m_kAnimationClip[(int)UnitActionType.Attack_A] != null)
        {
            // When an attack clip exists, the level row's cooldown replaces the attribute value,
            // and the unit row is used when there is no level row.
            if (StaticData.KUnitLevelTableInfo.Get(m_iTypeID, m_iLevel) != null)
            {
                m_iAttackCD = StaticData.KUnitLevelTableInfo.Get(m_iTypeID, m_iLevel).iAttackCD;
            }
            else
            {
                m_iAttackCD = m_kUnitCfg.iAttackCD;
            }

            float fCD = (float)m_iAttackCD;
            if (fCD < m_fAttackAnimLen && fCD > 0)
            {
                // Clip length over cooldown, only when the cooldown is shorter. A length of 800 and a CD of 400 play at 2x. This
                // ratio and the waits in UpdateAttackAction treat both values as the same unit.
                m_kAnimationState[(int)UnitActionType.Attack_A].speed = m_fAttackAnimLen / fCD;
            }
            else
            {
                m_kAnimationState[(int)UnitActionType.Attack_A].speed = 1;
            }
        }

        return true;
    }

    /// <summary>
    /// Called from DoPlayAction before m_kCurUnitAction changes, so it compares with the previous
    /// action and does nothing on a match, except on its first call. Otherwise it hides all effects
    /// and shows those for the new action.
    /// </summary>
    void UpdateActionEffect(UnitActionType kUnitAction)
    {
        if ((kUnitAction == m_kCurUnitAction) && !m_IsFirstEffect)
        {
            return;
        }

        m_IsFirstEffect = false;

        if (m_ParticleActionSelectAry == null)
        {
            InitParticleSelect();
        }

        if (m_ParticleActionSelectAry.Length == 0)
        {
            return;
        }

        for (int ii = 0; ii < m_ParticleActionSelectAry.Length; ii++)
        {
            if (m_ParticleActionSelectAry[ii] != null)
            {
                m_ParticleActionSelectAry[ii].gameObject.SetActive(false);
            }
        }

        {
            int actionIndex = (int)kUnitAction;
            for (int jj = 0; jj < m_ParticleList[actionIndex].Count; jj++)
            {
                if (m_ParticleList[actionIndex][jj] != null)
                {
                    m_ParticleList[actionIndex][jj].gameObject.SetActive(true);
                }
            }
        }
    }

    private bool IsAttackAction(UnitActionType kUnitAction)
    {
        if (kUnitAction >= UnitActionType.Attack_A && kUnitAction < UnitActionType.Attack_A + m_iAttackAnimationNum)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true when it has handled an idle request for a base unit with a Stand_A clip, so
    /// UpdateAction stops there. Stand and Stand_A alternate, each held for twice its length: a 1.5
    /// s Stand loops for 3 s before Stand_A starts. Any other request clears m_fStandTime, so the
    /// next idle restarts from Stand.
    /// </summary>
    bool UpdateBaseRandStand(UnitActionType kUnitAction)
    {
        if (kUnitAction != UnitActionType.Stand)
        {
            m_fStandTime = 0;
            return false;
        }

        if(!m_bIsBase)
        {
            return false;
        }

        if (m_kAnimationClip[(int)UnitActionType.Stand_A] == null)
        {
            return false;
        }

        if (m_fStandTime <= 0)
        {


            m_bIsFirstAction = false;
            m_eStandAct = UnitActionType.Stand;
            m_fStandTime = Time.time;
            m_fStandLen = m_kAnimationState[(int)m_eStandAct].length * 2;
            m_kCacheAnimation.wrapMode = WrapMode.Loop;
            DoPlayAction(m_eStandAct);

        }
        else
        {
            if ((Time.time - m_fStandTime) >= m_fStandLen)
            {
                if (m_eStandAct == UnitActionType.Stand)
                {
                    m_eStandAct = UnitActionType.Stand_A;
                }
                else
                {
                    m_eStandAct = UnitActionType.Stand;
                }

                m_fStandTime = Time.time;
                m_fStandLen = m_kAnimationState[(int)m_eStandAct].length * 2;
                m_kCacheAnimation.wrapMode = WrapMode.Loop;
                DoPlayAction(m_eStandAct);

            }
        }

        return true;
    }

    /// <summary>
    /// Repeated Attack_A requests keep attacks cycling, because UpdateAttackAction starts a new one
    /// only after the cooldown. Other actions play once per change.
    /// </summary>
    public void UpdateAction(UnitActionType kUnitAction)
    {
        m_iHP = m_kUnit.KAttr.IUnitHp;

        //先处理攻击动作的更新
        if (kUnitAction == UnitActionType.Attack_A)
        {
            UpdateAttackAction();
            return;
        }

        if(UpdateBaseRandStand(kUnitAction))
        {
            return;
        }

        // Leaving attack resets the cycle, so the next attack fires at once. Because the index is
        // incremented before playing, with three attack clips the order after a reset is Attack_B,
        // Attack_C, Attack_A.
        m_iCurAttackAnimationIdx = 0;
        m_iATTime = 0;

        if ((m_kCurUnitAction == kUnitAction) && !m_bIsFirstAction)
        {
            return;
        }

        m_bIsFirstAction = false;

        if (kUnitAction == UnitActionType.Walk)
        {
            UpdateWalkAction(kUnitAction);
            return;
        }
        else if (kUnitAction >= UnitActionType.Skill_A && kUnitAction <= UnitActionType.Skill_C)
        {
            UpdateSkillAction(kUnitAction);
            return;
        }
        else if(kUnitAction == UnitActionType.Stand)
        {
            m_kCacheAnimation.wrapMode = WrapMode.Loop;
        }
        else
        {
            m_kCacheAnimation.wrapMode = WrapMode.Once;
        }

        DoPlayAction(kUnitAction);
    }

    /// <summary>
    /// Rescales walk only when the logic unit's speed has changed and a step is known: a speed of
    /// 1500 with a step of 0.75 plays at 2x.
    /// </summary>
    void UpdateWalkAction(UnitActionType kUnitAction)
    {
        if (m_kAnimationClip[(int)kUnitAction] == null)
        {
            return;
        }

        // 检查更新行走动画速度
        BeUnit kBeUnit = Singleton<ClientMain>.Instance.m_mLogic.KUnitMgr.GetUnitByID(m_kUnit.UnitID);
        if (kBeUnit != null && m_iMoveSpeed != kBeUnit.KAttr.iUnitMoveSpeed && m_fMoveStep > 0.0f)
        {
            m_iMoveSpeed = kBeUnit.KAttr.iUnitMoveSpeed;
            float speed = (float)m_iMoveSpeed / 1000.0f;
            m_kAnimationState[(int)kUnitAction].speed = speed / m_fMoveStep;
        }

        m_kCacheAnimation.wrapMode = WrapMode.Loop;
        DoPlayAction(kUnitAction);

    }

    /// <summary>
    /// Like Init, this only speeds the clip up. A clip of 1000 with a CD of 500 plays at 2x. A CD
    /// of 1500 plays at 1x, and UpdateAttackAction fills the rest with stand.
    /// </summary>
    void UpdateAttackSpeed()
    {
        if (m_kAnimationClip[(int)UnitActionType.Attack_A] == null)
        {
            return;
        }

        BeUnit kBeUnit = Singleton<ClientMain>.Instance.m_mLogic.KUnitMgr.GetUnitByID(m_kUnit.UnitID);
        if (kBeUnit == null)
        {
            return;
        }

        // Uses the logic unit's attack time, not the table value Init used. From the first attack
        // update on, that value drives both clip speed and the attack gate.
        if (m_iAttackCD != kBeUnit.KAttr.iUnitAtkTime)
        {
            m_iAttackCD = kBeUnit.KAttr.iUnitAtkTime;

            float fCD = (float)m_iAttackCD;
            if (fCD < m_fAttackAnimLen && fCD > 0)
            { 
                m_kAnimationState[(int)UnitActionType.Attack_A].speed = m_fAttackAnimLen / fCD;
            }
            else
            {
                m_kAnimationState[(int)UnitActionType.Attack_A].speed = 1f;
            }
        }
    }

    /// <summary>
    /// Only Skill_A gets the scaled speed. A skill length of 600 and a skill time of 300 play at
    /// 2x.
    /// </summary>
    void UpdateSkillSpeed()
    { 
        if (m_kAnimationClip[(int)UnitActionType.Skill_A] == null)
        {
            return;
        }

        // Unlike attack, this can also slow the clip: a length of 600 and a skill time of 1200
        // play at 0.5x. A time of 0 or less, or one equal to the length, plays at 1x.
        if (m_fSkillAnimLen != m_kUnit.KAttr.iUnitSkillTime && m_kUnit.KAttr.iUnitSkillTime > 0)
        {
            m_kAnimationState[(int)UnitActionType.Skill_A].speed = m_fSkillAnimLen / m_kUnit.KAttr.iUnitSkillTime;
        }
        else
        {
            m_kAnimationState[(int)UnitActionType.Skill_A].speed = 1f;
        }
    }

    /// <summary>
    /// The skill sound plays on every skill start, but the voice plays only when the previous
    /// action was not a skill, so chained skills voice once.
    /// </summary>
    void UpdateSkillAction(UnitActionType kUnitAction)
    {
        if (m_kAnimationClip[(int)kUnitAction] == null)
        {
            return;
        }

        UpdateSkillSpeed();

        if (m_bSkillTrigger)
        {
            if (m_kUnit != null)
            {
                m_kUnit.PlaySound(SoundType.Skill);
            }

            if (m_kCurUnitAction < UnitActionType.Skill_A || m_kCurUnitAction > UnitActionType.Skill_C)
            {
                m_kUnit.PlaySound(SoundType.SkillVoice);
            }
        }

        m_kCacheAnimation.wrapMode = WrapMode.Once;
        DoPlayAction(kUnitAction);
    }

    /// <summary>
    /// Nothing new starts within m_iAttackCD of m_iATTime, but once the clip ends inside a longer
    /// cooldown the unit loops Stand. With a cooldown of 1500 and a clip of 1000, Stand starts
    /// after 1000 and the next attack at 1500.
    /// </summary>
    void UpdateAttackAction()
    {
        if (m_kAnimationClip[(int)UnitActionType.Attack_A] == null)
        {
            return;
        }

        UpdateAttackSpeed();

        int iCurTime = Singleton<ClientMain>.Instance.m_mLogic.IGameTime;

        int iDTime = iCurTime - m_iATTime;

        if (m_iATTime != 0 && iDTime < m_iAttackCD)
        {
            //如果攻击CD时间比动作时长还长，且攻击时间超过动作时长，播放静止动作
            if (m_iAttackCD > m_fAttackAnimLen && iDTime > m_fAttackAnimLen && m_kCurUnitAction != UnitActionType.Stand)
            {
                m_kCacheAnimation.wrapMode = WrapMode.Loop;
                DoPlayAction(UnitActionType.Stand);
            }

            return;
        }

        // With one attack clip the index below stays 0, so Attack_A repeats.
        m_iATTime = iCurTime;

        // 播放下一个动作
        m_iCurAttackAnimationIdx = (m_iCurAttackAnimationIdx + 1) % m_iAttackAnimationNum;

        m_kCacheAnimation.wrapMode = WrapMode.Once;

        if (m_bAttackTrigger && m_kUnit != null)
        {
            m_kUnit.PlaySound(SoundType.Attack);
        }

        DoAttackAction();
    }

    public void DoAttackAction()
    {
        UnitActionType kUnitAction = UnitActionType.Attack_A + m_iCurAttackAnimationIdx;
        DoPlayAction(kUnitAction);
    }

    /// <summary>
    /// Returns the death clip length, or 0 without playing anything when there is no death clip.
    /// </summary>
    public float DoDeathAction()
    {
        float fRes = 0.0f;

        if (m_kAnimationClip[(int)UnitActionType.Death] != null)
        {
            fRes = m_kAnimationClip[(int)UnitActionType.Death].length;
            m_kCacheAnimation.wrapMode = WrapMode.Once;
            DoPlayAction(UnitActionType.Death);
        }

        return fRes;
    }

    /// <summary>
    /// Bypasses UpdateAction's cooldown and idle rules. The wrap mode is set after the cross-fade
    /// starts, and it is set even when the clip is missing.
    /// </summary>
    public void PlayAction(UnitActionType kUnitAction, bool bLoop = true)
    {
        if (m_kCacheAnimation == null)
        {
            return;
        }

        if (m_kAnimationClip[(int)kUnitAction])
        {
            DoPlayAction(kUnitAction);
        }

        if (!bLoop)
        {
            m_kCacheAnimation.wrapMode = WrapMode.Once;
        }
        else
        {
            m_kCacheAnimation.wrapMode = WrapMode.Loop;
        }
    }

    void DoPlayAction(UnitActionType kUnitAction)
    {
        if (!m_kAnimationClip[(int)kUnitAction])
        {
            return;
        }

        UpdateActionEffect(kUnitAction);

        // Stop() with no name stops every clip, so re-requesting a playing action restarts it;
        // otherwise the 0.3 s cross-fade blends from the current clip.
        if (m_kCacheAnimation.IsPlaying(UnitActionNameMap.kAnimationName[(int)kUnitAction]))
        {
            m_kCacheAnimation.Stop();
        }

        m_kCacheAnimation.CrossFade(UnitActionNameMap.kAnimationName[(int)kUnitAction], 0.3f);

        m_kCurUnitAction = kUnitAction;
    }

    public AnimationTemplateData m_kAnimationTemplateData;
    public AnimationControl m_kTempLateAnimationControl = null;

    Animation m_kCacheAnimation;
    /// <summary>
    /// Indexed by (int)UnitActionType and sized by UnitActionNameMap.iCount. A null clip means the
    /// unit lacks that action, and DoPlayAction ignores it.
    /// </summary>
    AnimationState[] m_kAnimationState;
    AnimationClip[] m_kAnimationClip;

    public float m_fAttackAnimLen;      //动画长度
    public float m_fSkillAnimLen;      //动画长度
}
