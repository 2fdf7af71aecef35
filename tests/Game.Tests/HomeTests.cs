using Xunit;

public class HomeTests
{
    [Fact]
    public void HomeOpensWithItsTranslatedMenu()
    {
        Play.Start("Home", 1, Play.NewData());
        string menu = Play.Run("show Canvas");
        Assert.Contains("PlayKoiKoiBtn [image play_en] [button] \"Play\"", menu);
        Assert.Contains("HowToPlayBtn [image tutorial_en] [button] \"Tutorial\"", menu);
        Assert.Contains("MultiplayerBtn [button] \"Multiplayer\"", menu);
        Assert.Empty(UnityEngine.Engine.Exceptions);
    }
}
