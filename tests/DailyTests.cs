/*
 * These xUnit tests drive the scene through the Game helper and check the daily reward and the
 * daily challenges. DateServer supplies the day the game reads. A new Game either wipes
 * PlayerPrefs or, with keepProgress, reloads what the last Quit wrote. That lets one test follow a
 * player over several starts and days. The date can also change while a game runs, by setting
 * DateServer.Now, or be withheld by going offline before the scene runs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DailyRewardTests
{
    /// <summary>
    /// A fixed instant makes every run read the same day, and AddDays(n) steps the reported day by
    /// whole days.
    /// </summary>
    static readonly DateTime Today = new DateTime(2026, 12, 14, 12, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void TheRewardButtonComesOnANewDayAndClaimingAddsItsDiamondsOnce()
    {
        // Snapshot of the server's accepted connections; the check below allows at most one new
        // connection across this whole start, including the Stages and Home visits.
        int connections = DateServer.Connections;
        var game = new Game(today: Today);
        game.Click("Reward");
        Assert.Equal("Daily reward", Game.Text("PopUp Title"));
        Assert.Equal("Get 10 diamond per day", Game.Text("PopUp Message"));
        Assert.False(Game.Shown("Reward"));
        // Close is clicked a second time straight through Engine without asserting it is still
        // active; the diamond count of 10 afterwards shows a repeated close does not pay twice.
        game.Click("Close", 0.1f);
        Engine.Click("Close");
        Engine.Wait(1);
        Assert.Equal(10, game.Level.Diamond);
        Assert.False(Game.Shown("PopUp(Clone)"));
        game.Click("Stages");
        game.Click("Home");
        Assert.False(Game.Shown("Reward"));
        Assert.InRange(DateServer.Connections - connections, 0, 1);
        game.Quit();

        // Same day after a restart: the claim was saved, so the button stays hidden.
        game = new Game(keepProgress: true, today: Today);
        Assert.False(Game.Shown("Reward"));
        game.Quit();

        // Next day the reward is offered again and adds to the saved 10, giving 20.
        game = new Game(keepProgress: true, today: Today.AddDays(1));
        game.Click("Reward");
        game.Click("Close");
        Assert.Equal(20, game.Level.Diamond);
        game.Quit();

        // The inspector runs before Engine.Run, so the scene starts offline and no reward is
        // offered on a day that would otherwise qualify.
        game = new Game(keepProgress: true, today: Today.AddDays(2), inspector: _ => Game.Offline = true);
        Assert.False(Game.Shown("Reward"));
    }
}

public class ChallengeTests
{
    static readonly DateTime Today = new DateTime(2026, 12, 14, 12, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Returns the skip-th stage whose win condition and play type match the goal; skip 0 is a
    /// challenge's first round and skip 1 its second.
    /// </summary>
    static LevelStage FirstStage(Game game, LevelStage goal, int skip = 0) =>
        game.Level.levelStages.Where(s => s.winCond == goal.winCond && s.playType == goal.playType).Skip(skip).First();

    [Fact]
    public void AWonChallengeAdvancesItsProgressPaysAndOpensItsNextRound()
    {
        var game = new Game(today: Today);
        game.Click("Challenges");
        // Slots are labelled from 1, so list index k shows as "Challenge k+1".
        int k = game.Level.ChallengeCondList.FindIndex(c => c.playType != PlayType.MovingPlats);
        LevelStage goal = game.Level.ChallengeCondList[k];
        string slot = "Challenge " + (k + 1);
        Assert.StartsWith("Get " + FirstStage(game, goal).WinPoint + " points", Game.Text(slot + " Goal"));
        Assert.Equal("0%", Game.Text(slot + " Percent"));
        Assert.Equal("+ 10", Game.Text(slot + " Reward"));

        game.Click(slot);
        Assert.Equal(slot, Game.Text("PopUp Title"));
        game.Click("Yes");
        Assert.Equal(goal.winCond, game.Level.winCond);
        Assert.Equal(goal.playType, game.Level.playType);
        Assert.Equal(goal.camType, game.Level.camType);
        game.Start();
        game.Play();
        Assert.True(game.Ball.winGame);
        Assert.Equal(1, goal.posNumber);
        // Progress is saved as soon as the round is won, with posNumber inside the stored list
        // text.
        Assert.Contains("<posNumber>1</posNumber>", PlayerPrefs.GetString("Challenge List 2"));
        Assert.Contains("PostChallengetoLeaderBoard", game.Services.calls);
        Engine.Wait(1.2f);
        Assert.Equal("You have got 10 diamonds", Game.Text("Result Message"));
        Assert.Equal(10, game.Level.Diamond);

        game.Click("Popup Challenges");
        Assert.True(Game.Shown("Challenge Menu"));
        Assert.Equal(slot, Game.Text("PopUp Title"));
        Assert.StartsWith("Get " + FirstStage(game, goal, 1).WinPoint + " points", Game.Text("PopUp Message"));
        // One round of twelve done: 1/12 is about 8.3, shown as "8%".
        Assert.Equal("8%", Game.Text(slot + " Percent"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void AChallengeIsCompleteAtTwelveAndALostOneReturnsToTheChallengeMenu()
    {
        var game = new Game(today: Today);
        Game.Offline = true;
        game.Click("Challenges");
        // Progress is set directly, and the next frame lets the menu redraw with it.
        game.Level.ChallengeCondList[0].posNumber = 12;
        Engine.Frame();
        Assert.Equal("Challenge has Completed", Game.Text("Challenge 1 Goal"));
        game.Click("Challenge 1");
        Assert.False(Game.Shown("PopUp(Clone)"));

        game.Click("Challenge 2");
        game.Click("Yes");
        game.Start();
        // A hop 3 units off lands outside, so the challenge is lost; the wait lets the result
        // pop-up appear.
        game.Hop(3);
        Engine.Wait(1.5f);
        game.Click("Popup Menu");
        Assert.True(Game.Shown("Challenge Menu"));
    }

    /// <summary>
    /// Joins each drawn challenge's win condition and play type into one string, so two draws can
    /// be compared.
    /// </summary>
    static string Draw(Game game) => string.Join(",", game.Level.ChallengeCondList.Select(c => c.winCond + " " + c.playType));

    [Fact]
    public void TheDrawIsKeptTheSameDayAndOfflineAndMadeAgainOnANewDay()
    {
        var game = new Game(today: Today);
        game.Click("Challenges");
        game.Level.ChallengeCondList[0].posNumber = 3;
        string draw = Draw(game);
        game.Click("Home");
        game.Click("Challenges");
        Assert.Equal(3, game.Level.ChallengeCondList[0].posNumber);
        Assert.Equal(draw, Draw(game));

        game.Click("Home");
        // Moving the server's day while the game runs is enough for the next menu visit to draw
        // again and reset progress.
        DateServer.Now = Today.AddDays(1);
        game.Click("Challenges");
        Assert.Equal(0, game.Level.ChallengeCondList[0].posNumber);
        Assert.NotEqual(draw, Draw(game));
        foreach (LevelStage goal in game.Level.ChallengeCondList)
        {
            // Each freshly drawn goal takes its win points and camera from its first matching
            // stage.
            Assert.Equal(FirstStage(game, goal).WinPoint, goal.WinPoint);
            Assert.Equal(FirstStage(game, goal).camType, goal.camType);
        }
        draw = Draw(game);
        game.Level.ChallengeCondList[1].posNumber = 2;
        game.Quit();

        // Two days later but offline, no date can be read, so the saved draw and progress from the
        // last start are kept.
        game = new Game(keepProgress: true, today: Today.AddDays(2), inspector: _ => Game.Offline = true);
        game.Click("Challenges");
        Assert.Equal(2, game.Level.ChallengeCondList[1].posNumber);
        Assert.Equal(draw, Draw(game));
    }
}
