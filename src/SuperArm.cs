/*
 * Drives the super unit button. It appears only when UI data holds a super unit id, and it shows
 * remaining and total uses, taking the cast count from the super unit table and the cooldown
 * length from game logic. UpdataMagicCD keeps the button in step with the logic's state. Entering
 * InCD records the start time, updates the count and disables the button. During cooldown the
 * overlay fill shrinks from 1 toward 0, and Ready re-enables the button. Once no uses remain, the
 * overlay stays full and further updates return early.
 */
using Logic;
using Table;
using UnityEngine;

/// <summary>
/// 超级兵UI逻辑，包含兵种和法术   
/// 超级兵的图标要统一大小，超级兵的具体信息要存在超级兵表里面 
/// </summary>
public class SuperArm : MonoBehaviour 
{
    private Logic.BeSuperUnitState m_eSuperMagicState = Logic.BeSuperUnitState.Ready;

    private UISprite m_IconShader;//着色
    private UISprite m_ArmIcon;//法术图标
    private UILabel m_UseLb;//使用次数
    private UIButton m_SuperArmBtn;//点击按钮

    /// <summary>
    /// -1 marks that no cooldown is being tracked.
    /// </summary>
    private int m_iMagicStartTime = -1;//CD起始时间
    private int m_iCDTime; //CD时长
    private int m_iAllTimes = -1;//可用次数
    private int m_iRemindTimes = -1;//剩余次数

    private int m_iSuperUnitTypeID; //超级兵id
    private int m_iSuperUnitLevel;//超级兵等级
    
    public void Init()
    {
        m_ArmIcon = UISystem.FindChild<UISprite>(this.gameObject, "SuperMagicPic");
        m_IconShader = UISystem.FindChild<UISprite>(this.gameObject, "SpCD");
        m_IconShader.fillAmount = 0;
        m_UseLb = UISystem.FindChild<UILabel>(this.gameObject, "SuperMagicLb");
        m_SuperArmBtn = UISystem.FindChild<UIButton>(this.gameObject.transform.parent.gameObject, "SuperArmBtn");
        InitData();
    }

    public void InitData()
    {
        // Without a super unit the button is hidden and m_iRemindTimes stays -1, so UpdataMagicCD
        // returns at once.
        if (Singleton<GameUIDataMgr>.Instance.SuperData.uUintID <= 0)
        {
            SuperArmState(false);
            return;
        }
        SuperArmState(true);
        m_iSuperUnitTypeID = (int)Singleton<GameUIDataMgr>.Instance.SuperData.uUintID;
        m_iSuperUnitLevel = Singleton<GameUIDataMgr>.Instance.SuperData.iLevel;

        Table.Superunit data = Logic.StaticData.KSuperUnitTable.Get(m_iSuperUnitTypeID, m_iSuperUnitLevel);
        // With no table row, m_iAllTimes and m_iRemindTimes stay -1 and the label is never set.
        if (data != null)
        {
            m_iAllTimes = data.iCastTimes;
            SetLbDes(m_iAllTimes, m_iAllTimes);
        }

        m_iCDTime = BeMain.KLogicMain.ECurPlayerSuperUnitCD;
        m_ArmIcon.spriteName = Logic.StaticData.KUnitTableInfo.Get(m_iSuperUnitTypeID).sIcon;
    }
    //设置图标状态    
    public void SuperArmState(bool bState)
    {
        this.gameObject.SetActive(bState);
    }
    //设置按钮状态
    public void SetButtonState(Logic.BeSuperUnitState eSuperMagicState)
    {
        m_eSuperMagicState = eSuperMagicState;
        switch (eSuperMagicState)
        {
            case BeSuperUnitState.Ready:
                SetBtnEnable(true);
                m_IconShader.fillAmount = 0;
                break;
            case BeSuperUnitState.InCD:
                SetInUseCd();
                break;
            default:
                break;
        }
    }

    public void SetInUseCd()
    {
        m_iMagicStartTime = Singleton<ClientMain>.Instance.m_mLogic.IGameTime;
        // Remaining uses are the total minus the uses spent so far, so 3 total with 1 used shows
        // "2/3".
        SetLbDes(m_iAllTimes - BeMain.KLogicMain.ICurPlayerSuperUnitUsedCount, m_iAllTimes);
        SetBtnEnable(false);
    }

    public void SetLbDes(int iRemaidTimes, int iAllTimes)
    {
        m_iRemindTimes = iRemaidTimes;
        m_UseLb.text = iRemaidTimes + "/" + iAllTimes;
        // With nothing left, the overlay is filled and the button disabled. UpdataMagicCD then
        // stops early, so this state persists.
        if (iRemaidTimes <= 0)
        {
            m_IconShader.fillAmount = 1;
            SetBtnEnable(false);
        }
    }

    void OnClick()
    {
        // Clicks are ignored unless the state is Ready.
        if (m_eSuperMagicState != BeSuperUnitState.Ready)
            return;
        GeMain.Instance.SendUseSuperUnit(GeMain.Instance.iPvpLocalID);
    }

    /// <summary>
    /// 更新按钮状态
    /// </summary>
    public void UpdataMagicCD(int iDealTime)
    {
        // Once uses run out, no state syncing or overlay update happens.
        if (m_iRemindTimes <= 0)
        {
            return;
        }
        // The button is updated only on a change of state, so SetInUseCd records the start time
        // once for each cooldown.
        if (m_eSuperMagicState != BeMain.KLogicMain.ECurPlayerSuperUnitState)
        {
            SetButtonState(BeMain.KLogicMain.ECurPlayerSuperUnitState);
        }
        if (m_eSuperMagicState != BeSuperUnitState.InCD || m_iMagicStartTime == -1)
        {
            return;
        }
        // Once the cooldown has passed, the overlay is left as it is; it clears when the state
        // returns to Ready.
        if (Singleton<ClientMain>.Instance.m_mLogic.IGameTime - m_iMagicStartTime >= m_iCDTime)
        {
            m_iMagicStartTime = -1;
            return;
        }
        //计算当前进度        
        m_IconShader.fillAmount = 1 - (float)(Singleton<ClientMain>.Instance.m_mLogic.IGameTime - m_iMagicStartTime) / m_iCDTime;
    }

    public void SetBtnEnable(bool bEnable = false)
    {
        if (m_SuperArmBtn != null)
        {
            // The collider is switched along with the visual state, so a disabled button receives
            // no clicks.
            m_SuperArmBtn.SetState(bEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            m_SuperArmBtn.collider.enabled = bEnable;
        }
    }
}
