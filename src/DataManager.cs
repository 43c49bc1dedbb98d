/*
 * Lazily created holder that links the network data, the UI data and many singleton managers.
 * Initialization runs each manager's table-driven setup in a fixed sequence. DataClear resets
 * per-account state in those managers. It also sets NetData.Instance to null, so the next NetData
 * access builds a fresh object.
 */
using UnityEngine;
using Logic;
using Table;

public class DataManager
{
    public static DataManager m_DataManager = null;
    private NetData m_NetData;
    private UIData m_UIData;
    private RaceData m_ResData;

    public NetData NetData
    {
        // The getter re-reads NetData.Instance on every access because DataClear discards that
        // instance. Returning only the cached field would keep handing out the discarded object.
        get { m_NetData = NetData.Instance; return m_NetData;}
    }

    public UIData UIData
    {
        get { return m_UIData;}
    }


    public static DataManager Instance
    {
        get { 
            if (m_DataManager == null)
            {
                m_DataManager = new DataManager();
            }
            return m_DataManager;             
        }
        set { m_DataManager = value;}
    }

    public DataManager()
    {
        m_NetData = NetData.Instance;
        m_UIData = Singleton<UIData>.Instance;
        m_ResData = new RaceData();
    }
    
    /// <summary>
    /// The calls run one after another. ArmsDataMgr is prepared in three steps: card list, then
    /// lock data, then Init last, after SuperUnitDataMgr and the hero list have been set up.
    /// </summary>
    public void Initialization()
    {
        Singleton<PlayerUnitDataMgr>.Instance.InitUnitData();
        this.m_UIData.Initialization();
        Singleton<DailyInfoMgr>.Instance.InitAllDailyTaskData();
        Singleton<AchievementMgr>.Instance.InitAllAchievementData();
        Singleton<ExpeditionMgr>.Instance.InitData();
        Singleton<LevelChooseMgr>.Instance.InitMapData();
        Singleton<ArmsDataMgr>.Instance.InitAllCardList();
        Singleton<ArmsDataMgr>.Instance.InitLockData();

        Singleton<SuperUnitDataMgr>.Instance.Init();
        Singleton<CharacterHeroMgr>.Instance.InitHeroList();
        Singleton<ArmsDataMgr>.Instance.Init();
    }

    /// <summary>
    /// Resets managers but not PlayerUnitDataMgr, UIData or the hero ID lists. Setting the map type
    /// back to Easy also makes LevelDataMgr's camera and last-index properties read their
    /// non-difficult fields.
    /// </summary>
    public void DataClear()
    {
        NetData.Instance = null;
        Singleton<LevelDataMgr>.Instance.ClearData();
        Singleton<AchievementMgr>.Instance.ClearAchievementData();
        Singleton<DailyInfoMgr>.Instance.ClearDailyTaskData();
        Singleton<ExpeditionMgr>.Instance.ClearData();
        Singleton<SystemNoticeDataMgr>.Instance.ClearData();
        Singleton<PVPMatchUIDataMgr>.Instance.ClearData();
        Singleton<CharacterDataMgr>.Instance.ClearData();
        Singleton<SystemGuidMgr>.Instance.ClearData();
        CurFullMutexUIMar.ClearList();
        Singleton<CharacterHeroMgr>.Instance.Clear();
        Singleton<CharacterMagicMgr>.Instance.Clear();
        Singleton<GameUIDataMgr>.Instance.ClearData();

        Singleton<ArmsDataMgr>.Instance.Clear();

        LevelChooseMgr.Instance.MapLevelType = MapLevelType.Easy;
    }
}
