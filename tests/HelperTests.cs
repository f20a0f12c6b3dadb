/*
 * Runs the coroutine runners and the window event registration against a log that Count fills with
 * one entry for each step, so the log shows which routines were still running as frames passed.
 * Each test starts from TestGame's reset state. The registration test reads the window's listener
 * table through ProbeWin.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Network;
using QuaraVan;
using UnityEngine;
using Xunit;

// The coroutine helpers and the event plumbing that windows and code are offered.
public class HelperTests
{
    /// <summary>
    /// Logs name1 up to nameN, one entry each time the routine resumes. The first entry is written
    /// as soon as the routine is started, before any frame passes.
    /// </summary>
    static IEnumerator Count(List<string> log, string name, int frames)
    {
        for (int i = 1; i <= frames; i++)
        {
            log.Add(name + i);
            yield return null;
        }
    }

    [Fact]
    public void StarSingleStopsTheOtherRoutinesAndStopStopsAll()
    {
        TestGame.Reset();
        List<string> log = new List<string>();
        UICoroutine runner = new GameObject("Runner").AddComponent<UICoroutine>();
        runner.Begin(Count(log, "a", 10));
        runner.Begin(Count(log, "b", 10));
        Host.Wait(Host.FrameTime);
        // Trace: Begin logs a1 and b1 at once, and the frame just waited adds a2 and b2.
        // StarSingle then stops both and logs c1, and the next frame adds c2. After Stop, the
        // three further frames add nothing.
        runner.StarSingle(Count(log, "c", 10));
        Host.Wait(Host.FrameTime);
        runner.Stop();
        Host.Wait(Host.FrameTime * 3);
        Assert.Equal(new[] { "a1", "b1", "a2", "b2", "c1", "c2" }, log);
    }

    [Fact]
    public void GameRootRunsTheActionAfterTheRoutineHasFinished()
    {
        TestGame.Start();
        List<string> log = new List<string>();
        // The inner call's result is started in turn, and step1 is already logged before any frame
        // passes. The action follows only once step3 is done.
        GameRoot.StartCoroutine(GameRoot.StartCoroutine(Count(log, "step", 3), () => log.Add("action")));
        Assert.Equal(new[] { "step1" }, log);
        Host.Wait(Host.FrameTime * 5);
        Assert.Equal(new[] { "step1", "step2", "step3", "action" }, log);
    }

    // A window that shows what it has registered.
    sealed class ProbeWin : GUIBase
    {
        /// <summary>
        /// Exposes the protected listener table, keyed by string.
        /// </summary>
        public Dictionary<string, EventListenerDelegate> Listeners { get { return mEventListenerDelegates; } }
    }

    [Fact]
    public void RegisterEventKeysByTheCodesTextAndALaterListenerReplacesTheFirst()
    {
        TestGame.Start();
        ProbeWin win = new ProbeWin();
        win.Initialize();
        List<string> heard = new List<string>();
        win.RegisterEvent((ushort)7, e => heard.Add("first " + e.Type));
        // The ushort 7 was keyed as "7", so this listener replaces the first one. The table
        // therefore ends with two keys.
        win.RegisterEvent("7", e => heard.Add("second " + e.Type));
        win.RegisterEvent("chat", e => heard.Add("chat " + e.Type));
        Assert.Equal(2, win.Listeners.Count);
        win.Listeners["7"](new BaseEvent("seven"));
        win.Listeners["chat"](new BaseEvent("hello"));
        Assert.Equal(new[] { "second seven", "chat hello" }, heard);
    }

    [Fact]
    public void ACloneOfAnEventKeepsOnlyItsType()
    {
        BaseEvent original = new BaseEvent("move") { Target = "board", Params = new Hashtable { { "x", 3 } } };
        BaseEvent clone = original.Clone();
        Assert.Equal("move", clone.Type);
        Assert.Null(clone.Target);
        Assert.Null(clone.Params);
        Assert.NotSame(original, clone);
    }
}
