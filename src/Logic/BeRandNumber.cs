/*
 * Produces a repeatable stream of non-negative pseudo-random ints. Init sets the seed, and each
 * RandInt derives the next pool value from the last, so the same seed and the same call order give
 * the same numbers.
 */
namespace Logic
{
    public class BeRandNumber
    {
        uint uiSeed = 0;
        uint uiPoolNum = 0;
        uint uiCount = 0;

        const uint uiDefaultSeed = 6364;
        const uint uiRandIntMax = 2147483647;
        const uint uiRandConst = 16807;

        const uint uiRandQ = 127773;
        const uint uiRandR = 2836;

        public void Init(int iValue)
        {
            // Zero is replaced by uiDefaultSeed, as is a pool value that reaches zero.
            if (iValue == 0)
            {
                uiSeed = uiDefaultSeed;
            }
            else
            {
                uiSeed = (uint)iValue;
            }
            uiPoolNum = uiSeed;
            uiCount = 0;
        }

        public int RandInt()
        {
            uint q = uiPoolNum / uiRandQ;
            uint r = uiPoolNum - q * uiRandQ;
            uiPoolNum = uiRandConst * r - uiRandR * q;
            if (uiPoolNum == 0)
            {
                uiPoolNum = uiDefaultSeed;
            }
            int IntVal = (int)(uiPoolNum);
            if (IntVal < 0)
            {
                IntVal = -IntVal;
            }
            ++uiCount;
            return IntVal;
        }//end random function

        public int RandInt(int iMin, int iMax)
        {
            if (iMax <= iMin)
            {
                return iMin;
            }
            // The result lies in [iMin, iMax): RandInt(5, 10) gives 5 plus a value mod 5, so 5 to
            // 9. An empty range returns iMin without drawing.
            return iMin + RandInt() % (iMax - iMin);
        }        
    }
}
