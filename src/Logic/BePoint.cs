/*
 * Holds an integer X/Y pair that the constructor sets once and that is exposed only through
 * read-only properties.
 */
namespace Logic
{
    public class BePoint
    {
        public BePoint(int iX, int iY)
        {
            iPosX = iX;
            iPosY = iY;
        }

        int iPosX = 0;
        int iPosY = 0;
        public int GetPosX
        {
            get { return iPosX; }
        }

        public int GetPosY
        {
            get { return iPosY; }
        }
    }

}
