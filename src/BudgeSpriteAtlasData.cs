using System.Collections.Generic;
using UnityEngine;

// A sprite atlas: the names of the sprites it holds.
public class BudgeSpriteAtlasData : MonoBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables
	public List<string> m_SpriteNames = new List<string>();
	#endregion
}
