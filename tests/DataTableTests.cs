/*
 * Checks that DataTable reads binary record files into records found by key. Each test writes a
 * .bytes file through WriteTable, loads it with Load or by running CoroutineLoad to its end, and
 * checks the records through Find and MapTable. Parallel runs are turned off for the whole
 * assembly, because one test swaps the process-wide Console.Out, which any test running alongside
 * would write into.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using QuaraVan;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataTableTests
{
    // Writes records as the tables hold them (a ushort length before each string's bytes) under the
    // folder that both DataTable.Load and DataTable.CoroutineLoad read.
    static void WriteTable(string name, Action<BinaryWriter> records)
    {
        string dir = Application.dataPath + "/Resources/Cache/Config/";
        Directory.CreateDirectory(dir);
        using (BinaryWriter w = new BinaryWriter(File.Create(dir + name + ".bytes")))
            records(w);
    }

    static void Str(BinaryWriter w, string s)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(s);
        w.Write((ushort)bytes.Length);
        w.Write(bytes);
    }

    /// <summary>
    /// One level record is the ushort id followed by the five strings in the order of the
    /// parameters.
    /// </summary>
    static void Act(BinaryWriter w, ushort id, string my, string my1, string other, string other1, string key)
    {
        w.Write(id);
        foreach (string s in new[] { my, my1, other, other1, key })
            Str(w, s);
    }

    // A file download is done at once, so the routine runs through without the engine's frames.
    static void Run(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
        }
    }

    [Fact]
    public void LevelRecordsKeepBothSidesInOrderAndAreFoundById()
    {
        WriteTable("TestAct1", w =>
        {
            // Pieces are "x,y,code" joined by "|", and an empty string gives none. The assertion
            // below expects record 1000's two my-side pieces and its one other-side piece together
            // in MyChessData, in that order, with the last one tagged Other.
            Act(w, 1000, "3,5,6|2,2,1", "", "4,6,3", "", "Act1_1000");
            Act(w, 1001, "1,1,5", "0,1,6", "7,7,2", "6,6,4|5,6,6", "Act1_1001");
        });
        DataTable<ushort, Act1Base> table = new DataTable<ushort, Act1Base>("TestAct1");
        table.Load();

        Act1Base first = table.Find(1000);
        Assert.Equal("Act1_1000", first.namekey);
        Assert.Equal(new[] { "3,5,PAWN,My", "2,2,KING,My", "4,6,ROOK,Other" }, Array.ConvertAll(first.MyChessData.ToArray(), Describe));
        // Record 1001 holds 1 + 1 + 1 + 2 = 5 pieces across its four side strings.
        Assert.Equal(5, table.Find(1001).MyChessData.Count);
        Assert.Null(table.Find(1002));
        Assert.Equal(new ushort[] { 1000, 1001 }, new System.Collections.Generic.List<ushort>(table.MapTable.Keys));
    }

    static string Describe(DateModelControl.ChessDate d)
    {
        return d.point.Point_x + "," + d.point.Point_y + "," + d.datetype.power + "," + d.datetype.type;
    }

    [Fact]
    public void TextAndArenaRecordsLoadThroughTheDownloadPath()
    {
        WriteTable("TestChinese", w =>
        {
            foreach (string key in new[] { "k1", "k2" })
            {
                Str(w, key);
                Str(w, "第" + key + "关");
                Str(w, "标题" + key);
            }
        });
        WriteTable("TestArena", w =>
        {
            // By the assertions below, the first byte is the key (7) and the second is
            // arenaWinPoints (3). The last of the three strings is arenaBgm.
            w.Write(new byte[] { 7, 3, 1 });
            Str(w, "scene");
            Str(w, "effect");
            Str(w, "mus_05");
        });
        // CoroutineLoad is given the file name with its .bytes extension, while Load in the other
        // tests takes it without.
        DataTable<string, ChineseBase> text = new DataTable<string, ChineseBase>("TestChinese.bytes");
        DataTable<byte, ArenaBaseBase> arena = new DataTable<byte, ArenaBaseBase>("TestArena.bytes");
        Run(text.CoroutineLoad());
        Run(arena.CoroutineLoad());

        Assert.Equal("标题k2", text.Find("k2").Desc);
        Assert.Equal("第k1关", text.Find("k1").Num);
        Assert.Equal("mus_05", arena.Find(7).arenaBgm);
        Assert.Equal(3, arena.Find(7).arenaWinPoints);
    }

    [Fact]
    public void ARecordThatFailsStopsTheReadWithAnErrorNamingTheTable()
    {
        WriteTable("TestBroken", w =>
        {
            Act(w, 1000, "3,5,6", "", "4,6,3", "", "ok");
            // "3,5" has only two numbers, so this record fails. The assertions expect 1000 to be
            // kept and nothing read after it, not even the valid 1002.
            Act(w, 1001, "3,5", "", "4,6,3", "", "bad");
            Act(w, 1002, "3,5,6", "", "4,6,3", "", "after");
        });
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // The table's error is expected on the console, so it is captured here. The finally block
        // restores Console.Out even when Load throws.
        Console.SetOut(log);
        DataTable<ushort, Act1Base> table = new DataTable<ushort, Act1Base>("TestBroken");
        try
        {
            table.Load();
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Equal(new ushort[] { 1000 }, new System.Collections.Generic.List<ushort>(table.MapTable.Keys));
        Assert.Contains("Error: [TABLE]TestBroken", log.ToString());
    }
}
