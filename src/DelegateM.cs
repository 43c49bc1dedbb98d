/*
 * Holds static delegate slots that let separate parts of the client notify each other of events
 * such as UI or level load completion, player data changes, upgrades and unlocks. Eight of the
 * nine slots are public fields that callers subscribe to and invoke directly. The level-load slot
 * is protected and is reached only through the Add, Remove and Fire wrappers. Each Fire method
 * checks for a null delegate first, because invoking a delegate with no subscribers throws.
 */
using UnityEngine;
using Client;

public class DelegateM : MonoBehaviour
{
    /// <summary>
    /// UI加载成功
    /// </summary>
    public static UILoadOK kUILoadOK;

    /// <summary>
    /// 关卡加载成功
    /// </summary>
    protected static LevelLoadOK kLevelLoadOK;

	/// <summary>
	/// 设定滑动当前页面
    /// </summary>
    public static SetDragCurrentPage kSetDragCurrentPage;

    /// <summary>
    /// 统一增加
    /// </summary>
    public static AddDelegate kAddCountDelegate;

    /// <summary>
    /// 统一减少
    /// </summary>
    public static SubTractCountDelegate kSubTractCountDelegate;

    /// <summary>
    /// 关卡情报更新
    /// </summary>
    public static BarrierDataUpdate kBarrierDataUpdate;

    /// <summary>
    /// 玩家信息更新
    /// </summary>
    public static UpdatePlayerInfoHandler kUpdatePlayerInfoHandler;

    /// <summary>
    /// 玩家升级
    /// </summary>
    public static PlayerUpgradeHandler kPlayerUpgradeHandler;

    /// <summary>
    /// 解锁
    /// </summary>
    public static UnLockHandler kUnLockHandler;

    /// <summary>
    /// 加载进度
    /// </summary>
    public static void AddLevelLoadOK(LevelLoadOK fun)
    {
        // Combining with += keeps earlier subscribers. Adding the same handler twice makes it run
        // twice per fire.
        kLevelLoadOK += fun;
    }

    /// <summary>
    /// 去除
    /// </summary>
    public static void RemoveLevelLoadOK(LevelLoadOK fun)
    {
        kLevelLoadOK -= fun;
    }

    /// <summary>
    /// 调用
    /// </summary>
    public static void FireLevelLoadOK()
    {
        if (kLevelLoadOK != null)
        {
            kLevelLoadOK();
        }
        else
        {
            // With no subscriber, the event is logged as an error instead of being dropped
            // silently, unlike the other Fire methods.
            Log.Error("DelegateM.kLevelLoadOK Null");
        }
    }

    public static void FirePlayerUpgradeHandler()
    {
        if (kPlayerUpgradeHandler != null)
        {
            kPlayerUpgradeHandler();
        }
    }

    public static void FireUnLockHandler( RewardUI.RewardType iType , uint uID )
    {
        if (kUnLockHandler != null)
        {
            kUnLockHandler(iType, uID);
        }
    }

    public delegate void UILoadOK();
    public delegate void SetDragCurrentPage();
    public delegate void AddDelegate();
    public delegate void SubTractCountDelegate();
    public delegate void BarrierDataUpdate();
    public delegate void UpdatePlayerInfoHandler();
    public delegate void PlayerUpgradeHandler();
    public delegate void UnLockHandler(RewardUI.RewardType iType , uint uID);
    public delegate void LevelLoadOK();
}
