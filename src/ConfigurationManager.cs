using System.Collections;
using UnityEngine;

// Configuration values from the data file "Configuration" when the game ships one ({"key": value}),
// otherwise the defaults the callers give.
public class ConfigurationManager
{
	//*************//
	// Variables
	//*************//
	#region Variables
	private const string CONFIGURATION_FILE_KEY = "Configuration";

	private static ConfigurationManager m_Instance = null;
	private Hashtable m_Values = null;
	#endregion

	//*************//
	// Singleton
	//*************//
	#region Singleton
	private ConfigurationManager()
	{
	}

	public static ConfigurationManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new ConfigurationManager();
			}
			return m_Instance;
		}
	}
	#endregion

	//*************//
	// Public
	//*************//
	#region Public
	public bool GetBoolValue(string key, bool defaultValue)
	{
		if (m_Values == null)
		{
			TextAsset asset = Resources.Load(CONFIGURATION_FILE_KEY) as TextAsset;
			m_Values = asset != null ? (Hashtable)MiniJSON.jsonDecode(asset.text) : new Hashtable();
		}
		return m_Values.ContainsKey(key) ? (bool)m_Values[key] : defaultValue;
	}
	#endregion
}
