/*
 * Holds inspector-set references for one skill entry: its icon, lock and unlock objects, labels
 * and lock sprites.
 */
using UnityEngine;

public class SkillLearnDex : MonoBehaviour
{
    public int iCloumDex = 0;
    public UISprite spIcon;
    public GameObject goUnlock;
    public GameObject goLock;
    public UILabel lbName;
    public UILabel lbDes;
    public UISprite lbLockCon;
    public UISprite spLockPic;
}
