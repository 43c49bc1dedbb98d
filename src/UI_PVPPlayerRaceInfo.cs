/*
 * Shows the PVP battle history. PvpRaceRecordUI clones a hidden record template into a scrolling
 * grid for each record held by PVPMatchUIDataMgr. Each clone's PvpRaceOne then draws the win or
 * loss mark, the time and duration, and a blue and a red player with hero, magic, race and up to
 * three unit cards. The first half of a record's player list goes to the blue side and the rest to
 * the red side. PvpRaceOne.init must run before SetPvpRaceInfo, because it binds the widgets and
 * fills the card sprite lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvpRaceOne : MonoBehaviour {
    /// <summary>
    /// The number of card slots per side, named "card0" to "card2". It also caps how many army
    /// entries are drawn.
    /// </summary>
    const int ArmsNum = 3;

    //阵营
    GameObject m_BlueTeam;
    GameObject m_RedTeam;

    //基本信息
    UILabel m_BluePlayerName;
    UILabel m_RedPlayerName;

    UISprite m_BlueMagic;
    UISprite m_RedMagic;

    UISprite m_BlueHero;
    UISprite m_RedHero;

    /// <summary>
    /// Filled by ArmsCardInit, with each list index matching its slot number.
    /// </summary>
    List<UISprite> spBlueSelectCard = new List<UISprite>();
    List<UISprite> spRedSelectCard = new List<UISprite>();

    UISprite m_BlueArmsRace;
    UISprite m_RedArmsRace;

    GameObject m_winSprite;
    GameObject m_loseSprite;
    GameObject m_BlueArmsCard;
    GameObject m_RedArmsCard;

    //比赛信息
    UILabel m_pvpTime;
    UILabel m_Duration;

    public void init() {

        // Both teams share the same child layout under "Player0", so each widget is found by the
        // same path under a different team root.
        m_BlueTeam = UISystem.FindChild(this.gameObject, "BlueTeam").gameObject;
        m_RedTeam = UISystem.FindChild(this.gameObject, "RedTeam").gameObject;

        m_BluePlayerName = UISystem.FindChild<UILabel>(m_BlueTeam, "Player0/Name");
        m_RedPlayerName = UISystem.FindChild<UILabel>(m_RedTeam, "Player0/Name");

        m_BlueMagic = UISystem.FindChild<UISprite>(m_BlueTeam, "Player0/Sp_Magic");
        m_RedMagic = UISystem.FindChild<UISprite>(m_RedTeam, "Player0/Sp_Magic");

        m_BlueHero = UISystem.FindChild<UISprite>(m_BlueTeam, "Player0/Sp_Hero");
        m_RedHero = UISystem.FindChild<UISprite>(m_RedTeam, "Player0/Sp_Hero");

        m_BlueArmsRace = UISystem.FindChild<UISprite>(m_BlueTeam, "Player0/SelectCard/Sp_Race");
        m_RedArmsRace = UISystem.FindChild<UISprite>(m_RedTeam, "Player0/SelectCard/Sp_Race");

        m_winSprite = UISystem.FindChild(this.gameObject, "Reslut/Win").gameObject;
        m_loseSprite = UISystem.FindChild(this.gameObject, "Reslut/Lose").gameObject;

        m_BlueArmsCard = UISystem.FindChild(m_BlueTeam, "Player0/SelectCard").gameObject;
        m_RedArmsCard = UISystem.FindChild(m_RedTeam, "Player0/SelectCard").gameObject;

        m_pvpTime = UISystem.FindChild<UILabel>(this.gameObject, "Bottom/DateLabel");
        m_Duration = UISystem.FindChild<UILabel>(this.gameObject, "Bottom/TimeLabel");


        ArmsCardInit(m_BlueArmsCard,spBlueSelectCard);
        ArmsCardInit(m_RedArmsCard,spRedSelectCard);
      
    }

    void ArmsCardInit(GameObject parentCard, List<UISprite> mList) {
        for (int i = 0; i < ArmsNum; i++) {
            // Each slot object is activated but its sprite is disabled. The slot stays blank until
            // SetPvpRaceInfo enables the ones that have a unit.
            UISprite m_CardSprite = UISystem.FindChild(parentCard, "card" + i).GetComponent<UISprite>();
            mList.Add(m_CardSprite);
            mList[i].gameObject.SetActive(true);
            mList[i].enabled = false;
        }
    }

    public void SetPvpRaceInfo(PvpPlayerRecord _playerRecord) {
        List<pvpPlayerRace> playerRaceList = _playerRecord.PlayerRaceList;
        // A record counts as a win only when PlayerAwards exists and iResult is positive. A
        // missing award block shows the loss mark.
        if (_playerRecord.PlayerAwards != null && _playerRecord.PlayerAwards.iResult > 0) {
            m_winSprite.SetActive(true);
            m_loseSprite.SetActive(false);
        } else {
            m_winSprite.SetActive(false);
            m_loseSprite.SetActive(true);
        }
        m_pvpTime.text = _playerRecord.uPvpTime;
        m_Duration.text = _playerRecord.uDuration;

        // With fewer than two players, only the result, date and duration are drawn.
        if (playerRaceList.Count > 1) {
            // flag is half the player count, rounded down. With 2 players, index 0 is drawn blue
            // and index 1 red. With 4 players, indices 0 and 1 both write into the single set of
            // blue widgets, so the later one stays shown.
            int flag = playerRaceList.Count / 2;
            for (int i = 0; i < playerRaceList.Count; i++) {
                pvpPlayerRace _player = playerRaceList[i];
                if (i < flag) {
                    m_BluePlayerName.text = _player.PlayerName;
                    m_BlueHero.spriteName = Logic.StaticData.KUnitTableInfo.Get((int)_player.uHeroID).sIcon;

                    // A magic ID of 0 means no magic, so the sprite is disabled instead of looked
                    // up.
                    if (_player.uMagicID == 0) {
                        m_BlueMagic.enabled = false;
                    }
                    else{
                        m_BlueMagic.spriteName = Logic.StaticData.KMagicalTableInfo.Get(_player.uMagicID, _player.uMagicLevel).sMagicIcon;
                    }

                    //兵种
                    string kPicName = SetArmsRace(_player.IArmy[0]);
                    // The race icon comes from the unit type of the first army entry, so IArmy
                    // needs at least one element.
                    m_BlueArmsRace.spriteName = kPicName;

                    // Draws at most ArmsNum cards. For example, an army of 5 draws 3 cards, while
                    // an army of 2 leaves card2 disabled.
                    int minCiont = Mathf.Min(_player.IArmy.Count, ArmsNum);
                    for (int playerIdx = 0; playerIdx < minCiont; playerIdx++) {
                        spBlueSelectCard[playerIdx].spriteName = Logic.StaticData.KUnitTableInfo.Get(_player.IArmy[playerIdx]).sIcon;
                        spBlueSelectCard[playerIdx].GetComponent<UISprite>().enabled = true;
                    }
                }
                else{
                    m_RedPlayerName.text = _player.PlayerName;
                    m_RedHero.spriteName = Logic.StaticData.KUnitTableInfo.Get((int)_player.uHeroID).sIcon;

                    if (_player.uMagicID == 0) {
                        m_RedMagic.enabled = false;
                    }
                    else {
                        m_RedMagic.spriteName = Logic.StaticData.KMagicalTableInfo.Get(_player.uMagicID, _player.uMagicLevel).sMagicIcon;
                    }

                    //兵种
                    string kPicName = SetArmsRace(_player.IArmy[0]);
                    m_RedArmsRace.spriteName = kPicName;

                    int minCiont = Mathf.Min(_player.IArmy.Count, ArmsNum);
                    for (int playerIdx = 0; playerIdx < minCiont; playerIdx++) {
                        spRedSelectCard[playerIdx].spriteName = Logic.StaticData.KUnitTableInfo.Get(_player.IArmy[playerIdx]).sIcon;
                        spRedSelectCard[playerIdx].GetComponent<UISprite>().enabled = true;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Maps the unit type of armsId to one of three race sprite names. Any other type returns
    /// string.Empty.
    /// </summary>
    string SetArmsRace(int armsId) {
        int UType = Logic.StaticData.KUnitTableInfo.Get(armsId).iUnitType;
        string kPicName = string.Empty;
        switch (UType) {
            case (int)ENUM_GENERAL_RACE.HUMAN:
                kPicName = "botton_shouhu_n";
                break;
            case (int)ENUM_GENERAL_RACE.ANIMAL:
                kPicName = "botton_jinwei_n";
                break;
            case (int)ENUM_GENERAL_RACE.MONATER:
                kPicName = "botton_yiwang_n";
                break;
        }
        return kPicName;
    }

}

public class PvpRaceRecordUI : UIBase {
    GameObject m_PvpResultTempt;
    GameObject m_NoRaceInfo;
    UIButton m_CloseBtn;
    UIGrid m_pRecordGrid;
    BoxCollider m_collider;
    public static string GetUIName_Impl() {
        return "PVPUI/PVPRecordUI";
    }

    public override void FirstInit(params object[] arg) {
        Initialization();
    }

    public override void Show() {
        ShowBlur();
        base.Show();
    }

    public override void Initialization() {
        m_NoRaceInfo = UISystem.FindChild(this.gameObject, "NoRaceInfo").gameObject;
        m_CloseBtn = UISystem.FindChild<UIButton>(this.gameObject, "CloseBtnBG/CloseBtn");
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = CloseUI;
        m_PvpResultTempt = UISystem.FindChild(this.gameObject, "PvpResultTemp").gameObject;
        m_pRecordGrid = UISystem.FindChild<UIGrid>(this.gameObject, "pvpRecordDrag/Scroll View/Grid");
        m_collider = UISystem.FindChild<BoxCollider>(this.gameObject, "pvpRecordDrag");
        // The placeholder starts visible. init hides it and enables the drag collider only when at
        // least one record exists.
        m_NoRaceInfo.SetActive(true);
        init();
    }

    void init() {
        // Reads the shared record list from PVPMatchUIDataMgr, one clone per record.
        for (int idx = 0; idx < Singleton<PVPMatchUIDataMgr>.Instance.PVPRecordList.Count; idx++) {
            m_NoRaceInfo.SetActive(false);
            m_collider.enabled = true;
            PvpPlayerRecord playerRecord = Singleton<PVPMatchUIDataMgr>.Instance.PVPRecordList[idx];
            GameObject pvpResult = Instantiate(m_PvpResultTempt) as GameObject;
            pvpResult.name = "pvpResult" + idx;
            // The clone is parented under the grid, and localScale is reset so it keeps its size
            // under the new parent.
            pvpResult.transform.parent = m_pRecordGrid.transform;
            pvpResult.transform.localScale = Vector3.one;
            pvpResult.SetActive(true);

            PvpRaceOne pvpRaceOne = pvpResult.GetComponent<PvpRaceOne>();
            // A clone without a PvpRaceOne component keeps the template's contents unchanged.
            if (pvpRaceOne != null) {
                pvpRaceOne.init();
                pvpRaceOne.SetPvpRaceInfo(playerRecord);
            }
            // The grid repositions after each record is added, so each new record is laid out as
            // soon as it is added.
            m_pRecordGrid.Reposition();
        }
    }

    void CloseUI(GameObject go) {
        UISystem.DestroyUI<PvpRaceRecordUI>();
    }
}
