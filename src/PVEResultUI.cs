/*
 * Drives the battle-result panel for the current level. Init wires the close, exit and retry
 * buttons and collects three star widgets. Initialization fills in the level name and energy cost,
 * and it hides the exit button during guides. Show pauses the game and then fills in the star
 * goals and progress from LevelDataMgr's ArrCurentGameStar, which is read as one pair per star,
 * with the goal texts taken from the barrier table. The buttons hand control to FighterView to
 * continue, retry or surrender.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Protocol;
using Table;

public class PVEResultUI : UIBase {

    #region 界面控件
    GameObject BtnClose;
    GameObject BtnClose2;
    UILabel m_LevelLabel;
    UILabel m_Energy;
    GameObject m_kExitBtn;
    GameObject m_kStartBtn;
    #endregion

    List<TaskStarInfo> m_TaskStarList = new List<TaskStarInfo>();

    public override void FirstInit(params object[] arg)
    {        
        Initialization();
    }

    protected override void Init()
    {
        BtnClose = FindChild("BtnClose");
        UIEventListener.Get(BtnClose).onClick = GameContinue;
        BtnClose.GetComponent<UIButton>().ButtonSound = "UISound/Close";

        BtnClose2 = FindChild("BtnClose2");
        UIEventListener.Get(BtnClose2).onClick = GameContinue;
        BtnClose2.GetComponent<UIButton>().ButtonSound = "UISound/Close";

        m_kExitBtn = FindChild("exitBtn");
        UIEventListener.Get(m_kExitBtn).onClick = GameEnd;
        m_kExitBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";

        m_kStartBtn = FindChild("startBtn");
        UIEventListener.Get(m_kStartBtn).onClick = GameAgain;
        m_kStartBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";

        m_Energy = FindChild<UILabel>("energyLabel");
        m_LevelLabel = FindChild<UILabel>("LbLevelName");

        // The star widgets are named SpStar1 to SpStar3, and a TaskStarInfo is added when one is
        // missing, so list index i always matches star i + 1.
        for (int i = 0; i < 3; i++ )
        {
            GameObject star = FindChild("SpStar" + (i+1).ToString());
            TaskStarInfo taskStar = star.GetComponent<TaskStarInfo>();
            if (taskStar == null)
                taskStar = star.AddComponent<TaskStarInfo>();
            taskStar.Init();
            m_TaskStarList.Add(taskStar);
        }
    }

    public static string GetUIName_Impl() { return "PVEResultUI"; }

    public override void Initialization()
    {        
        Init();

        InitLabelInfo();

        // The exit button stays hidden while a speech or guide is active, or while guide step 3 is
        // not done.
        if(UISystem.GetUI<UISpeak>().IsSpeakActive() || UISystem.GetUI<NewGuideUI>().IsGuideActive() || !GuideManager.Instance.GetStepDone(3) )
        {
            m_kExitBtn.gameObject.SetActive(false);
        }
        else
        {
            m_kExitBtn.gameObject.SetActive(true);
        }
    }

    void InitLabelInfo()
    {
        int iCurrentLevel = Singleton<LevelDataMgr>.Instance.ICurLevelID;

        Barrier table = StaticData.KBarrierTableInfo.Get((uint)iCurrentLevel);

        // If the barrier row is missing, both labels keep whatever they showed before.
        if (table == null) return;

        m_LevelLabel.text = table.sMapName;
        m_Energy.text = table.iPower.ToString();
    }

    public override void Show()
    {
        base.Show();
        // The game is paused as the panel appears, and each button then passes control to
        // FighterView.
        Logic.GeMain.Instance.Pause();
        SetInfoOnShow();
    }

    void SetInfoOnShow()
    {
        SetInfo((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID);

        SetStarInfo();
    }

    /// <summary>
    /// 设置胜利星级
    /// </summary>
    public void SetStarInfo()
    {
        int[,] vStarList = LevelDataMgr.Instance.ArrCurentGameStar;

        // For an n by 2 array, Length is 2n, so Length / 2 is the number of star rows. A -1 in the
        // first column marks that star as finished.
        for (int i = 0; i < vStarList.Length / 2; ++i)
        {
            if (vStarList[i, 0] == -1)
            {
                m_TaskStarList[i].SetStarAlpha((int)Enum_StarState.Finished);
            }
            else
            {
                m_TaskStarList[i].SetStarAlpha((int)Enum_StarState.Unfinished);
            }
        }
    }

    void SetInfo(uint iCurrentLevel)
    {
        string[] vStarConst = new string[] { StaticData.KBarrierTableInfo.Get(iCurrentLevel).acStar1, StaticData.KBarrierTableInfo.Get(iCurrentLevel).acStar2, StaticData.KBarrierTableInfo.Get(iCurrentLevel).acStar3, };
        int[,] vStarList = LevelDataMgr.Instance.ArrCurentGameStar;

        for (int i = 0; i < vStarList.Length / 2; i++)
        {
            // For a finished star, where the first value is -1, the goal in column 1 is shown as
            // the progress; otherwise the current count is shown. A goal of -1 shows only the bare
            // text. For example, row (2, 5) shows "text(2 / 5)" and row (-1, 5) shows "text(5 /
            // 5)".
            int iCur = vStarList[i, 0] == -1 ? vStarList[i, 1] : vStarList[i, 0];
            string taskdesc = vStarList[i, 1] == -1 ? vStarConst[i] : vStarConst[i] + "(" + iCur.ToString() + " / "
                + vStarList[i, 1] + ")";
            m_TaskStarList[i].SetTaskText(taskdesc);
        }
    }

    void GameEnd(GameObject gb)
    {
        //战斗特效缓存注销
        if (UISystem.IsUIExist<GameUI>())
        {
            // The hit-blood effects are cleared before surrendering, and only when GameUI exists.
            UISystem.GetUI<GameUI>().kHitBlood.DestroyAllHitBlood();
        }

        FighterView.Instance.DoGameSurrender(false);
    }

    public void GameAgain(GameObject gb)
    {
        FighterView.Instance.DoGameAgain();
    }

   private void GameContinue(GameObject go )
    {
        FighterView.Instance.DoGameContinue();
    }
}
