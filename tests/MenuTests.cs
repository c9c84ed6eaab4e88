/*
 * Walks the offline menus from Login through Main and its sub-scenes by typing into fields,
 * clicking named buttons and running frames with wait, then reads the scene name, SavedData
 * values, the Show text and the captured console output. Each test begins with Harness.Start,
 * which sets a new preferences file and a new console capture, so coins and counters start from
 * nothing. LoginOffline then types the name, clicks Play Offline and waits 0.2 s, and the coin
 * figures below rest on the 1200 that a first login grants.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J1, J3-J8, J16: the menus, offline.
public class MenuTests
{
    [Fact]
    public void J1_LogInOffline_FirstLoginGivesCoinsAndTheNameStays()
    {
        Harness.Start();
        Harness.LoginOffline("alice");

        Assert.Equal("Main", Engine.SceneName);
        // A first offline login as alice grants 1200 coins and sets Cue_1_Status to 3 and
        // FirstLogin to 1.
        Assert.Equal(1200, SavedData.GetCoins());
        Assert.Equal(3, SavedData.GetCue_1_Status());
        Assert.Equal(1, SavedData.GetFirstLogin());
        string screen = Harness.Show();
        Assert.Contains("Button \"Play 100\": not clickable", screen);
        Assert.Contains("Button \"Computer 100\": clickable", screen);

        // Loading Login again shows the saved name, and a second Play Offline leaves coins at
        // 1200, so the grant comes only with the first login.
        Harness.Load("Login");
        Assert.Contains("InputField \"Username\": alice", Harness.Show());
        Harness.Run("click \"Play Offline\"", "wait 0.2");
        Assert.Equal(1200, SavedData.GetCoins());
    }

    [Fact]
    public void EmptyUsernameIsRefused()
    {
        Harness.Start();
        // With the Username field left empty the scene stays Login, the error is shown and no
        // coins are granted.
        Harness.Run("click \"Play Offline\"", "wait 0.2");

        Assert.Equal("Login", Engine.SceneName);
        Assert.Contains("Text \"Error\": Put your username", Harness.Show());
        Assert.Equal(0, SavedData.GetCoins());
    }

    [Fact]
    public void J3_DeleteData_NextLoginIsFirstLogin()
    {
        Harness.Start();
        Harness.LoginOffline("alice");
        // Coins are set to 5 before the delete, so the 1200 after bob's login shows the data was
        // cleared and the first-login grant was given again.
        SavedData.SaveCoins(5);
        Harness.Load("Login");

        Harness.Run("click \"Delete Data\"");
        Assert.Equal("", SavedData.GetUsername());
        Assert.Equal(0, SavedData.GetFirstLogin());

        Harness.LoginOffline("bob");
        Assert.Equal(1200, SavedData.GetCoins());
    }

    [Fact]
    public void J4_MainMenu_ShowsNameTipAvatarAndAnAdEveryFourthStart()
    {
        Harness.Start();
        Harness.LoginOffline("alice");

        string screen = Harness.Show();
        Assert.Contains("Text \"Player Name\": alice", screen);
        Assert.Contains("Image \"Avatar Display\": avatar 0", screen);
        // Assert.Contains with a collection checks that the shown tip is one of these three.
        Assert.Contains(Harness.Get<Text>("Tip").text, new[] {
            "Winning a match you earn double the room fee. If you pay 100 to play, you will earn 200.",
            "You can buy new cues at the Cue Shop with the coins you earn by playing matches.",
            "Spin the Wheel of Fortune to earn free coins." });
        Assert.DoesNotContain("Interstitial ad shown", Harness.output.ToString());

        // Main loaded once at login, and each Avatars and Back trip loads it again; after two
        // trips, three loads, no ad has shown, while the third trip, the fourth load, shows one
        // and the ad count returns to 0.
        Harness.Run("click Avatars", "wait 0.1", "click Back", "wait 0.1");
        Harness.Run("click Avatars", "wait 0.1", "click Back", "wait 0.1");
        Assert.DoesNotContain("Interstitial ad shown", Harness.output.ToString());
        Harness.Run("click Avatars", "wait 0.1", "click Back", "wait 0.1");
        Assert.Contains("Interstitial ad shown", Harness.output.ToString());
        Assert.Equal(0, SavedData.GetAdCount());
    }

    [Fact]
    public void J5_ChosenAvatarIsSavedAndShown()
    {
        Harness.Start();
        Harness.LoginOffline();
        // Clicking Avatar 2 alone returns to Main; no Back click is needed.
        Harness.Run("click Avatars", "wait 0.1", "click \"Avatar 2\"", "wait 0.1");

        Assert.Equal("Main", Engine.SceneName);
        Assert.Equal(2, SavedData.GetAvatar());
        Assert.Contains("Image \"Avatar Display\": avatar 2", Harness.Show());
    }

    [Fact]
    public void J6_WheelGivesTheRewardUnderThePointerOncePerDay()
    {
        Harness.Start();
        Harness.LoginOffline();
        Harness.Run("click Wheel", "wait 0.1");
        Assert.Equal("Wheel", Engine.SceneName);

        // Three seconds let the wheel settle; the reward is read from the Wheel component, and
        // both the text and the coin total, 1200 plus the reward, must match it.
        Harness.Run("wait 3");
        int reward = UnityEngine.Object.FindObjectOfType<Wheel>().reward;
        Assert.True(reward > 0);
        Assert.Contains("Text \"Reward Text\": You earned " + reward + " coins", Harness.Show());
        Assert.Equal(1200 + reward, SavedData.GetCoins());
        // The day is stored as whole days since DateTime.MinValue and compared against today's
        // count.
        Assert.Equal((DateTime.Today - DateTime.MinValue).Days, SavedData.GetLastDayWheel());

        // Five more seconds return to Main, and a second spin on the same day stays there with the
        // error.
        Harness.Run("wait 5");
        Assert.Equal("Main", Engine.SceneName);
        Harness.Run("click Wheel", "wait 0.1");
        Assert.Equal("Main", Engine.SceneName);
        Assert.Contains("Text \"Error\": You used wheel for today.", Harness.Show());
    }

    [Fact]
    public void J7_ShopCreditsOnlyPaidPurchases()
    {
        Harness.Start();
        Harness.LoginOffline();
        Harness.Run("click Shop", "wait 0.1");
        Assert.Equal("Shop", Engine.SceneName);

        // CoinStore.paid starts false in Harness.Start, so Coins 100 credits nothing and the
        // console shows not paid; once it is true, Coins 1000 takes 1200 to 2200.
        Harness.Run("click \"Coins 100\"");
        Assert.Equal(1200, SavedData.GetCoins());
        Assert.Contains("not paid", Harness.output.ToString());

        CoinStore.paid = true;
        Harness.Run("click \"Coins 1000\"");
        Assert.Equal(2200, SavedData.GetCoins());
    }

    [Fact]
    public void J8_ComputerMatchStartsWithTheStakePaid()
    {
        Harness.StartComputerMatch();

        Assert.Equal("AI", Engine.SceneName);
        // The 100 stake is taken on entering the AI scene, 1200 to 1100, and that room uses the
        // blue table.
        Assert.Equal(1100, SavedData.GetCoins());
        Assert.Equal("blue table", Harness.Get<MeshRenderer>("Table").material.name);
        string screen = Harness.Show();
        Assert.Contains("Text \"Player 1 Name\": alice", screen);
        Assert.Contains("Text \"Player 2 Name\": Computer", screen);
        Assert.Contains("Image \"Player 1 Avatar\": avatar 0", screen);
        Assert.Contains("Image \"Player 2 Avatar\": avatar 1", screen);
        Assert.True(Harness.Local().hasTurn);
        Assert.False(Harness.Computer().hasTurn);
    }

    [Fact]
    public void StakeNeedsCoinsAtLeastEqualToIt()
    {
        Harness.Start();
        Harness.LoginOffline();
        // 499 is one short of the 500 stake and is refused; exactly 500 is accepted and leaves 0,
        // on the red table.
        SavedData.SaveCoins(499);
        Harness.Run("click \"Computer 500\"", "wait 0.1");
        Assert.Equal("Main", Engine.SceneName);
        Assert.Contains("Text \"Error\": Not enough money to play", Harness.Show());

        SavedData.SaveCoins(500);
        Harness.Run("click \"Computer 500\"", "wait 0.1");
        Assert.Equal("AI", Engine.SceneName);
        Assert.Equal(0, SavedData.GetCoins());
        Assert.Equal("red table", Harness.Get<MeshRenderer>("Table").material.name);
    }

    [Fact]
    public void J16_ButtonScriptScenesAndEscapeQuits()
    {
        Harness.Start();
        Harness.LoginOffline();
        Harness.Run("click \"Cue Shop\"", "wait 0.1");
        Assert.Equal("Cue Shop Scene", Engine.SceneName);
        Harness.Run("click Play", "wait 0.1");
        Assert.Equal("Game Scene Example", Engine.SceneName);
        Harness.Run("click Menu", "wait 0.1");
        Assert.Equal("Main Screen Scene", Engine.SceneName);

        // Escape sets Engine.QuitRequested, the flag Application.Quit sets.
        Harness.Run("key escape");
        Assert.True(Engine.QuitRequested);
    }
}
