/*
 * Drives the game through scripted commands to check movement on the first map. Each test reaches
 * the map through ToMap, picks tiles with Tile or RouteBeside, clicks them through Click and reads
 * the hero's grid cell through Hero. The hero is expected to start at (1,1), and tiles are
 * expected to change type after events, such as a monster or trap tile becoming a route.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Click a tile, find the path, walk it, and the tile reached starts its event.</summary>
public class MapTests
{
    private static MoveManager ToMap()
    {
        Scene.Build();
        // The commands go from the main menu through hero choice to leaving the village.
        // RandomManager.InitSeet 7 runs before Chuangdangjianghu, so the tile searches and fixed
        // coordinates in these tests depend on the layout built after that step.
        Scene.Run("MenuManager.GameStart", "ChooseHeroPanel.SureBtn", "RandomManager.InitSeet 7", "XinShouPanel.Chuangdangjianghu");
        return Scene.Get<MoveManager>();
    }

    private static Item Tile(Func<Item, bool> match)
    {
        MoveManager move = Scene.Get<MoveManager>();
        // Scans 128 indices as a 16 by 8 grid, with i / 8 as the first coordinate and i % 8 as the
        // second; for example, i = 19 gives GetObjs(2, 3). The first match in that order wins, and
        // First throws if no tile matches.
        return Enumerable.Range(0, 16 * 8).Select(i => move.GetObjs(i / 8, i % 8)).First(match);
    }

    private static bool Is(Item tile, ItemType type)
    {
        return tile.Informtion.ItemType == type;
    }

    /// <summary>A route tile next to the tile, from which the hero can step onto it.</summary>
    private static Item RouteBeside(Item tile)
    {
        // Requiring the coordinate differences to sum to 1 keeps only the four orthogonal
        // neighbours and excludes diagonals. If none of them is a route, Tile throws.
        return Tile(t => Is(t, ItemType.Route) && Math.Abs(t.Informtion.x - tile.Informtion.x) + Math.Abs(t.Informtion.y - tile.Informtion.y) == 1);
    }

    /// <summary>The player's click on the tile, as typed into Play.</summary>
    private static void Click(Item tile)
    {
        // The command addresses the tile by its position in the active Item component list. A tile
        // missing from that list gets IndexOf -1 and produces a command naming Item#-1.
        Scene.Run("Item#" + Engine.ActiveComponents(typeof(Item)).ToList().IndexOf(tile) + ".OnMouseDown");
    }

    private static (int, int) Hero(MoveManager move)
    {
        return (move.Gethero_X(), move.Gethero_Y());
    }

    [Fact]
    public void ClickOnFarRouteWalksTheHeroThere()
    {
        MoveManager move = ToMap();
        // x + y >= 15 picks a route far from the start at (1,1), whose sum is 2, so the hero has
        // to follow a path of several steps.
        Item far = Tile(t => Is(t, ItemType.Route) && t.Informtion.x + t.Informtion.y >= 15);
        Click(far);
        Assert.Equal((far.Informtion.x, far.Informtion.y), Hero(move));
        Assert.Equal(far.transform.position, Scene.Get<BattelManager>().GetHero().transform.position);
        Assert.Equal("普通道路", Scene.Get<ItemManager>().GroundTipsLabel.text);
        Assert.True(move.IsCanMove());

        Scene.Run("SaveManager.SaveData true");
        SaveType save = Scene.Get<SaveManager>().GetSaveDate();
        Assert.Equal((far.Informtion.x, far.Informtion.y), (save.hero_x, save.hero_y));
        Assert.DoesNotContain(save.ItemInformationList, i => i.ItemType == ItemType.Route || i.ItemType == ItemType.Wall);
    }

    [Fact]
    public void ClickOnWallOrUnreachableTileLeavesTheHero()
    {
        MoveManager move = ToMap();
        Click(move.GetObjs(0, 3));
        Assert.Equal((1, 1), Hero(move));
        Assert.Equal("结界，不可移动", Scene.Get<ItemManager>().GroundTipsLabel.text);

        // (0, 1) and (1, 0) lie on the wall border, so (2, 1) and (1, 2) are the only inner
        // neighbours of the start. Turning both into traps closes every exit, and the search to a
        // route with x > 3 is expected to fail with the PanelManager message.
        move.GetObjs(2, 1).ChangeType(ItemType.Trap);
        move.GetObjs(1, 2).ChangeType(ItemType.Trap);
        Click(Tile(t => Is(t, ItemType.Route) && t.Informtion.x > 3));
        Assert.Equal((1, 1), Hero(move));
        Assert.Equal("搜索路径失败。", Scene.Get<PanelManager>().text.text);
    }

    [Fact]
    public void ClickOnAdjacentMonsterStartsTheBattle()
    {
        MoveManager move = ToMap();
        Item monster = Tile(t => Is(t, ItemType.Monster));
        Click(RouteBeside(monster));
        Click(monster);
        Assert.Equal((monster.Informtion.x, monster.Informtion.y), Hero(move));
        Assert.False(Scene.Get<SceenChangeManager>().IsInMainScene());
        Assert.Equal(BattelRound.chupai, Scene.Get<BattelManager>().GetRound());
        Assert.Equal(ItemType.Route, monster.Informtion.ItemType);
        Assert.False(move.IsCanMove());
    }

    [Fact]
    public void TownOpensTheCityAndTrapBansMovement()
    {
        MoveManager move = ToMap();
        MainEventPanel main = Scene.Get<MainEventPanel>();
        Item town = Tile(t => Is(t, ItemType.Building));
        Click(town);
        Assert.Equal("城市，重要的补给场所", Scene.Get<ItemManager>().GroundTipsLabel.text);
        Assert.True(main.IsInCity() && main.CityPanel.activeSelf);
        Assert.False(move.IsCanMove());
        // Hiding the system panel does not unlock movement while the city is open; only
        // MainEventPanel.ToMain does that.
        Scene.Run("PanelManager.SystemPanelHide");
        Assert.False(move.IsCanMove());

        Scene.Run("MainEventPanel.ToMain");
        Assert.False(main.IsInCity() || main.CityPanel.activeSelf);
        Assert.True(move.IsCanMove());
        Item trap = Tile(t => Is(t, ItemType.Trap));
        Click(RouteBeside(trap));
        Click(trap);
        Assert.Equal((trap.Informtion.x, trap.Informtion.y), Hero(move));
        Assert.Equal(ItemType.Route, trap.Informtion.ItemType);
        Assert.False(move.IsCanMove());
        Assert.True(Scene.Get<SceenChangeManager>().IsInMainScene());
    }

    [Fact]
    public void OpenSystemPanelHindersMovementUntilHidden()
    {
        MoveManager move = ToMap();
        // Picks whichever neighbour of the start is a route, falling back to (2, 1) without
        // checking its type. The same tile is clicked once with the panel open and once after it
        // is hidden.
        Item next = move.GetObjs(1, 2).Informtion.ItemType == ItemType.Route ? move.GetObjs(1, 2) : move.GetObjs(2, 1);
        Scene.Run("PanelManager.ShowSystemPanel_Main");
        Click(next);
        Assert.Equal((1, 1), Hero(move));
        Scene.Run("PanelManager.SystemPanelHide");
        Click(next);
        Assert.Equal((next.Informtion.x, next.Informtion.y), Hero(move));
    }

    [Fact]
    public void FightWonAfterAnEndedTurnLeavesTheHeroOnTheMonsterTileToWalkOn()
    {
        MoveManager move = ToMap();
        Item monster = Tile(t => Is(t, ItemType.Monster));
        Item route = RouteBeside(monster);
        Scene.Run("RandomManager.InitSeet 7");
        Click(route);
        Click(monster);
        // After switching to the monster's round, the monster's HP is reduced by its current HP
        // minus one; for example, 30 HP drops by 29 to 1. This leaves a single attack card enough
        // to win.
        Scene.Run("BattelManager.GoTolRound_guaiwu", "Monster.ReduceHP_zhenshi " + (Scene.Get<Monster>().GetHP() - 1));
        // The drag command names the first active CardItem with the attack label, with the
        // arguments 0 200. FindIndex gives -1 if no such card is in hand.
        Scene.Run("drag CardItem#" + Engine.ActiveComponents(typeof(CardItem)).Cast<CardItem>().ToList().FindIndex(c => c.name.text == "攻击") + " 0 200");
        Scene.Run("RewardPanel.HideRewardPanel");
        Assert.Equal((monster.Informtion.x, monster.Informtion.y), Hero(move));
        Click(route);
        Assert.Equal((route.Informtion.x, route.Informtion.y), Hero(move));
    }

    [Fact]
    public void ClickOnTheHerosOwnTileLeavesHimThere()
    {
        MoveManager move = ToMap();
        // Clicks a neighbour, a tile two away, the neighbour again, then the hero's own cell
        // twice. The final clicks on (1,1) have to leave him there with movement still allowed.
        foreach (Item tile in new[] { move.GetObjs(1, 2), move.GetObjs(1, 3), move.GetObjs(1, 2), move.GetObjs(1, 1), move.GetObjs(1, 1) })
        {
            Click(tile);
        }
        Assert.Equal((1, 1), Hero(move));
        Assert.True(move.IsCanMove());
    }
}
