using System;
using System.IO;
using System.Reflection;
using QuaraVan;
using UnityEngine;

/// <summary>
/// Starts the game through the example's host, on an empty scene, with no singletons left from a
/// previous test and with the given saved progress (null keeps what is saved); what the game writes to
/// the console is kept in Log.
/// </summary>
static class TestGame
{
    public static StringWriter Log = new StringWriter();

    public static void Start(string progress = "")
    {
        Reset(progress);
        Host.Start();
    }

    public static void Reset(string progress = "")
    {
        EngineLoop.Reset();
        Screen.SetResolution(720, 1280, false);
        if (progress != null)
        {
            File.Delete(Application.persistentDataPath + "/PlayerPrefs.json");
            PlayerPrefs.SetString("Mission", progress);
        }
        foreach (Type type in typeof(GameRoot).Assembly.GetTypes())
            if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
                Drop(type.BaseType, "s_Instance");
        Drop(typeof(TableManager), "m_sInstance");
        Drop(typeof(ResourcesManager), "m_cInstance");
        Drop(typeof(ConfigManager), "m_cInstance");
        Drop(typeof(Config), "mSceneConfig");
        Drop(typeof(GameRoot), "Instance");
        Log = new StringWriter();
        Console.SetOut(Log);
    }

    static void Drop(Type type, string field)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, null);
    }

    public static GameObject Find(string path)
    {
        return GameObject.Find("GUIRoot/" + path);
    }

    public static string Label(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    public static string Texture(string path)
    {
        return Find(path).GetComponent<UITexture>().mainTexture.name;
    }

    // The board's cell for square (x, y), as the player clicks it.
    public static string Cell(int x, int y)
    {
        return "ChessPiecesObj/" + (x * 8 + y);
    }

    // What the cell shows: the piece's texture name, or "" for an empty square.
    public static string Piece(int x, int y)
    {
        Texture piece = Find("PlayInfoWin(Clone)/parant/PlayDataObj/ChessPiecesObj").transform.GetChild(x * 8 + y).GetChild(0).GetComponent<UITexture>().mainTexture;
        return piece == null ? "" : piece.name;
    }

    // The squares that carry a hint mark, as "x,y".
    public static string[] Marks()
    {
        Transform marks = Find("PlayInfoWin(Clone)/ParantObjPos").transform;
        string[] squares = new string[marks.GetChildCount()];
        for (int i = 0; i < squares.Length; i++)
            squares[i] = string.Join(",", Host.CellIndex(marks.GetChild(i)));
        Array.Sort(squares);
        return squares;
    }

    // Opens the board on a position of the test's own, with the given level's id and title: "P3,6" is
    // your pawn on (3,6), "n5,7" the opponent's knight on (5,7).
    public static void Open(ushort id, params string[] pieces)
    {
        Act1Base level = new Act1Base { ID = id, namekey = "level_" + id };
        foreach (string piece in pieces)
        {
            DateModelControl.ChessDate date = default(DateModelControl.ChessDate);
            date.point.Point_x = piece[1] - '0';
            date.point.Point_y = piece[3] - '0';
            date.datetype.power = (PowerType)("KQRBNP".IndexOf(char.ToUpper(piece[0])) + 1);
            date.datetype.type = char.IsUpper(piece[0]) ? TypePlay.My : TypePlay.Other;
            level.MyChessData.Add(date);
        }
        GameManager.ChessDataControl.InitData(level);
        GameManager.SceneManager.ChangeScene(SCENE_ID.SCENE_BATTLE_GROUND, SCENE_STYLE.MAIN);
        Host.Wait(1f);
    }

    // Moves as the player does: picks the piece on from, then clicks the square to; then lets the move
    // and the opponent's reply play out.
    public static void Move(int fromX, int fromY, int toX, int toY)
    {
        Click(Cell(fromX, fromY));
        Click(Cell(toX, toY));
        Host.Wait(1f);
    }

    // The result screen ignores clicks for two seconds of wall time after it opens.
    public static void WaitForResultButtons()
    {
        System.Threading.Thread.Sleep(2100);
    }

    // Clicks as the player does, then lets a second of game time pass.
    public static void Click(string path)
    {
        if (!Host.Click(path))
            throw new InvalidOperationException("nothing to click at " + path);
        Host.Wait(1f);
    }
}
