/*
 * Checks that protocol messages survive a write and read back, and that a few shared engine
 * services load and store their data. ToBytes serializes a message through ProtocolWriter into
 * memory. A receiver subclass's ProcessData then parses those bytes and dispatches them to the
 * matching OnRecvProtocol override, which keeps the message for the asserts. Other tests cover
 * fixed-width string slots, unknown command ids, table loading, the desktop update step, JSON
 * files under the persistent data path, and Messenger's delegate checks. Several tests touch
 * engine singletons such as PlayerLoop, Messenger and ArchivePath, so their state carries over
 * between tests.
 */
using System;
using System.IO;
using System.Threading;
using Protocol;
using UnityEngine;
using Xunit;

public class ProtocolTests
{
    /// <summary>
    /// Keeps the last StartBarrier it was handed and counts the calls, so a test can tell whether
    /// ProcessData reached a handler at all.
    /// </summary>
    class ClientReceiver : SeCLProtocol
    {
        public SeCL_StartBarrier kStartBarrier;
        public int nCalls;
        public override void OnRecvProtocol(SeCL_StartBarrier data) { kStartBarrier = data; nCalls++; }
    }

    /// <summary>
    /// Holds only the last LoginSuccess dispatched to it; it stays null until ProcessData parses
    /// one.
    /// </summary>
    class ServerReceiver : SeLCProtocol
    {
        public SeLC_LoginSuccess kLoginSuccess;
        public override void OnRecvProtocol(SeLC_LoginSuccess data) { kLoginSuccess = data; }
    }

    static byte[] ToBytes(IProtocol kProtocol)
    {
        MemoryStream kStream = new MemoryStream();
        kProtocol.ToStream(new ProtocolWriter(kStream));
        return kStream.ToArray();
    }

    /// <summary>
    /// Each field gets a distinct value (11 to 19 for the ints), so a field read from the wrong
    /// offset shows up as a wrong number instead of matching by chance.
    /// </summary>
    static SeLC_LoginSuccess LoginSuccess(string szName)
    {
        SeLC_LoginSuccess kSent = new SeLC_LoginSuccess { uPlayerID = 7, uCurTime = 1700000000, uRandCode = 99 };
        SePlayerBaseData p = kSent.kPlayer;
        p.uAccountID = 1001; p.uHeadID = 3; p.acPlayerName = szName; p.iExp = 11; p.iLevel = 12; p.iAward = 13;
        p.iGold = 14; p.iDiamond = 15; p.iBillInDiamond = 16; p.iPower = 17; p.iCostStar = 18; p.iPvpExp = 19;
        return kSent;
    }

    /// <summary>
    /// Asserts that ProcessData returned true, so a failed parse fails here rather than later as a
    /// null message.
    /// </summary>
    static SeLC_LoginSuccess RoundTrip(SeLC_LoginSuccess kSent)
    {
        ServerReceiver kReceiver = new ServerReceiver();
        Assert.True(kReceiver.ProcessData(ToBytes(kSent)));
        return kReceiver.kLoginSuccess;
    }

    [Fact]
    public void ClientMessage_StartBarrier_IsReadBackThroughProcessData()
    {
        SeCL_StartBarrier kSent = new SeCL_StartBarrier { uBarrierID = 20101 };
        // All eight army entries are compared as a whole array after the round trip.
        kSent.kInitData.iArmy = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
        kSent.kInitData.uMagicID = 40;
        kSent.kInitData.kHero.uHeroTypeID = 0x48303031;
        kSent.kInitData.uSuperID = 50;
        kSent.kInitData.uFriendID = 60;

        ClientReceiver kReceiver = new ClientReceiver();
        Assert.True(kReceiver.ProcessData(ToBytes(kSent)));

        SeCL_StartBarrier kGot = kReceiver.kStartBarrier;
        // This checks the header ID on the sent message, which the message type sets and the test
        // never assigns.
        Assert.Equal((ushort)SeCLCmd.CMD_CL_STARTBARRIER, kSent.kHeader.ID);
        Assert.Equal(20101u, kGot.uBarrierID);
        Assert.Equal(kSent.kInitData.iArmy, kGot.kInitData.iArmy);
        Assert.Equal(40u, kGot.kInitData.uMagicID);
        Assert.Equal(0x48303031u, kGot.kInitData.kHero.uHeroTypeID);
        Assert.Equal(50u, kGot.kInitData.uSuperID);
        Assert.Equal(60u, kGot.kInitData.uFriendID);
    }

    [Fact]
    public void ServerReply_LoginSuccess_IsReadBackWithPlayerBaseData()
    {
        // The name mixes CJK and ASCII characters, so the string slot's encoding must carry
        // multi-byte characters both ways.
        SeLC_LoginSuccess kGot = RoundTrip(LoginSuccess("玩家One"));

        Assert.Equal(7u, kGot.uPlayerID);
        Assert.Equal(1700000000u, kGot.uCurTime);
        Assert.Equal(99u, kGot.uRandCode);
        SePlayerBaseData p = kGot.kPlayer;
        Assert.Equal(new object[] { 1001u, 3u, "玩家One", 11, 12, 13, 14, 15, 16, 17, 18, 19 },
            new object[] { p.uAccountID, p.uHeadID, p.acPlayerName, p.iExp, p.iLevel, p.iAward,
                p.iGold, p.iDiamond, p.iBillInDiamond, p.iPower, p.iCostStar, p.iPvpExp });
    }

    [Fact]
    public void ProcessData_UnknownCommand_ReturnsFalseWithoutHandler()
    {
        ClientReceiver kReceiver = new ClientReceiver();
        // These four bytes name no command this receiver handles: ProcessData returns false and
        // nCalls stays 0.
        Assert.False(kReceiver.ProcessData(new byte[] { 0xFF, 0xFF, 0, 0 }));
        Assert.Equal(0, kReceiver.nCalls);
    }

    [Fact]
    public void LongerNameThanItsSlot_IsCutAndLaterFieldsStayAligned()
    {
        // A 100-character name comes back as 63 characters. iExp (11) and iPvpExp (19) are the
        // first and last ints after the name, so both still reading right shows the cut kept the
        // following fields at their offsets.
        SeLC_LoginSuccess kGot = RoundTrip(LoginSuccess(new string('a', 100)));

        Assert.Equal(new string('a', 63), kGot.kPlayer.acPlayerName);
        Assert.Equal(11, kGot.kPlayer.iExp);
        Assert.Equal(19, kGot.kPlayer.iPvpExp);
    }

    [Fact]
    public void EmptyStringInFixedSlot_IsPaddedAndLaterFieldsStayAligned()
    {
        MemoryStream kStream = new MemoryStream();
        ProtocolWriter w = new ProtocolWriter(kStream);
        // Writer and reader use the same slot width (16) and flag, so the reader must consume the
        // whole padded slot for 42 to read back as the next int.
        w.WriteString(string.Empty, 16, true);
        w.Write(42);

        ProtocolReader r = new ProtocolReader(new MemoryStream(kStream.ToArray()));
        Assert.Equal(string.Empty, r.ReadString(16, true));
        Assert.Equal(42, r.ReadInt32());
    }

    [Fact]
    public void Table_IsLoadedFromShippedXml_ThroughStaticData()
    {
        // Relative table paths resolve from the parent of dataPath. Init loads on its own thread
        // and reports through the callback, hence the event and the 30-second wait.
        Environment.CurrentDirectory = Path.GetDirectoryName(Application.dataPath);
        ManualResetEventSlim kDone = new ManualResetEventSlim();

        Logic.StaticData.Init(() => kDone.Set());

        Assert.True(kDone.Wait(TimeSpan.FromSeconds(30)));
        Assert.Equal("MapLevel_2_1", Logic.StaticData.KMapTableInfo.Get(201).sMapClass);
    }

    [Fact]
    public void DesktopUpdateStep_LoadsTheShippedConfigs()
    {
        // Reset starts the frame loop clean. LoadABDependDict reports through its callback only as
        // frames run, so up to 100 frames are run until eEnd is set; a null eEnd fails the
        // equality check.
        PlayerLoop.Reset();
        UpdateError? eEnd = null;
        UpdateControllerEx.instance.bLoadLocalDomainConfig = true;
        UpdateControllerEx.instance.LoadABDependDict(e => eEnd = e);

        for (int i = 0; i < 100 && eEnd == null; i++) PlayerLoop.RunFrame();

        Assert.Equal(UpdateError.UpdateError_OK, eEnd);
        Assert.NotNull(UpdateControllerEx.instance.kDomainConfig);
        Assert.Equal(1, UpdateControllerEx.instance.kLocalGameVersion.mAppVersion.Major);
        Assert.NotNull(ResourceManager.Instance.kLocalDependInfoDict);
        Assert.NotNull(ResourceManager.Instance.m_kLateLoadResList);
    }

    [Fact]
    public void JsonHelp_SavesAndLoads_UnderPersistentDataPath()
    {
        // ArchivePath.Init runs before JsonHelp resolves the relative path. The finally block
        // deletes the folder even when an assert fails.
        ArchivePath.Init();
        string szRel = "protocol_tests/game_version.json";
        GameVersion kSaved = new GameVersion { mLastPublishAddr = "here" };
        kSaved.mAppVersion.Minor = 4;
        try
        {
            Assert.True(JsonHelp.SaveToJsonFile(kSaved, szRel, ArchivePathType.ArchivePath_WriteLocalNoWWW));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, szRel)));

            GameVersion kLoaded = JsonHelp.LoadFromJsonFile<GameVersion>(szRel, ArchivePathType.ArchivePath_WriteLocalNoWWW);
            Assert.Equal("here", kLoaded.mLastPublishAddr);
            Assert.Equal(4, kLoaded.mAppVersion.Minor);
            // A file that doesn't exist loads as null rather than throwing.
            Assert.Null(JsonHelp.LoadFromJsonFile<GameVersion>("protocol_tests/none.json", ArchivePathType.ArchivePath_WriteLocalNoWWW));
        }
        finally
        {
            Directory.Delete(Path.Combine(Application.persistentDataPath, "protocol_tests"), true);
        }
    }

    [Fact]
    public void Messenger_RefusesListenerOfWrongDelegateType()
    {
        // Adding a listener whose delegate type differs from the one the message is used with
        // throws, and the failed add leaves no entry in eventTable.
        Assert.Throws<ArgumentException>(() => Messenger.AddListener<int>(MessageDefinition.MessageTest1, i => { }));
        Assert.False(Messenger.eventTable.ContainsKey(MessageDefinition.MessageTest1));
    }
}
