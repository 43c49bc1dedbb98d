/*
 * Builds the expedition map UI. Initialization creates the level array, clones the level template
 * for each map ID from ExpeditionMgr's data, places each clone from the barrier table, and marks
 * it as passed or disabled. It then opens the first unpassed level, records that level's index in
 * ExpeditionMgr, and scrolls the view toward it.
 */
using Table;
using Client;
using UnityEngine;

public class ExpeditionMap : UIBase
{
	ExpediontLevel[] m_ExpediontLevelArray;
			
    GameObject m_ExpediontLevelTemplate;

    GameObject m_LevelParent;
		
	UIScrollView m_ExpeditionMapViewDrag;

    public override void Initialization()
    {
        //数量和分集
        int iLevelCount = Singleton<ExpeditionMgr>.Instance.Data.iLevelCount;
        // The array is created only on the first initialization. Later calls reuse it and replace
        // the level objects slot by slot.
        if (m_ExpediontLevelArray == null)
        {
            m_ExpediontLevelArray = new ExpediontLevel[iLevelCount];
        }
        m_ExpediontLevelTemplate = FindChild("LevelTemplate");
        m_LevelParent = FindChild("ExpeditionMapView");
		m_ExpeditionMapViewDrag = FindChild<UIScrollView>("ExpeditionMapViewDrag");
		SetExpedionLevelInfo();
		SetCurrentLevelInfo();
    }

    void SetExpedionLevelInfo()
    {
        int iTotal = 15;
        for (int i = 0; i < iTotal; i++)
        {
            uint uMapid = Singleton<ExpeditionMgr>.Instance.Data.ltMapID[i];
            //为Level添加Index
            GameObject levelObj = UnityEngine.Object.Instantiate(m_ExpediontLevelTemplate) as GameObject;
            // A level object left in this slot by an earlier initialization is destroyed before
            // the new clone takes its place, so repeated calls do not stack buttons.
            if (m_ExpediontLevelArray[i] != null)
            {
                Object.DestroyImmediate(m_ExpediontLevelArray[i].gameObject);
            }
            m_ExpediontLevelArray[i] = levelObj.GetComponent<ExpediontLevel>();
            m_ExpediontLevelArray[i].InitLevel(i, uMapid);
            levelObj.transform.parent = m_LevelParent.transform;
            levelObj.transform.localScale = Vector3.one;
			// The position comes from the table's map coordinates, with Y shifted up by 150.
			levelObj.transform.localPosition = new Vector3(Logic.StaticData.KBarrierTableInfo.Get(uMapid).iMapXPos, Logic.StaticData.KBarrierTableInfo.Get(uMapid).iMapYPos + 150, 0);
			levelObj.gameObject.name = "Level" + i;

            levelObj.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
			
			//初始化level状态
			if (Singleton<ExpeditionMgr>.Instance.Data.DicLevelPass[uMapid])
            {
				m_ExpediontLevelArray[i].SetLevelPass();
			}
			else
			{
				m_ExpediontLevelArray[i].SetLevelDisable();
            }
        }
    }
	
	void SetCurrentLevelInfo()
	{
        for (int i = 0; i < Singleton<ExpeditionMgr>.Instance.Data.iLevelCount; i++)
        {
			//找到已开启未通关的关卡
            uint uMapid = Singleton<ExpeditionMgr>.Instance.Data.ltMapID[i];
			// Only the first unpassed level is opened, and the break leaves later levels disabled.
			if (!Singleton<ExpeditionMgr>.Instance.Data.DicLevelPass[uMapid])
            {
				//第一次进入把当前应该开启的 && 现在正在打的关卡
                if (Singleton<ExpeditionMgr>.Instance.ICurrentLevelIndex == -1 || Singleton<ExpeditionMgr>.Instance.ICurrentLevelIndex + 1 == i)
                {
                    Singleton<ExpeditionMgr>.Instance.ICurrentLevelIndex = i;
                }
				m_ExpediontLevelArray[i].SetLevelNormal();
				m_ExpediontLevelArray[i].ShowArrows();
				break;
			}
		}
		// If every level is passed and the index is still -1, the camera is left where it is.
		if (Singleton<ExpeditionMgr>.Instance.ICurrentLevelIndex >= 0)
		{
			SetCameraPosition(Singleton<ExpeditionMgr>.Instance.ICurrentLevelIndex);
		}
	}

	void SetCameraPosition( int iIndex )
	{
		ExpediontLevel kLevel = m_ExpediontLevelArray[iIndex];
		
		// The multiplier grows by one every 30 indices: indices 0 to 29 give 1 and index 30 gives
		// 2. The X limit is the map width times that multiplier, minus 1024.
		int iDevideTotal = ( iIndex / ( 5 * 6 ) + 1 );
		
		float fMaxX = UISystem.GetUI<ExpeditionUI>().MapWidth * iDevideTotal - 1024;
		float fMaxY = UISystem.GetUI<ExpeditionUI>().MapHeight - 768;
		
		int fMinY = 0;

		Vector2 vTopos;
		vTopos = new Vector2();
		//X
		if (kLevel.transform.localPosition.x > fMaxX)
		{
			vTopos.x = fMaxX;
		}
		else if (kLevel.transform.localPosition.x < 0)
		{
			vTopos.x = 0;
		}
		else
		{
			vTopos.x = kLevel.transform.localPosition.x;
		}
		//Y
		if (kLevel.transform.localPosition.y > fMaxY)
		{
			vTopos.y = fMaxY;
		}
		else if (kLevel.transform.localPosition.y < fMinY)
		{
			vTopos.y = fMinY;
		}
		else
		{
			vTopos.y = kLevel.transform.localPosition.y;
		}

        // X is also capped at the scroll view's bounds width minus 1024.
        if (vTopos.x >= m_ExpeditionMapViewDrag.bounds.size.x - 1024)
        {
            vTopos.x = m_ExpeditionMapViewDrag.bounds.size.x - 1024;
        }

		// MoveRelative shifts the content by the negated target from its current position. For
		// example, a target x of 500 moves it 500 units left.
		m_ExpeditionMapViewDrag.MoveRelative( new Vector3( -vTopos.x, -vTopos.y, 0 ) );
	}
}
