/*
 * Exercises the menus through the test harness: each test builds a new Game, clicks named buttons,
 * advances simulated time with Engine.Frame or Engine.Wait, then checks sprites, texts, visibility
 * and LevelController state. One test takes a platform skin from locked to bought to selected and
 * then meets an unaffordable one. Another follows an upgrade's camera pan and the delayed return
 * of Start. The last two check the music and vibration switches across a keepProgress restart, and
 * the rating pop-up and outbound links.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// GameObject.Find returns only active objects, so this throws rather than returning a name
    /// when the object is hidden or missing.
    /// </summary>
    static string Sprite(string name) => GameObject.Find(name).GetComponent<Image>().sprite.name;

    /// <summary>
    /// The cast to RectTransform throws for an object without a UI transform.
    /// </summary>
    static Vector2 Anchored(string name) => ((RectTransform)GameObject.Find(name).transform).anchoredPosition;

    [Fact]
    public void PlatformSkinsAreSelectedBoughtOrRefused()
    {
        var game = new Game();
        // 40 covers the 30-diamond price of platform 1 and leaves 10, which the last step needs to
        // be too few for platform 2.
        game.Level.Diamond = 40;
        game.Click("Skins");
        game.Click("Plat Tab");
        Assert.Equal("plat 1", Sprite("Plat 1 Icon"));
        // Platform 0 starts selected, shown by the pressed background, and shows no cost.
        Assert.Equal("plat pressed", Sprite("Plat Item 0"));
        Assert.False(Game.Shown("Plat 0 Cost"));
        Assert.Equal("30", Game.Text("Plat 1 Price"));

        // Clicking a locked platform opens the buy pop-up with its icon and price instead of
        // selecting it.
        game.Click("Plat 1");
        Assert.Equal("plat 1", Sprite("Buy Icon"));
        Assert.Equal("30", Game.Text("Buy Price"));
        game.Click("Buy");
        // 40 - 30 = 10, the platform is unlocked and the pop-up is gone.
        Assert.Equal(10, game.Level.Diamond);
        Assert.True(game.Level.platList[1].isUnlock);
        Assert.False(Game.Shown("Buy PopUp(Clone)"));

        // A second click on the now unlocked platform selects it, moving the pressed look from
        // item 0 to item 1.
        game.Click("Plat 1");
        Assert.Equal(1, game.Level.PlatType);
        Assert.Equal("plat pressed", Sprite("Plat Item 1"));
        Assert.Equal("plat", Sprite("Plat Item 0"));
        // Selecting rebuilds the environment as 21 children, the first being a clone of the
        // platform 1 prefab.
        Assert.Equal(21, game.Level.Env.transform.childCount);
        Assert.Equal("Platform 1(Clone)", game.Level.Env.transform.GetChild(0).gameObject.name);

        // With 10 diamonds platform 2 brings up Not Enough with no Buy button, and the balance
        // stays at 10.
        game.Click("Plat 2");
        Assert.True(Game.Shown("Not Enough"));
        Assert.False(Game.Shown("Buy"));
        Assert.Equal(10, game.Level.Diamond);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void AnUpgradeBuysTheNextSceneAndTheCameraPansToItAndBack()
    {
        var game = new Game();
        game.Click("Endless");
        // The upgrade costs 50; after Diamond becomes 60, one Engine.Frame is needed before the
        // ready marker shows.
        Assert.Equal("50", Game.Text("Upgrade Cost"));
        Assert.False(Game.Shown("Upgrade Ready"));
        game.Level.Diamond = 60;
        Engine.Frame();
        Assert.True(Game.Shown("Upgrade Ready"));

        Transform camera = GameObject.Find("Main Camera").transform;
        // 60 - 50 leaves 10, Scene 1 appears, the next cost is 100, and Start stays hidden while
        // the camera sits between x -41 and -35.
        game.Click("Upgrade", 1.5f);
        Assert.Equal(10, game.Level.Diamond);
        Assert.True(Game.Shown("Scene 1"));
        Assert.Equal("100", Game.Text("Upgrade Cost"));
        Assert.False(Game.Shown("Upgrade Ready"));
        Assert.False(Game.Shown("Start"));
        Assert.InRange(camera.position.x, -41, -35);
        // 1.5 s later the camera is back near x 0, but Start returns only about 0.6 s after that.
        Engine.Wait(1.5f);
        Assert.InRange(camera.position.x, -1, 1);
        Assert.False(Game.Shown("Start"));
        Engine.Wait(0.6f);
        Assert.True(Game.Shown("Start"));

        // 10 diamonds against a cost of 100 changes nothing: the balance, Scene 2 and Start all
        // stay as they were.
        game.Click("Upgrade");
        Assert.Equal(10, game.Level.Diamond);
        Assert.False(Game.Shown("Scene 2"));
        Assert.True(Game.Shown("Start"));
    }

    [Fact]
    public void MusicAndVibrationSwitchesFlipTheirIconsAreObeyedAndKept()
    {
        // The inspector zeroes the three endless event percentages before play.
        var game = new Game(inspector: level => level.EndlessDiamondpercent = level.EndlessScoreBonuspercent = level.EndlessColorCirclepercent = 0);
        game.Click("Menu Settings");
        // Opening Menu Settings places the music and vibration buttons at x 260 and 450.
        Assert.Equal(new Vector2(260, 0), Anchored("Menu Music"));
        Assert.Equal(new Vector2(450, 0), Anchored("Menu Vibrate"));
        Assert.Equal("Menu Vibrate on", Sprite("Menu Vibrate"));
        // Vibration starts on; one click swaps the sprite and clears database.isVibrate, and
        // clicking Menu Settings again hides the buttons.
        game.Click("Menu Vibrate");
        Assert.Equal("Menu Vibrate off", Sprite("Menu Vibrate"));
        Assert.False(game.Ui.database.isVibrate);
        game.Click("Menu Settings");
        Assert.False(Game.Shown("Menu Music"));

        game.Click("Endless");
        game.Click("Settings");
        // The in-game settings panel already shows the vibration switch off.
        Assert.Equal(new Vector2(0, -115), Anchored("Music"));
        Assert.Equal(new Vector2(0, -200), Anchored("Vibrate"));
        Assert.Equal("Vibrate off", Sprite("Vibrate"));
        game.Click("Music");
        Assert.False(game.Ui.database.isMusic);
        game.Click("Settings");
        Assert.False(Game.Shown("Music"));

        // Baseline count, so later checks measure only the vibrations that play adds.
        int vibrations = Vibration.durations.Count;
        game.Start();
        game.Play(2);
        Assert.Equal(2, game.Level.playerScore);
        // With both switches off, two hops record no sound and add no vibration.
        Assert.Empty(game.Ball.sound.played);
        Assert.Equal(vibrations, Vibration.durations.Count);
        game.Quit();

        // keepProgress: true reloads what Quit saved, so both flags are still off.
        game = new Game(keepProgress: true);
        Assert.False(game.Ui.database.isMusic);
        Assert.False(game.Ui.database.isVibrate);
        game.Click("Menu Settings");
        Assert.Equal("Menu Music off", Sprite("Menu Music"));
        // Switching both back on makes a single hop end on the bounce sound and record a last
        // vibration of 100.
        game.Click("Menu Music");
        game.Click("Menu Vibrate");
        game.Click("Endless");
        game.Start();
        game.Play(1);
        Assert.Equal(game.Ball.bounceSound, game.Ball.sound.played.Last());
        Assert.Equal(100, Vibration.durations.Last());
        Assert.Equal(vibrations + 2, Vibration.durations.Count); // the start platform's landing and the hop's
    }

    [Fact]
    public void RateAndMoreGamesOpenTheirLinksAndTheRatingPopUpFollowsEverySecondStageRecord()
    {
        var game = new Game();
        // Each pass builds a new Game that inherits isRating from the previous pass, then wins
        // stage 1 with the given record. Pass one shows the pop-up and Later closes it. Pass two
        // shows it and Rate Now opens the rate link. Pass three inherits isRating from Rate Now,
        // so no pop-up appears.
        foreach (var (record, button) in new[] { (1, "Later"), (3, "Rate Now"), (3, "") })
        {
            bool rated = game.Level.isRating;
            game = new Game();
            game.Level.LevelStageHightest = record;
            game.Level.isRating = rated;
            game.StartStage(1);
            game.Play();
            // 1.2 s lets the win pop-up appear before Popup Next and Close are pressed.
            Engine.Wait(1.2f);
            game.Click("Popup Next");
            game.Click("Close");
            Assert.Equal(button != "", Game.Shown("Rating(Clone)"));
            if (button != "")
                game.Click(button);
            Assert.False(Game.Shown("Rating(Clone)"));
        }
        Assert.Equal("https://example.com/rate", Application.openedURLs.Last());

        game = new Game();
        // More Games opens its link without setting isRating, while Rate both opens the rate link
        // and sets it.
        game.Click("More Games");
        Assert.Equal("https://example.com/more-games", Application.openedURLs.Last());
        Assert.False(game.Level.isRating);
        game.Click("Rate");
        Assert.Equal("https://example.com/rate", Application.openedURLs.Last());
        Assert.True(game.Level.isRating);
    }
}
