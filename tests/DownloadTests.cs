using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using QuaraVan;
using UnityEngine;
using Xunit;

// ResourcesManager's downloads, run as the game runs them: a coroutine on a UICoroutine.
public class DownloadTests
{
    // A server on this machine that answers every request with the handler, counting the requests.
    sealed class Server : IDisposable
    {
        readonly HttpListener mListener = new HttpListener();
        public int Requests;
        public readonly string Url;

        public Server(Action<HttpListenerResponse> answer)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            mListener.Prefixes.Add(Url);
            mListener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerResponse response = mListener.GetContext().Response;
                        Interlocked.Increment(ref Requests);
                        answer(response);
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            mListener.Abort();
        }
    }

    // Runs the download for up to the given game time, a frame at a time; before each frame it waits
    // (up to ten seconds of real time) until the request in flight is done or has stalled part way, as
    // the servers here answer, so the game sees the same progress however busy the machine is. Returns
    // the bytes the callback got, or null if it was not called.
    static byte[] Load(string url, float seconds, float frameTime)
    {
        byte[] got = null;
        bool done = false;
        System.Collections.IEnumerator load = ResourcesManager.CoroutineLoad(url, www => got = www.bytes);
        GameObject loader = new GameObject("Loader");
        loader.AddComponent<UICoroutine>().Begin(Finish(load, () => done = true));
        // Begin has run the coroutine's first step, which made its WWW; a retry reuses that object.
        FieldInfo request = Array.Find(load.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), f => f.FieldType == typeof(WWW));
        WWW www = (WWW)request.GetValue(load);
        for (float t = 0f; t < seconds && !done; t += frameTime)
        {
            Assert.True(SpinWait.SpinUntil(() => www.isDone || www.progress > 0f && www.progress < 1f, 10000), "no answer from the server");
            EngineLoop.RunFrame(frameTime);
        }
        return got;
    }

    static System.Collections.IEnumerator Finish(System.Collections.IEnumerator routine, Action done)
    {
        yield return routine;
        done();
    }

    [Fact]
    public void AFileAndALocalHttpUrlHandTheirBytesToTheCallbackAndAMissingFileDoesNot()
    {
        TestGame.Reset();
        Assert.Equal(40, Load(Global.LOCAL_RES_URL + "Config/ArenaBaseTable.bytes", 1f, 0.05f).Length);
        Assert.Null(Load(Global.LOCAL_RES_URL + "Config/Missing.bytes", 1f, 0.05f));
        using (Server server = new Server(r => { byte[] body = Encoding.UTF8.GetBytes("hello"); r.OutputStream.Write(body, 0, body.Length); r.Close(); }))
            Assert.Equal("hello", Encoding.UTF8.GetString(Load(server.Url + "table.bytes", 5f, 0.05f)));
    }

    [Fact]
    public void AStalledDownloadIsRetriedAndFailsAfterTwoRetriesOfGameTime()
    {
        TestGame.Reset();
        using (Server server = new Server(r => { r.ContentLength64 = 1000; r.OutputStream.Write(new byte[100], 0, 100); r.OutputStream.Flush(); }))
        {
            Assert.Null(Load(server.Url + "stalled.bytes", 120f, 1f));
            Assert.Equal(2, server.Requests);
        }
        string log = TestGame.Log.ToString();
        Assert.Contains("[DOWNLOAD]first retry: ", log);
        Assert.Contains("[DOWNLOAD]download failed: ", log);
        Assert.Contains("progress: 0.1", log);
    }

    [Fact]
    public void AMissingPrefabGivesNullAndATextAssetLoadsFromResources()
    {
        TestGame.Reset();
        Assert.Null(ResourcesManager.GetInstance().InstantiateGameObject("Windows/Missing"));
        Assert.Contains("InstantiateGameObject error:Windows/Missing", TestGame.Log.ToString());
        Assert.Equal(40, ResourcesManager.GetInstance().LoadTextAsset("Cache/Config/ArenaBaseTable").bytes.Length);
    }
}
