/*
 * Wraps Resources.Load, logging an error and returning null when nothing exists at the path.
 */
using UnityEngine;
using System;

namespace QuaraVan 
{
	public class Util :Singleton<Util>
	{
        public Util() { }
		public static UnityEngine.Object LoadResource(string path)
		{
			UnityEngine.Object go = Resources.Load(path);
			if(go == null)
				Debug.LogError("没找到资源");
			return go;
		}
	}
}
