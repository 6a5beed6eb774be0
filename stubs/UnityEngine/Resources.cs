// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset (Unity 4 API). Load gives the asset that the host
// registered under the path (prefabs, materials, clips...), else a TextAsset read from the file
// <AppContext.BaseDirectory>/Resources/<path>.json|.txt|.bytes (the game's data files), else null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private byte[] m_Bytes;

		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }

		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
	}

	public static class Resources
	{
		private static readonly string[] EXTENSIONS = { ".json", ".txt", ".bytes" };
		private static Dictionary<string, Object> m_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		// Stand-in only: the asset that Load(path) gives. A GameObject leaves the scene and becomes an asset (a prefab).
		public static void Register(string path, Object asset)
		{
			GameObject prefab = asset as GameObject;
			if (prefab != null && prefab.transform.parent == null && !prefab.m_Asset)
			{
				prefab.MakeAsset();
			}
			m_Assets[path] = asset;
		}

		// Stand-in only: gives the asset of a path that nothing registered and no file holds (the host's blank placeholders).
		public static Func<string, Object> Fallback;

		public static Object Load(string path)
		{
			Object asset;
			if (m_Assets.TryGetValue(path, out asset))
			{
				return asset;
			}
			foreach (string extension in EXTENSIONS)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (File.Exists(file))
				{
					TextAsset text = new TextAsset(File.ReadAllBytes(file));
					text.name = Path.GetFileName(path);
					return text;
				}
			}
			return Fallback != null ? Fallback(path) : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
