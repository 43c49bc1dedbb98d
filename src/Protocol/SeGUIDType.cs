/*
 * GUID kinds 1 and 2; SGT_MAX equals 3, one past the last kind.
 */
namespace Protocol
{
    public enum SeGUIDType
    {
        SGT_ITEM = 1,
        SGT_MAIL = 2,
        SGT_MAX = 3,
    };
}
