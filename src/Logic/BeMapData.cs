/*
 * Describes a grid map by its cell counts, top-left origin, cell size and cell table; IsValid
 * requires width, height and cell size all to be nonzero.
 */
namespace Logic
{
    public class BeMapData
    {
        public BeMapData()
        {
        }

        public bool IsValid()
        {
            return iWidth != 0 && iHeight != 0 && iGridSize != 0;
        }

        public int iWidth = 0;// 实际格子行列
        public int iHeight = 0;

        public int iLeftX = 0;// 左坐标
        public int iTopY = 0;// 顶坐标

        public int iGridSize = 0;// 格子大小
        public int[] kGridData = null;// 格子表
    }
}
