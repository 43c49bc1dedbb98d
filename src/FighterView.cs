/*
 * Holds the battle's in-game, pause and result screens and the stop strategy for the current game
 * mode, all in one shared instance. Init reads ClientMain's game state, fetches the matching
 * screens from UISystem, sets whether each starts shown or hidden, and creates a UIBaseInterface
 * strategy. The Do* methods then forward pause-menu and result actions to that strategy. Reset
 * clears all screens through UISystem and drops every stored reference except the in-game UI. The
 * strategies call Reset themselves while tearing a battle down, so Init must run again before the
 * next battle's actions reach anything.
 */
using UnityEngine;
using Protocol;

//战斗结束界面和战斗停止界面的管理器
public class FighterView
{
    /// <summary>
    /// Stop strategy that every Do* forwarder hands off to; it is null before Init and after Reset,
    /// and Init's default case leaves it unchanged.
    /// </summary>
    private UIBaseInterface m_StopInterface;
    private UIBaseInterface m_ResultInterface;
    private UIBaseInterface m_GameUIInterface;
    private UIBase      m_StopUI;
    private UIBase      m_ResultUI;
    private GameUI      m_GameUI;
    /// <summary>
    /// Set by Init only in the treasure states, or from outside through TreasureBlood; Reset nulls
    /// it.
    /// </summary>
    private TreasureBloodBar m_TreasureBloodBar;
    private WorldBloodBar m_WorldBloodBar;

    /// <summary>
    /// Created in the static initializer and never reassigned, so Instance is never null.
    /// </summary>
    private static FighterView instance = new FighterView();
    public static FighterView Instance
    {
        get { return instance; }
    }

    public WorldBloodBar WorldBlood
    {
        set { m_WorldBloodBar = value; }
        get { return m_WorldBloodBar; }
    }

    public TreasureBloodBar TreasureBlood
    {
        set { m_TreasureBloodBar = value; }
        get { return m_TreasureBloodBar; }
    }

    public GameUI GameUIInstance
    {
        get { return m_GameUI; }
    }

    public void Init()
    {
        // Before any battle screen is picked, the UI camera stops clearing and its MobileBlur is
        // switched off.
        CameraManager.Instance.goUICamera.camera.clearFlags = CameraClearFlags.Nothing;
        CameraManager.Instance.goUICamera.GetComponent<MobileBlur>().enabled = false;
        // Reset keeps m_GameUI, so an extension attached in an earlier world boss battle is
        // removed here before the new mode decides whether to attach one.
        if (m_GameUI)
            m_GameUI.SetGameUIEx(null);
        switch(Singleton<ClientMain>.Instance.EGameState)
        {
            case GameState.GS_TREASURE_BARRIER:
            case GameState.GS_TREASURE_PLAYER:
                // Treasure modes start with the in-game UI and blood bar hidden, while PVP, PVE
                // and expedition show the in-game UI at once.
                m_GameUI = UISystem.GetUI<GameUI>();
                m_GameUI.Hide();

                m_StopUI = UISystem.GetUI<PVPStopUI>();
                m_StopUI.Hide();

                m_ResultUI = UISystem.GetUI<BattleResultUITreasure>();
                m_ResultUI.Hide();
                m_TreasureBloodBar = UISystem.GetUI<TreasureBloodBar>();
                m_TreasureBloodBar.Hide();
                m_StopInterface = new ITreasureStop();
                break;
            case GameState.GS_WORLDBOSS:
                m_GameUI = UISystem.GetUI<GameUI>();
                m_GameUI.Hide();

                // World boss is the only mode that attaches a GameUI extension and fetches the
                // world blood bar.
                m_GameUI.SetGameUIEx(new WorldBossGameUIEx());

                m_StopUI = UISystem.GetUI<WorldBossStopUI>();
                m_StopUI.Hide();

                m_ResultUI = UISystem.GetUI<WorldBossBattleResultUI>();
                m_ResultUI.Hide();

                m_StopInterface = new WorldBossStop();
                m_WorldBloodBar = UISystem.GetUI<WorldBloodBar>();
                m_WorldBloodBar.Hide();
                break;
            case GameState.GS_PVP:
                m_GameUI = UISystem.GetUI<GameUI>();
                m_GameUI.Show();

                m_StopUI = UISystem.GetUI<PVPStopUI>();
                m_StopUI.Hide();

                m_ResultUI = UISystem.GetUI<BattleResultUIPVP>();
                m_ResultUI.Hide();
                m_StopInterface = new IPvpStop();
                break;
            case GameState.GS_PVE:
                m_GameUI = UISystem.GetUI<GameUI>();
                m_GameUI.Show();

                // PVE uses its result screen class as the pause screen, so ShowStopUI shows
                // PVEResultUI here, and IPveStop.DoGameContinue hides that same class.
                m_StopUI = UISystem.GetUI<PVEResultUI>();
                m_StopUI.Hide();

                m_ResultUI = UISystem.GetUI<BattleResultUIPVE>();
                m_ResultUI.Hide();
                m_StopInterface = new IPveStop();
                break;
            case GameState.GS_EXPEDION:
                    m_GameUI = UISystem.GetUI<GameUI>();
                    m_GameUI.Show();
                    m_StopUI = UISystem.GetUI<ExpeditionStopUI>();
                    m_StopUI.Hide();
                    // Expedition reuses the treasure result screen.
                    m_ResultUI = UISystem.GetUI<BattleResultUITreasure>();
                    m_ResultUI.Hide();
                    m_StopInterface = new IExpeditionStop();
                break;
            // An unknown state sets nothing, so the fields keep whatever they held and the
            // forwarders keep acting on it.
            default:
                break;
        }
    }

    /// <summary>
    /// Forwards to the current strategy and does nothing when none is set; the other Do* methods
    /// follow the same rule.
    /// </summary>
    public void DoGameSurrender(bool bChangeToLogin = false)
    {
        if(m_StopInterface != null)
        {
            m_StopInterface.DoGameSurrender(bChangeToLogin);
        }
    }

    public void DoGameContinue()
    {
        if(m_StopInterface != null)
        {
            m_StopInterface.DoGameContinue();
        }
    }

    public void DoGameAgain()
    {
        if(m_StopInterface != null)
        {
            m_StopInterface.DoPlayAgain();
        }
    }

    public void DoGameOver(bool bReturnLevelChooseUI = true)
    {
        if(m_StopInterface != null)
        {
            m_StopInterface.DoGameOver(bReturnLevelChooseUI);
        }
    }

    public void DoEnterNextLevel()
    {
        if(m_StopInterface != null)
        {
            m_StopInterface.DoEnterNextLevel();
        }
    }

    public void ShowStopUI()
    {
        if(m_StopUI != null)
        {
            m_StopUI.Show();
        }
    }

    public void Reset()
    {
        // UISystem clears its screens first. The references are then dropped, so later forwarders
        // and Show calls find null and do nothing. m_GameUI is kept, so ShowGameUI can still reach
        // it.
        UISystem.ClearAllUI();
        m_StopInterface = null;
        m_ResultInterface = null;
        m_GameUIInterface = null;
        m_ResultUI = null;
        m_StopUI = null;
        m_TreasureBloodBar = null;
        m_WorldBloodBar = null;
    }

    public void ShowGameUI()
    {
        if(m_GameUI != null)
        {
            m_GameUI.Show();
        }
    }

    public void ShowResultUI()
    {
        // ScienceSetting is destroyed before the result screen appears, even when no result screen
        // is set.
        UISystem.DestroyUI<ScienceSetting>();
        if(m_ResultUI != null)
        {
            m_ResultUI.Show();
        }
    }
}
