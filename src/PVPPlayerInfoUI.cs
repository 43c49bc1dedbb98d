/*
 * Fills the battle screen's two rows of player panels, blue and red, each with up to three
 * playerInfo slots found under BlueName and RedName. Init must run first to collect the slots.
 * Each Set method then reads the player array and count from PvpDataMgr and decides per mode which
 * panels are filled or hidden. Regular PVP and treasure hunts handle 1v1 (count 2) and 3v3 (count
 * 6) layouts, splitting players by camp in 3v3. The world boss view puts the boss on the first red
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
public class PVPPlayerInfoUI : UIBase
{
    private GameObject m_PVP_go;
    private GameObject BlueTeam;
    private GameObject RedTeam;

    //大图片
    private UITexture m_Ture;
    //存储玩家信息
    List<playerInfo> BluePlayer = new List<playerInfo>();
    List<playerInfo> RedPlayer = new List<playerInfo>();
    //存储全部玩家信息
    List<playerInfo> m_AllPlayer = new List<playerInfo>();

    /// <summary>
    /// Slots per side; Init looks up children named Player0 to Player2 under each team root.
    /// </summary>
    private int FriendCount = 3;
    private int EnemyCount = 3;

    public static string GetUIName_Impl() { return "PVPUI/PVPPlayerInfoUI"; }

    public override void FirstInit(params object[] arg)
    {
        Init();
    }

    protected override void Init()
    {
        BlueTeam = FindChild("BlueName");
        RedTeam = FindChild("RedName");

        // Slots without a playerInfo component are not added; m_AllPlayer receives blue slots
        // first, then red.
        for (int i = 0; i < FriendCount; i++)
        {
            playerInfo player = BlueTeam.transform.Find("Player" + i).GetComponent<playerInfo>();
            if (player != null)
            {
                BluePlayer.Add(player);
                BluePlayer[i].Init();
                m_AllPlayer.Add(player);
            }
        }
        for (int i = 0; i < EnemyCount; i++)
        {
            playerInfo player = RedTeam.transform.Find("Player" + i).GetComponent<playerInfo>();
            if (player != null)
            {
                RedPlayer.Add(player);
                RedPlayer[i].Init();
                m_AllPlayer.Add(player);
            }

        }
    }

    public void SetPlayerInfo()
    {
        List<PVPPlayerInfo> BluePvpPlayer = new List<PVPPlayerInfo>();
        List<PVPPlayerInfo> RedPvpPlayer = new List<PVPPlayerInfo>();
        int count = Singleton<PvpDataMgr>.Instance.GetPlayerCount();
        PVPPlayerInfo[] PlayerInfo = Singleton<PvpDataMgr>.Instance.GetPvpPlayers();

      // For six players each index is asked for its camp: 0 goes to the blue list, 1 to red, and
      // any other value is dropped. Panels fill in list order, so camps 1,0,0,1,1,0 put players 1,
      // 2 and 5 on blue.
      if (count == 6)
      {
        for (int i = 0; i < count; i++)
        {
          int playerCamp = Singleton<ClientMain>.Instance.m_mLogic.GetPlayerCamp(i);
          if (playerCamp == 0)
          {
            BluePvpPlayer.Add(PlayerInfo[i]);
          }
          else if (playerCamp == 1)
          {
            RedPvpPlayer.Add(PlayerInfo[i]);
          }
        }


        for (int i = 0; i < BluePvpPlayer.Count; i++)
        {
          BluePlayer[i].InitPVPPlayerInfo(BluePvpPlayer[i]);
          BluePlayer[i].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
          BluePlayer[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < RedPvpPlayer.Count; i++)
        {
          RedPlayer[i].gameObject.SetActive(true);
          RedPlayer[i].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
          RedPlayer[i].InitPVPPlayerInfo(RedPvpPlayer[i]);
        }
      }

      // In 1v1 the player whose iPlayerIndex is 0 goes on the blue side. Counts other than 2 or 6
      // leave all panels untouched.
      if(count == 2)
      {
        if(PlayerInfo[0].iPlayerIndex == 0)
        {
          BluePlayer[0].InitPVPPlayerInfo(PlayerInfo[0]);
          BluePlayer[0].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
          // Grade sprite names are one-based: iLevel 0 gives "pvplv1" and iLevel 4 gives "pvplv5".
          BluePlayer[0].SetGrade("pvplv" + (PlayerInfo[0].iLevel + 1).ToString());
          RedPlayer[0].InitPVPPlayerInfo(PlayerInfo[1]);
          RedPlayer[0].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
          RedPlayer[0].SetGrade("pvplv" + (PlayerInfo[1].iLevel + 1).ToString());
          //关闭不需要的UI
          RedPlayer[1].gameObject.SetActive(false);
          RedPlayer[2].gameObject.SetActive(false);
          BluePlayer[1].gameObject.SetActive(false);
          BluePlayer[2].gameObject.SetActive(false);
        }
        else
        {
          BluePlayer[0].InitPVPPlayerInfo(PlayerInfo[1]);
          BluePlayer[0].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
          BluePlayer[0].SetGrade("pvplv" + (PlayerInfo[1].iLevel + 1).ToString());
          RedPlayer[0].InitPVPPlayerInfo(PlayerInfo[0]);
          RedPlayer[0].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
          RedPlayer[0].SetGrade("pvplv" + (PlayerInfo[0].iLevel + 1).ToString());
          //关闭不需要的UI
          RedPlayer[1].gameObject.SetActive(false);
          RedPlayer[2].gameObject.SetActive(false);
          BluePlayer[1].gameObject.SetActive(false);
          BluePlayer[2].gameObject.SetActive(false);
        }
        
      }
    }

    public void SetTreasurePlayerInfo()
    {
        int count = Singleton<PvpDataMgr>.Instance.GetPlayerCount();
        PVPPlayerInfo[] PlayerInfo = Singleton<PvpDataMgr>.Instance.GetPvpPlayers();
        //关闭不需要的UI
        if (count == 2)
        {
            RedPlayer[1].gameObject.SetActive(false);
            RedPlayer[2].gameObject.SetActive(false);
            BluePlayer[1].gameObject.SetActive(false);
            BluePlayer[2].gameObject.SetActive(false);
        }
        // In a barrier hunt the red panel shows the gate from PlayerInfo[1] with no grade. This runs
        // before the count check, so it assumes at least 2 entries.
        if (Singleton<PvpDataMgr>.Instance.GetTreasureHuntType() == Protocol.SeTreasureHuntType.STHT_BARRIER)
        {
            BluePlayer[0].InitTreasurePlayerInfo(PlayerInfo[0]);
            BluePlayer[0].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
            BluePlayer[0].SetGrade("pvplv" + (PlayerInfo[0].iLevel + 1).ToString());

            RedPlayer[0].InitGateInfo(PlayerInfo[1]);
            RedPlayer[0].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
            RedPlayer[0].SetGrade(string.Empty);
        }
        else if(count == 2)
        {
            // Chooses the blue entry by iPlayerIndex and gives the other one to red. If
            // PlayerInfo[0].iPlayerIndex is 3, blue is 1 and red is 0.
            int blue = PlayerInfo[0].iPlayerIndex == 0 ? 0 : 1;
            int red = 1 - blue;
            BluePlayer[0].InitTreasurePlayerInfo(PlayerInfo[blue]);
            BluePlayer[0].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
            BluePlayer[0].SetGrade("pvplv" + (PlayerInfo[blue].iLevel + 1).ToString());
            RedPlayer[0].InitTreasurePlayerInfo(PlayerInfo[red]);
            RedPlayer[0].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
            RedPlayer[0].SetGrade("pvplv" + (PlayerInfo[red].iLevel + 1).ToString());
        }
        else
        {
            List<PVPPlayerInfo> BluePvpPlayer = new List<PVPPlayerInfo>();
            List<PVPPlayerInfo> RedPvpPlayer = new List<PVPPlayerInfo>();
            // Counts other than 2 and 6 reach this branch but change no panels.
            if (count == 6)
            {
                for (int i = 0; i < count; i++)
                {
                    int playerCamp = Singleton<ClientMain>.Instance.m_mLogic.GetPlayerCamp(i);
                    if (playerCamp == 0)
                    {
                        BluePvpPlayer.Add(PlayerInfo[i]);
                    }
                    else if (playerCamp == 1)
                    {
                        RedPvpPlayer.Add(PlayerInfo[i]);
                    }
                }


                for (int i = 0; i < BluePvpPlayer.Count; i++)
                {
                    BluePlayer[i].InitTreasurePlayerInfo(BluePvpPlayer[i]);
                    BluePlayer[i].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
                    BluePlayer[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < RedPvpPlayer.Count; i++)
                {
                    RedPlayer[i].gameObject.SetActive(true);
                    RedPlayer[i].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
                    RedPlayer[i].InitTreasurePlayerInfo(RedPvpPlayer[i]);
                }
            }
        }
    }
    //世界boss的战斗信息
    public void SetWorldBossPlayerInfo()
    {
        int count = Singleton<PvpDataMgr>.Instance.GetPlayerCount();
        PVPPlayerInfo[] PlayerInfo = Singleton<PvpDataMgr>.Instance.GetPvpPlayers();
        // Every panel is hidden first, then the first count blue panels are shown; count must not
        // exceed three.
        for (int i = 0; i < 3; i++)
        {
            RedPlayer[i].gameObject.SetActive(false);
            BluePlayer[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < count; i++)
        {
            BluePlayer[i].gameObject.SetActive(true);
        }
        //玩家最上面显示boss的信息
        RedPlayer[0].InitWorldBossPlayerInfo();
        RedPlayer[0].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
        // The boss panel gets an empty grade name instead of a "pvplv" sprite.
        RedPlayer[0].SetGrade(string.Empty);
    }
}
