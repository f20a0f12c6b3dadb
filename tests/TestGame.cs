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

    // Clicks as the player does, then lets a second of game time pass.
    public static void Click(string path)
    {
        if (!Host.Click(path))
            throw new InvalidOperationException("nothing to click at " + path);
        Host.Wait(1f);
    }
}
