/*
 * One row in the invite list. Init finds the child widgets, shows the friend's name, stores the
 * account ID, and shows the state marker for any iState other than 1. The add button sends a team
 * invite for that ID and hides PVPMatchUI's player-add panel.
 */
using UnityEngine;
using Client;


/// <summary>
/// 添加好友单元格
/// </summary>
public class PVPplayerInfo:MonoBehaviour
{
    private UISprite m_Icon;//头像
    private UILabel m_Name;//昵称
    private UILabel m_LV;//等级
    private UILabel m_winPnt;//积分
    private UISprite BG;//背景
    private UIButton ButtonAdd;//邀请按钮
    GameObject stateSign;//状态
    /// <summary>
    /// Set from FriendInfo.uAccountID in Init and used as the invite target.
    /// </summary>
    uint iID;//玩家ID号
    private string playerName = string.Empty;//玩家昵称
    public GameObject StateSign
    {
        get { return stateSign; }
    }

    /// <summary>
    /// 初始化玩家信息
    /// </summary>
    int iState = 1;
    public void Init(FriendInfo _info)
    {
        m_Icon = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "Icon");
        m_Name= UISystem.FindChildInGameObject<UILabel>(this.gameObject, "Name");
        m_LV = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "Level");
        m_winPnt=UISystem.FindChildInGameObject<UILabel>(this.gameObject, "WinPint");
        ButtonAdd= UISystem.FindChildInGameObject<UIButton>(this.gameObject, "add");
        stateSign = UISystem.FindChildInGameObject(this.gameObject, "state");
        UIEventListener.Get(ButtonAdd.gameObject).onClick = InvitePlayer;
        m_Name.text = _info.acPlayerName;
        iID = _info.uAccountID;
        // iState 1 hides the marker; every other value shows it.
        if (_info.iState == 1)
        {
            stateSign.SetActive(false);
        }
        else
        {
            stateSign.SetActive(true);
        }
    }
    /// <summary>
    /// 邀请玩家加入队伍
    /// </summary>
    /// <param name="go"></param>
    public void InvitePlayer(GameObject go)
    {
        // Init must have run first, since it sets iID and registers this handler.
        Singleton<Protocol.PVPMatchNetWork>.Instance.SendTeamInvite(iID);
        UISystem.GetUI<PVPMatchUI>().playerAddUI.SetVisable(false);
    }
}
