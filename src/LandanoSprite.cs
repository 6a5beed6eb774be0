using UnityEngine;

// A sprite drawn by the renderer of its object, tinted by its colour.
[RequireComponent(typeof(Renderer))]
public class LandanoSprite : MonoBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables
	private Color m_Color = Color.white;

	public Color color
	{
		get { return m_Color; }
		set
		{
			m_Color = value;
			renderer.material.color = value;
		}
	}
	#endregion
}
