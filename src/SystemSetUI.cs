/*
 * Player profile panel. It shows name, level, account ID, experience and PVP data taken from
 * CharacterDataMgr and static tables, and it opens relogin, the settings child UI or the rename
 * dialog. Initialization finds the widgets, wires clicks (the mask background and the close button
 * both destroy the panel) and fills the labels. It then subscribes UpdateDataAttime to
 * DelegateM.kUpdatePlayerInfoHandler so later player-info updates refresh the panel. OnDestroy
 * removes that subscription.
 */
using UnityEngine;
using Logic;


/*
 * 设置UI
 * 
 * 
 * 
 * 
 */

public class SystemSetUI : UIBase
{
    UILabel m_Name_Lb;
    UILabel m_LVLevel;
    UILabel m_Exp;
    UILabel m_ID;
    UISlider m_Exp_SP;

    GameObject m_Close;
    GameObject m_RelogIn;
    GameObject m_ChangeName;
    GameObject m_SystemSet;
    GameObject m_MaskingBG;

    UILabel m_PVPLevel;
    UILabel m_PVPLevel1v1;
    UILabel m_PVPLevel3v3;

    UILabel m_WinPiont;

    public static string GetUIName_Impl()
    {
        return "TownUI/SystemSetUI";
    }


    public override void FirstInit(params object[] arg)
    {

        Initialization();

    }
    /*
        /Btn_Close
        /Btn_Relogin
        /Btn_ChangeName
        /Btn_SystemSet
        */


    public override void Initialization()
    {
        m_Name_Lb = FindChild<UILabel>("Lb_Name");
        m_LVLevel = FindChild<UILabel>("Lb_LVLevel");
        m_Exp = FindChild<UILabel>("Lb_Exp");
        m_ID = FindChild<UILabel>("Lb_ID");

        m_PVPLevel1v1 = UISystem.FindChild<UILabel>(gameObject, "PVPLevel/PVP1V1/Lb_PVPLevel");
        m_PVPLevel3v3 = UISystem.FindChild<UILabel>(gameObject, "PVPLevel/PVP3V3/Lb_PVPLevel");

        m_PVPLevel = UISystem.FindChild<UILabel>(gameObject, "PVPLevel/Lb_PVPLevel");

        m_WinPiont = FindChild<UILabel>("WinPiont");
        m_Exp_SP = FindChild<UISlider>("ExpBG");


        m_Close = FindChild("Btn_Close");
        m_RelogIn = FindChild("Btn_Relogin");
        m_SystemSet = FindChild("Btn_SystemSet");
        m_ChangeName = FindChild("Btn_ChangeName");
        m_MaskingBG = FindChild("MaskingBG");


        UIEventListener.Get(m_MaskingBG).onClick = CloseUI;
        UIEventListener.Get(m_Close).onClick = CloseUI;
        UIEventListener.Get(m_RelogIn).onClick = RelogIn;
        UIEventListener.Get(m_SystemSet).onClick = SystemSet;
        UIEventListener.Get(m_ChangeName).onClick = ChangeName;
        m_Close.GetComponent<UIButton>().ButtonSound = "UISound/Close";
        m_RelogIn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        m_SystemSet.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        m_ChangeName.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        // UpdateData uses the widget fields found above. It runs once here before the
        // subscription, so the panel is filled as soon as it opens.
        UpdateData();

        DelegateM.kUpdatePlayerInfoHandler += UpdateDataAttime;
    }


    void OnDestroy()
    {
        DelegateM.kUpdatePlayerInfoHandler -= UpdateDataAttime;
    }

    void UpdateDataAttime()
    {
        UpdateData();
    }




    void SystemSet(GameObject go)
    {
        UISystem.ShowUI<SystemSetChildUI>();
    }

    void ChangeName(GameObject go)
    {
        UISystem.ShowUI<SystemSetChangeNameUI>();
    }

    public override void Show()
    {
        base.Show();
        ShowBlur();


    }



    void RelogIn(GameObject go)
    {
        // 回到登陆界面
        NetControl.Instance.ChangeToLogin();


    }

    void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<SystemSetUI>();
    }


    public void UpdateData()
    {
        m_Name_Lb.text = Singleton<CharacterDataMgr>.Instance.GetName();


        m_LVLevel.text = "LV. " + Singleton<CharacterDataMgr>.Instance.GetLevel();
        m_ID.text = Singleton<CharacterDataMgr>.Instance.GetAccountID().ToString();
        ShowExp();

        SetPlayerPVPInfo();
    }


    private void SetPlayerPVPInfo()
    {
        // The PVP experience for type 1u serves both as the displayed point value and as the key
        // for the rank lookup below.
        int scoreType0 = Singleton<CharacterDataMgr>.Instance.GetPvpExp(1u);

        m_PVPLevel1v1.text = Singleton<CharacterDataMgr>.Instance.GetPvpWinRate(1u);
        // The 3v3 label always shows fixed text.
        m_PVPLevel3v3.text = "暂无数据";

        m_WinPiont.text = scoreType0.ToString();


        int winCount = Singleton<CharacterDataMgr>.Instance.GetPvpWin(11u);
        int loseCount = Singleton<CharacterDataMgr>.Instance.GetPvpLose(11u);

        // With rows in ascending iScoreBottom order, the scan stops at the first row whose bottom
        // is above the score and steps back one row. For bottoms 0/100/200 and a score of 150, it
        // stops at i=2 and shows row 1. A score below row 0's bottom still shows row 0, and a
        // score at or above the last bottom shows the last row. An empty table leaves the label
        // unchanged.
        for (int i = 0; i < StaticData.KPVPRankTableInfo.GetSize(); i++)
        {
            if (scoreType0 < StaticData.KPVPRankTableInfo.At(i).iScoreBottom)
            {
                if (i - 1 >= 0)
                {
                    i--;
                }

                m_PVPLevel.text = StaticData.KPVPRankTableInfo.At(i).sRankName;
                break;
            }
            else if (i + 1 == StaticData.KPVPRankTableInfo.GetSize() && scoreType0 >= StaticData.KPVPRankTableInfo.At(i).iScoreBottom)
            {
                m_PVPLevel.text = StaticData.KPVPRankTableInfo.At(i).sRankName;
                break;
            }
        }
    }

    void ShowExp()
    {
        int iLvl = Singleton<CharacterDataMgr>.Instance.GetLevel();
        int iCur_Exp = Singleton<CharacterDataMgr>.Instance.GetExp();
        int iLvlUp_Exp = StaticData.KAccountlevelTableInfo.Get((uint)iLvl).iNeedExp;

        // The level counts as maxed when it equals the table size. The bar is then filled and the
        // text replaced, and the ratio below is skipped.
        if (StaticData.KAccountlevelTableInfo.GetSize() == iLvl)
        {
            m_Exp_SP.value = 1;
            m_Exp.text = "经验已满";
            return;
        }




        // Casting to float keeps the fraction. For example, 30 / 120 gives 0.25, where integer
        // division would give 0.
        float l_fExpBar_Sp = (float)iCur_Exp / (float)iLvlUp_Exp;



        m_Exp_SP.value = l_fExpBar_Sp;
        m_Exp.text = iCur_Exp.ToString() + " / " + iLvlUp_Exp.ToString();


    }
}
