/*
 * Checks movement, capture, reply, undo, unlock and medal rules, either on positions built by
 * TestGame.Open or on levels opened from saved progress. In TestGame.Open an uppercase letter is
 * the player's piece and a lowercase letter the opponent's. The movement probes click a piece and
 * a target directly, then restart, so every probe starts from the same Position. Mark sets are
 * compared as sorted "x,y" strings.
 */
using System;
using QuaraVan;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, each on a position of the test's own or on saved progress.
public class RuleTests
{
    const string Result = "ClearnWin(Clone)";

    // Your king, queen, rook, bishop, knight, two pawns and a second king; the opponent's pieces stand
    // where they block lines or can be taken.
    static readonly string[] Position = { "K1,1", "Q3,3", "R0,5", "B6,1", "N5,4", "P2,5", "P7,2", "K2,6", "p3,5", "n5,2", "r1,6", "q6,3", "b7,3" };

    /// <summary>
    /// Sorted the same way as TestGame.Marks, so the two arrays compare element by element.
    /// </summary>
    static string[] Squares(string squares)
    {
        string[] sorted = squares.Split(' ');
        Array.Sort(sorted);
        return sorted;
    }

    [Fact]
    public void EachPieceMovesByItsRulesAndBlockedLinesStopIt()
    {
        TestGame.Start();
        TestGame.Open(1000, Position);
        // Each probe is from-x, from-y, to-x, to-y, then 1 if the move should be taken or 0 if it
        // should be refused.
        int[][] probes =
        {
            new[] { 1, 1, 2, 2, 1 }, new[] { 1, 1, 1, 3, 0 },
            new[] { 3, 3, 3, 5, 1 }, new[] { 3, 3, 3, 6, 0 }, new[] { 3, 3, 5, 5, 1 }, new[] { 3, 3, 4, 5, 0 },
            new[] { 0, 5, 0, 7, 1 }, new[] { 0, 5, 3, 5, 0 }, new[] { 0, 5, 1, 6, 0 },
            new[] { 6, 1, 5, 2, 1 }, new[] { 6, 1, 4, 3, 0 }, new[] { 6, 1, 6, 3, 0 },
            new[] { 5, 4, 7, 3, 1 }, new[] { 5, 4, 5, 6, 0 },
            new[] { 2, 5, 1, 6, 1 }, new[] { 2, 5, 3, 6, 0 }, new[] { 2, 5, 2, 4, 0 }, new[] { 7, 2, 7, 3, 0 }, new[] { 2, 5, 2, 6, 0 },
        };
        foreach (int[] p in probes)
        {
            string piece = TestGame.Piece(p[0], p[1]), target = TestGame.Piece(p[2], p[3]);
            Host.Click(TestGame.Cell(p[0], p[1]));
            Host.Click(TestGame.Cell(p[2], p[3]));
            // A legal target leaves a piece held while the move plays out, and an illegal one
            // clears the pick. So Pointer shows which of the two happened.
            bool moved = GameManager.ChessControl.Pointer != null;
            Assert.True(moved == (p[4] == 1), piece + " to " + p[2] + "," + p[3]);
            Host.Wait(2f);
            // Two seconds later the target shows the mover if the move was taken, and otherwise
            // whatever stood there.
            Assert.Equal(moved ? piece : target, TestGame.Piece(p[2], p[3]));
            // Restarting after each probe puts Position back for the next one.
            TestGame.Click("BtnRestart");
        }
    }

    [Fact]
    public void HintMarksShowEachPiecesReachUpToThePieceThatStopsIt()
    {
        TestGame.Start();
        TestGame.Open(1000, Position);
        // Each row is a piece's square and the squares its marks must cover. A line stops at the
        // first piece it meets and includes that square only when the piece is the opponent's. For
        // example, the queen on (3,3) marks the opponent's (3,5) and nothing beyond it.
        string[][] marks =
        {
            new[] { "1,1", "0,0 0,1 0,2 1,0 1,2 2,0 2,1 2,2" },
            new[] { "3,3", "2,3 1,3 0,3 3,2 3,1 3,0 4,3 5,3 6,3 3,4 3,5 2,2 4,2 5,1 6,0 4,4 5,5 6,6 7,7 2,4 1,5 0,6" },
            new[] { "0,5", "0,4 0,3 0,2 0,1 0,0 1,5 0,6 0,7" },
            new[] { "6,1", "5,0 7,0 5,2" },
            new[] { "5,4", "3,5 4,2 4,6 6,2 6,6 7,3 7,5" },
            new[] { "2,5", "1,6" },
            new[] { "7,2", "6,3" },
        };
        foreach (string[] piece in marks)
        {
            TestGame.Click(TestGame.Cell(piece[0][0] - '0', piece[0][2] - '0'));
            Assert.Equal(Squares(piece[1]), TestGame.Marks());
            // (2,6) holds the player's second king and is in none of the mark sets, so clicking it
            // as a target clears the pick and its marks.
            TestGame.Click(TestGame.Cell(2, 6));
            Assert.Empty(TestGame.Marks());
        }
    }

    [Fact]
    public void APawnsLongerReachMarksCapturesOnTheFirstRowAheadOnly()
    {
        TestGame.Start();
        TestGame.Open(1000, "P1,1", "n2,3");
        // The pawn's reach marks (1,2) and (1,3) but not the knight on (2,3), which is not on the
        // first row ahead.
        GameManager.ChessPieseControl.ColCodePos(2, 1, 1);
        Assert.Equal(Squares("1,2 1,3"), TestGame.Marks());
    }

    [Fact]
    public void TheFirstOpponentPieceThatReachesOneOfYoursTakesItAndBlockedLinesHoldItBack()
    {
        TestGame.Start();
        TestGame.Open(1000, "P0,3", "P6,2", "K5,7", "N3,3", "r0,7", "n0,5", "n4,7", "b7,7");
        // Only one piece replies: the bishop from (7,7) takes the knight on (3,3). The rook on
        // (0,7), blocked by the knight on (0,5), leaves the pawn on (0,3), and the king on (5,7)
        // is untouched.
        TestGame.Move(6, 2, 6, 3);
        Assert.Equal("OtherBishop", TestGame.Piece(3, 3));
        Assert.Equal("", TestGame.Piece(7, 7));
        Assert.Equal("OtherRook", TestGame.Piece(0, 7));
        Assert.Equal("MyPawn", TestGame.Piece(0, 3));
        Assert.Equal("MyKing", TestGame.Piece(5, 7));
    }

    [Fact]
    public void AnOpponentPawnOnYourFirstRowLosesAndACaptureOntoTheFarRowWins()
    {
        TestGame.Start();
        TestGame.Open(1000, "P5,5", "K2,0", "p3,1");
        // The opponent's pawn takes the king on (2,0), the player's first row, and the game is
        // lost.
        TestGame.Move(5, 5, 5, 6);
        Assert.Equal("OtherPawn", TestGame.Piece(2, 0));
        Assert.Equal("MyPawn", TestGame.Piece(5, 6));
        Assert.Equal("lost", TestGame.Texture(Result + "/PlayMapObj/PlayMap/Texture"));

        // A second game in the same test, started fresh on level 1004.
        TestGame.Start();
        TestGame.Open(1004, "P2,6", "r3,7");
        // The pawn captures onto row 7, which wins and saves 10040.
        TestGame.Move(2, 6, 3, 7);
        Host.Wait(1f);
        Assert.Equal("10040|", PlayerPrefs.GetString("Mission"));
        Assert.Equal("win", TestGame.Texture(Result + "/PlayMapObj/PlayMap/Texture"));
    }

    [Fact]
    public void EachUndoStepsBackOneRecordedTurnUntilTheStart()
    {
        TestGame.Start();
        TestGame.Open(1000, "P1,1", "P6,1", "n7,7");
        TestGame.Move(1, 1, 1, 2);
        TestGame.Move(1, 2, 1, 3);
        // The start snapshot plus one for each move.
        Assert.Equal(3, GameManager.ChessDataControl.mLastMapList.Count);
        TestGame.Click("BtnBackStep");
        Assert.Equal("MyPawn", TestGame.Piece(1, 2));
        Assert.Equal("", TestGame.Piece(1, 3));
        TestGame.Click("BtnBackStep");
        // The second undo reaches the start. The third finds only the start snapshot left and
        // keeps it.
        TestGame.Click("BtnBackStep");
        Assert.Equal("MyPawn", TestGame.Piece(1, 1));
        Assert.Single(GameManager.ChessDataControl.mLastMapList);
    }

    [Fact]
    public void ALevelOpensUpToOnePastTheFurthestCleared()
    {
        // With these entries, 1006 opens and 1007 stays locked.
        TestGame.Start("10000|10051|");
        TestGame.Click("1007");
        Assert.Equal("请先完成前置关卡", TestGame.Label("ShowTitlePanel(Clone)/ShowTitle"));
        Assert.NotNull(TestGame.Find("MainWin(Clone)"));
        TestGame.Click("1006");
        Assert.Equal("[b]暗度陈仓[-]", TestGame.Label("PlayInfoWin(Clone)/TitleTop"));
    }

    [Fact]
    public void ALaterClearWithoutUndoRaisesSilverToGoldAndGoldStaysGold()
    {
        // Starting from 10001, a clear with no undo rewrites the entry as 10000.
        TestGame.Start("10001|");
        TestGame.Click("1000");
        TestGame.Move(3, 6, 3, 7);
        Assert.Equal("10000|", PlayerPrefs.GetString("Mission"));

        TestGame.Start("10000|");
        TestGame.Click("1000");
        // Undo is clicked before any move, and the 10000 entry still holds after the clear.
        TestGame.Click("BtnBackStep");
        TestGame.Move(3, 6, 3, 7);
        Assert.Equal("10000|", PlayerPrefs.GetString("Mission"));
    }

    [Fact]
    public void NextFollowsAClearedLevelEvenAfterALoss()
    {
        // Level 1000 is in progress, so Next opens 1001 even though this run is lost.
        TestGame.Start("10000|");
        TestGame.Click("1000");
        TestGame.Move(4, 1, 4, 2);
        TestGame.WaitForResultButtons();
        TestGame.Click("BtnNextLeve");
        Assert.Null(TestGame.Find(Result));
        Assert.Equal("[b]小兵过河[-]", TestGame.Label("PlayInfoWin(Clone)/TitleTop"));
    }

    [Fact]
    public void TheResultScreenAsksForAnAdFromLevel1002OnAWinAndFromLevel1010OnEveryResult()
    {
        // Each row gives a level, whether the run is won, and whether the ad call is expected. The
        // result scene is opened directly, without playing.
        foreach (object[] result in new[] { new object[] { 1001, true, false }, new object[] { 1009, false, false }, new object[] { 1010, false, true }, new object[] { 1035, true, true } })
        {
            TestGame.Start();
            GameManager.ChessDataControl.InitData(TableManager.Act1Table.Find(Convert.ToUInt16(result[0])));
            GameManager.GetInstance().IsWin = (bool)result[1];
            GameManager.SceneManager.ChangeScene(SCENE_ID.SCENE_CLEARN, SCENE_STYLE.SUB);
            Host.Wait(1f);
            Assert.True(TestGame.Log.ToString().Contains("showSpotAd") == (bool)result[2], "level " + result[0]);
        }
        // The last row is level 1035, and its result screen has no Next button at all.
        Assert.Null(TestGame.Find(Result + "/BtnNextLeve"));
    }
}
