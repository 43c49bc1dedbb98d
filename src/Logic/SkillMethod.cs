namespace Logic
{
    /// <summary>
    /// The skill damage rule: damage type 1 (physical) deals iValue percent of the source's attack
    /// plus iBase; any other type deals iValue plus iBase as it stands.
    /// </summary>
    public static class skillMethod
    {
        public static int GetAttackValue(BeUnit kSrcUnit, BeUnit kTarUnit, int iType, int iValue, int iBase)
        {
            if (iType == 1 && kSrcUnit != null)
            {
                return kSrcUnit.KAttr.iUnitAtkNum * iValue / 100 + iBase;
            }
            return iValue + iBase;
        }
    }
}
