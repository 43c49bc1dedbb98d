/*
 * Builds a screen that picks sciences, with one column per entry in the player's unit science
 * data, and sends the chosen science to game logic. Item cells are cloned from a template and
 * placed according to their index. FirstInit builds the grid once. Show reloads every cell from
 * the tables and fills the unit header icons and names, and Breath reapplies each cell's state on
 * every call. Clicking an affordable, selectable cell sends a packed column and index. The close
 * button and the masking background both destroy the UI after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using Logic;
using Table;
using UnityEngine;

public class ScienceSetting : UIBase
{
    public static string GetUIName_Impl()
    {
        return "GameUI/ScienceSettingUI";
    }

    /// <summary>
    /// Show fills this many unit headers, while FirstInit looks up s_MaxItemNum header slots.
    /// </summary>
    const int s_MaxLine = 3;

    private GameObject m_ScienceRoot;
    private UISlider m_EnergySlider;

    private UILabel m_TipLabel;
    private UILabel m_PointLabel;
    private GameObject m_IconTemplate;
    private GameObject m_MaskingBg = null;

    int m_EnergyValue;
    int m_UsePoint;
    List<UISprite> m_SpUnitList = new List<UISprite>();
    List<UILabel> m_UnitList = new List<UILabel>();
    List<UISprite> m_spUnitBg = new List<UISprite>();

    private UIButton m_CloseScienceListBtn;
    const int s_MaxItemNum = 4;

    /// <summary>
    /// Keys are the column indexes 0 to n-1 in the order FirstInit adds them, which lets Show index
    /// the dictionary by i from 0 to Count.
    /// </summary>
    Dictionary<int, List<ScienceItem>> m_ScienceList = new Dictionary<int, List<ScienceItem>>();
    /// <summary>
    /// Keys below this value are plain rows. At or above it, the tens give the row and the ones
    /// choose the left side (0 to 4) or the right side (5 to 9).
    /// </summary>
    const int s_MaxSelectNum = 10;

    private enum ScienceState
    {
        Science_CanUse,
        Science_InCD,
    }

    public override void FirstInit(params object[] arg)
    {
        m_IconTemplate = UISystem.FindChild(this.gameObject, "IconTemplate").gameObject;

        m_PointLabel = UISystem.FindChild<UILabel>(this.gameObject, "resetPoints");
        m_PointLabel.text = string.Empty;
        for (int i = 0; i < s_MaxItemNum; ++i)
        {
            UISprite sp = UISystem.FindChild<UISprite>(this.gameObject, "UnitRoot/UnitItem" + i + "/Icon");
            UISprite back = UISystem.FindChild<UISprite>(this.gameObject, "UnitRoot/UnitItem" + i + "/BG");

            UILabel label = UISystem.FindChild<UILabel>(this.gameObject, "UnitRoot/UnitItem" + i + "/Name");

            // A slot with no icon is skipped entirely, so the three lists stay aligned but can be
            // shorter than s_MaxItemNum.
            if (sp == null)
            {
                Log.Error("cant find UnitRoot/UnitItem " + i);
                continue;
            }

            m_SpUnitList.Add(sp);
            m_UnitList.Add(label);
            m_spUnitBg.Add(back);
        }

        for (int j = 0; j < BeMain.KLogicMain.ICurPlayerAllUnitScience.Count; ++j)
        {
            bool bigger = false;
            List<ScienceItem> tmpList = new List<ScienceItem>();

            foreach (KeyValuePair<int,FeatureData> info in BeMain.KLogicMain.ICurPlayerAllUnitScience[j])
            {
                // For plain rows, y = -(key - 1) * 120 - 136, so key 1 sits at -136 and key 3 at
                // -376.
                if (info.Key < s_MaxSelectNum)
                {
                    GameObject item = UnityEngine.Object.Instantiate(m_IconTemplate) as GameObject;
                    UIEventListener.Get(item).onClick = OnClickScienceItem;
                    ScienceItem sci = item.GetComponent<ScienceItem>();
                    item.name = info.Key.ToString();

                    // A cell with a nonzero science id is parented under the last header slot
                    // instead of its own column's slot, though its Column is still j.
                    if (info.Value.uScienceID != 0)
                    {
                        sci.Column = j;
                        item.transform.parent = m_SpUnitList[m_SpUnitList.Count - 1].transform.parent;
                    }
                    else
                    {
                        sci.Column = j;
                        item.transform.parent = m_SpUnitList[j].transform.parent;
                    }
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = new Vector3(0, -(info.Key - 1) * 120 - 136, 0);
                    sci.Line = info.Key;
                    sci.Data = info.Value;
                    sci.UnitPos = Enum_UnitPos.Enum_Middle;
                    sci.Init();
                    tmpList.Add(sci);
                }
                else
                {
                    bigger = true;
                    GameObject item = UnityEngine.Object.Instantiate(m_IconTemplate) as GameObject;
                    UIEventListener.Get(item).onClick = OnClickScienceItem;
                    ScienceItem ici = item.GetComponent<ScienceItem>();
                    item.name = info.Key.ToString();

                    item.transform.parent = m_SpUnitList[j].transform.parent;
                    item.transform.localScale = Vector3.one;
                    ici.Column = j;
                    ici.Data = info.Value;
                    ici.Line = info.Key;

                    // For key 23, flat is 3, which gives Left and y = -(2 - 1) * 120 - 136 = -256.
                    // Key 27 gives Right at the same y.
                    int flat = info.Key % s_MaxSelectNum;
                    if (flat >= 0 && flat <= 4)
                    {
                        ici.UnitPos = Enum_UnitPos.Enum_Left;
                        item.transform.localPosition = new Vector3(0, -(info.Key / s_MaxSelectNum - 1) * 120 - 136, 0);
                    }
                    else
                    {
                        item.transform.localPosition = new Vector3(0, -(info.Key / s_MaxSelectNum - 1) * 120 - 136, 0);
                        ici.UnitPos = Enum_UnitPos.Enum_Right;
                    }
                    ici.Init();
                    tmpList.Add(ici);
                }
            }
            m_ScienceList.Add(j, tmpList);

            // A column that contains any split cells gets a wider background, and all its cells
            // are placed again.
            if (bigger == true)
            {
                m_spUnitBg[j].width = 220;
                for (int i = 0; i < tmpList.Count; ++i)
                {
                    if (tmpList[i].Data.iIdx < s_MaxSelectNum)
                    {
                        tmpList[i].transform.localPosition = new Vector3(0, tmpList[i].transform.localPosition.y, 0);
                    }
                    else
                    {
                        // This uses iIdx rather than the key. For iIdx 27, poss becomes 7 - 5 = 2
                        // and flat is 2, so y = -(2 + 2) * 120 - 136 = -616, and x is the numeric
                        // value of UnitPos minus 1, times 41, plus 5.
                        int poss = tmpList[i].Data.iIdx % s_MaxSelectNum;
                        int flat = tmpList[i].Data.iIdx / s_MaxSelectNum;
                        if (poss >= 5)
                        {
                            poss = poss - 5;
                        }
                        tmpList[i].transform.localPosition = new Vector3((((int)tmpList[i].UnitPos - 1) * 41) + 5, -(flat + poss) * 120 - 136, 0);
                    }
                }
            }
        }
        // Lays out the header slots left to right: each center equals the previous center plus
        // both half widths plus a 26 gap, so widths 220 and 100 give a step of 110 + 50 + 26 =
        // 186.
        for (int i = 1; i < m_spUnitBg.Count; ++i)
        {
            m_spUnitBg[i].transform.parent.localPosition = new Vector3(m_spUnitBg[i - 1].transform.parent.localPosition.x + (m_spUnitBg[i - 1].width / 2) + m_spUnitBg[i].width / 2 + 26, m_spUnitBg[i - 1].transform.parent.localPosition.y, 0);
        }
        // The template is hidden only after cloning, so the clones were made while it was active.
        m_IconTemplate.SetActive(false);
        GameObject closeBtn = UISystem.FindChildInGameObject(this.gameObject, "CloseBtn").gameObject;
        UIEventListener.Get(closeBtn).onClick = ClickCloseScienceListBtn;

        m_TipLabel = UISystem.FindChild<UILabel>(this.gameObject, "DescLabel");
        m_TipLabel.text = string.Empty;

        m_MaskingBg = FindChild("MaskingBg");
        UIEventListener.Get(m_MaskingBg).onClick = ClickCloseScienceListBtn;
    }

    private void SelectScience(ScienceItem item)
    {
        // The column goes in the upper 16 bits and the index in the lower bits: column 2 with
        // index 5 gives 131072 + 5 = 131077. An index of 65536 or more would spill into the column
        // bits.
        int line = item.Column<<16;
        int idx =item.Data.iIdx | line;
        GeMain.Instance.SendChooseUnitScience(GeMain.Instance.iPvpLocalID, idx );
		GuideEventMgr.FinishSelectFirstScience ();
    }

    IEnumerator DelayDestroyUI()
    {
        // The destroy waits 0.05 seconds through a coroutine on this object.
        yield return new WaitForSeconds(0.05f);
        UISystem.DestroyUI<ScienceSetting>();
    }

	void OnClickScienceItem(GameObject go)
	{
		m_UsePoint = 0;//重置为0
		if (go != null)
		{
			ScienceItem item = go.GetComponent<ScienceItem>();
			if (item != null)
			{
				if (item.Data.bCanSelect)
				{
					// This uses the same affordability test as the cell's red or white price
					// label, so a red price means the click only shows a tip.
					if (item.GoldNum <= Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney)
					{
						SelectScience(item);
					}
					else
					{
						TextTip.Instance.ShowTextTips("魔晶不足");
					}
				}
			}
		}
	}	

    private void SetDescText(string text)
    {
        if (m_TipLabel != null)
        {
            m_TipLabel.text = text;
        }
    }
    private void SetTip(int line, int col)
    {
    }

    public override void Show()
    {
        base.Show();
        // Indexing by i works because FirstInit adds keys 0 to Count-1 in order.
        for(int i=0;i<m_ScienceList.Count;++i)
        {
            if(m_ScienceList[i]!=null)
            {
                for(int j=0;j<m_ScienceList[i].Count;++j)
                {
                    m_ScienceList[i][j].SetItemInfo();
                }
            }
        }
        for (int i = 0; i < s_MaxLine; ++i)
        {
            // Only the first three player cards are read, and an icon is set only when a matching
            // header slot was found.
            int unitID = BeMain.KLogicMain.KCurPlayerCard[i].iUnitTypeID;
            Table.Unit unitData = Logic.StaticData.KUnitTableInfo.Get(unitID);
            if (unitData != null)
            {
                if (i < m_SpUnitList.Count)
                {
                    m_SpUnitList[i].spriteName = unitData.sIcon;
                }
                m_UnitList[i].text = unitData.sName;
            }
            else
            {
                 // A unit with no table row has its whole header slot hidden.
                 m_UnitList[i].transform.parent.gameObject.SetActive(false);
            }
        }

        GuideEventMgr.ClickFirstScience();
    }

    public override void Breath()
    {
        base.Breath();
        // Each Breath call reapplies tint, selection mark and price for every cell.
        foreach (KeyValuePair<int,List<ScienceItem>> info in m_ScienceList)
        {
            if (info.Value != null)
            {
                for(int i=0;i< info.Value.Count;++i)
                {
                    info.Value[i].UpdateItemInfo();
                }
            }
        }
    }

    private void SetPointLabel()
    {
    }

    void ClickCloseScienceListBtn(GameObject go)
    {
        StartCoroutine(DelayDestroyUI());
    }
}
