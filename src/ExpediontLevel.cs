/*
 * Drives one level button on the expedition map. InitLevel must run first: it stores the map ID
 * and index, finds the label, button and arrow child, and fills the label from the barrier table.
 * The map then switches the button between the disabled, normal and passed states. OnClick records
 * the selection in the shared managers before it opens the task description UI.
 */
using System.Collections.Generic;
using UnityEngine;
using Client;
using Table;

public class ExpediontLevel : UIBase
{
	uint m_MapID;

    int m_Index;

	UILabel m_Namelabel;
		
	UIButton m_Btn;
		
	GameObject Arrows;

    private List<string> ltCloudSprit = new List<string>(){"cloud_1","cloud_2","cloud_3"};

    private string m_PassIconSpringName = "button_yz_tongguan_n";

    public uint Level
    {
        get { return m_MapID; }
    }

    public int MIndex
    {
        get { return m_Index; }
    }

    public void OnClick()
    {
        // A click does nothing when the PVP match manager refuses entry for levels.
        if (!PvpMatchMgr.Instance.JudgeCanEnter(PvpMatchMgr.TipsType.LEVEL))
        {
            return;
        }

        // The indexer throws if the map ID has no entry in the pass dictionary, so each shown map
        // needs one. A passed level shows a tip that won levels cannot be challenged again.
        if (Singleton<ExpeditionMgr>.Instance.Data.DicLevelPass[m_MapID])
        {
            TextTip.Instance.ShowTextTips("挑战胜利的关卡无法继续挑战！");
            return;
        }

        ShowLevelInfo();
        // The current map and index in ExpeditionMgr are updated only while the expedition UI
        // exists. The level ID in LevelDataMgr is set in either case.
        if (UISystem.IsUIExist<ExpeditionUI>())
        {
            Singleton<ExpeditionMgr>.Instance.SetCurrentMapID(m_MapID);
            Singleton<ExpeditionMgr>.Instance.ICurrentLevelIndex = m_Index;
        }
        UISystem.ShowUI<TaskDescriptionUI>();
    }
    
	/// <summary>
	/// 查看关卡信息
	/// </summary>
	void ShowLevelInfo()
	{
        Singleton<LevelDataMgr>.Instance.ICurLevelID = (int)Level;
    }

	/// <summary>
	/// 初始化关卡
	/// </summary>
	public void InitLevel( int index = 0 , uint mapId = 101 )
	{
        // Only uint.MaxValue is refused. Any other ID, including the default, is later looked up
        // in the barrier table.
        if (mapId == uint.MaxValue)
        {
            Log.Error("mapId非法");
            return;
        }
        m_MapID = mapId;
        m_Index = index;
		m_Namelabel = FindChild<UILabel>("Label");
		m_Btn = gameObject.GetComponent<UIButton>();
		Arrows = FindChild( gameObject,"Arrows" );
		// The arrow starts hidden. The map shows it only on the open level.
		Arrows.SetActive(false);
		SetLevelLabelInfoAndPos ();
	}

    /// <summary>
    /// 设定关卡文字信息
    /// </summary>
    void SetLevelLabelInfoAndPos()
    {
        Table.Barrier kData = Logic.StaticData.KBarrierTableInfo.Get(Level);
        m_Namelabel.text = kData.sMapName;
    }

    /// <summary>
    /// 显示箭头
    /// </summary>
    public void ShowArrows()
    {
        Arrows.SetActive(true);
    }

    /// <summary>
    /// 关闭箭头
    /// </summary>
    void HideArrows()
    {
        Arrows.SetActive(false);
    }

    /// <summary>
    /// 展开PVE信息
    /// </summary>
    public void ShowPVEInfo()
    {
        var a = Level;
    }


    /// <summary>
    /// 设定不可点击
    /// </summary>
    void SetCantClick()
    {
        m_Btn.isEnabled = false;
        m_Btn.enabled = false;
        m_Btn.SetState(UIButtonColor.State.Disabled, true);
    }
   
    /// <summary>
    /// 设定关卡为不可选择
    /// </summary>
    public void SetLevelDisable()
    {
        SetCantClick();
        HideArrows();
    }
    /// <summary>
    /// 设定关卡为正常
    /// </summary>
    public void SetLevelNormal()
    {
        m_Btn.isEnabled = true;
        m_Btn.enabled = true;
        m_Btn.SetState(UIButtonColor.State.Normal, true);
        // A sprite is added when missing, so the depth change in RemoveCloud always has a sprite
        // to act on.
        if (gameObject.GetComponent<UISprite>() == null)
        {
            gameObject.AddComponent<UISprite>();
        }
        RemoveCloud();
        HideArrows();
    }
    /// <summary>
    /// 设定关卡为已通关
    /// </summary>
    public void SetLevelPass()
    {
        // The passed state builds on the normal state, so the button stays clickable, and OnClick
        // then blocks the challenge with a tip.
        SetLevelNormal();

        m_Btn.normalSprite = m_PassIconSpringName;
        m_Btn.pressedSprite = m_PassIconSpringName;
    }

    /// <summary>
    /// 设定可否拖动
    /// </summary>
    /// <param name="bDrag"></param>
    public void SetDragEnable(bool bDrag)
    {
        if (gameObject.GetComponent<UIDragScrollView>() != null)
        {
            gameObject.GetComponent<UIDragScrollView>().enabled = bDrag;
        }
    }

    /// <summary>
    /// 重设云块位置
    /// </summary>
    /// <param name="spCloud"></param>
    void ResetCloudPosition( UISprite spCloud )
    {
        int iMapHeigh = UISystem.GetUI<ExpeditionUI>().MapHeight;
        // Mirrors the cloud across the level's origin when the summed Y reaches past half the map
        // height. For example, with map height 768, level y 300, cloud y 100 and cloud height 60:
        // 300+100+30=430 > 384, so the cloud moves to y -130.
        if (Mathf.Abs(spCloud.transform.localPosition.y + transform.localPosition.y + spCloud.height / 2) > iMapHeigh / 2)
        {
            spCloud.transform.localPosition = new Vector3(spCloud.transform.localPosition.x, -spCloud.transform.localPosition.y - spCloud.height / 2, spCloud.transform.localPosition.z);
        }
    }

    /// <summary>
    /// 去除云块
    /// </summary>
    public void RemoveCloud()
    {
        if (gameObject.GetComponent<UISprite>())
        {
            gameObject.GetComponent<UISprite>().depth = 15;
        }
        Transform CloudLeft = transform.Find("Cloud1");
        if (CloudLeft)
        {
            // DestroyImmediate removes the child at once, so a later Find in the same frame no
            // longer returns it.
            DestroyImmediate(CloudLeft.gameObject);
        }
        Transform CloudRight = transform.Find("Cloud2");
        if (CloudRight)
        {
            DestroyImmediate(CloudRight.gameObject);
        }
    }
}
