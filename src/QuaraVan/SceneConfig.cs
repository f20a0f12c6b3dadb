/*
 * Serializable asset listing each scene and the GUI ids that belong to it.
 */
using System;
using UnityEngine;

namespace QuaraVan
{
	[Serializable]
	public class SceneConfig : ScriptableObject
	{
		public SceneSetting this[SCENE_ID id]
		{
			get
			{
				for (int i = 0; i < this.Setting.Length; i++)
				{
					if (this.Setting[i].SceneID == id)
					{
						return this.Setting[i];
					}
				}
				// If no entry matches, the array is indexed by the id's numeric value; for
				// example, an unmatched id with value 2 returns Setting[2].
				return this.Setting[(int)id];
			}
		}
		
		public bool Ready;
		
		public SceneSetting[] Setting;
		
		[Serializable]
		public class SceneSetting
		{
			public bool Contains(GUI_ID guiId)
			{
				foreach (GUI_ID gui_ID in this.GUIID)
				{
					if (gui_ID == guiId)
					{
						return true;
					}
				}
				return false;
			}
			
			public string Title;
			
			public SCENE_ID SceneID;
			
			public GUI_ID[] GUIID;
		}
	}
}
