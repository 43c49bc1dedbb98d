/*
 * Collects the names of resources a battle scene will need and records them in a static
 * name-to-type dictionary. AddAllResourceIntoDic clears everything and registers a fixed set of
 * effect names. NormalResDownload then reads the unit, skill, magic, match, barrier and map tables
 * for both sides and for any extra units, chosen by the current game state, and fills three
 * instance lists. Those lists and the fixed set are merged into the static dictionary, which any
 * code can read through ltAllResSource until the next call clears it.
 */
using System;
using System.Collections.Generic;
public class ResPreLoad
{
    /// <summary>
    /// Model file names from the unit table, plus character entries from the guide dictionary
    /// during the tutorial; the same name may be added many times, and duplicates collapse into one
    /// key when merged.
    /// </summary>
    private List<string> ltCharacterSource = new List<string>();
    /// <summary>
    /// Effect names, only ever added through AddEffectSource, which already drops empty entries.
    /// </summary>
    private List<string> ltEffectSource = new List<string>();
    /// <summary>
    /// Audio names, including numbered sound variants built by AudioResAdd and SkillAudioResAdd;
    /// build sounds are added without a check, so empty entries can reach this list and are dropped
    /// by GameAudioAdd.
    /// </summary>
    private List<string> ltAudioSource =new List<string>();
    /// <summary>
    /// Fixed effect names set by SetSpecialSource; being a dictionary, a name set twice is stored
    /// once.
    /// </summary>
    private Dictionary<string, Logic.ResType> ltSpecialSource = new Dictionary<string, Logic.ResType>();
    /// <summary>
    /// Static, so every instance writes into and clears the same dictionary; its contents stay
    /// until the next AddAllResourceIntoDic.
    /// </summary>
    private static Dictionary<string, Logic.ResType> m_ltAllResSource = new Dictionary<string, Logic.ResType>();
    public static Dictionary<string, Logic.ResType> ltAllResSource
    {
        get
        {
            return m_ltAllResSource;
        }
    }

    /// <summary>
    /// Reset must run first because the lists and the static dictionary keep their contents between
    /// calls. The four merges come last and use indexer assignment, so when one name is gathered
    /// under two types the later merge wins, in the order special, character, audio, effect. For
    /// example a name in both ltCharacterSource and ltEffectSource ends up as RT_EFFECT, and a map
    /// music name written earlier as RT_AUDIO_BK becomes RT_AUDIO if it is also in ltAudioSource.
    /// </summary>
    public void AddAllResourceIntoDic()
    {
        Reset();
        SetSpecialSource();
        NormalResDownload();
        GameSpecialAdd();
        GameCharacterAdd();
        GameAudioAdd();
        GameEffectAdd();
        Log.Debug("UIData.Instance.ltAllResSource.Count");
    }

    /// <summary>
    /// Clearing through ltAllResSource empties the static dictionary shared by all instances, so
    /// any earlier result is lost here.
    /// </summary>
    private void Reset()
    {
        ltAllResSource.Clear();
        ltCharacterSource.Clear();
        ltEffectSource.Clear();
        ltAudioSource.Clear();
        ltSpecialSource.Clear();
    }

    private void GameSpecialAdd()
    {
        foreach (var kvp in ltSpecialSource)
        {
            // Skips null, empty and a string made of two double-quote characters; the same
            // three-way check recurs throughout this class wherever table text is read.
            if (kvp.Key == string.Empty || kvp.Key == null || kvp.Key == "\"\"")
            {
                continue;
            }
            // Indexer assignment overwrites an existing key instead of throwing as Add would.
            m_ltAllResSource[kvp.Key] = kvp.Value;
        }
    }

    private void GameCharacterAdd()
    {
        for (int i = 0; i < ltCharacterSource.Count; i++)
        {
            if (ltCharacterSource[i] == string.Empty || ltCharacterSource[i] == null || ltCharacterSource[i] == "\"\"")
            {
                continue;
            }
            // Every valid name is tagged RT_CHARACTER, retyping a name already present from the
            // special set.
            m_ltAllResSource[ltCharacterSource[i]] = Logic.ResType.RT_CHARACTER;
        }
    }

    private void GameAudioAdd()
    {
        for (int i = 0; i < ltAudioSource.Count; i++)
        {
            if (ltAudioSource[i] == string.Empty || ltAudioSource[i] == null || ltAudioSource[i] == "\"\"")
            {
                continue;
            }
            // Overwrites the type of any same-named character or special entry.
            m_ltAllResSource[ltAudioSource[i]] = Logic.ResType.RT_AUDIO;
        }
    }

    private void GameEffectAdd()
    {
        for (int i = 0; i < ltEffectSource.Count; i++)
        {
            if (ltEffectSource[i] == string.Empty || ltEffectSource[i] == null || ltEffectSource[i] == "\"\"")
            {
                continue;
            }
            // Runs last among the merges, so an effect name takes precedence over every other type
            // except music written before the merges and not repeated later.
            m_ltAllResSource[ltEffectSource[i]] = Logic.ResType.RT_EFFECT;
        }
    }

	/// <summary>
	/// These names are registered as effects in every game state, the tutorial path included; a key
	/// assigned twice keeps one entry.
	/// </summary>
	private void SetSpecialSource()
	{	
        ltSpecialSource["shadow_round"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["FX_UIjinbi"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["SkillRing"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["Ring_green"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["Ring_red"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["Ring_blue"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["Ruchang02"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["mofa_skill01"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["FX_UIjinbi"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["UB01_hit01"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["MA03_hit03"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["UB07_skill02"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["UE11_skill01"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["UZ27_death01"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["UZ28_death01"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["UZ23_death01"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["UZ24_death01"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["Ruchang"] = Logic.ResType.RT_EFFECT;
		ltSpecialSource["Com_flash"] = Logic.ResType.RT_EFFECT;
        ltSpecialSource["new_pvp_huo_zhongli"] = Logic.ResType.RT_EFFECT;
        ltSpecialSource["new_pvp_huo_hong"] = Logic.ResType.RT_EFFECT;
        ltSpecialSource["new_pvp_huo_lan"] = Logic.ResType.RT_EFFECT;
        ltSpecialSource["new_pvp_qiang_hong"] = Logic.ResType.RT_EFFECT;
        ltSpecialSource["new_pvp_qiang_lan"] = Logic.ResType.RT_EFFECT;
        ltSpecialSource["new_pvp_qiang_zhongli"] = Logic.ResType.RT_EFFECT;
	}
    
    #region 普通资源加载
    /// <summary>
    /// When guide step 5 is not done, only the tutorial units are gathered and the method returns
    /// before the state switches and the background music. Otherwise three separate switches on the
    /// same game state pick the own-side, opposing-side and extra loaders, so a state must appear
    /// in all three to be fully covered.
    /// </summary>
    private void NormalResDownload()
    {
        if (!GuideManager.Instance.GetStepDone(5))
        {
            InGuide();
            return;
        }
        // 己方
        switch (Singleton<ClientMain>.Instance.EGameState)
        {
            // Expedition reads its own selection from ExpeditionMgr; the other listed states read
            // ArmsDataMgr.
            case GameState.GS_EXPEDION: OwnSideDownloadExpedion(); break;
            case GameState.GS_PVE:
            case GameState.GS_PVP:
            case GameState.GS_WORLDBOSS:
            case GameState.GS_TREASURE_PLAYER:
            case GameState.GS_TREASURE_BARRIER: OwnSideDownloadOther(); break;
            // An unlisted state only logs, so nothing is gathered for that side.
            default: Log.Debug("资源加载进图时状态有点问题是：" + Singleton<ClientMain>.Instance.EGameState.ToString()); break;
        }
        //对方
        switch (Singleton<ClientMain>.Instance.EGameState)
        {
            // Enemy-table states load PveEnemyData; the player-versus-player states load the other
            // players' armies.
            case GameState.GS_WORLDBOSS:
            case GameState.GS_EXPEDION:
            case GameState.GS_PVE:
            case GameState.GS_TREASURE_BARRIER:
                OppositeSideDownloadPVE();
                break;
            case GameState.GS_PVP:
            case GameState.GS_TREASURE_PLAYER:
                OppositeSideDownloadPVP();
                break;
            default: Log.Debug("资源加载进图时状态有点问题是：" + Singleton<ClientMain>.Instance.EGameState.ToString()); break;
        }
        //额外加载
        switch (Singleton<ClientMain>.Instance.EGameState)
        {
            // Extra units come from the barrier table for these states and from the match table
            // for PVP and treasure-player, both keyed by the current level ID.
            case GameState.GS_WORLDBOSS:
            case GameState.GS_EXPEDION:
            case GameState.GS_PVE:
            case GameState.GS_TREASURE_BARRIER:
                ExtraLoadPVE();
                break;
            case GameState.GS_PVP:
            case GameState.GS_TREASURE_PLAYER:
                ExtraLoadPVP();
                break;
            default: Log.Debug("资源加载进图时状态有点问题是：" + Singleton<ClientMain>.Instance.EGameState.ToString()); break;
        }
        //背景音乐
        BkMusicResLoad();
    }
    private void ExtraResLoad() 
    {
    }

    #region INGUIDE
    /// <summary>
    /// Gathers resources for the tutorial unit ID strings, each converted with IDStrToInt. The
    /// eight fixed audio names and the guide dictionary's character entries are added inside the
    /// loop, so with three teaching units each is added three times; the merge keeps one key per
    /// name. With an empty unit list none of them are added, and only the unit after the loop is
    /// gathered.
    /// </summary>
    private void InGuide()
    {
        for (int i = 0; i < UIPanelLevel.Instance.LtTeachUnitPre.Count; i++)
        {
            CharacterResAdd(Logic.BeSupport.IDStrToInt(UIPanelLevel.Instance.LtTeachUnitPre[i]));
            EffectResAdd(Logic.BeSupport.IDStrToInt(UIPanelLevel.Instance.LtTeachUnitPre[i]));
            AudioResAdd(Logic.BeSupport.IDStrToInt(UIPanelLevel.Instance.LtTeachUnitPre[i]));
            ltAudioSource.Add("YanShi1-1");
            ltAudioSource.Add("YanShi1-2");
            ltAudioSource.Add("YanShi1-3");
            ltAudioSource.Add("YanShi1-4");
            ltAudioSource.Add("YanShi1-5");
            ltAudioSource.Add("YanShi1-6");
            ltAudioSource.Add("YanShi1-7");
            ltAudioSource.Add("YanShi1-8");
            Dictionary<string, Logic.ResType> dict = GuideManager.Instance.ResPreLoadDict.GetDict();
            foreach (var kvp in dict)
            {
                if(kvp.Key == string.Empty || kvp.Key == null || kvp.Key == "\"\"")
                {
                    continue;
                }
                // Only character-typed guide entries are taken; entries of any other type are
                // ignored on this path.
                if(kvp.Value == Logic.ResType.RT_CHARACTER)
                {
                    ltCharacterSource.Add(kvp.Key);
                }
            }
        }
        // Added after the loop, so it is gathered even when there are no teaching units.
        CharacterResAdd(Logic.BeSupport.IDStrToInt("UY00"));
    }
    #endregion

    #region ExpedionGameTah
    /// <summary>
    /// Each selected expedition unit ID yields its model, effects and sounds, followed by the hero
    /// and magic shared with the other states.
    /// </summary>
    private void OwnSideDownloadExpedion()
    {
        for (int i = 0; i < Singleton<ExpeditionMgr>.Instance.SelectArmsList.Count; i++)
        {
            CharacterResAdd(Singleton<ExpeditionMgr>.Instance.SelectArmsList[i]);
            EffectResAdd(Singleton<ExpeditionMgr>.Instance.SelectArmsList[i]);
            AudioResAdd(Singleton<ExpeditionMgr>.Instance.SelectArmsList[i]);
        }
        OwnSideDownloadHeroMagic();
    }
    #endregion

    #region OWENSIDE
    /// <summary>
    /// Same flow as the expedition path, but over ArmsDataMgr's selection.
    /// </summary>
    private void OwnSideDownloadOther()
    {
        for (int i = 0; i < Singleton<ArmsDataMgr>.Instance.SelectArmsList.Count; i++)
        {
            CharacterResAdd(Singleton<ArmsDataMgr>.Instance.SelectArmsList[i]);
            EffectResAdd(Singleton<ArmsDataMgr>.Instance.SelectArmsList[i]);
            AudioResAdd(Singleton<ArmsDataMgr>.Instance.SelectArmsList[i]);
        }
        OwnSideDownloadHeroMagic();
    }
    /// <summary>
    /// The hero is added only when HeroInfo exists and its ID is nonzero.
    /// </summary>
    private void OwnSideDownloadHeroMagic()
    {
        //英雄
        if (Singleton<GameUIDataMgr>.Instance.HeroInfo != null && Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID != 0)
        {
            CharacterResAdd((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID);
            EffectResAdd((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID);
            AudioResAdd((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID);
        }

        //魔法
        if (Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID != 0)
        {
            // The magic table is looked up by magic ID and level, and the skill ID it returns
            // drives the skill effect and sound lookups; a magic ID of 0 skips this step.
            int magicSkillID = Logic.StaticData.KMagicalTableInfo.Get(Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID, Singleton<GameUIDataMgr>.Instance.MagicData.iLevel).iMagicskill;
            SkillEffectResAdd(magicSkillID);
            SkillAudioResAdd(magicSkillID);
        }
    }
    #endregion
    #region OPPOSITESIDE
    /// <summary>
    /// For each PVP player, gathers army slots, hero and magic.
    /// </summary>
    private void OppositeSideDownloadPVP()
    {
        foreach (PVPPlayerInfo info in Singleton<PvpDataMgr>.Instance.GetPvpPlayers())
        {
            for (int i = 0; i < info.IArmy.Length; i++)
            {
                // Slots holding 0 or -1 are skipped.
                if (info.IArmy[i] == 0 || info.IArmy[i] == -1)
                {
                    continue;
                }
                CharacterResAdd(info.IArmy[i]);
                EffectResAdd(info.IArmy[i]);
                AudioResAdd(info.IArmy[i]);
            }
            // A hero type ID of 0 is skipped.
            if (info.UHeroTypeID != 0)
            {
                CharacterResAdd(info.UHeroTypeID);
                EffectResAdd(info.UHeroTypeID);
                AudioResAdd(info.UHeroTypeID);
            }
            if (info.uMagicID != 0)
            {
                SkillEffectResAdd(info.uMagicID);
                SkillAudioResAdd(info.uMagicID);
            }
        }
    }
    /// <summary>
    /// Gathers every enemy unit ID listed for the PVE-like states.
    /// </summary>
    private void OppositeSideDownloadPVE()
    {
        for (int i = 0; i < Singleton<ArmsDataMgr>.Instance.PveEnemyData.Count; i++)
        {
            CharacterResAdd(Singleton<ArmsDataMgr>.Instance.PveEnemyData[i]);
            EffectResAdd(Singleton<ArmsDataMgr>.Instance.PveEnemyData[i]);
            AudioResAdd(Singleton<ArmsDataMgr>.Instance.PveEnemyData[i]);
        }
    }
    #endregion
    #region EXTRALOAD
    /// <summary>
    /// Reads sExtraLoad of the current level's match row, a comma-separated list of unit ID
    /// strings. For example "A,,B" splits into "A", "" and "B"; the empty piece is skipped, and
    /// each other ID is used only if the unit table has a row for it.
    /// </summary>
    private void ExtraLoadPVP()
    {
        int level = Singleton<LevelDataMgr>.Instance.ICurLevelID;
        // With no match row for the level nothing extra is gathered.
        if (Logic.StaticData.KMatchTableInfo.Get((uint)level) == null)
        {
            return;
        }
        string extraID = Logic.StaticData.KMatchTableInfo.Get((uint)level).sExtraLoad;
        string[] arr = extraID.Split(',');
        foreach(string id in arr)
        {
            if(id == string.Empty || id == null || id == "\"\"")
            {
                continue;
            }
            if(Logic.StaticData.KUnitTableInfo.Get(Logic.BeSupport.IDStrToInt(id)) != null)
            { 
                CharacterResAdd(Logic.BeSupport.IDStrToInt(id));
                EffectResAdd(Logic.BeSupport.IDStrToInt(id));
                AudioResAdd(Logic.BeSupport.IDStrToInt(id));
            }
        }
    }
    /// <summary>
    /// Same as ExtraLoadPVP but reads the barrier table row for the current level.
    /// </summary>
    private void ExtraLoadPVE()
    {
        int level = Singleton<LevelDataMgr>.Instance.ICurLevelID;
        if (Logic.StaticData.KBarrierTableInfo.Get((uint)level) == null)
        {
            return;
        }
        string extraID = Logic.StaticData.KBarrierTableInfo.Get((uint)level).sExtraLoad;
        string[] arr = extraID.Split(',');
        foreach (string id in arr)
        {
            if (id == string.Empty || id == null || id == "\"\"")
            {
                continue;
            }
            if( Logic.StaticData.KUnitTableInfo.Get(Logic.BeSupport.IDStrToInt(id)) != null)
            {
                CharacterResAdd(Logic.BeSupport.IDStrToInt(id));
                EffectResAdd(Logic.BeSupport.IDStrToInt(id));
                AudioResAdd(Logic.BeSupport.IDStrToInt(id));
            }
        }
    }
    #endregion

    #region RESADD
    /// <summary>
    /// Adds the unit's model file name; an ID missing from the unit table only logs. The name is
    /// not checked for emptiness here; the merge drops empty ones.
    /// </summary>
    private void CharacterResAdd(int iID) 
    {
        if (Logic.StaticData.KUnitTableInfo.Get(iID) == null)
        {
            Log.Debug("资源加载传进来的ID有问题");
            return;
        }
        ltCharacterSource.Add(Logic.StaticData.KUnitTableInfo.Get(iID).sModelFile);
    }

    /// <summary>
    /// Central filter for effect names, so callers may pass empty table fields straight through.
    /// </summary>
    private void AddEffectSource(string str)
    {
        if(str == string.Empty || str == null || str == "\"\"")
        {
            return;
        }
        ltEffectSource.Add(str);
    }
    /// <summary>
    /// Gathers the unit's missile, hit, damage and death effect names, then the effects of its
    /// skill type; IDs missing from the unit table add nothing.
    /// </summary>
    private void EffectResAdd(int i)
    {
        if (Logic.StaticData.KUnitTableInfo.Get(i) == null)
        {
            return ;
        }
        AddEffectSource(Logic.StaticData.KUnitTableInfo.Get(i).sUnitMissile);
        AddEffectSource(Logic.StaticData.KUnitTableInfo.Get(i).sUnitHit);
        AddEffectSource(Logic.StaticData.KUnitTableInfo.Get(i).sUnitDamage);
        AddEffectSource(Logic.StaticData.KUnitTableInfo.Get(i).sDeathEffect);
        int skillTypeID = Logic.StaticData.KUnitTableInfo.Get(i).iSkillTypeID;
        SkillEffectResAdd(skillTypeID);
    }

    /// <summary>
    /// sSkillEffect may hold several names separated by commas; each non-empty one is added,
    /// followed by the skill's missile effect. Skill IDs missing from the skill table add nothing.
    /// </summary>
    private void SkillEffectResAdd(int i)
    {
        if (Logic.StaticData.KSkillTableInfo.Get(i) == null)
        {
            return;
        }
        string effectStr = Logic.StaticData.KSkillTableInfo.Get(i).sSkillEffect;
        string[] effect = effectStr.Split(',');
        foreach (string str in effect)
        {
            if (str == string.Empty || str == null || str == "\"\"")
            {
                continue;
            }
            AddEffectSource(str);
        }
        AddEffectSource(Logic.StaticData.KSkillTableInfo.Get(i).sSkillMissile);
    }
    /// <summary>
    /// Adds the build sound, then numbered variants of the attack, impact and death sounds. With
    /// sAtkSound "Atk" and iUnitSound 2, the names "Atk1" and "Atk2" are added; with iUnitSound 0
    /// or less no numbered names are added. Each base name is checked on its own, so a unit may get
    /// attack variants but no death variants.
    /// </summary>
    private void AudioResAdd(int i)
    {
        if(Logic.StaticData.KUnitTableInfo.Get(i) == null)
        {
            return;
        }
        ltAudioSource.Add(Logic.StaticData.KUnitTableInfo.Get(i).sBuildSound);
        for (int j = 0; j < Logic.StaticData.KUnitTableInfo.Get(i).iUnitSound; j++)
        {
            if (Logic.StaticData.KUnitTableInfo.Get(i).sAtkSound != string.Empty 
                && Logic.StaticData.KUnitTableInfo.Get(i).sAtkSound != null
                && Logic.StaticData.KUnitTableInfo.Get(i).sAtkSound != "\"\"") 
            {
                ltAudioSource.Add(Logic.StaticData.KUnitTableInfo.Get(i).sAtkSound + (j + 1));
            }
            if (Logic.StaticData.KUnitTableInfo.Get(i).sImpSound != string.Empty
                && Logic.StaticData.KUnitTableInfo.Get(i).sImpSound != null
                && Logic.StaticData.KUnitTableInfo.Get(i).sImpSound != "\"\"")
            {
                ltAudioSource.Add(Logic.StaticData.KUnitTableInfo.Get(i).sImpSound + (j + 1));
            }
            if (Logic.StaticData.KUnitTableInfo.Get(i).sDeathSound != string.Empty
                && Logic.StaticData.KUnitTableInfo.Get(i).sDeathSound != null
                && Logic.StaticData.KUnitTableInfo.Get(i).sDeathSound != "\"\"")
            {
                ltAudioSource.Add(Logic.StaticData.KUnitTableInfo.Get(i).sDeathSound + (j + 1));
            }
        }
        // The unit's skill sounds follow the same numbering through SkillAudioResAdd.
        int skillTypeID = Logic.StaticData.KUnitTableInfo.Get(i).iSkillTypeID;
        SkillAudioResAdd(skillTypeID);
    }

    /// <summary>
    /// Adds sSkillSound with suffixes 1 to iSoundNum; with iSoundNum 3 and base "S" that gives
    /// "S1", "S2" and "S3".
    /// </summary>
    private void SkillAudioResAdd(int i)
    {
        if (Logic.StaticData.KSkillTableInfo.Get(i) == null)
        {
            return;
        }
        for (int j = 0; j < Logic.StaticData.KSkillTableInfo.Get(i).iSoundNum; j++)
        {

            if (Logic.StaticData.KSkillTableInfo.Get(i).sSkillSound != string.Empty
                && Logic.StaticData.KSkillTableInfo.Get(i).sSkillSound != null
                && Logic.StaticData.KSkillTableInfo.Get(i).sSkillSound != "\"\"")
            {
                ltAudioSource.Add(Logic.StaticData.KSkillTableInfo.Get(i).sSkillSound + (j + 1));
            }
        }
    }
    #endregion

    #region MUSICLOAD
    /// <summary>
    /// Runs only for a positive level ID. The map comes from the barrier row's map ID when the
    /// level has a barrier row; otherwise the level ID itself is used as the map ID. The music name
    /// is written straight into the static dictionary as RT_AUDIO_BK, before AddAllResourceIntoDic
    /// runs its merges.
    /// </summary>
    private void BkMusicResLoad()
    {
        int level = Singleton<LevelDataMgr>.Instance.ICurLevelID;
        if (level > 0)
        {
            Table.Map map;
            Table.Barrier barrier = Logic.StaticData.KBarrierTableInfo.Get((uint)level);
            if (barrier != null)
            { 
                map = Logic.StaticData.KMapTableInfo.Get((int)barrier.uMapID); 
            }
            else
            {  
                map = Logic.StaticData.KMapTableInfo.Get(level); 
            }
            if(map != null)
            {
                string mapMusic = map.sMapMusic;
                m_ltAllResSource[mapMusic] = Logic.ResType.RT_AUDIO_BK;
            }
            
        }
    }
    #endregion

    #endregion
}
