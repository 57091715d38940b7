/*
 * Gives every test class a shared harness. The constructor clears engine, prefs, environment and
 * static singletons. The helpers step the engine either in fixed frames or in real time, and the
 * table region scripts server events into seated games. Tests read game state through static
 * Instance properties. Server records what the client sends, so Sent and WaitSent can read it
 * back. Because all this state is static and process-wide, the assembly attribute turns off
 * parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using TeenPattiHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty prefs and a fresh engine, builds the scenes as the host does, and
/// talks to the game server stand-in in-process.
/// </summary>
public abstract class HostTest : IDisposable
{
    /// <summary>
    /// Null until StartServer is called; Dispose skips the stop for tests that never start it.
    /// </summary>
    protected StandInServer Server;
    /// <summary>
    /// A fresh temp file for each test instance; it serves as the PlayerPrefs store and is deleted
    /// in Dispose.
    /// </summary>
    readonly string mPrefsFile = Path.GetTempFileName();

    protected HostTest()
    {
        EngineLoop.Reset();
        UnityEngine.Debug.Output = TextWriter.Null;
        PlayerPrefs.FilePath = mPrefsFile;
        PlayerPrefs.DeleteAll();
        Environment.SetEnvironmentVariable("TEENPATTI_FB_ID", null);
        Environment.SetEnvironmentVariable("TEENPATTI_FB_NAME", null);
        // Both singletons keep their instance in a private static field. Nulling them by
        // reflection makes each test build new ones rather than inherit the previous test's login
        // or chips.
        typeof(CFacebookHelper).GetField("_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(SelfPlayerProfileDataHandler).GetField("minstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Facebook.Unity.FB.LogOut();
        // Each test gets its own port, shared by the scenes and StartServer.
        Scenes.ServerPort = FreePort();
        // Baseline width; a test that needs another width sets it after the constructor.
        UnityEngine.Screen.width = 1280;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Server?.Stop();
        File.Delete(mPrefsFile);
    }

    static int FreePort()
    {
        // Port 0 lets the OS choose a free loopback port; the listener is stopped at once and only
        // the number is kept.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    protected void StartServer()
    {
        Server = new StandInServer(Scenes.ServerPort);
        Server.Start();
    }

    protected static void Frames(float seconds)
    {
        // Steps are fixed at 1/60 s; float accumulation can add one frame, so 0.05 s runs three or
        // four frames.
        for (float t = 0; t < seconds; t += 1f / 60f)
        {
            EngineLoop.RunFrame(1f / 60f);
        }
    }

    /// <summary>
    /// Runs frames at the real frame rate until the condition holds, so that game timers (such as
    /// the 3 s connection check) do not outrun the network; fails after the bound.
    /// </summary>
    protected static void Until(Func<bool> condition, string what, double seconds = 10)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // The condition is checked before each frame, so a condition that already holds runs no
        // frame. The 16 ms sleep keeps game time close to wall time.
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
            EngineLoop.RunFrame(1f / 60f);
            Thread.Sleep(16);
        }
    }

    protected static void Click(string name)
    {
        // Commands.Click returns false when no active, interactable button has that name, and the
        // test fails here.
        Assert.True(Commands.Click(name), "no active, interactable button " + name);
    }

    protected static void Escape()
    {
        Commands.Key("escape");
        Frames(0.05f);
    }

    protected static GameObject Screen(string name)
    {
        return UICanvasHandler.Instance.GetActiveCanvasByName(name);
    }

    protected static Button ButtonNamed(string name)
    {
        // Picks the last active match in EngineLoop.AllGameObjects order; Last throws if nothing
        // matches.
        return EngineLoop.AllGameObjects().Last(go => go.name == name && go.activeInHierarchy).GetComponent<Button>();
    }

    protected static long Chips => SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer;

    protected static void StartMenu()
    {
        Scenes.Register();
        // Registers the host's scenes, loads the menu and then runs 0.3 s of frames before the
        // caller clicks anything.
        SceneManager.LoadScene("EntryMainMenu");
        Frames(0.3f);
    }

    protected static void GuestToMenu()
    {
        StartMenu();
        Click("Guest");
        Frames(0.3f);
    }

    protected List<string> Sent(string name)
    {
        // Payloads come back in the order Server.Received lists them, filtered by event name.
        return Server.Received().Where(e => e.name == name).Select(e => e.json).ToList();
    }

    protected string WaitSent(string name, int count = 1)
    {
        // count is one-based: WaitSent("X", 2) waits for two X events and returns the second
        // payload.
        Until(() => Sent(name).Count >= count, name);
        return Sent(name)[count - 1];
    }

    #region The table

    protected static TeenPattiGameplayHandler Table => TeenPattiGameplayHandler.Instance;
    protected static GameAreaUI Area => GameAreaUI.Instance;
    protected static SelfPlayerHandler Self => Table._selfPlayerHandler;

    protected static PlayerHandlerBase SeatOf(int networkSeat)
    {
        // Null when no active seat holds that network seat, which lets Until predicates wait for a
        // seat to appear.
        return Table._arrOtherPlayers.FirstOrDefault(p => p._iNetworkSeatingPositionID == networkSeat && p.gameObject.activeSelf);
    }

    /// <summary>Guest plays now and the server takes the join.</summary>
    protected void EnterTable()
    {
        StartServer();
        GuestToMenu();
        Click("PlayNow");
        WaitSent("ON_TABLE_JOIN");
        Frames(0.2f);
    }

    /// <summary>Guest creates a private table and the server takes the request.</summary>
    protected void EnterPrivateTable()
    {
        StartServer();
        GuestToMenu();
        Click("PrivateTable");
        Frames(0.1f);
        Click("CreateTable");
        WaitSent("ON_PRIVATE_TABLE_CREATE");
    }

    protected void Event(string name, string json, Func<bool> applied, string what)
    {
        Server.Send(name, json);
        Until(applied, what);
    }

    protected static string Client(string name, int seat, int state, bool cards = false, string facebookID = "")
    {
        // With cards, each client carries three cards of types 0, 1 and 2 with values 14, 13 and
        // 12; otherwise the array is empty.
        string arr = cards ? ",\"arrCards\":[{\"type\":0,\"value\":14},{\"type\":1,\"value\":13},{\"type\":2,\"value\":12}]" : ",\"arrCards\":[]";
        return "{\"name\":\"" + name + "\",\"seatingIndex\":" + seat + ",\"playerState\":" + state + ",\"playerFacebookID\":\"" + facebookID + "\"" + arr + "}";
    }

    /// <summary>Seats self and Ravi (seat 2) at table 1, waiting for a game.</summary>
    protected void SeatTwo(int selfSeat = 1, int otherSeat = 2)
    {
        // Waits until self is shown and the other seat is active, then runs 0.1 s more.
        Event("SELF_ON_TABLE_JOIN", "{\"TableID\":1,\"id\":\"Guest\",\"seatingIndex\":" + selfSeat + ",\"tableState\":1,\"ChipsPerHand\":\"1000\",\"ChipsOnTable\":\"0\",\"clients\":["
            + Client("Guest", selfSeat, 0) + "," + Client("Ravi", otherSeat, 0) + "]}",
            () => Self.gameObject.activeSelf && SeatOf(otherSeat) != null, "seating");
        Frames(0.1f);
    }

    /// <summary>Countdown with a chaal of 1000, then the game starts with the turn for activeHand.</summary>
    protected void StartGame(int activeHand, int selfSeat = 1, int otherSeat = 2, string chipsOnTable = "1000")
    {
        // The game-start event is sent only after the client has taken the countdown's
        // CoinsPerChaal of 1000, which keeps the two in order.
        Event("ON_COUNTDOWN_TO_GAME_STARTED", "{\"TableID\":1,\"timeSinceCountDown\":1,\"CoinsPerChaal\":1000}", () => Table.CoinsPerChaal == 1000, "countdown");
        Event("ON_GAME_STARTED", "{\"TableID\":1,\"ChipsPerHand\":\"1000\",\"ChipsOnTable\":\"" + chipsOnTable + "\",\"ActiveHand\":" + activeHand + ",\"clients\":["
            + Client("Guest", selfSeat, 1, true) + "," + Client("Ravi", otherSeat, 1, true) + "]}",
            () => Table._gameState == eTeenPattiGameState.Playing_InsideGame, "game start");
    }

    /// <summary>The game runs, the turn is self's and the step buttons are unlocked.</summary>
    protected void SelfTurn()
    {
        EnterTable();
        SeatTwo();
        StartGame(1);
        // 5.4 s of frames after the start; the same span comes before self's first move in
        // NoLimitTableHasNoStakeCap.
        Frames(3.2f + 2.2f);
        Assert.True(Self._bIsActiveHand);
    }

    /// <summary>Another seat's turn shows as its running timer bar.</summary>
    protected static bool HasTurn(PlayerHandlerBase seat)
    {
        return seat._timefillHandler.gameObject.activeSelf;
    }

    protected void OtherStep(int seat, int step, int nextHand, string chipsPerHand = "1000", string chipsOnTable = "3000", int showTime = 0)
    {
        // Sends without waiting; callers follow it with Until on the effect they expect.
        Server.Send("ON_SOMEPLAYER_STEP_TAKEN", "{\"TableID\":1,\"SeatingId\":" + seat + ",\"StepTaken\":" + step + ",\"NextHand\":" + nextHand
            + ",\"ChipsPerHand\":\"" + chipsPerHand + "\",\"ChipsOnTable\":\"" + chipsOnTable + "\",\"numRoundInAShow\":1,\"showTime\":" + showTime + "}");
    }

    /// <summary>Self at seat 1 with Ravi (2) and Meera (3); both have seen, and so has self.</summary>
    protected void ThreeSeenPlayersAndSelfTurn()
    {
        EnterTable();
        Event("SELF_ON_TABLE_JOIN", "{\"TableID\":1,\"id\":\"Guest\",\"seatingIndex\":1,\"tableState\":1,\"ChipsPerHand\":\"1000\",\"ChipsOnTable\":\"0\",\"clients\":["
            + Client("Guest", 1, 0) + "," + Client("Ravi", 2, 0) + "," + Client("Meera", 3, 0) + "]}",
            () => SeatOf(3) != null, "seating");
        Event("ON_COUNTDOWN_TO_GAME_STARTED", "{\"TableID\":1,\"timeSinceCountDown\":1,\"CoinsPerChaal\":1000}", () => Table.CoinsPerChaal == 1000, "countdown");
        Event("ON_GAME_STARTED", "{\"TableID\":1,\"ChipsPerHand\":\"1000\",\"ChipsOnTable\":\"1500\",\"ActiveHand\":2,\"clients\":["
            + Client("Guest", 1, 1, true) + "," + Client("Ravi", 2, 1, true) + "," + Client("Meera", 3, 1, true) + "]}",
            () => Table._gameState == eTeenPattiGameState.Playing_InsideGame, "game start");
        // After the start, self sees its cards. Ravi and then Meera each take step 0, and each
        // wait is pinned to the next turn before the next event is sent.
        Frames(4.5f);
        Click("SeeCards");
        OtherStep(2, 0, 3);
        Until(() => HasTurn(SeatOf(3)), "Meera's turn");
        OtherStep(3, 0, 1);
        Until(() => Self._bIsActiveHand, "self turn");
        Frames(2.2f);
    }

    #endregion
}
