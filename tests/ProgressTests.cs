/*
 * Checks that LevelController progress survives Quit followed by a new Game built with
 * keepProgress: true. It also checks that the play-count, perfect-count and points achievements
 * each unlock once at 500, 1000 and 5000. The first test takes its high score from a real endless
 * run and sets every other field by hand before quitting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void ProgressIsSavedOnQuitAndRestoredOnTheNextStart()
    {
        var game = new Game();
        game.Click("Endless");
        game.Start();
        game.Play(2);
        // The run ends on 2 points, which is read back later as HighScore.
        game.Hop(3);
        LevelController level = game.Level;
        level.Diamond = 37;
        level.levelStages[1].isBuy = true;
        level.levelStages[1].isCompleted = true;
        level.LevelStageHightest = 2;
        level.LevelChallenge = 4;
        level.ChallengeCondList[2].posNumber = 5;
        level.platList[2].isUnlock = true;
        level.PlatType = 2;
        level.ScenesStat[1].isUnlocked = true;
        level.costIntPercent = 3;
        level.isRating = true;
        game.Quit();

        game = new Game(keepProgress: true);
        level = game.Level;
        Assert.Equal(2, level.HighScore);
        Assert.Equal(37, level.Diamond);
        // levelStages is 0-based, so index 1 is stage 2: it returns bought, completed and
        // unlocked, while index 2 stays locked.
        Assert.True(level.levelStages[1].isBuy && level.levelStages[1].isCompleted && !level.levelStages[1].isLock);
        Assert.True(level.levelStages[2].isLock);
        Assert.Equal(2, level.LevelStageHightest);
        Assert.Equal(4, level.LevelChallenge);
        Assert.Equal(5, level.ChallengeCondList[2].posNumber);
        Assert.True(level.platList[2].isUnlock);
        // Restoring PlatType 2 also reloads the matching prefab from Resources, and restoring
        // ScenesStat[1] shows Scene 2.
        Assert.Same(Resources.Load<GameObject>("Plat Models/2"), level.platPrefab);
        Assert.True(Game.Shown("Scene 2"));
        Assert.Equal(3f, level.costIntPercent);
        Assert.True(level.isRating);
    }

    [Fact]
    public void AchievementsUnlockOnceAtFiveHundredOneThousandAndFiveThousand()
    {
        foreach (int threshold in new[] { 500, 1000, 5000 })
        {
            var game = new Game(inspector: level =>
            {
                level.EndlessDiamondpercent = level.EndlessColorCirclepercent = 0;
                level.EndlessScoreBonuspercent = 100;
            });
            // Play and perfect counts start one below the threshold and points two below, so the
            // two hops carry each of them across it.
            game.Level.playTimesCount = game.Level.playPerfectsCount = threshold - 1;
            game.Level.pointsCount = threshold - 2;
            // The reach flags mark the lower thresholds as passed, so only this threshold's
            // achievements are expected.
            game.Level.isReach500Points = threshold > 500;
            game.Level.isReach1000Points = threshold > 1000;
            game.Click("Endless");
            game.Start();
            game.Hop(0);
            game.Hop(0);
            foreach (string achievement in new[] { "Play{0}Times", "Play{0}Perfects", "Reach{0}Point" })
                Assert.Single(game.Services.calls, "UnlockAchievement" + string.Format(achievement, threshold));
            Assert.Equal(3, game.Services.calls.Count);
        }
    }
}
