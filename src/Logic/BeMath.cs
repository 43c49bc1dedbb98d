using System;

namespace Logic
{
    public static class BeMath
    {
        /// <summary>
        /// Length of the hypotenuse of legs iX and iY, truncated to an int.
        /// </summary>
        public static int CalcHypotenuse(int iX, int iY)
        {
            return (int)Math.Sqrt((double)iX * iX + (double)iY * iY);
        }
    }
}
