/*
 * Plain record of nine public fields for one item detail row, mixing uint and int ids with
 * description, icon and link strings.
 */
using System.Security.Cryptography;

namespace Table
{
    public class Itemdetaildesc
    {
        public uint uID;
        public uint uItemID;
        public uint uType;
        public string acDesc;
        public string acUseIcon;
        public string sUseLink;
        public uint uBarrierID;
        public int uLinkID;
        public int iOpenLevel;
    }
}
