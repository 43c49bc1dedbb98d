using UnityEngine;

namespace LuckDrawSpace
{
    /// <summary>
    /// Hands out, one per call, the panel positions the drawn goods fly to: a single good goes to
    /// the centre, several fill rows of five from Client.LuckDrawData.iShowGoodPos, left to right.
    /// </summary>
    public static class LuckDrawShowVector
    {
        private const int PerLine = 5;
        private const float CellWidth = 142.5f;
        private const float CellHeight = 140.0f;
        private static int s_iIndex = 0;

        public static void ShowVectorInit()
        {
            s_iIndex = 0;
        }

        public static Vector3 GetShowVector()
        {
            if (Client.LuckDrawMgr.Instance.LuckDrawGoodList.Count == 1)
            {
                return Client.LuckDrawData.iShowOneGoodPos;
            }
            int i = s_iIndex++;
            return Client.LuckDrawData.iShowGoodPos + new Vector3((i % PerLine) * CellWidth, -(i / PerLine) * CellHeight, 0);
        }
    }
}
