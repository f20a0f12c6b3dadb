/*
 * Loads the SceneConfig asset from Resources on first access, marks it Ready, and returns the same
 * cached instance after that.
 */
using UnityEngine;

namespace QuaraVan
{
	public class Config
	{
		public static SceneConfig Scene
		{
			get
			{
				if (Config.mSceneConfig == null)
				{
					Config.mSceneConfig = Resources.Load("Config/SceneConfig") as SceneConfig;
					Config.mSceneConfig.Ready = true;
					return Config.mSceneConfig;
				}
				return Config.mSceneConfig;
			}
		}
		
		private static SceneConfig mSceneConfig;
	}
}
