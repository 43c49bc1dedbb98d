/*
 * Builds a grid of cards by cloning a child named "CardTemplate" maxPerPage times under this
 * object and keeping each clone's T component. Later calls are routed to the stored cards by
 * index. Init must run before the setters, which do nothing for indexes at or past the end of the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICardList : MonoBehaviour
{
    private List<UICardBase> m_CardList = new List<UICardBase>();

    public void Init<T>(int iRow, int maxPerPage) where T : UICardBase
    {
        GameObject cardTemplate = UISystem.FindChildInGameObject(gameObject, "CardTemplate");
        if (cardTemplate == null)
        {
            Log.Error("cant find CardTemplate in " + gameObject.name);
        }

        for (int i = 0; i < maxPerPage; ++i)
        {
            GameObject cardObj = (GameObject)GameObject.Instantiate(cardTemplate);
            if (cardObj != null)
            {
                cardObj.transform.parent = gameObject.transform;
                // The column is i mod iRow and the row is i / iRow. Cards are 116 units apart
                // across and 159 units apart downwards. For iRow 4, card 5 lands at column 1, row
                // 1, which gives (-135, 88).
                cardObj.transform.localPosition = new Vector3(-251 + (i - i / iRow * iRow) * 116, 247 + i / iRow * -159, 0);
                cardObj.transform.localScale = Vector3.one;
                cardObj.name = "card" + i;

                // Clones without a T component are still positioned and named, but they are not
                // added to m_CardList, so later indexes shift down.
                T cardBase = cardObj.GetComponent<T>();
                if (cardBase != null)
                {
                    cardBase.Init();
                    m_CardList.Add(cardBase);
                }
            }
        }
        // The template is hidden only after cloning, so the clones keep the active state it had
        // when they were made.
        cardTemplate.SetActive(false);
    }

    public void SetCardInfoByID(int id, int index)
    {
        if (index < m_CardList.Count)
        {
            m_CardList[index].SetCardInfoByID(id);
        }
    }

    public void SetCardVisibleByIndex(int index, bool bShow)
    {
        if (index < m_CardList.Count)
        {
            m_CardList[index].SetVisible(bShow);
        }
    }

    public void SetIcon(int index, string name)
    {
        if (index < m_CardList.Count)
        {
            m_CardList[index].SetIcon(name);
        }
    }

    public void SetSelectVisible(bool bShow, int index)
    {
        if (index < m_CardList.Count)
        {
            m_CardList[index].SetSelectBgVisible(bShow);
        }
    }
}
