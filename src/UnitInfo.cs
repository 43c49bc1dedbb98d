/*
 * A unit slot that shows a unit's icon, plays a click sound and forwards clicks to an optional
 * callback, and shows a UI_UnitTips tooltip for that unit on a long press. Pressing starts OnTips,
 * which waits 0.25 s; releasing stops it and hides any tip. For UnitRate slots, the tip's attack
 * and hp are overwritten with the current level's correction percentages. SetUnitAttribute chooses
 * the unit, background and display type, and SetUnitExhib turns tips off for the slot.
 */
using Logic;
using System.Collections;
using UnityEngine;

public class UnitInfo : UIBase
{  
    private UISprite m_bkSprite;
    private UIToggle _toggle;
    private UISprite m_icon;
    private ulong guid = 0;
    private int m_iID;
    private int count = 0;
    /// <summary>
    /// Set through the write-only ONClick property. OnUnitClick calls it after its own sound and
    /// slot bookkeeping.
    /// </summary>
    private UIEventListener.VoidDelegate Onclick;
    private GameObject m_ShowTips;
    private UI_UnitTips m_UnitTip;
    private CalcType eCalcType;
    /// <summary>
    /// Cleared by SetUnitExhib and not set back to true anywhere in this class, so that slot stops
    /// showing tips.
    /// </summary>
    private bool bTips = true;

    public enum CalcType
    {
        /// <summary>
        /// 普通显示
        /// </summary>
        NormalUnit = 0, 

        /// <summary>
        /// 等级显示
        /// </summary>
        UnitLevel = 1,

        /// <summary>
        /// 百分比显示
        /// </summary>
        UnitRate = 2, 
    }

    void Awake()
    {
        m_bkSprite = gameObject.GetComponent<UISprite>();
        m_icon = this.FindChild<UISprite>("UnitSprite");      
        _toggle = m_icon.gameObject.GetComponent<UIToggle>(); 
        // The handlers are assigned, not added, so running both Awake and Initialization still
        // leaves one of each.
        UIEventListener.Get(m_icon.gameObject).onClick = this.OnUnitClick;
        UIEventListener.Get(m_icon.gameObject).onPress = this.OnPress;       
        _toggle.enabled = false;
    }
    public override void Initialization()
    {
        m_bkSprite = gameObject.GetComponent<UISprite>();
        m_icon = this.FindChild<UISprite>("UnitSprite");
        _toggle = m_icon.gameObject.GetComponent<UIToggle>();  
        UIEventListener.Get(m_icon.gameObject).onClick = this.OnUnitClick;
        UIEventListener.Get(m_icon.gameObject).onPress = this.OnPress;       
        _toggle.enabled = false;
    }
   
    public ulong GUID
    {
		get{ return guid; }
	}

	public UIEventListener.VoidDelegate ONClick
	{
		set{ Onclick = value; }
	}

	
    public static string GetUIName_Impl()
		{
        return "TownUI/Unitslot";
    }

    void OnUnitClick(GameObject go)
    {
        // The audio component is added on the first click only and reused after that.
        if (m_icon.gameObject.GetComponent<AudioUIPlay>() == null)
        {
            m_icon.gameObject.AddComponent<AudioUIPlay>().AddClip("UISound/ClickCard");
        }
        m_icon.gameObject.GetComponent<AudioUIPlay>().Play();
		ItemInfoTips.CurrentSlotID = guid;
        
        if (Onclick != null)
        {
            Onclick(go);
        }
    }
    
    /// <summary>
    /// Each overload treats the display type differently. This one resets it to NormalUnit, the
    /// iType overload sets it through SetCalcType, and the background-only overload keeps whatever
    /// type was set before.
    /// </summary>
    public void SetUnitAttribute(int iID)
    {
        m_iID = iID;
        _toggle.value = false;
        eCalcType = CalcType.NormalUnit;
        m_icon.spriteName = Logic.StaticData.KUnitTableInfo.Get(iID).sIcon;
    }

    public void SetUnitAttribute(int iID, int iType, string szBGName = null)
    {
        m_iID = iID;
        _toggle.value = false;
        SetCalcType(iType);
        m_icon.spriteName = Logic.StaticData.KUnitTableInfo.Get(iID).sIcon;
        if (szBGName != null)
        {
            m_bkSprite.spriteName = szBGName;
        }
    }

    public void SetUnitAttribute(int iID, string szBGName)
    {
        m_iID = iID;
        _toggle.value = false;
        m_icon.spriteName = Logic.StaticData.KUnitTableInfo.Get(iID).sIcon;
        m_bkSprite.spriteName = szBGName;
    }

    private void SetCalcType(int iType)
    {
        // An iType outside 0 to 2 leaves the previous display type in place.
        switch (iType)
        {
            case 0: eCalcType = CalcType.NormalUnit; break;
            case 1: eCalcType = CalcType.UnitLevel; break;
            case 2: eCalcType = CalcType.UnitRate; break;
            default: break;
        }
    }
    
    /// <summary>
    /// 查看模式
    /// </summary>
    /// <param name="bActive"></param>
    public void SetUnitExhib(bool bActive = false)
    {
        bTips = false;
        _toggle.enabled = bActive;
        SetelementActive(bActive);
    }
    
    
    private void SetelementActive(bool isactive)
    {
        m_icon.gameObject.SetActive(isactive);
    }
    
    public void initItemSlot()
    {
        SetelementActive(false);
        m_bkSprite.spriteName = "touxiang_bingying_ji";
    }

    IEnumerator OnTips()
    {
        // The delay makes this a long press: releasing within 0.25 s stops the coroutine before
        // any tip is fetched.
        yield return new WaitForSeconds(0.25f);
        m_ShowTips = UISystem.GetUI<UI_UnitTips>().gameObject;
        m_ShowTips.layer = this.gameObject.layer;

        // Passing true includes inactive children, so the whole tip hierarchy moves to this slot's
        // layer.
        Transform[] components = m_ShowTips.GetComponentsInChildren<Transform>(true);
        foreach (Transform tran in components)
        {
            tran.gameObject.layer = this.gameObject.layer;
        }
        m_ShowTips.SetActive(true);
        m_UnitTip = m_ShowTips.GetComponent<UI_UnitTips>();
        m_UnitTip.SetItemAttribute(m_iID);
        // SetItemAttribute has already written the base attack and hp. Only UnitRate replaces
        // them; the other two types keep the base values.
        switch (eCalcType)
        {
            case CalcType.NormalUnit: break;
            case CalcType.UnitLevel: break;
            case CalcType.UnitRate: GetRealAttackAndHp(); break;
        }
        m_UnitTip.SetPostion(m_icon);
        m_UnitTip.ShowTip();
    }

    private void GetRealAttackAndHp()
    {
        int iID = Singleton<LevelDataMgr>.Instance.ICurLevelID;
        Table.Barrier kBarrierDate = Logic.StaticData.KBarrierTableInfo.Get((uint)iID);
        if (kBarrierDate == null)
        {
            Log.Debug("不存在这个！");
            return;
        }
        Table.Map kMapTableInfo = Logic.StaticData.KMapTableInfo.Get((int)kBarrierDate.uMapID);
        if (kMapTableInfo == null)
        {
            Log.Debug("不存在这个！");
            return;
        }
        switch(kMapTableInfo.iCorrectStyle)
        {
            case (int)MapCorrectType.NoCorrect: break;
            // CorrectNoLevel reads the correction row with level key 0, while CorrectByLevel keys
            // it by the player's level.
            case (int)MapCorrectType.CorrectNoLevel: 
                {
                    Table.BarrierCorrect kBarrierCorrect = Logic.StaticData.KBarrierCorrect.Get((uint)iID, 0);
                    SetBaseMapCorrectState(kBarrierCorrect, MapCorrectType.CorrectNoLevel);
                }
                break;
            case (int)MapCorrectType.CorrectByLevel: 
                {
                    Table.BarrierCorrect kBarrierCorrect = Logic.StaticData.KBarrierCorrect.Get((uint)iID, Singleton<CharacterDataMgr>.Instance.GetLevel());
                    SetBaseMapCorrectState(kBarrierCorrect, MapCorrectType.CorrectByLevel);
                }
                break;
            default:break;
        }
    } 

    private void SetBaseMapCorrectState(Table.BarrierCorrect kBarrierCorrect, MapCorrectType eMapCorrectType)
    {
        if (kBarrierCorrect == null)
        {
            return;
        }
 
        // Both percentages must be nonzero. If either is zero, the tip keeps the base values
        // instead of showing a zero stat.
        if (kBarrierCorrect.iAtkCorrect != 0 && kBarrierCorrect.iHpCorrect != 0)
        {
            m_UnitTip.SetUnitHpAndAttack(m_iID, kBarrierCorrect.iHpCorrect, kBarrierCorrect.iAtkCorrect);
        }
    }

    void OnPress(GameObject go, bool bPress)
    {
        if (!bTips)
        {
            return;
        }

        if (bPress)
        {
            StartCoroutine("OnTips");
        }
        else
        {
            StopCoroutine("OnTips");
            // m_UnitTip stays null until a first tip has been shown, so a release before then only
            // stops the delay.
            if (m_UnitTip != null)
            {
                m_UnitTip.HideTip();
            }
        }
    }

}
