/*
 * Result codes with explicit values. SEC_OK is 0, so default(SeErrorCode) reads as success, and
 * the other codes run without gaps from 1 to 47.
 */
namespace Protocol
{
    public enum SeErrorCode
    {
        SEC_OK = 0,
        SEC_NO_GOLD = 1,
        SEC_NO_STAR = 2,
        SEC_NO_DIAMOND = 3,
        SEC_NOT_LEVELUPING = 4,
        SEC_NOT_SYNC = 5,
        SEC_OTHER_LOGIN = 6,
        SEC_NO_NEED_SCIENCE = 7,
        SEC_NO_UNIT = 8,
        SEC_NO_HERO = 9,
        SEC_NO_MAGIC = 10,
        SEC_NO_LOADED = 11,
        SEC_RACING = 12,
        SEC_MATCHING = 13,
        SEC_UNLOCK_BARRIER = 14,
        SEC_NO_POWER = 15,
        SEC_HAS_MAGIC = 16,
        SEC_HAS_HERO = 17,
        SEC_UNKNOWN_MAGIC = 18,
        SEC_UNKNOWN_HERO = 19,
        SEC_LEVEL_LIMIT = 20,
        SEC_HAS_LEVELUPING = 21,
        SEC_NO_SCIENCE = 22,
        SEC_RESET_SCIENCE = 23,
        SEC_NO_PLAYER = 24,
        SEC_NO_CONDITION = 25,
        SEC_HAS_BEEN_FRIEND = 26,
        SEC_HAS_REQ = 27,
        SEC_BAN_IP = 28,
        SEC_CHALLENGING = 29,
        SEC_NO_CHALLENG = 30,
        SEC_IN_ROOM = 31,
        SEC_TARGET_BUSY = 32,
        SEC_NO_ITEM = 33,
        SEC_ITEM_CANT_USE = 34,
        SEC_NO_LEVEL = 35,
        SEC_NOT_ENOUGH_ITEM = 36,
        SEC_HAS_UNIT = 37,
        /// <summary>
        /// Numbering continues across the blank-line groups; each number is written out, so moving
        /// a member into another group leaves its value unchanged.
        /// </summary>
        SEC_NEED_OTHER_FEATURE = 38,

        SEC_NO_ROOM = 39,
        SEC_NOT_LEADER = 40,
        SEC_TOO_MANY_PLAYER = 41,
        SEC_TAR_LEVEL_NOT_ENOUGH = 42,

        SEC_BOSS_NOT_EXSIT = 43,
        SEC_BOSS_IN_CD = 44,
        SEC_BOSS_NOT_IN_TIME = 45,
        SEC_BOSS_DIE = 46,

        /// <summary>
        /// A code added after this one would take 48 to keep the sequence without gaps.
        /// </summary>
        SEC_BARRIER_LIMIT = 47,
    }
}
