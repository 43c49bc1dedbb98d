/*
 * Holds the logged-in player's data as a singleton: one PlayerBaseData record and a dictionary of
 * PVP records keyed by match id. Server messages are copied in through SetPlayerBaseData and
 * SetPlayerPvpData, and the other methods read or set single fields. PVP getters take a match id
 * that defaults to 11, and they return 0 when no record exists for it. ClearData empties only the
 * PVP records and keeps the base data.
 */
using System;

/// <summary>
/// 角色数据管理类
/// </summary>
public class CharacterDataMgr : Singleton<CharacterDataMgr>
{

    /// <summary>
    /// Only stored here; it is read and written through PreGetPowerTime.
    /// </summary>
    uint m_PreGetPowerTime = 0;     //用来做体力被动恢复的功能

    //角色数据部分
    PlayerBaseData m_CharacterData = new PlayerBaseData();
    System.Collections.Generic.Dictionary<UInt32, PlayerPVPData> m_dicPvpdata = new System.Collections.Generic.Dictionary<uint, PlayerPVPData>();

    /// <summary>
    /// A later record for the same match id replaces the earlier one, so each match keeps a single
    /// record.
    /// </summary>
    private void AddtoPvpData(uint matchID, PlayerPVPData _data)
    {
        if (m_dicPvpdata.ContainsKey(matchID))
            m_dicPvpdata[matchID] = _data;
        else
            m_dicPvpdata.Add(matchID, _data);
    }

    public void ClearData()
    {
        m_dicPvpdata.Clear();
    }

    /// <summary>
    /// Copies ten fields from the server message. The player id, random code, card holes, VIP level
    /// and old level are not in the copy and keep their values.
    /// </summary>
    public void SetPlayerBaseData(Protocol.SePlayerBaseData data)
    {
        m_CharacterData.ILevel = data.iLevel;
        m_CharacterData.iDiamond = data.iDiamond;
        m_CharacterData.IGold = data.iGold;
        m_CharacterData.IExp = data.iExp;
        m_CharacterData.IPower = data.iPower;
        m_CharacterData.uAccountID = data.uAccountID;
        m_CharacterData.iAward = data.iAward;
        m_CharacterData.iBillInDiamond = data.iBillInDiamond;
        m_CharacterData.iCostStar = data.iCostStar;
        m_CharacterData.acPlayerName = data.acPlayerName;
    }

    public void SetPlayerPvpData(Protocol.SePlayerLeagueData data)
    {
        // The message's iLose is stored in iLost, which the loss getters and the win-rate text
        // read.
        PlayerPVPData P_data = new PlayerPVPData();
        P_data.uAccountID = data.uAccountID;
        P_data.uLeagueID = data.uLeagueID;
        P_data.iExp = data.iExp;
        P_data.iLost = data.iLose;
        P_data.iWin = data.iWin;
        P_data.uLeagueID = data.uLeagueID;
        P_data.iWinInRow = data.iWinInRow;
        P_data.iLoseInRow = data.iLoseInRow;

        AddtoPvpData(data.uMatchID, P_data);
    }

	public uint  GetRandCode()
	{
		return m_CharacterData.URandCode;
	}

	public void  SetRandCode(uint code)
	{
         m_CharacterData.URandCode = code;  
    }

    public uint PreGetPowerTime
    {
        get
        {
            return m_PreGetPowerTime;
        }
        set
        {
            m_PreGetPowerTime = value;
        }
    }

	//获取角色的accountID
	public uint  GetAccountID()
	{
		return m_CharacterData.uAccountID;
	}

	//设置accountID
	public void  SetAccountID( uint uAID)
	{
        m_CharacterData.uAccountID = uAID ;
	}

	//获取角色的playerID
	public uint  GetPlayerID()
	{
		return m_CharacterData.UPlayerID;
	}

    public Int32 GetExp()
    {
        return m_CharacterData.IExp;
    }


	//设置用户的名子
	public void SetName(string sName)
	{
		m_CharacterData.acPlayerName = sName;
	}

	//获取用户的昵称
	public string GetName()
	{
		return m_CharacterData.acPlayerName;
	}

	//获取体力值
	public Int32 GetPower()
	{
		return m_CharacterData.IPower;
	}
	//获取角色等级
	public Int32 GetLevel()
	{
		return m_CharacterData.ILevel;
	}
	
    //境界PVE入口处调用以便当结果为胜利的时候能更新玩家的等级数据
    public Int32 GetOldLevel()
    {
        return m_CharacterData.IOldLevel;
    }
	//设置角色等级
	public void SetLevel( Int32 level)
	{
		m_CharacterData.ILevel = level;
	}

    //境界PVE入口处调用以便当结果为胜利的时候能更新玩家的等级数据
    public void SetOldLevel(Int32 OldLevel)
    {
        m_CharacterData.IOldLevel = OldLevel;
    }
	
	//获取游戏币
	public Int32 GetGold()
	{
		return m_CharacterData.IGold;
	}

	//设置游戏币
	public void  SetGold( Int32 gold)
	{
        m_CharacterData.IGold = gold;
	}
	
	//设置角色的ID
	public void  SetPlayerRanID( uint  uID)
	{
        m_CharacterData.UPlayerID = uID;
	}
	
	//获取携带兵种格子数
	public Int32 GetCardHole()
	{
		return m_CharacterData.ICardHole;
	}
	
	//设置携带兵种格子数
	public void  SetCardHole( Int32 num)
	{
        m_CharacterData.ICardHole = num;
	}

	//获取钻石数
	public Int32 GetDiamond()
	{
		// Reads through PlayerBaseData.GetDiamond(), while SetDiamond writes the iDiamond field
		// directly.
		return m_CharacterData.GetDiamond();
	}

	//设置钻石数
	public void  SetDiamond( Int32 diamond)
	{
        m_CharacterData.iDiamond = diamond;
    }

    public Int32 GetBillDiamond()
    {
        return m_CharacterData.iBillInDiamond;
    }

    public void SetBillDiamond(Int32 diamond)
    {
        m_CharacterData.iBillInDiamond = diamond;
    }

	//设置经验
	public void SetExp( Int32 iExp)
	{
        m_CharacterData.IExp = iExp;
	}

	//获取VIP等级
	public Int32 GetVipLevel()
	{
		return m_CharacterData.IVIPLevel;
	}
	
	//设置VIP等级
	public void SetVipLevel( Int32 level)
	{
        m_CharacterData.IVIPLevel = level;
	}

    //获得战绩//战斗胜率
    public string GetPvpWinRate(uint uMatchID = 11)
    {
        // Builds "<wins>胜<losses>负 (<rate>%)". With 3 wins and 1 loss the rate is 3*100/4 = 75,
        // giving "3胜1负 (75%)". The division is done on integers, so 2 wins and 1 loss show 66.
        System.Text.StringBuilder _info = new System.Text.StringBuilder();
        float _win_rate = 0f;
        PlayerPVPData _data = null;
        if (m_dicPvpdata.TryGetValue(uMatchID, out _data))
        {
            _info.Append(_data.iWin);
        }
        else
        {
            _info.Append("0");
        }
        _info.Append("胜");
        if (m_dicPvpdata.TryGetValue(uMatchID, out _data))
        {
            _info.Append(_data.iLost);
        }
        else
        {
            _info.Append("0");
        }
        _info.Append("负 (");

        // With no record, or with no games played, the rate stays 0 and the text is "0胜0负 (0%)".
        if (_data != null)
        {
            if ((_data.iWin + _data.iLost) > 0)
            {
                //避免除数为零
                _win_rate = (_data.iWin * 100 / (_data.iWin + _data.iLost));
            }
        }

        _info.Append(_win_rate.ToString());
        _info.Append("%)");
        return _info.ToString();

    }
    public Int32 GetPvpWin(uint uMatchID = 11)
    {
        PlayerPVPData _data = null;
        if (m_dicPvpdata.TryGetValue(uMatchID, out _data))
        {
            return _data.iWin;
        }
        return 0;
    }

    public Int32 GetPvpLose(uint uMatchID = 11)
    {
        PlayerPVPData _data = null;
        if (m_dicPvpdata.TryGetValue(uMatchID, out _data))
        {
            return _data.iLost;
        }
        return 0;
    }

    //获取当前玩家的Exp
    public Int32 GetPvpExp(uint uMatchID = 11)
    {
        PlayerPVPData _data = null;
        if (m_dicPvpdata.TryGetValue(uMatchID, out _data))
        {
            return _data.iExp;
        }
        return 0;
    }

    //连胜数
    public Int32 GetPvpWinRow(uint uMatchID = 11)
    {
        PlayerPVPData _data = null;
        if (m_dicPvpdata.TryGetValue(uMatchID, out _data))
        {
            return _data.iWinInRow;
        }
        return 0;
    }


    //连负数
    public Int32 GetPvpLoseRow(uint uMatchID = 11)
    {
        PlayerPVPData _data = null;
        if (m_dicPvpdata.TryGetValue(uMatchID, out _data))
        {
            return _data.iLoseInRow;
        }
        return 0;
    }
}
