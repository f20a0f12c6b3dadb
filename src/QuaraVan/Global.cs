/*
 * Static resource-cache locations built from Unity's persistent-data and streaming-assets folders,
 * plus a screen size that stays zero until InitScreenSize runs.
 */
using UnityEngine;

namespace QuaraVan
{
	public sealed class Global
	{
		public static readonly string LOCAL_RES_URL = "file://" + Application.persistentDataPath + "/Resources/Cache/";
		
		public static readonly string LOCAL_RES_Path = Application.streamingAssetsPath + "/Cache/";
		
		public static readonly bool EnablePlatformSdk = false;
		
		public static readonly bool Enable360Sdk = false;
		
		public static Vector2 ScreenSize;
		
		public static void InitScreenSize()
		{
			Global.ScreenSize = new Vector2(Screen.width, Screen.height);
		}
	}
}
