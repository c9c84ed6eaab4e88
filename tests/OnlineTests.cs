/*
 * Drives online play end to end: a local PhotonServer.Server listens on a port it picks, this
 * process logs in through the Harness and creates the room, and a RemotePlayer in another process
 * joins it. Each test goes through LogInOnline and, for matches, StartMatch, so both clients run
 * the Game scene with the match started before any assertion. Checks run on the local scene
 * objects, on SavedData coins, on the remote player's printed screens, and, through reflection, on
 * the server's private room state. Dispose ends the remote process first, then resets the harness,
 * then stops the server.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// J2, J13-J15: online, with the server stand-in on a free loopback port. This process is alice,
// the room's maker and so the leader; the example in another process is bob.
public class OnlineTests : IDisposable
{
    readonly PhotonServer.Server server = new PhotonServer.Server();
    readonly int port;
    RemotePlayer bob;

    public OnlineTests()
    {
        // Port 0 lets the server take any free port; the one it returns goes into PUN_SERVER so
        // this client, and later RemotePlayer, connect there.
        port = server.Start(0);
        Environment.SetEnvironmentVariable("PUN_SERVER", "localhost:" + port);
    }

    public void Dispose()
    {
        // Null when a test never started a match, or when OpponentLeavingWins already disposed it.
        if (bob != null)
            bob.Dispose();
        Harness.Start();
        server.Stop();
    }

    void LogInOnline(bool callPocket = false)
    {
        Harness.Start(callPocket);
        Commands.paced = true;
        Harness.Run("type Username alice", "click \"Play Online\"", "wait 1");
    }

    // Both players in a room of the 100 lobby, in the Game scene, the match started.
    void StartMatch(bool callPocket = false)
    {
        // The local player clicks Play 100 and waits 6 s in the Game scene before the remote
        // player clicks, so the local player makes the room and leads it.
        LogInOnline(callPocket);
        bob = new RemotePlayer(port, callPocket);
        bob.Send("type Username bob", "click \"Play Online\"");
        Harness.Run("click \"Play 100\"", "wait 6");
        Assert.Equal("Game", Engine.SceneName);
        bob.Send("click \"Play 100\"");
        bob.WaitForScreen("Scene: Game");
        Harness.Run("wait 2");
    }

    // What the server keeps of the room for a later joiner.
    int Buffered()
    {
        // Reads the server's private rooms list and counts the buffer field of the first room, so
        // it assumes exactly one room exists.
        var rooms = (System.Collections.IList)typeof(PhotonServer.Server)
            .GetField("rooms", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
        return ((System.Collections.ICollection)rooms[0].GetType().GetField("buffer").GetValue(rooms[0])).Count;
    }

    static Player FindPlayer(int id)
    {
        foreach (Player player in UnityEngine.Object.FindObjectsOfType<Player>())
            if (player.id == id)
                return player;
        // Null when no Player has that id.
        return null;
    }

    static Player Alice()
    {
        return FindPlayer(1);
    }

    static GameManager GM()
    {
        return UnityEngine.Object.FindObjectOfType<GameManager>();
    }

    [Fact]
    public void J2_LogInOnlineShowsThePhotonNameAndLogOutReturns()
    {
        LogInOnline();
        Assert.Equal("Main", Engine.SceneName);
        string screen = Harness.Show();
        Assert.Contains("Text \"Online Name\": alice", screen);
        Assert.Contains("Button \"Play 100\": clickable", screen);

        Harness.Run("click \"Log Out\"", "wait 1");
        Assert.Equal("Login", Engine.SceneName);
    }

    [Fact]
    public void LobbyNeedsCoinsAtLeastEqualToTheStake()
    {
        LogInOnline();
        SavedData.SaveCoins(99);
        Harness.Run("click \"Play 100\"", "wait 0.5");
        Assert.Contains("Text \"Error\": Not enough money to play", Harness.Show());
        Assert.False(Harness.Get<Canvas>("Loading Menu").enabled);

        SavedData.SaveCoins(999);
        // With 999 coins the lobby is still not joined, so this lobby's check refuses even that
        // amount.
        UnityEngine.Object.FindObjectOfType<NetworkManager>().JoinLobby3();
        Harness.Run("wait 0.5");
        Assert.NotEqual(ClientState.JoinedLobby, PhotonNetwork.connectionStateDetailed);

        // Each stake has its own lobby, and the room found there sets the stake.
        SavedData.SaveCoins(50000);
        string[] stakes = { "5000", "20000", "50000" };
        // Index i maps to lobby i + 4: 5000 gives Lobby4, 20000 Lobby5, 50000 Lobby6; reloading
        // Main between clicks starts each attempt afresh.
        for (int i = 0; i < stakes.Length; i++)
        {
            Harness.Load("Main");
            Harness.Run("click \"Play " + stakes[i] + "\"", "wait 0.5");
            Assert.Equal("Lobby" + (i + 4), PhotonNetwork.lobby.Name);
        }
        Harness.Run("wait 6");
        // The last click was for 50000, so after the 6 s wait the game's wage is that stake.
        Assert.Equal(50000, GM().wage);
    }

    [Fact]
    public void J13_J14_TwoPlayersFindAMatchAndPlayIt()
    {
        StartMatch();
        Assert.Equal("alice' Game", PhotonNetwork.room.Name);
        Assert.Equal(2, PhotonNetwork.room.PlayerCount);
        Assert.Equal(1, Alice().id);
        Assert.True(Alice().hasTurn);
        Assert.True(GM().gameStarted);
        Assert.Equal(1100, SavedData.GetCoins());
        // Comparing the count before and after a second of play checks that idle play adds nothing
        // the server keeps for later joiners.
        int buffered = Buffered();
        Harness.Run("wait 1");
        Assert.Equal(buffered, Buffered());
        string screen = Harness.Show();
        Assert.Contains("Text \"Player 1 Name\": alice", screen);
        Assert.Contains("Text \"Player 2 Name\": bob", screen);
        bob.WaitForScreen("Text \"Player 1 Name\": alice");

        // Snapped on a ball, the aim turns as the pointer moves along the table's depth.
        WhiteBallLauncher launcher = Harness.Get<WhiteBallLauncher>("White Ball");
        Harness.Run("mouse 0 0", "press Table", "mouse 3 2", "wait 0.1", "touch \"White Ball Outline\" \"Ball 9\"", "wait 0.1");
        // Moving the pointer from depth 2 to 3 must raise circleAngle.
        float angle = launcher.circleAngle;
        Harness.Run("mouse 3 3", "wait 0.1");
        Assert.True(launcher.circleAngle > angle);
        Harness.Run("part \"White Ball Outline\" \"Ball 9\"", "release Table");

        // alice shoots and pots nothing: bob's turn; his shot reaches the leader.
        Harness.Shoot();
        Harness.Run("wait 2.5");
        Assert.Equal(2, GM().playerHasTurn);
        bob.Send("slide \"Launch Slider\" 0.5", "click Launch");
        Harness.Run("wait 1");
        // The remote player's launch shows up as white ball speed on the leader's side.
        Assert.True(Harness.Get<Rigidbody>("White Ball").velocity.magnitude > 1f);

        // The leader pots bob's first ball: the groups show on both. His second shot pots a ball a
        // second later and keeps his turn; his third pots nothing.
        Harness.Run("touch \"Ball 9\" Shredder", "wait 0.5");
        Assert.Contains("Image \"P2 Icon 1\": stripe yellow", Harness.Show());
        bob.WaitForScreen("Image \"P2 Icon 1\": stripe yellow");
        Harness.Run("wait 2");
        bob.Send("slide \"Launch Slider\" 0", "click Launch");
        Harness.Run("wait 1", "touch \"Ball 10\" Shredder", "wait 2");
        Assert.Equal(2, GM().playerHasTurn);
        bob.Send("click Launch");
        Harness.Run("wait 3");
        Assert.Equal(1, GM().playerHasTurn);

        // alice's white ball goes in: bob has the ball in hand and places it.
        Harness.Shoot("White Ball");
        Harness.Run("wait 2.5");
        Player bobsPlayer = FindPlayer(2);
        Assert.True(bobsPlayer.hasTurn);
        Assert.True(bobsPlayer.freeBall);
        bob.Send("press \"White Ball\"", "mouse 2 1", "wait 0.2", "release \"White Ball\"");
        Harness.Run("wait 2");
        Vector3 placed = Engine.Find("White Ball").transform.position;
        // The drop at mouse 2 1 must land at x 2 and z 1, within three decimal places.
        Assert.Equal(2f, placed.x, 3);
        Assert.Equal(1f, placed.z, 3);

        // 30 s without a shot: the timer shoots for bob, and the turn passes.
        Harness.Run("wait 32");
        Assert.Equal(1, GM().playerHasTurn);
    }

    [Fact]
    public void J15_BlackAfterSevenWinsOnBothClients()
    {
        StartMatch();
        // Balls 1 to 7 come before the black ball, so potting the 8 wins.
        Harness.Shoot("Ball 1", "Ball 2", "Ball 3", "Ball 4", "Ball 5", "Ball 6", "Ball 7", "Ball 8");

        Assert.Contains("Text \"Info UI\": alice won!", Harness.Show());
        // 1300 is 200 above the 1100 held during the match, twice the 100 stake.
        Assert.Equal(1300, SavedData.GetCoins());
        // Asks for the remote screen before the scene changes, so its output holds the result text
        // checked below.
        bob.Send("show");
        Harness.Run("wait 6");
        Assert.Equal("Main", Engine.SceneName);
        bob.WaitForScreen("Scene: Main");
        Assert.Contains("Text \"Info UI\": alice won!", bob.Output);
        Assert.DoesNotContain("Exception", bob.Output);
    }

    [Fact]
    public void EarlyBlackEndsTheMatchOnBothClientsAndPaysTheOtherOnly()
    {
        StartMatch();
        Harness.Shoot("Ball 8");
        Harness.Run("wait 1");
        Assert.Contains("Text \"Info UI\": Black ball scored. bob won!", Harness.Show());
        Harness.Run("wait 6");
        Assert.Equal("Main", Engine.SceneName);
        // Coins stay at 1100: the player who potted the black early gains nothing.
        Assert.Equal(1100, SavedData.GetCoins());
        bob.WaitForScreen("Scene: Main");
    }

    [Fact]
    public void OpponentLeavingWins()
    {
        StartMatch();
        bob.Dispose();
        // Cleared so Dispose does not end the process a second time.
        bob = null;
        Harness.Run("wait 1");

        Assert.Contains("Text \"Info UI\": Player left. You won!", Harness.Show());
        Assert.Equal(1300, SavedData.GetCoins());
    }

    [Fact]
    public void CallPocketOnline_BlackInTheChosenHoleWins()
    {
        StartMatch(callPocket: true);
        Harness.Shoot("Ball 1", "Ball 2", "Ball 3", "Ball 4", "Ball 5", "Ball 6", "Ball 7");
        // The 8 goes into Hole 4, the hole picked with Choose 4.
        Harness.Run("wait 2.5", "click \"Choose 4\"", "touch \"Ball 8\" \"Hole 4\"", "wait 0.2");

        Assert.Contains("Text \"Info UI\": alice won!", Harness.Show());
        bob.WaitForScreen("Text \"Info UI\": alice won!");
        Assert.Equal(1300, SavedData.GetCoins());
        Harness.Run("wait 6");
        bob.WaitForScreen("Scene: Main");
    }
}
