/*
 * Fills a player profile panel from CharacterDataMgr and UIData with the name, level, account ID,
 * head sprite and an experience bar, and forwards a relogin click to the main UI. The bar's fill
 * is the current experience divided by the requirement stored for the next level.
 */
using UnityEngine;
using Logic;

public class PlayerInfoUI : MonoBehaviour {
    public UILabel PlayerNameLabel;//角色名字
    public UILabel PlayerPVPLevelLabel;
    public UILabel PlayerExpLabel;
    public UISprite PlayerExpSprite;
    public UILabel PlayerLevelLabel;
    public UILabel PlayerID;
    public UISprite PlayerHeadPic;

    public void SetPlayerInfo()
    {
        PlayerNameLabel.text = CharacterDataMgr.Instance.GetName();
        PlayerLevelLabel.text = "LV. " + CharacterDataMgr.Instance.GetLevel();
        PlayerID.text = CharacterDataMgr.Instance.GetAccountID().ToString();
        PlayerHeadPic.spriteName = UIData.Instance.UserHeadPic;
        SetExpShow(CharacterDataMgr.Instance.GetLevel(), CharacterDataMgr.Instance.GetExp());
    }

    public void ReLoginClick()
    {
        ClientMain.Instance.m_UIMain.ReLogin();
    }

    private void SetExpShow(int iLevel,int iExp)
    {
        // The requirement comes from the row for iLevel+1. For example, level 4 with 300 exp and a
        // row-5 need of 1200 gives a fill of 0.25 and the label "300 / 1200". Zero exp empties the
        // bar before the max-level check runs. At the level of the row keyed GetSize()-1 the bar
        // is forced full.
        int iTotalExp = StaticData.KAccountlevelTableInfo.Get((uint)(iLevel+1)).iNeedExp;
        if(iExp == 0)
        {
            PlayerExpSprite.fillAmount = 0;
        }
        else if(StaticData.KAccountlevelTableInfo.Get((uint)(StaticData.KAccountlevelTableInfo.GetSize() - 1)).uID == iLevel )
        {
            PlayerExpSprite.fillAmount = 1;
        }
        else
        {
            float fill = (float)iExp / iTotalExp;
            PlayerExpSprite.fillAmount = fill;
        }
        PlayerExpLabel.text = iExp.ToString() + " / " + iTotalExp.ToString(); 
    }
}
