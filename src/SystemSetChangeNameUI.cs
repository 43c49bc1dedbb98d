/*
 * Runs the rename dialog. Initialization finds the buttons, the input and the price labels, wires
 * the click handlers, and switches from the free label to the cost label once the character's name
 * no longer matches its account ID. Each edit of the input passes through WordFilter. OK checks
 * the name with LogInUI.JudgeNameSpeChar, then either sends a SeCL_ChangeName request or clears
 * the field and shows a tip for the error. Close and Cancel both go through DoClose(true). The
 * random button joins parts of two table rows into a name.
 */
using UnityEngine;
using Protocol;
using Table;
using Logic;

public class SystemSetChangeNameUI : UIBase
{
    UIButton m_Close;
    UIButton m_OK;
    UIButton m_Cancel;
    UIButton   m_Rand;

    UIInput m_NickName;

    UILabel m_Label_Free;
    UILabel m_Label_Cost;






    public override void Initialization()
    {      
        m_Close = FindChild<UIButton>("Btn_Close");
        m_OK = FindChild<UIButton>("Btn_OK");
        m_Cancel = FindChild<UIButton>("Btn_Cancel");
        m_Rand = FindChild<UIButton>("Btn_Rand");
        
        UIEventListener.Get(m_Close.gameObject).onClick = OnCloseUI;
        UIEventListener.Get(m_OK.gameObject).onClick = OnClick_OK;
        UIEventListener.Get(m_Cancel.gameObject).onClick = OnClick_Cancel;
        UIEventListener.Get(m_Rand.gameObject).onClick = OnClick_Rand;

        m_Close.ButtonSound = "UISound/Close";
        m_OK.ButtonSound = "UISound/Close";
        m_Cancel.ButtonSound = "UISound/Close";
        m_Rand.ButtonSound = "UISound/Close";

        m_NickName = FindChild<UIInput>("Nickname");

        // The list is cleared before adding, so the filter ends up as the only onChange handler on
        // the input.
        m_NickName.onChange.Clear();
        m_NickName.onChange.Add(new EventDelegate(OnInputChanged_FiltWord));

        m_Label_Free = FindChild<UILabel>("Label_Free");
        m_Label_Cost = FindChild<UILabel>("Label_Cost");


        // A name equal to the account ID as text, such as name "1234" for ID 1234, keeps the
        // prefab's label setup. Any other name hides the free label and shows the cost label.
        if (Singleton<CharacterDataMgr>.Instance.GetName() != Singleton<CharacterDataMgr>.Instance.GetAccountID().ToString())
        {
            m_Label_Free.gameObject.SetActive(false);
            m_Label_Cost.gameObject.SetActive(true);
        }

    }

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }


    public override void Show()
    {
        base.Show();

        ShowBlur();
    }

    public static string GetUIName_Impl()
    {
        return "TownUI/SystemSetChangeNameUI";
    }

    void OnInputChanged_FiltWord()
    {
        string sInput = null;
        // The out value replaces the field only when ToValid returns true. Otherwise the typed
        // text stays as it is.
        if (WordFilter.ToValid(m_NickName.value, out sInput))
        {
            Log.Assert(sInput != null);
            m_NickName.value = sInput;
        }
 
    }


    /// <summary>
    /// bCancel goes straight to ShowChangeNameStory2. Both close paths in this class pass true.
    /// </summary>
    public void DoClose(bool bCancel)
    {
        UISystem.DestroyUI<SystemSetChangeNameUI>();
        TownCmdMrg.Instance.RemoveCmd(TownCmdMrg.PriorityEnum.ChangeNameUI);
        ChangeNameGuideMgr.ShowChangeNameStory2(bCancel);

    }

    void OnCloseUI(GameObject go)
    {
        DoClose(true);
      
    }

    void OnClick_OK(GameObject go)
    {

        string sNickName = m_NickName.value;

        // Only LoginErr_Normal sends the request. This handler does not close the dialog after
        // sending.
        LoginErr iUseRet = LogInUI.JudgeNameSpeChar(sNickName);

        if (iUseRet == LoginErr.LoginErr_Normal)
        {
            SeCL_ChangeName msg = new SeCL_ChangeName();
            msg.acName = sNickName;
            NetWork.Instance.SendProtocol(msg);
        }
        else
        {
            // The field is cleared before the error is shown. An unexpected code returns through
            // the default case with the field empty and no tip.
            m_NickName.value = string.Empty;

            //// 输入名字不合法的提示
            string szErrShow = string.Empty;
            switch (iUseRet)
            {
                case LoginErr.LoginErr_Length:
                    szErrShow = LoginDes.m_szNameLengthErr;
                    break;
                case LoginErr.LoginErr_BannedChar:
                    szErrShow = LoginDes.m_szNameBannedErr;
                    break;
                case LoginErr.LoginErr_SpeChar:
                    szErrShow = LoginDes.m_szNameSpeCharErr;
                    break;
                case LoginErr.LoginErr_Short:
                    szErrShow = LoginDes.m_szNameShortErr;
                    break;
                default:
                    Log.Debug("这个不可能出现");
                    return;

            }
            TextTip.Instance.ShowTextTips(szErrShow);
        }





    }

    void OnClick_Cancel(GameObject go)
    {
        DoClose(true);
    }



    void OnClick_Rand(GameObject go)
    {



        int l_iRashnameInfoSize = StaticData.KRandnameInfo.GetSize();
        // Random.Range(int, int) excludes the upper bound, so each index falls in 0..size-1. The
        // two draws are independent and may pick the same row.
        int l_iRashnameInfo_index = UnityEngine.Random.Range(0, l_iRashnameInfoSize);
        int l_iRashnameInfo_index_second = UnityEngine.Random.Range(0, l_iRashnameInfoSize);



        Randname l_pRandname_first = StaticData.KRandnameInfo.At(l_iRashnameInfo_index);
        Randname l_pRandname_second = StaticData.KRandnameInfo.At(l_iRashnameInfo_index_second);


        // If the draws give 3 and 7, the name is row 3's family name followed by row 7's first
        // name.
        m_NickName.value = l_pRandname_first.sFamilyName + l_pRandname_second.sFirstName;

    }
}
