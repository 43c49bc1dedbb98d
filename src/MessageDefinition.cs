/*
 * Holds the names of messages passed through Messenger and the exact delegate type that each
 * message's handlers must have. The constructor fills a name-to-type table and the indexer looks
 * names up. CheckHandler, which every Messenger.AddListener overload calls, rejects unknown names
 * and handlers of the wrong delegate type.
 */
using System;
using System.Collections.Generic;

public class MessageDefinition
{
    public const string MessageTest1 = "test1";
    public const string MessageTest2 = "test2";
    public const string MessageTest3 = "test3";

    public const string DisConnectInGame = "DisConnectInGame";

    public const string PVPCMDDelayChange = "PVPCMDDelayChange";

    //Guide
    public const string ShowGuideBg = "ShowGuideBg";
    public const string HideGuideBg = "HideGuideBg";
    public const string ShowHeroBtn = "ShowHeroBtn";

    //Hero System
    public const string ResetHeroInfo = "ResetHeroInfo";
    public const string UpdateHeroSystemUI = "UpdateHeroSystemUI";
    public const string UpdateHeroHeartMissionUI = "UpdateHeroHeartMissionUI";


    //Unit
    public const string UnLockUnitFeature = "UnLockUnitFeature";
    public const string UpdateUnitLevel = "UpdateUnitLevel";
    public const string UpdateUnitRank = "UpdateUnitRank";
    public const string UpdateUnit = "UpdateUnit";
    public const string UnLockUnit = "UnLockUnit";

    //Hero
    public const string UnLockHero = "UnLockHero";

    //Building
    public const string AddBuilding = "AddBuilding";
    public const string UpdateBuildUnit = "UpdateBuildUnit";
    public const string RemoveHightLight = "RemoveHightLight";

    //Super unit
    public const string UpdateSuperUnit = "UpdateSuperUnit";

    //Item
    public const string UpdateItem = "UpdateItem";
    public const string UpgradeUnit = "UpgradeUnit";

    //Battle
    public const string OnMapGameOver = "OnMapGameOver";

    /// <summary>
    /// Maps each message name to its required Callback type. A new message needs both a constant
    /// and an entry here, or adding a listener for it throws.
    /// </summary>
    private Dictionary<string, Type> _definitions;

    public MessageDefinition()
    {
        _definitions = new Dictionary<string, Type>();
        
        _definitions[MessageTest1] = typeof(Callback);
        _definitions[MessageTest2] = typeof(Callback<int>);
        _definitions[MessageTest3] = typeof(Callback<int, string>);
        _definitions[DisConnectInGame] = typeof(Callback);
        _definitions[PVPCMDDelayChange] = typeof(Callback<int>);

        _definitions[ResetHeroInfo] = typeof(Callback);
        _definitions[UpdateHeroSystemUI] = typeof(Callback);
        _definitions[UpdateHeroHeartMissionUI] = typeof(Callback);

        _definitions[UnLockUnitFeature] = typeof(Callback<int>);
        _definitions[UpdateUnitLevel] = typeof(Callback<int>);
        _definitions[UpdateUnit] = typeof(Callback);
        _definitions[UnLockUnit] = typeof(Callback<int>);

        _definitions[AddBuilding] = typeof(Callback<int, List<int>>);
        // Takes three arguments, the middle one a 64-bit Int64, so listeners must be exactly
        // Callback<int, Int64, int>.
        _definitions[UpdateBuildUnit] = typeof(Callback<int, Int64, int>);

        _definitions[ShowHeroBtn] = typeof(Callback);
        _definitions[ShowGuideBg] = typeof(Callback<string>);
        _definitions[HideGuideBg] = typeof(Callback);
        _definitions[RemoveHightLight] = typeof(Callback);

        // The argument is UInt32, not int. A listener must be Callback<UInt32>, and a broadcast
        // must pass a uint explicitly, because Broadcast(UpdateSuperUnit, 5) would infer int.
        _definitions[UpdateSuperUnit] = typeof(Callback<UInt32>);

        _definitions[UpdateItem] = typeof(Callback);
        _definitions[UnLockHero] = typeof(Callback);
        _definitions[UpdateUnitRank] = typeof(Callback<int>);

        _definitions[UpgradeUnit] = typeof(Callback<object>);
        _definitions[OnMapGameOver] = typeof(Callback<bool, int>);
    }

    /// <summary>
    /// Returns null for a name with no entry instead of throwing, and CheckHandler tests for that
    /// null.
    /// </summary>
    public Type this[string indexer]
    {
        get
        {
            Type t;
            if (_definitions.TryGetValue(indexer, out t))
                return t;
            return null;
        }
    }
    
    public void CheckHandler(string eventType, object handler)
    {
        Type type = this[eventType];
        if (type == null) throw new ArgumentException("Unknown event Type " + eventType);
        // The handler must be of that exact delegate type, so a Callback<long> is refused for a
        // Callback<int> message. A null handler is also refused, since IsInstanceOfType returns
        // false for null.
        if (!type.IsInstanceOfType(handler))
            throw new ArgumentException("handler type invalid for event " + eventType + " type should be " + type);
    }
}
