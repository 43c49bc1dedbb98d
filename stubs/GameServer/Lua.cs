// Stand-in for the game server's answers on the script channel (SeCL_LuaScriptCmd, answered by SeLC_LuaScriptCmd
// naming the client's Lua function and its parameter, a Lua value written out): the sign-in and continuous-login
// gifts (LoginGift.xml), the activity rewards and the online gift (ActivityMain.xml / ActivityReward.xml), the PVP
// double time and the expedition's saved picks, all kept in the player record.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Protocol;

partial class PlayerRecord
{
    // Days signed in this round of seven, and the day (yyyy-MM-dd) of the last.
    public int SignInDays;
    public string SignInDate = "";
    // Days logged in one after another up to LoginDate, and the day the continuous-login gift was last taken.
    public int LoginDays;
    public string LoginDate = "";
    public string LoginGiftDate = "";
    // Activity rewards taken ("iID:iIndex"); the online gift's count for OnlineGiftDate only.
    public List<string> ActivityRewards = new List<string>();
    public string OnlineGiftDate = "";
    // End of the PVP double time (Unix seconds).
    public uint PvpDoubleTimeEnd;
    // The expedition's picks and map as the client's script wrote them.
    public string Expedition = "";
}

partial class Session
{
    const int SIGN_IN = 1;
    const int LOGIN_GIFT = 2;
    const string ONLINE = "GetLoginTime";
    // Info.xml rows: a reward already taken, a reward not reached yet.
    const int TAKEN = 49;
    const int NOT_YET = 50;

    static Table.LogingiftConfig s_kLoginGifts;
    static Table.ActivitymainConfig s_kActivities;
    static Table.ActivityrewardConfig s_kActivityRewards;
    // The time each player's online gift counts from: the last activity query (after login and at the day's change).
    static readonly Dictionary<uint, DateTime> s_kOnlineSince = new Dictionary<uint, DateTime>();

    static void LoadActivityTables()
    {
        Load(ref s_kActivities);
        Load(ref s_kActivityRewards);
        Load(ref s_kLoginGifts);
    }

    static string Day(int offset)
    {
        return DateTime.Now.Date.AddDays(offset).ToString("yyyy-MM-dd");
    }

    // A value written as Lua reads it: a string-keyed dictionary as fields, a list as a list.
    static string LuaValue(object value)
    {
        if (value is string)
        {
            return "\"" + ((string)value).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
        if (value is bool)
        {
            return (bool)value ? "true" : "false";
        }
        if (value is IDictionary<string, object>)
        {
            return "{" + string.Join(",", ((IDictionary<string, object>)value).Select(kv => kv.Key + "=" + LuaValue(kv.Value))) + "}";
        }
        if (value is IEnumerable)
        {
            return "{" + string.Join(",", ((IEnumerable)value).Cast<object>().Select(LuaValue)) + "}";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    void CallLua(string function, string param)
    {
        SeLC_LuaScriptCmd reply = new SeLC_LuaScriptCmd();
        reply.acCmdFuction = function;
        reply.acParam = param;
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_LuaScriptCmd data)
    {
        LoadActivityTables();
        switch (data.acCmdFuction)
        {
            case "QueryActivity":
                QueryActivity();
                break;
            case "SignIn":
                SignIn();
                break;
            case "GetLoginGift":
                TakeLoginGift();
                break;
            case "GetActivityReward":
                int[] ids = data.acParam.Trim('{', '}').Split(',').Select(int.Parse).ToArray();
                TakeActivityReward(ids[0], ids[1]);
                break;
            case "OnQueryPvpDoubleTime":
                CallLua("PVPMatchNetWorkLua.OnQueryPvpDoubleTime", m_kPlayer.PvpDoubleTimeEnd.ToString());
                break;
            case "SaveExpeditionData":
                m_kPlayer.Expedition = data.acParam;
                m_kServer.Save();
                break;
            case "LoadExpeditionData":
                CallLua("ExpeditionNetWork.OnLoadExpeditionData", m_kPlayer.Expedition);
                break;
            default:
                Console.WriteLine("[GameServer] unknown script command " + data.acCmdFuction);
                break;
        }
    }

    // After login and at the day's change: today's login joins the run of days, the online time starts again.
    void QueryActivity()
    {
        if (m_kPlayer.LoginDate != Day(0))
        {
            m_kPlayer.LoginDays = m_kPlayer.LoginDate == Day(-1) ? m_kPlayer.LoginDays + 1 : 1;
            m_kPlayer.LoginDate = Day(0);
            m_kServer.Save();
        }
        s_kOnlineSince[m_kPlayer.Id] = DateTime.Now;
        CallLua("ActivityNetWork.OnQueryActivity", LuaValue(ActivityState()));
    }

    int SignedThisRound()
    {
        // A full round starts again on the next day.
        return m_kPlayer.SignInDate != Day(0) && m_kPlayer.SignInDays >= 7 ? 0 : m_kPlayer.SignInDays;
    }

    bool RewardTaken(Table.Activitymain activity, int index)
    {
        if (activity.acTitle == ONLINE && m_kPlayer.OnlineGiftDate != Day(0))
        {
            return false;
        }
        return m_kPlayer.ActivityRewards.Contains(activity.iID + ":" + index);
    }

    // The value of the ActivityDataMgr getter an activity names, as the server knows it.
    int ActivityValue(string acTitle)
    {
        if (acTitle == ONLINE)
        {
            DateTime since;
            return s_kOnlineSince.TryGetValue(m_kPlayer.Id, out since) ? (int)(DateTime.Now - since).TotalSeconds : 0;
        }
        return acTitle == "GetPlayerLevel" ? m_kPlayer.Level : 0;
    }

    static List<object> RewardItems(Table.Activityreward reward)
    {
        List<object> items = new List<object>();
        uint[] ids = { reward.uItemID1, reward.uItemID2, reward.uItemID3, reward.uItemID4, reward.uItemID5 };
        int[] counts = { reward.iNum1, reward.iNum2, reward.iNum3, reward.iNum4, reward.iNum5 };
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] != 0)
            {
                items.Add(new object[] { ids[i], counts[i] });
            }
        }
        return items;
    }

    Dictionary<string, object> ActivityState()
    {
        List<object> activities = new List<object>();
        for (int i = 0; i < s_kActivities.GetSize(); i++)
        {
            Table.Activitymain activity = s_kActivities.At(i);
            List<object> rewards = new List<object>();
            foreach (Table.Activityreward reward in (s_kActivityRewards.Get(activity.iID) ?? new Dictionary<int, Table.Activityreward>()).Values.OrderBy(r => r.iIndex))
            {
                rewards.Add(new Dictionary<string, object>
                {
                    { "iIndex", reward.iIndex }, { "iNeed", reward.iLevel }, { "bTaken", RewardTaken(activity, reward.iIndex) }, { "items", RewardItems(reward) },
                });
            }
            activities.Add(new Dictionary<string, object>
            {
                { "iID", activity.iID }, { "sName", activity.sName }, { "acTitle", activity.acTitle }, { "acTipFirst", activity.acTipFirst }, { "rewards", rewards },
            });
        }
        return new Dictionary<string, object>
        {
            { "iSignInDays", SignedThisRound() }, { "bSignedToday", m_kPlayer.SignInDate == Day(0) },
            { "iLoginDays", m_kPlayer.LoginDays }, { "bLoginGiftTaken", m_kPlayer.LoginGiftDate == Day(0) },
            { "activities", activities },
        };
    }

    // A reward into the record, then the new state and the items to the client's script.
    void Rewarded(int gold, int diamonds, List<object> items)
    {
        m_kPlayer.Gold += gold;
        m_kPlayer.Diamonds += diamonds;
        foreach (object[] item in items)
        {
            GiveItem((uint)item[0], (int)item[1]);
        }
        Changed();
        CallLua("ActivityNetWork.OnGetReward", LuaValue(new Dictionary<string, object> { { "state", ActivityState() }, { "items", items } }));
    }

    void LoginGiftRewarded(int rule, int day)
    {
        Table.Logingift gift = s_kLoginGifts.Get(rule, day);
        List<object> items = new List<object>();
        if (gift != null && gift.uItem != 0)
        {
            items.Add(new object[] { gift.uItem, gift.iItemCount });
        }
        Rewarded(gift == null ? 0 : gift.iGold, gift == null ? 0 : gift.iDiamond, items);
    }

    void SignIn()
    {
        if (m_kPlayer.SignInDate == Day(0))
        {
            Refuse((SeErrorCode)TAKEN);
            return;
        }
        m_kPlayer.SignInDays = SignedThisRound() + 1;
        m_kPlayer.SignInDate = Day(0);
        LoginGiftRewarded(SIGN_IN, m_kPlayer.SignInDays);
    }

    void TakeLoginGift()
    {
        if (m_kPlayer.LoginGiftDate == Day(0))
        {
            Refuse((SeErrorCode)TAKEN);
            return;
        }
        m_kPlayer.LoginGiftDate = Day(0);
        LoginGiftRewarded(LOGIN_GIFT, Math.Min(Math.Max(m_kPlayer.LoginDays, 1), 7));
    }

    void TakeActivityReward(int id, int index)
    {
        Table.Activitymain activity = s_kActivities.Get(id);
        Table.Activityreward reward = s_kActivityRewards.Get(id, index);
        if (activity == null || reward == null || RewardTaken(activity, index))
        {
            Refuse((SeErrorCode)TAKEN);
            return;
        }
        if (ActivityValue(activity.acTitle) < reward.iLevel)
        {
            Refuse((SeErrorCode)NOT_YET);
            return;
        }
        if (activity.acTitle == ONLINE && m_kPlayer.OnlineGiftDate != Day(0))
        {
            // A new day's online gifts: yesterday's count no more.
            m_kPlayer.ActivityRewards.RemoveAll(r => r.StartsWith(id + ":"));
            m_kPlayer.OnlineGiftDate = Day(0);
        }
        m_kPlayer.ActivityRewards.Add(id + ":" + index);
        Rewarded(0, 0, RewardItems(reward));
    }
}
