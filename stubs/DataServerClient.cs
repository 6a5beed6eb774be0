// Stand-in for the studio's data server client: GetJSONFileForKey returns the data file of that key
// that ships with the game (Resources/<key>); the server never answers, so the callback is never called.
using System;
using UnityEngine;

public class DataServerClient
{
	private static DataServerClient m_Instance = null;
	public static DataServerClient Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new DataServerClient();
			}
			return m_Instance;
		}
	}

	public JSONFile GetJSONFileForKey(string key, Action<DataServerRequest> callback)
	{
		TextAsset asset = Resources.Load(key) as TextAsset;
		if (asset == null)
		{
			return null;
		}
		JSONFile file = new JSONFile();
		file.ParseFromString(asset.text);
		return file;
	}
}

// The answer of the data server (never sent by this stand-in).
public class DataServerRequest
{
	public bool DidError { get; }
	public string Data { get; }
}
