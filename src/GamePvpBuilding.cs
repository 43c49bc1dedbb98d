/*
 * Keeps two rows of building slots, one per side, and updates them as buildings are assigned and
 * hit. Init must run first to fill the rows from child objects. SetBuildID then gives each slot a
 * type ID by position, and UpdateBuidUnitID binds a live unit ID to the slot with a matching type
 * ID. DeleteBuildingIcon and BulidDamage later find a slot by that unit ID. Friend maps to the
 * left row and Enemy to the right.
 */
using Logic;
using System;
using System.Collections.Generic;
using UnityEngine;


public class GamePvpBuilding : MonoBehaviour
{
    private List<BuildInfo> m_LeftBuildList = new List<BuildInfo>();
    private List<BuildInfo> m_RightBuildList = new List<BuildInfo>();

    public void Init()
    {
        // Children Sp_Build0 to Sp_Build3 go to the left row and Sp_Build4 to Sp_Build7 to the
        // right. A missing child is skipped, so later slots move up one index, which shifts the
        // type IDs SetBuildID gives them.
        for (int i = 0; i < 4; i++)
        {
            BuildInfo target = UISystem.FindChild<BuildInfo>(gameObject, "Sp_Build" + i);
            if (target != null)
            {
                target.Init();
                m_LeftBuildList.Add(target);
            }
        }
        for (int i = 4; i < 8; i++)
        {
            BuildInfo target = UISystem.FindChild<BuildInfo>(gameObject, "Sp_Build" + i);
            if (target != null)
            {
                target.Init();
                m_RightBuildList.Add(target);
            }

        }
    }

    public void DeleteBuildingIcon(long iUnitID)
    {
        // Searches the left row, then the right, and changes only the first slot whose UnitID
        // matches; an unknown ID changes nothing.
        for (int i = 0; i < m_LeftBuildList.Count; i++)
        {
            if (m_LeftBuildList[i].UnitID == iUnitID)
            {
                m_LeftBuildList[i].SetIcon("icon_bingyingb_d");
                m_LeftBuildList[i].ShowEffect();
                return;
            }
        }
        for (int i = 0; i < m_RightBuildList.Count; i++)
        {
            if (m_RightBuildList[i].UnitID == iUnitID)
            {
                m_RightBuildList[i].SetIcon("icon_bingyingb_d");
                m_RightBuildList[i].ShowEffect();
                return;
            }
        }
    }

    public void BulidDamage(long iUnitID)
    {
        for (int i = 0; i < m_LeftBuildList.Count; i++)
        {
            if (m_LeftBuildList[i].UnitID == iUnitID)
            {
                m_LeftBuildList[i].SetAlpha();
                return;
            }
        }
        for (int i = 0; i < m_RightBuildList.Count; i++)
        {
            if (m_RightBuildList[i].UnitID == iUnitID)
            {
                m_RightBuildList[i].SetAlpha();
                return;
            }
        }
    }

    /// <summary>
    /// Type IDs are given by list position: with three IDs and four slots the fourth slot keeps its
    /// old type, and IDs past the row's end are dropped. A camp value other than Friend or Enemy
    /// does nothing.
    /// </summary>
    public void SetBuildID(int icamp, List<int> m_TypeID)
    {
        if (icamp == (int)UnitType.Friend)
        {
            for (int i = 0; i < m_TypeID.Count; i++)
            {
                if (i < m_LeftBuildList.Count)
                {
                    m_LeftBuildList[i].TypeID = m_TypeID[i];
                }
            }
        }
        else if (icamp == (int)UnitType.Enemy)
        {
            for (int i = 0; i < m_TypeID.Count; i++)
            {
                if (i < m_RightBuildList.Count)
                {
                    m_RightBuildList[i].TypeID = m_TypeID[i];
                }
            }
        }
    }

    public void UpdateBuidUnitID(int icamp, long UnitID, int typeID)
    {
        if (icamp == (int)UnitType.Friend)
        {
            for (int i = 0; i < m_LeftBuildList.Count; i++)
            {
                if (m_LeftBuildList[i].TypeID == typeID)
                {
                    m_LeftBuildList[i].UnitID = UnitID;
                    break;
                }
            }
        }
        else if (icamp == (int)UnitType.Enemy)
        {
            // This loop has no break, so every enemy slot with this type ID receives the unit ID,
            // while the Friend loop stops at the first match.
            for (int i = 0; i < m_RightBuildList.Count; i++)
            {
                if (m_RightBuildList[i].TypeID == typeID)
                {
                    m_RightBuildList[i].UnitID = UnitID;
                }
            }
        }
    }




}
