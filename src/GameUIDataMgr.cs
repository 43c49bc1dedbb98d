/*
 * Holds the hero, spell and super unit currently chosen in the UI, plus the spell that was active
 * before a non-player spell replaced it. The ID-based setters check CharacterHeroMgr,
 * CharacterMagicMgr or SuperUnitDataMgr and ignore IDs the player lacks. ClearData gives fresh
 * hero, super unit and current spell objects but keeps PreMagicData.
 */
using Client;
using Protocol;
public class  GameUIDataMgr : Singleton<GameUIDataMgr>
{
    private PlayerHeroData m_HeroInfo = new PlayerHeroData();
    private PlayerMagicData m_MagicData = new PlayerMagicData();
    private PlayerMagicData m_PreMagicData = new PlayerMagicData();
    private SuperUnitData m_SuperUnitData = new SuperUnitData();

    public GameUIDataMgr()
    {
        
    }

    public void ClearData() {
        m_HeroInfo = new PlayerHeroData();
        m_SuperUnitData = new SuperUnitData();
        m_MagicData = new PlayerMagicData();
    }

    //玩家穿戴信息
    public PlayerHeroData HeroInfo {
        get { return m_HeroInfo; }
    }

    public SuperUnitData SuperData {
        get { return m_SuperUnitData; }
    }

    /// <summary>
    /// Writes into the object HeroInfo currently holds, setting both the type ID and the ID to uID
    /// and copying the owned hero's level. If SetHeroInfo stored an object that is shared
    /// elsewhere, that object changes too.
    /// </summary>
    public void SetHeroTypeID(uint uID)
    {
        if (CharacterHeroMgr.Instance.GetPlayerHeroByID(uID) == null)
        {
            return;
        }
        m_HeroInfo.HeroTypeID = uID;
        m_HeroInfo.HeroID = uID;
        m_HeroInfo.Level = CharacterHeroMgr.Instance.GetPlayerHeroByID(uID).Level;
    }
    //修改玩家穿戴信息
    public void SetHeroInfo(PlayerHeroData data) {
        m_HeroInfo = data;
    }

    //玩家穿戴法术信息
    public PlayerMagicData MagicData
    {
        get { return m_MagicData; }  
    }

    public PlayerMagicData PreMagicData
    {
        get { return m_PreMagicData; }
    }

    public void SetPreMagicData(PlayerMagicData data) {
        m_PreMagicData = data;
    }

    public void SetCurrentMagicData(uint magicID) {
        PlayerMagicData playerMagigcData = CharacterMagicMgr.Instance.GetMagicDataByID(magicID);
        if (playerMagigcData != null) {
            SetCurrentMagicData(playerMagigcData);
        }
    }

    /// <summary>
    /// When the new spell's table row has iPlayerOwn 0, the current spell is first saved into
    /// PreMagicData. Example: current spell 3 is player-owned and the new spell 9 has iPlayerOwn 0,
    /// so PreMagicData becomes spell 3. For a nonzero ID the table row must exist.
    /// </summary>
    public void SetCurrentMagicData(PlayerMagicData data) {
        if (data.uMagicID != 0 && Logic.StaticData.KMagicalTableInfo.Get(data.uMagicID, data.iLevel).iPlayerOwn == 0) //并不是玩家拥有的法术
        {
            this.m_PreMagicData = this.m_MagicData;
        }
        m_MagicData = data;
    }

    /// <summary>
    /// Edits the existing super unit object in place, whereas SetCurrentSuperData swaps in the
    /// given object; both do nothing for locked units.
    /// </summary>
    public void SetSuperDataByID(uint id)
    {
        if(SuperUnitDataMgr.Instance.IsUnLockByID((int)id))
        {
            m_SuperUnitData.uUintID = id;
            m_SuperUnitData.iLevel = SuperUnitDataMgr.Instance.GetLevelByID((int)id);
        }
    }
    public void SetCurrentSuperData(SuperUnitData data)
    {
        if (SuperUnitDataMgr.Instance.IsUnLockByID((int)data.uUintID))
        {
            m_SuperUnitData = data;
        }
    }

    /// <summary>
    /// Changes only the ID, keeping the level, with no check. After SetCurrentMagicData(uint) the
    /// current object is the entry stored in CharacterMagicMgr, so that entry changes as well.
    /// </summary>
    public void SetCurrentMagicID(uint id) {
        m_MagicData.uMagicID = id;
    }

    public void SetPreMagicID(uint id) {
        m_PreMagicData.uMagicID = id;
    }
}
