using System.Collections;
using System.Collections.Generic;

public class JSONFile
{
	//*************//
	// Variables
	//*************//
	#region Variables
	private Hashtable m_Data = new Hashtable();
	#endregion

	//*************//
	// Public
	//*************//
	#region Public
	public void ParseFromString(string json)
	{
		m_Data = (Hashtable)MiniJSON.jsonDecode(json);
	}

	// The keys in ordinal order, the same from one run to the next.
	public List<string> GetAllKeys()
	{
		List<string> keys = new List<string>();
		foreach (object key in m_Data.Keys)
		{
			keys.Add((string)key);
		}
		keys.Sort(string.CompareOrdinal);
		return keys;
	}

	// ArrayList for an array, Hashtable for an object, string, double, bool.
	public object GetObjectValue(string key, object defaultValue)
	{
		return m_Data.ContainsKey(key) ? m_Data[key] : defaultValue;
	}
	#endregion
}
