/*
 * Checks the start menu on a fresh data folder, and that a cut-off save file leaves an empty save
 * and a new start.
 */
using System.IO;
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

    [Fact]
    public void UnreadableSaveIsClearedAndTheMenuOffersANewStart()
    {
        string data = Scene.Build();
        Directory.CreateDirectory(data);
        File.WriteAllText(data + "/FileName.txt", "{\"hero_x\":3,\"hero_y\":1,\"Progress\":{\"Mon");
        // Second build on the same folder, so the broken file is read while the scene starts.
        Scene.Build(data);
        Assert.Equal("开始游戏", Scene.Get<MenuManager>().StartLabel.text);
        SaveType save = Scene.Get<DateManager>().GetData();
        Assert.Equal((0, 0, null), (save.hero_x, save.hero_y, save.Progress));
    }
}
