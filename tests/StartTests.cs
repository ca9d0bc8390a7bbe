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
}
