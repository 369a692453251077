using Xunit;

public class StartTests
{
    [Fact]
    public void MenuShowsVersionAndStartWithoutSave()
    {
        Scene.Build();
        MenuManager menu = Scene.Get<MenuManager>();
        Assert.Equal("版本号：1.0.1", menu.version_label.text);
        Assert.Equal("开始游戏", menu.StartLabel.text);
    }
}
