using System.IO;
using Xunit;

public class GameTests
{
    [Fact]
    public void SplashHandsOverToTheSavedLevel()
    {
        GameRun game = new GameRun();
        string first = game.Run("wait 5;show");
        Assert.Contains("scenes: GameScene", first);
        Assert.Contains("Title Text: 0", first);
    }
}
