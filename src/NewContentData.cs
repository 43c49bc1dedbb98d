/*
 * Plain data for one new-content notice: unlock level, kind, unlocked unit, visibility flag, icon
 * and display texts. It has no behaviour.
 */
using UnityEngine;
using Client;
using Logic;

public class NewContentData : System.Object
{
    public uint iPlayerLevel;           //系统解锁的玩家等级
    public uint uType;                  //功能类型1兵2团3系统
    public int iUnlockUnitID;           //解锁兵ID
    public bool bCanShow;               //能否解锁
    public string Icon = string.Empty;
    public string DescribeLabel = string.Empty;
    public string sSystemDescribe = string.Empty;
    public string sSystemName = string.Empty;
    public string sLinkFunction = string.Empty;
}
