/*
 * Shows the PVP mode's weekly free hero and up to three free units. It fills the unit icons from
 * PVPMatchUIDataMgr.PVPFreeWeekData. A click on the hero or on a unit opens that hero or barracks
 * entry and hides the match UI. Initialization must run after the weekly data has arrived, because
 * SetIcon reads that data directly. ShowModel is called separately and shows the hero model for
 * the ID that SetIcon stored in m_CurID.
 */
using UnityEngine;
using Logic;
using Protocol;

public class PVPFreeUnitUI : UIBase 
{
    UIButton    m_HeroBtn;//英雄
    uint        m_CurID;
    UISprite[]  m_UnitIcon = new UISprite[3];
    UIButton[]  m_UnitBtn = new UIButton[3];
    /// <summary>
    /// Number of unit slots in use. SetIcon lowers it when the week's unit list is shorter, and it
    /// must not exceed the length of the two arrays above.
    /// </summary>
    int         iFreeUnitCount = 3;

	public void Initialization()
	{
        Init();
        SetIcon();
	}

    void Init()
    {
        m_HeroBtn = FindChild<UIButton>("MoveModel");//英雄
        m_HeroBtn.ButtonSound = "UISound/ClickCard";
        UIEventListener.Get(m_HeroBtn.gameObject).onClick = ClickHeroBtn;

        for (int i = 0; i < iFreeUnitCount; i++)
        {
            m_UnitIcon[i] = FindChild<UISprite>("UnitIcon" + i);
            m_UnitBtn[i] = FindChild<UIButton>("Army" + i); 
            m_UnitBtn[i].ButtonSound = "UISound/ClickCard";
            UIEventListener.Get(m_UnitBtn[i].gameObject).onClick = ClickUnitBtn;
        }
    }

    void OnDestroy() 
    {
        // Releases the model loaded by ShowModel when this UI goes away.
        SingletonBehaviourGO<LoadModelMgr>.Instance.DestoryModel();        
    }

    void ClickHeroBtn(GameObject go) 
    {
        Singleton<GameGuideSystemLink>.Instance.ToHeroFromID((int)Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.uHeroID);
        UISystem.GetUI<PVPMatchUI>().Hide();
    }

    void ClickUnitBtn(GameObject go)
    {
        // The slot index is the fifth character of the button name, so "Army2" gives 2. Only a
        // single digit is read.
        int index = int.Parse(go.name.Substring(4, 1));
        if (index < Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID.Length)
        {
            Singleton<GameGuideSystemLink>.Instance.ToBarracksFromID((int)Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID[index]);
            UISystem.GetUI<PVPMatchUI>().Hide();
        }
        else
        {
            Log.Error("周免兵种{0}超出PVPMatchUIDataMgr.Instance.PVPFreeWeekData.auUnitID.Length" + go.name);
        }
    }

    public void ShowModel()
    {
        SingletonBehaviourGO<LoadModelMgr>.Instance.ShowModel(gameObject, (int)m_CurID, LoadModelMgr.LoadModelUIType.PVPMatchUI, false);//显示英雄模型
    }

    /// <summary>
    /// 设置英雄ID和兵的图标
    /// </summary>
    void SetIcon() 
    {
        m_CurID = Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.uHeroID;

        // If the week has only two units, the count drops to 2 and the third icon keeps whatever
        // sprite it already had.
        if (Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID.Length < iFreeUnitCount)
        {
            iFreeUnitCount = Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID.Length;
            Log.Debug("周免兵种数量" + Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID.Length + "小于默认兵种数量 ;" + iFreeUnitCount);
        }

        for (int i = 0; i < iFreeUnitCount; i++)
        {
            int UnitID = (int)Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID[i];
            m_UnitIcon[i].spriteName = Logic.StaticData.KUnitTableInfo.Get(UnitID).sIcon; 
        }
    }
    
}
