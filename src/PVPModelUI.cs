/*
 * Fills a PVP panel when it starts: it finds its child widgets by name, makes the close button and
 * mask background hide the panel, then builds the world ranking list and shows the player's score,
 * name and tier. Ranking rows are cloned from a template object, which is hidden once cloning is
 * done. The tier comes from scanning a static table of score lower bounds.
 */
using System.Xml.Serialization;
using UnityEngine;
using Logic;

public class PVPModelUI : MonoBehaviour 
{
	
	private UIButton m_Close_BTN;
	private GameObject m_PlayerRanking;
	private GameObject m_WorldRankRoot;
	private UIGrid m_ThoeWorldGrid;
    // 遮罩层
    private GameObject m_MaskBg;

	//玩家信息
	private	UISprite m_PlayerDanIcon;
	private	UILabel m_PlayerIntegralLabel;
	private	UILabel m_PVPWinCountLabel;
	private	UILabel m_PVPWinRateLabel;
	private	UILabel m_PlayerNameLabel;
	private	UILabel m_PlayerVIPLevelLabel;
	private	UISprite m_PlayerDanLevelIcon;
	public void Start () 
	{	
		
		m_Close_BTN= UISystem.FindChildInGameObject<UIButton>(gameObject,"BTN_Close");
		m_PlayerRanking	= UISystem.FindChildInGameObject(gameObject,"PlayerRankingInfo");
		// m_WorldRankRoot and m_ThoeWorldGrid come from the same child, one used as the rows'
		// parent and the other as its grid component.
		m_WorldRankRoot	= UISystem.FindChildInGameObject(gameObject,"ThoeWorldGrid");
		m_ThoeWorldGrid	= UISystem.FindChildInGameObject<UIGrid>(gameObject,"ThoeWorldGrid");

		m_PlayerDanIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "PlayerDanIcon");
		m_PlayerIntegralLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "PlayerIntegralLabel");
		m_PVPWinCountLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "PVPWinCountLabel");
		m_PVPWinRateLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "PVPWinRateLabel");
		m_PlayerNameLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "PlayerNameLabel");
		m_PlayerVIPLevelLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "PlayerVIPLevelLabel");
		m_PlayerDanLevelIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "PlayerDanLevelIcon");

		m_Close_BTN.ButtonSound ="UISound/Close";
		UIEventListener.Get(m_Close_BTN.gameObject).onClick= CloseUI;
        
        m_MaskBg = UISystem.FindChildInGameObject(gameObject, "MaskingBG");
        UIEventListener.Get(m_MaskBg.gameObject).onClick = CloseUI;

		// Init runs only after every lookup above, because both of its steps write to these
		// widgets.
		Init ();
	}

	/// <summary>
    /// 界面初始化
    /// </summary>
    protected void Init()
    {

		InitWorldRanking();//世界排行榜

		SetPlayerPVPInfo();//玩家PVP信息
    }


	void CloseUI(GameObject go)
	{
	
		// The panel is only deactivated, not destroyed, so Unity will not run Start again if it is
		// shown later.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 初始化世界排行榜
	/// </summary>
	void InitWorldRanking()
	{	
		// Removing the old rows first keeps repeated calls from stacking duplicate entries.
		m_ThoeWorldGrid.RemoveAllChild(m_WorldRankRoot.transform);
		int size = PVPRankDataMrg.Instance.PVPTopListData.Count;
		// The list is capped at 20 rows, so 35 entries give rows 0 to 19.
		if(size > 20)//大于20个默认显示前20位置
			size = 20;
		for(int i=0;i<size;i++)
		{
			GameObject listItem = (GameObject)GameObject.Instantiate(m_PlayerRanking);
			listItem.name = "battleArray" + i;
			listItem.transform.parent = m_WorldRankRoot.transform;
			listItem.transform.localScale = Vector3.one;
			PVPRanking rank  = listItem.GetComponent<PVPRanking>();
			if (rank != null) {
				// Each row gets its zero-based index and the matching entry, and only rows with a
				// PVPRanking component join the grid.
				rank.Init(i,PVPRankDataMrg.Instance.PVPTopListData[i]);
				m_ThoeWorldGrid.AddChild(listItem.transform);
			}
			if(i+1 == size)//最后一个不显示小横条
			{
				rank.HideLine();
			}
		}
		// The template is hidden after the loop so it does not appear as an extra row.
		m_PlayerRanking.SetActive (false);
	}

	/// <summary>
    /// 玩家PVP信息
    /// </summary>
	void SetPlayerPVPInfo()
	{
		int PVPWin = CharacterDataMgr.Instance.GetPvpWin (11u);
		int PVPLose =CharacterDataMgr.Instance.GetPvpLose (11u); 

		m_PlayerIntegralLabel.text = CharacterDataMgr.Instance.GetPvpExp (11u).ToString();
		m_PlayerNameLabel.text = CharacterDataMgr.Instance.GetName();
		// The first tier whose lower bound is above the score ends the search, and the tier before
		// it is shown. With bounds 0, 100 and 200, a score of 150 stops at i=2 and shows tier 1.
		for(int i=0; i< StaticData.KPVPRankTableInfo.GetSize(); i++)
		{
			if(CharacterDataMgr.Instance.GetPvpExp(11u) < StaticData.KPVPRankTableInfo.At(i).iScoreBottom)
			{
				if(i-1 >= 0)
				{
					m_PlayerDanIcon.spriteName = StaticData.KPVPRankTableInfo.At(i-1).sRankNumIcon;
					m_PlayerDanLevelIcon.spriteName = StaticData.KPVPRankTableInfo.At(i-1).iRankLevel.ToString();
					break;
				}
				else if(i == 0)
				{
					m_PlayerDanIcon.spriteName = StaticData.KPVPRankTableInfo.At(i).sRankNumIcon;
					// A score below the first tier's lower bound shows that tier's icon with level
					// "0".
					m_PlayerDanLevelIcon.spriteName = "0";
					break;
				}

			}
			// This is reached only if the loop never broke, so a score at or above the last bound
			// (250 in the example) shows the last tier.
			if(i+1 == StaticData.KPVPRankTableInfo.GetSize() && CharacterDataMgr.Instance.GetPvpExp(11u) >= StaticData.KPVPRankTableInfo.At(i).iScoreBottom)
			{
				   
					m_PlayerDanIcon.spriteName = StaticData.KPVPRankTableInfo.At(i).sRankNumIcon;
					m_PlayerDanLevelIcon.spriteName = StaticData.KPVPRankTableInfo.At(i).iRankLevel.ToString();
				
			}
		}
		
	}

}
