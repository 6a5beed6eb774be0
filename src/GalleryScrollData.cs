/*
 * Builds scroll cells from the gallery manager's items and hands itself to a ScrollItemController
 * as that controller's data. Awake and RefreshCells both go through InitializeCells, which first
 * unloads the old cells. It then creates a child GameObject for each cell, gives each one a child
 * object to display, and keeps only cells that loaded at least one item. Kept cells go into both
 * m_Cells and the inherited m_ComponentList, so unloading clears the two lists together. The
 * controller is reset only after the cells exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GalleryScrollData : ScrollData 
{
	//*************//
	// Variables
	//*************//
	#region Variables
	
	public ScrollItemController m_ScrollItemController;
    public GameObject           m_CellItemPrefab;
    public BoxCollider          m_Bounds;
	
	public int  m_NbItemsPerCell = 1;
	public bool m_InvertedOrder  = true;
		
	protected List<GalleryScrollDataCell> m_Cells = new List<GalleryScrollDataCell>();
	
	#endregion
	
	
	//*************//
	// Properties
	//*************//
	#region Properties
	
	public IList<GalleryScrollDataCell> Cells
	{
		get { return m_Cells.AsReadOnly(); }
	}
	
	#endregion
	
	
	//*************//
	// Methods
	//*************//
	#region Methods
	
    protected override void Awake()
	{
		base.Awake();
		InitializeCells();
    }

    public void RefreshCells()
	{
        // The inherited Initialization(true) runs before the cells are rebuilt and the controller
        // is reset.
        Initialization(true);
        InitializeCells();
    }
	
	// **** Gallery Items ****
	
	private void LoadCells()
	{
		UnloadCells();
		
		if (m_ScrollItemController != null)
		{
			// Example: 7 items at 3 per cell gives CeilToInt(7/3f) = 3 cells; the float cast keeps
			// the division from truncating to 2.
			int nbCells = Mathf.CeilToInt((float)GalleryItemManager.Instance.GalleryItems.Count / m_NbItemsPerCell);
			
			for(int i = 0; i < nbCells; ++i)
			{
				GameObject goGalleryItemCell = new GameObject("GalleryItem_Cell_" + i.ToString("000"));
				GalleryScrollDataCell dataCell = goGalleryItemCell.AddComponent<GalleryScrollDataCell>();
				if (dataCell != null)
				{
					goGalleryItemCell.transform.parent = transform;
					goGalleryItemCell.transform.localPosition = Vector3.zero;
					
					dataCell.m_ToBeDisplayed = new GameObject(goGalleryItemCell.name);
					dataCell.m_ToBeDisplayed.transform.parent = goGalleryItemCell.transform;
					dataCell.m_ToBeDisplayed.transform.localPosition = Vector3.zero;
					
					dataCell.LoadCellItems(i, m_Bounds, m_ScrollItemController.IsVertical, m_CellItemPrefab, m_NbItemsPerCell, m_InvertedOrder);
					// A cell that loaded no items is destroyed instead of being listed.
					if (dataCell.CellItems.Count>0)
					{
						m_Cells.Add(dataCell);
						m_ComponentList.Add(dataCell);	
					}	
					else
					{
						Destroy(goGalleryItemCell);
						goGalleryItemCell = null;
					}
				}
				else
				{
					Destroy(goGalleryItemCell);
					goGalleryItemCell = null;
				}
			}
		}
	}
	
	private void UnloadCells()
	{
		if (m_Cells != null)
		{
			foreach(GalleryScrollDataCell dataCell in m_Cells)
			{
				if (dataCell != null)
				{	
					Destroy(dataCell.gameObject);
				}
			}
			m_Cells.Clear();
		}
		
		if (m_ComponentList != null)
			m_ComponentList.Clear();

    }
   
    private void InitializeCells()
	{
		LoadCells();
		
		if (m_ScrollItemController != null)
		{
			m_ScrollItemController.ScrollData = this;
			m_ScrollItemController.ResetScrollController();
		}
    }
	
	#endregion
}
