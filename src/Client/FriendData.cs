/*
 * Plain records: FriendInfo is one friend or applicant with name, state and add state, and
 * PVPInviteInfo is one PK or team invite.
 */
using Protocol;
namespace Client
{
    public class FriendInfo
    {
        public uint uAccountID;
        public string acPlayerName = string.Empty;
        public int iState;
        public Enum_AddFriend_State m_CurrentAddState;
    }

    public class PVPInviteInfo
    {
        public uint uAccountID;
        public uint uHeadID;
        public string acPlayerName = string.Empty;
        public uint uPVPID;
        public Enum_PVPTYPE ePvpType;

    }

}
