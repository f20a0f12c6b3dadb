/*
 * Lazily created singleton for loading assets from Resources. It also has a static coroutine that
 * downloads a URL with WWW and retries when the download stalls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using QuaraVan;

public sealed class ResourcesManager
{
    public const string RootPathResourcesTexturesGacha = "Textures/Gacha/";
    public ResourcesManager() { }
    static ResourcesManager m_cInstance = null;
    public static ResourcesManager GetInstance()
    {
        if (m_cInstance == null)
            m_cInstance = new ResourcesManager();
        return m_cInstance;
    }

    public TextAsset LoadTextAsset(string path)
    {
        return Resources.Load<TextAsset>(path);
    }
    /// <summary>
    /// Seconds a download may run before the retry logic checks on it.
    /// </summary>
    const float RETRY_LAG = 30.0f;

    public static System.Collections.IEnumerator CoroutineLoad(string url, System.Action<WWW> action = null)
    {
        WWW www = new WWW(url);
        float time_start = Time.time;
        // Each download keeps its own retry state.
        int retry_times = 0;
        float download_progress = 0f;
        // wait until www is ready
        while (!www.isDone)
        {
            // retry if time up,
            // we do not check progress, because progress maybe stopped while downloading string.
            if (Time.time - time_start > RETRY_LAG)
            {
                // retry first time directly
                if (retry_times == 0)
                {
                    // Worked case: at 30 s the first check only records progress and restarts the
                    // timer. At 60 s with unchanged progress, the request is restarted. At 90 s
                    // with progress still unchanged, it is disposed without a callback.
                    download_progress = www.progress;
                    Debug.LogError("[DOWNLOAD]first retry: " + url + ", progress: " + download_progress);
                    time_start = Time.time;
                    retry_times++;
                    continue;
                }
                else if (download_progress == www.progress) // failed
                {
                    // if retry failed twice, error.
                    if (retry_times > 1)
                    {
                        Debug.LogError("[DOWNLOAD]download failed: " + url + ", progress: " + download_progress);
                        www.Dispose();
                        yield break;
                    }
                    www.InitWWW(url, null, null);
                    time_start = Time.time;
                    retry_times++;
                    continue;
                }
                else
                {
                    // Progress has moved, so the retry count resets. time_start is not reset, so
                    // on the next frame the first branch records the new progress and restarts the
                    // timer.
                    retry_times = 0;
                }
            }
            yield return null;
        }
        // done!
        yield return www;
        // invoke callback if any, on success only
        if (action != null && string.IsNullOrEmpty(www.error))
        {
            // The callback runs only when the request finished without an error. The WWW is
            // disposed afterwards either way.
            action(www);
        }
        www.Dispose();
    }

    public GameObject InstantiateGameObject(string prefPath)
    {
        GameObject obj = null;
        try
        {
            // A missing prefab makes Instantiate throw. The exception is logged and the method
            // returns null.
            obj = GameObject.Instantiate(Resources.Load(prefPath)) as GameObject;
        }
        catch
        {
            GameLog.LogError("InstantiateGameObject error:" + prefPath);
        }
        return obj;
    }
}
