/*
 * Tests UI widgets and effects: pointer feedback on both button components, the skin tabs, the
 * sliding hand and FPS text, the lifetimes of effects and score text, touch dragging, the snapping
 * ball carousel and the timing of the lose flash. Time moves through Engine.Frame and Engine.Wait,
 * so each range below is read after those steps.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    /// <summary>
    /// Expected colour of hovered button text and the selected tab, compared by exact Color
    /// equality.
    /// </summary>
    static readonly Color Highlight = new Color(1f, 0.8f, 0.2f);

    static Color TextColor(string name) => GameObject.Find(name).GetComponent<TMP_Text>().color;

    static string Sprite(string name) => GameObject.Find(name).GetComponent<Image>().sprite.name;

    [Fact]
    public void ButtonsHighlightPressAndSwapTheirLooksWithThePointer()
    {
        var game = new Game();
        var data = new PointerEventData();
        var stages = GameObject.Find("Stages").GetComponent<ButtonEventClick>();
        // Enter shows the highlight and tints the text; Down shows the press layer, and Up hides
        // it and restores white.
        stages.OnPointerEnter(data);
        Assert.True(Game.Shown("Stages Highlight"));
        Assert.Equal(Highlight, TextColor("Stages Text"));
        stages.OnPointerDown(data);
        Assert.True(Game.Shown("Stages Press"));
        stages.OnPointerUp(data);
        Assert.False(Game.Shown("Stages Press"));
        Assert.Equal(Color.white, TextColor("Stages Text"));
        // Pressing and then leaving drops the highlight but keeps the press layer until the menu
        // changes; opening Endless clears pressButton.
        stages.OnPointerDown(data);
        stages.OnPointerExit(data);
        Assert.False(Game.Shown("Stages Highlight"));
        Assert.Equal(Color.white, TextColor("Stages Text"));
        Assert.True(Game.Shown("Stages Press"));
        game.Click("Endless");
        Assert.False(stages.pressButton.activeSelf);

        game.Click("Home");
        var rate = GameObject.Find("Rate").GetComponent<ButtonEventClick2>();
        // ButtonEventClick2 swaps the sprite itself, between Rate pressed and Rate.
        rate.OnPointerDown(data);
        Assert.Equal("Rate pressed", Sprite("Rate"));
        rate.OnPointerUp(data);
        Assert.Equal("Rate", Sprite("Rate"));

        game.Click("Skins");
        game.Click("Plat Tab");
        Assert.Equal(Highlight, TextColor("Plat Tab Text"));
        Assert.Equal(Color.white, TextColor("Ball Tab Text"));
        game.Click("Ball Tab");
        Assert.Equal(Highlight, TextColor("Ball Tab Text"));
        Assert.Equal(Color.white, TextColor("Plat Tab Text"));
    }

    [Fact]
    public void TheHandSlidesWhileTheGameMenuShowsAndTheFpsTextReadsTheFrameRate()
    {
        var game = new Game();
        game.Click("Endless");
        Transform hand = GameObject.Find("Hand").transform;
        var seen = new System.Collections.Generic.List<float>();
        // Over 150 frames the hand's x must stay within ±320 and reach both ends to 0 decimals.
        for (int i = 0; i < 150; i++)
        {
            Engine.Frame();
            seen.Add(hand.localPosition.x);
        }
        Assert.All(seen, x => Assert.InRange(x, -320, 320));
        Assert.Equal(-320, seen.Min(), 0);
        Assert.Equal(320, seen.Max(), 0);
        // The FPS text must parse to a rate between 60 and 61; 0.3 s after Start the hand is
        // hidden and reset to -320.
        Assert.InRange(float.Parse(Game.Text("FPS")), 60, 61);
        game.Start();
        Engine.Wait(0.3f);
        Assert.False(Game.Shown("Hand"));
        Assert.Equal(-320f, hand.localPosition.x);
    }

    [Fact]
    public void EffectsShowOneVariantAndRemoveThemselvesAfterTheirLifetime()
    {
        var game = new Game(inspector: level =>
        {
            level.EndlessDiamondpercent = level.EndlessScoreBonuspercent = 0;
            level.EndlessColorCirclepercent = 100;
        });
        game.Click("Endless");
        game.Start();
        game.Hop(0);
        GameObject effect = GameObject.Find("Color Explosion(Clone)");
        // Exactly one of the first three children is active. Unity's bool test of a destroyed
        // object is false, so the effect lives past 0.9 s and is gone by 1.1 s.
        Assert.Equal(1, Enumerable.Range(0, 3).Count(i => effect.transform.GetChild(i).gameObject.activeSelf));
        Engine.Wait(0.9f);
        Assert.True(effect);
        Engine.Wait(0.2f);
        Assert.False(effect);
    }

    [Fact]
    public void OnAPhoneTheBallAndTheTouchFollowerFollowAOneFingerDrag()
    {
        var game = new Game();
        // The drags below are touch drags on the Android platform: 200 moves the follower past x
        // 0.5, and 150 moves the ball exactly 1.5.
        Application.platform = RuntimePlatform.Android;
        Transform follower = GameObject.Find("Touch Follower").transform;
        Engine.Drag(200, touch: true);
        Assert.True(follower.position.x > 0.5f);

        game.Click("Endless");
        game.Start();
        Engine.Frame();
        float x = game.Ball.transform.position.x;
        Engine.Drag(150, touch: true);
        Assert.Equal(x + 1.5f, game.Ball.transform.position.x, 3);
    }

    [Fact]
    public void TheBallCarouselSnapsToTheNearestBallAndWrapsRound()
    {
        var game = new Game();
        game.Click("Skins");
        Transform center = GameObject.Find("Ball Center").transform;
        // Picks whichever of Ball 1 to 5 lies nearest the center in x.
        string Centered() => Enumerable.Range(1, 5).Select(i => GameObject.Find("Ball " + i).transform)
            .OrderBy(b => Mathf.Abs(b.position.x - center.position.x)).First().gameObject.name;
        RectTransform panel = (RectTransform)GameObject.Find("Ball Panel").transform;
        Assert.Equal("Ball 1", Centered());
        game.Click("Next Ball");
        Assert.Equal("Ball 2", Centered());
        // Dropped at -500, the panel settles at -380 within 1 s; from Ball 2, two Previous clicks
        // wrap to Ball 5 and Next wraps back to Ball 1.
        panel.anchoredPosition = new Vector2(-500, 0);
        Engine.Wait(1);
        Assert.Equal(-380f, panel.anchoredPosition.x, 1);
        game.Click("Previous Ball");
        game.Click("Previous Ball");
        Assert.Equal("Ball 5", Centered());
        game.Click("Next Ball");
        Assert.Equal("Ball 1", Centered());
    }

    [Fact]
    public void TheLoseFlashPeaksWithThePopUpAndTheScoreTextRisesGrowsAndFades()
    {
        var game = new Game(inspector: level => level.EndlessDiamondpercent = level.EndlessScoreBonuspercent = level.EndlessColorCirclepercent = 0);
        Game.Offline = true;
        game.Click("Endless");
        game.Start();
        game.Hop(0);
        // Exactly one score text exists. After 0.3 s it has risen by 0.5 to 3, shrunk to a scale
        // between 0.1 and 0.9, and sits no more than 0.3 behind the ball in z.
        platScoreText text = Object.FindObjectsOfType<platScoreText>().Single();
        float y = text.transform.position.y;
        Engine.Wait(0.3f);
        Assert.InRange(text.transform.position.y, y + 0.5f, y + 3);
        Assert.InRange(text.transform.localScale.x, 0.1f, 0.9f);
        Assert.InRange(text.transform.position.z, game.Ball.transform.position.z - 0.3f, game.Ball.transform.position.z);
        game.Hop(0);
        // 0.2 s after the next hop the old text is fading; by 0.4 s it is destroyed and only the
        // new one remains.
        Engine.Wait(0.2f);
        Assert.InRange(text.txt.color.a, 0.1f, 0.99f);
        Engine.Wait(0.2f);
        Assert.False(text);
        Assert.Single(Object.FindObjectsOfType<platScoreText>());

        // Hop(3) loses, and within a frame all score texts are gone.
        game.Hop(3);
        Engine.Frame();
        Assert.Empty(Object.FindObjectsOfType<platScoreText>());
        Image flash = game.Ball.FadeScreen.GetComponent<Image>();
        while (!flash.gameObject.activeSelf)
            Engine.Frame();
        // The result pop-up appears within 0.25 s of the flash showing, at full alpha; 0.3 s later
        // the flash is hidden and its alpha is back to 0.
        Assert.False(Game.Shown("Result(Clone)"));
        Engine.Wait(0.25f);
        Assert.True(Game.Shown("Result(Clone)"));
        Assert.Equal(1f, flash.color.a, 2);
        Engine.Wait(0.3f);
        Assert.False(flash.gameObject.activeSelf);
        Assert.Equal(0f, flash.color.a);
    }
}
