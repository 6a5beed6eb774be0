using UnityEngine;

// One entry of a scroll: its id and the object its item container shows
public class ScrollDataItem : MonoBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables

	public string m_ItemId;
	public GameObject m_ToBeDisplayed;

	#endregion
}
