/*
 * Intro UI that steps through five screens selected by an index. Initialization finds the child
 * widgets and shows the first screen; each skip click advances m_iIndex and shows the matching
 * step. Breath re-runs the current step whenever kGameTimer exists and has passed. Clicking past
 * index 3 reaches FinalStep, which closes the UI and calls SkipGuideUI.NotSkipGuide.
 */
using UnityEngine;
using DG.Tweening;

public class StartAnimationUI : UIBase {

    public enum Setp
    {
        First,
        Second,
        Third,
        FourTh,
        Fifth,
    }

    public Texture kTextureArray;

    UITexture m_kTexture;
    UIButton m_kSkipBtn;
    GameObject m_StartLabel;
    UILabel m_kSkipLb;
    UILabel m_kTipsLabel;
    
    GameObject m_Guide_1;
    GameObject m_Guide_2;
    GameObject m_Guide_3;

    GameTimer kGameTimer;

    Setp kSetp;

    /// <summary>
    /// Current step, from 0 to 4; only SkipAnimation changes it.
    /// </summary>
    int m_iIndex = 0;

    public static string GetUIName_Impl()
    {
        return "TownUI/StartAnimationUI";
    }

    /// <summary>
    /// FirstInit goes through Initialization, so Init finds the children before FirstStep uses
    /// them.
    /// </summary>
    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    protected override void Init()
    {
        m_kTexture = FindChild<UITexture>("ShowTexture");

        m_kSkipBtn = FindChild<UIButton>("SkipBtn");
        UIEventListener.Get(m_kSkipBtn.gameObject).onClick = SkipAnimation;

        m_StartLabel = FindChild("StartLabel");

        m_kSkipLb = FindChild<UILabel>("SkipLabel");

        m_kTipsLabel = FindChild<UILabel>("TipsLabel");
        m_Guide_1 = FindChild("Guide_1");
        m_Guide_2 = FindChild("Guide_2");
        m_Guide_3 = FindChild("Guide_3");
    }

    public override void Initialization()
    {
        Init();
        FirstStep();
    }

    public override void Breath()
    {
        if (kGameTimer != null && kGameTimer.IsPassed())
        {
            StartPlayAnimation();
            kGameTimer.Reset();
        }
    }

    void StartFirst()
    {
        FirstStep();
    }

    void StartPlayAnimation()
    {
        // Indexes 2 and 3 share ThirdStep with arguments 1 and 2; any value outside 0 to 4 does
        // nothing.
        switch (m_iIndex)
        {
            case 0:
                FirstStep();
                break;
            case 1:
                SecondStep();
                break;
            case 2:
                ThirdStep(1);
                break;
            case 3:
                ThirdStep(2);
                break;
            case 4:
                FinalStep();
                break;
        }
    }

    void FirstStep()
    {
        m_StartLabel.SetActive(true);
        m_kSkipLb.gameObject.SetActive(true);
        m_kTipsLabel.gameObject.SetActive(false);
    }

    void SecondStep()
    {
        m_Guide_1.gameObject.SetActive(true);
        m_StartLabel.SetActive(false);
    }

    /// <summary>
    /// The texture is assigned at both substeps but only made visible at the second.
    /// </summary>
    void ThirdStep(int iIndex)
    {
        m_kTexture.mainTexture = kTextureArray;

        if (iIndex == 1)
        {
            m_Guide_1.gameObject.SetActive(false);
            m_Guide_2.gameObject.SetActive(true);
        }

        if (iIndex == 2)
        {
            m_kTexture.gameObject.SetActive(true);
            m_Guide_1.gameObject.SetActive(false);
            m_Guide_2.gameObject.SetActive(false);
            m_Guide_3.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reached with m_iIndex already 4, so SkipAnimation takes its closing branch.
    /// </summary>
    void FinalStep() 
    {
        SkipAnimation(this.gameObject);
    }

    /// <summary>
    /// From index 3 a click raises it to 4 and runs FinalStep, which calls back here and closes the
    /// UI at once, so the fifth step never stays on screen.
    /// </summary>
    public void SkipAnimation(GameObject go)
    {
        if(m_iIndex != 4)
        {
            m_iIndex++;
            StartPlayAnimation();
        }
        else
        {
            UISystem.DestroyUI<StartAnimationUI>();
            SkipGuideUI.NotSkipGuide();
        }        
    }
}
