/*
 * Checks home navigation: the four home buttons each open their menu, and Home brings the home
 * menu back. Game Skins opens the skin menu from the game menu with a Back To Game button that
 * returns to Start; this button is absent when Skins opens from home.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void EachMenuOpensFromItsButtonAndGoesBackHome()
    {
        var game = new Game();
        Assert.True(Game.Shown("Home Menu"));
        foreach (var (button, menu) in new[] { ("Stages", "Stage Menu"), ("Challenges", "Challenge Menu"), ("Skins", "Skin Menu"), ("Endless", "Game Menu") })
        {
            game.Click(button);
            Assert.True(Game.Shown(menu), menu);
            Assert.False(Game.Shown("Home Menu"));
            game.Click("Home");
            Assert.True(Game.Shown("Home Menu"));
            Assert.False(Game.Shown(menu));
        }
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void TheGameSkinButtonOpensSkinsAndBackToGameReturnsToTheGame()
    {
        var game = new Game();
        game.Click("Skins");
        Assert.False(Game.Shown("Back To Game"));
        game.Click("Home");
        game.Click("Endless");
        game.Click("Game Skins");
        Assert.True(Game.Shown("Skin Menu"));
        Assert.False(Game.Shown("Game Menu"));
        game.Click("Back To Game");
        Assert.True(Game.Shown("Start"));
        Assert.False(Game.Shown("Skin Menu"));
        Assert.False(Game.Shown("Back To Game"));
        Assert.Equal(0, Engine.errors);
    }
}
