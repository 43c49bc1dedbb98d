/*
 * Plain record pairing a unit type id with a BUILDTYPE and a death value, each defaulting to zero
 * or NONE in the constructor.
 */
using UnityEngine;

namespace Logic
{
    public class BuildCreat
    {
        public int m_iUnitTypeID;
        public BUILDTYPE m_eBUILDTYPE;
        public int m_iDeath;

        public BuildCreat(int iUnitTypeID = 0, BUILDTYPE eBUILDTYPE = BUILDTYPE.NONE, int iDeath = 0)
        {
            m_iUnitTypeID = iUnitTypeID;
            m_eBUILDTYPE = eBUILDTYPE;
            m_iDeath = iDeath;
        }
    }
}
