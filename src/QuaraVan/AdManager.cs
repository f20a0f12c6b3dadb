/*
 * Forwards ad requests to the Android side: Initialize fetches the current Activity through
 * UnityPlayer.currentActivity, and each Show method calls a Java method of that name on it, so
 * Initialize must run first and this only works in an Android player.
 */
using UnityEngine;
using QuaraVan;

namespace QuaraVan
{
    /// <summary>
    /// 广告管理类，通过Android层展示广告
    /// </summary>
    public class AdManager : Singleton<AdManager>
    {
        private AndroidJavaClass m_AndroidJavaClass;
        private AndroidJavaObject m_AndroidJavaObject;

        /// <summary>
        /// 获取当前的Android Activity
        /// </summary>
        public void Initialize()
        {
            m_AndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_AndroidJavaObject = m_AndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        public void ShowBannerAd()
        {
            m_AndroidJavaObject.Call("showBannerAd");
        }

        public void ShowSpotAd()
        {
            m_AndroidJavaObject.Call("showSpotAd");
        }

        public void ShowVideoAd()
        {
            m_AndroidJavaObject.Call("showVideoAd");
        }
    }
}
