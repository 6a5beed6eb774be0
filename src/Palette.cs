/*
 * Three colours (highlight, base, outline) with a constructor that accepts 0–255 channel values
 * and an exact channel-by-channel comparison.
 */
using UnityEngine;
using System;

[Serializable]
public class Palette
{
	public Color	m_ColourHighlight = Color.white;
	public Color	m_ColourBase = Color.gray;
	public Color	m_ColourOutline = Color.black;
	
	public Palette() {}
	
	public Palette(Color highlightColor, Color baseColor, Color outlineColor, bool normalizeValues = true)
	{
		// Dividing a Color divides alpha too. For example, (255,128,0,255) with normalizing on
		// becomes about (1,0.502,0,1).
		float normalizeValue = normalizeValues ? 255.0f : 1.0f;
		m_ColourHighlight = highlightColor / normalizeValue;
		m_ColourBase = baseColor / normalizeValue;
		m_ColourOutline = outlineColor / normalizeValue;
	}
	
	/// <summary>
	/// Compares all twelve float channels exactly, and a null argument throws when its first field
	/// is read.
	/// </summary>
	public bool Equals(Palette otherPalette)
	{
		return 	m_ColourHighlight.r == otherPalette.m_ColourHighlight.r &&
				m_ColourHighlight.g == otherPalette.m_ColourHighlight.g &&
				m_ColourHighlight.b == otherPalette.m_ColourHighlight.b &&
				m_ColourHighlight.a == otherPalette.m_ColourHighlight.a &&
				
				m_ColourBase.r == otherPalette.m_ColourBase.r &&
				m_ColourBase.g == otherPalette.m_ColourBase.g &&
				m_ColourBase.b == otherPalette.m_ColourBase.b &&
				m_ColourBase.a == otherPalette.m_ColourBase.a &&
				
				m_ColourOutline.r == otherPalette.m_ColourOutline.r &&
				m_ColourOutline.g == otherPalette.m_ColourOutline.g &&
				m_ColourOutline.b == otherPalette.m_ColourOutline.b &&
				m_ColourOutline.a == otherPalette.m_ColourOutline.a;
	}
}
