/*
 * Small button announcing newly unlocked content from ShowNewContentMgr.Data. Init finds the
 * widgets and fills them at once, and a click opens the screen for the content's type.
 */
using UnityEngine;
using Client;

public class ShowNewContent:UIBase
{
    UISprite m_UnlockIcon;          //解锁项图标
    UISprite m_SystemIcon;          //功能图标
    UILabel m_DescribeLabel;        //描述
    UIButton m_NewContentBtn;       //整体按钮

    public override void Initialization()
    {
        Init();
    }

    protected override void Init()
    {
        m_UnlockIcon = this.FindChild<UISprite>("UnlockIcon");
        m_SystemIcon = this.FindChild<UISprite>("SystemIcon");
        m_NewContentBtn = this.FindChild<UIButton>("IconBg");
        m_NewContentBtn.ButtonSound = "UISound/SmallButton";
        m_DescribeLabel = this.FindChild<UILabel>("DescribeLabel");
        UIEventListener.Get(m_NewContentBtn.gameObject).onClick = ClickNewContentBtn;

        SetInfo();
    }
    /// <summary>
    /// Hides the whole button when the data cannot be shown. System entries use the system icon and
    /// other types the unlock icon; only one of the two is active at a time.
    /// </summary>
    public void SetInfo()
    {
        if (!Singleton<ShowNewContentMgr>.Instance.Data.bCanShow)
        {
            this.gameObject.SetActive(false);
            return;
        }
        m_DescribeLabel.text = Singleton<ShowNewContentMgr>.Instance.Data.DescribeLabel;
        if (Singleton<ShowNewContentMgr>.Instance.Data.uType == (uint)ETipType.System)
        {
            m_SystemIcon.gameObject.SetActive(true);
            m_UnlockIcon.gameObject.SetActive(false);
            m_SystemIcon.spriteName = Singleton<ShowNewContentMgr>.Instance.Data.Icon;
        }
        else
        {
            m_UnlockIcon.gameObject.SetActive(true);
            m_SystemIcon.gameObject.SetActive(false);
            m_UnlockIcon.spriteName = Singleton<ShowNewContentMgr>.Instance.Data.Icon;
        }
    }

    /// <summary>
    /// System content opens the new content screen. Army and team content open the barracks or hero
    /// screen and focus the unlocked unit or hero, logging an error when that screen cannot find
    /// the ID. Any other type does nothing.
    /// </summary>
    private void ClickNewContentBtn(GameObject go)
    {
        if (Singleton<ShowNewContentMgr>.Instance.Data.uType == (uint)ETipType.System)
        {
            UISystem.ShowUI<ShowNewContentUI>();
        }
        else if (Singleton<ShowNewContentMgr>.Instance.Data.uType == (uint)ETipType.Army)
        {

            UISystem.ShowUI<BarracksUI>();
            if (!UISystem.GetUI<BarracksUI>().ShowUnitInfoByID(Singleton<ShowNewContentMgr>.Instance.Data.iUnlockUnitID))
            {
                Log.Error("解锁兵种不存在 ID:" + Singleton<ShowNewContentMgr>.Instance.Data.iUnlockUnitID);
            }
        }
        else if (Singleton<ShowNewContentMgr>.Instance.Data.uType == (uint)ETipType.Team)
        {

          	UISystem.ShowUI<HeroSystemUI>();
			if(!	UISystem.GetUI<HeroSystemUI>().ShowHeroByID(Singleton<ShowNewContentMgr>.Instance.Data.iUnlockUnitID))
			{
				Log.Error("解锁英雄不存在 ID:"+Singleton<ShowNewContentMgr>.Instance.Data.iUnlockUnitID);
			}
        }
    }
   
}
