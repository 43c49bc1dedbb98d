/*
 * Confirmation dialog for either kicking a teammate or leaving the team, chosen by the static
 * gExitType. gExitType and gRoot are static, so they must be set before the dialog is used. init
 * sets the text and, for a kick, the target's ID. Yes performs the chosen action and No only hides
 * the dialog.
 */
using UnityEngine;

public class PVPTickExitConfig : MonoBehaviour
{
    public enum EXITTEAMTYPE
    {
        TICK_PLAYER,//踢出玩家
        EXIT_PLAYER,//自己离开
    }
    public static EXITTEAMTYPE gExitType;
    public static GameObject gRoot;
    private UILabel m_Descri;
    private UIButton m_Config;//确定按钮
    private UIButton m_Cancel;//取消按钮
    GameObject _groot;
    uint m_TickuID;
    void Awake()
    {
        m_Descri = UISystem.FindChildInGameObject(this.gameObject, "Descri").GetComponent<UILabel>();
        m_Config = UISystem.FindChildInGameObject(this.gameObject, "Yes").GetComponent<UIButton>();
        m_Cancel = UISystem.FindChildInGameObject(this.gameObject, "No").GetComponent<UIButton>();
        UIEventListener.Get(m_Config.gameObject).onClick = TickExitConfig;
        UIEventListener.Get(m_Cancel.gameObject).onClick = TickExitConcel;
        // gRoot is copied on Awake and again on every OnEnable, so each opening uses the value
        // current at that moment.
        _groot = gRoot;
    }
    void OnEnable()
    {
        _groot = gRoot;
    }
    /// <summary>
    /// 踢出队员时初始化界面
    /// </summary>
    /// <param name="_text"></param>
    public void init(string _text,uint uid=0)
    {
        //设置显示文字
        m_Descri.text = _text;
        // uid defaults to 0, which is the value kept for the leave case.
        m_TickuID = uid;
    }
    /// <summary>
    /// 确定踢出阵营
    /// </summary>
    /// <param name="go"></param>
    private void TickExitConfig(GameObject go)
    {
        Transform parent = _groot != null ? _groot.transform.parent : null;
        if (gExitType == EXITTEAMTYPE.TICK_PLAYER)
        {
            // For a kick, the gRoot object is hidden, the kick is sent for the stored ID, and then
            // this dialog is closed.
            _groot.SetActive(false);
            Singleton<Protocol.PVPMatchNetWork>.Instance.SendTeamKick(m_TickuID);
            //移除 player
            gameObject.SetActive(false);
        }
        else
        {
            // Leaving is delegated to PVPMatchUI.ExitFromTeam; this dialog is not deactivated in
            // this branch.
            UISystem.GetUI<PVPMatchUI>().ExitFromTeam();
        }
    }
    //取消踢出队员
    private void TickExitConcel(GameObject go) 
    {
        gameObject.SetActive(false);
    }
}
