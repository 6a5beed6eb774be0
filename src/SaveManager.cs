using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

// Saved values, kept in one file under Application.persistentDataPath: read when a value is loaded,
// written on each Save. The values of encrypted keys are stored obfuscated.
public class SaveManager
{
	//*************//
	// Variables
	//*************//
	#region Variables
	private const string SAVE_FILE_NAME = "SaveData.json";
	private const string ENCRYPTION_KEY = "EvmevanJewelryParty";

	private static SaveManager m_Instance = null;
	private HashSet<string> m_EncryptedKeys = new HashSet<string>();
	#endregion

	//*************//
	// Singleton
	//*************//
	#region Singleton
	private SaveManager()
	{
	}

	public static SaveManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new SaveManager();
			}
			return m_Instance;
		}
	}
	#endregion

	//*************//
	// Public
	//*************//
	#region Public
	public void AddEncryptedKey(string key)
	{
		m_EncryptedKeys.Add(key);
	}

	public void Save(string key, int value)
	{
		Save(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public void Save(string key, string value)
	{
		Hashtable data = ReadFile();
		data[key] = m_EncryptedKeys.Contains(key) ? Obfuscate(value) : value;
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME), MiniJSON.jsonEncode(data));
	}

	public int Load(string key, int defaultValue)
	{
		string value = Load(key, (string)null);
		return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
	}

	public string Load(string key, string defaultValue)
	{
		Hashtable data = ReadFile();
		if (!data.ContainsKey(key))
		{
			return defaultValue;
		}
		string value = (string)data[key];
		return m_EncryptedKeys.Contains(key) ? Deobfuscate(value) : value;
	}
	#endregion

	//*************//
	// Private
	//*************//
	#region Private
	private Hashtable ReadFile()
	{
		string path = Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME);
		return File.Exists(path) ? (Hashtable)MiniJSON.jsonDecode(File.ReadAllText(path)) : new Hashtable();
	}

	// XOR with the key, then base64.
	private static string Obfuscate(string value)
	{
		return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value)));
	}

	private static string Deobfuscate(string value)
	{
		return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(value)));
	}

	private static byte[] Xor(byte[] bytes)
	{
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] ^= (byte)ENCRYPTION_KEY[i % ENCRYPTION_KEY.Length];
		}
		return bytes;
	}
	#endregion
}
