/*
 * Shows a gold amount as one digit sprite per array slot, with index 0 as the ones digit, and
 * plays a scale tween on digits from index 2 upward when they increase.
 */
using UnityEngine;
using System.Collections.Generic;


public class UpdateGold : MonoBehaviour {

    public UISprite[] goldSprite;
    public UISprite[] AddGoldSprite;
    public GameObject goldLabel;

    Dictionary<int, int> m_GoldDic = new Dictionary<int, int>();
    public void UpdateShowGold( int gold )
    {      
        for (int i = 0; i < goldSprite.Length; i++)
        {
            if (!m_GoldDic.ContainsKey(i))
            {
                m_GoldDic[i] = 0;
            }
            if (i > 1 && m_GoldDic[i] < (gold / (int)Mathf.Pow(10, i) % 10))
            {
                goldSprite[i].GetComponent<TweenScale>().PlayForward();
                EventDelegate.Add(goldSprite[i].GetComponent<TweenScale>().onFinished, goldSprite[i].GetComponent<TweenScale>().ResetToBeginning);
            }
            m_GoldDic[i] = gold / (int)Mathf.Pow(10, i) % 10;
            // Digit i is gold / 10^i % 10. Leading zero digits are hidden, while the ones digit is
            // always shown: 305 shows 3, 0 and 5, and index 3 is hidden because 305 / 1000 is 0.
            if (m_GoldDic[i] == 0 && (gold / (int)Mathf.Pow(10, i)) == 0)
            {
                goldSprite[i].gameObject.SetActive(false);
            }
            else
            {
                goldSprite[i].spriteName = m_GoldDic[i].ToString();
                goldSprite[i].gameObject.SetActive(true);
            }
        }
        goldSprite[0].gameObject.SetActive(true);
    }
}
