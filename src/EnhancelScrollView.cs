using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carousel of a fixed set of items: the left and right buttons turn it by one, the centre page
/// index counts turns (negative after more left turns) and kCenterItemIsChange fires on each turn.
/// </summary>
public class EnhancelScrollView : MonoBehaviour
{
    public static event Action kCenterItemIsChange;

    /// <summary>
    /// Distance between two neighbouring items.
    /// </summary>
    public float fItemSpace = 300.0f;

    private List<EnhanceItem> m_Items = new List<EnhanceItem>();
    private int m_iCenterPageIdex = 0;
    private bool m_bTurnRight = false;

    public bool IsTurnRight
    {
        get { return m_bTurnRight; }
    }

    public int GetCenterPageIdex
    {
        get { return m_iCenterPageIdex; }
    }

    public void AddScrollViewItems(EnhanceItem kItem)
    {
        m_Items.Add(kItem);
    }

    public void Init()
    {
        m_iCenterPageIdex = 0;
        m_bTurnRight = false;
        UpdateItemPos();
    }

    /// <summary>
    /// Turning right moves every item one place left; the leftmost comes round to the right end.
    /// </summary>
    public void OnBtnRightClick()
    {
        if (m_Items.Count == 0)
        {
            return;
        }
        EnhanceItem kFirst = m_Items[0];
        m_Items.RemoveAt(0);
        m_Items.Add(kFirst);
        m_bTurnRight = true;
        m_iCenterPageIdex++;
        OnTurned();
    }

    public void OnBtnLeftClick()
    {
        if (m_Items.Count == 0)
        {
            return;
        }
        EnhanceItem kLast = m_Items[m_Items.Count - 1];
        m_Items.RemoveAt(m_Items.Count - 1);
        m_Items.Insert(0, kLast);
        m_bTurnRight = false;
        m_iCenterPageIdex--;
        OnTurned();
    }

    private void OnTurned()
    {
        UpdateItemPos();
        if (kCenterItemIsChange != null)
        {
            kCenterItemIsChange();
        }
    }

    private void UpdateItemPos()
    {
        int iCenter = m_Items.Count / 2;
        for (int i = 0; i < m_Items.Count; i++)
        {
            m_Items[i].transform.localPosition = new Vector3((i - iCenter) * fItemSpace, 0, 0);
        }
    }
}
