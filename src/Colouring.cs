using System.Collections.Generic;
using UnityEngine;

// Colours the materials of its renderers with the highlight, base and outline colours of a palette.
public class Colouring : MonoBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables
	public List<Renderer> m_HighlightRenderers = new List<Renderer>();
	public List<Renderer> m_BaseRenderers = new List<Renderer>();
	public List<Renderer> m_OutlineRenderers = new List<Renderer>();

	private Palette m_Palette = new Palette();

	public Palette Palette
	{
		get { return m_Palette; }
		set
		{
			m_Palette = value;
			SetColour(m_HighlightRenderers, value.m_ColourHighlight);
			SetColour(m_BaseRenderers, value.m_ColourBase);
			SetColour(m_OutlineRenderers, value.m_ColourOutline);
		}
	}
	#endregion

	//*************//
	// Private
	//*************//
	#region Private
	private void SetColour(List<Renderer> renderers, Color colour)
	{
		foreach (Renderer r in renderers)
		{
			r.material.color = colour;
		}
	}
	#endregion
}
