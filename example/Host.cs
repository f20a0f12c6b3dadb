using System;
using System.Text;
using QuaraVan;
using UnityEngine;

/// <summary>
/// The start: the host's part of the engine and no more. It makes the scene object "GameRoot" with
/// UICoroutine and GameRoot, as the game's first scene holds it, runs the frames, and reads typed
/// commands: show (what the screen shows), click PATH (an active object by a short path), wait SECONDS.
/// </summary>
public static class Host
{
    public const float FrameTime = 0.05f;

    public static void Main()
    {
        Start();
        Console.WriteLine("Commands: show | click PATH | wait SECONDS | quit");
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            if (command == "show")
                Console.Write(Show());
            else if (command == "click" && words.Length > 1)
                Click(words[1]);
            else if (command == "wait" && words.Length > 1 && float.TryParse(words[1], out float seconds))
                Wait(seconds);
            else if (command != "")
                Console.WriteLine("Commands: show | click PATH | wait SECONDS | quit");
            Wait(1f);
        }
    }

    public static void Start()
    {
        GameObject root = new GameObject("GameRoot");
        root.AddComponent<UICoroutine>();
        root.AddComponent<GameRoot>();
        Wait(2f);
    }

    public static void Wait(float seconds)
    {
        for (float t = 0f; t < seconds - 0.001f; t += FrameTime)
            EngineLoop.RunFrame(FrameTime);
    }

    /// <summary>
    /// Sends the click to the first active object under GUIRoot whose path ends with PATH; a part that
    /// names no child may give the child's index instead (board cells: ChessPiecesObj/N, N = x * 8 + y).
    /// </summary>
    public static bool Click(string path)
    {
        GameObject target = Find(GameObject.Find(GameRoot.GUI_ROOT_NAME).transform, path.Split('/'));
        if (target == null)
        {
            Console.WriteLine("Nothing to click at " + path);
            return false;
        }
        target.SendMessage("OnClick");
        return true;
    }

    static GameObject Find(Transform t, string[] parts)
    {
        if (Ends(t, parts, parts.Length - 1))
            return t.gameObject;
        for (int i = 0; i < t.GetChildCount(); i++)
        {
            GameObject found = t.GetChild(i).gameObject.activeSelf ? Find(t.GetChild(i), parts) : null;
            if (found != null)
                return found;
        }
        return null;
    }

    // Whether t and its parents carry the path's parts up to the one at index last.
    static bool Ends(Transform t, string[] parts, int last)
    {
        int index;
        if (t.parent == null || !(t.name == parts[last] || (int.TryParse(parts[last], out index) && index < t.parent.GetChildCount() && t.parent.GetChild(index) == t)))
            return false;
        return last == 0 || Ends(t.parent, parts, last - 1);
    }

    /// <summary>
    /// The visible objects under GUIRoot, one a line, with their label texts, texture and sprite names,
    /// and the board's cells as a grid: upper case your pieces, lower case the opponent's (N a knight),
    /// * a mark on a square the picked piece can reach or take, [ ] the picked piece.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        Show(GameObject.Find(GameRoot.GUI_ROOT_NAME).transform, 0, text);
        return text.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder text)
    {
        UIWidget widget = t.GetComponent<UIWidget>();
        UIPanel panel = t.GetComponent<UIPanel>();
        UITexture texture = widget as UITexture;
        if (!t.gameObject.activeSelf || (widget != null && widget.alpha <= 0f) || (panel != null && panel.alpha <= 0f) || (texture != null && texture.mainTexture == null))
            return;
        text.Append(new string(' ', depth * 2)).Append(t.name);
        if (t.GetComponent<UILabel>() != null)
            text.Append(" \"").Append(t.GetComponent<UILabel>().text).Append('"');
        if (texture != null)
            text.Append(" texture ").Append(texture.mainTexture.name);
        if (t.GetComponent<UISprite>() != null)
            text.Append(" sprite ").Append(t.GetComponent<UISprite>().spriteName);
        if (t.parent != null && (t.parent.name == "ParantObjPos" || t.name == "SelectSpr" || t.name == "WinEff"))
            text.Append(" on ").Append(Cell(t));
        text.AppendLine();
        if (t.name == "ChessPiecesObj")
            ShowBoard(t, depth + 1, text);
        else
            foreach (Transform child in Children(t))
                Show(child, depth + 1, text);
    }

    static void ShowBoard(Transform cells, int depth, StringBuilder text)
    {
        char[,] pieces = new char[8, 8];
        char[,] marks = new char[8, 8];
        for (int i = 0; i < 64; i++)
        {
            Texture piece = cells.GetChild(i).GetChild(0).GetComponent<UITexture>().mainTexture;
            string name = piece == null ? "." : piece.name.Replace("Knight", "Night");
            char letter = name.StartsWith("My") ? name[2] : name.StartsWith("Other") ? char.ToLower(name[5]) : '.';
            int[] xy = CellIndex(cells.GetChild(i));
            pieces[xy[0], xy[1]] = letter;
        }
        Transform window = cells.parent.parent.parent;
        foreach (Transform mark in Children(window.Find("ParantObjPos")))
        {
            int[] xy = CellIndex(mark);
            marks[xy[0], xy[1]] = '*';
        }
        int[] picked = window.Find("SelectSpr").gameObject.activeSelf ? CellIndex(window.Find("SelectSpr")) : new[] { -1, -1 };
        string indent = new string(' ', depth * 2);
        text.Append(indent).AppendLine("board: cell N = x * 8 + y, click ChessPiecesObj/N");
        for (int y = 7; y >= 0; y--)
        {
            text.Append(indent).Append("y").Append(y).Append(' ');
            for (int x = 0; x < 8; x++)
            {
                bool pick = picked[0] == x && picked[1] == y;
                text.Append(pick ? '[' : ' ').Append(pieces[x, y]).Append(pick ? ']' : marks[x, y] == '*' ? '*' : ' ');
            }
            text.AppendLine();
        }
        text.Append(indent).AppendLine("x   0  1  2  3  4  5  6  7");
        for (int i = 64; i < cells.GetChildCount(); i++)
            text.Append(indent).Append("a piece moving, now at ").AppendLine(cells.GetChild(i).localPosition.ToString());
    }

    static System.Collections.Generic.IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.GetChildCount(); i++)
            yield return t.GetChild(i);
    }

    // The square (x, y) that a cell or a mark stands on.
    public static int[] CellIndex(Transform t)
    {
        float wide = GameManager.ChessControl.Wide;
        return new[] { (int)Math.Round(t.localPosition.x / wide - 0.5f) + 4, (int)Math.Round(t.localPosition.y / wide - 0.5f) + 4 };
    }

    static string Cell(Transform t)
    {
        int[] xy = CellIndex(t);
        return "(" + xy[0] + "," + xy[1] + ")";
    }
}
