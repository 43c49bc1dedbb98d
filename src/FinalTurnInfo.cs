/*
 * Shows the final-turn strength bars. Initialization hides the panel and sets both head icons.
 * EnterFinalTurn zeroes the peak counts, shows the panel and plays its position tween, after which
 * SetStrength reads the current strengths and draws each side as current strength over peak. When
 * the local player's camp is not 0, the two sides swap places on screen.
 */
using Logic;

/// <summary>
/// 决战回合的相关信息
/// </summary>
public class FinalTurnInfo : UIBase
{
    #region 
    UILabel m_LeftArm;//决战回合左侧兵力数字
    UILabel m_RightArm;//决战回合右侧兵力数字

    UISprite m_LeftBoard;//决战回合左侧兵力光棒
    UISprite m_RightBoard;//决战回合右侧兵力光棒

    UISprite m_LeftHead;//决战回合左侧镜头头像
    UISprite m_RightHead;//决战回合右侧镜头头像


    /// <summary>
    /// Highest strength seen since EnterFinalTurn, used as the divisor of the bar; the two Real
    /// fields hold the latest values.
    /// </summary>
    int m_iLeftNum;//决战回合左侧兵力数字
    int m_iRightNum;//决战回合右侧兵力数字
    int m_iLeftRealNum;//决战回合左侧兵力数字
    int m_iRightRealNum;//决战回合右侧兵力数字
    #endregion
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        m_LeftArm = UISystem.FindChild<UILabel>(gameObject, "Topbg/LeftNum");
        m_RightArm = UISystem.FindChild<UILabel>(gameObject, "Topbg/RightNum");

        m_LeftBoard = UISystem.FindChild<UISprite>(gameObject, "Topbg/LeftBoard");
        m_RightBoard = UISystem.FindChild<UISprite>(gameObject, "Topbg/RightBoard");

        m_LeftHead = UISystem.FindChild<UISprite>(gameObject, "Topbg/LeftPlayerPic");
        m_RightHead = UISystem.FindChild<UISprite>(gameObject, "Topbg/RightPlaerPic");
    }
    public override void Initialization()
    {
        Init();
        SetVisible(false);

        // Both heads are given the same UserHeadPic sprite.
        m_LeftHead.spriteName = Singleton<UIData>.Instance.UserHeadPic;
        m_RightHead.spriteName = Singleton<UIData>.Instance.UserHeadPic;
    }
    /// <summary>
    /// 设置部队的兵力
    /// </summary>
    public void SetStrength()
    {
        //显示兵力相关的信息
        GameSingleInfo.GetPlayerStrength(ref m_iLeftRealNum, ref m_iRightRealNum);

        // The peak only grows: if the first reading is 500 and a later one is 300, the peak stays
        // 500 and the bar shows 300/500 = 0.6.
        if (m_iLeftNum < m_iLeftRealNum)
            m_iLeftNum = m_iLeftRealNum;
        if (m_iRightNum < m_iRightRealNum)
            m_iRightNum = m_iRightRealNum;

        if (BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex) == 0)
        {
            m_LeftArm.text = "剩余兵力：" + m_iLeftRealNum;
            m_RightArm.text = "剩余兵力：" + m_iRightRealNum;
            m_LeftBoard.fillAmount = (float)(m_iLeftRealNum) / m_iLeftNum;
            m_RightBoard.fillAmount = (float)(m_iRightRealNum) / m_iRightNum;
        }
        else
        {
            // The labels and bars are mirrored, so the right-hand counts appear on the left.
            m_LeftArm.text = "剩余兵力：" + m_iRightRealNum;
            m_RightArm.text = "剩余兵力：" + m_iLeftRealNum;
            m_LeftBoard.fillAmount = (float)(m_iRightRealNum) / m_iRightNum;
            m_RightBoard.fillAmount = (float)(m_iLeftRealNum) / m_iLeftNum;
        }
    }
    /// <summary>
    /// 设置是否可见
    /// </summary>
    /// <param name="bVisible">可见</param>
    public void SetVisible(bool bVisible)
    {
        gameObject.SetActive(bVisible);
    }
    /// <summary>
    /// 进入决战回合
    /// </summary>
    public void EnterFinalTurn()
    {
        // Zeroing the peaks lets the first SetStrength call take the current strengths as the new
        // maximum.
        m_iLeftNum = 0;
        m_iRightNum = 0;
        SetVisible(true);
        gameObject.GetComponent<TweenPosition>().PlayForward();
    }
}
