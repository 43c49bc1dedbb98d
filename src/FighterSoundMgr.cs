/*
 * Owns every unit's FighterSound. It pools both the sound objects and the FighterSound instances,
 * indexes them by unit id and by unit type, and limits per type how many sounds of each kind play
 * at once. AddFighterSound registers a unit. Update recounts the playing sounds, advances build
 * timers, and releases units that are gone and silent. Clear returns everything to the pools.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 声音缓存池
/// </summary>
public class FighterSoundMgr 
{
    UnityObjectPool m_kFighterSoundGoPool;
    GameObject m_kFighterSoundTpl;
    ObjectPoolWithReset<FighterSound> m_kFighterSoundPool = new ObjectPoolWithReset<FighterSound>(20);
    Dictionary<long, FighterSound> m_kAllFighterSound = new Dictionary<long, FighterSound>();
    Dictionary<int, Dictionary<long, FighterSound>> m_kFighterSoundTypeDict = new Dictionary<int, Dictionary<long, FighterSound>>();
    public static int s_iSoundTypeCount = Enum.GetValues(typeof(SoundType)).Length;
    static FighterSoundMgr s_Instance = null;
    public static FighterSoundMgr Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new FighterSoundMgr();
            return s_Instance;
        }
    }

    public UnityObjectWrap CreateFighterSoundObj()
    {
        // The template is built once and kept across scene loads; after Clear drops the pool, the
        // next call wraps a new pool of 20 around the same template.
        if (m_kFighterSoundGoPool == null)
        {
            if (m_kFighterSoundTpl == null)
            {
                m_kFighterSoundTpl = new GameObject();
                m_kFighterSoundTpl.name = "FighterSoundTpl";

                //保证场景切换，可以达到不同场景播放同一音效
                GameObject.DontDestroyOnLoad(m_kFighterSoundTpl);

                // One AudioSource per SoundType value, added before the root wrap so that its
                // Awake collects them all.
                for (int i = 0; i < s_iSoundTypeCount; i++)
                {
                    AudioSource kSource = m_kFighterSoundTpl.AddComponent<AudioSource>();
                    kSource.playOnAwake = false;
                }

                if (m_kFighterSoundTpl.GetComponent<FighterSoundGORootWrap>() == null)
                {
                    m_kFighterSoundTpl.AddComponent<FighterSoundGORootWrap>();
                }
            }


            m_kFighterSoundGoPool = new UnityObjectPool(20, m_kFighterSoundTpl, false);
        }

        return m_kFighterSoundGoPool.Spawn();
    }

    public FighterSound AddFighterSound(Logic.BeUnitAttr kAttr)
    {
        int iUnitTypeId = kAttr.iUnitTypeID;
        long iUnitId = kAttr.iUnitID;
        // Taken from the reset pool, then filled from the unit's table rows.
        FighterSound kUnit = m_kFighterSoundPool.New();
        kUnit.InitAudioSource(kAttr);
        
        Dictionary<long, FighterSound> data = null;

        if (!m_kFighterSoundTypeDict.TryGetValue(iUnitTypeId, out data))
        {
            data = new Dictionary<long, FighterSound>();
            m_kFighterSoundTypeDict.Add(iUnitTypeId, data);
        }
        // A repeated unit id is logged, then overwritten in both dictionaries.
        if (data.ContainsKey(iUnitId))
        {
            Log.Debug("AddFighterSound Err: data.ContainsKey iUnitID-> " + iUnitId);
        }
        data[iUnitId] = kUnit;

        if (m_kAllFighterSound.ContainsKey(iUnitId))
        {
            Log.Debug("AddFighterSound Err: m_kAllFighterSound.ContainsKey iUnitID-> " + iUnitId);
        }
        m_kAllFighterSound[iUnitId] = kUnit;

        // The limit entry is made once per unit type from the table's iSoundPlayNum; a type with
        // no row gets no entry, so IsCanPlay refuses all of its sounds.
        if (!m_kSoundPlayMaxDict.ContainsKey(iUnitTypeId))
        {
            Table.Unit row = Logic.StaticData.KUnitTableInfo.Get(iUnitTypeId);
            if (row != null) m_kSoundPlayMaxDict.Add(kAttr.iUnitTypeID, new SoundPlayNum(row.iSoundPlayNum));
        }
        return kUnit;
    }

    public void Clear()
    {
        // Each sound object is despawned and each FighterSound stored back before the pool and
        // dictionaries are emptied.
        foreach (var FighterSoundTypeData in m_kFighterSoundTypeDict)
        {
            var data = FighterSoundTypeData.Value;
            foreach (var kPair in data)
            {
                if(kPair.Value.m_kFighterSoundGoWrap != null)
                    m_kFighterSoundGoPool.Despawn(kPair.Value.m_kFighterSoundGoWrap, true);
                m_kFighterSoundPool.Store(kPair.Value);
            }
        }

        if (m_kFighterSoundGoPool != null)
        {
            m_kFighterSoundGoPool.Clear();
            m_kFighterSoundGoPool = null;
        }

        m_kFighterSoundTypeDict.Clear();
        m_kSoundPlayMaxDict.Clear();
        m_kAllFighterSound.Clear();
    }

    #region //声音播放数量限制
    Dictionary<int, SoundPlayNum> m_kSoundPlayMaxDict = new Dictionary<int, SoundPlayNum>();
    public bool IsCanPlay(int iUnitTypeId, SoundType type)
    {
        SoundPlayNum num = null;
        // A unit type without a limit entry is never allowed to play.
        if (!m_kSoundPlayMaxDict.TryGetValue(iUnitTypeId, out num))
            return false;

        return num.IsCanPlay(type);
    }

    public void IncPlayCount(int iUnitTypeId, SoundType type)
    {
        SoundPlayNum num = null;
        if (!m_kSoundPlayMaxDict.TryGetValue(iUnitTypeId, out num))
            return;

        num.IncPlayCount(type);
    }
    /// <summary>
    /// Ids to release are collected here because the dictionaries cannot be changed while Update is
    /// enumerating them.
    /// </summary>
    List<long> m_kRemoveList = new List<long>();
    /// <summary>
    /// 调用该接口用以重置声音播放数量
    /// </summary>
    public void Update()
    {
        m_kRemoveList.Clear();

        foreach (var Udata in m_kFighterSoundTypeDict)
        {
            int iUnitTypeId = Udata.Key;
            // A unit type registered without a table row has no play limit entry, and its sounds
            // have no audio sources, so they are not asked whether they play.
            SoundPlayNum num = null;
            m_kSoundPlayMaxDict.TryGetValue(iUnitTypeId, out num);
            // Counts are rebuilt from zero, so after the inner loop cur holds, for each sound
            // type, how many units of this type are playing it. With max 2 and three units playing
            // Attack, cur for Attack becomes 3 and IsCanPlay refuses further Attack sounds until
            // some finish.
            if (num != null) num.Clear();
            var data = Udata.Value;
            foreach (var kPair in data)
            {
                long unitid = kPair.Key;
                FighterSound kFighterSound = kPair.Value;
                int playingNum = 0;
                for (int i = 0; num != null && i < s_iSoundTypeCount; i++)
                {
                    if (kFighterSound.IsPlaying((SoundType)i))
                    {
                        playingNum++;
                        num.cur[i]++;//重置声音播放数量
                    }
                }
                // A unit gone from GeUnitMgr is released only once none of its sources is playing,
                // so a final sound can finish; buildings still present advance their build-sound
                // window.
                if (!Logic.GeUnitMgr.Instance.HasUnit(unitid))
                {
                    if (playingNum == 0)
                        m_kRemoveList.Add(unitid);
                }
                else
                {
                    if (kFighterSound.IsBuild())
                        kFighterSound.SetTime();
                }
            }
        }

        foreach (var unitid in m_kRemoveList)
        {
            // Releasing despawns the sound object, removes the id from both dictionaries and
            // stores the FighterSound for reuse.
            FighterSound kFighterSound = m_kAllFighterSound[unitid];
            if (kFighterSound.m_kFighterSoundGoWrap != null)
                m_kFighterSoundGoPool.Despawn(kFighterSound.m_kFighterSoundGoWrap, true);
            
            m_kFighterSoundTypeDict[kFighterSound.UnitTypeID].Remove(unitid);
            m_kAllFighterSound.Remove(unitid);
            m_kFighterSoundPool.Store(kFighterSound);
        }
    }

    #endregion
}
