using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PackDefinition
{
	//*************//
	// Variables
	//*************//
	#region Variables

	private const string DEFINITION_FILE_PATH = "PackDefinitions";

	private static PackDefinition m_Instance = null;

	// Items of each pack, read from the data file; an item in no pack is free content.
	private Dictionary<PackDefinitionData, List<string>> m_PackItems = new Dictionary<PackDefinitionData, List<string>>();

	#endregion


	//*************//
	// Properties
	//*************//
	#region Properties

	public static PackDefinition Instance
	{
		get { if (m_Instance == null) { m_Instance = new PackDefinition(); } return m_Instance; }
	}

	#endregion


	//*************//
	// Methods
	//*************//
	#region Methods

	private PackDefinition() { Load(); }

	public PackDefinitionData GetPackForItem(string itemId)
	{
		foreach (KeyValuePair<PackDefinitionData, List<string>> pack in m_PackItems)
		{
			if (pack.Value.Contains(itemId))
			{
				return pack.Key;
			}
		}
		return PackDefinitionData.FreePack;
	}

	public bool IsPackFree(string packName)
	{
		foreach (PackDefinitionData paidPack in GameConstants.PAID_PACKS)
		{
			if (paidPack.ToString() == packName)
			{
				return false;
			}
		}
		return true;
	}

	private void Load()
	{
		TextAsset definitionFile = Resources.Load(DEFINITION_FILE_PATH) as TextAsset;
		JSONFile json = new JSONFile();
		json.ParseFromString(definitionFile.text);

		foreach (string packName in json.GetAllKeys())
		{
			List<string> items = new List<string>();
			foreach (object itemId in (ArrayList)json.GetObjectValue(packName, null))
			{
				items.Add((string)itemId);
			}
			m_PackItems.Add((PackDefinitionData)Enum.Parse(typeof(PackDefinitionData), packName), items);
		}
	}

	#endregion
}
