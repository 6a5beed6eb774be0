using System.Collections.Generic;
using UnityEngine;

// The list of entries a ScrollItemController shows
public class ScrollData : MonoBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables

	public List<ScrollDataItem> m_ComponentList = new List<ScrollDataItem>();

	private ScrollDataItem m_HighlightedItem;

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	protected virtual void Awake()
	{
		Initialization(false);
	}

	// Fills the list with the entries found under this object (always when forced, else only when empty)
	public void Initialization(bool force)
	{
		if (force || m_ComponentList.Count == 0)
		{
			m_ComponentList.Clear();
			m_ComponentList.AddRange(GetComponentsInChildren<ScrollDataItem>(true));
		}
	}

	public int GetIndex(string itemId)
	{
		for (int i = 0; i < m_ComponentList.Count; ++i)
		{
			if (m_ComponentList[i] != null && m_ComponentList[i].m_ItemId == itemId)
			{
				return i;
			}
		}
		return -1;
	}

	public void HighlightItem(string itemId)
	{
		int index = GetIndex(itemId);
		if (index >= 0)
		{
			UnHighlightItem();
			m_HighlightedItem = m_ComponentList[index];
			HighlightData(m_HighlightedItem);
		}
	}

	public void UnHighlightItem()
	{
		if (m_HighlightedItem != null)
		{
			UnhighlightData(m_HighlightedItem);
			m_HighlightedItem = null;
		}
	}

	protected virtual void HighlightData(ScrollDataItem dataItem)
	{
	}

	protected virtual void UnhighlightData(ScrollDataItem dataItem)
	{
	}

	#endregion
}
