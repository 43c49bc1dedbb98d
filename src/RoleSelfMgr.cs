/*
 * Declares a singleton-based manager with no members of its own.
 */
using Logic;

class RoleSelfMgr : Singleton<RoleSelfMgr>
{
}
