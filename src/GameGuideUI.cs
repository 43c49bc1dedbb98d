/*
 * Holds a fixed set of guide backdrops, found by child name and kept in a list in Init, where each
 * starts hidden. SetBgName shows exactly one backdrop by position and HideBg hides them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameGuideUI : MonoBehaviour
{
    /// <summary>
    /// Filled in Init in a fixed order, which SetBgName relies on.
    /// </summary>
    List<GameObject> m_GuideList = new List<GameObject>();

    /// <summary>
    /// The order of these additions is the index that SetBgName matches against the enum value.
    /// </summary>
    public void Init()
    {
		GameObject bgObj = UISystem.FindChild(gameObject, "Guide_UB09").gameObject;
		bgObj.SetActive(false);
		m_GuideList.Add(bgObj);

		bgObj = UISystem.FindChild(gameObject, "Guide_UB18").gameObject;
		bgObj.SetActive(false);
		m_GuideList.Add(bgObj);

        bgObj = UISystem.FindChild(gameObject, "Guide_UB03").gameObject;
        bgObj.SetActive(false);
        m_GuideList.Add(bgObj);

        bgObj = UISystem.FindChild(gameObject, "GuideShouHuShou").gameObject;
        bgObj.SetActive(false);
        m_GuideList.Add(bgObj);

        bgObj = UISystem.FindChild(gameObject, "GuideUnitBg").gameObject;
        bgObj.SetActive(false);
        m_GuideList.Add(bgObj);

        bgObj = UISystem.FindChild(gameObject, "GuideUpScience").gameObject;
        bgObj.SetActive(false);
        m_GuideList.Add(bgObj);

        bgObj = UISystem.FindChild(gameObject, "ShowMoJingBg").gameObject;
        bgObj.SetActive(false);
        m_GuideList.Add(bgObj);

        bgObj = UISystem.FindChild(gameObject, "GuideWinBg").gameObject;
        bgObj.SetActive(false);
        m_GuideList.Add(bgObj);
    }

    /// <summary>
    /// Matches the enum's integer value to the list position; a value outside 0 to 7 hides every
    /// backdrop.
    /// </summary>
    public void SetBgName(Enum_GuideBG type)
    {
        for (int i = 0; i < m_GuideList.Count; i++)
        {
            // Objects are only toggled when their state differs, so repeat calls with the same
            // type change nothing.
            if ((int)type == i)
            {
                if (!m_GuideList[i].gameObject.activeInHierarchy)
                    m_GuideList[i].gameObject.SetActive(true);
            }
            else
            {
                if (m_GuideList[i].gameObject.activeInHierarchy)
                    m_GuideList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides every backdrop currently active in the hierarchy.
    /// </summary>
    public void HideBg()
    {
        for (int i = 0; i < m_GuideList.Count; i++)
        {
            if (m_GuideList[i].gameObject.activeInHierarchy)
                m_GuideList[i].gameObject.SetActive(false);
        }
    }
}
