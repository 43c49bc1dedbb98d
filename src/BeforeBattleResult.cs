/*
 * Fills the pre-battle player cards for a PVP result: a blue team for friends and a red team for
 * enemies. Init finds the two team roots and calls SetBeforeInfo, which activates the numbered
 * PlayerBefore slots under each root, caches and initialises them, and then calls
 * SetPlayerBeforeInfo. Slot counts come from BattleResultUIPVP and player names from PvpDataMgr. A
 * six-player match is split by camp, and a two-player match uses only the middle slot on each
 * side. The playerset class wraps one slot's grade, name and icon widgets.
 */
using UnityEngine;
using System.Collections.Generic;


public class BeforeBattleResult : MonoBehaviour
{
    public void Init()
    {
        // Must run before SetBeforeInfo, which searches for the slots under these roots.
        BlueTeamTween = UISystem.FindChildInGameObject(gameObject, "BlueTeamTween");
        RedTeamTween = UISystem.FindChildInGameObject(gameObject, "RedTeamTween");

        SetBeforeInfo();

    }

    public void SetBeforeInfo()
    {
        // Slots are looked up as PlayerBefore0, PlayerBefore1 and so on, up to FriendCount - 1;
        // each slot found is shown, appended to the list and initialised. The lists are appended
        // to and are not cleared between calls.
        for (int i = 0; i < UISystem.GetUI<BattleResultUIPVP>().FriendCount; ++i)
        {
            playerset _PlayerSet = UISystem.FindChildInGameObject<playerset>(BlueTeamTween, "PlayerBefore" + i);
            if (_PlayerSet != null)
            {
                _PlayerSet.gameObject.SetActive(true);
                BluePlayerTween.Add(_PlayerSet);
                BluePlayerTween[i].Init();
            }
        }
        for (int i = 0; i < UISystem.GetUI<BattleResultUIPVP>().EnemyCount; ++i)
        {
            playerset _PlayerSet = UISystem.FindChildInGameObject<playerset>(RedTeamTween, "PlayerBefore" + i);
            if (_PlayerSet != null)
            {
                _PlayerSet.gameObject.SetActive(true);
                RedPlayerTween.Add(_PlayerSet);
                RedPlayerTween[i].Init();
            }
        }
        SetPlayerBeforeInfo();
    }

    public void SetPlayerBeforeInfo()
    {
        List<PVPPlayerInfo> friendPlayer = new List<PVPPlayerInfo>();
        List<PVPPlayerInfo> enemyPlayer = new List<PVPPlayerInfo>();
        PVPPlayerInfo[] _Players = Singleton<PvpDataMgr>.Instance.GetPvpPlayers();
        // Six players: each player index is sorted by GetPlayerCamp, with camp 0 going to the blue
        // list, camp 1 to the red list, and any other camp left out. The n-th friend fills blue
        // slot n and the n-th enemy fills red slot n.
        if (Singleton<PvpDataMgr>.Instance.GetPlayerCount() == 6)
        {
            for (int i = 0; i < Singleton<PvpDataMgr>.Instance.GetPlayerCount(); i++)
            {
                int playerCamp = Singleton<ClientMain>.Instance.m_mLogic.GetPlayerCamp((i));
                if (playerCamp == 0)
                {
                    friendPlayer.Add(_Players[i]);

                }

                else if (playerCamp == 1)
                {
                    enemyPlayer.Add(_Players[i]);
                }

            }


            for (int i = 0; i < friendPlayer.Count; i++)
            {

                BluePlayerTween[i].SetPlayerName(friendPlayer[i].acPlayerName.ToString());
                // Every card gets the local user's head picture and an empty grade sprite name.
                BluePlayerTween[i].SetPlayerIcon(Singleton<UIData>.Instance.UserHeadPic);
                BluePlayerTween[i].SetPlayerGrade(string.Empty);

            }
            for (int i = 0; i < enemyPlayer.Count; i++)
            {
                RedPlayerTween[i].SetPlayerName(enemyPlayer[i].acPlayerName.ToString());
                RedPlayerTween[i].SetPlayerIcon(Singleton<UIData>.Instance.UserHeadPic);
                RedPlayerTween[i].SetPlayerGrade(string.Empty);
               
            }
        }
        // Two players: only slot 1 of each team is filled and slots 0 and 2 are hidden, so each
        // team needs at least three cached slots. If the first entry has player index 0 it goes to
        // blue and the second goes to red; otherwise the order is swapped.
        if (Singleton<PvpDataMgr>.Instance.GetPlayerCount() == 2)
        {
            if (_Players[0].iPlayerIndex == 0)
            {
                BluePlayerTween[1].SetPlayerName(_Players[0].acPlayerName.ToString());
                BluePlayerTween[1].SetPlayerGrade(string.Empty);
                BluePlayerTween[1].SetPlayerIcon(Singleton<UIData>.Instance.UserHeadPic);
                RedPlayerTween[1].SetPlayerName(_Players[1].acPlayerName.ToString());
                RedPlayerTween[1].SetPlayerGrade(string.Empty);
                RedPlayerTween[1].SetPlayerIcon(Singleton<UIData>.Instance.UserHeadPic);

                RedPlayerTween[0].gameObject.SetActive(false);
                RedPlayerTween[2].gameObject.SetActive(false);
                BluePlayerTween[0].gameObject.SetActive(false);
                BluePlayerTween[2].gameObject.SetActive(false);
            }
            else
            {
                BluePlayerTween[1].SetPlayerName(_Players[1].acPlayerName.ToString());
                BluePlayerTween[1].SetPlayerGrade(string.Empty);
                BluePlayerTween[1].SetPlayerIcon(Singleton<UIData>.Instance.UserHeadPic);
                RedPlayerTween[1].SetPlayerName(_Players[0].acPlayerName.ToString());
                RedPlayerTween[1].SetPlayerGrade(string.Empty);
                RedPlayerTween[1].SetPlayerIcon(Singleton<UIData>.Instance.UserHeadPic);

                RedPlayerTween[0].gameObject.SetActive(false);
                RedPlayerTween[2].gameObject.SetActive(false);
                BluePlayerTween[0].gameObject.SetActive(false);
                BluePlayerTween[2].gameObject.SetActive(false);
            }
        }
        
    }
    GameObject BlueTeamTween;
    GameObject RedTeamTween;
    /// <summary>
    /// Filled by SetBeforeInfo in slot order, then indexed by team position in SetPlayerBeforeInfo.
    /// </summary>
    List<playerset> BluePlayerTween = new List<playerset>();
    List<playerset> RedPlayerTween = new List<playerset>();


}



public class playerset : MonoBehaviour
{

    UISprite playerGrade;
    UILabel playerName;
    UISprite playerIcon;

    /// <summary>
    /// Caches the Dan, Name and Icon children; the setters below do nothing while a field is still
    /// null, as it is before Init runs.
    /// </summary>
    public void Init()
    {
        playerGrade = UISystem.FindChildInGameObject<UISprite>(gameObject, "Dan");
        playerName = UISystem.FindChildInGameObject<UILabel>(gameObject, "Name");
        playerIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "Icon");
    }
    public void SetPlayerName(string name)
    {
        if (playerName != null)
        {
            playerName.text = name;
        }


    }
    public void SetPlayerGrade(string grade)
    {
        if (playerGrade != null)
        {
            playerGrade.spriteName = grade;
        }


    }
    public void SetPlayerIcon(string icon)
    {
        if(playerIcon != null)
        {
            playerIcon.spriteName = icon;
        }


    }
}
