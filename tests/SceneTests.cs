using QuaraVan;
using UnityEngine;
using Xunit;

// SceneManager's styles and the shortcuts, on the game's own scenes and windows.
public class SceneTests
{
    static SceneManager Scenes { get { return GameManager.SceneManager; } }

    /// <summary>
    /// A window counts as shown only when flagged shown and its object exists.
    /// </summary>
    static bool Shown(GUI_ID id)
    {
        return GameManager.GUIManager[id].IsShow() && GameManager.GUIManager[id].GameObject != null;
    }

    static void Change(SCENE_ID scene, SCENE_STYLE style)
    {
        Scenes.ChangeScene(scene, style);
        // Half a second covers a scene load.
        Host.Wait(0.5f);
    }

    [Fact]
    public void StackSubAndBackKeepTheBackStackAndMainClearsIt()
    {
        TestGame.Start();
        GameManager.ChessDataControl.InitData(TableManager.Act1Table.Find(1000));
        // STACK hides the menu and keeps it to return to; SUB lays the result over the board.
        SCENE_ID.SCENE_BATTLE_GROUND.Show(SCENE_STYLE.STACK);
        Host.Wait(0.5f);
        Assert.False(Shown(GUI_ID.GUI_ID_MAIN));
        Assert.True(Shown(GUI_ID.GUI_ID_PLAYINFOWIN));
        Change(SCENE_ID.SCENE_CLEARN, SCENE_STYLE.SUB);
        Assert.True(Shown(GUI_ID.GUI_ID_PLAYINFOWIN) && Shown(GUI_ID.GUI_ID_CLEARN));
        Assert.Equal(SCENE_ID.SCENE_BATTLE_GROUND, Scenes.LastSceneID);

        // Each return steps back one scene, through the board to the menu.
        Assert.True(Scenes.ReturnLastScene());
        Host.Wait(0.5f);
        Assert.Equal(SCENE_ID.SCENE_BATTLE_GROUND, Scenes.CurSceneID);
        Assert.False(Shown(GUI_ID.GUI_ID_CLEARN));
        Assert.True(Scenes.ReturnLastScene());
        Host.Wait(0.5f);
        Assert.Equal(SCENE_ID.SCENE_MAIN_HOME, Scenes.CurSceneID);
        Assert.True(Shown(GUI_ID.GUI_ID_MAIN) && !Shown(GUI_ID.GUI_ID_PLAYINFOWIN));

        Change(SCENE_ID.SCENE_CLEARN, SCENE_STYLE.SUB);
        // MAIN clears the back stack, so there is nothing to return to.
        Change(SCENE_ID.SCENE_BATTLE_GROUND, SCENE_STYLE.MAIN);
        Assert.True(Shown(GUI_ID.GUI_ID_PLAYINFOWIN) && !Shown(GUI_ID.GUI_ID_MAIN) && !Shown(GUI_ID.GUI_ID_CLEARN));
        Assert.False(Scenes.ReturnLastScene());
    }

    [Fact]
    public void NoneRemembersTheLastSceneAndReturnGoesBackWithoutAStackButNotDuringAChange()
    {
        TestGame.Start();
        GameManager.ChessDataControl.InitData(TableManager.Act1Table.Find(1000));
        // NONE records the menu as the last scene without stacking it, and return still goes back.
        Change(SCENE_ID.SCENE_BATTLE_GROUND, SCENE_STYLE.NONE);
        Assert.Equal(SCENE_ID.SCENE_MAIN_HOME, Scenes.LastSceneID);
        Assert.True(Scenes.ReturnLastScene());
        Host.Wait(0.5f);
        Assert.Equal(SCENE_ID.SCENE_MAIN_HOME, Scenes.CurSceneID);
        Assert.True(Shown(GUI_ID.GUI_ID_MAIN) && !Shown(GUI_ID.GUI_ID_PLAYINFOWIN));

        // Going back is refused while another change is still under way.
        Change(SCENE_ID.SCENE_BATTLE_GROUND, SCENE_STYLE.NONE);
        Scenes.ChangeScene(SCENE_ID.SCENE_CLEARN, SCENE_STYLE.SUB);
        Assert.False(Scenes.ReturnLastScene());
        Host.Wait(0.5f);
        // The change that blocked the return still completes.
        Assert.Equal(SCENE_ID.SCENE_CLEARN, Scenes.CurSceneID);
        Assert.True(Shown(GUI_ID.GUI_ID_PLAYINFOWIN) && Shown(GUI_ID.GUI_ID_CLEARN) && !Shown(GUI_ID.GUI_ID_MAIN));
    }

    [Fact]
    public void LoginAlsoTearsDownWindowsShownOutsideTheScenes()
    {
        TestGame.Start();
        GameManager.ChessDataControl.InitData(TableManager.Act1Table.Find(1000));
        GUI_ID.GUI_ID_CLEARN.Show();
        // The result window was shown outside any scene, so MAIN keeps it; LOGIN tears it down too
        // and forgets the last scene.
        Change(SCENE_ID.SCENE_BATTLE_GROUND, SCENE_STYLE.MAIN);
        Assert.True(Shown(GUI_ID.GUI_ID_CLEARN));
        Change(SCENE_ID.SCENE_MAIN_HOME, SCENE_STYLE.LOGIN);
        Assert.False(Shown(GUI_ID.GUI_ID_CLEARN) || Shown(GUI_ID.GUI_ID_PLAYINFOWIN));
        Assert.True(Shown(GUI_ID.GUI_ID_MAIN));
        Assert.Equal(SCENE_ID.SCENE_NONE, Scenes.LastSceneID);
    }

    [Fact]
    public void AChangeAskedForWhileAnotherLoadsRunsAfterItAndTheCurrentSceneOrNoneDoNothing()
    {
        TestGame.Start();
        GameManager.ChessDataControl.InitData(TableManager.Act1Table.Find(1000));
        Scenes.ChangeScene(SCENE_ID.SCENE_BATTLE_GROUND, SCENE_STYLE.MAIN);
        // Asked while the board still loads, the result scene runs after it rather than replacing
        // it.
        Scenes.ChangeScene(SCENE_ID.SCENE_CLEARN, SCENE_STYLE.SUB);
        Host.Wait(1f);
        Assert.Equal(SCENE_ID.SCENE_CLEARN, Scenes.CurSceneID);
        Assert.True(Shown(GUI_ID.GUI_ID_PLAYINFOWIN) && Shown(GUI_ID.GUI_ID_CLEARN));

        // Changing to the current scene, or to NONE, does nothing.
        Change(SCENE_ID.SCENE_CLEARN, SCENE_STYLE.MAIN);
        Change(SCENE_ID.SCENE_NONE, SCENE_STYLE.MAIN);
        Assert.Equal(SCENE_ID.SCENE_CLEARN, Scenes.CurSceneID);
        Assert.True(Shown(GUI_ID.GUI_ID_PLAYINFOWIN) && Shown(GUI_ID.GUI_ID_CLEARN));
    }

    [Fact]
    public void TheWindowShortcutsReachTheRegisteredWindowsAndAWindowIsMadeOnce()
    {
        TestGame.Start();
        Assert.IsType<MainWin>(GUI_ID.GUI_ID_MAIN.Window<MainWin>());
        // Window<T> gives null when the registered window is of another type; an invalid id is
        // logged and gives null.
        Assert.Null(GUI_ID.GUI_ID_MAIN.Window<ClearnWin>());
        Assert.Null(GameManager.GUIManager[GUI_ID.GUI_ID_NONE]);
        Assert.Contains("Trying to get GUI using an invalid id: GUI_ID_NONE", TestGame.Log.ToString());

        GUI_ID.GUI_ID_MAIN.Destory();
        Host.Wait(0.5f);
        Assert.Null(TestGame.Find("MainWin(Clone)"));
        // On a destroyed window Refresh and Resume throw nothing; Show makes it again.
        GUI_ID.GUI_ID_MAIN.Refresh();
        GUI_ID.GUI_ID_MAIN.Resume();
        GUI_ID.GUI_ID_MAIN.Show();
        Host.Wait(0.5f);
        Assert.NotNull(TestGame.Find("MainWin(Clone)/ScrollViewSlots/Grid/1000"));
        Assert.DoesNotContain("Exception", TestGame.Log.ToString());
        GUI_ID.GUI_ID_MAIN.Resume();
        GameManager.GUIManager[GUI_ID.GUI_ID_MAIN].Hide();
        // Resume after Hide shows the same window again; GUIRoot still holds a single MainWin.
        GUI_ID.GUI_ID_MAIN.Resume();
        Host.Wait(0.5f);
        Assert.True(Shown(GUI_ID.GUI_ID_MAIN));
        Transform root = GameObject.Find("GUIRoot").transform;
        int windows = 0;
        for (int i = 0; i < root.GetChildCount(); i++)
            windows += root.GetChild(i).name == "MainWin(Clone)" ? 1 : 0;
        Assert.Equal(1, windows);
    }
}
