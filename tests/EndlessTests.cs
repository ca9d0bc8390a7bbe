/*
 * These tests play Endless mode through the Game helper, hopping by set offsets from the centre of
 * the platform ahead. They check scoring and losing. After a loss, the result pop-up comes
 * straight away when offline, and a revive countdown comes first when online. Inspectors run
 * before the scene starts, so they can zero or force the platform event chances and raise the
 * thresholds for moving and raised platforms. That makes the platforms ahead predictable enough to
 * test the edge of a landing, perfect streaks, diamonds, colour circles, speed-ups and traps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests
{
    [Fact]
    public void ARunScoresEachLandingThenJumpingOutsideEndsInTheLosePopUp()
    {
        var game = new Game();
        // Offline after startup, so the loss below skips the revive countdown and goes straight to
        // the result.
        Game.Offline = true;
        game.Click("Endless");
        game.Start();
        game.Play(3);
        Assert.Equal(3, game.Level.playerScore);
        Assert.Equal("+1", Game.Text("Score Text(Clone)"));

        // Landing 3 units off misses the platform, ending the run with the best of 3 stored and
        // posted once.
        game.Hop(3);
        Assert.True(game.Ball.loseGame);
        Assert.Equal(3, game.Level.HighScore);
        Assert.Equal(3, PlayerPrefs.GetInt("High score"));
        Assert.Equal(new[] { "PostScoretoLeaderBoard" }, game.Services.calls);
        // After 0.6 s the ball has fallen below y = -19 and the fade is showing; 0.3 s more brings
        // up the result texts.
        Engine.Wait(0.6f);
        Assert.Equal(game.Ball.loseSound, game.Ball.sound.played.Last());
        Assert.True(game.Ball.transform.position.y < -19);
        Assert.True(Game.Shown("Fade Screen"));
        Engine.Wait(0.3f);
        Assert.Equal("You have jumped outside", Game.Text("Lose Reason"));
        Assert.Equal("3", Game.Text("Score Value"));
        Assert.Equal("3", Game.Text("Best"));

        // Replay clears the score and puts the ball back at the origin, waiting on Start.
        game.Click("Popup Replay");
        Assert.Equal(0, game.Level.playerScore);
        Assert.True(Game.Shown("Start"));
        Assert.False(Game.Shown("Result(Clone)"));
        Assert.Equal(Vector3.zero.ToString(), game.Ball.transform.position.ToString());

        game.Start();
        game.Hop(3);
        Engine.Wait(1.5f);
        game.Click("Popup Menu");
        Assert.True(Game.Shown("Home Menu"));
        Assert.False(Game.Shown("Player"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void ALossOnlineOffersTheReviveCountdownAndReviveReturnsToTheFailedPlatform()
    {
        var game = new Game();
        game.Click("Endless");
        game.Start();
        game.Play(2);
        // The platform ahead before the failing hop is where a revive puts the ball.
        Transform failed = game.Level.plats[0];
        game.Hop(3);
        Engine.Frame();
        // Online, a loss opens a revive countdown from 5 and requests the three ad kinds in this
        // order.
        Assert.Equal("REVIVE\n5", Game.Text("Count Start"));
        Assert.Equal(new[] { "RequestBanner", "RequestInterstitial", "RequestRewardBasedVideo" }, game.Ads.calls);
        Engine.Wait(1);
        Assert.Equal("REVIVE\n4", Game.Text("Count Start"));
        // One second into five leaves about 4/5 of the fill, so the check allows 0.75 to 0.85.
        Assert.InRange(GameObject.Find("Revive Fill").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.75f, 0.85f);

        game.Click("Revive");
        Assert.False(Game.Shown("Revive"));
        Assert.Equal(failed.position.ToString(), game.Ball.transform.position.ToString());
        Assert.True(Game.Shown("Start"));
        // Revive keeps the score of 2 earned before the loss.
        Assert.Equal(2, game.Level.playerScore);

        game.Start();
        game.Play(1);
        game.Hop(3);
        Engine.Frame();
        // A second loss in the same run offers no revive and the ball just falls.
        Assert.False(Game.Shown("Revive"));
        Engine.Wait(0.6f);
        Assert.True(game.Ball.transform.position.y < -19);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void TheSkipButtonOrTheEndOfTheCountdownDropsTheBall()
    {
        var game = new Game();
        game.Click("Endless");
        game.Start();
        game.Hop(3);
        Engine.Wait(1);
        // Skipping after 1 s drops the ball at once instead of waiting out the countdown.
        game.Click("Skip", 0.6f);
        Assert.True(game.Ball.transform.position.y < -19);
        Assert.False(Game.Shown("Revive"));

        Engine.Wait(1);
        game.Click("Popup Replay");
        game.Start();
        game.Hop(3);
        // Untouched, the countdown is still up at 4.5 s and gone by 5.7 s, with the ball dropped.
        Engine.Wait(4.5f);
        Assert.True(Game.Shown("Revive"));
        Engine.Wait(1.2f);
        Assert.False(Game.Shown("Revive"));
        Assert.True(game.Ball.transform.position.y < -19);
    }
}

public class LandingRuleTests
{
    /// <summary>
    /// Sets all three event chances to zero so platforms carry no diamond, bonus or colour circle.
    /// </summary>
    static void NoEvents(LevelController level) => level.EndlessDiamondpercent = level.EndlessScoreBonuspercent = level.EndlessColorCirclepercent = 0;

    /// <summary>
    /// Reads the text of the last platScoreText that FindObjectsOfType returns; the tests compare
    /// it with the latest landing's label.
    /// </summary>
    static string Floating() => Object.FindObjectsOfType<platScoreText>().Last().txt.text;

    [Fact]
    public void TheBallLandsUpToThePlatformsEdgeAndFallsBeyondIt()
    {
        var game = new Game(inspector: NoEvents);
        game.Click("Endless");
        game.Start();
        // distanceOfPlatform × sizePercent is the reach on each side of the centre: 0.05 inside
        // lands and scores 1, while 0.05 beyond on the other side loses with the score unchanged.
        game.Hop(game.Ball.distanceOfPlatform * game.Ahead.sizePercent - 0.05f);
        Assert.False(game.Ball.loseGame);
        Assert.Equal(1, game.Level.playerScore);
        game.Hop(-game.Ball.distanceOfPlatform * game.Ahead.sizePercent - 0.05f);
        Assert.True(game.Ball.loseGame);
        Assert.Equal(1, game.Level.playerScore);
    }

    [Fact]
    public void PerfectsInARowRaiseTheStreakUntilAnOffCentreLanding()
    {
        var game = new Game(inspector: level => { NoEvents(level); level.EndlessScoreBonuspercent = 100; });
        game.Click("Endless");
        game.Start();
        for (int i = 0; i < 3; i++)
            game.Hop(0);
        // With a bonus on every platform, three centre landings score 2, 3 and 4, a total of 9.
        Assert.Equal(2 + 3 + 4, game.Level.playerScore);
        Assert.Equal(3, game.Level.playPerfectsCount);
        Assert.Equal("Perfect +4", Floating());
        Assert.Equal(game.Ball.pointBonusSound, game.Ball.sound.played.Last());

        // Half a unit off centre breaks the streak: the landing is worth 1, giving 10 in all.
        game.Hop(0.5f);
        Assert.Equal(1, game.Level.platScore);
        Assert.Equal(10, game.Level.playerScore);
        Assert.Equal("+1", Floating());
    }

    [Fact]
    public void ADiamondIsTakenOnlyWhereItStandsAndAColourCircleRegrowsEveryPlatform()
    {
        var game = new Game(inspector: level => { NoEvents(level); level.EndlessDiamondpercent = 100; });
        game.Click("Endless");
        game.Start();
        GameObject diamond = game.Ahead.diamond;
        game.Hop(game.Ahead.eventPosCoord);
        Engine.Frame();
        Assert.Equal(1, game.Level.Diamond);
        // A destroyed Unity object compares equal to null, so this shows the diamond was removed
        // when picked up.
        Assert.True(diamond == null);
        Assert.Equal(game.Ball.diamondSound, game.Ball.sound.played.Last());
        // Lands away from the diamond, at 0.8 when it sits at the centre or else at its mirror
        // position, so no second diamond is taken.
        game.Hop(game.Ahead.eventPosCoord == 0 ? 0.8f : -game.Ahead.eventPosCoord);
        Assert.Equal(1, game.Level.Diamond);
        Assert.Equal(2, game.Level.playerScore);

        game = new Game(inspector: level => { NoEvents(level); level.EndlessColorCirclepercent = 100; });
        game.Click("Endless");
        game.Start();
        game.Hop(0);
        // After the circle, every platform but the last is back to full size.
        Assert.All(game.Level.plats.SkipLast(1), plat => Assert.Equal(1f, plat.GetComponent<PlatController>().sizePercent));
        Assert.Equal(game.Ball.colorCircleSound, game.Ball.sound.played.Last());
        game.Hop(0.7f);
        game.Hop(0.7f);
        Assert.Equal(3, game.Level.playerScore);
        Assert.Equal(100f, game.Level.plats[5].GetChild(0).localScale.x);
    }

    [Fact]
    public void EveryFiftiethLandingSpeedsTheHopsUp()
    {
        var game = new Game(inspector: NoEvents);
        game.Click("Endless");
        game.Start();
        // Starting from 48, the 49th landing keeps moveTime at 0.6 and the 50th divides it by 1.1,
        // giving about 0.545.
        game.Level.platcollisionCount = 48;
        game.Hop(0);
        Assert.Equal(0.6f, game.Ball.moveTime, 4);
        game.Hop(0);
        Assert.Equal(0.6f / 1.1f, game.Ball.moveTime, 4);
    }

    [Fact]
    public void MovingAndRaisedPlatformsThenTrapsAppearAsLandingsAddUp()
    {
        var game = new Game();
        game.Click("Endless");
        foreach (int landings in new[] { 0, 10, 20 })
        {
            game.Level.platcollisionCount = landings;
            game.Level.ResetPlats();
            Engine.Frame();
            // The first platform is left out; moving platforms appear from 10 landings and raised
            // ones from 20.
            var types = game.Level.plats.Skip(1).Select(p => p.GetComponent<PlatController>().type).ToList();
            Assert.Equal(landings >= 10, types.Contains(PlatType.Moving));
            Assert.Equal(landings >= 20, types.Contains(PlatType.difY));
            Assert.DoesNotContain(game.Level.plats, p => p.GetComponent<PlatController>().eventType == EventPlatType.Trap);
        }

        // Huge thresholds keep moving and raised platforms out, so at 2500 landings every platform
        // after the first is a trap.
        game = new Game(inspector: level => level.haveMovingPlatformCount = level.haveDifYPlatformCount = 100000);
        Game.Offline = true;
        game.Level.platcollisionCount = 2500;
        game.Click("Endless");
        Assert.All(game.Level.plats.Skip(1), p => Assert.Equal(EventPlatType.Trap, p.GetComponent<PlatController>().eventType));
        game.Start();
        // Landing on the event position touches the trap; being offline, the lose pop-up follows
        // without a revive.
        game.Hop(game.Ahead.eventPosCoord);
        Assert.True(game.Ball.loseGame);
        Engine.Wait(1.5f);
        Assert.Equal("You have touched a trap", Game.Text("Lose Reason"));
    }
}
