/*
 * Saves and restores client data as JSON files under Application.persistentDataPath through
 * LoadRealization. Chat history goes to "<accountID>_Chat.json". Unit, magic, hero and super-unit
 * selections, newly unlocked units and heroes, and a lucky-draw time go to "<accountID>.json". The
 * last account, password and login day go to the shared UserInfomation.json. Each per-account
 * method returns at once when CharacterDataMgr reports account ID 0, so nothing is read or written
 * before an account is known. Reads push each stored value into its manager inside its own
 * try/catch, so one failing setter does not stop the others.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shape of UserInfomation.json; LoginTime holds the day-of-year string that WriteUserData passes
/// in.
/// </summary>
public class UserInfomationRecord
{
    public string CurAccount = string.Empty;
    public string CurPassword = string.Empty;
    public string LoginTime = string.Empty;
    public UserInfomationRecord()
    {

    }
}

/// <summary>
/// Wraps the nested chat lists in the same form as Client.ChatData.ChatInfoRecord, so they can be
/// handed over whole in both directions.
/// </summary>
public class ChatMessageRecord
{
    public List<List<Client.ChatMessageInfo>> m_ChatInfoRecord = new List<List<Client.ChatMessageInfo>>();
    public ChatMessageRecord()
    {
    }
}

/// <summary>
/// Per-account record. When the file is missing, readers use a new instance, so these defaults
/// (zero IDs, empty strings and lists) become the values applied.
/// </summary>
public class UserInfoRecord
{
    public uint m_SuperUnitID = 0;
    public uint m_HeroID = 0;
    public uint m_MagicID = 0;
    public string m_strUserHeadPic = string.Empty;
    /// <summary>
    /// new DateTime() is DateTime.MinValue, which is what a fresh record carries as the lucky-draw
    /// time.
    /// </summary>
    public DateTime m_LuckDrawFinishedTime = new DateTime();

    public List<int> m_ArmsDataList = new List<int>();
    public List<int> m_ArmsHumanList = new List<int>();
    public List<int> m_ArmsAnimalList = new List<int>();
    public List<int> m_ArmsMonsterList = new List<int>();
    //新解锁的兵种
    public List<int> m_NewUnit = new List<int>();
    public List<int> m_NewHero = new List<int>();

    public UserInfoRecord()
    {
    }
}

class PersistenceDataMgr : Singleton<PersistenceDataMgr>
{
    public PersistenceDataMgr()
    {
    }

    public void Init()
    {

    }

    /// <summary>
    /// 聊天记录
    /// </summary>
    public void WriteChatMessage(bool bReadOrWrite = false)
    {
        if (Singleton<CharacterDataMgr>.Instance.GetAccountID() == 0)
        {
            return;
        }
        string accountID = Singleton<CharacterDataMgr>.Instance.GetAccountID().ToString();
        if (bReadOrWrite)
        {
            ChatMessageRecord CMR = LoadRealization.ReadJson<ChatMessageRecord>(Application.persistentDataPath + "//" + accountID + "_Chat.json");
            // InitChatData runs even when no file was read, so in-memory chat is reset before any
            // history is merged. With no file, the reset state is what gets written below.
            Client.ChatData.InitChatData();
            if (CMR != null)
            {
                try
                {
                    Client.ChatData.AddHistoryChat(CMR.m_ChatInfoRecord);
                }
                catch
                {
                    Log.Debug("没有聊天记录");
                }
            }
        }
        ChatMessageRecord userr = new ChatMessageRecord();
        userr.m_ChatInfoRecord = Client.ChatData.ChatInfoRecord;
        LoadRealization.WriteJson<ChatMessageRecord>(Application.persistentDataPath + "//" + accountID + "_Chat.json", userr);
    }

    #region 普通用户
    /// <summary>
    /// 读取超级兵种数据
    /// </summary>
    public void ReadSuperUserData()
    {
        if (Singleton<CharacterDataMgr>.Instance.GetAccountID() == 0)
        {
            return;
        }
        string accountID = Singleton<CharacterDataMgr>.Instance.GetAccountID().ToString();
        UserInfoRecord UTR = LoadRealization.ReadJson<UserInfoRecord>(Application.persistentDataPath + "//" + accountID + ".json");
        if (UTR == null)
            UTR = new UserInfoRecord();
        try
        {
            Singleton<GameUIDataMgr>.Instance.SetSuperDataByID(UTR.m_SuperUnitID);
        }
        catch
        {
            Log.Debug("无超级兵配置数据");
        }
    }
    /// <summary>
    ///  读取当前兵种数据
    /// </summary>
    public void ReadUserData()
    {
        if (Singleton<CharacterDataMgr>.Instance.GetAccountID() == 0)
        {
            return;
        }
        string accountID = Singleton<CharacterDataMgr>.Instance.GetAccountID().ToString();
        UserInfoRecord UTR = LoadRealization.ReadJson<UserInfoRecord>(Application.persistentDataPath + "//" + accountID + ".json");
        if (UTR == null)
            UTR = new UserInfoRecord();
        try
        {
            Singleton<ArmsDataMgr>.Instance.SetSelectData(UTR.m_ArmsDataList);
        }
        catch (Exception e)
        {
            Log.Debug("无兵种配置数据: " + e.Message);
        }

        try
        {
            Singleton<GameUIDataMgr>.Instance.SetCurrentMagicData(UTR.m_MagicID);
        }
        catch (Exception e)
        {
            Log.Debug("没有魔法存储信息: " + e.Message);
        }

        try
        {
            Singleton<GameUIDataMgr>.Instance.SetHeroTypeID(UTR.m_HeroID);
        }
        catch (Exception e)
        {
            Log.Debug("没有英雄存储信息: " + e.Message);
        }

        #region version2.0
        try
        {
            Singleton<ArmsDataMgr>.Instance.SetSelectHumanData(UTR.m_ArmsHumanList);
        }
        catch
        {
            Log.Debug("无人类兵种配置数据");
        }
        try
        {
            Singleton<ArmsDataMgr>.Instance.SetSelectAnimalData(UTR.m_ArmsAnimalList);
        }
        catch
        {
            Log.Debug("无野兽兵种配置数据");
        }
        try
        {
            Singleton<ArmsDataMgr>.Instance.SetSelectMonsterData(UTR.m_ArmsMonsterList);
        }
        catch
        {
            Log.Debug("无妖灵兵种配置数据");
        }

        try
        {
            Singleton<ArmsDataMgr>.Instance.SetNewUnit(UTR.m_NewUnit);
        }
        catch
        {
            Log.Debug("新解锁兵种");
        }
        try
        {
            Singleton<CharacterHeroMgr>.Instance.SetNewHero(UTR.m_NewHero);
        }
        catch
        {
            Log.Debug("新解锁英雄");
        }
        #endregion
        try
        {
            LocalNotificationPush.Instance.LuckTime = UTR.m_LuckDrawFinishedTime;
        }
        catch
        {
            Log.Debug("无LuckTime配置数据");
        }

    }

    
    /// <summary>
    /// Read-modify-write. The existing record is loaded so that fields outside wdt_type keep their
    /// saved values, and WDT_ALL refreshes every field. For example, WDT_Hero changes only
    /// m_HeroID, plus the head picture, which is updated on every call.
    /// </summary>
    public void WriteUserData(WriteDateType wdt_type)
    {
        if (Singleton<CharacterDataMgr>.Instance.GetAccountID() == 0)
        {
            return;
        }
        string accountID = Singleton<CharacterDataMgr>.Instance.GetAccountID().ToString();
        UserInfoRecord UTR = LoadRealization.ReadJson<UserInfoRecord>(Application.persistentDataPath + "//" + accountID + ".json");
        if (UTR == null)
            UTR = new UserInfoRecord();
        if (wdt_type == WriteDateType.WDT_ALL || wdt_type == WriteDateType.WDT_Magic)
        {
            UTR.m_MagicID = Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID;
        }
        if (wdt_type == WriteDateType.WDT_ALL || wdt_type == WriteDateType.WDT_Hero)
        {
            UTR.m_HeroID = Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID;
        }
        UTR.m_strUserHeadPic = Singleton<UIData>.Instance.UserHeadPic;
        if (wdt_type == WriteDateType.WDT_ALL || wdt_type == WriteDateType.WDT_LuckTime)
        {
            UTR.m_LuckDrawFinishedTime = LocalNotificationPush.Instance.LuckTime;
        }
        // The four arms lists are only ever written together, under WDT_Arms or WDT_ALL.
        if (wdt_type == WriteDateType.WDT_ALL || wdt_type == WriteDateType.WDT_Arms)
        {
            UTR.m_ArmsDataList = Singleton<ArmsDataMgr>.Instance.SelectArmsList;
            UTR.m_ArmsHumanList = Singleton<ArmsDataMgr>.Instance.SelectHumanList;
            UTR.m_ArmsAnimalList = Singleton<ArmsDataMgr>.Instance.SelectAnimalList;
            UTR.m_ArmsMonsterList = Singleton<ArmsDataMgr>.Instance.SelectMonsterList;
        }
        if (wdt_type == WriteDateType.WDT_ALL || wdt_type == WriteDateType.WDT_SuperUnit)
        {
            UTR.m_SuperUnitID = Singleton<GameUIDataMgr>.Instance.SuperData.uUintID;
        }
        if (wdt_type == WriteDateType.WDT_ALL || wdt_type == WriteDateType.WDT_NewUnit)
        {
            UTR.m_NewUnit = Singleton<ArmsDataMgr>.Instance.GetNewUnit;
        }
        if (wdt_type == WriteDateType.WDT_ALL || wdt_type == WriteDateType.WDT_NewHero)
        {
            UTR.m_NewHero = Singleton<CharacterHeroMgr>.Instance.GetNewHero;
        }
        LoadRealization.WriteJson<UserInfoRecord>(Application.persistentDataPath + "//" + accountID + ".json", UTR);

         // Every save also rewrites UserInfomation.json with LoginManager's current account and
         // password and today's day of year; 1 February gives "32".
         SaveUserInformation(Singleton<LoginManager>.Instance.Account, Singleton<LoginManager>.Instance.Password, DateTime.Today.DayOfYear.ToString());
    }
    #endregion

    //读取用户数据
    public void GetUserInfo(ref string szUserAccount, ref string szPassword)
    {
        UserInfomationRecord AccountRecord = LoadRealization.ReadJson<UserInfomationRecord>(Application.persistentDataPath + "//UserInfomation.json");
        if (AccountRecord != null)
        {
            szUserAccount = AccountRecord.CurAccount;
            szPassword = AccountRecord.CurPassword;
        }
    }
    //保存用户数据
    public void SaveUserInformation(string username, string password, string logintime)
    {
        UserInfomationRecord userr = new UserInfomationRecord();
        userr.CurAccount = username;
        userr.CurPassword = password;
        userr.LoginTime = logintime;
        LoadRealization.WriteJson<UserInfomationRecord>(Application.persistentDataPath + "//UserInfomation.json", userr);
    }
}
