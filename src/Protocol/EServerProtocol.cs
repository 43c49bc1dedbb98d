/*
 * Gives the code's own names to twelve social-server notice codes, each member taking its value
 * from SeSCCmd so a received command id can be cast to or compared with these names.
 */
namespace Protocol
{
    /// <summary>
    /// Command codes of the hand-written server notices, by the SeSCCmd code each is decoded under.
    /// </summary>
    public enum EServerProtocol
    {
        /// <summary>
        /// Casting through int makes each member equal its SeSCCmd code, so (int)EServerProtocol
        /// and (int)SeSCCmd of the same notice compare equal.
        /// </summary>
        SC_NOTIFY_ERROR = (int)SeSCCmd.CMD_SC_NOTIFYERROR,
        SC_FRIEND_LIST = (int)SeSCCmd.CMD_SC_FRIENDLIST,
        NOTIFY_ADD_FRIEND_REQUEST = (int)SeSCCmd.CMD_SC_ADDFRIENDREQUEST,
        SC_FRIEND_ADD_SOCCESS = (int)SeSCCmd.CMD_SC_FRIENDADDNTF,
        SC_FRIEND_ADD_REJECT_NTF = (int)SeSCCmd.CMD_SC_FRIENDADDREJECTNTF,
        SC_FRIEND_DELETE_NTF = (int)SeSCCmd.CMD_SC_FRIENDDELETENTF,
        SC_FRIEND_STATE_NTF = (int)SeSCCmd.CMD_SC_FRIENDSTATENTF,
        SC_QUERY_PLAYER_INFO = (int)SeSCCmd.CMD_SC_QUERYPLAYERINFO,
        SC_TABS_TPLIST = (int)SeSCCmd.CMD_SC_TYPETOPLIST,
        SC_NTF_CHALLENGE_BOSS = (int)SeSCCmd.CMD_SC_CHALLENGEBOSSINFO,
        SC_TABS_TPLIST_BY_TYPE = (int)SeSCCmd.CMD_SC_QUERYSELFTOPLISTBYTYPE,
        SC_QUERY_CUR_LEAGUE_INFO = (int)SeSCCmd.CMD_SC_CURLEAGUEINFONTF,
    }
}
