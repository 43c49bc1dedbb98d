/*
 * Pause screen for a PVP battle that lists both sides and offers surrender and continue. It also
 * serves as a per-round loading screen with a progress bar. Initialization finds the widgets, then
 * Init collects up to three playerInfo slots per side from the Player0 to Player2 children, and
 * SetPlayerInfo fills them from PvpDataMgr. This order is required because SetPlayerInfo indexes
 * the BluePlayer and RedPlayer lists that Init builds. The public SetLoadingVisiable,
 * UpdateProgressBar and SetLoadingUnVisiable switch between the loading view and the button view.
 */
using System.Collections.Generic;
using UnityEngine;
using Client;
using Logic;

public class PVPStopUI : UIBase 
{
    private GameObject BlueTeam;
    private GameObject RedTeam;
    private GameObject giveUpBtn;
    private GameObject goOnBtn;
    private UISlider ProgressBar;
    private UILabel ProgressLabel;
    private GameObject LoadingBg;
    private GameObject CloseBg;
    
    /// <summary>
    /// Slot components for the blue side, in child order Player0, Player1, Player2.
    /// </summary>
    private List<playerInfo> BluePlayer = new List<playerInfo>();
    private List<playerInfo> RedPlayer = new List<playerInfo>();
    /// <summary>
    /// Number of Player children looked up on each side.
    /// </summary>
    private int FriendCount = 3;
    private int EnemyCount = 3;
    public static new string GetUIName_Impl()
    {
        return "PVPUI/PVPStopUI";
    }

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }
    public override void Initialization()
    {
        BlueTeam = this.FindChild("BlueName");
        RedTeam = this.FindChild("RedName");
        LoadingBg = this.FindChild("LoadBg");

        // SetLoadingVisiable and SetLoadingUnVisiable toggle this bar's parent, not the bar
        // itself.
        ProgressBar = this.FindChild("LoadingBg").GetComponent<UISlider>();
        ProgressLabel = this.FindChild("pre").GetComponent<UILabel>();
        giveUpBtn = UISystem.FindChildInGameObject(this.gameObject, "GiveUpBtn");
        UIEventListener.Get(giveUpBtn).onClick = GiveUpBtnClick;
        goOnBtn = UISystem.FindChildInGameObject(this.gameObject, "GoOnBtn");
        UIEventListener.Get(goOnBtn).onClick = GoOnBtnClick;
        CloseBg = this.FindChild("CloseBtn");
        // Tapping the close background continues the game, the same as the continue button.
        UIEventListener.Get(CloseBg).onClick = ClosePVPWin;
        Init();
        SetPlayerInfo();
    }

    public override void Show()
    {
        base.Show();
        // The game is paused only in the two treasure-hunt battle states, so opening this screen in
        // any other state does not pause anything.
        if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_TREASURE_BARRIER || Singleton<ClientMain>.Instance.EGameState == GameState.GS_TREASURE_PLAYER)
        {
            GeMain.Instance.Pause();
        }
    }
    
    /// <summary>
    /// 初始化玩家信息
    /// </summary>
    protected override void Init()
    {
        for (int i = 0; i < FriendCount; i++) 
        {
            // Each slot that is found is initialised right after it is added to the list.
            playerInfo temp = BlueTeam.transform.Find("Player" + i).GetComponent<playerInfo>();
            if (temp != null)
            {
                BluePlayer.Add(temp);
                BluePlayer[i].Init();
            }
        }
        for (int i = 0; i < EnemyCount; i++)
        {
            playerInfo temp = RedTeam.transform.Find("Player" + i).GetComponent<playerInfo>();
            if (temp != null)
            {
                RedPlayer.Add(temp);
                RedPlayer[i].Init();
            }
        }
    }
    /// <summary>
    /// 设置红蓝方信息
    /// </summary>
    private void SetPlayerInfo() 
    {
        List<PVPPlayerInfo> BluePlayerList = new List<PVPPlayerInfo>();
        List<PVPPlayerInfo> RedPlayerList = new List<PVPPlayerInfo>();
        int iPlayerCount = Singleton<PvpDataMgr>.Instance.GetPlayerCount();
        // Player counts other than 6 or 2 leave every slot as Init left it.
        PVPPlayerInfo[] kPlayers = Singleton<PvpDataMgr>.Instance.GetPvpPlayers();
        //5V5时所有玩家
        if (iPlayerCount == 6)
        {
            for (int i = 0; i < iPlayerCount; i++)
            {
                // Each index is sorted by GetPlayerCamp into camp 0 (blue) or camp 1 (red),
                // keeping index order; any other camp value is skipped.
                int iPlayerCamp = Singleton<ClientMain>.Instance.m_mLogic.GetPlayerCamp(i);
                if (iPlayerCamp == 0)
                {
                    BluePlayerList.Add(kPlayers[i]);
                }
                else if (iPlayerCamp == 1)
                {
                    RedPlayerList.Add(kPlayers[i]);
                }
            }

            // Slots are filled in list order, and every slot gets the same UIData.UserHeadPic
            // icon; grades are not set in this mode.
            for (int i = 0; i < BluePlayerList.Count; i++)
            {
                BluePlayer[i].SetName(BluePlayerList[i].acPlayerName.ToString());
                BluePlayer[i].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
            }
            for (int i = 0; i < RedPlayerList.Count; i++)
            {
                RedPlayer[i].SetName(RedPlayerList[i].acPlayerName.ToString());
                RedPlayer[i].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
            }
        }
           
        //PVP时呈现的界面
        else if (iPlayerCount == 2)
        {
            //根据玩家下标判断是否是玩家蓝方还是红方，大的是红方
            if (kPlayers[0].iPlayerIndex == 0)
            {
                // Only the middle slot, index 1, is used on each side, and the player whose
                // iPlayerIndex is 0 goes to blue. The grade sprite name is "pvplv" plus iLevel +
                // 1, so iLevel 2 gives "pvplv3".
                BluePlayer[1].SetName(kPlayers[0].acPlayerName.ToString());
                BluePlayer[1].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
                BluePlayer[1].SetGrade("pvplv" + (kPlayers[0].iLevel + 1).ToString());

                RedPlayer[1].SetName(kPlayers[1].acPlayerName.ToString());
                RedPlayer[1].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
                RedPlayer[1].SetGrade("pvplv" + (kPlayers[1].iLevel + 1).ToString());

                // The unused outer slots on both sides are hidden.
                RedPlayer[0].gameObject.SetActive(false);
                RedPlayer[2].gameObject.SetActive(false);
                BluePlayer[0].gameObject.SetActive(false);
                BluePlayer[2].gameObject.SetActive(false);
            }
            else 
            {
                // Mirror of the branch above, with kPlayers[1] on blue and kPlayers[0] on red.
                BluePlayer[1].SetName(kPlayers[1].acPlayerName.ToString());
                BluePlayer[1].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
                BluePlayer[1].SetGrade("pvplv" + (kPlayers[1].iLevel + 1).ToString());


                RedPlayer[1].SetName(kPlayers[0].acPlayerName.ToString());
                RedPlayer[1].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
                RedPlayer[1].SetGrade("pvplv" + (kPlayers[0].iLevel + 1).ToString());

                RedPlayer[0].gameObject.SetActive(false);
                RedPlayer[2].gameObject.SetActive(false);
                BluePlayer[0].gameObject.SetActive(false);
                BluePlayer[2].gameObject.SetActive(false);
            }
            

        }
    }
    /// <summary>
    /// 认输按钮
    /// </summary>
    /// <param name="go"></param>
    private void GiveUpBtnClick(GameObject go) 
    {

        // The screen is hidden before the surrender request is made.
        Hide();

        FighterView.Instance.DoGameSurrender(false);
    }

    /// <summary>
    /// 更新进度条
    /// </summary>
    /// <param name="iProgress"></param>
    public void UpdateProgressBar(float iProgress) 
    {
        // The slider takes the value as a fraction, and the label shows it as a truncated percent:
        // 0.456 gives 45%.
        ProgressBar.value = iProgress;
        ProgressLabel.text = "资源加载中....." + (int)(iProgress * 100) + "%"; 
    }
    /// <summary>
    /// 每一局开始时激活加载界面
    /// </summary>
    public void SetLoadingVisiable() 
    {
        // Hides the container holding the continue button and shows the progress bar's container.
        goOnBtn.transform.parent.gameObject.SetActive(false);
        ProgressBar.transform.parent.gameObject.SetActive(true);
    }
    /// <summary>
    /// 每一局加载完毕之后关闭加载界面
    /// </summary>
    public void SetLoadingUnVisiable() 
    {
        // Once loading is done the close background is disabled, so tapping it no longer continues
        // the game.
        CloseBg.SetActive(false);
        goOnBtn.transform.parent.gameObject.SetActive(true);
        ProgressBar.transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// 继续按钮
    /// </summary>
    /// <param name="go"></param>
    private void GoOnBtnClick(GameObject go) 
    {
        //设置游戏继续
        FighterView.Instance.DoGameContinue();
    }
    private void ClosePVPWin(GameObject go)
    {
        FighterView.Instance.DoGameContinue();
    }
}
