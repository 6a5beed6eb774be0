using System.Collections;
using UnityEngine;

// The texts of the game from the data file "Localization" ({"KEY": "text"}).
public class LocalizationManager
{
	//*************//
	// Variables
	//*************//
	#region Variables
	private const string LOCALIZATION_FILE_KEY = "Localization";

	private static LocalizationManager m_Instance = null;
	private Hashtable m_Strings = null;
	#endregion

	//*************//
	// Singleton
	//*************//
	#region Singleton
	private LocalizationManager()
	{
	}

	public static LocalizationManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new LocalizationManager();
			}
			return m_Instance;
		}
	}
	#endregion

	//*************//
	// Public
	//*************//
	#region Public
	// An empty string for a key the file does not name (LocalizedTextArea then shows its default text).
	public string GetLocalizedString(string key)
	{
		if (m_Strings == null)
		{
			m_Strings = (Hashtable)MiniJSON.jsonDecode((Resources.Load(LOCALIZATION_FILE_KEY) as TextAsset).text);
		}
		return m_Strings.ContainsKey(key) ? (string)m_Strings[key] : string.Empty;
	}
	#endregion
}
