/*
 * Groups the creation items into cells of m_NbItemsPerCell items and builds one child object per
 * cell. Each filled cell is registered in its own cell list and in the inherited component list.
 * Cells are built on Awake and rebuilt by RefreshCells. Every rebuild destroys the previous cells
 * first, then gives this data back to the scroll item controller and resets it.
 */
using System.Collections.Generic;
using UnityEngine;

public class JewelryScrollData : ScrollData
{
	public ScrollItemController m_ScrollItemController;
	public GameObject m_CellItemPrefab;
	public BoxCollider m_Bounds;
	public BoxCollider m_CellCollider;
	public int m_NbItemsPerCell = 1;
	/// <summary>
	/// True shows the newest creation items first (see LoadCellItem).
	/// </summary>
	public bool m_InvertedOrder = true;
	
	protected List<JewelryScrollDataCell> m_Cells = new List<JewelryScrollDataCell>();
	
	/// <summary>
	/// A read-only live view, so callers see later rebuilds but cannot add or remove cells.
	/// </summary>
	public IList<JewelryScrollDataCell> Cells
	{
		get
		{
			return m_Cells.AsReadOnly();
		}
	}
    
    protected override void Awake()
    {
        base.Awake();
        
        InitializeCells();
    }

    /// <summary>
    /// Force cell refreshing
    /// </summary>
    public void RefreshCells()
    {
        Initialization(true);
        InitializeCells();
    }

    // cells
    private void LoadCells()
    {
        UnloadCells();

        if (m_ScrollItemController != null)
        {
            // The count is rounded up so a partial last cell is still built. For example, 7 items
            // at 3 per cell give ceil(2.33) = 3 cells, and the last cell holds one item.
            int cellCount = Mathf.CeilToInt((float)JewelryCreationItemManager.Instance.CreationItems.Count / m_NbItemsPerCell);
			for (int i = 0; i < cellCount; i++)
			{
		        // Cell names are zero-padded to three digits, for example cell 5 is named
		        // JewelryItem_Cell_005.
		        GameObject gallery_cell = new GameObject("JewelryItem_Cell_" + i.ToString("000"));
				JewelryScrollDataCell scrollDataCell = gallery_cell.AddComponent<JewelryScrollDataCell>();
				scrollDataCell.transform.localPosition = Vector3.zero;
                scrollDataCell.m_ItemCollider = m_CellCollider;
	            if (scrollDataCell != null)
	            {
	                gallery_cell.transform.parent = this.transform;
	                gallery_cell.transform.localPosition = Vector3.zero;
	
	                scrollDataCell.m_ToBeDisplayed = new GameObject(gallery_cell.name);
					scrollDataCell.m_ToBeDisplayed.transform.parent = gallery_cell.transform;
					scrollDataCell.m_ToBeDisplayed.transform.localPosition = Vector3.zero;
					scrollDataCell.LoadCellItems(i, m_Bounds, m_ScrollItemController.IsVertical, m_CellItemPrefab, m_NbItemsPerCell, m_InvertedOrder);
					// A cell whose indexes all fall outside the item list ends up empty and is
					// destroyed instead of registered.
					if (scrollDataCell.CellItems.Count > 0)
					{
						m_Cells.Add(scrollDataCell);
		                m_ComponentList.Add(scrollDataCell);
					}
					else
					{
						Destroy(gallery_cell);
						gallery_cell = null;
					}
	            }
	            else
	            {
	                Destroy(gallery_cell);
					gallery_cell = null;
	            }
			}
		}
	}
	private void UnloadCells()
    {
        if (m_Cells != null)
        {
            foreach (JewelryScrollDataCell cell in m_Cells)
            {
                if (cell != null)
                {
                    Destroy(cell.gameObject);
                }
            }
            m_Cells.Clear();
        }

        if (m_ComponentList != null)
        {
            // The whole inherited component list is cleared, not only the cell entries added by
            // LoadCells.
            m_ComponentList.Clear();
        }
    }

    private void InitializeCells()
    {
        // Cells load first, so the component list is already filled when the controller is given
        // this data and reset.
        LoadCells();

        if (m_ScrollItemController != null)
		{
			m_ScrollItemController.ScrollData = this;
			m_ScrollItemController.ResetScrollController();
		}
    }
}
