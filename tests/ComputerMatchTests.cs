/*
 * Plays matches against the computer through Harness. Each test starts fresh, logs in offline as
 * alice and enters the 100 stake, then drives the table with command strings (mouse, press, touch,
 * part, slide, click, wait) and checks component state and the text Show prints. Harness.Shoot
 * stands for a soft shot whose listed balls touch the Shredder, and its closing 0.1 s wait is the
 * frame after which the turn is expected to be settled. Coin totals start from the 1200 a first
 * login grants, less the 100 stake, so a loss leaves 1100 and a win paying twice the stake gives
 * 1300.
 */
using UnityEngine;
using Xunit;

// J9-J12: a match against the computer, and the turn rules they rest on.
public class ComputerMatchTests
{
    /// <summary>
    /// Gives the sprite name of the named object's Image, the same name Show prints after that
    /// object, e.g. "stripe yellow".
    /// </summary>
    static string Icon(string name)
    {
        return Harness.Get<UnityEngine.UI.Image>(name).sprite.name;
    }

    [Fact]
    public void J9_AimFollowsThePointerInsideTheTableSnapsWarnsAndLaunches()
    {
        Harness.StartComputerMatch();
        // Potting Ball 1 first leaves alice solid and keeps her turn, as J10 asserts, so the
        // launcher is aiming for her again.
        Harness.Shoot("Ball 1");
        WhiteBallLauncherAI launcher = Harness.Get<WhiteBallLauncherAI>("White Ball");
        Transform outline = launcher.outline.transform;

        // Pressing the Table and moving the pointer to 3,2 puts the outline at x 3, z 2: the
        // pointer's second coordinate becomes the table's depth.
        Harness.Run("mouse 0 0", "press Table", "mouse 3 2", "wait 0.1");
        Assert.Equal(3f, outline.position.x, 3);
        Assert.Equal(2f, outline.position.z, 3);

        // Snapped short of a ball, the aim turns as the pointer moves along the table's depth; far
        // from where it snapped, it lets go.
        Harness.Run("touch \"White Ball Outline\" \"Ball 9\"", "wait 0.1");
        // Moving the pointer one unit deeper, from z 2 to 3, only has to increase circleAngle; its
        // exact value is not checked.
        float angle = launcher.circleAngle;
        Harness.Run("mouse 3 3", "wait 0.1");
        Assert.True(launcher.circleAngle > angle);
        Harness.Run("part \"White Ball Outline\" \"Ball 9\"", "mouse 3 -6", "wait 0.1");
        Assert.False(launcher.snappedOnBall);

        // A pointer at x 40 leaves the outline at x 10, the edge the test expects, and the aim
        // line's second point follows the outline exactly.
        Harness.Run("mouse 40 2", "wait 0.1");
        Assert.Equal(10f, outline.position.x, 3);
        Assert.Equal(outline.position, Harness.Get<LineRenderer>("Aim Line").GetPosition(1));

        // Snapping on Ball 9 shows its sign at once, and after one frame Ball 9's own line has a
        // second point away from the origin.
        Harness.Run("touch \"White Ball Outline\" \"Ball 9\"");
        Assert.True(launcher.snappedOnBall);
        Assert.True(Harness.Get<SpriteRenderer>("Ball 9 Sign").enabled);
        Harness.Run("wait 0.1");
        Assert.NotEqual(Vector3.zero, Harness.Get<LineRenderer>("Ball 9").GetPosition(1));
        // Parting from Ball 9 first leaves a single touch, on Ball 2, and Ball 2's sign must stay
        // off.
        Harness.Run("part \"White Ball Outline\" \"Ball 9\"", "touch \"White Ball Outline\" \"Ball 2\"");
        Assert.False(Harness.Get<SpriteRenderer>("Ball 2 Sign").enabled);

        // The direction runs from the white ball to the outline and is taken before the click; at
        // slider 0.5 the ball leaves at speed 15 and its x velocity is that direction's x times
        // 15.
        Harness.Run("release Table", "slide \"Launch Slider\" 0.5");
        Vector3 white = launcher.transform.position;
        Vector3 direction = (outline.position - white).normalized;
        Harness.Run("click Launch");
        Vector3 velocity = Harness.Get<Rigidbody>("White Ball").velocity;
        Assert.Equal(15f, velocity.magnitude, 3);
        Assert.Equal(direction.x * 15f, velocity.x, 3);
    }

    [Fact]
    public void J10_FirstOwnBallGivesTheGroupsAndKeepsTheTurn()
    {
        Harness.StartComputerMatch();
        Harness.Shoot("Ball 1");

        // Ball 1 alone on the first shot gives alice the solids and the computer the stripes; with
        // one ball scored only P1 Icon 1 exists, so Show lists no second icon.
        Assert.True(Harness.Local().hasTurn);
        Assert.Equal(BallKind.solid, Harness.Local().GetBallKind());
        Assert.Equal(BallKind.stripe, Harness.Computer().GetBallKind());
        Assert.Equal(1, Harness.Get<BallsUIAI>("Player 1 Balls").scoredBalls);
        string screen = Harness.Show();
        Assert.Contains("Text \"Info UI\": You are Solid!", screen);
        Assert.Contains("Image \"P1 Icon 1\": solid yellow", screen);
        Assert.DoesNotContain("Image \"P1 Icon 2\"", screen);
    }

    [Fact]
    public void FoulsGiveTheOpponentTheBallInHand()
    {
        Harness.StartComputerMatch();
        Harness.Shoot("Ball 1");
        // After Ball 1 made alice solid, potting only Ball 9, a stripe, must hand the computer the
        // turn with the ball in hand.
        Harness.Shoot("Ball 9");
        Assert.True(Harness.Computer().hasTurn);
        Assert.True(Harness.Computer().freeBall);

        // The computer's own shot: its white ball goes in, and the ball in hand comes back.
        Harness.Run("wait 0.5", "touch \"White Ball\" Shredder", "wait 0.1");
        Assert.True(Harness.Local().hasTurn);
        Assert.True(Harness.Local().freeBall);

        // The white ball follows the pointer only while pressed: placed at 2,1 on release, it
        // stays there when the pointer moves on to 6,-3.
        Harness.Run("press \"White Ball\"", "mouse 2 1", "wait 0.1", "release \"White Ball\"", "mouse 6 -3", "wait 0.1");
        Vector3 placed = Engine.Find("White Ball").transform.position;
        Assert.Equal(2f, placed.x, 3);
        Assert.Equal(1f, placed.z, 3);
    }

    [Fact]
    public void OneOfEachOnTheFirstPot_TheNextPotDecides()
    {
        Harness.StartComputerMatch();
        // One solid and one stripe on the first pot open the kind menu without a choice, and alice
        // keeps the turn.
        Harness.Shoot("Ball 1", "Ball 9");
        KindMenuAI kindMenu = Object.FindObjectOfType<KindMenuAI>();
        Assert.True(kindMenu.choosing);
        Assert.False(kindMenu.choseKind);
        Assert.True(Harness.Local().hasTurn);

        // Ball 10 decides stripes: Player 1 Balls then counts Balls 9 and 10, giving 2, and Player
        // 2 Balls counts Ball 1, giving 1.
        Harness.Shoot("Ball 10");
        Assert.True(kindMenu.choseKind);
        Assert.Equal(BallKind.stripe, Harness.Local().GetBallKind());
        Assert.Equal(2, Harness.Get<BallsUIAI>("Player 1 Balls").scoredBalls);
        Assert.Equal(1, Harness.Get<BallsUIAI>("Player 2 Balls").scoredBalls);
        Assert.Equal("stripe yellow", Icon("P1 Icon 1"));
        Assert.Contains("Text \"Info UI\": You are Stripes!", Harness.Show());
        Assert.True(Harness.Local().hasTurn);
    }

    [Fact]
    public void J11_NothingPottedPassesTheTurnAndTheComputerShootsBack()
    {
        Harness.StartComputerMatch();
        // An empty shot passes the turn without ball in hand; half a second later the computer has
        // hit the white ball, and within 10 more seconds the turn is back with alice.
        Harness.Shoot();
        Assert.True(Harness.Computer().hasTurn);
        Assert.False(Harness.Computer().freeBall);

        Harness.Run("wait 0.5");
        Assert.True(Harness.Get<Rigidbody>("White Ball").velocity.magnitude > 1f);
        Harness.Run("wait 10");
        Assert.True(Harness.Local().hasTurn);
        Assert.False(Harness.Computer().hasTurn);
    }

    [Fact]
    public void J12_BlackAfterSevenWinsTwiceTheStake()
    {
        Harness.StartComputerMatch();
        // Balls 1 to 7 are all solids, so alice keeps the turn and may go for the black.
        Harness.Shoot("Ball 1", "Ball 2", "Ball 3", "Ball 4", "Ball 5", "Ball 6", "Ball 7");
        Assert.True(Harness.Local().hasTurn);
        Harness.Shoot("Ball 8");

        Assert.Contains("Text \"Info UI\": alice won!", Harness.Show());
        // 1200 from the first login less the 100 stake is 1100, and the win adds twice the stake,
        // 200, for 1300; six seconds later the game is back in Main.
        Assert.Equal(1300, SavedData.GetCoins());
        Harness.Run("wait 6");
        Assert.Equal("Main", Engine.SceneName);
    }

    [Fact]
    public void EarlyBlackLetsTheComputerWin()
    {
        Harness.StartComputerMatch();
        // The black first, before any group is chosen, loses: coins stay at 1100 with nothing paid
        // back.
        Harness.Shoot("Ball 8");

        Assert.Contains("Text \"Info UI\": Black ball scored. Computer won!", Harness.Show());
        Assert.Equal(1100, SavedData.GetCoins());
    }

    [Fact]
    public void CallPocket_BlackInTheChosenHoleWins_InAnotherLoses()
    {
        Harness.StartComputerMatch(callPocket: true);
        Harness.Shoot("Ball 1", "Ball 2", "Ball 3", "Ball 4", "Ball 5", "Ball 6", "Ball 7");
        // Once the seven are down a pocket must be called; clicking Choose 2 removes the other
        // choices from the screen.
        Assert.Contains("Button \"Choose 2\": clickable", Harness.Show());
        Harness.Run("click \"Choose 2\"");
        Assert.DoesNotContain("Button \"Choose 3\"", Harness.Show());
        // Touching Ball 8 with Hole 2 directly pots the black without a shot.
        Harness.Run("touch \"Ball 8\" \"Hole 2\"", "wait 0.1");
        Assert.Contains("Text \"Info UI\": alice won!", Harness.Show());
        Assert.Equal(1300, SavedData.GetCoins());

        // A second match from a new Start gets a fresh preferences file, so coins again start from
        // 1200 and end at 1100 after the black goes into Hole 3.
        Harness.StartComputerMatch(callPocket: true);
        Harness.Shoot("Ball 1", "Ball 2", "Ball 3", "Ball 4", "Ball 5", "Ball 6", "Ball 7");
        Harness.Run("click \"Choose 2\"", "touch \"Ball 8\" \"Hole 3\"", "wait 0.1");
        Assert.Contains("Text \"Info UI\": Player put black ball to wrong hole. Computer won!", Harness.Show());
        Assert.Equal(1100, SavedData.GetCoins());
    }
}
