/*
 * Holds the sound state of one battle unit and is reused through a reset pool. InitAudioSource
 * reads the unit's table row and, if there is one, its skill row, takes a pooled object whose
 * AudioSources are indexed by SoundType, and stores the sound names. PlaySound dispatches by type.
 * Each player checks that a name exists and that FighterSoundMgr's per-type limit allows the
 * sound, counts the play, then hands a name to FightCoundPlayer. Build sounds are further gated by
 * a ten-second window that FighterSoundMgr advances through SetTime.
 */
using System;
using UnityEngine;
using Table;
using Logic;

/// <summary>
/// 战斗音效封装类
/// </summary>
public class FighterSound : IResetable
{
    /// <summary>
    /// In seconds, because SetTime adds Time.deltaTime; a build sound can start again only after
    /// this much time has passed.
    /// </summary>
    const float m_IntervalTime = 10;
    public UnityObjectWrap m_kFighterSoundGoWrap;
    AudioSource[] m_kAudioSource;
    public bool bRemoveAfterStop;

    string sDeathSound = string.Empty;
    string sAttackSound = string.Empty;
    string sSkillSound = string.Empty;
    string sSkillVoice = string.Empty;
    string sHurtSound = string.Empty;
    string sBuildSound = string.Empty;
    int m_UnitSoundNum;
    int m_SkillSoundNum;

    float m_CurTime;
    bool m_bBuild;
    bool m_bTimeReset;

    int m_iUnitTypeID;
    long m_iUnitID;

    #region IResetable Members
    /// <summary>
    /// Init and Reset do nothing; all clearing happens in Store when the instance returns to the
    /// pool.
    /// </summary>
    void IResetable.Init(params object[] ctorArgs)
    {
    }

    void IResetable.Reset(params object[] ctorArgs)
    {
    }

    void IResetable.Store()
    {
        // If InitAudioSource took one of its early returns, m_kAudioSource is
        // null here and the loop is skipped.
        if (m_kAudioSource != null)
            foreach (var v in m_kAudioSource)
                v.clip = null;
        // Once the wrap and sources are dropped, the indexer returns null until InitAudioSource
        // runs again; the pooled sound object itself is despawned by FighterSoundMgr.
        m_kFighterSoundGoWrap = null;
        m_kAudioSource = null;

        sDeathSound = string.Empty;
        sAttackSound = string.Empty;
        sSkillSound = string.Empty;
        sSkillVoice = string.Empty;
        sHurtSound = string.Empty;
        sBuildSound = string.Empty;

        bRemoveAfterStop = false;

        m_UnitSoundNum = 0;
        m_SkillSoundNum = 0;

        m_CurTime = 0f;
        m_bBuild = false;
        m_bTimeReset = false;

        m_iUnitTypeID = 0;
        m_iUnitID = 0;
    }
    #endregion

    /// <summary>
    /// Indexes the source array by the enum's numeric value, so it relies on one source per
    /// SoundType in enum order, as the template built in FighterSoundMgr provides.
    /// </summary>
    public AudioSource this[SoundType type]
    {
        get 
        {
            if (m_kAudioSource == null)
            {
                Log.Error("AudioSourceNull: " + type.ToString());
                return null;
            }
            
            return m_kAudioSource[(int)type]; 
        }
    }

    public int UnitTypeID
    {
        get { return m_iUnitTypeID; }
    }

    public long UnitID
    {
        get { return m_iUnitID; }
    }

    public void InitAudioSource(BeUnitAttr kAttr)
    {
        if (kAttr == null)
        {
            Log.Error("FighterSound InitAudioSource kAttr Null");
            return;
        }

        // The ids are stored before the table check, so a unit whose row is missing keeps its type
        // id but gets no audio sources.
        m_iUnitTypeID = kAttr.iUnitTypeID;
        m_iUnitID = kAttr.iUnitID;

        Unit stUintRes = StaticData.KUnitTableInfo.Get(kAttr.iUnitTypeID);

        if (stUintRes == null)
        {
            Log.Error("FighterSound InitAudioSource Table.Unit Null");
            return;
        }

        // Takes an object from the manager's pool; its root wrap supplies the AudioSource array
        // that the indexer uses.
        m_kFighterSoundGoWrap = FighterSoundMgr.Instance.CreateFighterSoundObj();
        FighterSoundGORootWrap kUnitRoot = m_kFighterSoundGoWrap.m_kUnityObjectRoot as FighterSoundGORootWrap;
        m_kAudioSource = kUnitRoot.m_kAudioSource;
        m_kFighterSoundGoWrap.m_kGO.transform.parent = Singleton<ClientMain>.Instance.GoSceneRoot.transform;

        m_bBuild = kAttr.uUnitRace == UnitRaceType.U_Building;

        m_kFighterSoundGoWrap.m_kGO.name = stUintRes.sName;
        m_UnitSoundNum = stUintRes.iUnitSound;

        // Strips quote characters from either end of the table strings.
        sDeathSound = stUintRes.sDeathSound.Trim(new char[] { '"' });
        sAttackSound = stUintRes.sAtkSound.Trim(new char[] { '"' });
        sHurtSound = stUintRes.sImpSound.Trim(new char[] { '"' });
        sBuildSound = stUintRes.sBuildSound.Trim(new char[] { '"' });

        // A skill id of 0 leaves the skill names empty, so neither the skill sound nor the skill
        // voice ever plays for this unit.
        if (stUintRes.iSkillTypeID != 0)
        {
            sSkillSound = Logic.StaticData.KSkillTableInfo.Get(stUintRes.iSkillTypeID).sSkillSound.Trim(new char[] { '"' });
            m_SkillSoundNum = Logic.StaticData.KSkillTableInfo.Get(stUintRes.iSkillTypeID).iSoundNum;
            sSkillVoice = Logic.StaticData.KSkillTableInfo.Get(stUintRes.iSkillTypeID).sSkillVoice.Trim(new char[] { '"' });
        }
    }

    public void PlaySound(SoundType type)
    {
        switch (type)
        {
            case SoundType.Skill:
                PlaySkillSound();
                break;

            case SoundType.SkillVoice:
                PlaySkillVoice();
                break;

            case SoundType.Attack:
                PlayAttackSound();
                break;

            case SoundType.Hurt:
                PlayHurtSound();
                break;

            case SoundType.Death:
                PlayDeathSound();
                break;

            case SoundType.Build:
                PlayBuildSound();
                break;

            default: break;
        }
    }

    void PlayDeathSound()
    {
        if (sDeathSound == string.Empty || !FighterSoundMgr.Instance.IsCanPlay(m_iUnitTypeID, SoundType.Death))
            return;

        FighterSoundMgr.Instance.IncPlayCount(m_iUnitTypeID, SoundType.Death);
        // Random.Range with ints excludes the upper bound, so with m_UnitSoundNum 3 the appended
        // suffix is 1, 2 or 3.
        int iRandomUnitSound = UnityEngine.Random.Range(1, m_UnitSoundNum + 1);
        string strSoundName = sDeathSound + iRandomUnitSound;
        FightCoundPlayer.PlaySound(this, strSoundName, SoundType.Death);
    }

    void PlaySkillSound()
    {
        if (sSkillSound == string.Empty || !FighterSoundMgr.Instance.IsCanPlay(m_iUnitTypeID, SoundType.Skill))
            return;
        
        FighterSoundMgr.Instance.IncPlayCount(m_iUnitTypeID, SoundType.Skill);
        int iRandomUnitSound = UnityEngine.Random.Range(1, m_SkillSoundNum + 1);
        string strSoundName = sSkillSound + iRandomUnitSound;
        FightCoundPlayer.PlaySound(this, strSoundName, SoundType.Skill);
    }

    void PlaySkillVoice()
    {
        if (sSkillVoice == string.Empty || !FighterSoundMgr.Instance.IsCanPlay(m_iUnitTypeID, SoundType.SkillVoice))
            return;

        FighterSoundMgr.Instance.IncPlayCount(m_iUnitTypeID, SoundType.SkillVoice);
        // The skill voice is played under its plain name, with no variant number.
        FightCoundPlayer.PlaySound(this, sSkillVoice, SoundType.SkillVoice);
    }

    void PlayAttackSound()
    {
        if (sAttackSound == string.Empty || !FighterSoundMgr.Instance.IsCanPlay(m_iUnitTypeID, SoundType.Attack))
            return;
        
        FighterSoundMgr.Instance.IncPlayCount(m_iUnitTypeID, SoundType.Attack);
        int iRandomUnitSound = UnityEngine.Random.Range(1, m_UnitSoundNum + 1);
        string strSoundName = sAttackSound + iRandomUnitSound;
        FightCoundPlayer.PlaySound(this, strSoundName, SoundType.Attack);
    }

    void PlayHurtSound()
    {
        if (sHurtSound == string.Empty || !FighterSoundMgr.Instance.IsCanPlay(m_iUnitTypeID, SoundType.Hurt))
            return;
        
        FighterSoundMgr.Instance.IncPlayCount(m_iUnitTypeID, SoundType.Hurt);
        int iRandomUnitSound = UnityEngine.Random.Range(1, m_UnitSoundNum + 1);
        string strSoundName = sHurtSound + iRandomUnitSound;
        FightCoundPlayer.PlaySound(this, strSoundName, SoundType.Hurt);
    }

    void PlayBuildSound()
    {
        // A build sound starts only while no window is running, because m_CurTime stays above zero
        // during the window.
        if (m_CurTime == 0)
        {
            if (sBuildSound == string.Empty || !FighterSoundMgr.Instance.IsCanPlay(m_iUnitTypeID, SoundType.Build))
                return;
            
            FighterSoundMgr.Instance.IncPlayCount(m_iUnitTypeID, SoundType.Build);
            // Opens the window that SetTime measures.
            m_bTimeReset = true;
            FightCoundPlayer.PlaySound(this, sBuildSound, SoundType.Build);
        }
    }

    public bool IsPlaying(SoundType type)
    {
        // True only when the source's object has an audio component and the source is playing.
        return this[type].audio != null && this[type].isPlaying;
    }

    public bool IsBuild()
    {
        return m_bBuild;
    }

    public void SetTime()
    {
        // Does nothing until a build sound opens the window. After 10 seconds of summed frame time
        // it closes the window and sets m_CurTime back to 0, which lets PlayBuildSound start
        // again; at 60 frames a second that takes about 600 calls.
        if (!m_bTimeReset) return;

        m_CurTime += Time.deltaTime;
        if (m_CurTime >= m_IntervalTime && m_bTimeReset)
        {
            m_bTimeReset = false;
            m_CurTime = 0;
        }
    }
}
