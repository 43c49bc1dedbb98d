/*
 * Holds one hint's settings and running timers. SetGameAssistParam(int) fills it from the
 * Gameassist table row for that index and maps the row's numeric show and warn codes to enums.
 * GameAssistMgr then advances m_iSpendTime and m_iWarnSpendTime and clears or re-arms
 * m_bCanPlaySound.
 */
using UnityEngine;

public class GameAssistParam
{
    /// <summary>
    /// Both default to int.MaxValue; if a table lookup fails, they keep these values.
    /// </summary>
    public int m_iWeight = int.MaxValue;

    /// <summary>
    /// Milliseconds between repeats for looping hints.
    /// </summary>
    public int m_iWarnInterval = int.MaxValue;

    public int m_iWarnSpendTime;

    public string m_szSoundName = string.Empty;

    public GameAssistShowType m_eGameAssistShowType;

    public bool m_bCanPlaySound;

    public GameAssistSoundType m_eGameAssistSoundType;

    public string m_szLabelDes = string.Empty;

    public int m_iSpendTime;

    public int m_iHeroShowID; //hero show id

    public bool m_bInterruptState; //interrupt state , judge whether interrupt or not


    /// <summary>
    /// Sets every field from arguments except m_iSpendTime, and restarts the warn timer.
    /// </summary>
    public void SetGameAssistParam(int iWeight, int iWarnInterval, string szSoundName, bool bCanPlaySound, string szLabelDes, GameAssistShowType eGameAssistShowType, GameAssistSoundType eGameAssistSoundType)
    {
        this.m_iWeight = iWeight;
        this.m_iWarnInterval = iWarnInterval;
        this.m_iWarnSpendTime = 0;
        this.m_szSoundName = szSoundName;
        this.m_eGameAssistShowType = eGameAssistShowType;
        this.m_bCanPlaySound = bCanPlaySound;
        this.m_eGameAssistSoundType = eGameAssistSoundType;
        this.m_szLabelDes = szLabelDes;
    }

    public void SetGameAssistParam(int iIndex)
    {
        Table.Gameassist kGameassist = Logic.StaticData.KGameassist.Get((uint)iIndex);
        // On a missing row, every field keeps its default and the sound flag stays false.
        if (kGameassist == null)
        {
            Log.Debug("kGameassist为空传进来的ID出错！！");
            return;
        }

        this.m_iWeight = kGameassist.iWeight;
        this.m_iWarnInterval = kGameassist.iWarnInterval;
        this.m_iWarnSpendTime = 0;
        this.m_iSpendTime = 0;
        this.m_szSoundName = kGameassist.sSoundName;
        // New hints start armed, so their sound is tried on the first update.
        this.m_bCanPlaySound = true;
        this.m_szLabelDes = kGameassist.sLabelDes;

        // Table codes 0 to 5 map to show types; an unknown code is logged and the field keeps its
        // default value.
        switch (kGameassist.iShowType)
        {
            case 0:
                this.m_eGameAssistShowType = GameAssistShowType.Click_None;
                break;
            case 1:
                this.m_eGameAssistShowType = GameAssistShowType.Click_Arm;
                break;
            case 2:
                this.m_eGameAssistShowType = GameAssistShowType.Click_Hero;
                break;
            case 3:
                this.m_eGameAssistShowType = GameAssistShowType.Click_Science;
                break;
            case 4:
                this.m_eGameAssistShowType = GameAssistShowType.Click_Center;
                break;
            case 5:
                this.m_eGameAssistShowType = GameAssistShowType.Click_HeroShow;
                break;
            default:
                Log.Debug("GameAssist ShowType填表错误！");
                break;
        }

        // Warn type 0 plays once and 1 repeats; an unknown code is logged and the field keeps its
        // default.
        switch (kGameassist.iWarnType)
        {
            case 0:
                this.m_eGameAssistSoundType = GameAssistSoundType.Once;
                break;
            case 1:
                this.m_eGameAssistSoundType = GameAssistSoundType.Circulation;
                break;
            default:
                Log.Debug("GameAssist WarnType填表错误！");
                break;
        }
    }
}
