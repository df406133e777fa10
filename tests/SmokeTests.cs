using Xunit;

public class SmokeTests : Game
{
    [Fact]
    public void NewGameReachesTheWorldMap()
    {
        NewGame();
        Assert.True(Visible("XuanYinShanMaiEntry"));
        Assert.Equal("韩立", Person.GetInstance().personName);
    }
}
