/*
 * Holds the user's head picture name and restores the previous magic selection when the current
 * one is not owned.
 */
using UnityEngine;
using Client;
using Logic;
using Protocol;

public class UIData : Singleton<UIData>
{
    string m_UserHeadPic = string.Empty;
    public string UserHeadPic
    {
        get
        {
            return m_UserHeadPic;
        }
        set
        {
            m_UserHeadPic = value;
        }
    }

    public void Initialization()
    {

    }

    public void ResetMaigic()
    {        
        // When a magic is selected (ID not 0) and its table row for the current level has
        // iPlayerOwn 0, the selection falls back to PreMagicData.
        if (Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID != 0
            && StaticData.KMagicalTableInfo.Get(Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID, Singleton<GameUIDataMgr>.Instance.MagicData.iLevel).iPlayerOwn == 0)
        {
            Singleton<GameUIDataMgr>.Instance.SetCurrentMagicData(Singleton<GameUIDataMgr>.Instance.PreMagicData);
        }       
    }
}
