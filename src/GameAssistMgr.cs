/*
 * Runs the in-game hint system. GameAssistMgr keeps the active hints in a dictionary keyed by
 * table index, each one a GameAssistParam loaded from the Gameassist table. Judge methods add or
 * remove hints from gold, science and hero state. Update advances timers, plays each hint's sound,
 * drops one-shot hints after the warn interval and re-arms looping hints. CreateUnit records unit
 * spawns into per-second buckets that UpdateOtherOnSecond checks against table thresholds to raise
 * the unit-rush hints. Reset must run before Update or CreateUnit, since both index into
 * m_UnitCountParam.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameAssistDefine
{
    /// <summary>
    /// Milliseconds after which one-shot hints of the show types listed in UpdateGameAssist are
    /// removed.
    /// </summary>
    public static int iWarnInterval = 10000;
}

public class GameAssistFunc
{
    /// <summary>
    /// Copies the entries, sorts them by m_iWeight from highest to lowest, then clears the same
    /// dictionary and re-inserts them in that order, so the caller's instance is changed in place
    /// and also returned.
    /// </summary>
    public static Dictionary<int, GameAssistParam> SortDictionary_Desc(Dictionary<int, GameAssistParam> dic)
    {
        List<KeyValuePair<int, GameAssistParam>> v = new List<KeyValuePair<int, GameAssistParam>>(dic);
        v.Sort(delegate(KeyValuePair<int, GameAssistParam> s1, KeyValuePair<int, GameAssistParam> s2)
        {
            return s2.Value.m_iWeight.CompareTo(s1.Value.m_iWeight);
        });
        dic.Clear();
        foreach (KeyValuePair<int, GameAssistParam> kvp in v)
        {
            dic.Add(kvp.Key, kvp.Value);
        }
        return dic;
    }

    /// <summary>
    /// Buckets spawns by whole second: m_iAllTime 12345 adds one to key 12. When a new key brings
    /// the bucket count to iSecond, the smallest key is removed. For example, with iSecond 5 and
    /// keys {8,9,10,11}, adding 12 gives five keys and removes 8. The min search can read index 0
    /// because the dictionary has just gained an entry.
    /// </summary>
    public static void AddUnitCount(ref Dictionary<int, int> m_TempCountDic, int iSecond, int m_iAllTime)
    {
        if (m_TempCountDic.ContainsKey(m_iAllTime / 1000))
        {
            m_TempCountDic[m_iAllTime / 1000]++;
        }
        else
        {
            m_TempCountDic[m_iAllTime / 1000] = 1;
            if (m_TempCountDic.Count >= iSecond)
            {
                List<KeyValuePair<int, int>> kTempList = new List<KeyValuePair<int, int>>( m_TempCountDic );
                int iMinNum = kTempList[0].Key;
                for (int i = 1; i < kTempList.Count; ++i)
                {
                    if (iMinNum > kTempList[i].Key)
                    {
                        iMinNum = kTempList[i].Key;
                    }
                }
                m_TempCountDic.Remove(iMinNum);
            }
        }
    }

    /// <summary>
    /// Sums the buckets from the last iTime seconds: with m_iAllTime 12345 and iTime 3 the cutoff
    /// is 9, so the counts for keys 9 through 12 are added.
    /// </summary>
    public static int CalcUnitInTimes(List<KeyValuePair<int, int>> kTempLt, int m_iAllTime, int iTime)
    {
        int iNum = 0;
        foreach (KeyValuePair<int, int> kTemp in kTempLt)
        {
            if (kTemp.Key >= (m_iAllTime / 1000 - iTime))
            {
                iNum += kTemp.Value;
            }
        }
        return iNum;
    }
}


public class GameAssistMgr : Singleton<GameAssistMgr>
{
    /// <summary>
    /// Milliseconds: the hero hint closes after being shown for 3000, and opens after the hero has
    /// been in battle with its skill ready for 10000.
    /// </summary>
    private const int m_iHeroSkillOnShowTimes = 3000;
    private const int m_iHeroSkillCanOnShowTimes = 10000;

    /// <summary>
    /// Milliseconds since Reset.
    /// </summary>
    private int m_iAllTime;

    /// <summary>
    /// Milliseconds accumulated toward the next one-second tick in Update.
    /// </summary>
    private int m_iSecondCalc;

    private int m_iGoldParam1;

    private int iHeroOnShowTimes;

    private int iHeroSkillCanShowTime;

    private Dictionary<int, GameAssistParam> m_GameAssistDic = new Dictionary<int, GameAssistParam>();

    /// <summary>
    /// Per-second spawn counts for the local player's camp and for all other camps, filled by
    /// CreateUnit.
    /// </summary>
    private Dictionary<int, int> m_SelfCountDic = new Dictionary<int, int>();

    private Dictionary<int, int> m_EmenyCountDic = new Dictionary<int, int>();

    /// <summary>
    /// Holds four values in order: own window seconds and count threshold from table row 8, then
    /// enemy window seconds and count threshold from row 9.
    /// </summary>
    private List<int> m_UnitCountParam = new List<int>();

    public void Reset()
    {
        m_GameAssistDic.Clear();
        m_SelfCountDic.Clear();
        m_EmenyCountDic.Clear();
        m_UnitCountParam.Clear();
        m_iAllTime = 0;
        m_iSecondCalc = 0;
        // Table row 2's iParam1 is the money threshold used by JudgeGoldNum.
        m_iGoldParam1 = Logic.StaticData.KGameassist.Get(2).iParam1;
        Table.Gameassist kGameassist = Logic.StaticData.KGameassist.Get(8);
        m_UnitCountParam.Add(kGameassist.iParam1);
        m_UnitCountParam.Add(kGameassist.iParam2);
        kGameassist = Logic.StaticData.KGameassist.Get(9);
        m_UnitCountParam.Add(kGameassist.iParam1);
        m_UnitCountParam.Add(kGameassist.iParam2);
    }

    /// <summary>
    /// A hint already present is left as is, so the first registration keeps its timers. New hints
    /// are loaded from the table, the dictionary is re-sorted by weight, and the matching UI
    /// element is shown.
    /// </summary>
    public void GameAssistDicAdd(GameAssistType eGameAssistType)
    {
        if (m_GameAssistDic.ContainsKey((int)eGameAssistType))
        {
            return;
        }

        GameAssistParam kGameAssistParam = new GameAssistParam();
        kGameAssistParam.SetGameAssistParam((int)eGameAssistType);
        m_GameAssistDic.Add((int)eGameAssistType, kGameAssistParam);
        GameAssistFunc.SortDictionary_Desc(m_GameAssistDic);

        SetGameAssistShow(kGameAssistParam.m_eGameAssistShowType, true, kGameAssistParam.m_szLabelDes);
    }

    public void GameAssistDicAdd(int iIndex)
    {
        if (m_GameAssistDic.ContainsKey(iIndex))
        {
            return;
        }

        GameAssistParam kGameAssistParam = new GameAssistParam();
        kGameAssistParam.SetGameAssistParam(iIndex);
        m_GameAssistDic.Add(iIndex, kGameAssistParam);
        GameAssistFunc.SortDictionary_Desc(m_GameAssistDic);

        SetGameAssistShow(kGameAssistParam.m_eGameAssistShowType, true, kGameAssistParam.m_szLabelDes);
    }

    public bool CanAddOrDeleteGameAssist( int i)
    {
        if( m_GameAssistDic.ContainsKey(i))
        {
            return true;
        }
        return false;
    }

    public void GameAssistDicClear()
    {
        m_GameAssistDic.Clear();
    }

    public void GameAssistDicDelete(int iIndex)
    {
        if (m_GameAssistDic.ContainsKey(iIndex))
        {
            m_GameAssistDic.Remove(iIndex);
        }
    }

    /// <summary>
    /// Same as the other overloads, but records the hero ID and interrupt flag before the hint is
    /// shown; HeroOnShowPlaySound reads both.
    /// </summary>
    public void GameAssistDicAdd(int iIndex, int iUnitID,bool bState)
    {
        if (m_GameAssistDic.ContainsKey(iIndex))
        {
            return;
        }

        GameAssistParam kGameAssistParam = new GameAssistParam();
        kGameAssistParam.SetGameAssistParam(iIndex);
        kGameAssistParam.m_iHeroShowID = iUnitID;
        kGameAssistParam.m_bInterruptState = bState;
        m_GameAssistDic.Add(iIndex, kGameAssistParam);
        GameAssistFunc.SortDictionary_Desc(m_GameAssistDic);

        SetGameAssistShow(kGameAssistParam.m_eGameAssistShowType, true, kGameAssistParam.m_szLabelDes);
    }

    /// <summary>
    /// Unlike the int overload, this one also hides the hint's UI element.
    /// </summary>
    public void GameAssistDicDelete(GameAssistType eGameAssistType)
    {
        GameAssistShowType eShowType = GameAssistShowType.Click_None;
        if (m_GameAssistDic.ContainsKey((int)eGameAssistType))
        {
            eShowType = m_GameAssistDic[(int)eGameAssistType].m_eGameAssistShowType;
            m_GameAssistDic.Remove((int)eGameAssistType);
        }

        bool bCanClear = true;

        // Only keys 0 to 9 are checked. The element stays visible if another remaining hint there
        // uses the same nonzero show type.
        for (int i = 0; i < 10; ++i)
        {
            if (m_GameAssistDic.ContainsKey(i))
            {
                if (eShowType == m_GameAssistDic[i].m_eGameAssistShowType && m_GameAssistDic[i].m_eGameAssistShowType != 0)
                {
                    bCanClear = false;
                }
            }
        }

        if (bCanClear == true)
        {
            SetGameAssistShow(eShowType, false, string.Empty);    
        }
    }

    public void JudgeGoldNum()
    {
        // The presence check makes this act only on a state change: the hint is added once when
        // money reaches the threshold and removed once when it drops below.
        if (Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney >= m_iGoldParam1 && CanAddOrDeleteGameAssist(2) == false )
        {
            GameAssistDicAdd(GameAssistType.Type_Gold);
        }
        else if (Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney < m_iGoldParam1 && CanAddOrDeleteGameAssist(2) == true)
        {
            GameAssistDicDelete(GameAssistType.Type_Gold);
        }
    }

    public void JudgeScience()
    {
        // During the first 30000 ms the hint shows while the science count is zero; after that it
        // shows while the count is at most 1 and clears at 2 or more.
        if ( m_iAllTime >= 0 && m_iAllTime < 30000)
        {
            if (Logic.BeMain.KLogicMain.ICurPlayerAllUnitScienceCount <= 0 && CanAddOrDeleteGameAssist(4) == false)
            {
                GameAssistDicAdd(GameAssistType.Type_Science);
            }
            else if (Logic.BeMain.KLogicMain.ICurPlayerAllUnitScienceCount > 0 && CanAddOrDeleteGameAssist(4) == true)
            {
                GameAssistDicDelete(GameAssistType.Type_Science);
            }
        }
        else
        {
            if (Logic.BeMain.KLogicMain.ICurPlayerAllUnitScienceCount <= 1 && CanAddOrDeleteGameAssist(4) == false)
            {
                GameAssistDicAdd(GameAssistType.Type_Science);
            }
            else if (Logic.BeMain.KLogicMain.ICurPlayerAllUnitScienceCount >= 2 && CanAddOrDeleteGameAssist(4) == true)
            {
                GameAssistDicDelete(GameAssistType.Type_Science);
            }
        }
    }

    public void JudgeHero(int iDeltaTime)
    {
        //只有在1（正常）的时候有提示
        if (LevelChooseMgr.Instance.GetChapterByBarrierID((uint)LevelDataMgr.Instance.ICurLevelID) != 1)
        {
            return;
        }

        // Key 5 present means the hero hint is up. It closes when the hero leaves battle, when the
        // skill enters cooldown, or once it has been shown for 3000 ms.
        if ( CanAddOrDeleteGameAssist(5) == true)
        {
            iHeroOnShowTimes += iDeltaTime; //如果已经出现 就不给提示
            if (Logic.BeMain.KLogicMain.ECurPlayerHeroState != Logic.BeHeroState.InBattle || Logic.BeMain.KLogicMain.ECurPlayerHeroSkillState == Logic.BeHeroSkillState.InCD || iHeroOnShowTimes >= m_iHeroSkillOnShowTimes)
            {
                iHeroSkillCanShowTime = 0;
                iHeroOnShowTimes = 0;
                GameAssistDicDelete(GameAssistType.Type_HeroOn); //1.关闭应战提示
            }
        }
        else
        {
            // The wait toward the hint builds only while the hero is in battle, and a cooldown
            // restarts it from zero.
            if (Logic.BeMain.KLogicMain.ECurPlayerHeroState != Logic.BeHeroState.InBattle)
            {
                return;
            }
            if (Logic.BeMain.KLogicMain.ECurPlayerHeroSkillState == Logic.BeHeroSkillState.InCD)
            {
                iHeroSkillCanShowTime = 0;
                return;
            }

            iHeroSkillCanShowTime += iDeltaTime;
            if (iHeroSkillCanShowTime >= m_iHeroSkillCanOnShowTimes)
            {
                iHeroSkillCanShowTime = 0;
                GameAssistDicAdd(GameAssistType.Type_HeroOn); //2.打开应战提示
            }
        }
    }

    //0：关闭 1：打开
    private void SetGameAssistShow(GameAssistShowType eGameAssistShowType, bool bShow, string szDes = "")
    {
        if(!UISystem.IsUIExist<GameUI>())
        {
            return;
        }

        UISystem.GetUI<GameUI>().m_GameAssistSys.SetGameAssist(eGameAssistShowType, bShow, szDes);
    }

    public void SetBeHitShow()
    {
        if (!UISystem.IsUIExist<GameUI>())
        {
            return;
        }

        UISystem.GetUI<GameUI>().m_GameAssistSys.BuildBeHitShow();
    }

    public void Update(int iDeltaTime)
    {
        m_iAllTime += iDeltaTime;
        // The counter is set to 0 rather than reduced by 1000, so any overshoot is dropped: steps
        // of 600 ms reach 1200 and then restart at 0.
        m_iSecondCalc += iDeltaTime; //一秒的updata

        if (m_iSecondCalc >= 1000)
        {
            UpdateOtherOnSecond();
            m_iSecondCalc = 0;
        }

        // The one-second checks above run even without GameUI; hint timers and sounds below
        // advance only while GameUI exists.
        if( !UISystem.IsUIExist<GameUI>())
        {
            return;
        }

        UpdateGameAssist(iDeltaTime);
    }

    private void UpdateGameAssist(int iDeltaTime)
    {
        // The loop walks a snapshot list because entries can be added or removed during the pass.
        // The values are GameAssistParam objects, so writes through the snapshot and through
        // m_GameAssistDic reach the same object.
        List<KeyValuePair<int, GameAssistParam>> kTempLt = new List<KeyValuePair<int, GameAssistParam>>(m_GameAssistDic);
        for (int i = 0; i < kTempLt.Count; ++i)
        {
            kTempLt[i].Value.m_iSpendTime += iDeltaTime;
            // A sound attempt happens once per arming. Hero-show hints play a sound only when a
            // hero ID is set, and Center hints update their label only when the sound call reports
            // a start.
            if (kTempLt[i].Value.m_bCanPlaySound)
            {
                if (kTempLt[i].Value.m_eGameAssistShowType != GameAssistShowType.Click_HeroShow)
                {
                    if (GameAssistSound.PlayAssistSound(kTempLt[i].Value.m_szSoundName, false))
                    {
                        if (kTempLt[i].Value.m_eGameAssistShowType == GameAssistShowType.Click_Center)
                        {
                            UISystem.GetUI<GameUI>().m_GameAssistSys.SetAssistCenterLabel(kTempLt[i].Value.m_szLabelDes);
                        }
                    }
                }
                else if (kTempLt[i].Value.m_iHeroShowID != 0)
                {
                    HeroOnShowPlaySound(kTempLt[i]);
                }
                // The flag is cleared whether or not a sound started, so a one-shot hint blocked
                // by playing audio is not retried.
                m_GameAssistDic[kTempLt[i].Key].m_bCanPlaySound = false;
            }

            if (kTempLt[i].Value.m_iSpendTime >= 1000)
            {
                UpdateOther(kTempLt[i]);
                m_GameAssistDic[kTempLt[i].Key].m_iSpendTime = 0;
            }
            
            m_GameAssistDic[kTempLt[i].Key].m_iWarnSpendTime += iDeltaTime;
            // Once-type hints of the None, Center and HeroShow show types are removed after
            // iWarnInterval ms; other Once-type hints stay.
            if (m_GameAssistDic[kTempLt[i].Key].m_iWarnSpendTime >= GameAssistDefine.iWarnInterval)
            {
                if (kTempLt[i].Value.m_eGameAssistSoundType == GameAssistSoundType.Once)
                {
                    if (kTempLt[i].Value.m_eGameAssistShowType == GameAssistShowType.Click_None || 
                        kTempLt[i].Value.m_eGameAssistShowType == GameAssistShowType.Click_Center ||
                        kTempLt[i].Value.m_eGameAssistShowType == GameAssistShowType.Click_HeroShow)
                    {
                        GameAssistDicDelete(kTempLt[i].Key);
                        continue;
                    }
                }
            }

            // Looping hints re-arm their sound each time their own table interval passes, and the
            // warn timer restarts.
            if (kTempLt[i].Value.m_eGameAssistSoundType == GameAssistSoundType.Circulation)
            {
                if (m_GameAssistDic[kTempLt[i].Key].m_iWarnSpendTime >= m_GameAssistDic[kTempLt[i].Key].m_iWarnInterval)
                {
                    m_GameAssistDic[kTempLt[i].Key].m_iWarnSpendTime = 0;
                    m_GameAssistDic[kTempLt[i].Key].m_bCanPlaySound = true;
                }
            }
        }
    }
    
    private void HeroOnShowPlaySound(KeyValuePair<int,GameAssistParam> kTemp)
    {
        Table.Unit kUnitAttribute = Logic.StaticData.KUnitTableInfo.Get(kTemp.Value.m_iHeroShowID);
        if (kUnitAttribute == null)
            return;
        if (kUnitAttribute.iShowSound <= 0 || kUnitAttribute.sShowSound == null)
            return;
        // One is added to ActGetRandNum(0, iShowSound), and the result is appended to the
        // sShowSound prefix to form the clip name.
        int iIsSoundName = Logic.BeMain.KLogicMain.ActGetRandNum(0, kUnitAttribute.iShowSound) + 1;
        // The interrupt variant stops any clip already playing; the other variant does nothing if
        // audio is busy.
        if (kTemp.Value.m_bInterruptState)
        {
            GameAssistSound.PlayAssistSoundbreak(kUnitAttribute.sShowSound + iIsSoundName, false);
        }
        else
        {
            GameAssistSound.PlayAssistSound(kUnitAttribute.sShowSound + iIsSoundName, false);
        }
    }

    public void UpdateOther(KeyValuePair<int,GameAssistParam> kTemp)
    {
        // Runs about once a second while the key-2 hint is active: adds the unit hint while the
        // player has no units and removes it otherwise.
        if (kTemp.Key == 2)
        {
            if (Logic.BeMain.KLogicMain.GetSelfUnitNum() == 0)
            {
                GameAssistDicAdd(GameAssistType.Type_Unit);
            }
            else
            {
                GameAssistDicDelete(GameAssistType.Type_Unit);
            }
        }
    }

    /// <summary>
    /// Raises a rush hint when spawns within the window exceed the threshold; nothing here removes
    /// either hint.
    /// </summary>
    public void UpdateOtherOnSecond()
    {
        if( GameAssistFunc.CalcUnitInTimes(new List<KeyValuePair<int, int>>(m_SelfCountDic), m_iAllTime, m_UnitCountParam[0]) > m_UnitCountParam[1])
        {
            GameAssistDicAdd(GameAssistType.Type_UnitFire);
        }

        if (GameAssistFunc.CalcUnitInTimes(new List<KeyValuePair<int, int>>(m_EmenyCountDic), m_iAllTime, m_UnitCountParam[2]) > m_UnitCountParam[3])
        {
            GameAssistDicAdd(GameAssistType.Type_UnitComing);
        }
    }

    public void CreateUnit(Logic.BeUnit kBeUnit)
    {
		// Buildings are not counted as spawns.
		if(kBeUnit.KAttr.uUnitRace == Logic.UnitRaceType.U_Building)
		{
			return;
		}
		
        // Units in the local player's camp count as own; any other camp counts as enemy.
        if (kBeUnit.KAttr.ICamp == Logic.BeMain.KLogicMain.GetPlayerCamp(Logic.GeMain.Instance.iPvPLocalIndex))
        {
            GameAssistFunc.AddUnitCount(ref m_SelfCountDic, m_UnitCountParam[0], m_iAllTime);
        }
        else
        {
            GameAssistFunc.AddUnitCount(ref m_EmenyCountDic, m_UnitCountParam[2], m_iAllTime);
        }
    }
}
