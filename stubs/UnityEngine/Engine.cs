// Stand-in for Unity's engine services: Time (driven by EngineLoop.RunFrame), Screen (a 720x1280 portrait
// phone until SetResolution), Application (this program's output folder as data and persistent path),
// Debug (writes to the console), PlayerPrefs (kept in a file in the persistent path) and the yield
// instructions that coroutines wait on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;

        /// <summary>
        /// The fullscreen argument is ignored in this stub, unlike Unity, which also switches the
        /// window mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        LinuxPlayer,
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever machine runs it; Unity reports the platform
        /// the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        /// <summary>
        /// The same folder as dataPath in this stub, unlike Unity, which gives a separate writable
        /// folder for each user.
        /// </summary>
        public static string persistentDataPath { get { return dataPath; } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static string FilePath { get { return Application.persistentDataPath + "/PlayerPrefs.json"; } }

        static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        public static string GetString(string key)
        {
            return Read().TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal System.Collections.IEnumerator mRoutine;
        internal object mWait;
        internal float mResumeAt;
        internal bool mDone;
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    // Done from the frame after it was made.
    public class AsyncOperation : YieldInstruction
    {
        readonly int mDoneFrame = EngineLoop.FrameCount + 1;

        public bool isDone { get { return EngineLoop.FrameCount >= mDoneFrame; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly string mPath;
        readonly Type mType;

        internal ResourceRequest(string path, Type type) { mPath = path; mType = type; }

        public Object asset { get { return isDone ? Resources.Load(mPath, mType) : null; } }
    }
}
