/*
 * Drives stage mode: buying stages through the confirm pop-up, paging the stage list and keeping
 * the page across a restart, and winning and losing stages. StageRuleTests checks each stage's
 * goal, play type, ball moveTime and camera. Stage numbers in button names and StartStage count
 * from 1, but levelStages counts from 0, so levelStages[69] is stage 70.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
    static string Sprite(string name) => GameObject.Find(name).GetComponent<Image>().sprite.name;

    [Fact]
    public void AStageIsBoughtWithEnoughDiamondsAndUnlocksTheNextOne()
    {
        var game = new Game();
        game.Click("Stages");
        Assert.Equal("1", Game.Text("Stage 1 Number"));
        // Stage 2 shows the enabled lock and can be bought, while stage 3 shows the plain lock
        // icon and opens no pop-up.
        Assert.Equal("lock enable", Sprite("Stage 2 Lock"));
        Assert.Equal("lock icon", Sprite("Stage 3 Lock"));
        game.Click("Stage 3");
        Assert.False(Game.Shown("PopUp(Clone)"));

        game.Click("Stage 2");
        // The prompt quotes 20 diamonds; with the starting balance, Yes only swaps the message for
        // a shortage notice.
        Assert.Equal("Do you want to unlock stage (20 diamonds)?", Game.Text("PopUp Message"));
        game.Click("Yes");
        Assert.Equal("You don't have enough Diamond", Game.Text("PopUp Message"));
        game.Click("Close");
        Assert.False(Game.Shown("PopUp(Clone)"));

        game.Level.Diamond = 45;
        game.Click("Stage 2");
        // No closes the pop-up without charging.
        game.Click("No");
        Assert.False(Game.Shown("PopUp(Clone)"));
        Assert.Equal(45, game.Level.Diamond);
        game.Click("Stage 2");
        // After the two Yes clicks and 1 s, the pop-up reports the unlock and 45 - 20 = 25 remain.
        // Stage 2 then shows its number and stage 3's lock becomes enabled.
        game.Click("Yes", 0.1f);
        Engine.Click("Yes");
        Engine.Wait(1);
        Assert.Equal("You just unlocked stage", Game.Text("PopUp Message"));
        Assert.Equal(25, game.Level.Diamond);
        Assert.Equal("2", Game.Text("Stage 2 Number"));
        Assert.Equal("lock enable", Sprite("Stage 3 Lock"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void PagesTurnByButtonsAndIndicatorsAndTheShownPageIsKept()
    {
        var game = new Game();
        game.Click("Stages");
        RectTransform content = (RectTransform)GameObject.Find("Stage Content").transform;
        // Each page shifts Stage Content 380 left, so page 2 sits at -380 and page 5 at -4 × 380 =
        // -1520.
        game.Click("Next Page");
        Assert.Equal(-380f, content.anchoredPosition.x);
        Assert.Equal("page selected", Sprite("Page 2"));
        Assert.Equal("page", Sprite("Page 1"));
        game.Click("Previous Page");
        Assert.Equal(0f, content.anchoredPosition.x);
        game.Click("Page 5");
        Assert.Equal(-1520f, content.anchoredPosition.x);
        Assert.Equal("page selected", Sprite("Page 5"));
        game.Quit();

        // After Quit and a keepProgress restart, the stage menu reopens on page 5.
        game = new Game(keepProgress: true);
        game.Click("Stages");
        Assert.Equal(-1520f, ((RectTransform)GameObject.Find("Stage Content").transform).anchoredPosition.x);
        Assert.Equal("page selected", Sprite("Page 5"));
    }

    [Fact]
    public void WinningAStageUnlocksTheNextPaysOnceAndItsPopUpStartsTheNextStage()
    {
        var game = new Game();
        game.Click("Stages");
        game.Click("Stage 1");
        // Stage 1's pop-up states its goal and camera before Yes and Start.
        Assert.Equal("Get 5 points", Game.Text("PopUp Message"));
        Assert.Equal("Normal", Game.Text("PopUp Camera"));
        game.Click("Yes");
        game.Start();
        Assert.Equal("Get 5 Points", Game.Text("Success Bg Title"));
        Assert.Equal("Stage 1", Game.Text("Success Bg Value"));
        game.Play();
        // Winning stage 1 unlocks index 1 and marks it bought, unlocks index 2, sets the record to
        // 1 and posts it to the leaderboard.
        Assert.True(game.Ball.winGame);
        Assert.False(game.Level.levelStages[1].isLock);
        Assert.True(game.Level.levelStages[1].isBuy);
        Assert.False(game.Level.levelStages[2].isLock);
        Assert.Equal(1, game.Level.LevelStageHightest);
        Assert.Contains("PostLevelStagetoLeaderBoard", game.Services.calls);
        Engine.Wait(1.2f);
        // 1.2 s later the result pays 10 diamonds, and exactly one interstitial has been requested
        // and shown.
        Assert.Equal("You have got 10 diamonds", Game.Text("Result Message"));
        Assert.Equal(10, game.Level.Diamond);
        Assert.Equal(new[] { "RequestInterstitial", "ShowInterstitial" }, game.Ads.calls);

        // Popup Next describes stage 2 and relabels Close as Start, which switches to stage 2 with
        // moving platforms.
        game.Click("Popup Next");
        Assert.Equal("Stage 2", Game.Text("PopUp Title"));
        Assert.Equal("Get 6 points and Don't miss any diamonds with moving platforms", Game.Text("PopUp Message"));
        Assert.Equal("Start", Game.Text("Close Text"));
        game.Click("Close");
        Assert.Equal(2, game.Level.stageNumber);
        Assert.Equal(PlayType.MovingPlats, game.Level.playType);
        game.Start();
        Assert.Equal("Don't miss any diamonds", Game.Text("Success Bg Title"));
        Assert.Equal("Stage 2", Game.Text("Success Bg Value"));

        // Winning stage 1 when it is already completed pays nothing and leaves the record at 0.
        game = new Game(keepProgress: false);
        game.Level.levelStages[0].isCompleted = true;
        game.StartStage(1);
        game.Play();
        Engine.Wait(1.2f);
        Assert.Equal("Congratulation", Game.Text("Result Message"));
        Assert.Equal(0, game.Level.Diamond);
        Assert.Equal(0, game.Level.LevelStageHightest);
        Assert.Equal(0, Engine.errors);

        // With stage 70's WinPoint set to 5, the last stage has no Next button, and Popup Menu
        // returns to the stage menu.
        game = new Game(inspector: level => level.levelStages[69].WinPoint = 5);
        game.StartStage(70);
        game.Play();
        Engine.Wait(1.2f);
        Assert.Equal("You have got 10 diamonds", Game.Text("Result Message"));
        Assert.False(Game.Shown("Popup Next"));
        game.Click("Popup Menu");
        Assert.True(Game.Shown("Stage Menu"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void ALostStageReplaysFromItsPopUpAndItsMenuButtonReturnsToTheStageMenu()
    {
        var game = new Game();
        Game.Offline = true;
        game.StartStage(1);
        // Hop(3) loses the stage. After 1.5 s, Popup Replay brings back Start in stage mode, and
        // after a second loss Popup Menu opens the stage menu.
        game.Hop(3);
        Engine.Wait(1.5f);
        game.Click("Popup Replay");
        Assert.True(Game.Shown("Start"));
        Assert.Equal(GameMode.Stage, game.Level.gameMode);
        game.Start();
        game.Hop(3);
        Engine.Wait(1.5f);
        game.Click("Popup Menu");
        Assert.True(Game.Shown("Stage Menu"));
    }
}

public class StageRuleTests
{
    [Theory]
    [InlineData(2, EventPlatType.Diamond, false, "You have missed a diamond")]
    [InlineData(3, EventPlatType.Diamond, true, "You have touched a diamond")]
    [InlineData(4, EventPlatType.ScoreBonus, false, "You have missed a perfect")]
    [InlineData(5, EventPlatType.ScoreBonus, true, "You have done a perfect")]
    public void EachGoalLosesOnItsOwnMistake(int stage, EventPlatType eventType, bool touch, string reason)
    {
        var game = new Game(inspector: level => level.percentNormal = 100);
        Game.Offline = true;
        game.StartStage(stage);
        // Hop on the aimed position until the platform ahead carries the event under test, with no
        // loss so far.
        while (game.Ahead.eventType != eventType)
            game.Hop(game.Aim());
        Assert.False(game.Ball.loseGame);
        // For a diamond, landing on eventPosCoord touches it and landing on its negation misses
        // it. For a score bonus, 0 is a perfect and 0.8 misses; a diamond at 0 would also fall to
        // 0.8.
        float on = eventType == EventPlatType.Diamond ? game.Ahead.eventPosCoord : 0;
        game.Hop(touch ? on : on == 0 ? 0.8f : -on);
        Assert.True(game.Ball.loseGame);
        Engine.Wait(1.5f);
        Assert.Equal(reason, Game.Text("Result Message"));
    }

    [Fact]
    public void ADiamondTouchedOnAMovingPlatformLosesTheStageWithoutAnError()
    {
        // Index 2 is stage 3; switching it to moving platforms with percentNormal at 0 puts the
        // diamond on a moving platform.
        var game = new Game(inspector: level => { level.levelStages[2].playType = PlayType.MovingPlats; level.percentNormal = 0; });
        Game.Offline = true;
        game.StartStage(3);
        while (game.Ahead.eventType != EventPlatType.Diamond)
            game.Hop(game.Aim());
        PlatController plat = game.Ahead;
        game.Hop(plat.eventPosCoord);
        Assert.True(game.Ball.loseGame);
        Assert.Equal(PlatType.Moving, plat.type);
        Engine.Wait(1.5f);
        Assert.Equal("You have touched a diamond", Game.Text("Result Message"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void EachStageTakesItsPlayTypeAndCamera()
    {
        var game = new Game();
        game.StartStage(2);
        Assert.Contains(game.Level.plats, p => p.GetComponent<PlatController>().type == PlatType.Moving);
        // Stage 2's moving platform must change its x within 1.5 s.
        float x = game.Level.plats.First(p => p.GetComponent<PlatController>().type == PlatType.Moving).position.x;
        Engine.Wait(1.5f);
        Assert.NotEqual(x, game.Level.plats.First(p => p.GetComponent<PlatController>().type == PlatType.Moving).position.x);

        // Each tuple pairs a stage with the expected moveTime, compared to 3 decimals (stage 4
        // gives 0.6 / 0.7 ≈ 0.857), and the camera that must show. The negative check looks at Cam
        // Invert when Cam Normal is expected, and at Cam Normal otherwise.
        foreach (var (stage, moveTime, camera) in new[] { (3, 0.4f, "Cam Normal"), (4, 0.6f / 0.7f, "Cam Normal"), (6, 0.6f, "Cam Invert"), (11, 0.6f, "Cam Ortho") })
        {
            game = new Game();
            game.StartStage(stage);
            Assert.Equal(moveTime, game.Ball.moveTime, 3);
            Assert.True(Game.Shown(camera));
            Assert.False(Game.Shown(camera == "Cam Normal" ? "Cam Invert" : "Cam Normal"));
        }
    }
}
