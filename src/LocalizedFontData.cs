/*
 * Serializable set of a default font and a keyed localized font, with scale and offset.
 */
using UnityEngine;
using System;
using SimpleJSON;

[Serializable]
public class LocalizedFontData
{
	public Font m_DefaultFont = null;
	public string m_LocalizedFontKey = string.Empty;
	public Font m_LocalizedFont = null;
	public float m_LocalizedFontScale = 1.0f;
	public Vector3 m_LocalizedOffset = Vector3.zero;
}
