/*
 * Plays the shipped levels by clicking, then asserts on board cells, hint marks, the saved Mission
 * string, the result screen, and the audio and Android entries in the console log. Most steps go
 * through TestGame, which waits a second after every click. The tests that look at an animation
 * partway through call Host.Click and Host.Wait directly instead. Squares are (x, y) pairs that
 * Cell maps to child x*8+y of ChessPiecesObj.
 */
using QuaraVan;
using UnityEngine;
using Xunit;

// One test a job, played on the shipped levels from the start.
public class PlayTests
{
    const string Win = "PlayInfoWin(Clone)";
    const string Result = "ClearnWin(Clone)";

    [Fact]
    public void PickingAPieceShowsTheMarkerTheBobAndItsMarks()
    {
        TestGame.Start();
        TestGame.Click("1000");
        TestGame.Click(TestGame.Cell(5, 7));
        // (5,7) holds an opponent piece, so the pick is refused and no piece is held.
        Assert.Equal("无法操作对方棋子", TestGame.Label("ShowTitlePanel(Clone)/ShowTitle"));
        Assert.Null(GameManager.ChessControl.Pointer);

        TestGame.Click(TestGame.Cell(4, 1));
        Assert.Equal(new Vector3(39f, -195f, 0f), TestGame.Find(Win + "/SelectSpr").transform.localPosition);
        // The picked piece's icon is child 0 of cell 4*8+1 = 33, and it must be raised by more
        // than 0 and at most 10 units.
        Transform icon = TestGame.Find(Win + "/parant/PlayDataObj/ChessPiecesObj").transform.GetChild(4 * 8 + 1).GetChild(0);
        Assert.True(icon.localPosition.y > 0f && icon.localPosition.y <= 10f);
        // Marks cover all eight squares around (4,1), sorted as strings.
        Assert.Equal(new[] { "3,0", "3,1", "3,2", "4,0", "4,2", "5,0", "5,1", "5,2" }, TestGame.Marks());
    }

    [Fact]
    public void AMoveFollowsTheRulesAndIsAnimatedAndAnIllegalTargetDropsThePick()
    {
        TestGame.Start("10000|");
        TestGame.Click("1001");
        TestGame.Click(TestGame.Cell(7, 5));
        // (7,7) is not a legal target, so the pick is dropped and no turn is recorded. The
        // snapshot list still holds only the start.
        TestGame.Click(TestGame.Cell(7, 7));
        Assert.Null(GameManager.ChessControl.Pointer);
        Assert.Null(TestGame.Find(Win + "/SelectSpr"));
        Assert.Empty(TestGame.Marks());
        Assert.Equal("MyPawn", TestGame.Piece(7, 5));
        Assert.Single(GameManager.ChessDataControl.mLastMapList);

        TestGame.Click(TestGame.Cell(7, 5));
        // Host.Click does not wait, so the move can be caught midway. Child 64, the one after
        // cells 0 to 63, has moved 0.2 seconds in, and after a second in all the pawn stands on
        // (7,6).
        Host.Click(TestGame.Cell(7, 6));
        Transform cells = TestGame.Find(Win + "/parant/PlayDataObj/ChessPiecesObj").transform;
        Vector3 start = cells.GetChild(64).position;
        Host.Wait(0.2f);
        Assert.NotEqual(start, cells.GetChild(64).position);
        Host.Wait(0.8f);
        Assert.Equal("", TestGame.Piece(7, 5));
        Assert.Equal("MyPawn", TestGame.Piece(7, 6));
    }

    [Fact]
    public void TheOpponentTakesWhatItCanReachAndTheTurnIsRecorded()
    {
        TestGame.Start("10000|");
        TestGame.Click("1001");
        // The reply moves the OtherQing piece from (4,2) onto (5,1). A second snapshot records
        // that turn, with an opponent piece on (5,1).
        TestGame.Move(7, 5, 7, 6);
        Assert.Equal("", TestGame.Piece(4, 2));
        Assert.Equal("OtherQing", TestGame.Piece(5, 1));
        Assert.Equal(2, GameManager.ChessDataControl.mLastMapList.Count);
        Assert.Equal(TypePlay.Other, GameManager.ChessDataControl.mLastMapList[1][5, 1].type);
    }

    [Fact]
    public void APawnOnTheFarRowWinsSavesGoldAndOpensTheResultScreen()
    {
        TestGame.Start();
        TestGame.Click("1000");
        TestGame.Move(3, 6, 3, 7);
        // Progress is saved as soon as the move wins, before the result screen opens.
        Assert.Equal("10000|", PlayerPrefs.GetString("Mission"));
        Assert.NotNull(TestGame.Find(Win + "/WinEff"));
        // The result screen is checked 2.5 seconds after the move: the one-second wait in Move
        // plus this wait.
        Host.Wait(1.5f);
        Assert.Equal("win", TestGame.Texture(Result + "/PlayMapObj/PlayMap/Texture"));
        Assert.Equal("jinpai", TestGame.Texture(Result + "/PlayMapObj/PlayMap/State"));
        Assert.NotNull(TestGame.Find(Result + "/PlayMapObj/PlayMap/jinpai_ya"));
        Assert.Contains("[audio] mus_07 plays once", TestGame.Log.ToString());
    }

    [Fact]
    public void LosingTheLastPawnOpensTheResultScreenWithTheLostArt()
    {
        TestGame.Start();
        TestGame.Click("1000");
        // The opponent's knight takes the last pawn on (3,6). A loss writes no Mission entry.
        TestGame.Move(4, 1, 4, 2);
        Assert.Equal("OtherKnight", TestGame.Piece(3, 6));
        Assert.Equal("lost", TestGame.Texture(Result + "/PlayMapObj/PlayMap/Texture"));
        Assert.Equal("挑战失败", TestGame.Label(Result + "/Title"));
        Assert.Null(TestGame.Find(Result + "/BtnNextLeve/Texture"));
        Assert.Equal("", PlayerPrefs.GetString("Mission"));
    }

    [Fact]
    public void UndoStepsBackATurnAndTheWinIsThenSilver()
    {
        TestGame.Start("10000|");
        TestGame.Click("1001");
        TestGame.Move(7, 5, 7, 6);
        // Undo puts back both the player's move and the reply, and the medal display changes from
        // jinpai_light01 to State1.
        TestGame.Click("BtnBackStep");
        Assert.Equal("OtherQing", TestGame.Piece(4, 2));
        Assert.Equal("MyBishop", TestGame.Piece(5, 1));
        Assert.Equal("MyPawn", TestGame.Piece(7, 5));
        Assert.NotNull(TestGame.Find(Win + "/parant/State0/State1"));
        Assert.Null(TestGame.Find(Win + "/parant/State0/jinpai_light01"));

        TestGame.Move(7, 5, 7, 6);
        TestGame.Move(7, 6, 7, 7);
        Host.Wait(1.5f);
        // A clear after an undo appends 10011 to the existing 10000, and the result shows Silver.
        Assert.Equal("10000|10011|", PlayerPrefs.GetString("Mission"));
        Assert.Equal("Silver", TestGame.Texture(Result + "/PlayMapObj/PlayMap/State"));
        Assert.NotNull(TestGame.Find(Result + "/PlayMapObj/PlayMap/yinpai_ya"));
    }

    [Fact]
    public void RestartPutsThePiecesBackAndGrowsTheWindowIn()
    {
        TestGame.Start("10000|");
        TestGame.Click("1001");
        TestGame.Move(7, 5, 7, 6);
        // Host.Click is used so the window can be seen growing. At 0.1 seconds its scale lies
        // strictly between 0 and 1, and by 0.6 seconds it is back to one.
        Host.Click("BtnRestart");
        Host.Wait(0.1f);
        float scale = TestGame.Find(Win).transform.localScale.x;
        Assert.True(scale > 0f && scale < 1f);
        Host.Wait(0.5f);
        Assert.Equal(Vector3.one, TestGame.Find(Win).transform.localScale);
        Assert.Equal("MyPawn", TestGame.Piece(7, 5));
        Assert.Equal("MyBishop", TestGame.Piece(5, 1));
        // Restart also drops the recorded turns back to the start snapshot.
        Assert.Single(GameManager.ChessDataControl.mLastMapList);
    }

    [Fact]
    public void TheMusicButtonTurnsTheSoundOffAndOn()
    {
        TestGame.Start();
        TestGame.Click("1000");
        // The source is taken before the toggles, so both checks read the same source.
        AudioSource music = MusicManager.GetInstance().m_cAudioSource;
        TestGame.Click("BtnMusic");
        Assert.Equal("MusicO", TestGame.Find(Win + "/parant/BtnMusic").GetComponent<UISprite>().spriteName);
        Assert.False(music.isPlaying);
        Assert.Equal(0f, music.volume);

        // The log is cleared so that the loop entry checked below can only come from switching the
        // sound back on.
        TestGame.Log.GetStringBuilder().Clear();
        TestGame.Click("BtnMusic");
        Assert.Equal("MusicC", TestGame.Find(Win + "/parant/BtnMusic").GetComponent<UISprite>().spriteName);
        Assert.True(music.isPlaying);
        Assert.Equal(1f, music.volume);
        Assert.Contains("[audio] mus_05 loops", TestGame.Log.ToString());
    }

    [Fact]
    public void CloseGoesBackToTheMenu()
    {
        TestGame.Start();
        TestGame.Click("1000");
        TestGame.Click("BtnClose");
        Assert.Null(TestGame.Find(Win));
        Assert.NotNull(TestGame.Find("MainWin(Clone)/ScrollViewSlots/Grid/1000"));
    }

    [Fact]
    public void TheResultScreenWaitsThenPlaysAgainGoesOnOrBackToTheMenu()
    {
        TestGame.Start();
        TestGame.Click("1000");
        TestGame.Move(4, 1, 4, 2);
        // This click falls inside the two-second guard, so the result screen stays.
        TestGame.Click("BtnAgain");
        Assert.NotNull(TestGame.Find(Result));
        TestGame.WaitForResultButtons();
        TestGame.Click("BtnNextLeve");
        // Level 1000 was lost and is not in progress, so Next refuses.
        Assert.Equal("失败不能进行下一关", TestGame.Label("ShowTitlePanel(Clone)/ShowTitle"));
        TestGame.Click("BtnAgain");
        Assert.Null(TestGame.Find(Result));
        Assert.Equal("MyPawn", TestGame.Piece(3, 6));

        TestGame.Move(3, 6, 3, 7);
        Host.Wait(1f);
        TestGame.WaitForResultButtons();
        // After the win, Next opens level 1001 in place of the result screen.
        TestGame.Click("BtnNextLeve");
        Assert.Null(TestGame.Find(Result));
        Assert.Equal("[b]小兵过河[-]", TestGame.Label(Win + "/TitleTop"));
        Assert.Equal("MyPawn", TestGame.Piece(7, 5));

        TestGame.Move(7, 5, 7, 6);
        TestGame.Move(7, 6, 7, 7);
        Host.Wait(1f);
        TestGame.WaitForResultButtons();
        TestGame.Click("BtnMenu");
        Assert.Null(TestGame.Find(Win));
        // With 1000 and 1001 cleared, the menu marks 1002 with Light.
        Assert.NotNull(TestGame.Find("MainWin(Clone)/ScrollViewSlots/Grid/1002/Light"));
    }

    [Fact]
    public void AWinFromLevel1002AsksTheAdNetworkForAnInterstitial()
    {
        // Both earlier levels are in progress, so 1002 opens, and its win logs the Android
        // interstitial call.
        TestGame.Start("10000|10010|");
        TestGame.Click("1002");
        TestGame.Move(6, 6, 6, 7);
        Host.Wait(1f);
        Assert.Contains("[android] currentActivity.showSpotAd", TestGame.Log.ToString());
    }
}
