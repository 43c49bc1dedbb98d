/*
 * Fills a player-info panel from a CheckPlayerInfo and hides it when the close button is clicked.
 * Initialization must run first, because it finds the labels and the close button, hooks the close
 * click and sets its sound before filling in the data. UpdateData can then be called again to
 * refresh the same labels.
 */
using Client;
using UnityEngine;

public class PlayerInfomation : MonoBehaviour {

    #region 分量
    private UILabel m_Name_Lb;
    private UILabel m_LVLevel;
    private UILabel m_PVPExp;
    private UILabel m_ID;
    private GameObject m_Close;
    private GameObject m_MaskingBG;
    #endregion

    /// <summary>
    /// init get Component
    /// </summary>
    /// <param name="temp"></param>
    public void Initialization(CheckPlayerInfo temp)
    {
        m_Name_Lb = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "Lb_Name");
        m_LVLevel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "Lb_LVLevel");
        m_PVPExp = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "Lb_PVPLevel");
        m_ID = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "Lb_ID");

        m_Close = UISystem.FindChildInGameObject(this.gameObject, "Btn_Close");

        UIEventListener.Get(m_Close).onClick = ClosePlayerInfo;

        m_Close.GetComponent<UIButton>().ButtonSound = "UISound/Close";

        UpdateData(temp);
    }

    /// <summary>
    /// set data
    /// </summary>
    /// <param name="temp"></param>
    public void UpdateData(CheckPlayerInfo temp)
    {
        m_Name_Lb.text = temp.acPlayerName;
        m_LVLevel.text = temp.iLevel.ToString();
        m_ID.text = temp.uAccountID.ToString();
        // The experience value goes into the label found as "Lb_PVPLevel".
        m_PVPExp.text = temp.iExp.ToString();
    }

    /// <summary>
    /// set view false
    /// </summary>
    private void ClosePlayerInfo(GameObject go)
    {
        // Deactivates the panel rather than destroying it, so it can be shown again and refreshed.
        gameObject.SetActive(false);
    }

}
