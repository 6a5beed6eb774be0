/*
 * Keeps a single, lazily created list of gallery item data, capped at GetNbTotalItems() entries.
 * The first access to Instance builds the manager, and its constructor runs Load to probe for
 * items that already exist. Adding an item past the cap evicts the oldest entry at index 0. Every
 * removal then renumbers the remaining items so that each ItemIndex matches its position in the
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GalleryItemManager
{
	//*************//
	// Variables
	//*************//
	#region Variables
	
	private static GalleryItemManager m_Instance = null;
	private const int DEFAULT_NB_ITEMS = 25;
	
	private List<GalleryItemData> m_GalleryItemsData = new List<GalleryItemData>();
	
	#endregion
	
	
	//*************//
	// Properties
	//*************//
	#region Properties
	
	public static GalleryItemManager Instance
	{
		get { if (m_Instance == null) { m_Instance = new GalleryItemManager(); } return m_Instance; }
	}
	
	public IList<GalleryItemData> GalleryItems
	{
		// AsReadOnly wraps the list without copying it, so callers see live changes but cannot add
		// or remove entries.
		get { return m_GalleryItemsData.AsReadOnly(); }
	}
	
	#endregion
	
	//*************//
	// Methods
	//*************//
	#region Methods
	
	private GalleryItemManager() { Load(); }
	~GalleryItemManager() {}
	
	public int GetNbTotalItems()
	{
		return DEFAULT_NB_ITEMS;
	}
	
	public bool AddToGallery(Texture2D thumbnail, Dictionary<string, object> parameters)
	{
		// The new item takes the current count as its index, so it lands at the end with a
		// matching ItemIndex.
		m_GalleryItemsData.Add(new GalleryItemData(m_GalleryItemsData.Count, thumbnail, parameters));
		
		// Example: with 25 items, a 26th arrives at index 25, item 0 is evicted, and ReorderItems
		// renumbers the rest from 0 to 24.
		if (m_GalleryItemsData.Count > GetNbTotalItems())
		{
			RemoveFromGallery(0);
		}
		return true;
	}
	
	public bool RemoveFromGallery(int itemIndex)
	{
		// An index at or past Count removes nothing, yet the method still reorders and returns
		// true; a negative index makes the List indexer throw.
		if (itemIndex < m_GalleryItemsData.Count)
		{
			m_GalleryItemsData[itemIndex].CleanItem();
			m_GalleryItemsData[itemIndex].DeleteItem();
			m_GalleryItemsData[itemIndex] = null;
			m_GalleryItemsData.RemoveAt(itemIndex);
		}
		ReorderItems();
		return true;
	}
	
	public GalleryItemData GetGalleryItem(int itemIndex)
	{
		if (itemIndex < m_GalleryItemsData.Count)
		{
			return m_GalleryItemsData[itemIndex];
		}
		return null;
	}
	
	public void CleanGallery()
	{
		foreach(GalleryItemData item in m_GalleryItemsData)
		{
			if (item != null)
				item.CleanItem();
		}
	}
	
	private void ReorderItems()
	{
		for(int i = m_GalleryItemsData.Count-1; i >= 0; --i)
		{
			if (m_GalleryItemsData[i] == null)
				m_GalleryItemsData.RemoveAt(i);
		}
		
		for(int i = 0; i < m_GalleryItemsData.Count; ++i)
		{
			m_GalleryItemsData[i].ItemIndex = i;
		}
	}
	
	private void Load()
	{
		for(int i = 0; i < GetNbTotalItems(); ++i) 
		{
			// Each probe is built with the current count as its index and is kept only when
			// Exist() reports true.
			GalleryItemData item = new GalleryItemData(m_GalleryItemsData.Count);
			if (item.Exist())
			{
				m_GalleryItemsData.Add(item);
			}
			else
			{
				item.CleanItem();
				item = null;
			}
		}
	}
	
	#endregion
}
