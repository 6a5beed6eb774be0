// Stand-in for UnityEngine.Application and UnityEngine.Screen (Unity 4 API). persistentDataPath comes from the
// environment variable EJP_DATA_PATH (default: a folder under the temp dir), or SetPersistentDataPath.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string m_PersistentDataPath;

		public static string persistentDataPath
		{
			get
			{
				if (m_PersistentDataPath == null)
				{
					string path = Environment.GetEnvironmentVariable("EJP_DATA_PATH");
					SetPersistentDataPath(string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "EvmevanJewelryParty") : path);
				}
				return m_PersistentDataPath;
			}
		}

		// Stand-in only: where the game keeps its files (the folder is made if missing).
		public static void SetPersistentDataPath(string path)
		{
			Directory.CreateDirectory(path);
			m_PersistentDataPath = path;
		}

		public static bool isPlaying { get { return true; } }
	}

	public static class Screen
	{
		public static int width { get { return 768; } }
		public static int height { get { return 1024; } }
		public static bool autorotateToPortrait { get; } = true;
		public static bool autorotateToPortraitUpsideDown { get; } = true;
	}
}
