//--
//Desc: 加载界面
//--
using System;
using UnityEngine;
using System.Collections.Generic;
using Logic;
using DG.Tweening;

public class LoadingUI : UIBase
{
    public UISlider ProgressBar;
    public UILabel ProgressLabel;
    GameObject m_FollowObj = null;
    private GameObject m_PVP_go = null;
    private GameObject BlueTeam = null;
    private GameObject RedTeam = null;
    private UISprite m_Ture = null;
    /// <summary>
    /// Starts at the invalid value so the first SetLoadBGType call, made from Initialization,
    /// always differs from it and always switches the background children.
    /// </summary>
    private LoadBGType _loadBGType = LoadBGType.LoadBInvalid;

    List<playerInfo> BluePlayer = new List<playerInfo>();		// 红蓝方队员名字列表，gameobject名称用于操作逻辑
    List<playerInfo> RedPlayer = new List<playerInfo>();
    List<playerInfo> m_AllPlayer = new List<playerInfo>();

    private int FriendCount = 3;			// 己方玩家个数
    private int EnemyCount = 3;				// 敌方玩家个数

    public static string GetUIName_Impl()
    {
        return "LoadingUI";
    }

    /// <summary>
    /// Clears the destroy flag, then finds the child widgets; the other methods that use
    /// ProgressBar, m_Ture or m_FollowObj rely on this having run.
    /// </summary>
    public override void FirstInit(params System.Object[] arg)
    {
        m_bDestroy = false;
        Initialization();
    }

    public override void Initialization()
    {
        ProgressBar = this.FindChild<UISlider>("Loading_bg");
        m_Ture = this.FindChild<UISprite>("Ture_Logo");
        m_FollowObj = this.FindChild("Loading_head");
        // Because the stored type starts invalid, this call always activates BG_Common and hides
        // BG_Hero.
        SetLoadBGType(LoadBGType.LoadBGCommon);
    }

    public void SetLogoVisible( bool bShow )
    {
        m_Ture.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Expects a fraction from 0 to 1. At 0.5 the bar value is 0.5, the head moves to x = -380 +
    /// 707 * 0.5 = -26.5 and the label reads "50%". Below 0.05 the head is hidden but still
    /// repositioned.
    /// </summary>
    public void UpdateProgressBar(float iProgress)
    {
        if (null != ProgressBar)
        {
            ProgressBar.value = iProgress;
        }

        if ( null != m_FollowObj )
        {
            if (iProgress < 0.05)
            {
                m_FollowObj.SetActive(false);
            }
            else
            {
                m_FollowObj.SetActive(true);
            }
            m_FollowObj.transform.localPosition = new Vector3(-380f + 707f * iProgress, m_FollowObj.transform.localPosition.y, 0f);
        }

        if ( iProgress == 1 && null != m_FollowObj)
        {
            m_FollowObj.transform.localPosition = new Vector3(-380.0f + 707.0f * iProgress, m_FollowObj.transform.localPosition.y, 0f);
        }

        // The cast truncates rather than rounds, so 0.999 shows "99%" and only exactly 1 shows
        // "100%".
        ProgressLabel.text = (int)(iProgress * 100) + "%";        
    }


    public void HideProgressBar()
    {
        ProgressBar.gameObject.SetActive(false);
    }

    public void SetLoadBGType(LoadBGType loadBGType)
    {
        // A repeated call with the current type does nothing. Types other than common or hero are
        // stored but leave both backgrounds as they were.
        if( _loadBGType != loadBGType)
        {
            _loadBGType = loadBGType;
            switch (loadBGType)
            {
                case LoadBGType.LoadBGCommon:
                {
                    this.FindChild("BG_Hero").SetActive(false);
                    this.FindChild("BG_Common").SetActive(true);
                    break; 
                }
                case LoadBGType.LoadBGHero:
                {
                    this.FindChild("BG_Hero").SetActive(true);
                    this.FindChild("BG_Common").SetActive(false);
                    break;
                }
                default:
                    break;
            }
        }
    }
}
