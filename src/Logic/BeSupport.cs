/*
 * Static helpers: integer distance between two points, an angle test for whether two units lie
 * within a sector around a third unit, and two functions that pack a four-character ASCII ID into
 * an int and unpack it again.
 */
using System;
using System.Text;

/// <summary>
/// Be支持类
/// </summary>
namespace Logic
{
    public class BeSupport
    {
        /// <summary>
        /// 取两点之间的距离
        /// </summary>
        public static int GetDis(int iX1, int iY1, int iX2, int iY2)
        {
            // The coordinate differences are handed to BeMath to get the hypotenuse length.
            int iXd = iX1 - iX2;
            int iYd = iY1 - iY2;
            return BeMath.CalcHypotenuse(iXd, iYd);
        }

        /// <summary>
        /// 判断unit2和unit3相对unit1的夹角是否在iAngle以内.
        /// </summary>
        public static bool bInSector(BeUnit kUnit1, BeUnit kUnit2, BeUnit kUnit3, int iAngle)
        {
            // Works out the angle at unit 1 from the three side lengths with the law of cosines.
            double d12 = kUnit1.GetUnitDistance(kUnit2);
            double d13 = kUnit1.GetUnitDistance(kUnit3);
            double d23 = kUnit2.GetUnitDistance(kUnit3);
            // When unit 2 or unit 3 sits on unit 1, there is no angle, and the test passes.
            if (d12 == 0 || d13 == 0)
            {
                return true;
            }
            // Example: sides 3 and 4 with an opposite side of 5 give (9 + 16 - 25) / 24 = 0, which
            // is 90 degrees.
            double cosA = (d12 * d12 + d13 * d13 - d23 * d23) / (2 * d12 * d13);
            // Integer distances can push cosA outside [-1, 1]. Such a case is clamped to that range
            // before being passed to Acos.
            if (cosA > 1 || cosA < -1)
            {
                cosA = Math.Max(-1.0, Math.Min(1.0, cosA));
            }
            // Radians are changed to degrees and cut down to a whole number, so 89.9 becomes 89.
            int A = (int)(180 * Math.Acos(cosA) / Math.PI);
            // An angle equal to iAngle still counts as inside.
            if (!(Math.Abs(A) > iAngle))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 将长度为4的字符串转成一个int值。
        /// </summary>
        public static int IDStrToInt(string idStr)
        {
            // Only the first four bytes are used; a shorter string makes the indexing below throw.
            byte[] strBytes = System.Text.Encoding.ASCII.GetBytes(idStr);
            // Big-endian packing: "ABCD" becomes 0x41424344.
            int idInt = ((strBytes[0] << 24) |
                         (strBytes[1] << 16) |
                         (strBytes[2] << 8) |
                         (strBytes[3]));
            return idInt;
        }

        /// <summary>
        /// 将一个int值转成长度为4的字符串。
        /// </summary>
        public static string IDIntToStr(int idInt)
        {
            // Reverses IDStrToInt, taking the most significant byte first.
            byte[] strBytes = new byte[4];
            strBytes[0] = (byte)(0xFF & (idInt >> 24));
            strBytes[1] = (byte)(0xFF & (idInt >> 16));
            strBytes[2] = (byte)(0xFF & (idInt >> 8));
            strBytes[3] = (byte)(0xFF & (idInt));
            // Bytes above 0x7F cannot round-trip, because ASCII decoding replaces them with '?'.
            String idStr = System.Text.Encoding.ASCII.GetString(strBytes);
            return idStr;
        }
    }
}
