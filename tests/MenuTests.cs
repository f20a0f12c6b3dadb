/*
 * Drives the level menu from given saved progress strings and checks what the grid, titles, medal
 * textures and audio log show. It also checks how locked and open levels answer a click and that
 * progress and tables survive a reset. Each test starts its own game, so no test depends on
 * another's state.
 */
using System.Linq;
using QuaraVan;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The grid under GUIRoot whose children are named by level id.
    /// </summary>
    const string Grid = "MainWin(Clone)/ScrollViewSlots/Grid";

    [Fact]
    public void StartListsEveryLevelWithMedalsHighlightAndScroll()
    {
        // Eight progress entries. The asserts below expect the next level, 1008, to carry the
        // Light child, the entry ending in 0 for 1000 to show jinpai, and the one ending in 1 for
        // 1001 to show Silver.
        TestGame.Start("10000|10011|10020|10030|10040|10050|10060|10070|");

        Transform grid = TestGame.Find(Grid).transform;
        // 36 children named 1000 to 1035, in grid order.
        Assert.Equal(Enumerable.Range(1000, 36).Select(id => id.ToString()), Enumerable.Range(0, grid.GetChildCount()).Select(i => grid.GetChild(i).name));
        Assert.Equal("[b][ffffff]第1关 初出茅庐[-][-]", TestGame.Label(Grid + "/1000/Title"));
        Assert.Equal("[b][FF4545]第10关 趁火打劫[-][-]", TestGame.Label(Grid + "/1009/Title"));
        Assert.Equal("jinpai", TestGame.Texture(Grid + "/1000/State"));
        Assert.Equal("Silver", TestGame.Texture(Grid + "/1001/State"));
        Assert.NotNull(TestGame.Find(Grid + "/1008/Light"));
        Assert.Equal("[b][ffffff]第9关 以逸待劳[-][-]", TestGame.Label(Grid + "/1008/Title"));
        Assert.Equal(530f, grid.localPosition.y);
        Assert.Contains("[audio] mus_01 loops", TestGame.Log.ToString());
    }

    [Fact]
    public void AnOpenLevelOpensItsBoardAndALockedOneSaysSoForTwoSeconds()
    {
        TestGame.Start();
        TestGame.Click("1001");
        Assert.Equal("请先完成前置关卡", TestGame.Label("ShowTitlePanel(Clone)/ShowTitle"));
        // TestGame.Click already waited one second, so the panel is checked about 2.1 seconds
        // after it opened.
        Host.Wait(1.1f);
        Assert.Null(TestGame.Find("ShowTitlePanel(Clone)"));
        Assert.NotNull(TestGame.Find("MainWin(Clone)"));

        TestGame.Click("1000");
        // Opening a level removes the menu window.
        Assert.Null(TestGame.Find("MainWin(Clone)"));
        Assert.Equal("[b]初出茅庐[-]", TestGame.Label("PlayInfoWin(Clone)/TitleTop"));
        Assert.True(TestGame.Find("PlayInfoWin(Clone)/Title").activeSelf);
        Assert.Contains("y6  .  .  .  P  .  .  .  . ", Host.Show());
        Assert.Equal(PowerType.KNIGHT, GameManager.ChessDataControl.mLastMapFirst[5, 7].power);
        // Carriage returns are stripped so the check holds whatever line ending the console
        // writes.
        Assert.EndsWith("[audio] mus_02 plays once\n[audio] mus_05 loops\n", TestGame.Log.ToString().Replace("\r", ""));
    }

    [Fact]
    public void TheHintPanelFadesOutOnAClickAndStaysHidden()
    {
        TestGame.Start();
        TestGame.Click("panel/Texturelight");
        Assert.Equal(0f, TestGame.Find("MainWin(Clone)/panel").GetComponent<UIPanel>().alpha);
        Assert.DoesNotContain("Texturelight", Host.Show());

        TestGame.Click("1000");
        TestGame.Click("BtnClose");
        // The hint panel is still inactive when the menu comes back after closing a level.
        Assert.False(TestGame.Find("MainWin(Clone)").transform.Find("panel").gameObject.activeSelf);
    }

    [Fact]
    public void ProgressIsKeptBetweenRuns()
    {
        TestGame.Start();
        TestGame.Click("1000");
        // Cells 30 and 31 are squares (3,6) and (3,7) under Cell's x*8+y numbering.
        TestGame.Click("ChessPiecesObj/30");
        TestGame.Click("ChessPiecesObj/31");
        Assert.Equal("10000|", PlayerPrefs.GetString("Mission"));

        // Passing null keeps the saved preferences, so the second Host.Start reads the progress
        // just written.
        TestGame.Reset(null);
        Host.Start();
        Assert.Equal("jinpai", TestGame.Texture(Grid + "/1000/State"));
        Assert.NotNull(TestGame.Find(Grid + "/1001/Light"));
    }

    [Fact]
    public void TablesLoadOnFirstUseWhenTheStartHasNotLoadedThem()
    {
        // The game is reset without Host.Start, so these first reads must load the tables on
        // demand.
        TestGame.Reset();
        Assert.Equal("初出茅庐", ConfigManager.String("level_1000").Desc);
        Assert.Equal("第36关 ", ConfigManager.String("level_1035").Num);
        Assert.Equal(36, TableManager.Act1Table.MapTable.Count);
        Assert.Equal("mus_05", TableManager.ArenaBaseTable.Find(1).arenaBgm);
    }
}
